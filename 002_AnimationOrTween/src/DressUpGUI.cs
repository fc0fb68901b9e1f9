/*
 * Runs the dress-up screen. Each customize button stands for one outfit slot and cycles through
 * dress variants, and the currState setter swaps the dress-up group for the wardrobe, unlock or
 * photo panel and back. Init must run first: it records each button's rest position and scale for
 * the slide methods, copies GameData.dressConfig into a local working array, and wires the
 * handlers. Tapping an inactive button trucks the camera in and centres the button, and the
 * up/down arrows change that slot's local item id. A second tap commits the item if it is
 * available and otherwise opens the unlock popup.
 */
using UnityEngine;
using System.Collections;
using System;

/**
 * this is a hack due to lack of time.
 * this class handles the GUI for
 * 1) DRESS UP (dress up tabs)
 * 2) UNLOCK/TOGGLE_AR (the toggle unlock button)
 * 3) PHOTO_OP (Photo op)
 * 4) WARDROBE (wardrobe)
 * 
 * The choice to put 2,3,4 into DRESS UP came CRUNCH TIME.
 * If I had time, I would separate 2 ,3, and 4.  However, they are
 * pretty simple in terms on objects and f(ish)
 */
public class DressUpGUI : GUIManager {

	/// <summary>
	/// Only Dressup, Wardrobe, Unlock and Photo trigger work in the currState setter; the other
	/// values are just stored.
	/// </summary>
	public enum UIState {
		Intro,
		Walkthrough,
		Dressup,
		Wardrobe,
		Unlock,
		Photo,
		SnapShare,
		Menu
	}
	[HideInInspector]
	public UIState _currState;
	/// <summary>
	/// Work runs only on a move between Dressup and one of Wardrobe, Unlock or Photo, judged
	/// against the old value before it is overwritten. Any other pair, such as Wardrobe straight to
	/// Photo or setting the same value again, only stores the new value.
	/// </summary>
	public UIState currState {
		get { return _currState; }
		set {
			//in wardrobe
			if( value == UIState.Wardrobe && currState == UIState.Dressup ) {
				// The menu button is hidden while a sub-panel is up and shown again on each return
				// to Dressup.
				if( invitationGUI != null )
					invitationGUI.HideMenuButton();
				
				NGUITools.SetActive( DressUpUIGroup.gameObject, false );
				WardrobeUI.OnEnter();
				InitWardrobe();
			}
			//in unlock
			else if ( value == UIState.Unlock && currState == UIState.Dressup ) {
				if( invitationGUI != null )
					invitationGUI.HideMenuButton();
				
				NGUITools.SetActive( DressUpUIGroup.gameObject, false );
				UnlockUI.OnEnter();
				InitUnlock();
			}
			//in photo op
			else if ( value == UIState.Photo && currState == UIState.Dressup ) {
				if( invitationGUI != null )
					invitationGUI.HideMenuButton();
				
				NGUITools.SetActive( DressUpUIGroup.gameObject, false );
				PhotoUI.OnEnter();
				InitPhotoOp();
			}
			//from wardrobe
			else if( value == UIState.Dressup && currState == UIState.Wardrobe ) {
				if( invitationGUI != null )
					invitationGUI.ShowMenuButton();
				
				WardrobeUI.OnExit();
				NGUITools.SetActive( DressUpUIGroup.gameObject, true );
				ResetDressUpGUI();
				SlideAllCustomizeBtnsIn();

				// selectedOutfit is set by OnExtraEvent on "Select Dress", so sparkles play only
				// after a dress was chosen in the wardrobe. Invoke finds the method by its string
				// name 1.5 s later, so renaming PlayAllDressSparkleAnimations breaks this without
				// any compile error.
				if( selectedOutfit ) {
					selectedOutfit = false;
					Invoke( "PlayAllDressSparkleAnimations", 1.5f );
				}
				cameraDolly.Kill( true );
			}
			//from photo op
			else if ( value == UIState.Dressup && currState == UIState.Photo ) {
				if( invitationGUI != null )
					invitationGUI.ShowMenuButton();
				
				PhotoUI.OnExit();
				NGUITools.SetActive( DressUpUIGroup.gameObject, true );
				ResetDressUpGUI();
				SlideAllCustomizeBtnsIn();
				cameraDolly.Kill( true );
			}
			//from unlock
			else if ( value == UIState.Dressup && currState == UIState.Unlock ) {
				if( invitationGUI != null )
					invitationGUI.ShowMenuButton();
				
				UnlockUI.OnExit();
				NGUITools.SetActive( DressUpUIGroup.gameObject, true );
				ResetDressUpGUI();
				SlideAllCustomizeBtnsIn();
				cameraDolly.Kill( true );
			}
			
			// Assigned last, so every branch above still reads the previous state through
			// currState.
			this._currState = value;
		}
	}


