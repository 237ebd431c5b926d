using UnityEngine;

/// <summary>
/// The skill-use lesson of the opening battle (the "TeachSkill" prefab under GuideMananger): each
/// step shows its hint, the child named after it (XiaoQiao's skill, JiangZiYa's skill, the speed
/// button, the auto button), and hides the others; ClearTeach hides them all, as the lesson starts.
/// </summary>
public class TeachSkillUse : MonoBehaviour
{
    private static readonly string[] Hints = { "XiaoQiao", "JiangZiYa", "Speed", "Auto" };

    void Awake()
    {
        ClearTeach();
    }

    public void Go_XiaoQiao()
    {
        ShowHint("XiaoQiao");
    }

    public void Go_JiangZiYa()
    {
        ShowHint("JiangZiYa");
    }

    public void GoTeachSpeed()
    {
        ShowHint("Speed");
    }

    public void GoTeachAuto()
    {
        ShowHint("Auto");
    }

    public void ClearTeach()
    {
        ShowHint(null);
    }

    private void ShowHint(string hint)
    {
        foreach (string name in Hints)
        {
            transform.Find(name).gameObject.SetActive(name == hint);
        }
    }
}
