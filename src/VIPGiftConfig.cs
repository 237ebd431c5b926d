using ProtoBuf;

/// <summary>
/// VIP特权礼包: one gift of the VIP gift mall (VipPrivilegesMallView.dataSource).
/// </summary>
[ProtoContract]
public class VIPGiftConfig : ConfigBaseItem
{
}
