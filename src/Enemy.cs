/*
 * Runs one enemy in combat. It holds hit points, mana, armor and a list of status effects, applies
 * incoming damage, healing and mana changes, and keeps the on-screen numbers and status icons in
 * step. Each status is stored twice at the same index, as a State_num entry in State and as an
 * instantiated icon in Stateprefabe_obj, and Stateperfab_creat is the only method here that adds
 * to both. Hp_update passes a hit through the enemy's own states, then the player's states, then
 * the break bonus, dodge and reflection, then armor, and ends in Stateshow, which clamps hp and
 * redraws the text. Update fades the red hit tint back to white.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public string enemyname;
    public float hp, hp_old, hp_new, hp_max;
    public float mp, mp_old, mp_new, mp_max;
    public float armor, speed;
    public int lv;
    /// <summary>
    /// Before an hp or mp loss is applied, this amount is added to it, so positive values shrink
    /// the loss. They grow through states 2008 and 418 in Stateperfab_creat.
    /// </summary>
    public float breaks, mp_breaks;
    public Text hp_txt, mp_txt;
    public int handnum, cardnum, cardstart_num;

    public List<int> duck = new List<int>();
    public List<int> Combatduck = new List<int>();

    [Serializable]
    public struct Round_duck
    {
        public int Round;//回合
        public int difficulty;//难度
        public List<int> Duckcard;//吸入卡牌
    }
    public List<Round_duck> Roundduck = new List<Round_duck>();//难度关卡

    public List<int> State_Start;
    public List<int> MowangList;
    //状态
    public List<State_num> State = new List<State_num>();

    public GameObject Stateprefabe;
    /// <summary>
    /// Icon objects for the statuses, kept in the same order as State so that index i of one
    /// matches index i of the other.
    /// </summary>
    public List<GameObject> Stateprefabe_obj;
    public Transform State_tr;
    public RotateCard rc;
    public RawImage img;
    public Player pl;
    public GameManager gm;

    Forindexs.ForIndex fi = new Forindexs.ForIndex();
    /// <summary>
    /// Scratch reference reused by Mp_update while it scans the icons.
    /// </summary>
    Player_State ps;
    void Awake()
    {
        // Resets State before Start fills it from State_Start, which drops any entries set in the
        // Inspector.
        State = new List<State_num>();
        fi = new Forindexs.ForIndex();
        img = GetComponent<RawImage>();
    }
    void Start()
    {
        // States 3007, 3008 and 3009 start with a round count of 5, 4 and 3; any other starting
        // state gets 0.
        for (int i = 0; i < State_Start.Count; i++)
        {
            switch (State_Start[i])
            {
                case 3007:
                    Stateperfab_creat(State_Start[i], 1, 5, 0);
                    break;
                case 3008:
                    Stateperfab_creat(State_Start[i], 1, 4, 0);
                    break;
                case 3009:
                    Stateperfab_creat(State_Start[i], 1, 3, 0);
                    break;
                default:
                    Stateperfab_creat(State_Start[i], 1, 0, 0);
                    break;
            }
        }
        // Stateperfab_creat with id 901 also adds num to armor, so armor is doubled here and then
        // halved back: armor 10 becomes 20, then 10, and the 901 icon shows 10.
        if (armor > 0)
        {
            Stateperfab_creat(901, (int)armor, 0, 0);
            armor -= armor / 2;
        }
        hp = hp_max;
        // Raw floats are shown here; later redraws go through Stateshow, which truncates to whole
        // numbers.
        hp_txt.text = hp.ToString() + "/" + hp_max.ToString();
        mp_txt.text = mp.ToString() + "/" + mp_max.ToString();
        // Moving the enemy to the first sibling slot makes later UI siblings draw over it.
        transform.SetAsFirstSibling();
    }
    void Update()
    {
        // Fades the red tint set by Hp_update back to white, closing the gap by a factor of
        // Time.deltaTime * 3 each frame.
        if (img.color != new Color(1, 1, 1, 1))//恢复
        {
            img.color = Color.Lerp(img.color, new Color(1, 1, 1, 1), Time.deltaTime * 3);
        }
    }
    /// <summary>
    /// Adds num to status stateid and creates its icon and State entry if needed. Armor, breaks and
    /// mp_breaks change first for ids 901, 2008 and 418, whether or not the status exists. num may
    /// be negative, which is how Hp_update drains armor. Only the ids in the switch below stack
    /// onto an existing entry; any other id gets a new icon and entry even if it is already
    /// present. roundnum and destroy_roundnum only reach a newly created icon.
    /// </summary>
    public void Stateperfab_creat(int stateid, int num, int roundnum = 0, int destroy_roundnum = 0)
    {
        bool has = false;
        #region 护盾自动减半
        if (stateid == 901)
        {
            armor += num;
        }
        else if (stateid == 2008)
        {
            breaks += num;
        }
        else if (stateid == 418)
        {
            mp_breaks += num;
        }
        #endregion
        for (int i = 0; i < State.Count; i++)
        {
            if (State[i].id == stateid)
            {
                //可以同时赋予多次的状态
                switch (stateid)
                {
                    case 209:
                    case 402:
                    case 403:
                    case 404:
                    case 401:
                    case 414:
                    case 418:
                    case 419:
                    case 901:
                    case 2008:
                        {
                            has = true;
                            // A zero num still marks the status as found, so no duplicate is
                            // created, but nothing changes.
                            if (num != 0)
                            {
                                // The State entry is found by id through fi, while the icon is
                                // taken at index i, which works only because the two lists share
                                // their order.
                                State[fi.Forindex(State, stateid)].num += num;
                                Stateprefabe_obj[i].GetComponent<Player_State>().Num(num);
                            }
                            break;
                        }
                }
            }
        }
        if (!has)
        {
            GameObject prefabe = Instantiate(Stateprefabe);
            // Passing false keeps the prefab's local layout under State_tr instead of its world
            // position.
            prefabe.transform.SetParent(State_tr, false);

            Player_State ps = prefabe.GetComponent<Player_State>();
            ps.gm = gm;
            ps.em = this;
            ps.id = stateid;
            ps.pl = pl;
            ps.roundnum = roundnum;
            ps.destroy_roundnum = destroy_roundnum;
            ps.Coroutine_open(false);

            cardimg(ps, stateid);
            ps.num += num;
            ps.Show();
            // The icon and the State entry are appended together so the two lists stay aligned.
            Stateprefabe_obj.Add(prefabe);

            State_num pn = new State_num();
            pn.num += num;
            pn.id = stateid;
            State.Add(pn);
        }
    }
    /// <summary>
    /// Negative damage hurts this enemy and any other value, including zero, heals it. player tells
    /// whether the hit comes from the player, and physical decides whether armor and reflection
    /// apply.
    /// </summary>
    public void Hp_update(float damage, bool player, bool physical = true)//怪物扣血
    {
        if (damage < 0)//负数为扣
        {
            for (int i = 0; i < State.Count; i++)//伤害计算
            {
                switch (State[i].id)
                {
                    case 414://固定防御
                        {
                            // damage is negative here, so a positive num makes the hit larger by
                            // num.
                            damage -= State[i].num;
                            break;
                        }
                    case 2015:
                            damage *= 2.0f;
                            break;
                    // A state 112 hit has a one in ten chance to return at once, which skips all
                    // later states, armor, hp and the hit effects.
                    case 112://攻击10为闪避
                        {
                            if (UnityEngine.Random.Range(0, 10) == 0)
                            {
                                return;
                            }
                            break;
                        }
                }
            }
            // Player states see damage as computed so far, before breaks and clamping, so 2010,
            // 2023 and the 121/140/145 counters all use that value.
            for (int i = 0; i < pl.State.Count; i++)//目标
            {
                switch (pl.State[i].id)
                {
                    case 2010://反伤
                        {
                            if (player == true)
                            {
                                pl.Hp_update(-(damage / 2), true, true);
                            }
                            break;
                        }
                    case 2023://共担伤
                        {
                            pl.Hp_update(damage, true, true);
                            break;
                        }
                    case 121://统计
                    case 140:
                    case 145:
                        {
                            if (player == true)
                            {
                                // The counter lives on the player's icon at the same index i as
                                // pl.State.
                                pl.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_play += damage;
                            }
                            break;
                        }
                    case 141://持续增伤
                        {
                            damage -= 1;
                            break;
                        }
                    case 144://无伤
                        {
                            // Clearing physical skips both armor and the 134/135 reflections
                            // below.
                            physical = false;
                            break;
                        }
                }
            }
            // With damage -3 and breaks 5 the sum is 2, which is clamped to 0, so breaks can
            // cancel a hit but never turn it into healing.
            damage += breaks;//加减需要的数据
            if (damage > 0)
            {
                damage = 0;
            }
            for (int i = 0; i < State.Count; i++)//自己状态
            {
                switch (State[i].id)
                {
                    case 134:
                        {
                            if (physical == true)//反伤
                            {
                                pl.Hp_update(damage, false, true);
                            }
                            break;
                        }
                    case 135:
                        {
                            if (physical == true)//反伤
                            {
                                // The cast truncates toward zero, so damage -12 reflects -2.
                                pl.Hp_update((int)(damage * 0.2f), false, true);
                            }
                            break;
                        }
                    // A successful dodge returns after the player-side effects, and after any
                    // reflection from states earlier in the list, have already run. It skips
                    // armor, hp and Stateshow.
                    case 320://闪避
                        {
                            if (UnityEngine.Random.Range(0, 2) == 0)
                            {
                                GameObject obj_dodge = Instantiate(ItemInfo._instance.Num_txt);
                                obj_dodge.transform.SetParent(hp_txt.transform, false);
                                obj_dodge.GetComponent<TextObj>().Show("闪避", "brown");
                                return;
                            }
                            break;
                        }
                }
            }
            #region 护盾扣除

            // & evaluates both sides. With physical false the hit bypasses armor entirely and goes
            // straight to hp.
            if (armor > 0 & physical)
            {
                // Adds the negative damage to armor and to the 901 entry, and the cast drops
                // fractions, so -2.5 removes 2. With armor 5 and damage -8, armor becomes -3, the
                // 3 left over comes off hp, and armor is reset to 0.
                Stateperfab_creat(901, (int)damage, 0, 0);
                if (armor < 0)
                {
                    float ar = 0 - armor;
                    hp -= ar;
                    armor = 0;
                }
            }
            else
            {
                for(int i = 0; i < State.Count; i++)
                {
                    if(State[i].id == 2014)//贯穿
                    {
                        // State 2014 grants armor equal to the size of the hit, while the full hit
                        // still lands on hp.
                        Stateperfab_creat(901, (int)Mathf.Abs(damage), 0, 0);
                        break;
                    }
                }
                hp += damage;
            }
            #endregion

            #region 特殊状态
            gm.EnemyOver();
            iTween.ColorTo(img.gameObject, new Color(1, 0, 0, 1), 0.5f);
            SoundManager._instance.Play("jkz", new Vector3(0, 0, 0), "2D");
            GameObject obj_text = Instantiate(ItemInfo._instance.Num_txt);
            obj_text.transform.SetParent(hp_txt.transform, false);
            TextObj to_text = obj_text.GetComponent<TextObj>();
            // The number shown is the damage after all adjustments, even when armor absorbed part
            // or all of it.
            to_text.Show(damage.ToString(), "red");
            #endregion
        }
        else
        {
            // Healing is reshaped by the enemy's own states in list order, so if 142 comes before
            // 2019 the overflow is measured on the undoubled amount.
            for (int i = 0; i < State.Count; i++)//伤害计算
            {
                switch (State[i].id)
                {
                    case 126:
                        {
                            // State 126 blocks healing entirely, and Stateshow is not reached.
                            return;
                        }
                    case 142:
                        {
                            if(hp + damage > hp_max)
                            {
                                // Healing past hp_max becomes armor: hp 18 of 20 healed by 5 gives
                                // 3 armor, and Stateshow later clamps hp to 20.
                                Stateperfab_creat(901, (int)((hp + damage) - hp_max), 0, 0);
                            }
                            break;
                        }
                    case 2019:
                        {
                            damage *= 2.0f;
                            State_show(2019);
                            break;
                        }
                }
            }
            hp += damage;
        }
        Stateshow();

    }
    /// <summary>
    /// Positive damage restores mana; any other value drains it after mp_breaks is added. mp is
    /// never clamped, so it can pass mp_max or drop below zero.
    /// </summary>
    public void Mp_update(float damage)//怪物法力变化
    {
        if (damage > 0)//回复
        {
            mp += damage;
            for(int i =0;i< Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                if (ps.id == 116 || ps.id == 117)
                {
                    // States 116 and 117 tally the mana restored to the enemy.
                    ps.mpcount_enemy += damage;
                }
            }
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0), "2D");
            GameObject obj_text = Instantiate(ItemInfo._instance.Num_txt);
            obj_text.transform.SetParent(hp_txt.transform, false);
            TextObj to_text = obj_text.GetComponent<TextObj>();
            to_text.Show("+" + damage.ToString(), "blue");
        }
        else
        {
            damage += mp_breaks;//加减需要的数据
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
                    // damage is zero or negative here, so this adds the mana lost as a positive
                    // amount.
                    ps.mpminuscount_enemy -= damage;
                }
            }
        }
        Stateshow();
    }
    public void Stateshow()
    {
        // Only hp is clamped, and the text truncates hp and mp to whole numbers.
        hp = Mathf.Clamp(hp, 0, hp_max);
        hp_txt.text = ((int)hp).ToString() + "/" + ((int)hp_max).ToString();
        mp_txt.text = ((int)mp).ToString() + "/" + ((int)mp_max).ToString();
    }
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
    /// Searches rc.cardimg in order for cardID and falls back to the first entry's artwork when
    /// none matches, so rc.cardimg must not be empty.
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
}
