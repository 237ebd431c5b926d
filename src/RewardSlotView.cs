using UnityEngine;

/// <summary>
/// A row of reward slots, children Item1 to Item4; SetVO fills them in order and hides the slots
/// left over.
/// </summary>
public class RewardSlotView : BaseView
{
    private const int gridNum = 4;
    public RewardGrid[] gridList;

    public RewardSlotView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        gridList = new RewardGrid[gridNum];
        for (int i = 0; i < gridNum; i++)
        {
            gridList[i] = new RewardGrid(mTrans.Find("Item" + (i + 1)).gameObject);
        }
    }

    public void SetVO(RewardForShow vo)
    {
        for (int i = 0; i < gridList.Length; i++)
        {
            bool used = i < vo.Items.Count;
            if (used)
            {
                gridList[i].SetVO(vo.Items[i]);
            }
            gridList[i].Show(used);
        }
    }

    /// <summary>Shows a reward text, in the form UIDataManager.GetRewardFromString reads.</summary>
    public void SetVO(string rewards)
    {
        SetVO(UIDataManager.Instance.GetRewardFromString(rewards));
    }
}
