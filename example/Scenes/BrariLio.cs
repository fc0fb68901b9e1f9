// The BrariLio library's example scene: an app manager on the game's Vuforia adapter; marker 0 brings in an
// augmentation, a content-centric camera, the swapper's next item and a clip, and its loss sends them home.
using System.Globalization;
using BrariLio;
using UnityEngine;

namespace RoyalBall
{
    /// <summary>The library user's part: a small app manager routing marker 0 to the library's parts.</summary>
    public class BrariLioExample : BARAppManager
    {
        public BARAugmentation augmentation;
        public BARContentCentricCamera contentCamera;
        public BARAugmentationSwapper swapper;
        public BARAnimationManager animationManager;
        public string clip = "Castle_Rise";

        public override void Init() {
            OnTimeout += TimedOut;
            augmentation.BecameAugmented += o => Report(augmentation, "augmented");
            augmentation.BecameDeaugmented += o => Report(augmentation, "deaugmented");
            augmentation.OnSnap += o => Report(augmentation, "snapped");
            contentCamera.BecameAugmented += o => Report(contentCamera, "augmented");
            contentCamera.BecameDeaugmented += o => Report(contentCamera, "deaugmented");
            contentCamera.OnSnap += o => Report(contentCamera, "snapped");
            animationManager.OnAnimationComplete += name => Debug.Log("[BrariLio] clip " + name + " complete");
        }

        static void Report(Component part, string what) {
            Debug.Log("[BrariLio] " + part.name + " " + what + " at " + part.transform.position + ", t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        }

        void OnDestroy() { OnTimeout -= TimedOut; }

        void TimedOut(object manager) { Debug.Log("[BrariLio] no marker within " + timeoutTime + " s: content stays off AR"); }

        protected override void FoundMarker(int id) {
            if (id != 0) return;
            Debug.Log("[BrariLio] marker 0 found, t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture));
            augmentation.Augment();
            contentCamera.Augment();
            swapper.MoveNext();
            Debug.Log("[BrariLio] swapper shows " + swapper.augmentations[swapper.current].name);
            animationManager.Play(clip);
            Debug.Log("[BrariLio] playing " + clip + ": " + animationManager.isPlaying);
        }

        // The marker reports itself lost once at start; only content that came in goes back.
        protected override void LostMarker(int id) {
            if (id != 0 || !augmentation.isAugmented) return;
            Debug.Log("[BrariLio] marker 0 lost, t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture));
            augmentation.Deaugment();
            contentCamera.Deaugment();
        }

        protected override void AREnabled(object data) { Debug.Log("[BrariLio] AR on"); }
        protected override void ARDisabled(object data) { Debug.Log("[BrariLio] AR off"); }
    }

    public static partial class Scenes
    {
        static void BrariLio() {
            var kit = new SceneKit();
            VuforiaAdapter adapter = kit.Add<VuforiaAdapter>("AR Solution");
            adapter.qcar = adapter.gameObject.AddComponent<QCARBehaviour>();
            VuforiaMarker marker = kit.Add<VuforiaMarker>("Marker 0");
            marker.transform.position = new Vector3(0, 0, 10);
            adapter.markers = new[] { marker };

            BrariLioExample app = kit.Add<BrariLioExample>("App Manager");
            app.solutionLayer = adapter;
            app.initialTimeout = true;
            app.timeoutTime = 5f;

            app.augmentation = kit.Add<BARAugmentation>("Castle");
            app.augmentation.renderers = new Renderer[] { app.augmentation.gameObject.AddComponent<MeshRenderer>() };
            app.augmentation.transform.position = new Vector3(0, -5, 20);
            app.augmentation.nonARTarget = kit.Object("Castle Home").transform;
            app.augmentation.nonARTarget.position = app.augmentation.transform.position;
            app.augmentation.augmentedTarget = kit.Object("Castle Pose", marker.transform).transform;
            app.augmentation.augmentedTarget.localPosition = Vector3.zero;

            app.contentCamera = kit.Add<BARContentCentricCamera>("Content Camera");
            app.contentCamera.gameObject.AddComponent<Camera>();
            app.contentCamera.nonARTarget = kit.Object("Camera Home").transform;
            app.contentCamera.transform.position = app.contentCamera.nonARTarget.position = new Vector3(0, 1, -5);
            app.contentCamera.augmentedTarget = kit.Object("Camera Pose", marker.transform).transform;
            app.contentCamera.augmentedTarget.localPosition = new Vector3(0, 3, -6);
            app.contentCamera.augmentedTarget.localEulerAngles = new Vector3(20, 0, 0);

            app.swapper = kit.Add<BARAugmentationSwapper>("Gown Swapper", app.augmentation.transform);
            app.swapper.hideAllOnAwake = true;
            app.swapper.augmentations = new BARAugmentation[3];
            for (int i = 0; i < 3; i++) {
                app.swapper.augmentations[i] = kit.Add<BARAugmentation>("Gown " + (i + 1), app.swapper.transform);
                app.swapper.augmentations[i].renderers = new Renderer[] { app.swapper.augmentations[i].gameObject.AddComponent<MeshRenderer>() };
            }

            app.animationManager = app.augmentation.gameObject.AddComponent<BARAnimationManager>();
            app.animationManager.augmentation = app.augmentation;
            app.animationManager.animation.AddClip(new AnimationClip(app.clip, 2f), app.clip);
            kit.Fill();
        }
    }
}
