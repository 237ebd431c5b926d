using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// The new-player guide. The player is at one step (GuideAction) of a guide group; the screen of
/// the step, told by its group's ADD_..._GUILD notification, places the guide marker on the
/// control to use (addGuild). Using the control removes the marker (removeGuild), which moves the
/// guide to the step's next one, or ends it after the group's last step. Steps follow
/// NewGuildConfig: group times 100 plus step number, each group's steps in order. The first guide
/// group starts when the player comes from the opening battle (firstAfterWar) while the new-player
/// guide runs (DataSource.newguide).
/// </summary>
public class NewGuildManager
{
    /// <summary>One step of the guide: the step and the id of the step after it ("" for the last).</summary>
    public class GuideStep
    {
        public NewGuildConfig.GuideAction Action;
        public string NextGuide;
    }

    /// <summary>Whether a guide step is running.</summary>
    public static bool isGuilding;

    private static NewGuildManager instance;
    private static Dictionary<NewGuildConfig.GuideAction, GuideStep> steps;

    /// <summary>The notification that tells a group's screens to place the marker of its step.</summary>
    private static readonly Dictionary<NewGuildConfig.GuideNum, string> groupNotifications = new Dictionary<NewGuildConfig.GuideNum, string>
    {
        { NewGuildConfig.GuideNum.ZhoaMu, PureMVCConst.ADD_ZHAOMU_GUILD },
        { NewGuildConfig.GuideNum.BATTILE, PureMVCConst.ADD_BATTILE_GUILD },
        { NewGuildConfig.GuideNum.FIGHT, PureMVCConst.ADD_FIGHT_GUILD },
        { NewGuildConfig.GuideNum.Strength, PureMVCConst.ADD_STRENGTH_GUILD },
        { NewGuildConfig.GuideNum.EVOlE, PureMVCConst.ADD_EVOlE_GUILD },
        { NewGuildConfig.GuideNum.SAM, PureMVCConst.ADD_START_GUILD },
        { NewGuildConfig.GuideNum.HARDDUP, PureMVCConst.ADD_HARDDUP_GUILD },
        { NewGuildConfig.GuideNum.EQUIMENT, PureMVCConst.ADD_EQUIMENT_GUILD },
    };

    /// <summary>The running step, null when no guide runs.</summary>
    public GuideStep CurGuildConfig;
    /// <summary>The marker on screen, null when none is placed.</summary>
    public GameObject CurGuildGameObjct;
    /// <summary>Set when the player comes to the main scene from the opening battle.</summary>
    public bool firstAfterWar;

