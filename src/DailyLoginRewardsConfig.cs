using ProtoBuf;

/// <summary>
/// 每日登录奖励 (its rows carry only the id here)
/// </summary>
[ProtoContract]
public class DailyLoginRewardsConfig : ConfigBaseItem
{
}
