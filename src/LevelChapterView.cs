using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chapter of the chapter map: its eight stages (Section1 to Section8), each named
/// "chapter-stage" and showing the stars won on it, and a tip over the stage to play next. Stars
/// come from UIDataManager.stageClearRecord, keyed by chapter id times 100 plus stage (hard chapter
/// ids count from 51). A stage clicked opens its information (OPEN_MAP_MESSAGE with that key).
/// </summary>
public class LevelChapterView : BaseView
{
    private const int StarMax = 3;
    public Transform cachedTrans;
    private List<GameObject> sections;
    private List<UILabel> names;
    private List<List<UISprite>> stars;
    private GameObject tips;
    private int chapter;

    /// <summary>chapter is the chapter's number, from 1.</summary>
    public LevelChapterView(GameObject go, int chapter) : base(go)
    {
        this.chapter = chapter;
        cachedTrans = mTrans;
        for (int i = 0; i < names.Count; i++)
        {
            names[i].text = chapter + "-" + (i + 1);
        }
    }

    protected override void InitStatic()
    {
        sections = new List<GameObject>();
        names = new List<UILabel>();
        stars = new List<List<UISprite>>();
        for (int i = 1; i <= BattleLevelView.sectionMax; i++)
        {
            Transform section = mTrans.Find("Section" + i);
            sections.Add(section.gameObject);
            names.Add(section.Find("Name").GetComponent<UILabel>());
            List<UISprite> sectionStars = new List<UISprite>();
            for (int j = 1; j <= StarMax; j++)
            {
                sectionStars.Add(section.Find("Star" + j).GetComponent<UISprite>());
            }
            stars.Add(sectionStars);
        }
        tips = mTrans.Find("Tips").gameObject;
    }

    protected override void AddEvent()
    {
        foreach (GameObject section in sections)
        {
            MouseClickEvent.Get(section).onClick = OnClickSection;
        }
    }

    private void OnClickSection(GameObject section)
    {
        int chapterId = UIDataManager.Instance.Battle_Type == UIDataManager.BattleType.Hard ? chapter + 50 : chapter;
        PureMVC.Patterns.Facade.Instance.SendNotification(PureMVCConst.OPEN_MAP_MESSAGE, chapterId * 100 + sections.IndexOf(section) + 1);
    }

    /// <summary>
    /// Shows the stages up to the one after the first count stages, which the player has cleared;
    /// with all eight cleared all are shown. The tip is hidden until TipsShow.
    /// </summary>
    public void UnlockSection(int count)
    {
        for (int i = 0; i < sections.Count; i++)
        {
            sections[i].SetActive(i <= count);
        }
        tips.SetActive(false);
    }

    /// <summary>Puts the tip over the stage after the first cleared ones; none after the last.</summary>
    public void TipsShow(int cleared)
    {
        if (cleared >= sections.Count)
        {
            tips.SetActive(false);
            return;
        }
        tips.transform.localPosition = sections[cleared].transform.localPosition;
        tips.SetActive(true);
    }

    /// <summary>Shows the stars won on each stage of the chapter of the id (normal or hard).</summary>
    public void ShowStar(int chapterId)
    {
        for (int i = 0; i < sections.Count; i++)
        {
            int won = GetStageStar(chapterId, i + 1);
            for (int j = 0; j < StarMax; j++)
            {
                stars[i][j].alpha = j < won ? 1f : 0f;
            }
        }
    }

    /// <summary>The stars won on all stages of the chapter of the id.</summary>
    public int GetStarAmount(int chapterId)
    {
        int amount = 0;
        for (int i = 1; i <= BattleLevelView.sectionMax; i++)
        {
            amount += GetStageStar(chapterId, i);
        }
        return amount;
    }

    private static int GetStageStar(int chapterId, int stage)
    {
        int won;
        UIDataManager.Instance.stageClearRecord.TryGetValue(chapterId * 100 + stage, out won);
        return won;
    }
}
