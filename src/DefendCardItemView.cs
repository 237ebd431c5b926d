/*
 * Shows a defence line-up of up to five hero cards and their summed fighting power. The
 * constructor prepares all five CardGridItem slots, hidden. SetDefendCards fills them either from
 * a ready list of HeroConfig or, through its other overload, by resolving a FiefWaveConfig's
 * position-to-id map against the player's bag or a supplied list of simple hero records. fight and
 * currDefendNum are public results read after each fill.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class DefendCardItemView : BaseView
{
    private const int MaxDefendNum = 5;

    public double fight;

    public int currDefendNum;
    
    private UILabel fightLab;
    private UIGrid uiGrid;

    private List<CardGridItem> defendCards = new List<CardGridItem>();
    private bool autoNew;
    public DefendCardItemView(GameObject go, bool autoNew = true)
        : base(go)
    {
        uiGrid = mTrans.Find("Cards").GetComponent<UIGrid>();
        defendCards = new List<CardGridItem>();
        GameObject icon1 = mTrans.Find("Cards/Icon").gameObject;//获取第一张卡片
        Vector3 pos1 =icon1.transform.localPosition;
        CardGridItem cardGridItem = new CardGridItem(icon1);
        cardGridItem.Show(false);
        defendCards.Add(cardGridItem);
        // Slots 1 to 4 are either cloned from the first icon, named Icon1 to Icon4 and spaced 125
        // units apart, or, when autoNew is false, looked up under those names in the existing
        // hierarchy.
        for (int i = 1; i < MaxDefendNum; i++)
        {
            
            GameObject iconGO;
            if (autoNew)
            {
                iconGO=UnityEngine.Object.Instantiate(icon1) as GameObject;
                iconGO.name = "Icon" + i;
                UITool.AddChild(iconGO, icon1.transform.parent.gameObject);
                iconGO.transform.localPosition = pos1 + new Vector3(i * 125, 0, 0);
            }
            else
            {
                iconGO = mTrans.Find("Cards/Icon" + i).gameObject;
            }
            cardGridItem = new CardGridItem(iconGO);
            cardGridItem.Show(false);//全部不显示
            defendCards.Add(cardGridItem);
        }

        // The grid repositions only cloned icons; icons that were looked up keep their current
        // positions.
        if (uiGrid != null)
        {
            if (autoNew)
            {
                uiGrid.Reposition();
            }

        }

    }

    protected override void InitStatic()
    {
        Transform labelTrans = mTrans.Find("FightLabel");
        // FightLabel is optional; without it the power is still summed but not displayed.
        if (labelTrans != null)
            fightLab = labelTrans.GetComponent<UILabel>();
    }

    public void SetDefendCards(FiefWaveConfig role, List<HeroSimpleConfig> Bag, int TalentLevel, bool isMine = false)
    {
        Dictionary<string, HeroConfig> cardDic = new Dictionary<string, HeroConfig>();
        HeroConfig config = null;
        if (role != null && role.Heros != null)
        {
            // The keys are copied first because entries are removed from role.Heros inside the
            // loop.
            List<int> posKeys = role.Heros.Keys.ToList();

            for (int i = 0; i < posKeys.Count; i++)
            {
                int posKey = posKeys[i];
                string id = role.Heros[posKey];
                // isMine resolves ids against the player's own bag; otherwise the supplied Bag is
                // searched and matches are converted at the given TalentLevel, and a null Bag
                // skips the lookup.
                if (isMine)
                {
                    config = UIDataManager.Instance.Bag.Find(a => a._id == id);
                }
                else if (Bag != null)
                {
                    HeroSimpleConfig simpleHero = Bag.Find(a => a._id == id);
                    if (simpleHero != null)
                        config = simpleHero.GetHeroConfigFromSimple(false, TalentLevel);
                }

                // Each CardId is shown once. An id that resolves to no config, or to a card
                // already added, is deleted from the caller's role.Heros, so this overload changes
                // its input.
                if (config != null && !cardDic.ContainsKey(config.CardId))
                {
                    cardDic.Add(config.CardId, config);
                }
                else
                {
                    role.Heros.Remove(posKey);
                }
            }
        }

        SetDefendCards(cardDic.Values.ToList());
    }

    public void SetDefendCards(List<HeroConfig> heroConfigs)
    {
        fight = 0;
        // currDefendNum counts the whole list, but only the first five entries are shown and
        // summed; null entries hide their slot and add nothing.
        currDefendNum = heroConfigs == null ? 0 : heroConfigs.Count;

        for (int i = 0; i < MaxDefendNum; i++)
        {
            bool isCanUsed = i < currDefendNum;
            CardGridItem item = defendCards[i];
            HeroConfig config = isCanUsed ? heroConfigs[i] : null;

            if (config != null)
            {
                fight += config.HeroFightNum();
                config.sortType = HeroCardSortType.Level;
                item.ResetItemVO(config);
                item.Show(true);
            }
            else
            {
                item.Show(false);
            }
        }

        if (fightLab != null)
        {
            // Two cards of 1200 and 800 power give a fight of 2000, shown in green after the
            // localized prefix.
            fightLab.text = Localization.Get("战斗力:") + "[aaff00]" + fight + "[-]";
        }
    }
}
