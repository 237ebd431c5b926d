/*
 * Plays a scripted cutscene as chained Spine clips, each started from the previous clip's Complete
 * callback, with sound cues fired alongside. Go plays clips 0 and 1, then runs the scripted
 * dialog, or sets up the game directly if DialogView does not take it. Go2 plays clips 2 and 3,
 * then requests the first new card list and creates the role. Awake hides every clip and wires the
 * pass button. The dialog lines are written into DataSource.DiaList just before the dialog is
 * tried.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogBox : MonoBehaviour
{
    public UIButton PassBtn;
    public List<GameObject> StarList;

    public List<SkeletonAnimation> SkeletonAnimations;
    /// <summary>
    /// Each value is passed as the last argument of the AudioController.Play call for one sound cue
    /// in Go or Go2.
    /// </summary>
    public float Zhaohuan;
    public float Kaimen;
    public float Shanbai;
    public float Daxiao;
    public float Turanluolei;
    public float Huanhu;

    /// <summary>
    /// Incremented once at the end of each clip chain in Go and Go2; the pass handler does not
    /// change it.
    /// </summary>
    public int ClickPassCount;
    public bool IsCommit;
 

    void Awake()
    {
        ClickPassCount = 0;
        EventDelegate.Add(PassBtn.onClick, OnClickPassBtn);
        // Awake runs inside Instantiate, before GuideMananger assigns the parent. Setting
        // transform.parent keeps the world position, so the box stays at the world origin.
        transform.position = Vector3.zero;
        for (int i = 0; i < SkeletonAnimations.Count; i++)
        {
            SkeletonAnimations[i].gameObject.SetActive(false);
        }
        // Clip 0 plays at double speed; the pass handler later sets this to 0 to freeze it.
        SkeletonAnimations[0].timeScale = 2;
    }

    public void Go()
    {
        AudioTool.PlayMusic("FirstFight.mp3");
        SkeletonAnimations[0].gameObject.SetActive(true);
        SkeletonAnimations[0].state.SetAnimation(0, "animation", false);
        AudioController.Play("召唤", AudioTool.soundVolume, Zhaohuan);
        // The clip 1 handler is registered only inside clip 0's completion, so clip 1 cannot start
        // before clip 0 ends.
        SkeletonAnimations[0].state.Complete += delegate
        {
            SkeletonAnimations[0].gameObject.SetActive(false);
            AudioController.Play("开门", 1f, Kaimen);
            AudioController.Play("闪白", 1, Shanbai);
            SkeletonAnimations[1].gameObject.SetActive(true);
            SkeletonAnimations[1].state.SetAnimation(0, "animation", false);
            SkeletonAnimations[1].state.Complete += delegate
            {
                SkeletonAnimations[1].gameObject.SetActive(false);
                // Once clip 1 ends, the pass button is hidden; Go2 shows it again.
                PassBtn.gameObject.SetActive(false);
                gameObject.SetActive(true);
                ShowDialog();
                // The volume is multiplied rather than set, so 1.0 becomes 0.8 and each further
                // run scales it again.
                AudioTool.musicVolume *= 0.8f;
                ClickPassCount++;
            };
        };
           
    }

    /// <summary>
    /// Second cutscene: clips 2 and 3 then the role selection; the 15-second Invoke sends it if the
    /// clips stall, and the chain cancels it when it sends it itself.
    /// </summary>
    public void Go2()
    {
        Invoke("SendMesAndShowSelect",15);
        PassBtn.gameObject.SetActive(true);
        AudioController.Play("大笑", AudioTool.soundVolume, Daxiao);
        AudioController.Play("突然落雷", AudioTool.soundVolume, Turanluolei);
        SkeletonAnimations[2].gameObject.SetActive(true);
        SkeletonAnimations[2].state.SetAnimation(0, "animation", false);
        SkeletonAnimations[2].state.Complete += delegate
        {
            SkeletonAnimations[2].gameObject.SetActive(false);
            AudioController.Play("欢呼", AudioTool.soundVolume, Huanhu);
            SkeletonAnimations[3].gameObject.SetActive(true);
            SkeletonAnimations[3].state.SetAnimation(0, "animation", false);
            SkeletonAnimations[3].state.Complete += delegate
            {
                SkeletonAnimations[3].gameObject.SetActive(false);
                CancelInvoke("SendMesAndShowSelect");
                SendMesAndShowSelect();
                ClickPassCount++;
            };
        };
      
    }
     
    /// <summary>
    /// Dialog data is built first so that DataSource.DiaList is filled before
    /// DialogView.Instance.TryRunDialog is asked. If that returns false, the GameManager found by
    /// object name is set up and skill use is enabled directly.
    /// </summary>
    void ShowDialog()//是否显示对话框
    {
        MakeDialogData();
        if (DialogView.Instance.TryRunDialog())
        {             
            DialogView.Instance.RunDialog();
        }
        else
        {
            var gm = GameObject.Find("_GameManager").GetComponent<GameManager>();
            gm.SetupShowGame();
            gm.SkillCanUse = true;
        }
    }

    void MakeDialogData()
    {
        // A fresh dictionary replaces any earlier one, so repeated calls do not add duplicate
        // keys. Afterwards only "1000" and "1001" exist.
        DataSource.DiaList = new Dictionary<string, NpcDialogConfig>();
        // Each entry pairs a localized name and message with a card id string. Lines are kept in
        // the order they are added to DialogList.
        NpcDialogConfig npcDialogConfig = new NpcDialogConfig();
        npcDialogConfig.DialogList=new List<DialogConfig>();
        DialogConfig dialogConfig = new DialogConfig();
        dialogConfig.Name = Localization.Get("吕布");
        dialogConfig.Message = Localization.Get("哼！就你们这群战力5的渣也想阻我成魔神!");
        dialogConfig.Cardid = "40506";
        DialogConfig dialogConfig2 = new DialogConfig();
        dialogConfig2.Name = Localization.Get("关羽");
        dialogConfig2.Message = Localization.Get("吕布!我敬你是条汉子,别在执迷成魔了!"); 
        dialogConfig2.Cardid = "10503";
        DialogConfig dialogConfig3 = new DialogConfig();
        dialogConfig3.Name = Localization.Get("张飞");
        dialogConfig3.Message = Localization.Get("二哥,你跟这厮有什么好说的!"); 
        dialogConfig3.Cardid = "10505";
        DialogConfig dialogConfig4 = new DialogConfig();
        dialogConfig4.Name = Localization.Get("甄姬");
        dialogConfig4.Message = Localization.Get("快别闹.不然等会就要被他大招秒杀了！必须给左慈拖延召唤的时间！");
        dialogConfig4.Cardid = "30508";
        DialogConfig dialogConfig5 = new DialogConfig();
        dialogConfig5.Name = Localization.Get("吕布");
        dialogConfig5.Message = Localization.Get("一群不自量力的兽!先让你们成为我成魔的第一批奴仆,然后在去收拾所谓的神吧!");
        dialogConfig5.Cardid = "40506";

        npcDialogConfig.DialogList.Add(dialogConfig);
        npcDialogConfig.DialogList.Add(dialogConfig2);
        npcDialogConfig.DialogList.Add(dialogConfig3);
        npcDialogConfig.DialogList.Add(dialogConfig4);
        npcDialogConfig.DialogList.Add(dialogConfig5);
        DataSource.DiaList.Add("1000", npcDialogConfig);

        // Second conversation of seven lines, stored under key "1001".
        NpcDialogConfig npcDialogConfig2 = new NpcDialogConfig();
        npcDialogConfig2.DialogList = new List<DialogConfig>();
        DialogConfig dialogConfig6 = new DialogConfig();
        dialogConfig6.Name = Localization.Get("甄姬");
        dialogConfig6.Message = Localization.Get("这次真的被秒杀了!对不起!"); 
        dialogConfig6.Cardid = "30508";
        DialogConfig dialogConfig7 = new DialogConfig();
        dialogConfig7.Name = Localization.Get("关羽");
        dialogConfig7.Message = Localization.Get("难道萌界就要这样被毁灭了吗?");
        dialogConfig7.Cardid = "10503";
        DialogConfig dialogConfig8 = new DialogConfig();
        dialogConfig8.Name = Localization.Get("甄姬");
        dialogConfig8.Message = Localization.Get("我相信左慈一定能够召唤出异界的英雄!庶庶!我们将最后的力量全都寄托给你了！");
        dialogConfig8.Cardid = "30508";
        DialogConfig dialogConfig9 = new DialogConfig();
        dialogConfig9.Name = Localization.Get("徐庶");
        dialogConfig9.Message = Localization.Get("不——！！你们不要这样!");
        dialogConfig9.Cardid = "20516";
        DialogConfig dialogConfig10 = new DialogConfig();
        dialogConfig10.Name = Localization.Get("关羽");
        dialogConfig10.Message = Localization.Get("你一定要找到左慈!一定要…");
        dialogConfig10.Cardid = "10503";
        DialogConfig dialogConfig11 = new DialogConfig();
        dialogConfig11.Name = Localization.Get("吕布");
        dialogConfig11.Message = Localization.Get("可恶居然到这时候还可以使用禁忌的力量!");
        dialogConfig11.Cardid = "40506";
        DialogConfig dialogConfig12 = new DialogConfig();
        dialogConfig12.Name = Localization.Get("吕布");
        dialogConfig12.Message = Localization.Get("不过也没什么关系,有你们就已经够了!接受失败的教训吧!成为我忠臣的奴仆吧——噬魂!");
        dialogConfig12.Cardid = "40506";
        npcDialogConfig2.DialogList.Add(dialogConfig6);
        npcDialogConfig2.DialogList.Add(dialogConfig7);
        npcDialogConfig2.DialogList.Add(dialogConfig8);
        npcDialogConfig2.DialogList.Add(dialogConfig9);
        npcDialogConfig2.DialogList.Add(dialogConfig10);
        npcDialogConfig2.DialogList.Add(dialogConfig11);
        npcDialogConfig2.DialogList.Add(dialogConfig12);
        DataSource.DiaList.Add("1001", npcDialogConfig2);
    }

    void SendMesAndShowSelect()
    {       
        // Shows the loading indicator, then requests the first new card list. Role creation runs
        // only inside the callback passed first; null is passed as the second callback.
        UITool.ShowLoading(true, true, string.Empty);
        Cmds1.GetFirstGetNewCardList(x =>
        {
            SceneControl.Instance.CreatRole();     
        }, null); 
    }

    /// <summary>
    /// Skipping freezes clip 0 instead of hiding it, so its Complete event never fires and the
    /// chain in Go does not continue; hiding clips 2 and 3 and cancelling the fallback stops Go2's.
    /// </summary>
    void OnClickPassBtn()
    {
        SkeletonAnimations[0].timeScale = 0;
        SkeletonAnimations[1].gameObject.SetActive(false);  
        SkeletonAnimations[2].gameObject.SetActive(false);
        SkeletonAnimations[3].gameObject.SetActive(false);
        CancelInvoke("SendMesAndShowSelect");
        SendMesAndShowSelect();
    }

}
