/*
 * Drives the interface of an augmented-reality view as a small state machine. Assigning currState
 * shows or hides the intro and help popups, and uses iTween to slide the buttons, camera brackets
 * and marker images in or out. Init must run first, because it records the on-screen local
 * positions that every slide-in returns to and every slide-out starts from. OnEnter wires up the
 * two buttons and starts in Intro. Closing the intro moves to LocateMarker, OnARMarkerFound
 * switches between LocateMarker and LocateMarker_Active, and the help button holds the UI in Help
 * until the help panel closes. Listeners follow progress through OnIntroComplete and
 * OnToggleUIForAR.
 */
using UnityEngine;

/// <summary>
/// Overrides the GUIManager lifecycle methods Init, DeInit, OnEnter and OnExit, and raises the
/// inherited OnBack when the back button is used.
/// </summary>
public class CarriageAugmentedGUI : GUIManager
{
    /// <summary>
    /// States the currState setter reacts to; UnlockContent matches none of its branches.
    /// </summary>
    public enum UIState
    {
        Intro = 0,
        LocateMarker,
        LocateMarker_Active,
        Help,
        UnlockContent
    }

    /// <summary>
    /// Backing field for currState. Assigning it directly stores the state but skips every panel
    /// and slide change the property setter performs.
    /// </summary>
    [HideInInspector]
    public UIState _currState;

    //----------------------------------------------------//
    //                     Variables                      //
    //----------------------------------------------------//
    // - Set in editor - //
    public GenericButton backToCarriageButton;
    public GenericButton helpButton;

    public UIPopupPanel helpPanel;
    public UIPopupPanel introPanel;
    public UIPopupPanel ARUnlockPrompt;
    public GameObject jalvaviaBottom;

    /// <summary>
    /// Marker images are shown only while no marker is found. Their local scale is tweened, never
    /// their position.
    /// </summary>
    public GameObject introMarkerImages;

    /// <summary>
    /// The brackets enter from x = -360 (left) and x = 360 (right) and end at the positions
    /// recorded in Init.
    /// </summary>
    public UISprite leftCameraBracket;
    public UISprite rightCameraBracket;

    //============================ Private ===============================//
    private bool isARMArkerFound;

    //------------------------------------------------------//
    //                        Events                        //
    //------------------------------------------------------//
    public System.Action OnIntroComplete;
    /// <summary>
    /// OnIntroComplete fires once the intro panel closes itself. OnToggleUIForAR(true) asks
    /// listeners to show AR content, and false asks them to hide it.
    /// </summary>
    public System.Action<bool> OnToggleUIForAR;
    
    //------------------------------------------------------//
    //                      Positions                       //
    //------------------------------------------------------//
    private Vector3 backToCarriageButtonPosition;
    /// <summary>
    /// On-screen local positions captured in Init. Slide-in tweens return to these, and slide-out
    /// targets copy them and replace only x.
    /// </summary>
    private Vector3 helpButtonPosition;
    private Vector3 ARUnlockInstructionsPosition;
    private Vector3 leftBracketPosition;
    private Vector3 rightBracketPosition;

    //------------------------------------------------------//
    //                 Initialization / Exit                //
    //------------------------------------------------------//
    public override void Init()
    {
        // - Save initial transforms - //
        backToCarriageButtonPosition = backToCarriageButton.transform.localPosition;
        // These positions are read before anything moves. Calling a slide method before Init would
        // target zero vectors instead.
        helpButtonPosition = helpButton.transform.localPosition;
        ARUnlockInstructionsPosition = introMarkerImages.transform.localPosition;
        leftBracketPosition = leftCameraBracket.transform.localPosition;
        rightBracketPosition = rightCameraBracket.transform.localPosition;

        // - Set initial UI state
        SlideOutUI(0, true);
        // SlideOutUI(0, true) above has already snapped the buttons and brackets off-screen and
        // hidden the marker images without animation. The intro panel starts visible and the help
        // panel hidden.
        introPanel.gameObject.SetActiveRecursively(true);
        helpPanel.gameObject.SetActiveRecursively(false); 
    }

    /// <summary>
    /// Nothing to release here; the button handlers are removed in OnExit.
    /// </summary>
    public override void DeInit()
    {
        
    }
    
