/*
 * Tests the card store's coin, premium and top-tier draws, and the equipment refine screen. Each
 * body is run through Isolated.Run. The store tests enter the main scene with a role edit and may
 * edit the server's card record. They open the store and then draw through Draw, which waits until
 * the bag has grown and the result panel is shown. The refine tests build a role with two heroes
 * and three items, the first of them worn by one hero in a slot chosen from its name. They open
 * the refine screen and pick a hero, an item and a material. Refined then waits until one material
 * has been spent.
 */
using GameServer;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>The card store (opened by its main menu button).</summary>
public class StoreTests
{
    private const string Store = "UIRoot/Center/Store/";
    private const string Sub = Store + "SubView/";
    private const string Result = "UIRoot/Top/ChouZhuangBei/";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";

    /// <summary>
    /// A property, so it reads UIDataManager.Instance.role again on each use.
    /// </summary>
    private static Role Me => UIDataManager.Instance.role;

    private static GameRun OpenStore(Action<Role> role = null, Action<RoleGetCardRecordConfig> record = null)
    {
        var game = GameRun.EnterMain(role);
        // The card record is edited after entering and before the store button is clicked, so the
        // store opens on the edited record.
        if (record != null) ServerHost.EditCardRecord("player1", record);
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_Store");
        // The coin item being shown marks the store as ready. The caller owns the returned run and
        // disposes it with using.
        game.RunUntil(() => GameRun.Shown(Store + "CoinsItem"));
        return game;
    }

    /// <summary>Clicks a draw button and waits for the result over the store.</summary>
    private static void Draw(GameRun game, string button)
    {
        // The bag size is taken before the click, so the wait also fits ten draws. A draw that the
        // store refuses would never end the wait, so refused draws are clicked directly instead.
        int bag = Me.Bag.Count;
        EngineHost.Click(button);
        game.RunUntil(() => Me.Bag.Count > bag && GameRun.Shown(Result));
    }

    [Fact]
    public void CoinDrawsOnceFreeThenPaidAndTenTimes() => Isolated.Run(typeof(StoreTests), nameof(CoinDrawsBody));

    private static void CoinDrawsBody()
    {
        // GameState.Coin is assigned through, so it returns a reference to the role's coin value.
        using var game = OpenStore(r => GameState.Coin(r.RoleInfo) = 120000);
        Assert.Equal("免费", GameRun.Text(Store + "CoinsItem/Cost"));
        Assert.Equal("免费次数:5/5", GameRun.Text(Store + "CoinTimeLabel"));
        // With the default role level, the top-tier panel is hidden.
        Assert.False(GameRun.Shown(Store + "GoldJiang")); // no top-tier draw below its limit
        EngineHost.Click(Store + "CoinsItem/BtnCoins");
        Assert.Equal("免费", GameRun.Text(Sub + "DesDanChou"));
        Assert.Equal("90000", GameRun.Text(Sub + "DesShiLianChou"));

        Draw(game, Sub + "BtnDanChou");
        // The first coin draw is free: coins stay at 120000, and one card lands in the bag.
        Assert.Equal(120000, Me.RoleInfo.Coin);
        Assert.Single(Me.Bag);
        // A ten-minute wait starts. The pattern 00:09:5x allows up to 10 seconds to have passed.
        Assert.Matches(@"^00:09:5\d 后免费$", GameRun.Text(Store + "CoinTimeLabel"));
        Assert.Equal("10000", GameRun.Text(Sub + "DesDanChou"));
        Assert.Equal("10000", GameRun.Text(Result + "Btn_Again/Price"));

        Draw(game, Result + "Btn_Again");
        // The paid draw costs 10000: 120000 - 10000 = 110000.
        Assert.Equal(110000, Me.RoleInfo.Coin);
        Assert.Equal("110000/300", GameRun.Purse());

        EngineHost.Click(Result + "Btn_Close");
        // A ten draw costs 90000, so 110000 - 90000 = 20000 remain, and the bag holds 1 + 1 + 10 =
        // 12 cards.
        Draw(game, Sub + "BtnShiLianChou");
        Assert.Equal(20000, Me.RoleInfo.Coin);
        Assert.Equal(12, Me.Bag.Count);
        Assert.Equal("Coin", EngineHost.Find(Result + "Btn_Again/Icon").GetComponent<UISprite>().spriteName);
        // The luck bar rises by one point for each card drawn: 12 cards give 12% and a slider
        // value of 0.12. The same step shows as 35 to 36 in CountdownsBody.
        Assert.Equal("12%", GameRun.Text(Store + "Bar/Point"));
        Assert.Equal(0.12f, EngineHost.Find(Store + "Bar").GetComponent<UISlider>().value, 3);
    }

