/*
 * Runs the dress-up screen. The currState setter switches between the dress-up button group and
 * three sub-screens (wardrobe, unlock, photo), and a row of customize buttons lets the player step
 * through outfit items. Init must run first: it sizes the working arrays, loads the cached outfit,
 * fills the buttons and subscribes every callback. Clicking an inactive customize button tweens it
 * to the centre and slides the others out. While it is active its up and down events step a local
 * choice with wraparound, and a second click saves that choice to GameData.dressConfig only if the
 * item is available. An OnGUI invitation overlay reports menu picks through OnMenu.
 */
using UnityEngine;

public class DanceGUI : GUIManager {
	/// <summary>
	/// Menu codes passed to OnMenu by the invitation buttons in OnGUI.
	/// </summary>
	public const int MAIN_MENU = 0;
	public const int DRESSUP = 1;
	public const int CARRIAGE = 2;
	public const int DANCE = 3;
	[HideInInspector]
	public UIState _currState;
	/// <summary>
	/// Flipped both when the unlock button opens the unlock screen and when that screen's back
	/// button closes it, and ToggleAR is called after each flip.
	/// </summary>
	private bool AR = false;
	
	public enum UIState{
		Intro,
		Walkthrough,
		Dressup,
		Wardrobe,
		Unlock,
		Photo,
		SnapShare,
		Menu
	}
	
	public bool wardrobe;
	public bool photoOp;
	
	private bool invitation;
	
	// Dress Up Screen
	public GameObject DressUpUIGroup;
	public WardrobeGUI WardrobeUI;
	public DressUpUnlockGUI UnlockUI;
	public PhotoOpGUI PhotoUI;
	public InvitationGUI invitationGUI;
	public InSceneButton WardrobeButton;
	public InSceneButton PhotoButton;
	public InSceneButton SaveDressButton;
	public CustomizeButton[] customizeButtons;
	public UIButton unlockButton;
	private Vector3[] customizeButtonPositions;
	private Vector3[] customizeButtonScales;
	private int currCustomizeButton;
	
	private int totalItems;	
	/// <summary>
	/// Working copy of the chosen dress index per customize button, edited by next/previous before
	/// anything is saved. It is sized by the dress-name count but indexed by button index, so there
	/// must be no more buttons than dress names.
	/// </summary>
	private int[] dressConfig;
	
	/// <summary>
	/// Index of the focused item, with -1 meaning none; Focus sets it and Accept resets it.
	/// </summary>
	private int focused = -1;
	
	public UIState currState
	{
		get{return _currState;}
		// Side effects run only on a move from Dressup to a sub-screen or back from one; any other
		// pair, such as Wardrobe to Photo, only stores the new value.
		set{	
			if(value == UIState.Wardrobe && currState == UIState.Dressup){
				if(invitationGUI != null){
					invitationGUI.HideMenuButton();
				}
				DressUpUIGroup.SetActiveRecursively(false);
				WardrobeUI.OnEnter();
				InitWardrobe();
			}
			else if(value == UIState.Unlock && currState == UIState.Dressup){
				if(invitationGUI != null){
					invitationGUI.HideMenuButton();
				}
				DressUpUIGroup.SetActiveRecursively(false);
				UnlockUI.OnEnter();
				InitUnlock();
			}
			else if(value == UIState.Photo && currState == UIState.Dressup){
				if(invitationGUI != null){
					invitationGUI.HideMenuButton();
				}
				DressUpUIGroup.SetActiveRecursively(false);
				PhotoUI.OnEnter();
				InitPhotoOp();
			}
			else if(value == UIState.Dressup && currState == UIState.Wardrobe){
				if(invitationGUI != null){
					invitationGUI.ShowMenuButton();
				}
				WardrobeUI.OnExit();	
				DressUpUIGroup.SetActiveRecursively(true);
				initDressUp();
			}
			else if(value == UIState.Dressup && currState == UIState.Photo){
				if(invitationGUI != null){
					invitationGUI.ShowMenuButton();
				}
				PhotoUI.OnExit();
				DressUpUIGroup.SetActiveRecursively(true);
				initDressUp();
			}
			else if(value == UIState.Dressup && currState == UIState.Unlock){
				if(invitationGUI != null){
					invitationGUI.ShowMenuButton();
				}
				UnlockUI.OnExit();
				DressUpUIGroup.SetActiveRecursively(true);
				initDressUp();
			}
			// Stored last because every branch above compares against the old state.
			_currState = value;
		}
	}
	
