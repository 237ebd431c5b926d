/*
 * Holds inspector references to a label, an alpha tween and a widget; each method body is empty.
 */
using UnityEngine;

public class EmbatPlotWarning : MonoBehaviour
{
    public UILabel MyUiLabel;
    public TweenAlpha MyTweenAlpha;
    public UIWidget MyUIWidget;
     

    void Awake()
    {

    }

    public void Go_Type()
    {

    }

    public void Go_Disappear()
    {

    }

    void Finish_Disappear()
    {
     
    }
}
