/*
 * Drives the carriage customization screen, which has a row of CustomizeButton slots, an
 * augmented-reality toggle button, a photo button and the invitation menu. Init loads the saved
 * configuration, fills each slot, records each slot's resting position and scale, and wires the
 * click and panel events. Clicking a slot expands it and trucks the camera in. The slot's arrow
 * buttons then cycle pieces in the local carriageConfig array, and a second click commits that
 * choice to GameData and slides the slots back. The currState setter holds all screen transitions,
 * showing and hiding the carriage, photo and AR panels, while iTween performs every animated
 * slide.
 */
using UnityEngine;
using System;
using System.Linq;

public class CarriageGUI : GUIManager
{
	/// <summary>
	/// Menu codes passed to OnMenu by the immediate-mode invitation buttons and the Main Menu
	/// buttons drawn in OnGUI.
	/// </summary>
	public const int MAIN_MENU 	= 0;
	public const int DRESSUP 	= 1;
	public const int CARRIAGE 	= 2;
	public const int DANCE 		= 3;
	
	public enum UIState
	{
		Intro,
		Walkthrough,
		Carriage,
		Augmented,
		Augmented_Active,
		Photo,
		SnapShare,
		Menu
	}
	
	/// <summary>
	/// Assigning this field directly skips the transition work done in the currState setter.
	/// </summary>
	[HideInInspector]
	public UIState _currState;
	
	/// <summary>
	/// Flipped by the augment button and by the Augmented back message; while true, opening a slot
	/// does not truck the camera in.
	/// </summary>
	bool AR = false;
	public bool photoOp = false;
	/// <summary>
	/// When true, OnGUI draws only the three-button invitation overlay and skips the per-scene
	/// drawing.
	/// </summary>
	bool invitation = false;
	
	//this is root object of all carriage GUI elements
	public GameObject CarriageUIGroup;
	
	public CarriageAugmentedGUI 	AugmentedUI;
	public PhotoOpGUI 				PhotoUI;
	public InvitationGUI			invitationGUI;
	
	public CameraDolly cameraDolly;
	
	public InSceneButton photoButton;
	public CustomizeButton[] customizeButtons;
	
	public UIButton augmentButton;
	
	/// <summary>
	/// Resting local position and scale of each slot, captured once in InitCarriage; sliding in
	/// returns to these, and sliding out keeps them apart from x.
	/// </summary>
	private Vector3[] customizeButtonPositions;
	private Vector3[] customizeButtonScales;
	
	/// <summary>
	/// Resting local position of the augment button, read in Init before any slide moves it.
	/// </summary>
	private Vector3 unlockButtonPosition;
	
	/// <summary>
	/// Index of the slot the arrow buttons edit; it is set only when an inactive slot is clicked.
	/// </summary>
	private int currCustomizeButton;
	/// <summary>
	/// -1 means no slot is focused; Accept puts it back to that.
	/// </summary>
	private int focused = -1;
	private int totalItems;
	
	/// <summary>
	/// Per-slot piece index being browsed; it is copied into GameData only when a slot is
	/// confirmed.
	/// </summary>
	int[] carriageConfig;
	
	private CarriageMenuItems currentMenuItem;

	/// <summary>
	/// Order matters here. The position and scale arrays and carriageConfig must exist, and
	/// GameData.LoadCarriage must have run, before InitCarriage reads the saved indices and records
	/// positions. The first currState assignment runs while _currState still holds its default
	/// Intro, so no transition branch matches and only the value is stored.
	/// </summary>
	public override void Init()
	{
		//initialize state
		currState = UIState.Carriage;

		//init UI Panels
		AugmentedUI.gameObject.SetActiveRecursively(false);
		PhotoUI.gameObject.SetActiveRecursively(false);
		
		//store off UI base states
		customizeButtonPositions = new Vector3[customizeButtons.Length];
		customizeButtonScales = new Vector3[customizeButtons.Length];
		unlockButtonPosition = augmentButton.transform.localPosition;

		GameData.LoadCarriage();
		
		//register for button events
		for (int i = 0; i < customizeButtons.Length; i++) {
			UIEventListener.Get(customizeButtons[i].gameObject).onClick += OnCustomizeBtnClick;
		}
		
		// totalItems is the wrap length used by the arrow cycling in OnButtonNext and
		// OnButtonPrevious.
		carriageConfig = new int[ CarriageConfiguration.pieceNames.Length ];
		totalItems = CarriageConfiguration.pieceNames.Length;
		
		InitCarriage();
	
		UIEventListener.Get(augmentButton.gameObject).onClick += OnAugmentButtonClick;
		
		AugmentedUI.OnIntroComplete += OnAugmentedIntroComplete;
		
		photoButton.OnPress += OnPressPhoto;
		
		PhotoUI.OnBack += OnBackBtnClick;
		
		AugmentedUI.OnBack += OnBackBtnClick;
		
		AugmentedUI.OnToggleUIForAR += ToggleUIForAR;
		
		PhotoUI.ExtraEvent += OnExtraEvent;
		
		AugmentedUI.ExtraEvent += OnExtraEvent;
		
		EnableInteractions(true);
	}
	
