/// <summary>
/// Mediator of the VIP screen (OPEN_VIP_VIEW). A payment's answer refreshes the recharge list
/// through view. Its opening comes with the screens that nothing opens yet.
/// </summary>
public class VipMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "VipMediator";
    public static VipMediator Instance;
    public VipView view;

    public VipMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
    }
}
