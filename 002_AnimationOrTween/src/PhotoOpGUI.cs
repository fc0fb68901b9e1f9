/*
 * Runs a photo screen with three UI states (taking a photo, processing a snap, sharing), and the
 * currState setter runs each state's setup. Init records where the buttons sit in the layout. The
 * slide-in tweens return buttons to those spots, and the slide-out code moves them to fixed
 * off-screen x values. Button clicks are ignored while a transition or camera dolly move is
 * running. Otherwise they change state or raise the public callbacks and the inherited OnBack for
 * the owner to handle. Click listeners are added only when a button's onClick is empty, and OnExit
 * removes them all.
 */
using UnityEngine;

public class PhotoOpGUI : GUIManager {
	
	public enum UIState
	{
		PhotoOp,
		Share,
		Processing,
		NONE
	} 
	
	[HideInInspector]
	public UIState _currState;
	public UIState currState {
		
		get {
			return _currState;
		}
		
		// The setup runs before the new value is stored, so currState still reads the old state
		// inside the Init methods. Processing and PhotoOp always run their setup, even when
		// re-entered. Share runs setup only from PhotoOp or Processing. NONE runs nothing.
		set {
			if( value == UIState.Processing ) {
				InitProcessing();
			} else if( value == UIState.Share && currState == UIState.PhotoOp  ) {
				InitShare();
			} else if( value == UIState.Share && currState == UIState.Processing  ) {
				InitShare();
			} else if( value == UIState.PhotoOp && currState == UIState.Share ) {
				InitPhotoOp();
			} else if( value == UIState.PhotoOp ) {
				InitPhotoOp();
			}

			// The value is stored even when no branch matched, for example Share while already in
			// Share.
			_currState = value;
		}
	}
	
    /// <summary>
    /// Raised at the end of InitProcessing, after every button and the share panel have been
    /// hidden.
    /// </summary>
    public System.Action OnSnap;

    public System.Action OnEmail;

    /// <summary>
    /// Receives a fixed address chosen by whichever button was pressed.
    /// </summary>
    public System.Action<string> OnWebLink;

    /// <summary>
    /// The zoom-in button sends -1 and the zoom-out button sends +1.
    /// </summary>
    public System.Action<int> OnZoom;

    
    /// <summary>
    /// Enabled only in the Share state; OnExit clears its material texture.
    /// </summary>
    public UITexture snapshot;
    
    public GenericButton backToDressButton;
    public GenericButton zoomOutButton;
    public GenericButton zoomInButton;
    public GenericButton snapPhotoButton;
    
    public UITexture snapPhoto;
    
	public GameObject photoFrame;
    public GameObject sharePanel;
    
    public GameObject snapPhotoUIButtons;

    public UIButton shopAtJalvaviaButton;
    
    public UIButton sharePhotoCenterButton;
    public UIButton shareEmailButton;
    
    public UIButton closeSharePanelButton;
    
    /// <summary>
    /// Captured once in Init. These are the targets for slide-in and the base positions for
    /// slide-out.
    /// </summary>
    private Vector3 backToDressButtonPosition;
    private Vector3 zoomOutButtonPosition;
    private Vector3 zoomInButtonPosition;
    private Vector3 snapPhotoButtonPosition;
    
    private Vector3 shopAtJalvaviaButtonPosition;
    
    /// <summary>
    /// The getter casts mainTexture to Texture2D, so any other texture type throws, while null
    /// passes through. The setter writes _MainTex on the material instead.
    /// </summary>
    public Texture2D photo {
        get {
            return (Texture2D)snapPhoto.mainTexture;
        }
        
        set {
            snapPhoto.material.SetTexture("_MainTex", value);
        }
    }
    
    /// <summary>
    /// Positions must be read while the buttons are still at their laid-out places, before any
    /// slide moves them. Setting PhotoOp afterwards runs InitPhotoOp.
    /// </summary>
    public override void Init ()
    {
        backToDressButtonPosition = backToDressButton.transform.localPosition;
        zoomOutButtonPosition = zoomOutButton.transform.localPosition;
        zoomInButtonPosition = zoomInButton.transform.localPosition;
        snapPhotoButtonPosition = snapPhotoButton.transform.localPosition;
        shopAtJalvaviaButtonPosition = shopAtJalvaviaButton.transform.localPosition;
        
        currState = UIState.PhotoOp;
    }
	
