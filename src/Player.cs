/*
 * Holds the player's stats and status effects, and applies HP and MP changes through
 * state-dependent rules. Start_state picks the starting maxima and a per-character list of state
 * IDs, and Statecreat turns that list into state objects through Stateperfab_creat. Hp_update,
 * Hpupdate and Mp_update adjust each change by player and enemy states, show floating text and a
 * tinted flash, and end with Stateshow. Stateshow clamps values, applies level-ups and refreshes
 * the text, while Update eases the HP bar toward the current value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Forindexs;
using System;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Starting HP and MP maxima per character, read from pls at player id minus one.
    /// </summary>
    [Serializable]
    public struct Play_start
    {
        public int hpmax_start;
        public int mpmax_start;
    }
    /// <summary>
    /// Per-level HP and MP gains per character, read from pu at id minus one in Stateshow.
    /// </summary>
    [Serializable]
    public struct Play_up
    {
        public int hp_up;
        public int mp_up;
    }
    public int id;//玩家ID
    public float hp;//血量
    /// <summary>
    /// Displayed HP that Update eases toward hp; the HP bar fill comes from it.
    /// </summary>
    public float hp_old;//血量
    public float hp_max;//血量上限
    public float hpold_max;//幻化血量上限
    public float armor;//护甲
    public float mp;//魔力
    public float mp_old;//魔力
    public float mp_max;//魔力上限
    public float mpold_max;//幻化魔力上限
    public float ex;//经验
    public float ex_max;//需要经验
    public int Lv;//等级
    public float speed;//速度
    public float money;//金钱
    /// <summary>
    /// Added to each incoming HP loss after state effects, so a positive value shrinks the loss;
    /// state 2008 raises it.
    /// </summary>
    public float breaks;//防御力衰减
    /// <summary>
    /// Added to each MP loss in Mp_update the same way as breaks; state 418 raises it.
    /// </summary>
    public float mp_breaks;//魔力衰减
    public float delnum;//裁决需求弃牌数
    public int card_num;//抽牌数
    public int mycard;//消耗牌序号
    public int mycard_num;//选牌数量
    public int mycardstart_num;//手牌数
    public List<Play_start> pls;
    public List<Play_up> pu;
    /// <summary>
    /// Active state ids with stack counts. Kept index-aligned with Stateprefabe_obj because both
    /// lists are appended together.
    /// </summary>
    public List<State_num> State;
    public List<int> State_Start;

    public Text hp_txt;
    public Text mp_txt;
    public Text ex_txt;
    public Text Lv_txt;
    public Text money_txt;
    public Image playHphealthBar;
    public Image playMphealthBar;
    public Image playExhealthBar;
    public Image GetHit_img;

    /// <summary>
    /// Shared drag state written by Mycard.buttondown: card_id is the dragged card's ID, cardobj
    /// the hidden original and cardobj1 the enlarged copy.
    /// </summary>
    public static int card_id;
    public static GameObject cardobj;
    public static GameObject cardobj1;
    public GameObject Stateprefabe;
    public List<GameObject> Stateprefabe_obj;
    public Transform State_tr;
    public Enemy Enemycs;
    RotateCard rc;
    GameManager gm;
    ForIndex fi;
    Player_State ps;
    private void Awake()
    {
        // RotateCard and GameManager must sit on the same GameObject as this component.
        rc = GetComponent<RotateCard>();
        gm = GetComponent<GameManager>();
        State = new List<State_num>();
        fi = new ForIndex();
    }
    void Start()
    {
        hpold_max = hp_max;
        Stateshow();


    }
    private void Update()
    {
        if (hp_old != hp)
        {
            // hp_old closes a fraction of the gap each frame, so the HP bar eases; the MP bar is
            // filled from mp directly.
            hp_old = Mathf.Lerp(hp_old, hp, Time.deltaTime);
            playHphealthBar.fillAmount = hp_old / hp_max;
        }
        if (mp_old != mp)
        {
            mp_old = Mathf.Lerp(mp_old, mp, Time.deltaTime);
            playMphealthBar.fillAmount = mp / mp_max;
        }
        // The hit flash fades toward clear, and the image is hidden once its alpha reaches 0.
        if (GetHit_img.gameObject.activeInHierarchy)
        {
            GetHit_img.color = Color.Lerp(GetHit_img.color, Color.clear, Time.deltaTime);
            if (GetHit_img.color.a == 0)
            {
                GetHit_img.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// States 901, 2008 and 418 first add num straight to armor, breaks and mp_breaks, whether or
    /// not the state already exists. Ids in the stacking list add num to an existing entry and to
    /// its display object. Any other id, or a stacking id not yet present, gets a new state object
    /// and State entry, so such ids can appear more than once.
    /// </summary>
    public void Stateperfab_creat(int stateid, int num, int roundnum =0, int destroy_roundnum =0)
    {
        bool has = false;
        if (stateid == 901)
        {
            armor += num;
        } else if (stateid == 2008)
        {
            breaks += num;
        } else if(stateid == 418)
        {
            mp_breaks += num;
        }
        for (int i = 0; i < State.Count; i++)
        {
            if (stateid == State[i].id)
            {
                if (stateid == 209 || stateid == 317 || (stateid >= 401 && stateid <= 404) || stateid == 414 || stateid >= 418 && stateid <= 419 || stateid == 901 || stateid == 2008)
                {
                    has = true;
                    // A num of 0 marks the state as present without changing its count.
                    if (num != 0)
                    {
                        State[fi.Forindex(State, stateid)].num += num;
                        Stateprefabe_obj[i].GetComponent<Player_State>().Num(num);
                    }
                }
            }
        }
        if (!has)
        {
            // Wires the new state to this player, the enemy and GameManager, sets its round
            // counters and artwork, then records it in both lists at the same index.
            GameObject prefabe = Instantiate(Stateprefabe);
            prefabe.transform.SetParent(State_tr, false);
            Player_State ps = prefabe.GetComponent<Player_State>();
            ps.gm = gm;
            ps.em = Enemycs;
            ps.id = stateid;
            ps.pl = this;
            ps.destroy_roundnum = destroy_roundnum;
            ps.roundnum = roundnum;
            ps.Coroutine_open(true);
            cardimg(ps, stateid);
            ps.num += num;
            ps.Show();
            Stateprefabe_obj.Add(prefabe);
            State_num sn = new State_num();
            sn.num += num;
            sn.id = stateid;
            State.Add(sn);
        }
    }
    /// <summary>
    /// Same lookup as Mycard.cardimg: a match by id, or else the first artwork entry.
    /// </summary>
    public void cardimg(Player_State ps, int cardID)
    {
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardID)
            {
                ps.image.sprite = rc.cardimg[i].CardFaceArtwork;
                return;
            }
        }
        ps.image.sprite = rc.cardimg[0].CardFaceArtwork;
    }
    /// <summary>
    /// A negative damage is a hit; zero or positive is a heal. The hit stays negative through the
    /// math, so subtracting makes it bigger.
    /// </summary>
    public void Hp_update(float damage, bool player, bool physical = true)//减血
    {
        GetHit_img.gameObject.SetActive(true);
        if (damage < 0)
        {
            // Player states apply in list order. 112 and 320 dodge the whole hit with one chance
            // in 10 and one in 2, returning before Stateshow. 312 cancels the hit, 414 adds its
            // stack count (-5 with 2 stacks becomes -7), and 2015 doubles it.
            for (int i = 0; i < State.Count; i++)
            {
                switch (State[i].id) {
                    case 112:
                        if (UnityEngine.Random.Range(0, 10) == 0) {
                            GameObject hittxt = Instantiate(ItemInfo._instance.Num_txt);
                            hittxt.transform.SetParent(hp_txt.transform, false);
                            hittxt.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }
                        break;
                    case 312:
                        damage = 0;
                        break;
                    case 320:
                        if (UnityEngine.Random.Range(0, 2) == 0) {
                            GameObject hittxt = Instantiate(ItemInfo._instance.Num_txt);
                            hittxt.transform.SetParent(hp_txt.transform, false);
                            hittxt.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }
                        break;
                    case 414:
                        damage -= State[i].num;
                        break;
                    case 2015:
                        damage *= 2;
                        break;
                }
            }
            // Enemy states: 121, 140 and 145 add the hit to that enemy state object's counter when
            // player is false, and 141 enlarges the hit by 1.
            for (int i = 0; i < Enemycs.State.Count; i++)
            {
                switch (Enemycs.State[i].id)
                {
                    case 2010:
                        if (!player)
                        {
                            // 2010 (嗜血) heals the enemy by half of a hit it dealt, so the
                            // negated half is positive; 2023 (同命) hurts it by the same hit.
                            Enemycs.Hp_update(-(damage / 2), true);
                        }
                        break;
                    case 2023:
                        Enemycs.Hp_update(damage, true);
                        break;
                    case 121:
                    case 140:
                    case 145:
                        if (!player)
                        {
                            Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;
                        }
                        break;
                    case 141:
                        damage -= 1;
                        break;
                }
            }
            // Adds breaks and caps the result at 0. For example, -5 with breaks 2 becomes -3, and
            // with breaks 7 it becomes 0 rather than a heal.
            damage += breaks;
            if (damage > 0)
            {
                damage = 0;
            }
            // States 134 and 135 pass the whole hit, or a truncated fifth of it, to the enemy on
            // physical hits.
            for (int i = 0; i < State.Count; i++) {
                switch (State[i].id) {
                    case 134:
                        if (physical) {
                            Enemycs.Hp_update(damage, true);
                        }
                        break;
                    case 135:
                        if (physical) {
                            Enemycs.Hp_update((int)(damage * 0.2f), true);
                        }
                        break;
                }
            }
            // Armor absorbs physical hits: state 901 adds the negative hit to armor, and any
            // overflow goes to hp. For example, armor 3 and a hit of -5 leave armor -2, so hp
            // drops by 2 and armor resets to 0.
            if (armor > 0 && physical) //判断是否有护甲
            {
                Stateperfab_creat(901, (int)damage);
                if (armor < 0)
                {
                    float a = -armor;
                    hp -= a;
                    armor = 0;
                }
            }
            else
            {
                // Non-physical hits, and hits taken with no armor, go straight to hp; state 2014
                // also turns the hit's size into armor.
                for (int i = 0; i < State.Count; i++) {
                    if (State[i].id == 2014) {
                        Stateperfab_creat(901, (int)Mathf.Abs(damage));
                        break;
                    }
                }
                hp += damage;
            }
            gm.EnemyOver();
            // When an iTween already sits on the flash image, the color is set directly instead of
            // adding another tween.
            if (GetHit_img.gameObject.GetComponent<iTween>())
                GetHit_img.color = new Color(1, 0, 0, 1);
            else
                iTween.ColorTo(GetHit_img.gameObject, new Color(1, 0, 0, 1), 0.5f);
            SoundManager._instance.Play("jkz", new Vector3(0, 0, 0));
            GameObject hittxt2 = Instantiate(ItemInfo._instance.Num_txt);
            hittxt2.transform.SetParent(hp_txt.transform, false);
            hittxt2.GetComponent<TextObj>().Show(damage.ToString(), "red");
        }
        else
        {
            // Level state 4003 in gm.fbs.Gk_State and player state 126 each cancel the heal; 126
            // shows no text.
            for (int i = 0; i < gm.fbs.Gk_State.Count; i++) {
                if (gm.fbs.Gk_State[i] == 4003) {
                    GameObject hittxt = Instantiate(ItemInfo._instance.Num_txt);
                    hittxt.transform.SetParent(hp_txt.transform, false);
                    hittxt.GetComponent<TextObj>().Show("禁疗", "brown");
                    return;
                }
            }
            for (int i = 0; i < State.Count; i++) {
                switch (State[i].id) {
                    case 126:
                        return;
                    // 142 turns healing past hp_max into armor: hp 18, heal 5 and hp_max 20 give 3
                    // armor. It reads damage as it stands at that point in the list, so a 2019
                    // earlier in State doubles the heal first.
                    case 142:
                        if (hp + damage > hp_max) {
                            Stateperfab_creat(901, (int)(hp + damage - hp_max));
                        }
                        break;
                    case 2019:
                        damage *= 2;
                        State_show(2019);
                        break;
                }
            }
            hp += damage;
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0));
            if (GetHit_img.gameObject.GetComponent<iTween>())
                GetHit_img.color = new Color(0, 1, 0, 1);
            else
                iTween.ColorTo(GetHit_img.gameObject, new Color(0, 1, 0, 1), 0.5f);
            GameObject hittxt2 = Instantiate(ItemInfo._instance.Num_txt);
            hittxt2.transform.SetParent(hp_txt.transform, false);
            hittxt2.GetComponent<TextObj>().Show("+" + damage.ToString(), "green");
        }
        Stateshow();

    }
    /// <summary>
    /// Heal path that skips Hp_update's checks for 4003 and 126.
    /// </summary>
    public void Hpupdate(float damage)//加血
    {
        for (int i = 0; i < State.Count; i++) {
            switch (State[i].id) {
                case 142:
                    if (hp + damage > hp_max) {
                        Stateperfab_creat(901, (int)(hp + damage - hp_max));
                    }
                    break;
                case 2019:
                    damage *= 2;
                    State_show(2019);
                    break;
            }
        }
        hp += damage;
        SoundManager._instance.Play("回血1", new Vector3(0, 0, 0));
        if (GetHit_img.gameObject.GetComponent<iTween>())
            GetHit_img.color = new Color(0, 1, 0, 1);
        else
            iTween.ColorTo(GetHit_img.gameObject, new Color(0, 1, 0, 1), 0.5f);
        GameObject hittxt2 = Instantiate(ItemInfo._instance.Num_txt);
        hittxt2.transform.SetParent(hp_txt.transform, false);
        hittxt2.GetComponent<TextObj>().Show("+" + damage.ToString(), "green");
        Stateshow();
    }
    public void Mp_update(float damage)//魔力变化
    {
        if (damage > 0)
        {
            // Gains raise mp and add to the counters of states 116 and 117.
            mp += damage;
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                if (ps.id == 116 || ps.id == 117)
                {
                    ps.mpcount_play += damage;
                }
            }
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0));
            if (GetHit_img.gameObject.GetComponent<iTween>())
                GetHit_img.color = new Color(0, 0, 1, 1);
            else
                iTween.ColorTo(GetHit_img.gameObject, new Color(0, 0, 1, 1), 0.5f);
            GameObject hittxt = Instantiate(ItemInfo._instance.Num_txt);
            hittxt.transform.SetParent(hp_txt.transform, false);
            hittxt.GetComponent<TextObj>().Show("+" + damage.ToString(), "blue");
        }
        else
        {
            // Losses add mp_breaks and cap at 0, so -4 with mp_breaks 1 becomes -3. State 117
            // records the loss as a positive amount.
            damage += mp_breaks;
            if (damage > 0)
            {
                damage = 0;
            }
            mp += damage;
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                if (ps.id == 117)
                {
                    ps.mpminuscount_play -= damage;
                }
            }
        }
        Stateshow();
    }
    /// <summary>
    /// Clamps hp and mp, then levels up while ex covers ex_max and Lv is at most 10. Each level
    /// spends ex_max, doubles it, and adds this character's pu gains to hpold_max and mpold_max.
    /// For example, Lv 1, ex 25 and ex_max 10 give Lv 2, ex 15, ex_max 20. Needs id set by
    /// Start_state.
    /// </summary>
    public void Stateshow()
    {
        hp = Mathf.Clamp(hp, 0, hp_max);
        mp = Mathf.Clamp(mp, 0, mp_max);
        while (ex >= ex_max && Lv <= 10)
        {
            Lv++;
            ex -= ex_max;
            ex_max *= 2;
            hpold_max += pu[id - 1].hp_up;
            mpold_max += pu[id - 1].mp_up;
            // Levels 3, 5, 7 and 9 add a starting hand card, and levels 4 and 8 add a card pick;
            // each of these adds 1 speed.
            if (Lv == 3 || Lv == 5 || Lv == 7 || Lv == 9){
                mycardstart_num += 1;
                speed += 1;
            }
            else if (Lv == 4 || Lv == 8)
            {
                mycard_num += 1;
                speed += 1;
            }
        }
        hp_txt.text = ((int)(hp)).ToString() + '/' + ((int)(hp_max)).ToString();
        mp_txt.text = ((int)(mp)).ToString() + '/' + ((int)(mp_max)).ToString();
    }
    /// <summary>
    /// Plays Animshow on every state object whose id matches.
    /// </summary>
    public void State_show(int id)
    {
        for (int i = 0; i < Stateprefabe_obj.Count; i++)
        {
            Player_State ps = Stateprefabe_obj[i].GetComponent<Player_State>();
            if (ps.id == id)
            {
                ps.Animshow();
            }
        }
    }
    /// <summary>
    /// Creates each starting state with one stack; 2022, 3007, 3008 and 3009 also get a roundnum of
    /// 1, 5, 4 and 3.
    /// </summary>
    public void Statecreat()
    {
        for (int i = 0; i < State_Start.Count; i++)
        {
            switch (State_Start[i]) {
                case 2022:
                    Stateperfab_creat(State_Start[i], 1, 1);
                    break;
                case 3007:
                    Stateperfab_creat(State_Start[i], 1, 5);
                    break;
                case 3008:
                    Stateperfab_creat(State_Start[i], 1, 4);
                    break;
                case 3009:
                    Stateperfab_creat(State_Start[i], 1, 3);
                    break;
                default:
                    Stateperfab_creat(State_Start[i], 1);
                    break;
            }
        }
    }
    /// <summary>
    /// Runs only while id is 0 or less, so a second call changes nothing. playerid indexes pls from
    /// 1, and the states added here take effect once Statecreat runs.
    /// </summary>
    public void Start_state(int playerid)
    {
        if (id > 0)
            return;
        id = playerid;
        hp_max = hpold_max = pls[playerid - 1].hpmax_start;
        mp_max = mpold_max = pls[playerid - 1].mpmax_start;
        switch (playerid)
        {
            case 1:
                State_Start.Add(2001);
                State_Start.Add(2002);
                break;
            case 2:
                State_Start.Add(2004);
                State_Start.Add(2005);
                State_Start.Add(2006);
                break;
            case 3:
                State_Start.Add(2007);
                State_Start.Add(2009);
                break;
            case 4:
                State_Start.Add(2010);
                State_Start.Add(2011);
                State_Start.Add(2012);
                break;
            case 5:
                State_Start.Add(2013);
                State_Start.Add(2014);
                State_Start.Add(2015);
                break;
            case 6:
                State_Start.Add(2016);
                State_Start.Add(2017);
                State_Start.Add(2018);
                break;
            case 7:
                State_Start.Add(2021);
                State_Start.Add(2020);
                State_Start.Add(2019);
                break;
            case 8:
                State_Start.Add(2022);
                State_Start.Add(2023);
                break;
            case 9:
                State_Start.Add(2024);
                State_Start.Add(2025);
                break;
        }
    }
}
/// <summary>
/// A state id and its stack count. Because it is a class, entries read from State are changed in
/// place.
/// </summary>
public class State_num{
    public int id;
    public int num;
}
