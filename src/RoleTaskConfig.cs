using ProtoBuf;

namespace SampleClassLibrary.SharedData
{
    /// <summary>
    /// 角色当前任务 (Role.CurrTasks).
    /// </summary>
    [ProtoContract]
    public class RoleTaskConfig
    {
    }
}