	public override void Init(){
		// _currState starts at its default, Intro, so this assignment matches no branch and only
		// records Dressup.
		currState = UIState.Dressup;
		WardrobeUI.gameObject.SetActiveRecursively(false);
		UnlockUI.gameObject.SetActiveRecursively(false);
		PhotoUI.gameObject.SetActiveRecursively(false);
		
		// create arrays to hold default positions and scales of all customize buttons
		customizeButtonPositions = new Vector3[customizeButtons.Length];
		customizeButtonScales = new Vector3[customizeButtons.Length];
		
		// Loaded before initDressUp, which reads GameData.dressConfig and availableOutfits.
		GameData.LoadCachedOutfit();
		
		// UIEventListener button callbacks
		for(int i=0;i<customizeButtons.Length;i++){
			UIEventListener.Get(customizeButtons[i].gameObject).onClick += OnCustomizeBtnClick;
		}
		
		dressConfig = new int[OutfitConfiguration.dressNames.Length];
		totalItems = OutfitConfiguration.dressNames.Length;		
		
		initDressUp();
		
		UIEventListener.Get(unlockButton.gameObject).onClick += OnUnlockButtonClick;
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
	}
	
	public override void DeInit(){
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
	
	private void OnUnlockIntroComplete(){
	}
	
	private void initDressUp(){
		// Rebuilds the buttons from the saved configuration, so working choices that were never
		// accepted are dropped each time the dress-up screen is re-entered. A negative saved index
		// falls back to 0, so a saved [2, -1] becomes [2, 0]. Each label is itemName + "_" +
		// dressName.
		for(int i=0;i<customizeButtons.Length;i++){
			customizeButtons[i].Init(i);
			int dressIndex = (GameData.dressConfig[i] >= 0)? GameData.dressConfig[i] : 0;	// 0 is default
			dressConfig[i] = dressIndex;
			string dressName = OutfitConfiguration.itemNames[i] + "_" + OutfitConfiguration.dressNames[dressIndex];
			customizeButtons[i].SetItem(dressIndex, dressName, GameData.availableOutfits[dressIndex]);
			
			// store the original scale and position
			customizeButtonPositions[i] = customizeButtons[i].transform.localPosition;
			customizeButtonScales[i] = customizeButtons[i].transform.localScale;
		}
	}
	
	private void InitWardrobe(){
	}
	
	private void InitPhotoOp(){
	}
	
	private void InitUnlock(){
	}
	
	private void OnBackBtnClick(string message){
		// The message names the sub-screen being closed; other messages are ignored. Each handled
		// case calls OnBack before the state change returns to Dressup.
		switch(message){
		case "Wardrobe":
			OnBack(message);
			currState = UIState.Dressup;
			break;
		case "Mirror":
			OnBack(message);
			currState = UIState.Dressup;
			break;
		case "Unlock":
			OnBack(message);
			AR = !AR;
			ToggleAR();
			currState = UIState.Dressup;
			break;
		}
	}
	
	private void OnExtraEvent(string message){
		ExtraEvent(message);
	}
	
	private void OnPressWardrobe(){
		currState = UIState.Wardrobe;
	}
	
	private void OnPressPhoto(){
		currState = UIState.Photo;
	}
	
	private void OnPressSave(){
		GameData.SaveOutfit(GameData.dressConfig);
	}
	
	public override void OnEnter(){
		
	}
	
	public override void OnExit(){
	}
	
	// CUSTOMIZE BUTTON callbacks
	public void OnCustomizeBtnClick(GameObject go){
		// don't handle input if we're in the middle of a transition
		if(TransitionController.isTransitioning || CameraDolly.isTrucking){
			return;
		}
		
		// get the custom button number
		int buttonIndex = int.Parse(go.name.Substring(go.name.Length-1, 1))-1; // convert e.g. "button_3" to an index of 2
		
		// if the clicked CustomizeButton is not active yet, focus it
		if(!customizeButtons[buttonIndex].isActive){
			if(OnFocus != null){
				OnFocus(buttonIndex);
			}
			currCustomizeButton = buttonIndex;
		}
		
		ActivateCustomizeBtn(go);
	}
	
	private void slideCustomizeBtnsOut(bool all=false){
		for(int i=0;i<customizeButtons.Length;i++){
			if(all || i != currCustomizeButton){
				Vector3 b = customizeButtonPositions[i];
				Vector3 s = customizeButtonScales[i];
				
				// Keeps the stored y and z and moves the button off to local x = 100.
				b.x = 100.0f;
				
				iTween.MoveTo(customizeButtons[i].gameObject, iTween.Hash("position", b, "time", 1.0f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
			}
		}
	}
	
	private void slideCustomizeBtnsIn(){
		for(int i=0;i<customizeButtons.Length;i++){
			Vector3 b = customizeButtonPositions[i];;
			Vector3 s = customizeButtonScales[i];
			
			iTween.MoveTo(customizeButtons[i].gameObject, iTween.Hash("position", b, "time", 1.2f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		}
	}
	
	private void ActivateCustomizeBtn(GameObject go){
		CustomizeButton customizeBtn = go.GetComponent<CustomizeButton>();
		
		// Next/previous handlers are attached only while the button is active and are removed by
		// DeActivateCustomizeBtn, so repeated activations do not stack them.
		if(!customizeBtn.isActive){
			Vector3 position = new Vector3(-160.0f, 0, 0);	// center it
			Vector3 scale = new Vector3(1.0f, 1.0f, 1);
			
			iTween.MoveTo(go, iTween.Hash("position", position, "time", 0.8f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
			customizeBtn.onClickUp += OnButtonPrevious;
			customizeBtn.onClickDown += OnButtonNext;
			customizeBtn.Activate();
			slideCustomizeBtnsOut(false);
		}
		else{
			int dress = dressConfig[currCustomizeButton];
			// The choice is written to the saved configuration, and Accept runs, only when that
			// dress is available; otherwise the saved value stays and initDressUp later shows it
			// again.
			if(GameData.availableOutfits[dress]){
				GameData.dressConfig[currCustomizeButton] = dress;
				Accept();
			}
			
			DeActivateCustomizeBtn(go);
			
			customizeBtn.DeActivate();
			slideCustomizeBtnsIn();
		}
	}
	
	private void DeActivateCustomizeBtn(GameObject go){
		CustomizeButton customizeBtn = go.GetComponent<CustomizeButton>();
		customizeBtn.onClickUp -= OnButtonPrevious;
		customizeBtn.onClickDown -= OnButtonNext;
	}
	
	private void OnButtonNext(string evt){
		int dress = dressConfig[currCustomizeButton];
		// With totalItems = 4, index 3 steps to (3+1)%4 = 0.
		dress = (dress+1)%(totalItems);	// increment dress, wraparound number
		dressConfig[currCustomizeButton] = dress;
		
		Debug.Log("next item: " + dress);
		
		string dressName = OutfitConfiguration.itemNames[currCustomizeButton] + "_" + OutfitConfiguration.dressNames[dress];
		customizeButtons[currCustomizeButton].SetItem(dress, dressName, GameData.availableOutfits[dress]);
	}
	
	private void OnButtonPrevious(string evt){
		int dress = dressConfig[currCustomizeButton];
		dress--;	// decrement dress
		// Stepping back from 0 wraps to the last index, totalItems-1.
		if(dress < 0){
			dress = totalItems-1;	// wraparound number
		}
		
		dressConfig[currCustomizeButton] = dress;
		
		string dressName = OutfitConfiguration.itemNames[currCustomizeButton] + "_" + OutfitConfiguration.dressNames[dress];
		customizeButtons[currCustomizeButton].SetItem(dress, dressName, GameData.availableOutfits[dress]);
	}
	
	private void OnUnlockButtonClick(GameObject go){
		// The state changes first, so the unlock screen is entered before AR is flipped.
		currState = UIState.Unlock;
		AR = !AR;
		ToggleAR();
	}
	
	private void OnGUI() {
		if(invitation){
			// The overlay fills the middle third of the screen; each button is a quarter of the
			// width, and the flexible spaces split the remaining width evenly around them.
			GUILayout.BeginArea(new Rect(0, Screen.height/3f, Screen.width, Screen.height/3f));
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Dress Up", GUILayout.Width(Screen.width*0.25f), GUILayout.Height(Screen.height/3f))){
					// Clearing the flag hides the overlay on the next OnGUI pass, so a pick is
					// reported once.
					invitation = false;
		    		OnMenu(DRESSUP);
				}
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Carriage", GUILayout.Width(Screen.width*0.25f), GUILayout.Height(Screen.height/3f))){
					invitation = false;
		    		OnMenu(CARRIAGE);
				}
				GUILayout.FlexibleSpace();
				if(GUILayout.Button("Dance", GUILayout.Width(Screen.width*0.25f), GUILayout.Height(Screen.height/3f))){
					invitation = false;
		    		OnMenu(DANCE);
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
		}
		else{
	        switch (LevelManager.currentScene) {
	        case Scenes.Loading: break;
	        case Scenes.Intro_Invitation: 
				break;
	        } 
		}
    }
	
	private void Focus(int i){
		focused = i;
		if(OnFocus != null){
			OnFocus(i);
		}
	}

	private void Accept(){
		// Clears focus before raising OnAccept.
		focused = -1;
		OnAccept();
	}
	
	/// <summary>
	/// Unlike OpenInvitation, which only sets the flag read by OnGUI, this also raises
	/// OnInvitationClosed.
	/// </summary>
	public void CloseInvitation(){
	    invitation = false;
		OnInvitationClosed();
	}
	
	public void OpenInvitation(){
		invitation = true;
	}
}
