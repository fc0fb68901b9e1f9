/*
 * Drives the marker-scanning screen as a small state machine: assigning currState shows and hides
 * the popup panels and slides the on-screen controls in or out. Init records each control's
 * resting local position. Slide-in tweens return controls to that position, and slide-out targets
 * are built from it. OnEnter wires the buttons, refreshes the marker images from
 * GameData.availableOutfits and starts in Intro; closing the intro moves to LocateMarker.
 * OnUnlockARContent is called with an outfit index, and closing its prompt leads either to the
 * game unlock panel or back to LocateMarker. OnExit removes the click handlers that OnEnter added.
 */
using UnityEngine;

public class DressUpUnlockGUI : GUIManager {

	[HideInInspector]
	public UIState _currState;
	public GenericButton backToDressButton;
	public GenericButton helpButton;
	public GameObject jalvaviaBottom;
	public UIPopupPanel helpPanel;
	public UIPopupPanel introPanel;
	public GameObject introMarkerImages;
	public UISprite leftCameraBracket;
	public UISprite rightCameraBracket;
	public UIPopupPanel GameUnlockPanel;
	public UIPopupPanel ARUnlockPrompt;
	/// <summary>
	/// Indexed by outfit ID; HideUnlockARImages keeps at most the one matching the given ID active.
	/// </summary>
	public GameObject[] ARUnlockImages;
	/// <summary>
	/// Indexed in the same order as GameData.availableOutfits and the outfit IDs passed to
	/// OnUnlockARContent.
	/// </summary>
	public DressUpUnlockMarkerImage[] ARUnlockMarkerImages;
	/// <summary>
	/// Raised after the intro panel closes by itself, once state has already become LocateMarker.
	/// </summary>
	public System.Action OnIntroComplete;
	/// <summary>
	/// Resting positions captured in Init; slide-outs keep their y, zero z and replace x with a
	/// fixed offscreen value.
	/// </summary>
	private Vector3 backToDressButtonPosition;
	private Vector3 helpButtonPosition;
	private Vector3 ARUnlockInstructionsPosition;
	private Vector3 leftBracketPosition;
	private Vector3 rightBracketPosition;



	public enum UIState {
		Intro,
		LocateMarker,
		Help,
		UnlockGame,
		UnlockContent,
	}

	/// <summary>
	/// Called from GUIManager.Awake. Positions must be read before SlideOutUI moves the controls,
	/// or the offscreen spots would be stored as home. Controls are then snapped out with no
	/// animation and both panels deactivated.
	/// </summary>
	public override void Init() {
		this.backToDressButtonPosition = this.backToDressButton.transform.localPosition;
		this.helpButtonPosition = this.helpButton.transform.localPosition;
		this.ARUnlockInstructionsPosition = this.introMarkerImages.transform.localPosition;
		this.leftBracketPosition = this.leftCameraBracket.transform.localPosition;
		this.rightBracketPosition = this.rightCameraBracket.transform.localPosition;
		SlideOutUI(0,true);
		this.introPanel.gameObject.SetActiveRecursively(false);
		this.helpPanel.gameObject.SetActiveRecursively(false);
	}
	public override void DeInit() {

	}

