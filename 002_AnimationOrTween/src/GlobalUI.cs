/*
 * A GUIManager whose OnEnter and OnExit only activate or deactivate its whole object tree.
 */
using UnityEngine;

public class GlobalUI : GUIManager {

	public UIButton backButton;
	public UIButton invitationButton;

	public override void Init() {
	}
	public override void DeInit() {
	}

	public override void OnEnter() {
		gameObject.SetActiveRecursively(true);
	}

	public override void OnExit() {
		gameObject.SetActiveRecursively(false);
	}

	public void OnBackButtonClick(GameObject go) {
	}
}