	/// <summary>
	/// Snaps every slot, the augment button and the invite button to their off-screen spots without
	/// animation, so that with slideIn they all animate in from there.
	/// </summary>
	public void OnSceneEnter(bool slideIn){
		SlideAllCustomizeBtnsOut(true, true);
		SlideUnlockButtonOut(true);
		
		invitationGUI.SlideInviteButtonOut(true);
			
		if(slideIn){
			SlideAllCustomizeBtnsIn();
			invitationGUI.slideInviteButtonIn();
		}
	}

	public override void DeInit()
	{
		
	}
	
	/// <summary>
	/// A negative saved index falls back to piece 0. Positions and scales are read while the slots
	/// still sit at their scene-placed spots, before any slide has moved them.
	/// </summary>
	private void InitCarriage()
	{
		//initialize carriage config
		for(int i = 0; i < customizeButtons.Length; ++i){
			//set button id
			customizeButtons[i].Init(i);
			
			//pull configuration from data
			int index = GameData.carriageConfig[i] >= 0 ? GameData.carriageConfig[i] : 0;
			carriageConfig[i] = index;
			
			string spriteName = "Carriage" + CarriageConfiguration.itemNames[i] + "_" + CarriageConfiguration.pieceNames[index];
			customizeButtons[i].SetItem(index, spriteName);
			customizeButtonPositions[i] = customizeButtons[i].transform.localPosition;
			customizeButtonScales[i] = customizeButtons[i].transform.localScale;
		}
	}
	
	/// <summary>
	/// Collapses every slot, brings the augment button back and returns the camera. The truck-out
	/// handler is removed first and re-added only when the delegate is empty, so OnTruckOutComplete
	/// is never subscribed twice. With no camera node to leave, the dolly is killed instead.
	/// </summary>
	private void ResetCarriageGUI()
	{
		for (int i = 0; i < customizeButtons.Length; i++)
		{
			customizeButtons[i].Reset();
		}
		
		SlideUnlockButtonIn();
		
		cameraDolly.TruckOutComplete -= OnTruckOutComplete;
		if(cameraDolly.HasNode()){
			cameraDolly.TruckOut();
			if(cameraDolly.TruckOutComplete == null)
				cameraDolly.TruckOutComplete += OnTruckOutComplete;
		}else {
			cameraDolly.Kill(true);
		}
	}
	
	private void InitPhotoOp()
	{
	}
	
	private void InitAugmented()
	{
	}
	
	#region Augmented
	
	void OnAugmentedIntroComplete()
	{
		augmentButton.gameObject.SetActiveRecursively(false);	
	}
	
	#endregion 	//Augmented Reality Stuff
	
	/// <summary>
	/// Ignored while a scene transition or camera truck is running. For "Augmented" the message is
	/// forwarded, AR is flipped back, and setting currState to Carriage runs the setter's Augmented
	/// to Carriage branch.
	/// </summary>
	void OnBackBtnClick(string message)
	{
		//Don't do anything if we are currently transitioning 
		if( TransitionController.isTransitioning ) return;
		if(CameraDolly.isTrucking) return;
		
		switch(message)
		{
			case "PhotoOp":
				Debug.Log("close photo op ya jerk");
				break;
			case "Augmented":
				if (OnBack != null) {
					OnBack(message);
				}
				photoButton.enabled = true;
				AR = !AR;
				
				ToggleAR();
				currState = UIState.Carriage;
				break;
		}
	}
	
