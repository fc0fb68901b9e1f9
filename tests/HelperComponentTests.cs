// J22: the helper components, in the example's Helpers scene (or the intro's), driven frame by frame.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class HelperComponentTests : GameTest
    {
        static void Near(float expected, float actual, float within = 0.05f) { Assert.InRange(actual, expected - within, expected + within); }

        [Fact]
        public void J22_MouseLookClampsPitch() {
            Start("Helpers");
            Transform look = GameObject.Find("Look Camera").transform;
            // A horizontal move of 2 is expected to leave the yaw at 30 degrees, so in this scene
            // each unit of mouse x turns the camera 15 degrees.
            Run("mouse 2 0");
            Near(30f, look.localEulerAngles.y);
            // At the same rate, ten units of y would tilt 150 degrees, so a reading of 300
            // (localEulerAngles reports -60 as 300) shows that the pitch stopped at its limit.
            Run("mouse 0 10");
            Near(300f, look.localEulerAngles.x);
            // Going from 300 to 315 after one unit back shows that the clamped pitch is stored,
            // not the unclamped total; a stored -150 would still read 300 here.
            Run("mouse 0 -1");
            Near(315f, look.localEulerAngles.x);
        }

        [Fact]
        public void FPSSetAndGlobalUI() {
            // The frame rate is cleared first, so a reading of 60 can only come from the Helpers
            // scene setting it.
            Application.targetFrameRate = -1;
            Start("Helpers");
            Assert.Equal(60, Application.targetFrameRate);
            Run("click Hide global UI");
            // GameObject.Find only returns active objects, so null means the global UI is gone or
            // inactive.
            Assert.Null(GameObject.Find("Global UI"));
            Run("click Show global UI");
            Assert.NotNull(GameObject.Find("Global UI/Back"));
        }

        [Fact]
        public void OrganicCameraMovementRetargets() {
            // A fixed seed keeps the first random drift target the same on every run.
            UnityEngine.Random.seed = 7;
            Start("Helpers");
            OrganicCameraMovement drift = Find<OrganicCameraMovement>();
            // The private field is read by name through reflection, so renaming _target makes
            // GetField return null and the test fail.
            FieldInfo target = typeof(OrganicCameraMovement).GetField("_target", BindingFlags.Instance | BindingFlags.NonPublic);
            var first = (Vector3)target.GetValue(drift);
            // Each axis of the target is expected to be between 0.1 and 0.3 away from zero, in
            // either direction.
            Assert.All(new[] { first.x, first.y, first.z }, v => Assert.InRange(Mathf.Abs(v), 0.1f, 0.3f));
            Run("wait 0.4");
            Assert.Equal(first, (Vector3)target.GetValue(drift));
            // Being nearer the target than the origin is shows that the camera is moving toward
            // it.
            Assert.True(Vector3.Distance(drift.transform.localPosition, first) < first.magnitude);
            Run("wait 0.2");
            // The target is unchanged at 0.4 s but different at 0.6 s, so the drift picks a new
            // target somewhere in between.
            Assert.NotEqual(first, (Vector3)target.GetValue(drift));
        }

        [Fact]
        public void FakeProjectorShadowFollowsJointXZ() {
            Start("Helpers");
            FakeProjectorShadow shadow = Find<FakeProjectorShadow>();
            Find<OrganicCameraMovement>().enabled = false;
            shadow.rootJoint.position = new Vector3(3, 5, -2);
            Run("wait 0.1");
            // The shadow takes the joint's x and z but keeps its own fixed height: a joint at (3,
            // 5, -2) puts the shadow at (3, 0.1, -2).
            Assert.Equal(new Vector3(3, 0.1f, -2), shadow.transform.position);
            shadow.StopTracking();
            shadow.rootJoint.position = Vector3.zero;
            Run("wait 0.1");
            // After StopTracking, moving the joint leaves the shadow where it last was.
            Assert.Equal(new Vector3(3, 0.1f, -2), shadow.transform.position);
        }

        [Fact]
        public void Dance_RotateDressEasesToTargetYaw() {
            Start("Helpers");
            Transform dress = Find<Dance_RotateDress>().transform;
            Run("turn 90", "wait 0.1");
            // A yaw strictly between 1 and 80 after 0.1 s shows that the dress eases toward 90
            // degrees instead of snapping to it.
            Assert.InRange(dress.localEulerAngles.y, 1f, 80f);
            Run("wait 3");
            Near(90f, dress.localEulerAngles.y, 0.5f);
            Near(10f, dress.localEulerAngles.x, 0.5f);
        }

        [Fact]
        public void BackgroundFramerPlacesByAspect() {
            Vector3 p54 = new Vector3(0, 0, 1), p169 = new Vector3(0, 0, 3);
            // Each call restarts the scene, so the framer measures the screen again after every
            // SetResolution.
            Func<Vector3> place = () => { Start("Helpers"); return Find<BackgroundFramer>().transform.localPosition; };
            // At the default aspect of 1.33, t = (1.33 - 1.25) / (1.778 - 1.25) ≈ 0.152, so z ≈ 1
            // + 2 × 0.152 ≈ 1.30; the check is exact, so 1.33 must match the aspect the engine
            // reports.
            Assert.Equal(Vector3.Lerp(p54, p169, (1.33f - 1.25f) / (16f / 9f - 1.25f)), place());
            Screen.SetResolution(1280, 720, true);
            // 1280 × 720 is exactly 16:9, which is the far end of the lerp.
            Assert.Equal(p169, place());
            Screen.SetResolution(1280, 1024, true);
            // 1280 × 1024 is exactly 5:4, which is the near end.
            Assert.Equal(p54, place());
        }

        [Fact]
        public void FontAtlasLoaderPicksHDOrSD() {
            Func<string> load = () => { Start("Helpers"); return Find<FontAtlasLoader>().refAtlas.replacement.name; };
            Assert.Equal("GameFontHD", load());
            Screen.SetResolution(480, 320, true);
            // The default screen gets the HD atlas; a 480 × 320 screen gets the SD one.
            Assert.Equal("GameFontSD", load());
        }

        [Fact]
        public void PrefabSocketLooksUpSocketExample() {
            Start("Helpers");
            // One frame is run so the example has time to fill its fields from the socket.
            Run("wait 0.1");
            Assert.Empty(Engine.exceptions);
            SocketExample example = Find<SocketExample>();
            // Instantiate adds "(Clone)" to the name, so the socket being read is the one on the
            // spawned copy.
            PrefabSocket socket = GameObject.Find("Socket Example(Clone)").GetComponent<PrefabSocket>();
            Assert.Equal("Cube", example.cubeCollider.name);
            Assert.Same(example.cubeCollider.gameObject, example.cubeRenderer.gameObject);
            Assert.Same(socket.transform.Find("Camera").camera, example.cam);
            Assert.Equal("Empty", example.emptyGameObject.name);
            Assert.Equal(4, socket.Length);
            Assert.Equal("Camera", socket.GetKey(example.cam));
            // GetKey works by value or by index; index 1 holds the renderer's key.
            Assert.Equal("Cube Renderer", socket.GetKey(1));
            // A key that exists but holds another type throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => socket.GetValue<Camera>("Cube Collider"));
            Assert.Throws<ArgumentOutOfRangeException>(() => socket["No Such Key"]);
            // Keys and values fallen out of step.
            var keys = (System.Collections.Generic.List<string>)typeof(PrefabSocket).GetField("keys", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(socket);
            keys.Add("Orphan");
            // Assert.Throws<Exception> matches only that exact type, so Length must throw a plain
            // Exception when the two lists differ in length.
            Assert.Equal("Inconsistency between keys and values.", Assert.Throws<Exception>(() => socket.Length).Message);
        }

        [Fact]
        public void SampleInfoButtonOpensItsPage() {
            Start("Helpers");
            Run("wait 0.1");
            Assert.Contains("button: http://itween.pixelplacement.com", GUI.shown);
            // GUI.shown records each control as it is drawn, prefixed by its kind.
            Assert.Contains(GUI.shown, s => s.StartsWith("label: iTween can spin"));
            Assert.DoesNotContain("OpenURL", Log);
            Run("click http://itween.pixelplacement.com");
            // The page opens only on a click, not when the button is first drawn.
            Assert.Contains("OpenURL: http://itween.pixelplacement.com", Log);
        }

        [Fact]
        public void Dance_TesterShowsAndCompletesChallenges() {
            UnityEngine.Random.seed = 3;
            Start("Helpers");
            Dance_Tester tester = Find<Dance_Tester>();
            Run("wait 0.1");
            string challenge = GUI.shown.First(s => s.StartsWith("label: Rotate"));
            Match m = Regex.Match(challenge, @"Rotate (\d+) degrees in the (\w+) direction");
            Assert.True(m.Success, challenge);
            // The direction name is parsed to RotationDirection and its numeric value indexes this
            // array, so the array's order must follow the enum's values.
            string step = new[] { "tilt 10", "tilt -10", "turn -20", "turn 20" }[(int)Enum.Parse(typeof(RotationDirection), m.Groups[2].Value)];
            // This loop is capped at 60 rounds of 0.2 s, so a monitor that never fills fails the
            // next assertion instead of hanging.
            for (int i = 0; i < 60 && tester.rotationMonitor.percentage < 1; i++) Run(step, "wait 0.2");
            Assert.Equal(1f, tester.rotationMonitor.percentage);
            Run("wait 0.1");
            Assert.Contains("label: Currently completed 1 degrees.", GUI.shown);
            Run("wait 2");
            // Two seconds after completion the monitor is back at 0 and a new challenge is shown.
            Assert.Equal(0f, tester.rotationMonitor.percentage);
            Assert.Contains(GUI.shown, s => s.StartsWith("label: Rotate"));
        }

        [Fact]
        public void SocialShareTestCapturesThenEmails() {
            Start("Helpers");
            Run("wait 8");
            // Nothing has been composed at 8 s; by 10 s the photo file exists and is attached.
            Assert.DoesNotContain("e-mail composer", Log);
            Run("wait 2");
            string photo = Path.Combine(dataPath, "RoyalBall_PhotoOp1.png");
            Assert.True(File.Exists(photo));
            Assert.Contains("[Etcetera] e-mail composer to \"\" subject \"My photo\" html False attachment " + photo, Log);
        }

        [Fact]
        public void BirdReactionPlaysAndStops() {
            Start("Helpers");
            Animation bird = GameObject.Find("Bird").animation;
            Run("click Bird hop", "wait 0.5");
            Assert.True(Plays(bird, "Bird_Hop"));
            Run("click Bird stop");
            // Stop halts the bird's animation entirely, not just the hop clip.
            Assert.False(bird.isPlaying);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void IntroBirdHandlersCueTheirControllers() {
            Start("Intro");
            Run("wait 0.1");
            Animation red = GameObject.Find("Red Bird").animation, envelope = GameObject.Find("Envelope").animation;
            Commands.Event("Hero Bird", "Cue Bird");
            Assert.True(Plays(red, "RBYB_intro1"));
            Assert.Equal("RBYB_intro1", red.clip.name);
            // Until "Cue Birds" arrives, the envelope's clip is not playing.
            Assert.False(Plays(envelope, "envelope_intro2"));
            Commands.Event("Hero Bird", "Cue Birds");
            Assert.True(Plays(envelope, "envelope_intro2"));
            GameObject.Find("Hero Bird").GetComponent<AnimationController>().PlayAudio("SelectUp");
            // Every AudioSource in the scene is searched, because the test does not depend on
            // which object plays the clip.
            Assert.Contains(Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()), s => s.clip != null && s.clip.name == "SelectUp" && s.isPlaying);
            // Leaving the scene unsubscribes each handler from both controllers.
            Run("load BrariLio", "wait 0.1");
            Assert.Empty(Engine.exceptions);
        }
    }
}
