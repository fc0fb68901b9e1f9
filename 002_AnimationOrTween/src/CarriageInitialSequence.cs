/*
 * Runs a guided first-use sequence for the carriage menu as a coroutine. It hides the customize
 * buttons, shows two popups in turn and waits for each to close, then starts an augmentation and a
 * bird animation. For buttons 0, 1 and 2 it then slides the button in, clicks it from code and
 * waits until the user picks Wheels, Body and Top respectively. Run sets the popup texts and
 * starts the coroutine by name, and Cancel stops it by that same name; one local flag, set by
 * short-lived handler lambdas, gates every wait.
 */
using System.Collections;
using BrariLio;
using UnityEngine;

public class CarriageInitialSequence : ScriptSequence
{

    public UIPopupPanel carriageOpen1;
    public UIPopupPanel carriageOpen2;
    public CarriageGUI selectionMenu;

    public AnimationController bird;

    public BARAugmentation augmentation;

    protected override void Init()
    {
        base.Init();
    }

    protected override void Deinit()
    {
        base.Deinit();
    }

    public override void Run()
    {
        carriageOpen1.text = "Your dream carriage will take you \n to the Royal Ball!  Build it now by tapping the gems on the right.";
        carriageOpen2.text = "Locate and scan the Cinderella Diamond Edition Blu-ray & DVD cover from a participating Jalvavia store to experience the magic carriage!";
        // Started by string so that StopCoroutine with the same string in Cancel can stop it; a
        // coroutine started from an IEnumerator is not stopped that way.
        StartCoroutine("InitialSequence");
    }

    public override void Cancel()
    {
        StopCoroutine("InitialSequence");
    }

    IEnumerator InitialSequence()
    {
        bool flag = false;

        // One delegate instance serves both popups, so each -= removes exactly the handler that
        // was added.
        System.Action<string> setFlag = (s) => { flag = true; };

        selectionMenu.SlideAllCustomizeBtnsOut(true, true);

        yield return new WaitForSeconds(1.2f);

        carriageOpen1.Open();

        carriageOpen1.OnClose += setFlag;

        // Polls once per frame until the popup's OnClose has fired.
        while (!flag)
            yield return 0;

        carriageOpen1.OnClose -= setFlag;

        // Reset before the next wait, otherwise the following loop would exit at once.
        flag = false;

        yield return new WaitForSeconds(0.4f);

        carriageOpen2.Open();

        carriageOpen2.OnClose += setFlag;

        while (!flag)
            yield return 0;

        carriageOpen2.OnClose -= setFlag;

        flag = false;

        augmentation.ShowSpecific(3);
        bird.Play("BB_DR_intro1");

        yield return new WaitForSeconds(1f);

        selectionMenu.SlideCustomizeBtnIn(0);

        yield return new WaitForSeconds(1.2f);

        // Interactions are on only for the click made from code, stay off through the 0.7 s pause,
        // and are switched on again before waiting for the user's pick.
        selectionMenu.EnableInteractions(true);

        selectionMenu.OnCustomizeBtnClick(0);

        selectionMenu.EnableInteractions(false);

        flag = false;

        yield return new WaitForSeconds(0.7f);

        selectionMenu.EnableInteractions(true);

        // Only the Wheels item ends this wait; any other selection leaves flag false and the loop
        // keeps polling.
        System.Action<System.Enum> menuItemSelected =
        (item) => {
            CarriageMenuItems carriageitem = (CarriageMenuItems)item;

            if (carriageitem == CarriageMenuItems.Wheels)
                flag = true;

        };

        selectionMenu.MenuItemSelected += menuItemSelected;

        while (!flag)
            yield return 0;

        selectionMenu.EnableInteractions(false);

        flag = false;

        // Must be removed before the variable is reassigned below, because -= needs the same
        // delegate instance that was added; otherwise the Wheels handler would stay subscribed.
        selectionMenu.MenuItemSelected -= menuItemSelected;

        yield return new WaitForSeconds(1.85f);

        selectionMenu.SlideCustomizeBtnIn(1);

        yield return new WaitForSeconds(1.2f);

        selectionMenu.EnableInteractions(true);

        selectionMenu.OnCustomizeBtnClick(1);

        selectionMenu.EnableInteractions(false);

        flag = false;

        yield return new WaitForSeconds(0.7f);

        selectionMenu.EnableInteractions(true);

        menuItemSelected =
        (item) =>
            {
                CarriageMenuItems carriageitem = (CarriageMenuItems)item;

                if (carriageitem == CarriageMenuItems.Body)
                    flag = true;
            };

        selectionMenu.MenuItemSelected += menuItemSelected;

        while (!flag)
            yield return 0;

        // Button 0 is slid in again once the Body pick is made.
        selectionMenu.SlideCustomizeBtnIn(0);

        selectionMenu.EnableInteractions(false);

        flag = false;

        selectionMenu.MenuItemSelected -= menuItemSelected;

        yield return new WaitForSeconds(1.85f);

        selectionMenu.SlideCustomizeBtnIn(2);

        yield return new WaitForSeconds(1.2f);

        selectionMenu.EnableInteractions(true);

        selectionMenu.OnCustomizeBtnClick(2);

        selectionMenu.EnableInteractions(false);

        flag = false;

        yield return new WaitForSeconds(0.7f);

        selectionMenu.EnableInteractions(true);

        menuItemSelected =
            (item) =>
            {
                CarriageMenuItems carriageitem = (CarriageMenuItems)item;

                if (carriageitem == CarriageMenuItems.Top)
                    flag = true;
            };

        selectionMenu.MenuItemSelected += menuItemSelected;

        while (!flag)
            yield return 0;

        // After the Top pick, buttons 0 and 1 are slid in again and the menu is left
        // non-interactive.
        selectionMenu.SlideCustomizeBtnIn(0);

        selectionMenu.SlideCustomizeBtnIn(1);

        selectionMenu.EnableInteractions(false);

        flag = false;

        selectionMenu.MenuItemSelected -= menuItemSelected;
    }

    IEnumerator WaitOn<T>(System.Action<T> arg)
    {
        bool flag = false;
        System.Action<T> setFlag = (s) => { flag = true; };

        arg += setFlag;

        while (!flag)
            yield return 0;

        arg -= setFlag;

        flag = false;
    }
}