	/// <summary>
	/// Relays ExtraEvent messages from the photo and AR panels to this GUI's own ExtraEvent
	/// listeners.
	/// </summary>
	void OnExtraEvent(string message)
	{
		ExtraEvent(message);
	}
	
	void OnPressPhoto()
	{
		//Don't do anything if we are currently transitioning 
		if( TransitionController.isTransitioning ) return;
		if(CameraDolly.isTrucking) return;
		
	}
	
	public override void OnEnter()
	{
	}
	
	public override void OnExit()
	{
	}
	
	/// <summary>
	/// Goes through the GameObject overload so the slot index is read from the object's name,
	/// exactly as for a real click.
	/// </summary>
	public void OnCustomizeBtnClick(int btnID){
		OnCustomizeBtnClick(customizeButtons[btnID].gameObject);
	}
	
	/// <summary>
	/// In walkthrough mode, clicks pass only while interactions are enabled. Clicking an inactive
	/// slot trucks the camera toward the node named by its menu item, unless the camera is
	/// animating or AR is on, and makes that slot current. ActivateCustomizeBtn then either expands
	/// or confirms the slot.
	/// </summary>
	public void OnCustomizeBtnClick(GameObject go)
	{
		//Don't do anything if we are currently transitioning 
		if( TransitionController.isTransitioning ) return;
		if(CameraDolly.isTrucking) return;
		
		if(!walkthroughMode || (walkthroughMode && interactionsEnabled) ){
		
			// The slot index is the last character of the object name minus one, so slot names
			// must end in a digit starting at 1.
			int btnID = int.Parse(go.name.Substring(go.name.Length-1, 1));
			btnID = btnID - 1;
			
			// Menu items are powers of two: a name ending in 3 gives btnID 2 and menu item 2^2 =
			// 4.
			currentMenuItem = (CarriageMenuItems) (int) Math.Pow(2, btnID);	
			
			if(!walkthroughMode)
				CheckForOpenPopups();
			
			if (!customizeButtons[btnID].isActive ){	
			
				#region Truck In
				
				if( !cameraDolly.isAnimating && !AR ){
					if(cameraDolly.TruckOutComplete == null)
						cameraDolly.TruckOutComplete += OnTruckOutComplete;
					cameraDolly.TruckIn( currentMenuItem.ToString() );
				}
				#endregion
				
				if (OnFocus != null) {
					OnFocus(btnID);
				}
				
				currCustomizeButton = btnID;
			}
			
			ActivateCustomizeBtn(go);	
		}
	}
	
	/// <summary>
	/// Re-enables the photo button once the camera is back, outside walkthrough mode, then
	/// unsubscribes so each truck-out handles this callback once.
	/// </summary>
	void OnTruckOutComplete(string cameraNode){
		if(!walkthroughMode){
			photoButton.collider.enabled = true;
		}
		
		cameraDolly.TruckOutComplete -= OnTruckOutComplete;
	}
	
	/// <summary>
	/// Closes open popups through listeners and brings the augment button back; it is skipped in
	/// walkthrough mode.
	/// </summary>
	void CheckForOpenPopups()
	{
		//call delegate to close the uniform popups
		if (OnClosePopups != null) {
			OnClosePopups();
		}
		SlideUnlockButtonIn();
	}
	
	#region Unlock button
	
	public void SlideUnlockButtonOut()
	{
		SlideUnlockButtonOut(false);
	}
	
	/// <summary>
	/// Moves the augment button to local x = 150, keeping its stored y and z; skipAnim snaps it
	/// there instead of running a 1 second ease.
	/// </summary>
	public void SlideUnlockButtonOut(bool skipAnim)
	{	
		Vector3 p = unlockButtonPosition;
		p.x = 150;
		if(!skipAnim){
			iTween.MoveTo(augmentButton.gameObject, iTween.Hash("position", p, "time", 1.0f, "delay", 0,
		                                    "islocal", true,
		                              		"easetype", iTween.EaseType.easeOutExpo)); 
		}else{
			augmentButton.gameObject.transform.localPosition = p;
		}
	}
	
