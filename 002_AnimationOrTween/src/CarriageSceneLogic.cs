/*
 * Runs the carriage-design scene by routing GUI, AR-marker, saved-data and transition events to a
 * configurable carriage, two bird animations, the photo feature and the invitation. Start loads
 * the saved carriage and then takes one of two paths. If playthrough 1 is already done, the
 * carriage-window button goes live at once. Otherwise the walkthrough sequence runs, and it ends
 * once every menu item has been selected, which completes the playthrough and unlocks section 2.
 * Pressing the window starts a white fade, and the photo feature opens when that fade ends; its
 * back button fades again to close it.
 */
using UnityEngine;

public class CarriageSceneLogic : SceneLogic 
{
	public CarriageGUI gui;
    public ARManager _ARManager;
    public CarriageSceneARLogic sceneARLogic;
    
    public InvitationLogic invitationLogic;

	public ConfigurableCarriage carriage;
    public UIPopupPanel unlockedNotification;

	public ScriptSequence initialSequence;

	/// <summary>
	/// Last carriage layout as an int array. OnAccept and CacheAndHideCarriage write it, and
	/// ShowCachedCarriage loads it back.
	/// </summary>
	public int[] cachedConfig;

    /// <summary>
    /// Walkthrough progress as OR-ed CarriageMenuItems flags. It is only updated while playthrough
    /// 1 is incomplete.
    /// </summary>
    private CarriageMenuItems selectedCarriageItems;

	public InSceneButton carriageWindow;
    public PhotoOpLogic photoOp;

	public AnimationController birdAR;
	public AnimationController birdNonAR;

    public MeshRenderer[] carriageWindowSheens;

    protected override void Init()
	{
		GameData.OnCarriageUpdated += OnCarriageUpdated;
        photoOp.gui.OnBack += OnBack;		
		gui.OnFocus += OnFocus;
		gui.OnPrev += OnPrev;
		gui.OnNext += OnNext;
		gui.OnAccept += OnAccept;
		gui.ToggleAR += ToggleAR;
		gui.OnMenu += OnMenu;
		gui.OnInvitationClosed += OnInvitationClosed;
        gui.MenuItemSelected += OnMenuItemSelected;
        gui.OnClosePopups += OnCloseUIPopups;
        
        sceneARLogic.OnARMarkerFound += OnARMarkerFound;

        TransitionController.TransitionBegan += OnTransitionBegan;
        TransitionController.TransitionEnded += OnTransitionEnded;
	}

	/// <summary>
	/// Moves the window's sheen to the renderer that matches the new body. The previous sheen is
	/// switched off first. A body outside 0–2 leaves the window with no sheen. Otherwise the new
	/// sheen is visible only if the window button is enabled. For example, body 1 selects
	/// carriageWindowSheens[1].
	/// </summary>
	private void OnCarriageUpdated(CarriageConfiguration config)
	{
        if (carriageWindow.sheen)
            carriageWindow.sheen.enabled = false;

		if (config.body < 0 || config.body > 2)
		{
            carriageWindow.sheen = null;
            return;
        }
		
		carriageWindow.sheen = carriageWindowSheens[config.body];
        carriageWindow.sheen.enabled = carriageWindow.enabled;
	}
	
	private void Start()
	{
		GameData.LoadCarriage();

	    // Every sheen starts hidden; OnCarriageUpdated later turns on at most the one for the
	    // current body.
	    foreach (MeshRenderer mr in carriageWindowSheens)
	    {
	        mr.enabled = false;
	    }
		// music
		AudioSource asrc = AudioManager.Play("CarriageMusic");
		asrc.loop = true;
		asrc.volume = 0.5f;
		// The window stays unpressable until playthrough 1 is complete, either here at start or
		// when the walkthrough's closing notification is closed.
		carriageWindow.enabled = false;
		
		gui.OnSceneEnter(GameData.HasPlayedThrough(1));
		if (GameData.HasPlayedThrough(1))
		{
			// The saved body picks its sheen by the same rule as an update, so a body without a sheen shows none.
			OnCarriageUpdated(GameData.carriageConfig);
            carriageWindow.OnPress += OnCarriageWindowPress;
			carriageWindow.enabled = true;
			gui.walkthroughMode = false;
			gui.SlideUnlockButtonIn();
			birdNonAR.Play("BB_DR_intro1");
		}
		else
		{
            // With no sheen assigned, OnCarriageUpdated has nothing to switch off and assigns one
            // when a body in range arrives.
            carriageWindow.sheen = null;
			gui.walkthroughMode = true;
			initialSequence.Run();
		}
		
	}

	protected override void Deinit()
	{
        TransitionController.TransitionBegan -= OnTransitionBegan;
        TransitionController.TransitionEnded -= OnTransitionEnded;

        GameData.OnCarriageUpdated -= OnCarriageUpdated;
	}

