using UnityEngine;

/// <summary>
/// A view over a GameObject of a screen: InitStatic finds its widgets, AddEvent hooks their clicks.
/// </summary>
public class BaseView
{
    public GameObject cachedGO;
    public Transform mTrans;

    public BaseView(GameObject go)
    {
        cachedGO = go;
        mTrans = go.transform;
        InitStatic();
        AddEvent();
    }

    public bool show
    {
        get { return cachedGO != null && cachedGO.activeSelf; }
    }

    protected virtual void InitStatic()
    {
    }

    protected virtual void AddEvent()
    {
    }

    public virtual void Show(bool isShow)
    {
        if (cachedGO != null)
        {
            cachedGO.SetActive(isShow);
        }
    }

    public virtual void Update()
    {
    }
}
