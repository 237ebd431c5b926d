using UnityEngine;

// Stands in for the battle simulation's hero: its place on the field and its animated model.
public class HeroManager : MonoBehaviour
{
    public SkeletonAnimation MySkeletonAnimation;

    public Transform Transform
    {
        get { return transform; }
    }
}
