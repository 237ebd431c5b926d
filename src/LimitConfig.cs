using ProtoBuf;

/// <summary>
/// 功能开启限制表: its id is the name of a LimitIdEum (e.g. "NanMan"); Discribe tells the player how
/// to open the feature (UIDataManager.GetRolLimitConfig).
/// </summary>
[ProtoContract]
public class LimitConfig : ConfigBaseItem
{
    /// <summary>
    /// 开启条件的说明
    /// </summary>
    [ProtoMember(2)]
    public string Discribe;
}
