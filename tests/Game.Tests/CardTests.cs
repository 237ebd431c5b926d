/*
 * Drives the card screens through the client: the card bag and a card's tabs, wearing equipment,
 * upgrading with material cards, compounding fragments, and the equipment bag with the two refine
 * screens. OpenBag enters the main scene as a level 25 role holding the cards given as text, and
 * opens the bag. Its callback can adjust the role first. Each body clicks UI paths and waits with
 * Wait, which also lets the loading overlay go and the click interval pass. It then checks labels,
 * sprites and the client's bag, and runs isolated by name through Run.
 */
using GameServer;
using PureMVC.Patterns;
using UnityEngine;
using Xunit;

/// <summary>The cards, and the equipment bag and decomposition.</summary>
public class CardTests
{
    /// <summary>
    /// Scene paths the bodies build on; Equip and Upgrade are tabs inside the card screen, and
    /// Picker is the material picker that opens over it.
    /// </summary>
    private const string Menu = "UIRoot/Center/MainMenu/TweenPos/";
    private const string Bag = "UIRoot/Center/Charactar/";
    private const string Card = "UIRoot/Center/CardAttribute/";
    private const string Equip = Card + "Tab/Equipment/";
    private const string Upgrade = Card + "Tab/Upgrade/";
    private const string Picker = "UIRoot/Center/BagSelect/";
    private const string Loading = "UIRoot/Top/Loading";

    private static void Run(string body) => Isolated.Run(typeof(CardTests), body);

    /// <summary>
    /// Looks a card up in the client's bag by id on each call, so it sees the bag as the last reply
    /// left it.
    /// </summary>
    private static HeroConfig Hero(string id) => UIDataManager.Instance.Bag.Find(h => h._id == id);

    /// <summary>Enters a level 25 role with the cards given as "id:name:level:quality", opens the card bag from the main menu.</summary>
    private static GameRun OpenBag(Action<Role> role, params string[] cards)
    {
        var game = GameRun.EnterMain(r =>
        {
            r.RoleInfo.Level = 25;
            // Each text is split on ':' into id, name, level and quality; a level or quality that
            // is not a number makes int.Parse throw before the game starts.
            foreach (string[] c in cards.Select(c => c.Split(':')))
                r.Bag.Add(new HeroSimpleConfig { _id = c[0], Name = c[1], Level = int.Parse(c[2]), Quality = int.Parse(c[3]) });
            // The callback runs after the cards are added, so it can reach them by index, as
            // BagBody does with r.Bag[1].
            role?.Invoke(r);
        });
        EngineHost.Click(Menu + "Btn_Card");
        // The bag counts as open once its Bag tab shows.
        game.RunUntil(() => GameRun.Shown(Bag + "Tab/Bag"));
        return game;
    }

    private static void Wait(GameRun game, Func<bool> done)
    {
        // Both are required: a reply can change the data while the loading overlay is still up.
        game.RunUntil(() => done() && !GameRun.Shown(Loading));
        game.Run(0.6f); // past the click interval, so the next click on the same button counts
    }

    [Fact]
    public void CardButtonListsTheBagAndACardShowsItsSlotsAndStats() => Run(nameof(BagBody));

