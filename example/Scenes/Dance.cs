// The Dance scene: the ballroom dance game, its guide bird, prompts, finish tools and photo view.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void Dance() {
            SceneKit kit = Common(global::Scenes.Dance);
            Dance_GameManager game = kit.Add<Dance_GameManager>("Dance Game Manager");
            // The main camera is the one the phone turns: PhysicalCamera moves it, RotationMonitor reads it.
            game.mainCamera = kit.Add<Camera>("Main Camera");
            game.physicalCamera = game.mainCamera.gameObject.AddComponent<PhysicalCamera>();
            game.rotationMonitor = game.mainCamera.gameObject.AddComponent<RotationMonitor>();
            game.rotationMonitor.physicalCamera = game.physicalCamera;

            Dance_BirdManager birds = game.birdManager = kit.Add<Dance_BirdManager>("Bird Manager");
            birds.birdCamera = kit.Add<Camera>("Bird Camera");
            birds.birdContainer = kit.Object("Bird Container").transform;
            birds.birdContainer.position = new Vector3(0, 0, 10);
            birds.birdAnimation = kit.Add<Animation>("Guide Bird", birds.birdContainer);
            birds.birdRenderer = birds.birdAnimation.gameObject.AddComponent<MeshRenderer>();
            birds.birdSkins = new[] { new Texture2D(4, 4) { name = "Bird_Blue" }, new Texture2D(4, 4) { name = "Bird_Red" }, new Texture2D(4, 4) { name = "Bird_Yellow" } };

            Dance_GUIManager gui = game.guiManager = kit.Add<Dance_GUIManager>("Dance GUI");
            gui.textBox = Popup(kit, "Dance TextBox");
            gui.encouragementPanel = DancePanel<Dance_EncouragementPanel>(kit, "Encouragement Panel");
            gui.encouragementPanel.sprite = kit.Add<UISprite>("Encouragement Sprite", gui.encouragementPanel.transform);
            gui.encouragementPanel.sparkles = kit.Add<SparkleBurst>("Encouragement Sparkles", gui.encouragementPanel.transform);
            gui.gameplayPromptsPanel = DancePanel<Dance_GameplayPromptsPanel>(kit, "Gameplay Prompts Panel");
            gui.gameplayPromptsPanel.directionSprite = kit.Add<UISprite>("Direction Arrow", gui.gameplayPromptsPanel.transform);
            gui.gameplayPromptsPanel.horizontalSlider = kit.Add<UISlider>("Horizontal Slider", gui.gameplayPromptsPanel.transform);
            gui.gameplayPromptsPanel.verticalSlider = kit.Add<UISlider>("Vertical Slider", gui.gameplayPromptsPanel.transform);
            gui.photoButtonPanel = DancePanel<GenericPanel>(kit, "Photo Button Panel");
            gui.photoOpButton = Button(kit, "Photo Button", gui.photoButtonPanel.transform);
            gui.replayButtonPanel = DancePanel<GenericPanel>(kit, "Replay Button Panel");
            gui.replayButton = Button(kit, "Replay Button", gui.replayButtonPanel.transform);
            gui.unlockedSparkles = kit.Add<SparkleBurst>("Unlocked Sparkles", gui.transform);
            kit.Size<SparkleBurst>("sparkles", 3);

            game.photoOpLogic = DancePhotoView(kit);
            game.PhotoUI = game.photoOpLogic.gui;
            game.invitationGUI = Invitation(kit, game.mainCamera).gui;
            kit.Fill();
        }

        static T DancePanel<T>(SceneKit kit, string name) where T : GenericPanel {
            T panel = kit.Add<T>(name);
            panel.gameObject.AddComponent<UIPanel>();
            return panel;
        }

        /// <summary>The photo view: logic with its own camera and AR camera, the GUI's controls (each button its own), and the share helper.</summary>
        static PhotoOpLogic DancePhotoView(SceneKit kit) {
            PhotoOpLogic logic = kit.Add<PhotoOpLogic>("Photo Op");
            logic.cam = kit.Add<Camera>("Photo Camera");
            logic.cam.enabled = false;
            logic.qcar = kit.Add<QCARBehaviour>("AR Camera");
            logic.qcar.gameObject.AddComponent<Camera>().enabled = false;
            logic.qcar.enabled = false;
            logic.startNode = kit.Object("Photo Start Node").transform;
            logic.startNode.position = new Vector3(0, 1.5f, -3);
            logic.maxDistance = 2f;
            logic.startPercent = 0.5f;
            logic.zoomPercent = 0.1f;
            logic.lerpSpeed = 5f;
            logic.social = kit.Add<SocialShareController>("Social Share Controller");
            PhotoOpGUI gui = logic.gui = kit.Add<PhotoOpGUI>("Photo Op GUI");
            gui.snapPhotoUIButtons = kit.Object("Photo Buttons", gui.transform);
            gui.sharePanel = kit.Object("Share Panel", gui.transform);
            gui.backToDressButton = Button(kit, "Photo Back Button", gui.transform).gameObject.AddComponent<GenericButton>();
            gui.zoomInButton = Button(kit, "Zoom In Button", gui.snapPhotoUIButtons.transform).gameObject.AddComponent<GenericButton>();
            gui.zoomOutButton = Button(kit, "Zoom Out Button", gui.snapPhotoUIButtons.transform).gameObject.AddComponent<GenericButton>();
            gui.snapPhotoButton = Button(kit, "Snap Photo Button", gui.snapPhotoUIButtons.transform).gameObject.AddComponent<GenericButton>();
            gui.shopAtJalvaviaButton = Button(kit, "Shop Button", gui.transform);
            gui.shareEmailButton = Button(kit, "Email Button", gui.sharePanel.transform);
            gui.sharePhotoCenterButton = Button(kit, "Photo Center Button", gui.sharePanel.transform);
            gui.closeSharePanelButton = Button(kit, "Close Share Button", gui.sharePanel.transform);
            return logic;
        }
    }
}
