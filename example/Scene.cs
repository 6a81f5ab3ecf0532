// The scene, made in code as Unity's inspector would hold it: objects, components, their public
// fields, prefabs (templates kept out of the scene) and the buttons' listeners.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Commands.Find treats a world position beyond 960 sideways or 540 up or down as off the screen.
/// Panels placed below at ±1500 or ±1000 therefore keep their buttons out of reach until they are
/// moved inside those bounds. Panels built inactive are out of reach until they are activated.
/// </summary>
public static class Scene
{
    /// <summary>
    /// SetParent is called with worldPositionStays false, and localPosition is set after it, so x
    /// and y are offsets from the parent. For example, Go("UpTo_UI", canvas, true, 0, 1000) sits
    /// 1000 above the canvas. SetActive comes last, so a panel can be fully built and still start
    /// hidden.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// The Text sits on its own child object. Its activity follows the active flag, which Show in
    /// Commands uses to skip hidden labels.
    /// </summary>
    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Go(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Image Img(string name, GameObject parent, bool active = true)
    {
        return Go(name, parent, active).AddComponent<Image>();
    }
    /// <summary>
    /// Listeners are added in argument order, so onClick runs them in that order. For example,
    /// Continue calls ii.LoadGame(false) before cm.ButtonUp(1). The returned object is active, so
    /// callers that want a hidden button deactivate it afterwards.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, params UnityAction[] calls)
    {
        GameObject g = Img(name, parent).gameObject;
        Button b = g.AddComponent<Button>();
        foreach (UnityAction c in calls) b.onClick.AddListener(c);
        return g;
    }
    static Slider Sld(string name, GameObject parent, float value, UnityAction<float> call)
    {
        // The value is set before the listener is attached, so the starting value does not run the
        // callback.
        Slider s = Go(name, parent).AddComponent<Slider>();
        s.value = value;
        s.onValueChanged.AddListener(call);
        return s;
    }
    static TextAsset Data(string file)
    {
        // The whole file is read from Resources under Application.dataPath. File.ReadAllText
        // throws if the file is absent, which stops Build at that point.
        return new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", file)));
    }

    /// <summary>
    /// Builds the whole scene; Engine.Load() then wakes it.
    /// </summary>
    public static void Build()
    {
        // Prefab: the card
        GameObject items = Engine.Prefab("items");
        items.AddComponent<Image>();
        items.AddComponent<Animator>();
        // Mycard and CardShow share one object, and the chained assignments below give both of
        // them the very same child Image and Text objects.
        Mycard mc = items.AddComponent<Mycard>();
        CardShow cs = items.AddComponent<CardShow>();
        // Cards copied from this prefab start as the player's; roundMediation branches on Play to
        // choose who pays and who is hit.
        mc.Play = true;
        // Two materials are listed, and only the second gets _Fade set to 1.
        mc.ml = new List<Material> { new Material("Card"), new Material("CardFade") };
        mc.ml[1].SetFloat("_Fade", 1);
        mc.lm = new List<Material>();
        cs.img = mc.img = Img("img", items);
        cs.cardname = mc.cardname = Txt("cardname", items);
        cs.cardbase = mc.cardbase = Txt("cardbase", items);
        cs.cardtype_txt = mc.cardtype_txt = Txt("cardtype", items);
        cs.magic_img = mc.magic_img = Img("magic_img", items).gameObject;
        cs.magic_txt = mc.magic_txt = Txt("magic_txt", cs.magic_img);
        // The number badge and the choose overlay start inactive, so their paths are not clickable
        // until something activates them.
        cs.Cardnum_img = Img("Cardnum_img", items, false).gameObject;
        cs.num_text = Txt("num_text", cs.Cardnum_img);
        cs.chooseimg = Img("chooseimg", items, false).gameObject;
        cs.chooseimg.AddComponent<Button>().onClick.AddPersistentListener(cs, c => c.Delet());
        // Every click on a card runs chooseUp and then StoreUp on the same CardShow, in that
        // order.
        Button cardbtn = items.AddComponent<Button>();
        cardbtn.onClick.AddPersistentListener(cs, c => c.chooseUp());
        cardbtn.onClick.AddPersistentListener(cs, c => c.StoreUp());
        // Pointer down and up go to Mycard. The "down" command remembers the object, and "up" is
        // then delivered to it even after it has left the screen bounds.
        EventTrigger et = items.AddComponent<EventTrigger>();
        et.onPointerDown.AddPersistentListener(mc, m => m.buttondown());
        et.onPointerUp.AddPersistentListener(mc, m => m.buttonup());

        // Prefab: the status icon
        GameObject state = Engine.Prefab("State");
        Player_State ps = state.AddComponent<Player_State>();
        ps.image = state.AddComponent<Image>();
        state.AddComponent<Animator>();
        ps.text = Txt("num", state);
        // The base text starts hidden, while the num text is visible.
        ps.State_base = Txt("base", state, "", false);
        EventTrigger st = state.AddComponent<EventTrigger>();
        st.onPointerDown.AddPersistentListener(ps, p => p.ButtonDown());
        st.onPointerUp.AddPersistentListener(ps, p => p.ButtonUp());

        // Prefab: the floating number, the attack effect
        GameObject numtxt = Engine.Prefab("Num_txt");
        numtxt.AddComponent<Text>();
        numtxt.AddComponent<TextObj>();
        numtxt.AddComponent<SelfDestruct>().selfdestruct_in = 1;
        GameObject effect = Engine.Prefab("Effect");
        effect.AddComponent<Image>();
        effect.AddComponent<SelfDestruct>().selfdestruct_in = 0.5f;

        // Prefabs: the enemies
        GameObject Enemy(string name, float hp, float mp, int lv, float armor, int[] duck, int cardnum, int cardstart, params int[] states)
        {
            // Each enemy prefab starts with full hp and mp, because the current and maximum values
            // get the same number. The duck array and the states are copied into fresh lists. The
            // same State prefab is shared with the player at pl.Stateprefabe.
            GameObject e = Engine.Prefab(name);
            e.AddComponent<RawImage>().texture = new Texture2D(1, 1) { name = name };
            e.AddComponent<Gif>();
            Enemy em = e.AddComponent<Enemy>();
            em.enemyname = name;
            em.hp = em.hp_max = hp;
            em.mp = em.mp_max = mp;
            em.lv = lv;
            em.armor = armor;
            em.duck = new List<int>(duck);
            em.cardnum = cardnum;
            em.cardstart_num = cardstart;
            em.State_Start = new List<int>(states);
            em.MowangList = new List<int>();
            em.Stateprefabe = state;
            em.Stateprefabe_obj = new List<GameObject>();
            em.hp_txt = Txt("hp_txt", e);
            em.mp_txt = Txt("mp_txt", e);
            em.State_tr = Go("State_tr", e).transform;
            return e;
        }
        // For the slime: hp 10, mp 10, lv 2, armor 0, deck {1,1,2}, 2 cards per enemy turn, 3
        // cards at the start, and no starting states. The second enemy also starts with state 414.
        GameObject slime = Enemy("史莱姆", 10, 10, 2, 0, new[] { 1, 1, 2 }, 2, 3);
        GameObject skeleton = Enemy("骷髅", 8, 12, 3, 2, new[] { 1, 1, 2, 3 }, 2, 3, 414);
        // Rounds 1 to 30 are added only at difficulty 0. Huihejieshu adds Duckcard only when both
        // Round and difficulty match. So on enemy round 3 at difficulty 0, cards 1 and 2 join the
        // enemy's combat deck, while later rounds or other difficulties add nothing.
        for (int r = 1; r <= 30; r++)  // fresh cards each round
            foreach (GameObject e in new[] { slime, skeleton })
                e.GetComponent<Enemy>().Roundduck.Add(new Enemy.Round_duck { Round = r, difficulty = 0, Duckcard = new List<int> { 1, 2 } });

        // Own objects: ItemInfo, SoundManager, Attackeffict, Enert
        ItemInfo ii = Go("ItemInfo").AddComponent<ItemInfo>();
        ii.itemInfoText = Data("Item.csv");
        ii.itemInfo_enemyText = Data("Plot.csv");
        ii.Num_txt = numtxt;
        SoundManager sm = Go("SoundManager").AddComponent<SoundManager>();
        sm.audioSource = sm.gameObject.AddComponent<AudioSource>();
        sm.FCAudio = sm.gameObject.AddComponent<AudioSource>();
        // The array order fixes each clip's index in audioClipArray.
        sm.audioClipArray = new[] { "进入战斗", "按键1", "按下卡", "抽卡", "卡牌消失", "jkz", "回血1", "失效", "胜利" }.Select(n => new AudioClip(n)).ToArray();
        sm.FuChuAudio = new[] { new AudioClip("旁白1"), new AudioClip("旁白2") };
        // ItemInfo plays through the same AudioSource as SoundManager.audioSource.
        ii.ase = sm.audioSource;
        Attackeffict ae = Go("Attackeffict").AddComponent<Attackeffict>();
        // The effect prefab is the list's only entry, at index 0, which is the index GameManager
        // passes to EffectCreat.
        ae.AttackEffectobj = new List<GameObject> { effect };
        Enert en = Go("Enert").AddComponent<Enert>();

        // Canvas1: the drag layer and the effect layer
        GameObject canvas1 = Go("Canvas1");
        GameObject middle = Go("Combat_middle", canvas1);
        Go("Card", middle);
        ae.Convas = middle.transform;

        // Canvas
        GameObject canvas = Go("Canvas");
        // CanvasManager, GameManager, Player and RotateCard share the Canvas object, which lets
        // GameManager.Awake find the other three with GetComponent.
        CanvasManager cm = canvas.AddComponent<CanvasManager>();
        GameManager gm = canvas.AddComponent<GameManager>();
        Player pl = canvas.AddComponent<Player>();
        RotateCard rc = canvas.AddComponent<RotateCard>();
        en.rc = ii.rc = rc;
        ii.pl = pl;
        // These anchors are used only through their positions. GameAwake moves the combat panels
        // to UpTo1_UI and DownTo1_UI (y +300 and -300), and a finished fight moves Settlement to
        // Middle_UI.
        cm.UpTo_UI = Go("UpTo_UI", canvas, true, 0, 1000).transform;
        cm.DownTo_UI = Go("DownTo_UI", canvas, true, 0, -1000).transform;
        cm.UpTo1_UI = Go("UpTo1_UI", canvas, true, 0, 300).transform;
        cm.DownTo1_UI = Go("DownTo1_UI", canvas, true, 0, -300).transform;
        cm.UpTo2_UI = Go("UpTo2_UI", canvas, true, 0, 600).transform;
        cm.LeftTo_UI = Go("LeftTo_UI", canvas, true, -1500, 0).transform;
        cm.RightTo_UI = Go("RightTo_UI", canvas, true, 1500, 0).transform;
        cm.Middle_UI = Go("Middle_UI", canvas).transform;
        cm.beijing_UI = Img("beijing_UI", canvas).gameObject;
        cm.beijing_UI.AddComponent<DoAlphaTest>();
        cm.beijing_UI.AddComponent<RotatePingPong>();

        // Start screen
        cm.StartUp_UI = Go("StartUp_UI", canvas, false);
        Txt("Title", cm.StartUp_UI, "卡牌对决");
        cm.StartMiddle_UI = Go("StartMiddle_UI", canvas, false);
        cm.StartMiddle_img = Img("StartMiddle_img", cm.StartMiddle_UI).gameObject;
        cm.Start_middle = cm.StartMiddle_UI;
        cm.StartDown_UI = Go("StartDown_UI", canvas, false);
        Btn("New", cm.StartDown_UI, () => cm.ButtonUp(0));
        Btn("Continue", cm.StartDown_UI, () => ii.LoadGame(false), () => cm.ButtonUp(1));

        // Main menu
        cm.UsualMiddle_UI = Go("UsualMiddle_UI", canvas, false);
        // The left, right and down panels start far off-centre (-1500, +1500, -1000), beyond the
        // clickable bounds. Their four Back buttons share a name but differ by parent, for example
        // Canvas/UsualLeft_UI/Back.
        cm.UsualLeft_UI = Go("UsualLeft_UI", canvas, false, -1500, 0);
        cm.UsualRight_UI = Go("UsualRight_UI", canvas, false, 1500, 0);
        cm.UsualUp_UI = Go("UsualUp_UI", canvas, false);
        cm.UsualDown_UI = Go("UsualDown_UI", canvas, false, 0, -1000);
        Btn("Deck", cm.UsualMiddle_UI, () => cm.UsualRight(true));
        // The lambda reads cm.fm when it is clicked, so it sees the value assigned further down,
        // in the map section.
        Btn("Map", cm.UsualMiddle_UI, () => cm.UsualDown(true), () => cm.fm.gu.Gkup(0));
        Btn("Back", cm.UsualLeft_UI, () => cm.UsualLeft(false));
        Btn("Back", cm.UsualRight_UI, () => cm.UsualRight(false));
        Btn("Back", cm.UsualUp_UI, () => cm.UsualUp(false));
        Btn("Back", cm.UsualDown_UI, () => cm.UsualDown(false));

        // Tips
        GameObject tips = Go("Tips", cm.UsualMiddle_UI);
        Middle_Xinxi mx = tips.AddComponent<Middle_Xinxi>();
        MyScrollRectHelper mr = tips.AddComponent<MyScrollRectHelper>();
        mx.mr = mr;
        // The scroll helper's content and the tips' container are the same transform, and the Tip
        // text is created inside it.
        mx.cos = mr.content = Go("Content", tips).transform;
        mx.Tipstext = Txt("Tip", mx.cos.gameObject).gameObject;
        mx.Tips = new List<string> { "拖动卡牌向上打出", "回合结束可以保留卡牌", "商店每天都有新卡牌" };

        // Character panel: hero choice, stats, upgrade, save, sliders
        Playmessage pm = cm.UsualLeft_UI.AddComponent<Playmessage>();
        pm.player = pl;
        pm.damage_txt = Txt("damage_txt", cm.UsualLeft_UI);
        pm.money_txt = Txt("money_txt", cm.UsualLeft_UI);
        pm.moneyplay_txt = Txt("moneyplay_txt", cm.UsualLeft_UI);
        pm.ex_txt = Txt("ex_txt", cm.UsualLeft_UI);
        pm.lv_txt = Txt("lv_txt", cm.UsualLeft_UI);
        Btn("Role", cm.UsualMiddle_UI, () => cm.UsualLeft(true), pm.SetId);
        for (int h = 1; h <= 9; h++)
        {
            // A for-loop variable is one variable shared by every lambda, so without this copy all
            // nine buttons would call Start_state(10), the value h holds after the loop. With the
            // copy, Hero3 passes 3.
            int id = h;
            Btn("Hero" + id, cm.StartMiddle_UI, () => pl.Start_state(id), pm.SetId);
        }
        Btn("Enter", cm.StartMiddle_UI, () => cm.ButtonUp(1));
        Btn("Upgrade", cm.UsualLeft_UI, () => ii.Dicupdate(1), pm.SetId);
        Btn("Save", cm.UsualLeft_UI, ii.SaveGame);
        // The listener ignores the slider value and calls SoundNum(0). Because the starting 1 does
        // not pass through the listener, Sound_intensity is set to 1 directly on the next line.
        ii.sld = Sld("Volume", cm.UsualLeft_UI, 1, v => ii.SoundNum(0));
        ii.Sound_intensity = 1;
        // GameManager.CardSpeed multiplies by 2.5, so the starting 0.4 corresponds to 1, the
        // default of cardplayspeed. Moving the slider to 1 would give 2.5.
        gm.sld = Sld("CardSpeed", cm.UsualLeft_UI, 0.4f, v => gm.CardSpeed());

        // Deck panel
        cm.cardDuck_UI = Go("cardDuck_UI", cm.UsualRight_UI, false);
        Btn("cardDuck", cm.UsualRight_UI, cm.cardDuck);
        Btn("Library", cm.cardDuck_UI, () => rc.cardDeck(0));
        Btn("Cards", cm.cardDuck_UI, () => rc.cardDeck(1));
        // Each view is nested as view/Viewport/Content, and only the Content object is kept. Both
        // views start inactive.
        rc.co = Go("Content", Go("Viewport", Go("LibraryView", cm.cardDuck_UI, false)));
        rc.co1 = Go("Content", Go("Viewport", Go("DeckView", cm.cardDuck_UI, false)));

        // Store panel
        Steor steor = cm.UsualUp_UI.AddComponent<Steor>();
        steor.rc = rc;
        // RotateCard and ItemInfo hold the same Steor component.
        rc.steor = ii.steor = steor;
        rc.Steor_cos = Go("Goods", cm.UsualUp_UI);
        Btn("Store", cm.UsualMiddle_UI, () => cm.UsualUp(true), steor.Show);
        // The confirmation box starts hidden; its Yes and No buttons call back into RotateCard.
        rc.Selectbox = Go("Selectbox", canvas, false);
        rc.Selectbox_txt = Txt("Text", rc.Selectbox);
        Btn("Yes", rc.Selectbox, rc.SelectBox_true);
        Btn("No", rc.Selectbox, rc.SelectBox_false);

        // The big card view
        rc.Card_Show = Go("Card_Show", canvas, false);
        // The enlarged card is a copy of the card prefab with Mycard disabled and CardShow marked
        // choose. The history copies in GameManager.roundMediation are made the same way, except
        // that they get no Card_show.
        GameObject big = Object.Instantiate(items);
        big.name = "card";
        big.transform.SetParent(rc.Card_Show.transform, false);
        big.GetComponent<Mycard>().enabled = false;
        big.GetComponent<CardShow>().rc = rc;
        big.GetComponent<CardShow>().choose = true;
        big.GetComponent<CardShow>().Card_show = rc.Card_Show;

        // Map
        GameObject map = cm.UsualDown_UI;
        // Guanka_UI and FubenManage sit on the map panel and refer to each other, both directly
        // and through CanvasManager.
        Guanka_UI gu = map.AddComponent<Guanka_UI>();
        FubenManage fm = map.AddComponent<FubenManage>();
        cm.fm = gu.fm = fm;
        fm.cm = cm;
        fm.gu = ii.gu = gu;
        gu.fb = Txt("fb", map);
        gu.fb_1 = Txt("fb_1", map);
        gu.fb_2 = Txt("fb_2", map);
        gu.fb2_img = Img("fb2_img", map).gameObject;
        Btn("Left", map, () => gu.Gkup(-1));
        Btn("Right", map, () => gu.Gkup(1));
        fm.Fuben_name = Txt("Fuben_name", map);
        fm.Fuben_difficulty = Txt("Fuben_difficulty", map);
        fm.Fuben_base = Txt("Fuben_base", map);
        fm.Fuben_features = Txt("Fuben_features", map);
        fm.dis_1 = Txt("dis_1", map);
        fm.dis_2 = Txt("dis_2", map);
        fm.dis_3 = Txt("dis_3", map);
        fm.dis1_img = Img("dis1_img", map).gameObject;
        fm.dis2_img = Img("dis2_img", map).gameObject;
        for (int i = 0; i < 3; i++)
        {
            // The index is copied for the same reason as the hero ids, so Ts_goto1 passes 1
            // instead of 3.
            int d = i;
            Btn("Ts_goto" + i, map, () => fm.Ts_goto(d));
        }
        // Tsobj is active but sits 1000 above the centre, outside the clickable bounds.
        fm.Tsobj = Go("Tsobj", canvas, true, 0, 1000);
        fm.Ts_name = Txt("Ts_name", fm.Tsobj);
        fm.Ts_base = Txt("Ts_base", fm.Tsobj);
        Btn("Go", fm.Tsobj, () => fm.Fb_chosse(true));
        Btn("Cancel", fm.Tsobj, () => fm.Fb_chosse(false));
        gu.Gk = map;
        gu.Count = gu.fb.transform;
        gu.FbList = new List<string> { "幽暗森林", "冰封雪山" };
        // The second region starts locked. EnemyOver clears its flag when the last stage of the
        // first region is won.
        gu.Fblock = new List<bool> { false, true };
        gu.Gk_cos = new List<GameObject>();
        gu.Gklock = new List<Gk_lock>();
        gu.Gkcompler = new List<Gk_compler>();
        gu.Gk_Reward = new List<Guanka_UI.Gk_reward>();
        string[] names = { "森林入口", "林间小道", "雪山脚下", "冰封山顶" };
        for (int c = 0; c < 2; c++)
        {
            // Only Chapter1 starts active. Each chapter's Gklock opens its first stage and locks
            // its second.
            GameObject chapter = Go("Chapter" + (c + 1), map, c == 0);
            gu.Gk_cos.Add(chapter);
            gu.Gklock.Add(new Gk_lock { Gklock = new List<bool> { false, true } });
            for (int s = 0; s < 2; s++)
            {
                // id runs 1 to 4 across the two chapters. Gkcompler and Gk_Reward are appended in
                // id order, so entry id-1 belongs to this stage, which is the index EnemyOver
                // uses.
                int id = c * 2 + s + 1;
                Fuben_Button fb = Go("Stage" + id, chapter).AddComponent<Fuben_Button>();
                // Every stage's Animator starts with Lock set to true, whatever its Gklock entry
                // says.
                fb.gameObject.AddComponent<Animator>().SetBool("Lock", true);
                fb.gameObject.AddComponent<Button>().onClick.AddListener(fb.Btndown);
                fb.id = id;
                fb.fm = fm;
                fb.Gkname = names[id - 1];
                fb.Gkbase = "第" + id + "关";
                // Only stage 3 gets a features text and the starting state 4003.
                fb.Gkfeatures = id == 3 ? "禁疗" : "";
                fb.Gkdis_base = new[] { "普通难度", "地狱难度: 敌人更多", "噩梦难度: 敌人更强" };
                // Rewards grow with the stage. Stage 3, for example, pays 150 money and 450
                // experience.
                fb.money = 50 * id;
                fb.ex = 150 * id;
                fb.Gk_State = id == 3 ? new List<int> { 4003 } : new List<int>();
                // Stage 2 fights the slime and then the skeleton. The odd stages fight the slime
                // and stage 4 fights the skeleton. EnemyList_Combat starts empty, and EnemyCreat
                // reads its first entry, so it has to be filled before GameAwake.
                fb.EnemyList = id == 2 ? new List<GameObject> { slime, skeleton } : new List<GameObject> { id % 2 == 1 ? slime : skeleton };
                fb.EnemyList_Combat = new List<GameObject>();
                // There are three completion flags, one for each of the three difficulty texts.
                // EnemyOver sets the flag at index fbs.dis.
                gu.Gkcompler.Add(new Gk_compler { compler = new List<bool> { false, false, false } });
                // Each stage lists card 2 (num 3, probability 50) and a chapter card, 3 + c, so
                // card 3 in chapter 1 and card 4 in chapter 2 (num 2, probability 30).
                gu.Gk_Reward.Add(new Guanka_UI.Gk_reward { id = id, Gk_rewards = new List<Gk_rewards> { new Gk_rewards { cardid = 2, num = 3, probability = 50 }, new Gk_rewards { cardid = 3 + c, num = 2, probability = 30 } } });
            }
        }

        // Dialogue
        PoleManage pole = Go("PoleManage", canvas).AddComponent<PoleManage>();
        pole.poleobj = Go("Pole", pole.gameObject);
        pole.Protagonistname = Txt("Protagonistname", pole.poleobj);
        pole.Content = Txt("Content", pole.poleobj);
        Btn("Next", pole.poleobj, pole.Get);
        // This is the first child of Chapter1, which is Stage1.
        pole.fb = gu.Gk_cos[0].transform.GetChild(0).GetComponent<Fuben_Button>();
        Btn("Story", map, () => pole.cidian(0));
        Btn("Guide", cm.UsualMiddle_UI, () => pole.cidian(1));
        Btn("Guide", cm.UsualUp_UI, () => pole.cidian(2));

        // Combat
        cm.CombatUp_UI = Go("CombatUp_UI", canvas, false);
        cm.Enemy_UI = Go("Enemy_UI", cm.CombatUp_UI);
        cm.CombatDown_UI = Go("CombatDown_UI", canvas, false);
        pl.hp_txt = Txt("hp_txt", cm.CombatDown_UI);
        pl.mp_txt = Txt("mp_txt", cm.CombatDown_UI);
        pl.ex_txt = Txt("ex_txt", cm.CombatDown_UI);
        pl.Lv_txt = Txt("Lv_txt", cm.CombatDown_UI);
        pl.money_txt = Txt("money_txt", cm.CombatDown_UI);
        pl.playHphealthBar = Img("HpBar", cm.CombatDown_UI);
        pl.playMphealthBar = Img("MpBar", cm.CombatDown_UI);
        pl.playExhealthBar = Img("ExBar", cm.CombatDown_UI);
        pl.GetHit_img = Img("GetHit_img", cm.CombatDown_UI, false);
        pl.State_tr = Go("State_tr", cm.CombatDown_UI).transform;
        rc.DuckNum = Txt("DuckNum", cm.CombatDown_UI);
        cm.CombatMiddle_UI = Go("CombatMiddle_UI", canvas, false);
        GameObject hand = Go("Hand", cm.CombatMiddle_UI, true, 0, -250);
        rc.root = hand.transform;
        cm.card_pos = Go("card_pos", hand).transform;
        cm.card1_pos = Go("card1_pos", hand, true, 400, 0).transform;
        cm.card2_pos = Go("card2_pos", hand).transform;
        cm.CombatMiddle1_UI = Go("CombatMiddle1_UI", canvas, false);
        // Enemy cards are kept under this transform, and EnemyOver destroys all its children
        // before the next enemy comes in.
        rc.enemycard = Go("EnemyCard", cm.CombatMiddle1_UI, true, 0, 250).transform;
        cm.cardShow_pos = Go("cardShow_pos", cm.CombatMiddle1_UI, true, 0, 100).transform;
        // roundMediation parents a copy of each played card here.
        gm.historycard = Go("History", cm.CombatMiddle1_UI, true, -400, 0).transform;
        // Btn returns an active button, so the end-turn button is hidden right after it is built.
        cm.Huihejieshu_UI = Btn("Huihejieshu_UI", canvas, gm.Huihejieshu);
        cm.Huihejieshu_UI.SetActive(false);
        cm.Fuben_liebiao = gu.Gk_cos[0];
        cm.Fuben_lan = map;

        // Settlement
        GameObject set = Go("Settlement", canvas, false, 1500, 0);
        Settlement se = set.AddComponent<Settlement>();
        gm.Settlementobj = set;
        se.anim = set.AddComponent<Animator>();
        se.Victory_txt = Txt("Victory_txt", set);
        se.Ex_txt = Txt("Ex_txt", set);
        se.Money_txt = Txt("Money_txt", set);
        se.Lv_txt = Txt("Lv_txt", set);
        se.cos = Go("Rewards", set).transform;
        se.Reward_txt = Txt("Reward_txt", se.cos.gameObject);
        se.rc = rc;
        se.gu = gu;
        // Return runs Gk_outto and then Gk_outcard.
        Btn("Return", set, cm.Gk_outto, cm.Gk_outcard);

        // Message box and tooltip (both hide themselves in Awake)
        cm.Xinxi_UI = ii.Xinxi_ui = Go("Xinxi_UI", canvas);
        cm.Xinxi_UI.AddComponent<Xinxi_ui>().text = Txt("Text", cm.Xinxi_UI);
        Btn("Close", cm.Xinxi_UI, () => cm.Xinxi_UI.SetActive(false));
        GameObject stateui = Go("State_UI", canvas);
        stateui.AddComponent<State_UI>().text = Txt("Text", stateui);

        // Player and cards
        // The nine heroes: starting hp and mp; each level adds a tenth of that hp and a fifth of that mp
        int[] hps = { 100, 80, 90, 110, 120, 85, 95, 100, 90 }, mps = { 10, 15, 12, 8, 9, 13, 11, 10, 14 };
        // The lists are indexed by hero in array order, starting at 0.
        pl.pls = hps.Select((hp, i) => new Player.Play_start { hpmax_start = hp, mpmax_start = mps[i] }).ToList();
        // Integer division truncates. Hero 2 (hp 80, mp 15) gains 8 hp and 3 mp, and hero 4's mp
        // of 8 gives 1.
        pl.pu = hps.Select((hp, i) => new Player.Play_up { hp_up = hp / 10, mp_up = mps[i] / 5 }).ToList();
        pl.State_Start = new List<int>();
        pl.Stateprefabe = state;
        pl.Stateprefabe_obj = new List<GameObject>();
        pl.Lv = 1;
        pl.ex_max = 100;
        pl.money = 300;
        pl.speed = 1;
        // These counts feed GameManager. A fight starts with 4 cards drawn, each later player turn
        // draws 3, and the end-turn choice offers 2 keep slots.
        pl.card_num = 3;
        pl.mycard_num = 2;
        pl.mycardstart_num = 4;
        rc.items = items;
        rc.item = new List<GameObject>();
        rc.item_enemy = new List<GameObject>();
        rc.librarys = new List<RotateCard.libraryes>();
        rc.deck = new List<int>();
        rc.Combatdeck = new List<int>();
        // There is a single artwork entry, id 0, and the enemy array refers to the same array.
        rc.cardimg = new[] { new RotateCard.card_img { id = 0, CardFaceArtwork = new Sprite() } };
        rc.Enemy_cardimg = rc.cardimg;
        // librarycreat is called once per entry, so id 1 is passed four times.
        foreach (int id in new[] { 1, 1, 1, 1, 2, 3, 4, 6, 7, 8 }) rc.librarycreat(id);
    }
}
