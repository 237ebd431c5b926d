// Stand-in for NGUI (motion): UITweener with TweenPosition and TweenAlpha, SpringPanel, UICenterOnChild.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A tween advanced each frame by its duration; a one-time tween fires onFinished at its end.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    [NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    private bool mStarted;
    private float mStartTime;
    private float mDuration;
    private float mAmountPerDelta = 1000f;
    private float mFactor;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }


    protected virtual void Start() { Update(); }

    protected void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted) { mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == null)
            {
                var before = current;
                current = this;
                try
                {
                    var temp = onFinished;
                    onFinished = new List<EventDelegate>();
                    EventDelegate.Execute(temp);
                    foreach (var ed in temp) if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
                    if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                        eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                }
                finally { current = before; }
            }
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        // In this stub BounceIn and BounceOut get no easing and run linear. NGUI applies its
        // bounce curve for those two methods.
        if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
        else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    public void Play() { Play(true); }
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var comp = NGUITools.Existing<T>(go);
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>Tweens the alpha of the object's widget or panel (or the first one below it).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect mRect;

    private UIRect Rect()
    {
        if (mRect == null)
        {
            mRect = NGUITools.Existing<UIRect>(gameObject);
            if (mRect == null) mRect = GetComponentInChildren<UIRect>();
        }
        return mRect;
    }

    public float value
    {
        get { var r = Rect(); return r != null ? r.alpha : 1f; }
        set { var r = Rect(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

/// <summary>Springs a panel to a target local position, moving its clip offset the other way, then fires onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    [NonSerialized] public OnFinished onFinished;

    void Update() { AdvanceTowardsPosition(); }

    protected virtual void AdvanceTowardsPosition()
    {
        float delta = RealTime.deltaTime;
        bool trigger = false;
        var trans = transform;
        Vector3 before = trans.localPosition;
        Vector3 after = SpringLerp(before, target, strength, delta);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        trans.localPosition = after;

        // In NGUI each spring step also refreshes the scroll bars of a scroll view on the panel.
        // This stub only moves the clip offset.
        var panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 offset = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
        }

        if (trigger && onFinished != null)
        {
            current = this;
            try { onFinished(); }
            finally { current = null; }
        }
    }

    /// <summary>NGUIMath.SpringLerp: the share of the way covered in deltaTime at this strength.</summary>
    internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float t = 1f - (float)Math.Pow(1.0 - Math.Min(0.001 * strength, 1.0), Math.Round(deltaTime * 1000f));
        return Vector3.Lerp(from, to, t);
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = NGUITools.Existing<SpringPanel>(go);
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Centres the panel on a child: springs the panel so the child sits at the clip region's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    [NonSerialized] public SpringPanel.OnFinished onFinished;

    private GameObject mCenteredObject;


    private UIPanel Panel()
    {
        return NGUITools.FindInParents<UIPanel>(gameObject) ?? GetComponent<UIPanel>();
    }

    public void CenterOn(Transform target)
    {
        var panel = Panel();
        if (target != null && panel != null)
        {
            var panelTrans = panel.cachedTransform;
            mCenteredObject = target.gameObject;
            Vector3 cp = panelTrans.InverseTransformPoint(target.position);
            var clip = panel.finalClipRegion;
            Vector3 localOffset = cp - new Vector3(clip.x, clip.y, 0f);
            var sv = NGUITools.Existing<UIScrollView>(panel.gameObject);
            if (sv != null && !sv.canMoveHorizontally) localOffset.x = 0f;
            if (sv != null && !sv.canMoveVertically) localOffset.y = 0f;
            localOffset.z = 0f;
            SpringPanel.Begin(panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
        }
        else mCenteredObject = null;
    }
}
