using UnityEngine;

// Stands in for the battle simulation's skill lesson of the opening battle: the lesson steps.
public class TeachSkillUse : MonoBehaviour
{
    public void Go_XiaoQiao()
    {
    }

    public void Go_JiangZiYa()
    {
    }

    public void GoTeachSpeed()
    {
    }

    public void GoTeachAuto()
    {
    }

    public void ClearTeach()
    {
    }
}
