// Stand-in for NGUI, the user-interface library: widgets keep their text, sprite name, colour and alpha;
// UIButtonMessage sends its function to its target on a click, as NGUI's camera does; the tweens animate
// over their duration in unscaled game time. Nothing is drawn.
using UnityEngine;

/// <summary>
/// Widgets, bars, buttons and tweens keep NGUI's names as stored values and simple per-frame
/// updates, with less behaviour than NGUI where noted below.
/// </summary>
public class UIRect : MonoBehaviour
{
    float _alpha = 1;
    public virtual float alpha { get { return _alpha; } set { _alpha = value; } }
}

public class UIWidget : UIRect
{
    public Color color { get; set; } = Color.white;
    public int depth { get; set; }
    Material _material;
    public virtual Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
}

public class UIPanel : UIRect { }
public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public Font trueTypeFont { get; set; }
}
public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}
public class UITexture : UIWidget { }

public class UIProgressBar : MonoBehaviour
{
    /// <summary>
    /// Stores any value as given, unlike NGUI, which clamps it to the range 0 to 1 and updates the
    /// bar's look.
    /// </summary>
    public float value { get; set; }
}
public class UISlider : UIProgressBar { }

public class UIScrollView : MonoBehaviour
{
    /// <summary>Scrolls the view's content by delta, as the mouse wheel does.</summary>
    public void Scroll(float delta) { transform.localPosition += new Vector3(0, delta, 0); }
}

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
}
public class UIButton : UIButtonColor
{
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1);
    /// <summary>
    /// Only switches the collider, whereas NGUI also puts the button into its disabled state and
    /// tints it with disabledColor, which this stub never applies.
    /// </summary>
    public bool isEnabled
    {
        get { Collider c = collider; return c == null || c.enabled; }
        set { Collider c = collider; if (c != null) c.enabled = value; }
    }
}

/// <summary>On a click, calls functionName on target (or on this object), as NGUI does.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    void OnClick()
    {
        GameObject t = target != null ? target : gameObject;
        if (!string.IsNullOrEmpty(functionName)) t.SendMessage(functionName, gameObject);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration;
    protected float elapsed;
    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
        Apply(t);
        if (t >= 1) enabled = false;
    }
    protected abstract void Apply(float t);
    protected static T Get<T>(GameObject go) where T : UITweener { return go.GetComponent<T>() ?? go.AddComponent<T>(); }
    protected void Play(float duration)
    {
        this.duration = duration;
        elapsed = 0;
        enabled = true;
        if (duration <= 0) Apply(1);
    }
}

public class TweenAlpha : UITweener
{
    float from, to;
    protected override void Apply(float t) { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = from + (to - from) * t; }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        UIRect r = go.GetComponent<UIRect>();
        TweenAlpha tw = Get<TweenAlpha>(go);
        tw.from = r != null ? r.alpha : 1; tw.to = alpha;
        tw.Play(duration);
        return tw;
    }
}

public class TweenColor : UITweener
{
    Color from, to;
    protected override void Apply(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        TweenColor tw = Get<TweenColor>(go);
        tw.from = w != null ? w.color : Color.white; tw.to = color;
        tw.Play(duration);
        return tw;
    }
}

public class TweenPosition : UITweener
{
    Vector3 from, to;
    protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tw = Get<TweenPosition>(go);
        tw.from = go.transform.localPosition; tw.to = pos;
        tw.Play(duration);
        return tw;
    }
}

public class TweenScale : UITweener
{
    Vector3 from, to;
    protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = Get<TweenScale>(go);
        tw.from = go.transform.localScale; tw.to = scale;
        tw.Play(duration);
        return tw;
    }
}