	//modes
	public const int MAIN_MENU = 0;
	/// <summary>
	/// Mode ids passed to OnMenu by the invitation buttons drawn in OnGUI.
	/// </summary>
	public const int DRESSUP = 1;
	public const int CARRIAGE = 2;
	public const int DANCE = 3;

	/// <summary>
	/// Flipped on each entry to and exit from Unlock just before ToggleAR, so one round trip
	/// restores it.
	/// </summary>
	private bool AR = false;
	/// <summary>
	/// -1 means nothing is focused; Focus sets it and Accept clears it.
	/// </summary>
	private int focused = -1;
	
	public bool wardrobe = false;
	public bool photoOp = false;

	private bool invitation = false;

	/// <summary>
	/// Consumed and cleared on the return from Wardrobe to Dressup.
	/// </summary>
	private bool selectedOutfit;

	//objects
	public GameObject DressUpUIGroup;
	public WardrobeGUI WardrobeUI;
	public DressUpUnlockGUI UnlockUI;
	public PhotoOpGUI PhotoUI;
	
	public InvitationGUI invitationGUI;
	
	public CameraDolly cameraDolly;

	//main menu buttons.
	public InSceneButton WardrobeButton;
	public InSceneButton PhotoButton;
	public InSceneButton SaveDressButton;
	public UISpriteAnimation[] DressSparkleAnims;
	public UISpriteAnimation SaveButtonSparkleAnim;

	public CustomizeButton[] customizeButtons;
	public UIButton unlockButton;
	
	public UIPopupPanel unlockedNotification;
	
	//button slide positions
	private Vector3[] customizeButtonPositions;
	/// <summary>
	/// Parallel to customizeButtonPositions and indexed by button id; both are filled in
	/// initDressUp and hold the rest layout that the slide methods return to.
	/// </summary>
	private Vector3[] customizeButtonScales;
	/// <summary>
	/// Rest position captured in Init; sliding out changes only its x.
	/// </summary>
	private Vector3 unlockButtonPosition;
	
	
	/// <summary>
	/// Index of the button being edited, set when an inactive button is clicked; the arrows and the
	/// commit step index by it.
	/// </summary>
	private int currCustomizeButton;

	/// <summary>
	/// Wrap bound for the arrow cycling, equal to the number of dress names.
	/// </summary>
	private int totalItems = 0;
	
	/// <summary>
	/// Local browsing copy of the item id per slot. It is sized by the dress-name count but indexed
	/// by button id, so there must be at least as many dress names as buttons.
	/// </summary>
	private int[] dressConfig;

	//attachments
	private DressUpMenuItems currentMenuItem;
	
	public override void Init() {

		// Unless _currState already holds Wardrobe, Unlock or Photo, the setter only stores
		// Dressup here.
		currState = UIState.Dressup;

		NGUITools.SetActive( WardrobeUI.gameObject, false );
		NGUITools.SetActive( UnlockUI.gameObject, false );
		NGUITools.SetActive( PhotoUI.gameObject, false );

		customizeButtonPositions = new Vector3[customizeButtons.Length];
		customizeButtonScales = new Vector3[customizeButtons.Length];
		
		unlockButtonPosition = unlockButton.transform.localPosition;

		// Must come before initDressUp, which reads GameData.dressConfig.
		GameData.LoadCachedOutfit();

		for( int i = 0; i < customizeButtons.Length; i++ ) {
			// NGUI passes the clicked GameObject, so this binds to the GameObject overload of
			// OnCustomizeBtnClick.
			UIEventListener.Get( customizeButtons[i].gameObject ).onClick += OnCustomizeBtnClick;
		}

		dressConfig = new int[OutfitConfiguration.dressNames.Length];
		totalItems = OutfitConfiguration.dressNames.Length;

		initDressUp();

		UIEventListener.Get( unlockButton.gameObject ).onClick += OnUnlockButtonClick;

		UnlockUI.OnIntroComplete += OnUnlockIntroComplete;
		
		WardrobeButton.OnPress += OnPressWardrobe;
		PhotoButton.OnPress += OnPressPhoto;
		SaveDressButton.OnPress += OnPressSave;
		PhotoUI.OnBack += OnBackBtnClick;
		WardrobeUI.OnBack += OnBackBtnClick;
		UnlockUI.OnBack += OnBackBtnClick;
		
		PhotoUI.ExtraEvent += OnExtraEvent;
		WardrobeUI.ExtraEvent += OnExtraEvent;
		UnlockUI.ExtraEvent += OnExtraEvent;

		selectedOutfit = false;
		EnableInteractions( true );
	}

