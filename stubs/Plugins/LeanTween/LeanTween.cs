// Stand-in for the LeanTween plug-in: scaleX/scaleY tweens that really change the scale over time (run by a hidden runner object) and call back at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LeanTween has many more ease types, such as easeOutQuad; this stub knows only these two, and
/// linear is the default.
/// </summary>
public enum LeanTweenType { linear, punch }

public class LTDescr
{
    internal GameObject target;
    internal int axis;
    internal float from;
    internal float to;
    internal float time;
    internal float elapsed;
    internal LeanTweenType ease;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    public static bool isTweening(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens)
        {
            if (tween.target == gameObject) return true;
        }
        return false;
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, 0, to, time);
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, 1, to, time);
    }

    static LTDescr Add(GameObject gameObject, int axis, float to, float time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        LTDescr tween = new LTDescr { target = gameObject, axis = axis, from = axis == 0 ? gameObject.transform.localScale.x : gameObject.transform.localScale.y, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    // Advances every tween; a finished one is set to its end value, removed, then calls back.
    internal static void Advance(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += deltaTime;
            float t = tween.time > 0 ? Math.Min(tween.elapsed / tween.time, 1f) : 1f;
            // punch goes out to the target and back to the start.
            float k = tween.ease == LeanTweenType.punch ? (float)Math.Sin(Math.PI * t) : t;
            if (tween.ease == LeanTweenType.punch && t >= 1f) k = 0f;
            Vector3 scale = tween.target.transform.localScale;
            float value = tween.from + (tween.to - tween.from) * k;
            if (tween.axis == 0) scale.x = value; else scale.y = value;
            tween.target.transform.localScale = scale;
            if (t >= 1f)
            {
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }
    }
}

class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }
}
