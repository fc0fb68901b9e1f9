/*
 * Drives the wardrobe screen, whose back, select, remove, next and previous buttons slide on and
 * off screen with iTween, relative to the rest positions Init records. OnEnter activates the
 * screen and snaps the buttons off screen. Then, depending on wardrobeCount, it either slides in
 * the right buttons and wires their handlers, or shows an empty-wardrobe popup after one second.
 * Click handlers ignore input during a transition or camera dolly; otherwise they play a sound,
 * trigger the button's own response and report through ExtraEvent or OnBack. OnExit unhooks every
 * handler and deactivates the screen.
 */
using UnityEngine;


public class WardrobeGUI : GUIManager 
{	
#region Attributes

	public GenericButton 			nextOutfitButton;
	public GenericButton 			prevOutfitButton;
	public GenericButton 			selectOutfitButton;
	public GenericButton 			removeOutfitButton;
	public GenericButton 			backToDressButton;
	public UIPopupPanel				wardrobePopup;
	
	/// <summary>
	/// These rest positions are captured by Init, which must run before any hide or show, since
	/// every target position is built from them.
	/// </summary>
	private Vector3					backToDressButtonPosition;
	private Vector3					nextOutfitButtonPosition;
	private Vector3					prevOutfitButtonPosition;
	private Vector3					selectOutfitButtonPosition;
	private Vector3					removeOutfitButtonPosition;
	
	/// <summary>
	/// Number of saved outfits. OnEnter and ShowUI use it to decide which buttons appear, and it is
	/// reloaded from saved data after each removal.
	/// </summary>
	[HideInInspector]
	public int wardrobeCount = 0;
#endregion

#region MonoBehaviour
	public override void Init()
	{
		backToDressButtonPosition =  backToDressButton.transform.localPosition;
		nextOutfitButtonPosition =  nextOutfitButton.transform.localPosition;
		prevOutfitButtonPosition =  prevOutfitButton.transform.localPosition;
		selectOutfitButtonPosition =  selectOutfitButton.transform.localPosition;
		removeOutfitButtonPosition =  removeOutfitButton.transform.localPosition;
	}	

	public override void DeInit()
	{
	}
	
	public override void OnEnter()
	{
		gameObject.SetActiveRecursively(true);
		// Snapping everything off screen first gives ShowUI a fixed starting point for its
		// slide-in.
		HideUI(0, true);
		if(wardrobeCount > 0)
		{
			// The buttons slide in after 0.65 seconds; the next/previous pair slides in only when
			// there are at least two outfits.
			ShowUI(0.65f);
			//This is a smart wardrobe!
				// We should have back
			UIEventListener.Get(backToDressButton.gameObject).onClick += OnBackButtonClick;

                // We should have select
			UIEventListener.Get(selectOutfitButton.gameObject).onClick += OnSelectOutfitButtonClick;
                // We should have a removeoutfit
			UIEventListener.Get(removeOutfitButton.gameObject).onClick += OnRemoveOutfitButtonClick;

            // For example, one outfit wires back, select and remove only, while three outfits also
            // wire next and previous.
            if (wardrobeCount > 1)
            {
                    // We should have next and prev
				UIEventListener.Get(nextOutfitButton.gameObject).onClick += OnNextOutfitButtonClick;
				UIEventListener.Get(prevOutfitButton.gameObject).onClick += OnPrevOutfitButtonClick;
            }
            else
            {
                // Nope, no next/prev
            } 
		}
		else
		{    
            // Empty wardrobe
            // We should just have an exit button.
			HideUI();
			// Invoke calls the popup method by name one second later, once the 1-second slide-out
			// of the back and arrow buttons has run.
			Invoke("ShowEmptyWardrobePopup", 1.0f);
		}
	}
	
	public override void OnExit()
	{
		// The popup's OnClose handler is removed before CloseManual, because closing without
		// animation still raises OnClose, which would call OnBack again. Removing a delegate that
		// was never added does nothing, so all handlers are removed whether or not they were
		// wired.
		wardrobePopup.OnClose -= OnWardrobePopupClose;
		wardrobePopup.CloseManual();
		UIEventListener.Get(backToDressButton.gameObject).onClick -= OnBackButtonClick;
		UIEventListener.Get(nextOutfitButton.gameObject).onClick -= OnNextOutfitButtonClick;
		UIEventListener.Get(prevOutfitButton.gameObject).onClick -= OnPrevOutfitButtonClick;
		UIEventListener.Get(selectOutfitButton.gameObject).onClick -= OnSelectOutfitButtonClick;
		UIEventListener.Get(removeOutfitButton.gameObject).onClick -= OnRemoveOutfitButtonClick;

		gameObject.SetActiveRecursively(false);
	}
#endregion
	
#region Helpers
	private void HideUI()
	{
		HideUI(0, false);
	}
	
	private void HideUI(float delay)
	{
		HideUI(delay, false);
	}
	
