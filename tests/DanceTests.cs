// J14–J16: the castle cutscene, the dance game and its photo view; then the rules the dance rests on.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class DanceTests : GameTest
    {
        int pitch;

        Dance_GameManager Game { get { return Find<Dance_GameManager>(); } }
        Dance_GUIManager Gui { get { return Find<Dance_GUIManager>(); } }
        static bool Shown(GenericPanel panel) { return panel.GetComponent<UIPanel>().enabled; }
        int Count(string line) { return Regex.Matches(Log, Regex.Escape(line)).Count; }
        bool Playing(string clip) { AudioSource s = AudioManager.GetTracksSource(clip); return s != null && s.isPlaying; }

        /// <summary>The move the arrow asks for, one step of it, and the opposite step.</summary>
        string Move(bool wrongWay = false) {
            switch (Gui.gameplayPromptsPanel.directionSprite.spriteName) {
                case "BallroomUI_SpinLeft": return wrongWay ? "turn 30" : "turn -30";
                case "BallroomUI_SpinRight": return wrongWay ? "turn -30" : "turn 30";
                case "BallroomUI_LookUp": return wrongWay ? "tilt -10" : "tilt 10";
                default: return wrongWay ? "tilt 10" : "tilt -10";
            }
        }

        void Step(string move) {
            if (move.StartsWith("tilt")) pitch += int.Parse(move.Substring(5));
            Run(move, "wait 0.3");
        }

        /// <summary>Follows the arrow until the challenge completes, then looks level again.</summary>
        void Dance() {
            string move = Move();
            for (int i = 0; i < 20 && Game.rotationMonitor.percentage < 1; i++) Step(move);
            Assert.Equal(1f, Game.rotationMonitor.percentage);
            if (pitch != 0) { Run("tilt " + -pitch); pitch = 0; }
        }

        /// <summary>The phone already has the dance finished once, so finishes go straight to the tools.</summary>
        void FinishedBefore() { PlayerPrefs.SetString("Dance_First_Playthrough", "True"); }

        [Fact]
        public void J14_CastleCutscene() {
            Start("CastleCutscene");
            Run("wait 1");
            Assert.Contains("[GAME DATA LOG]", Log);
            Assert.True(Playing("CarriageCutscene"));
            Run("event CastleCutscene SequenceComplete", "wait 1");
            Assert.Contains("will load Dance", Log);
            Assert.True(Log.IndexOf("Launching scene: Loading") < Log.IndexOf("Launching scene: Dance"));
            Assert.Equal("Dance", Application.loadedLevelName);
            Assert.True(Gui.textBox.isOpen);
        }

        [Fact]
        public void J15_DanceGame() {
            UnityEngine.Random.seed = 1;
            Start("Dance");
            Run("wait 1.5");
            Assert.StartsWith("We made it to the Royal Ball.", Gui.textBox.text);
            Run("tap Dance TextBox/Close Button", "wait 0.5");
            Assert.Equal("BallroomUI_LetsDance", Gui.encouragementPanel.sprite.spriteName);
            Assert.True(Playing("DanceSongLoop"));
            Run("wait 2.5");
            for (int c = 1; c <= 12; c++) {
                Assert.Equal(c, Count("User challenge selected"));
                Assert.True(Shown(Gui.gameplayPromptsPanel));
                if (c == 1) {
                    // The harmless mistake: turning or tilting the wrong way leaves the slider empty.
                    for (int i = 0; i < 3; i++) Step(Move(true));
                    Assert.Equal(0f, Gui.gameplayPromptsPanel.horizontalSlider.sliderValue);
                    Assert.True(Shown(Gui.gameplayPromptsPanel));
                }
                if (c == 2) Run("wait 10.2");
                else Dance();
                Run("wait 1.2");
                if (c % 4 == 0) {
                    Assert.True(Shown(Gui.encouragementPanel));
                    Assert.Equal(Dance_GUIManager.ENCOURAGEMENT_PANEL, Gui.encouragementPanel.panelID);
                    Run("wait 2.5");
                }
            }
            Assert.Equal(1, Count("Timeout!"));
            Assert.True(Playing("DanceSongOutro"));
            Assert.Equal("That was such a wonderful ball and you're such a pretty princess!", Gui.textBox.text);
            Run("tap Dance TextBox/Close Button", "wait 1");
            Assert.StartsWith("You can dance again", Gui.textBox.text);
            Run("tap Dance TextBox/Close Button", "wait 1");
            Assert.StartsWith("Photoshoot unlocked!", Gui.textBox.text);
            Assert.Contains("Dance_First_Playthrough\tTrue", File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
            Run("tap Dance TextBox/Close Button", "wait 1");
            Assert.True(Shown(Gui.photoButtonPanel) && Shown(Gui.replayButtonPanel));
            Run("tap Replay Button", "wait 0.5");
            Assert.False(Shown(Gui.photoButtonPanel));
            Assert.Equal("BallroomUI_LetsDance", Gui.encouragementPanel.sprite.spriteName);
            Run("wait 2.5");
            Assert.Equal(13, Count("User challenge selected"));
            // Replay starts again from round 1: three more rounds of four before the next finish.
            Run("wait 150");
            Assert.Equal(24, Count("User challenge selected"));
            Assert.Equal("That was such a wonderful ball and you're such a pretty princess!", Gui.textBox.text);
        }

        [Fact]
        public void J16_DancePhoto() {
            FinishedBefore();
            Start("Dance");
            Run("wait 1.5", "tap Photo Button", "wait 2.5");
            Assert.True(Game.mainCamera.enabled);
            // A challenge left alone times out after 10 s, not before; here all twelve do.
            Run("tap Dance TextBox/Close Button", "wait 12.6");
            Assert.Equal(0, Count("Timeout!"));
            Run("wait 0.4");
            Assert.Equal(1, Count("Timeout!"));
            Run("wait 137");
            Assert.Equal(12, Count("Timeout!"));
            Assert.Equal("That was such a wonderful ball and you're such a pretty princess!", Gui.textBox.text);
            // A later finish skips the unlock prompt and goes straight to the tools.
            Run("tap Dance TextBox/Close Button", "wait 1", "tap Dance TextBox/Close Button", "wait 1");
            Assert.False(Gui.textBox.isOpen);
            Assert.True(Shown(Gui.photoButtonPanel) && Shown(Gui.replayButtonPanel));
            Run("tap Photo Button", "wait 2.5");
            PhotoOpLogic photo = Find<PhotoOpLogic>();
            Assert.True(photo.cam.enabled);
            Assert.False(Game.mainCamera.enabled);
            Vector3 start = photo.cam.transform.position;
            Run("tap Zoom In Button", "wait 1");
            Assert.True(Vector3.Distance(photo.cam.transform.position, photo.startNode.position + photo.startNode.forward * photo.maxDistance) < Vector3.Distance(start, photo.startNode.position + photo.startNode.forward * photo.maxDistance));
            Run("tap Snap Button", "wait 10");
            byte[] png = File.ReadAllBytes(Path.Combine(dataPath, "RoyalBall_PhotoOp1.png"));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
            Assert.Equal(PhotoOpGUI.UIState.Share, photo.gui.currState);
            Run("tap Email Button", "wait 1");
            Assert.Contains("e-mail composer", Log);
            Assert.Contains("attachment " + Path.Combine(dataPath, "RoyalBall_PhotoOp1.png"), Log);
            Run("tap Photo Back Button", "wait 2.5");
            Assert.True(Game.mainCamera.enabled);
            Assert.False(photo.cam.enabled);
            Assert.Equal("That was such a wonderful ball and you're such a pretty princess!", Gui.textBox.text);
            Assert.True(Gui.textBox.isOpen);
        }

        [Fact]
        public void NoTwoVerticalChallengesAndFlipWithoutRoom() {
            Start("Dance");
            Run("wait 1.5", "tap Dance TextBox/Close Button", "wait 1");
            // The previous direction starts as Up, so a vertical first draw becomes Left or Right.
            Seed(d => d == RotationDirection.Up || d == RotationDirection.Down);
            Run("wait 2");
            Assert.Contains(Move(), new[] { "turn 30", "turn -30" });
            // Looking 30° up leaves no room for Up: it flips to Down.
            Run("tilt 30", "wait 3");
            Seed(d => d == RotationDirection.Up);
            Run("wait 10");
            Assert.Contains("inverted from Up to Down", Log);
            Assert.Equal("BallroomUI_LookDown", Gui.gameplayPromptsPanel.directionSprite.spriteName);
            pitch = 30;
            Dance();
            // After a vertical challenge another vertical draw is replaced too.
            Seed(d => d == RotationDirection.Up || d == RotationDirection.Down);
            Run("wait 1.2");
            Assert.Contains(Move(), new[] { "turn 30", "turn -30" });
            // Looking 30° down leaves no room for Down: it flips to Up.
            Run("tilt -30", "wait 3");
            Seed(d => d == RotationDirection.Down);
            Run("wait 10");
            Assert.Contains("inverted from Down to Up", Log);
            Assert.Equal("BallroomUI_LookUp", Gui.gameplayPromptsPanel.directionSprite.spriteName);
        }

        /// <summary>Seeds the game's random numbers so the next challenge draw gives a direction that fits.</summary>
        static void Seed(Func<RotationDirection, bool> fits) {
            for (int s = 1; ; s++) {
                UnityEngine.Random.seed = s;
                if (fits((RotationDirection)UnityEngine.Random.Range(0, 4))) { UnityEngine.Random.seed = s; return; }
            }
        }

        [Fact]
        public void RotationMonitorProgressPerDirection() {
            Start("Dance");
            Run("wait 1.5");
            RotationMonitor monitor = Game.rotationMonitor;
            Game.enabled = false;   // the monitor alone: no challenge follows a reached target
            int reached = 0;
            monitor.OnTargetAngleReached += () => reached++;
            // Left: half the target is half way; turning back lowers it, never below zero.
            monitor.LookFor(90, RotationDirection.Left);
            Run("turn -45", "wait 2");
            Assert.InRange(monitor.percentage, 0.45f, 0.55f);
            Run("turn 45", "wait 2", "turn 60", "wait 2");
            Assert.Equal(0f, monitor.percentage);
            // Right: tilting adds nothing; overshooting clamps at the target and reports it once.
            monitor.CancelLookFor();
            monitor.LookFor(90, RotationDirection.Right);
            Run("tilt 20", "wait 2", "tilt -20", "wait 2");
            Assert.Equal(0f, monitor.percentage);
            Run("turn 60", "wait 1", "turn 60", "wait 2");
            Assert.Equal(1f, monitor.percentage);
            Assert.Equal(1, reached);
            // Up and Down follow the tilt.
            monitor.CancelLookFor();
            monitor.LookFor(30, RotationDirection.Up);
            Run("tilt 15", "wait 3");
            Assert.InRange(monitor.percentage, 0.4f, 0.6f);
            Run("tilt -15", "wait 3");
            Assert.InRange(monitor.percentage, 0f, 0.05f);
            monitor.CancelLookFor();
            monitor.LookFor(30, RotationDirection.Down);
            Run("tilt -40", "wait 3");
            Assert.Equal(1f, monitor.percentage);
            Assert.Equal(2, reached);
        }

        [Fact]
        public void PanelIdsRouteTheirCloseEvents() {
            Start("Dance");
            Run("wait 1.5");
            Dance_GUIManager gui = Gui;
            string fired = "";
            gui.OnLetsDanceClosed += () => fired += "letsDance ";
            gui.OnEncouragementClosed += () => fired += "encouragement ";
            gui.OnUnlockClosed += () => fired += "unlock ";
            gui.OpenEncouragementPrompt();
            Assert.Equal(Dance_GUIManager.ENCOURAGEMENT_PANEL, gui.encouragementPanel.panelID);
            Assert.Contains(gui.encouragementPanel.sprite.spriteName, new[] { "Ballroom_GoodJob", "BallroomUI_Fantastic", "BallroomUI_GreatDancing" });
            Run("wait 3");
            Assert.Equal("encouragement ", fired);
            // The unlock text box shares the let's-dance id string, yet each reports its own close.
            gui.OpenDanceUnlockedPrompt();
            Run("wait 1.5", "tap Dance TextBox/Close Button", "wait 1");
            Assert.Equal("encouragement unlock ", fired);
            gui.OpenLetsDancePrompt();
            Assert.Equal(Dance_GUIManager.LETS_DANCE_PANEL, gui.encouragementPanel.panelID);
            Run("wait 3");
            Assert.Equal("encouragement unlock letsDance ", fired);
        }
    }
}
