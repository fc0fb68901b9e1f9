/*
 * Adds a second button to the popup. _OnOpen shows and wires it, and a click on either button
 * unhooks both. The close button closes with the usual animation. The second button hides every
 * part at once, runs the _OnSecondButton/DidSecondButton hooks and passes the GameObject's name to
 * OnSecondButton.
 */
using UnityEngine;
using System;

public class UIPopupPanel_2Options : UIPopupPanel
{
	public Action<string>	OnSecondButton;
	public UIButton secondButton;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void OnClick (GameObject gObj)
	{
		// Unlike the base OnClick, this has no transition or dolly check and plays no confirm
		// sound.
		UIEventListener.Get(secondButton.gameObject).onClick -= OnClick;
		UIEventListener.Get(closeButton.gameObject).onClick -= OnClick;
		
		if (gObj == closeButton.gameObject)
		{
			Close ();
		}else if (gObj == secondButton.gameObject)
		{
			SecondButton();
		}
	}
	
	private void SecondButton()
	{
		secondButton.GetComponent<UISprite>().enabled = false;
		secondButton.collider.enabled = false;
	
		closeButton.GetComponent<UISprite>().enabled = false;
		closeButton.collider.enabled = false;
	
		label.enabled = false;
		background.enabled = false;
		
		_OnSecondButton();
		DidSecondButton();

		if (OnSecondButton != null)
			OnSecondButton(name);
	}
	
	internal virtual void _OnSecondButton(){}
	protected virtual void DidSecondButton(){}
			
	internal override void _OnOpen ()
	{
		// The second button is shown and wired each time the popup opens. OnClick removes the
		// handler again.
		secondButton.GetComponent<UISprite>().enabled = true;
		secondButton.collider.enabled = true;
		UIEventListener.Get(secondButton.gameObject).onClick += OnClick;
	}
		
	internal override void _OnClose ()
	{
		secondButton.GetComponent<UISprite>().enabled = false;
		secondButton.collider.enabled = false;
	}
	
}
