// J10–J13: the carriage shop, its walkthrough, the AR carriage and the window photo; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    /// <summary>
    /// Each test enters carriage customization from Intro with preferences set beforehand, then
    /// drives it with taps, waits and direct calls, and checks the pieces, UI state, cameras and
    /// PlayerPrefs.
    /// </summary>
    public class CarriageTests : GameTest
    {
        /// <summary>
        /// Looked up on each access, so the property follows a scene reloaded by Restart.
        /// </summary>
        CarriageSceneLogic logic { get { return Find<CarriageSceneLogic>(); } }
        CarriageGUI gui { get { return Find<CarriageGUI>(); } }

        /// <summary>The dress-up walkthrough done (and the carriage one if a configuration is given), then the shop.</summary>
        void Enter(params int[] carriage) {
            ReturningPlayer();
            // With exactly three values, the carriage walkthrough is marked as played and the
            // wheels, body and top indices are stored. Any other count leaves the carriage keys
            // untouched, so the walkthrough runs.
            if (carriage.Length == 3) {
                PlayerPrefs.SetString("Carriage_First_Playthrough", "True");
                PlayerPrefs.SetInt("Carriage_Wheels_Config", carriage[0]);
                PlayerPrefs.SetInt("Carriage_Body_Config", carriage[1]);
                PlayerPrefs.SetInt("Carriage_Top_Config", carriage[2]);
            }
            Start("Intro");
            // The scene is loaded from Intro, and the 3 s wait lets its opening play out before
            // the test acts.
            Run("wait 0.1", "load CarriageCustomization", "wait 3");
        }

        /// <summary>
        /// A piece counts as shown when its renderer is enabled, whether or not its object is
        /// active.
        /// </summary>
        bool Shown(string name) { return GameObject.Find(name).renderer.enabled; }

        /// <summary>The walkthrough's three guided picks, each stepped once before it is accepted.</summary>
        void GuidedPicks() {
            // Each part is stepped down once from its start and then accepted, so all three end on
            // index 1, as J10 checks.
            Run("tap Carriage Popup 1/Close Button", "wait 1", "tap Carriage Popup 2/Close Button", "wait 4",
                "tap Down Button", "wait 0.5", "tap Wheels Button 1", "wait 5",
                "tap Down Button", "wait 0.5", "tap Body Button 2", "wait 5",
                "tap Down Button", "wait 0.5", "tap Top Button 3", "wait 3");
        }

        [Fact]
        public void J10_FirstVisitWalkthrough() {
            Enter();
            // Without saved carriage keys, the shop opens in walkthrough mode with the first intro
            // popup open.
            Assert.True(gui.walkthroughMode);
            Assert.True(Find<CarriageInitialSequence>().carriageOpen1.isOpen);
            GuidedPicks();
            // Picking all three parts opens the unlock notice, but the first-playthrough key does
            // not yet read True while the notice is open.
            Assert.True(logic.unlockedNotification.isOpen);
            Assert.StartsWith("Take a picture", logic.unlockedNotification.text);
            Assert.Equal("False", PlayerPrefs.GetString("Carriage_First_Playthrough", "False"));
            Run("tap Unlock Popup/Close Button", "wait 1");
            // Closing the notice keeps the guided picks and enables the window, showing the sheen
            // for body index 1, which is named Window Sheen 2.
            Assert.Equal(new[] { 1, 1, 1 }, logic.carriage.ToArray());
            Assert.True(logic.carriageWindow.enabled);
            Assert.True(Shown("Window Sheen 2"));
            // After a restart the progress remains: section 1 is played through, section 2 is
            // unlocked and body 1 is saved.
            Restart("Intro");
            Assert.True(GameData.HasPlayedThrough(1));
            Assert.True(GameData.IsSectionUnlocked(2));
            Assert.Equal(1, PlayerPrefs.GetInt("Carriage_Body_Config", -1));
        }

        [Fact]
        public void J11_CustomizeCarriage() {
            Enter(0, 0, 0);
            Assert.False(gui.walkthroughMode);
            // Starting from 0,0,0, the body is opened, stepped down twice and accepted at index 2;
            // accepting replays the body animation.
            Run("tap Body Button 2", "wait 1.5", "tap Down Button", "wait 0.2", "tap Down Button", "wait 0.2", "tap Body Button 2");
            Assert.True(Plays(logic.carriage.animation, "Carriage_Body"));
            // The top is stepped up once from 0 and accepted at 3, so stepping up wraps backwards.
            // Piece names count from 1, so index 3 shows Top 4.
            Run("wait 2", "tap Top Button 3", "wait 1.5", "tap Up Button", "wait 0.2", "tap Top Button 3");
            Assert.True(Plays(logic.carriage.animation, "Carriage_Top"));
            Assert.True(Shown("Body 3") && !Shown("Body 1") && Shown("Top 4") && !Shown("Top 1"));
            // The window sheen follows the body index: body 2 selects sheen slot 2, named Window
            // Sheen 3.
            Assert.Same(logic.carriageWindowSheens[2], logic.carriageWindow.sheen);
            Assert.True(Shown("Window Sheen 3") && !Shown("Window Sheen 1"));
            Restart("Intro");
            // Reloading without Enter shows the picks 0, 2, 3 were saved, together with their
            // meshes and sheen.
            Run("wait 0.1", "load CarriageCustomization", "wait 3");
            Assert.Equal(new[] { 0, 2, 3 }, logic.carriage.ToArray());
            Assert.True(Shown("Body 3") && Shown("Top 4") && Shown("Window Sheen 3"));
        }

        [Fact]
        public void J12_ARCarriage() {
            Enter(1, 2, 0);
            // The configuration is stored as 1,2,0, so Body 3 is the AR piece checked below.
            Run("tap Augment Button", "wait 2");
            Assert.True(Find<ARManager>().AR);
            CarriageAugmentedGUI ar = Find<CarriageAugmentedGUI>();
            Assert.True(ar.introPanel.isOpen);
            Run("tap AR Intro Panel/Close Button", "wait 1", "tap AR Help Button", "wait 1");
            Assert.True(ar.helpPanel.isOpen);
            Run("marker 0 found", "wait 1");
            // A marker found while the help panel is open does not bring back the carriage
            // controls; closing the help panel does.
            Assert.True(ar.helpPanel.isOpen && !gui.CarriageUIGroup.activeSelf);
            Run("tap AR Help Panel/Close Button", "wait 2");
            Assert.Equal(CarriageGUI.UIState.Augmented_Active, gui.currState);
            Assert.True(Shown("AR Environment") && Shown("AR Bird") && Shown("Body 3"));
            Assert.True(gui.CarriageUIGroup.activeSelf && !gui.augmentButton.gameObject.activeSelf);
            // In the active AR state the second customize button sits at x 0. With the marker lost
            // it moves to x 100, checked to one decimal place.
            Assert.Equal(0f, gui.customizeButtons[1].transform.localPosition.x, 1);
            Run("marker 0 lost", "wait 2");
            Assert.Equal(CarriageGUI.UIState.Augmented, gui.currState);
            Assert.Equal(100f, gui.customizeButtons[1].transform.localPosition.x, 1);
            Assert.False(Shown("AR Environment") || Shown("AR Bird") || Shown("Body 3"));
            // Backing out of AR turns AR off and leaves only the scene camera, with the shop and
            // the saved body and sheen shown again.
            Run("marker 0 found", "wait 2", "tap AR Back Button", "wait 2");
            Assert.False(Find<ARManager>().AR);
            Assert.Equal(CarriageGUI.UIState.Carriage, gui.currState);
            Assert.Equal(new[] { "Scene Camera" }, Camera.allCameras.Select(c => c.name));
            Assert.True(Shown("Shop") && Shown("Bird") && Shown("Body 3") && Shown("Window Sheen 3"));
            // Entering AR a second time still shows the AR scenery, so it can be entered again
            // after leaving.
            Run("tap Augment Button", "wait 1", "tap AR Intro Panel/Close Button", "wait 1.5", "marker 0 found", "wait 1.5");
            Assert.True(Shown("AR Environment") && Shown("AR Bird"));
        }

        [Fact]
        public void J13_CarriageWindowPhoto() {
            Enter(1, 1, 1);
            // Outside the walkthrough, tapping the window opens the photo view. Only the AR camera
            // renders there, with culling mask -1, which means every layer.
            Run("tap Carriage Window", "wait 3");
            Assert.Equal(CarriageGUI.UIState.Photo, gui.currState);
            Assert.Equal(new[] { "AR Camera" }, Camera.allCameras.Select(c => c.name));
            Assert.Equal(-1, logic.sceneARLogic.ARCamera.cullingMask);
            Camera cam = logic.sceneARLogic.ARCamera;
            float before = cam.transform.position.z;
            Run("tap Zoom In Button", "wait 2");
            // Zooming in moves the camera forward along z.
            Assert.True(cam.transform.position.z > before);
            Run("tap Snap Button", "wait 12");
            // After the snap, the photo is written under the data path and the share panel opens.
            Assert.True(File.Exists(Path.Combine(dataPath, "RoyalBall_PhotoOp1.png")));
            Assert.Equal(PhotoOpGUI.UIState.Share, Find<PhotoOpGUI>().currState);
            Run("tap Close Share Button", "wait 2", "tap Photo Back Button", "wait 3");
            Assert.Equal(CarriageGUI.UIState.Carriage, gui.currState);
            Assert.Equal(new[] { "Scene Camera" }, Camera.allCameras.Select(c => c.name));
            // Leaving the photo view brings back the scene camera and limits the AR camera's
            // culling mask to layer 8 alone.
            Assert.Equal(1 << 8, cam.cullingMask);
        }

        [Fact]
        public void WindowTappedDuringWalkthrough_DoesNothing() {
            Enter();
            // In walkthrough mode the window tap is ignored and the state stays Carriage.
            Run("tap Carriage Window", "wait 2");
            Assert.DoesNotContain("open photo op", Log);
            Assert.Equal(CarriageGUI.UIState.Carriage, gui.currState);
        }

        [Fact]
        public void GUIStates_SwitchPanels() {
            Enter(0, 0, 0);
            // Setting currState directly switches the panels; Augmented hides the carriage
            // controls and opens the AR intro panel.
            gui.currState = CarriageGUI.UIState.Augmented;
            Assert.False(gui.CarriageUIGroup.activeSelf);
            Assert.True(gui.AugmentedUI.gameObject.activeSelf && gui.AugmentedUI.introPanel.isOpen);
            gui.currState = CarriageGUI.UIState.Augmented_Active;
            Assert.True(gui.CarriageUIGroup.activeSelf);
            Assert.False(gui.augmentButton.gameObject.activeSelf);
            // The carriage state drives the AR GUI's own state: Augmented_Active maps to
            // LocateMarker_Active and Augmented maps to LocateMarker.
            Assert.Equal(CarriageAugmentedGUI.UIState.LocateMarker_Active, gui.AugmentedUI.currState);
            gui.currState = CarriageGUI.UIState.Augmented;
            Assert.Equal(CarriageAugmentedGUI.UIState.LocateMarker, gui.AugmentedUI.currState);
            gui.currState = CarriageGUI.UIState.Carriage;
            Assert.True(gui.augmentButton.gameObject.activeSelf && gui.CarriageUIGroup.activeSelf);
            Assert.False(gui.AugmentedUI.gameObject.activeSelf);
            gui.currState = CarriageGUI.UIState.Photo;
            Assert.False(gui.CarriageUIGroup.activeSelf);
            Assert.True(gui.PhotoUI.gameObject.activeSelf);
            gui.currState = CarriageGUI.UIState.Carriage;
            Assert.True(gui.CarriageUIGroup.activeSelf);
            Assert.False(gui.PhotoUI.gameObject.activeSelf);
        }

        [Fact]
        public void PieceStepping_WrapsBothWays() {
            // Wheels are stored at 3, the last of four. Stepping down wraps to 0 (icon 1) and
            // stepping up wraps back to 3 (icon 4).
            Enter(3, 0, 0);
            Run("tap Wheels Button 1", "wait 1.5", "tap Down Button");
            Assert.Equal("CarriageWheels_1", gui.customizeButtons[0].customizeIcon.spriteName);
            Run("tap Up Button");
            Assert.Equal("CarriageWheels_4", gui.customizeButtons[0].customizeIcon.spriteName);
            Assert.Equal(3, logic.carriage[0].current);
            // Accepting saves 3 again, and the log shows both wrapped indices.
            Run("tap Wheels Button 1");
            Assert.Equal(3, PlayerPrefs.GetInt("Carriage_Wheels_Config", -1));
            Assert.Contains("next item: 0", Log);
            Assert.Contains("previous item: 3", Log);
        }

        [Fact]
        public void ConfigurableCarriage_SetNextPreviousAndUpdateEvent() {
            Enter(0, 0, 0);
            ConfigurableCarriage carriage = logic.carriage;
            // Index 1 is the body part, which has four pieces.
            CarriageComponent body = (CarriageComponent)carriage[1];
            int updates = 0;
            // Counts ComponentUpdated raises: Previous and Next each add one, Set to the index
            // already current adds none, and Clear adds none.
            body.ComponentUpdated += id => updates++;
            // Previous from 0 wraps to 3, enables only that mesh and plays the body animation.
            body.Previous();
            Assert.Equal(3, body.current);
            Assert.True(body.components[3].enabled && !body.components[0].enabled);
            Assert.True(Plays(carriage.animation, "Carriage_Body"));
            body.Next();
            Assert.Equal(0, body.current);
            body.Set(0);
            Assert.Equal(2, updates);
            body.Clear();
            Assert.True(body.components.All(r => !r.enabled));
            Assert.Equal(2, updates);
            // After Clear, Next lands on 0.
            body.Next();
            Assert.Equal(0, body.current);
            Assert.Equal(3, updates);
            // Carriage-level Next and Previous move the focus with wrapping, 2 to 0 and back to 2,
            // and step the newly focused part: wheels go from 0 to 1 and top from 0 to 3.
            carriage.Focus(2);
            carriage.Next();
            Assert.Equal(0, carriage.focused);
            Assert.Equal(1, carriage[0].current);
            carriage.Previous();
            Assert.Equal(2, carriage.focused);
            Assert.Equal(3, carriage[2].current);
            // A shorter configuration sets only the leading parts, here wheels 2 and body 1, and
            // top stays at 3.
            carriage.LoadConfiguration(new[] { 2, 1 });
            Assert.Equal(new[] { 2, 1, 3 }, carriage.ToArray());
            // Saving through GameData updates the live carriage to 1,2,0 and plays the top
            // animation.
            GameData.carriageConfig = new CarriageConfiguration(1, 2, 0);
            GameData.SaveCarriage();
            Assert.Equal(new[] { 1, 2, 0 }, carriage.ToArray());
            Assert.True(Plays(carriage.animation, "Carriage_Top"));
        }

        [Fact]
        public void OnCarriageUpdated_SheenFollowsWindowedBodies() {
            Enter(0, 3, 0);
            // Body 3 has no sheen: the window is enabled, but no sheen is set and every sheen is
            // off.
            Assert.True(logic.carriageWindow.enabled);
            Assert.Null(logic.carriageWindow.sheen);
            Assert.True(logic.carriageWindowSheens.All(s => !s.enabled));
            MeshRenderer[] sheens = logic.carriageWindowSheens;
            // After saving body 1 and then body 2, only sheen 2 is on, so each save turns off the
            // previous sheen.
            foreach (int body in new[] { 1, 2 }) {
                GameData.carriageConfig = new CarriageConfiguration(0, body, 0);
                GameData.SaveCarriage();
            }
            Assert.Same(sheens[2], logic.carriageWindow.sheen);
            Assert.True(sheens[2].enabled && !sheens[1].enabled);
            // With the window disabled, saving body 0 turns every sheen off; enabling the window
            // again shows sheen 0.
            logic.carriageWindow.enabled = false;
            GameData.carriageConfig = new CarriageConfiguration(0, 0, 0);
            GameData.SaveCarriage();
            Assert.True(sheens.All(s => !s.enabled));
            logic.carriageWindow.enabled = true;
            Assert.True(sheens[0].enabled);
            // A body of -1 leaves no sheen set and every sheen off.
            GameData.carriageConfig = new CarriageConfiguration(0, -1, 0);
            GameData.SaveCarriage();
            Assert.Null(logic.carriageWindow.sheen);
            Assert.True(sheens.All(s => !s.enabled));
        }

        [Fact]
        public void Walkthrough_CompletesOnceWhenEveryPartIsPicked() {
            Enter();
            UIPopupPanel popup = logic.unlockedNotification;
            // Picking wheels twice and then top does not complete the walkthrough: a repeat counts
            // once and the body is still missing.
            gui.MenuItemSelected(CarriageMenuItems.Wheels);
            gui.MenuItemSelected(CarriageMenuItems.Wheels);
            gui.MenuItemSelected(CarriageMenuItems.Top);
            Run("wait 2");
            Assert.False(popup.isOpen);
            gui.MenuItemSelected(CarriageMenuItems.Body);
            Run("wait 2");
            // Once the body is picked, all three parts are done and the unlock popup opens;
            // closing it records section 1 and unlocks section 2.
            Assert.True(popup.isOpen);
            Run("tap Unlock Popup/Close Button", "wait 1");
            Assert.True(GameData.HasPlayedThrough(1));
            Assert.Contains("UnlockSection 2", Log);
            ClearLog();
            // Opening and closing the popup a second time does not unlock anything again.
            popup.Open();
            Run("wait 1", "tap Unlock Popup/Close Button", "wait 1");
            Assert.DoesNotContain("UnlockSection", Log);

            // Popups closed by a customize tap drop the completion: the walkthrough stays unfinished.
            PlayerPrefs.SetString("Carriage_First_Playthrough", "False");
            Restart("Intro");
            Run("wait 0.1", "load CarriageCustomization", "wait 3");
            // All picks every part at once, so the popup opens.
            gui.MenuItemSelected(CarriageMenuItems.All);
            Run("wait 2");
            Assert.True(logic.unlockedNotification.isOpen);
            // OnClosePopups closes the popup without completing: section 1 stays unplayed and the
            // window stays disabled.
            gui.OnClosePopups();
            Assert.False(logic.unlockedNotification.isOpen);
            Assert.False(GameData.HasPlayedThrough(1));
            Assert.False(logic.carriageWindow.enabled);
        }

        [Fact]
        public void Markers_CountOnlyInAR() {
            Enter(0, 1, 0);
            // Outside AR, a found marker is ignored: no marker flag is set, no event is logged and
            // the state stays Carriage.
            Run("marker 0 found", "wait 1");
            Assert.Equal(CarriageGUI.UIState.Carriage, gui.currState);
            Assert.False(Find<ARManager>().hasMarker);
            Assert.DoesNotContain("OnARMarkerFound", Log);
            Run("tap Augment Button", "wait 1");
            Assert.Equal(CarriageGUI.UIState.Augmented, gui.currState);
            // In AR before any marker, the body is hidden; it appears when the marker is found and
            // the state becomes active.
            Assert.False(Shown("Body 2"));
            Run("marker 0 found", "wait 1");
            Assert.True(Find<ARManager>().hasMarker);
            Assert.Equal(CarriageGUI.UIState.Augmented_Active, gui.currState);
            Assert.True(Shown("Body 2"));
            Run("marker 0 lost", "wait 1");
            Assert.False(Find<ARManager>().hasMarker);
            Assert.Equal(CarriageGUI.UIState.Augmented, gui.currState);
            // A quick loss and re-find still leaves the body shown, and the cached configuration
            // matches the stored 0,1,0.
            Run("marker 0 found", "wait 1", "marker 0 lost", "marker 0 found", "wait 1");
            Assert.True(Shown("Body 2"));
            Assert.Equal(new[] { 0, 1, 0 }, logic.cachedConfig);
        }
    }
}
