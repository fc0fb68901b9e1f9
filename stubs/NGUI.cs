// Stand-in for the NGUI UI library: widgets (sprites, textures, labels), panel, button, slider, font, sprite animation, event listener, TweenColor and NGUITools; nothing is drawn.
using System.Linq;
using UnityEngine;

/// <summary>Base of everything NGUI draws: a tint whose alpha is the widget's opacity.</summary>
public class UIWidget : MonoBehaviour
{
    Color color_ = Color.white;
    public Color color { get { return color_; } set { color_ = value; } }
    public float alpha { get { return color_.a; } set { color_.a = value; } }
    /// <summary>Would size the widget to its image's pixels; the stand-in has no image sizes, so nothing changes.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
}

public class UISlicedSprite : UISprite { }

/// <summary>A widget showing a texture through its own material.</summary>
public class UITexture : UIWidget
{
    Material material_;
    public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
    public Texture mainTexture { get { return material.mainTexture; } set { material.mainTexture = value; } }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UIPanel : MonoBehaviour { }

/// <summary>The button's look; taps reach the game through UIEventListener on the same object.</summary>
public class UIButton : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
    float value_ = 1f;
    public float sliderValue { get { return value_; } set { value_ = Mathf.Clamp01(value); } }
}

public class UIFont : MonoBehaviour
{
    /// <summary>When set, labels using this font use the replacement instead.</summary>
    public UIFont replacement;
}

/// <summary>Flip-book on the sprite beside it: sets spriteName to the frame index, framesPerSecond frames a second.
/// It plays from the start; a looping one wraps around, another stops at its last frame (first frame when reversed).</summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;
    /// <summary>Number of frames (there is no atlas to list them from).</summary>
    public int frameCount = 10;
    int frame, step = 1;
    float delta;
    bool playing = true;

    /// <summary>Plays on from the current frame.</summary>
    public void Play() { Play(false); }
    public void Play(bool reverse) { step = reverse ? -1 : 1; playing = true; }
    /// <summary>Stops on the current frame.</summary>
    public void Stop() { playing = false; }
    /// <summary>Back to the first frame and plays forward.</summary>
    public void Reset() { Show(0); delta = 0f; step = 1; playing = true; }
    /// <summary>Back to the first frame, stopped.</summary>
    public void Rewind() { Show(0); delta = 0f; playing = false; }

    void Show(int index) {
        frame = index;
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = frame.ToString();
    }

    void Update() {
        if (!playing || framesPerSecond <= 0 || frameCount < 2) return;
        float rate = 1f / framesPerSecond;
        for (delta += Time.deltaTime; playing && delta + 1e-4f >= rate; delta -= rate) {
            int next = frame + step;
            if (next >= 0 && next < frameCount) Show(next);
            else if (loop) Show(next < 0 ? frameCount - 1 : 0);
            else { playing = false; delta = 0f; }
        }
    }
}

/// <summary>Receives the messages a tap sends to its object and passes them to the game's delegates.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go) {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

/// <summary>Fades the color of the first widget at or under its object to a target, then disables itself.</summary>
public class TweenColor : MonoBehaviour
{
    public Color from = Color.white, to = Color.white;
    public float duration = 1f;
    float factor;
    UIWidget widget;

    public Color color { get { return Widget().color; } set { Widget().color = value; } }

    UIWidget Widget() { return widget ? widget : (widget = gameObject.GetComponentsInChildren<UIWidget>(true).FirstOrDefault()); }

    /// <summary>Tweens go's color from what it is now to color over duration seconds, reusing go's TweenColor.</summary>
    public static TweenColor Begin(GameObject go, float duration, Color color) {
        TweenColor tc = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
        tc.from = tc.color;
        tc.to = color;
        tc.duration = duration;
        tc.factor = 0f;
        if (duration <= 0f) { tc.color = color; tc.enabled = false; }
        else tc.enabled = true;
        return tc;
    }

    void Update() {
        factor = duration > 0f ? factor + Time.deltaTime / duration : 1f;
        if (factor + 1e-4f < 1f) { color = Color.Lerp(from, to, factor); return; }
        color = to;
        enabled = false;
    }
}

public static class NGUITools
{
    /// <summary>Activates or deactivates the object and all its children.</summary>
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActiveRecursively(state); }
}
