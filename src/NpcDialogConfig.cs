using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// NPC剧情对话: one scripted scene, its lines in order (DataSource.DiaList).
/// </summary>
[ProtoContract]
public class NpcDialogConfig : ConfigBaseItem
{
    /// <summary>
    /// 对话列表
    /// </summary>
    [ProtoMember(2)]
    public List<DialogConfig> DialogList;
}
