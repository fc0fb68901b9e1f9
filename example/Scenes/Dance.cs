// The Dance scene: the ballroom dance game, its guide bird, prompts, finish tools and photo view.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void Dance() {
            // Dance is the enum member this scene passes to Common, which sets it on the shared
            // LevelManager and returns the kit that the rest of this builder adds to.
            SceneKit kit = Common(global::Scenes.Dance);
            Dance_GameManager game = kit.Add<Dance_GameManager>("Dance Game Manager");
            // The main camera is the one the phone turns: PhysicalCamera moves it, RotationMonitor reads it.
            game.mainCamera = kit.Add<Camera>("Main Camera");
            // Both components go on the main camera's own object, and the monitor is given this
            // same PhysicalCamera instance rather than one of its own.
            game.physicalCamera = game.mainCamera.gameObject.AddComponent<PhysicalCamera>();
            game.rotationMonitor = game.mainCamera.gameObject.AddComponent<RotationMonitor>();
            game.rotationMonitor.physicalCamera = game.physicalCamera;

            // The chained assignment stores one bird manager in both the local and the game
            // manager, so everything set through birds below is what game.birdManager holds.
            Dance_BirdManager birds = game.birdManager = kit.Add<Dance_BirdManager>("Bird Manager");
            birds.birdCamera = kit.Add<Camera>("Bird Camera");
            birds.birdContainer = kit.Object("Bird Container").transform;
            // The container sits 10 units along z, and the guide bird is added as its child.
            birds.birdContainer.position = new Vector3(0, 0, 10);
            birds.birdAnimation = kit.Add<Animation>("Guide Bird", birds.birdContainer);
            birds.birdRenderer = birds.birdAnimation.gameObject.AddComponent<MeshRenderer>();
            // Three 4×4 placeholder textures, one per skin, kept in this array's order: blue, red,
            // yellow.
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

            game.photoOpLogic = kit.Add<PhotoOpLogic>("Photo Op");
            QCARBehaviour qcar = kit.Add<QCARBehaviour>("AR Camera");
            // The AR camera object gets a Camera that is switched off, and the QCAR behaviour
            // itself is switched off too, so both start disabled.
            qcar.gameObject.AddComponent<Camera>().enabled = false;
            qcar.enabled = false;
            Camera photoCam = kit.Add<Camera>("Photo Camera");
            photoCam.enabled = false;
            // The photo view starts at (0, 1.5, -3), with a maximum distance of 2 and a zoom step
            // of 0.1. With no parent argument, its GUI is added at the root rather than under a UI
            // object.
            game.PhotoUI = PhotoView(kit, game.photoOpLogic, photoCam, qcar, new Vector3(0, 1.5f, -3), 2f, 0.1f);
            // Only the invitation's GUI is kept on the game manager. The InvitationLogic that
            // Invitation returns is still added to the kit and points at the main camera.
            game.invitationGUI = Invitation(kit, game.mainCamera).gui;
            // Fill comes last, once every object is added and wired.
            kit.Fill();
        }

        /// <summary>
        /// Adds a component of type T and an NGUI UIPanel to the same new object. T must derive
        /// from GenericPanel, so the photo and replay button panels use GenericPanel itself.
        /// </summary>
        static T DancePanel<T>(SceneKit kit, string name) where T : GenericPanel {
            T panel = kit.Add<T>(name);
            panel.gameObject.AddComponent<UIPanel>();
            return panel;
        }
    }
}
