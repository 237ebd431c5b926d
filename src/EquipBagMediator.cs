using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the equipment bag (OPEN_EquipBag): one list per equipment type, filled again on
/// each opening and when the bag changes (UPDATE_EquipBag). A picked item opens its detail through
/// OPEN_Equip, which the view sends itself.
/// </summary>
public class EquipBagMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "EquipBagMediator";
    /// <summary>The equipment types, one tab each: Weapon to Ring.</summary>
    private const int TabCount = 6;
    private EquipBagView view;

    public EquipBagMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_EquipBag);
        list.Add(PureMVCConst.UPDATE_EquipBag);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_EquipBag:
                OpenView();
                break;
            case PureMVCConst.UPDATE_EquipBag:
                if (view != null)
                {
                    UpdateData();
                }
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("EquipBag", UITool.PanelType.Center);
        baseView = view = new EquipBagView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    protected override void Open()
    {
        UpdateData();
        base.Open();
    }

    private void UpdateData()
    {
        for (int i = 0; i < TabCount; i++)
        {
            view.UpdateData(i);
        }
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }
}
