using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// Mediator of the chat screen (OPEN_CHAT). The first opening builds the view and starts its
/// ChatServer, which signs in to the chat service and enters the world and guild rooms. A text goes
/// out, its banned words masked by the word filter, as "role id&amp;text", with "&amp;guild id"
/// added in the guild channel, the form that ChatRenderItem and ChatRenderView read back.
/// </summary>
public class ChatMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ChatMediator";
    public ChatView view;
    private ChatView.Tab tab = ChatView.Tab.world;

    public ChatMediator() : base(MEDIATOR_NAME)
    {
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        List<string> list = new List<string>();
        list.Add(PureMVCConst.OPEN_CHAT);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case PureMVCConst.OPEN_CHAT:
                OpenView();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("ChatView", UITool.PanelType.Center);
        baseView = view = new ChatView(go);
        base.Init();
        view.chatServer.InitServer();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "Btn_World":
                SetChannel(ChatView.Tab.world);
                break;
            case "Btn_Guild":
                SetChannel(ChatView.Tab.guild);
                break;
            case "Btn_Send":
                SendText();
                break;
        }
    }

    private void SetChannel(ChatView.Tab value)
    {
        tab = value;
        view.chatServer.setChannel(value);
    }

    private void SendText()
    {
        string text = UIDataManager.Instance.role._id + "&" + DordeFen.TextFilter.FilterForStr(view.input.value);
        if (tab == ChatView.Tab.guild && UIDataManager.Instance.sociatyConfig != null)
        {
            text += "&" + UIDataManager.Instance.sociatyConfig._id;
        }
        view.chatServer.SendTxtMsg(text);
        view.input.value = string.Empty;
    }
}
