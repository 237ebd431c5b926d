using UnityEngine;

/// <summary>
/// The VIP screen: the recharge list and the VIP privileges; VipType names the tab it opens on.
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

    /// <summary>The recharge list; a payment's answer refreshes it.</summary>
    public VipRechargeView rechargeView;

    public VipView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        rechargeView = new VipRechargeView(mTrans.Find("Recharge").gameObject);
    }
}
