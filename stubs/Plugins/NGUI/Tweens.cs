// Stand-in for the NGUI plug-in: UITweener and the Tween* components, which move their value from `from` to `to` over `duration` after `delay`, frame by frame.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public AnimationCurve animationCurve;
    public Style style;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDir = 1f;
    bool mStarted;
    float mWait;
    bool mTouched;

    // A tween added without being played stands for one that waits to be played: it starts disabled,
    // with from and to both on the target's current value.
    void Awake()
    {
        if (mTouched) return;
        mTouched = true;
        Capture();
        enabled = false;
    }

    void Update()
    {
        // Always uses scaled game time here. NGUI's tweener reads unscaled real time when
        // ignoreTimeScale is set, so pausing or slowing Time.timeScale also stops these tweens.
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
            mWait = 0f;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDir;

        if (style == Style.Loop)
        {
            mFactor -= Mathf.FloorToInt(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -mDir; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDir = -mDir; }
            mFactor = Mathf.Clamp01(mFactor);
        }
        else if (mDir > 0f ? mFactor >= 1f : mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener prev = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = prev;
            return;
        }
        Sample(mFactor, false);
    }

    /// <summary>
    /// The factor goes straight to OnUpdate, so every tween here moves linearly. animationCurve is
    /// never applied, whereas NGUI runs the factor through the curve first.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void Play(bool forward)
    {
        mTouched = true;
        mDir = forward ? 1f : -1f;
        enabled = true;
    }

    public void Play() { Play(true); }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    // Back to the start of the current direction (from when playing forward), waiting for the delay again.
    public void ResetToBeginning()
    {
        mTouched = true;
        mStarted = false;
        mFactor = mDir < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    // Gets (or adds) a T on the object and plays it once, forward from the start, over `duration`.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        UITweener tw = comp;
        tw.mTouched = true;
        tw.mStarted = false;
        tw.mFactor = 0f;
        tw.mDir = 1f;
        tw.duration = duration;
        tw.style = Style.Once;
        tw.enabled = true;
        return comp;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected abstract void Capture();
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;
    float mAlpha = 1f;

    // The alpha of the object's widget or panel.
    public float value
    {
        get
        {
            if (mRect == null) mRect = NGUIFind.On<UIRect>(gameObject);
            return mRect != null ? mRect.alpha : mAlpha;
        }
        set
        {
            if (mRect == null) mRect = NGUIFind.On<UIRect>(gameObject);
            if (mRect != null) mRect.alpha = value;
            mAlpha = value;
        }
    }

    protected override void OnUpdate(float f, bool finished) { value = Mathf.Lerp(from, to, f); }

    protected override void Capture() { from = to = value; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Color mColor = Color.white;

    Color value
    {
        get
        {
            UIWidget w = NGUIFind.On<UIWidget>(gameObject);
            return w != null ? w.color : mColor;
        }
        set
        {
            UIWidget w = NGUIFind.On<UIWidget>(gameObject);
            if (w != null) w.color = value;
            mColor = value;
        }
    }

    protected override void OnUpdate(float f, bool finished) { value = Color.Lerp(from, to, f); }

    protected override void Capture() { from = to = value; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f, bool finished) { transform.localPosition = Vector3.Lerp(from, to, f); }

    protected override void Capture() { from = to = transform.localPosition; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f, bool finished) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }

    protected override void Capture() { from = to = transform.localEulerAngles; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f, bool finished) { transform.localScale = Vector3.Lerp(from, to, f); }

    protected override void Capture() { from = to = transform.localScale; }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float f, bool finished)
    {
        UIWidget w = NGUIFind.On<UIWidget>(gameObject);
        if (w != null) w.width = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
    }

    protected override void Capture()
    {
        UIWidget w = NGUIFind.On<UIWidget>(gameObject);
        if (w != null) from = to = w.width;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float f, bool finished)
    {
        UIWidget w = NGUIFind.On<UIWidget>(gameObject);
        if (w != null) w.height = Mathf.RoundToInt(Mathf.Lerp(from, to, f));
    }

    protected override void Capture()
    {
        UIWidget w = NGUIFind.On<UIWidget>(gameObject);
        if (w != null) from = to = w.height;
    }
}

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    protected override void OnUpdate(float f, bool finished)
    {
        Camera cam = NGUIFind.On<Camera>(gameObject);
        if (cam != null) cam.fieldOfView = Mathf.Lerp(from, to, f);
    }

    protected override void Capture()
    {
        Camera cam = NGUIFind.On<Camera>(gameObject);
        if (cam != null) from = to = cam.fieldOfView;
    }
}

public class TweenOrthoSize : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float f, bool finished)
    {
        Camera cam = NGUIFind.On<Camera>(gameObject);
        if (cam != null) cam.orthographicSize = Mathf.Lerp(from, to, f);
    }

    protected override void Capture()
    {
        Camera cam = NGUIFind.On<Camera>(gameObject);
        if (cam != null) from = to = cam.orthographicSize;
    }
}

// Nothing plays sound here: the volume is kept on the tween.
public class TweenVolume : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float mVolume = 1f;

    protected override void OnUpdate(float f, bool finished) { mVolume = Mathf.Lerp(from, to, f); }

    protected override void Capture() { from = to = mVolume; }
}

// Moves, turns and scales the object between the `from` and `to` transforms.
public class TweenTransform : UITweener
{
    /// <summary>
    /// These are not serialized here, unlike NGUI's public fields, so targets set in a saved scene
    /// or prefab are not kept.
    /// </summary>
    [System.NonSerialized] public Transform from;
    [System.NonSerialized] public Transform to;

    protected override void OnUpdate(float f, bool finished)
    {
        if (from == null || to == null) return;
        transform.position = Vector3.Lerp(from.position, to.position, f);
        transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, f);
        transform.localScale = Vector3.Lerp(from.localScale, to.localScale, f);
    }

    protected override void Capture() { }
}