	private void HideUI(float delay, bool skipAnim)
	{
		if (!skipAnim)
		{
			//HideButton
			Vector3 newPos = backToDressButtonPosition;
			// Each hidden position replaces one axis of the rest position in local space: back
			// moves to x = -150, and select and remove move to y = -100.
			newPos.x = -150.0f;
			iTween.MoveTo(backToDressButton.gameObject,iTween.Hash("position",newPos,"time",1.0f,"delay",delay,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
				
			//Next/Prev Button Hiding
			SlideOutPreNextButtons(delay, skipAnim);
			
			//Select Button
				newPos = selectOutfitButtonPosition;
				newPos.y = -100.0f;
			// Select and remove start 0.2 seconds after the back and arrow buttons.
			iTween.MoveTo(selectOutfitButton.gameObject,iTween.Hash("position",newPos,"time",1.0f,"delay",delay+0.2f,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
			
			// Remove outift
				newPos = removeOutfitButtonPosition;
				newPos.y = -100.0f;
			iTween.MoveTo(removeOutfitButton.gameObject,iTween.Hash("position",newPos,"time",1.0f,"delay",delay+0.2f,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else
		{
			Vector3 newPos = backToDressButtonPosition;
			newPos.x = -150.0f;
			backToDressButton.gameObject.transform.localPosition = newPos;
			
			//Next/Prev Button Hiding
			SlideOutPreNextButtons (delay, skipAnim);
			
			//Select Button
			newPos = selectOutfitButtonPosition;
			newPos.y = -100.0f;
			selectOutfitButton.gameObject.transform.localPosition = newPos;
			
			// Remove outfit
			newPos = removeOutfitButtonPosition;
			newPos.y = -100.0f;
			removeOutfitButton.gameObject.transform.localPosition = newPos;
		}
		
	}

	
	private void SlideInPreNextButtons()
	{
		SlideInPreNextButtons (0.0f, false);
	}
	
	private void SlideInPreNextButtons(float delay)
	{
		SlideInPreNextButtons (delay, false);
	}
	
	private void SlideInPreNextButtons(float delay, bool skipAnim)
	{
		// Slide-in activates both arrows first; slide-out leaves them active and only moves them
		// off screen.
		nextOutfitButton.gameObject.SetActiveRecursively(true);
		prevOutfitButton.gameObject.SetActiveRecursively(true);
		
		if (!skipAnim)
		{			
			iTween.MoveTo(nextOutfitButton.gameObject,iTween.Hash("position", nextOutfitButtonPosition,"time",1.0f,"delay",delay,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
			iTween.MoveTo(prevOutfitButton.gameObject,iTween.Hash("position", prevOutfitButtonPosition,"time",1.0f,"delay",delay,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else
		{
			nextOutfitButton.gameObject.transform.localPosition = nextOutfitButtonPosition;
			prevOutfitButton.gameObject.transform.localPosition = prevOutfitButtonPosition;
		}
		
	}
	
	private void SlideOutPreNextButtons()
	{
		SlideOutPreNextButtons(0.0f, false);
	}
	
	private void SlideOutPreNextButtons(float delay)
	{
		SlideOutPreNextButtons (delay, false);
	}
	
	private void SlideOutPreNextButtons(float delay, bool skipAnim)
	{
		if (!skipAnim)
		{
			Vector3 newPos = nextOutfitButtonPosition;
				// Next leaves to x = 150 and previous to x = -150, on opposite sides of the
				// screen.
				newPos.x = 150.0f;

			//Next
			iTween.MoveTo(nextOutfitButton.gameObject,iTween.Hash("position",newPos,"time",1.0f,"delay",delay,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));

			// Prev
				newPos = prevOutfitButtonPosition;
				newPos.x = -150.0f;
			iTween.MoveTo(prevOutfitButton.gameObject,iTween.Hash("position",newPos,"time",1.0f,"delay",delay,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else
		{
			//Next
			Vector3 newPos = nextOutfitButtonPosition;
			newPos.x = 150.0f;
			nextOutfitButton.gameObject.transform.localPosition = newPos;

			// Prev
			newPos = prevOutfitButtonPosition;
			newPos.x = -150.0f;
			prevOutfitButton.gameObject.transform.localPosition = newPos;
		}
	}

	private void ShowUI()
	{
		ShowUI(0,false);
	}	
	
	private void ShowUI(float delay)
	{
		ShowUI(delay,false);
	}
	
	private void ShowUI(float delay, bool skipAnim)
	{
		// Back, select and remove are activated here. The arrows are activated only by
		// SlideInPreNextButtons, when wardrobeCount is above 1.
		backToDressButton.gameObject.SetActiveRecursively(true);
		selectOutfitButton.gameObject.SetActiveRecursively(true);
		removeOutfitButton.gameObject.SetActiveRecursively(true);
		
		if (!skipAnim)
		{		
			iTween.MoveTo(backToDressButton.gameObject,iTween.Hash("position",backToDressButtonPosition,"time",1.0f,"delay",delay,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));

			if (wardrobeCount > 1)
			{
				// We should have next and prev
				SlideInPreNextButtons(delay, skipAnim);
			}
				
			iTween.MoveTo(selectOutfitButton.gameObject,iTween.Hash("position",selectOutfitButtonPosition,"time",1.0f,"delay",delay+0.2f,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
			iTween.MoveTo(removeOutfitButton.gameObject,iTween.Hash("position",removeOutfitButtonPosition,"time",1.0f,"delay",delay+0.2f,"islocal" ,true,"easetype",iTween.EaseType.easeOutExpo));
		}
		else
		{
			backToDressButton.gameObject.transform.localPosition = backToDressButtonPosition;
			
			if (wardrobeCount > 1)
			{
				// We should have next and prev
				SlideInPreNextButtons(delay, skipAnim);
			}
				
			selectOutfitButton.gameObject.transform.localPosition = selectOutfitButtonPosition;
			removeOutfitButton.gameObject.transform.localPosition = removeOutfitButtonPosition;
		}
	}
	#endregion
		
#region Handlers	
	
	private void ShowEmptyWardrobePopup()
	{
		ShowEmptyWardrobePopup("You haven't saved any outfits yet! Use the SAVE button on the wardrobe to save an outfit.");
	}

	private void ShowEmptyWardrobePopup(string popupText)
	{		
		// Both the entry path and the removal path come through here, so the buttons are sent off
		// screen before the popup opens.
		HideUI();
		wardrobePopup.text = popupText;
		// This subscription is one-shot: OnWardrobePopupClose removes it, and OnExit removes it if
		// the screen is left first.
		wardrobePopup.OnClose += OnWardrobePopupClose;
		wardrobePopup.Open();
	}
		
	private void OnWardrobePopupClose(string id)
	{
		wardrobePopup.OnClose -= OnWardrobePopupClose;

		// Leaving the empty wardrobe is reported with "Wardrobe", the same way as the back button.
		if (OnBack != null)
			OnBack("Wardrobe");
	}
		
	public void OnBackButtonClick(GameObject go)
	{
		if (TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;
		}

		// The button's own click response plays before OnBack is raised, and the back sound plays
		// after it.
		backToDressButton.OnButtonClick();

		if (OnBack != null)
		{							
			OnBack("Wardrobe");
		}

		AudioManager.Play("CameraBackButton");
	}
	
	public void OnNextOutfitButtonClick(GameObject go)
	{
		// If we're transitioning OR dollying, don't initate anything.
		if (TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;
		}

		// Each outfit handler plays its sound before the button response and ExtraEvent. The event
		// names tell listeners which action was asked for.
		AudioManager.Play("SelectDown");

		nextOutfitButton.OnButtonClick();
		
		if (ExtraEvent != null)
		{							
			ExtraEvent("Next Dress");
		}
	}
	
	public void OnPrevOutfitButtonClick(GameObject go)
	{
		// If we're transitioning OR dollying, don't initate anything.
		if (TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;
		}

		AudioManager.Play("SelectUp");

		prevOutfitButton.OnButtonClick();
		
		if (ExtraEvent != null)
		{							
			ExtraEvent("Prev Dress");
		}
	}
	
	public void OnSelectOutfitButtonClick(GameObject go)
	{	
		// If we're transitioning OR dollying, don't initate anything.
		if (TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;
		}

		AudioManager.Play("ChooseOutfit");

		selectOutfitButton.OnButtonClick();

		if (ExtraEvent != null)
		{							
			ExtraEvent("Select Dress");
		}
		
		// Choosing an outfit also leaves the wardrobe, after ExtraEvent has reported the choice.
		if (OnBack != null)
		{							
			OnBack("Wardrobe");
		}
	}

	public void OnRemoveOutfitButtonClick(GameObject go)
	{	
		// If we're transitioning OR dollying, don't initate anything.
		if (TransitionController.isTransitioning || CameraDolly.isTrucking) {
			return;
		}

		AudioManager.Play("TrashOutfit");

		removeOutfitButton.OnButtonClick();
		
		if (ExtraEvent != null)
		{							
			ExtraEvent("Remove Dress");
		}
		
		// The count is reloaded after ExtraEvent returns, so it reflects any outfit the listeners
		// removed. For example, going from 2 to 1 slides out and unhooks the arrows, going from 1
		// to 0 opens the removed-all popup, and going from 3 to 2 changes nothing.
		wardrobeCount = GameData.LoadDressConfigurations().Length;
		if (wardrobeCount == 0)
		{
			ShowEmptyWardrobePopup("You've removed all of your outfits! Design a new one and SAVE it to see it appear in the wardrobe.");
		}
		else if (wardrobeCount == 1)
		{
			SlideOutPreNextButtons();
		
			// The arrows are unhooked because one outfit leaves nothing to switch to; they stay
			// active but off screen.
			UIEventListener.Get(nextOutfitButton.gameObject).onClick -= OnNextOutfitButtonClick;
			UIEventListener.Get(prevOutfitButton.gameObject).onClick -= OnPrevOutfitButtonClick;
		}
	}
#endregion	
}