	/// <summary>
	/// Snaps every button off screen, including the current one because all is true, then
	/// optionally tweens them back, so they animate in from off screen.
	/// </summary>
	public void OnSceneEnter(bool slideIn) {
		SlideAllCustomizeBtnsOut( true, true );
		SlideUnlockButtonOut( true );
		invitationGUI.SlideInviteButtonOut( true );

		if( slideIn ) {
			SlideAllCustomizeBtnsIn();
			invitationGUI.slideInviteButtonIn();
		}
	}
	
	/// <summary>
	/// Detaches the press, back and extra-event handlers attached in Init.
	/// </summary>
	public override void DeInit() {
		WardrobeButton.OnPress -= OnPressWardrobe;
		PhotoButton.OnPress -= OnPressPhoto;
		SaveDressButton.OnPress -= OnPressSave;
		PhotoUI.OnBack -= OnBackBtnClick;
		WardrobeUI.OnBack -= OnBackBtnClick;
		UnlockUI.OnBack -= OnBackBtnClick;

		PhotoUI.ExtraEvent -= OnExtraEvent;
		WardrobeUI.ExtraEvent -= OnExtraEvent;
		UnlockUI.ExtraEvent -= OnExtraEvent;
	}

	private void OnUnlockIntroComplete() {
	}

	public void OnUnlockARContent(int outfitID, bool firstUnlock) {
		UnlockUI.OnUnlockARContent( outfitID, firstUnlock );
	}

	private void initDressUp() {
		for( int i = 0; i < customizeButtons.Length; i++ ) {
			customizeButtons[i].Init( i );

			// A negative stored id is shown as item 0, e.g. -1 becomes 0.
			int itemID = (GameData.dressConfig[i] < 0) ? 0 : GameData.dressConfig[i];
			dressConfig[i] = itemID;

			//e.g., CrownPhoto01.png
			string textureName = OutfitConfiguration.itemNames[i]+"_"+OutfitConfiguration.dressNames[itemID];

			// The availability flag for this item id is passed along with the texture name.
			customizeButtons[i].SetItem( itemID, textureName, GameData.availableOutfits[itemID] );

			//store slide positions
			customizeButtonPositions[i] = customizeButtons[i].transform.localPosition;
			// Captured after Init and SetItem, so this is the layout the slide methods return to.
			customizeButtonScales[i] = customizeButtons[i].transform.localScale;
		}
	}
	
	/// <summary>
	/// Undoes the edit mode: resets buttons, slides the unlock button back, re-enables the
	/// colliders that ActivateCustomizeBtn disabled, and trucks the camera out if it sits at a
	/// node.
	/// </summary>
	private void ResetDressUpGUI() {
			
		for( int i = 0; i < customizeButtons.Length; i++ ) 
			customizeButtons[i].Reset();
		
		SlideUnlockButtonIn();
		
		WardrobeButton.collider.enabled = true;
		PhotoButton.collider.enabled = true;
		SaveDressButton.collider.enabled = true;
		
		// Removed first and re-added only when the event has no subscribers at all, so the handler
		// cannot be attached twice.
		cameraDolly.TruckOutComplete -= OnTruckOutComplete;
		if( cameraDolly.HasNode() ) {
			cameraDolly.TruckOut();
			if( cameraDolly.TruckOutComplete == null )
				cameraDolly.TruckOutComplete += OnTruckOutComplete;
		}
		else {
			cameraDolly.Kill( true );
		}
	}
	
	private void InitWardrobe() {
	}
	
	private void InitPhotoOp() {
	}
	
	private void InitUnlock() {
	}

