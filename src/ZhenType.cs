/// <summary>
/// 阵法类型: the key of RoleInfo.FightZhenTiks.
/// </summary>
public enum ZhenType
{
}
