using UnityEngine;

/// <summary>
/// A loading screen with a bar and a text. Show opens it with the bar at 0, Update moves the bar,
/// Close runs the bar to its end over a few frames, hides the screen and then calls back.
/// </summary>
public class Progress : BaseView
{
    /// <summary>Seconds the bar takes from 0 to its end when the screen closes.</summary>
    private const float CloseTime = 0.3f;

    protected UISlider slider;
    protected UILabel label;

    public Progress(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        slider = mTrans.Find("Slider").GetComponent<UISlider>();
        label = mTrans.Find("Label").GetComponent<UILabel>();
    }

    public override void Show(bool isShow)
    {
        // A close still running from an earlier load is dropped.
        LeanTween.cancel(cachedGO);
        if (isShow)
        {
            slider.value = 0f;
            label.text = string.Empty;
        }
        base.Show(isShow);
    }

    public void SetText(string text)
    {
        label.text = text;
    }

    /// <summary>Sets the bar to the value, from 0 to 1.</summary>
    public void Update(float value)
    {
        slider.value = value;
    }

    public void Close(VoidDelegate callBack = null)
    {
        LeanTween.cancel(cachedGO);
        LeanTween.value(cachedGO, SetBar, slider.value, 1f, (1f - slider.value) * CloseTime).setOnComplete(() =>
        {
            base.Show(false);
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    private void SetBar(float value)
    {
        slider.value = value;
    }
}
