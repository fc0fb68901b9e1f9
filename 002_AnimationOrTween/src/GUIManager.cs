/*
 * Base class for screens. It holds callback fields that a screen raises and its owner subscribes
 * to, and maps Unity's lifecycle onto overridable hooks: Awake calls Init and OnDestroy calls
 * DeInit. OnEnter and OnExit are left for callers to invoke when a screen is shown or hidden.
 */
using UnityEngine;
using System;

public class GUIManager : MonoBehaviour {
	public Action<int> OnFocus;
	public Action<object> OnPrev;
	public Action<object> OnNext;
	public Action OnAccept;
	public Action ToggleAR;
	public Action<string> OnBack;
	public Action<string> ExtraEvent;
	public Action<int> OnMenu;
	public Action<Enum> MenuItemSelected;
	public Action<bool> OnToggleInvitationButton;
	public Action OnInvitationClosed;
	public Action OnClosePopups;

	[HideInInspector]
	public bool interactionsEnabled;
	[HideInInspector]
	public bool walkthroughMode;
	public bool DEBUG;

	void Awake() {
		Init();
	}

	public virtual void Init() {
	}

	public void OnDestroy() {
		DeInit();
	}

	public virtual void DeInit() {
	}

	public virtual void OnEnter() {

	}

	public virtual void OnExit() {

	}

	/// <summary>
	/// Only records the flag; subclasses decide what it blocks.
	/// </summary>
	public virtual void EnableInteractions(bool flag) {
		this.interactionsEnabled = flag;
	}

	public virtual void CloseInvitation() {}
	public virtual void OpenInvitation() {}
	public virtual void OpenInvitation(int revealSectionID) {}

}
