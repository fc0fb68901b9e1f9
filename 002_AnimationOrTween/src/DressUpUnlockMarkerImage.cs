/*
 * Shows one marker image with a check mark. Init snaps it to the isFound state, and SetFound fades
 * the check mark in and dims the marker.
 */
using UnityEngine;

public class DressUpUnlockMarkerImage : MonoBehaviour {

	public GameObject checkMark;
	public UITexture checkMarkSprite;
	public UITexture markerImageSprite;
	[HideInInspector]
	public bool isFound;
	/// <summary>
	/// Dark grey tint used on a marker that has been found.
	/// </summary>
	private Color foundColor = new Color(0.3f,0.3f,0.3f,1.0f);


	private void Awake() {

	}

	public void Init() {
		if(checkMarkSprite != null) {
			if(!this.isFound) {
				checkMarkSprite.alpha = 0.0f;
				markerImageSprite.color = Color.white;
			}
			else {
				checkMarkSprite.alpha = 1.0f;
				markerImageSprite.color = foundColor;
			}
		}
	}

	/// <summary>
	/// Nothing changes, isFound included, when checkMarkSprite is unassigned. Color.white has alpha
	/// 1, so a check mark hidden by Init fades in over 0.4 s.
	/// </summary>
	public void SetFound() {
		if(checkMarkSprite != null) {
			this.isFound = true;
			TweenColor.Begin(this.checkMarkSprite.gameObject, 0.4f, Color.white);
			TweenColor.Begin(this.markerImageSprite.gameObject, 0.4f, foundColor);
		}
	}

	public void Reset() {

	}

	public void DeInit() {

	}

	public void onEnter() {

	}

	public void onExit() {

	}


}
