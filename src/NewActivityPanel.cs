/*
 * Builds the activity panel. InitStatic looks up the tab buttons, the red-dot sprites and one
 * content object per activity, wraps each content object in its own view, and opens on the
 * first-charge view. Every tab, arrow and close button reports only its GameObject name through
 * onClickBtn, so the subscriber decides what to show. showVipTapy hides all eight views and shows
 * one by index. creatActivity hands the config list to the first-charge and stamina views and,
 * when the mediator's num is 3, passes in the seven-day list once and opens its first day.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCmd;
using System;
using Valnera.TaskSystem;

//NewActivityPanel
//2016年3月29日14:08:42

public class NewActivityPanel : BasePanel
{

    /// <summary>
    /// Receives the clicked button's GameObject name. It is set from outside this class, and clicks
    /// are dropped while it is null.
    /// </summary>
    public StringDelegate onClickBtn;
    private NewActivityActivation newActivityActivation;
    public NewfirstPunch newfirstPunch;
    public NewLevelbg newLevelbg;
    public NewQiRi newQiRi;
    public NewTili newTili;
    public NewLeiJi newLeiJi;
    public NewSingView newSingView;
    public WishTreeView wishTreeView;

    private GameObject leftBtn;
    private GameObject rightBtn;
    private GameObject closeBtn;

    private GameObject itemfirstPunchBtn;
    private GameObject itemtiliBtn;
    private GameObject itemlevelBtn;
    private GameObject itemqiriBtn;
    private GameObject itemjihuomaBtn;

    private GameObject itemjihuoma;
    private GameObject itemleijiBtn;
    private GameObject itemSingBtn;
    private GameObject wishTreeBtn;
    private GameObject wishTreeBtnBg;
    private GameObject wishTreeBtnSp;

    public GameObject panel;

    private GameObject firstPunchGO;
    private GameObject activationGO;
    private GameObject tiliGO;
    private GameObject levelbgGO;
    private GameObject qiriGO;
    private GameObject leijiGO;
    private GameObject singleGO;
    private GameObject wishTreeGO;
    private int curTime;
    public bool uiGridBool = true;

    public GameObject sprite_red;
    public GameObject sprite_redLeiji;
    public GameObject sprite_redSingle;
    public GameObject sprite_redQiri;
    public GameObject sprite_redShouChong;
    public GameObject sprite_redXuYuan;

    public UIGrid uiGrid;

    /// <summary>
    /// The values 0 to 7 line up with the indexes that showVipTapy switches on, although that
    /// method takes a plain int.
    /// </summary>
    public enum NewActivityType
    {
        ONE = 0,
        TWO = 1,
        THREE = 2,
        FOUR = 3,
        FIVE = 4,
        SXS = 5,
        SEVEN = 6,
        WISH_TREE = 7
    }

    public NewActivityPanel(GameObject go)
        : base(go)
	{

    }

	protected override void InitStatic()
	{
		// Each lookup reads .gameObject on the result of Find, so a child missing from the prefab
		// throws a NullReferenceException here and stops initialization.
		closeBtn = mTrans.Find ("Btn_Close").gameObject;
        itemfirstPunchBtn = mTrans.Find("Panel/item_firstPunch/Btn_firstPunch").gameObject;
        itemtiliBtn = mTrans.Find("Panel/item_tili/Btn_tili").gameObject;
        itemlevelBtn = mTrans.Find("Panel/item_level/Btn_level").gameObject;
        itemqiriBtn = mTrans.Find("Panel/item_qiri/Btn_qiri").gameObject;
        itemjihuomaBtn = mTrans.Find("Panel/item_jihuoma/Btn_jihuoma").gameObject;
        itemjihuoma = mTrans.Find("Panel/item_jihuoma").gameObject;
        itemleijiBtn = mTrans.Find("Panel/item_leiji/Btn_leiji").gameObject;
        itemSingBtn = mTrans.Find("Panel/item_single/Btn_single").gameObject;
        wishTreeBtn = mTrans.Find("Panel/item_wishTree/Btn_wishTree").gameObject;
        wishTreeBtnBg = mTrans.Find("Panel/item_wishTree/Btn_wishTree/BackgroundV").gameObject;
        wishTreeBtnSp = mTrans.Find("Panel/item_wishTree/Btn_wishTree/SpriteW").gameObject;
		leftBtn = mTrans.Find("Button_Left").gameObject;
		rightBtn = mTrans.Find("Button_Right").gameObject;

		firstPunchGO = mTrans.Find("firstPunch").gameObject;
		activationGO = mTrans.Find("Activation").gameObject;
		tiliGO = mTrans.Find("tili").gameObject;
        levelbgGO = mTrans.Find("levelbg").gameObject;
        qiriGO = mTrans.Find("qiri").gameObject;
		leijiGO = mTrans.Find("leiji").gameObject;
        singleGO = mTrans.Find("single").gameObject;
        wishTreeGO = mTrans.Find("wishTree").gameObject;
        panel = mTrans.Find("Panel").gameObject;
        // The grid component sits on the same Panel object; upshow calls Reposition on it to lay
        // the tab buttons out again.
        uiGrid = mTrans.Find("Panel").GetComponent<UIGrid>();
        sprite_red = mTrans.Find("Panel/item_tili/Btn_tili/Sprite_red").gameObject;

        // All eight views must exist before showVipTapy(0) below, because that call runs Show on
        // every one of them.
        newActivityActivation = new NewActivityActivation(activationGO);
        newfirstPunch = new NewfirstPunch(firstPunchGO);
        newLevelbg = new NewLevelbg(levelbgGO);
        newQiRi = new NewQiRi(qiriGO);
        newTili = new NewTili(tiliGO);
        newLeiJi = new NewLeiJi(leijiGO);
        newSingView = new NewSingView(singleGO);
        wishTreeView = new WishTreeView(wishTreeGO);
        // The stamina view gets the same red-dot sprite that sprite_red holds; it is found a
        // second time by the same path.
        newTili.SetTIleTIps(mTrans.Find("Panel/item_tili/Btn_tili/Sprite_red").gameObject);

        sprite_redLeiji = mTrans.Find("Panel/item_leiji/Btn_leiji/Sprite_red").gameObject;
        sprite_redSingle = mTrans.Find("Panel/item_single/Btn_single/Sprite_red").gameObject;
        sprite_redQiri = mTrans.Find("Panel/item_qiri/Btn_qiri/Sprite_red").gameObject;
        sprite_redShouChong = mTrans.Find("Panel/item_firstPunch/Btn_firstPunch/Sprite_red").gameObject;
        sprite_redXuYuan = mTrans.Find("Panel/item_wishTree/Btn_wishTree/Sprite_red").gameObject;

        showVipTapy(0);
        // For the Vietnam language, the wish tree button hides its SpriteW child and shows its
        // BackgroundV child instead.
        if (Localization.language == "Vietnam")
        {// 如果在越南
            wishTreeBtnSp.SetActive(false);
            wishTreeBtnBg.SetActive(true);
        }
	}

	protected override void AddEvent()
	{
        // Every button shares one handler that only forwards the object's name, so the GameObject
        // names act as the command ids for the listener.
        MouseClickEvent.Get(closeBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemfirstPunchBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemtiliBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemlevelBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemqiriBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemjihuomaBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemleijiBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemSingBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(wishTreeBtn,1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(leftBtn, 1.0f).onClick = OnBtnClicked;
        MouseClickEvent.Get(rightBtn, 1.0f).onClick = OnBtnClicked;
        
	}

    void OnBtnClicked(GameObject source)
    {
        if(onClickBtn!=null)
            onClickBtn(source.name);
    }

    /// <summary>
    /// Hides all views first so that exactly one is visible afterwards. Mapping: 0 first charge, 1
    /// stamina, 2 level, 3 seven-day, 4 activation, 5 cumulative recharge, 6 single recharge, 7
    /// wish tree. Any other index leaves every view hidden.
    /// </summary>
    public void showVipTapy(int lab)
    {
        wishTreeView .Show(false);
        newfirstPunch.Show(false);
        newActivityActivation.Show(false);
        newLevelbg.Show(false);
        newQiRi.Show(false);
        newTili.Show(false);
        newLeiJi.Show(false);
        newSingView.Show(false);

        switch(lab)
        {
            case 0:
                newfirstPunch.Show(true);
                break;
            case 1:
                newTili.Show(true);
                break;
            case 2:
                newLevelbg.Show(true);
                break;
            case 3:
                newQiRi.Show(true);
                break;
            case 4:
                newActivityActivation.Show(true);
                break;
            case 5:
                newLeiJi.Show(true);
                break;
            case 6:
                newSingView.Show(true);
                break;
            case 7:
                wishTreeView.Show(true);
                break;
        }
    }

    private List<ActivityConfig> data;
    private List<SevenActivityListConfig> dataSeven;
    /// <summary>
    /// Stores the list, shows the activation-code item and re-lays the grid even when value is
    /// null; the hand-offs to the views below run only for a non-null list. If no entry has Type 7,
    /// the first-charge view receives null from Find.
    /// </summary>
    public void creatActivity(List<ActivityConfig> value =null)
    {
        data = value;
        itemjihuoma.SetActive(true);
        upshow();

        if (value == null)
            return;

        List<int> left = new List<int>();
        for (int i =0 ;i<value.Count; i++)
        {
            ActivityConfig vConfig = value[i];
        }
        //首冲
        newfirstPunch.SetVO(data.Find((ActivityConfig a)=> { return a.Type == 7; }));
        //体力
        newTili.SetVO(data.FindAll((ActivityConfig a) => { return a.Type == 3; }));

        //签到奖励

        if (NewActivityMediator.Instance.num == 3)
        {
            // The renderQiriList flag is set before creatSeven, so the seven-day list is handed to
            // the view only once. Later calls skip that step but still switch to index 3 and open
            // day 1.
            if (!NewActivityMediator.Instance.renderQiriList)
            {
                NewActivityMediator.Instance.renderQiriList = true;
                creatSeven(NewActivityMediator.Instance.sevenActivityList);
            }
            showVipTapy(3);
            // setinfo(1) highlights the first day button and fetches the seven-day list from the
            // server if the mediator does not hold one yet.
            newQiRi.setinfo(1);
        }
    }

    /// <summary>
    /// 刷新体力界面
    /// </summary>
    public void InitTiliView()
    {
        // Asks the server for fresh role info. The callback replaces the cached RoleInfo, sets
        // cueTimeTili to 60 and then calls newTili.checkedGet.
        Cmds1.GetNewRoleInfo((RoleInfo roleInfo) =>
        {
            UIDataManager.Instance.role.RoleInfo = roleInfo;
            UIDataManager.Instance.cueTimeTili = 60;
            newTili.checkedGet();
        });
    }

    /// <summary>
    /// Only stores the list and passes it to the seven-day view; nothing is redrawn until setinfo
    /// runs.
    /// </summary>
    public void creatSeven(List<SevenActivityListConfig> value = null)
    {

         dataSeven = value;

        //7 天活动列表
        newQiRi.setinfoData(dataSeven);
    }

    public void upshow()
    {
        uiGrid.Reposition();
    }
}
