using ProtoBuf;

/// <summary>
/// 任务表 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class TaskTableConfig : ConfigBaseItem
{
}