	public void SlideUnlockButtonIn()
	{
		SlideUnlockButtonIn(false);
	}
	
	/// <summary>
	/// Returns the augment button to its recorded resting position, over 1.2 seconds unless
	/// skipAnim is set.
	/// </summary>
	public void SlideUnlockButtonIn(bool skipAnim)
	{	
		Vector3 p = unlockButtonPosition;
		
		if(!skipAnim){
			iTween.MoveTo(augmentButton.gameObject, iTween.Hash("position", p, "time", 1.2f, "delay", 0,
				                                    "islocal", true,
				                              		"easetype", iTween.EaseType.easeOutExpo)); 
		}else{
			augmentButton.gameObject.transform.localPosition = p;
		}
	}
	
	#endregion
	
	#region Customize buttons
	
	public void SlideCustomizeBtnOut(int btnID){
		SlideCustomizeBtnOut(btnID, false);
	}
	
	/// <summary>
	/// The slot goes to local x = 100 with its stored y and z. Its scale also returns to rest,
	/// which undoes the 1.1 enlargement from activation.
	/// </summary>
	public void SlideCustomizeBtnOut(int btnID, bool skipAnim)
	{
		Vector3 p = customizeButtonPositions[btnID];
		Vector3 s = customizeButtonScales[btnID];
		p.x = 100;
		
		if(!skipAnim){
			iTween.MoveTo(customizeButtons[btnID].gameObject, iTween.Hash("position", p, "time", 1.0f, "delay", 0, 
	                                    "islocal", true,
	                              		"easetype", iTween.EaseType.easeOutExpo));
			
			iTween.ScaleTo(customizeButtons[btnID].gameObject, iTween.Hash("scale", s, "time", 1.0f, "delay", 0, 
	                              		"easetype", iTween.EaseType.easeOutExpo));
		}else{
			customizeButtons[btnID].gameObject.transform.localPosition = p;
			customizeButtons[btnID].gameObject.transform.localScale = s;
		}
	}
	
	//***Caution: this animates ALL buttons accept the currently active one***
	public void SlideAllCustomizeBtnsOut(){
		SlideAllCustomizeBtnsOut(false, false);
	}
	
	public void SlideAllCustomizeBtnsOut(bool all){
		SlideAllCustomizeBtnsOut(all, false);
	}
	/// <summary>
	/// With all set to false, currCustomizeButton stays in place; this is how the expanded slot
	/// remains while the others leave.
	/// </summary>
	public void SlideAllCustomizeBtnsOut(bool all, bool skipAnim)
	{
		for (int i=0; i < customizeButtons.Length; ++i)
		{
			if(all || i != currCustomizeButton){
				SlideCustomizeBtnOut(i, skipAnim);
			}
		}
	}

	public void SlideCustomizeBtnIn(int btnID)
	{
		SlideCustomizeBtnIn(btnID, false);
	}
	
	/// <summary>
	/// Restores both the slot's resting position and its scale; the move takes 1.2 seconds and the
	/// scale 1 second.
	/// </summary>
	public void SlideCustomizeBtnIn(int btnID, bool skipAnim)
	{
		Vector3 p = customizeButtonPositions[btnID];
		Vector3 s = customizeButtonScales[btnID];
		
		if(!skipAnim){
			iTween.MoveTo(customizeButtons[btnID].gameObject, iTween.Hash("position", p, "time", 1.2f, "delay", 0, 
	                                    "islocal", true,
	                              		"easetype", iTween.EaseType.easeOutExpo));
			
			iTween.ScaleTo(customizeButtons[btnID].gameObject, iTween.Hash("scale", s, "time", 1.0f, "delay", 0, 
	                              		"easetype", iTween.EaseType.easeOutExpo));
		}else {
			customizeButtons[btnID].gameObject.transform.localPosition = p;
			customizeButtons[btnID].gameObject.transform.localScale = s;
		}
	}
	
	public void SlideAllCustomizeBtnsIn()
	{
		SlideAllCustomizeBtnsIn(false);
	}
	
