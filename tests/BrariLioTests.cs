// J21: the BrariLio library through its example scene: app manager, augmentation, swapper, content-centric
// camera and animation manager.
using System.Linq;
using BrariLio;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class BrariLioTests : GameTest
    {
        BrariLioExample App { get { return Find<BrariLioExample>(); } }
        static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
        /// <summary>
        /// Compares positions within 0.01 units rather than exactly, so small floating-point drift
        /// from movement does not fail the check; the failure message shows both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

        [Fact]
        public void J21_BrariLio() {
            Start("BrariLio");
            Run("wait 1");
            // One second in with no marker, nothing has been augmented yet.
            Assert.DoesNotContain("augmented", Log);
            Run("marker 0 found", "wait 2");
            // Two seconds after the marker is found, the castle and the content camera have
            // reached the poses held under the marker.
            Near(At("Marker 0/Castle Pose"), At("Castle"));
            Near(At("Marker 0/Camera Pose"), At("Content Camera"));
            Assert.True(App.augmentation.isSnapped && App.contentCamera.isAugmented);
            Assert.Contains("Castle augmented at (0.0, 0.0, 10.0)", Log);
            Assert.Contains("Content Camera snapped", Log);
            // Swapper index 1 is current, so only the second of the three augmentations has its
            // first renderer on.
            Assert.Equal(1, App.swapper.current);
            Assert.Equal(new[] { false, true, false }, App.swapper.augmentations.Select(a => a.renderers[0].enabled));
            Assert.Contains("playing Castle_Rise: True", Log);
            // Losing the marker sends both objects back to their home objects; the log shows the
            // castle's home position, (0, -5, 20).
            Run("marker 0 lost", "wait 2");
            Near(At("Castle Home"), At("Castle"));
            Near(At("Camera Home"), At("Content Camera"));
            Assert.Contains("Castle deaugmented at (0.0, -5.0, 20.0)", Log);
            Assert.Contains("Content Camera deaugmented", Log);
            // A marker was found early, so the no-marker timeout message never appears, even
            // though the total wait of 9 s passes the 5 s limit.
            Run("wait 4");
            Assert.DoesNotContain("no marker within", Log);
        }

        [Fact]
        public void AppManagerTimesOutAndRoutesAROnOff() {
            Start("BrariLio");
            Assert.Same(App, BARAppManager.Instance<BrariLioExample>());
            // The timeout is 5 s: at 4.9 s nothing is logged, and 0.2 s later the message appears.
            Run("wait 4.9");
            Assert.DoesNotContain("no marker within", Log);
            Run("wait 0.2");
            Assert.Contains("[BrariLio] no marker within 5 s", Log);
            var adapter = Find<VuforiaAdapter>();
            adapter.DisableAR();
            Assert.False(adapter.AR);
            Assert.Contains("[BrariLio] AR off", Log);
            // With AR off, a marker event is not passed on, so nothing about it is logged.
            Run("marker 0 found");
            Assert.DoesNotContain("marker 0 found", Log);
            adapter.EnableAR();
            Assert.Contains("[BrariLio] AR on", Log);
            Run("marker 0 found");
            Assert.Contains("marker 0 found", Log);
            // Adding a second BrariLioExample breaks the singleton rule, and the engine records an
            // exception whose message starts with that prefix.
            App.gameObject.AddComponent<BrariLioExample>();
            Assert.Contains(Engine.exceptions, e => e.Message.StartsWith("Singleton Error"));
        }

        [Fact]
        public void AugmentationGlidesSnapsFollowsAndHides() {
            Start("BrariLio");
            BARAugmentation castle = App.augmentation;
            Run("wait 1", "marker 0 found");
            Assert.False(castle.isSnapped);
            // The castle is partway between home at z 20 and the marker pose at z 10, and not yet
            // snapped.
            Assert.InRange(At("Castle").z, 10.5f, 19.5f);
            // Lost in the middle of the glide: it turns back home and snaps there.
            Run("wait 0.2", "marker 0 lost", "wait 2");
            Near(At("Castle Home"), At("Castle"));
            Assert.Contains("Castle deaugmented", Log);
            Run("marker 0 found", "wait 2");
            Assert.True(castle.isAugmented && castle.isSnapped);
            // Snapped and augmented, it follows the tracked target.
            GameObject.Find("Marker 0").transform.position = new Vector3(1, 2, 8);
            Run("wait 0.1");
            // Within 0.1 s the castle matches the moved marker's position.
            Near(new Vector3(1, 2, 8), At("Castle"));
            // Without a transition for loss it snaps home at once.
            castle.transition = AugmentationTransition.OnFound;
            ClearLog();
            castle.Deaugment();
            Near(At("Castle Home"), At("Castle"));
            Assert.Contains("Castle deaugmented", Log);
            Assert.Contains("Castle snapped", Log);
            // Hide switches the renderer off, and ShowSpecific(0) turns index 0 back on.
            castle.Hide();
            Assert.False(castle.renderers[0].enabled);
            castle.ShowSpecific(0);
            Assert.True(castle.renderers[0].enabled);
        }

        [Fact]
        public void SwapperWrapsAndIgnoresBadIndex() {
            Start("BrariLio");
            Run("wait 0.1");
            BARAugmentationSwapper swapper = App.swapper;
            // After the first frame the swapper shows only augmentation 0.
            Assert.Equal(new[] { true, false, false }, swapper.augmentations.Select(a => a.renderers[0].enabled));
            // Stepping back from 0 wraps to the last index, 2, and stepping forward from 2 wraps
            // back to 0.
            swapper.MovePrev();
            Assert.Equal(2, swapper.current);
            swapper.MoveNext();
            Assert.Equal(0, swapper.current);
            // Index 3 is past the three augmentations, so it is logged and ignored, and current
            // and the visible renderer stay unchanged.
            swapper.MoveTo(3);
            Assert.Contains("Specified index is out of scope", Log);
            Assert.Equal(0, swapper.current);
            Assert.Equal(new[] { true, false, false }, swapper.augmentations.Select(a => a.renderers[0].enabled));
        }

        [Fact]
        public void ContentCameraSnapsAtOnceWithoutTarget() {
            Start("BrariLio");
            BARContentCentricCamera cam = App.contentCamera;
            // With no augmented target, the camera snaps at once when the marker is found and logs
            // the position it took.
            cam.augmentedTarget = null;
            Run("wait 1", "marker 0 found");
            Assert.True(cam.isSnapped && cam.isAugmented);
            Assert.Contains("Content Camera augmented at (0.0, 1.0, -5.0)", Log);
            // Losing the marker with no target must not throw, and the camera still returns home.
            Run("wait 1", "marker 0 lost", "wait 2");
            Assert.Empty(Engine.exceptions);
            Near(At("Camera Home"), At("Content Camera"));
        }

        [Fact]
        public void AnimationManagerPlaysPausesAndCompletes() {
            Start("BrariLio");
            BARAnimationManager manager = App.animationManager;
            Run("wait 1", "marker 0 found");
            // Finding the marker starts the castle rise clip.
            Assert.Equal("Castle_Rise", manager.animation.clip.name);
            // While paused, the clip still counts as playing after 3 s.
            manager.Pause();
            Run("wait 3");
            Assert.True(manager.isPlaying);
            manager.Resume();
            // Resumed at double speed, the clip has stopped within 1.1 s more.
            manager.SetSpeed(2f);
            Run("wait 1.1");
            Assert.False(manager.isPlaying);
            manager.Play("Castle_Rise");
            manager.Stop();
            Assert.False(manager.isPlaying);
            // Sending Complete by message logs the completion for the named clip.
            manager.gameObject.SendMessage("Complete", "Castle_Rise");
            Assert.Contains("[BrariLio] clip Castle_Rise complete", Log);
            // Hiding all renderers and showing index 0 act on the castle augmentation's renderers.
            manager.HideAllRenderers();
            Assert.False(App.augmentation.renderers[0].enabled);
            manager.ShowRenderer(0);
            Assert.True(App.augmentation.renderers[0].enabled);
        }
    }
}
