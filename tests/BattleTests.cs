/*
 * Runs whole card battles through typed commands on a fresh copy of the game data, then checks
 * hand, mana, health, statuses, played-card history and the settlement screen. Each test first
 * rebuilds the scene with NewGame or Game.Start. Before entering a fight, it adjusts the player,
 * the stage button's slime or the deck; the fight's enemy and hand show those changes. Every
 * helper adds what the commands printed to log, and each test ends by checking that log holds no
 * "error:" text. Game turns off parallel runs because all tests share one static game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// The first click moves the fight to RoundEnd, where clicking a hand card keeps it (cardState
    /// 3 becomes 4); a second click hands the turn to the enemy.
    /// </summary>
    const string End = "click Canvas/Huihejieshu_UI";
    /// <summary>
    /// Collects everything the commands printed, so the final check can look for "error:" anywhere
    /// in the test.
    /// </summary>
    string log = "";

    /// <summary>
    /// The enemy of the running fight; it is null again once the player has returned to the map.
    /// </summary>
    static Enemy En => GameManager.Enemycs;
    /// <summary>
    /// The enemy held by the first stage button of chapter one; changes made to it before Fight
    /// show up on the enemy that the fight spawns.
    /// </summary>
    static Enemy Slime => Game.Gu.Gk_cos[0].transform.GetChild(0).GetComponent<Fuben_Button>().EnemyList[0].GetComponent<Enemy>();
    static Settlement St => Game.Gm.Settlementobj.GetComponent<Settlement>();
    static List<int> Hand => Game.Rc.item.Select(c => c.GetComponent<Mycard>().cardID).ToList();
    static List<int> States(List<State_num> s) => s.Select(x => x.id).ToList();
    /// <summary>
    /// Single throws when the status is missing or appears twice, so this also asserts exactly one
    /// entry.
    /// </summary>
    static int Num(List<State_num> s, int id) => s.Single(x => x.id == id).num;

    void Run(params string[] lines) => log += Game.Run(lines);
    // Drags up the first hand card with this id (its place among the hand's card objects).
    void Play(int id)
    {
        Transform card = Game.Rc.item.First(c => c.GetComponent<Mycard>().cardID == id).transform;
        // Game.Play addresses a card by its place among the root's children named items(Clone), so
        // the card is looked up there rather than by its place in item.
        log += Game.Play(Game.Rc.root.Cast<Transform>().Where(t => t.name == "items(Clone)").ToList().IndexOf(card));
    }
    void Enter(int stage) => log += Game.Enter(stage);
    void Fight(int stage, params int[] deck)
    {
        // Replaces the whole deck before the fight starts, so the opening hand comes from these
        // ids.
        Game.Rc.deck = new List<int>(deck);
        log += Game.Fight(stage);
    }
    void ReturnAndEnterStage1()
    {
        // The settlement's Return leads back to the open map, so Enter is used here and not Fight,
        // which starts from the main menu.
        Run("click Canvas/Settlement/Return", "wait 2");
        Enter(1);
    }
    void Until(Func<bool> done)
    {
        // Waits in 0.02 s steps, at most 2000 of them (40 s of game time), then gives up without
        // failing; the caller's asserts catch a condition that never came true.
        for (int i = 0; i < 2000 && !done(); i++) Run("wait 0.02");
    }
    // Each turn: drags up the hand's first card a few times, then ends the turn; until the fight is over.
    void PlayFirstCardsUntilOver(int tries)
    {
        // At most 30 turns are played, so a fight that never ends stops here instead of looping
        // forever.
        for (int turn = 0; turn < 30 && Game.Gm.gs != GameManager.GameState.GameOver; turn++)
        {
            // Stops early when the hand is empty or when a play ends the player's turn phase, for
            // example by winning; with tries 0 the player only ends turns.
            for (int i = 0; i < tries && Game.Rc.item.Count > 0 && Game.Gm.gs == GameManager.GameState.RoundUpdate; i++) log += Game.Play(0);
            Run(End, End, "wait 15");
        }
    }
    static void NewGame()
    {
        // Start replaces the whole scene and data copy, so nothing carries over from an earlier
        // test.
        Game.Start();
        Game.ToMenu();
    }
    // The slime holds exactly these cards, all drawn at its first turn.
    static void SlimeHolds(params int[] cards)
    {
        Slime.duck = new List<int>(cards);
        Slime.cardstart_num = 0;
        Slime.cardnum = cards.Length;
        Slime.Roundduck.Clear();
    }

    [Fact]
    public void StageIsFoughtToVictoryAndReturnsToTheMap()
    {
        NewGame();
        // With 8 hp, two hits of card 3 (5 each) are not enough but three are, so the fight spans
        // exactly one enemy turn.
        Slime.hp_max = 8;
        SlimeHolds(1, 4, 6);
        Fight(1, 3, 3, 3, 3, 3, 3);
        Assert.Equal(GameManager.GameState.RoundUpdate, Game.Gm.gs);
        // Six cards in the deck: four are drawn as the opening hand and two stay in Combatdeck.
        Assert.Equal(4, Hand.Count);
        Assert.Equal(2, Game.Rc.Combatdeck.Count);
        Assert.Equal("史莱姆", En.enemyname);

        Play(3);
        // Card 3 deals 5 (8 to 3) and costs 3 of the 10 mana (10 to 7).
        Assert.Equal(3, En.hp);
        Assert.Equal(7, Game.Pl.mp);
        Assert.Equal(3, Hand.Count);

        Run(End, End, "wait 15");  // the slime hits, shields and heals to 8
        Assert.Equal(98, Game.Pl.hp);
        Assert.Equal(8, En.hp);
        Assert.Equal(GameManager.GameState.RoundUpdate, Game.Gm.gs);
        Assert.Equal(new[] { 3, 3, 3 }, Hand);
        Assert.Equal(2, Game.Rc.Combatdeck.Count);

        Play(3);
        Play(3);
        // The second hit takes the healed 8 to 3 and the third takes it below zero, so the fight
        // is over at once.
        Assert.Equal(GameManager.GameState.GameOver, Game.Gm.gs);
        Assert.True(Game.Obj("Canvas/Settlement").activeSelf);
        Assert.Equal("胜利", St.Victory_txt.text);
        Assert.Equal("150", St.Ex_txt.text);
        Assert.Equal("50", St.Money_txt.text);
        // The player starts with 300 money, as the defeat test shows; the 50 won brings it to 350.
        Assert.Equal(350, Game.Pl.money);
        Assert.Equal((2, 50f), (Game.Pl.Lv, Game.Pl.ex));
        // Winning marks stage 1 as completed and unlocks stage 2.
        Assert.True(Game.Gu.Gkcompler[0].compler[0]);
        Assert.False(Game.Gu.Gklock[0].Gklock[1]);

        Run("click Canvas/Settlement/Return", "wait 2");
        Assert.True(Game.Obj("Canvas/UsualDown_UI").activeInHierarchy);
        // After returning, every combat panel is hidden and the fight's hand, statuses, enemy
        // objects and history are cleared.
        foreach (string ui in new[] { "Settlement", "CombatMiddle_UI", "CombatMiddle1_UI", "CombatUp_UI", "CombatDown_UI", "Huihejieshu_UI" })
            Assert.False(Game.Obj("Canvas/" + ui).activeSelf, ui);
        Assert.Empty(Game.Rc.item);
        Assert.Empty(Game.Pl.State);
        Assert.Empty(Game.Pl.Stateprefabe_obj);
        Assert.Null(En);
        Assert.Equal(0, Game.Obj("Canvas/CombatUp_UI/Enemy_UI").transform.childCount);
        Assert.Equal(0, Game.Rc.enemycard.childCount);
        Assert.Empty(Game.Gm.historycardList);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void EachCardTypeTakesEffectAndCostsItsMagic()
    {
        NewGame();
        Slime.hp_max = 20;
        // A 10-card opening hand and 20 mana let every card type be played in one turn.
        Game.Pl.mycardstart_num = 10;
        Game.Pl.mpold_max = 20;
        Fight(1, 1, 3, 2, 414, 112, 134, 4, 6, 8, 7);
        Run("wait 10");
        Assert.Equal(10, Hand.Count);
        En.Stateperfab_creat(901, 10);
        // Two cards are pushed into the deck only now, after the opening draw, so that card 8 has
        // an attack card to copy and card 7 has two cards to draw.
        Game.Rc.Combatdeck.AddRange(new[] { 5, 2 });
        Game.Pl.hp = 90;

        Play(1);  // basic: physical, the armour takes it
        // Mana across the turn: 20, card 1 costs 0, card 3 costs 3 (17), card 2 costs 2 (15), 414
        // costs 1 (14), 112 and 134 cost 4 together (10), then 4, 6, 8 and 7 each take 1, down to
        // 7.
        Assert.Equal((20f, 7f, 20f), (En.hp, En.armor, Game.Pl.mp));
        Play(3);  // magic: through the armour
        Assert.Equal((15f, 7f, 17f), (En.hp, En.armor, Game.Pl.mp));
        Play(2);  // attack: physical
        Assert.Equal((15f, 1f, 15f), (En.hp, En.armor, Game.Pl.mp));
        Play(414);  // status, target 0: on the enemy
        Assert.Equal(2, Num(En.State, 414));
        Assert.Equal(14, Game.Pl.mp);
        Play(112);  // equipment, target 1: on the player
        Play(134);  // counter, target 1: on the player
        Assert.Equal(new[] { 2001, 2002, 112, 134 }, States(Game.Pl.State));
        Assert.DoesNotContain(112, States(En.State));
        Assert.Equal(10, Game.Pl.mp);
        Play(4);  // defence: armour
        Assert.Equal((5f, 9f), (Game.Pl.armor, Game.Pl.mp));
        Assert.Equal(5, Num(Game.Pl.State, 901));
        Play(6);  // potion: heals
        Assert.Equal((95f, 9f), (Game.Pl.hp, Game.Pl.mp));
        Play(8);  // multi: a copy of the deck's first attack card, the deck untouched
        Run("wait 1");
        // Card 8 copied 5, the first attack card in Combatdeck [5, 2], and left the deck as it
        // was.
        Assert.Equal(new[] { 7, 5 }, Hand);
        Assert.True(Game.Rc.item[1].GetComponent<Mycard>().copy);
        Assert.Equal(new[] { 5, 2 }, Game.Rc.Combatdeck);
        Assert.Equal(8, Game.Pl.mp);
        Play(7);  // function: draws 2 out of the deck, each a card it held
        Run("wait 2");
        // Card 7 drew both deck cards, 5 and 2, next to the copied 5.
        Assert.Equal(new[] { 2, 5, 5 }, Hand.OrderBy(c => c));
        Mycard copy = Game.Rc.item.Single(c => c.GetComponent<Mycard>().copy).GetComponent<Mycard>();
        Assert.Same(copy.lm[0], copy.GetComponent<Image>().material);  // faded in all the way
        Assert.Empty(Game.Rc.Combatdeck);
        Assert.Equal("0", Game.Rc.DuckNum.text);
        Assert.Equal(7, Game.Pl.mp);
        // History lists every played card in the order played, the copying and drawing cards
        // included.
        Assert.Equal(new[] { 1, 3, 2, 414, 112, 134, 4, 6, 8, 7 }, Game.Gm.historycardList);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void CardThePlayerCannotPayForIsNotLitAndCannotBePlayed()
    {
        NewGame();
        Slime.hp_max = 20;
        // With 9 mana, three cards of cost 3 empty it exactly, so the fourth card cannot be paid
        // for.
        Game.Pl.mpold_max = 9;
        Fight(1, 3, 3, 3, 3);
        Assert.All(Game.Rc.item, c => Assert.Equal(1, c.GetComponent<Mycard>().cardState));
        Play(3);
        Play(3);
        Assert.Equal(3, Game.Pl.mp);  // exactly the cost: still lit
        Assert.All(Game.Rc.item, c => Assert.Equal(1, c.GetComponent<Mycard>().cardState));
        Play(3);
        Assert.Equal(0, Game.Pl.mp);
        Assert.Equal(0, Game.Rc.item.Single().GetComponent<Mycard>().cardState);

        // The unpaid play changes nothing: the hand still holds the card, hp stays at 20 minus
        // three hits of 5, and history keeps three entries.
        Play(3);
        Assert.Single(Game.Rc.item);
        Assert.Equal(5, En.hp);
        Assert.Equal(0, Game.Pl.mp);
        Assert.Equal(3, Game.Gm.historycardList.Count);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void KeptCardIsDrawnFirstNextTurn()
    {
        NewGame();
        Game.Pl.mycardstart_num = 1;
        Fight(1, 4);
        // The opening hand holds only card 4, so the later hand shows both the kept card and the
        // new draws.
        Game.Rc.Combatdeck.AddRange(Enumerable.Repeat(1, 10));
        Mycard card = Game.Rc.item.Single().GetComponent<Mycard>();

        Run(End);
        Assert.Equal(GameManager.GameState.RoundEnd, Game.Gm.gs);
        Assert.Equal(3, card.cardState);
        Run("down Canvas/CombatMiddle_UI/Hand/items(Clone)");
        Assert.Equal(4, card.cardState);
        Run(End, "wait 20");
        Assert.Equal(GameManager.GameState.RoundUpdate, Game.Gm.gs);
        // The kept card stays in front and two 1s are drawn on top of it, leaving 8 of the 10 in
        // the deck.
        Assert.Equal(new[] { 4, 1, 1 }, Hand);
        Assert.Equal(Enumerable.Repeat(1, 8), Game.Rc.Combatdeck);
        Assert.Empty(Game.Gm.xuanzeCardList);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void EnemyPlaysInPriorityOrderOnlyWhatItCanPay()
    {
        NewGame();
        // priorities 9 > 2 > 414 > 134 > 6 > 326; costs 20, 2, 1, 2, 0, 0
        SlimeHolds(326, 6, 134, 9, 414, 2);
        Fight(1, 1, 1, 1, 1, 1, 1);
        // With 3 mana the slime can pay for 2 (cost 2), then 414 (cost 1), then only the free 6
        // and 326; 9 and 134 stay in its hand.
        En.mp = En.mp_max = 3;
        En.hp = 5;

        Run(End, End, "wait 20");
        Assert.Equal(new[] { 2, 414, 6, 326 }, Game.Gm.historycardList);
        Assert.Equal(0, En.mp);
        Assert.Equal(new[] { 9, 134 }, Game.Rc.item_enemy.Select(c => c.GetComponent<Mycard>().cardID));
        Assert.Equal(2, Num(Game.Pl.State, 414));  // the enemy's target-0 status lands on the player
        Assert.Equal(89, Game.Pl.hp);  // 6, then 3 + 2 from 414
        Assert.Equal(10, En.hp);
        Assert.Equal(GameManager.GameState.RoundUpdate, Game.Gm.gs);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void SecondEnemyReplacesTheFirstAndItsFallClearsTheChapter()
    {
        NewGame();
        Game.Gu.Gklock[0].Gklock[1] = false;
        // Stage 2 holds the slime first, then the skeleton; its lock is opened by hand because a
        // new game keeps it closed.
        Fight(2, 3, 3, 3, 3, 3, 3);
        GameObject slime = Game.Gm.Enemy;
        En.hp = 1;
        Play(3);
        Assert.Equal("骷髅", En.enemyname);
        // The destroyed slime object compares as false, so the first enemy is gone and not just
        // hidden.
        Assert.False(slime);
        Assert.Equal(1, Game.Obj("Canvas/CombatUp_UI/Enemy_UI").transform.childCount);
        Assert.Equal((8f, 2f), (En.hp, En.armor));
        Assert.Contains(414, States(En.State));
        Assert.Equal(3, Game.Rc.item_enemy.Count);
        Assert.Equal(3, Game.Rc.enemycard.childCount);
        Assert.Equal(GameManager.GameState.RoundUpdate, Game.Gm.gs);
        Assert.False(Game.Obj("Canvas/Settlement").activeSelf);
        // Killing the first enemy of a two-enemy stage neither shows the settlement nor completes
        // the stage.
        Assert.False(Game.Gu.Gkcompler[1].compler[0]);

        En.hp = 6;
        Play(3);  // 5 + 1 from its 414
        Assert.Equal("胜利", St.Victory_txt.text);
        Assert.Equal(("300", "100"), (St.Ex_txt.text, St.Money_txt.text));
        Assert.Equal("等级提升至<color=yellow>Lv3</color>", St.Lv_txt.text);
        // 300 experience brings Lv1 to Lv3, and 100 money brings 300 to 400.
        Assert.Equal((3, 400f), (Game.Pl.Lv, Game.Pl.money));
        Assert.True(Game.Gu.Gkcompler[1].compler[0]);
        Assert.False(Game.Gu.Fblock[1]);  // last stage of the chapter: the next chapter opens
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void VictoryOnTheEnemysTurnCountsOnceAndTheNextFightStartsClean()
    {
        NewGame();
        SlimeHolds(326, 326, 326);
        Game.Pl.mycardstart_num = 2;
        Fight(1, 134, 4);
        En.hp = 3;
        // 134 and 4 put the counter status and 5 armour on the player before the slime's turn.
        Play(134);
        Play(4);
        Run(End, "wait 10");  // its first hit comes back off 荆棘 and fells it
        Run(End, "wait 5");
        Assert.Equal(GameManager.GameState.GameOver, Game.Gm.gs);
        Assert.Equal(new[] { 134, 4, 326 }, Game.Gm.historycardList);
        // The slime played one of its three 326 cards and died, so two remain in its hand.
        Assert.Equal(2, Game.Rc.item_enemy.Count);
        Assert.Equal((100f, 2f), (Game.Pl.hp, Game.Pl.armor));
        Assert.Equal((350f, 50f), (Game.Pl.money, Game.Pl.ex));
        Assert.Equal("胜利", St.Victory_txt.text);
        // Victory is handled once, although the fight ends during the enemy's turn.
        Assert.Single(log.Split('\n'), l => l.Trim() == "sound: 胜利");
        Assert.True(Game.Gu.Gkcompler[0].compler[0]);
        Assert.False(Game.Gu.Gklock[0].Gklock[1]);

        ReturnAndEnterStage1();
        Assert.Equal(0, Game.Pl.armor);
        // A new fight resets armour to 0 and statuses to hero 1's two starting ones.
        Assert.Equal(new[] { 2001, 2002 }, States(Game.Pl.State));
        Assert.Empty(Game.Gm.historycardList);
        Run(End, End, "wait 10");
        Assert.Equal(101, Game.Pl.hp);  // 110 at Lv2
        Assert.Equal(350, Game.Pl.money);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void DefeatShowsFailureAndTheKeptCardStaysBehind()
    {
        NewGame();
        Game.Pl.mycardstart_num = 1;
        Fight(1, 4);
        // One hit from the slime's card 2 is enough to end the fight at 1 hp.
        Game.Pl.hp = 1;
        Run(End, "down Canvas/CombatMiddle_UI/Hand/items(Clone)", End, "wait 20");
        Assert.Equal(GameManager.GameState.GameOver, Game.Gm.gs);
        Assert.Equal(new[] { 2 }, Game.Gm.historycardList);
        Assert.Equal("失败", St.Victory_txt.text);
        Assert.Equal(("0", "0"), (St.Ex_txt.text, St.Money_txt.text));
        Assert.Equal((300f, 0f), (Game.Pl.money, Game.Pl.ex));
        Assert.False(Game.Gu.Gkcompler[0].compler[0]);
        // A defeat gives no reward, leaves stage 1 uncompleted and stage 2 locked.
        Assert.True(Game.Gu.Gklock[0].Gklock[1]);

        // The new fight draws from this deck; mycardstart_num stays at 1, so the opening hand is
        // one 1 and the card kept in the lost fight does not appear.
        Game.Rc.deck = new List<int> { 1, 1, 1 };
        ReturnAndEnterStage1();
        Assert.Equal(100, Game.Pl.hp);
        Assert.Equal(new[] { 1 }, Hand);
        Assert.Equal(new[] { 1, 1 }, Game.Rc.Combatdeck);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void EachSideGetsItsMissingManaBackAtTheStartOfItsTurn()
    {
        NewGame();
        // Two cards 2 at cost 2 take the slime's 10 mana down to 6.
        SlimeHolds(2, 2);  // its first turn spends 4 of its 10
        Fight(1, 3, 3, 3, 3, 3, 3);
        Play(3);
        // Card 3 takes the player's 10 to 7, so 3 comes back at the next turn.
        Assert.Equal(7, Game.Pl.mp);
        Run(End, End);
        Until(() => Game.Gm.roundnum_play == 1);
        // The optional index matches when more than one Num_txt clone exists under the same
        // parent.
        Assert.Matches(@"CombatDown_UI/hp_txt/Num_txt\(Clone\)(\[\d\])?: <color=blue>\+3</color>", Game.Run("show"));
        // At the player's turn only the player refills; the slime still has 6 until its own turn
        // gives back 4.
        Assert.Equal((10f, 6f), (Game.Pl.mp, En.mp));

        Run("wait 10", End, End);
        Assert.Matches(@"史莱姆\(Clone\)/hp_txt/Num_txt\(Clone\)(\[\d\])?: <color=blue>\+4</color>", Game.Run("show"));
        Assert.Equal(10, En.mp);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void EnemyFunctionCardDrawsItsNumberOutOfItsDeck()
    {
        NewGame();
        SlimeHolds(7);
        // The slime draws only card 7 at the start; cards 326 and 4 can reach play only by being
        // drawn from Combatduck by that card.
        Slime.cardstart_num = 1;
        Slime.cardnum = 0;
        Fight(1, 1, 1, 1, 1);
        En.Combatduck.AddRange(new[] { 326, 4 });
        Run(End, End, "wait 20");
        Assert.Equal(new[] { 7, 4, 326 }, Game.Gm.historycardList);
        Assert.Empty(En.Combatduck);
        // 326 took 3 off the player's 100 and 4 gave the slime 5 armour.
        Assert.Equal((97f, 5f), (Game.Pl.hp, En.armor));
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void EnemyMultiCardCopiesAnAttackCardLeftInItsDeck()
    {
        NewGame();
        SlimeHolds(5, 8);
        // The opening draw takes both 5 and 8, so the 2 in Combatduck is the only attack card for
        // 8 to copy.
        Slime.cardstart_num = 2;
        Slime.cardnum = 0;
        Fight(1, 1, 1, 1, 1);
        En.Combatduck.Add(2);
        Run(End, End, "wait 20");
        Assert.Equal(new[] { 5, 8, 2 }, Game.Gm.historycardList);
        Assert.Equal(new[] { 2 }, En.Combatduck);  // the copy leaves the deck as it was
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void ManaStatusActsOnceForEachThreePoints()
    {
        NewGame();
        Slime.hp_max = 20;
        Fight(1, 4, 4, 4, 4);
        // Status 117 is put on the player directly, before any mana changes, so both updates below
        // pass through it.
        Game.Pl.Stateperfab_creat(117, 1);
        Game.Pl.Mp_update(6);  // two hits of 3 on the enemy
        Game.Pl.Mp_update(-6);  // two hits of 6 on the player
        Run("wait 1");
        Assert.Equal((14f, 88f), (En.hp, Game.Pl.hp));
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void TickingStartingStatusStartsWithTheFightAndActsOnItsRound()
    {
        Game.Start();
        // Hero 8 is chosen instead of NewGame's hero 1 because it starts with the ticking statuses
        // 2022 and 2023.
        Run("wait 2", "click Canvas/StartDown_UI/New", "click Canvas/StartMiddle_UI/Hero8", "click Canvas/StartMiddle_UI/Enter", "wait 2");
        Fight(1, 4, 4, 4, 4, 4, 4);
        Assert.Equal(new[] { 2022, 2023 }, States(Game.Pl.State));
        // Ends turns until a third status appears or the player's round count reaches 6; if none
        // appears, Last below is still 2023 and the range check fails.
        while (Game.Pl.State.Count == 2 && Game.Gm.roundnum_play < 6)
        {
            Run(End, End);
            Until(() => Game.Gm.gs == GameManager.GameState.RoundUpdate);
        }
        int gained = States(Game.Pl.State).Last();  // 混沌: a random hero trait, never 2002 or 坚韧
        Assert.InRange(gained, 2001, 2021);
        Assert.DoesNotContain(gained, new[] { 2002, 2008 });
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void StagesOneAndTwoAreWonFromANewGameAndOpenTheSecondChapter()
    {
        NewGame();
        foreach (var r in Game.Gu.Gk_Reward)
            for (int j = 0; j < r.Gk_rewards.Count; j++) r.Gk_rewards[j] = new Gk_rewards { cardid = r.Gk_rewards[j].cardid, num = 9, probability = 100 };
        Run("click Canvas/UsualMiddle_UI/Map", "wait 2");
        Enter(1);
        // Up to eight first-card plays per turn, from a new game's deck.
        PlayFirstCardsUntilOver(8);
        Assert.Equal("胜利", St.Victory_txt.text);
        Run("click Canvas/Settlement/Return", "wait 2");
        Enter(2);
        PlayFirstCardsUntilOver(8);
        Assert.Equal("胜利", St.Victory_txt.text);
        Assert.Equal("骷髅", En.enemyname);
        Assert.Equal(2, Game.Obj("Canvas/Settlement/Rewards").transform.childCount);  // its two rewards, none left from stage 1
        // Winning stage 2, the last stage of chapter one, opens chapter two, which the Right
        // button then shows.
        Assert.False(Game.Gu.Fblock[1]);
        Run("click Canvas/Settlement/Return", "wait 2", "click Canvas/UsualDown_UI/Right");
        Assert.True(Game.Obj("Canvas/UsualDown_UI/Chapter2").activeSelf);
        Assert.DoesNotContain("error:", log);
    }

    [Fact]
    public void EndingEveryTurnInStageTwoIsLost()
    {
        NewGame();
        // Stage 2 is unlocked by hand; with no cards played, the player loses to the slime, its
        // first enemy.
        Game.Gu.Gklock[0].Gklock[1] = false;
        Run("click Canvas/UsualMiddle_UI/Map", "wait 2");
        Enter(2);
        PlayFirstCardsUntilOver(0);
        Assert.Equal("失败", St.Victory_txt.text);
        Assert.Equal("史莱姆", En.enemyname);
        Assert.DoesNotContain("error:", log);
    }
}
