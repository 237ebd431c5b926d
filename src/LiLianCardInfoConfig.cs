using ProtoBuf;

/// <summary>
/// 历练卡牌信息 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class LiLianCardInfoConfig : ConfigBaseItem
{
}
