/*
 * Lays out chat rows for the world and guild tabs in one scrolling panel. RenderMsg builds a row
 * from the hidden prefab for each message and files it under a tab picked from the receiver id. It
 * keeps at most MaxCount rows per tab and destroys the oldest past that. Sort then stacks the
 * shown tab's rows from top to bottom, and ScrollToBottom tweens the panel and its clip offset
 * together so new rows come into view. setChannel hides the old tab's rows before laying out the
 * new tab.
 */
using System;
using System.Collections.Generic;
using gotye;
using UnityEngine;

public class ChatRenderView : BaseView
{

    /// <summary>
    /// Per-tab row cap; the 51st row evicts the oldest.
    /// </summary>
    private const int MaxCount = 50;
    private const int moveDis = 53;//每一个item移动的距离

    public GameObject Itemprefap;
    public GameObject Parent;
    public UIPanel chatPanel;

    /// <summary>
    /// Rows per tab in arrival order; index 0 is the oldest and is laid out at the top.
    /// </summary>
    public Dictionary<ChatView.Tab, List<ChatRenderItem>> GameObjDic;

    private ChatView.Tab curtab;

    private Dictionary<ChatView.Tab, List<GotyeMessage>> MessageDic;//聊天数据

    private UIScrollView srollView;

    /// <summary>
    /// Receiver id of the shown tab; setChannel sets it, and it starts at the world key.
    /// </summary>
    private int CurKey;


    public ChatRenderView(GameObject go)
        : base(go)
    {
        GameObjDic = new Dictionary<ChatView.Tab, List<ChatRenderItem>>();
        MessageDic = new Dictionary<ChatView.Tab, List<GotyeMessage>>();
        CurKey = ChatServer.WorldKey;
    }

    protected override void InitStatic()
    {
        Itemprefap =  mTrans.Find("Item").gameObject;
        Itemprefap.SetActive(false);
        Parent =  mTrans.Find("ItemRoot").gameObject; 

        srollView = mTrans.GetComponent<UIScrollView>();
        chatPanel = mTrans.GetComponent<UIPanel>();
    }

    protected override void AddEvent()
    {
    }

    /// <summary>
    /// 添加新的聊天消息
    /// </summary>
    /// <param name="message"></param>
    public void AddMsg(GotyeMessage message)
    {
        RenderMsg(message);
    }

    /// <summary>
    /// This is a field, so a receiver id that matches neither key leaves the tab from the previous
    /// message in place.
    /// </summary>
    ChatView.Tab recTab;

    /// <summary>
    /// 渲染消息
    /// </summary>
    /// <param name="message"></param>

    private void RenderMsg(GotyeMessage message)
    {
        Log.Cly("收到聊天消息:"+message.Text+" "+message.Receiver.ID);
        int key = (int)message.Receiver.ID;

        string[] txt = message.Text.Split('&');

        // A guild message whose third '&' field differs from the player's guild id is dropped
        // before any row is made. Messages with fewer than three fields pass through.
        if (key == ChatServer.GuildKey && UIDataManager.Instance.sociatyConfig != null && txt.Length > 2)
        {

            if (txt[2] != UIDataManager.Instance.sociatyConfig._id)
            {
                return;
            }
        }

        //生成render
        ChatRenderItem chatItem = new ChatRenderItem(GameObject.Instantiate(Itemprefap));
        chatItem.SerVo(message);
        UITool.AddChild(chatItem.cachedGO, Parent);
        // Rows for other tabs start hidden; Sort later activates every row of the shown tab.
        bool needShow = CurKey == (int)message.Receiver.ID;
        chatItem.cachedGO.SetActive(needShow);
        if (key == ChatServer.WorldKey)
        {
            recTab = ChatView.Tab.world;
        }
        else if (key == ChatServer.GuildKey)
        {
            recTab = ChatView.Tab.guild;
        }

        if (!GameObjDic.ContainsKey(recTab))
        {
            //不存在
            var item = new List<ChatRenderItem>();
            item.Add(chatItem);
            GameObjDic.Add(recTab, item);
        }
        else
        {
            var item = GameObjDic[recTab];
            item.Add(chatItem);
            // Eviction runs only after adding, so a list stays at 50 rows.
            if (item.Count > MaxCount)
            {
                //删除第一条
                var removechatItem = item[0];
                item.RemoveAt(0);
                removechatItem.Remove();
            }
            GameObjDic[recTab] = item;
        }

        Sort();

        // The six-row threshold matches the "- 6" in ScrollToBottom: up to six rows need no
        // scrolling. Only a row of the shown tab moves the panel.
        if (recTab == curtab && !srollView.isDragging && GameObjDic[recTab].Count > 6)
        {
            ScrollToBottom();
        }

        // The first row in the shown tab puts the panel back at its starting position and clip
        // offset.
        if (recTab == curtab && GameObjDic[recTab].Count == 1)
        {
            chatPanel.transform.localPosition = new Vector3(-9, -207.5f, -27);
            chatPanel.clipOffset = new Vector2(0, 150.5f);
        }

    }