	public void SlideAllCustomizeBtnsIn(bool skipAnim)
	{
		for (int i=0; i < customizeButtons.Length; ++i)
		{
			SlideCustomizeBtnIn(i, skipAnim);
		}
	}
	
	/// <summary>
	/// The first click on a slot expands it: it moves to local (-160, 0, 0) at 1.1 scale, its arrow
	/// events are hooked, and the other slots slide out. A click on the already active slot
	/// confirms it: the browsed index is saved to GameData, the arrows are unhooked, and the slots
	/// return (all of them outside walkthrough mode, only this one inside it).
	/// </summary>
	private void ActivateCustomizeBtn(GameObject go)
	{
		CustomizeButton cb = go.GetComponent<CustomizeButton>();
		if ( !cb.isActive )
		{
			AudioManager.Play("SelectionLocked");
			
			// The photo button stays unclickable while a slot is open.
			if(!walkthroughMode)
				photoButton.collider.enabled = false;
			
			Vector3 p = new Vector3(-160, 0, 0);
			Vector3 s = new Vector3(1.1f, 1.1f, 1.1f);
			iTween.MoveTo(go, iTween.Hash("position", p, "time", 0.8f, "delay", 0,  
		                               	"islocal", true, "easetype", iTween.EaseType.easeOutExpo));  
			
			cb.onClickUp += OnButtonPrevious;
			cb.onClickDown += OnButtonNext;
			
			iTween.ScaleTo(go, iTween.Hash("scale", s, "time", 1.0f, "delay", 0,  
		                           "easetype", iTween.EaseType.easeOutExpo));
			
			cb.Activate();
			SlideAllCustomizeBtnsOut();
		}else{
			AudioManager.Play("ConfirmSelection");
			
			if(!walkthroughMode)
				photoButton.collider.enabled = true;
			
			// Arrow presses only change carriageConfig; this is the one place where the choice
			// reaches GameData.
			int index = carriageConfig[ currCustomizeButton ];
			GameData.carriageConfig[currCustomizeButton] = index;
			GameData.SaveCarriage();
			Accept();

			DeActivateCustomizeBtn(go);
			cb.DeActivate();
		
			if(!walkthroughMode)
				SlideAllCustomizeBtnsIn();
			else
				SlideCustomizeBtnIn(currCustomizeButton);
		}
	}
	
	/// <summary>
	/// Tells listeners which menu item was chosen, sends the camera back if it has a node, and
	/// unhooks the arrow handlers so a later activation does not hook them twice.
	/// </summary>
	private void DeActivateCustomizeBtn(GameObject go)
	{
		if (MenuItemSelected != null) {
			MenuItemSelected(currentMenuItem);
		}
		
		if(cameraDolly.HasNode()){
			cameraDolly.TruckOut();
		}
		
		CustomizeButton cb = go.GetComponent<CustomizeButton>();
		
		cb.onClickUp -= OnButtonPrevious;
		cb.onClickDown -= OnButtonNext;
	}
	
	/// <summary>
	/// Steps the current slot forward and wraps around: with 4 pieces, index 3 goes to 0. The new
	/// sprite shows at once but is saved only on confirm.
	/// </summary>
	private void OnButtonNext(string evt)
	{
		//Don't do anything if we are currently transitioning 
		if( TransitionController.isTransitioning ) return;
		
		if(interactionsEnabled){
			AudioManager.Play("SelectDown");
			int index = carriageConfig[currCustomizeButton];
			index = (index + 1) % totalItems;
			carriageConfig[currCustomizeButton] = index;
			
			Debug.Log("next item: " + index);
			string spriteName = "Carriage" + CarriageConfiguration.itemNames[currCustomizeButton] + "_" + CarriageConfiguration.pieceNames[index];
			customizeButtons[currCustomizeButton].SetItem(index, spriteName);
		}
	}

