/*
 * Renders one row of the decomposition selection list: a nested EquipGridItem in count-only mode
 * plus a text label, both driven by the same EquipmentConfig.
 */
using UnityEngine;

/// <summary>
/// 分解列表中的装备条目
/// </summary>
public class EquipDecomItem : BaseItem
{
    public EquipmentConfig configVO;

    EquipGridItem GridItem;

    public UILabel nameLab;
    public UILabel biLab;

    public EquipDecomItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        GridItem = new EquipGridItem(mTrans.Find("Grid").gameObject, null);
        GridItem.GridType = 1;
        nameLab = mTrans.Find("Cost/CountLab").GetComponent<UILabel>();
        biLab = mTrans.Find("Cost/BiLabel").GetComponent<UILabel>();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // Any data that is not an EquipmentConfig leaves configVO null, and Update then draws
        // nothing.
        configVO = itemVO as EquipmentConfig;
        base.UpdateItemVO(configVO);
    }

    public override void Update()
    {
        if (configVO == null)
        {
            return;
        }

        // The label reads ForeignName, then a colon, then the owned count.
        nameLab.text = configVO.ForeignName + ":" + configVO.count;
        GridItem.ResetItemVO(configVO);
    }
}
