using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story dialog of the battles: it plays the dialog sets of DataSource.DiaList in turn from set
/// "1000", one line (speaker, head, text) per click. When a set ends the battle goes on, with the
/// skills usable, as when there is no set to play.
/// </summary>
public class DialogView : BaseView
{
    private const int FirstDialogId = 1000;

    private static DialogView instance;
    private UILabel nameLabel;
    private UILabel messageLabel;
    private UITexture head;
    private int dialogId = FirstDialogId;
    private List<DialogConfig> lines;
    private int lineIndex;

    public DialogView(GameObject go) : base(go)
    {
    }

    public static DialogView Instance
    {
        get
        {
            if (instance == null || instance.cachedGO == null)
            {
                instance = new DialogView(UITool.FindUIGameObject("DialogView", UITool.PanelType.Top));
                instance.Show(false);
            }
            return instance;
        }
    }

    protected override void InitStatic()
    {
        nameLabel = mTrans.Find("Name").GetComponent<UILabel>();
        messageLabel = mTrans.Find("Message").GetComponent<UILabel>();
        head = mTrans.Find("Head").GetComponent<UITexture>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(cachedGO).onClick = OnNext;
    }

    /// <summary>Whether the next dialog set is there to play.</summary>
    public bool TryRunDialog()
    {
        return DataSource.DiaList != null && DataSource.DiaList.ContainsKey(dialogId.ToString());
    }

    public void RunDialog()
    {
        lines = DataSource.DiaList[dialogId.ToString()].DialogList;
        lineIndex = 0;
        Show(true);
        ShowLine();
    }

    private void ShowLine()
    {
        DialogConfig line = lines[lineIndex];
        nameLabel.text = line.Name;
        messageLabel.text = line.Message;
        TextureManager.Instance.cardHero.SetTexture(line.Cardid, head);
    }

    private void OnNext(GameObject source)
    {
        lineIndex++;
        if (lineIndex < lines.Count)
        {
            ShowLine();
            return;
        }
        Show(false);
        dialogId++;
        GameManager gm = GameObject.Find("_GameManager").GetComponent<GameManager>();
        gm.SetupShowGame();
        gm.SkillCanUse = true;
    }
}
