using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the card bag picker that other screens open to choose cards (OPEN_BAG_MULTI_SELECT);
/// Type says what the cards are chosen for. It opens over the screen that asks, which stays; the
/// picks fill the asking screen's empty slots, as many as there are, and its callBack runs.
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
    private BagSelectView view;

    public BagSelectMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.Second;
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
                OpenView();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("BagSelect", UITool.PanelType.Center);
        baseView = view = new BagSelectView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    /// <summary>Lists the bag but the filtered cards, the selected ones picked, up to the empty slots.</summary>
    protected override void Open()
    {
        base.Open();
        List<HeroConfig> bag = UIDataManager.Instance.Bag;
        List<HeroConfig> cards = new List<HeroConfig>();
        List<HeroConfig> picked = new List<HeroConfig>();
        for (int i = 0; i < bag.Count; i++)
        {
            if (selection.filterIndex == null || !selection.filterIndex.Contains(i))
            {
                cards.Add(bag[i]);
            }
            if (selection.selectIndex != null && selection.selectIndex.Contains(i))
            {
                picked.Add(bag[i]);
            }
        }
        view.SetData(cards, picked, selection.items.FindAll(a => a.itemVO == null).Count);
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Confirm":
                // The picks go into the empty slots in order.
                int next = 0;
                foreach (BaseItem slot in selection.items)
                {
                    if (slot.itemVO == null && next < view.picked.Count)
                    {
                        slot.ResetItemVO(view.picked[next++]);
                    }
                }
                Close();
                if (selection.callBack != null)
                {
                    selection.callBack();
                }
                break;
            case "Btn_Close":
                Close();
                break;
        }
    }
}
