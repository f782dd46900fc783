// Stand-in for NGUI's tweens, written for this project: each runs in Update from the value it had when
// it began to its target over its duration, after its delay, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    float startTime = -1f;

    /// <summary>
    /// This stub always plays once, on scaled Time.time. NGUI's UITweener can also loop or
    /// ping-pong according to its style, and by default ignores the time scale.
    /// </summary>
    protected void Update()
    {
        if (startTime < 0f) startTime = Time.time + delay;
        if (Time.time < startTime) return;
        float factor = duration > 0f ? Mathf.Clamp((Time.time - startTime) / duration, 0f, 1f) : 1f;
        Sample(factor);
        if (factor >= 1f) enabled = false;
    }

    protected abstract void Sample(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = 0f;
        tween.startTime = -1f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale;
        t.to = scale;
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = go.transform.localPosition;
        t.to = pos;
        return t;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation t = Begin<TweenRotation>(go, duration);
        t.from = go.transform.localRotation.eulerAngles;
        t.to = rot.eulerAngles;
        return t;
    }
}

public class TweenAlpha : UITweener
{
    public float from, to;
    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * f;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        UIWidget widget = go.GetComponent<UIWidget>();
        t.from = widget != null ? widget.alpha : 1f;
        t.to = alpha;
        t.delay = delay;
        return t;
    }
}

public class TweenFill : UITweener
{
    public float from, to;
    protected override void Sample(float f)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.fillAmount = from + (to - from) * f;
    }

    public static TweenFill Begin(GameObject go, float duration, float fill)
    {
        TweenFill t = Begin<TweenFill>(go, duration);
        UISprite sprite = go.GetComponent<UISprite>();
        t.from = sprite != null ? sprite.fillAmount : 0f;
        t.to = fill;
        return t;
    }
}
