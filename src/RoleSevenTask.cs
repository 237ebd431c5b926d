using System.Collections.Generic;
using ProtoBuf;

namespace SampleClassLibrary.SharedData
{
    /// <summary>
    /// 角色的七日活动进度 (Role.SevenTask): one TaskSimpleConfig per SevenActivity, by its Index.
    /// </summary>
    [ProtoContract]
    public class RoleSevenTask
    {
        /// <summary>
        /// 任务列表
        /// </summary>
        [ProtoMember(1)]
        public List<TaskSimpleConfig> TaskList;

        /// <summary>
        /// 活动第几天
        /// </summary>
        [ProtoMember(2)]
        public int TaskDay;

        /// <summary>
        /// The task at this position of TaskList, or null when there is none.
        /// </summary>
        public TaskSimpleConfig GetTaskByIndex(int index)
        {
            if (TaskList != null && index >= 0 && index < TaskList.Count)
            {
                return TaskList[index];
            }
            return null;
        }
    }
}
