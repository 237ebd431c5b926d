/// <summary>
/// Mediator of the equipment detail screen (OPEN_Equip). Its view comes with the screens that
/// nothing opens yet.
/// </summary>
public class EquipMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "EquipMediator";

    public EquipMediator() : base(MEDIATOR_NAME)
    {
    }
}
