/*
 * Mediates the store screen in the PureMVC setup. On OPEN_STORE it opens the store, first fetching
 * the role's card-draw record if none is cached, because StoreView.RefreshView reads that record.
 * Init builds the StoreView and shows the featured panel when the role's limit dictionary holds
 * the GodCard key, and UPDATE_ROLE_INFO repeats that check. ADD_ZHAOMU_GUILD sets a flag so the
 * guide step is attached at once if the view exists, or later in Init. The static Instance lets
 * the draw views refresh the store after a draw.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;

public class StoreMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "StoreMediator";
    /// <summary>
    /// Set by the constructor to the most recently created instance. The draw views read it to
    /// refresh prices and the luck bar after a draw.
    /// </summary>
    public static StoreMediator Instance;
    public StoreView view;
    /// <summary>
    /// Remembers a guide request that arrived before the view existed, so that Init can apply it.
    /// </summary>
    bool  needAddnewGuild=false;
    public StoreMediator(): base(MEDIATOR_NAME)
    {
		Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_STORE);
        list.Add(PureMVCConst.UPDATE_ROLE_INFO);
        list.Add(PureMVCConst.ADD_ZHAOMU_GUILD);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_STORE:
                if (UIDataManager.Instance.roleGetCardRecordConfig == null)
                {
                    UITool.ShowLoading(true, true, string.Empty);
                    // The record must be in place before RefreshView, which reads CurLuckNum from
                    // it; the timers also read its draw ticks.
                    Cmds1.GetRoleGetCardRec(data => 
                    {
                        UITool.ShowLoading(false, true, string.Empty);
                        UIDataManager.Instance.roleGetCardRecordConfig = data;
                        OpenView();
                        view.RefreshView();
                    }, null);
                    break;
                }
                OpenView();
                view.RefreshView();
                break;
            case PureMVCConst.UPDATE_ROLE_INFO:
                UpdateData();
                break;
            case PureMVCConst.ADD_ZHAOMU_GUILD:
                needAddnewGuild = true;
               if(view!=null)addNewGuild();
                break;
        }
    }
    public void UpdateData()
    {
        // Shows the featured panel when the role has a GodCard limit entry. A missing entry leaves
        // the panel as it was.
        if (view != null && UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.GodCard))
        {
            view.ShowShenjiang(true);
        }
    }
    protected override void Init()
    {
        go = UITool.FindUIGameObject("Store", UITool.PanelType.Center);
        baseView = view = new StoreView(go);
        UpdateData();
        base.Init();
        if (needAddnewGuild)
        {
            addNewGuild();
        }
    }
    protected override void Open()
    {
        base.Open();
        view.Show(true);
    }

    protected override void AddEvent()
    {
        this.view.onClickBtn = OnBtnClicked;
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                this.Close();
                break;
        }
    }
    /// <summary>
    /// Attaches a guide marker for the current recruit guide step. Step 4 marks the store panel and
    /// records a store loss event, step 5 marks the sub view, and step 2 and any other step do
    /// nothing.
    /// </summary>
    private void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step2)
        {
            
        } 
        else 
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step4)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(469, -107, 0), 2, 1.5f, 0, "");
            TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.Store);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step5)
        {
            NewGuildManager.Instance.addGuild(view.StoreSubView.gameObject, new Vector3(93,-95,0), 2, 1.5f, 0, "");
        }
    }
}