	/// <summary>
	/// Back messages come from the sub-panels. Wardrobe and PhotoOp only call OnBack here, while
	/// Unlock also flips AR back and sets Dressup, which runs the setter's exit-from-Unlock branch.
	/// </summary>
	private void OnBackBtnClick(string message) {
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;

		switch( message ) {
			case "Wardrobe":
				OnBack( message );
				break;
			
			case "PhotoOp":
				AudioManager.Play( "CameraBackButton" );
				OnBack( message );
				break;
			
			case "Unlock":
				AudioManager.Play( "CameraBackButton" );
				OnBack( message );
				AR = !AR;
				ToggleAR();
				currState = UIState.Dressup;
				break;
		}
	}
	
	/// <summary>
	/// Relays every panel message and records a dress selection for the sparkle on return.
	/// </summary>
	void OnExtraEvent(string message) {
		ExtraEvent( message );
		
		if( message == "Select Dress" ) {
			selectedOutfit = true;
		}
	}

	void OnPressWardrobe() {
		AudioManager.Play( "WardrobeTap" );
		// The sound and the wardrobe count run before the guard, so they happen even when the
		// press is then ignored.
		WardrobeUI.wardrobeCount = GameData.LoadDressConfigurations().Length;

		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;
		
		CloseUnlockPopup();
	}

	void OnPressPhoto() {
		AudioManager.Play( "MirrorTap" );
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;
		
		CloseUnlockPopup();
	}
	
	/// <summary>
	/// Saves GameData.dressConfig, which holds the committed ids, not the local browsing array.
	/// </summary>
	void OnPressSave() {
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;

		CheckForOpenPopups();

		SaveButtonSparkleAnim.Reset();
		AudioManager.Play( "SaveDress" );
		GameData.SaveOutfit( GameData.dressConfig );
	}

	public override void OnEnter() {
	}
	
	public override void OnExit() {
	}
	
	//when new panel is opened, close the rest
	private void CheckForOpenPopups() {
		//if Unlock tab is open, close it.
		if( OnClosePopups != null )
			OnClosePopups();
	
		// Brings the unlock button back whenever panels are closed.
		SlideUnlockButtonIn();
		
		CloseUnlockPopup();
	}
	
	public void SetCustomizedBtnState(DressUpMenuItems item, bool state) {
		// The button index is the item's bit (4 gives 2), the inverse of OnCustomizeBtnClick.
		int btnID = (int)Math.Round( Math.Log( (int)item, 2 ) );
		Color color = customizeButtons[btnID].bgSprite.GetComponent<UISprite>().color;
		// Full alpha when state is true and half alpha when false; the other colour channels are
		// kept.
		color.a = state ? 1.0f : .5f;
		customizeButtons[btnID].bgSprite.GetComponent<UISprite>().color = color;
	}
	
	public void OnCustomizeBtnClick(int btnID) {
		// Routes through the GameObject overload so the name-based id lookup is shared.
		OnCustomizeBtnClick( customizeButtons[btnID].gameObject );		
	}
	
	public void OnCustomizeBtnClick(GameObject go) {
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;

		CloseUnlockPopup();

		// In walkthrough mode clicks count only while interactions are enabled.
		if( !walkthroughMode || ( walkthroughMode && interactionsEnabled ) ) {
			//customizeButtons're sequential
			int btnID = int.Parse( go.name.Substring( go.name.Length-1, 1 ) ) - 1;
			// The menu item is the flag 2^btnID, e.g. btnID 2 gives 4; SetCustomizedBtnState
			// inverts this.
			currentMenuItem = (DressUpMenuItems)Math.Pow( 2, btnID );
			if( !walkthroughMode )
				CheckForOpenPopups();

			// Focus and the camera move happen only on the first tap; tapping an active button
			// goes straight to ActivateCustomizeBtn's commit path.
			if( !customizeButtons[btnID].isActive ) {
				if( !cameraDolly.isAnimating ) {
					if( cameraDolly.TruckOutComplete == null )
						cameraDolly.TruckOutComplete += OnTruckOutComplete;
					
					// The camera node is named by the enum value's string.
					cameraDolly.TruckIn( currentMenuItem.ToString() );
				}

				if( OnFocus != null )
					OnFocus( btnID );

				currCustomizeButton = btnID;
			}
			
			ActivateCustomizeBtn( go );
		}
	}

	/// <summary>
	/// Re-enables the three scene buttons outside walkthrough mode and detaches itself, so it runs
	/// once per subscription.
	/// </summary>
	private void OnTruckOutComplete(string cameraNode) {
		if( !walkthroughMode ) {
			WardrobeButton.collider.enabled = true;
			PhotoButton.collider.enabled = true;
			SaveDressButton.collider.enabled = true;
		}


		cameraDolly.TruckOutComplete -= OnTruckOutComplete;
	}

