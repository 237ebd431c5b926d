/*
 * One chat row built on an instance of the row prefab. InitStatic finds the child widgets by path,
 * and AddEvent hooks the voice bubble to playback and the name button to a friend-invite prompt.
 * SerVo must run before either click, since both handlers read the stored message. It lays the row
 * out for text or audio and keeps the sender's role id, which it takes from the text.
 */
using gotye;
using DordeFen;
using UnityEngine;
using System;


public class ChatRenderItem : BaseView {
    public UILabel ContentLab;
    public UISprite VoiceBg;
    public UISprite Bg;
    public UILabel TimeLab;
    public UISprite Point;

    public GameObject VoiceBgObj;

    public GameObject NameBtn;
    public UISprite NameBtnUISprite;

    private GotyeMessage VO;

    /// <summary>
    /// First '&amp;' field of a text message; SerVo sets it only for text messages.
    /// </summary>
    private string RoleId;

    public ChatRenderItem(GameObject go)
        : base(go) {
    }

    protected override void InitStatic() {
        ContentLab = mTrans.Find("ContentLab").GetComponent<UILabel>();
        TimeLab = mTrans.Find("TimeLab").GetComponent<UILabel>();
        VoiceBgObj = mTrans.Find("VoiceBg").gameObject;
        VoiceBg = mTrans.Find("VoiceBg").GetComponent<UISprite>();
        Bg = mTrans.Find("Bg").GetComponent<UISprite>();
        Point = mTrans.Find("TimeLab/Point").GetComponent<UISprite>();
        NameBtn = mTrans.Find("ContentLab/NameBtn").gameObject;
        NameBtnUISprite = mTrans.Find("ContentLab/NameBtn").GetComponent<UISprite>();
    }

    protected override void AddEvent() {
        MouseClickEvent.Get(VoiceBgObj).onClick = PlaySound;
        MouseClickEvent.Get(NameBtn).onClick = AddFriend;
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="parame"></param>
    private void PlaySound(GameObject parame) {
        GotyeAPI api = GotyeAPI.GetInstance();
        api.StopPlay();
        api.PlayMessage(VO);
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    /// <param name="parame"></param>
    private void AddFriend(GameObject parame) {
       
            // An audio row only shows a notice. For other messages the confirm box opens only when
            // the stored role id differs from the player's own, so tapping one's own name does
            // nothing.
            if (VO.Type == GotyeMessageType.Audio)
            {
                UITool.ShowFloatMsg(Localization.Get("语音消息无法添加好友"));
            }
            else if(RoleId != UIDataManager.Instance.role._id)
            MsgBox.Instance.Show(SureHandler, string.Empty, string.Format(Localization.Get("确定添加{0}为好友"), VO.Sender.Name), Localization.Get("确定"), Localization.Get("取消"), true);
    }

    private void SureHandler(bool parame)
    {
        // The invite goes out only when the box is confirmed; the callback just shows a sent
        // notice.
        if(parame)
        Cmds1.SendInvite(RoleId, (data) =>
        {
            UITool.ShowFloatMsg(Localization.Get("请求已经发送"));
        });
    }

    public void SerVo(GotyeMessage message)
    {
        VO = message;
        if (message.Type == GotyeMessageType.Text)
        {
            // Text is split on '&': 'abc&hello' gives role id 'abc' and shows 'Name:hello'. With
            // no '&' the whole text becomes both the role id and the shown body.
            string[] text = message.Text.Split('&');
            RoleId = text[0];
            ContentLab.text = message.Sender.Name + ":" + (text.Length > 1 ? text[1] : message.Text);
            VoiceBg.alpha = Point.alpha = TimeLab.alpha = 0;
            // Name button width is 30 per character, so a 4-character name gives 120.
            NameBtnUISprite.width = message.Sender.Name.Length*30;
            NameBtnUISprite.MakePixelPerfect();
        }
        else if (message.Type == GotyeMessageType.Audio)
        {
            ContentLab.text = message.Sender.Name + ":" + "";
            // The bubble sits 5 units right of the label's end, and the duration label sits 5
            // units right of the bubble.
            VoiceBg.transform.localPosition = new Vector3(ContentLab.transform.localPosition.x + ContentLab.width + 5, 0, 0);
            //时长
            var lengh = (float)(message.Media.Duration) /(float) ChatServer.MaxMediaDuration;
            // Width scales with duration against MaxMediaDuration: 10000 ms of 20000 gives 0.5, or
            // 300 of a 600 maximum. TimeLab shows whole seconds, so 10500 ms reads '10s'.
            VoiceBg.width = (int)(600 * (lengh));
            TimeLab.text = ((message.Media.Duration) / 1000) + "s";
            TimeLab.transform.localPosition = new Vector3(VoiceBg.transform.localPosition.x + VoiceBg.width + 5, TimeLab.transform.localPosition.y, 0);

            NameBtnUISprite.width = message.Sender.Name.Length * 30;
            NameBtnUISprite.MakePixelPerfect();
        }
    }

    public bool NeedShowBg
    {
        set { Bg.alpha = value ? 1 : 0; }
    }

    /// <summary>
    /// 移除item
    /// </summary>
    public void Remove()
    {
        GameObject.Destroy(cachedGO);
    }

}
