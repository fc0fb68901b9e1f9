/*
 * Starts a screen capture as soon as the scene begins and, when the capture finishes, opens the
 * email composer with the saved photo. It subscribes to the capture event only while enabled.
 */
using UnityEngine;
using System.Collections;

public class SocialShareTest : MonoBehaviour {

	public SocialShareController social;
	private void OnEnable () {
		// listen in!
		social.onScreenCaptureCompleted += ImageCaptured;
	}
	
	
	private void OnDisable () {
		// stop listening when we are disabled
		social.onScreenCaptureCompleted -= ImageCaptured;
	}
	
	private void ImageCaptured (Texture2D image) {
		SocialShareController.Instance.EmailPhoto();
		
	}
	
	private void PostedToFacebook () {
		SocialShareController.Instance.EmailPhoto();
	}
	
	private void Start () {
		
		SocialShareController.Instance.StartScreenCapture();
		
	}
	
	private IEnumerator TakeScreenShot() {
		
		yield return new WaitForSeconds(5);
		SocialShareController.Instance.StartScreenCapture();
	}
	
	private void Update () {
		
	}
}
