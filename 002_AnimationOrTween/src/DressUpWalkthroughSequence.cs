/*
 * Runs a scripted first-time walkthrough of the dress-up screen as a single coroutine. Run sets
 * the text of two popups and starts InitialSequence by name, and Cancel stops it by that same
 * name. The coroutine shows each popup and waits for it to close. It then reports the "Cue Bird"
 * phase and walks through four stages: dress, tiara, necklace and shoes. Each stage opens a menu
 * category for the player and waits until an item of the matching kind is chosen. One captured
 * flag carries every wait condition, so it is reset after each wait.
 */
using UnityEngine;
using System.Collections;

public class DressUpWalkthroughSequence : ScriptSequence
{
	public UIPopupPanel boutiqueOpen1;
	public UIPopupPanel boutiqueOpen2;
	public DressUpGUI selectionMenu;

	protected override void Init ()
	{
		base.Init ();
	}

	protected override void Deinit ()
	{
		base.Deinit ();
	}
	
	public override void Run ()
	{
		boutiqueOpen1.text = "Every princess needs a tiara, dress, necklace and shoes!  Tap the gems on the right to create your perfect princess outfit!";
		boutiqueOpen2.text = "Visit a participating Jalvavia store to unlock more outfits and continue your journey to the Royal Ball!";
		// Once GameData.IsPastDate reports that the given date has passed, the second popup's
		// message is replaced.
		if(GameData.IsPastDate(11, 1, 2012))
		{
			boutiqueOpen2.text = "All outfits are now unlocked!";
		}

		// The coroutine is started by its string name because Unity's StopCoroutine(string) in
		// Cancel only stops coroutines that were started that way.
		StartCoroutine("InitialSequence");
	}

	public override void Cancel ()
	{
		StopCoroutine("InitialSequence");
	}

	IEnumerator InitialSequence()
	{
		bool flag = false;
		// The lambda closes over the local flag, so a popup's OnClose sets it. Each yield return 0
		// waits one frame before the flag is checked again.
		System.Action<string> setFlag = s => { flag = true; };

		selectionMenu.SlideAllCustomizeBtnsOut(true, true);
		yield return new WaitForSeconds(1.2f);

		boutiqueOpen1.Open();
		boutiqueOpen1.OnClose += setFlag;
		while(!flag) { yield return 0; }
		// The handler is removed before the next wait, so a later close of this popup can't end
		// that wait.
		boutiqueOpen1.OnClose -= setFlag;
		flag = false;
		yield return new WaitForSeconds(0.4f);

		boutiqueOpen2.Open();
		boutiqueOpen2.OnClose += setFlag;
		while(!flag) { yield return 0; }
		boutiqueOpen2.OnClose -= setFlag;
		flag = false;
		
		PhaseCompleted("Cue Bird");
		yield return new WaitForSeconds(2f);

		#region Select a Dress
		selectionMenu.SlideCustomizeBtnIn(0);
		yield return new WaitForSeconds(1.2f);
		selectionMenu.EnableInteractions(true);
		// Opens the first category on the player's behalf, with interactions enabled only for that
		// call. Input then stays locked through the 0.7 s pause.
		selectionMenu.OnCustomizeBtnClick(0);
		selectionMenu.EnableInteractions(false);
		flag = false;
		yield return new WaitForSeconds(0.7f);
		
		selectionMenu.EnableInteractions(true);
		// Only a selection of the Dress kind ends the wait; items of other kinds are ignored while
		// input stays enabled.
		System.Action<System.Enum> menuItemSelected = item => { if((DressUpMenuItems) item == DressUpMenuItems.Dress) flag = true; };
		selectionMenu.MenuItemSelected += menuItemSelected;
		while(!flag) { yield return 0; }
		selectionMenu.EnableInteractions(false);
		flag = false;
		selectionMenu.MenuItemSelected -= menuItemSelected;
		#endregion

		#region Select a Tiara
		yield return new WaitForSeconds(1.7f);
		selectionMenu.SlideCustomizeBtnIn(1);
		yield return new WaitForSeconds(1.2f);
		selectionMenu.EnableInteractions(true);
		selectionMenu.OnCustomizeBtnClick(1);
		selectionMenu.EnableInteractions(false);
		flag = false;
		yield return new WaitForSeconds(0.7f);
		
		selectionMenu.EnableInteractions(true);
		// Reassigning the variable makes a new delegate that captures the same flag. The previous
		// delegate was removed first, since -= needs the instance that was added.
		menuItemSelected = item => { if((DressUpMenuItems) item == DressUpMenuItems.Tiara) flag = true; };
		selectionMenu.MenuItemSelected += menuItemSelected;
		while(!flag) { yield return 0; }
		// After each stage, SlideCustomizeBtnIn is called again for the buttons of all earlier
		// stages. After shoes, that means buttons 0 through 2.
		selectionMenu.SlideCustomizeBtnIn(0);
		selectionMenu.EnableInteractions(false);
		flag = false;
		selectionMenu.MenuItemSelected -= menuItemSelected;
		#endregion

		#region Select a Necklace
		yield return new WaitForSeconds(1.7f);
		selectionMenu.SlideCustomizeBtnIn(2);
		yield return new WaitForSeconds(1.2f);
		selectionMenu.EnableInteractions(true);
		selectionMenu.OnCustomizeBtnClick(2);
		selectionMenu.EnableInteractions(false);
		flag = false;
		yield return new WaitForSeconds(0.7f);
		
		selectionMenu.EnableInteractions(true);
		menuItemSelected = item => { if((DressUpMenuItems) item == DressUpMenuItems.Necklace) flag = true; };
		selectionMenu.MenuItemSelected += menuItemSelected;
		while(!flag) { yield return 0; }
		selectionMenu.SlideCustomizeBtnIn(0);
		selectionMenu.SlideCustomizeBtnIn(1);
		selectionMenu.EnableInteractions(false);
		flag = false;
		selectionMenu.MenuItemSelected -= menuItemSelected;
		#endregion

		#region Select shoes
		yield return new WaitForSeconds(1.7f);
		selectionMenu.SlideCustomizeBtnIn(3);
		yield return new WaitForSeconds(1.2f);
		selectionMenu.EnableInteractions(true);
		selectionMenu.OnCustomizeBtnClick(3);
		selectionMenu.EnableInteractions(false);
		flag = false;
		yield return new WaitForSeconds(0.7f);
		
		selectionMenu.EnableInteractions(true);
		menuItemSelected = item => { if((DressUpMenuItems) item == DressUpMenuItems.Shoes) flag = true; };
		selectionMenu.MenuItemSelected += menuItemSelected;
		while(!flag) { yield return 0; }
		selectionMenu.SlideCustomizeBtnIn(0);
		selectionMenu.SlideCustomizeBtnIn(1);
		selectionMenu.SlideCustomizeBtnIn(2);
		selectionMenu.EnableInteractions(false);
		flag = false;
		selectionMenu.MenuItemSelected -= menuItemSelected;
		#endregion
	}

	IEnumerator WaitOn<T>(System.Action<T> arg)
	{
		bool flag = false;
		System.Action<T> setFlag = item => { flag = true; };
		
		arg += setFlag;
		while(!flag) { yield return 0; }
		arg -= setFlag;
		flag = false;
	}
}
