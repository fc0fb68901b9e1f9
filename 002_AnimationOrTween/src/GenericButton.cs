/*
 * Caches the UIButton on the same object at Awake, next to optional sprite animations;
 * OnButtonClick restarts the background animation when one is assigned.
 */
using UnityEngine;

public class GenericButton : MonoBehaviour  {

	[HideInInspector]
	public UIButton uiButton;
	public GameObject bgSprite;
	public UISpriteAnimation bgSpriteAnim;
	public UISpriteAnimation sparkles;
	public UISpriteAnimation flourish;
	public UISprite buttonIcon;
	[HideInInspector]
	public bool isActive = true;

	private void Awake() {
		this.uiButton = GetComponent<UIButton>();
	}

	public void Init(int cat) {
	}

	public void DeInit() {

	}

	public void onEnter() {

	}

	public void onExit() {

	}

	public void OnButtonClick() {
		if(this.bgSpriteAnim != null)
			this.bgSpriteAnim.Reset();
	}
}
