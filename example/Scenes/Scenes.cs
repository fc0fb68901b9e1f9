// The scene table: one builder per scene name, and the parts every scene shares.
using System.Linq;
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each name string is paired with a builder method. The names can differ from the enum
        /// members the builders pass to Common; for example, "Intro" builds
        /// global::Scenes.Intro_Invitation.
        /// </summary>
        public static void RegisterAll() {
            Engine.RegisterScene("Loading", Loading);
            Engine.RegisterScene("Intro", Intro);
            Engine.RegisterScene("DressUp", DressUp);
            Engine.RegisterScene("CarriageCustomization", CarriageCustomization);
            Engine.RegisterScene("CastleCutscene", CastleCutscene);
            Engine.RegisterScene("Dance", Dance);
            Engine.RegisterScene("BrariLio", BrariLio);
            Engine.RegisterScene("SlicedSong", SlicedSong);
            Engine.RegisterScene("Degradation", Degradation);
            Engine.RegisterScene("Helpers", Helpers);
        }

        /// <summary>Every clip the game plays by name; the dance song's parts have their real lengths.</summary>
        static readonly string[] clipNames = {
            "Intro_PreLoop", "Intro_Loop", "NineSliceAppear", "NineSliceConfirm", "MenuButtonPress", "SectionUnlock",
            "CameraBackButton", "CameraClick", "CarriageCutscene", "CarriageMusic", "ChooseOutfit", "ConfirmSelection",
            "DanceBackButton", "DanceMoveComplete", "DancePhotoButton", "DancePrompt", "DanceReplayButton", "DanceSongLoop",
            "DanceSongOutro", "DressingRoomMusic", "OutfitUnlocked", "PhotoLoop", "SelectDown", "SelectUp", "SelectionLocked",
            "TrashOutfit", "ZoomIn", "ZoomOut" };

        /// <summary>
        /// Names are matched exactly and case-sensitively, and any other name, such as
        /// "CameraClick", gets one second. The dance song is an 8-second loop followed by a
        /// 4-second outro.
        /// </summary>
        static float ClipLength(string name) {
            switch (name) {
                case "Intro_PreLoop": return 4f;
                case "DanceSongLoop": return 8f;
                case "DanceSongOutro": return 4f;
                case "CarriageCutscene": return 30f;
                default: return 1f;
            }
        }

        /// <summary>LevelManager, AudioManager, the transition fader and analytics: created first, as their Awake must run first.</summary>
        static SceneKit Common(global::Scenes scene) {
            var kit = new SceneKit();
            kit.Add<LevelManager>("Level Manager").scene = scene;
            // One AudioTrack for each entry in clipNames, in array order, each with a clip of the
            // same name and the length ClipLength gives.
            kit.Add<AudioManager>("Audio Manager").clips = clipNames.Select(n => new AudioTrack(n, new AudioClip(n, ClipLength(n)))).ToArray();
            TransitionController fader = kit.Add<TransitionController>("Transition Controller");
            fader.plane = kit.Add<MeshRenderer>("Plane", fader.transform).transform;
            // The in curve rises linearly from 0 to 1 and the out curve falls from 1 to 0, both
            // over one unit of time.
            fader.inCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            fader.outCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
            // A 4×4 placeholder texture named "Loading".
            fader.loadingTexture = new Texture2D(4, 4) { name = "Loading" };
            kit.Add<FlurryManager>("Flurry Manager");
            return kit;
        }

        static void Loading() {
            // The loading scene holds only the shared objects plus a SceneLoader.
            SceneKit kit = Common(global::Scenes.Loading);
            kit.Add<SceneLoader>("Scene Loader");
            kit.Fill();
        }
    }
}