	/// <summary>
	/// Listeners are added on every entry and removed in OnExit, so the two must stay paired or one
	/// click would run a handler several times. Marker images are reset before the Intro state
	/// opens the intro panel.
	/// </summary>
	public override void OnEnter() {
		gameObject.SetActiveRecursively(true);
		UIEventListener.Get(this.backToDressButton.gameObject).onClick += OnBackButtonClick;
		UIEventListener.Get(this.helpButton.gameObject).onClick += OnHelpButtonClick;
		ResetUnlockMarkerImages();
		this.helpPanel.gameObject.SetActiveRecursively(false);
		HideUnlockARImages();
		currState = UIState.Intro;
	}
	public override void OnExit() {
		UIEventListener.Get(this.backToDressButton.gameObject).onClick -= OnBackButtonClick;
		UIEventListener.Get(this.helpButton.gameObject).onClick -= OnHelpButtonClick;
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// The setter runs its side effects before storing the value, so inside a branch currState
	/// still returns the old state, which the Help branch depends on.
	/// </summary>
	public UIState currState {
		get { 
			return this._currState; 
		}
		set {
			if(value == UIState.Intro) {
				this.introPanel.gameObject.SetActiveRecursively(true);
				SlideOutUI(0,true);
				ShowIntroPanel();
			}
			else if(value == UIState.LocateMarker) {
				HideHelpPanel();
				HideGameUnlockPanel();
				HideUnlockPanel();
				HideUnlockARImages();
				SlideInUI();
			}
			else if(value == UIState.Help && currState == UIState.LocateMarker) {
				HideIntroPanel();
				HideUnlockPanel();
				HideUnlockARImages();
				SlideOutUI(0,true);
			}
			else if(value == UIState.UnlockContent) {
				HideIntroPanel();
				HideHelpPanel();
				HideGameUnlockPanel();
				SlideOutUI(0,true);
			}
			else if(value == UIState.UnlockGame) {
				HideUnlockARImages();
				SlideOutUI(0,true);
			}
			this._currState = value;
		}
	}

	/// <summary>
	/// Intro Panel
	/// </summary>

	public void ShowIntroPanel() {
		this.introPanel.OnClose += OnHideIntroPanel;
		this.introPanel.text = "Locate and Scan these images on Cytera displays in participating Jalvavia stores to unlock more outfits and to continue the game!";
		this.introPanel.Open("dress_ar_intro_panel");
	}
	/// <summary>
	/// Unsubscribing before CloseManual keeps OnHideIntroPanel from running as part of this close.
	/// </summary>
	private void HideIntroPanel() {
		this.introPanel.OnClose -= OnHideIntroPanel;
		this.introPanel.CloseManual();
		this.introPanel.gameObject.SetActiveRecursively(false);
	}
	/// <summary>
	/// Removes its own subscription so later opens don't stack handlers, then raises
	/// OnIntroComplete after the state change.
	/// </summary>
	public void OnHideIntroPanel(string message) {
		this.introPanel.OnClose -= OnHideIntroPanel;
		this.introPanel.gameObject.SetActiveRecursively(false);
		currState = UIState.LocateMarker;
		if(OnIntroComplete != null) {
			OnIntroComplete();
		}
	}

	/// <summary>
	/// UI Buttons/AR Instruction
	/// </summary>

	private void SlideInUI() {
		SlideInUI(0,false);
	}
	private void SlideInUI(float delay) {
		SlideInUI(delay,false);
	}
	/// <summary>
	/// With animation, brackets start 0.4 s after the rest; for delay 0, buttons and instructions
	/// move at 0 and brackets at 0.4. With skipAnim everything snaps home at once.
	/// </summary>
	private void SlideInUI(float delay, bool skipAnim) {
		if(!skipAnim) {
			SlideInBackButton(delay,skipAnim);
			SlideInHelpButton(delay,skipAnim);
			SlideInBrackets(delay+0.4f,skipAnim);
			SlideInARInstructions(delay,skipAnim);
		}
		else {
			SlideInBackButton(delay,skipAnim);
			SlideInHelpButton(delay,skipAnim);
			SlideInBrackets(delay,skipAnim);
			SlideInARInstructions(delay,skipAnim);
		}
	}
	private void SlideInBackButton() {
		SlideInBackButton(0,false);
	}
	private void SlideInBackButton(float delay) {
		SlideInBackButton(delay,false);
	}
	/// <summary>
	/// Activated before the tween so the button is visible while it travels for 1 s in local space
	/// to its resting position.
	/// </summary>
	private void SlideInBackButton(float delay, bool skipAnim) {
		this.backToDressButton.gameObject.SetActiveRecursively(true);
		if(!skipAnim) {
			iTween.MoveTo(this.backToDressButton.gameObject,iTween.Hash("position",this.backToDressButtonPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			this.backToDressButton.gameObject.transform.localPosition = this.backToDressButtonPosition;
		}
	}
	private void SlideInHelpButton() {
		SlideInHelpButton(0,false);
	}
	private void SlideInHelpButton(float delay) {
		SlideInHelpButton(delay,false);
	}
	private void SlideInHelpButton(float delay, bool skipAnim) {
		this.helpButton.gameObject.SetActiveRecursively(true);
		if(!skipAnim) {
			iTween.MoveTo(this.helpButton.gameObject,iTween.Hash("position",this.helpButtonPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			this.helpButton.gameObject.transform.localPosition = this.helpButtonPosition;
		}
	}
	private void SlideInARInstructions() {
		SlideInARInstructions(0,false);
	}
	private void SlideInARInstructions(float delay) {
		SlideInARInstructions(delay,false);
	}
	/// <summary>
	/// The instructions grow in place from 0.5 to 0.75 scale over 0.7 s instead of moving; skipAnim
	/// sets 0.75 directly.
	/// </summary>
	private void SlideInARInstructions(float delay, bool skipAnim) {
		Vector3 fullScale = new Vector3(0.75f,0.75f,0.75f);
		this.introMarkerImages.SetActiveRecursively(true);
		if(!skipAnim) {
			this.introMarkerImages.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			iTween.ScaleTo(this.introMarkerImages,iTween.Hash("scale",fullScale,"time",0.7f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			this.introMarkerImages.transform.localScale = fullScale;
		}
	}
	private void SlideInBrackets() {
		SlideInBrackets(0,false);
	}
	private void SlideInBrackets(float delay) {
		SlideInBrackets(delay,false);
	}
	/// <summary>
	/// Both brackets tween together from wherever they are to their recorded positions.
	/// </summary>
	private void SlideInBrackets(float delay, bool skipAnim) {
		this.leftCameraBracket.gameObject.SetActiveRecursively(true);
		this.rightCameraBracket.gameObject.SetActiveRecursively(true);
		if(!skipAnim) {
			iTween.MoveTo(this.leftCameraBracket.gameObject,iTween.Hash("position",leftBracketPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
			iTween.MoveTo(this.rightCameraBracket.gameObject,iTween.Hash("position",rightBracketPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			this.leftCameraBracket.gameObject.transform.localPosition = leftBracketPosition;
			this.rightCameraBracket.gameObject.transform.localPosition = rightBracketPosition;
		}
	}

	private void SlideOutUI() {
		SlideOutUI(0,false);
	}
	private void SlideOutUI(float delay) {
		SlideOutUI(delay,false);
	}
	/// <summary>
	/// All four slide-outs share one delay; there is no stagger as in SlideInUI.
	/// </summary>
	private void SlideOutUI(float delay, bool skipAnim) {
		if(!skipAnim) {
			SlideOutBackButton(delay,skipAnim);
			SlideOutHelpButton(delay,skipAnim);
			SlideOutBrackets(delay,skipAnim);
			SlideOutARInstructions(delay,skipAnim);
		}
		else {
			SlideOutBackButton(delay,skipAnim);
			SlideOutHelpButton(delay,skipAnim);
			SlideOutBrackets(delay,skipAnim);
			SlideOutARInstructions(delay,skipAnim);
		}
	}
	private void SlideOutBackButton() {
		SlideOutBackButton(0,false);
	}
	private void SlideOutBackButton(float delay) {
		SlideOutBackButton(delay,false);
	}
	/// <summary>
	/// iTween.Stop cancels a running slide-in so two tweens don't fight over the position; the
	/// target keeps y, sets z to 0 and x to -150.
	/// </summary>
	private void SlideOutBackButton(float delay, bool skipAnim) {
		iTween.Stop(this.backToDressButton.gameObject);
		if(!skipAnim) {
			Vector3 offscreenPosition = new Vector3(this.backToDressButtonPosition.x,this.backToDressButtonPosition.y,0);
			offscreenPosition.x = -150;

			iTween.MoveTo(this.backToDressButton.gameObject,iTween.Hash("position",offscreenPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			Vector3 offscreenPosition = new Vector3(this.backToDressButtonPosition.x,this.backToDressButtonPosition.y,0);
			offscreenPosition.x = -150;

			this.backToDressButton.gameObject.transform.localPosition = offscreenPosition;
		}
	}
	private void SlideOutBrackets() {
		SlideOutBrackets(0,false);
	}
	private void SlideOutBrackets(float delay) {
		SlideOutBrackets(delay,false);
	}
	/// <summary>
	/// Left bracket goes to x -360 and right to x 360, each keeping its own y with z set to 0.
	/// </summary>
	private void SlideOutBrackets(float delay, bool skipAnim) {
		iTween.Stop(this.leftCameraBracket.gameObject);
		iTween.Stop(this.rightCameraBracket.gameObject);
		if(!skipAnim) {
			Vector3 offscreenPosition = new Vector3(this.leftBracketPosition.x,this.leftBracketPosition.y,0);
			offscreenPosition.x = -360;
			iTween.MoveTo(this.leftCameraBracket.gameObject,iTween.Hash("position",offscreenPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
			
			offscreenPosition = new Vector3(this.rightBracketPosition.x,this.rightBracketPosition.y,0);
			offscreenPosition.x = 360;
			iTween.MoveTo(this.rightCameraBracket.gameObject,iTween.Hash("position",offscreenPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			Vector3 offscreenPosition = new Vector3(this.leftBracketPosition.x,this.leftBracketPosition.y,0);
			offscreenPosition.x = -360;
			this.leftCameraBracket.gameObject.transform.localPosition = offscreenPosition;	
			
			offscreenPosition = new Vector3(this.rightBracketPosition.x,this.rightBracketPosition.y,0);
			offscreenPosition.x = 360;
			this.rightCameraBracket.gameObject.transform.localPosition = offscreenPosition;	
		}
	}
	private void SlideOutHelpButton() {
		SlideOutHelpButton(0,false);
	}
	private void SlideOutHelpButton(float delay) {
		SlideOutHelpButton(delay,false);
	}
	/// <summary>
	/// Target keeps y, zeroes z and moves x to 210.
	/// </summary>
	private void SlideOutHelpButton(float delay, bool skipAnim) {
		iTween.Stop(this.helpButton.gameObject);
		if(!skipAnim) {
			Vector3 offscreenPosition = new Vector3(this.helpButtonPosition.x,this.helpButtonPosition.y,0);
			offscreenPosition.x = 210;
			iTween.MoveTo(this.helpButton.gameObject,iTween.Hash("position",offscreenPosition,"time",1.0f,"delay",delay,"islocal",true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else {
			Vector3 offscreenPosition = new Vector3(this.helpButtonPosition.x,this.helpButtonPosition.y,0);
			offscreenPosition.x = 210;
			this.helpButton.gameObject.transform.localPosition = offscreenPosition;
		}
	}
	private void SlideOutARInstructions() {
		SlideOutARInstructions(0,false);
	}
	private void SlideOutARInstructions(float delay) {
		SlideOutARInstructions(delay,false);
	}
	/// <summary>
	/// Stops any running scale tween, then the instructions are simply deactivated at once in both
	/// cases.
	/// </summary>
	private void SlideOutARInstructions(float delay, bool skipAnim) {
		iTween.Stop(this.introMarkerImages);
		if(!skipAnim) {
			this.introMarkerImages.SetActiveRecursively(false);
		}
		else {
			this.introMarkerImages.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Help Panel
	/// </summary>

	private void ShowHelpPanel() {
		currState = UIState.Help;
		AudioManager.Play("CameraBackButton");
		this.helpPanel.gameObject.SetActiveRecursively(true);
		this.helpPanel.OnClose += OnHideHelpPanel;
		this.helpPanel.text = "This is an Augmented Reality experience. Go to participating Jalvavia stores, then locate and point your device at these images on Cytera displays to unlock more outfits and continue the game!";
		this.helpPanel.Open("dress_ar_help_panel",false);
	}

	private void HideHelpPanel() {
		this.helpPanel.OnClose -= OnHideHelpPanel;
		this.helpPanel.CloseManual();
		this.helpPanel.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Returning to LocateMarker makes the setter call HideHelpPanel, which closes and deactivates
	/// the panel.
	/// </summary>
	public void OnHideHelpPanel(string message) {
		this.helpPanel.OnClose -= OnHideHelpPanel;
		currState = UIState.LocateMarker;
	}

	/// <summary>
	/// Game Unlock Panel
	/// </summary>

	private void ShowGameUnlockPanel(string message) {
		this.ARUnlockPrompt.OnClose -= ShowGameUnlockPanel;
		currState = UIState.UnlockGame;
		this.GameUnlockPanel.text = "You've also unlocked the Carriage Shop! Design your dream carriage so you can go to the Royal Ball!";
		this.GameUnlockPanel.OnClose += OnHideGameUnlockPanel;
		this.GameUnlockPanel.Open();
	}

	private void OnHideGameUnlockPanel(string message) {
		Debug.Log("OnHideGameUnlockPanel");
		this.GameUnlockPanel.OnClose -= OnHideGameUnlockPanel;
		currState = UIState.LocateMarker;
	}

	private void HideGameUnlockPanel() {
		this.GameUnlockPanel.OnClose -= OnHideGameUnlockPanel;
		this.GameUnlockPanel.CloseManual();
	}

	/// <summary>
	/// Unlock AR Content Panel
	/// </summary>

	public void OnUnlockARContent(int outfitID, bool firstUnlock) {
		string unlockMessage = string.Empty;
		HideUnlockARImages(outfitID);
		ARUnlockMarkerImages[outfitID].SetFound();
		switch(outfitID) {
			case 2: 
				unlockMessage = "You've unlocked the Pink Cinderella outfit!";
				break;
			case 3: 
				unlockMessage = "You've unlocked the Blue Cinderella outfit!";
				break;
			case 4: 
				unlockMessage = "You've unlocked the Rapunzel and Snow White outfits!";
				break;
		}
		currState = UIState.UnlockContent;
		this.ARUnlockPrompt.text = unlockMessage;
		if(firstUnlock) {
			this.ARUnlockPrompt.OnClose += ShowGameUnlockPanel;
		}
		else {
			this.ARUnlockPrompt.OnClose += OnARUnlockPromptClose;
		}
		this.ARUnlockPrompt.Open();
	}

	/// <summary>
	/// Both possible close handlers are removed because either one may have been attached by
	/// OnUnlockARContent.
	/// </summary>
	private void HideUnlockPanel() {
		this.ARUnlockPrompt.OnClose -= ShowGameUnlockPanel;
		this.ARUnlockPrompt.OnClose -= OnARUnlockPromptClose;
		this.ARUnlockPrompt.CloseManual();
		HideUnlockARImages();
	}

	private void OnARUnlockPromptClose(string message) {
		this.ARUnlockPrompt.OnClose -= OnARUnlockPromptClose;
		currState = UIState.LocateMarker;
	}

	public void HideUnlockARImages() {
		HideUnlockARImages(-1);
	}
	/// <summary>
	/// -1 hides every image; for example currentID 3 activates index 3 and deactivates the rest,
	/// and an ID past the array end hides them all.
	/// </summary>
	public void HideUnlockARImages(int currentID) {
		for(int i = 0; i < this.ARUnlockImages.Length; i++) {
			bool isCurrentID = (currentID != -1 && i == currentID);
			this.ARUnlockImages[i].SetActiveRecursively(isCurrentID);
		}
	}

	/// <summary>
	/// Copies found flags by index, so GameData.availableOutfits needs at least as many entries as
	/// ARUnlockMarkerImages.
	/// </summary>
	public void ResetUnlockMarkerImages() {
		for(int i = 0; i < this.ARUnlockMarkerImages.Length; i++) {
			this.ARUnlockMarkerImages[i].isFound = GameData.availableOutfits[i];
			this.ARUnlockMarkerImages[i].Init();
		}
	}

	#region ButtonHandlers
	/// <summary>
	/// Ignored during a transition or camera move; otherwise closes every popup before raising
	/// OnBack with "Unlock".
	/// </summary>
	public void OnBackButtonClick(GameObject go) {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) return;
			HideGameUnlockPanel();
			HideUnlockPanel();
			HideUnlockARImages();
			HideHelpPanel();
		if(OnBack != null) OnBack("Unlock");
	}
	public void OnHelpButtonClick(GameObject go) {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) return;
		ShowHelpPanel();
	}
	#endregion ButtonHandlers
}
