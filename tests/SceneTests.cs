/*
 * Drives the running game through text commands (click, wait, slide, down, up) passed to Game.Run,
 * then checks the scene objects, texts and data those commands left behind. Most tests begin from
 * Menu(), which starts a fresh game and moves it to the main menu, so each test sees the same
 * starting gold, hero and deck. Tests change state either through clicks or by writing fields such
 * as Game.Gu, Game.Pl or Game.Rc directly before clicking. Game.Message holds the open message box
 * text, and Say clears it first, so each expected message belongs to the commands just run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Scene paths: Map is the map panel, Box the card box inside the deck panel, and Lib and Deck
    /// the content objects whose children are the library and deck entries.
    /// </summary>
    const string Map = "Canvas/UsualDown_UI/";
    const string Box = "Canvas/UsualRight_UI/cardDuck_UI/";
    const string Lib = Box + "LibraryView/Viewport/Content";
    const string Deck = Box + "DeckView/Viewport/Content";
    /// <summary>
    /// CanvasManager holds the panels and the anchor transforms (Middle_UI, UpTo_UI and others)
    /// that panels are moved to; tests compare panel positions against these anchors.
    /// </summary>
    static CanvasManager Cm => Game.Canvas.GetComponent<CanvasManager>();

    // Closes the message box, runs the commands and returns what the box then shows ("" when closed).
    static string Say(params string[] cmds)
    {
        // Closing first matters because a message left from an earlier step would otherwise be
        // returned as if these commands had produced it.
        if (Game.Message != "") Game.Run("click Canvas/Xinxi_UI/Close");
        Game.Run(cmds);
        return Game.Message;
    }
    static void Menu() { Game.Start(); Game.ToMenu(); } // ToMenu itself doesn't start a new game
    /// <summary>
    /// The 1.5 s wait lets the panel finish moving onto the middle anchor before anything is
    /// checked.
    /// </summary>
    static void OpenMap() => Game.Run("click Canvas/UsualMiddle_UI/Map", "wait 1.5");
    /// <summary>
    /// An active combat middle panel is the sign that a fight has started.
    /// </summary>
    static bool InFight() => Cm.CombatMiddle_UI.activeSelf;

    [Fact]
    public void MainMenuPanelsOpenAndClose()
    {
        Menu();
        // Each main-menu button is paired with the panel it should open; that panel's own Back
        // button is found through the panel's name.
        foreach (var (button, panel) in new[] { ("Role", Cm.UsualLeft_UI), ("Deck", Cm.UsualRight_UI), ("Store", Cm.UsualUp_UI), ("Map", Cm.UsualDown_UI) })
        {
            Game.Run("click Canvas/UsualMiddle_UI/" + button, "wait 1.5");
            Assert.True(panel.activeSelf, button);
            // Opening moves the panel onto the Middle_UI anchor and hides the main menu; Back must
            // undo both.
            Assert.Equal(Cm.Middle_UI.position, panel.transform.position);
            Assert.False(Cm.UsualMiddle_UI.activeSelf);
            Game.Run("click Canvas/" + panel.name + "/Back", "wait 1.5");
            Assert.False(panel.activeSelf, button);
            Assert.True(Cm.UsualMiddle_UI.activeSelf);
            Assert.Equal(Cm.Middle_UI.position, Cm.UsualMiddle_UI.transform.position);
        }
    }

    [Fact]
    public void ChosenHeroFillsHpMpAndTheCharacterPanel()
    {
        Game.Start();
        Game.Run("wait 2", "click Canvas/StartDown_UI/New");
        // Before a hero is picked the level text is still empty.
        Assert.Equal("", Game.Text("Canvas/UsualLeft_UI/lv_txt"));
        Game.Run("click Canvas/StartMiddle_UI/Hero9", "click Canvas/StartMiddle_UI/Hero1"); // the first choice stays
        // Hero 9 starts with statuses 2024 and 2025, and the same ids come back as the fight's
        // status list at the end.
        Assert.Equal(9, Game.Pl.id);
        Assert.Equal(new[] { 2024, 2025 }, Game.Pl.State_Start);
        Assert.Equal("Lv.1", Game.Text("Canvas/UsualLeft_UI/lv_txt"));
        Assert.Equal("0/100", Game.Text("Canvas/UsualLeft_UI/ex_txt"));
        // Start screen figures: 300 gold to spend, attack 3 and an upgrade price of 150.
        Assert.Equal("300", Game.Text("Canvas/UsualLeft_UI/moneyplay_txt"));
        Assert.Equal("3", Game.Text("Canvas/UsualLeft_UI/damage_txt"));
        Assert.Equal("150", Game.Text("Canvas/UsualLeft_UI/money_txt"));
        Game.Run("click Canvas/StartMiddle_UI/Enter", "wait 2");
        Game.Fight();
        // 90 hp and 14 mp are the chosen hero's full values once the fight begins.
        Assert.Equal("90/90", Game.Text("Canvas/CombatDown_UI/hp_txt"));
        Assert.Equal("14/14", Game.Text("Canvas/CombatDown_UI/mp_txt"));
        Assert.Equal(new[] { 2024, 2025 }, Game.Pl.State.Select(s => s.id));
    }

    [Fact]
    public void AttackUpgradeCostsGoldAndNeedsLevel()
    {
        Menu();
        Game.Run("click Canvas/UsualMiddle_UI/Role", "wait 1.5");
        // At level 1 the upgrade is refused even though the gold is enough; setting level 5 lets
        // one upgrade through.
        Assert.Equal("你的等级不足", Say("click Canvas/UsualLeft_UI/Upgrade")); // attack 3, level 1
        Game.Pl.Lv = 5;
        // Traced: 300 gold minus the 150 price leaves 150, attack rises from 3 to 4 and the next
        // price becomes 200.
        Assert.Equal("", Say("click Canvas/UsualLeft_UI/Upgrade"));
        Assert.Equal("4", Game.Text("Canvas/UsualLeft_UI/damage_txt"));
        Assert.Equal("200", Game.Text("Canvas/UsualLeft_UI/money_txt"));
        Assert.Equal("150", Game.Text("Canvas/UsualLeft_UI/moneyplay_txt"));
        // The new attack is also written into the item table, here checked on item 326 and item 1.
        Assert.Equal(4, ItemInfo._instance.IteminfoDict[326].itemdamage);
        // With 150 gold against a price of 200, the second upgrade is refused and the gold stays
        // at 150.
        Assert.Equal("金币不足", Say("click Canvas/UsualLeft_UI/Upgrade"));
        Assert.Equal(150, Game.Pl.money);
        Assert.Equal(4, ItemInfo._instance.IteminfoDict[1].itemdamage);
    }

    [Fact]
    public void VolumeAndCardSpeedSlidersSetTheGame()
    {
        Menu();
        Game.Run("click Canvas/UsualMiddle_UI/Role", "wait 1.5", "slide Canvas/UsualLeft_UI/Volume 0.3", "slide Canvas/UsualLeft_UI/CardSpeed 0.8");
        // A slider value of 0.3 reaches both the audio source and the stored sound intensity; card
        // speed 0.8 is expected to give a play speed of 2.
        Assert.Equal(0.3f, Game.Obj("SoundManager").GetComponent<SoundManager>().audioSource.volume);
        Assert.Equal(0.3f, ItemInfo._instance.Sound_intensity);
        Assert.Equal(2f, Game.Gm.cardplayspeed);

        // at volume 0 a stage button's click is silent, above 0 it sounds again
        string Stage1() => Game.Run("click Canvas/UsualLeft_UI/Back", "wait 1.5", "click Canvas/UsualMiddle_UI/Map", "wait 1.5", "click " + Map + "Chapter1/Stage1",
            "click " + Map + "Back", "wait 1.5", "click Canvas/UsualMiddle_UI/Role", "wait 1.5");
        // The slide output and the route output are joined, so a sound printed by either step
        // would fail the check.
        Assert.DoesNotContain("sound:", Game.Run("slide Canvas/UsualLeft_UI/Volume 0") + Stage1());
        Assert.Contains("sound: 按键1", Game.Run("slide Canvas/UsualLeft_UI/Volume 0.5") + Stage1());
    }

    [Fact]
    public void LibraryAndDeckViewsMoveCardsBetweenThem()
    {
        Menu();
        // Opens the deck panel, then the card box, then its library tab.
        Game.Run("click Canvas/UsualMiddle_UI/Deck", "wait 1.5", "click Canvas/UsualRight_UI/cardDuck", "click " + Box + "Library");
        // The library lists 7 card kinds; 普通攻击 reads 0/4 because all four copies start in the
        // deck.
        Assert.Equal(7, Game.Obj(Lib).transform.childCount);
        Assert.Equal("普通攻击", Game.Text(Lib + "/items(Clone)[0]/cardname"));
        Assert.Equal("0/4", Game.Text(Lib + "/items(Clone)[0]/Cardnum_img/num_text"));

        // Switching to the deck tab hides the library view; the starting deck has 10 cards.
        Game.Run("click " + Box + "Cards");
        Assert.False(Game.Obj(Box + "LibraryView").activeSelf);
        Assert.Equal(10, Game.Obj(Deck).transform.childCount);
        // Shows the first deck card in the big view and closes it, so the next card is shown right
        // after one that hid magic_img.
        Game.Run("click " + Deck + "/items(Clone)[0]", "click Canvas/Card_Show/card");
        Game.Run("click " + Deck + "/items(Clone)[4]"); // a deck card opens the big view
        Assert.True(Game.Rc.Card_Show.activeSelf);
        Assert.Equal("重击", Game.Text("Canvas/Card_Show/card/cardname"));
        Assert.True(Game.Obj("Canvas/Card_Show/card/magic_img").activeSelf); // hidden for 普通攻击's 0, shown again
        Game.Run("click Canvas/Card_Show/card");
        Assert.False(Game.Rc.Card_Show.activeSelf);

        // The chooseimg of a deck card removes that card: 10 entries become 9, the deck keeps 3
        // copies of card id 1 and the library count rises to 1/4.
        Game.Run("click " + Deck + "/items(Clone)[0]/chooseimg");
        Assert.Equal(9, Game.Obj(Deck).transform.childCount);
        Assert.Equal(3, Game.Rc.deck.Count(c => c == 1));
        Game.Run("click " + Box + "Library");
        Assert.False(Game.Obj(Box + "DeckView").activeSelf);
        Assert.Equal("1/4", Game.Text(Lib + "/items(Clone)[0]/Cardnum_img/num_text"));
        // The first click moves the spare copy back, so 1/4 becomes 0/4 and the deck holds 4
        // copies again.
        Game.Run("click " + Lib + "/items(Clone)[0]", "click " + Lib + "/items(Clone)[0]"); // the second finds no stock
        Assert.Equal("0/4", Game.Text(Lib + "/items(Clone)[0]/Cardnum_img/num_text"));
        Assert.Equal(4, Game.Rc.deck.Count(c => c == 1));
        // The returned card is appended, so it appears at index 9, the last of the 10 entries.
        Game.Run("click " + Box + "Cards");
        Assert.Equal(10, Game.Obj(Deck).transform.childCount);
        Assert.Equal("普通攻击", Game.Text(Deck + "/items(Clone)[9]/cardname"));
    }

    [Fact]
    public void MapSwitchesRegionsAndShowsStageInfo()
    {
        Menu();
        OpenMap();
        // OpenMap must have moved the map panel onto the middle anchor.
        Assert.Equal(Cm.Middle_UI.position, Cm.UsualDown_UI.transform.position);
        // A stage's lock state is read from the Lock bool of its Animator.
        Assert.False(Game.Obj(Map + "Chapter1/Stage1").GetComponent<Animator>().GetBool("Lock")); // unlocked
        Assert.True(Game.Obj(Map + "Chapter1/Stage2").GetComponent<Animator>().GetBool("Lock"));
        Game.Run("click " + Map + "Right"); // the next region is still locked
        // fb names the region on show and fb_2 the region to its right.
        Assert.Equal("幽暗森林", Game.Text(Map + "fb"));
        Assert.Equal("冰封雪山", Game.Text(Map + "fb_2"));
        Assert.True(Game.Obj(Map + "Chapter1").activeSelf);

        // Selecting a stage fills in its name, its number, the reward line and its clear state.
        Game.Run("click " + Map + "Chapter1/Stage1");
        Assert.Equal("森林入口", Game.Text(Map + "Fuben_name"));
        Assert.Equal("第1关", Game.Text(Map + "Fuben_base"));
        Assert.Equal("奖励:<color=red>重击</color>(3),<color=red>火球术</color>(2)", Game.Text(Map + "Fuben_difficulty"));
        Assert.Equal("未通关", Game.Text(Map + "dis_1"));
        // Marking stage 1's first difficulty as cleared and selecting the stage again shows it:
        // dis_1 is cleared and dis_2 is not, and the first image's alpha drops to 0 while the
        // second stays at 1.
        Game.Gu.Gkcompler[0].compler[0] = true;
        Game.Run("click " + Map + "Chapter1/Stage1", "wait 0.5");
        Assert.Equal("已通关", Game.Text(Map + "dis_1"));
        Assert.Equal("未通关", Game.Text(Map + "dis_2"));
        Assert.Equal(0, Game.Obj(Map + "dis1_img").GetComponent<Image>().color.a);
        Assert.Equal(1, Game.Obj(Map + "dis2_img").GetComponent<Image>().color.a);

        // Unlocking region 2 lets Right switch chapters; fb_1 then names the region to the left,
        // and the stage details stay empty until a new stage is picked.
        Game.Gu.Fblock[1] = false;
        Game.Run("click " + Map + "Right");
        Assert.False(Game.Obj(Map + "Chapter1").activeSelf);
        Assert.True(Game.Obj(Map + "Chapter2").activeSelf);
        Assert.Equal("冰封雪山", Game.Text(Map + "fb"));
        Assert.Equal("幽暗森林", Game.Text(Map + "fb_1"));
        Assert.Equal("", Game.Text(Map + "Fuben_name"));
        Assert.False(Game.Obj(Map + "Chapter2/Stage3").GetComponent<Animator>().GetBool("Lock"));
        Assert.True(Game.Obj(Map + "Chapter2/Stage4").GetComponent<Animator>().GetBool("Lock"));
        // Stage3 shows its own features, its own reward line and its own uncleared state, none of
        // them taken from stage 1.
        Game.Run("click " + Map + "Chapter2/Stage3");
        Assert.Equal("禁疗", Game.Text(Map + "Fuben_features"));
        Assert.Equal("奖励:<color=red>重击</color>(3),<color=red>护盾</color>(2)", Game.Text(Map + "Fuben_difficulty"));
        Assert.Equal("未通关", Game.Text(Map + "dis_1"));
        Game.Run("click " + Map + "Left");
        Assert.True(Game.Obj(Map + "Chapter1").activeSelf);
        Assert.Equal("幽暗森林", Game.Text(Map + "fb"));
    }

    [Fact]
    public void StageEntryRefusesUntilAllowedThenGoStartsTheFight()
    {
        Menu();
        OpenMap();
        // Ts_goto0, Ts_goto1 and Ts_goto2 are the three difficulty buttons; with no stage chosen,
        // the first one is refused.
        Assert.Equal("请先选择一个副本", Say("click " + Map + "Ts_goto0"));
        Assert.Equal("关卡还未解锁", Say("click " + Map + "Chapter1/Stage2", "click " + Map + "Ts_goto0"));
        // The entry popup has not come in yet, so clicking its Go reports an error instead of
        // starting a fight.
        Assert.Equal("error: Canvas/Tsobj/Go is off the screen\n", Game.Run("click Canvas/Tsobj/Go", "wait 1").Replace("\r", ""));
        Assert.False(InFight());
        // The second difficulty needs the first one cleared, and the third needs the second one
        // cleared.
        Assert.Equal("需要先通关普通难度", Say("click " + Map + "Chapter1/Stage1", "click " + Map + "Ts_goto1"));
        Assert.Equal("需要先通关地狱难度", Say("click " + Map + "Ts_goto2"));
        // An empty deck is refused; the cards are put back because the fight below needs them.
        var deck = Game.Rc.deck.ToList();
        Game.Rc.deck.Clear();
        Assert.Equal("你的牌组里没有牌,无法战斗", Say("click " + Map + "Ts_goto0"));
        Game.Rc.deck.AddRange(deck);

        // An accepted choice brings the popup onto the middle anchor within 1.2 s; Cancel sends it
        // back to UpTo_UI without starting a fight.
        Assert.Equal("", Say("click " + Map + "Ts_goto0", "wait 1.2"));
        Assert.Equal("森林入口(普通)", Game.Text("Canvas/Tsobj/Ts_name"));
        Assert.Equal("普通难度", Game.Text("Canvas/Tsobj/Ts_base"));
        Assert.Equal(Cm.Middle_UI.position, Game.Obj("Canvas/Tsobj").transform.position);
        Game.Run("click Canvas/Tsobj/Cancel", "wait 1.5");
        Assert.Equal(Cm.UpTo_UI.position, Game.Obj("Canvas/Tsobj").transform.position);
        Assert.False(InFight());

        // Go starts the fight for stage id 1 against 史莱姆, hides the map and sends the popup back
        // up.
        Game.Run("click " + Map + "Ts_goto0", "wait 1.2", "click Canvas/Tsobj/Go", "wait 1.5");
        Assert.True(InFight());
        Assert.False(Cm.UsualDown_UI.activeSelf);
        Assert.Equal(1, Game.Gm.fbs.id);
        Assert.Equal("史莱姆(Clone)", Game.Gm.Enemy.name);
        Assert.Equal(Cm.UpTo_UI.position, Game.Obj("Canvas/Tsobj").transform.position);
    }

    [Fact]
    public void SecondChapterStageIsGatedByItsOwnFlags()
    {
        Menu();
        // Only stage 1's normal clear, one Gklock flag and the region 2 unlock are set; none of
        // these is Stage3's own clear record.
        Game.Gu.Gkcompler[0].compler[0] = true; // normal cleared on stage 1 only
        Game.Gu.Gklock[0].Gklock[1] = false;
        Game.Gu.Fblock[1] = false;
        OpenMap();
        Game.Run("click " + Map + "Right");
        // So Stage3's second difficulty is refused, and Stage4 stays locked.
        Assert.Equal("需要先通关普通难度", Say("click " + Map + "Chapter2/Stage3", "click " + Map + "Ts_goto1"));
        Assert.Equal("关卡还未解锁", Say("click " + Map + "Chapter2/Stage4", "click " + Map + "Ts_goto0"));
        // Gkcompler[2] is the record for Stage3, whose fbs.id is 3; marking its first difficulty
        // as cleared lets the second through, which is entered as dis 1.
        Game.Gu.Gkcompler[2].compler[0] = true;
        Assert.Equal("", Say("click " + Map + "Chapter2/Stage3", "click " + Map + "Ts_goto1", "wait 1.2"));
        Assert.Equal("雪山脚下(地狱)", Game.Text("Canvas/Tsobj/Ts_name"));
        Assert.Equal("地狱难度: 敌人更多", Game.Text("Canvas/Tsobj/Ts_base"));
        Game.Run("click Canvas/Tsobj/Go", "wait 1");
        Assert.True(InFight());
        Assert.Equal(3, Game.Gm.fbs.id);
        Assert.Equal(1, Game.Gm.fbs.dis);
    }

    [Fact]
    public void DialogueShowsLinesInOrderAndPlotZeroEntersTheStage()
    {
        Menu();
        GameObject pole = Game.Obj("Canvas/PoleManage/Pole");
        // The Guide dialogue has two lines, and the Next after the last one hides it without
        // starting a fight.
        Game.Run("click Canvas/UsualMiddle_UI/Guide");
        Assert.Equal("向导", Game.Text("Canvas/PoleManage/Pole/Protagonistname"));
        Assert.Equal("这里是地图，点击关卡可以查看详情和奖励。", Game.Text("Canvas/PoleManage/Pole/Content"));
        Game.Run("click Canvas/PoleManage/Pole/Next");
        Assert.Equal("通关后会解锁下一关，地区的最后一关通关后会解锁新的地区。", Game.Text("Canvas/PoleManage/Pole/Content"));
        Game.Run("click Canvas/PoleManage/Pole/Next");
        Assert.False(pole.activeSelf);
        Assert.False(InFight());

        OpenMap();
        // The map's Story dialogue has three lines; Next on the last one closes it and, after 1 s,
        // starts the stage 1 fight.
        Game.Run("click " + Map + "Story");
        Assert.Equal("村长", Game.Text("Canvas/PoleManage/Pole/Protagonistname"));
        Assert.Equal("勇者，前方就是魔物盘踞的地方了。", Game.Text("Canvas/PoleManage/Pole/Content"));
        Game.Run("click Canvas/PoleManage/Pole/Next", "click Canvas/PoleManage/Pole/Next");
        Assert.Equal("准备好了就出发吧！", Game.Text("Canvas/PoleManage/Pole/Content"));
        Assert.False(InFight());
        Game.Run("click Canvas/PoleManage/Pole/Next", "wait 1");
        Assert.False(pole.activeSelf);
        Assert.True(InFight());
        Assert.Equal(1, Game.Gm.fbs.id);
    }

    [Fact]
    public void SaveThenLoadGivesBackGoldDeckAndLibrary()
    {
        Menu();
        // Gold, deck and library are changed before saving, so the load has distinct values to
        // give back.
        Game.Pl.money = 777;
        Game.Rc.deck.RemoveAt(0);
        Game.Rc.librarycreat(9);
        var deck = Game.Rc.deck.ToList();
        var library = Game.Rc.librarys.ToList();
        Directory.Delete(Path.Combine(Application.dataPath, "Resources"), true); // as in a built player
        Game.Run("click Canvas/UsualMiddle_UI/Role", "wait 1.5", "click Canvas/UsualLeft_UI/Save");
        string save = Path.Combine(Application.dataPath, "Resources", "Bybin.txt");

        Game.Start(); // the program started again, on the same save
        // The save path was taken before the restart; the file is copied into the restarted game's
        // Resources folder, and File.Copy without overwrite fails if a Bybin.txt is already there.
        File.Copy(save, Path.Combine(Application.dataPath, "Resources", "Bybin.txt"));
        // Continue with the copied save prints nothing and lands on the main menu.
        Assert.Equal("", Game.Run("wait 2", "click Canvas/StartDown_UI/Continue", "wait 2"));
        Assert.Equal(Cm.Middle_UI.position, Cm.UsualMiddle_UI.transform.position);
        Assert.Equal(777, Game.Pl.money);
        Assert.Equal(deck, Game.Rc.deck);
        Assert.Equal(library, Game.Rc.librarys);
        // Hero id 1 and the untouched volume of 1 come back as well.
        Assert.Equal(1, Game.Pl.id);
        Assert.Equal(1f, Game.Obj("SoundManager").GetComponent<AudioSource>().volume); // the slider was never moved
    }

    [Fact]
    public void ContinueWithoutSavePrintsAnErrorAndStaysOnTheStartScreen()
    {
        Game.Start();
        // With no Bybin.txt, Continue prints an error that names the file and leaves the defaults:
        // 300 gold, a 10-card deck, hero id 0 and the start screen still on show.
        string output = Game.Run("wait 2", "click Canvas/StartDown_UI/Continue", "wait 2");
        Assert.StartsWith("error: ", output);
        Assert.Contains("Bybin.txt", output);
        Assert.Equal(300, Game.Pl.money);
        Assert.Equal(10, Game.Rc.deck.Count);
        Assert.False(Cm.UsualMiddle_UI.activeSelf);
        Assert.True(Cm.StartDown_UI.activeInHierarchy);
        Assert.Equal(0, Game.Pl.id);
    }

    [Fact]
    public void TipsMoveOnEveryFiveSecondsAndWrap()
    {
        Menu(); // the menu came in 2 s ago
        Transform content = Game.Obj("Canvas/UsualMiddle_UI/Tips/Content").transform;
        // Joins the texts of the active tip children, so two active tips at once would show as
        // "a|b" and fail the checks.
        string Shown() => string.Join("|", content.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text));
        Assert.Equal("拖动卡牌向上打出", Shown());
        // Tips change every 5 s counted from the menu's arrival: at 2 + 2.9 = 4.9 s the first
        // still shows, at 5.1 s the second, at 10.1 s the third, and at 15.1 s the list wraps to
        // the first, so there are three tips.
        Game.Run("wait 2.9");
        Assert.Equal("拖动卡牌向上打出", Shown());
        Game.Run("wait 0.2");
        Assert.Equal("回合结束可以保留卡牌", Shown());
        Game.Run("wait 5");
        Assert.Equal("商店每天都有新卡牌", Shown());
        Game.Run("wait 5");
        Assert.Equal("拖动卡牌向上打出", Shown());
    }

    [Fact]
    public void EnemyGifFramesAreDecodedAndCycled()
    {
        Menu();
        Game.Fight();
        RawImage image = Game.Gm.Enemy.GetComponent<RawImage>();
        var seen = new System.Collections.Generic.List<string>();
        // 40 waits of 0.02 s cover 0.8 s; a texture name is recorded only when it differs from the
        // previous one, so seen lists the frame changes in order.
        for (int i = 0; i < 40; i++)
        {
            Game.Run("wait 0.02");
            if (seen.Count == 0 || seen[^1] != image.texture.name) seen.Add(image.texture.name);
        }
        // Names read "frame N", and Substring(6) skips "frame " to get the starting frame; every
        // later name must follow on modulo 3, e.g. a start of 2 gives 2, 0, 1, 2.
        int first = int.Parse(seen[0].Substring(6));
        // At least 6 changes means the frames went round at least twice.
        Assert.True(seen.Count >= 6, string.Join(",", seen));
        for (int i = 0; i < seen.Count; i++) Assert.Equal("frame " + (first + i) % 3, seen[i]); // the GIF has 3 frames
    }

    [Fact]
    public void StatusIconTooltipShowsItsTableText()
    {
        Menu();
        Game.Fight();
        string icon = "Canvas/CombatDown_UI/State_tr/State(Clone)";
        GameObject tip = Game.Obj("Canvas/State_UI");
        // down and up press and release the second status icon; the tip shows only while it is
        // pressed, and its text comes from that status's table entry.
        Game.Run("down " + icon + "[1]");
        Assert.True(tip.activeSelf);
        Assert.Equal("<b>特性二:</b>1号英雄的英雄特性", Game.Text("Canvas/State_UI/Text"));
        Game.Run("up " + icon + "[1]");
        Assert.False(tip.activeSelf);
        // The first icon shows its own text, not the second icon's.
        Game.Run("down " + icon + "[0]");
        Assert.Equal("<b>特性一:</b>1号英雄的英雄特性", Game.Text("Canvas/State_UI/Text"));
    }
}
