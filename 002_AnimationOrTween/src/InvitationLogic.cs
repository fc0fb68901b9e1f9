/*
 * Drives the invitation menu that overlays a scene. Open starts a white fade, and when it covers
 * the screen OpenFromTransition fades back out, picks the first unviewed section reveal and opens
 * the GUI with it. Menu picks come through OnMenu, which either just closes the overlay when the
 * chosen scene is already loaded or stores sceneToLoad and fades to the loading texture; the end
 * of that fade loads the stored scene. Both transition handlers hear every transition and act only
 * on the ids defined here, so ids passed to FadeIn and FadeOut must match these constants.
 */
using UnityEngine;
using System.Collections;

public class InvitationLogic : SceneLogic
{
    public Camera sceneCamera;

    /// <summary>
    /// IntroSceneLogic listens on this to reload the intro scene.
    /// </summary>
    public System.Action OnReplay;

    public System.Action OnOpen;

    public System.Action OnClose;

    public const string IN_TRANSITION = "FADE_TO_INVITATION";

    public const string OUT_TRANSITION = "FADE_OUT_TO_SCENE";

    public const string LOADING_TRANSITION = "FADE_TO_LOADING";

    /// <summary>
    /// These values match the ids OnMenu switches on (0 dressup, 1 carriage, 2 dance, 3 main menu),
    /// though OnMenu uses the literals.
    /// </summary>
    public const int DRESSUP = 0;

    public const int CARRIAGE = 1;

    public const int DANCE = 2;

    public const int MAIN_MENU = 3;

    public InvitationGUI gui;

    /// <summary>
    /// Set by OnMenu or OnReplayIntro just before the loading fade starts, and read once that fade
    /// has finished.
    /// </summary>
    private Scenes sceneToLoad;

    protected override void Init()
    {
        // The static events outlive this object, so Deinit must remove the same handlers.
        GameData.OnContentUnlock += ContentUnlocked;
        GameData.OnSectionUnlock += SectionUnlocked;

        TransitionController.TransitionBegan += OnTransitionBegan;
        TransitionController.TransitionEnded += OnTransitionEnded;
    }

    protected override void Deinit()
    {
        GameData.OnContentUnlock -= ContentUnlocked;
        GameData.OnSectionUnlock -= SectionUnlocked;

        TransitionController.TransitionBegan -= OnTransitionBegan;
        TransitionController.TransitionEnded -= OnTransitionEnded;
    }

    #region Transition callbacks
    /// <summary>
    /// Only the loading fade's start is logged; the other branches do nothing.
    /// </summary>
    private void OnTransitionBegan(string id, TransitionController.TransitionState transState)
    {
        switch (id)
        {
            case IN_TRANSITION:
                switch (transState)
                {
                    case TransitionController.TransitionState.In:
                        // We are now fading to the invitation screen

                        break;
                    case TransitionController.TransitionState.Out:
                        // We are now fading out from the invitation screen

                        break;
                }
                break;

            case OUT_TRANSITION:
                switch (transState)
                {
                    case TransitionController.TransitionState.In:
                        // we are now fading to a new scene from the invitation

                        break;
                    case TransitionController.TransitionState.Out:

                        break;
                }
                break;

            case LOADING_TRANSITION:
                switch (transState)
                {
                    case TransitionController.TransitionState.In:

                        // we are now fading to the loading screen
                        Debug.Log("awesome loading fun began");

                        break;
                    case TransitionController.TransitionState.Out:

                        break;
                }
                break;
        }
    }

    private void OnTransitionEnded(string id, TransitionController.TransitionState transState)
    {
        switch (id)
        {
            case IN_TRANSITION:
                switch (transState)
                {
                    // Starting the fade-out and opening the invitation in the same callback means
                    // the menu is already built when the white cover clears.
                    case TransitionController.TransitionState.In:
                        // the screen is covered, so open the invitation and fade back out
                        TransitionController.FadeOut(IN_TRANSITION, 1f);
                        OpenFromTransition();
                        break;
                    case TransitionController.TransitionState.Out:
                        Debug.Log("faded out, should be looking at the invitation now.");
                        break;
                }
                break;

            case OUT_TRANSITION:
                switch (transState)
                {
                    case TransitionController.TransitionState.In:

                        break;
                    case TransitionController.TransitionState.Out:

                        break;
                }
                break;

            case LOADING_TRANSITION:
                switch (transState)
                {
                    case TransitionController.TransitionState.In:
                        // the loading screen is showing, load the next scene
                        Debug.Log("cue loading screen!");
                        // Loads whichever scene was stored last; OnMenu and OnReplayIntro set it
                        // before starting this fade.
                        LevelManager.LoadScene(sceneToLoad);
                        break;
                    case TransitionController.TransitionState.Out:

                        break;
                }
                break;
        }
    }
    #endregion

