// J4–J9: the dress-up boutique (walkthrough, customizing, saving, wardrobe, mirror photo, AR unlock), then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RoyalBall.Tests
{
    public class DressUpTests : GameTest
    {
        /// <summary>From the start to the boutique through the invitation map, as a player goes; a returning player has done the walkthrough.</summary>
        void EnterBoutique(bool returning) {
            // The flags must be saved before the intro starts, so that it reads a player who is
            // past the walkthrough.
            if (returning) ReturningPlayer();
            Start("Intro");
            Run("tap Skip Intro Button", "wait 8");
            // Only a first-time player gets the invitation popup here, so it must be closed before
            // the Dress Up button can be tapped.
            if (!returning) Run("tap Invitation TextBox/Close Button", "wait 5");
            Run("tap Dress Up Button", "wait 3");
            Assert.Equal("DressUp", Application.loadedLevelName);
        }

        /// <summary>
        /// Each access looks the component up again, so after a scene change these return the
        /// current scene's instance.
        /// </summary>
        static DressUpSceneLogic Logic { get { return Find<DressUpSceneLogic>(); } }
        static DressUpGUI Gui { get { return Find<DressUpGUI>(); } }
        static UIPopupPanel Popup(string name) { return GameObject.Find(name).GetComponent<UIPopupPanel>(); }
        /// <summary>
        /// The pieces come back in the order dress, tiara, necklace, shoes, matching the saved
        /// string and the Outfit_*_Config keys the tests read. A value of -1 means no item.
        /// </summary>
        static int[] Shown(ConfigurableOutfit outfit) { return outfit.ToArray(); }

        [Fact]
        public void J4_FirstVisitWalkthrough() {
            EnterBoutique(false);
            Assert.Contains("Launching scene: Dressup", Log);
            // The wardrobe is switched off until the walkthrough ends and is switched on at its
            // end, with save and mirror.
            Assert.False(Logic.wardrobe.enabled);
            Assert.StartsWith("Every princess needs", Popup("Boutique Popup 1").text);
            Run("tap Boutique Popup 1/Close Button", "wait 1");
            Assert.Equal("All outfits are now unlocked!", Popup("Boutique Popup 2").text);
            Run("tap Boutique Popup 2/Close Button", "wait 5");
            Assert.True(Logic.birdMesh.enabled);
            Assert.True(Gui.customizeButtons[0].isActive);
            // The walkthrough's tap sequence: one Down on the dress gives item 1, and tapping each
            // later button without stepping puts on its item 0, which gives 1,0,0,0.
            Run("tap Dress Button 1/Expanded/Down", "tap Dress Button 1", "wait 4", "tap Tiara Button 2", "wait 4", "tap Necklace Button 3", "wait 4", "tap Shoes Button 4", "wait 2");
            Assert.StartsWith("Take a picture", Popup("Unlock Popup").text);
            Run("tap Unlock Popup/Close Button", "wait 1");
            Assert.StartsWith("You've also unlocked the Carriage Shop!", Popup("Unlock Popup").text);
            Run("tap Unlock Popup/Close Button", "wait 2");
            // Finishing the walkthrough stores both flags as the string "True", so a later launch
            // skips it and has the carriage section unlocked.
            Assert.Equal("True", PlayerPrefs.GetString("DressUp_First_Playthrough", ""));
            Assert.Equal("True", PlayerPrefs.GetString("Section_2_Unlocked", ""));
            Assert.Equal(new[] { 1, 0, 0, 0 }, Shown(Logic.outfit));
            Assert.True(Logic.wardrobe.enabled && Logic.save.enabled && Logic.mirror.enabled);
            Run("tap Save Button", "wait 0.5");
            // A saved outfit is written as four comma-separated numbers ending in a semicolon.
            Assert.Equal("1,0,0,0;", PlayerPrefs.GetString("Outfit_Configurations", ""));
        }

        [Fact]
        public void J5_CustomizeOutfit() {
            EnterBoutique(true);
            Assert.False(Gui.walkthroughMode);
            // One Up and three Downs leave the dress two steps down, at 2. The tiara's single Up
            // ends on 5, and the untouched pieces stay -1.
            Run("tap Dress Button 1", "wait 1.5", "tap Dress Button 1/Expanded/Up", "tap Dress Button 1/Expanded/Down",
                "tap Dress Button 1/Expanded/Down", "tap Dress Button 1/Expanded/Down", "tap Dress Button 1", "wait 1.5");
            Run("tap Tiara Button 2", "wait 1.5", "tap Tiara Button 2/Expanded/Up", "tap Tiara Button 2", "wait 1.5");
            Assert.Equal(new[] { 2, 5, -1, -1 }, Shown(Logic.outfit));
            // Choosing dress 2 shows the Pink Cinderella mesh, plays a bird reaction clip and
            // saves the choice at once.
            Assert.True(GameObject.Find("Princess/Dress/Dress PinkCinderella").renderer.enabled);
            Assert.Equal("BB_DR_react1", Logic.bird.animation.clip.name);
            Assert.Equal(2, PlayerPrefs.GetInt("Outfit_Dress_Config", -1));
            Assert.Equal(5, PlayerPrefs.GetInt("Outfit_Tiara_Config", -1));
        }

        [Fact]
        public void J6_SaveOutfit() {
            EnterBoutique(true);
            Run("tap Dress Button 1", "wait 1.5", "tap Dress Button 1", "wait 1.5", "tap Save Button", "wait 0.5");
            // Stepping the shoes Down once gives 1, so the second save differs from the first and
            // is appended.
            Run("tap Shoes Button 4", "wait 1.5", "tap Shoes Button 4/Expanded/Down", "tap Shoes Button 4", "wait 1.5", "tap Save Button", "wait 0.5");
            Assert.DoesNotContain("Outfit already exists!", Log);
            // A save of the same outfit again is only logged, and the stored string keeps two
            // entries.
            Run("tap Save Button", "wait 0.5");
            Assert.Contains("Outfit already exists! Just ignore!", Log);
            Assert.Equal("0,-1,-1,-1;0,-1,-1,1;", PlayerPrefs.GetString("Outfit_Configurations", ""));
        }

        [Fact]
        public void J7_Wardrobe() {
            EnterBoutique(true);
            Run("tap Wardrobe Button", "wait 3.5");
            // With no saved outfits, the wardrobe shows a popup, and closing it brings back the
            // dress-up state and camera.
            Assert.StartsWith("You haven't saved any outfits yet!", Popup("Wardrobe Popup").text);
            Run("tap Wardrobe Popup/Close Button", "wait 3");
            Assert.Equal(DressUpGUI.UIState.Dressup, Gui.currState);
            Assert.True(Logic.sceneCamera.enabled);

            PlayerPrefs.SetString("Outfit_Configurations", "1,1,1,1;2,2,2,2;3,3,3,3;");
            Run("tap Wardrobe Button", "wait 3.5");
            ConfigurableOutfit shown = Find<WardrobeLogic>().outfit;
            Assert.Equal(new[] { 1, 1, 1, 1 }, Shown(shown));
            // Next, Next, Previous goes from the first outfit to the third and back to the second.
            Run("tap Next Outfit Button", "tap Next Outfit Button", "tap Previous Outfit Button");
            Assert.Equal(new[] { 2, 2, 2, 2 }, Shown(shown));
            // Remove drops the outfit on show from the stored string.
            Run("tap Remove Outfit Button", "wait 1");
            Assert.Equal("1,1,1,1;3,3,3,3;", PlayerPrefs.GetString("Outfit_Configurations", ""));
            // Selecting an outfit returns to dress-up wearing it and saves each of its pieces,
            // here the shoes as 3.
            Run("tap Next Outfit Button", "tap Select Outfit Button", "wait 3");
            Assert.Equal(DressUpGUI.UIState.Dressup, Gui.currState);
            Assert.Equal(new[] { 3, 3, 3, 3 }, Shown(Logic.outfit));
            Assert.Equal(3, PlayerPrefs.GetInt("Outfit_Shoes_Config", -1));
        }

        [Fact]
        public void J8_MirrorPhoto() {
            EnterBoutique(true);
            PhotoOpLogic photo = Find<PhotoOpLogic>();
            Run("tap Mirror Button", "wait 3");
            Assert.Equal(DressUpGUI.UIState.Photo, Gui.currState);
            Assert.True(photo.cam.enabled && !Logic.sceneCamera.enabled);
            // The z of the photo camera is the zoom measure: zooming in raises it by more than
            // 0.1, and two zoom-outs take it below the start.
            float start = photo.cam.transform.position.z;
            Run("tap Zoom In Button", "wait 1");
            Assert.True(photo.cam.transform.position.z > start + 0.1f);
            Run("tap Zoom Out Button", "tap Zoom Out Button", "wait 1");
            Assert.True(photo.cam.transform.position.z < start - 0.1f);
            Run("tap Snap Button", "wait 10");
            // The capture line must be logged exactly once.
            Assert.Single(Log.Split('\n'), line => line == "capture");
            string file = Path.Combine(dataPath, "RoyalBall_PhotoOp1.png");
            // The first four bytes are the PNG file signature. The number in the name counts the
            // photos taken, starting at 1, and a copy goes to the Gallery folder.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4).ToArray());
            Assert.True(File.Exists(Path.Combine(dataPath, "Gallery", "RoyalBall_PhotoOp1.png")));
            Assert.Equal(PhotoOpGUI.UIState.Share, Find<PhotoOpGUI>().currState);
            // Each share button is only checked through the log: the e-mail composer with the
            // photo attached, and a web view for each URL.
            Run("tap Email Button", "tap Shop Button", "wait 1.5", "tap Photo Center Button");
            Assert.Contains("e-mail composer", Log);
            Assert.Contains("attachment " + file, Log);
            Assert.Contains("web view \"TITLE GOES HERE\": " + GameData.EXTERNAL_URL_SHOP_JALVAVIA, Log);
            Assert.Contains("web view \"TITLE GOES HERE\": " + GameData.EXTERNAL_URL_PHOTOCENTER, Log);
            Run("tap Close Share Button", "wait 2");
            Assert.Equal(PhotoOpGUI.UIState.PhotoOp, Find<PhotoOpGUI>().currState);
            Run("tap Photo Back Button", "wait 3");
            Assert.Equal(DressUpGUI.UIState.Dressup, Gui.currState);
            Assert.True(Logic.sceneCamera.enabled && !photo.cam.enabled && !Gui.photoOp);
        }

        [Fact]
        public void J9_AROutfitUnlock() {
            EnterBoutique(true);
            ARManager ar = Find<ARManager>();
            Run("tap Unlock Button", "wait 2");
            Assert.True(ar.AR && Logic.ARCamera.enabled && !Logic.sceneCamera.enabled);
            Assert.StartsWith("Locate and Scan these images", Popup("Unlock Intro Popup").text);
            Run("tap Unlock Intro Popup/Close Button", "wait 1.5", "tap Help Button", "wait 1");
            Assert.True(Popup("Unlock Help Popup").isOpen);
            Run("tap Unlock Help Popup/Close Button", "wait 1");
            Assert.Equal(DressUpUnlockGUI.UIState.LocateMarker, Find<DressUpUnlockGUI>().currState);
            ClearLog();
            // The marker is logged as found, but the test expects no content unlocked and no
            // outfit popup for it here.
            Run("marker 3 found", "wait 1");
            Assert.Contains("Found Marker:3", Log);
            Assert.DoesNotContain("Content Unlocked", Log);
            Assert.False(Popup("Outfit Unlocked Popup").isOpen);
            // Going back turns AR off and gives the view back to the scene camera.
            Run("tap Unlock Back Button", "wait 2");
            Assert.False(ar.AR);
            Assert.True(Logic.sceneCamera.enabled && !Logic.ARCamera.enabled);
            Assert.Equal(DressUpGUI.UIState.Dressup, Gui.currState);
        }

        /// <summary>The boutique opened at once with the saved data loaded, for the rules below.</summary>
        void Boutique() {
            // Marking the walkthrough done and loading the saved data before the scene starts
            // opens the boutique with no walkthrough.
            PlayerPrefs.SetString("DressUp_First_Playthrough", "True");
            GameData.Init();
            Start("DressUp");
            Run("wait 2");
        }

        [Fact]
        public void GuiStateChangesOnlyBetweenDressupAndItsScreens() {
            Boutique();
            DressUpGUI gui = Gui;
            gui.currState = DressUpGUI.UIState.Wardrobe;
            Assert.False(gui.DressUpUIGroup.activeSelf);
            Assert.True(gui.WardrobeUI.gameObject.activeSelf);
            gui.currState = DressUpGUI.UIState.Photo;
            // A change from Wardrobe straight to Photo is not accepted, so the photo UI stays
            // hidden. Wardrobe then Dressup is accepted, as are the two screens below, each to and
            // back from Dressup.
            Assert.False(gui.PhotoUI.gameObject.activeSelf);
            gui.currState = DressUpGUI.UIState.Wardrobe;
            gui.currState = DressUpGUI.UIState.Dressup;
            Assert.True(gui.DressUpUIGroup.activeSelf);
            Assert.False(gui.WardrobeUI.gameObject.activeSelf);
            foreach (var screen in new[] { (DressUpGUI.UIState.Unlock, (GUIManager)gui.UnlockUI), (DressUpGUI.UIState.Photo, gui.PhotoUI) }) {
                gui.currState = screen.Item1;
                Assert.False(gui.DressUpUIGroup.activeSelf);
                Assert.True(screen.Item2.gameObject.activeSelf);
                gui.currState = DressUpGUI.UIState.Dressup;
                Assert.True(gui.DressUpUIGroup.activeSelf);
                Assert.False(screen.Item2.gameObject.activeSelf);
            }
            // Switching a piece's button off dims its background to half alpha. Index 2 is the
            // necklace button.
            gui.SetCustomizedBtnState(DressUpMenuItems.Necklace, false);
            Assert.Equal(0.5f, gui.customizeButtons[2].bgSprite.GetComponent<UISprite>().color.a);
        }

        [Fact]
        public void ItemsWrapBothWaysAndOnlyAvailableOnesAreAccepted() {
            Boutique();
            CustomizeButton necklace = Gui.customizeButtons[2];
            // Up and Down step through the necklaces and update the icon. Up from the start shows
            // SnowWhite, and Down goes back to SleepingBeauty.
            Run("tap Necklace Button 3", "wait 1.5", "tap Necklace Button 3/Expanded/Up");
            Assert.Equal("Necklace_SnowWhite", necklace.customizeIcon.spriteName);
            Run("tap Necklace Button 3/Expanded/Down");
            Assert.Equal("Necklace_SleepingBeauty", necklace.customizeIcon.spriteName);
            GameData.availableOutfits[3] = false;
            // The third Down lands on item 3, just marked unavailable, so the lock icon shows
            // fully.
            Run("tap Necklace Button 3/Expanded/Down", "tap Necklace Button 3/Expanded/Down", "tap Necklace Button 3/Expanded/Down");
            Assert.Equal(1f, necklace.lockIcon.alpha);
            // Confirming a locked item opens the unlock hint and keeps the button expanded, and
            // the necklace is not set.
            Run("tap Necklace Button 3", "wait 1");
            Assert.StartsWith("Visit a participating", Popup("Unlock Popup").text);
            Assert.True(Popup("Unlock Popup").isOpen && necklace.isActive);
            Assert.Equal(-1, GameData.dressConfig.necklace);
            // One step Up to the available item 2 is accepted: the popup closes, the button
            // collapses and 2 is saved.
            Run("tap Necklace Button 3/Expanded/Up", "tap Necklace Button 3", "wait 1.5");
            Assert.False(Popup("Unlock Popup").isOpen || necklace.isActive);
            Assert.Equal(2, PlayerPrefs.GetInt("Outfit_Necklace_Config", -1));
        }

        [Fact]
        public void SavedOutfitsIgnoreDuplicatesAndParseAsWritten() {
            // On fresh data there is nothing saved. An outfit equal to one already stored is only
            // logged, and the empty outfit is not written.
            Assert.Empty(GameData.LoadDressConfigurations());
            GameData.SaveOutfit(new OutfitConfiguration(1, 0, 2, 3));
            GameData.SaveOutfit(new OutfitConfiguration(1, 0, 2, 4));
            GameData.SaveOutfit(new OutfitConfiguration(1, 0, 2, 3));
            Assert.Contains("Outfit already exists! Just ignore!", Log);
            GameData.SaveOutfit(OutfitConfiguration.Empty);
            Assert.Equal("1,0,2,3;1,0,2,4;", PlayerPrefs.GetString("Outfit_Configurations", ""));

            // Of these five entries, the test expects three outfits back: the valid one, one
            // all-empty outfit, and the x entry with its unreadable number read as 0.
            PlayerPrefs.SetString("Outfit_Configurations", "1,0,2,3;bad;1,2;1,2,3,4,5;x,1,1,1;");
            string[] read = GameData.LoadDressConfigurations().Select(o => o.Report()).ToArray();
            Assert.Equal(new[] { "1, 0, 2, 3", "-1, -1, -1, -1", "0, 1, 1, 1" }, read);
        }

        [Fact]
        public void WardrobeStepsRemovesAndSelectsOnZeroOneAndSeveralOutfits() {
            Boutique();
            WardrobeLogic wardrobe = Find<WardrobeLogic>();
            Action<string> say = Gui.ExtraEvent;
            wardrobe.Open();
            // With nothing saved, stepping and removing do nothing, the wardrobe shows an empty
            // outfit, and selecting leaves the worn outfit as it was.
            foreach (string e in new[] { "Next Dress", "Prev Dress", "Remove Dress" }) say(e);
            Assert.Equal(new[] { -1, -1, -1, -1 }, Shown(wardrobe.outfit));
            int[] before = Shown(Logic.outfit);
            say("Select Dress");
            Assert.Equal(before, Shown(Logic.outfit));

            GameData.SaveOutfitConfigurations(new[] { new OutfitConfiguration(4, 4, 4, 4) });
            wardrobe.Open();
            // With one outfit, Next stays on it. Removing it shows the empty outfit and saves an
            // empty string.
            say("Next Dress");
            Assert.Equal(new[] { 4, 4, 4, 4 }, Shown(wardrobe.outfit));
            say("Remove Dress");
            Assert.Equal(new[] { -1, -1, -1, -1 }, Shown(wardrobe.outfit));
            Assert.Equal("", PlayerPrefs.GetString("Outfit_Configurations", ""));

            GameData.SaveOutfitConfigurations(new[] { new OutfitConfiguration(0, 0, 0, 0), new OutfitConfiguration(1, 1, 1, 1), new OutfitConfiguration(2, 2, 2, 2) });
            wardrobe.Open();
            // Prev from the first outfit wraps to the last, and two Nexts go 2 to 0 to 1. Removing
            // outfit 1 leaves 0 and 2 stored, with 0 on show.
            say("Prev Dress");
            Assert.Equal(new[] { 2, 2, 2, 2 }, Shown(wardrobe.outfit));
            say("Next Dress");
            say("Next Dress");
            say("Remove Dress");
            Assert.Equal(new[] { 0, 0, 0, 0 }, Shown(wardrobe.outfit));
            Assert.Equal("0,0,0,0;2,2,2,2;", PlayerPrefs.GetString("Outfit_Configurations", ""));
            // Reopened after browsing, the wardrobe shows and selects the first outfit again.
            say("Next Dress");
            wardrobe.Open();
            say("Select Dress");
            Assert.Equal(new[] { 0, 0, 0, 0 }, Shown(Logic.outfit));
            Assert.Equal(0, PlayerPrefs.GetInt("Outfit_Dress_Config", -1));
        }

        [Fact]
        public void PhotoZoomStaysWithinItsRange() {
            Boutique();
            PhotoOpLogic photo = Find<PhotoOpLogic>();
            // The camera moves along startNode's forward axis, at most maxDistance either way.
            // Negative zoom moves it forward toward close, positive moves it back toward far.
            // Twenty steps each way, plus a wait, must end at the limit.
            Vector3 close = photo.startNode.position + photo.startNode.forward * photo.maxDistance;
            Vector3 far = photo.startNode.position - photo.startNode.forward * photo.maxDistance;
            for (int i = 0; i < 20; i++) photo.OnZoom(-1);
            Run("wait 3");
            Assert.True(Vector3.Distance(photo.cam.transform.position, close) < 0.01f);
            for (int i = 0; i < 20; i++) photo.OnZoom(1);
            Run("wait 3");
            Assert.True(Vector3.Distance(photo.cam.transform.position, far) < 0.01f);
        }

        [Fact]
        public void CaptureWritesNumberedPngCopiesItAndNotifiesOnce() {
            Boutique();
            SocialShareController social = SocialShareController.Instance;
            int notified = 0;
            Texture2D shot = null;
            social.onScreenCaptureCompleted += t => { notified++; shot = t; };
            // Two calls in a row give one capture: one file and, later, one notification.
            social.StartScreenCapture();
            social.StartScreenCapture();
            Run("wait 5");
            Assert.True(File.Exists(Path.Combine(dataPath, "RoyalBall_PhotoOp1.png")));
            // The file exists after 5 seconds, but the callback only comes after the further wait.
            // It carries a screen-wide texture, and the photo number is saved as 1.
            Assert.Equal(0, notified);
            Run("wait 5");
            Assert.Equal(1, notified);
            Assert.Equal(Screen.width, shot.width);
            Assert.True(File.Exists(Path.Combine(dataPath, "Gallery", "RoyalBall_PhotoOp1.png")));
            Assert.Equal(1, PlayerPrefs.GetInt("PhotoNumber", -1));
            // The next capture takes number 2 from the saved count.
            social.StartScreenCapture();
            Run("wait 10");
            Assert.True(File.Exists(Path.Combine(dataPath, "RoyalBall_PhotoOp2.png")));
            Assert.Equal(2, notified);
        }

        [Fact]
        public void MarkersMapToOutfitsAndABadIdThrows() {
            Boutique();
            DressUpSceneARLogic ar = Find<DressUpSceneARLogic>();
            // Markers 0 to 20 each name a dress. For example, marker 1 gives dress 3, and its full
            // config is 3 for every piece.
            int[] dress = Enumerable.Range(0, 21).Select(ar.DressIDByMarkerID).ToArray();
            Assert.Equal(new[] { 2, 3, 4, 2, 2, 2, 3, 4, 4, 3, 4, 4, 2, 3, 4, 2, 4, 2, 3, 4, 4 }, dress);
            Assert.True(ar.GetConfigByID(1).IsSameAs(new OutfitConfiguration(3, 3, 3, 3)));
            // An id past either end throws, here 21 and -1.
            Assert.Equal("Incorrect ID!", Assert.Throws<Exception>(() => ar.DressIDByMarkerID(21)).Message);
            Assert.Throws<Exception>(() => ar.DressIDByMarkerID(-1));
        }

        [Fact]
        public void UnlockPromptChecksTheOutfitAndChainsTheCarriagePanelOnlyTheFirstTime() {
            Boutique();
            // Making dress 2 unavailable leaves its marker image without a check mark until it is
            // unlocked.
            GameData.availableOutfits[2] = false;
            Run("tap Unlock Button", "wait 2", "tap Unlock Intro Popup/Close Button", "wait 1.5");
            DressUpUnlockGUI unlock = Find<DressUpUnlockGUI>();
            Assert.Equal(0f, unlock.ARUnlockMarkerImages[2].checkMarkSprite.alpha);
            // Unlocking dress 2 with true names the Pink Cinderella outfit, marks its image as
            // found and shows the check mark. Closing the popup then opens the carriage panel.
            Gui.OnUnlockARContent(2, true);
            Run("wait 1");
            Assert.Equal("You've unlocked the Pink Cinderella outfit!", Popup("Outfit Unlocked Popup").text);
            Assert.True(unlock.ARUnlockMarkerImages[2].isFound);
            Assert.Equal(1f, unlock.ARUnlockMarkerImages[2].checkMarkSprite.alpha);
            Run("tap Outfit Unlocked Popup/Close Button", "wait 1");
            Assert.True(Popup("Carriage Unlocked Popup").isOpen);
            Run("tap Carriage Unlocked Popup/Close Button", "wait 1");
            Assert.Equal(DressUpUnlockGUI.UIState.LocateMarker, unlock.currState);
            // With false, the unlock popup for 4 names two outfits, and closing it goes straight
            // back to locating markers, with no carriage panel.
            Gui.OnUnlockARContent(4, false);
            Run("wait 1");
            Assert.Equal("You've unlocked the Rapunzel and Snow White outfits!", Popup("Outfit Unlocked Popup").text);
            Run("tap Outfit Unlocked Popup/Close Button", "wait 1");
            Assert.False(Popup("Carriage Unlocked Popup").isOpen);
            Assert.Equal(DressUpUnlockGUI.UIState.LocateMarker, unlock.currState);
        }

        [Fact]
        public void CleanDropsNullAndEmptyOutfitsAndIsSameAsComparesEveryPiece() {
            var a = new OutfitConfiguration(1, 2, 3, 4);
            // Clean drops null and the empty outfit but keeps one with only the dress set, in the
            // input order.
            OutfitConfiguration[] clean = OutfitConfiguration.Clean(new[] { null, a, OutfitConfiguration.Empty, new OutfitConfiguration(0, -1, -1, -1) });
            Assert.Equal(new[] { "1, 2, 3, 4", "0, -1, -1, -1" }, clean.Select(o => o.Report()).ToArray());
            Assert.True(a.IsSameAs(new OutfitConfiguration(1, 2, 3, 4)));
            // Changing any single one of the four pieces to 9 makes IsSameAs false, so all four
            // are compared.
            for (int i = 0; i < 4; i++) {
                var other = new OutfitConfiguration(1, 2, 3, 4);
                other[i] = 9;
                Assert.False(a.IsSameAs(other));
            }
        }
    }
}