	public override void DeInit() {
	
	}
    
    private void Start () {
    }
    
    /// <summary>
    /// The whole hierarchy is activated first, so the state setup that follows can hide individual
    /// panels. The loop sound started here is stopped in OnExit.
    /// </summary>
    public override void OnEnter ()
    {
        this.gameObject.SetActiveRecursively(true);
		
		currState = UIState.PhotoOp;
		AudioManager.Play("PhotoLoop");
    }
    
    /// <summary>
    /// Places the photo frame and the off-screen buttons at once with no tween, then deactivates
    /// the buttons and the share panel. This clears the UI before OnSnap runs.
    /// </summary>
    private void InitProcessing () {
        ShowPhotoFrame(true);
        
        SlideOutUI( 0.0f, true );
        snapPhotoUIButtons.SetActiveRecursively(false);
        sharePanel.SetActiveRecursively(false);
        
        if(OnSnap != null) {
            OnSnap();
        }
    }
    
    private void InitPhotoOp () {
        
        Debug.Log("******** InitPhotoOp");

        snapshot.enabled = false;
        
        snapPhotoUIButtons.SetActiveRecursively(true);
     
        sharePanel.SetActiveRecursively(false);
        
        // HidePhotoFrame ignores its flag. The frame is deactivated and then reactivated so it
        // replays its scale-up from 0.5 to 1.07301 over 1.6 seconds.
        HidePhotoFrame(true);
        ShowPhotoFrame();
        
        // Snapping the buttons off-screen first means the slide-in, which starts after 1 second,
        // always begins from the same off-screen point.
        SlideOutUI( 0.0f, true );
        SlideInUI(1.0f);
        
        // Adding a handler only when onClick is empty keeps handlers from stacking each time the
        // state returns to PhotoOp. If any other handler is already attached, this one is not
        // added.
        if(UIEventListener.Get(backToDressButton.gameObject).onClick == null) {
            UIEventListener.Get(backToDressButton.gameObject).onClick += OnBackButtonClick;
        }
        
        if(UIEventListener.Get(zoomOutButton.gameObject).onClick == null) {
            UIEventListener.Get(zoomOutButton.gameObject).onClick += OnZoomOutButtonClick;
        }
        
        if(UIEventListener.Get(zoomInButton.gameObject).onClick == null) {
            UIEventListener.Get(zoomInButton.gameObject).onClick += OnZoomInButtonClick;
        }
        
        if(UIEventListener.Get(snapPhotoButton.gameObject).onClick == null) {
            UIEventListener.Get(snapPhotoButton.gameObject).onClick += OnSnapPhotoButtonClick;
        }
        
        if(UIEventListener.Get(shopAtJalvaviaButton.gameObject).onClick == null) {
            UIEventListener.Get(shopAtJalvaviaButton.gameObject).onClick += OnShopJalvaviaButtonClick;
        }
    }
    
    private void InitShare () {
        ShowSharePanel();
    }
    
    private void ShowSharePanel ()
    {
        ShowSharePanel(false);
    }

