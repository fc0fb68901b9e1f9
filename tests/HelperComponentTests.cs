// J22: the helper components, each in a small scene of its own (or the intro's) driven frame by frame.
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
        /// <summary>Builds and opens a scene of the given objects, as a scene file would hold them.</summary>
        void Scene(Action build) {
            Engine.RegisterScene("Helpers", build);
            Start("Helpers");
        }

        static void Near(float expected, float actual, float within = 0.05f) { Assert.InRange(actual, expected - within, expected + within); }

        [Fact]
        public void J22_MouseLookClampsPitch() {
            MouseLook look = null;
            Scene(() => look = new GameObject("Camera", typeof(Camera), typeof(MouseLook)).GetComponent<MouseLook>());
            Run("mouse 2 0");
            Near(30f, look.transform.localEulerAngles.y);
            Run("mouse 0 10");
            Near(300f, look.transform.localEulerAngles.x);
            Run("mouse 0 -1");
            Near(315f, look.transform.localEulerAngles.x);
        }

        [Fact]
        public void FPSSetAndGlobalUI() {
            Application.targetFrameRate = -1;
            GlobalUI ui = null;
            Scene(() => {
                new GameObject("Frame Rate").AddComponent<FPSSet>();
                ui = new GameObject("Global UI").AddComponent<GlobalUI>();
                new GameObject("Back").transform.parent = ui.transform;
            });
            Assert.Equal(60, Application.targetFrameRate);
            ui.OnExit();
            Assert.Null(GameObject.Find("Global UI"));
            ui.OnEnter();
            Assert.NotNull(GameObject.Find("Global UI/Back"));
        }

        [Fact]
        public void OrganicCameraMovementRetargets() {
            UnityEngine.Random.seed = 7;
            OrganicCameraMovement drift = null;
            Scene(() => {
                drift = new GameObject("Camera").AddComponent<OrganicCameraMovement>();
                drift.minX = drift.minY = drift.minZ = 0.1f;
                drift.maxX = drift.maxY = drift.maxZ = 0.3f;
                drift.xSmooth = drift.ySmooth = drift.zSmooth = drift.globalSmooth = 5f;
                drift.minIncrement = drift.maxIncrement = 0.5f;
            });
            FieldInfo target = typeof(OrganicCameraMovement).GetField("_target", BindingFlags.Instance | BindingFlags.NonPublic);
            var first = (Vector3)target.GetValue(drift);
            Assert.All(new[] { first.x, first.y, first.z }, v => Assert.InRange(Mathf.Abs(v), 0.1f, 0.3f));
            Run("wait 0.4");
            Assert.Equal(first, (Vector3)target.GetValue(drift));
            Assert.True(Vector3.Distance(drift.transform.localPosition, first) < first.magnitude);
            Run("wait 0.2");
            Assert.NotEqual(first, (Vector3)target.GetValue(drift));
        }

        [Fact]
        public void FakeProjectorShadowFollowsJointXZ() {
            FakeProjectorShadow shadow = null;
            Scene(() => {
                shadow = new GameObject("Shadow").AddComponent<FakeProjectorShadow>();
                shadow.transform.position = new Vector3(0, 0.1f, 0);
                shadow.rootJoint = new GameObject("Root Joint").transform;
            });
            shadow.rootJoint.position = new Vector3(3, 5, -2);
            Run("wait 0.1");
            Assert.Equal(new Vector3(3, 0.1f, -2), shadow.transform.position);
            shadow.StopTracking();
            shadow.rootJoint.position = Vector3.zero;
            Run("wait 0.1");
            Assert.Equal(new Vector3(3, 0.1f, -2), shadow.transform.position);
        }

        [Fact]
        public void Dance_RotateDressEasesToTargetYaw() {
            Dance_RotateDress dress = null;
            Scene(() => {
                dress = new GameObject("Dress").AddComponent<Dance_RotateDress>();
                dress.transform.localEulerAngles = new Vector3(10, 0, 0);
                dress.targetTransform = new GameObject("Camera").transform;
                dress.targetTransform.localEulerAngles = new Vector3(30, 90, 0);
            });
            Run("wait 0.1");
            Assert.InRange(dress.transform.localEulerAngles.y, 1f, 80f);
            Run("wait 3");
            Near(90f, dress.transform.localEulerAngles.y, 0.5f);
            Near(10f, dress.transform.localEulerAngles.x, 0.5f);
        }

        [Fact]
        public void BackgroundFramerPlacesByAspect() {
            Vector3 p54 = new Vector3(0, 0, 1), p169 = new Vector3(0, 0, 3);
            Func<BackgroundFramer> build = () => {
                BackgroundFramer framer = null;
                Scene(() => {
                    framer = new GameObject("Background").AddComponent<BackgroundFramer>();
                    framer.position5_4 = p54;
                    framer.position16_9 = p169;
                });
                return framer;
            };
            Assert.Equal(Vector3.Lerp(p54, p169, (1.33f - 1.25f) / (16f / 9f - 1.25f)), build().transform.localPosition);
            Screen.SetResolution(1280, 720, true);
            Assert.Equal(p169, build().transform.localPosition);
            Screen.SetResolution(1280, 1024, true);
            Assert.Equal(p54, build().transform.localPosition);
        }

        [Fact]
        public void FontAtlasLoaderPicksHDOrSD() {
            Func<string> load = () => {
                FontAtlasLoader loader = null;
                Scene(() => {
                    loader = new GameObject("Font Loader").AddComponent<FontAtlasLoader>();
                    loader.refAtlas = new GameObject("Reference Font").AddComponent<UIFont>();
                    loader.atlasName = "GameFont";
                });
                return loader.refAtlas.replacement.name;
            };
            Assert.Equal("GameFontHD", load());
            Screen.SetResolution(480, 320, true);
            Assert.Equal("GameFontSD", load());
        }

        [Fact]
        public void PrefabSocketLooksUpSocketExample() {
            SocketExample example = null;
            Scene(() => example = new GameObject("Socket Example").AddComponent<SocketExample>());
            Run("wait 0.1");
            Assert.Empty(Engine.exceptions);
            PrefabSocket socket = GameObject.Find("Socket Example(Clone)").GetComponent<PrefabSocket>();
            Assert.Equal("Cube", example.cubeCollider.name);
            Assert.Same(example.cubeCollider.gameObject, example.cubeRenderer.gameObject);
            Assert.Same(socket.transform.Find("Camera").camera, example.cam);
            Assert.Equal("Empty", example.emptyGameObject.name);
            Assert.Equal(4, socket.Length);
            Assert.Equal("Camera", socket.GetKey(example.cam));
            Assert.Equal("Cube Renderer", socket.GetKey(1));
            Assert.Throws<InvalidCastException>(() => socket.GetValue<Camera>("Cube Collider"));
            Assert.Throws<ArgumentOutOfRangeException>(() => socket["No Such Key"]);
            // Keys and values fallen out of step.
            var keys = (System.Collections.Generic.List<string>)typeof(PrefabSocket).GetField("keys", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(socket);
            keys.Add("Orphan");
            Assert.Equal("Inconsistency between keys and values.", Assert.Throws<Exception>(() => socket.Length).Message);
        }

        [Fact]
        public void SampleInfoButtonOpensItsPage() {
            Scene(() => new GameObject("Sample Info").AddComponent<SampleInfo>());
            Run("wait 0.1");
            Assert.Contains("button: http://itween.pixelplacement.com", GUI.shown);
            Assert.Contains(GUI.shown, s => s.StartsWith("label: iTween can spin"));
            Assert.DoesNotContain("OpenURL", Log);
            Run("click http://itween.pixelplacement.com");
            Assert.Contains("OpenURL: http://itween.pixelplacement.com", Log);
        }

        [Fact]
        public void Dance_TesterShowsAndCompletesChallenges() {
            UnityEngine.Random.seed = 3;
            Dance_Tester tester = null;
            Scene(() => {
                var cam = new GameObject("Camera", typeof(Camera), typeof(PhysicalCamera), typeof(RotationMonitor));
                cam.GetComponent<RotationMonitor>().physicalCamera = cam.GetComponent<PhysicalCamera>();
                tester = cam.AddComponent<Dance_Tester>();
                tester.physicalCamera = cam.GetComponent<PhysicalCamera>();
                tester.rotationMonitor = cam.GetComponent<RotationMonitor>();
            });
            Run("wait 0.1");
            string challenge = GUI.shown.First(s => s.StartsWith("label: Rotate"));
            Match m = Regex.Match(challenge, @"Rotate (\d+) degrees in the (\w+) direction");
            Assert.True(m.Success, challenge);
            string step = new[] { "tilt 10", "tilt -10", "turn -20", "turn 20" }[(int)Enum.Parse(typeof(RotationDirection), m.Groups[2].Value)];
            for (int i = 0; i < 60 && tester.rotationMonitor.percentage < 1; i++) Run(step, "wait 0.2");
            Assert.Equal(1f, tester.rotationMonitor.percentage);
            Run("wait 0.1");
            Assert.Contains("label: Currently completed 1 degrees.", GUI.shown);
            Run("wait 2");
            Assert.Equal(0f, tester.rotationMonitor.percentage);
            Assert.Contains(GUI.shown, s => s.StartsWith("label: Rotate"));
        }

        [Fact]
        public void SocialShareTestCapturesThenEmails() {
            Scene(() => {
                var social = new GameObject("Social Share").AddComponent<SocialShareController>();
                social.EmailSubject = "My photo";
                new GameObject("Share Test").AddComponent<SocialShareTest>().social = social;
            });
            Run("wait 8");
            Assert.DoesNotContain("e-mail composer", Log);
            Run("wait 2");
            string photo = Path.Combine(dataPath, "RoyalBall_PhotoOp1.png");
            Assert.True(File.Exists(photo));
            Assert.Contains("[Etcetera] e-mail composer to \"\" subject \"My photo\" html False attachment " + photo, Log);
        }

        [Fact]
        public void FakeGUILogsGameData() {
            Scene(() => new GameObject("Fake GUI").AddComponent<FakeGUI>());
            Assert.Contains("[GAME DATA LOG]", Log);
        }

        [Fact]
        public void BirdReactionPlaysAndStops() {
            BirdReaction bird = null;
            Scene(() => bird = new GameObject("Bird").AddComponent<BirdReaction>());
            bird.Play("Bird_Hop");
            Run("wait 0.5");
            Assert.True(bird.animation.IsPlaying("Bird_Hop"));
            bird.SendMessage("OnItemSelect", bird);
            bird.Stop();
            Assert.False(bird.animation.isPlaying);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void IntroBirdHandlersCueTheirControllers() {
            Start("Intro");
            Run("wait 0.1");
            Animation red = GameObject.Find("Red Bird").animation, envelope = GameObject.Find("Envelope").animation;
            Commands.Event("Hero Bird", "Cue Bird");
            Assert.True(red.IsPlaying("RBYB_intro1"));
            Assert.Equal("RBYB_intro1", red.clip.name);
            Assert.False(envelope.IsPlaying("envelope_intro2"));
            Commands.Event("Hero Bird", "Cue Birds");
            Assert.True(envelope.IsPlaying("envelope_intro2"));
            GameObject.Find("Hero Bird").GetComponent<AnimationController>().PlayAudio("SelectUp");
            Assert.Contains(Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()), s => s.clip != null && s.clip.name == "SelectUp" && s.isPlaying);
            // Leaving the scene unsubscribes each handler from both controllers.
            Run("load BrariLio", "wait 0.1");
            Assert.Empty(Engine.exceptions);
        }
    }
}
