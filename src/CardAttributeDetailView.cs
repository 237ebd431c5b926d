/*
 * Shows a hero card's full battle attributes as thirteen captioned labels. InitStatic looks each
 * label up by a fixed child path under the view's transform, and SetVo then writes every label
 * from a HeroConfig, wrapping each value in an NGUI color tag that [-] closes. SetVo writes
 * through the fields that InitStatic assigns, so InitStatic has to have run first.
 */
using System;
using SampleClassLibrary;
using UnityEngine;
using Object = UnityEngine.Object;

public class CardAttributeDetailView : BaseView
{
    public UILabel HpLab;
    public UILabel AttackLab;
    public UILabel AttackSpeedLab;
    public UILabel MethodLab;
    public UILabel DefenseLab;
    public UILabel SunderArmorLab;
    public UILabel CritLab;
    public UILabel AntiknockLab;
    public UILabel HitLab;
    public UILabel DodgeLab;
    public UILabel RecoveryPpercentageLab;
    public UILabel AbsorptionLab;
    public UILabel AvoidInjuryRateCorrectionLab;
    public CardAttributeDetailView(GameObject go) : base(go)
	{
	}

	 protected override void InitStatic()
    {
        // Transform.Find returns null for a missing path, and GetComponent on that null throws, so
        // each path has to match the prefab's child names exactly.
        HpLab = mTrans.Find("Panel/Labels/Hp").GetComponent<UILabel>();
        AttackLab = mTrans.Find("Panel/Labels/Attack").GetComponent<UILabel>();
        AttackSpeedLab = mTrans.Find("Panel/Labels/AttackSpeed").GetComponent<UILabel>();
        MethodLab = mTrans.Find("Panel/Labels/Method").GetComponent<UILabel>();
        DefenseLab = mTrans.Find("Panel/Labels/Defense").GetComponent<UILabel>();
        SunderArmorLab = mTrans.Find("Panel/Labels/SunderArmor").GetComponent<UILabel>();
        CritLab = mTrans.Find("Panel/Labels/Crit").GetComponent<UILabel>();
        AntiknockLab = mTrans.Find("Panel/Labels/Antiknock").GetComponent<UILabel>();
        HitLab = mTrans.Find("Panel/Labels/Hit").GetComponent<UILabel>();
        DodgeLab = mTrans.Find("Panel/Labels/Dodge").GetComponent<UILabel>();
        RecoveryPpercentageLab = mTrans.Find("Panel/Labels/RecoveryPpercentage").GetComponent<UILabel>();
        AbsorptionLab = mTrans.Find("Panel/Labels/Absorption").GetComponent<UILabel>();
        AvoidInjuryRateCorrectionLab = mTrans.Find("Panel/Labels/AvoidInjuryRateCorrection").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
    }
    /// <summary>
    /// config, its LvData and its CardsBattle must all be non-null. Most values are cast to int,
    /// which truncates toward zero, so a Life of 1234.9 shows as 1234.
    /// </summary>
    public void SetVo(HeroConfig config)
    {
        CardsQualityDataConfig levelData = config.LvData;
        HpLab.text =  "生命值：[32CD32]" + (int)(config.CardsBattle.Life) +"[-]";
        AttackLab.text = "攻击力：[32CD32]" + (int)(config.CardsBattle.Attack) + "[-]";
        // The interval comes from the quality level data rather than CardsBattle, and it is not
        // cast, so fractions show. Its suffix, including the closing color tag, passes through
        // Localization.Get, so each translation has to keep the [-].
        AttackSpeedLab.text = "攻击间隔：[32CD32]" + (levelData.AttackInit) +Localization.Get("秒[-]");
        MethodLab.text = "法强：[32CD32]" + (int)(config.CardsBattle.Method) + "[-]";
        DefenseLab.text = "防御：[32CD32]" + (int)(config.CardsBattle.Defense) + "[-]";
        SunderArmorLab.text = "破甲：[32CD32]" + (int)(config.CardsBattle.SunderArmor)+ "[-]";
        CritLab.text = "暴击：[32CD32]" + (int)(config.CardsBattle.Crit) +"[-]";
        AntiknockLab.text = "抗暴：[32CD32]" + (int)(config.CardsBattle.Antiknock) + "[-]";
        HitLab.text = "命中：[32CD32]" + (int)(config.CardsBattle.Hit)  +"[-]";
        DodgeLab.text = "闪避：[32CD32]" + (int)(config.CardsBattle.Dodge)  +"[-]";
        RecoveryPpercentageLab.text = "回复百分比：[32CD32]" + (int)(config.CardsBattle.RecoveryPpercentage) + "[-]";
        AbsorptionLab.text = "吸血：[32CD32]" + (int)(config.CardsBattle.Absorption) + "[-]";
        // Damage reduction is also left uncast, and the percent sign goes inside the color tag.
        AvoidInjuryRateCorrectionLab.text = "免伤率：[32CD32]" + (config.CardsBattle.AvoidInjuryRateCorrection)+"%[-]";
    }
}