    /// <summary>
    /// 滑动到底部
    /// </summary>
    private void ScrollToBottom()
    {
        if (!GameObjDic.ContainsKey(curtab)) return;
        var list = GameObjDic[curtab];

        // Only rows past the first six add to the move. With 10 rows the move is 4 × 53 = 212, so
        // the panel tweens to y 4 and the clip offset to 150.7 − 212 = −61.3, both over 0.4 s.
        var moveY = (list.Count - 6) * moveDis;

        var destY = -208f + moveY;
        LeanTween.moveLocalY(mTrans.gameObject, destY, 0.4f);

        var destroptY = 150.7f;
        var srcroptY = mTrans.GetComponent<UIPanel>().clipOffset.y;
        // The clip offset moves by the same amount as the panel, in the opposite direction.
        LeanTween.value(mTrans.gameObject, SetClipOffsetY, srcroptY, destroptY - moveY, 0.4f);
    }

    void SetClipOffsetY(float val)
    {
        mTrans.GetComponent<UIPanel>().clipOffset = new Vector2(0, val);
    }

    /// <summary>
    /// 从上到下依次排序
    /// </summary>
    private void Sort()
    {
        if (!GameObjDic.ContainsKey(curtab)) return;
        var list = GameObjDic[curtab];
        int count = 0;
        bool isbg = true;
        // Row backgrounds alternate, shown on the first row and then on every second row.
        foreach (var item in list)
        {
            item.cachedGO.SetActive(true);
            item.NeedShowBg = isbg;
            isbg = !isbg;
            // Rows are spaced by moveDis (53), the distance ScrollToBottom moves per row. Row 0
            // sits at y 366 and row 3 at 207.
            item.cachedGO.transform.localPosition = new Vector3(0, 366 - count * moveDis, 0);
            count++;

        }
    }

    /// <summary>
    /// 设置显示信道
    /// </summary>
    /// <param name="tab"></param>
    public void setChannel(ChatView.Tab tab)
    {
        // Returns early for the current tab, so reselecting it keeps the scroll position.
        if (curtab == tab)
            return;
        switch (tab)
        {
            case ChatView.Tab.world:
                CurKey = ChatServer.WorldKey;
                break;
            case ChatView.Tab.guild:
                CurKey = ChatServer.GuildKey;
                break;
        }

        // Old tab rows are hidden before curtab changes, because Sort touches only the new tab's
        // list.
        if (GameObjDic.ContainsKey(curtab))
        {
            var list = GameObjDic[curtab];
            if (list != null)
            {
                foreach (var item in list)
                {
                    item.cachedGO.SetActive(false);

                }
            }
        }
        curtab = tab;
        Sort();
        srollView.ResetPosition();
    }

}