    private void OnTransitionBegan(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case "OPEN_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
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
                }
                break;
        }
    }

    /// <summary>
    /// Acts once a fade-in has finished. Opening sets the AR camera to render every layer, stops
    /// the non-AR camera and opens the photo feature. Closing reverses these steps and restores the
    /// AR camera's saved culling mask.
    /// </summary>
    private void OnTransitionEnded(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case "OPEN_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
                    sceneARLogic.ARCameraCullNone();
                    sceneARLogic.NonARCamera.enabled = false;
                    photoOp.Open();                        
                    gui.currState = CarriageGUI.UIState.Photo;
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case "CLOSE_PHOTO_OP":
                if (state == TransitionController.TransitionState.In)
                {
                    Debug.Log("dooby");
                    gui.currState = CarriageGUI.UIState.Carriage;

                    photoOp.Close();                                            
                    sceneARLogic.NonARCamera.enabled = true;
                    sceneARLogic.ARCameraRestoreCullingMask();
                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
        }
    }
	
	/// <summary>
	/// Menu id 0 opens the invitation and disables the active scene camera while it is open;
	/// OnInvitationClosed turns that camera back on.
	/// </summary>
	private void OnMenu(int id)
	{
		if (id == 0)
		{
            sceneARLogic.InvitationOpened();
            invitationLogic.Open();
		}
	}

    /// <summary>
    /// Only the photo feature's back button is handled. It starts the fade at whose end
    /// OnTransitionEnded closes the photo feature.
    /// </summary>
    private void OnBack(string s)
    {
        Debug.Log("back button");
        if (s == "PhotoOp")
        {
            Debug.Log("photo op close");
            TransitionController.FadeIn("CLOSE_PHOTO_OP", 1f, Color.white);                              //close picture feature!
        }
    } 

    /// <summary>
    /// Each selected item's flag is ORed in, so selecting an item twice changes nothing. When the
    /// mask equals All, this handler unsubscribes itself and schedules the notification to open
    /// after 1.25 seconds. OnPlaythroughCompleteUnlockedNotification then waits for that
    /// notification to close.
    /// </summary>
    private void OnMenuItemSelected(System.Enum item)
    {
        if (GameData.HasPlayedThrough(1))
            return;

        selectedCarriageItems |= (CarriageMenuItems)item;

        if (selectedCarriageItems == CarriageMenuItems.All)
        {
            gui.MenuItemSelected -= OnMenuItemSelected;
            this.unlockedNotification.OnClose += OnPlaythroughCompleteUnlockedNotification;
            this.unlockedNotification.text = "Take a picture to see how you look in your beautiful dream carriage!";
            this.unlockedNotification.Invoke("Open", 1.25f);
        }
    }

    /// <summary>
    /// Runs when that notification closes. It detaches itself, makes the window pressable, records
    /// playthrough 1 as done and section 2 as unlocked, and leaves walkthrough mode.
    /// </summary>
    private void OnPlaythroughCompleteUnlockedNotification(string message)
    {
        this.unlockedNotification.OnClose -= OnPlaythroughCompleteUnlockedNotification;           
        carriageWindow.enabled = true;
        carriageWindow.OnPress += OnCarriageWindowPress;
        GameData.CompletePlaythrough(1);
        GameData.UnlockSection(2);
        gui.EnableInteractions(true);
        gui.SlideUnlockButtonIn();
        gui.invitationGUI.slideInviteButtonIn();
        gui.walkthroughMode = false;
    }

    /// <summary>
    /// The completion handler is detached before the forced close, so this close never runs the
    /// completion steps.
    /// </summary>
    private void OnCloseUIPopups()
    {
        this.unlockedNotification.OnClose -= OnPlaythroughCompleteUnlockedNotification;
        this.unlockedNotification.CloseManual();
    }

    /// <summary>
    /// Presses during a fade or a camera truck are ignored, so transitions cannot stack. Otherwise
    /// open popups are closed and the white fade that OnTransitionEnded completes begins.
    /// </summary>
    private void OnCarriageWindowPress()
    {
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
            return;

        Debug.Log("open photo op you turd");
        OnCloseUIPopups();
        TransitionController.FadeIn("OPEN_PHOTO_OP", 1f, Color.white);                          //carriage window
    }

	private void OnInvitationClosed()
	{
        sceneARLogic.InvitationClosed();
    }
    
    private void OnARMarkerFound(bool found)
    {
        gui.OnARMarkerFound(found);
    }
	
	private void OnFocus(int i)
	{
		carriage.Focus(i);
	}
	
	private void OnPrev(object obj)
	{
		carriage.GetFocused().Previous();
	}
	
	private void OnNext(object obj)
	{
		carriage.GetFocused().Next();
	}
	
	/// <summary>
	/// Plays the reaction on both birds. It then reloads the carriage from saved data, saves it,
	/// and caches the resulting layout for ShowCachedCarriage.
	/// </summary>
	private void OnAccept()
	{
		birdAR.Play("BB_DR_react1");
		birdNonAR.Play("BB_DR_react1");
		carriage.LoadConfiguration(GameData.carriageConfig.ToArray());
		carriage.SaveConfiguration();
		cachedConfig = carriage.ToArray();
	}
	
	/// <summary>
	/// Only flips the AR manager's flag; this class switches no cameras itself.
	/// </summary>
	private void ToggleAR()
	{
		_ARManager.AR = !_ARManager.AR;
    }

    public void ShowCachedCarriage()
    {
        carriage.LoadConfiguration(cachedConfig);
    }

    /// <summary>
    /// Stores the current layout before hiding so ShowCachedCarriage can restore it.
    /// </summary>
    public void CacheAndHideCarriage()
    {
        cachedConfig = carriage.ToArray();
        this.HideCarriage();
    }

    /// <summary>
    /// A layout of three -1 entries is loaded as the hidden carriage.
    /// </summary>
    public void HideCarriage()
    {
        carriage.LoadConfiguration(new int[] { -1, -1, -1 });
    }
}