    private void OnMenu(int id)
    {

        switch (id)
        {
            // The main menu selection does nothing here.
            case 3:
                break;
            case 0:
                // If the chosen scene is already loaded, the overlay just closes and both the
                // loading fade and the FlurryManager call are skipped.
                if (LevelManager.currentScene == Scenes.Dressup)
                {
                    Close();
                    return;
                }
                else
                {
                    sceneToLoad = Scenes.Dressup;
                }

                TransitionController.FadeIn(LOADING_TRANSITION, 1f, TransitionController.LoadingTexture);

                FlurryManager.DressupSceneLaunched();
                break;
            case 1:
                if (LevelManager.currentScene == Scenes.Carriage)
                {
                    Close();
                    return;
                }
                else
                {
                    sceneToLoad = Scenes.Carriage;
                }

                TransitionController.FadeIn(LOADING_TRANSITION, 1f, TransitionController.LoadingTexture);

                FlurryManager.CarriageSceneLaunched();
                break;
            case 2:

                // Either the castle cutscene or the dance scene counts as already being there;
                // from anywhere else the cutscene is loaded first.
                if (LevelManager.currentScene == Scenes.Castle_Cutscene || LevelManager.currentScene == Scenes.Dance)
                {
                    Close();
                    return;
                }
                else
                {
                    sceneToLoad = Scenes.Castle_Cutscene;
                }

                TransitionController.FadeIn(LOADING_TRANSITION, 1f, TransitionController.LoadingTexture);

                FlurryManager.DanceSceneLaunched();
                break;
        }
    }

    public void Open()
    {
        TransitionController.FadeIn(IN_TRANSITION, 1f, Color.white);
        Debug.Log("I was called");
    }

    private void OpenFromTransition()
    {
        Debug.Log("Opening invitation!");

        // Section 0 is unlocked whenever the invitation opens, if it wasn't already.
        if (!GameData.availableSections[0])
            GameData.UnlockSection(0);

        // Close removes this subscription.
        gui.OnMenu += OnMenu;

        GameData.LoadReveals();
        GameData.GetSections();

        bool[] reveals = GameData.CheckForUnviewedReveals();

        // Stays -1 when nothing needs revealing, and that -1 is passed on to OpenInvitation as is.
        int sectionToReveal = -1;

        // determine which section to reveal
        if(DetermineSectionToReveal(out sectionToReveal, reveals))
        {
            Debug.Log("Detected that section " + sectionToReveal + " was unlocked, and needs to be revealed.");
            DoSectionUnlock(sectionToReveal);
        }

        gui.OpenInvitation(sectionToReveal);

        if (sceneCamera)
            sceneCamera.enabled = false;
    }

    private void DoSectionUnlock(int section)
    {
        switch (section)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }

        // Handed to a coroutine so the reveal is recorded after OpenInvitation below has run in
        // this frame.
        StartCoroutine(RevealRoutine(section));
    }

    private IEnumerator RevealRoutine(int sectionID)
    {
        // Waits one frame before recording the reveal.
        yield return 0;
        GameData.Reveal(sectionID);
    }

    public void OnReplayIntro()
    {
        Debug.Log("replay that shiz");
        sceneToLoad = Scenes.Intro_Invitation;
        TransitionController.FadeIn(LOADING_TRANSITION, 1f, TransitionController.LoadingTexture);
    }

    public void Close()
    {
        gui.OnMenu -= OnMenu;
        gui.CloseInvitation();

        // OpenFromTransition turned the scene camera off while the invitation shows; it is
        // switched back on here.
        if (sceneCamera)
            sceneCamera.enabled = true;
    }

    void ContentUnlocked(int contentID)
    {

    }

    void SectionUnlocked(int sectionID)
    {

    }

    /// <summary>
    /// Returns the index of the first true entry; for example {false, true, true} gives section 1
    /// and true, while an all-false or empty array gives -1 and false.
    /// </summary>
    public bool DetermineSectionToReveal(out int section, bool[] reveals)
    {
        for (int i = 0; i < reveals.Length; i++)
        {
            if (reveals[i])
            {
                Debug.Log("Section " + i + " needs to be revealed");
                section = i;
                return true;
            }
        }

        section = -1;
        return false;
    }
}
