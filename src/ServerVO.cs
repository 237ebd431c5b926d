using System.Collections.Generic;

/// <summary>
/// 服务器: one entry of the server list (Config.ServerListXml), built from the attributes of its
/// element, e.g. &lt;Server Server_id="1" name="一区" IP="http://..." ResURL="http://.../ResControl/"
/// ChatId="750382,750386" Recommend="1"/&gt;.
/// </summary>
public class ServerVO
{
    /// <summary>
    /// 服务器编号 (attribute Server_id)
    /// </summary>
    public string id;

    /// <summary>
    /// 名称
    /// </summary>
    public string name;

    /// <summary>
    /// 游戏服务器地址 (Global.ServerSource)
    /// </summary>
    public string IP;

    /// <summary>
    /// 资源地址 (ResManager.netDataPath)
    /// </summary>
    public string ResURL;

    /// <summary>
    /// 聊天Id (Global.ChatId): the chat rooms of this server, world then guild, e.g. "750382,750386"
    /// </summary>
    public string ChatId;

    /// <summary>
    /// 1 推荐
    /// </summary>
    public int Recommend;

    public ServerVO(Dictionary<string, string> dicBody)
    {
        id = dicBody["Server_id"];
        name = dicBody["name"];
        IP = dicBody["IP"];
        ResURL = dicBody["ResURL"];
        ChatId = dicBody["ChatId"];
        Recommend = int.Parse(dicBody["Recommend"]);
    }

    /// <summary>
    /// Orders servers by their number, lowest first.
    /// </summary>
    public static int Sort(ServerVO a, ServerVO b)
    {
        return int.Parse(a.id).CompareTo(int.Parse(b.id));
    }
}
