/*
 * Binds one arena opponent slot. ResetItemVO feeds a JjcRole through UpdateItemVO, and Update
 * fills the portrait, name, rank and fighting-power labels, or blanks the card and name when the
 * role is null. Tapping the portrait opens RoleDetailView for that role, and the challenge button
 * hands it to ChallengeMediator.
 */
using System.Collections.Generic;
using Data.Scripts.Net;
using UnityEngine;

public class ChallengeRoleItem : BaseItem
{
    public JjcRole role = null;
    public List<HeroConfig> teamConfigs;

    public List<UILabel> Labels;
    public UIButton ChallegenBtn;
    private CardGridItem cardGrid;

    /// <summary>
    /// The base gets a null item, so the slot starts empty until ChallengeView fills it through
    /// ResetItemVO.
    /// </summary>
    public ChallengeRoleItem(GameObject go)
        : base(go, null)
    {
        teamConfigs = new List<HeroConfig>();
    }

    protected override void InitStatic()
    {
        Labels = new List<UILabel>();
        // Label order matters: index 0 is the name, 1 the rank and 2 the fighting power, as Update
        // and SetChallengeRoleInfo read them.
        Labels.Add(mTrans.Find("Label_Name").gameObject.GetComponent<UILabel>());
        Labels[0].text = string.Empty;
        Labels.Add(mTrans.Find("Label_Ranking").gameObject.GetComponent<UILabel>());
        Labels[1].text = string.Empty;
        Labels.Add(mTrans.Find("Label_fight").gameObject.GetComponent<UILabel>());
        Labels[2].text = string.Empty;
        ChallegenBtn = mTrans.Find("Button_Challenge").gameObject.GetComponent<UIButton>();
        cardGrid = new CardGridItem(mTrans.Find("Icon").gameObject);
    }

    protected override void AddEvent()
    {
        EventDelegate.Add(ChallegenBtn.onClick, ClickChallengeBtn);
        
        MouseClickEvent.Get(cardGrid.cachedGO).onClick = ClickIcon;
    }

    void ClickIcon(GameObject go)
    {
        RoleDetailView.Instance.Show(role);
    }
    void ClickChallengeBtn()
    {
        AudioTool.PlaySound("Ui_button.mp3");
        ChallengeMediator.Instance.ChallengeBtn(role);
    }


    protected override void UpdateItemVO(object itemVO)
    {
        role = itemVO as JjcRole;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (role != null)
        {
            // The portrait is built from the role's head card at the role's own TalentLevel.
            HeroConfig icon = role.headCard.GetHeroConfigFromSimple(false, role.TalentLevel);
            cardGrid.ResetItemVO(icon);
            SetChallengeRoleInfo(role.Nick, role.jjcRank.ToString());
            Labels[2].text = Localization.Get("战斗力:") + role.Fighting;
        }
        else
        {
            cardGrid.ResetItemVO(null);
            // An empty slot still shows the localized rank prefix with nothing after it.
            SetChallengeRoleInfo(string.Empty, string.Empty);
        }
    }

    public void SetChallengeRoleInfo(string roleName,string roleRanking)
    {
        Labels[0].text = roleName;
        Labels[1].text = Localization.Get("排名:") + roleRanking;
    }
}
