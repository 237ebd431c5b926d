// Stand-in for LeanTween: tweens of position, scale, rotation, colour and values, advanced each frame by a hidden runner, with their complete callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine,
    easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
    easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic,
    easeOutElastic, easeInOutElastic, punch, once, clamp, pingPong, animationCurve
}

/// <summary>One tween: its target, timing, ease and callbacks.</summary>
public class LTDescr
{
    internal enum Kind { MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, Scale, RotateY, Color, Value, Delayed }

    private static int nextId;

    public int id { get; private set; }
    public GameObject gameObject { get; private set; }
    public float time { get; private set; }
    public float delay;
    public float passed;
    public LeanTweenType tweenType = LeanTweenType.linear;
    public AnimationCurve animationCurve;
    public Action onComplete;
    public Action<object> onCompleteObject;
    public object onCompleteParam;
    public Action<float> onUpdateFloat;

    internal Kind kind;
    internal Vector3 from, to;
    internal Color fromColor, toColor;
    internal bool initialized;
    internal bool hasTarget;
    internal string sendUpdate;
    internal string sendComplete;
    internal GameObject sendCompleteTarget;

    internal LTDescr(Kind kind, GameObject go, float time)
    {
        id = ++nextId;
        this.kind = kind;
        gameObject = go;
        hasTarget = go != null;
        this.time = time;
    }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnComplete(Action<object> onComplete) { onCompleteObject = onComplete; return this; }
    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
    {
        onCompleteObject = onComplete;
        this.onCompleteParam = onCompleteParam;
        return this;
    }
    public LTDescr setEase(LeanTweenType easeType) { tweenType = easeType; return this; }
    public LTDescr setEase(AnimationCurve curve) { animationCurve = curve; tweenType = LeanTweenType.animationCurve; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setTime(float time) { this.time = time; return this; }

    /// <summary>Starting values are taken when the tween starts (after its delay), as LeanTween does.</summary>
    internal void Init()
    {
        initialized = true;
        if (gameObject == null) return;
        var t = gameObject.transform;
        switch (kind)
        {
            case Kind.MoveLocal: from = t.localPosition; break;
            case Kind.MoveLocalX: from.x = t.localPosition.x; break;
            case Kind.MoveLocalY: from.x = t.localPosition.y; break;
            case Kind.MoveLocalZ: from.x = t.localPosition.z; break;
            case Kind.Scale: from = t.localScale; break;
            case Kind.RotateY: from.x = t.eulerAngles.y; to.x = LeanTween.closestRot(from.x, to.x); break;
            case Kind.Color: fromColor = LeanTween.ColorOf(gameObject); break;
        }
    }

    internal float Ease(float ratio)
    {
        if (tweenType == LeanTweenType.animationCurve && animationCurve != null) return animationCurve.Evaluate(ratio);
        return LeanTween.Ease(tweenType, ratio);
    }

    internal void Apply(float ratio)
    {
        float e = Ease(ratio);
        float v = from.x + (to.x - from.x) * e;
        var t = gameObject == null ? null : gameObject.transform;
        switch (kind)
        {
            case Kind.MoveLocal: t.localPosition = from + (to - from) * e; break;
            case Kind.MoveLocalX: { var p = t.localPosition; t.localPosition = new Vector3(v, p.y, p.z); break; }
            case Kind.MoveLocalY: { var p = t.localPosition; t.localPosition = new Vector3(p.x, v, p.z); break; }
            case Kind.MoveLocalZ: { var p = t.localPosition; t.localPosition = new Vector3(p.x, p.y, v); break; }
            case Kind.Scale: t.localScale = from + (to - from) * e; break;
            case Kind.RotateY: { var r = t.eulerAngles; t.eulerAngles = new Vector3(r.x, v, r.z); break; }
            case Kind.Color:
                LeanTween.SetColor(gameObject, new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e,
                    fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e));
                break;
            case Kind.Value:
                if (onUpdateFloat != null) onUpdateFloat(v);
                if (sendUpdate != null && gameObject != null) gameObject.SendMessage(sendUpdate, v, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    internal void Complete()
    {
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(onCompleteParam);
        if (sendComplete != null)
        {
            var target = sendCompleteTarget != null ? sendCompleteTarget : gameObject;
            if (target != null)
            {
                if (onCompleteParam != null) target.BroadcastMessage(sendComplete, onCompleteParam, SendMessageOptions.DontRequireReceiver);
                else target.BroadcastMessage(sendComplete, null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

/// <summary>The static tween API. Tweens advance by Time.deltaTime in the Update of a hidden runner object.</summary>
public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject runnerObject;
    private static bool runnerMade;

    private sealed class LeanTweenRunner : MonoBehaviour
    {
        void Update() { LeanTween.update(); }
    }

    /// <summary>Makes the runner on first use, and again if it was destroyed (its tweens went with it).</summary>
    public static void init()
    {
        if (runnerObject != null) return;
        if (runnerMade) tweens.Clear();
        runnerMade = true;
        runnerObject = new GameObject("~LeanTween");
        runnerObject.AddComponent<LeanTweenRunner>();
        UnityEngine.Object.DontDestroyOnLoad(runnerObject);
    }

    public static void reset() { tweens.Clear(); }


    public static void update()
    {
        float dt = Time.deltaTime;
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.hasTarget && tween.gameObject == null) { tweens.Remove(tween); continue; }
            if (tween.delay > 0f)
            {
                tween.delay -= dt;
                if (tween.delay > 0f) continue;
                tween.passed = -tween.delay;
                tween.delay = 0f;
            }
            else tween.passed += dt;
            if (!tween.initialized) tween.Init();
            bool finished = tween.passed >= tween.time;
            float ratio = tween.time <= 0f ? 1f : Mathf.Clamp01(tween.passed / tween.time);
            try
            {
                if (tween.kind != LTDescr.Kind.Delayed) tween.Apply(finished ? 1f : ratio);
                if (finished)
                {
                    tweens.Remove(tween);
                    tween.Complete();
                }
            }
            catch (Exception e)
            {
                tweens.Remove(tween);
                Debug.LogException(e);
            }
        }
    }

    private static LTDescr Push(LTDescr d)
    {
        init();
        tweens.Add(d);
        return d;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.MoveLocal, gameObject, time) { to = to });
    }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, time) { to = new Vector3(to, 0f, 0f) });
    }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.MoveLocalY, gameObject, time) { to = new Vector3(to, 0f, 0f) });
    }
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.MoveLocalZ, gameObject, time) { to = new Vector3(to, 0f, 0f) });
    }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.Scale, gameObject, time) { to = to });
    }
    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.RotateY, gameObject, time) { to = new Vector3(to, 0f, 0f) });
    }
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.Color, gameObject, time) { toColor = to });
    }

    /// <summary>Calls back each frame with a value going from 'from' to 'to'.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Push(new LTDescr(LTDescr.Kind.Value, gameObject, time) { from = new Vector3(from, 0f, 0f), to = new Vector3(to, 0f, 0f), onUpdateFloat = callOnUpdate });
    }

    /// <summary>The older form: the update method is sent by name; options come in name/value pairs
    /// ("ease", "onComplete", "onCompleteTarget", "onCompleteParam", "delay").</summary>
    public static LTDescr value(GameObject gameObject, string callOnUpdate, float from, float to, float time, params object[] optional)
    {
        var d = new LTDescr(LTDescr.Kind.Value, gameObject, time) { from = new Vector3(from, 0f, 0f), to = new Vector3(to, 0f, 0f), sendUpdate = callOnUpdate };
        for (int i = 0; optional != null && i + 1 < optional.Length; i += 2)
        {
            var val = optional[i + 1];
            switch (optional[i] as string)
            {
                case "ease":
                    if (val is AnimationCurve curve) d.setEase(curve);
                    else if (val is LeanTweenType type) d.setEase(type);
                    break;
                case "onComplete":
                    if (val is string name) d.sendComplete = name;
                    else if (val is Action a) d.onComplete = a;
                    else if (val is Action<object> ao) d.onCompleteObject = ao;
                    break;
                case "onCompleteTarget": d.sendCompleteTarget = val as GameObject; break;
                case "onCompleteParam": d.onCompleteParam = val; break;
                case "delay": d.delay = Convert.ToSingle(val); break;
            }
        }
        return Push(d);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Push(new LTDescr(LTDescr.Kind.Delayed, null, delayTime) { onComplete = callback });
    }
    public static LTDescr delayedCall(float delayTime, Action<object> callback)
    {
        return Push(new LTDescr(LTDescr.Kind.Delayed, null, delayTime) { onCompleteObject = callback });
    }
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Push(new LTDescr(LTDescr.Kind.Delayed, gameObject, delayTime) { onComplete = callback });
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.hasTarget && (t.gameObject == null || t.gameObject == gameObject));
    }
    public static void cancel(int uniqueId) { tweens.RemoveAll(t => t.id == uniqueId); }

    /// <summary>The equal angle nearest to 'from', so a rotation takes the short way.</summary>
    public static float closestRot(float from, float to)
    {
        float minusWhole = 0 - (360 - to);
        float plusWhole = 360 + to;
        float toDiffAbs = Mathf.Abs(to - from);
        float minusDiff = Mathf.Abs(minusWhole - from);
        float plusDiff = Mathf.Abs(plusWhole - from);
        if (toDiffAbs < minusDiff && toDiffAbs < plusDiff) return to;
        return minusDiff < plusDiff ? minusWhole : plusWhole;
    }

    /// <summary>Colour of a renderer's material, or else of the object's widget.</summary>
    internal static Color ColorOf(GameObject go)
    {
        var ren = NGUITools.Existing<Renderer>(go);
        if (ren != null) return ren.material.color;
        var w = NGUITools.Existing<UIWidget>(go);
        return w != null ? w.color : Color.white;
    }
    internal static void SetColor(GameObject go, Color c)
    {
        var ren = NGUITools.Existing<Renderer>(go);
        if (ren != null) { ren.material.color = c; return; }
        var w = NGUITools.Existing<UIWidget>(go);
        if (w != null) w.color = c;
    }

    /// <summary>
    /// Only the eases below are computed. easeInOutQuad, easeOutCubic, easeInOutCubic, every Quart,
    /// Quint, Back and Elastic ease, easeInOutSine, easeOutExpo, easeInOutExpo, easeOutCirc,
    /// easeInOutCirc and easeInOutBounce all run linear in this stub, unlike LeanTween, which
    /// applies each named curve.
    /// </summary>
    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
            case LeanTweenType.easeInBounce: return 1f - BounceOut(1f - t);
            case LeanTweenType.easeOutBounce: return BounceOut(t);
            default: return t;
        }
    }

    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
