/*
 * Drives the chapter-selection map of the battle screen, a horizontally scrolling panel of
 * chapterMax chapter views, each with sectionMax sections, in either Normal or Hard mode. Show
 * reads the active mode's progress from the role data, and UpdateProgress unlocks chapters, shows
 * stars and centres the map; the first open defers this by one timer tick. Hard-mode chapters are
 * keyed as display chapter + 50 in star lookups and configs, so that offset is added or removed
 * throughout. When the centring animation ends, OnPanelStopMove derives currChapter from the panel
 * position and refreshes the title, the arrow buttons and the star-reward display.
 */
using System.Collections.Generic;
using UnityEngine;


public class BattleLevelView : BaseView
{
    /// <summary>
    /// Static handle assigned in the constructor; methods here pass its cachedGO when removing the
    /// guide overlay.
    /// </summary>
    public static BattleLevelView instace;
    /// <summary>
    /// Sections per chapter; a last stage equal to this means the chapter is fully cleared.
    /// </summary>
    public const int sectionMax = 8;
    /// <summary>
    /// Number of chapter views built from children Chapter0 to Chapter(chapterMax-1), and the upper
    /// bound for centring.
    /// </summary>
    public const int chapterMax = 18;
    /// <summary>
    /// 1-based chapter currently centred; it is recomputed only in OnPanelStopMove, so it lags
    /// behind a scroll that is still running.
    /// </summary>
    public int currChapter
    {
        get { return mChapter; }
    }

    private int mChapter;
    /// <summary>
    /// Title sprite names indexed by currChapter - 1, so this array needs at least chapterMax
    /// entries.
    /// </summary>
    private string[] levelNames = new string[]{"第1章-初到乱世", "第2章-董卓讨伐", "第3章-下邳之战", "第4章-官渡之战", "第5章-火烧新野", "第6章-长坂坡之战", "第7章-赤壁之战1", "第8章-赤壁之战2", "第9章-合肥之战", "第10章-潼关之战", "第11章-汉中之战", "第12章-襄樊之战", "第13章-荆州之战", "第14章-夷陵之战", "第15章-六出祁山", "第16章-卷土重来", "第17章-西楚霸王", "第18章-穿越大战"};

    private List<LevelChapterView> chapterList;

    private GameObject PassRewardBtn;
    private GameObject NormalBtn;
    private GameObject HardBtn;
    private GameObject hardDoubleTips;
    private GameObject normalDoubleTips;

    private GameObject JYBG;
    private GameObject PTBG;

    private GameObject BtnLeft;
    private GameObject BtnRight;

    private Transform panelTrans;
    private UIPanel Mypanel;
    private UISprite titleSprite;
    private UILabel StarGetAmount;
    private SpringPanel mapPanel;
    private UICenterOnChild centerOnChild;

    /// <summary>
    /// Panel x position at initialisation, the reference from which the centred chapter is
    /// computed.
    /// </summary>
    private float startPos;

    public List<string> RewardStrList;
    public List<string> RewardSpList;
    public StarPasssConfig StarPasssConfig;
    public BattlePassReward PassReward;

    /// <summary>
    /// Set by RecordUpdateProgress and cleared after the next refresh, so re-showing the view only
    /// rebuilds progress when something changed.
    /// </summary>
    private bool updateProgress = true;
    private bool hardOpen = false;

    private bool firstOpen = true;

    private bool isLoading = false;


    //记录上一次的章节号及小关卡号
    private int lastStage;
    /// <summary>
    /// Progress for the active mode, copied from role info; hard values may arrive offset by 50 and
    /// are normalised in UpdateProgress.
    /// </summary>
    private int lastChapter;

    public BattleLevelView(GameObject go) : base(go) { instace = this; }

