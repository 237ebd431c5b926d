/*
 * A single message box, found on the top panel when first needed and hidden until Show is called.
 * Show stores the callback and fills the labels; a click on either button hides the box and
 * answers the stored callback once, with true for OK and false for Cancel.
 */
using UnityEngine;

/// <summary>
/// The message box: a title, a text and an OK and a Cancel button whose click answers the callback
/// with true or false.
/// </summary>
public class MsgBox : BaseView
{
    private static MsgBox instance;
    private UILabel title;
    private UILabel content;
    private UILabel okLabel;
    private UILabel cancelLabel;
    private GameObject okBtn;
    private GameObject cancelBtn;
    private BoolDelegate callBack;

    public MsgBox(GameObject go) : base(go)
    {
    }

    public static MsgBox Instance
    {
        get
        {
            // The box is built again when its scene object has been destroyed, so cachedGO reads
            // as null.
            if (instance == null || instance.cachedGO == null)
            {
                instance = new MsgBox(UITool.FindUIGameObject("MsgBox", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }

    protected override void InitStatic()
    {
        title = mTrans.Find("Title").GetComponent<UILabel>();
        content = mTrans.Find("Content").GetComponent<UILabel>();
        okBtn = mTrans.Find("Btn_Ok").gameObject;
        cancelBtn = mTrans.Find("Btn_Cancel").gameObject;
        okLabel = mTrans.Find("Btn_Ok/Label").GetComponent<UILabel>();
        cancelLabel = mTrans.Find("Btn_Cancel/Label").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(okBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(cancelBtn).onClick = OnBtnClicked;
    }

    /// <summary>
    /// By default the Cancel button is hidden, which leaves a box with only OK.
    /// </summary>
    public void Show(BoolDelegate callBack, string title, string content, string okText, string cancelText = "", bool showCancel = false)
    {
        this.callBack = callBack;
        this.title.text = title;
        this.content.text = content;
        okLabel.text = okText;
        cancelLabel.text = cancelText;
        cancelBtn.SetActive(showCancel);
        Show(true);
    }

    private void OnBtnClicked(GameObject source)
    {
        Show(false);
        // The callback is cleared before it runs, so a callback that opens the box again keeps its
        // new callback.
        BoolDelegate answer = callBack;
        callBack = null;
        if (answer != null)
        {
            answer(source == okBtn);
        }
    }
}
