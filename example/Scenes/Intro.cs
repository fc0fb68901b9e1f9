// The Intro scene: the story with its birds and text boxes, then the invitation map.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void Intro() {
            // Intro_Invitation is the enum member for this scene, which is registered as "Intro".
            SceneKit kit = Common(global::Scenes.Intro_Invitation);
            IntroSceneLogic logic = kit.Add<IntroSceneLogic>("Intro Scene Logic");
            // This plain camera is separate from the animated IntroCam, and the invitation map
            // below is given this one.
            logic.sceneCam = kit.Add<Camera>("Intro Camera");
            // Each animated object gets one 2-second clip named by the last argument; for example,
            // IntroCam plays "IntroCam_Shot1".
            logic.introCam = Animated(kit, "IntroCam", "IntroCam_Shot1");
            logic.heroBird = Animated(kit, "Hero Bird", "BB_intro1");
            logic.redBird = Animated(kit, "Red Bird", "RB_intro1");
            logic.yellowBird = Animated(kit, "Yellow Bird", "YB_intro1");
            logic.envelope = Animated(kit, "Envelope", "envelope_intro1");
            logic.titleFade = Animated(kit, "Title Fade", "TitleFade");
            // The hero bird's clip cues the red and yellow birds; the envelope follows the hero bird's cue.
            logic.heroBird.gameObject.AddComponent<IntroBird_ACEventHandler>().otherController = logic.redBird;
            EnvelopeBird_ACEventHandler envelope = logic.envelope.gameObject.AddComponent<EnvelopeBird_ACEventHandler>();
            // The envelope's handler points back at the hero bird and names a second envelope
            // clip, "envelope_intro2", beside the "envelope_intro1" clip set above.
            envelope.otherController = logic.heroBird;
            envelope.animName = "envelope_intro2";
            // Three separate text box popups, each with its own close button.
            logic.textBox1 = Popup(kit, "INTRO - TextBox 1 Container");
            logic.textBox2 = Popup(kit, "INTRO - TextBox 2 Container");
            logic.textBox3 = Popup(kit, "INTRO - TextBox 3 Container");
            // With no parent given, the skip button sits at the root.
            logic.skipIntroButton = Button(kit, "Skip Intro Button");
            logic.invitation = Invitation(kit, logic.sceneCam);
            kit.Fill();
        }

        /// <summary>
        /// Every clip made here is 2 seconds long and carries the given name, so it can be played
        /// by that name. This relies on controller.animation being set as soon as the component is
        /// added.
        /// </summary>
        static AnimationController Animated(SceneKit kit, string name, string clip) {
            AnimationController controller = kit.Add<AnimationController>(name);
            controller.animation.clip = new AnimationClip(clip, 2f);
            return controller;
        }

        /// <summary>An NGUI button: sprite, collider and button behaviour on one object.</summary>
        public static UIButton Button(SceneKit kit, string name, Transform parent = null) {
            // parent defaults to null, which places the button at the root. The sprite and a
            // BoxCollider go on the button's own object.
            UIButton button = kit.Add<UIButton>(name, parent);
            button.gameObject.AddComponent<UISprite>();
            button.gameObject.AddComponent<BoxCollider>();
            return button;
        }

        /// <summary>A customize button: an NGUI button with its up and down arrows under "Expanded".</summary>
        public static CustomizeButton Customize(SceneKit kit, string name, Transform parent, string up, string down) {
            // The CustomizeButton is added to the button's object, so it shares that object with
            // the UIButton, sprite and collider.
            CustomizeButton b = Button(kit, name, parent).gameObject.AddComponent<CustomizeButton>();
            // The up and down buttons are children of "Expanded" rather than of the button itself,
            // and they are named by up and down ("Up" and "Down" in DressUp).
            b.expandedContent = kit.Object("Expanded", b.transform);
            b.upButton = Button(kit, up, b.expandedContent.transform);
            b.downButton = Button(kit, down, b.expandedContent.transform);
            return b;
        }

        public static GenericButton Generic(SceneKit kit, string name, Transform parent) {
            // The GenericButton goes on the same object as the UIButton, sprite and collider made
            // by Button.
            return Button(kit, name, parent).gameObject.AddComponent<GenericButton>();
        }

        /// <summary>The photo view through a camera: its logic, GUI (zoom, snap, back, shop and share buttons) and share controller.</summary>
        public static PhotoOpGUI PhotoView(SceneKit kit, PhotoOpLogic logic, Camera cam, QCARBehaviour qcar, Vector3 start, float maxDistance, float zoomPercent, Transform parent = null) {
            // Fills in the PhotoOpLogic passed in rather than creating one, so the caller keeps
            // its own reference to it.
            logic.cam = cam;
            logic.qcar = qcar;
            logic.startNode = kit.Object("Photo Start", logic.transform).transform;
            // start is set as the node's position after the node is made a child of the logic.
            logic.startNode.position = start;
            logic.maxDistance = maxDistance;
            // startPercent 0.5 and lerpSpeed 5 are the same for every caller; only start,
            // maxDistance and zoomPercent vary (DressUp passes (0, 1, -4), 2 and 0.1).
            logic.startPercent = 0.5f;
            logic.zoomPercent = zoomPercent;
            logic.lerpSpeed = 5f;
            // The share controller is added at the root, not under the GUI.
            logic.social = kit.Add<SocialShareController>("Social Share Controller");
            // The logic reaches the GUI through logic.gui. A null parent leaves the GUI at the
            // root.
            PhotoOpGUI gui = logic.gui = kit.Add<PhotoOpGUI>("Photo GUI", parent);
            gui.backToDressButton = Generic(kit, "Photo Back Button", gui.transform);
            gui.shopAtJalvaviaButton = Button(kit, "Shop Button", gui.transform);
            // Zoom in, zoom out and snap share one parent object, separate from the share panel
            // that holds the email, photo center and close buttons.
            gui.snapPhotoUIButtons = kit.Object("Photo Buttons", gui.transform);
            gui.zoomInButton = Generic(kit, "Zoom In Button", gui.snapPhotoUIButtons.transform);
            gui.zoomOutButton = Generic(kit, "Zoom Out Button", gui.snapPhotoUIButtons.transform);
            gui.snapPhotoButton = Generic(kit, "Snap Button", gui.snapPhotoUIButtons.transform);
            gui.sharePanel = kit.Object("Share Panel", gui.transform);
            gui.shareEmailButton = Button(kit, "Email Button", gui.sharePanel.transform);
            gui.sharePhotoCenterButton = Button(kit, "Photo Center Button", gui.sharePanel.transform);
            gui.closeSharePanelButton = Button(kit, "Close Share Button", gui.sharePanel.transform);
            return gui;
        }

        public static T Popup<T>(SceneKit kit, string name) where T : UIPopupPanel {
            T popup = kit.Add<T>(name);
            // Each popup gets a UIPanel on its own object and a child named "Close Button" that
            // also carries a UISpriteAnimation, so every popup's close button has the same name.
            popup.gameObject.AddComponent<UIPanel>();
            popup.closeButton = Button(kit, "Close Button", popup.transform);
            popup.closeButton.gameObject.AddComponent<UISpriteAnimation>();
            return popup;
        }
        /// <summary>
        /// Plain popups use the generic form, with T as UIPopupPanel itself.
        /// </summary>
        public static UIPopupPanel Popup(SceneKit kit, string name) { return Popup<UIPopupPanel>(kit, name); }

        /// <summary>The invitation map: logic, GUI with three section buttons, open/close/replay buttons and its text box.</summary>
        public static InvitationLogic Invitation(SceneKit kit, Camera sceneCamera) {
            InvitationLogic logic = kit.Add<InvitationLogic>("Invitation");
            logic.sceneCamera = sceneCamera;
            InvitationGUI gui = kit.Add<InvitationGUI>("Invitation GUI");
            logic.gui = gui;
            // Logic and GUI reference each other, set here before either is returned.
            gui.invitationLogic = logic;
            gui.openMenuBtn = Button(kit, "Invitation Button", gui.transform);
            gui.closeMenuBtn = Button(kit, "Close Map Button", gui.transform);
            gui.replayIntroButton = Button(kit, "Replay Intro Button", gui.transform);
            gui.mapContents = kit.Object("Map Contents", gui.transform);
            // The invitation text box is built at the root, not under the GUI.
            gui.textBox = Popup(kit, "Invitation TextBox");
            string[] sections = { "Dress Up Button", "Carriage Button", "Dance Button" };
            gui.menuButtons = new InvitationMenuButton[3];
            // Index order matters: 0 is Dress Up, 1 is Carriage and 2 is Dance. These buttons are
            // not built with Button; each has a BoxCollider on its own object but keeps its sprite
            // on a child named "Background".
            for (int i = 0; i < 3; i++) {
                gui.menuButtons[i] = kit.Add<InvitationMenuButton>(sections[i], gui.mapContents.transform);
                gui.menuButtons[i].gameObject.AddComponent<BoxCollider>();
                gui.menuButtons[i].bgSprite = kit.Add<UISprite>("Background", gui.menuButtons[i].transform).gameObject;
            }
            // Only the logic is returned, so callers reach the GUI through logic.gui.
            return logic;
        }
    }
}
