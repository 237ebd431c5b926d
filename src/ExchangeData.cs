using ProtoBuf;
/// <summary>
/// 交换的数据
/// </summary>
[ProtoContract]
public class ExchangeData
{
    /// <summary>
    /// 数据的头 不加密
    /// </summary>
    [ProtoMember(1)]
    public DataHeader header;

    /// <summary>
    /// 数据体 将SampleCatdLooby.SharedData.WorldMapConfig 对象序列化之后加密
    /// </summary>
    [ProtoMember(2)]
    public byte[] body;
}
