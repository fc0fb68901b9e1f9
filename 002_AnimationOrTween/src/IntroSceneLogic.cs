/*
 * Plays the opening intro by combining animation events with text popups. Each animated object and
 * the camera report named events into OnEvent, which chooses the next clip or opens a popup, and
 * each popup close goes to OnTextboxClose, which records the stage and may start the next clip.
 * The stage flags decide whether an idle loop repeats or the story moves on, while IntroSequence
 * polls phaseComplete and the hero flag every frame and finally raises "Intro Complete". That
 * event, or a skip, ends the intro and opens the invitation. Init runs from Awake, so its
 * subscriptions and coroutine exist before Start adds the popup handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroSceneLogic : SceneLogic
{
    public AnimationController introCam;
    public AnimationController heroBird;
    public AnimationController titleFade;
    public AnimationController redBird;
    public AnimationController yellowBird;
    public AnimationController envelope;
    public GUIManager gui;
    public InvitationLogic invitation;
    public UIPopupPanel textBox1;
    public UIPopupPanel textBox2;
    public UIPopupPanel textBox3;

    public UIButton skipIntroButton;

    public UIButton replayIntroButton;

    public Camera sceneCam;

    /// <summary>
    /// Set by any popup closing and cleared by IntroSequence after each phase it waits on.
    /// </summary>
    private bool phaseComplete;

    private bool stage1Complete;

    /// <summary>
    /// Set only when the hero's second ambient loop ends after stage 2; phase 1 of IntroSequence
    /// waits on it.
    /// </summary>
    private bool heroBirdFinishedIdleLoop;

    private bool redBirdFinishedIdleLoop;

    private bool yellowBirdFinishedIdleLoop;

    private bool envelopeFinishedIdleLoop;

    private bool stage2Complete;

    private bool stage3Complete;

    protected override void Init()
    {
        GameData.Init();
        // Plays the pre-loop clip followed by the looping clip, at half volume.
        AudioManager.PlayQueued("Intro_PreLoop", "Intro_Loop", true).volume = 0.5f;
        invitation.OnReplay += OnReplay;
        heroBird.OnEvent += OnEvent;
        redBird.OnEvent += OnEvent;
        yellowBird.OnEvent += OnEvent;
        envelope.OnEvent += OnEvent;
        introCam.OnEvent += OnEvent;
        StartCoroutine(IntroSequence());
        invitation.gui.HideMenuButton();
    }

    void Start()
    {
        textBox1.OnClose += OnTextboxClose;
        textBox2.OnClose += OnTextboxClose;
        textBox3.OnClose += OnTextboxClose;
    }

    void Update()
    {
       
    }

    private void OnSkipIntro(GameObject go)
    {
        // Taps during a scene transition or a camera dolly move are ignored, and the handler stays
        // subscribed so a later tap still works.
        if (TransitionController.isTransitioning || CameraDolly.isTrucking)
        {
            return;
        }
        // Removes itself before skipping so the skip runs once.
        UIEventListener.Get(skipIntroButton.gameObject).onClick -= OnSkipIntro;
        AudioManager.Play("NineSliceConfirm");
        TweenColor.Begin(skipIntroButton.gameObject, 0.4f, Color.clear);
        Skip();
    }

    public void Skip()
    {
        // Stops IntroSequence so it cannot raise "Intro Complete" after the skip.
        StopAllCoroutines();
        heroBird.OnEvent -= OnEvent;
        redBird.OnEvent -= OnEvent;
        yellowBird.OnEvent -= OnEvent;
        introCam.OnEvent -= OnEvent;

        // Each popup's close handler is removed before CloseManual, so any close notification it
        // raises doesn't reach OnTextboxClose and set stage flags.
        textBox1.OnClose -= OnTextboxClose;
        textBox1.CloseManual();
        textBox2.OnClose -= OnTextboxClose;
        textBox2.CloseManual();
        textBox3.OnClose -= OnTextboxClose;
        textBox3.CloseManual();

        heroBird.animation.Stop();
        // Rewinds the default clip's state to its start after stopping it; the same is done for
        // each animated object below.
        heroBird.animation[heroBird.animation.clip.name].normalizedTime = 0f;

        redBird.animation.Stop();
        redBird.animation[redBird.animation.clip.name].normalizedTime = 0f;

        yellowBird.animation.Stop();
        yellowBird.animation[yellowBird.animation.clip.name].normalizedTime = 0f;

        introCam.animation.Stop();
        introCam.animation[introCam.animation.clip.name].normalizedTime = 0f;

        envelope.animation.Stop();
        envelope.animation[envelope.animation.clip.name].normalizedTime = 0f;

        invitation.Open();
    }

    void OnTextboxClose(string n)
    {
        // Any popup closing counts toward the phase IntroSequence is waiting on, whatever its
        // name.
        phaseComplete = true;
        Debug.Log("Textbox closed: " + n);

        switch (n)
        {
            case "INTRO - TextBox 1 Container":

                stage1Complete = true;
                // Closing the first popup moves the hero bird on to its second intro clip instead
                // of another ambient loop.
                heroBird.CueEvent("Cue Birds");
                heroBird.Play("BB_intro2");

                break;
            case "INTRO - TextBox 2 Container":
                stage2Complete = true;
                break;
            case "INTRO - TextBox 3 Container":
                stage3Complete = true;
               
                // The third popup's close finishes the intro directly rather than waiting for
                // IntroSequence.
                OnEvent("Intro Complete");
                break;
            default:
                break;
        }


    }

    IEnumerator IntroSequence()
    {
        skipIntroButton.GetComponentInChildren<UISprite>().alpha = 1;
        UIEventListener.Get(skipIntroButton.gameObject).onClick += OnSkipIntro;
        // Phase 1 needs both a popup close and heroBirdFinishedIdleLoop; that flag is set only
        // once stage 2 is reached, so this loop cannot end before the second popup has closed and
        // the hero's loop event has followed.
        while (!phaseComplete || !heroBirdFinishedIdleLoop)
        {
            Debug.Log("waiting for phase 1 to complete.");
            yield return 0;
        }

        Debug.Log("Phase 1 complete!");
        phaseComplete = false;
        heroBirdFinishedIdleLoop = false;
        yield return 0;

        // Waits for a further popup close as well as redBirdFinishedIdleLoop.
        while (!phaseComplete || !redBirdFinishedIdleLoop)
        {
            Debug.Log("waiting for phase 2 to complete.");
            yield return 0;
        }

        Debug.Log("Phase 2 complete!");
        phaseComplete = false;
        yield return 0;

        while (!phaseComplete)
        {
            Debug.Log("waiting for phase 3 to complete.");
            yield return 0;
        }

        Debug.Log("Phase 3 complete!");
        phaseComplete = false;
        OnEvent("Intro Complete");
    }

    protected override void Deinit()
    {
        invitation.OnReplay -= OnReplay;
        heroBird.OnEvent -= OnEvent;
        redBird.OnEvent -= OnEvent;
        yellowBird.OnEvent -= OnEvent;
        envelope.OnEvent -= OnEvent;
        introCam.OnEvent -= OnEvent;
    }

    void OnSkip()
    {
    }

    void OnReplay()
    {
        LevelManager.LoadScene(Scenes.Intro_Invitation);
    }

    void OnEvent(string s)
    {
        Debug.Log("OnEvent: " + s);
        switch (s)
        {
            // The red bird's loop end drives all three objects: after stage 2 they play their
            // second intro clips together, otherwise they all repeat their ambient clip.
            case "RB_IdleLoop":
                if (stage2Complete)
                {
                    redBird.Play("RB_intro2");
                    yellowBird.Play("YB_intro2");
                    envelope.Play("envelope_intro2");

                }
                else
                {
                    redBird.Play("RB_ambient1");
                    yellowBird.Play("YB_ambient1");
                    envelope.Play("envelope_ambient1");
                }
                break;
            // Before stage 1 the hero repeats its first ambient clip; afterwards nothing is played
            // here, so the second intro clip started from OnTextboxClose is not replaced.
            case "HeroBird_AmbientLoop":
                if (stage1Complete)
                {
                }
                else
                {
                    heroBird.Play("BB_ambient1");
                }
                break;
            // After stage 2 this ends the hero's loop, sets the flag IntroSequence waits on and
            // plays the third intro clip; before that the second ambient clip repeats.
            case "HeroBird_AmbientLoop_2":

                Debug.Log("Main birdy loop!");
                if (stage2Complete)
                {
                    Debug.Log("should play new.");
                    heroBirdFinishedIdleLoop = true;
                    heroBird.Play("BB_intro3");
                }
                else
                {
                    Debug.Log("should loop.");
                    heroBird.Play("BB_ambient2");
                }
                break;
            case "Camera_PushIn":
                introCam.animation.Play("IntroCam_Shot4");
                break;
            // Reached from the third popup's close or from IntroSequence; it removes the skip
            // handler and fades the button out before opening the invitation.
            case "Intro Complete":
                UIEventListener.Get(skipIntroButton.gameObject).onClick -= OnSkipIntro;
                TweenColor.Begin(skipIntroButton.gameObject, 0.4f, Color.clear);
                invitation.Open();
                break;
            case "ShowIntroText_1":
                // popup with first bird text
                textBox1.text = "Look, it's a royal messenger bird! He seems rather excited. I wonder what he wants?";
                textBox1.Open("ShowIntroText_1");
                break;
            case "ShowIntroText_2":
                // popup with the second bird text
                textBox2.text = "His friends have brought an invitation to the Royal Ball... and it's for you!";
                textBox2.Open("ShowIntroText_2");
                break;
            case "ShowIntroText_3":
                textBox3.text = "It's a map to the Royal Ball! \n Let's see what it says!";
                textBox3.Open("ShowIntroText_3");

                break;
        }
    }
}