    //------------------------------------------------------//
    //                   GUIManager Interface               //
    //------------------------------------------------------//
    public override void OnEnter()
    {
        // Cleared on every entry, so OnToggleUIForAR(true) cannot fire until OnARMarkerFound
        // reports a marker again.
        isARMArkerFound = false;

        gameObject.SetActiveRecursively(true);

        // - Setup button callbacks - //
        UIEventListener.Get(backToCarriageButton.gameObject).onClick += OnBackButtonClick;
        // Handlers are added on each OnEnter and removed in OnExit, so these two calls must stay
        // paired to keep one handler per button.
        UIEventListener.Get(helpButton.gameObject).onClick += OnHelpButtonClick;

        helpPanel.gameObject.SetActiveRecursively(false);
        introMarkerImages.SetActiveRecursively(false);

        // Going through the property shows the intro panel and snaps the rest of the UI
        // off-screen.
        currState = UIState.Intro;
    }

    public override void OnExit()
    {   
        // Removes exactly the handlers OnEnter added, before the object is deactivated.
        UIEventListener.Get(backToCarriageButton.gameObject).onClick -= OnBackButtonClick;
        UIEventListener.Get(helpButton.gameObject).onClick -= OnHelpButtonClick;

        gameObject.SetActiveRecursively(false);
    }

    //------------------------------------------------------//
    //                         UIState                      //
    //------------------------------------------------------//
    public UIState currState
    {
        get { return _currState; }
        // Every branch acts before _currState is written at the end, so inside the branches
        // currState still returns the previous state. Branches are tested in order and the first
        // match runs; assigning UnlockContent only stores the value.
        set
        {

            if (value == UIState.Intro)
            {
                // Intro: the panel object is activated before ShowIntroPanel opens it, and the
                // other elements are placed off-screen without animation.
                introPanel.gameObject.SetActiveRecursively(true);

                SlideOutUI(0, true);
                ShowIntroPanel();
            }
            else if (value == UIState.LocateMarker)
            {
                // LocateMarker: the buttons and brackets slide back in. The marker images reappear
                // only while no marker is found, because SlideInUI checks isARMArkerFound.
                SlideInUI();

                HideHelpPanel();
            }
            else if (value == UIState.LocateMarker_Active)
            {
                // LocateMarker_Active: the brackets and marker images leave while both buttons
                // return, so only navigation stays over the camera view.
                SlideOutBrackets();
                SlideOutARInstructions();
                SlideInBackButton();
                SlideInHelpButton();

                // Listeners are told to show AR content only when a marker has actually been
                // reported.
                if (OnToggleUIForAR != null && isARMArkerFound)
                {
                    OnToggleUIForAR(true);
                }

                HideIntroPanel();
                HideHelpPanel();
            }
            else if (value == UIState.LocateMarker_Active && currState == UIState.Help)
            {
                HideIntroPanel();
                helpPanel.gameObject.SetActiveRecursively(false);

                if (OnToggleUIForAR != null && isARMArkerFound)
                {
                    OnToggleUIForAR(true);
                }

                SlideInUI();
            }
            else if (value == UIState.LocateMarker && currState == UIState.Help)
            {
                HideIntroPanel();
                helpPanel.gameObject.SetActiveRecursively(false);

                SlideInUI();
            }
            else if (value == UIState.Help)
            {
                // Help: AR listeners are told to hide, and everything is snapped off-screen so the
                // help panel stands alone. ShowHelpPanel sets this state before opening the panel.
                HideIntroPanel();

                if (OnToggleUIForAR != null)
                {
                    OnToggleUIForAR(false);
                }

                SlideOutUI(0, true);
            }

            _currState = value;
        }
    }

    //------------------------------------------------------//
    //                      POPUP PANELS                    //
    //------------------------------------------------------//
    public void ShowIntroPanel()
    {
        // Each call adds the handler and every close path removes it, keeping one subscription per
        // opening.
        introPanel.OnClose += OnHideIntroPanel;
        introPanel.text = "Locate and scan the Cinderella Diamond Edition Blu-ray & DVD cover available at participating Jalvavia stores.";
        introPanel.Open("carriage_ar_intro_panel");
    }

