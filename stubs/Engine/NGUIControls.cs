// Stand-in for NGUI (controls): UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIInput, UIProgressBar, UISlider, UIScrollBar.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }

/// <summary>Button colours: the default colour is the tween target widget's colour.</summary>
public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    /// <summary>
    /// pressed and duration are only stored in this stub. NGUI tweens the target to the pressed
    /// colour over duration while the button is held, but here the colour never changes on press.
    /// </summary>
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    private Color mDefaultColor = Color.white;
    private bool mInitDone;

    private UIWidget TargetWidget()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
        return NGUITools.Existing<UIWidget>(tweenTarget);
    }

    private void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        var w = TargetWidget();
        if (w != null) mDefaultColor = w.color;
    }

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set
        {
            Init();
            mDefaultColor = value;
            var w = TargetWidget();
            if (w != null && isEnabled) w.color = value;
        }
    }

    /// <summary>As NGUI: enabled with an enabled collider; with no collider, the script's enabled state.</summary>
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = NGUITools.Existing<Collider>(gameObject);
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            var col = NGUITools.Existing<Collider>(gameObject);
            if (col != null) col.enabled = value; else enabled = value;
            var w = TargetWidget();
            if (w != null) w.color = value ? mDefaultColor : disabledColor;
        }
    }

    protected virtual void Awake() { Init(); }
}

/// <summary>A button: OnClick runs the onClick delegates with UIButton.current set.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    [NonSerialized] public List<EventDelegate> onClick = new List<EventDelegate>();

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick); }
            finally { current = null; }
        }
    }
}

/// <summary>A check box or tab: value with group behaviour; onChange fires on each change with current set.</summary>
public class UIToggle : UIWidgetContainer
{
    public delegate bool Validate(bool choice);

    public static readonly List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool instantTween;
    public bool optionCanBeNone;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();
    [NonSerialized] public Validate validator;

    private bool mIsActive = true;
    private bool mStarted;

    /// <summary>Before Start only the starting state is kept; in a group a toggle can't turn
    /// itself off unless optionCanBeNone.</summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        bool instant = instantTween;
        instantTween = true;
        Set(startsActive);
        instantTween = instant;
    }

    void OnClick()
    {
        if (enabled && UICamera.currentTouchID != -2) value = !value;
    }

    void Set(bool state)
    {
        if (validator != null && !validator(state)) return;
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            for (int i = 0, imax = list.Count; i < imax;)
            {
                var cb = list[i];
                if (cb != this && cb.group == group) cb.Set(false);
                if (list.Count != imax) { imax = list.Count; i = 0; } else ++i;
            }
        }
        mIsActive = state;
        // In NGUI, unless instantTween is set or the toggle is inactive, the active sprite fades
        // over a short TweenAlpha. This stub always sets the alpha at once.
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current == null)
        {
            var before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }
}

/// <summary>A text field: the value setter applies onValidate and characterLimit and fires onChange.</summary>
public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;

    public UILabel label;
    public int characterLimit;
    [NonSerialized] public OnValidate onValidate;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue = "";


    public string value
    {
        get { return mValue; }
        set
        {
            value = Validate(value);
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    /// <summary>The older name of value.</summary>
    public string text { get { return value; } set { this.value = value; } }

    public string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        var sb = new StringBuilder(val.Length);
        foreach (char ch in val)
        {
            char c = ch;
            if (onValidate != null) c = onValidate(sb.ToString(), sb.Length, c);
            if (c != 0) sb.Append(c);
        }
        if (characterLimit > 0 && sb.Length > characterLimit) return sb.ToString(0, characterLimit);
        return sb.ToString();
    }

    private void UpdateLabel()
    {
        if (label != null) label.text = mValue;
    }

    private void ExecuteOnChange()
    {
        if (!EventDelegate.IsValid(onChange)) return;
        var before = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = before; }
    }
}

/// <summary>A bar: value clamped to 0..1 (stepped when numberOfSteps > 1); onChange fires while active.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public Transform thumb;
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public int numberOfSteps;
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;
    private float mAlpha = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (before == this.value) return;
            ForceUpdate();
            if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    public float alpha
    {
        get
        {
            if (foregroundWidget != null) return foregroundWidget.alpha;
            if (backgroundWidget != null) return backgroundWidget.alpha;
            return mAlpha;
        }
        set
        {
            mAlpha = value;
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
            if (thumb != null) { var w = NGUITools.Existing<UIWidget>(thumb.gameObject); if (w != null) w.alpha = value; }
        }
    }

    /// <summary>A filled foreground sprite shows the value as its fill amount.</summary>
    public virtual void ForceUpdate()
    {
        // NGUI also resizes a foreground widget that is not a filled sprite and moves the thumb to
        // match the value. This stub changes only a filled sprite's fill amount and leaves the
        // thumb where it is.
        if (foregroundWidget is UISprite s && s.type == UISprite.Type.Filled) s.fillAmount = value;
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
}
