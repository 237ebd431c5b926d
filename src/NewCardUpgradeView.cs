/*
 * Drives a card upgrade screen where one main card absorbs the experience of up to five material
 * cards. Materials come from the bag picker or from an automatic scan of the bag. Either way they
 * end up in three parallel lists and a total experience. SetCostMoney turns that total into a coin
 * cost for the current mode and calls UpdateAddLevelInfo, which simulates level-ups and previews
 * the stats before and after. Confirming checks the limits and may ask before the level cap is
 * hit. It then sends the main ID, the material IDs and the mode, and on reply removes the
 * materials from the bag and resets the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SampleClassLibrary;

public class NewCardUpgradeView : BaseView
{
    /// <summary>
    /// Number of material slots. InitStatic builds one item per slot, and the automatic selection
    /// stops after accepting this many cards.
    /// </summary>
    public const int metarial_MAX = 5;

    /// <summary>
    /// Overwritten by UpdateAddLevelInfo whenever a main card is set.
    /// </summary>
    private int addLevel = 1;
    /// <summary>
    /// Refreshed with UpdateVo after a successful upgrade, so it has to be assigned before the
    /// confirm reply arrives.
    /// </summary>
    public CardAttributelView parentView;

    public StringDelegate onClickBtn;

    private HeroConfig mainVO;

    private GameObject confirmBtn;
    private GameObject choiceBtn;
    private GameObject MoveBtn;
    private GameObject PropertyPanel;
    /// <summary>
    /// materialVOList, materialIndex and materialID are kept in step. They are rebuilt together by
    /// UpdateMaterialInfo, autuoSelectMatria and ClearMaterials, so entry i of each refers to the
    /// same card.
    /// </summary>
    private List<HeroConfig> materialVOList;
    private List<BaseItem> materialCards;
    private UILabel costCoin;

    private UILabel currLevel;

    private UILabel currHp;
    private UILabel currATK;
    private UILabel MethodLab;
    private UILabel DefenseLab;
    private UILabel CritLab;
    private UILabel AntiknockLab;
    private UILabel HitLab;
    private UILabel DodgeLab;

    private UILabel expLabel;
    private UILabel expTipsLabel;
    private UISlider progressBar;

    /// <summary>
    /// Sent as MaterialCards in the upgrade request; UpgradeCard refuses to send when it is empty.
    /// </summary>
    private List<string> materialID = new List<string>();
    private List<int> materialIndex = new List<int>();
    /// <summary>
    /// Scratch list, rebuilt each time an empty slot opens the bag picker.
    /// </summary>
    private List<int> filterIndex = new List<int>();
    private List<int> levelUpExp;

    private bool menuShow;

    /// <summary>
    /// Null when no main card is chosen; UpgradeCard checks this before sending.
    /// </summary>
    private string mainID;
    public NewCardUpgradeView(GameObject go)
        : base(go)
    {
        this.materialIndex = new List<int>();
    }
    /// <summary>
    /// Bag index of the main card, or -1 when there is none; it is always the first entry passed to
    /// the bag picker's filter list.
    /// </summary>
    private int mainIndex;
    /// <summary>
    /// Sum of GetMaterialCardScar over the chosen materials; it is the base for both the coin cost
    /// and the level preview.
    /// </summary>
    private int materialTotalExp;

    /// <summary>
    /// Modes 0, 1 and 2 pick the cost multiplier in SetCostMoney and are sent as the request Type;
    /// Show resets the mode to 0.
    /// </summary>
    private int upgradeMode;

    private TweenPosition menuTween;

    /// <summary>
    /// One effect object per slot. PlayFx reads it by slot index, so it lines up with materialCards
    /// only when every slot has its effect object.
    /// </summary>
    private List<GameObject> evoluEffetGoList;
    private GameObject evoluEffCard;

    public CardGridItem mainCard;
    private int lastSlectTootle;

    protected override void InitStatic()
    {
        confirmBtn = mTrans.Find("Btn/Btn_Confirm").gameObject;
        choiceBtn = mTrans.Find("Btn/Btn_Choice").gameObject;
        MoveBtn = mTrans.Find("Btn/MoveBtn").gameObject;
        PropertyPanel = mTrans.Find("Detail/Property").gameObject;
        materialCards = new List<BaseItem>();
        materialVOList = new List<HeroConfig>();
        evoluEffetGoList = new List<GameObject>();
        for (int i = 0; i < metarial_MAX; i++)
        {
            // Placeholder entries; ClearMaterials and UpdateMaterialInfo clear the list, after
            // which it holds only the chosen cards.
            materialVOList.Add(null);
            // Slots are found as Card/Material/Item0 through Item4.
            GameObject go = mTrans.Find("Card/Material/Item" + i.ToString() + "/StrengthenExplosion").gameObject;
            if (go)
            {
                evoluEffetGoList.Add(go);
            }
            materialCards.Add(CreateItem(mTrans.Find("Card/Material/Item" + i).gameObject, null));
            // All slots share one handler, which works on whichever item raised the click.
            materialCards[i].onClick = OnMaterialCardClicked;
        }

        mainCard = (CardGridItem)CreateItem(mTrans.Find("Card/MainCard").gameObject, null);
        mainCard.onClick = OnMainCardClicked;
        // Changes to the main card reach OnMainCardChange through this callback, which reruns the
        // preview.
        mainCard.onVOChange = OnMainCardChange;

        costCoin = mTrans.Find("Detail/Coin").GetComponent<UILabel>();
        costCoin.text = "0";

        currHp = mTrans.Find("Detail/Property/HP").GetComponent<UILabel>();
        currATK = mTrans.Find("Detail/Property/ATK").GetComponent<UILabel>();
        MethodLab = mTrans.Find("Detail/Property/Method").GetComponent<UILabel>();
        DefenseLab = mTrans.Find("Detail/Property/Defense").GetComponent<UILabel>();
        CritLab = mTrans.Find("Detail/Property/Crit").GetComponent<UILabel>();
        AntiknockLab = mTrans.Find("Detail/Property/Antiknock").GetComponent<UILabel>();
        HitLab = mTrans.Find("Detail/Property/Hit").GetComponent<UILabel>();
        DodgeLab = mTrans.Find("Detail/Property/Dodge").GetComponent<UILabel>();
        currLevel = mTrans.Find("Detail/Level").GetComponent<UILabel>();

        expLabel = mTrans.Find("Detail/Exp/Label").GetComponent<UILabel>();
        expTipsLabel = mTrans.Find("Detail/Exp/Tips").GetComponent<UILabel>();
        progressBar = mTrans.Find("Detail/ProgressBar").GetComponent<UISlider>();
    }

    /// <summary>
    /// Always returns a CardGridItem, so the cast above and the one in OnMaterialCardClicked hold.
    /// </summary>
    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        return new CardGridItem(itemGO, itemVO);
    }

    protected override void AddEvent()
    {
        // All three buttons share OnBtnClicked, which dispatches on the GameObject name, so
        // renaming these objects in the prefab silently disables them.
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(choiceBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(MoveBtn).onClick = OnBtnClicked;
    }
    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Confirm":
                // Confirm and Choice both call removeGuild with this view's object before acting;
                // MoveBtn does not.
                NewGuildManager.Instance.removeGuild(cachedGO);
                UpgradeCard();
                break;
            case "Btn_Choice":
                NewGuildManager.Instance.removeGuild(cachedGO);
                autuoSelectMatria();
                break;
            case "MoveBtn":
                MoeveDetailPanel();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Running state for one automatic selection pass, shared with checkReachMaxLv.
    /// </summary>
    int autoAddLv = 0;
    double autoMateriaExp = 0;
    /// <summary>
    /// Needs a main card whose level is below the role level; note the &lt;=, so a card at the
    /// role's own level cannot be fed automatically. It empties every slot and list, then scans the
    /// bag in order, keeping cards that pass the filter and whose added experience keeps the
    /// predicted level within the role level.
    /// </summary>
    private void autuoSelectMatria()
    {
      if (mainVO == null)
      {
          UITool.ShowFloatMsg("请选择" + "强化" + "的主卡");
          return;
      }
      if(  UIDataManager.Instance.role.RoleInfo.Level <= mainVO.Level)
      {
          UITool.ShowFloatMsg(Localization.Get("卡牌等级不能大于主角等级"), 2);
          return;
      }
        autoMateriaExp = 0;
        materialTotalExp = 0;
        materialVOList.Clear();
        materialIndex.Clear();
        materialID.Clear();
        foreach (BaseItem bi in materialCards)
        {
            bi.ResetItemVO(null);
        }
        bool reachMaxLvCardLvExist = false;
        List<HeroConfig> configList = new List<HeroConfig>();
        foreach (HeroConfig hc in UIDataManager.Instance.Bag)
        {
            CardsQualityDataConfig levelData = hc.LvData;
			if(materialID.Contains(hc._id)){
				continue;
			}
            // Because || binds looser than &&, a card with Leadership 999 is taken even when it is
            // locked or is the main card. Every other card must be unlocked, below quality 3, not
            // Leadership 998, not carry either localized tips status, and not be the main card.
            if (levelData.Leadership == 999 || !hc.Locked && levelData.Quality < 3 && levelData.Leadership != 998 && 
                hc.tips != Localization.Get("已上阵")&& mainVO._id!=hc._id &&
                hc.tips != Localization.Get("援助"))
            {
                // checkReachMaxLv adds this card to the running experience and undoes that when it
                // rejects the card, so a later, cheaper card can still fit.
                if (checkReachMaxLv(hc))
                {
                    configList.Add(hc);
                }
                else
                {
                    // Records that at least one candidate was turned away for pushing the level
                    // past the role level.
                    reachMaxLvCardLvExist = true;
                }
            }
         
            if (configList.Count == metarial_MAX)
            {
                break;
            }
        }
        // When every candidate was turned away, this returns before SetCostMoney, so the cost and
        // preview labels keep their earlier text.
        if(reachMaxLvCardLvExist && configList.Count ==0)
        {
            //择优筛选中没有选择低级卡 提示 素材卡经验过高
            UITool.ShowFloatMsg(Localization.Get("素材卡经验过高"), 2);
			return;
        }
        // With no candidates at all the method goes on, so SetCostMoney still refreshes the labels
        // for zero materials.
        if (configList.Count == 0)
        {
            UITool.ShowFloatMsg(Localization.Get("暂无低级素材卡"), 2);
        }
        // Every slot was reset above, so accepted cards fill slots 0, 1, 2 and so on in the order
        // they were found, and their experience is summed into materialTotalExp.
        var index = 0;
        foreach (BaseItem bi in materialCards)
        {
            if (bi.itemVO == null)
            {
                if (configList.Count > index)
                {
                    HeroConfig element = configList[index];
                    materialTotalExp += element.GetMaterialCardScar();
                    materialVOList.Add(element);
                    materialIndex.Add(UIDataManager.Instance.GetBagIndex(element));
                    materialID.Add(element._id);
                    bi.ResetItemVO(element);
                    index++;
                }
            }
        }
        SetCostMoney();
        
    }
    /// <summary>
    /// Levels predicted by the last preview; UpgradeCard compares main level plus this against
    /// MaxLv to decide whether to warn.
    /// </summary>
    int _addLevel = 0;
    HeroSimpleConfig changeSimpleconfig;
    /// <summary>
    /// Copy of the main card raised by the predicted levels, used only for the "after" stats.
    /// </summary>
    HeroConfig changeConfig;
   /// <summary>
   /// Simulates feeding the running experience to the main card. Example: Level 10, Exp 50, MaxLv
   /// 12, costs 100 then 150, running total 220, so the total is 270. 270 becomes 170 at level 11,
   /// then 20 at level 12, where the loop stops at MaxLv. The card is accepted only if the role
   /// level is at least 12.
   /// </summary>
   public bool checkReachMaxLv(HeroConfig config)
   {
       autoMateriaExp+=config.GetMaterialCardScar();
       autoAddLv = 0;
       CardsQualityDataConfig levelData = mainVO.LvData;
       double totalExp = mainVO.Exp + autoMateriaExp;
       double lvUpExp = UIDataManager.Instance.GetLevelUpExp(mainVO.Level, levelData.Quality);
       // The lvUpExp > 0 test ends the loop if the table yields a zero or negative cost for a
       // level.
       while (mainVO.Level + autoAddLv < levelData.MaxLv && totalExp >= lvUpExp && lvUpExp > 0)
       {
           totalExp -= lvUpExp;
           autoAddLv++;
           // Clamp keeps the level queried between the card's current level and MaxLv.
           lvUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, levelData.MaxLv), levelData.Quality);
       }
       lvUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + autoAddLv + 1, mainVO.Level, levelData.MaxLv), levelData.Quality);
       int level = Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, levelData.MaxLv);
       bool reachMaxLv = level < levelData.MaxLv;
       int lv = reachMaxLv ? level : levelData.MaxLv;
       if(lv<= UIDataManager.Instance.role.RoleInfo.Level)
       {
           return true;
       }
       // A rejected card's experience is taken back out of the running total.
       autoMateriaExp-=config.GetMaterialCardScar();
       return false;
   }
   /// <summary>
   /// Same prediction from a fresh sum of the given cards. It leaves autoMateriaExp alone but
   /// overwrites autoAddLv.
   /// </summary>
   public bool checkReachMaxLv(List<HeroConfig> configs)
   {
       int materialExp = 0;
       foreach (HeroConfig element in configs)
       {
           materialExp+=element.GetMaterialCardScar();
       }
       autoAddLv = 0;
       CardsQualityDataConfig levelData = mainVO.LvData;
       double totalExp = mainVO.Exp + materialExp;
       double lvUpExp = UIDataManager.Instance.GetLevelUpExp(mainVO.Level, levelData.Quality);
       while (mainVO.Level + autoAddLv < levelData.MaxLv && totalExp >= lvUpExp && lvUpExp > 0)
       {
           totalExp -= lvUpExp;
           autoAddLv++;
           lvUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, levelData.MaxLv), levelData.Quality);
       }
       lvUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + autoAddLv + 1, mainVO.Level, levelData.MaxLv), levelData.Quality);
       int level = Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, levelData.MaxLv);
       bool reachMaxLv = level < levelData.MaxLv;
       int lv = reachMaxLv ? level : levelData.MaxLv;
       if(lv<= UIDataManager.Instance.role.RoleInfo.Level)
       {
           return true;
       }
       return false;
   }
    void OnMainCardClicked(BaseItem source)
    {
    }

    /// <summary>
    /// A null source is ignored. A VO that is not a HeroConfig counts as no main card. Either way
    /// the preview is rerun with the current material experience.
    /// </summary>
    void OnMainCardChange(BaseItem source)
    {
        if (source == null)
        {
            return;
        }
        mainVO = source.itemVO as HeroConfig;
        if (mainVO != null)
        {
            mainID = mainVO._id;
            mainIndex = UIDataManager.Instance.GetBagIndex(mainVO);
            CardsQualityDataConfig levelData = mainVO.LvData;
        }
        else
        {
            mainID = null;
            mainIndex = -1;

            // UpdateAddLevelInfo then rewrites currLevel, while these two captions stay, since
            // InintProperty returns early without a main card.
            currHp.text = "生命：";
            currATK.text = "攻击：";

            currLevel.text = "LV." + "?";

        }
        UpdateAddLevelInfo(materialTotalExp);
    }

    /// <summary>
    /// Clicking a filled slot empties it and recounts. Clicking an empty slot opens the bag
    /// multi-select with the main and material bag indices as its filter list, all slots as
    /// targets, and OnMaterialCardChange as the callback.
    /// </summary>
    void OnMaterialCardClicked(BaseItem source)
    {
        CardGridItem cardItem = source as CardGridItem;

        if (null != cardItem.vo)
        {
            cardItem.ResetItemVO(null);
            OnMaterialCardChange();
        }
        else
        {
            filterIndex.Clear();
            filterIndex.Add(mainIndex);
            if (materialIndex.Count > 0)
                filterIndex.AddRange(materialIndex);
            UITool.OpenBagMultiSelect( filterIndex, null, materialCards, BagSelectMediator.Type.BagUpgradeMaterial, OnMaterialCardChange);
        }
    }

    /// <summary>
    /// Recounts from the slots, then refreshes the cost and the preview.
    /// </summary>
    void OnMaterialCardChange()
    {

        materialTotalExp = UpdateMaterialInfo();
        SetCostMoney();

    }

    /// <summary>
    /// Opening resets the mode to normal and clears materials and effects. The cost and preview are
    /// computed right away only if DataReader.levelDataConfig is already loaded; otherwise they run
    /// inside the read callback.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            upgradeMode = 0;
            ClearMaterials();
            ResetFx();
            if (DataReader.levelDataConfig == null)
            {
                DataReader.ReadLevelData(delegate(List<LevelDataConfig> data)
                {
                    materialTotalExp = UpdateMaterialInfo();
                    UpgradeModeChange();
                });
            }
            else
            {
                UpgradeModeChange();
            }
        }
    }
    /// <summary>
    /// Used after a successful upgrade: empties the slots and redraws the cost and preview for zero
    /// materials.
    /// </summary>
    public void Reset()
    {
        ClearMaterials();
        SetCostMoney();
        
    }
    // 计算材料卡片提供的总经验值
    private int UpdateMaterialInfo()
    {
        int total = 0;
        materialVOList.Clear();
        materialIndex.Clear();
        materialID.Clear();
        // Walks every slot in order and skips empty ones, so with slots 0 and 3 filled each list
        // ends with two entries.
        for (int i = 0, len = materialCards.Count; i < len; i++)
        {
            HeroConfig hc = materialCards[i].itemVO as HeroConfig;
            if (hc != null)
            {
                total += hc.GetMaterialCardScar();

                materialVOList.Add(hc);
                materialIndex.Add(UIDataManager.Instance.GetBagIndex(hc));
                materialID.Add(hc._id);
            }
        }
        return total;
    }
    /// <summary>
    /// Uses the same level-up simulation as checkReachMaxLv, but with the experience it is given,
    /// which in mode 2 is already scaled. It stores the gained levels in addLevel and _addLevel and
    /// builds a copy of the card at the raised level. Each label then shows the current value, an
    /// arrow and the predicted value.
    /// </summary>
    private void UpdateAddLevelInfo(double materialExp)
    {
        _addLevel = 0;
        if (mainVO != null)
        {
            addLevel = 0;
            CardsQualityDataConfig levelData = mainVO.LvData;
            double totalExp = mainVO.Exp + materialExp;

            int lvUpExp = UIDataManager.Instance.GetLevelUpExp(mainVO.Level, levelData.Quality);

            int currExp = 0;
            while (mainVO.Level + addLevel < levelData.MaxLv && totalExp >= lvUpExp && lvUpExp > 0)
            {
                totalExp -= lvUpExp;
                addLevel++;
                currExp += lvUpExp;
                lvUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + addLevel, mainVO.Level, levelData.MaxLv), levelData.Quality);
            }
            // Recomputed for the current level, so the bar and the label measure against the first
            // level-up only. Example: Exp 30, cost 100, materials 35 gives a bar of 35/70 = 0.5
            // and "35/70".
            lvUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level, mainVO.Level, levelData.MaxLv), levelData.Quality);
            _addLevel = addLevel;
            int level = Mathf.Clamp(mainVO.Level + addLevel, mainVO.Level, levelData.MaxLv);

            bool reachMaxLv = level < levelData.MaxLv;

            double nxtExp = lvUpExp - totalExp;

            // Once the predicted level reaches MaxLv, the bar shows 0.
            progressBar.value = !reachMaxLv ? 0 : ((float)materialExp) / (lvUpExp - (float)mainVO.Exp);

            expLabel.text = Localization.Get("获得经验:") + "[32CD32]" + materialExp + "/" + (lvUpExp - mainVO.Exp) + "[-]";
            // Converting to the simple form and back yields a config at the raised level whose
            // CardsBattle holds the predicted stats.
            changeSimpleconfig = mainVO.HeroToSimlep();
            changeSimpleconfig.Level +=addLevel;
            changeConfig = changeSimpleconfig.GetHeroConfigFromSimple(true);
            if (addLevel != 0)
            {
                currLevel.text = Localization.Get("等级:") + "[e66e6e]" + mainVO.Level.ToString() + "[-]" + "[32CD32]" + "+" + addLevel + "[-]";
                // Vietnamese uses "->" as the arrow; every other language uses "→".
                currATK.text = "攻击：" + "[e66e6e]" + (int)(mainVO.CardsBattle.Attack) +"[-]"  + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Attack)+"[-]";
                currHp.text = "生命：" + "[e66e6e]" + (int)(mainVO.CardsBattle.Life) +"[-]" + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Life)+"[-]";
                MethodLab.text = Localization.Get("法强:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Method) +"[-]" + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Method)+"[-]";
                DefenseLab.text = Localization.Get("防御:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Defense) +"[-]"  + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Defense)+"[-]";
                CritLab.text = Localization.Get("暴击:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Crit) +"[-]"  + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Crit)+"[-]";
                AntiknockLab.text = Localization.Get("抗暴:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Antiknock)+"[-]"  + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Antiknock)+"[-]";
                HitLab.text = Localization.Get("命中:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Hit) +"[-]"  + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Hit)+"[-]";
                DodgeLab.text = Localization.Get("闪避:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Dodge) +"[-]"  + "[32CD32]" +(Localization.language=="Vietnam" ? "->":"→")+ (int)(changeConfig.CardsBattle.Dodge)+"[-]";
            }
            else
            {
                InintProperty();
            }
        }
        else
        {
            // This branch runs only when mainVO is null: no level shows.
            currLevel.text = Localization.Get("等级:");
            progressBar.value = 0;
            expLabel.text = Localization.Get("获得经验:") + "[32CD32]0[-]";
            InintProperty();
        }
    }

    private void InintProperty()
    {
        // With no main card the labels keep what they show.
        if (mainVO == null)
            return;
        currLevel.text = Localization.Get("等级:") + "[e66e6e]" + mainVO.Level.ToString() + "[-]";
        currATK.text = "攻击：" + "[e66e6e]" + (int)(mainVO.CardsBattle.Attack) + "[-]";
        currHp.text = "生命：" + "[e66e6e]" + (int)(mainVO.CardsBattle.Life) + "[-]";
        MethodLab.text = Localization.Get("法强:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Method) + "[-]";
        DefenseLab.text = Localization.Get("防御:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Defense) + "[-]";
        CritLab.text = Localization.Get("暴击:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Crit) + "[-]";
        AntiknockLab.text = Localization.Get("抗暴:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Antiknock) + "[-]";
        HitLab.text = Localization.Get("命中:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Hit) + "[-]";
        DodgeLab.text = Localization.Get("闪避:") + "[e66e6e]" + (int)(mainVO.CardsBattle.Dodge) + "[-]";
    }
    /// <summary>
    /// Does not redraw any label; each caller follows it with SetCostMoney, directly or through
    /// UpgradeModeChange.
    /// </summary>
    private void ClearMaterials()
    {
        for (int i = 0, len = materialCards.Count; i < len; i++)
        {
            materialCards[i].ResetItemVO(null);
        }
        materialVOList.Clear();
        materialIndex.Clear();
        materialID.Clear();
        materialTotalExp = 0;
    }

    private void UpgradeModeChange()
    {
        SetCostMoney();
    }

    /// <summary>
    /// Example with 25 experience: mode 0 costs 50, mode 1 costs 100, and mode 2 costs nothing but
    /// previews FloorToInt(37.5) = 37. Any other mode leaves the labels unchanged.
    /// </summary>
    private void SetCostMoney()
    {
        switch (upgradeMode)
        {
            // 普通强化                  
            case 0:
                costCoin.text = (2 * materialTotalExp).ToString();
                UpdateAddLevelInfo(materialTotalExp);
                break;
            // 高级强化                
            case 1:
                costCoin.text = (4 * materialTotalExp).ToString();
                UpdateAddLevelInfo(materialTotalExp);
                break;
            // 超级强化
            case 2:
                costCoin.text = "0";
                UpdateAddLevelInfo(Mathf.FloorToInt(1.5f * materialTotalExp));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 是否会超出等级
    /// </summary>
    private void UpgradeCard()
    {
        // The checks run in this order: level cap, role level, main card, materials. The overflow
        // warning relies on _addLevel from the latest preview.
        if (mainVO != null && mainVO.Level >= mainVO.LvData.MaxLv)
        {
            UITool.ShowFloatMsg("已达等级上限");

        }
        else
        {
            if(mainVO != null && UIDataManager.Instance.role.RoleInfo.Level <  mainVO.Level)
            {
                UITool.ShowFloatMsg(Localization.Get("卡牌等级不能大于主角等级"), 2);
                return ;
            }
            if (string.IsNullOrEmpty(mainID))
            {
                UITool.ShowFloatMsg("请选择" + "强化" + "的主卡");
            }
            else if (materialID.Count <= 0)
            {
                UITool.ShowFloatMsg("请选择" + "强化" + "的素材卡");
            }
            else
            {
                if (mainVO.Level + _addLevel >= mainVO.LvData.MaxLv)
                {
                    // MsgBox passes the player's answer to CardUpdate, so cancelling reaches it as
                    // false and sends nothing.
                    MsgBox.Instance.Show(CardUpdate, "提示", "强化完毕卡牌将达到当前最高等级，确定强化超出的经验值将不会保留。", Localization.Get("确定"), Localization.Get("取消"));
                }
                else
                {
                    CardUpdate(true);
                }
            }
        }
    }
    /// <summary>
    /// Records the role's coin before the request for statistics, then sends the mode, the main ID
    /// and the material IDs.
    /// </summary>
    void CardUpdate(bool value)
    {
        if (value)
        {
            UITool.ShowLoading(true, true, string.Empty);
            StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
            StatisticsManager.Instance.CoinType=53;
            UseCards1 request = new UseCards1();

            request.Type = upgradeMode;
            request.MajorCard = mainID;
            request.MaterialCards = materialID;
            Cmds1.UpgradeCard(request, delegate(RewardConfig data)
            {

                // PlayFx runs before Reset because it lights only slots that still hold a card.
                PlayFx();
                UITool.ShowLoading(false );
                for (int i = 0, count = materialVOList.Count; i < count; i++)
                {
                    // Each material goes through BackEquipment before it is removed from the bag.
                    UIDataManager.Instance.role.BackEquipment(materialVOList[i]);

                    UIDataManager.Instance.Bag.Remove(materialVOList[i]);


                }
                UIDataManager.Instance.AddRewardData(data, true);
                Reset();

                parentView.UpdateVo();
                StatisticsManager.Instance.LogUserCoin();
            });
        }
    }
    /// <summary>
    /// Lights the effect of every slot that holds a card; Show turns the effects off again through
    /// ResetFx.
    /// </summary>
    private void PlayFx()
    {
        for (int i = materialCards.Count - 1; i >= 0; i--)
        {
            if (materialCards[i].itemVO != null)
            {
                if (evoluEffetGoList[i])
                {
                    evoluEffetGoList[i].SetActive(true); 
                }
            }
        }
    }
    private void ResetFx()
    {
        for (int i = 0, len = evoluEffetGoList.Count; i < len; i++)
        {
            GameObject go = evoluEffetGoList[i];
            if (go.activeSelf)
            {
                go.SetActive(false);   
            }
        }
    }

    /// <summary>
    /// Direction of the next MoveBtn press; moveDistance is the step size in local units.
    /// </summary>
    bool isUp = true;
    private float moveDistance = 35;
    /// <summary>
    /// Toggles the property panel. Going up, y rises by 35 but is capped at -141, so -150 goes to
    /// -141 and -179 goes to -144. Going down, y falls by 35 but is floored at -179. Both moves
    /// take 0.4 seconds. The clip offset is tweened to -35 or 0 alongside the move. The button is
    /// flipped vertically, and its collider's y center changes sign with it.
    /// </summary>
    private void MoeveDetailPanel()
    {
       
        if (isUp)
        {
            isUp = false;
            float newY;
            Vector3 currentPosition = PropertyPanel.transform.localPosition;
            if (currentPosition.y + moveDistance > -141f)
            {
                newY = -141f;
            }else{
                newY=PropertyPanel.transform.localPosition.y + moveDistance;
            }
            LeanTween.moveLocalY(PropertyPanel, newY, 0.4f);
            // The start value is read from the current clip offset, so a press during a running
            // tween starts from wherever it has reached.
            LeanTween.value(PropertyPanel, SetClipOffsetY, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, -moveDistance, 0.4f);
            MoveBtn.transform.localScale = new Vector3(1, -1, 1);
            MoveBtn.GetComponent<BoxCollider>().center = new Vector3(-237.6f, -30.8f, 0);
        }
        else
        {
            float newY;
            Vector3 currentPosition = PropertyPanel.transform.localPosition;
            if (currentPosition.y - moveDistance < -179f)
            {
                newY = -179f;
            }else{
                newY=PropertyPanel.transform.localPosition.y - moveDistance;
            }
            LeanTween.moveLocalY(PropertyPanel, newY, 0.4f);
            LeanTween.value(PropertyPanel, SetClipOffsetY, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, 0, 0.4f);
            isUp = true;
            MoveBtn.transform.localScale = new Vector3(1, 1, 1);
            MoveBtn.GetComponent<BoxCollider>().center = new Vector3(-237.6f, 30.8f, 0);
        }
       

    }
    /// <summary>
    /// LeanTween.value calls this with each tweened value; x is always reset to 0.
    /// </summary>
    private void SetClipOffsetY(float val)
    {
        PropertyPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, val);
    }
}
