/*
 * Lets a card be dragged between embattle slots through NGUI drag events. OnDragStart claims the
 * touch and moves the card under the drag root, OnDrag moves it, and OnDragEnd reparents it to the
 * container under the pointer or back to its previous parent. The protected hooks update
 * UiEmbattle's drag state, remove the card from its MyUiGrid when the drag starts and re-sort the
 * grid on release. A guide step instead forces the card into Row1.
 */
using UnityEngine;
using System.Collections;

public class MyDragDrop : MonoBehaviour
{
    public enum MyRestriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold,
    }

    public MyRestriction Restriction = MyRestriction.None;

    CardItem _cardItem;
    public Transform Bag;
    private UiEmbattle _uiEmbattle;

    protected Transform mTrans;
    public Transform mParent;
    public bool OutRow;
    protected Collider mCollider;
    protected UIRoot mRoot;
    protected MyUiGrid mGrid;
    /// <summary>
    /// Real time of the last press; PressAndHold uses it to require a one-second hold before
    /// dragging.
    /// </summary>
    protected float mPressTime = 0f;

    protected UIDragScrollView mDragScrollView;
    /// <summary>
    /// int.MinValue means no touch owns a drag. Any other value is the touch that started it, and
    /// events from other touches are ignored.
    /// </summary>
    protected int mTouchID = int.MinValue;

    protected virtual void Start()
    {
        _cardItem = GetComponent<CardItem>();
        _uiEmbattle = NGUITools.FindInParents<UiEmbattle>(transform.parent);
        Bag = GameObject.FindGameObjectWithTag("Bag").transform;
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mDragScrollView = GetComponent<UIDragScrollView>();

    }

    void OnPress(bool isPressed)
    {
        if (isPressed) mPressTime = RealTime.time;
    }

    void OnDragStart()
    {
        if (!enabled || mTouchID != int.MinValue) return;

        if (Restriction != MyRestriction.None)
        {
            if (Restriction == MyRestriction.Horizontal)
            {
                Vector2 totalDelta = UICamera.currentTouch.totalDelta;
                // For example, a total delta of (10, 3) starts a horizontal drag and (3, 10) does
                // not; equal magnitudes pass. Vertical is the mirror case.
                if (Mathf.Abs(totalDelta.x) < Mathf.Abs(totalDelta.y)) return;
            }
            else if (Restriction == MyRestriction.Vertical)
            {
                Vector2 totalDelta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y)) return;
            }
            else if (Restriction == MyRestriction.PressAndHold)
            {
                // For example, a card pressed at 5.0 s refuses a drag starting at 5.6 s and
                // accepts one at 6.0 s or later.
                if (mPressTime + 1f > RealTime.time) return;
            }
        }

        if (mDragScrollView != null) mDragScrollView.enabled = false;
        // With its collider off, the card no longer blocks raycasts, so UICamera.hoveredObject
        // reports the surface beneath it on release.
        if (mCollider != null) mCollider.enabled = false;

        mTouchID = UICamera.currentTouchID;
        mParent = mTrans.parent;
        // Both lookups use the original parent before the card is moved. OnDrag needs mRoot to
        // scale deltas.
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid = NGUITools.FindInParents<MyUiGrid>(mParent);

        if (UIDragDropRoot.root != null)
        {
            mTrans.parent = UIDragDropRoot.root;
        }


        Vector3 pos = mTrans.localPosition;
        pos.z = 0f;
        mTrans.localPosition = pos;
        NGUITools.MarkParentAsChanged(gameObject);

        OnDragDropStart();
    }

    void OnDrag(Vector2 delta)
    {
        if (!enabled || mTouchID != UICamera.currentTouchID) return;
        // Screen-pixel deltas are multiplied by pixelSizeAdjustment to give local units under the
        // UI root.
        OnDragDropMove((Vector3)delta * mRoot.pixelSizeAdjustment);
    }


    void OnDragEnd()
    {
        if (!enabled || mTouchID != UICamera.currentTouchID) return;

        // The touch is released before the hooks run, so a new drag can start from within them.
        mTouchID = int.MinValue;

        if (mCollider != null) mCollider.enabled = true;

        OnDragDropRelease(UICamera.hoveredObject);

        // The grid is looked up again from the new parent, so DoInRow re-sorts the grid the card
        // landed in. A drop outside any grid leaves mGrid null.
        mParent = mTrans.parent;
        mGrid = NGUITools.FindInParents<MyUiGrid>(mParent);

        if (mDragScrollView != null) mDragScrollView.enabled = true;
        NGUITools.MarkParentAsChanged(gameObject);
        OnDragDropEnd();
    }

    protected virtual void OnDragDropStart()
    {
        CardItem.SetOff();
        _uiEmbattle.Draging = true;
        _uiEmbattle.DragObj = gameObject;
        _uiEmbattle.SelectCard(gameObject.GetComponent<CardItem>(),true);
        if (mGrid != null)
        {
            mGrid.ItemRemove(gameObject);
            mGrid.ReSort_Null(false);           
        }
    }

    protected virtual void OnDragDropMove(Vector3 delta)
    {
        mTrans.localPosition += delta; 
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

        if (container != null)
        {
            mTrans.parent = container.reparentTarget;
            OutRow = false;
        }
        else
        {
            mTrans.parent = mParent;
            OutRow = false;
        }
    }

    protected virtual void OnDragDropEnd()
    {
        // During BATTLE_Step7 or local guide step 4, the drop target is overridden. The card is
        // re-sorted into Row1 and, when newguide is off, dragging is re-enabled on every card in
        // CardItem.CList, and the rest of the method is skipped.
        if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step7 || UIDataManager.Instance.localGuideStep == 4)
	    {
	        NewGuildManager.Instance.removeGuild(_uiEmbattle.gameObject, true);
	        mGrid = _uiEmbattle.Row1;
	        mGrid.ReSort_Auto(gameObject, false);
	        _uiEmbattle.SetSeatsEffect();
	        _uiEmbattle.Guide8.SetActive(false);
            if (!DataSource.newguide)
            {
                foreach (var cardItem in CardItem.CList)
                {
                    cardItem.GetComponent<MyDragDrop>().enabled = true;
                }
            }
            return;
	    }
        else
        {
            if (_uiEmbattle.Guide8.activeSelf)
            {
                _uiEmbattle.Guide8.SetActive(false);
            }      
        }

        if(!DataSource.XinShouStep1Finish)
        {
            DataSource.XinShouStep1Finish = true;
        }
        if (OutRow)
        {
            DoOutRow();
        }
        else
        {
            DoInRow();
        }

    }

    void DoOutRow()
    {
    }

    void DoInRow()
    {
        // Drag state is cleared before the null-grid check, so it is reset even when the card
        // landed outside a grid.
        _uiEmbattle.Draging = false;
        _uiEmbattle.DragObj = null;
        if(mGrid == null)
        {
            return;
        }
        mGrid.ReSort_BasePos(gameObject, false);
        _uiEmbattle.SetSeatsEffect();
        _uiEmbattle.CheckWarningTips();
        // mParent now holds the parent after release. Its current local position is re-applied
        // every frame until CloseIE runs.
        StartCoroutine(Reset(mParent,mParent.transform.localPosition));
    }

    IEnumerator Reset(Transform owner, Vector3 position)
    {
        // The loop below never ends on its own. CloseIE, 0.3 s later, stops it along with every
        // other coroutine on this component.
        Invoke("CloseIE",0.3f);
        while (true)
        {
            owner.localPosition = position;
            yield return null;
        }
    }

    void CloseIE()
    {
        StopAllCoroutines();
    }
}
