/*
 * Fills a hero detail panel for fragment (debris) cards: level, name, job and country, battle
 * stats, skill texts, fragment progress and the universal-fragment count. Set reads everything
 * from a HeroConfig and the shared UI data manager. It also overwrites the static Compound_Num
 * with the hero's combine count, and the debrisCount setter uses that value for its denominator.
 * Call Set before assigning debrisCount so the "owned/needed" text uses the right hero's
 * requirement.
 */
using Spine;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DebrisCardDetailView : BaseView {
    public ZhuLingBuff buff;
    /// <summary>
    /// Every assignment rewrites the label with NGUI colour markup, e.g. 7 owned with Compound_Num
    /// 15 renders "7/15" in green after the localized prefix.
    /// </summary>
    public int debrisCount
    {
        get { return _debrisCount; }
        set
        {
            _debrisCount = value;
            debrisLabel.text = string.Format(Localization.Get("碎片：") + "[32CD32]{0}/{1}[-]", _debrisCount, Compound_Num);
        }
    }

    private UILabel nameLabel;
    private UILabel jobLabel2;
    private UILabel lvLabel;

    private UILabel jobLabel;
    private UILabel attackLabel;
    private UILabel critLabel;
    private UILabel attackSpeedLabel;
    private UILabel hpLabel;
    private UILabel debrisLabel;
    private UILabel skillNameLabel;
    private UILabel skillDetailLabel0;
    private UILabel skillDetailLabel1;
    private UILabel skillDetailLabel2;
    private UILabel skillDetailLabel3;

    public UILabel suipianLab;
    public UILabel MethodLab;
    public UILabel DefenseLab;
    private int _debrisCount;
    public SkeletonAnimation CardSke;
    public FragmentConfig fragConfig;
    public FragmentSimpleConfig wannengConig;//万能碎片配置
    public int wannengSuipanCount;//万能碎片个数

    /// <summary>
    /// Static, so every instance shares it, and the most recent Set call decides the value.
    /// </summary>
    public static int Compound_Num = 15;//合成所需碎片数

    public DebrisCardDetailView(GameObject go)
        : base(go)
    {

    }

    public void SetWannengCount()
    {
        // A missing universal-fragment config counts as zero.
        wannengSuipanCount = (wannengConig == null ? 0 : wannengConig.Count);
        suipianLab.text = Localization.Get("万能碎片:") + wannengSuipanCount;
    }

    /// <summary>
    /// Every path here is required; a missing child makes Find return null and the GetComponent
    /// call then throws.
    /// </summary>
    protected override void InitStatic()
    {
        buff = mTrans.Find("ZhuLing").GetComponent<ZhuLingBuff>();
        CardSke = mTrans.Find("HeChengSke").GetComponent<SkeletonAnimation>();
        var panel = mTrans.Find("ClipView/Panel");
        jobLabel2 = panel.Find("Hero/Name/Job").GetComponent<UILabel>();
        lvLabel = panel.Find("Hero/Name/Lv").GetComponent<UILabel>();
        nameLabel = panel.Find("Hero/Name/Name").GetComponent<UILabel>();
        jobLabel = panel.Find("Hero/Job/Label").GetComponent<UILabel>();
        attackLabel = panel.Find("Hero/Attack/Label").GetComponent<UILabel>();
        attackSpeedLabel = panel.Find("Hero/AttackSpeed/Label").GetComponent<UILabel>();
        hpLabel = panel.Find("Hero/HP/Label").GetComponent<UILabel>();
        debrisLabel = panel.Find("Hero/Debris/Label").GetComponent<UILabel>();
        DefenseLab = panel.Find("Hero/Defense/Label").GetComponent<UILabel>();
        MethodLab = panel.Find("Hero/Method/Label").GetComponent<UILabel>();
        skillDetailLabel0 = panel.Find("Skill/MajorSkill/Detail/Label").GetComponent<UILabel>();
        skillDetailLabel1 = panel.Find("Skill/LeaderSkill/Detail/Label").GetComponent<UILabel>();
        skillDetailLabel2 = panel.Find("Skill/AssistSkill/Detail/Label").GetComponent<UILabel>();
        skillDetailLabel3 = panel.Find("Skill/TeamSkill/Detail/Label").GetComponent<UILabel>();
        suipianLab = panel.Find("Hero/All-purposeDebris/Label").GetComponent<UILabel>();
    }

    public void Set(HeroConfig vo)
    {
        if (vo == null)
        {
            return;
        }

        var data = vo.LvData;
        // Level 0 is displayed as "Lv.1".
        var level = (vo.Level == 0) ? "1" : vo.Level.ToString();
        lvLabel.text = "Lv." + level;
        nameLabel.text = vo.EnglishName;
        // Character indexes JobSign directly, while Country is one-based and shifted down by one.
        // Both indexes are clamped so out-of-range values show the first or last entry instead of
        // throwing.
        jobLabel2.text = Language.JobSign[Mathf.Clamp(vo.Character, 0, Language.JobSign.Length - 1)];

        jobLabel.text = Language.CountrySign[Mathf.Clamp(vo.Country - 1, 0, Language.CountrySign.Length - 1)];

        attackLabel.text = "攻击：" + vo.GetAtkData();
        // The int cast truncates, so an attack time of 1.8 shows as 1.
        attackSpeedLabel.text = "攻速：" + (int)vo.CardsBattle.AttackTime + "秒";
        // HP grows linearly with level: Life 500, Level 3 and LifeInit 40 give 500 + 3 * 40 = 620.
        hpLabel.text = "生命：" + ((int)(vo.CardsBattle.Life + vo.Level * data.LifeInit));
        MethodLab.text = "法强：" + ((int)vo.CardsBattle.Method);
        DefenseLab.text = "防御：" + ((int)vo.CardsBattle.Defense);

        fragConfig = UIDataManager.Instance.GetFragmentConfigByName(vo.Name);
        // Overwrites the shared static; see debrisCount.
        Compound_Num = fragConfig.CombineCount;
        if (vo.LvData.SkillKill != null)
        {
            var skillData = vo.GetSkillKillData();
            if (skillData == null)
            {
                skillData = new List<int>();
            }
            // The description takes up to three numeric placeholders, and any missing value
            // becomes 0. Data [30] fills {0} with 30 and {1} and {2} with 0. A null data list is
            // treated as empty.
            skillDetailLabel0.text = string.Format(vo.LvData.SkillKill.Desc, skillData.Count <= 0 ? 0 : skillData[0], skillData.Count <= 1 ? 0 : skillData[1], skillData.Count <= 2 ? 0 : skillData[2]);
        }
        else
        {
            skillDetailLabel0.text = string.Empty;
        }
        if (vo.LvData.SkillCaptain != null)
        {
            var skillData = vo.GetSkillCaptionData();
            if (skillData == null)
            {
                skillData = new List<int>();
            }
            // Unlike the major skill, the captain and vice descriptions come from UITool by hero
            // name, not from the skill object itself.
            skillDetailLabel1.text = string.Format(UITool.GetSkillCaptainDesc(vo.Name), skillData.Count <= 0 ? 0 : skillData[0], skillData.Count <= 1 ? 0 : skillData[1], skillData.Count <= 2 ? 0 : skillData[2]);
        }
        else
        {
            skillDetailLabel1.text = string.Empty;
        }
        if (vo.LvData.SkillVice != null)
        {

            var skillData = vo.GetSkillViceData();
            if (skillData == null)
            {
                skillData = new List<int>();
            }
            skillDetailLabel2.text = string.Format(UITool.GetSkillViceDesc(vo.Name),
                 skillData.Count <= 0 ? 0 : skillData[0],
                 skillData.Count <= 1 ? 0 : skillData[1],
                 skillData.Count <= 2 ? 0 : skillData[2]);
        }
        else
        {
            skillDetailLabel2.text = string.Empty;
        }

        // Finds the universal fragment among the role's fragments by its name; when no entry
        // matches, the config is null and the label shows 0.
        this.wannengConig = UIDataManager.Instance.role.Fragments.Find(a => a.Name == "万能碎片");
        this.SetWannengCount();
    }

}
