using ProtoBuf;
/// <summary>
/// 用户信息
/// </summary>
[ProtoContract]
public class User
{
    /// <summary>
    /// id
    /// </summary>
    [ProtoMember(1)]
    public string _id { get; set; }

    /// <summary>
    /// 用户名称
    /// </summary>
    [ProtoMember(2)]
    public string name { get; set; }

    /// <summary>
    /// 用户密码
    /// </summary>
    [ProtoMember(3)]
    public string pwd { get; set; }

    /// <summary>
    /// 最后登陆时间
    /// </summary>
    [ProtoMember(4)]
    public System.DateTime lastLogin { get; set; }

    /// <summary>
    /// 设备id
    /// </summary>
    [ProtoMember(5)]
    public string deviceID { get; set; }

    /// <summary>
    /// 是否已经激活账户
    /// </summary>
    [ProtoMember(6)]
    public bool IsActivation { get; set; }

    /// <summary>
    /// 账户创建顺序
    /// </summary>
    [ProtoMember(7)]
    public int num { get; set; }
}