	/// <summary>
	/// Steps back and wraps around: index 0 goes to totalItems - 1, for example 3 with 4 pieces.
	/// </summary>
	private void OnButtonPrevious(string evt)
	{
		//Don't do anything if we are currently transitioning 
		if( TransitionController.isTransitioning ) return;
		
		if(interactionsEnabled){
			AudioManager.Play("SelectUp");
			int index = carriageConfig[currCustomizeButton];
			index -= 1;
			if (index < 0) {
				index = totalItems - 1;
			}
			
			carriageConfig[currCustomizeButton] = index;
			
			Debug.Log("previous item: " + index);
			string spriteName = "Carriage" + CarriageConfiguration.itemNames[currCustomizeButton] + "_" + CarriageConfiguration.pieceNames[index];
			customizeButtons[currCustomizeButton].SetItem(index, spriteName);
		}
	}
	
	#endregion
	
	#region Augmented
	
	/// <summary>
	/// Sets currState to Augmented, whose Carriage to Augmented branch runs only when the old state
	/// is Carriage. AR is then flipped and toggled, and the photo button is disabled while AR is
	/// on.
	/// </summary>
	private void OnAugmentButtonClick(GameObject go)
	{
		//Don't do anything if we are currently transitioning 
		if( TransitionController.isTransitioning ) return;
		if(CameraDolly.isTrucking) return;
		
		currState = UIState.Augmented;
		AR = !AR;
		
		ToggleAR();
		photoButton.enabled = !AR;
	}
	
	/// <summary>
	/// The setter does the work here: going from Augmented to Augmented_Active brings the carriage
	/// UI in, and the reverse collapses it.
	/// </summary>
	public void OnARMarkerFound(bool found)
	{
		Debug.Log("OnARMarkerFound: " + found);
		if( found )
			currState = UIState.Augmented_Active;
		else
			currState = UIState.Augmented;
	}
	
	/// <summary>
	/// Called by the AR panel. True repeats the UI reveal from the Augmented to Augmented_Active
	/// branch, and false collapses the slots and moves them all out.
	/// </summary>
	private void ToggleUIForAR(bool flag)
	{
		if(flag){
			CarriageUIGroup.SetActiveRecursively(true);
			ResetCarriageGUI();
			SlideAllCustomizeBtnsOut(true, true);
			SlideAllCustomizeBtnsIn();
			augmentButton.gameObject.SetActiveRecursively( false );
		}else{
			ResetCarriageGUI();
			SlideAllCustomizeBtnsOut(true);
		}
	}
	
	#endregion	//AR
	
	/// <summary>
	/// Each branch checks the new value against the old state, which is why _currState is assigned
	/// only at the end. Pairs with no branch, such as Intro to Carriage, just store the value.
	/// </summary>
	public UIState currState 
	{
		get { return _currState; }
		set {
			//this region contains all possible state transitions.
			//plz follow suit with comments
			if (value == UIState.Augmented && currState == UIState.Carriage) {
				//Carriage --> Augmented
				
				if (invitationGUI != null) {
					invitationGUI.HideMenuButton();
				}
				//disable intrface
				CarriageUIGroup.SetActiveRecursively( false );
				
				AugmentedUI.OnEnter();
				InitAugmented(); //init AR gui
			}else if (value == UIState.Augmented_Active && currState == UIState.Augmented) {
				//Augmenting --> in view
				
				//while AR help is open the UI waits: closing help brings it in (ToggleUIForAR)
				if (AugmentedUI.currState != CarriageAugmentedGUI.UIState.Help) {
					CarriageUIGroup.SetActiveRecursively( true );
					
					ResetCarriageGUI();
					SlideAllCustomizeBtnsOut(true, true);
					SlideAllCustomizeBtnsIn();
					
					augmentButton.gameObject.SetActiveRecursively( false );
				}
			
				AugmentedUI.OnARMarkerFound(true);
			}else if (value == UIState.Augmented && currState == UIState.Augmented_Active) {
				//in view -> augmenting
				
				ResetCarriageGUI();
				SlideAllCustomizeBtnsOut(true);
				AugmentedUI.OnARMarkerFound(false);
			}else if (value == UIState.Photo && currState == UIState.Carriage) {
				//Carriage --> Photo
				
				if (invitationGUI != null) {
					invitationGUI.HideMenuButton();
				}
				
				//disable intrface
				CarriageUIGroup.SetActiveRecursively( false );
				
				PhotoUI.OnEnter();
				InitPhotoOp(); //init photo gui
			}else if (value == UIState.Carriage && currState == UIState.Photo) {
				//Photo --> Carriage
				
				if (invitationGUI != null) {
					invitationGUI.ShowMenuButton();
				}
				
				PhotoUI.OnExit();
				
				CarriageUIGroup.SetActiveRecursively( true );
				ResetCarriageGUI();
				SlideAllCustomizeBtnsIn();
			}else if (value == UIState.Carriage) {
				
				// Entering Carriage from any state other than Photo or the two AR states only
				// stores the value.
				if (currState == UIState.Augmented || currState == UIState.Augmented_Active ) {
					
					if (invitationGUI != null) {
						invitationGUI.ShowMenuButton();
					}
					
					//Augmented --> Carriage
					
					augmentButton.gameObject.SetActiveRecursively( true );
					
					//stop carriage renders, etc
					AugmentedUI.OnExit();	
					//enable Carriage
					CarriageUIGroup.SetActiveRecursively( true );
					ResetCarriageGUI();
					SlideAllCustomizeBtnsIn();
					
					photoButton.collider.enabled = true;
				}
			}
			_currState = value;
		}
	}
	
