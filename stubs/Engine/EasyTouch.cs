// Stand-in for EasyTouch: the static swipe events and the Gesture they carry (there is no touch input here, so nothing raises them).
using UnityEngine;

/// <summary>What a gesture event reports.</summary>
public class Gesture
{
    public int fingerIndex;
    public int touchCount;
    public Vector2 startPosition;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float actionTime;
    public float deltaTime;
    public float swipeLength;
    public GameObject pickObject;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);

    // No touch input here, so nothing raises these: subscribers are only kept.
#pragma warning disable CS0067
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
#pragma warning restore CS0067
}