    /// <summary>
    /// Only the back and shop buttons return here, sliding in after 0.3 seconds. The zoom and snap
    /// buttons stay off-screen, and the panel grows from half scale to full over 1 second.
    /// </summary>
    private void ShowSharePanel (bool skipAnim)
    {
        Debug.Log("ShowSharePanel");

        snapshot.enabled = true;

        // Snaps every button off-screen first, so the two that slide back in start from their
        // off-screen x.
        SlideOutUI( 0.0f, true );
        HidePhotoFrame(true);

        snapPhotoUIButtons.SetActiveRecursively(false);

        Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
        sharePanel.SetActiveRecursively(true);
        if(skipAnim == false) {
            sharePanel.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            iTween.ScaleTo(sharePanel, iTween.Hash( "scale", scale, "time", 1.0f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ));
        } else {
            sharePanel.transform.localScale = scale;
        }
        SlideInBackButton(0.3f, skipAnim);
        SlideInJalvaviaButton(0.3f, skipAnim);
        
        if(UIEventListener.Get(closeSharePanelButton.gameObject).onClick == null) {
            UIEventListener.Get(closeSharePanelButton.gameObject).onClick += OnCloseSharePanelButtonClick;
        }
        
        if(UIEventListener.Get(sharePhotoCenterButton.gameObject).onClick == null) {
            UIEventListener.Get(sharePhotoCenterButton.gameObject).onClick += OnSharePhotoCenterButtonClick;
        }
        
        if(UIEventListener.Get(shareEmailButton.gameObject).onClick == null) {
            UIEventListener.Get(shareEmailButton.gameObject).onClick += OnSharEmailButtonClick;
        }
    }
    
    private void HideSharePanel ()
    {
    }
    
    private void HidePhotoFrame ()
    {
        HidePhotoFrame(false);
    }
    
    /// <summary>
    /// The flag is ignored, so the frame is always deactivated at once.
    /// </summary>
    private void HidePhotoFrame (bool skipAnim)
    {
        photoFrame.SetActiveRecursively(false);
    }
    
    private void ShowPhotoFrame ()
    {
        ShowPhotoFrame(false);
    }

    private void ShowPhotoFrame (bool skipAnim)
    {
        // The frame's target scale, used both for the end of the tween and for the immediate
        // placement.
        Vector3 scale = new Vector3(1.07301f, 1.07301f, 1.07301f);

        photoFrame.SetActiveRecursively(true);
        if(skipAnim == false) {
			photoFrame.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
            iTween.ScaleTo(photoFrame, iTween.Hash( "scale", scale, "time", 1.6f, "delay", 0, "islocal", true, "easetype", iTween.EaseType.easeOutExpo ));
        } else {
            photoFrame.transform.localScale = scale;
        }
    }
    
    private void SlideInBackButton() {
        SlideInBackButton(0.0f, false);
    }
    
    private void SlideInBackButton(float delay) {
        SlideInBackButton(delay, false);
    }
    
