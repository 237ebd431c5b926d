using UnityEngine;

/// <summary>
/// Hears the clicks on its GameObject and passes them on, at most one per minimum interval.
/// </summary>
public class MouseClickEvent : MonoBehaviour
{
    public GameObjectDelegate onClick;
    /// <summary>Whether the minimum interval between two clicks is kept.</summary>
    public bool needCheckTime = true;
    /// <summary>The minimum interval between two clicks, in seconds.</summary>
    public float setTime = 0.5f;
    private float lastClickTime = float.MinValue;

    public static MouseClickEvent Get(GameObject go)
    {
        MouseClickEvent listener = go.GetComponent<MouseClickEvent>();
        if (listener == null)
        {
            listener = go.AddComponent<MouseClickEvent>();
        }
        return listener;
    }

    public static MouseClickEvent Get(GameObject go, float interval)
    {
        MouseClickEvent listener = Get(go);
        listener.setTime = interval;
        return listener;
    }

    void OnClick()
    {
        if (needCheckTime)
        {
            if (RealTime.time - lastClickTime < setTime)
            {
                return;
            }
        }
        lastClickTime = RealTime.time;
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

public static class MouseClickEventExtension
{
    public static MouseClickEvent Get(this GameObject go, float interval)
    {
        return MouseClickEvent.Get(go, interval);
    }
}
