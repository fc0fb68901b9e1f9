/*
 * Drives a menu button for one numbered section, shown either locked (dimmed to half alpha with
 * the lock sprite visible) or unlocked (full alpha with a repeating sheen). Init sets the starting
 * look, Unlock switches to unlocked with a sound and colour tweens, and Reset stops the
 * animations. The sheen repeats through a coroutine started by name, which is what lets Reset stop
 * it.
 */
using UnityEngine;
using System.Collections;

public class InvitationMenuButton : MonoBehaviour
{
    public GameObject bgSprite;
    public GameObject buttonContainer;
    public UISpriteAnimation sparkles;
    public UISprite buttonIcon;
    public UISprite buttonLabel;
    public UISpriteAnimation lockAnim;
    public UISpriteAnimation sheenAnim;

    [HideInInspector]
    public int section;
    [HideInInspector]
    public bool isFocused = false;
    [HideInInspector]
    public bool isLocked = true;

    const float SHINE_ANIMATION_INTERVAL = 2f;

    void Awake()
    {
    }

    /// <summary>
    /// Call before use; it records the section and lock state and sets every sprite's alpha
    /// directly, so it also overrides any earlier tween.
    /// </summary>
    public void Init(int sectionID, bool locked)
    {
        section = sectionID;
        isLocked = locked;
        collider.enabled = true;

        if (locked)
        {
            lockAnim.GetComponent<UISprite>().alpha = 1;
            sheenAnim.GetComponent<UISprite>().alpha = 0;
            bgSprite.GetComponent<UISprite>().alpha = 0.5f;
            buttonIcon.alpha = 0.5f;
            buttonLabel.alpha = 0.5f;
        }
        else
        {
            lockAnim.GetComponent<UISprite>().alpha = 0;
            sheenAnim.GetComponent<UISprite>().alpha = 1;
            bgSprite.GetComponent<UISprite>().alpha = 1;
            buttonIcon.alpha = 1;
            buttonLabel.alpha = 1;

            // Started by string name because StopCoroutine("PlaySheenAnim") in Reset only stops
            // coroutines started that way.
            StartCoroutine("PlaySheenAnim");
        }
    }

    public void DeInit()
    {
    }

    public void onEnter()
    {
    }

    public void onExit()
    {
    }

    void OnClick()
    {
    }

    public void Unlock()
    {
        isLocked = false;

        AudioManager.Play("SectionUnlock");
        sparkles.Reset();
        lockAnim.Reset();
        StartCoroutine("PlaySheenAnim");
        // Each sprite tweens to white over 0.2 seconds.
        TweenColor.Begin(buttonIcon.gameObject, 0.2f, Color.white);
        TweenColor.Begin(buttonLabel.gameObject, 0.2f, Color.white);
        TweenColor.Begin(bgSprite, 0.2f, Color.white);
    }

    public void Reset()
    {
        sparkles.Reset();
        sparkles.Stop();
        lockAnim.Reset();
        lockAnim.Stop();
        StopCoroutine("PlaySheenAnim");
    }

    public void Activate()
    {
        sparkles.Reset();
        sheenAnim.Reset();
    }

    public void DeActivate()
    {
    }

    /// <summary>
    /// Shows the sheen, shows and replays sparkles only while focused, waits 2 seconds, then starts
    /// a fresh copy of itself.
    /// </summary>
    IEnumerator PlaySheenAnim()
    {
        if (sheenAnim.GetComponent<UISprite>().alpha != 1)
        {
            sheenAnim.GetComponent<UISprite>().alpha = 1;
        }

        if (isFocused && sparkles.GetComponent<UISprite>().alpha != 1)
        {
            sparkles.GetComponent<UISprite>().alpha = 1;
        }

        sheenAnim.Reset();

        if (isFocused)
        {
            sparkles.Reset();
        }

        yield return new WaitForSeconds(SHINE_ANIMATION_INTERVAL);
        // This self-restart repeats the sheen until Reset stops it by name.
        StartCoroutine("PlaySheenAnim");
    }
}
