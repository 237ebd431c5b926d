using UnityEngine;

/// <summary>
/// One entry of the VIP privileges mall's reward list.
/// </summary>
public class VipPrItem : BaseItem
{
    public VipPrItem(GameObject go, object itemVO) : base(go, itemVO)
    {
    }
}
