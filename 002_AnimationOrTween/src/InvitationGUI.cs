/*
 * Drives the invitation map screen. A button opens the map, the map's menu buttons open sections,
 * and a newly unlocked section gets a scripted reveal. OpenInvitation records which section to
 * reveal and calls OnEnter, which shows the map, resets its scale and position, and sets
 * currState. The currState setter starts RevealRoutine for the three reveal states; that routine
 * zooms in, shows a popup, waits for it to close, unlocks the menu button, zooms out and reports
 * the reveal to GameData. While the map is closed, the open button wiggles every four seconds as
 * long as CheckUnlockStatus finds an available but unrevealed section.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InvitationGUI : GUIManager 
{
	/// <summary>
	/// Backing field for currState; writing it directly skips the coroutine start in the setter.
	/// </summary>
	[HideInInspector]
	public UIState _currState;
	public Action OnSnap;
	
    /// <summary>
    /// Indexed by section number from zero: OnEnter inits each with its index, and RevealRoutine
    /// reaches entry sectionID - 1.
    /// </summary>
    public InvitationMenuButton[] menuButtons;
    
    public UIButton openMenuBtn;
	public UISpriteAnimation openMenuBtnSparkles;
	public UIButton closeMenuBtn;
    public UIButton replayIntroButton;
    public UITexture inviteBG;
    public UISprite mapLabel;
    public UITexture copyright;
    public UIPopupPanel textBox;
    public GameObject mapContents;

    public InvitationLogic invitationLogic;
	
	/// <summary>
	/// Set while RevealRoutine runs; OnMenuButtonClick refuses to open a section while it is true.
	/// </summary>
	private bool isRoutineActive = false;
	
	/// <summary>
	/// Section chosen by the last menu click and passed to OnMenu; -1 means none has been chosen.
	/// </summary>
	private int sectionToOpen = -1;
	/// <summary>
	/// Zero-based section that OpenInvitation asked to reveal, or -1 for a plain open; OnEnter maps
	/// 0, 1 and 2 to the three reveal states.
	/// </summary>
	private int sectionToReveal = -1;
	
	// ref vars for reveal animation vars
	private Vector3 newScaleForReveal;
    private Vector3 newPosForReveal;
    private Vector3 startScaleForReveal;
    private Vector3 startPosForReveal;
	/// <summary>
	/// Polled by RevealRoutine. The popup closing, OnMapZoomedOut or the close button clear it.
	/// </summary>
	private bool revealWaitingForEvent = false;
	private string textForPopupForReveal = string.Empty;
	private string textBoxIDForReveal = string.Empty;
	
	/// <summary>
	/// Home position of the open button, captured in Init; both slide methods move relative to it.
	/// </summary>
	private Vector3 inviteButtonPosition = Vector3.zero;
	/// <summary>
	/// Kept apart from the coroutine so that OnEnable and ShowMenuButton can restart the wiggle
	/// after it was stopped.
	/// </summary>
	private bool isWiggling;

	/// <summary>
	/// Only the three reveal values make the currState setter start a coroutine; the other values
	/// are just stored.
	/// </summary>
	public enum UIState 
	{
		Intro,
		Unlock_1,
		Unlock_2,
		Unlock_3,
		Unlock_1_Reveal,
		Unlock_2_Reveal,
		Unlock_3_Reveal,
		Idle
	}

	/// <summary>
	/// Sets Idle through the setter, which also stops any running reveal. It then hides the map
	/// parts and subscribes to GameData's unlock events.
	/// </summary>
	public override void Init()
	{
		currState = UIState.Idle;
		
		closeMenuBtn.gameObject.SetActiveRecursively(false);
        replayIntroButton.gameObject.SetActiveRecursively(false);
        mapContents.SetActiveRecursively(false);
		copyright.alpha = 0;
		
		// store this
		inviteButtonPosition = openMenuBtn.transform.localPosition;
		
		// The handler is added only when none is attached, so a repeated Init, or an OnExit that
		// already re-added it, doesn't stack a second handler.
		if(UIEventListener.Get(openMenuBtn.gameObject).onClick == null)
			UIEventListener.Get(openMenuBtn.gameObject).onClick += OnOpenMenuButtonClick;
			
		// Resting scale and local position of the map; OnEnter snaps to them and each reveal zooms
		// back to them.
		startScaleForReveal = new Vector3(1.071200f, 1.071200f, 1.071200f);
        startPosForReveal = new Vector3(11.375f, -8.078979f, 1.007813f);
		
        GameData.OnContentUnlock += OnContentUnlocked;
        GameData.OnSectionUnlock += OnSectionUnlocked;
	}
	
	/// <summary>
	/// Undoes the two subscriptions made in Init.
	/// </summary>
	public override void DeInit ()
	{
        GameData.OnContentUnlock -= OnContentUnlocked;
        GameData.OnSectionUnlock -= OnSectionUnlocked;
	}
	
	void OnEnable()
	{
		Debug.Log("INVITE ENABLE");
		// Restarts the wiggle when the component is enabled again, if unlocks were still pending.
		if(isWiggling)
		{
			StartWiggleInviteButton();
		}
		
		// Init subscribes too, so each handler is dropped first and fires once per event.
		GameData.OnContentUnlock -= OnContentUnlocked;
		GameData.OnContentUnlock += OnContentUnlocked;
        GameData.OnSectionUnlock -= OnSectionUnlocked;
        GameData.OnSectionUnlock += OnSectionUnlocked;
	}
	
	/// <summary>
	/// Hides the open button and shows the map at its resting transform, then picks the state. Each
	/// menu button is initialised locked unless its section is both unlocked and revealed.
	/// </summary>
	public override void OnEnter()
	{
		HideMenuButton();
		
		if(UIEventListener.Get(closeMenuBtn.gameObject).onClick == null)
			UIEventListener.Get(closeMenuBtn.gameObject).onClick += OnCloseMenuButtonClick;
        if (UIEventListener.Get(replayIntroButton.gameObject).onClick == null)
            UIEventListener.Get(replayIntroButton.gameObject).onClick += OnReplayButtonClick;
		 
		closeMenuBtn.gameObject.SetActiveRecursively(true);
        replayIntroButton.gameObject.SetActiveRecursively(true);
        mapContents.SetActiveRecursively(true);
		copyright.alpha = 1f;
        // Reset before the state is set, because the reveal started by the setter tweens away from
        // this transform.
        mapContents.transform.localScale = startScaleForReveal;
        mapContents.transform.localPosition = startPosForReveal;
		
		// coming from the post-game unlock, go straight to stuff that needs an unlock:
		if(sectionToReveal != -1)
		{
			// A value outside 0 to 2 matches no case and leaves currState unchanged.
			switch(sectionToReveal)
			{
				case 0:
					currState = UIState.Unlock_1_Reveal;
					break;
				case 1:
					currState = UIState.Unlock_2_Reveal;
					break;
				case 2:
					currState = UIState.Unlock_3_Reveal;
					break;
			}
		}
		else
		{
			currState = UIState.Idle;
		}
		
		for(int i = 0; i < menuButtons.Length; i++)
		{
			// Example: a section that is unlocked but not yet revealed starts locked here, and
			// RevealRoutine later calls Unlock on it.
			bool unlocked = GameData.IsSectionUnlocked(i) && GameData.reveals[i];
			
			menuButtons[i].Init(i, !unlocked);
			if(UIEventListener.Get(menuButtons[i].gameObject).onClick == null)
				UIEventListener.Get(menuButtons[i].gameObject).onClick += OnMenuButtonClick;
		}
		
		// Only refreshes isWiggling and stops the wiggle when nothing is pending; it never starts
		// the wiggle.
		CheckUnlockStatus();
	}
	
	/// <summary>
	/// Removes the map's close and replay handlers and re-adds the open handler that
	/// OnOpenMenuButtonClick removed. It then hides the map and shows the open button.
	/// </summary>
	public override void OnExit()
	{
		UIEventListener.Get(closeMenuBtn.gameObject).onClick -= OnCloseMenuButtonClick;
		UIEventListener.Get(replayIntroButton.gameObject).onClick -= OnReplayButtonClick;
		if(UIEventListener.Get(openMenuBtn.gameObject).onClick == null)
			UIEventListener.Get(openMenuBtn.gameObject).onClick += OnOpenMenuButtonClick;
		
		closeMenuBtn.gameObject.SetActiveRecursively(false);
        replayIntroButton.gameObject.SetActiveRecursively(false);
		copyright.alpha = 0f;
		
		ShowMenuButton();
        mapContents.SetActiveRecursively(false);
	}
	
	public override void CloseInvitation()
	{
		OnExit();
	}
	
	public override void OpenInvitation(int revealSectionID)
	{
		// Stored before OnEnter runs, because OnEnter reads it to choose the reveal state.
		sectionToReveal = revealSectionID;
			
		// Opening the map stops the wiggle right away; OnEnter's CheckUnlockStatus only updates
		// the flag, and ShowMenuButton restarts it when the map closes.
		StopWiggleInviteButton();
		OnEnter();
	}
	
	/// <summary>
	/// Any section unlock starts the wiggle directly, without first checking the reveal flags.
	/// </summary>
	void OnSectionUnlocked(int section)
	{
        Debug.Log("invite: OnSectionUnlocked " + section);
		
		StartWiggleInviteButton();
	}
	
	void OnContentUnlocked(int content)
	{
        Debug.Log("invite: OnContentUnlocked " + content);
	}
	
	/// <summary>
	/// Every assignment first stops a running RevealRoutine by name, so any new state cancels a
	/// reveal in progress. The three reveal values then start it with a one-based ID; for example,
	/// Unlock_2_Reveal passes 2.
	/// </summary>
	public UIState currState
	{
		get{return _currState;}
		set
		{
			StopCoroutine("RevealRoutine");
			
			if(value == UIState.Unlock_1_Reveal)
			{
				StartCoroutine("RevealRoutine", 1); // 1
			}
			else if(value == UIState.Unlock_2_Reveal)
			{
				StartCoroutine("RevealRoutine", 2); // 2
			}
			else if(value == UIState.Unlock_3_Reveal)
			{
				StartCoroutine("RevealRoutine", 3); // 3
			}
			
			_currState = value;
		}
	}
	
	/// <summary>
	/// Re-reads unlock status before showing the button, so the wiggle reflects any reveals
	/// finished while the map was open.
	/// </summary>
	public void ShowMenuButton()
	{
		CheckUnlockStatus();
		
		Debug.Log("isWiggling = " + isWiggling );
		
		openMenuBtn.gameObject.SetActiveRecursively(true);
		
		// Opening the map stopped the wiggle; it starts again while unlocks still wait.
		if(isWiggling)
		{
			StartWiggleInviteButton();
		}
	}
	
	public void HideMenuButton()
	{
		openMenuBtn.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Returns early when the button reference is missing. Otherwise it stops any running wiggle
	/// before starting one, so repeated calls leave a single loop.
	/// </summary>
	public void StartWiggleInviteButton()
	{
		Debug.Log("START WIGGLE INVITE BUTTON");
		if(this.openMenuBtn == null) 
			return;
			
        isWiggling = true;

		StopCoroutine("WiggleInviteButton");
		
		StartCoroutine("WiggleInviteButton");
	}
	
	/// <summary>
	/// Zeroes the button's rotation and ends the loop. isWiggling is left unchanged, so later
	/// callers decide whether the wiggle restarts.
	/// </summary>
	public void StopWiggleInviteButton()
	{
		if (openMenuBtn != null)
        {
            openMenuBtn.gameObject.transform.localEulerAngles = Vector3.zero;
        }
		StopCoroutine("WiggleInviteButton");
	}
	
	/// <summary>
	/// Each pass punches the button about Z for 0.85 s, replays the sparkles and waits four
	/// seconds. It then starts a fresh copy of itself by name, which is why
	/// StopCoroutine("WiggleInviteButton") ends the cycle.
	/// </summary>
	IEnumerator WiggleInviteButton()
	{
		
		// Each punch starts from zero rotation.
		openMenuBtn.gameObject.transform.localEulerAngles = Vector3.zero;
		Vector3 newRotation = new Vector3(0f, 0f, 25f);
		
		iTween.PunchRotation(openMenuBtn.gameObject, iTween.Hash("amount", newRotation, "time", .85f));
		
		
		openMenuBtnSparkles.Reset();
		
		yield return new WaitForSeconds(4f);
		
		StartCoroutine("WiggleInviteButton");
	}
	
	public void SlideInviteButtonOut()
	{
		SlideInviteButtonOut(false);
	}
	/// <summary>
	/// Moves the button to local x = -180 while keeping the stored y and z. skipAnim snaps it there
	/// instead of tweening for one second.
	/// </summary>
	public void SlideInviteButtonOut(bool skipAnim)
	{
		Vector3 newPos = inviteButtonPosition;
		newPos.x = -180.0f;
		
		if(skipAnim == false)
		{	
			iTween.MoveTo(openMenuBtn.gameObject, iTween.Hash("position", newPos, "time", 1f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			openMenuBtn.gameObject.transform.localPosition = newPos;
		}
	}
	
	public void slideInviteButtonIn()
	{
		slideInviteButtonIn(false);
	}
	/// <summary>
	/// Returns the button to the position stored in Init, either by a 1.2 s tween or instantly.
	/// </summary>
	public void slideInviteButtonIn(bool skipAnim)
	{
		Vector3 newPos = inviteButtonPosition;
		
		if(skipAnim == false)
		{
			iTween.MoveTo(openMenuBtn.gameObject, iTween.Hash("position", newPos, "time", 1.2f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		}
		else
		{
			openMenuBtn.gameObject.transform.localPosition = newPos;
		}
	}
	
	/// <summary>
	/// Sets isWiggling if any section is available but not yet revealed. Example: availableSections
	/// {true,true,false} with reveals {true,false,false} gives true. The loop needs reveals to be
	/// at least as long as availableSections.
	/// </summary>
	private void CheckUnlockStatus()
	{
		bool unlocksAvailable = false;
		for(int i = 0; i < GameData.availableSections.Length; i ++)
		{
			if(GameData.availableSections[i] && !GameData.reveals[i])
			{
				unlocksAvailable = true;
			}
		}
		
		isWiggling = unlocksAvailable;
		
		if(!isWiggling)
		{
			StopWiggleInviteButton();
		}
	}
	
	#region reveal coroutine
	/// <summary>
	/// Runs one reveal for a one-based section ID. It picks the zoom target and popup text, zooms
	/// in over four seconds and shows the popup after 1.8 s. After the popup closes it unlocks the
	/// matching menu button, zooms back out and reports the zero-based index to GameData.
	/// </summary>
	private IEnumerator RevealRoutine(int sectionID) 
	{
		isRoutineActive = true;
		revealWaitingForEvent = false;
		
		
		//map data
		
		switch(sectionID)
		{
			case 1:
                newScaleForReveal = new Vector3(1.45f, 1.45f, 1.45f);
                newPosForReveal = new Vector3(522.0f, 34.0f, 0f);
				
				textForPopupForReveal = "First, we need to go to the Princess Boutique to choose the perfect princess outfit!";
				textBoxIDForReveal = "invitationWalkthrough1";
				break;
			case 2:
                newScaleForReveal = new Vector3(1.45f, 1.45f, 1.45f);
                newPosForReveal = new Vector3(176.0f, 210.0f, 0f);
				
				textForPopupForReveal = "Now we can go to the Carriage Shop to design your dream carriage!";
				textBoxIDForReveal = "invitationWalkthrough2";
				break;
			case 3:
                newScaleForReveal = new Vector3(1.45f, 1.45f, 1.45f);
                newPosForReveal = new Vector3(-177f, 358.0f, 0f);
				
				textForPopupForReveal = "We've made it! Let's go into the palace for the Royal Ball!";
				textBoxIDForReveal = "invitationWalkthrough3";
				break;
		}
		
		// wait for everything to settle in
		yield return new WaitForSeconds(0.4f);
		
		iTween.ScaleTo(this.mapContents, iTween.Hash("scale", newScaleForReveal, "time", 4f, "delay", 0, "oncomplete", "OnMapZoomedIn", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeOutExpo));
		iTween.MoveTo(this.mapContents, iTween.Hash("position", newPosForReveal, "time", 4f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
		
		yield return new WaitForSeconds(1.8f);
		
		textBox.text = textForPopupForReveal;
        textBox.Open(textBoxIDForReveal);
        // Subscribed after Open; OnCloseTextBox removes itself, so each reveal adds and removes
        // exactly one handler.
        textBox.OnClose += OnCloseTextBox;
		
		revealWaitingForEvent = true;
		
		// Ends when OnCloseTextBox, OnMapZoomedOut or the close button clears the flag.
		while(revealWaitingForEvent)
		{
			yield return 0;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// Focus is set before Unlock; the next click on this button clears it again in
		// OnMenuButtonClick.
		menuButtons[sectionID - 1].isFocused = true;
		menuButtons[sectionID - 1].Unlock();

		yield return new WaitForSeconds(1.0f);
		
		iTween.ScaleTo(this.mapContents, iTween.Hash("scale", startScaleForReveal, "time", 4f, "delay", 0, "oncomplete", "OnMapZoomedOut", "easetype", iTween.EaseType.easeInOutExpo));
		iTween.MoveTo(this.mapContents, iTween.Hash("position", startPosForReveal, "time", 4f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
		 
		// Waits 2.5 s of the four-second zoom-out before finishing.
		yield return new WaitForSeconds(2.5f);
		
		// Only a routine that runs to the end resets isWiggling and calls GameData.Reveal; the close
		// button clears isRoutineActive itself when it stops the reveal.
		isRoutineActive = false;
		isWiggling = false;
		Debug.Log("Section ID " + sectionID + " revealed");
		GameData.Reveal(sectionID - 1);

		yield return 0;
	}
	
	void OnMapZoomedIn()
	{
		Debug.Log("OnMapZoomedIn");
	}
	
	/// <summary>
	/// Registered as the zoom-out's oncomplete; it clears the same flag that closing the popup
	/// clears.
	/// </summary>
	void OnMapZoomedOut()
	{
		revealWaitingForEvent = false;
	}
	#endregion
	
	void FocusOnButton(int sectionID)
	{
	}
	
	/// <summary>
	/// Ignored during a scene transition or camera move. Otherwise the handler removes itself so a
	/// second tap can't open the map twice, and OnExit adds it back.
	/// </summary>
	private void OnOpenMenuButtonClick(GameObject go)
	{
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }
		UIEventListener.Get(openMenuBtn.gameObject).onClick -= OnOpenMenuButtonClick;
		invitationLogic.Open();
	}
	
    /// <summary>
    /// The handler removes itself; OnEnter re-adds it the next time the map opens, because it adds
    /// only when none is attached.
    /// </summary>
    private void OnReplayButtonClick(GameObject go)
    {
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }
        UIEventListener.Get(replayIntroButton.gameObject).onClick -= OnReplayButtonClick;
        invitationLogic.OnReplayIntro();
        AudioManager.Play("NineSliceConfirm");
    }

	/// <summary>
	/// Cancels a reveal in progress by closing the popup, halting the map's tweens and stopping
	/// RevealRoutine. It then asks invitationLogic to close.
	/// </summary>
	private void OnCloseMenuButtonClick(GameObject go)
	{
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }
		Debug.Log("OnCloseMenuButtonClick");
		
		textBox.Close();
		iTween.Stop(mapContents);
		revealWaitingForEvent = false;
		StopCoroutine("RevealRoutine");
		isRoutineActive = false;
		
		invitationLogic.Close();
	}

	
	private void OnCloseTextBox(string id)
	{
		Debug.Log("closed message box: " + id);
        textBox.OnClose -= OnCloseTextBox;
		revealWaitingForEvent = false;
	}

	/// <summary>
	/// A press always clears the button's focus. It opens the section only if the button is
	/// unlocked and no reveal is running; the other cases only log.
	/// </summary>
	public void OnMenuButtonClick(GameObject go)
	{
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }
		InvitationMenuButton currButton = go.GetComponent<InvitationMenuButton>();
		
		if(currButton.isFocused)
		{
			currButton.isFocused = false;
		}
		
		if(currButton.isLocked)
		{
			Debug.Log("locked!");
		}
		
		if(isRoutineActive)
		{
			Debug.Log("reveal animation is active!");
		}
		
		if(!currButton.isLocked && !isRoutineActive)
		{
			Debug.Log("UNLOCKED! should open section...");
			AudioManager.Play("MenuButtonPress");
			sectionToOpen = currButton.section;
			OpenSection();
		}
	}
	
	/// <summary>
	/// Raises the inherited OnMenu with the stored section, unless no listener is attached or no
	/// section has been chosen.
	/// </summary>
	private void OpenSection()
	{
		if(this.OnMenu != null && sectionToOpen != -1)
		{
			this.OnMenu(sectionToOpen);
		}
	}

}
