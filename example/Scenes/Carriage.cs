// The CarriageCustomization scene: the carriage shop with its walkthrough, AR carriage and window photo.
using BrariLio;
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void CarriageCustomization() {
            SceneKit kit = Common(global::Scenes.Carriage);
            CarriageSceneLogic logic = kit.Add<CarriageSceneLogic>("Carriage Scene Logic");

            // Cameras: the scene camera rides the dolly (nodes named after the menu items); the AR camera holds QCAR
            // and renders only the AR layer until the photo view opens every layer.
            CarriageSceneARLogic ar = kit.Add<CarriageSceneARLogic>("Carriage AR Logic");
            ar.sceneLogic = logic;
            logic.sceneARLogic = ar;
            ar.NonARCamera = kit.Add<Camera>("Scene Camera");
            ar.NonARCamera.transform.position = new Vector3(0, 1, -10);
            ar.ARCamera = kit.Add<Camera>("AR Camera");
            ar.ARCamera.cullingMask = 1 << 8;
            QCARBehaviour qcar = ar.ARCamera.gameObject.AddComponent<QCARBehaviour>();
            CameraDolly dolly = ar.NonARCamera.gameObject.AddComponent<CameraDolly>();
            string[] parts = { "Wheels", "Body", "Top" };
            dolly.nodes = new CameraNode[3];
            for (int i = 0; i < 3; i++) {
                Transform node = kit.Object(parts[i] + " Node").transform;
                node.position = new Vector3(1.5f, 0.5f + i * 0.5f, -5);
                dolly.nodes[i] = new CameraNode { name = parts[i], location = node, inTime = 1f, outTime = 1f };
            }

            // The birds; the environment's renderers in the order of its ids (AR environment, AR bird, environment,
            // bird, backdrop).
            logic.birdAR = Animated(kit, "AR Bird", "BB_DR_intro1");
            logic.birdNonAR = Animated(kit, "Bird", "BB_DR_intro1");
            ar.environment = kit.Add<BARAugmentation>("Environment");
            ar.environment.renderers = new Renderer[] {
                kit.Add<MeshRenderer>("AR Environment", ar.environment.transform),
                logic.birdAR.gameObject.AddComponent<MeshRenderer>(),
                kit.Add<MeshRenderer>("Shop", ar.environment.transform),
                logic.birdNonAR.gameObject.AddComponent<MeshRenderer>(),
                kit.Add<MeshRenderer>("Backdrop", ar.environment.transform) };

            // The animated carriage: three parts with one renderer per piece name.
            logic.carriage = kit.Add<ConfigurableCarriage>("Carriage");
            logic.carriage.animated = true;
            Animation anim = logic.carriage.gameObject.AddComponent<Animation>();
            foreach (string clip in new[] { "Carriage_Base", "Carriage_Body", "Carriage_Top" }) anim.AddClip(new AnimationClip(clip, 1f), clip);
            logic.carriage.collection = new ConfigurableComponent[3];
            for (int i = 0; i < 3; i++) {
                CarriageComponent part = kit.Add<CarriageComponent>(parts[i], logic.carriage.transform);
                part.components = new Renderer[CarriageConfiguration.pieceNames.Length];
                for (int p = 0; p < part.components.Length; p++)
                    part.components[p] = kit.Add<MeshRenderer>(parts[i] + " " + CarriageConfiguration.pieceNames[p], part.transform);
                logic.carriage.collection[i] = part;
            }

            // The carriage window in front of the scene camera, with one sheen per windowed body.
            logic.carriageWindow = kit.Add<InSceneButton>("Carriage Window");
            logic.carriageWindow.transform.position = new Vector3(0, 1, 0);
            logic.carriageWindow.cam = ar.NonARCamera;
            logic.carriageWindow.icon = kit.Add<MeshRenderer>("Window Icon", logic.carriageWindow.transform);
            ar.windowSheensHolder = kit.Object("Window Sheens");
            logic.carriageWindowSheens = new MeshRenderer[3];
            for (int i = 0; i < 3; i++)
                logic.carriageWindowSheens[i] = kit.Add<MeshRenderer>("Window Sheen " + (i + 1), ar.windowSheensHolder.transform);

            // AR: the app manager first (its Start turns AR and the markers off before a marker's Start can report).
            ARManager arManager = kit.Add<ARManager>("AR Manager");
            arManager.sceneLogic = ar;
            logic._ARManager = arManager;
            VuforiaAdapter vuforia = kit.Add<VuforiaAdapter>("Vuforia Adapter");
            arManager.solutionLayer = vuforia;
            vuforia.qcar = qcar;
            vuforia.markers = new[] { kit.Add<VuforiaMarker>("Carriage Marker", vuforia.transform) };

            // The screens the carriage GUI switches between, built before it so they wake first.
            CarriageAugmentedGUI augmented = kit.Add<CarriageAugmentedGUI>("Carriage Augmented GUI");
            augmented.backToCarriageButton = Generic(kit, "AR Back Button", augmented.transform);
            augmented.helpButton = Generic(kit, "AR Help Button", augmented.transform);
            augmented.introPanel = Popup(kit, "AR Intro Panel");
            augmented.helpPanel = Popup(kit, "AR Help Panel");
            augmented.ARUnlockPrompt = Popup(kit, "AR Unlock Prompt");
            PhotoOpGUI photoGui = PhotoView(kit, logic.photoOp = kit.Add<PhotoOpLogic>("Photo Op"), ar.ARCamera, qcar, new Vector3(0, 1, -6), 1f, 0.25f);

            CarriageGUI gui = kit.Add<CarriageGUI>("Carriage GUI");
            logic.gui = gui;
            gui.AugmentedUI = augmented;
            gui.PhotoUI = photoGui;
            gui.cameraDolly = dolly;
            gui.photoButton = logic.carriageWindow;
            gui.CarriageUIGroup = kit.Object("Carriage UI", gui.transform);
            gui.customizeButtons = new CustomizeButton[3];
            for (int i = 0; i < 3; i++) {
                gui.customizeButtons[i] = Customize(kit, parts[i] + " Button " + (i + 1), gui.CarriageUIGroup.transform, "Up Button", "Down Button");
            }
            gui.augmentButton = Button(kit, "Augment Button", gui.CarriageUIGroup.transform);

            logic.invitationLogic = Invitation(kit, ar.NonARCamera);
            gui.invitationGUI = logic.invitationLogic.gui;

            CarriageInitialSequence sequence = kit.Add<CarriageInitialSequence>("Initial Sequence");
            logic.initialSequence = sequence;
            sequence.carriageOpen1 = Popup(kit, "Carriage Popup 1");
            sequence.carriageOpen2 = Popup(kit, "Carriage Popup 2");
            sequence.selectionMenu = gui;
            sequence.bird = logic.birdNonAR;
            sequence.augmentation = ar.environment;
            logic.unlockedNotification = Popup(kit, "Unlock Popup");
            kit.Fill();
        }
    }
}
