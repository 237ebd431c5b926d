using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolled list: one item per value, made from the template child "Item" by createItem and laid
/// out MaxPerLine to a row with Padding between them.
/// </summary>
public class ClipView : BaseView
{
    public CreateItemDelegate createItem;
    public ItemDelegate onClickItem;
    public int MaxPerLine = 1;
    public Vector2 Padding = Vector2.zero;
    public List<BaseItem> items = new List<BaseItem>();
    private GameObject template;
    private UIScrollView scrollView;

    public ClipView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        template = mTrans.Find("Item").gameObject;
        template.SetActive(false);
        scrollView = cachedGO.GetComponent<UIScrollView>();
    }

    /// <summary>0 is the top of the list, 1 the bottom.</summary>
    public float ScrollValue
    {
        set
        {
            if (scrollView != null)
            {
                scrollView.SetDragAmount(0f, value, false);
            }
        }
    }

    public void ResetAllItem<T>(List<T> list)
    {
        ResetAllItem((IList)list);
    }

    public void ResetAllItem(IList list)
    {
        int count = list == null ? 0 : list.Count;
        for (int i = 0; i < count; i++)
        {
            object vo = list[i];
            BaseItem item;
            if (i < items.Count)
            {
                item = items[i];
                item.voIndex = i;
                item.ResetItemVO(vo);
            }
            else
            {
                GameObject itemGO = Object.Instantiate(template);
                itemGO.name = "Item" + i;
                itemGO.transform.SetParent(mTrans, false);
                itemGO.SetActive(true);
                item = createItem != null ? createItem(itemGO, vo) : new BaseItem(itemGO, vo);
                // Shown again, so that what createItem sets on the item it made (such as
                // EquipGridItem.GridType) and its place in the list show from the start.
                item.voIndex = i;
                item.ResetItemVO(vo);
                item.onClick = OnClickItem;
                items.Add(item);
            }
            item.Show(true);
            int line = MaxPerLine > 0 ? MaxPerLine : 1;
            item.mTrans.localPosition = new Vector3(i % line * Padding.x, -(i / line) * Padding.y, 0f);
        }
        for (int i = count; i < items.Count; i++)
        {
            items[i].Show(false);
        }
    }

    private void OnClickItem(BaseItem item)
    {
        if (onClickItem != null)
        {
            onClickItem(item);
        }
    }

    /// <summary>Shows the items' values again.</summary>
    public void Refresh()
    {
        foreach (BaseItem item in items)
        {
            if (item.show)
            {
                item.Update();
            }
        }
    }
}
