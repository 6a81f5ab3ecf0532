/*
 * Keeps the player's card collection and battle hand: librarys counts owned cards, deck lists card
 * ids, and Combatdeck is the pile that player draws come from. The draw methods init, initType and
 * initID each build a hand card through cardway, which appends it to item. They then call
 * mycardnum so player.mycard matches item.Count, and then sort or sorts lays the hand out in rows
 * of widthnum. The enemy methods mirror this against Enemycs.Combatduck, collecting small cards in
 * item_enemy and laying them out in Enemycard_show. cardDeck builds the two collection views, and
 * SelectBox_true buys a shop card into librarys and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;
using UnityEngine.UI;
using static CanvasManager;
using static GameManager;
using static Guanka_UI;
using static ItemInfo;

public class RotateCard : MonoBehaviour
{

    /// <summary>
    /// Spacing between hand cards; every layout method overwrites width and sort and sorts
    /// overwrite hight, so Inspector values only last until the first layout.
    /// </summary>
    public float width = 35f;
    public float hight = 40f;
    /// <summary>
    /// Cards per row in the player's hand; must be above zero, since sort and sorts divide by it.
    /// </summary>
    public int widthnum = 10;
    public float angl = 10f;

    /// <summary>
    /// Parent of the player's hand cards; layout slots are computed in its local space and
    /// converted with TransformPoint.
    /// </summary>
    public Transform root;
    public Transform enemycard;
    public GameObject co;
    public GameObject co1;
    /// <summary>
    /// Card prefab used for hand cards, enemy cards and both collection views; each use disables
    /// whichever of its Mycard or CardShow components it does not need.
    /// </summary>
    public GameObject items;
    /// <summary>
    /// Player's hand in layout order; cardway appends to it, and the layout loops index it up to
    /// player.mycard, which mycardnum copies from its Count.
    /// </summary>
    [HideInInspector]
    public List<GameObject> item;

    /// <summary>
    /// Enemy hand, reordered by priority at the end of each Enemycard_show.
    /// </summary>
    public List<GameObject> item_enemy;

    /// <summary>
    /// Draws still owed this round; init lowers it by one per card and show treats zero as the end
    /// of drawing.
    /// </summary>
    public int length;
    public int lengths;
    /// <summary>
    /// Enemy draws pending; EnemyCardCreat counts it down to zero.
    /// </summary>
    public int Enemylength;

    [System.Serializable]
    public struct card_img  //卡牌结构体
    {
        public int id;
        public Sprite CardFaceArtwork;
    }

    /// <summary>
    /// One entry per owned card id; libraryes is a struct, so every update reads a copy, changes it
    /// and writes it back into the list by index.
    /// </summary>
    public List<libraryes> librarys;  //卡牌库
    /// <summary>
    /// Counts library view cards created; cardDeck adds to it on each rebuild without resetting it.
    /// </summary>
    private int libraryNum = 0;  //已经创建的卡牌数目

    public List<int> deck;  //卡组
    public List<int> Combatdeck;  //战斗卡组
    /// <summary>
    /// Deck entries already shown in the co1 view; cardDeck only creates cards for deck indices
    /// from here on, so that view grows instead of being rebuilt.
    /// </summary>
    public int deckNum = 0;  //已经创建的卡牌数目

    public Steor steor;
    public Player player;
    CanvasManager cm;
    [HideInInspector]
    public GameManager gm;
    /// <summary>
    /// Must be true for show to end the player's draw phase.
    /// </summary>
    [HideInInspector]
    public bool cardstate = false;

    public GameObject Steor_cos;  //商店商品父物体

    public GameObject Selectbox;  //选择框开启关闭
    public GameObject Card_Show;  //卡片展示
    public Text Selectbox_txt;  //Selectbox中的文字
    public Text DuckNum;  //卡牌数
    /// <summary>
    /// Only state 1 has an effect in SelectBox_true; every other state just closes the box.
    /// </summary>
    public int Selectbox_state;  //选择框状态
    /// <summary>
    /// Shop card the select box acts on; SelectBox_true reads its money and cardid.
    /// </summary>
    public CardShow cs;

    public card_img[] cardimg;
    public card_img[] Enemy_cardimg;

    //创建卡牌结构体
    [System.Serializable]
    public struct libraryes 
    {
        public int cardid;
        /// <summary>
        /// librarycreat raises only num, while shop purchases and battle rewards raise num and
        /// ducknum together.
        /// </summary>
        public int num;
        public int ducknum;
    }

    /// <summary>
    /// Player, CanvasManager and GameManager must sit on this same GameObject; the other methods
    /// use these references without null checks.
    /// </summary>
    private void Awake()
    {
        player = GetComponent<Player>();
        cm = GetComponent<CanvasManager>();
        gm = GetComponent<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Adds one copy of cid to deck and counts it in librarys, creating the entry with num 1 on
    /// first sight; a new entry's ducknum stays 0.
    /// </summary>
    public void librarycreat(int cid)
    {
        bool isNew = true;  //找是否跟librarys重复
        for (int a = 0; a<librarys.Count; a++)
        {
            if (cid == librarys[a].cardid)
            {
                isNew = false;
            }
        }
        if (isNew)  //创建
        {
            librarys.Add(new libraryes
            {
                cardid = cid,
                num = 1
            });
            deck.Add(cid);  //添加到卡组
        }
        else  //+1
        {
            deck.Add(cid);  //添加到卡组
            // FirstOrDefault returns a copy of the struct, so the increment has no effect on the
            // list until the loop below writes it back.
            libraryes librarynum = librarys.Where(c => c.cardid == cid).FirstOrDefault();
            librarynum.num++;
            for (int a = 0; a < librarys.Count; a++)
            {
                if (librarys[a].cardid == cid)
                {
                    librarys[a] = librarynum;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Draws one card into the hand: an id queued in gm.xuanzeCardList takes precedence, otherwise
    /// a random Combatdeck entry is used; one matching id then leaves Combatdeck and length drops
    /// by one.
    /// </summary>
    public void init()
    {
        // Nothing left to draw: length is zeroed so show can end the phase, and during RoundUpdate
        // cardShow(1) refreshes the playable highlighting instead.
        if (length <= 0 || Combatdeck.Count <= 0) {length = 0; if (gm.gs == GameState.RoundUpdate) { cardShow(1); } return;}  //0 return
        cardShow(0);


        cm.ButtonSoundPlay("抽卡");
        Mycard copy_scr = cardway(false).GetComponent<Mycard>();
        copy_scr.cm = cm;
        copy_scr.rc = this;

        //随机抽一张卡牌, 选择卡牌优先
        int i = 0;  //随机序号/卡牌号初始值
        // A queued id leaves the queue here; the Remove further down only takes it out of
        // Combatdeck if Combatdeck holds it, since List.Remove does nothing for an absent value.
        if (gm.xuanzeCardList.Count > 0  )  //按卡牌优先值抽
        {
            i = gm.xuanzeCardList[0];
            copy_scr.cardID = i;
            gm.xuanzeCardList.RemoveAt(0);
        }
        else  //随机抽
        {

            if (Combatdeck.Count <= 0) { copy_scr.cardID = 1; }
            else
            {
                i = Random.Range(0, Combatdeck.Count);  //随机数
                copy_scr.cardID = Combatdeck[i];
                // i turns from an index into a card id here, so the Remove below deletes by value:
                // with Combatdeck {4, 7, 4} and index 2, the 4 at index 0 goes, leaving the same
                // multiset.
                i = Combatdeck[i];  //赋值寻找到的卡牌
            }
        }
        //从战斗卡组删除一张卡牌
        if (i != 0)
        {
            Combatdeck.Remove(i);
        }

        // mycardnum must run before sort, because sort loops up to player.mycard and that count
        // has to include the card just added.
        length--;  //可抽卡数-1
        mycardnum();
        sort();  //排序
    }

    /// <summary>
    /// Draws the first Combatdeck card whose item type equals cardtype; with copy true the card is
    /// a duplicate that leaves Combatdeck untouched, starts at cardState 0 and is laid out by sorts
    /// instead of sort.
    /// </summary>
    public void initType(int cardtype, bool copy)
    {
        //随机抽一张技能
        int i = 0;  //卡牌号初始值
        for (int a = 0; a < Combatdeck.Count; a++)
        {
            Items itemsinfo = ItemInfo._instance.GetItemInfoById(Combatdeck[a]);
            // The found itemsinfo.id must equal the Combatdeck entry it was looked up by, or the
            // Remove below finds nothing.
            if(itemsinfo.itemtype == cardtype)
            {
                i = itemsinfo.id;
                break;
            }
        }
        // 0 doubles as the no-match value, so card id 0 can never be drawn this way.
        if (i == 0) {return;}  //没有该技能


        cardShow(0);

        cm.ButtonSoundPlay("抽卡");
        Mycard copy_scr = cardway(copy).GetComponent<Mycard>();
        copy_scr.cm = cm;
        copy_scr.rc = this;
        copy_scr.cardID = i;
        copy_scr.copy = copy;  //复制
        mycardnum();

        //从战斗卡组删除一张卡牌
        if(!copy)
        {
            Combatdeck.Remove(i);
            sort();  //排序
        }
        else
        {
            copy_scr.cardState = 0;
            sorts();  //排序
        }
    }

    /// <summary>
    /// Creates num cards of one id: id 0 without copy picks a random Combatdeck card, non-copies
    /// take one matching entry out of Combatdeck per card, copies leave it alone; every card is
    /// marked Play.
    /// </summary>
    public void initID(int id, bool copy, int num)  //给定卡牌号
    {
        if(id == 0 && !copy)
        {
            if (Combatdeck.Count > 0)
            {
                id = Combatdeck[Random.Range(0, Combatdeck.Count)];
            }
            else
            {
                return;
            }
        }
        //必须复制
        if (!copy&& Combatdeck.Count <= 0) { return; }

        for (int a = 0; a < num; a++)
        {
            Mycard copy_scr = cardway(copy).GetComponent<Mycard>();
            copy_scr.cm = cm;
            copy_scr.rc = this;
            copy_scr.cardID = id;
            copy_scr.Play = true;
            copy_scr.copy = copy;  //复制

            mycardnum();
            if (copy) { copy_scr.cardState = 0; sorts();  /*排序*/ }
            else { Combatdeck.Remove(id); sort(); }
        }
    }

    /// <summary>
    /// Spawns a hand card under root and appends it to item, leaving ids and mycardnum to the
    /// caller. Copies lose their Animator, which makes sort move them directly with UIMove;
    /// non-copies start at card1_pos with the Animator on, so sort only stores their target in
    /// Mycard.pos.
    /// </summary>
    public GameObject cardway(bool copy)  //产生场景内物体
    {
        GameObject obj1 = Instantiate(items);
        item.Add(obj1);  //添加到数组
        obj1.transform.SetParent(root, false);  //加入root
        obj1.GetComponent<CardShow>().enabled = false;
        if(copy)
        {
            obj1.GetComponent<Animator>().enabled = false;
        }
        else
        {
            obj1.transform.localPosition = cm.card1_pos.transform.localPosition;  //初始位置
        }
        return obj1;
    }

    //卡牌间隔计算
    public void sort()
    {
        // All operands are int, so the division truncates before the float assignment. With
        // widthnum 10: 12 cards give 100 / (1 + 0 + 1) = 50; 30 cards give 100 / (3 + 1 + 1) = 20,
        // clamped up to 25.
        hight = 100 / (player.mycard / widthnum + player.mycard / widthnum / 3 + 1);  //换间隔
        hight = Mathf.Clamp(hight, 25, 50);
        // Width counts at most widthnum cards: 5 cards give 300 / (5 + 1 + 1) = 42, 1 card gives
        // 150, capped at 65, and 10 or more give 300 / 14 = 21.
        width = 300 / (Mathf.Clamp(player.mycard, 0, widthnum) + Mathf.Clamp(player.mycard, 0, widthnum) / 3 + 1);  //宽度间隔根据卡牌变化
        width = Mathf.Clamp(width, 0, 65);
        // b is the column in the current row and restarts at 0 every widthnum cards; i / widthnum
        // is the row, raising each row by hight.
        int b = 0;  //分层用的
        for(int i = 0; i<player.mycard; i++)
        {
            if (b > widthnum - 1) {b = 0;}  //分层
            if (i != player.mycard - 1)  //正常
            {
                // x centres a row of min(mycard, widthnum) columns on root: width 42 with 5 cards
                // puts column 0 at -84 and column 4 at 84. A short later row uses the same
                // centring, so it starts from the left. Animated cards only get their target in
                // Mycard.pos; copies are moved directly.
                if (item[i].GetComponent<Animator>().enabled) { item[i].GetComponent<Mycard>().pos = root.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - b)) - 1, hight * (i / widthnum), 0));}
                else { cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - b)), hight * (i / widthnum), 0))); }
            }
            else  //正在播放的那张
            {
                // The last card in item is the newest draw: it first travels to card_pos at its
                // column's x and card1_pos height at gm.cardplayspeed, and its final slot is
                // stored in Mycard.pos relative to card2_pos.
                cm.card_pos.localPosition = new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - b)), cm.card1_pos.localPosition.y, -1);
                cm.UIMove(item[i], cm.card_pos.position, gm.cardplayspeed);
                item[i].GetComponent<Mycard>().pos = cm.card2_pos.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - b)), hight * (i / widthnum), 0));
            }
            // Equals column plus 3 (i % widthnum + 3), e.g. card 12 with widthnum 10 gets 5; the
            // offset keeps root's first three children ahead of the cards in sibling order.
            item[i].transform.SetSiblingIndex(i - i / widthnum * widthnum + 3);  //index设置
            b++;
        }
    }

    /// <summary>
    /// Same spacing as sort, but every card except Player.cardobj moves straight to its slot with
    /// duration 0.5; afterwards Player.cardobj1 is destroyed unless its Mycard.cardState is 2.
    /// </summary>
    public void sorts()  //根据数量排序
    {
        hight = 100 / (player.mycard / widthnum + player.mycard / widthnum / 3 + 1);  //换间隔
        hight = Mathf.Clamp(hight, 25, 50);
        width = 300 / (Mathf.Clamp(player.mycard, 0, widthnum) + Mathf.Clamp(player.mycard, 0, widthnum) / 3 + 1);
        width = Mathf.Clamp(width, 0, 65);
        int b = 0;
        for(int i = 0; i< player.mycard; i++)
        {
            if (b > widthnum - 1) { b = 0; }  //分层
            //不是在播放的那张
            if (item[i] != Player.cardobj)
            {
                cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - b)) - 1, hight * (i / widthnum), 0)), 0.5f);
            }
            item[i].transform.SetSiblingIndex(i - i / widthnum * widthnum + 3);  //index设置
            b++;
        }

        //删除没点击不复制卡片
        if (Player.cardobj1)
        {
            if (Player.cardobj1.GetComponent<Mycard>().cardState != 2)
            {
                Destroy(Player.cardobj1);
            }
        }
    }

    /// <summary>
    /// Returns true after waking the next round once drawing is over: on the player's round (with
    /// GameStart and cardstate) when length or Combatdeck reaches zero, off it when length or
    /// Enemycs.duck does.
    /// </summary>
    public bool show()
    {
        if (gm.roundstate && gm.gs == GameState.GameStart && cardstate)  //我的卡牌状态
        {
            if (length == 0 || Combatdeck.Count == 0)  //抽卡完成·没卡·有视频
            {
                length = 0;
                gm.roundAwake();
                return true;
            }
        }
        else if (!gm.roundstate)  //回合结束
        {
            if (length == 0 || Enemycs.duck.Count == 0)  //抽卡完成·没卡·有视频
            {
                length = 0;
                gm.EnemyroundAwake();
                return true;
            }
        }

        //他没有卡
        if (gm.gs == GameState.GameStart && length>0 && !gm.roundstate && Combatdeck.Count == 0)  //对方卡组没卡
        {
            length = 0;
            gm.EnemyroundAwake();
            return true;
        }
        return false;
    }

    //length的意义：是否当前抽卡是否完毕（length减少）· 抽卡数降至1 · 有无可抽卡牌
    public void cardShow(int n)  //n=0减少1· n=1有卡片时是0· 选择时增加3
    {
        // Modes 0 and 1 always pass; any other n only passes once length or Combatdeck is
        // exhausted.
        if (length == 0 || n == 0 || n == 1 || Combatdeck.Count == 0)
        {
            if (gm.roundstate)
            {
                if (gm.gs == GameState.RoundUpdate || gm.gs == GameState.RoundEnd || gm.gs == GameState.RoundMediation) //playcard
                {
                    for (int a = 0; a < player.mycard; a++)
                    {
                        Mycard mycs2 = item[a].GetComponent<Mycard>();
                        // A card counts as affordable when mp plus mp_breaks covers its magic: mp
                        // 3, magic 5, mp_breaks 2 gives 0, which passes. n 0 sets shader 0 on
                        // every card.
                        if (player.mp - mycs2.magic + player.mp_breaks >= 0 && n != 0)
                        { mycs2.cardShader(n); }
                        else
                        { mycs2.cardShader(0); }
                    }
                    sorts();
                }
            }
        }
    }

    /// <summary>
    /// Lays the whole hand on one row regardless of widthnum, card i at z -i; 8 cards give 275 / (8
    /// + 2 + 1) = 25.
    /// </summary>
    public void finishing()  //结束时地卡间隔变化
    {
        width = 275 / (player.mycard + player.mycard / 3 + 1);  //宽度间隔根据卡牌变化
        if (width > 65) { width = 65; }
        for (int i = 0; i < player.mycard; i++)
        {
            cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-(width * ((player.mycard - 1) / 2f - i)), 0, -i)), 0.5f);  //根据位置发生变化
        }
    }

    /// <summary>
    /// Must follow every change to item or Combatdeck, since the layouts index item up to
    /// player.mycard and DuckNum shows the remaining Combatdeck size.
    /// </summary>
    public void mycardnum()  //增加或减少卡牌时改变卡牌numcs的值
    {
        player.mycard = item.Count;
        DuckNum.text = Combatdeck.Count.ToString();
    }

    /// <summary>
    /// i 0 rebuilds the library view under co, one card per librarys entry; any other i shows the
    /// deck view under co1 and only appends cards for deck entries added since the last call. Each
    /// view's grandparent is shown and the other's hidden.
    /// </summary>
    public void cardDeck(int i)  //种类
    {
        cm.ButtonSoundPlay("按键1");
        if (i == 0)
        {
            Transform cos = co.transform;
            // The collection view is cleared and fully rebuilt each time.
            for (int x = 0; x < cos.childCount; x++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed and
                // indexing by x still reaches every child.
                Destroy(cos.GetChild(x).gameObject);
            }
            co.transform.parent.parent.gameObject.SetActive(true);
            co1.transform.parent.parent.gameObject.SetActive(false);

            for (int x = 0; x < librarys.Count; x++)
            {
                GameObject obj = Instantiate(items);
                obj.GetComponent<Mycard>().enabled = false;
                obj.transform.SetParent(cos, false);  //加入root
                CardShow center = obj.GetComponent<CardShow>();
                center.cardid = librarys[x].cardid;  //把图片传进去
                center.cardIndex = x;  //把图片传进去
                center.rc = this;
                center.choose_state = true;  //状态0
                center.chooseAct(false);
                center.Card_show = Card_Show;

                libraryNum++;  //已经创建的卡牌数目加一
            }
        }
        else
        {
            Transform cos = co1.transform;

            co1.transform.parent.parent.gameObject.SetActive(true);
            co.transform.parent.parent.gameObject.SetActive(false);
            //创建新卡牌
            for (int x = deckNum; x < deck.Count; x++)
            {
                GameObject obj = Instantiate(items);
                obj.GetComponent<Mycard>().enabled = false;
                obj.transform.SetParent(cos, false);  //加入root
                CardShow center = obj.GetComponent<CardShow>();
                center.cardid = deck[x];  //把图片传进去
                center.cardIndex = x;  //把图片传进去
                center.rc = this;
                center.choose_state = false;  //状态0
                center.chooseAct(true);
                center.Card_show = Card_Show;

                deckNum++;  //已经创建的卡牌数目加一
            }
        }

    }

    /// <summary>
    /// Deals Enemylength random Combatduck cards to the enemy; the loop has no increment, so each
    /// pass lowers Enemylength until zero. If Combatduck empties first it returns early, keeping
    /// the rest of Enemylength and skipping the layout.
    /// </summary>
    public void EnemyCardCreat()
    {
        for (int a = 0; a< Enemylength;)
        {
            if (Enemycs.Combatduck.Count <= 0) { return; }
            GameObject obj1 = Instantiate(items);
            obj1.transform.SetParent(enemycard, false);  //加入root
            obj1.transform.localScale = new Vector2(0.4f, 0.4f);  //缩小
            obj1.GetComponent<CardShow>().enabled = false;
            Mycard copy_scr = obj1.GetComponent<Mycard>();
            copy_scr.Play = false;
            copy_scr.cm = cm;
            copy_scr.gm = gm;
            copy_scr.rc = this;

            //对方抽卡
            int i = Random.Range(0, Enemycs.Combatduck.Count);  //随机数
            copy_scr.cardID = Enemycs.Combatduck[i];
            item_enemy.Add(obj1);
            // Removes the first entry equal to the drawn id, which leaves the pile's contents as
            // removing index i would.
            Enemycs.Combatduck.Remove(copy_scr.cardID);
            Enemycs.handnum++;

            Enemylength--;
        }
        Enemycard_show();
    }

    /// <summary>
    /// Adds one enemy card of the given item type, chosen at random among matching Combatduck
    /// entries, so an id present twice is twice as likely; copies leave Combatduck unchanged.
    /// </summary>
    public void EnemyCardCreatType(int cardtype, bool copy)
    {
        //随机抽一张技能
        int i = 0;  //卡牌号初始值
        for (int a = 0; a < Enemycs.Combatduck.Count; a++)
        {
            Items itemsinfo = ItemInfo._instance.GetItemInfoById(Enemycs.Combatduck[a]);
            if (itemsinfo.itemtype == cardtype)
            {
                i = itemsinfo.id;
                break;
            }
        }
        // A matching type exists in Combatduck, so random picks from it are repeated until one of
        // that type turns up.
        if (i > 0)  //盲猜一张有的技能
        {
            Items itemsinfo = ItemInfo._instance.GetItemInfoById(Enemycs.Combatduck[UnityEngine.Random.Range(0, Enemycs.Combatduck.Count)]);
            // Each roll matches with probability matches over Count, e.g. 2 matching of 10 entries
            // gives 0.2 per roll.
            while (itemsinfo.itemtype != cardtype)
            {
                itemsinfo = ItemInfo._instance.GetItemInfoById(Enemycs.Combatduck[UnityEngine.Random.Range(0, Enemycs.Combatduck.Count)]);
            }
            i = itemsinfo.id;
        }


        if (i == 0) { return; }  //没有该技能


        GameObject obj1 = Instantiate(items);
        obj1.transform.SetParent(enemycard, false);  //加入root
        obj1.transform.localScale = new Vector2(0.4f, 0.4f);  //缩小
        obj1.GetComponent<CardShow>().enabled = false;
        Mycard copy_scr = obj1.GetComponent<Mycard>();
        copy_scr.Play = false;
        copy_scr.cm = cm;
        copy_scr.gm = gm;
        copy_scr.rc = this;

        //对方抽卡
        copy_scr.copy = copy;  //复制
        copy_scr.cardID = i;
        Enemycs.handnum++;
        item_enemy.Add(obj1);
        if (!copy)
        {
            Enemycs.Combatduck.Remove(i);
        }
        Enemycard_show();
    }

    /// <summary>
    /// Enemy counterpart of initID: num cards of one id, with the hand re-laid out after each.
    /// </summary>
    public void EnemyCardCreats(int cardid, int num, bool copy)
    {
        //给定卡牌号
        if (cardid == 0 && !copy)
        {
            if (Enemycs.Combatduck.Count > 0)
            {
                cardid = Enemycs.Combatduck[Random.Range(0, Enemycs.Combatduck.Count)];
            }
            else
            {
                return;
            }
        }
        //必须复制
        if (!copy && Enemycs.Combatduck.Count <= 0) { return; }

        for (int a = 0; a < num; a++)
        {
            GameObject obj1 = Instantiate(items);
            obj1.transform.SetParent(enemycard, false);  //加入root
            obj1.transform.localScale = new Vector2(0.4f, 0.4f);  //缩小
            obj1.GetComponent<CardShow>().enabled = false;
            Mycard copy_scr = obj1.GetComponent<Mycard>();
            copy_scr.Play = false;
            copy_scr.cm = cm;
            copy_scr.gm = gm;
            copy_scr.rc = this;

            //对方抽卡
            copy_scr.copy = copy;  //复制
            copy_scr.cardID = cardid;
            Enemycs.handnum++;
            item_enemy.Add(obj1);
            if (!copy)
            {
                Enemycs.Combatduck.Remove(cardid);  //抽对应卡片如果不是复制的话
            }
            Enemycard_show();  //排序
        }
    }

    //卡牌间隔计算
    public void Enemycard_show()
    {
        // handnum is reset from item_enemy.Count here, so the increments in the creation methods
        // only last until this runs.
        Enemycs.handnum = item_enemy.Count;
        // Integer division as in sort: 4 cards give 150 / 6 = 25, capped at 18; 10 cards give 150
        // / 14 = 10.
        width = 150 / (Enemycs.handnum + Enemycs.handnum / 3 + 1);  //宽度间隔根据卡牌变化
        if (width > 18) { width = 18; }
        for (int i = 0; i < Enemycs.handnum; i++)
        {
            cm.UIMove(item_enemy[i], enemycard.transform.TransformPoint(new Vector3(-(width * ((Enemycs.handnum - 1) / 2f - i)), 0, -i)), 0.1f);  //根据位置发生变化
        }

        // The positions above follow the order from before this sort, so the priority order only
        // shows in the next layout.
        item_enemy = SortByPriority(item_enemy);
    }

    /// <summary>
    /// Sorts the list in place, highest Mycard.priority first because the lambda swaps its
    /// parameters, and returns the same list; List.Sort is unstable, so equal priorities may change
    /// places.
    /// </summary>
    public List<GameObject> SortByPriority(List<GameObject> myList)
    {
        myList.Sort((GameObject y, GameObject x) => {
            return x.GetComponent<Mycard>().priority.CompareTo(y.GetComponent<Mycard>().priority);
        });
        return myList;
    }

    /// <summary>
    /// Only state 1, buying cs from the card shop, goes beyond closing the box. The price is taken
    /// first and refunded if money went negative; a purchase adds the card to librarys, lowers its
    /// ItemInfo stock, hides its shop slot and marks it -1 in steor.goods_id. SaveGame runs after
    /// either outcome.
    /// </summary>
    public void SelectBox_true()
    {
        Selectbox.SetActive(false);
        //技能选择
        //Selectbox_state: 0技能商店 1卡牌商店 3选择类 2使用类 4选择类
        if (Selectbox_state == 1)  //卡牌商店
        {
            player.money = player.money - cs.money;
            if(player.money < 0)  //没金币
            {
                player.money += cs.money;
                SoundManager._instance.Play("失效", new Vector3(0, 0, 0), "2D");
                cm.Xinxi_UI.SetActive(true);
                cm.Xinxi_UI.GetComponent<Xinxi_ui>().text.text = "金币不足";
            }
            else  //有金币
            {
                bool isNew = true;
                // The id 1 entry is only a starting value; the loop replaces it whenever cs.cardid
                // is already owned, and it goes unused otherwise.
                libraryes librarynum = librarys.Where(c => c.cardid == 1).FirstOrDefault();
                for (int x = 0; x < librarys.Count; x++)
                {
                    if (librarys[x].cardid == cs.cardid)
                    {
                        librarynum = librarys.Where(c => c.cardid == cs.cardid).FirstOrDefault();
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    librarys.Add(new libraryes
                    {
                        cardid = cs.cardid,
                        num = 1,
                        ducknum = 1
                    });
                }
                else
                {
                    librarynum.num++;
                    librarynum.ducknum++;
                    for (int a = 0; a < librarys.Count; a++)
                    {
                        if (librarys[a].cardid == librarynum.cardid)
                        {
                            librarys[a] = librarynum;
                            break;
                        }
                    }
                }
                ItemInfo._instance.IteminfoDict[cs.cardid].num--;  //数量-1

                for (int i2 = 0; i2 < Steor_cos.transform.childCount; i2++)
                {
                    if (Steor_cos.transform.GetChild(i2).gameObject == cs.gameObject)
                    {
                        Steor_cos.transform.GetChild(i2).gameObject.SetActive(false);  //隐藏而不销毁, 第i2个子物体仍是第i2栏
                        steor.goods_id[i2] = -1;
                    }
                }
            }
            //保存
            ItemInfo._instance.SaveGame();
        }
    }
    public void SelectBox_false()  //选择框关闭
    {
        Selectbox.SetActive(false);
    }
}
