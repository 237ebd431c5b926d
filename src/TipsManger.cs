using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tips of objects: while a registered object is pressed, its tip shows at the object moved by the
/// tip's offset, a text in a label or a hero as a card. Registering an object again replaces its tip.
/// </summary>
public class TipsManger
{
    /// <summary>The panel a tip shows on.</summary>
    public enum Layer
    {
        NORMAL,
        TOP,
    }

    public static readonly TipsManger Instance = new TipsManger();

    private class Tip
    {
        public object content;
        public Vector3 offset;
        public Layer layer;
    }

    private readonly Dictionary<GameObject, Tip> tips = new Dictionary<GameObject, Tip>();
    private GameObject textTip;
    private CardItemView heroTip;

    public void RegisterTips(GameObject go, string text, Vector3 offset, Layer layer = Layer.NORMAL)
    {
        Register(go, text, offset, layer);
    }

    public void RegisterTips(GameObject go, HeroConfig hero, Vector3 offset, Layer layer = Layer.NORMAL)
    {
        Register(go, hero, offset, layer);
    }

    private void Register(GameObject go, object content, Vector3 offset, Layer layer)
    {
        Tip tip = new Tip();
        tip.content = content;
        tip.offset = offset;
        tip.layer = layer;
        tips[go] = tip;
        UIEventListener.Get(go).onPress = OnPress;
    }

    private void OnPress(GameObject go, bool isPressed)
    {
        Tip tip;
        if (!tips.TryGetValue(go, out tip))
        {
            return;
        }
        GameObject tipGO = TipObject(tip);
        if (!isPressed)
        {
            tipGO.SetActive(false);
            return;
        }
        UITool.AddChild(tipGO, tip.layer == Layer.TOP ? UITool.PanelType.Top : UITool.PanelType.Center);
        tipGO.transform.position = go.transform.position;
        tipGO.transform.localPosition += tip.offset;
        tipGO.SetActive(true);
    }

    /// <summary>The tip's object, filled with its content.</summary>
    private GameObject TipObject(Tip tip)
    {
        HeroConfig hero = tip.content as HeroConfig;
        if (hero != null)
        {
            if (heroTip == null || heroTip.cachedGO == null)
            {
                heroTip = new CardItemView(UITool.FindUIGameObject("HeroTips", UITool.PanelType.Top), hero);
            }
            else
            {
                heroTip.ResetItemVO(hero);
            }
            return heroTip.cachedGO;
        }
        if (textTip == null)
        {
            textTip = UITool.FindUIGameObject("TextTips", UITool.PanelType.Top);
        }
        textTip.transform.Find("Label").GetComponent<UILabel>().text = (string)tip.content;
        return textTip;
    }
}