    /// <summary>
    /// Resolves all child objects once, adds a SpringPanel to the clip panel and builds one
    /// LevelChapterView per chapter with its 1-based number.
    /// </summary>
    protected override void InitStatic()
    {
        PTBG = mTrans.Find("Title/PTBG").gameObject;
        JYBG = mTrans.Find("Title/JYBG").gameObject;
        PassReward = mTrans.Find("PassReward").GetComponent<BattlePassReward>();
        PassReward.Init();
        PassRewardBtn = mTrans.Find("ModeBtn/Reword/RewardSprite").gameObject;
        NormalBtn = mTrans.Find("ModeBtn/NormalBtn").gameObject;
        HardBtn = mTrans.Find("ModeBtn/HardBtn").gameObject;
        hardDoubleTips = HardBtn.transform.Find("DoubleTips").gameObject;
        normalDoubleTips = NormalBtn.transform.Find("DoubleTips").gameObject;
        StarGetAmount = mTrans.Find("ModeBtn/Reword/StarAmount").GetComponent<UILabel>();
        titleSprite = mTrans.Find("Title/Title").GetComponent<UISprite>();
        BtnLeft = mTrans.Find("Title/BtnShow/Btn_Left").gameObject;
        BtnRight = mTrans.Find("Title/BtnShow/Btn_Right").gameObject;


        chapterList = new List<LevelChapterView>();
        panelTrans = mTrans.Find("ClipView/Panel");
        startPos = panelTrans.localPosition.x;
        mapPanel = panelTrans.gameObject.AddComponent<SpringPanel>();
        Mypanel = panelTrans.GetComponent<UIPanel>();
        centerOnChild = panelTrans.GetComponent<UICenterOnChild>();
        for (int i = 0; i < chapterMax; i++)
        {
            // Chapter objects must exist as Chapter0..Chapter17; the view at list index i
            // represents chapter i + 1.
            chapterList.Add(new LevelChapterView(panelTrans.Find("Chapter" + i).gameObject, i + 1));
        }
        // The reward-info request completes asynchronously and only toggles the Normal-mode
        // double-drop tip.
        Cmds1.GetMoreRewardInfo(data=>
        {
            {
                normalDoubleTips.SetActive(data[DropMoreType.PuTong]);
            }
        });
     

    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(BtnLeft).onClick = OnClickBtnLeft;
        MouseClickEvent.Get(BtnRight).onClick = OnClickBtnRight;
        MouseClickEvent.Get(NormalBtn).onClick = OnClickNormalBtn;
        MouseClickEvent.Get(HardBtn).onClick = OnClickHardBtn;
        MouseClickEvent.Get(PassRewardBtn).onClick = OnClickPassRewardBtn;
        // The centring component reports the end of every scroll or CenterOn call here, which is
        // where currChapter is updated.
        centerOnChild.onFinished += OnPanelStopMove;
    }

    /// <summary>
    /// Hard mode passes the 50-offset chapter key, e.g. chapter 3 becomes 53.
    /// </summary>
    private void OnClickPassRewardBtn(GameObject ob)
    {
        switch (UIDataManager.Instance.Battle_Type)
        {
            case UIDataManager.BattleType.Normal:
                ShowPassReward(currChapter);
                break;
            case UIDataManager.BattleType.Hard:
                ShowPassReward(currChapter + 50);
                break;
        }

    }

    /// <summary>
    /// Pass_chapter is the config key (display chapter, plus 50 in Hard mode); the list index
    /// strips the offset, e.g. key 53 maps to chapterList[2].
    /// </summary>
    public void ShowPassReward(int Pass_chapter)
    {
        int StarAmount = 0;
        switch (UIDataManager.Instance.Battle_Type)
        {
            case UIDataManager.BattleType.Normal:
                StarAmount = chapterList[Pass_chapter-1].GetStarAmount(Pass_chapter);
                break;
            case UIDataManager.BattleType.Hard:
                StarAmount = chapterList[Pass_chapter-1-50].GetStarAmount(Pass_chapter);
                break;
        }
        PassReward.gameObject.SetActive(true);
        PassReward.starAmount = StarAmount;
        PassReward.Pass_chapter = Pass_chapter;
        // Find yields null when no config has this chapter key, and that result is passed to SetVO
        // unchanged.
        StarPasssConfig = DataReader.StarPasssConfigs.Find(c =>
            {
                return c.Chapter == Pass_chapter;
            });
        PassReward.SetVO(StarPasssConfig);
        NewGuildManager.Instance.removeGuild(instace.cachedGO,true);
    }

    /// <summary>
    /// m_chapter is the 1-based display chapter; the star count and config use the mode-adjusted
    /// key while the list index uses the display chapter.
    /// </summary>
    public void SetRewardStarShow(int m_chapter)
    {
        int chapter = m_chapter;
        if(UIDataManager.Instance.Battle_Type == UIDataManager.BattleType.Hard)
        {
            chapter = m_chapter + 50;
        }

        StarPasssConfig = DataReader.StarPasssConfigs.Find(c =>
        {
            return c.Chapter == chapter;
        });
        // Without a matching config the label and button sprite keep their previous state.
        if (StarPasssConfig == null)
        {
            return;
        }
        StarGetAmount.text = string.Format("{0}/{1}", chapterList[m_chapter - 1].GetStarAmount(chapter), StarPasssConfig.Condition);
        // Below the required star count the button gets one sprite; at or above it, the sprite
        // depends on whether the reward for this key has already been claimed.
        if (StarPasssConfig.Condition > chapterList[m_chapter - 1].GetStarAmount(chapter))
        {
            PassRewardBtn.GetComponent<UISprite>().spriteName = "1_0001_gold1";
        }
        else
        {
            PassRewardBtn.GetComponent<UISprite>().spriteName = BattlePassReward.checkHasGetALLStar(chapter) ? "1_0002_gold3" : "1_0004_gold2";
        }
    }

