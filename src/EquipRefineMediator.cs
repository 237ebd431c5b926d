/*
 * Mediates the equipment refine screen through PureMVC notifications for open, close, bag update
 * and hero selection. Init loads the EquipRefine prefab, wraps it in EquipRefineMainView and fills
 * the five decomposition tabs. AddEvent points every sub-panel's onClickBtn at OnClickBtn, which
 * maps button object names to tab changes or closing. On UPDATE_EquipBag, each equipment config
 * has its owned instances and count recomputed from the role's equipment, which EquipGridItem
 * later reads to draw counts and stars.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipRefineMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "EquipRefineMediator";
    /// <summary>
    /// Holds the most recently constructed mediator.
    /// </summary>
    public static EquipRefineMediator Instance;

    private EquipRefineMainView view;

    public EquipRefineMediator()
        : base(EquipRefineMediator.MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    /// <summary>
    /// 规定接受消息
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        var list = new List<string>();
        list.Add(PureMVCConst.OPEN_EquipRefineMain);
        list.Add("CLOSE_EquipRefine");
        list.Add("UPDATE_EquipBag");

        list.Add(PureMVCConst.SELECT_EquipRefineMain);

        return list;
    }
    /// <summary>
    /// 处理接受到的消息
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_EquipRefineMain:
                OpenView();
                break;
            case "CLOSE_EquipRefine":
                CloseView();
                break;

            case "UPDATE_EquipBag":
                UpdateEquipBag();
                break;
            case PureMVCConst.SELECT_EquipRefineMain:
                // The body is expected to be a HeroConfig. It is handed to the refine panel before
                // the view switches to that panel.
                HeroConfig hero = notification.Body as HeroConfig;
                view.equipRefineView.cardConfig = hero;
                view.curTab = EquipRefineMainView.Tab.Refine;
                break;
            default:
                break;
        }
    }

    void UpdateEquipBag()
    {
        Debug.LogError("UpdateEquipBag");

        // Covers qualities 0 to 4, matching the decomposition view's five tabs.
        for (int i = 0; i < 5; i++)
        {
            List<EquipmentConfig> iteamList = DataReader.GetAllEquipByQuality(i);
            foreach (EquipmentConfig eq in iteamList)
            {
                // Owned instances are matched to configs by Name. When more than one is owned,
                // they are ordered with DataSort.SortEquipByUsed, and the first of them is the one
                // EquipGridItem checks for an evolution level.
                eq.bagList = UIDataManager.Instance.role.AllEquipment.FindAll(a => a.Name == eq.Name);
                if (eq.bagList != null && eq.bagList.Count > 1)
                {
                    eq.bagList.Sort(DataSort.SortEquipByUsed);
                }
                eq.count = eq.bagList == null ? 0 : eq.bagList.Count;
            }

            iteamList.Sort(SortEquip);

            // The data is refreshed even before the view exists; only the on-screen grids wait for
            // it.
            if (view != null)
            {
                view.equipDecompositionView.UpdateData(i);
            }

        }
    }


    /// <summary>
    /// Orders by count descending, then quality descending, then name ascending. If either argument
    /// is null, the pair compares equal. For example, counts 2 and 5 return 1, which places the
    /// count-5 entry first.
    /// </summary>
    int SortEquip(EquipmentConfig a, EquipmentConfig b)
    {

        if (a != null && b != null)
        {
            if (a.count < b.count)
                return 1;
            else if (a.count > b.count)
                return -1;
            else
            {
                if (a.EquipmentQuality < b.EquipmentQuality)
                    return 1;
                else if (a.EquipmentQuality > b.EquipmentQuality)
                    return -1;
                else
                    return a.Name.CompareTo(b.Name);
            }
        }

        return 0;
    }
    /// <summary>
    /// 装备精炼面板数据初始化
    /// </summary>
    protected override void Init()
    {
        //控件的获取与初始化
        //载入界面
        go = UITool.FindUIGameObject("EquipRefine", UITool.PanelType.Center);
        // The same object is stored as baseView for the base class and as view for the typed calls
        // below.
        baseView = view = new EquipRefineMainView(go);

        for (int i = 0; i < 5; i++)
        {
            List<EquipmentConfig> iteamList = DataReader.GetAllEquipByQuality(i);
            iteamList.Sort(SortEquip);

            view.equipDecompositionView.UpdateData(i);
        }

        recordLast = false;

        base.Init();
    }

    /// <summary>
    ///  添加按钮的事件
    /// </summary>

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
        view.equipDecompositionView.onClickBtn = OnClickBtn;
        view.equipSelectView.onClickBtn = OnClickBtn;
        view.equipRefineView.onClickBtn = OnClickBtn;
    }

    /// <summary>
    /// Receives names from all four panels, so different panels must not reuse one name for
    /// different actions. Several close names return to the main tab, while Sprite_Bg closes the
    /// whole screen.
    /// </summary>
    void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn1":
                view.curTab = EquipRefineMainView.Tab.Select;
                break;
            case "Btn2":
                view.curTab = EquipRefineMainView.Tab.Decomposition;
               
                break;
            case "DecBtn_Close":
                view.curTab = EquipRefineMainView.Tab.Main;
                break;
            case "Sprite_Bg":
                Close();
                break;
            case "Select_Close":
                view.curTab = EquipRefineMainView.Tab.Main;
                break;
            case "Btn_Close":
                view.curTab = EquipRefineMainView.Tab.Main;
                break;
            case "Btn_Confirm":
                //分解装备
				Log.Cly("分解装备", "");
                break;
            case "AddBiBtn":
                view.curTab = EquipRefineMainView.Tab.Decomposition;
                break;
            case "SwitchingGeneralsBtn":
                view.curTab = EquipRefineMainView.Tab.Select;
                break;
           
            default:

                break;
        }

    }

}