	/// <summary>
	/// The invitation overlay replaces all other drawing for the frame. It shows three buttons,
	/// each a quarter of the screen wide and the height of the middle third. Each click closes the
	/// overlay before calling OnMenu.
	/// </summary>
	void OnGUI()
	{
		if(invitation){
			GUILayout.BeginArea( new Rect(0, Screen.height/3.0f, Screen.width, Screen.height/3.0f) );
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			if( GUILayout.Button("Dress Up", GUILayout.Width(Screen.width * 0.25f), GUILayout.Height(Screen.height/3.0f)) ) 
			{
				invitation = false;
				OnMenu(DRESSUP);
			}
			
			GUILayout.FlexibleSpace();
			
			if( GUILayout.Button("Carriage", GUILayout.Width(Screen.width * 0.25f), GUILayout.Height(Screen.height/3.0f)) ) 
			{
				invitation = false;
				OnMenu(CARRIAGE);
			}
			
			GUILayout.FlexibleSpace();
			
			if( GUILayout.Button("Dance", GUILayout.Width(Screen.width * 0.25f), GUILayout.Height(Screen.height/3.0f)) ) 
			{
				invitation = false;
				OnMenu(DANCE);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		  	GUILayout.EndArea();
			return;
		}
		
		// Only the castle cutscene and dance scenes draw anything here.
		switch(LevelManager.currentScene) 
		{
			case Scenes.Loading:
				break;
			case Scenes.Intro_Invitation:
				break;
			case Scenes.Dressup:
				break;
			case Scenes.Carriage:
				break;
			case Scenes.Castle_Cutscene:
				DrawCastleCutscene();
				break;
			case Scenes.Dance:
				DrawDance();
				break;
		}
	}
	
	/// <summary>
	/// Main Menu button in the top-left 15% of the screen; setting invitation makes the next OnGUI
	/// pass show the overlay.
	/// </summary>
	private void DrawCastleCutscene()
	{
		if ( GUI.Button(new Rect(0, 0, Screen.width * 0.15f, Screen.height * 0.15f), "Main Menu") ) {
			invitation = true;
			OnMenu(MAIN_MENU);
		}
	}
	
	/// <summary>
	/// Same Main Menu button as the castle cutscene, drawn for the dance scene.
	/// </summary>
	private void DrawDance()
	{
		if ( GUI.Button(new Rect(0, 0, Screen.width * 0.15f, Screen.height * 0.15f), "Main Menu") ) {
			invitation = true;
			OnMenu(MAIN_MENU);
		}
	}
	
	void Focus(int i)
	{
		focused = i;
		
		if (OnFocus != null) {
			OnFocus(i);
		}
	}
	
	/// <summary>
	/// Clears focus before notifying listeners that a slot was accepted.
	/// </summary>
	void Accept()
	{
		focused = -1;
		
		OnAccept();
	}
	
	public void CloseInvitation()
	{
		invitation = false;
		OnInvitationClosed();
	}
	
	public void OpenInvitation()
	{
		invitation = true;
	}
}