    /// <summary>
    /// Switching mode reloads progress for that mode and requests re-centring on its furthest
    /// chapter.
    /// </summary>
    private void OnClickNormalBtn(GameObject ob)
    {
        UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Normal;
       
        lastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
        lastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
        // Read by UpdateProgress, which only centres the map while this flag is true.
        UIDataManager.Instance.MoveToLastChapter = true;
        UpdateProgress();
        PTBG.SetActive(true);
        JYBG.SetActive(false);
    }

    private void OnClickHardBtn(GameObject ob)
    {
        UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Hard;
        
        lastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
        lastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;
        UIDataManager.Instance.MoveToLastChapter = true;
        UpdateProgress();
        PTBG.SetActive(false);
        JYBG.SetActive(true);
        NewGuildManager.Instance.removeGuild(instace.cachedGO,true);
    }

    /// <summary>
    /// The collider stays disabled until OnPanelStopMove re-enables it, so repeated clicks cannot
    /// queue moves during the scroll; currChapter - 2 is the 0-based index of the previous chapter.
    /// </summary>
    private void OnClickBtnLeft(GameObject ob)
    {
        BtnLeft.GetComponent<Collider>().enabled = false;
        CenterToChapter(currChapter - 2);
    }

    private void OnClickBtnRight(GameObject ob)
    {
        // currChapter is 1-based, so it is already the 0-based index of the next chapter.
        BtnRight.GetComponent<Collider>().enabled = false;
        CenterToChapter(currChapter);
    }

    /// <summary>
    /// Takes a 0-based index, clamped to 0..chapterMax-1, e.g. -1 becomes 0 and 18 becomes 17; the
    /// star display is updated right away, before the scroll finishes.
    /// </summary>
    private void CenterToChapter(int chapterIndex)
    {
        chapterIndex = Mathf.Clamp(chapterIndex, 0, chapterMax - 1);
        SetRewardStarShow(chapterIndex + 1);
        centerOnChild.CenterOn(chapterList[chapterIndex].cachedTrans);
        Mypanel.Refresh();
    }

    /// <summary>
    /// The mode toggles, backgrounds and progress fields are refreshed on every show.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            hardOpen = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.HardStage);
            HardBtn.SetActive(hardOpen);
            if (hardOpen)
            {
                // hardDouble acts as a tri-state: above zero shows the tip, zero hides it, and
                // below zero means unknown, which triggers a server query whose answer is cached
                // as 1 or 0.
                hardDoubleTips.SetActive(UIDataManager.Instance.hardDouble > 0);
               
                if (UIDataManager.Instance.hardDouble <0)
                {
                        Cmds1.IsShowWeekendDouble(rusult =>
                        {
                            Log.Wsy("双倍掉落=" + rusult);
                            UIDataManager.Instance.hardDouble = rusult ? 1 : 0;
                            hardDoubleTips.SetActive(rusult);
                        });
                }
            }
            switch (UIDataManager.Instance.Battle_Type)
            {
                case UIDataManager.BattleType.Normal:
                    lastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
                    lastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
                    NormalBtn.GetComponent<UIToggle>().value = true;
                    HardBtn.GetComponent<UIToggle>().value = false;
                    PTBG.SetActive(true);
                    JYBG.SetActive(false);
                    SetRewardStarShow(currChapter);
                    break;
                case UIDataManager.BattleType.Hard:
                    lastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
                    lastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;
                    NormalBtn.GetComponent<UIToggle>().value = false;
                    HardBtn.GetComponent<UIToggle>().value = true;
                    PTBG.SetActive(false);
                    JYBG.SetActive(true);
                    SetRewardStarShow(currChapter);
                    break;
            }

