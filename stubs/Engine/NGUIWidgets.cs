// Stand-in for NGUI (widgets and layout): UIRect, UIWidget, UILabel, UISprite, UIAtlas, UITexture, UIPanel, UIRoot, UIGrid, UIScrollView, drag and drop parts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha and anchoring.</summary>
public abstract class UIRect : MonoBehaviour
{
    public Transform anchorTarget;
    public int leftAnchorOffset, bottomAnchorOffset, rightAnchorOffset, topAnchorOffset;

    public abstract float alpha { get; set; }
    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }

    /// <summary>Anchors the four edges to the target with the given pixel offsets.</summary>
    public virtual void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go == null ? null : go.transform;
        leftAnchorOffset = left;
        bottomAnchorOffset = bottom;
        rightAnchorOffset = right;
        topAnchorOffset = top;
        UpdateAnchors();
    }

    public virtual void UpdateAnchors() { }
}

/// <summary>A widget keeps its colour, alpha, size, depth and pivot.</summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Math.Max(value, minWidth);
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Math.Max(Mathf.RoundToInt(mWidth / aspectRatio), minHeight);
        }
    }
    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Math.Max(value, minHeight);
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Math.Max(Mathf.RoundToInt(mHeight * aspectRatio), minWidth);
        }
    }
    /// <summary>The anchored edges follow the target: its size plus the offsets, centred on it.</summary>
    public override void UpdateAnchors()
    {
        if (anchorTarget == null) return;
        var target = NGUITools.Existing<UIWidget>(anchorTarget.gameObject);
        int tw = target == null ? 0 : target.width, th = target == null ? 0 : target.height;
        width = tw + rightAnchorOffset - leftAnchorOffset;
        height = th + topAnchorOffset - bottomAnchorOffset;
        // NGUI places each edge against the matching edge of the target's corners, such as a
        // widget's pivoted rectangle or a panel's clip region. This stub takes the size only from
        // a UIWidget on the target, and a panel or bare transform gives 0. It then centres on the
        // target's transform as if the target's pivot were Center.
        transform.position = anchorTarget.TransformPoint(new Vector3((leftAnchorOffset + rightAnchorOffset) * 0.5f, (bottomAnchorOffset + topAnchorOffset) * 0.5f, 0f));
    }

    /// <summary>Snaps the position to whole pixels (sprites and textures also take their art's size).</summary>
    public virtual void MakePixelPerfect()
    {
        var p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIAtlas : MonoBehaviour { }

/// <summary>
/// This stub does not override MakePixelPerfect, so a sprite only has its position rounded and
/// keeps its size. NGUI's UISprite also resizes to the sprite's dimensions in the atlas.
/// </summary>
public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName = "";
    [SerializeField] private float mFillAmount = 1f;
    public Type type = Type.Simple;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    [SerializeField] private Texture mTexture;
    public Material material;

    public Texture mainTexture { get { return mTexture ?? (material == null ? null : material.mainTexture); } set { mTexture = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        var tex = mainTexture;
        if (tex != null && tex.width > 0 && tex.height > 0) { mWidth = tex.width; mHeight = tex.height; }
    }
}

/// <summary>A panel: alpha, depth and its clip region (base region and offset).</summary>
public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;
    [SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    public int sortingOrder;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }

    /// <summary>
    /// This body is empty in this stub. NGUI's Refresh rebuilds the panel's draw calls.
    /// </summary>
    public void Refresh() { }
}

/// <summary>The UI root: its scaling settings (nothing is scaled on screen here).</summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            if (scalingStyle != Scaling.Flexible) return manualHeight;
            return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
        }
    }

    public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

    public float GetPixelSizeAdjustment(int height)
    {
        height = Math.Max(2, height);
        if (scalingStyle != Scaling.Flexible) return (float)activeHeight / height;
        if (height < minimumHeight) return (float)minimumHeight / height;
        if (height > maximumHeight) return (float)maximumHeight / height;
        return 1f;
    }

}