    private static void BagBody()
    {
        // h2 is locked and h1 is the head card; h1 lists as Item0 and h2 as Item1.
        using var game = OpenBag(r => { r.Bag[1].Locked = true; r.RoleInfo.HeadCardId = "h1"; }, "h1:关羽:10:4", "h2:张飞:1:3");
        Assert.Equal("5", GameRun.Text(Bag + "Tab/Bag/Item0/LeaderShip"));
        Assert.Equal("虎将(初级)", GameRun.Text(Bag + "Tab/Bag/Item0/Texing/Label"));
        Assert.Equal("肉盾(初级)", GameRun.Text(Bag + "Tab/Bag/Item1/Texing/Label"));
        // Quality 4 is two stars, the second one half reached.
        Assert.Equal("star0", EngineHost.Find(Bag + "Tab/Bag/Item0/Star/star2").GetComponent<UISprite>().spriteName);

        EngineHost.Click(Bag + "Tab/Bag/Item0");
        game.RunUntil(() => GameRun.Shown(Equip + "EquipGrid"));
        // Quality 4 opens four of the six slots.
        Assert.Equal(0f, EngineHost.Find(Equip + "EquipGrid/Item3/Lock").GetComponent<UILabel>().alpha);
        Assert.Equal(1f, EngineHost.Find(Equip + "EquipGrid/Item4/Lock").GetComponent<UILabel>().alpha);
        EngineHost.Click(Equip + "EquipGrid/Item4");
        // A locked slot answers with a message instead of opening the item list.
        Assert.Equal("开启装备栏", GameRun.Text("UIRoot/Top/FloatMsg"));

        EngineHost.Click(Equip + "Btn/Btn_Attribute");
        Assert.Equal("攻击力：[32CD32]120[-]", GameRun.Text(Card + "Tab/Attribute/Panel/Labels/Attack"));
        Assert.Equal("生命值：[32CD32]1000[-]", GameRun.Text(Card + "Tab/Attribute/Panel/Labels/Hp")); // 800 + 10 levels of 20
        // The attribute tab replaces the equipment tab rather than showing over it.
        Assert.False(GameRun.Shown(Equip));

        EngineHost.Click(Card + "Btn_Close");
        Assert.False(GameRun.Shown(Card));
        // Closing the card screen leaves the bag listed behind it.
        Assert.True(GameRun.Shown(Bag + "Tab/Bag/Item1"));

        // Opened while 关羽's model still loads, 张飞 shows its own; kept (locked), it is not recycled.
        EngineHost.Click(Bag + "Tab/Bag/Item1");
        EngineHost.Click(Card + "TabBtns/Equipment");
        // The model loads from Resources under Hero/, and the screen names its object without that
        // prefix, so model[5..] turns Hero/Hero_X into Hero_X.
        string model = "Hero/Hero_" + Hero("h2").CardId;
        game.RunUntil(() => GameRun.Shown(Equip + model[5..]));
        // Comparing the skeleton data by reference shows the object was built from h2's prefab.
        Assert.Same(((GameObject)Resources.Load(model)).GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset,
            EngineHost.Find(Equip + model[5..]).GetComponent<SkeletonAnimation>().skeletonDataAsset);
        EngineHost.Click(Equip + "Btn/Btn_Recover");
        Assert.Equal("卡牌已被收藏不可回收，\n请先更换或者取消收藏！", GameRun.Text("UIRoot/Top/FloatMsg"));
        // A locked card is refused before any confirmation box opens.
        Assert.False(GameRun.Shown("UIRoot/Top/MsgBox"));
    }

    [Fact]
    public void ASlotTakesAnItemAnotherReplacesItAndOneTapFillsTheEmptySlots() => Run(nameof(EquipBody));

    private static void EquipBody()
    {
        using var game = OpenBag(r =>
        {
            // Two swords, an armour and a helmet, none of them worn; they fit slot types 0, 1 and
            // 2.
            foreach (var (id, name) in new[] { ("e1", "青锋剑"), ("e2", "青锋剑"), ("e3", "铁甲"), ("e4", "铁盔") })
                r.AllEquipment.Add(new EquipmentBag { Id = id, Name = name });
        }, "h1:关羽:10:3");
        EngineHost.Click(Bag + "Tab/Bag/Item0");
        game.RunUntil(() => GameRun.Shown(Equip + "EquipGrid"));

        EngineHost.Click(Equip + "EquipGrid/Item0");
        // Choosing a slot brings up the equipment panel on the card screen's left side.
        Assert.True(GameRun.Shown(Card + "Left/Equipment"));
        Assert.False(GameRun.Shown(Equip + "EquipBag/ClipView/Item2")); // the two swords only
        // The count is of owned items with the same name: the two swords.
        Assert.Equal("已拥有:[aaff00]2[-]", GameRun.Text(Equip + "EquipBag/ClipView/Item0/Count"));
        EngineHost.Click(Equip + "EquipBag/ClipView/Item0");
        // Wearing goes through a reply, so Wait holds until the client's copy of h1 has one item
        // worn.
        Wait(game, () => Hero("h1").UseEquipment.Count == 1);
        EquipmentBag first = Hero("h1").UseEquipment[(EquipmentType)0];
        // The worn item links back to its card through UserCard.
        Assert.Same(Hero("h1"), first.UserCard);
        // The worn sword's bonus is already in the battle attack the client holds.
        Assert.Equal(130, Hero("h1").CardsBattle.Attack);

        // The worn sword heads the slot's list; the other one replaces it, and it comes off.
        EngineHost.Click(Equip + "EquipGrid/Item0");
        EngineHost.Click(Equip + "EquipBag/ClipView/Item1");
        // Waits for a different item in the slot, not for a count, because a swap keeps one item
        // in slot 0.
        Wait(game, () => Hero("h1").UseEquipment[(EquipmentType)0] != first);
        Assert.Null(first.UserCard);
        // The removed sword is free again: it has no card and is offered for the slot once more.
        Assert.Contains(first, UIDataManager.Instance.GetCanWearEquipList(Hero("h1"), (EquipmentType)0));

        EngineHost.Click(Equip + "Btn/Btn_KeyEquip");
        // One tap fills each empty slot that has a matching item, here types 1 and 2, giving three
        // worn in all.
        Wait(game, () => Hero("h1").UseEquipment.Count == 3);
        Assert.Equal(new[] { "e3", "e4" }, new[] { (EquipmentType)1, (EquipmentType)2 }.Select(t => Hero("h1").UseEquipment[t].Id));
        // Life now includes the bonuses of the new items.
        Assert.Equal(1100, Hero("h1").CardsBattle.Life);
        // The add marker of a filled slot fades out.
        Assert.Equal(0f, EngineHost.Find(Equip + "EquipGrid/Item2/SpriteAdd").GetComponent<UISprite>().alpha);
        EngineHost.Click(Equip + "Btn/Btn_KeyEquip");
        // With nothing left to wear, the second tap only shows a message.
        Assert.Equal("无可一键穿戴的装备", GameRun.Text("UIRoot/Top/FloatMsg"));
    }

