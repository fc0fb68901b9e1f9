/*
 * Runs the dressing-room scene by routing GUI, wardrobe, mirror and transition events to a
 * configurable outfit, a bird animation, the wardrobe and photo features, and the invitation.
 * Opening the wardrobe or photo feature takes two steps. A press starts a white fade-in as the
 * camera dolly trucks in. When the fade ends, the scene camera turns off, the feature opens, the
 * GUI state is set and the fade reverses. The back button runs the same flow in reverse. Start
 * either unlocks everything for a returning player or runs the walkthrough, which completes once
 * every menu item has been selected.
 */
using UnityEngine;
using System;

public class DressUpSceneLogic : SceneLogic
{
	public DressUpGUI gui;
    public ARManager _ARManager;
    public WardrobeLogic wardrobeLogic;
    public PhotoOpLogic photoOpLogic;
    public InvitationLogic invitationLogic;
	public AnimationController bird;
    public SkinnedMeshRenderer birdMesh;
	
	public ConfigurableOutfit outfit;
	public Camera ARCamera;
	public Camera sceneCamera;
    public CameraDolly cameraDolly;
	public InSceneButton wardrobe;
	public InSceneButton save;
	public InSceneButton mirror;
	public ScriptSequence initialSequence;
    public UIPopupPanel unlockedNotification;

    /// <summary>
    /// Walkthrough progress as OR-ed DressUpMenuItems flags.
    /// </summary>
    private DressUpMenuItems selectedDressUpItems;

	protected override void Init()
	{
		AudioSource asrc = AudioManager.Play("DressingRoomMusic");
		asrc.loop = true;
		asrc.volume = 0.6f;
        
        ARCamera.enabled = false;

        gui.OnFocus += OnFocus;
        gui.OnPrev += OnPrev;
        gui.OnNext += OnNext;
        gui.OnAccept += OnAccept;
        gui.ToggleAR += ToggleAR;
        gui.OnBack += OnBack;
        gui.ExtraEvent += OnExtraEvent;
        gui.OnMenu += OnMenu;
        gui.OnInvitationClosed += OnInvitationClosed;
        gui.MenuItemSelected += OnMenuItemSelected;
        gui.OnClosePopups += OnCloseUIPopups;
        wardrobeLogic.DressSelected += OnDressSelected;
        wardrobe.OnPress += OnWardrobePress;
        mirror.OnPress += OnMirrorPress;
        this.unlockedNotification.text = "Take a picture to see how you look in your pretty princess outfit, or save it to the wardrobe for later!";
        
        TransitionController.TransitionBegan += OnTransitionBegan;
        TransitionController.TransitionEnded += OnTransitionEnded;

        // A first-time player starts from the empty outfit, which is also written to saved dress
        // data and cached.
        if (!GameData.HasPlayedThrough(0))
        {            
            outfit.LoadConfiguration(OutfitConfiguration.Empty);
            GameData.dressConfig = OutfitConfiguration.Empty;
            GameData.CacheOutfit();
        }
	}

