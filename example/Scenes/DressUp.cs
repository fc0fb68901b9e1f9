// The DressUp scene: the boutique (model, 3D buttons, camera dolly), its GUI with wardrobe, AR unlock and mirror
// photo screens, the first-visit walkthrough and the invitation map.
using UnityEngine;

namespace RoyalBall
{
    public static partial class Scenes
    {
        static void DressUp() {
            // Dressup is the enum member for this scene, spelled differently from the "DressUp"
            // name under which it is registered.
            SceneKit kit = Common(global::Scenes.Dressup);
            // The 2D UI sits far from the 3D boutique so its colliders never take the scene camera's rays.
            Transform ui = kit.Object("UI Root").transform;
            ui.position = new Vector3(0, 0, -1000);

            // Scene camera on the dolly, its nodes named after the menu items, the mirror and the wardrobe.
            Camera sceneCam = kit.Add<Camera>("Scene Camera");
            // The scene camera starts at (0, 1, -6). The Dress node at (0, 1, -3) is three units
            // closer at the same height.
            sceneCam.transform.position = new Vector3(0, 1, -6);
            CameraDolly dolly = sceneCam.gameObject.AddComponent<CameraDolly>();
            string[] nodes = { "Dress", "Tiara", "Necklace", "Shoes", "Mirror", "Wardrobe" };
            Vector3[] at = { new Vector3(0, 1, -3), new Vector3(0, 2, -2), new Vector3(0, 1.6f, -2), new Vector3(0, 0.2f, -2), new Vector3(3, 1, -3), new Vector3(-3, 1, -3) };
            dolly.nodes = new CameraNode[nodes.Length];
            // Names and positions are paired by index, so both arrays must keep the same length
            // and order. Node i is named nodes[i] + " Node" and placed at at[i]; for example,
            // "Tiara Node" sits at (0, 2, -2).
            for (int i = 0; i < nodes.Length; i++) {
                Transform node = kit.Object(nodes[i] + " Node").transform;
                node.position = at[i];
                // Each node uses the dolly's shared curves, with one second in and one second out.
                dolly.nodes[i] = new CameraNode { name = nodes[i], location = node, useGlobalCurves = true, inTime = 1f, outTime = 1f };
            }
            // Both shared curves are linear, from 0 at time 0 to 1 at time 1.
            dolly.globalInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            dolly.globalOutCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

            // AR: the QCAR camera and markers 0–20 behind the Vuforia adapter.
            QCARBehaviour qcar = kit.Add<QCARBehaviour>("AR Camera");
            Camera arCam = qcar.gameObject.AddComponent<Camera>();
            VuforiaAdapter adapter = kit.Add<VuforiaAdapter>("Vuforia");
            adapter.qcar = qcar;
            adapter.markers = new VuforiaMarker[21];
            // Twenty-one markers, each parented under the adapter and given an id equal to its
            // index, so markers[i].id == i for 0 to 20.
            for (int i = 0; i < 21; i++) {
                adapter.markers[i] = kit.Add<VuforiaMarker>("Marker " + i, adapter.transform);
                adapter.markers[i].id = i;
            }
            DressUpSceneARLogic arLogic = kit.Add<DressUpSceneARLogic>("Dress Up AR Logic");
            ARManager ar = kit.Add<ARManager>("AR Manager");
            ar.solutionLayer = adapter;
            ar.sceneLogic = arLogic;
            // ARManager and the AR logic point at each other, and the adapter serves as the
            // manager's solution layer.
            arLogic.aRManager = ar;
            // The AR outfit is a child of the AR camera's transform, so it follows that camera.
            arLogic.outfit = Outfit(kit, "AR Princess", arCam.transform);

            DressUpSceneLogic logic = kit.Add<DressUpSceneLogic>("Dress Up Scene Logic");
            logic.sceneCamera = sceneCam;
            logic.ARCamera = arCam;
            logic.cameraDolly = dolly;
            logic._ARManager = ar;
            // A second, separate outfit for the boutique model, added at the root with no parent.
            logic.outfit = Outfit(kit, "Princess", null);
            // The bird plays clip "BB_DR_intro1" (2 seconds, like every clip Animated makes) and
            // stands at (1.5, 2, 0).
            logic.bird = Animated(kit, "Bird", "BB_DR_intro1");
            logic.bird.transform.position = new Vector3(1.5f, 2, 0);
            logic.birdMesh = kit.Add<SkinnedMeshRenderer>("Bird Mesh", logic.bird.transform);
            // The bird's mesh is a child of the bird and starts hidden.
            logic.birdMesh.enabled = false;
            InSceneButton[] pressable = new InSceneButton[3];
            string[] pressNames = { "Wardrobe Button", "Save Button", "Mirror Button" };
            Vector3[] pressAt = { new Vector3(-2.5f, 1, 0), new Vector3(0, 3, 0), new Vector3(2.5f, 1, 0) };
            // pressNames and pressAt are paired by index, and the assignments below rely on this
            // order. Index 0 is the wardrobe button at (-2.5, 1, 0), 1 is save at (0, 3, 0) and 2
            // is mirror at (2.5, 1, 0). All three use the scene camera.
            for (int i = 0; i < 3; i++) {
                pressable[i] = kit.Add<InSceneButton>(pressNames[i]);
                pressable[i].transform.position = pressAt[i];
                pressable[i].cam = sceneCam;
            }
            logic.wardrobe = pressable[0];
            logic.save = pressable[1];
            logic.mirror = pressable[2];

            // The GUI: four customize buttons and the unlock button in the dress-up group, then the three screens.
            DressUpGUI gui = kit.Add<DressUpGUI>("Dress Up GUI", ui);
            logic.gui = gui;
            arLogic.gui = gui;
            gui.cameraDolly = dolly;
            // The GUI holds the same three InSceneButton objects as the logic, and its PhotoButton
            // is the mirror button.
            gui.WardrobeButton = logic.wardrobe;
            gui.SaveDressButton = logic.save;
            gui.PhotoButton = logic.mirror;
            gui.DressUpUIGroup = kit.Object("Dress Up UI", gui.transform);
            gui.customizeButtons = new CustomizeButton[4];
            string[] items = OutfitConfiguration.itemNames;
            // Only the first four item names are used, so itemNames needs at least four entries.
            // Button i is named from items[i] and i + 1; for example, the first is items[0] + "
            // Button 1".
            for (int i = 0; i < 4; i++) {
                CustomizeButton b = Customize(kit, items[i] + " Button " + (i + 1), gui.DressUpUIGroup.transform, "Up", "Down");
                // bgSprite stores the GameObject of the background sprite, which is a child of the
                // button.
                b.bgSprite = kit.Add<UISprite>("Background", b.transform).gameObject;
                gui.customizeButtons[i] = b;
            }
            gui.unlockButton = Button(kit, "Unlock Button", gui.DressUpUIGroup.transform);
            kit.Size<DressUpGUI>("DressSparkleAnims", 4);
            // One popup object is shared, so the GUI and the scene logic hold the same reference.
            gui.unlockedNotification = logic.unlockedNotification = UiPopup(kit, "Unlock Popup", ui);

            WardrobeGUI wardrobe = kit.Add<WardrobeGUI>("Wardrobe GUI", ui);
            gui.WardrobeUI = wardrobe;
            wardrobe.nextOutfitButton = Generic(kit, "Next Outfit Button", wardrobe.transform);
            wardrobe.prevOutfitButton = Generic(kit, "Previous Outfit Button", wardrobe.transform);
            wardrobe.selectOutfitButton = Generic(kit, "Select Outfit Button", wardrobe.transform);
            wardrobe.removeOutfitButton = Generic(kit, "Remove Outfit Button", wardrobe.transform);
            wardrobe.backToDressButton = Generic(kit, "Wardrobe Back Button", wardrobe.transform);
            // The wardrobe popup goes under the UI root, not under the wardrobe GUI.
            wardrobe.wardrobePopup = UiPopup(kit, "Wardrobe Popup", ui);
            WardrobeLogic wardrobeLogic = kit.Add<WardrobeLogic>("Wardrobe Logic");
            wardrobeLogic.gui = gui;
            wardrobeLogic.cam = kit.Add<Camera>("Wardrobe Camera");
            // The wardrobe camera and model sit 20 units along -x: the camera at (-20, 1, -6) and
            // the outfit at (-20, 0, 0), keeping the same 6-unit gap along z that the scene camera
            // at (0, 1, -6) has from z 0.
            wardrobeLogic.cam.transform.position = new Vector3(-20, 1, -6);
            // A third outfit, separate from the boutique and AR ones.
            wardrobeLogic.outfit = Outfit(kit, "Wardrobe Princess", null);
            wardrobeLogic.outfit.transform.position = new Vector3(-20, 0, 0);
            logic.wardrobeLogic = wardrobeLogic;

            DressUpUnlockGUI unlock = kit.Add<DressUpUnlockGUI>("Unlock GUI", ui);
            gui.UnlockUI = unlock;
            unlock.backToDressButton = Generic(kit, "Unlock Back Button", unlock.transform);
            unlock.helpButton = Generic(kit, "Help Button", unlock.transform);
            unlock.introPanel = UiPopup(kit, "Unlock Intro Popup", ui);
            unlock.helpPanel = UiPopup(kit, "Unlock Help Popup", ui);
            unlock.ARUnlockPrompt = UiPopup(kit, "Outfit Unlocked Popup", ui);
            unlock.GameUnlockPanel = UiPopup(kit, "Carriage Unlocked Popup", ui);
            unlock.introMarkerImages = kit.Object("Marker Images", unlock.transform);
            string[] dresses = OutfitConfiguration.dressNames;
            // Per outfit, the image shown when it is unlocked, with its check mark.
            unlock.ARUnlockImages = new GameObject[dresses.Length];
            unlock.ARUnlockMarkerImages = new DressUpUnlockMarkerImage[dresses.Length];
            // Both arrays are indexed by dress: ARUnlockImages[i] is the GameObject of
            // ARUnlockMarkerImages[i], which is named from dressNames[i].
            for (int i = 0; i < dresses.Length; i++) {
                DressUpUnlockMarkerImage image = kit.Add<DressUpUnlockMarkerImage>(dresses[i] + " Unlocked", unlock.transform);
                image.checkMarkSprite = kit.Add<UITexture>("Check Mark", image.transform);
                // checkMark is the GameObject of checkMarkSprite, so both name one child of the
                // image.
                image.checkMark = image.checkMarkSprite.gameObject;
                unlock.ARUnlockImages[i] = image.gameObject;
                unlock.ARUnlockMarkerImages[i] = image;
            }

            // The mirror photo: its GUI (shared with DressUpGUI), logic, share controller and its own camera.
            PhotoOpLogic photoLogic = kit.Add<PhotoOpLogic>("Photo Op Logic");
            // The mirror view starts at (0, 1, -4), with maximum distance 2 and zoom step 0.1. Its
            // GUI goes under the UI root, and it uses the same QCAR object as the AR logic.
            gui.PhotoUI = PhotoView(kit, photoLogic, kit.Add<Camera>("Mirror Camera"), qcar, new Vector3(0, 1, -4), 2f, 0.1f, ui);
            logic.photoOpLogic = photoLogic;

            // The first-visit walkthrough and its two popups; the invitation map.
            DressUpWalkthroughSequence walkthrough = kit.Add<DressUpWalkthroughSequence>("Walkthrough");
            walkthrough.selectionMenu = gui;
            walkthrough.boutiqueOpen1 = UiPopup(kit, "Boutique Popup 1", ui);
            walkthrough.boutiqueOpen2 = UiPopup(kit, "Boutique Popup 2", ui);
            logic.initialSequence = walkthrough;
            // Invitation creates its logic, GUI and text box at the root; they are moved under the
            // UI root just below.
            logic.invitationLogic = Invitation(kit, sceneCam);
            gui.invitationGUI = logic.invitationLogic.gui;
            // The logic, its GUI and the GUI's text box are each reparented to the UI root at
            // local zero, so all three sit at the UI root's position.
            foreach (Component c in new Component[] { logic.invitationLogic, gui.invitationGUI, gui.invitationGUI.textBox })
                Under(c.transform, ui);
            // After Fill, three of the four cameras made here are switched off, leaving the scene
            // camera as the only one of them enabled.
            kit.Fill();
            arCam.enabled = false;
            photoLogic.cam.enabled = false;
            wardrobeLogic.cam.enabled = false;
        }

