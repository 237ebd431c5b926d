using System;
using System.Collections.Generic;
using ProtoBuf;
/// <summary>
/// 数据交换的头数据 这个不会被加密
/// </summary>
[ProtoContract]
public class DataHeader
{
    /// <summary>
    /// 交换的方法名称
    /// </summary>
    [ProtoMember(1)]
    public ExchangeMethod method;

    /// <summary>
    /// 角色id
    /// </summary>
    [ProtoMember(2)]
    public string roleId;

    /// <summary>
    /// PVP时对方ID
    /// </summary>
    [ProtoMember(3)]
    public string enemyid;

    /// <summary>
    /// 服务器时间
    /// </summary>
    [ProtoMember(4)]
    public long severTicks;
    /// <summary>
    /// Notice types travel as raw ints, the same form as Role.NoticeTypeList.
    /// </summary>
    [ProtoMember(5)]
    public List<Int32> noticeTypeList;   //推送通知类型

    /// <summary>
    /// This is keyed like Role.LimitDic, so both maps share the LimitIdEum keys.
    /// </summary>
    [ProtoMember(6)]
    public Dictionary<LimitIdEum, int> LimitDic;

    [ProtoMember(7)]
    public int LoginNum;
}
