// J1–J3: the intro story, skipping it, and the invitation map.
using System;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class IntroTests : GameTest
    {
        /// <summary>
        /// GameObject.Find returns null for an absent or inactive container, and GetComponent would
        /// then throw, so each box must stay active after it closes.
        /// </summary>
        static UIPopupPanel Box(int n) { return GameObject.Find("INTRO - TextBox " + n + " Container").GetComponent<UIPopupPanel>(); }

        [Fact]
        public void J1_IntroStory() {
            Start("Intro");
            Run("wait 0.1");
            Assert.Contains("Launching scene: Intro_Invitation", Log);
            Assert.Contains("[Flurry] session started", Log);
            // On start, the intro's pre-loop track is already loaded on its named audio source.
            Assert.Equal("Intro_PreLoop", AudioManager.GetTracksSource("Intro_PreLoop").clip.name);
            Run("event IntroCam ShowIntroText_1", "wait 0.5");
            Assert.True(Box(1).isOpen);
            Assert.StartsWith("Look, it's a royal messenger bird!", Box(1).text);
            Run("tap INTRO - TextBox 1 Container/Close Button", "wait 0.5");
            // Closing the first box starts the hero bird's and the envelope's next clips.
            Assert.True(Plays(GameObject.Find("Hero Bird").animation, "BB_intro2"));
            Assert.True(Plays(GameObject.Find("Envelope").animation, "envelope_intro2"));
            Run("event IntroCam ShowIntroText_2", "wait 0.5", "tap INTRO - TextBox 2 Container/Close Button", "wait 0.5");
            Assert.StartsWith("His friends have brought an invitation", Box(2).text);
            Run("event IntroCam ShowIntroText_3", "wait 0.5");
            Assert.True(Box(3).isOpen);
            Run("tap INTRO - TextBox 3 Container/Close Button", "wait 0.5");
            Assert.Contains("OnEvent: Intro Complete", Log);
            // Closing the third box ends the story and starts a fade.
            Assert.True(TransitionController.isTransitioning);
            Run("wait 1");
            Assert.Contains("Opening invitation!", Log);
            // The invitation opens about a second later and makes section 0 available.
            Assert.True(GameData.availableSections[0]);
            Run("wait 3");
            Assert.Equal("First, we need to go to the Princess Boutique to choose the perfect princess outfit!", Find<InvitationGUI>().textBox.text);
            // The dress-up button stays locked while the first text box is open.
            Assert.True(Find<InvitationGUI>().menuButtons[0].isLocked);
            Run("tap Invitation TextBox/Close Button", "wait 9");
            // After the box closes and the reveal has run for 9 s, the button unlocks and the
            // reveal is saved as seen.
            Assert.False(Find<InvitationGUI>().menuButtons[0].isLocked);
            Assert.Equal("True", PlayerPrefs.GetString("DressUp_Reveal_Seen", ""));
        }

        [Fact]
        public void J2_SkipIntro() {
            Start("Intro");
            Run("event IntroCam ShowIntroText_1", "wait 0.5", "tap Skip Intro Button", "wait 0.5");
            // Skipping while the first box is open closes it and stops the hero bird's animation.
            Assert.False(Box(1).isOpen);
            Assert.False(GameObject.Find("Hero Bird").animation.isPlaying);
            Assert.True(TransitionController.isTransitioning);
            Run("wait 1");
            Assert.Contains("Opening invitation!", Log);
            // The log is cleared so the checks below only see what comes after the first skip.
            ClearLog();
            Run("tap Skip Intro Button", "wait 2");
            Assert.DoesNotContain("I was called", Log);
            // A skip tapped once the map is already open does nothing.
            Assert.DoesNotContain("Opening invitation!", Log);
            // A skip tapped while the replayed intro still fades in does nothing; one after the fade skips.
            Run("tap Replay Intro Button", "wait 1.1", "tap Skip Intro Button", "wait 2");
            Assert.DoesNotContain("I was called", Log);
            Run("tap Skip Intro Button", "wait 2");
            Assert.Contains("Opening invitation!", Log);
        }

        [Fact]
        public void J3_InvitationMap() {
            Start("Intro");
            Run("wait 0.5", "tap Skip Intro Button", "wait 4.5");
            Assert.True(Find<InvitationGUI>().textBox.isOpen);
            // Assert.Single with a predicate requires exactly one such line, so section 0 is
            // unlocked only once.
            Assert.Single(Log.Split('\n'), line => line == "invite: OnSectionUnlocked 0");
            Run("tap Carriage Button", "wait 0.5");
            Assert.Contains("locked!", Log);
            // A locked section logs and keeps the Intro scene loaded.
            Assert.Equal("Intro", Application.loadedLevelName);
            // The map is closed while the dress-up reveal still runs; the reopened map still opens sections.
            Run("tap Close Map Button", "wait 0.5");
            Assert.Null(GameObject.Find("Close Map Button"));
            // Closing the map swaps its close button for the invitation button that reopens it.
            Assert.NotNull(GameObject.Find("Invitation Button"));
            Run("tap Invitation Button", "wait 2.5", "tap Dress Up Button", "wait 1.2");
            Assert.Contains("[Flurry] event: Launch dress up", Log);
            Assert.Contains("Launching scene: Loading", Log);
            Run("wait 0.5");
            // The Loading scene comes first, and DressUp is loaded half a second later.
            Assert.Equal("DressUp", Application.loadedLevelName);
            Restart("Intro");
            ClearLog();
            Run("tap Skip Intro Button", "wait 3");
            // After a restart, the saved reveal keeps dress-up unlocked, and the reveal does not
            // play again.
            Assert.False(Find<InvitationGUI>().menuButtons[0].isLocked);
            Assert.DoesNotContain("needs to be revealed", Log);
        }

        [Fact]
        public void AFadeStartedDuringAnotherTakesItsPlace() {
            Start("Intro");
            Run("wait 0.1");
            string ended = "";
            TransitionController.TransitionEnded += (id, state) => ended += id + " " + state + ";";
            TransitionController.FadeIn("first", 1f);
            Run("wait 0.5");
            TransitionController.FadeOut("second", 1f);
            Run("wait 1.5");
            Assert.Empty(Engine.exceptions);
            // Only the later fade reports its end, and it reports it with its own id and state.
            Assert.Equal("second Out;", ended);
            // When the fade ends, both the flag and the transition camera are off.
            Assert.False(TransitionController.isTransitioning || TransitionController.camera.enabled);
        }

        [Fact]
        public void ReplayReloadsTheIntroAndCloseWaitsForTheFade() {
            Start("Intro");
            Run("tap Skip Intro Button", "wait 1.1");
            Assert.NotNull(GameObject.Find("Close Map Button"));
            Run("tap Close Map Button", "wait 0.1");
            // A close tapped 0.1 s after the map appears does not reach the close handler yet.
            Assert.DoesNotContain("OnCloseMenuButtonClick", Log);
            Run("wait 1", "tap Replay Intro Button", "wait 1.5");
            // Replay logs that it will load the intro and then reloads it.
            Assert.Contains("will load Intro", Log);
            Assert.Equal("Intro", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("Skip Intro Button"));
        }

        [Fact]
        public void SectionRevealRules() {
            var logic = new GameObject().AddComponent<InvitationLogic>();
            Assert.False(logic.DetermineSectionToReveal(out int none, new bool[3]));
            // If no section needs revealing, the result is false and the out value is -1.
            Assert.Equal(-1, none);
            Assert.True(logic.DetermineSectionToReveal(out int section, new[] { false, true, true }));
            // The first true index wins: for { false, true, true } that is 1.
            Assert.Equal(1, section);

            GameData.Init();
            Assert.Equal(new bool[3], GameData.CheckForUnviewedReveals());
            GameData.UnlockSection(global::Scenes.Carriage);
            // Unlocking Carriage marks index 1 as an unviewed reveal and logs an analytics event.
            Assert.Equal(new[] { false, true, false }, GameData.CheckForUnviewedReveals());
            Assert.Contains("[Flurry] event: Scene Unlocked: Carriage", Log);
            GameData.Reveal(1);
            // Reveal(1) marks the reveal as viewed, which empties the unviewed list.
            Assert.Equal(new bool[3], GameData.CheckForUnviewedReveals());
            Assert.Throws<Exception>(() => GameData.UnlockSection(global::Scenes.Loading));
            // Loading is not a section and throws; index 3 is beyond the three-entry arrays.
            Assert.Throws<IndexOutOfRangeException>(() => GameData.UnlockSection(3));
        }
    }
}
