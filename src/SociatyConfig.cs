using ProtoBuf;

/// <summary>
/// 公会: the role's guild (UIDataManager.sociatyConfig), known by its id
/// </summary>
[ProtoContract]
public class SociatyConfig : ConfigBaseItem
{
}
