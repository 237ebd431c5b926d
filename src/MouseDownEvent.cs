using UnityEngine;

/// <summary>
/// Hears the presses on its GameObject: onDown when it is pressed, onUP when it is let go.
/// </summary>
public class MouseDownEvent : MonoBehaviour
{
    public GameObjectDelegate onDown;
    public GameObjectDelegate onUP;

    public static MouseDownEvent Get(GameObject go)
    {
        MouseDownEvent listener = go.GetComponent<MouseDownEvent>();
        if (listener == null)
        {
            listener = go.AddComponent<MouseDownEvent>();
        }
        return listener;
    }

    void OnPress(bool isPressed)
    {
        GameObjectDelegate handler = isPressed ? onDown : onUP;
        if (handler != null)
        {
            handler(gameObject);
        }
    }
}