    [Fact]
    public void FreeCoinDrawFollowsServerTime() => Isolated.Run(typeof(StoreTests), nameof(ServerTimeBody));

    private static void ServerTimeBody()
    {
        // The server's clock runs ahead of the device's: its draw of 11 minutes ago lies in the device's future.
        DateTime server = DateTime.UtcNow.Date.AddDays(1).AddHours(4);
        ServerHost.SetClock(server);
        // The last coin draw lies 11 minutes back on the server's clock, which is past the
        // ten-minute wait. Four of the five daily free draws are used, so the label reads 1/5.
        using var game = OpenStore(record: r => { r.LastGetCoinCardTick = server.AddMinutes(-11).Ticks; r.CurFreeDailyCoinCount = 4; });
        Assert.Equal("免费次数:1/5", GameRun.Text(Store + "CoinTimeLabel"));
        EngineHost.Click(Store + "CoinsItem/BtnCoins");
        Draw(game, Sub + "BtnDanChou");
        Assert.Equal(20000, Me.RoleInfo.Coin);
        // The draw counts as a free one: the daily count moves from 4 to 5.
        Assert.Equal(5, UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount);
        Assert.Matches(@"^00:09:5\d 后免费$", GameRun.Text(Store + "CoinTimeLabel"));
    }

    [Fact]
    public void CountdownsLuckAndTooLittleMoney() => Isolated.Run(typeof(StoreTests), nameof(CountdownsBody));

