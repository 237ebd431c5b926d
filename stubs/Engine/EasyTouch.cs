// Stand-in for EasyTouch: the static swipe events and the Gesture they carry (there is no touch input here: only a test raises them, through Raise).
using UnityEngine;

/// <summary>What a gesture event reports.</summary>
public class Gesture
{
    public int touchCount;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;

    /// <summary>For the tests only (no touch input here): raises one event of a swipe as a finger would,
    /// "start", "swipe" (each frame the finger moves) or "end".</summary>
    public static void Raise(string phase, Gesture gesture)
    {
        switch (phase)
        {
            case "start": On_SwipeStart?.Invoke(gesture); break;
            case "swipe": On_Swipe?.Invoke(gesture); break;
            case "end": On_SwipeEnd?.Invoke(gesture); break;
        }
    }
}
