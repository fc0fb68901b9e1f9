/*
 * Shows a popup made of a label, a background and a close button. Open enables these parts and
 * tweens the scale from 0.5 to 1. Close tweens back to 0.5, after which OnCloseAnimComplete hides
 * the parts and reports the close through OnClose. Subclasses hook in through _OnOpen/DidOpen,
 * _OnClick and _OnClose/DidClose. While the popup is open, a looping coroutine replays the close
 * button's sprite animation every 3 seconds.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIPopupPanel : MonoBehaviour {
	public Action<string>	OnClose;
	public UISlicedSprite 	background;
	public UIButton			closeButton;
	public UILabel			label;
	
	public bool				isOpen = false;
	
	public string text 
	{
		get {return label.text;} 
		set	{label.text = value;} 
	}
	
	public string textBoxID = string.Empty;
	
	private UISpriteAnimation	closeButtonAnim;
	private UIPanel				panel;
	
	protected virtual void Awake()
	{
		panel = GetComponent<UIPanel>();
		Init();
		// Awake hides the popup at once, so it starts closed. This already runs
		// OnCloseAnimComplete and raises OnClose.
		CloseManual();
	}
	
	void OnDisable()
	{
		StopButtonSheen();
	}
	
	void OnDestroy()
	{
		StopButtonSheen();
	}
	
	protected virtual void Init()
	{
		closeButtonAnim = closeButton.GetComponent<UISpriteAnimation>();
		StopButtonSheen();
	}

	protected virtual void OnClick(GameObject gObj)
	{		
		// If we're transitioning OR dollying, don't initate anything.
		if (TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;
		}
		
		// The handler is removed before closing, so a second click during the close tween does
		// nothing. _Open adds it again on the next opening.
		UIEventListener.Get(gObj).onClick -= OnClick;
		_OnClick(gObj);
		Close ();	
		
		AudioManager.Play("NineSliceConfirm");
	}
	
	internal virtual void _OnClick(GameObject gObj){}
	
	public void Open(){ Open(string.Empty, false, 0.0f); }	
	public void Open(string id){ Open(id, false, 0.0f); }
	/// <summary>
	/// Both auto-close variants without a delay argument close after 3 seconds.
	/// </summary>
	public void Open(string id, bool autoClose){ Open(id, autoClose, 3.0f); }
	
	public void Open(string id, bool autoClose, float closeDelay)
	{
		if (panel != null)
			panel.enabled = true;
		
		StartCoroutine(_Open(id, autoClose, closeDelay));
	}
	
	IEnumerator _Open(string id, bool autoClose, float closeDelay)
	{
		isOpen = true;
		
		if (!autoClose)
		{
			closeButton.GetComponent<UISprite>().enabled = true;
			closeButton.collider.enabled = true;
		}
		
		label.enabled = true;
		background.enabled = true;
		StartButtonSheen();
		
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Vector3 newScale = Vector3.one;
		
		iTween.ScaleTo(gameObject,iTween.Hash("scale",newScale,"time",0.35f,"delay",0,"easetype",iTween.EaseType.easeOutBack));
		
		AudioManager.Play("NineSliceAppear");
		
		if (!autoClose)
			UIEventListener.Get(closeButton.gameObject).onClick += OnClick;
		
		_OnOpen();
		DidOpen();
		if (autoClose)
		{
			yield return new WaitForSeconds(closeDelay);
			Close ();
		}
	}
	
	internal virtual void _OnOpen(){}
	protected virtual void DidOpen(){}
	
	public void CloseManual()
	{
		Vector3 newScale = new Vector3(0.5f, 0.5f, 0.5f);
		transform.localScale = newScale;
		Close (true);
	}
	
	public void Close(){ Close(false); }
	
	public void Close(bool skipAnim)
	{
		StopButtonSheen();
		
		if (!skipAnim)
		{	
			Vector3 newScale = new Vector3(0.5f, 0.5f, 0.5f);
			// iTween calls OnCloseAnimComplete by name when the tween ends, so that method must
			// keep its name.
			iTween.ScaleTo(gameObject,iTween.Hash("scale",newScale,"time",0.35f,"delay",0,"oncomplete","OnCloseAnimComplete","easetype",iTween.EaseType.easeInBack));
		}else
			OnCloseAnimComplete();
	}
	
	internal virtual void _OnClose(){}
	protected virtual void DidClose(){}
	
	public void OnCloseAnimComplete()
	{
		isOpen = false;
		
		closeButton.GetComponent<UISprite>().enabled = false;
		closeButton.collider.enabled = false;
	
		label.enabled = false;
		background.enabled = false;

		_OnClose();
		DidClose();

		if (OnClose != null)
			OnClose(textBoxID == string.Empty ? name : textBoxID);
	}
			
	private void StartButtonSheen()
	{
		StopCoroutine("ButtonSheen");
		StartCoroutine("ButtonSheen");

	}
	
	private void StopButtonSheen()
	{
		StopCoroutine("ButtonSheen");
	}
	
	IEnumerator ButtonSheen()
	{
		if (closeButtonAnim != null)
			closeButtonAnim.Reset();
				
		yield return new WaitForSeconds(3.0f);
		// The coroutine restarts itself by name so that StopCoroutine("ButtonSheen") can stop it.
		// Unity stops by name only those coroutines that were started with a string.
		StartCoroutine("ButtonSheen");
	}
}
