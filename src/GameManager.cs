/*
 * Runs one fight as a state machine kept in gs. GameAwake resets the player, takes the first
 * queued enemy and starts the draw, and roundAwake then opens the player's turn. Each card played
 * goes through roundMediation, which resolves it, records it in the history and returns to the
 * player's turn or continues the enemy's. The end-turn button is pressed twice: first to choose
 * the kept cards, then to return the hand and start the enemy's turn. In that turn, EnemyPlay
 * plays one affordable card at a time until none is left. EnemyOver checks both sides' hp, and
 * once gs is GameOver every entry point returns early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗流程: 开局, 玩家回合, 出牌结算, 回合结束, 敌人回合, 胜负
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        GameStart,  //抽卡
        RoundUpdate,  //出牌
        RoundEnd,  //选择保留的卡牌
        RoundMediation,  //结算
        GameOver  //战斗结束
    }
    public GameState gs;
    public bool roundstate;  //true玩家回合 false敌人回合
    /// <summary>
    /// The enemy count starts at 0 and is raised before it is compared with Roundduck, so the first
    /// enemy turn matches Round 1.
    /// </summary>
    public int roundnum_play;
    public int roundnum_enemy;

    public GameObject Enemy;
    /// <summary>
    /// The field is static, so it is shared with every other script, and EnemyCreat replaces it for
    /// each new enemy.
    /// </summary>
    public static Enemy Enemycs;
    public GameObject Settlementobj;
    public Transform historycard;
    public List<int> historycardList = new List<int>();
    public float cardplayspeed = 1;
    public Slider sld;

    /// <summary>
    /// The array is sized to mycard_num when RoundEnd begins, and its empty slots are skipped when
    /// the ids are collected.
    /// </summary>
    public GameObject[] xuanzeCard = new GameObject[0];  //保留的卡牌
    public int xuanzeNum;
    public List<int> xuanzeCardList = new List<int>();  //下回合先抽的卡牌
    public Fuben_Button fbs;

    CanvasManager cm;
    Player pl;
    RotateCard rc;

    private void Awake()
    {
        // All three components live on the same Canvas object as this one.
        cm = GetComponent<CanvasManager>();
        pl = GetComponent<Player>();
        rc = GetComponent<RotateCard>();
    }
    /// <summary>
    /// 进入关卡开始战斗
    /// </summary>
    public void GameAwake(Fuben_Button fb)
    {
        fbs = fb;
        roundnum_play = roundnum_enemy = 0;
        EnemyCreat();
        // The maxima are reset from the stored old values before hp and mp are refilled, so the
        // fight starts full.
        pl.hp_max = pl.hpold_max;
        pl.mp_max = pl.mpold_max;
        pl.hp = pl.hp_max;
        pl.mp = pl.mp_max;
        pl.armor = pl.breaks = pl.mp_breaks = 0;  //上一场的状态已清除, 其数值也归零
        xuanzeCardList.Clear();  //上一场保留的卡牌不带入新战斗
        // The combat deck is a copy, so drawing during the fight leaves rc.deck unchanged.
        rc.Combatdeck = new List<int>(rc.deck);
        cm.CombatUp_UI.SetActive(true);
        cm.CombatDown_UI.SetActive(true);
        pl.Statecreat();  //状态栏显示后再创建, 回合状态的协程才能启动
        pl.Stateshow();
        cm.UIMove(cm.CombatUp_UI, cm.UpTo1_UI.position);
        cm.UIMove(cm.CombatDown_UI, cm.DownTo1_UI.position);
        // The state and turn owner are set before rc.init starts the draw of mycardstart_num cards
        // (4 in the built scene).
        gs = GameState.GameStart;
        roundstate = true;
        rc.length = pl.mycardstart_num;
        rc.init();
    }
    //生成下一个敌人并抽起始手牌
    void EnemyCreat()
    {
        // The first prefab is copied and then removed from the queue. On stage 2 the slime comes
        // first and the skeleton next. An empty list makes the indexer throw.
        Enemy = Instantiate(fbs.EnemyList_Combat[0]);
        fbs.EnemyList_Combat.RemoveAt(0);
        Enemy.transform.SetParent(cm.Enemy_UI.transform, false);
        Enemycs = Enemy.GetComponent<Enemy>();
        Enemycs.rc = rc;
        Enemycs.pl = pl;
        Enemycs.gm = this;
        // A new list is used, so the enemy prefab's duck stays untouched during the fight.
        Enemycs.Combatduck = new List<int>(Enemycs.duck);
        pl.Enemycs = Enemycs;
        rc.Enemylength = Enemycs.cardstart_num;
        rc.EnemyCardCreat();
    }
    /// <summary>
    /// 抽卡完成, 玩家出牌
    /// </summary>
    public void roundAwake()
    {
        if (gs == GameState.GameOver)
            return;
        gs = GameState.RoundUpdate;
        rc.cardShow(1);
    }
    /// <summary>
    /// 回合结束按钮: 第一次选择保留的卡牌, 第二次结束回合
    /// </summary>
    public void Huihejieshu()
    {
        // The first press, with cards in hand and at least one keep slot, only enters RoundEnd for
        // choosing. With no hand or no slots, the same press ends the turn straight away.
        if (gs == GameState.RoundUpdate && rc.item.Count > 0 && pl.mycard_num > 0)
        {
            gs = GameState.RoundEnd;
            xuanzeCard = new GameObject[pl.mycard_num];
            xuanzeNum = 0;
            rc.cardShow(3);
            return;
        }
        // Presses during the draw, the enemy turn or after the fight are ignored.
        if (gs != GameState.RoundUpdate && gs != GameState.RoundEnd)
            return;
        if (gs == GameState.RoundEnd)
        {
            foreach (GameObject obj in xuanzeCard)
            {
                if (obj)
                    xuanzeCardList.Add(obj.GetComponent<Mycard>().cardID);
            }
        }
        //手牌回到战斗卡组
        foreach (GameObject obj in rc.item)
        {
            // Copies are destroyed without going back to Combatdeck. Every other card in hand
            // returns to it.
            if (!obj.GetComponent<Mycard>().copy)
                rc.Combatdeck.Add(obj.GetComponent<Mycard>().cardID);
            Destroy(obj);
        }
        rc.item.Clear();
        rc.mycardnum();
        //敌人回合
        gs = GameState.RoundMediation;
        roundstate = false;
        roundnum_enemy++;
        // The enemy's mp is refilled to its maximum. With mp_max 10 and mp 3, Mp_update receives
        // 7.
        if (Enemycs.mp_max - Enemycs.mp > 0)  //回合开始回复魔力
            Enemycs.Mp_update(Enemycs.mp_max - Enemycs.mp);
        foreach (Enemy.Round_duck rd in Enemycs.Roundduck)
        {
            if (rd.Round == roundnum_enemy && rd.difficulty == fbs.dis)
                Enemycs.Combatduck.AddRange(rd.Duckcard);
        }
        // After the first draw, each enemy turn draws cardnum cards (2 for both enemies in the
        // scene).
        rc.Enemylength = Enemycs.cardnum;
        rc.EnemyCardCreat();
        EnemyroundAwake();
    }
    /// <summary>
    /// 敌人按优先级打出一张付得起的卡牌, 没有时轮到玩家
    /// </summary>
    public void EnemyroundAwake()
    {
        if (gs != GameState.GameOver)
            StartCoroutine(EnemyPlay());
    }
    IEnumerator EnemyPlay()
    {
        //等新抽的卡牌读取卡牌信息后再排序
        yield return null;
        if (gs == GameState.GameOver)
            yield break;
        // The enemy's hand is sorted before each play, so the first affordable card in priority
        // order is chosen.
        rc.item_enemy = rc.SortByPriority(rc.item_enemy);
        foreach (GameObject obj in rc.item_enemy)
        {
            Mycard card = obj.GetComponent<Mycard>();
            // mp_breaks is added to the mp left after paying. With mp 2, a cost of 3 and mp_breaks
            // 1, the sum is 0, so the card can still be played.
            if (Enemycs.mp - card.magic + Enemycs.mp_breaks >= 0)
            {
                // Only one card is played here. roundMediation then calls EnemyroundAwake again
                // for an enemy card, which repeats this loop until nothing is affordable.
                card.enemy_card();
                yield break;
            }
        }
        //玩家回合
        roundstate = true;
        roundnum_play++;
        if (pl.mp_max - pl.mp > 0)  //回合开始回复魔力
            pl.Mp_update(pl.mp_max - pl.mp);
        gs = GameState.GameStart;
        rc.length = pl.card_num;
        // An empty combat deck skips the draw and opens the player's turn directly.
        if (rc.Combatdeck.Count > 0)
            rc.init();
        else
            roundAwake();
    }
    /// <summary>
    /// 结算打出的卡牌
    /// </summary>
    public void roundMediation(Mycard card)
    {
        if (gs == GameState.GameOver)
            return;
        Items iteminfo = ItemInfo._instance.GetItemInfoById(card.cardID);
        // The side that played the card pays its magic before the effect is applied.
        if (card.Play)
            pl.Mp_update(-card.magic);
        else
            Enemycs.Mp_update(-card.magic);
        switch (iteminfo.itemtype)
        {
            case 0:  //基础牌
            case 7:  //攻击牌
            case 3:  //魔法牌
                if (card.Play)
                {
                    Attackeffict.instance.EffectCreat(0, Enemy.transform.position);
                    // The third argument is false only for magic cards (type 3).
                    Enemycs.Hp_update(-card.damage, card.Play, iteminfo.itemtype != 3);
                }
                else
                {
                    Attackeffict.instance.EffectCreat(0, pl.hp_txt.transform.position);
                    pl.Hp_update(-card.damage, card.Play, iteminfo.itemtype != 3);
                }
                break;
            case 9:  //防御牌
                if (card.Play)
                    pl.Stateperfab_creat(901, (int)card.damage);
                else
                    Enemycs.Stateperfab_creat(901, (int)card.damage);
                break;
            case 2:  //药水牌
                if (card.Play)
                    pl.Hp_update(card.damage, card.Play);
                else
                    Enemycs.Hp_update(card.damage, card.Play);
                break;
            case 1:  //装备牌
            case 4:  //状态牌
            case 5:  //反打牌
                // A target of 1 means the card's own side. A player card with target 1 lands on
                // the player, and an enemy card with target 1 lands on the enemy; any other target
                // lands on the opponent.
                if (card.Play == (card.target == 1))
                    pl.Stateperfab_creat(card.cardID, (int)card.damage);
                else
                    Enemycs.Stateperfab_creat(card.cardID, (int)card.damage);
                break;
            case 6:  //功能牌
                if (card.Play)
                {
                    // For function cards, the value in damage is the number of cards to draw.
                    rc.length = (int)card.damage;
                    rc.init();
                }
                else
                {
                    rc.Enemylength = (int)card.damage;
                    rc.EnemyCardCreat();
                }
                break;
            case 8:  //多类牌
                if (card.Play)
                    rc.initType(7, true);
                else
                    rc.EnemyCardCreatType(7, true);
                break;
        }
        //历史卡牌
        historycardList.Add(card.cardID);
        GameObject obj = Instantiate(rc.items);
        obj.GetComponent<Mycard>().enabled = false;
        obj.transform.SetParent(historycard, false);
        CardShow center = obj.GetComponent<CardShow>();
        center.cardid = card.cardID;
        center.rc = rc;
        center.choose = true;
        if (gs == GameState.GameOver)
            return;
        if (card.Play)
        {
            // After a player card the turn returns to playing, and after an enemy card the enemy
            // tries to play again.
            gs = GameState.RoundUpdate;
            rc.cardShow(1);
        }
        else
        {
            EnemyroundAwake();
        }
    }
    /// <summary>
    /// 每次受伤后判断胜负
    /// </summary>
    public void EnemyOver()
    {
        if (gs == GameState.GameOver)
            return;
        Settlement st = Settlementobj.GetComponent<Settlement>();
        // The enemy is checked first, so if both sides reach 0 the fight counts as a win.
        if (Enemycs.hp <= 0)
        {
            // With more enemies queued, the current enemy and its hand are removed and the next
            // one draws its starting cards. gs is left as it was.
            if (fbs.EnemyList_Combat.Count > 0)  //下一个敌人
            {
                Destroy(Enemy);
                for (int a = rc.enemycard.childCount - 1; a >= 0; a--)
                {
                    Destroy(rc.enemycard.GetChild(a).gameObject);
                }
                rc.item_enemy.Clear();
                EnemyCreat();
                return;
            }
            //胜利
            gs = GameState.GameOver;
            // The level before the rewards is kept so that Show receives the new level only when
            // the rewards raised it, and 0 otherwise.
            int lv = pl.Lv;
            pl.money += fbs.money;
            pl.ex += fbs.ex;
            pl.Stateshow();
            Guanka_UI gu = cm.fm.gu;
            gu.Gkcompler[fbs.id - 1].compler[fbs.dis] = true;
            //解锁下一关, 地区最后一关解锁下一个地区
            for (int c = 0; c < gu.Gk_cos.Count; c++)
            {
                if (fbs.transform.parent == gu.Gk_cos[c].transform)
                {
                    int k = fbs.transform.GetSiblingIndex() + 1;
                    if (k < gu.Gklock[c].Gklock.Count)
                        gu.Gklock[c].Gklock[k] = false;
                    else if (c + 1 < gu.Fblock.Count)
                        gu.Fblock[c + 1] = false;
                }
            }
            Settlementobj.SetActive(true);
            cm.UIMove(Settlementobj, cm.Middle_UI.position);
            st.Show(fbs.ex, fbs.money, fbs, "胜利", pl.Lv > lv ? pl.Lv : 0);
            // Only a win saves the game; a loss gives no money or experience.
            ItemInfo._instance.SaveGame();
        }
        else if (pl.hp <= 0)  //失败
        {
            gs = GameState.GameOver;
            Settlementobj.SetActive(true);
            cm.UIMove(Settlementobj, cm.Middle_UI.position);
            st.Show(0, 0, fbs, "失败");
        }
    }
    /// <summary>
    /// 卡牌速度滑条
    /// </summary>
    public void CardSpeed()
    {
        // The slider value is scaled by 2.5, so 0.4 gives 1 and 1 gives 2.5.
        cardplayspeed = sld.value * 2.5f;
    }
}
