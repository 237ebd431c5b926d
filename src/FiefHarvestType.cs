/// <summary>
/// 领地收获类型: the key of FiefCountyLogConfig.FiefHarvest.
/// </summary>
public enum FiefHarvestType
{
}