    private void HideIntroPanel()
    {
        // Unsubscribing before CloseManual keeps any OnClose raised by the close from running
        // OnHideIntroPanel. A manual hide therefore neither moves to LocateMarker nor fires
        // OnIntroComplete.
        introPanel.OnClose -= OnHideIntroPanel;
        introPanel.CloseManual();
        introPanel.gameObject.SetActiveRecursively(false);
    }

    public void OnHideIntroPanel(string message)
    {
        // Runs when the panel closes itself. The state first advances to LocateMarker, which
        // slides the UI in, and only then does OnIntroComplete tell listeners the intro is done.
        introPanel.OnClose -= OnHideIntroPanel;
        introPanel.gameObject.SetActiveRecursively(false);
        currState = UIState.LocateMarker;

        if (OnIntroComplete != null)
        {
            OnIntroComplete();
        }
    }

    //------------------------------------------------------//
    //                        ANIMATION                     //
    //------------------------------------------------------//
    //======= SLIDE IN METHODS =======//
    private void SlideInBrackets()
    {
        SlideInBrackets(0.0f, false);
    }

    private void SlideInBrackets(float delay)
    {
        SlideInBrackets(delay, false);
    }

    /// <summary>
    /// Each slide action has three overloads, and the shorter ones pass delay 0 and skipAnim false.
    /// The objects are activated first so the tween or snap can be seen. Tweens run one second in
    /// local space with easeOutExpo, after the given delay.
    /// </summary>
    private void SlideInBrackets(float delay, bool skipAnim)
    {
        leftCameraBracket.gameObject.SetActiveRecursively(true);
        rightCameraBracket.gameObject.SetActiveRecursively(true);

        if (skipAnim == false)
        {
            iTween.MoveTo(leftCameraBracket.gameObject, iTween.Hash("position", leftBracketPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            iTween.MoveTo(rightCameraBracket.gameObject, iTween.Hash("position", rightBracketPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));  
        }
        else
        {
            leftCameraBracket.gameObject.transform.localPosition = leftBracketPosition;
            rightCameraBracket.gameObject.transform.localPosition = rightBracketPosition;
        }
    }

    private void SlideInBackButton()
    {
        SlideInBackButton(0.0f, false);
    }

    private void SlideInBackButton(float delay)
    {
        SlideInBackButton(delay, false);
    }

    /// <summary>
    /// Returns the back button to its Init position, either tweened or placed at once.
    /// </summary>
    private void SlideInBackButton(float delay, bool skipAnim)
    {
        backToCarriageButton.gameObject.SetActiveRecursively(true);

        if (skipAnim == false)
        {
            iTween.MoveTo(backToCarriageButton.gameObject, iTween.Hash("position", backToCarriageButtonPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }
        else
        {
            backToCarriageButton.gameObject.transform.localPosition = backToCarriageButtonPosition;
        }
    }

    private void SlideInHelpButton()
    {
        SlideInHelpButton(0.0f, false);
    }

    private void SlideInHelpButton(float delay)
    {
        SlideInHelpButton(delay, false);
    }

    /// <summary>
    /// Same pattern for the help button, ending at its Init position.
    /// </summary>
    private void SlideInHelpButton(float delay, bool skipAnim)
    {
        helpButton.gameObject.SetActiveRecursively(true);

        if (skipAnim == false)
        {
            iTween.MoveTo(helpButton.gameObject, iTween.Hash("position", helpButtonPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }
        else
        {
            helpButton.gameObject.transform.localPosition = helpButtonPosition;
        }
    }

    private void SlideInARInstructions()
    {
        SlideInARInstructions(0.0f, false);
    }

    private void SlideInARInstructions(float delay)
    {
        SlideInARInstructions(delay, false);
    }

    private void SlideInARInstructions(float delay, bool skipAnim)
    {
        // The marker images grow from half size to 0.75 over one second. With skipAnim they are
        // set straight to 0.75.
        Vector3 scale = new Vector3(0.75f, 0.75f, 0.75f);

        introMarkerImages.SetActiveRecursively(true);

        if (skipAnim == false)
        {
            introMarkerImages.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            iTween.ScaleTo(introMarkerImages, iTween.Hash("scale", scale, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }
        else
        {
            introMarkerImages.transform.localScale = scale;
        }
    }

    private void SlideInUI()
    {
        SlideInUI(0.0f, false);
    }

    private void SlideInUI(float delay)
    {
        SlideInUI(delay, false);
    }

    /// <summary>
    /// The brackets lag the buttons by 0.4 seconds: with delay 0 the buttons start at 0 and the
    /// brackets at 0.4. Marker images come in only while no marker is found, but the skipAnim path
    /// shows them either way.
    /// </summary>
    private void SlideInUI(float delay, bool skipAnim)
    {
        if (skipAnim == false)
        {
            SlideInBackButton(delay, skipAnim);
            SlideInHelpButton(delay, skipAnim);
            SlideInBrackets(delay + 0.4f, skipAnim);

            if (isARMArkerFound == false)
            {
                SlideInARInstructions(delay, skipAnim);
            }
        }
        else
        {
            SlideInBackButton(delay, skipAnim);
            SlideInHelpButton(delay, skipAnim);
            SlideInBrackets(delay, skipAnim);
            SlideInARInstructions(delay, skipAnim);
        }
    }

    //======= SLIDE OUT METHODS =======//
    private void SlideOutBackButton()
    {
        SlideOutBackButton(0.0f, false);
    }

    private void SlideOutBackButton(float delay)
    {
        SlideOutBackButton(delay, false);
    }

    private void SlideOutBackButton(float delay, bool skipAnim)
    {
        // Stopping tweens first keeps a still-running slide-in from fighting the slide-out. Only x
        // changes, to -150, so the button leaves horizontally at its recorded height.
        iTween.Stop(backToCarriageButton.gameObject);

        if (skipAnim == false)
        {
            Vector3 newPosition = backToCarriageButtonPosition;
            newPosition.x = -150.0f;
            iTween.MoveTo(backToCarriageButton.gameObject, iTween.Hash("position", newPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }
        else
        {
            Vector3 newPosition = backToCarriageButtonPosition;
            newPosition.x = -150.0f;
            backToCarriageButton.gameObject.transform.localPosition = newPosition;
        }
    }

    private void SlideOutBrackets()
    {
        SlideOutBrackets(0.0f, false);
    }

    private void SlideOutBrackets(float delay)
    {
        SlideOutBrackets(delay, false);
    }

    private void SlideOutBrackets(float delay, bool skipAnim)
    {
        // The left bracket goes to x = -360 and the right to x = 360, each keeping its recorded y
        // and z.
        iTween.Stop(leftCameraBracket.gameObject);
        iTween.Stop(rightCameraBracket.gameObject);

        if (skipAnim == false)
        {
            Vector3 newPosition = leftBracketPosition;
            newPosition.x = -360.0f;

            iTween.MoveTo(leftCameraBracket.gameObject, iTween.Hash("position", newPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        
            newPosition = rightBracketPosition;
            newPosition.x = 360.0f;

            iTween.MoveTo(rightCameraBracket.gameObject, iTween.Hash("position", newPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));  
        }
        else
        {
            Vector3 newPosition = leftBracketPosition;
            newPosition.x = -360.0f;
            leftCameraBracket.gameObject.transform.localPosition = newPosition;

            newPosition = rightBracketPosition;
            newPosition.x = 360.0f;
            rightCameraBracket.gameObject.transform.localPosition = newPosition;
        }
    }

    private void SlideOutHelpButton()
    {
        SlideOutHelpButton(0.0f, false);
    }

    private void SlideOutHelpButton(float delay)
    {
        SlideOutHelpButton(delay, false);
    }

    private void SlideOutHelpButton(float delay, bool skipAnim)
    {
        // The help button exits to x = 210 at its recorded height, after any running tween on it
        // is stopped.
        iTween.Stop(helpButton.gameObject);

        if (skipAnim == false)
        {
            Vector3 newPosition = helpButtonPosition;
            newPosition.x = 210.0f;

            iTween.MoveTo(helpButton.gameObject, iTween.Hash("position", newPosition, "time", 1.0f, "delay", delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        }
        else
        {
            Vector3 newPosition = helpButtonPosition;
            newPosition.x = 210.0f;
            helpButton.gameObject.transform.localPosition = newPosition;
        }
    }

    private void SlideOutARInstructions()
    {
        SlideOutARInstructions(0.0f, false);
    }

    private void SlideOutARInstructions(float delay)
    {
        SlideOutARInstructions(delay, false);
    }

    private void SlideOutARInstructions(float delay, bool skipAnim)
    {
        // The marker images are only stopped and hidden, with no tween in either case, so delay
        // has no effect.
        iTween.Stop(introMarkerImages);

        if (skipAnim == false)
        {  
            introMarkerImages.SetActiveRecursively(false);
        }
        else
        {
            introMarkerImages.SetActiveRecursively(false);
        }
    }

    private void SlideOutUI()
    {
        SlideOutUI(0.0f, false);
    }

    private void SlideOutUI(float delay)
    {
        SlideOutUI(delay, false);
    }

    private void SlideOutUI(float delay, bool skipAnim)
    {
        // All four parts leave together with the same delay. Unlike SlideInUI, no part is
        // staggered or skipped because of marker state.
        if (skipAnim == false)
        {
            SlideOutBackButton(delay, skipAnim);
            SlideOutHelpButton(delay, skipAnim);
            SlideOutBrackets(delay, skipAnim);
            SlideOutARInstructions(delay, skipAnim);
        }
        else
        {
            SlideOutBackButton(delay, skipAnim);
            SlideOutHelpButton(delay, skipAnim);
            SlideOutBrackets(delay, skipAnim);
            SlideOutARInstructions(delay, skipAnim);
        }
    }

    //------------------------------------------------------//
    //                    AR Marker Found                   //
    //------------------------------------------------------//
    public void OnARMarkerFound(bool found)
    {
        // Recorded first, because SlideInUI and the LocateMarker_Active branch read this flag
        // during the state change below.
        isARMArkerFound = found;

        // While Help is open the change waits: closing Help applies it (OnHideHelpPanel).
        if (currState == UIState.Help)
        {
            return;
        }

        // Outside Help, found = true shows the active layout and false returns to locating with
        // brackets and marker images.
        if (found == true)
        {
            currState = UIState.LocateMarker_Active;
        }
        else
        {
            currState = UIState.LocateMarker;
        }
    }

    //------------------------------------------------------//
    //                        Buttons                       //
    //------------------------------------------------------//
    public void OnBackButtonClick(GameObject go)
    {
        // Clicks are ignored while a transition or a camera dolly move is running.
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }

        // Both popups are closed manually, without running this class's close handlers, before the
        // inherited OnBack is invoked with "Augmented".
        HideIntroPanel();
        HideHelpPanel();

        if (OnBack != null)
        {
            OnBack("Augmented");
        }
    }

    public void OnHelpButtonClick(GameObject go)
    {
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }

        ShowHelpPanel();
    }

    //------------------------------------------------------//
    //                       HELP PANEL                     //
    //------------------------------------------------------//
    private void ShowHelpPanel()
    {
        // The state changes before the panel opens, so AR listeners are told to hide and the UI is
        // snapped off-screen first.
        currState = UIState.Help;

        AudioManager.Play("CameraBackButton");

        helpPanel.gameObject.SetActiveRecursively(true);
        helpPanel.OnClose += OnHideHelpPanel;
        helpPanel.text = "This is an Augmented Reality experience. Locate and point your device at the Cinderella Diamond Edition Blu-ray & DVD cover to experience the magic carriage!";
        helpPanel.Open("carriage_ar_help_panel", false); 
    }

    private void HideHelpPanel()
    {
        // As with the intro panel, unsubscribing before CloseManual stops OnHideHelpPanel from
        // running on a manual hide.
        helpPanel.OnClose -= OnHideHelpPanel;
        helpPanel.CloseManual();
        helpPanel.gameObject.SetActiveRecursively(false);
    }

    public void OnHideHelpPanel(string message)
    {
        // Runs when the help panel closes itself. The marker flag, possibly updated by
        // OnARMarkerFound while Help was open, chooses between LocateMarker and
        // LocateMarker_Active.
        helpPanel.OnClose -= OnHideHelpPanel;
        helpPanel.gameObject.SetActiveRecursively(false);

        if (isARMArkerFound == false)
        {
            currState = UIState.LocateMarker;
        }
        else
        {
            currState = UIState.LocateMarker_Active;
        }
    }

}
