/*
 * Runs a camera-based photo booth. A camera slides along startNode's forward axis between two
 * points maxDistance in front of and behind it; zoom buttons move a normalized position along that
 * line and Update eases the camera toward it. Fading in OPEN_PHOTO_OP turns the AR camera on and,
 * once faded out, subscribes the GUI and screen-capture handlers; fading in CLOSE_PHOTO_OP removes
 * them and turns the camera off. Snapping asks for a screen capture, and when it arrives the
 * snapshot is shown scaled and the GUI switches to its share state.
 */
using UnityEngine;
using System.Collections;

public class PhotoOpLogic : SceneLogic
{
    public const string OPEN_PHOTO_OP = "OPEN_PHOTO_OP";

    public const string CLOSE_PHOTO_OP = "CLOSE_PHOTO_OP";

    public MeshRenderer tint;

    public SocialShareController social;

    public PhotoOpGUI gui;

    public Camera cam;

    public QCARBehaviour qcar;

    public float maxDistance;

    /// <summary>
    /// 0 is the point in front of startNode (_maxClose) and 1 the point behind it (_maxFar).
    /// </summary>
    private float _normalizedPositon;

    /// <summary>
    /// Fraction of the whole path moved per zoom step.
    /// </summary>
    public float zoomPercent;

    /// <summary>
    /// This should have its position and forward set such that you will be looking 
    /// at a proper position on the mirror.
    /// </summary>
    public Transform startNode;

    /// <summary>
    /// Initial value of _normalizedPositon, from 0 to 1.
    /// </summary>
    public float startPercent;

    private Vector3 _startPosition;

    private Vector3 _maxClose;

    private Vector3 _maxFar;

    #region Lock variables
    /// <summary>
    /// True for one second after a web view opens; taps during that time are dropped, not queued.
    /// </summary>
    private bool _webLinkLocked;
    #endregion

    /// <summary>
    /// Fraction of the remaining distance covered per second in Update.
    /// </summary>
    public float lerpSpeed;

    protected override void Init()
    {
        // Without startNode nothing is set up and the transition handlers are never subscribed.
        if (startNode == null)
        {
            Debug.LogWarning("Photo Op has not been properly set up.");
            return;
        }

        tint.enabled = false;

        // Example: maxDistance 2 puts _maxClose 2 units along startNode's forward and _maxFar 2
        // units behind it; startPercent 0.5 then starts the camera exactly on startNode.
        _maxClose = startNode.position + (startNode.forward * maxDistance);
        _maxFar = startNode.position - (startNode.forward * maxDistance);

        // set up the cam's forward and position

        cam.transform.forward = startNode.forward;
        _normalizedPositon = startPercent;
        _startPosition = GetPosition();
        // Placed directly at the start point so Update doesn't ease in from wherever the camera
        // was.
        cam.transform.position = _startPosition;

        TransitionController.TransitionBegan += OnTransitionBegan;
        TransitionController.TransitionEnded += OnTransitionEnded;
    }

    protected override void Deinit()
    {
        // Resets the bypass in case the scene is destroyed while the photo op is open.
        QCARManager.bypass = false;
        TransitionController.TransitionBegan -= OnTransitionBegan;
        TransitionController.TransitionEnded -= OnTransitionEnded;
    }

