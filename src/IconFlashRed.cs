/*
 * Flashes a red sprite through an alpha tween and adds a disabled TweenAlpha if none is assigned.
 * Both calls do nothing while the object is inactive.
 */
using UnityEngine;

public class IconFlashRed : MonoBehaviour
{
    public UISprite Red;
    public TweenAlpha MyTweenAlpha;
    void Awake()
    {
        if (MyTweenAlpha == null)
        {
            MyTweenAlpha = gameObject.AddComponent<TweenAlpha>();
            MyTweenAlpha.enabled = false;
        }
    }

    public void FlashGo()
    {
        if (NGUITools.GetActive(gameObject))
        {
            MyTweenAlpha.enabled = true;
        }
    }

    public void FlashOff()
    {
        if (NGUITools.GetActive(gameObject))
        {
            MyTweenAlpha.enabled = false;
            Red.alpha = 0;
        }
    }
}