        /// <summary>An outfit of four parts (dress, tiara, necklace, shoes), each with a piece per dress.</summary>
        static ConfigurableOutfit Outfit(SceneKit kit, string name, Transform parent) {
            // Four parts times six renderers. Part i is named itemNames[i] and renderer j is named
            // itemNames[i] + " " + dressNames[j], so itemNames needs at least four entries and
            // dressNames at least six.
            ConfigurableOutfit outfit = kit.Add<ConfigurableOutfit>(name, parent);
            // The array is typed as ConfigurableComponent but is filled with OutfitComponent
            // instances.
            outfit.collection = new ConfigurableComponent[4];
            for (int i = 0; i < 4; i++) {
                OutfitComponent part = kit.Add<OutfitComponent>(OutfitConfiguration.itemNames[i], outfit.transform);
                // components[j] is named after dress j, the same index as in dressNames.
                part.components = new Renderer[6];
                for (int j = 0; j < 6; j++)
                    part.components[j] = kit.Add<MeshRenderer>(OutfitConfiguration.itemNames[i] + " " + OutfitConfiguration.dressNames[j], part.transform);
                outfit.collection[i] = part;
            }
            return outfit;
        }

        /// <summary>A popup placed under the 2D UI.</summary>
        static UIPopupPanel UiPopup(SceneKit kit, string name, Transform ui) {
            // Popup builds the panel at the root, and it is then moved under the UI object.
            UIPopupPanel popup = Popup(kit, name);
            Under(popup.transform, ui);
            return popup;
        }

        /// <summary>
        /// Sets the parent first and only then zeroes the local position, so the object ends at the
        /// parent's origin whatever world position it had. Swapping the steps would, in Unity,
        /// where the parent setter keeps world position, leave the object at the world origin.
        /// </summary>
        static void Under(Transform t, Transform parent) {
            t.parent = parent;
            t.localPosition = Vector3.zero;
        }
    }
}
