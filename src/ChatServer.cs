/*
 * Connects the game to the Gotye chat API and feeds its messages into a ChatRenderView. InitServer
 * reads the two room ids, builds the view and starts ConnectServer, which registers this object as
 * listener and logs in with the player's nick. onLogin enters the world and guild rooms, and
 * entering the world room activates its session and asks for history. History, received and sent
 * messages all pass through MessageHanlder to the view. Voice recording is gated by HasEnterRoom,
 * GetMessage and the short Limit window, and music is muted while recording or playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using gotye;
using UnityEngine;


public class ChatServer : GotyeMonoBehaviour
{
    public static string PackName = "com.example.chatgame.uc";

    public const int MaxMediaDuration = 20000; //最大发送时间 ms
    const string Key = "YOUR_GOTYE_APP_KEY";

    /// <summary>
    /// 世界信道Key
    /// </summary>
    public static int WorldKey = 750382;

    /// <summary>
    /// 公会信道Key
    /// </summary>
    public static int GuildKey = 750386;

    private GotyeRoom worldRoom;
    private GotyeRoom guidRoom;
    public GameObject ShowPanel;
    private ChatRenderView chatRenderView;
    private GotyeRoom curRoom;

    private ChatView.Tab curtab;

    /// <summary>
    /// True for the 0.1 s after recording starts; a stop in that window is deferred through
    /// StopAction.
    /// </summary>
    public bool Limit = false;

    /// <summary>
    /// Set once history has loaded; recording is refused until then.
    /// </summary>
    public bool GetMessage = false;

    public Action StopAction;

    private GotyeAPI api;
    private bool HasEnterRoom;

    /// <summary>
    /// Music volume saved before muting. Recording and playback share it, so whichever saved last
    /// is the value restored.
    /// </summary>
    private float curMusicVolue;

    /// <summary>
    /// History shown on entry is cut to this many messages.
    /// </summary>
    int MaxInitMessageNum = 8;
    void Start()
    {
        base.Start();

    }

    public void InitServer()
    {
        // Global.ChatId is read as 'world,guild', e.g. '11,22'. A non-number makes int.Parse
        // throw, and a missing second field throws on ids[1].
        if (string.IsNullOrEmpty (Global.ChatId)==false) {
            string[] ids = Global.ChatId.Split (',');
            WorldKey = int.Parse (ids [0]);
            GuildKey = int.Parse (ids [1]);

        }

        api = GotyeAPI.GetInstance();
        ShowPanel = transform.Find("Sprite_Bg/Panel").gameObject;
        chatRenderView = new ChatRenderView(ShowPanel);
        // The coroutine runs on another object's carrier, not on this component.
        StatisticsManager.carrier.StartCoroutine(ConnectServer());
    }

    #region 连接服务

    public IEnumerator ConnectServer()
    {
        yield return null;
        Log.Cly("初始化服务..:"+PackName);
        api.AddListener(this);
        api.Logout();
        GotyeStatusCode result = api.Login(UIDataManager.Instance.role.Nick);
        
        Log.Cly("GotyeStatusCode result:" + result);
        
    }


    public override void onLogin(GotyeStatusCode code, GotyeUser user)
    {
   
     StatisticsManager.carrier.StopCoroutine(ConnectServer());
        Log.Cly("登陆回调:" + code);
        // Both rooms are entered whatever the login code. curRoom starts on the world room, so
        // text sent before any tab change goes there.
        worldRoom = new GotyeRoom(WorldKey);
        
        curRoom = worldRoom;
        
        guidRoom = new GotyeRoom(GuildKey);
        api.EnterRoom(worldRoom);
       
        api.EnterRoom(guidRoom);
    }

    public override void onEnterRoom(GotyeStatusCode code, GotyeRoom room)
    {
        // Set on entry to either room, so sending can start once the guild room alone has been
        // entered.
        HasEnterRoom = true;
        Log.Cly("onEnterRoom:" + room.ID);
        // Only entering the world room fetches history.
        if (room.ID == WorldKey)
        {
            api.ActiveSession(worldRoom);
            getHistoryMessage();
        }
    }

    #endregion

    #region 获取历史聊天记录

    /// <summary>
    /// 获取历史聊天记录
    /// </summary>
    public void getHistoryMessage()
    {
        Log.Cly("获取聊天历史记录:" + worldRoom.ID);
        List<GotyeMessage> list = api.GetMessageList(worldRoom, true);        
    }

    public override void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list)
    {
        Log.Cly("获取聊天历史记录返回");
        if (code == GotyeStatusCode.CodeOK && list != null)
        {
            GetMessage = true;
            Log.Cly("聊天历史记录为" + list.Count);
            if (list.Count > MaxInitMessageNum)
            {
                // Keeps the first eight entries, then reverses them: 12 messages yield entries
                // 0–7, shown as 7 down to 0.
                list = list.GetRange(0, MaxInitMessageNum);
            }
            list.Reverse();
            foreach (var item in list)
            {
                Log.Cly(item.Text + "  text");
                MessageHanlder(item);
            }
        }
        else
        {
            Log.Cly("聊天历史记录为0");
        }
    }

    #endregion

    #region 开始，停止录音

    public override void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime)
    {
        Log.Cly("onStartTalk");
    }


    public override void onStopTalk(GotyeStatusCode code, bool isVoiceReal, GotyeMessage message)
    {
        // A finished recording is sent only when the stop succeeded and produced a message.
        if (code == GotyeStatusCode.CodeOK && message != null)
        {
            Log.Cly("onStopTalk");
            api.SendMessage(message);
        }
    }

    #endregion

    #region 下载

    public override void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message)
    {
        Log.Cly("onDownloadMessage");
    }

    #endregion

    #region 播放

    public override void onPlayStart(GotyeStatusCode code, GotyeMessage message)
    {
        Log.Cly("Playing start...");
        // Music is silenced for the clip and restored in onPlayStop.
        curMusicVolue = AudioTool.musicVolume;
        AudioTool.musicVolume = 0;
    }

    public override void onPlayStop()
    {
        Log.Cly("Playing end...");
        AudioTool.musicVolume = curMusicVolue;
    }

    #endregion

    #region 接受消息

    public override void onReceiveMessage(GotyeMessage message)
    {
        MessageHanlder(message);
    }

    #endregion

    #region 发送

    public override void onSendMessage(GotyeStatusCode code, GotyeMessage message)
    {
        Log.Cly("onSendMessage:" + code);
        // Sent messages reach the view by the same path as received ones, once delivered.
        MessageHanlder(message,code);
    }

    #endregion

    #region  Tips

    public override void onAddBlocked(GotyeStatusCode code, GotyeUser user)
    {
        
    }
    #endregion

    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="message"></param>
    /// <param name="code"></param>
    void MessageHanlder(GotyeMessage message, GotyeStatusCode code = GotyeStatusCode.CodeOK)
    {
           // A message that failed to send, or none at all, is not shown.
           if (code != GotyeStatusCode.CodeOK || message == null)
               return;
           if (message.Type == GotyeMessageType.Audio)
            {
                // A download is requested for audio messages, and the row is added right after
                // without waiting for it.
                api.DownloadMediaInMessage(message);
            }
            chatRenderView.AddMsg(message);
  
    }

    /// <summary>
    /// 发送文本消息
    /// </summary>
    /// <param name="msg"></param>
    public void SendTxtMsg(string msg)
    {
        // Text is dropped until a room has been entered.
        if (!HasEnterRoom)
        {
            return;
        }



        GotyeMessage GvoMsg = GotyeMessage.CreateTextMessage(curRoom, msg);
        api.SendMessage(GvoMsg);
    }

    public void StartVoiceMsg(GameObject tips)
    {
        if (!HasEnterRoom)
        {
            return;
        }
        if (Limit)
        {
            return;
        }

        if (!GetMessage)
        {
            Debug.Log("还没有拿到聊天记录");
            return;
        }

        // Clears any deferred stop left from an earlier press so it is not replayed.
        StopAction = null;
        StartCoroutine(LimitMinTime(tips));
    }

    public void StopVoiceMsg(GameObject tips)
    {
        if (!HasEnterRoom)
        {
            return;
        }
        // Inside the 0.1 s window the stop is saved for LimitMinTime to run. Otherwise recording
        // stops at once and the music volume and tips are restored.
        if (Limit)
        {
            StopAction = () =>
            {
                api.StopTalk();
                AudioTool.musicVolume = curMusicVolue;
                tips.SetActive(false);
            };
        }
        else
        {
            //停止录音
            api.StopTalk();
            AudioTool.musicVolume = curMusicVolue;
            tips.SetActive(false);
        }
    }

    /// <summary>
    /// Starts recording to curRoom, capped at MaxMediaDuration. It holds Limit for 0.1 s, so a
    /// quick release still stops the recording once that window ends.
    /// </summary>
    public IEnumerator LimitMinTime(GameObject tips)
    {
        Limit = true;
        tips.SetActive(true);
    
        //开始录音
        curMusicVolue = AudioTool.musicVolume;
        AudioTool.musicVolume = 0;
        api.StartTalk(curRoom, GotyeWhineMode.GotyeWhineModeDefault, false, ChatServer.MaxMediaDuration);
        yield return new WaitForSeconds(0.1f);
        Limit = false;
        if (StopAction != null)
        {
            StopAction();
        }
    }

    /// <summary>
    /// 设置显示信道
    /// </summary>
    /// <param name="tab"></param>
    /// 
    public void setChannel(ChatView.Tab tab)
    {
        // The same tab is a no-op. Otherwise the view switches and curRoom follows, so sending and
        // recording target the shown channel.
        if (curtab == tab)
            return;
        curtab = tab;
        chatRenderView.setChannel(tab);
        switch (tab)
        {
            case ChatView.Tab.world:
                curRoom = worldRoom;
                break;
            case ChatView.Tab.guild:
                curRoom = guidRoom;
                break;
        }
   
    }


}
