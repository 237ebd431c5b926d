// Stand-in for NGUI (core): NGUITools, EventDelegate, Localization, RealTime, UICamera (click delivery) and UIEventListener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
    /// <summary>The component that already exists on the object (content objects make nothing here).</summary>
    internal static T Existing<T>(GameObject go) where T : class
    {
        return go == null ? null : go.GetComponents<T>().FirstOrDefault();
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }

    /// <summary>As NGUI: activating also activates the children when all of them are inactive
    /// (the Unity 3.5 active scheme); deactivating sets the object itself inactive.</summary>
    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        if (state) Activate(go.transform, compatibilityMode);
        else SetActiveSelf(go, false);
    }

    private static void Activate(Transform t, bool compatibilityMode)
    {
        SetActiveSelf(t.gameObject, true);
        if (!compatibilityMode) return;
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i), true);
    }

    /// <summary>The nearest T on the object or its parents, among components that exist.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans == null ? null : trans.gameObject.GetComponentInParent<T>();
    }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Instantiates the prefab under the parent with a zero local pose and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            var t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Widgets find their panel again after a parent change: nothing is drawn here.</summary>
    public static void MarkParentAsChanged(GameObject go) { }
}

/// <summary>A callback that NGUI lists hold (onClick, onChange, onFinished...).</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    [NonSerialized] private Callback mCachedCallback;
    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
    public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
    public bool isEnabled { get { return isValid && (mTarget == null || mTarget.enabled); } }

    public void Set(Callback call)
    {
        mCachedCallback = call;
        mTarget = call == null ? null : call.Target as MonoBehaviour;
        mMethodName = call == null ? null : call.Method.Name;
    }
    public void Set(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        mCachedCallback = null;
    }

    public bool Execute()
    {
        var call = Resolve();
        if (call == null) return false;
        call();
        return true;
    }

    private Callback Resolve()
    {
        if (mCachedCallback != null) return mCachedCallback;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        for (var t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            // Only a parameterless method is found here, searched on the target's type and then
            // its base types. NGUI's EventDelegate can also bind methods that take parameters.
            var m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null) return mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
        }
        return null;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback cb) return cb.Equals(mCachedCallback) || (mTarget != null && ReferenceEquals(cb.Target, mTarget) && cb.Method.Name == mMethodName);
        if (obj is EventDelegate del) return ReferenceEquals(del, this) || (del.mTarget == mTarget && del.mMethodName == mMethodName && Equals(del.mCachedCallback, mCachedCallback));
        return false;
    }
    public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }
    public override string ToString() { return (mTarget == null ? "" : mTarget.GetType().Name + "/") + mMethodName; }

    /// <summary>Runs every delegate of the list; one-shot delegates leave the list.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            var del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        return list != null && list.Any(d => d != null && d.isValid);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (var existing in list) if (existing != null && existing.Equals(callback)) return existing;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (var existing in list) if (existing != null && existing.Equals(ev)) return;
        var copy = new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCachedCallback = ev.mCachedCallback, oneShot = oneShot };
        list.Add(copy);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
}

/// <summary>No dictionary ships: Get returns the key.</summary>
public static class Localization
{
    private static string mLanguage;

    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage)) mLanguage = PlayerPrefs.GetString("Language", "English");
            return mLanguage;
        }
        set { mLanguage = value; }
    }

    public static string Get(string key) { return key; }
}

/// <summary>Time that ignores the time scale, as NGUI measures it.</summary>
public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>NGUI's event system. No real input: EngineHost.Click delivers a touch through DeliverClick.</summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime;
        public bool pressStarted;
    }

    public delegate void OnScreenResize();
    public static OnScreenResize onScreenResize;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GameObject hoveredObject;
    public static RaycastHit lastHit;

    private static GameObject mCurrentSelection;

    /// <summary>The selection: a change tells the old object OnSelect(false) and the new one OnSelect(true).</summary>
    public static GameObject selectedObject
    {
        get { return mCurrentSelection != null ? mCurrentSelection : null; }
        set
        {
            if (mCurrentSelection == value) return;
            var before = mCurrentSelection;
            mCurrentSelection = value;
            if (before != null) Notify(before, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    /// <summary>Sends the message to the object's scripts (private methods too) if it is active.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        // Unlike NGUI's UICamera.Notify, no copy of the message goes to a generic event handler.
        if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A touch as NGUI delivers it: press, selection, release, click.</summary>
    internal static void DeliverClick(GameObject go)
    {
        // The press, selection, release and click all happen inside this one call, and no OnHover,
        // drag or double-click message is sent. NGUI's UICamera spreads a real touch over the
        // frames of its input.
        var touch = new MouseOrTouch { pressed = go, current = go, last = go, clickTime = RealTime.time, pressStarted = true };
        currentTouchID = -1;
        currentTouch = touch;
        hoveredObject = go;
        lastHit = default(RaycastHit);
        try
        {
            Notify(go, "OnPress", true);
            selectedObject = go;
            Notify(go, "OnPress", false);
            Notify(go, "OnClick", null);
            Input.Release();
        }
        finally
        {
            currentTouch = null;
            currentTouchID = -100;
        }
    }
}

/// <summary>Per-object event callbacks, as UIEventListener.Get(go).onClick = ...</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    [NonSerialized] public VoidDelegate onClick;
    [NonSerialized] public VoidDelegate onDoubleClick;
    [NonSerialized] public BoolDelegate onHover;
    [NonSerialized] public BoolDelegate onPress;
    [NonSerialized] public BoolDelegate onSelect;
    [NonSerialized] public VoidDelegate onDragStart;
    [NonSerialized] public VectorDelegate onDrag;
    [NonSerialized] public VoidDelegate onDragEnd;
    [NonSerialized] public ObjectDelegate onDrop;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }
    void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }

    public static UIEventListener Get(GameObject go)
    {
        var listener = NGUITools.Existing<UIEventListener>(go);
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