            // On the first show the progress refresh is deferred to a timer callback, so it runs
            // after this frame's setup; later shows refresh immediately.
            if (firstOpen)
            {
                TimerMgr.Instance.AddCallBack(InitProgress, TimerMgr.RepeatType.OneTenthSecond);
                firstOpen = false;
            }
            else
            {
                CenterToTaskChapter();
            }



        }
    }
    /// <summary>
    /// A pending task target takes priority and is centred explicitly; otherwise progress is
    /// rebuilt only when flagged.
    /// </summary>
    private void CenterToTaskChapter()
    {
        if (UIDataManager.Instance.isTask)
        {
            UpdateProgress();
            int chap = UIDataManager.Instance.taskChapter;
            // Task chapters may carry the hard offset, e.g. 55 becomes 5, which is centred at
            // index 4.
            if (chap > 50) chap -= 50;
            CenterToChapter(chap - 1);
            UIDataManager.Instance.isTask = false;
        }
        else if (updateProgress)
        {
            UpdateProgress();
            updateProgress = false;
        }
    }

    private void InitProgress()
    {
        // Removes itself on the first tick so the deferred initialisation runs only once.
        TimerMgr.Instance.RemoveCallBack(InitProgress, TimerMgr.RepeatType.OneTenthSecond);
        CenterToTaskChapter();
    }

    /// <summary>
    /// The chapter argument is ignored; any call just marks progress for rebuilding on the next
    /// show.
    /// </summary>
    public void RecordUpdateProgress(int chapter)
    {
        updateProgress = true;
    }

    /// <summary>
    /// Normalises lastChapter, unlocks every chapter up to the current one, shows their stars and
    /// opens the current chapter's cleared sections.
    /// </summary>
    private void UpdateProgress()
    {
        if (lastChapter > 50) lastChapter -= 50;
        if (lastChapter == 0) lastChapter = 1;
        // refreshChapter is a 0-based index: chapter 5 at stage 3 gives 4, its own index, while
        // chapter 5 at stage 8 gives 5, so chapter 6 opens; a lastChapter above chapterMax unlocks
        // every view.
        int refreshChapter = (lastChapter > chapterMax || lastStage == sectionMax) ? lastChapter : (lastChapter - 1);

        int curStage = lastStage;
        if (UIDataManager.Instance.MoveToLastChapter)
        {
            Log.Cly("UIDataManager.Instance.MoveToLastChapter:" + UIDataManager.Instance.MoveToLastChapter);
            CenterToChapter(refreshChapter);
        }
        ShowBtN(lastChapter, lastStage);

        // Chapters at or below refreshChapter are first fully unlocked, then the current one is
        // narrowed to lastStage.
        for (int i = 0; i < chapterMax; i++)
        {
            LevelChapterView view = chapterList[i];
            bool unlock = false;
            if (i <= refreshChapter)
            {
                unlock = true;
                view.UnlockSection(sectionMax);
                view.ShowStar(UIDataManager.Instance.Battle_Type == UIDataManager.BattleType.Normal ? i + 1 : i + 51);
            }
            view.Show(unlock);

            // A fully cleared last chapter means the newly opened next chapter starts at stage 0.
            if (lastStage == sectionMax)
                lastStage = 0;
            if (i == refreshChapter)
            {
                view.UnlockSection(lastStage);
                // While a guide step with a follow-up is active, the stage tip on the current
                // chapter is skipped.
                if (NewGuildManager.isGuilding && NewGuildManager.Instance.CurGuildConfig != null && NewGuildManager.Instance.CurGuildConfig.NextGuide != string.Empty)
                    continue;
                view.TipsShow(lastStage);
            }
        }
		// Set by the mediator for one guide step and consumed here once, centring on the last
		// reached chapter.
		if(BattleMediator.Instance.needBackTofirst)
		{
			BattleMediator.Instance.needBackTofirst = false;
			CenterToChapter(lastChapter-1);
			Log.Cly(curStage+ "sectionMax. .curStage:" + sectionMax);
		}
        Mypanel.Refresh();
    }

    /// <summary>
    /// The left arrow is hidden on chapter 1; the right arrow shows while the current chapter is
    /// below the last reached one, or at it when all sections are cleared.
    /// </summary>
    private void ShowBtN(int lastChapter, int lastStage)
    {
        BtnLeft.SetActive((currChapter != 1));
        BtnRight.SetActive(currChapter < lastChapter || (lastStage == sectionMax && currChapter == lastChapter));
    }
    /// <summary>
    /// Last chapter handled by OnPanelStopMove; starting at -1 ensures the first stop always
    /// refreshes.
    /// </summary>
    private int mychapter = -1;

    public void OnPanelStopMove()
    {
        BtnLeft.GetComponent<Collider>().enabled = true;
        BtnRight.GetComponent<Collider>().enabled = true;
        // Each chapter occupies 990 units of panel offset, e.g. an offset of 1980 gives 2 + 1 =
        // chapter 3.
        mChapter = (int)(Mathf.Abs(panelTrans.localPosition.x - startPos) / 990) + 1;
        // Colliders are re-enabled before this check, so a stop on the same chapter still unlocks
        // the arrows.
        if (mychapter == currChapter)
            return;
        mychapter = currChapter;
        switch (UIDataManager.Instance.Battle_Type)
        {
            case UIDataManager.BattleType.Normal:
                int currLastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
                int currLastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
                ShowBtN(currLastChapter, currLastStage);
                break;
            case UIDataManager.BattleType.Hard:
                int currHardLastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
                int currHardLastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;
                // Hard progress is stored with the 50 offset, which is removed so it compares
                // against currChapter.
                ShowBtN(currHardLastChapter - 50, currHardLastStage);
                break;
        }


        // The title and star display follow the newly centred chapter.
        titleSprite.spriteName = levelNames[currChapter - 1];
        SetRewardStarShow(currChapter);
    }
}
