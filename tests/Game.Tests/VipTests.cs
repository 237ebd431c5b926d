/*
 * Tests the VIP screen's recharge list, payment through the native platform helper, and the
 * privileges mall. The helper's payment outcome is set through gangaTestSetPayResult. PurchaseBody
 * switches it to paying inside try/finally and always sets it back to 1, so later runs see unpaid
 * payments. Server grants are marked with ServerHost.MarkPaid by role id and pack id, and the
 * client picks them up while frames run.
 */
using System.Runtime.InteropServices;
using GameServer;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>The VIP screen, its recharge list paid through the platform, and the privileges mall.</summary>
public class VipTests
{
    private const string Vip = "UIRoot/Center/VipView/";
    private const string Packs = Vip + "Recharge/ClipView/";
    private const string Mall = Vip + "PrivilegesMall/";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";
    private const string Box = "UIRoot/Top/MsgBox/";

    /// <summary>The native platform helper's test hook: 0 makes its payments succeed, 1 not paid.</summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void gangaTestSetPayResult(int code);

    /// <summary>
    /// Passes the body's method name to Isolated.Run for this class.
    /// </summary>
    private static void Run(string body) => Isolated.Run(typeof(VipTests), body);

    private static RoleInfo Info => UIDataManager.Instance.role.RoleInfo;

    private static UISprite Sprite(string path) => EngineHost.Find(path).GetComponent<UISprite>();

    /// <summary>Opens the VIP screen from the main screen's recharge button, on the recharge list.</summary>
    private static void OpenVip(GameRun game)
    {
        const string recharge = "UIRoot/Center/MainUI/Btns_Right/UIgridOne/Recharge";
        game.RunUntil(() => GameRun.Shown(recharge));
        EngineHost.Click(recharge);
        // The fourth pack being shown marks the list as filled.
        game.RunUntil(() => GameRun.Shown(Packs + "Item3"));
    }

    /// <summary>The price digits a pack shows, in its four slots ("-" for a hidden slot).</summary>
    private static string Price(int item) => string.Concat(Enumerable.Range(1, 4).Select(i =>
    {
        UISprite digit = Sprite(Packs + "Item" + item + "/Spritebg/Sprite" + i);
        // A hidden digit slot has alpha 0. "--25" means that only the last two of the four slots
        // show digits.
        return digit.alpha == 0 ? "-" : digit.spriteName;
    }));

    private static void Message(GameRun game, string button, string path, string text)
    {
        EngineHost.Click(button);
        game.RunUntil(() => GameRun.Text(path) == text);
    }

    [Fact]
    public void PacksAreListedAndAPurchaseCountsOnlyOnceThePlatformPays() => Run(nameof(PurchaseBody));

    private static void PurchaseBody()
    {
        using var game = GameRun.EnterMain();
        OpenVip(game);
        Assert.Equal(new[] { "月卡", "至尊终身卡", "300元宝", "60元宝" }, Enumerable.Range(0, 4).Select(i => GameRun.Text(Packs + "Item" + i + "/Spritebg/Sprite/Label_name")));
        Assert.Equal(new[] { "--25", "-198", "--30", "---6" }, Enumerable.Range(0, 4).Select(Price));
        Assert.Equal(new float[] { 1, 1, 0, 0 }, Enumerable.Range(0, 4).Select(i => Sprite(Packs + "Item" + i + "/Spritebg/tuijian").alpha));
        Assert.Equal("首充获得300元宝", GameRun.Text(Packs + "Item2/Spritebg/Sprite/Label1"));

        // The billing stand-in answers not paid: nothing is granted or recorded.
        EngineHost.Click(Packs + "Item2");
        // With the helper still answering unpaid, diamonds stay at 300 and no record for "3"
        // appears.
        game.Run(1f);
        Assert.Equal(300, Info.Diamond);
        Assert.False(DataReader.RoleChargeRecConfig.ChargeRecordDic.ContainsKey("3"));

        gangaTestSetPayResult(0);
        try
        {
            EngineHost.Click(Packs + "Item2");
            // The grant is marked on the server after the click, and the client finds it while it
            // keeps checking.
            ServerHost.MarkPaid(UIDataManager.Instance.role._id, "3");
            game.RunUntil(() => GameRun.Text(FloatMsg) == "已获得充值的元宝");
            // Paid at the platform, but the diamonds don't come: the client stops asking.
            EngineHost.Click(Packs + "Item3");
            DateTime until = DateTime.UtcNow.AddSeconds(4); // some 40 s of game time, each check answered
            // Real seconds are used here, not game time.
            game.RunUntil(() => DateTime.UtcNow > until);
            ServerHost.MarkPaid(UIDataManager.Instance.role._id, "4");
            until = DateTime.UtcNow.AddSeconds(3);
            game.RunUntil(() => DateTime.UtcNow > until);
            // 600 is 300 + 300 from pack 3. Pack 4's 60 is never added, because the client stopped
            // checking before it was marked paid.
            Assert.Equal(600, Info.Diamond);
        }
        finally
        {
            // Runs even when an assertion fails, so no later run pays by mistake.
            gangaTestSetPayResult(1);
        }
        Assert.Equal(600, Info.Diamond);
        Assert.Equal(1, Info.VIP);
        Assert.Equal(1, DataReader.RoleChargeRecConfig.ChargeRecordDic["3"].BuyCounts);
        Assert.True(DataReader.RoleChargeRecConfig.IsCharge);
        // After the first charge, the pack's label drops its first-charge wording.
        Assert.Equal("获得300元宝", GameRun.Text(Packs + "Item2/Spritebg/Sprite/Label1"));
    }

