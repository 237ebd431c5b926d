using UnityEngine;

/// <summary>
/// The details of another role over the screen: its head card, name, arena rank and fighting
/// strength. A click on it closes it.
/// </summary>
public class RoleDetailView : BaseView
{
    private static RoleDetailView instance;
    private CardGridItem headCard;
    private UILabel nameLabel;
    private UILabel rankLabel;
    private UILabel fightLabel;

    public RoleDetailView(GameObject go) : base(go)
    {
    }

    public static RoleDetailView Instance
    {
        get
        {
            if (instance == null || instance.cachedGO == null)
            {
                instance = new RoleDetailView(UITool.FindUIGameObject("RoleDetailView", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }

    protected override void InitStatic()
    {
        headCard = new CardGridItem(mTrans.Find("Icon").gameObject);
        nameLabel = mTrans.Find("Label_Name").GetComponent<UILabel>();
        rankLabel = mTrans.Find("Label_Ranking").GetComponent<UILabel>();
        fightLabel = mTrans.Find("Label_fight").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(cachedGO).onClick = OnClose;
    }

    /// <summary>Shows the role; an empty arena slot (null) shows nothing.</summary>
    public void Show(JjcRole role)
    {
        if (role == null)
        {
            return;
        }
        headCard.ResetItemVO(role.headCard.GetHeroConfigFromSimple(false, role.TalentLevel));
        nameLabel.text = role.Nick;
        rankLabel.text = role.jjcRank.ToString();
        fightLabel.text = Localization.Get("战斗力:") + role.Fighting;
        Show(true);
    }

    private void OnClose(GameObject source)
    {
        Show(false);
    }
}
