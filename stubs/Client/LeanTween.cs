// Stand-in for the LeanTween tween library (global namespace, as the real one): value, alpha,
// alphaText, moveX/moveY/moveLocalY, scale, rotateAround, cancel, cancelAll, init, isTweening, and
// LTDescr's setters. Tweens advance every frame in scaled game time, driven by a hidden
// DontDestroyOnLoad object made on first use: after the delay the value goes from its start (taken
// when the tween begins) to the end over the time, is applied to the target and to onUpdate, then
// onComplete runs; setRepeat(-1) loops until cancelled. A destroyed target ends its tween silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutQuad, easeInOutCubic }

public class LTDescr
{
    public int id { get; internal set; }
    internal GameObject target;
    internal float from, to, time, delay, passed;
    internal bool begun, dead;
    internal int repeat = 1;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action begin;              // takes the start value when the tween begins
    internal Action<float> apply;       // sets the target to a value between from and to
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        if (delay > 0) begun = false;   // the start is taken again when the delay ends
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;
    static Runner runner;

    class Runner : MonoBehaviour
    {
        void Update() => Advance(Time.deltaTime);
    }

    public static void init() => EnsureRunner();

    static void EnsureRunner()
    {
        if (runner) return;
        var go = new GameObject("~LeanTween") { hidden = true };
        UnityEngine.Object.DontDestroyOnLoad(go);
        runner = go.AddComponent<Runner>();
    }

    static LTDescr Add(GameObject target, float to, float time, Func<float> current, Action<float> apply)
    {
        EnsureRunner();
        var d = new LTDescr { id = ++lastId, target = target, to = to, time = time, apply = apply };
        if (current != null) d.begin = () => d.from = current();
        d.begin?.Invoke();
        d.begun = true;
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        var d = Add(null, to, time, null, null);
        d.from = from;
        return d;
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time) => alpha(rectTrans.gameObject, to, time);

    // The alpha of the object's Image or Text, or of its CanvasGroup when it has neither.
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        Graphic g = go.GetComponent<Image>() ?? (Graphic)go.GetComponent<Text>();
        var group = go.GetComponent<CanvasGroup>();
        return Add(go, to, time,
            () => g != null ? g.color.a : group != null ? group.alpha : 1f,
            v =>
            {
                if (g != null) { var c = g.color; c.a = v; g.color = c; }
                else if (group != null) group.alpha = v;
            });
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        var text = rectTransform.GetComponent<Text>();
        return Add(rectTransform.gameObject, to, time, () => text != null ? text.color.a : 1f,
            v => { if (text != null) { var c = text.color; c.a = v; text.color = c; } });
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
        => Add(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.x,
            v => rectTrans.anchoredPosition = new Vector2(v, rectTrans.anchoredPosition.y));

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
        => Add(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.y,
            v => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, v));

    public static LTDescr moveY(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Add(go, to, time, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z));
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Add(go, to, time, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z));
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        var t = go.transform;
        var start = t.localScale;
        var d = Add(go, 1, time, null, v => t.localScale = start + (to - start) * v);
        d.begin = () => { start = t.localScale; d.from = 0; };
        d.begin();
        return d;
    }

    public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
    {
        var start = rectTrans.localRotation;
        var d = Add(rectTrans.gameObject, add, time, null, v => rectTrans.localRotation = start * Quaternion.AngleAxis(v, axis));
        d.begin = () => { start = rectTrans.localRotation; d.from = 0; };
        d.begin();
        return d;
    }

    public static void cancel(GameObject go)
    {
        foreach (var d in tweens)
            if (ReferenceEquals(d.target, go)) d.dead = true;
    }

    public static void cancel(int uniqueId)
    {
        foreach (var d in tweens)
            if (d.id == uniqueId) d.dead = true;
    }

    public static void cancelAll()
    {
        foreach (var d in tweens) d.dead = true;
        tweens.Clear();
    }

    public static bool isTweening(int uniqueId) => tweens.Exists(d => !d.dead && d.id == uniqueId);
    public static bool isTweening(GameObject go) => tweens.Exists(d => !d.dead && ReferenceEquals(d.target, go));

    // For Player.Reset: no tweens, and a new runner on next use.
    internal static void Clear()
    {
        cancelAll();
        runner = null;
    }

    static float Ease(LeanTweenType ease, float p)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return 1 - (1 - p) * (1 - p);
            case LeanTweenType.easeInOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
            default: return p;
        }
    }

    static void Advance(float dt)
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.dead) continue;
            if (d.target is not null && d.target == null) { d.dead = true; continue; }
            // A throwing apply or callback ends only its own tween, is logged, and the other
            // tweens still advance, whereas real LeanTween catches nothing and the exception
            // leaves its update loop.
            try
            {
                if (!d.begun)
                {
                    d.delay -= dt;
                    if (d.delay > 0) continue;
                    d.begun = true;
                    d.begin?.Invoke();
                    d.passed = -d.delay;
                }
                else d.passed += dt;
                float p = d.time <= 0 ? 1 : Math.Min(1, d.passed / d.time);
                float v = d.from + (d.to - d.from) * Ease(d.ease, p);
                d.apply?.Invoke(v);
                d.onUpdate?.Invoke(v);
                if (p < 1 || d.dead) continue;
                if (d.repeat < 0 || --d.repeat > 0) { d.passed = 0; continue; }
                d.dead = true;
                d.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                d.dead = true;
                Debug.LogException(e);
            }
        }
        tweens.RemoveAll(d => d.dead);
    }
}
