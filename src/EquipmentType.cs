/// <summary>
/// 装备部位: the six slots of a card, 0 to 5, as the screens count them; the key of
/// HeroConfig.UseEquipment.
/// </summary>
public enum EquipmentType
{
}
