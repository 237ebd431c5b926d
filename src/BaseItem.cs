/*
 * Entry of a list over its GameObject: the base constructor finds the UIToggle and hooks the click
 * before UpdateItemVO stores the first value object; ResetItemVO swaps it later, and a click hands
 * the entry itself to onClick.
 */
using UnityEngine;

/// <summary>
/// One entry of a list: it shows its value object and reports a click on itself.
/// </summary>
public class BaseItem : BaseView
{
    public object itemVO;
    public int voIndex;
    public ItemDelegate onClick;
    protected UIToggle toggle;

    public BaseItem(GameObject go, object itemVO) : base(go)
    {
        UpdateItemVO(itemVO);
    }

    public bool toggleValue
    {
        // Without a UIToggle the entry reads as unpicked, and setting it does nothing.
        get { return toggle != null && toggle.value; }
        set
        {
            if (toggle != null)
            {
                toggle.value = value;
            }
        }
    }

    public bool toggleEnabled
    {
        set
        {
            if (toggle != null)
            {
                toggle.enabled = value;
            }
        }
    }

    protected override void InitStatic()
    {
        toggle = cachedGO.GetComponent<UIToggle>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(cachedGO).onClick = OnItemClicked;
    }

    private void OnItemClicked(GameObject source)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

    public void ResetItemVO(object vo)
    {
        UpdateItemVO(vo);
    }

    protected virtual void UpdateItemVO(object vo)
    {
        // A null value object marks an empty slot, which the bag picker fills.
        itemVO = vo;
        Update();
    }
}
