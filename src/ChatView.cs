using UnityEngine;

/// <summary>
/// The chat screen; Tab names its channels, each with its own room and message list. Its object
/// carries the ChatServer that talks to the chat service and fills the message panel
/// (Sprite_Bg/Panel); the buttons pass their names on to the mediator.
/// </summary>
public class ChatView : BasePanel
{
    public enum Tab
    {
        world,
        guild,
    }

    public StringDelegate onClickBtn;
    public ChatServer chatServer;
    public UIInput input;

    private GameObject closeBtn;
    private GameObject worldBtn;
    private GameObject guildBtn;
    private GameObject sendBtn;

    public ChatView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        chatServer = cachedGO.GetComponent<ChatServer>();
        closeBtn = mTrans.Find("Sprite_Bg/Btn_Close").gameObject;
        worldBtn = mTrans.Find("Sprite_Bg/Btn_World").gameObject;
        guildBtn = mTrans.Find("Sprite_Bg/Btn_Guild").gameObject;
        sendBtn = mTrans.Find("Sprite_Bg/Btn_Send").gameObject;
        input = mTrans.Find("Sprite_Bg/Input").GetComponent<UIInput>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(worldBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(guildBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(sendBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }
}
