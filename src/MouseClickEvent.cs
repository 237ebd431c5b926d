using UnityEngine;

/// <summary>
/// Hears the clicks on its GameObject and passes them on, at most one per minimum interval.
/// </summary>
public class MouseClickEvent : MonoBehaviour
{
    public GameObjectDelegate onClick;
    /// <summary>Whether the minimum interval between two clicks is kept.</summary>
    public bool needCheckTime;
    /// <summary>The minimum interval between two clicks, in seconds.</summary>
    public float setTime;
    private float lastClickTime = float.MinValue;

    public static MouseClickEvent Get(GameObject go)
    {
        return Get(go, 0f);
    }

    public static MouseClickEvent Get(GameObject go, float interval)
    {
        MouseClickEvent listener = go.GetComponent<MouseClickEvent>();
        if (listener == null)
        {
            listener = go.AddComponent<MouseClickEvent>();
        }
        listener.setTime = interval;
        listener.needCheckTime = interval > 0f;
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