/// <summary>Lays its (active) children out in rows or columns of cells.</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    [NonSerialized] public OnReposition onReposition;
    [NonSerialized] public Comparison<Transform> onCustomSort;

    protected bool mReposition;
    protected bool mInitDone;


    protected virtual void Init() { mInitDone = true; }

    protected virtual void Start()
    {
        if (!mInitDone) Init();
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    /// <summary>The children in layout order: active ones only when hideInactive, sorted as set.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || (t != null && NGUITools.GetActive(t.gameObject))) list.Add(t);
        if (sorting == Sorting.None) return list;
        Comparison<Transform> cmp;
        if (sorting == Sorting.Alphabetic) cmp = SortByName;
        else if (sorting == Sorting.Horizontal) cmp = SortHorizontal;
        else if (sorting == Sorting.Vertical) cmp = SortVertical;
        else cmp = onCustomSort ?? Sort;
        return list.OrderBy(t => t, Comparer<Transform>.Create(cmp)).ToList();
    }

    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name, StringComparison.Ordinal); }
    public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
    public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }
    protected virtual int Sort(Transform a, Transform b) { return 0; }

    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        if (!mInitDone && NGUITools.GetActive(gameObject)) Init();
        mReposition = false;
        ResetPosition(GetChildList());
        if (onReposition != null) onReposition();
    }

    protected void ResetPosition(List<Transform> list)
    {
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (var t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (pivot == UIWidget.Pivot.TopLeft) return;
        var po = PivotOffset(pivot);
        float fx, fy;
        if (arrangement == Arrangement.Horizontal)
        {
            fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
            fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
        }
        else
        {
            fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
            fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
        }
        foreach (var t in list)
        {
            var p = t.localPosition;
            t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
        }
    }

    /// <summary>NGUIMath.GetPivotOffset: 0..1 from the left and from the bottom.</summary>
    internal static Vector2 PivotOffset(UIWidget.Pivot pv)
    {
        var v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }
}

/// <summary>A scrolled panel. Nothing is dragged here: the start position stands for drag amount 0 (the
/// top left of the content); the range is the widgets' extent beyond the clip region.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    /// <summary>Unrestricted by default here, as no prefab sets it.</summary>
    public Movement movement = Movement.Unrestricted;

    private bool mStartKnown;
    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// This is always false in this stub. NGUI reports true while a press on the scroll view has
    /// started a drag.
    /// </summary>
    public bool isDragging { get { return false; } }
    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    void Awake() { RememberStart(); }

    private void RememberStart()
    {
        if (mStartKnown) return;
        mStartKnown = true;
        mStartPosition = transform.localPosition;
        var p = panel;
        mStartClipOffset = p == null ? Vector2.zero : p.clipOffset;
    }

    /// <summary>Moves the content and shifts the clip offset the other way, so the clip stays in place.</summary>
    public void MoveRelative(Vector3 relative)
    {
        RememberStart();
        transform.localPosition += relative;
        var p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    public void ResetPosition() { SetDragAmount(0f, 0f, false); }

    /// <summary>0..1 across the content on each axis that can move (y = 1 is the bottom).</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        // updateScrollbars is ignored in this stub. NGUI refreshes the attached scroll bars when
        // it is true.
        RememberStart();
        var p = panel;
        var size = ContentSize();
        float rangeX = p == null ? 0f : Math.Max(0f, size.x - p.baseClipRegion.z);
        float rangeY = p == null ? 0f : Math.Max(0f, size.y - p.baseClipRegion.w);
        var target = mStartPosition;
        if (canMoveHorizontally) target.x -= Mathf.Clamp01(x) * rangeX;
        if (canMoveVertically) target.y += Mathf.Clamp01(y) * rangeY;
        MoveRelative(target - transform.localPosition);
        if (p != null) p.clipOffset = mStartClipOffset - (Vector2)(target - mStartPosition);
    }

    /// <summary>The extent of the active widgets below, in this object's space.</summary>
    private Vector2 ContentSize()
    {
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (var w in GetComponentsInChildren<UIWidget>(false))
        {
            if (w.gameObject == gameObject || !w.enabled) continue;
            var po = UIGrid.PivotOffset(w.pivot);
            var a = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(-po.x * w.width, -po.y * w.height, 0f)));
            var b = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3((1f - po.x) * w.width, (1f - po.y) * w.height, 0f)));
            if (!any) { min = a; max = a; any = true; }
            min = new Vector3(Math.Min(min.x, Math.Min(a.x, b.x)), Math.Min(min.y, Math.Min(a.y, b.y)), 0f);
            max = new Vector3(Math.Max(max.x, Math.Max(a.x, b.x)), Math.Max(max.y, Math.Max(a.y, b.y)), 0f);
        }
        return any ? new Vector2(max.x - min.x, max.y - min.y) : Vector2.zero;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget;
    protected virtual void Awake() { if (reparentTarget == null) reparentTarget = transform; }
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;
    void OnEnable() { root = transform; }
    void OnDisable() { if (root == transform) root = null; }
}