    private static void CountdownsBody()
    {
        using var game = OpenStore(r => GameState.Coin(r.RoleInfo) = 5000, r =>
        {
            // The premium draw was 20 hours ago and the label shows about 28 hours left, so its
            // wait totals 48 hours.
            r.LastGetProbDiamodCardTick = DateTime.UtcNow.AddHours(-20).Ticks;
            r.LastGetCoinCardTick = DateTime.UtcNow.AddMinutes(-11).Ticks;
            // All 5 daily free coin draws are used, so the coin label is empty and the cost is
            // 10000, even though the 11 minutes have passed.
            r.CurFreeDailyCoinCount = 5;
            r.CurLuckNum = 35;
        });
        // The premium wait counts its days into the hours; the coin draws are used up for the day.
        Assert.Matches(@"^27:59:5\d 后免费$", GameRun.Text(Store + "FamousTimeLabel"));
        Assert.Equal("280", GameRun.Text(Store + "DiamondsItem/Cost"));
        Assert.True(string.IsNullOrEmpty(GameRun.Text(Store + "CoinTimeLabel")));
        Assert.Equal("10000", GameRun.Text(Store + "CoinsItem/Cost"));
        Assert.Equal("35%", GameRun.Text(Store + "Bar/Point"));

        EngineHost.Click(Store + "CoinsItem/BtnCoins");
        // 5000 coins is less than the 10000 cost. The draw is refused with a float message, so the
        // button is clicked directly and not through Draw.
        EngineHost.Click(Sub + "BtnDanChou");
        Assert.Equal("额，金币不足？", GameRun.Text(FloatMsg));
        // Clicking the mask closes the sub view.
        EngineHost.Click(Sub + "Mask");
        Assert.False(GameRun.Shown(Store + "SubView"));

        EngineHost.Click(Store + "DiamondsItem/BtnDiamond");
        Assert.Equal("280", GameRun.Text(Sub + "DesDanChou"));
        // The ten premium draws cost 2520, which is 9 × 280.
        Assert.Equal("2520", GameRun.Text(Sub + "DesShiLianChou"));
        Draw(game, Sub + "BtnDanChou");
        // 20 diamonds remain after the 280 paid.
        Assert.Equal(20, Me.RoleInfo.Diamond);
        // The again button shows Gold for premium draws, against Coin for coin draws.
        Assert.Equal("Gold", EngineHost.Find(Result + "Btn_Again/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("36%", GameRun.Text(Store + "Bar/Point"));
        EngineHost.Click(Result + "Btn_Again");
        // 20 diamonds is less than 280, so the again click is refused and the bag still holds one
        // card.
        Assert.Equal("元宝不足来一发", GameRun.Text(FloatMsg));
        Assert.Single(Me.Bag);
    }

    [Fact]
    public void TopTierPanelOpensWithItsLimitAndDrawsAtMaxQuality() => Isolated.Run(typeof(StoreTests), nameof(TopTierBody));

    private static void TopTierBody()
    {
        const string Gold = Store + "GoldJiang/";
        // At level 15 the top-tier panel is present, unlike in CoinDrawsBody.
        using var game = OpenStore(r => { r.RoleInfo.Level = 15; GameState.Diamond(r.RoleInfo) = 600; });
        // Waits until the cost and the card grid have been filled in, since the panel fills after
        // the store is shown.
        game.RunUntil(() => GameRun.Text(Gold + "Cost") == "500" && GameRun.Text(Gold + "Cards/CardGrid1/Level") != null);
        Assert.False(GameRun.Shown(Gold + "Rule"));
        EngineHost.Click(Gold + "RuleBtn");
        // The label text is null until it loads, so ?? "" keeps Contains from throwing.
        game.RunUntil(() => (GameRun.Text(Gold + "Rule/Panel/Label") ?? "").Contains("神将抽卡规则"));
        EngineHost.Click(Gold + "Rule/Btn_Close");
        Assert.False(GameRun.Shown(Gold + "Rule"));

        Draw(game, Gold + "BtnDiamond");
        // 600 - 500 = 100 diamonds left.
        Assert.Equal(100, Me.RoleInfo.Diamond);
        CardsConfig god = UIDataManager.Instance.GetHeroBaseConfigByName(Me.Bag[0].Name);
        Assert.Contains(god.Name, new[] { "赵云", "关羽" });
        // A top-tier draw yields one of two heroes, at that hero's MaxQuality.
        Assert.Equal(god.MaxQuality, Me.Bag[0].Quality);
        Assert.Equal("500", GameRun.Text(Result + "Btn_Again/Price"));
        EngineHost.Click(Result + "Btn_Again");
        // 100 diamonds is less than the 500 cost, so the again click is refused.
        Assert.Equal("元宝不足来一发", GameRun.Text(FloatMsg));
    }
}

/// <summary>The equipment refine (opened by its main menu button).</summary>
public class EquipRefineTests
{
    private const string Refine = "UIRoot/Center/NewEquipRefine/";
    private const string Left = Refine + "RefiningEquipment/LeftFrame/";
    private const string Right = Refine + "RefiningEquipment/RightFrame/";
    private const string Materials = Refine + "RefiningEquipment/EqipmentBag/";
    private const string Progress = Right + "Progressbar/valueLab";
    private const string FloatMsg = "UIRoot/Top/FloatMsg";

    /// <summary>Enters with a role of the level holding 关羽 wearing the item (slot: its type) and the helm,
    /// and a spare sword with its own refine value.</summary>
    private static GameRun Enter(int level, string worn, int value, int evolution = 0, int spareValue = 0)
    {
        return GameRun.EnterMain(r =>
        {
            r.RoleInfo.Level = level;
            var hero = new HeroSimpleConfig { _id = "h1", Name = "关羽", Level = 1, Quality = 3 };
            r.Bag.Add(hero);
            r.Bag.Add(new HeroSimpleConfig { _id = "h2", Name = "张飞", Level = 1, Quality = 3 });
            // Item e1 is worn, with the given refine value and level. e2 is a spare sword that is
            // not worn, and e3 is the worn helm.
            r.AllEquipment.Add(new EquipmentBag { Id = "e1", Name = worn, IsUse = true, EvolutionValue = value, EvolutionLevel = evolution });
            r.AllEquipment.Add(new EquipmentBag { Id = "e2", Name = "青锋剑", EvolutionValue = spareValue });
            r.AllEquipment.Add(new EquipmentBag { Id = "e3", Name = "铁盔", IsUse = true });
            // The slot comes from the worn item's name: 青锋剑 goes to slot 0 and any other name to
            // slot 1. The helm goes to slot 2. The left frame shows slot n as Item_Equipment(n +
            // 1).
            hero.UseEquipment[(EquipmentType)(worn == "青锋剑" ? 0 : 1)] = "e1";
            hero.UseEquipment[(EquipmentType)2] = "e3";
        });
    }

    private static void Open(GameRun game)
    {
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_EquipRefine");
        // The first hero entry appearing marks the screen as open.
        game.RunUntil(() => GameRun.Shown(Refine + "BagSelect/ClipView/Item0"));
    }

    /// <summary>The material of the list shown under this name.</summary>
    private static string Material(string shown) =>
        Enumerable.Range(0, 6).Select(i => Materials + "Item" + i).First(item => GameRun.Text(item + "/Name") == shown);

    /// <summary>Sends the refine and waits until the spent material has left the role.</summary>
    private static void Refined(GameRun game)
    {
        // The role starts with three items, so a count of 2 means one material was spent. The wait
        // also requires the loading overlay to be gone.
        game.RunUntil(() => UIDataManager.Instance.role.AllEquipment.Count == 2 && !GameRun.Shown("UIRoot/Top/Loading"));
    }

    [Fact]
    public void RefineTheWornSwordWithASpareOneRaisesItsStar() => Isolated.Run(typeof(EquipRefineTests), nameof(RefineBody));

    private static void RefineBody()
    {
        using var game = Enter(20, "青锋剑", 90, spareValue: 60);
        // The item table is edited in memory after entering and before opening, which adds a life
        // line and a +50 life bonus to every star.
        EquipmentConfig table = DataReader.GetEquipByName("青锋剑"); // here with a second bonus
        table.Desc += ";生命+100";
        table.EvolutionStars.ForEach(star => star.EffectAddList.Add(new EffectAdd { AddEffect = AddEffectType.AddLife, Value = 50 }));
        Open(game);
        Assert.False(GameRun.Shown(Refine + "BagSelect/ClipView/Item1")); // 张飞 wears nothing
        EngineHost.Click(Refine + "BagSelect/ClipView/Item0");
        // The colour-tagged part, [32CD32]+50[-], is the bonus the next star adds.
        Assert.Equal("生命+100[32CD32]+50[-]", GameRun.Text(Right + "Sprite_bg1/NextPro/Label_2"));
        EngineHost.Click(Left + "Item_Equipment3"); // the helm's one bonus leaves the second line empty
        Assert.Equal(new[] { "防御+8", "", "" }, new[] { "CurPro/Label_1", "CurPro/Label_2", "NextPro/Label_2" }.Select(l => GameRun.Text(Right + "Sprite_bg1/" + l)));
        EngineHost.Click(Left + "Item_card");
        // The button takes one click per half second, so 0.6 s passes before the next click.
        game.Run(0.6f);
        EngineHost.Click(Refine + "BagSelect/ClipView/Item0"); // the sword is chosen again
        Assert.True(GameRun.Shown(Left + "Item_card"));
        // The bar reads the item's value over the next star's threshold.
        Assert.Equal("90/100", GameRun.Text(Progress));
        EngineHost.Click(Material("Blue Blade")); // 青锋剑: the spare one of the two goes first
        // 90 + 60 = 150, which passes the threshold of 100.
        Assert.Equal("90+60/100", GameRun.Text(Progress)); // the spare's own value, not its table's 20
        Assert.False(GameRun.Shown(Right + "StrengthenExplosion")); // shown when a star is won

        var seen = new HashSet<string>();
        EngineHost.Click(Right + "GeneralBtn");
        Refined(game);
        // The fight gain label is short-lived, so its texts are gathered over 40 frames.
        for (int i = 0; i < 40; i++) { game.Run(GameHost.FrameStep); seen.Add(GameRun.Text(Left + "Item_card/AddFighting") ?? ""); }
        EquipmentBag sword = UIDataManager.Instance.role.AllEquipment.Find(e => e.Id == "e1");
        Assert.Equal(1, sword.EvolutionLevel);
        Assert.True(GameRun.Shown(Right + "StrengthenExplosion"));
        Assert.Null(UIDataManager.Instance.role.AllEquipment.Find(e => e.Id == "e2"));
        // 150 - 100 = 50 carries over, which gives star 1 and 50/100.
        Assert.Equal("50/100", GameRun.Text(Progress));
        Assert.Equal("star1", EngineHost.Find(Right + "Sprite_bg1/CurPro/Starts/Star0").GetComponent<UISprite>().spriteName);
        // The current star adds +5 attack and the next one +10.
        Assert.Equal("攻击+10[32CD32]+5[-]", GameRun.Text(Right + "Sprite_bg1/CurPro/Label_1"));
        Assert.Equal("攻击+10[32CD32]+10[-]", GameRun.Text(Right + "Sprite_bg1/NextPro/Label_1"));
        Assert.Equal(new[] { "Blue Blade", "Iron Helm" }, new[] { 1, 3 }.Select(i => GameRun.Text(Left + "Item_Equipment" + i + "/Name")));
        Assert.Contains(seen, t => t.StartsWith("+") && t != "+0"); // the fight gain of the new star

        // Once opened and seen, the refine opens again without the new-feature report.
        EngineHost.Click(Refine + "Btn_Close");
        Assert.False(GameRun.Shown(Refine));
        Open(game);
    }

    [Fact]
    public void RefineIsLockedBelowItsLevelAndOpensAndClosesForARoleWithoutItems()
    {
        // Each body gets its own isolated run within the one fact.
        Isolated.Run(typeof(EquipRefineTests), nameof(LockedBody));
        Isolated.Run(typeof(EquipRefineTests), nameof(NoItemsBody));
    }

    private static void LockedBody()
    {
        using var game = Enter(19, "青锋剑", 0);
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_EquipRefine");
        // Level 19 is refused with the level-20 message, and the screen is not opened.
        Assert.Equal("达到20级开启装备进化", GameRun.Text(FloatMsg));
        Assert.False(GameRun.Shown(Refine));
    }

    private static void NoItemsBody()
    {
        using var game = GameRun.EnterMain(r => r.RoleInfo.Level = 20);
        EngineHost.Click("UIRoot/Center/MainMenu/TweenPos/Btn_EquipRefine");
        Assert.True(GameRun.Shown(Refine + "BagSelect"));
        EngineHost.Click(Refine + "Btn_Close");
        Assert.False(GameRun.Shown(Refine));
    }

    [Fact]
    public void RefineAsksForEquipmentAndMaterialsWarnsOfOverflowAndStopsAtTheTop() => Isolated.Run(typeof(EquipRefineTests), nameof(RulesBody));

    private static void RulesBody()
    {
        // Armour is worn in slot 1 at value 290 and refine level 2, so the weapon slot stays
        // empty.
        using var game = Enter(20, "铁甲", 290, 2);
        Open(game);
        EngineHost.Click(Refine + "BagSelect/ClipView/Item0");
        // The weapon slot is empty, so nothing is chosen yet.
        EngineHost.Click(Right + "GeneralBtn");
        Assert.Equal("请选择装备", GameRun.Text(FloatMsg));
        EngineHost.Click(Materials + "Item0");
        // A material clicked before any equipment is chosen is refused.
        Assert.Equal("请先选择需要精炼的装备", GameRun.Text(FloatMsg));

        // Item_Equipment2 is slot 1, which is the armour.
        EngineHost.Click(Left + "Item_Equipment2");
        Assert.Equal("90/100", GameRun.Text(Progress));
        game.Run(0.6f); // the button hears one click in half a second
        EngineHost.Click(Right + "GeneralBtn");
        Assert.Equal("请选择装备材料", GameRun.Text(FloatMsg));

        EngineHost.Click(Material("Blue Blade"));
        game.Run(0.6f);
        EngineHost.Click(Right + "GeneralBtn");
        // The material's value goes past the item's top level, so a confirm box asks first, and Ok
        // goes on with the refine.
        Assert.Equal("消耗装备所提供的精炼值溢出当前装备最高等级，是否继续精炼", GameRun.Text("UIRoot/Top/MsgBox/Content"));
        EngineHost.Click("UIRoot/Top/MsgBox/Btn_Ok");
        Refined(game);
        Assert.Equal(3, UIDataManager.Instance.role.AllEquipment.Find(e => e.Id == "e1").EvolutionLevel);
        // The item stops at level 3 with a full bar, and the max-level label shows.
        Assert.Equal("310/310", GameRun.Text(Progress));
        Assert.Equal(1f, EngineHost.Find(Right + "Maxlevel").GetComponent<UILabel>().alpha);
        game.Run(0.6f);
        EngineHost.Click(Right + "GeneralBtn");
        Assert.Equal("精炼等级已达到最高等级", GameRun.Text(FloatMsg));

        // The card goes back to the hero list.
        EngineHost.Click(Left + "Item_card");
        Assert.True(GameRun.Shown(Refine + "BagSelect"));
        // Putting the card back returns to the hero list and hides the left frame.
        Assert.False(GameRun.Shown(Left));
    }
}
