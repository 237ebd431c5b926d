using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the card bag picker that other screens open to choose cards; Type says what the
/// cards are chosen for. Its view comes with the screens that nothing opens yet.
/// </summary>
public class BagSelectMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "BagSelectMediator";

    /// <summary>What the picked cards are for.</summary>
    public enum Type
    {
        /// <summary>Material cards that a card upgrade consumes.</summary>
        BagUpgradeMaterial,
    }

    /// <summary>
    /// One opening of the picker (UITool.OpenBagMultiSelect): the bag indexes left out, those that
    /// start picked, the slots that the picks fill, what they are for and what runs after.
    /// </summary>
    public class Selection
    {
        public List<int> filterIndex;
        public List<int> selectIndex;
        public List<BaseItem> items;
        public Type type;
        public VoidDelegate callBack;

        public Selection(List<int> filterIndex, List<int> selectIndex, List<BaseItem> items, Type type, VoidDelegate callBack)
        {
            this.filterIndex = filterIndex;
            this.selectIndex = selectIndex;
            this.items = items;
            this.type = type;
            this.callBack = callBack;
        }
    }

    /// <summary>The picker's current opening.</summary>
    public Selection selection;

    public BagSelectMediator() : base(MEDIATOR_NAME)
    {
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_BAG_MULTI_SELECT);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_BAG_MULTI_SELECT:
                selection = notification.Body as Selection;
                break;
        }
    }
}
