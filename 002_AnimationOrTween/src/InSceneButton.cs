/*
 * Turns a scene collider into a button. Each frame it raycasts every newly begun touch through cam
 * and raises OnPress at most once per frame on a hit, unless a transition or camera move is
 * underway.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class InSceneButton : MonoBehaviour {

	public System.Action OnPress;
	public Camera cam;
	private Collider _collider;
	public MeshRenderer sheen;
	public MeshRenderer icon;

	private void Awake() {
		this._collider = collider;
	}

	/// <summary>
	/// Hides MonoBehaviour.enabled so the sheen and icon renderers turn on and off with the button.
	/// </summary>
	new public bool enabled {
		get {
			return base.enabled;
		}
		set {
			base.enabled = value;
			if(sheen)sheen.enabled = value;
			if(icon)icon.enabled = value;
		}
	}

	void Update () {
		if(!this.cam.enabled) return;
		bool hitThis = false;
		foreach(Touch touch in Input.touches) {
			if(touch.phase == TouchPhase.Began) {
				RaycastHit hit;
				Ray ray = this.cam.ScreenPointToRay(touch.position);
				// Limited to cam's far plane and culling mask, so a nearer collider on those
				// layers blocks this one.
				if(Physics.Raycast(ray, out hit, this.cam.farClipPlane, this.cam.cullingMask)) {
					if(hit.collider == this._collider) {
						hitThis = true;
					}
				}
			}
		}
		if(hitThis) {
			if(!TransitionController.isTransitioning && !CameraDolly.isTrucking)
				if(this.OnPress != null) this.OnPress();
		}
	}
}