	public void SlideUnlockButtonOut() {
		SlideUnlockButtonOut( false );
	}

	/// <summary>
	/// Keeps y and z and moves x to 150. skipAnim snaps the button instead of tweening it over 1 s.
	/// </summary>
	public void SlideUnlockButtonOut(bool skipAnim) {
		Vector3 pos = unlockButtonPosition;
		pos.x = 150f;
		
		if( !skipAnim )
			iTween.MoveTo( unlockButton.gameObject, iTween.Hash( "position", pos, "time", 1f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		else
			unlockButton.gameObject.transform.localPosition = pos;
	}
	
	public void SlideUnlockButtonIn() {
		SlideUnlockButtonIn( false );
	}
	
	public void SlideUnlockButtonIn(bool skipAnim) {
		Vector3 pos = unlockButtonPosition;
		if( !skipAnim )
			iTween.MoveTo( unlockButton.gameObject, iTween.Hash( "position", pos, "time", 1.2f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		else
			unlockButton.gameObject.transform.localPosition = pos;
	}

	public void SlideCustomizeBtnOut(int btnID) {
		SlideCustomizeBtnOut( btnID, false );
	}
	
	/// <summary>
	/// Moves x to 100 and restores the rest scale, undoing the 1.1 enlargement from activation.
	/// </summary>
	public void SlideCustomizeBtnOut(int btnID, bool skipAnim) {
		Vector3 pos = customizeButtonPositions[btnID];
		Vector3 scale = customizeButtonScales[btnID];
		
		pos.x = 100f;
		
		if( !skipAnim ) {
			iTween.MoveTo( customizeButtons[btnID].gameObject, iTween.Hash( "position", pos, "time", 1f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
			iTween.ScaleTo( customizeButtons[btnID].gameObject, iTween.Hash( "scale", scale, "time", 1f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		}
		else {
			customizeButtons[btnID].gameObject.transform.localPosition = pos;
			customizeButtons[btnID].gameObject.transform.localScale = scale;
		}
	}
	
	public void SlideAllCustomizeBtnsOut() {
		SlideAllCustomizeBtnsOut( false, false );
	}
	
	public void SlideAllCustomizeBtnsOut(bool all) {
		SlideAllCustomizeBtnsOut( all, false );
	}
	
	/// <summary>
	/// With all false the current button stays put, which is how the centred button remains visible
	/// while the others leave.
	/// </summary>
	public void SlideAllCustomizeBtnsOut(bool all, bool skipAnim) {
		for( int i = 0; i < customizeButtons.Length; i++ ) {
			if( all || i != currCustomizeButton ) {
				SlideCustomizeBtnOut( i, skipAnim );
			}
		}
	}
	
	public void SlideCustomizeBtnIn(int btnID) {
		SlideCustomizeBtnIn( btnID, false );
	}
	
	public void SlideCustomizeBtnIn(int btnID, bool skipAnim) {
		Vector3 pos = customizeButtonPositions[btnID];
		Vector3 scale = customizeButtonScales[btnID];
		
		if( !skipAnim ) {
			iTween.MoveTo( customizeButtons[btnID].gameObject, iTween.Hash( "position", pos, "time", 1.2f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
			iTween.ScaleTo( customizeButtons[btnID].gameObject, iTween.Hash( "scale", scale, "time", 1f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
		}
		else {
			customizeButtons[btnID].gameObject.transform.localPosition = pos;
			customizeButtons[btnID].gameObject.transform.localScale = scale;
		}
	}
	
	public void SlideAllCustomizeBtnsIn() {
		SlideAllCustomizeBtnsIn( false );
	}
	
	public void SlideAllCustomizeBtnsIn(bool skipAnim) {
		for( int i = 0; i < customizeButtons.Length; i++ ) {
			SlideCustomizeBtnIn( i, skipAnim );
		}
	}
	
	//deal with 'Select', 'Accept', and 'Up/Down' arrows.
	public void ActivateCustomizeBtn(int btnID) {
		ActivateCustomizeBtn( customizeButtons[btnID].gameObject );
	}
	
	/// <summary>
	/// Works as a two-tap toggle. The first tap locks the scene buttons, centres the button at
	/// (-160,0,0) scaled 1.1, hooks the arrows and slides the others out. The next tap tries to
	/// commit.
	/// </summary>
	public void ActivateCustomizeBtn(GameObject go) {
		CustomizeButton btn = go.GetComponent<CustomizeButton>();
		if( !btn.isActive ) {
			//as soon as you activate a button - lock other states.
			if( !walkthroughMode ) {
				WardrobeButton.collider.enabled = false;
				PhotoButton.collider.enabled = false;
				SaveDressButton.collider.enabled = false;
			}
			
			AudioManager.Play( "SelectionLocked" );
			
			//bring button to center
			Vector3 pos = new Vector3(-160f, 0f, 0f);
			Vector3 scale = new Vector3(1.1f,1.1f,1.1f);
			iTween.MoveTo( go, iTween.Hash( "position", pos, "time", .8f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
			
			// The arrow handlers live only while the button is centred; DeActivateCustomizeBtn
			// removes them.
			btn.onClickUp += OnButtonPrevious;
			btn.onClickDown += OnButtonNext;
			
			iTween.ScaleTo( go, iTween.Hash( "scale", scale, "time", 1f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ) );
			btn.Activate();
			
			SlideAllCustomizeBtnsOut();
		}
		else {
			//from the dress configurations, setup the next dress configuration
			int itemID = (int)dressConfig[currCustomizeButton];
			
			//check if it's unlocked,
			if( GameData.availableOutfits[itemID] ) {
				AudioManager.Play( "ConfirmSelection" );
				// Commits into the shared config; it is persisted only by OnPressSave.
				GameData.dressConfig[currCustomizeButton] = itemID;
				//if so, accept the outfit.
				Accept();
				DeActivateCustomizeBtn( go );
				btn.DeActivate();
				DressSparkleAnims[currCustomizeButton].Reset();
				// In walkthrough mode only the edited button returns, so the others stay out.
				if( !walkthroughMode ) {
					SlideAllCustomizeBtnsIn();
				}
				else {
					SlideCustomizeBtnIn( currCustomizeButton );
				}
			}
			else {
				// A locked item leaves the button active and commits nothing.
				ShowUnlockPopup();
				AudioManager.Play( "DressLocked" );
			}
		}
	}
	
	private void ShowUnlockPopup() {
		// Closing first also removes any earlier OnClose subscription, so the handler is attached
		// once.
		CloseUnlockPopup();
		unlockedNotification.OnClose += OnCloseUnlockPopup;
		unlockedNotification.text = "Visit a participating Jalvavia store to unlock more outfits and continue your journey to the Royal Ball!";
		unlockedNotification.Open();
	}
			
	private void CloseUnlockPopup() {
		unlockedNotification.OnClose -= OnCloseUnlockPopup;
		unlockedNotification.CloseManual();
	}
			
	/// <summary>
	/// Detaches itself so it handles one close.
	/// </summary>
	private void OnCloseUnlockPopup(string message) {
		unlockedNotification.OnClose -= OnCloseUnlockPopup;
	}
	
	/// <summary>
	/// Raises MenuItemSelected with the item from the last click, then trucks out and unhooks the
	/// arrows.
	/// </summary>
	private void DeActivateCustomizeBtn(GameObject go) {
		//invoke event.
		if( MenuItemSelected != null )
			MenuItemSelected( currentMenuItem );
		
		cameraDolly.TruckOut();
		
		CustomizeButton btn = go.GetComponent<CustomizeButton>();
		
		btn.onClickUp -= OnButtonPrevious;
		btn.onClickDown -= OnButtonNext;
	}
	
	
	private void OnButtonNext(string evt) {
		if( TransitionController.isTransitioning )
			return;

		CloseUnlockPopup();
		if( interactionsEnabled ) {
			AudioManager.Play( "SelectDown" );
			
			//Down one
			int itemID = dressConfig[currCustomizeButton];
			// Wraps forward; with 5 items, id 4 becomes 0.
			itemID = (itemID + 1) % totalItems;
			dressConfig[currCustomizeButton] = itemID;
			
			Debug.Log( "next item: " + itemID );
			
			//e.g., for the Crown configurations: CrownPhoto01_24.png
			string textureName = OutfitConfiguration.itemNames[currCustomizeButton]+"_"+OutfitConfiguration.dressNames[itemID];
			customizeButtons[currCustomizeButton].SetItem( itemID, textureName, GameData.availableOutfits[itemID] );
		}
	}

	private void OnButtonPrevious(string evt) {
		if( TransitionController.isTransitioning )
			return;

		CloseUnlockPopup();
		if( interactionsEnabled ) {
			AudioManager.Play( "SelectUp" );
			
			//Minus one
			int itemID = dressConfig[currCustomizeButton];
			itemID--;
			
			// Wraps backward; with 5 items, id 0 becomes 4.
			if( itemID < 0 )
				itemID = (totalItems - 1);
			
			dressConfig[currCustomizeButton] = itemID;
			
			//e.g., for the Crown configurations: CrownPhoto01_24.png
			string textureName = OutfitConfiguration.itemNames[currCustomizeButton]+"_"+OutfitConfiguration.dressNames[itemID];
			customizeButtons[currCustomizeButton].SetItem( itemID, textureName, GameData.availableOutfits[itemID] );
		}
	}

	private void StartDressSparkleAniamtion() {
		// Stopping by name first leaves at most one instance running.
		StopCoroutine( "DressSparkleAniamtion" );
		StartCoroutine( "DressSparkleAniamtion" );
	}
	
	private void StopDressSparkleAniamtion() {
		StopCoroutine( "DressSparkleAniamtion" );
	}
	
	private IEnumerator DressSparkleAniamtion() {
		yield return new WaitForSeconds(0.2f);
		yield return new WaitForSeconds(0.2f);
	}

	/// <summary>
	/// State is set to Unlock before AR flips, so from Dressup the setter's enter-Unlock branch
	/// runs first.
	/// </summary>
	private void OnUnlockButtonClick(GameObject go) {
		if( TransitionController.isTransitioning || CameraDolly.isTrucking )
			return;

		CloseUnlockPopup();

		if( interactionsEnabled ) {
			AudioManager.Play( "UnlockTap" );
			currState = UIState.Unlock;
			AR = !AR;
			ToggleAR();
		}
	}
	
	private void PlayAllDressSparkleAnimations() {
		for( int i = 0; i < DressSparkleAnims.Length; i++ ) {
			// Null entries are skipped. This is called by name through Invoke from the setter.
			if( DressSparkleAnims[i] != null ) {
				DressSparkleAnims[i].Reset();
			}
		}
	}

	/// <summary>
	/// Immediate-mode overlay drawn only while invitation is true: three quarter-width buttons in
	/// the middle third of the screen. Each clears the flag and calls OnMenu with its mode
	/// constant, and the early return skips the rest.
	/// </summary>
	void OnGUI() {
		if( invitation ) {
			GUILayout.BeginArea(new Rect(0, Screen.height/3f, Screen.width, Screen.height/3f));
			GUILayout.BeginHorizontal();
	
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Dress Up", GUILayout.Width(Screen.width*.25f), GUILayout.Height(Screen.height/3f))) {
				invitation = false;					
				OnMenu(DRESSUP);
			}
			GUILayout.FlexibleSpace();
	
			if (GUILayout.Button("Carriage", GUILayout.Width(Screen.width*.25f), GUILayout.Height(Screen.height/3f))) {
				invitation = false;				
				OnMenu(CARRIAGE);
			}
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button("Dance", GUILayout.Width(Screen.width*.25f), GUILayout.Height(Screen.height/3f))) {
				invitation = false;					
				OnMenu(DANCE);
			}
			GUILayout.FlexibleSpace();
	
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			return;	
		}
		switch( LevelManager.currentScene ) {
			case Scenes.Loading:
				break;
			
			case Scenes.Intro_Invitation:
				break;
		}
	}
	
	/// <summary>
	/// Records the index and raises OnFocus if it has subscribers.
	/// </summary>
	private void Focus( int i ) {
		focused = i;
		if( OnFocus != null )
			OnFocus( i );
	}
	
	/// <summary>
	/// Clears focus and raises OnAccept; it is called from the commit path.
	/// </summary>
	private void Accept() {
		focused = -1;
		OnAccept();
	}
	
	/// <summary>
	/// Hides the invitation overlay and notifies through OnInvitationClosed.
	/// </summary>
	public void CloseInvitation() {
		invitation = false;
		OnInvitationClosed();
	}
	
	/// <summary>
	/// Makes OnGUI draw the invitation overlay on the next GUI pass.
	/// </summary>
	public void OpenInvitation() {
		invitation = true;
	}
}
