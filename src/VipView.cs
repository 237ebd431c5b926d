using UnityEngine;

/// <summary>
/// The VIP screen: the recharge list and the VIP privileges mall, one shown at a time as the tab
/// that VipType names. The close and tab buttons report their names through onClickBtn.
/// </summary>
public class VipView : BasePanel
{
    public enum VipType
    {
        /// <summary>The recharge list.</summary>
        ONE = 0,
        /// <summary>The VIP privileges.</summary>
        TWO = 1,
    }

    public StringDelegate onClickBtn;

    /// <summary>The recharge list; a payment's answer refreshes it.</summary>
    public VipRechargeView rechargeView;
    public VipPrivilegesMallView privilegesMallView;

    private GameObject closeBtn;
    private GameObject rechargeBtn;
    private GameObject privilegesBtn;

    public VipView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        rechargeBtn = mTrans.Find("Tabs/Btn_Recharge").gameObject;
        privilegesBtn = mTrans.Find("Tabs/Btn_Privileges").gameObject;
        rechargeView = new VipRechargeView(mTrans.Find("Recharge").gameObject);
        privilegesMallView = new VipPrivilegesMallView(mTrans.Find("PrivilegesMall").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(rechargeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(privilegesBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>Shows the tab of the type and hides the other.</summary>
    public void ShowTab(VipType type)
    {
        rechargeView.Show(type == VipType.ONE);
        privilegesMallView.Show(type == VipType.TWO);
    }
}
