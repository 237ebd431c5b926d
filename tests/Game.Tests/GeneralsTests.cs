using System.Runtime.InteropServices;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The famous-generals activity, its day's top-up targets and their claims.</summary>
public class GeneralsTests
{
    private const string Rows = "UIRoot/Center/NewGenerals/ClipView/";
    private const string Close = "UIRoot/Center/NewGenerals/Btn_Close";
    private const string Generals = "UIRoot/Center/MainUI/Btns_Right/UIgridTwo/generals";
    private const string Pack60 = "UIRoot/Center/VipView/Recharge/ClipView/Item3";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";

    /// <summary>The native platform helper's test hook: 0 makes its payments succeed, 1 not paid.</summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void gangaTestSetPayResult(int code);

    private static string Progress(int row) => GameRun.Text(Rows + "Item" + row + "/Label_Progress");

    private static bool Claimed(int row) => EngineHost.Find(Rows + "Item" + row + "/sp_yijing").GetComponent<UISprite>().alpha == 1;

    [Fact]
    public void TheButtonShowsTheDaysTargetsAndOneIsClaimedOnceTheDaysTopUpsReachIt() => Isolated.Run(typeof(GeneralsTests), nameof(ClaimBody));

    private static void ClaimBody()
    {
        // 02:00 of the server's day (China time), 18:00 UTC of the day before: the day is the server's.
        ServerHost.SetClock(DateTime.UtcNow.AddHours(8).Date.AddHours(2 - 8));
        using var game = GameRun.EnterMain();
        game.RunUntil(() => GameRun.Shown(Generals));
        EngineHost.Click(Generals);
        game.RunUntil(() => GameRun.Shown(Rows + "Item1"));
        Assert.Equal(("0/60", "0/300"), (Progress(0), Progress(1)));
        EngineHost.Click(Rows + "Item0/Button");
        Assert.Equal("未达到要求", GameRun.Text(FloatMsg));
        EngineHost.Click(Close);

        // A top-up of 60 元宝 on the VIP screen, which the platform reports paid.
        EngineHost.Click("UIRoot/Center/MainUI/Btns_Right/UIgridOne/Recharge");
        game.RunUntil(() => GameRun.Shown(Pack60));
        gangaTestSetPayResult(0);
        try
        {
            EngineHost.Click(Pack60);
            ServerHost.MarkPaid(UIDataManager.Instance.role._id, "4");
            game.RunUntil(() => GameRun.Text(FloatMsg) == "已获得充值的元宝");
        }
        finally
        {
            gangaTestSetPayResult(1);
        }
        EngineHost.Click("UIRoot/Center/VipView/Btn_Close");

        EngineHost.Click(Generals);
        game.RunUntil(() => Progress(0) == "60/60");
        EngineHost.Click(Rows + "Item0/Button");
        game.RunUntil(() => GameRun.Text(FloatMsg) == "奖励领取成功");
        Assert.Equal(25000, UIDataManager.Instance.role.RoleInfo.Coin);
        Assert.True(Claimed(0));
        Assert.False(GameRun.Shown(Rows + "Item0/Button"));
        Assert.Equal("60/300", Progress(1));
        Assert.False(Claimed(1));

        // Opened again, the rows show what the server recorded.
        EngineHost.Click(Close);
        game.Run(0.6f);
        EngineHost.Click(Generals);
        game.RunUntil(() => Progress(0) == "");
        Assert.True(Claimed(0));
        Assert.Equal("60/300", Progress(1));
    }
}
