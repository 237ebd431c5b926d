/*
 * Builds the VIP reward panel's five slots by wrapping the children Item1 to Item5 in RewardGrid
 * objects, kept in order in the inherited gridList.
 */
using UnityEngine;

public class VipRewardView : RewardSlotView
{
    public VipRewardView(GameObject go) : base(go) { }

    private int gridNum = 5;


    protected override void InitStatic()
    {
        RewardGrid grid = null;
        GameObject go = null;
        gridList = new RewardGrid[gridNum];

        for (int i = 0; i < gridNum; i++)
        {
            go = mTrans.Find("Item" + (i + 1)).gameObject;
            grid = new RewardGrid(go);
            gridList[i] = grid;
        }
    }
}