    [Fact]
    public void UpgradePicksMaterialsFromTheBagAndUsesThemUp() => Run(nameof(UpgradeBody));

    private static void UpgradeBody()
    {
        // h1 starts with 20 experience, and a bag limit of 3 with three cards leaves the bag full.
        using var game = OpenBag(r => { r.Bag[0].Exp = 20; r.RoleInfo.MaxBag = 3; }, "h1:关羽:1:3", "h2:张飞:1:3", "h3:刘备:1:3");
        EngineHost.Click(Bag + "Tab/Bag/Item0");
        game.RunUntil(() => GameRun.Shown(Equip));
        EngineHost.Click(Card + "TabBtns/Upgrade");
        // The upgrade tab is ready once its main card shows.
        game.RunUntil(() => GameRun.Shown(Upgrade + "Card/MainCard"));
        Assert.Equal("Lv.1", GameRun.Text(Upgrade + "Card/MainCard/Level"));

        // The picker lists the bag without the main card; the picks fill the empty slots.
        EngineHost.Click(Upgrade + "Card/Material/Item0");
        Assert.True(GameRun.Shown(Upgrade)); // the picker opens over the card screen
        // Only two cards remain besides the main one, so the list has no Item2.
        Assert.False(GameRun.Shown(Picker + "ClipView/Item2"));
        EngineHost.Click(Picker + "ClipView/Item0");
        EngineHost.Click(Picker + "ClipView/Item1");
        EngineHost.Click(Picker + "Btn_Confirm");
        Assert.False(GameRun.Shown(Picker));
        // The picks fill Item0 and Item1, and Item1 shows its card's level.
        Assert.Equal("Lv.1", GameRun.Text(Upgrade + "Card/Material/Item1/Level"));
        Assert.Equal("600", GameRun.Text(Upgrade + "Detail/Coin")); // twice the 2 x 150 experience
        Assert.Equal("等级:[e66e6e]1[-][32CD32]+1[-]", GameRun.Text(Upgrade + "Detail/Level")); // 20 + 300 past 160
        EngineHost.Click(Upgrade + "Card/Material/Item2");
        Assert.False(GameRun.Shown(Picker + "ClipView/Item0")); // both chosen ones are left out too
        EngineHost.Click(Picker + "Btn_Close");

        EngineHost.Click(Upgrade + "Btn/Btn_Confirm");
        // Upgrading uses up both materials, leaving h1 alone in the bag.
        Wait(game, () => UIDataManager.Instance.Bag.Count == 1);
        // Worked through: 20 + 2 × 150 = 320 experience; 160 of it takes level 1 to level 2, and
        // 160 is left.
        Assert.Equal((2, 160), (Hero("h1").Level, Hero("h1").Exp));
        // 20000 coins less the 600 the screen showed before confirming.
        Assert.Equal(19400, UIDataManager.Instance.role.RoleInfo.Coin);
        Assert.Equal("19400/300", GameRun.Purse());
        // At level 2 with no picks, the label no longer shows the +1.
        Assert.Equal("等级:[e66e6e]2[-]", GameRun.Text(Upgrade + "Detail/Level"));
        // The material slots are emptied, and Item1 shows its explosion effect.
        Assert.Equal("", GameRun.Text(Upgrade + "Card/Material/Item0/Level"));
        Assert.True(GameRun.Shown(Upgrade + "Card/Material/Item1/StrengthenExplosion"));
        EngineHost.Click(Card + "Btn_Close");
        // The used cards are gone from the bag list as well.
        Assert.False(GameRun.Shown(Bag + "Tab/Bag/Item1"));

        // The used cards leave room in the bag: a draw goes through.
        EngineHost.Click(Menu + "Btn_Store");
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/Store/CoinsItem"));
        EngineHost.Click("UIRoot/Center/Store/CoinsItem/BtnCoins");
        EngineHost.Click("UIRoot/Center/Store/SubView/BtnDanChou");
        // The coin single draw adds one card, from one to two.
        Wait(game, () => UIDataManager.Instance.Bag.Count == 2);
    }

