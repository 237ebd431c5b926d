using System.Collections.Generic;

/// <summary>
/// Mediator of the VIP screen (OPEN_VIP_VIEW, whose body, a VipView.VipType, names the tab). A
/// payment's answer refreshes the recharge list through view. It hears OPEN_VIP_VIEW; its opening
/// comes with the screens that nothing opens yet.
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

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_VIP_VIEW);
        return list;
    }
}
