public class LandeliaBuildSetting
{
    /// <summary>
    /// 支持的语言
    /// </summary>
    public enum Language
    {
        Simple,//简体中文 PackageName = "Cn",
        English,//英文 PackageName = "En",
        Vietnam,//越南人 PackageName = "Vie",
    }
    /// <summary>
    /// 登陆类型
    /// </summary>
    public enum SDKTab
    {
        /// <summary>
        /// Values are numbered by position from NULL = 0. Inserting a member shifts every later
        /// number, which matters wherever a tab is stored as an int.
        /// </summary>
        NULL,//0//A 游客 游戏直接开始游戏
        UC,//A UC游戏登陆
        ANYSDK,//B
        VIVO,//J
        TECENT,
        Zhuodong,//H
        KaiYou,
        Private,
        Suger,//C
        SugerUC,//C  //UC官方登陆
        SugerAnySDK,//C  //AnySDK代理登陆
        LiuLian,//I 流连登陆
        Simple,//D
        HaiMaAndroid,//F
        Overseas,//G
        //官网
        YunZhong,//K
        //B端活动 --腾讯应用宝预约申请区服  -- 统计新增账号登陆数
        WarOfKing,//L
        YaoJiSanGuo,//M
        //oversea
        OverSeaForEnglish,
        BeiJingHaoYou,//N
        //B端活动 --统计新增账号登陆数
        tanxianjia,//O
        //B端活动 --统计新增账号登陆数
        YiJie3899,//P
        //B端活动 --统计新增账号登陆数
        ShaoNianSanGuo,//Q
        //B端活动 --统计新增账号登陆数
        AiBei,//R
        tianxianjia2,//S
        Vietnam,
        VietnamForiBreak,
        MengShou,
        DefaultRes,
        VietnamAnySDK,
        MengShouUC,
        ReXueIOS,//AnSDK
        AiBeiYiJie,
    }

    /// <summary>
    /// 修改使用ngui制作的文字图片大小
    /// </summary>
    /// <param name="go"></param>
    public static void ChangeWords(UnityEngine.GameObject go)
    {
        UISprite[] sprts = go.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprts.Length; i++)
        {
            // Sprite_Job sprites are skipped even when they use a Words atlas.
            if (sprts[i].gameObject.name.Contains("Sprite_Job"))
            {
                continue;
            }
            if (sprts[i] != null && sprts[i].atlas != null && sprts[i].atlas.name.Contains("Words"))
            {
                // With a centre pivot and free aspect, MakePixelPerfect resizes to native size
                // around the sprite's centre.
                sprts[i].pivot = UIWidget.Pivot.Center;
                sprts[i].keepAspectRatio = UIWidget.AspectRatioSource.Free;
                sprts[i].MakePixelPerfect();
            }
        }

    }
}