    /// <summary>
    /// The button is activated before moving because InitProcessing deactivates the button group.
    /// </summary>
    private void SlideInBackButton(float delay, bool skipAnim) {
        backToDressButton.gameObject.SetActiveRecursively(true);
        if(skipAnim == false) {
            iTween.MoveTo(backToDressButton.gameObject, iTween.Hash("position", backToDressButtonPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            backToDressButton.gameObject.transform.localPosition = backToDressButtonPosition;            
        }
    }
    
    private void SlideInJalvaviaButton() {
        SlideInJalvaviaButton(0.0f, false);
    }

    private void SlideInJalvaviaButton(float delay) {
        SlideInJalvaviaButton(delay, false);
    }
    
    /// <summary>
    /// Same pattern as the back button, using the shop button's recorded position.
    /// </summary>
    private void SlideInJalvaviaButton(float delay, bool skipAnim) {
        shopAtJalvaviaButton.gameObject.SetActiveRecursively(true);
        if(skipAnim == false) {
            iTween.MoveTo(shopAtJalvaviaButton.gameObject, iTween.Hash("position", shopAtJalvaviaButtonPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            shopAtJalvaviaButton.gameObject.transform.localPosition = shopAtJalvaviaButtonPosition;            
        }
    }

    private void SlideInUI() {
        SlideInUI(0.0f, false);
    }
    
    private void SlideInUI (float delay)
    {
        SlideInUI(delay, false);
    }
    
    /// <summary>
    /// When animated, the zoom and snap buttons start 0.2 seconds after the back and shop buttons.
    /// With a delay of 1.0, that is 1.0 for the back and shop buttons and 1.2 for the others. With
    /// skipAnim set, every button is placed at once and the delay is ignored.
    /// </summary>
    private void SlideInUI (float delay, bool skipAnim)
    {
        if(skipAnim == false) {
            SlideInBackButton(delay, skipAnim);
            SlideInJalvaviaButton(delay, skipAnim);
            
            iTween.MoveTo(zoomInButton.gameObject, iTween.Hash("position", zoomInButtonPosition, "time", 1.0f, "delay", delay+0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            
            iTween.MoveTo(zoomOutButton.gameObject, iTween.Hash("position", zoomOutButtonPosition, "time", 1.0f, "delay", delay+0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

            iTween.MoveTo(snapPhotoButton.gameObject, iTween.Hash("position", snapPhotoButtonPosition, "time", 1.0f, "delay", delay+0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            SlideInBackButton(delay, skipAnim);
            zoomInButton.gameObject.transform.localPosition = zoomInButtonPosition;
            zoomOutButton.gameObject.transform.localPosition = zoomOutButtonPosition;
            SlideInJalvaviaButton(delay, skipAnim);
            snapPhotoButton.gameObject.transform.localPosition = snapPhotoButtonPosition;
        }
    }
    
    private void SlideOutBackButton() {
        SlideOutBackButton(0.0f, false);
    }
    
    private void SlideOutBackButton(float delay) {
        SlideOutBackButton(delay, false);
    }

    /// <summary>
    /// Only x is replaced, and y and z keep the recorded values. For example, a recorded position
    /// of (-40, 120, 0) becomes (-150, 120, 0).
    /// </summary>
    private void SlideOutBackButton(float delay, bool skipAnim) {
        if(skipAnim == false) {
            Vector3 startPos = backToDressButtonPosition;
            startPos.x = -150;
            iTween.MoveTo(backToDressButton.gameObject, iTween.Hash("position", startPos , "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            Vector3 startPos = backToDressButtonPosition;
            startPos.x = -150;
            backToDressButton.gameObject.transform.localPosition = startPos;
        }
    }
    
    private void SlideOutJalvaviaButton() {
        SlideOutJalvaviaButton(0.0f, false);
    }

    private void SlideOutJalvaviaButton(float delay) {
        SlideOutJalvaviaButton(delay, false);
    }
    
    /// <summary>
    /// The shop button goes to x = 210 instead of -150.
    /// </summary>
    private void SlideOutJalvaviaButton(float delay, bool skipAnim) {
        if(skipAnim == false) {
            Vector3 startPos = shopAtJalvaviaButtonPosition;
            startPos.x = 210;
            iTween.MoveTo(shopAtJalvaviaButton.gameObject, iTween.Hash("position", startPos , "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            Vector3 startPos = shopAtJalvaviaButtonPosition;
            startPos.x = 210;
            shopAtJalvaviaButton.gameObject.transform.localPosition = startPos;
        }
    }
    
    private void SlideOutUI() {
        SlideOutUI(0.0f, false);
    }
    
    private void SlideOutUI (float delay)
    {
        SlideOutUI(delay, false);
    }
    
    /// <summary>
    /// The zoom buttons share x = -150 with the back button, the shop button goes to 210, and the
    /// snap button goes to 150. All of them use the same delay with no stagger.
    /// </summary>
    private void SlideOutUI (float delay, bool skipAnim)
    {
        if(skipAnim == false) {
            SlideOutBackButton(delay, skipAnim);
            
            Vector3 startPos = zoomInButtonPosition;
            startPos.x = -150;
            iTween.MoveTo(zoomInButton.gameObject, iTween.Hash("position", startPos, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            
            startPos = zoomOutButtonPosition;
            startPos.x = -150;
            iTween.MoveTo(zoomOutButton.gameObject, iTween.Hash("position", startPos, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

            SlideOutJalvaviaButton(delay, skipAnim);

            startPos = snapPhotoButtonPosition;
            startPos.x = 150;
            iTween.MoveTo(snapPhotoButton.gameObject, iTween.Hash("position", startPos, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        } else {
            SlideOutBackButton(delay, skipAnim);
            
            Vector3 startPos = zoomInButtonPosition;
            startPos.x = -150;
            zoomInButton.gameObject.transform.localPosition = startPos;
            
            startPos = zoomOutButtonPosition;
            startPos.x = -150;
            zoomOutButton.gameObject.transform.localPosition = startPos;

            SlideOutJalvaviaButton(delay, skipAnim);

            startPos = snapPhotoButtonPosition;
            startPos.x = 150;
            snapPhotoButton.gameObject.transform.localPosition = startPos;
        }
    }
    
    /// <summary>
    /// Removing every handler empties onClick, so the null checks in the setup methods add the
    /// handlers again on the next visit. The snapshot texture is cleared before the object is
    /// deactivated.
    /// </summary>
    public override void OnExit ()
    {
        UIEventListener.Get(backToDressButton.gameObject).onClick -= OnBackButtonClick;
        UIEventListener.Get(zoomOutButton.gameObject).onClick -= OnZoomOutButtonClick;
        UIEventListener.Get(zoomInButton.gameObject).onClick -= OnZoomInButtonClick;
        UIEventListener.Get(snapPhotoButton.gameObject).onClick -= OnSnapPhotoButtonClick;
        
        UIEventListener.Get(shopAtJalvaviaButton.gameObject).onClick -= OnShopJalvaviaButtonClick;
        
        UIEventListener.Get(closeSharePanelButton.gameObject).onClick -= OnCloseSharePanelButtonClick;
        UIEventListener.Get(sharePhotoCenterButton.gameObject).onClick -= OnSharePhotoCenterButtonClick;
        UIEventListener.Get(shareEmailButton.gameObject).onClick -= OnSharEmailButtonClick;
        
        snapshot.material.SetTexture("_MainTex", null);
        this.gameObject.SetActiveRecursively(false);
		AudioManager.Stop("PhotoLoop");
    }
    
    /// <summary>
    /// Clicks that arrive while a transition or dolly move is running are dropped, not queued.
    /// Every handler below uses the same guard.
    /// </summary>
    public void OnBackButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
		AudioManager.Play("CameraBackButton");
        // Passes the string PhotoOp to the inherited OnBack callback.
        if(OnBack != null) {
            OnBack("PhotoOp");
        }
    }
    
    public void OnZoomInButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
		AudioManager.Play("ZoomIn");
		zoomInButton.OnButtonClick();

        // The sound and the button's own click handling run even when no OnZoom listener is
        // attached.
        if(OnZoom != null) {
            OnZoom(-1);
        }
    }
    
    public void OnZoomOutButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
		AudioManager.Play("ZoomOut");
		zoomOutButton.OnButtonClick();

        if(OnZoom != null) {
            OnZoom(1);
        }
    }
    
    /// <summary>
    /// Setting Processing runs InitProcessing, which raises OnSnap. Leaving Processing needs an
    /// outside write to currState. Setting Share from there runs InitShare.
    /// </summary>
    public void OnSnapPhotoButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
	
		AudioManager.Play("CameraClick");
        currState = UIState.Processing;
    }
    
    /// <summary>
    /// The shop button sends its own fixed address through OnWebLink. Nothing happens when no
    /// listener is attached.
    /// </summary>
    public void OnShopJalvaviaButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
        if(OnWebLink != null) {
            OnWebLink( "http://shop.example/princess-collection" );
        }
    }
    
    /// <summary>
    /// Returning to PhotoOp re-runs InitPhotoOp, so the frame and buttons animate in again from
    /// scratch.
    /// </summary>
    public void OnCloseSharePanelButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
		
		AudioManager.Play("CameraBackButton");
        currState = UIState.PhotoOp;
    }
    
    /// <summary>
    /// Sends the share-center address through OnWebLink, the same callback the shop button uses.
    /// </summary>
    public void OnSharePhotoCenterButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
        if(OnWebLink != null) {
            OnWebLink( "https://photos.example/welcome" );
        }
    }
    
    /// <summary>
    /// Leaves the state unchanged. OnEmail listeners can read the captured image through the photo
    /// property.
    /// </summary>
    public void OnSharEmailButtonClick (GameObject go)
    {
		if(TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;	
		}
        if(OnEmail != null) {
            OnEmail();
        }
    }
}
