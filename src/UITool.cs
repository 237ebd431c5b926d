using System.Collections.Generic;
using Markwardt;
using UnityEngine;

/// <summary>
/// Screen helpers: the UI root and its panels, screens made from their prefabs, the loading mask,
/// floating messages, the message box, the lack checks and icons.
/// </summary>
public class UITool
{
    public enum PanelType
    {
        Center = 0,
        Top = 1,
    }

    public static UIRoot uiRoot;
    public static GUIDebug panel;
    public static ChouZhuangBei chouZhuangBei;
    public static SelectCharacter selectCharacter;
    private static GameObject rootGO;
    private static readonly Dictionary<PanelType, GameObject> panels = new Dictionary<PanelType, GameObject>();
    private static GameObject loading;
    private static UILabel floatMsg;

    public static void Init(GameObject root)
    {
        rootGO = root;
        uiRoot = root.GetComponent<UIRoot>();
        if (uiRoot == null)
        {
            uiRoot = root.AddComponent<UIRoot>();
        }
        panels.Clear();
        foreach (PanelType type in System.Enum.GetValues(typeof(PanelType)))
        {
            GameObject panelGO = new GameObject(type.ToString());
            panelGO.transform.SetParent(root.transform, false);
            panels[type] = panelGO;
        }
        loading = new GameObject("Loading");
        loading.transform.SetParent(panels[PanelType.Top].transform, false);
        loading.AddComponent<UILabel>().text = Localization.Get("加载中...");
        loading.SetActive(false);
        GameObject floatGO = new GameObject("FloatMsg");
        floatGO.transform.SetParent(panels[PanelType.Top].transform, false);
        floatMsg = floatGO.AddComponent<UILabel>();
        floatGO.SetActive(false);
        chouZhuangBei = new ChouZhuangBei(FindUIGameObject("ChouZhuangBei", PanelType.Top));
        chouZhuangBei.Show(false);
    }

    /// <summary>Puts a screen's object under the panel of the type.</summary>
    public static void AddChild(GameObject go, PanelType type)
    {
        AddChild(go, panels[type]);
    }

    public static void AddChild(GameObject go, GameObject parent)
    {
        Vector3 pos = go.transform.localPosition;
        Vector3 scale = go.transform.localScale;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
        go.layer = parent.layer;
    }

    /// <summary>Makes the screen of the name from its prefab under the panel of the type.</summary>
    public static GameObject FindUIGameObject(string name, PanelType type)
    {
        Transform found = panels[type].transform.Find(name);
        if (found != null)
        {
            return found.gameObject;
        }
        GameObject go = Object.Instantiate(Resources.Load("UI/" + name)) as GameObject;
        go.name = name;
        AddChild(go, type);
        return go;
    }

    public static void ShowLoading(bool isShow, bool fogAdd = true, string text = "")
    {
        if (loading == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(text))
        {
            loading.GetComponent<UILabel>().text = text;
        }
        loading.SetActive(isShow);
    }

    /// <summary>Shows a message over the screen for the given seconds.</summary>
    public static void ShowFloatMsg(string msg, float time = 1.5f)
    {
        Log.Print("FloatMsg: " + msg);
        if (floatMsg == null)
        {
            return;
        }
        floatMsg.text = msg;
        floatMsg.gameObject.SetActive(true);
        LeanTween.cancel(floatMsg.gameObject);
        LeanTween.delayedCall(floatMsg.gameObject, time, () => floatMsg.gameObject.SetActive(false));
    }

    public static void ShowMsgBox(string msg, BoolDelegate callBack = null)
    {
        MsgBox.Instance.Show(callBack, Localization.Get("提 示"), msg, Localization.Get("确 定"), string.Empty, false);
    }

    /// <summary>True, with the message, when the diamonds are fewer than the price.</summary>
    public static bool CheckGoldLack(int price, string msg)
    {
        if (UIDataManager.Instance.role.RoleInfo.Diamond < price)
        {
            ShowFloatMsg(msg);
            return true;
        }
        return false;
    }

    /// <summary>True, with the message, when the coins are fewer than the price.</summary>
    public static bool CheckCoinLack(int price, string msg)
    {
        if (UIDataManager.Instance.role.RoleInfo.Coin < price)
        {
            ShowFloatMsg(msg);
            return true;
        }
        return false;
    }

    /// <summary>True, with the message, when no purchase is left of the day's maximum.</summary>
    public static bool CheckFrequencyLack(int current, int max, string msg)
    {
        if (current >= max)
        {
            ShowFloatMsg(msg);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True, with a message, when the card bag has fewer free places than needed. It counts the bag
    /// the screens keep (UIDataManager.Bag), which cards used up in an upgrade or recycled leave.
    /// </summary>
    public static bool CheckBagFull(int need)
    {
        if (UIDataManager.Instance.Bag.Count + need > UIDataManager.Instance.role.RoleInfo.MaxBag)
        {
            ShowFloatMsg(Localization.Get("背包已满"));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the card bag to pick several cards for the type: the cards at the bag indexes of filterIndex
    /// are left out, those of selectIndex start picked, the picks fill items, then callBack runs.
    /// </summary>
    public static void OpenBagMultiSelect(List<int> filterIndex, List<int> selectIndex, List<BaseItem> items, BagSelectMediator.Type type, VoidDelegate callBack)
    {
        PureMVC.Patterns.Facade.Instance.SendNotification(PureMVCConst.OPEN_BAG_MULTI_SELECT,
            new BagSelectMediator.Selection(filterIndex, selectIndex, items, type, callBack));
    }

    public static void SetCardIcon(UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
    }

    public static void SetCardIcon(UISprite sprite, UIAtlas atlas, string heroName, int quality)
    {
        if (atlas != null)
        {
            sprite.atlas = atlas;
        }
        sprite.spriteName = heroName;
    }

    /// <summary>The equipment's icon, over the background of its quality.</summary>
    public static void SetEquipIcon(UISprite icon, UISprite bg, EquipmentConfig config)
    {
        icon.spriteName = config.Name;
        if (bg != null)
        {
            bg.spriteName = "EquipQuality" + config.EquipmentQuality;
        }
    }

    /// <summary>The text of the hero's captain skill, with places for its values.</summary>
    public static string GetSkillCaptainDesc(string heroName)
    {
        return Localization.Get(heroName + "队长技");
    }

    /// <summary>The text of the hero's vice skill, with places for its values.</summary>
    public static string GetSkillViceDesc(string heroName)
    {
        return Localization.Get(heroName + "副将技");
    }
}
