using System;

/// <summary>
/// Change events of NGUI toggles that pass a value: a tab toggle calls back with its tab.
/// </summary>
public static class UIChangeEvent
{
    /// <summary>Calls callBack with value each time the toggle changes, on and off.</summary>
    public static void Add(UIToggle toggle, Action<object> callBack, object value)
    {
        EventDelegate.Add(toggle.onChange, () => callBack(value));
    }
}