    [Fact]
    public void FragmentsCompoundTheirCardUsingAllPurposeOnesForTheRest() => Run(nameof(CompoundBody));

    private static void CompoundBody()
    {
        using var game = OpenBag(r =>
        {
            // 20 of the 30 fragments the card needs, and 15 all-purpose ones to make up the 10
            // missing.
            r.Fragments.Add(new FragmentSimpleConfig { Name = "刘备", Count = 20 });
            r.Fragments.Add(new FragmentSimpleConfig { Name = "万能碎片", Count = 15 });
        });
        EngineHost.Click(Bag + "TabBtns/Debris");
        // The count reads owned over needed.
        Assert.Equal("20/30", GameRun.Text(Bag + "Tab/Debris/Item0/Count"));
        Assert.False(GameRun.Shown(Bag + "Tab/Debris/Item1")); // all-purpose fragments make no card
        EngineHost.Click(Bag + "Tab/Debris/Item0");
        const string Hero = Card + "Tab/Debris/ClipView/Panel/Hero/";
        Assert.Equal("碎片：[32CD32]20/30[-]", GameRun.Text(Hero + "Debris/Label"));
        Assert.Equal("万能碎片:15", GameRun.Text(Hero + "All-purposeDebris/Label"));
        // The fragment view hides the card screen's tab buttons.
        Assert.False(GameRun.Shown(Card + "TabBtns"));

        EngineHost.Click(Card + "Tab/Debris/Btn_Compound");
        // The compound reply adds the card, and Wait holds until the client's bag has it.
        Wait(game, () => UIDataManager.Instance.Bag.Count == 1);
        Assert.Equal("刘备", UIDataManager.Instance.Bag[0].Name);
        Assert.Equal("碎片：[32CD32]0/30[-]", GameRun.Text(Hero + "Debris/Label"));
        // Only the 10 missing were taken: 15 - 10 = 5.
        Assert.Equal("万能碎片:5", GameRun.Text(Hero + "All-purposeDebris/Label"));
        EngineHost.Click(Card + "Tab/Debris/Btn_Compound");
        // 0 own and 5 all-purpose fragments fall short of 30, so the compound is refused with a
        // message.
        Assert.Equal("碎片不足", GameRun.Text("UIRoot/Top/FloatMsg"));

        EngineHost.Click(Card + "Btn_Close");
        // After the screen closes, the list's count reflects the compound.
        Assert.Equal("0/30", GameRun.Text(Bag + "Tab/Debris/Item0/Count"));
        EngineHost.Click(Bag + "TabBtns/Bag");
        // The new card appears in the Bag tab.
        Assert.True(GameRun.Shown(Bag + "Tab/Bag/Item0"));
    }

    [Fact]
    public void EquipmentBagListsByTypeAndDecompositionByQualityWithChosenItems() => Run(nameof(EquipBagBody));