    public static NewGuildManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NewGuildManager();
            }
            return instance;
        }
    }

    public NewGuildConfig.GuideAction GuideAction
    {
        get { return CurGuildConfig == null ? NewGuildConfig.GuideAction.NUll : CurGuildConfig.Action; }
    }

    /// <summary>Shows or hides the marker.</summary>
    public bool SetGuldVisibed
    {
        set
        {
            if (CurGuildGameObjct != null)
            {
                CurGuildGameObjct.SetActive(value);
            }
        }
    }

    /// <summary>Clears the guide of an earlier login: no step runs and no marker is left.</summary>
    public void InitData()
    {
        RemoveMarker();
        SetStep(null);
    }

    /// <summary>
    /// Runs when the main scene is entered. Once the new-player guide is over (DataSource.newguide
    /// cleared) no step runs. Otherwise coming from the opening battle starts the first guide group,
    /// and a running step asks its screens again for its marker.
    /// </summary>
    public void Init()
    {
        if (!DataSource.newguide)
        {
            RemoveMarker();
            SetStep(null);
            return;
        }
        if (firstAfterWar)
        {
            firstAfterWar = false;
            SetStep(Steps[NewGuildConfig.GuideAction.ZHAOMU_Step1]);
        }
        Announce();
    }

    /// <summary>Whether the screen of the last battle may reopen after it: not while a guide runs.</summary>
    public bool needShowDup()
    {
        return !isGuilding;
    }

    /// <summary>
    /// Places the marker of the running step under parent at pos, pointing in dir (1 to 4, a
    /// quarter turn each) at the given scale, with the tip text beside it (on the left for
    /// tipsSide 1). A marker placed before is removed.
    /// </summary>
    public void addGuild(GameObject parent, Vector3 pos, int dir, float scale, int tipsSide = 0, string tips = "")
    {
        RemoveMarker();
        GameObject marker = UnityEngine.Object.Instantiate(Resources.Load("UI/NewGuild")) as GameObject;
        marker.name = "NewGuild";
        UITool.AddChild(marker, parent);
        marker.transform.localPosition = pos;
        marker.transform.localScale = new Vector3(scale, scale, 1f);
        marker.transform.Find("Hand").localEulerAngles = new Vector3(0f, 0f, (dir - 1) * 90f);
        Transform tipsTrans = marker.transform.Find("Tips");
        tipsTrans.gameObject.SetActive(!string.IsNullOrEmpty(tips));
        tipsTrans.GetComponent<UILabel>().text = tips;
        tipsTrans.localScale = new Vector3(tipsSide == 1 ? -1f : 1f, 1f, 1f);
        CurGuildGameObjct = marker;
    }

    /// <summary>
    /// The player used the control of the step whose marker is on parent (or, with inChildren,
    /// anywhere under it): the marker goes and the guide moves on. Nothing happens when the marker
    /// is elsewhere.
    /// </summary>
    public void removeGuild(GameObject parent, bool inChildren = false)
    {
        if (CurGuildGameObjct == null)
        {
            return;
        }
        Transform markerParent = CurGuildGameObjct.transform.parent;
        bool onParent = markerParent == parent.transform || (inChildren && markerParent.IsChildOf(parent.transform));
        if (!onParent)
        {
            return;
        }
        RemoveMarker();
        if (CurGuildConfig == null)
        {
            return;
        }
        if (CurGuildConfig.NextGuide == string.Empty)
        {
            SetStep(null);
        }
        else
        {
            SetStep(Steps[(NewGuildConfig.GuideAction)int.Parse(CurGuildConfig.NextGuide)]);
            Announce();
        }
    }

    private void RemoveMarker()
    {
        if (CurGuildGameObjct != null)
        {
            UnityEngine.Object.Destroy(CurGuildGameObjct);
            CurGuildGameObjct = null;
        }
    }

    private void SetStep(GuideStep step)
    {
        CurGuildConfig = step;
        isGuilding = step != null;
    }

    /// <summary>Tells the screens of the running step's group to place its marker.</summary>
    private void Announce()
    {
        if (CurGuildConfig == null)
        {
            return;
        }
        NewGuildConfig.GuideNum group = (NewGuildConfig.GuideNum)((int)CurGuildConfig.Action / 100);
        string notification;
        if (groupNotifications.TryGetValue(group, out notification))
        {
            Facade.Instance.SendNotification(notification);
        }
    }

    /// <summary>Every step of NewGuildConfig.GuideAction, each pointing at the next one of its group.</summary>
    private static Dictionary<NewGuildConfig.GuideAction, GuideStep> Steps
    {
        get
        {
            if (steps == null)
            {
                steps = new Dictionary<NewGuildConfig.GuideAction, GuideStep>();
                List<int> ids = new List<int>();
                foreach (NewGuildConfig.GuideAction action in Enum.GetValues(typeof(NewGuildConfig.GuideAction)))
                {
                    if (action != NewGuildConfig.GuideAction.NUll)
                    {
                        ids.Add((int)action);
                    }
                }
                ids.Sort();
                for (int i = 0; i < ids.Count; i++)
                {
                    bool hasNext = i + 1 < ids.Count && ids[i + 1] / 100 == ids[i] / 100;
                    GuideStep step = new GuideStep();
                    step.Action = (NewGuildConfig.GuideAction)ids[i];
                    step.NextGuide = hasNext ? ids[i + 1].ToString() : string.Empty;
                    steps[step.Action] = step;
                }
            }
            return steps;
        }
    }
}
