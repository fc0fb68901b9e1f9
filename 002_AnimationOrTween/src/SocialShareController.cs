/*
 * Captures the screen to a numbered PNG in persistent storage. After timed delays it saves the
 * picture to the Android gallery and hands the texture to onScreenCaptureCompleted. It also opens
 * an email composer with that file attached. The component makes itself reachable as a singleton
 * in Awake. _isCapturing blocks overlapping captures from StartScreenCapture until a notification
 * or a load failure clears it, and AndroidEmailLock ignores repeated email requests for about a
 * second.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

public class SocialShareController : MonoBehaviour {
	
	#region Classes
	#endregion
	
	#region Static Public Variables
	#endregion
	
	#region Static Public Functions
	#endregion
	
	#region Static Private Variables
	
	//singleton
	private static SocialShareController _instance;
	
	#endregion
	
	#region Delegates
	#endregion
	
	#region Static Properties
	
	/// <summary>
	/// Singleton accessor for SocialShareController
	/// </summary>
	public static SocialShareController Instance {
		get {
			// Callers get null and a warning until some instance has run Awake.
			if(_instance == null) {
				Debug.LogWarning("An instance of SocialShareController was not found. Try running application through the Main scene.");
				return null;
			}
			
			return _instance;
		}
	}
	
	#endregion
	
	#region Static Private Functions
	
	#endregion

	#region Public Variables
	
	public string FBid = string.Empty;
	public bool EmailIsHTML = false;

	public string ScreenShotFilename = string.Empty;

	public string FacebookImageMessage = string.Empty;
	public string FacebookFailTitle = string.Empty;
	public string FacebookFailMessage = string.Empty;
	public string FacebookFailButtonTitle = string.Empty;
	public string FacebookSuccessTitle = string.Empty;
	public string FacebookSuccessMessage = string.Empty;
	public string FacebookSuccessButtonTitle = string.Empty;
	public string EmailToAddress = string.Empty;
	public string EmailSubject = string.Empty;
	public string EmailBody = string.Empty;
	
	public bool AutoLogoutOnFacebookImagePostSuccess = true;
	
	public Action<Texture2D> onScreenCaptureCompleted; // return the Texture2D of the screen grab operationKey
	public Action<string>  onSocialError; // returns the error in string format if there was an error in the Social operation, such as trying to post on Facebook, etc.
	public Action onFacebookPostSuccess; // called after a image has been posted to Facebook.
	
	public bool iPad3HalfRes;
	private bool isIPAD3;
	private bool isSlowDevice = false;
	
	#endregion
	
	#region Private Variables
	
	private string _pathToImage = string.Empty;
	
	private Texture2D screenCap;
	private byte[] imageRaw;
	private bool _isCapturing;
	private bool _facebookIsSignedIn;
	private bool AndroidEmailLock = false;
	private int AndroidPhotoIterator = 0;
	private bool fbOff = true;
	private bool firstRun = true;
	
	#endregion
	
	#region Lifecycle
	
	private void Awake()
	{
		// If several instances exist, the one whose Awake ran last is returned.
		_instance = this;
		
		if (FBid != string.Empty) {
			fbOff=false;
		} else {
			Debug.Log ("Not Initing Facebook, are you sure?");
		}
		
		// Restoring the counter keeps file names climbing across sessions instead of overwriting
		// earlier photos.
		AndroidPhotoIterator = PlayerPrefs.GetInt("PhotoNumber",0);
		// In the code shown this is the only assignment, so the longer delays and the progress
		// dialog are always used.
		isSlowDevice = true;
		
	}

	#endregion
	
	#region Public Functions
	
	public void StartScreenCapture() {
		if( !_isCapturing ) {
			_isCapturing = true;
			StartCoroutine( CompleteScreenCapture() );
		}
	}
	
	#endregion
	
	#region Private Functions
	
	private void OnEnable()
	{
	}


	private void OnDisable()
	{
	}
	
	private IEnumerator CompleteScreenCapture()
	{
		// ReadPixels has to wait until the frame has finished rendering, or it reads an incomplete
		// image.
		yield return new WaitForEndOfFrame();
		
		// The previous capture is released before the new one replaces it.
		if (screenCap)
			Destroy(screenCap);
		// RGB24 with no mipmaps: the capture has no alpha and is full screen size.
		screenCap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenCap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		screenCap.Apply();
		
		imageRaw = screenCap.EncodeToPNG();
		AndroidPhotoIterator++;
		// Example: if the stored counter was 3, this writes RoyalBall_PhotoOp4.png and stores 4.
		_pathToImage = Path.Combine(Application.persistentDataPath,"RoyalBall_PhotoOp" + AndroidPhotoIterator + ".png");
		
		File.WriteAllBytes(_pathToImage, imageRaw);
		PlayerPrefs.SetInt("PhotoNumber",AndroidPhotoIterator);
		
		StartCoroutine(DelayStoreImage());
		
	}
	
	private void StoreRawImage() {
	    
		imageRaw = screenCap.EncodeToPNG();
		StartCoroutine(DelayStoreImage());
	}
	
	private IEnumerator DelayStoreImage() {
		
		// With isSlowDevice true, a loading dialog shows and the gallery save waits 5 seconds,
		// then 4 more follow, about 9 seconds in all.
		if(isSlowDevice || isIPAD3) {
			EtceteraAndroid.showProgressDialog("","Loading");
			yield return new WaitForSeconds(5f);
		} else {
			yield return new WaitForSeconds(2f);
		}
		
		EtceteraAndroid.saveImageToGallery(_pathToImage, "Royal Ball Photo");
		
		if(isSlowDevice || isIPAD3) {
			yield return new WaitForSeconds(4f);
		} else {
			yield return new WaitForSeconds(2f);
		}
		
		Debug.Log("Is Not iPad3, and not resizing");
		// The resize path needs both flags true. With isSlowDevice true and isIPAD3 false,
		// SaveImageAndNotify runs.
		if(!isSlowDevice || !isIPAD3) {
			SaveImageAndNotify();
		} else {
			ResizeImageAndNotify();
		}
		
	}
	
	private void SaveImageAndNotify() {
		// Cleared before the callback, so a listener can start another capture at once.
		_isCapturing = false;
		
		if( onScreenCaptureCompleted != null )
			onScreenCaptureCompleted(screenCap);
		
		if(isIPAD3 || isSlowDevice) {
			// Hides the dialog that DelayStoreImage opened under the same condition.
			EtceteraAndroid.hideProgressDialog();
		}
	}
	
	private void ResizeImageAndNotify() {
		StartCoroutine(DelayNotification());
		
	}
	
	public Texture2D GetScreenCapImage() {
		return screenCap;
	}
	
	
	public void PostToFacebook()
	{
		StartCoroutine(CheckFacebookLogin());
		
	}
	
	private void OnFacebookLoggedIn()
	{
		PostImageToFacebook();
	}


	public void LogoutFacebook()
	{
	}
	
	private void PostImageToFacebook()
	{
	}
	
	private IEnumerator CheckFacebookLogin() {
		//check if player is already Logged In to FB;
		yield return new WaitForEndOfFrame();
		
		if(!_facebookIsSignedIn) {
			string[] permissions = { "publish_actions", "user_games_activity" };
		} else {
			LogoutFacebook();
			
			StartCoroutine(DelayedLogin());
		}
		
	}
	
	private IEnumerator DelayedLogin() {
		yield return new WaitForEndOfFrame();
		string[] permissions = { "publish_actions", "user_games_activity" };
	}
	
	public void EmailPhoto()
	{
		if (!AndroidEmailLock){
			
			
			AndroidEmailLock = true;
			
			// On Android 2.2 and 2.3 a toast is shown first and the composer opens 3 seconds
			// later.
			if (SystemInfo.operatingSystem.StartsWith("Android OS 2.2") || SystemInfo.operatingSystem.StartsWith("Android OS 2.3")) {
				
				EtceteraAndroid.showToast("This device may require you to manually attach this image if you select to share with Gmail.",false);
				StartCoroutine(DelayEmailComposer());
			} else {
				// Attaches the last file written; before any capture the path is empty.
				EtceteraAndroid.showEmailComposer( EmailToAddress, EmailSubject, EmailBody,EmailIsHTML , _pathToImage );
				StartCoroutine(StopMultipleEmailsFromBeingCalled());
			}
			
			
			
		}
		
	}
	
	private IEnumerator DelayEmailComposer() {
		yield return new WaitForSeconds(3f);
		EtceteraAndroid.showEmailComposer( EmailToAddress, EmailSubject, EmailBody,EmailIsHTML , _pathToImage );
		StartCoroutine(StopMultipleEmailsFromBeingCalled());
	}
	
	
	/// <summary>
	/// Clears the lock one second after the composer opens; email requests in between are ignored.
	/// </summary>
	private IEnumerator StopMultipleEmailsFromBeingCalled() {
		yield return new WaitForSeconds(1f);
		AndroidEmailLock = false;
	}
	
	
	private IEnumerator DelayEmail() {
		
		yield return new WaitForSeconds(2f);
		
	}
	/// <summary>
	/// A non-null error goes to onSocialError; otherwise onFacebookPostSuccess is raised.
	/// </summary>
	private void completionHandler(string error, object result)
	{
		if(error != null) {
			if( onSocialError != null )
				onSocialError(error);
		} else {
			if( onFacebookPostSuccess != null )
				onFacebookPostSuccess();
		}
	}
	
	
	/// <summary>
	/// The texture passed in is not used; after 3 seconds listeners receive screenCap.
	/// </summary>
	public void ResizedTextureLoaded(Texture2D texture) {
		StartCoroutine(DelayNotification());
	}
	
	private IEnumerator DelayNotification() {
		yield return new WaitForSeconds(3f);
		SaveImageAndNotify();
	}	
	
	public void TextureLoadFailed(string error) {
		
		string[] buttons = { "OK" };
		
		// Lets a new capture start, without notifying onScreenCaptureCompleted.
		_isCapturing = false;
	}
	
	private void Start () {
		
	}
	
	private void Update () {
		
	}
	#endregion
}