    private static void EquipBagBody()
    {
        // Enters directly, without OpenBag, since this screen needs no cards.
        using var game = GameRun.EnterMain(r =>
        {
            r.RoleInfo.Level = 25;
            // e1 is refined to step 1 with a value of 120, e2 is a plain copy of the same sword,
            // and e4 is a refined sword with its own name.
            r.AllEquipment.Add(new EquipmentBag { Id = "e1", Name = "青锋剑", EvolutionLevel = 1, EvolutionValue = 120 });
            r.AllEquipment.Add(new EquipmentBag { Id = "e2", Name = "青锋剑" });
            r.AllEquipment.Add(new EquipmentBag { Id = "e3", Name = "铁盔" });
            r.AllEquipment.Add(new EquipmentBag { Id = "e4", Name = "青锋剑+1" });
        });
        // A refined sword's row; in Chinese its tip is the step that ends its name.
        DataReader.equipmentConfig.Add(new EquipmentConfig { Name = "青锋剑+1", ForeignName = "Blue Blade+1", Desc = "攻击+12" });
        // The language is set before the screen opens, so its labels are built in Chinese.
        Localization.language = "Chinese";
        const string EquipBag = "UIRoot/Center/EquipBag/";
        EngineHost.Click(Menu + "Btn_EquipBag");
        // e4 is listed apart from the other swords, under its own name, as Item1.
        Assert.Equal("+1", GameRun.Text(EquipBag + "Tab/0/Item1/Tips"));
        // e1 and e2 share a name and are counted in one row.
        Assert.Equal("已拥有:[aaff00]2[-]", GameRun.Text(EquipBag + "Tab/0/Item0/Count"));
        // The first owned sword has a star: its bonus adds to the one the description names.
        Assert.Equal("[aaff00]攻击[-][32CD32]+15[-]\n", GameRun.Text(EquipBag + "Tab/0/Item0/Detail"));
        EngineHost.Click(EquipBag + "TabBtns/2");
        // A short run lets the tab switch finish before its contents are read.
        game.Run(0.1f);
        // Each tab replaces the one before it.
        Assert.False(GameRun.Shown(EquipBag + "Tab/0"));
        Assert.Equal("[aaff00]防御+8[-]", GameRun.Text(EquipBag + "Tab/2/Item0/Detail"));
        EngineHost.Click(EquipBag + "Btn_Close");

        // The refine button opens the newer refine screen alone; the older one has its own button.
        EngineHost.Click(Menu + "Btn_EquipRefine");
        Assert.True(GameRun.Shown("UIRoot/Center/NewEquipRefine"));
        // GameObject.Find gives null: this button never created the older screen.
        Assert.Null(GameObject.Find("/UIRoot/Center/EquipRefine"));
        const string Old = "UIRoot/Center/EquipRefine/";
        const string Dec = Old + "EquipDecomposition/";
        EngineHost.Click(Menu + "Btn_EquipRefineMain");
        Assert.False(GameRun.Shown("UIRoot/Center/NewEquipRefine"));
        EngineHost.Click(Old + "MainChoice/Btn2");
        // Decomposition tab 1 lists rows with the most owned first.
        EngineHost.Click(Dec + "TabBtns/1");
        game.Run(0.1f);
        Assert.Equal("2", GameRun.Text(Dec + "Tab/1/Item0/Count")); // the most owned first
        Assert.Equal("Iron Helm", GameRun.Text(Dec + "Tab/1/Item1/Name"));
        // A row with nothing owned is still listed, with count 0.
        Assert.Equal("0", GameRun.Text(Dec + "Tab/1/Item2/Count"));
        EngineHost.Click(Dec + "Tab/1/Item1");
        // The pause passes the click interval, so the second click on the same row is taken as a
        // click of its own.
        game.Run(0.6f);
        EngineHost.Click(Dec + "Tab/1/Item1");
        // After both clicks, the right-hand list shows one helmet chosen.
        Assert.Equal("Iron Helm:1", GameRun.Text(Dec + "Right/List/Item1/Cost/CountLab"));

        EngineHost.Click(Dec + "DecBtn_Close");
        // Closing decomposition goes back to the older screen's main choice.
        Assert.True(GameRun.Shown(Old + "MainChoice"));
        EngineHost.Click(Old + "MainChoice/Btn2");
        // Reopening starts with nothing chosen.
        Assert.False(GameRun.Shown(Dec + "Right/List/Item0")); // a new choice each time
    }
}
