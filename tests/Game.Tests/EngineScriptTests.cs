/*
 * Starts engine scripts the way Unity would and checks what they do over game time. It covers the
 * opening cutscene, dialog and role creation, guide and lesson steps, swipe-driven character
 * selection, battle effects, a line-up drag, button guides, a prize box, a win screen's return and
 * the name filter. Most bodies build GameObjects with Obj, set the fields an inspector would set,
 * then show the object so the scripts start with those fields. Others enter the game through
 * GameRun and click its screens. Touches go through EasyTouch.Raise and UICamera.Notify, game time
 * passes through EngineHost and GameRun, and every fact runs its body through Isolated.Run.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Engine scripts as Unity starts them. A test does the engine's part (objects, the
/// inspector fields a prefab sets, frames, touches: swipes through EasyTouch.Raise, drags as UICamera
/// sends them) and, where no code of the game calls a script (the battle simulation is a stand-in),
/// the calls that battle would make: a lesson step, a critical hit, a buff, the line-up's seating, a win.
/// </summary>
public class EngineScriptTests
{
    /// <summary>
    /// Paths of the login panel's tab, the guide's dialog box and the dialog view; the first two
    /// are clones made at run time.
    /// </summary>
    private const string Login = "UIRoot/Center/LoginPanel(Clone)/Tab/";
    private const string Box = "GuideMananger/DialogBox(Clone)/";
    private const string Dialog = "UIRoot/Top/DialogView";

    /// <summary>A new player named in the login screen reaches the opening battle's scene, loaded once its
    /// resources are there (the scene's five-second fallback can load it before, in game time).</summary>
    private static GameRun EnterOpeningBattle()
    {
        var game = GameRun.Enter();
        game.RunUntil(() => GameRun.Shown(Login + "RegisterName"));
        EngineHost.Type(Login + "RegisterName/Name/Input", "小明");
        EngineHost.Click(Login + "RegisterName/Btn/Login");
        game.RunUntil(() => Application.loadedLevelName == "Fight" && SceneControl.Instance.RealLoadScence);
        return game;
    }

    /// <summary>An object of a scene or prefab, under its parent, shown or not.</summary>
    private static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Deactivated before any component is added, so scripts added later start only when the
        // test shows the object, after their fields are set as a prefab would set them.
        go.SetActive(active);
        // A null parent leaves the object at the scene root.
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Joins the indices of the shown Clip0 to Clip3: "1" when only Clip1 shows, "" when none
    /// shows.
    /// </summary>
    private static string ShownClips() => string.Concat(Enumerable.Range(0, 4).Where(i => GameRun.Shown(Box + "Clip" + i)));

    [Fact]
    public void IntroCutscenePlaysItsClipsInOrderWithTheDialogBetweenThenCreatesTheRole() => Isolated.Run(typeof(EngineScriptTests), nameof(IntroBody), false);

    /// <summary>Plays the intro; passing the second cutscene at its first clip when asked.</summary>
    private static void IntroBody(bool pass)
    {
        using var game = EnterOpeningBattle();
        GameManager gm = GameObject.Find("_GameManager").GetComponent<GameManager>();
        // One frame lets the dialog box be created under the guide manager and scaled.
        EngineHost.Frame(GameHost.FrameStep);
        Assert.Equal(new Vector3(20, 20, 1), GameObject.Find(Box.TrimEnd('/')).transform.localScale);
        Assert.Equal("0", ShownClips());
        game.Run(0.4f);
        Assert.Equal("0", ShownClips());
        // Clip0 still shows at 0.4 seconds and Clip1 has taken over by 0.6, so the switch falls
        // between them.
        game.Run(0.2f);
        Assert.Equal("1", ShownClips());
        game.Run(1f);
        Assert.Equal("", ShownClips());
        // The first cutscene has no pass button.
        Assert.False(GameRun.Shown(Box + "PassBtn"));
        // Five lines, each identified by its speaker. Skills stay unusable until the dialog
        // closes, and each click waits 0.6 seconds for the next line.
        foreach (string speaker in new[] { "吕布", "关羽", "张飞", "甄姬", "吕布" })
        {
            Assert.Equal(speaker, GameRun.Text(Dialog + "/Name"));
            Assert.False(gm.SkillCanUse);
            EngineHost.Click(Dialog);
            game.Run(0.6f);
        }
        Assert.False(GameRun.Shown(Dialog));
        Assert.True(gm.SkillCanUse);
        // Dialog 1001 holds seven entries, and TryRunDialog still returns true after the view has
        // closed.
        Assert.Equal(7, DataSource.DiaList["1001"].DialogList.Count);
        Assert.True(DialogView.Instance.TryRunDialog());

        // Half a second before the battle time, the second cutscene has begun at Clip2, now with a
        // pass button.
        game.Run(GameManager.BattleTime - 0.5f);
        Assert.True(GameRun.Shown(Box + "PassBtn"));
        Assert.Equal("2", ShownClips());
        // A slow network: the server answers only once the clips and the fifteen-second fallback are over.
        GameServer.ServerHost.EditRole("player1", _ =>
        {
            // Runs inside the edit callback while the server holds its reply, so the game time
            // advanced here passes before the client hears back.
            if (pass) EngineHost.Click(Box + "PassBtn");
            game.Run(1f);
            // If passed, no clip shows a second later; if played, the chain has moved on to Clip3.
            Assert.Equal(pass ? "" : "3", ShownClips());
            game.Run(15f);
        });
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/MainUI") && !GameRun.Shown("UIRoot/Top/ProgressBar"));
        // The main screen is reached at local guide step 3, with the one card the new role gets.
        Assert.Equal(3, UIDataManager.Instance.localGuideStep);
        Assert.Single(UIDataManager.Instance.role.Bag);
        // The creation event is recorded once, even though the reply came after the clips and the
        // fallback.
        Assert.Single(Sphere.TalkingDataGA.Calls, c => c.StartsWith("OnEvent(FinishCreate,")); // the role is made once
    }

    [Fact]
    public void PassingTheCutsceneStopsItsChainAndCreatesTheRole()
    {
        // Each body runs isolated: passing at the first cutscene, then passing at the second
        // within the full intro.
        Isolated.Run(typeof(EngineScriptTests), nameof(PassBody));
        Isolated.Run(typeof(EngineScriptTests), nameof(IntroBody), true);
    }

    private static void PassBody()
    {
        using var game = EnterOpeningBattle();
        // 0.2 seconds in, the first cutscene's Clip0 is still showing.
        game.Run(0.2f);
        EngineHost.Click(Box + "PassBtn");
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/MainUI") && !GameRun.Shown("UIRoot/Top/ProgressBar"));
        // No dialog list was ever loaded: passing skipped the dialog as well as the clips.
        Assert.Null(DataSource.DiaList);
        Assert.Single(UIDataManager.Instance.role.Bag);
    }

    [Fact]
    public void TheSkillLessonShowsTheHintOfEachStep() => Isolated.Run(typeof(EngineScriptTests), nameof(LessonBody));

    private static void LessonBody()
    {
        // The guide manager is made by hand; its object name is the root of the hint paths below.
        var guide = new GameObject("GuideMananger").AddComponent<GuideMananger>();
        guide.Creat_TeachSkillUse();
        Assert.Same(guide.transform, guide.InTeachUseSkill.transform.parent);
        // The lesson object is put under the manager and scaled 20 times in x and y.
        Assert.Equal(new Vector3(20, 20, 1), guide.InTeachUseSkill.transform.localScale);
        string Hints() => string.Join(",", new[] { "XiaoQiao", "JiangZiYa", "Speed", "Auto" }.Where(h => GameRun.Shown("GuideMananger/TeachSkill(Clone)/" + h)));
        // The first reading is taken before any step, with no hint shown.
        var shown = new List<string> { Hints() };
        foreach (Action step in new Action[] { guide.Go_XiaoQiao, guide.Go_JiangZiYa, guide.GoTeachSpeed, guide.GoTeachAuto, guide.ClearTeach })
        {
            step();
            shown.Add(Hints());
        }
        // Each step shows only its own hint and ClearTeach hides them all, so the six readings are
        // empty, four single hints, then empty.
        Assert.Equal(new[] { "", "XiaoQiao", "JiangZiYa", "Speed", "Auto", "" }, shown);
    }

    [Fact]
    public void GuideStepIdsRunInOrderWithinTheirGroupThenEnd() => Isolated.Run(typeof(EngineScriptTests), nameof(GuideStepsBody));

    private static void GuideStepsBody()
    {
        // A GameObject named Store serves as the screen passed to each guide call.
        var screen = new GameObject("Store");
        NewGuildManager guide = NewGuildManager.Instance;
        // firstAfterWar is set before Init, which selects the group whose steps start at 10101.
        guide.firstAfterWar = true;
        guide.Init();
        var seen = new List<int>();
        // Each pass shows the current step on the screen and removes it, which advances
        // GuideAction; the loop ends when GuideAction becomes NUll.
        while (guide.GuideAction != NewGuildConfig.GuideAction.NUll)
        {
            seen.Add((int)guide.GuideAction);
            guide.addGuild(screen, Vector3.zero, 1, 1f);
            guide.removeGuild(screen);
        }
        // Six steps, 10101 to 10106, one after another within their group.
        Assert.Equal(new[] { 10101, 10102, 10103, 10104, 10105, 10106 }, seen);
        // Once the group ends, no guide is running.
        Assert.False(NewGuildManager.isGuilding);
    }

    /// <summary>
    /// Only the horizontal delta is set; positive x turns the ring one way and negative x the
    /// other.
    /// </summary>
    private static Gesture Swipe(float x) => new Gesture { deltaPosition = new Vector2(x, 0) };

    [Fact]
    public void ARingOfCharactersTurnsOneSlotPerSwipe() => Isolated.Run(typeof(EngineScriptTests), nameof(RingBody));

    private static void RingBody()
    {
        var main = Obj("SelectRole");
        var ring = Obj("Ring", main, false);
        var select = ring.AddComponent<SelectCharacter>();
        // Four characters on a circle of radius 10 (Round), 90 degrees apart.
        select.Count = 4;
        select.Round = 10;
        select.MainGo = main;
        select.MyCamera = new GameObject("Camera").AddComponent<Camera>().transform;
        // The camera sits 30 units behind the ring's centre.
        select.MyCamera.localPosition = new Vector3(0, 0, -30);
        select.MoveGo = Enumerable.Range(0, 4).Select(i => Obj("Role" + i, ring).transform).ToList();
        // Shown only now, so SelectCharacter starts with Count, Round and MoveGo already set.
        ring.SetActive(true);
        EngineHost.Frame(0.05f);
        // Role i sits at (-10 sin(90i), 0, 10 cos(90i)); for example, i = 1 gives (-10, 0, 0).
        Assert.Equal(new[] { new Vector3(0, 0, 10), new Vector3(-10, 0, 0), new Vector3(0, 0, -10), new Vector3(10, 0, 0) }, select.MoveGo.Select(c => c.localPosition));
        // Folds the difference into -180..180 before comparing: a yaw of 359.5 against 0 gives
        // ((359.5 % 360) + 540) % 360 - 180 = -0.5, within 1.5.
        bool Yaw(float degrees) => Math.Abs(((ring.transform.eulerAngles.y - degrees) % 360 + 540) % 360 - 180) < 1.5f;
        EasyTouch.Raise("swipe", Swipe(30));
        EngineHost.Run(0.3f);
        EasyTouch.Raise("swipe", Swipe(30)); // dropped: the ring still turns
        EngineHost.Run(0.5f);
        // The first swipe turned the ring to 270; the second, raised while it was still turning,
        // added nothing.
        Assert.True(Yaw(270));
        // Two swipes the other way: 270 to 0, then 0 to 90.
        foreach (float expected in new[] { 0f, 90f })
        {
            EasyTouch.Raise("swipe", Swipe(-30));
            EngineHost.Run(0.8f);
            Assert.True(Yaw(expected));
        }
        ring.SetActive(false);
        // A swipe while the ring is hidden is not kept, so after it shows again the yaw stays at
        // 90.
        EasyTouch.Raise("swipe", Swipe(30));
        ring.SetActive(true);
        EngineHost.Run(0.8f);
        Assert.True(Yaw(90));
        for (int i = 0; i < 8; i++) // twice round: each step ends on a slot, without drift
        {
            EasyTouch.Raise("swipe", Swipe(30));
            EngineHost.Run(0.8f);
        }
        // Eight steps of -90 make -720, so the ring ends where it began, within a tenth of a
        // degree.
        Assert.InRange(ring.transform.eulerAngles.y, 89.9f, 90.1f);
    }

    [Fact]
    public void ThreeCardsChangePlacesOnceForAHeldSwipe() => Isolated.Run(typeof(EngineScriptTests), nameof(CardsBody));

    private static void CardsBody()
    {
        // Inactive until the roles are set, so NewSelectCharacter starts with them.
        var main = Obj("SelectRole", null, false);
        var select = main.AddComponent<NewSelectCharacter>();
        select.MainGo = main;
        select.MyCamera = new GameObject("Camera").AddComponent<Camera>().transform;
        // The front place at the centre, and two places 300 to either side and 50 behind.
        Vector3[] places = { new Vector3(0, 0, 0), new Vector3(300, 0, 50), new Vector3(-300, 0, 50) };
        select.roles = Enumerable.Range(0, 3).Select(i =>
        {
            var card = Obj("Card" + (101 + i), main);
            card.AddComponent<Renderer>();
            card.transform.localPosition = places[i];
            // Only the front card is at full scale; the others are 0.8 in x and y.
            card.transform.localScale = i == 0 ? Vector3.one : new Vector3(0.8f, 0.8f, 1);
            return card;
        }).ToList();
        main.SetActive(true);
        EngineHost.Run(0.2f);
        string Colors() => string.Concat(select.roles.Select(r => r.GetComponent<Renderer>().material.color == Color.white ? "W" : "G"));
        // W marks a white card and G any other colour; only the front card is white.
        Assert.Equal("WGG", Colors());
        EasyTouch.Raise("start", Swipe(-20));
        EasyTouch.Raise("swipe", Swipe(-20));
        EngineHost.Run(0.3f);
        EasyTouch.Raise("swipe", Swipe(-20));
        EngineHost.Run(0.3f);
        EasyTouch.Raise("end", Swipe(-20));
        // A left swipe held over two updates moves the cards once: each takes the next place, so
        // card 2 is now in front.
        Assert.Equal(new[] { places[1], places[2], places[0] }, select.roles.Select(r => r.transform.localPosition));
        Assert.Equal("GGW", Colors());
        // The card now in front is scaled back to one.
        Assert.Equal(Vector3.one, select.roles[2].transform.localScale);
        EasyTouch.Raise("start", Swipe(20));
        EasyTouch.Raise("swipe", Swipe(20));
        EngineHost.Run(0.1f);
        EasyTouch.Raise("end", Swipe(20));
        EasyTouch.Raise("start", Swipe(20));
        EasyTouch.Raise("swipe", Swipe(20));
        EasyTouch.Raise("end", Swipe(20));
        // The second right swipe starts 0.1 seconds into the first one's move and adds no move;
        // one step back restores the first layout.
        EngineHost.Run(0.3f);
        Assert.Equal(places, select.roles.Select(r => r.transform.localPosition));
        Assert.Equal("WGG", Colors());
    }

    [Fact]
    public void ACriticalLabelPopsOverItsHeroThenRisesFadesAndGoesBackToItsPool() => Isolated.Run(typeof(EngineScriptTests), nameof(CriticalBody));

    private static void CriticalBody()
    {
        // A prefab asset with the fields an inspector would set: a 0.2-second punch, 0.5 seconds
        // of fading, a rise at 2 units a second and a linear fade curve.
        var prefab = GameObject.CreateAsset("CriLabel");
        var asset = prefab.GetComponent<CriticalLabelManager>();
        asset.UiSprite = prefab.GetComponent<UISprite>();
        asset.TimePunch = 0.2f;
        asset.TimeDisapper = 0.5f;
        asset.SpeedRise = 2f;
        asset.PunchScaleCri = new Vector3(0.06f, 0.06f, 1f);
        asset.Disappear = AnimationCurve.Linear(0, 0, 1, 1);
        var label = UnityEngine.Object.Instantiate(prefab).GetComponent<CriticalLabelManager>();
        var hero = new GameObject("Hero").AddComponent<HeroManager>();
        hero.transform.position = new Vector3(1, 2, 0);
        // Placed against the hero at (1, 2, 0): x is -0.37 and the scale 0.045, three quarters of
        // PunchScaleCri's 0.06.
        label.GoCritical(hero);
        Assert.Equal("普通暴击", label.UiSprite.spriteName);
        Assert.Equal(-0.37f, label.transform.position.x, 3);
        Assert.Equal(0.045f, label.transform.localScale.x, 4);
        EngineHost.Run(0.25f);
        // Past the 0.2-second punch, the scale has reached 0.06 and the label sits at a height of
        // 9.5.
        Assert.Equal(0.06f, label.transform.localScale.x, 4);
        Assert.Equal(9.5f, label.transform.position.y, 3);
        EngineHost.Run(0.3f);
        // Midway through fading, alpha lies between its ends and the label has risen to about 10.
        Assert.InRange(label.UiSprite.alpha, 0.2f, 0.8f);
        Assert.InRange(label.transform.position.y, 9.8f, 10.2f);
        EngineHost.Run(0.5f);
        Assert.False(label.gameObject.activeSelf);
        // Hidden for reuse, with alpha restored to 1.
        Assert.Equal(1f, label.UiSprite.alpha);
    }

    [Fact]
    public void ABloodBarFollowsItsCardAndAZhuLingBuffRampsMovesAndResets() => Isolated.Run(typeof(EngineScriptTests), nameof(BarAndBuffBody));

    private static void BarAndBuffBody()
    {
        var card = Obj("Card");
        card.transform.position = new Vector3(5, 1, 0);
        var barObject = Obj("BloodBar");
        // The bar moves only once it has something to follow, so a tenth of a second leaves it at
        // the origin.
        var bar = barObject.AddComponent<BloodBarExp>();
        bar.UiSlider = barObject.AddComponent<UISlider>();
        EngineHost.Run(0.1f);
        Assert.Equal(Vector3.zero, barObject.transform.position);
        bar.Follow(card);
        card.transform.position = new Vector3(-40, 2, 0);
        EngineHost.Frame(0.05f);
        // One frame after the card moves, the bar is at the card's new x, with a y of 110 and a
        // scale of 1.3 in y.
        Assert.Equal(new Vector3(-40, 110, 0), barObject.transform.position);
        Assert.Equal(new Vector3(1f, 1.3f, 1f), barObject.transform.localScale);

        // Inactive until Go, which shows it and starts the particles.
        var buffObject = Obj("ZhuLing", null, false);
        ParticleSystem particle = buffObject.AddComponent<ParticleSystem>();
        var buff = buffObject.AddComponent<ZhuLingBuff>();
        buff.StartPos = new Vector3(0, -50, 0);
        buff.EndPos = 100;
        // Three phases of 0.4 seconds each.
        buff.Time2 = buff.Time = buff.Time3 = 0.4f;
        // A tween on the card, started before Go, still reaches 20, so the buff's tweens leave
        // other objects' tweens running.
        LeanTween.moveLocalY(card, 20, 0.4f); // another object's tween goes on
        buff.Go();
        Assert.True(buffObject.activeSelf && particle.isPlaying);
        EngineHost.Run(0.2f);
        // First phase: emission climbing while the buff stays at its start height.
        Assert.InRange(particle.emissionRate, 50, 100);
        Assert.Equal(-50f, buffObject.transform.localPosition.y);
        EngineHost.Run(0.4f);
        Assert.Equal(20f, card.transform.localPosition.y);
        Assert.Equal(150f, particle.emissionRate);
        // Second phase: emission at 150 and the buff between its start and 100.
        Assert.InRange(buffObject.transform.localPosition.y, 0f, 99f);
        EngineHost.Run(0.4f);
        Assert.Equal(100f, buffObject.transform.localPosition.y);
        // Third phase: at the top, with emission falling.
        Assert.InRange(particle.emissionRate, 50, 100);
        EngineHost.Run(0.3f);
        Assert.False(buffObject.activeSelf || particle.isPlaying);
        // Ended: hidden, particles stopped, and back at its start height for the next Go.
        Assert.Equal(-50f, buffObject.transform.localPosition.y);
    }

    [Fact]
    public void AnIconFlashesOnlyWhileShownAndGoesOutWhenStopped() => Isolated.Run(typeof(EngineScriptTests), nameof(FlashBody));

    private static void FlashBody()
    {
        var icon = Obj("Icon", null, false);
        var flash = icon.AddComponent<IconFlashRed>();
        flash.Red = icon.AddComponent<UISprite>();
        flash.MyTweenAlpha = icon.AddComponent<TweenAlpha>();
        flash.MyTweenAlpha.to = 0;
        flash.MyTweenAlpha.style = UITweener.Style.PingPong;
        // The tween starts disabled, as a prefab would have it.
        flash.MyTweenAlpha.enabled = false;
        flash.FlashGo();
        // FlashGo on a hidden icon leaves the tween off.
        Assert.False(flash.MyTweenAlpha.enabled);
        icon.SetActive(true);
        flash.FlashGo();
        EngineHost.Run(0.5f);
        // Once shown, the ping-pong alpha is midway after half a second.
        Assert.InRange(flash.Red.alpha, 0.2f, 0.8f);
        flash.FlashOff();
        EngineHost.Run(0.5f);
        // FlashOff leaves the icon fully transparent.
        Assert.Equal(0f, flash.Red.alpha);

        // With no tween assigned, the script still has one, and it is off.
        Assert.False(Obj("Plain").AddComponent<IconFlashRed>().MyTweenAlpha.enabled);
    }

    [Fact]
    public void ALineUpCardDraggedAlongItsRowTakesTheSeatWhereItIsDropped() => Isolated.Run(typeof(EngineScriptTests), nameof(DragBody));

    private static void DragBody()
    {
        // A Bag-tagged object and a UIDragDropRoot are made first; the dragged card is moved under
        // the drag root, as checked below.
        Obj("Bag").tag = "Bag";
        Obj("DragRoot").AddComponent<UIDragDropRoot>();
        var boardObject = Obj("Embattle");
        var root = boardObject.AddComponent<UIRoot>();
        root.scalingStyle = UIRoot.Scaling.Constrained;
        root.manualHeight = 1440;
        var board = boardObject.AddComponent<UiEmbattle>();
        board.Guide8 = Obj("Guide8", boardObject);
        board.Row1 = Obj("Row1", boardObject).AddComponent<MyUiGrid>();
        var cards = Enumerable.Range(0, 3).Select(i =>
        {
            var card = Obj("Card" + i);
            card.AddComponent<CardItem>();
            card.AddComponent<BoxCollider>();
            card.AddComponent<MyDragDrop>();
            board.Row1.ReSort_Auto(card, false);
            return card;
        }).ToArray();
        EngineHost.Frame(0.05f);
        // Reads the seat order by x; the names are Card0 to Card2, so Substring(4) leaves the
        // digit.
        string Seats() => string.Concat(board.Row1.GetComponentsInChildren<CardItem>().OrderBy(c => c.transform.localPosition.x).Select(c => c.name.Substring(4)));

        Drag(cards[0], 160, board.Row1.gameObject, () =>
        {
            Assert.Same(UIDragDropRoot.root, cards[0].transform.parent);
            Assert.True(board.Draging);
            Assert.Equal("12", Seats());
            // While card 0 is lifted out, the others close up: card 1 first and card 2 at x 150.
            Assert.Equal(150f, cards[2].transform.localPosition.x);
        });
        Assert.Equal("120", Seats());
        // Dropped 160 to the right, card 0 takes the last seat at x 300, one 150-wide step after
        // card 2.
        Assert.Equal(300f, cards[0].transform.localPosition.x);
        Assert.False(board.Draging);
        Assert.False(board.Guide8.activeSelf);
        board.Row1.transform.localPosition = new Vector3(50, 0, 0);
        EngineHost.Frame(0.05f);
        // The next frame pulls a shifted row back to x 0.
        Assert.Equal(Vector3.zero, board.Row1.transform.localPosition);
        EngineHost.Run(0.4f);
        board.Row1.transform.localPosition = new Vector3(50, 0, 0);
        EngineHost.Frame(0.05f);
        // 0.4 seconds later the row is no longer held in place.
        Assert.Equal(50f, board.Row1.transform.localPosition.x);

        UIDataManager.Instance.localGuideStep = 4;
        Drag(cards[1], -400, board.Row1.gameObject, () => { });
        // At guide step 4, card 1 is dragged 400 to the left and also ends in the last seat.
        Assert.Equal("201", Seats());
    }

    /// <summary>A drag as NGUI's UICamera delivers it: press, drag start, a move, release over the surface.</summary>
    private static void Drag(GameObject card, float x, GameObject surface, Action whileDragging)
    {
        // The current touch's totalDelta is what the card reads as the distance dragged.
        UICamera.currentTouchID = 1;
        UICamera.currentTouch = new UICamera.MouseOrTouch { totalDelta = new Vector2(x, 0) };
        UICamera.Notify(card, "OnPress", true);
        UICamera.Notify(card, "OnDragStart", null);
        UICamera.Notify(card, "OnDrag", new Vector2(x, 0));
        whileDragging();
        // Set just before release, so the drop lands over the given surface.
        UICamera.hoveredObject = surface;
        UICamera.Notify(card, "OnDragEnd", null);
    }

    [Fact]
    public void TheCommitButtonShowsItsGuideOnTutorialStepThreeAndForgetsTheCommitWhenHidden() => Isolated.Run(typeof(EngineScriptTests), nameof(CommitBody));

    private static void CommitBody()
    {
        foreach (int step in new[] { 3, 5 })
        {
            // A fresh role on each pass: tutorial step 3, then 5.
            UIDataManager.Instance.role = new Role { RoleInfo = new RoleInfo { TutorialStep = step } };
            var button = Obj("Commit" + step).AddComponent<MyUiButton>();
            button.guide = Obj("Guide" + step, null, false);
            EngineHost.Frame(0.05f);
            // The guide shows only at step 3.
            Assert.Equal(step == 3, button.guide.activeSelf);
            button.HasCommit = true;
            button.gameObject.SetActive(false);
            // Hiding the button resets HasCommit.
            Assert.False(button.HasCommit);
        }
    }

    [Fact]
    public void ABoxShakesForThreeSecondsThenOpensOnThePrize() => Isolated.Run(typeof(EngineScriptTests), nameof(BoxBody));

    private static void BoxBody()
    {
        using var game = GameRun.EnterMain();
        var boxObject = Obj("Box", null, false);
        var box = boxObject.AddComponent<NewBoxMoveAnimator>();
        box.icon = boxObject.AddComponent<UISprite>();
        box.Mask = Obj("Mask", null, false);
        var moveBox = Obj("MoveBox", boxObject, false);
        SkeletonAnimation shake = moveBox.AddComponent<SkeletonAnimation>();
        // Shown with icon, Mask and MoveBox set, so the animator starts with them.
        boxObject.SetActive(true);
        box.startRatoion();
        Assert.True(moveBox.activeSelf && box.Mask.activeSelf);
        // The icon is hidden while the box shakes.
        Assert.Equal(0f, box.icon.alpha);
        Assert.Equal("A", shake.AnimationName);
        game.Run(1.5f);
        // The shake moves from A to B by 1.5 seconds and to C by 2.5.
        Assert.Equal("B", shake.AnimationName);
        game.Run(1f);
        Assert.Equal("C", shake.AnimationName);
        box.startRatoion();
        // A second start during the shake does not restart it.
        Assert.Equal("C", shake.AnimationName);
        Assert.False(GameRun.Shown("UIRoot/Top/NewExperiencePrizeView"));
        game.Run(0.6f);
        Assert.False(moveBox.activeSelf || box.Mask.activeSelf);
        Assert.Equal(1f, box.icon.alpha);
        // After 3.1 seconds the shake and the mask are gone, and the icon shows its sprite at full
        // alpha.
        Assert.Equal("1_0002_gold3", box.icon.spriteName);
        Assert.True(GameRun.Shown("UIRoot/Top/NewExperiencePrizeView"));
    }

    [Fact]
    public void AfterAWinTheWinScreensButtonGoesBackToTheStore() => Isolated.Run(typeof(EngineScriptTests), nameof(BackBody));

    private static void BackBody()
    {
        using var game = GameRun.EnterMain();
        var win = Obj("Win");
        var back = win.AddComponent<BackToPlace>();
        // The button calls ToChouQU by name through an EventDelegate, as an onClick set in the
        // inspector would.
        Obj("ToStore", win).AddComponent<UIButton>().onClick.Add(new EventDelegate(back, "ToChouQU"));
        newBattleWin.newBattleWinLab = 1;
        EngineHost.Click("Win/ToStore");
        Assert.False(SceneControl.Instance.openLastView);
        game.RunUntil(() => GameRun.Shown("UIRoot/Center/Store") && !GameRun.Shown("UIRoot/Top/ProgressBar"));
        // A further second checks that the store stays open.
        game.Run(1f);
        Assert.True(GameRun.Shown("UIRoot/Center/Store"));
    }

    [Fact]
    public void ANameWithABannedWordIsRefusedAndAPartOfOneIsNot() => Isolated.Run(typeof(EngineScriptTests), nameof(FilterBody));

    private static void FilterBody()
    {
        using var game = GameRun.Enter();
        game.RunUntil(() => GameRun.Shown(Login + "RegisterName"));
        EngineHost.Type(Login + "RegisterName/Name/Input", "GM小明");
        EngineHost.Click(Login + "RegisterName/Btn/Login");
        // The name is refused at once with a message.
        Assert.Equal("包含非法字，请重新输入", GameRun.Text("UIRoot/Top/FloatMsg"));
        game.Run(2f);
        // Two seconds later the role still has its default nick.
        Assert.Equal("未命名", UIDataManager.Instance.role.Nick);
        EngineHost.Type(Login + "RegisterName/Name/Input", "客"); // within 客服, but no banned word
        EngineHost.Click(Login + "RegisterName/Btn/Login");
        // A single character of a longer word is accepted, and the nick becomes 客 once the reply
        // arrives.
        game.RunUntil(() => UIDataManager.Instance.role.Nick == "客");
    }
}
