// J1–J3: the intro story, skipping it, and the invitation map.
using System.Linq;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class IntroTests : GameTest
    {
        [Fact]
        public void J1_IntroStory() {
            Start("Intro");
            Run("wait 0.1");
            Assert.Contains("Launching scene: Intro_Invitation", Log);
            Assert.Contains("[Flurry] session started", Log);
            Run("event IntroCam ShowIntroText_1", "wait 0.5");
            Assert.True(GameObject.Find("INTRO - TextBox 1 Container").GetComponent<UIPopupPanel>().isOpen);
        }
    }
}
