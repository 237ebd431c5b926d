/*
 * Draws one equipment grid cell from either an owned EquipmentBag instance or an EquipmentConfig.
 * It fills whichever child widgets the prefab has: name, count, '+' level suffix, description,
 * icon, evolution stars and a selection highlight. UpdateItemVO resolves the data into configVO
 * plus an optional owned instance in vo, and Update paints from those two fields. When vo has an
 * evolution level, the description is rebuilt with each stat raised by the bonuses of that star
 * level, which GetAddEffect gathers through reflection. GridType picks the count label format.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipGridItem:BaseItem
{
    public EquipmentBag vo;
    public EquipmentConfig configVO;

    /// <summary>
    /// 0 shows a localized prefix and the count in green, 1 shows only the count, and any other
    /// value leaves the count label untouched.
    /// </summary>
    public int GridType;
    public EquipGridItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }

    UILabel nameLabel;
    UILabel detailLabel;
    UILabel countLabel;
    UILabel tipsLabel;
    UISprite iconSprite,iconBg;
    UISprite tipsSprite;
    protected override void InitStatic()
    {
        base.InitStatic();
        Transform t = mTrans.Find("Icon");
        // Every child is optional. A missing one leaves its field null, and Update skips that
        // widget.
        if (t != null)
        {
            iconSprite = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("IconBg");
        if (t != null)
        {
            iconBg = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("TipSp");
        if (t != null)
        {
            tipsSprite = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("Name");
        if (t != null)
        {
            nameLabel = t.GetComponent<UILabel>();
        }
        t = mTrans.Find("Detail");
        if (t != null)
        {
            detailLabel = t.GetComponent<UILabel>();
        }
        t = mTrans.Find("Count");
        if (t != null)
        {
            countLabel = t.GetComponent<UILabel>();
        }
        t = mTrans.Find("Tips");
        if (t != null)
        {
            tipsLabel = t.GetComponent<UILabel>();
        }
 	    t = mTrans.Find("Minute");
        if (t != null)
        { 
            MinuteSp = t.GetComponent<UISprite>();
        }

        t = mTrans.Find("starSprite");
        if (t != null)
        {
            Starts = new System.Collections.Generic.List<UISprite>();
            // Expects exactly five children, Sprite1 to Sprite5, under starSprite, all hidden
            // until Update shows them.
            for (int i = 0; i < 5; i++)
            {
                Starts.Add(t.Find("Sprite" + (i + 1)).GetComponent<UISprite>());
                Starts[i].alpha = 0;
            }
        }

        t = mTrans.Find("SelectSp");
        if (t != null)
        {
            SelectSp = t.GetComponent<UISprite>();
            SelectSp.alpha = 0;
        }

    }

    protected override void UpdateItemVO(object itemVO)
    {
        // Null data leaves vo and configVO holding whatever the previous data set.
        if(itemVO != null)
        {
            // This tests an exact type match, not assignability.
            if (itemVO.GetType() == typeof(EquipmentBag))
            {
                 vo = itemVO as EquipmentBag;
                 configVO = vo.GetEquipmentConfig();
            }
            else
            {
                vo = null;
                configVO = itemVO as EquipmentConfig;
                // For a config, the first owned instance in bagList is used only when it has
                // evolved at least once, so unevolved equipment shows the plain description and no
                // stars.
                if (configVO.bagList.Count > 0 && configVO.bagList[0].EvolutionLevel > 0)
                {
                    vo = configVO.bagList[0];
                }
            }
        }

        base.UpdateItemVO(itemVO);
    }
    UISprite SelectSp;
    UISprite MinuteSp;
     System.Collections.Generic.List<UISprite> Starts;
    bool select;
    public bool Select
    {
        get{return select;}
        set 
        {
            select = value;
            // SelectSp may be absent, in which case only the flag changes.
            if (SelectSp != null)
                SelectSp.alpha = value ? 1 : 0;
        }
    }

    public override void Update()
    {
        if (configVO == null)
        {
            return;
        }

        if (tipsSprite != null)
            tipsSprite.alpha = 0;

        if (nameLabel != null)
        {
            nameLabel.text = configVO.ForeignName.ToString();
        }

        if (countLabel != null)
        {
            if (GridType == 0)
            {
                countLabel.text = Localization.Get("已拥有:") + "[aaff00]" + configVO.count + "[-]";
            }
            else
            {
                if (GridType == 1)
                {
                    countLabel.text = configVO.count.ToString();
                }
            }
        }

        if (tipsLabel != null)
        {
            // The '+' suffix is taken from Name except in English or Vietnam, where it comes from
            // ForeignName.
            string name = (Localization.language != "English" && Localization.language != "Vietnam") ? configVO.Name : configVO.ForeignName;
            // Keeps everything from the last '+' onward, so a name ending in "+3" gives "+3", and
            // a name without '+' gives an empty label.
            int i = name.LastIndexOf('+');
            tipsLabel.text = i==-1?string.Empty : name.Substring(i);
        }

        if (detailLabel != null)
        {
            // The default text puts each ';' segment of the description on its own line. The block
            // below replaces it entirely for evolved items.
            string desc = configVO.Desc.Replace(";", "\n");
            detailLabel.text = "[aaff00]" + desc + "[-]";
            int page = 0;
            if (vo != null&&vo.EvolutionLevel>0)
            {
                int evolutionLevel = vo.EvolutionLevel;
                // Star levels count from 1, so level 1 reads EvolutionStars[0]. The guard above
                // keeps the level-zero case from arising here.
                int index = evolutionLevel == 0 ? 0 : evolutionLevel - 1;
                AddEffectConfig addeffect = GetAddEffect(configVO.EvolutionStars[index].EffectAddList);

                // The nonzero bonuses consume description segments in order, tested in the fixed
                // order Attack, Life, Crit, Defense, Dodge, Hit, Method, Antiknock. Each segment
                // must hold a '+' followed by an integer. For example, Desc "A+10;B+50" with
                // AddAttack 5 and AddLife 20 gives "A+15" and "B+70". If only AddLife is nonzero,
                // the first segment is paired with it, and segments beyond the number of bonuses
                // are dropped.
                string[] strArray = configVO.Desc.Split(';');
                string text = string.Empty;
                if (addeffect.AddAttack > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddAttack) + "[-]\n";
                    page += 1;
                }
                if (addeffect.AddLife > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddLife) + "[-]\n";
                    page += 1;
                }
                if (addeffect.AddCrit > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddCrit) + "[-]\n";
                    page += 1;
                }
                if (addeffect.AddDefense > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddDefense) + "[-]\n";
                    page += 1;
                }
                if (addeffect.AddDodge > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddDodge)
                        + "[-]\n";
                    page += 1;
                }
                if (addeffect.AddHit > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddHit) + "[-]\n";
                    page += 1;
                }
                if (addeffect.AddMethod > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddMethod) + "[-]\n"
                        ;
                    page += 1;
                }
                if (addeffect.AddAntiknock > 0)
                {
                    string[] dec = strArray[page].Split('+');
                    int add = int.Parse(dec[1]);
                    text += "[aaff00]" + dec[0] + "[-]" + "[32CD32]+" + (add + addeffect.AddAntiknock) + "[-]\n"
                        ;
                    page += 1;
                }

                detailLabel.text = text;
            }
        }

        // The Minute sprite is always hidden here.
        if (MinuteSp != null)
            MinuteSp.alpha = 0;

        UITool.SetEquipIcon(iconSprite, iconBg, configVO);



        if (Starts != null)
        {
            // For example, EvolutionLimit 3 and level 1 show star1, stardesat, stardesat, with the
            // last two sprites hidden. Without an owned evolved instance, every star is hidden.
            if (vo != null)
            {
                int EvolutionLevel = vo == null ? 0 : vo.EvolutionLevel;
                for (int i = 0; i < 5; i++)
                {
                    if (i < configVO.EvolutionLimit)
                    {
                        Starts[i].alpha = 1;
                        Starts[i].spriteName = i < EvolutionLevel ? "star1" : "stardesat";
                    }
                    else
                    {
                        Starts[i].alpha = 0;
                    }
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    Starts[i].spriteName = "stardesat";
                    Starts[i].alpha = 0;
                }
            }
        }

    }

    public AddEffectConfig GetAddEffect(List<EffectAdd> EffectAddList)
    {
        AddEffectConfig t = new AddEffectConfig();
        System.Type _type = t.GetType();
        foreach (EffectAdd effectAdd in EffectAddList)
        {
            // Each EffectAdd sets the public field whose name equals its AddEffect text, so those
            // names must match AddEffectConfig fields. A repeated effect keeps the last value, and
            // fields never named stay at their defaults. A name with no matching field makes
            // GetField return null, so SetValue throws.
            _type.GetField(effectAdd.AddEffect.ToString()).SetValue(t, effectAdd.Value);

        }
        return t;
    }
}
