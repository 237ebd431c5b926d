/*
 * Static-instance holder that spawns guide prefabs from Resources under itself at scale 20 and
 * forwards calls to them. Creat_DialogBox must run before Go_DialogBox2, and Creat_TeachSkillUse
 * before the teaching calls, because those use the stored instances. Each dialog step also records
 * a TalkingData loss point.
 */
using UnityEngine;

public class GuideMananger : MonoBehaviour
{
    public GameObject InTeachUseSkill;
    int _goCount;

    private GameObject _dialogbox;
    public static GuideMananger Instance;

    void Awake()
    {
        // The last instance to run Awake becomes the static reference.
        Instance = this;
    }

    public void Creat_DialogBox()
    {
        // The loaded resource is cast to GameObject. Go starts the first clip chain as soon as the
        // box is created and parented.
        _dialogbox = (GameObject)Instantiate(Resources.Load("DialogBox"));
        _dialogbox.transform.parent = transform;
        _dialogbox.transform.localScale = new Vector3(20, 20, 1);
        _dialogbox.GetComponent<DialogBox>().Go();
        TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.Talk1);
    }

    public void Go_DialogBox2()
    {
        _dialogbox.GetComponent<DialogBox>().Go2();
        TalkingDataFunc.RecordLoss(TalkingDataFunc.LossType.Talk2);
    }
    public void Creat_TeachSkillUse()
    {
        InTeachUseSkill = (GameObject)Instantiate(Resources.Load("TeachSkill"));
        InTeachUseSkill.transform.parent = transform;
        InTeachUseSkill.transform.localScale = new Vector3(20, 20, 1);
    }

    public void Go_XiaoQiao()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().Go_XiaoQiao();
    }

    public void Go_JiangZiYa()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().Go_JiangZiYa();
    }


    public void GoTeachSpeed()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().GoTeachSpeed();
    }

    public void GoTeachAuto()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().GoTeachAuto();
    }

    public void ClearTeach()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().ClearTeach();
    }
}
