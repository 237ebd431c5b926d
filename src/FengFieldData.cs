/// <summary>
/// 封地数据: what the fief screens keep between openings.
/// </summary>
public class FengFieldData
{
    public static FengFieldData Instance = new FengFieldData();

    /// <summary>
    /// 我的封地 (null until the fief screen fetches it again)
    /// </summary>
    public FiefRoleInfo myRoleFiefConfig;
}