    /// <summary>
    /// Moves the camera as a fade starts. In-fades toward the mirror or wardrobe truck the dolly to
    /// that spot, and out-fades of the close ids truck it back, so each camera move happens under a
    /// fade.
    /// </summary>
    private void OnTransitionBegan(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case "OPEN_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
                    cameraDolly.TruckIn("Mirror");
                }
                else if(state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                    cameraDolly.TruckOut();
                }
                break;
            case "OPEN_WARDROBE":
                if (state == TransitionController.TransitionState.In)
                {
                    cameraDolly.TruckIn("Wardrobe");
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_WARDROBE":
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                    cameraDolly.TruckOut();
                }
                break;
            case "OPEN_UNLOCK":
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_UNLOCK":
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
        }
    }

    /// <summary>
    /// Swaps views once a fade-in has finished, then fades back out under the same id.
    /// OnTransitionBegan trucks the dolly out on the Out state of the close ids.
    /// </summary>
    private void OnTransitionEnded(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case "OPEN_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
                    HideScene();
                    photoOpLogic.Open();
                    gui.photoOp = true;
                    gui.currState = DressUpGUI.UIState.Photo;
                    TransitionController.FadeOut(id, 1f);
                }
                else if(state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
                    gui.currState = DressUpGUI.UIState.Dressup;
                    ShowScene();
                    photoOpLogic.Close();
                    gui.photoOp = false;
                    gui.currState = DressUpGUI.UIState.Dressup;
                    TransitionController.FadeOut(id, 1f);
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "OPEN_WARDROBE":
                if (state == TransitionController.TransitionState.In)
                {
                    HideScene();
                    gui.wardrobe = true;
                    wardrobeLogic.Open();
                    gui.currState = DressUpGUI.UIState.Wardrobe;
                    TransitionController.FadeOut(id, 1f);
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_WARDROBE":
                if (state == TransitionController.TransitionState.In)
                {
                    gui.currState = DressUpGUI.UIState.Dressup;
                    wardrobeLogic.Close();
                    ShowScene();
                    TransitionController.FadeOut(id, 1f);
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "OPEN_UNLOCK":
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_UNLOCK":
                if (state == TransitionController.TransitionState.In)
                {
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
        }
    }

	protected override void Deinit()
	{
        TransitionController.TransitionBegan -= OnTransitionBegan;
        TransitionController.TransitionEnded -= OnTransitionEnded;
	}

	/// <summary>
	/// Returning players, meaning playthrough 0 is done, get the buttons and the bird immediately.
	/// If section 1 is available, the unlock button slides in directly. Otherwise a notification
	/// opens after 0.5 seconds, and OnUnlockedNotification finishes the unlock when it closes. When
	/// the IsPastDate check passes, the notification text is replaced first.
	/// </summary>
	private void Start()
	{
		gui.OnSceneEnter(GameData.HasPlayedThrough(0));
		
		if (GameData.HasPlayedThrough(0))
		{
			gui.walkthroughMode = false;
			wardrobe.enabled = true;
			save.enabled = true;
			mirror.enabled = true;
			birdMesh.enabled = true;
			bird.Play("BB_DR_intro1");
			
			if (GameData.availableSections[1])
			{
				gui.SlideUnlockButtonIn();
			}
			else if (GameData.IsPastDate(11,1,2012))
			{
				this.unlockedNotification.text = "All outfits are now unlocked!";
				this.unlockedNotification.OnClose += OnUnlockedNotification;
				this.unlockedNotification.Invoke("Open", 0.5f);
			}
			else
			{
				this.unlockedNotification.OnClose += OnUnlockedNotification;
				this.unlockedNotification.Invoke("Open", 0.5f);
			}
		}
		else
		{
			// In the walkthrough, the three in-scene buttons stay off until completion, and the
			// bird appears when the sequence reports its Cue Bird phase.
			gui.walkthroughMode = true;
			wardrobe.enabled = false;
			save.enabled = false;
			mirror.enabled = false;
			initialSequence.PhaseCompleted += OnPhaseCompleted;
			initialSequence.Run();
		}
	}
    
    /// <summary>
    /// Detaches itself, then re-enables the buttons and marks playthrough 0 complete, which this
    /// returning player already has.
    /// </summary>
    private void OnUnlockedNotification(string message)
    {
        this.unlockedNotification.OnClose -= OnUnlockedNotification;
		wardrobe.enabled = true;
		save.enabled = true;
		mirror.enabled = true;
        gui.SlideUnlockButtonIn();
        gui.invitationGUI.slideInviteButtonIn();
        gui.walkthroughMode = false;
        GameData.CompletePlaythrough(0);
    }

	private void OnPhaseCompleted(string phase)
	{
		Debug.Log("phase " + phase);
		switch (phase)
		{
			case "Cue Bird":
				birdMesh.enabled = true;
				bird.Play("BB_DR_intro1");
				break;
		}
	}
	
	private void OnInvitationClosed()
	{
		sceneCamera.enabled = true;
	}
	
	private void OnMenu(int id)
	{
		if (id == 0)
		{
			sceneCamera.enabled = false;
			invitationLogic.Open();
		}
	}
	
	/// <summary>
	/// Repeated items are harmless because flags are ORed. On reaching All, this handler
	/// unsubscribes and opens the notification after 1 second, using the text set in Init.
	/// </summary>
	private void OnMenuItemSelected(System.Enum item)
    {
        selectedDressUpItems |= (DressUpMenuItems)item;

        if (selectedDressUpItems == DressUpMenuItems.All)
        {
            gui.MenuItemSelected -= OnMenuItemSelected;
            this.unlockedNotification.OnClose += OnPlaythroughCompleteUnlockedNotification;
            this.unlockedNotification.Invoke("Open", 1f);
        }
    }
	
	/// <summary>
	/// Called before the wardrobe or photo feature opens. OnUnlockedNotification is detached before
	/// the forced close, so it does not run from this close.
	/// </summary>
	private void OnCloseUIPopups()
    {
        this.unlockedNotification.OnClose -= OnUnlockedNotification;        
        this.unlockedNotification.CloseManual();
    }
    
    /// <summary>
    /// Runs after the walkthrough notification. If the carriage section is still locked and the
    /// IsPastDate check passes, the same panel gets new text and reopens, and the finishing steps
    /// wait for that close. Otherwise they run at once.
    /// </summary>
    private void OnPlaythroughCompleteUnlockedNotification(string message)
    {
        this.unlockedNotification.OnClose -= OnPlaythroughCompleteUnlockedNotification;
        
        if (!GameData.IsSectionUnlocked(1) && GameData.IsPastDate(11, 1, 2012))
        {
            this.unlockedNotification.text = "You've also unlocked the Carriage Shop! Design your dream carriage so you can go to the Royal Ball!";
            this.unlockedNotification.OnClose += OnUnlockCarriagePopupClosed;
            this.unlockedNotification.Open();
        }
        else
        {
            OnUnlockCarriagePopupClosed(message);
        }
    }

    /// <summary>
    /// Final walkthrough step: re-enables the buttons and interactions, shows the unlock and invite
    /// buttons, and records playthrough 0 as complete.
    /// </summary>
    private void OnUnlockCarriagePopupClosed(string msg)
    {
        this.unlockedNotification.OnClose -= OnUnlockCarriagePopupClosed;

		wardrobe.enabled = true;
		save.enabled = true;
		mirror.enabled = true;
        gui.EnableInteractions(true);
        gui.SlideUnlockButtonIn();
        gui.invitationGUI.slideInviteButtonIn();
        gui.walkthroughMode = false;
        GameData.CompletePlaythrough(0);
    }

	/// <summary>
	/// Reloads the outfit from GameData.dressConfig whenever the wardrobe reports a selection.
	/// </summary>
	private void OnDressSelected()
	{
		outfit.LoadConfiguration(GameData.dressConfig);
	}
	
	private void OnBack(string id)
	{
		Debug.Log(id + " on back");
		
		switch (id)
		{
			case "Wardrobe":
				TransitionController.FadeIn("CLOSE_WARDROBE", 1f, Color.white);
				break;
			case "PhotoOp":
				TransitionController.FadeIn("CLOSE_PHOTO_OP", 1f, Color.white);
				break;
		}
	}
	
	private void OnExtraEvent(string id)
	{
		switch (id)
		{
			case "Save Dress":
				Debug.Log("saving dress");
				outfit.SaveConfiguration();
				break;
		}
	}
	
	private void OnFocus(int i)
	{
		outfit.Focus(i);
	}
	
	private void OnPrev(object obj)
	{
		outfit.GetFocused().Previous();
	}
	
	private void OnNext(object obj)
	{
		outfit.GetFocused().Next();
	}
	
	/// <summary>
	/// Reloads from saved dress data and caches that configuration, then plays the bird's reaction.
	/// </summary>
	private void OnAccept()
	{
		outfit.LoadConfiguration(GameData.dressConfig);
		outfit.CacheConfiguration();
		bird.Play("BB_DR_react1");
	}
	
	/// <summary>
	/// This toggle also swaps cameras: in AR the scene camera is off and the AR camera is on, and
	/// the reverse otherwise.
	/// </summary>
	private void ToggleAR()
	{
		_ARManager.AR = !_ARManager.AR;
        
        if (_ARManager.AR)
        {
            HideScene();
            ARCamera.enabled = true;  
        }
        else
        {
            ShowScene();
            ARCamera.enabled = false;
        }
	}

    /// <summary>
    /// Hiding only turns off the scene camera; nothing in the scene is deactivated.
    /// </summary>
    public void HideScene()
    {
        sceneCamera.enabled = false;
    }

    public void ShowScene()
    {
        sceneCamera.enabled = true;
    }
    
    /// <summary>
    /// Presses during a fade or a dolly move are ignored so transitions cannot overlap. Otherwise
    /// popups are closed and the photo fade begins.
    /// </summary>
    private void OnMirrorPress()
    {
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
            return;
        
        OnCloseUIPopups();
        Debug.Log("mirror");
        TransitionController.FadeIn("OPEN_PHOTO_OP", 1f, Color.white);  //mirror
    }
    
    /// <summary>
    /// Starts the wardrobe fade. OnTransitionBegan trucks the dolly to the wardrobe, and
    /// OnTransitionEnded opens the wardrobe.
    /// </summary>
    private void OnWardrobePress()
    {
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
            return;
        
        OnCloseUIPopups();
        Debug.Log("wardrobe");
	    TransitionController.FadeIn("OPEN_WARDROBE", 1f, Color.white);  //wardrobe
    }
}