    [Fact]
    public void TheMonthCardWhileItsDaysLastAndTheLifetimeCardOnceBoughtAreRefused() => Run(nameof(RefusedBody));

    private static void RefusedBody()
    {
        // Both cards are marked paid on the server inside the role edit, before the screen opens.
        using var game = GameRun.EnterMain(r => { ServerHost.MarkPaid(r._id, "1"); ServerHost.MarkPaid(r._id, "2"); });
        OpenVip(game);
        Message(game, Packs + "Item0", FloatMsg, "这个月已购买\n月卡特权剩余[CC0000]29[-]天");
        Message(game, Packs + "Item1", FloatMsg, "已购买");
        // The refused lifetime card keeps its single purchase.
        Assert.Equal(1, DataReader.RoleChargeRecConfig.ChargeRecordDic["2"].BuyCounts);
    }

    [Fact]
    public void TheMallShowsAGiftAVipLevelAndSellsEachOnceFromItsLevel() => Run(nameof(MallBody));

    private static void MallBody()
    {
        using var game = GameRun.EnterMain(r => r.RoleInfo.VIP = 2);
        OpenVip(game);
        EngineHost.Click(Vip + "Tabs/Btn_Privileges");
        Assert.False(GameRun.Shown(Vip + "Recharge"));
        // The mall opens on the role's own VIP level, 2.
        Assert.Equal("累计充值100元即可成为VIP2", GameRun.Text(Mall + "Label_vipContent"));
        Assert.Equal(new[] { "300", "60", "购买" }, new[] { "Label_listPrice", "Label_specialOffer", "Button_buy/Label" }.Select(l => GameRun.Text(Mall + l)));
        Assert.Equal(new[] { "x1", "x50000" }, new[] { 1, 2 }.Select(i => GameRun.Text(Mall + "VipReward/Item" + i + "/Count")));
        Assert.False(GameRun.Shown(Mall + "VipReward/Item3"));

        Message(game, Mall + "Button_buy", FloatMsg, "购买成功");
        // 240 is 300 less the 60 offer price.
        Assert.Equal((240, 70000), (Info.Diamond, Info.Coin));
        Assert.Contains(UIDataManager.Instance.role.Bag, h => h.Name == "关羽");
        Assert.Equal("已购买", GameRun.Text(Mall + "Button_buy/Label"));
        game.Run(0.6f);
        // A second purchase of the same gift is refused in a message box, and the diamonds stay at
        // 240.
        Message(game, Mall + "Button_buy", Box + "Content", "已购买");
        EngineHost.Click(Box + "Btn_Ok");
        Assert.Equal(240, Info.Diamond);

        EngineHost.Click(Mall + "Button_right");
        Assert.Equal("3", Sprite(Mall + "SpriteVIP/Sprite1").spriteName);
        // VIP 3 is the last page here, so the right button hides.
        Assert.False(GameRun.Shown(Mall + "Button_right"));
        game.Run(0.6f);
        Message(game, Mall + "Button_buy", Box + "Content", "VIP等级不足");
        EngineHost.Click(Box + "Btn_Ok");
        EngineHost.Click(Mall + "Button_left");
        EngineHost.Click(Mall + "Button_left");
        Assert.Equal("累计充值10元即可成为VIP1", GameRun.Text(Mall + "Label_vipContent"));
        // Two left clicks reach VIP 1, the first page, so the left button hides.
        Assert.False(GameRun.Shown(Mall + "Button_left"));

        // Closed, it opens again on the tab the notification names, as the main screen's VIP link sends it.
        EngineHost.Click(Vip + "Btn_Close");
        Assert.False(GameRun.Shown(Vip));
        // VipType.TWO opens the screen on the mall tab instead of the recharge list.
        Facade.Instance.SendNotification(PureMVCConst.OPEN_VIP_VIEW, VipView.VipType.TWO);
        Assert.True(GameRun.Shown(Mall + "Button_buy"));
        Assert.False(GameRun.Shown(Vip + "Recharge"));
    }
}