    #region Transition Callbacks
    private void OnTransitionBegan(string id, TransitionController.TransitionState state)
    {
        switch (id)
        {
            case OPEN_PHOTO_OP:
                if (state == TransitionController.TransitionState.In)
                {

                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
            case CLOSE_PHOTO_OP:
                // Handlers are removed as soon as the closing fade starts, so buttons pressed
                // during the fade aren't acted on.
                if (state == TransitionController.TransitionState.In)
                {
                    // we are leaving the photo op, so stop listening
                    social.onScreenCaptureCompleted -= OnCapture;
                    gui.OnBack -= OnBack;
                    gui.OnZoom -= OnZoom;
                    gui.OnEmail -= OnEmail;
                    gui.OnWebLink -= OnWebLink;
                    gui.OnSnap -= Capture;

                }
                else if (state == TransitionController.TransitionState.Out)
                {
                }
                break;
        }
    }

    private void OnTransitionEnded(string id, TransitionController.TransitionState state)
    {
        Debug.LogWarning("This is firing 3 times after we transition into the mirror!");
        switch (id)
        {
            case OPEN_PHOTO_OP:
                if (state == TransitionController.TransitionState.In)
                {
                   

                    cam.enabled = true;
                    QCARManager.bypass = true;
                    // Copies the AR camera's projection so this camera's view lines up with the AR
                    // camera's.
                    cam.projectionMatrix = qcar.camera.projectionMatrix;
                    qcar.enabled = true;
                    TransitionController.FadeOut(OPEN_PHOTO_OP, 1f);

                }
                else if (state == TransitionController.TransitionState.Out)
                {
                    // the photo op is now showing, so start listening; each handler is dropped
                    // first, so it is listening once however often this fires or Open ran
                    social.onScreenCaptureCompleted -= OnCapture;
                    social.onScreenCaptureCompleted += OnCapture;
                    Debug.LogWarning("This is firing 2 times when you zoom into the mirror!");
                    gui.OnBack -= OnBack;
                    gui.OnBack += OnBack;
                    gui.OnZoom -= OnZoom;
                    gui.OnZoom += OnZoom;
                    gui.OnEmail -= OnEmail;
                    gui.OnEmail += OnEmail;
                    gui.OnWebLink -= OnWebLink;
                    gui.OnWebLink += OnWebLink;
                    gui.OnSnap -= Capture;
                    gui.OnSnap += Capture;
                }
                break;
            case CLOSE_PHOTO_OP:
                if (state == TransitionController.TransitionState.In)
                {
                    // Shut down while the screen is covered, after which the fade reveals the
                    // scene again.
                    cam.enabled = false;
                    QCARManager.bypass = false;
                    qcar.enabled = false;
                    TransitionController.FadeOut(CLOSE_PHOTO_OP, 1f);

                }
                else if (state == TransitionController.TransitionState.Out)
                {

                }
                break;
        }
    }
    #endregion

    public void OnBack(string id)
    {
        Debug.Log("back was pressed. " + id);
        // Only the back action with id "PhotoOp" hides the tint that OnCapture showed.
        if (id == "PhotoOp")
        {
            tint.enabled = false;
        }
    }

    private Vector3 GetPosition()
    {
        // Lerp clamps its t, and OnZoom keeps the value within 0..1 anyway.
        return Vector3.Lerp(_maxClose, _maxFar, _normalizedPositon);
    }

    public void OnZoom(int inOut)
    {
        Debug.Log(inOut);
        // Example: zoomPercent 0.2 at position 0.9 with inOut 1 gives 1.1, clamped to 1, the far
        // end; inOut -1 moves toward the close end.
        _normalizedPositon = Mathf.Clamp(_normalizedPositon + zoomPercent * inOut, 0, 1);
    }

    public void OnEmail()
    {
        // The body uses HTML line breaks, so the mail is marked as HTML.
        social.EmailIsHTML = true;
        social.EmailSubject = "Cytera Princess - Royal Ball!";
        social.EmailBody = "Check out this picture from the Cytera Princess Royal Ball app! <br/> <br/> Download the app by searching for Cytera Princess Royal Ball on iTunes or Google Play, then visit participating Jalvavia stores to unlock more outfits and additional content!";
        social.EmailPhoto();
    }

    public void OnWebLink(string url)
    {
        Debug.Log("OnWebLink");
        if (!_webLinkLocked)
        {
            _webLinkLocked = true;
            EtceteraAndroid.showWebView("TITLE GOES HERE", url);
            StartCoroutine(UnlockWebLink());
        }
    }

    IEnumerator UnlockWebLink()
    {
        yield return new WaitForSeconds(1f);
        _webLinkLocked = false;
    }

    void Update()
    {
        // Moves deltaTime × lerpSpeed of the remaining gap each frame, e.g. about a tenth at 60
        // fps with lerpSpeed 6; once that product reaches 1 the camera snaps to the target.
        cam.transform.position = Vector3.Lerp(cam.transform.position, GetPosition(), Time.deltaTime * lerpSpeed);
    }

    public void Open()
    {
        Debug.LogWarning("SHOULDN'T BE CALLING THIS ANYMORE. EVENTS WILL SORT THIS OUT FOR US!");
        Debug.Log("opening photo op");
        // These handlers are the same ones the transition's Out end adds; it drops them first,
        // so calling this as well still leaves each registered once.
        social.onScreenCaptureCompleted += OnCapture;
        Debug.LogWarning("ADDED AGAIN!!");
        gui.OnBack += OnBack;
        gui.OnZoom += OnZoom;
        gui.OnEmail += OnEmail;
        gui.OnWebLink += OnWebLink;
        gui.OnSnap += Capture;
        cam.enabled = true;
        QCARManager.bypass = true;
        cam.projectionMatrix = qcar.camera.projectionMatrix;
        qcar.enabled = true;
    }

    public void Close()
    {
        Debug.LogWarning("SHOULDN'T BE CALLING THIS ANYMORE. EVENTS WILL SORT THIS OUT FOR US!");
        social.onScreenCaptureCompleted -= OnCapture;
        gui.OnBack -= OnBack;
        gui.OnZoom -= OnZoom;
        gui.OnEmail -= OnEmail;
        gui.OnWebLink -= OnWebLink;
        gui.OnSnap -= Capture;
        cam.enabled = false;
        QCARManager.bypass = false;
        qcar.enabled = false;
    }

    public void Capture()
    {
        Debug.Log("capture");
        // Capture goes through the singleton instance, and the result arrives via
        // onScreenCaptureCompleted on the social field, which OnCapture handles.
        SocialShareController.Instance.StartScreenCapture();
    }

    private void OnCapture(Texture2D screenCap)
    {
        Debug.Log("capture took place");
        gui.snapshot.material.SetTexture("_MainTex", screenCap);
        // 30 % of the screen size, e.g. 576 × 324 on a 1920 × 1080 screen.
        gui.snapshot.transform.localScale = GetPhotoSize();

        gui.currState = PhotoOpGUI.UIState.Share;
        tint.enabled = true;
    }

    private Vector3 GetPhotoSize()
    {
        return new Vector3(Screen.width * 0.3f, Screen.height * 0.3f, 1f);
    }

    private void OnShare()
    {

    }

    void OnDrawGizmos()
    {
        // Also runs in the editor where Init hasn't run, so the end points are recomputed from
        // startNode rather than read from _maxClose and _maxFar.
        if (!startNode)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(startNode.position + (startNode.forward * maxDistance), 0.1f);
        Gizmos.DrawWireSphere(startNode.position - (startNode.forward * maxDistance), 0.1f);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(Vector3.Lerp(startNode.position + (startNode.forward * maxDistance),
                                           startNode.position - (startNode.forward * maxDistance),
                                           startPercent),
                              0.1f);
    }
}
