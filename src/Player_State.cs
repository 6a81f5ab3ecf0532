/*
 * Runs one status-effect icon: it keeps a stack count, shows it, and removes itself from its
 * owner's lists once the count reaches zero. SetId builds the icon's description text from item
 * data, and ButtonDown/ButtonUp show that text in the shared State_UI panel. Coroutine_open
 * records the owning side in play and starts watcher coroutines picked by id. These watchers poll
 * the public counters and gm's round numbers, then apply effects to pl or em. The counters are
 * only spent here, never raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player_State : MonoBehaviour
{
    public int num;//數量
    public int id;//誰
    public int type;
    /// <summary>
    /// Round-number baseline: the round counter value when this icon was opened or when its last
    /// periodic effect fired.
    /// </summary>
    public int round_num;
    /// <summary>
    /// Interval in rounds between periodic effects; zero or less starts no Roundnum watcher.
    /// </summary>
    public int roundnum;
    /// <summary>
    /// Interval in rounds after which one stack is removed; zero or less starts no removal watcher.
    /// </summary>
    public int destroy_roundnum;
    public bool play;
    /// <summary>
    /// The damage counters trigger at -5 or below and are spent 5 at a time; the mp counters below
    /// trigger at 3 and are spent 3 at a time.
    /// </summary>
    public float damagecount_play;
    public float damagecount_enemy;
    public float mpcount_play;
    public float mpcount_enemy;
    public float mpminuscount_play;
    public float mpminuscount_enemy;
    public Image image;//圖片
    public Text text;//數量
    public Text State_base;//基礎

    public Player pl;
    public Enemy em;
    public GameManager gm;
    Animator anim;
    Forindexs.ForIndex fi;
    Items iteminfo;
    void Awake(){
        // Animshow needs an Animator on this same GameObject.
        anim = transform.GetComponent<Animator>();
        fi = new Forindexs.ForIndex();
    }
    void Start()
    {
        // Uses the id already set on the field before Start.
        SetId(id);
    }
    public void Animshow(){
        anim.SetTrigger("jihuo");
    }
    public void Num(int a){//增減數量方法
        // Num(0) clears the stack, and any other value is added, so negatives remove stacks. For
        // example, with num 3, Num(-1) leaves 2 and shows "2".
        if (a==0){
            num = 0;
        }else{
            num += a;
        }
        Show();
    }
    public void Show(){//檢視數量
        // A single stack shows no number. At zero or below, the owner is chosen by play, which is
        // false until Coroutine_open sets it, so before then the enemy lists are used. The entry
        // at the index fi.Forindex returns for id is removed from State, the object is taken out
        // of Stateprefabe_obj, and then the object is destroyed.
        if (num>1){
            text.text = num.ToString();
        }else{
            text.text = "";
            if (num<=0){
                if (play){
                    pl.State.RemoveAt(fi.Forindex(pl.State,id));
                    pl.Stateprefabe_obj.Remove(gameObject);
                    Destroy(gameObject);
                }else{
                    em.State.RemoveAt(fi.Forindex(em.State,id));
                    em.Stateprefabe_obj.Remove(gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }
    public void ButtonDown()//顯示方法
    {
        // Only the one State_UI instance is used, so ButtonUp hides whatever any icon showed.
        State_UI Stateui = State_UI._instance;
        Stateui.gameObject.SetActive(true);
        Stateui.text.text = State_base.text;
    }
    public void ButtonUp()//關閉方法
    {
        State_UI Stateui = State_UI._instance;
        Stateui.gameObject.SetActive(false);
    }

    public void SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        // An unknown id leaves the description and type unchanged.
        if (iteminfo==null){
            return;
        }
        // Text is appended, so a second SetId call repeats the description.
        State_base.text += "<b>"+iteminfo.itemname+":</b>";
        float hit = iteminfo.itemdamage;
        type = iteminfo.itemtype;
        // Segments are split on '|', and only a segment exactly equal to "damage" becomes the red
        // itemdamage value. For example, "Deal |damage| harm" gives "Deal ", then the red number,
        // then " harm".
        string[] itembase =  iteminfo.itembase.Split(new char[]{'|'});
        for(int i=0;i<itembase.Length;i++){
            if (itembase[i]=="damage"){
                State_base.text +="<color=#ff0000ff>"+ hit.ToString()+"</color>";
            }else{
                State_base.text +=itembase[i];
            }
        }
    }

    public void Coroutine_open(bool player)
    {
        // Show reads play later to decide whose lists to remove this icon from.
        play = player;
        if (player){
            round_num = gm.roundnum_play;
            // Ids 121, 140 and 145 watch the damage counter, 116 watches the mp counter, and 117
            // watches both mp counters. Coroutines start by name string, so these strings must
            // match the method names.
            switch (id)
            {
                case 121:
                case 140:
                case 145:
                    StartCoroutine("Damagecount_Play");
                    break;
                case 116:
                    StartCoroutine("Mpcount_Play");
                    break;
                case 117:
                    StartCoroutine("Mpcount_Play");
                    StartCoroutine("Mpminuscount_Play");
                    break;
                default:
                    break;
            }
            // Round-based watchers start only for positive intervals, measured from the baseline
            // just set.
            if (roundnum>0){
                StartCoroutine("Roundnum_Play");
            }
            if (destroy_roundnum>0){
                StartCoroutine("RoundnumDestroy_Play");
            }
        }else{
            round_num = gm.roundnum_enemy;
            switch (id)
            {
                case 121:
                case 140:
                case 145:
                    StartCoroutine("Damagecount_Enemy");
                    break;
                case 116:
                    StartCoroutine("Mpcount_Enemy");
                    break;
                case 117:
                    StartCoroutine("Mpcount_Enemy");
                    StartCoroutine("Mpminuscount_Enemy");
                    break;
                default:
                    break;
            }
            if (roundnum>0){
                StartCoroutine("Roundnum_Enemy");
            }
            if (destroy_roundnum>0){
                StartCoroutine("RoundnumDestroy_Enemy");
            }
        }
    }
    IEnumerator Damagecount_Play()
    {
        while(true){
            // Each pass adds 5 back, so a counter at -12 fires twice and then waits at -2.
            yield return new WaitUntil(()=>damagecount_play <=-5f);
            // Id 121 heals pl by 1, 140 raises hp_max, and 145 raises mp_max; Stateshow refreshes
            // the display after a max change.
            if (id==121){//吸血
                pl.Hp_update(1f, true, true);
            }else if (id==140){
                pl.hp_max += 1;
                pl.Stateshow();
            }else if (id==145){
                pl.mp_max += 1;
                pl.Stateshow();
            }
            if (damagecount_play <=-5f){
                damagecount_play+=5f;
            }
        }
    }
    /// <summary>
    /// Each 3 points of mpcount_play give one hit and are spent after the 0.1 s wait, so 6 points
    /// give two hits.
    /// </summary>
    IEnumerator Mpcount_Play()
    {
        while(true){
            yield return new WaitUntil(()=>mpcount_play >=3f);
            if (id == 116){
                em.Hp_update(-1, true, true);
            }else if (id == 117){
                em.Hp_update(-3, true, true);
            }
            yield return new WaitForSeconds(0.1f);
            if (mpcount_play >= 3f){
                mpcount_play -= 3f;
            }
        }
    }
    /// <summary>
    /// Every 3 points of mpminuscount_play cost pl 6 HP; this is started only for id 117.
    /// </summary>
    IEnumerator Mpminuscount_Play()
    {
        while(true){
            yield return new WaitUntil(()=>mpminuscount_play >= 3f);
            pl.Hp_update(-6, true, true);
            yield return new WaitForSeconds(0.1f);
            if (mpminuscount_play >= 3f){
                mpminuscount_play -= 3f;
            }
        }
    }
    /// <summary>
    /// Any id other than 121 and 145 raises hp_max here, which among the started ids means 140.
    /// Unlike the player version, it waits 0.1 s before spending the 5 points.
    /// </summary>
    IEnumerator Damagecount_Enemy()
    {
        while(true){
            yield return new WaitUntil(()=>damagecount_enemy <=-5f);
            if (id==121){//吸血
                em.Hp_update(1f, true, true);
            }else if(id==145){
                em.mp_max+=1;
                em.Stateshow();
            }else{
                em.hp_max+=1;
                em.Stateshow();
            }
            yield return new WaitForSeconds(0.1f);
            if (damagecount_enemy <=-5f){
                damagecount_enemy+=5f;
            }
        }
    }
    /// <summary>
    /// As in the player version, the counter is spent only after the wait, so it cannot fire twice
    /// for the same 3 points.
    /// </summary>
    IEnumerator Mpcount_Enemy()
    {
        while(true){
            yield return new WaitUntil(()=>mpcount_enemy >=3f);
            if (id == 116){
                pl.Hp_update(-1, false, true);
            }else{
                pl.Hp_update(-3, false, true);
            }
            yield return new WaitForSeconds(0.1f);
            if (mpcount_enemy >= 3f){
                mpcount_enemy-=3f;
            }
        }
    }
    IEnumerator Mpminuscount_Enemy()
    {
        while(true){
            yield return new WaitUntil(()=>mpminuscount_enemy >= 3f);
            em.Hp_update(-6, false, true);
            yield return new WaitForSeconds(0.1f);
            if (mpminuscount_enemy >= 3f){
                mpminuscount_enemy -= 3f;
            }
        }
    }
    IEnumerator Roundnum_Play()
    {
        while(true){
            // This fires once the round has advanced roundnum past the baseline, then moves the
            // baseline up. For example, with baseline 4 and roundnum 2, it fires at round 6, then
            // at round 8.
            yield return new WaitUntil(()=>gm.roundnum_play >= round_num + roundnum);
            round_num = gm.roundnum_play;
            switch (id){
                default:
                    break;
                case 2022:
                    // There is a 50% chance of one stack of an id from 2001 to 2021 (the upper
                    // bound is exclusive), excluding 2008 and 2002. Seeding ids with 2008 forces
                    // at least one draw.
                    if (Random.Range(0,2)==0){
                        int ids = 2008;
                        while (ids==2008 || ids==2002){
                            ids = Random.Range(2001,2022);
                        }
                        pl.Stateperfab_creat(ids,1,0,0);
                    }
                    break;
                // Ids 3007 to 3009 add one 2008 stack each interval.
                case 3007:
                case 3008:
                case 3009:
                    pl.Stateperfab_creat(2008,1,0,0);
                    break;
            }
        }
    }
    IEnumerator Roundnum_Enemy()
    {
        while(true){
            yield return new WaitUntil(()=>gm.roundnum_enemy >= round_num + roundnum);
            round_num = gm.roundnum_enemy;
            // The enemy side has no 2022 case, so only 3007 to 3009 act here.
            switch (id){
                default:
                    break;
                case 3007:
                case 3008:
                case 3009:
                    em.Stateperfab_creat(2008,1,0,0);
                    break;
            }
        }
    }
    IEnumerator RoundnumDestroy_Play()
    {
        while(true){
            // The baseline moves only while stacks remain. When Num(-1) reaches zero, the object
            // is destroyed, which stops these coroutines.
            yield return new WaitUntil(()=>gm.roundnum_play >= round_num + destroy_roundnum);
            if (num>0){
                round_num = gm.roundnum_play;
                Num(-1);
                switch (id){
                    default:
                        break;
                    // Id 903 also takes one stack from every 2008 icon the player holds and lowers
                    // pl.breaks once per such icon.
                    case 903:
                        for(int i = 0;i<pl.Stateprefabe_obj.Count;i++){//個別檢查
                            if (pl.Stateprefabe_obj[i].GetComponent<Player_State>().id==2008){
                                pl.Stateprefabe_obj[i].GetComponent<Player_State>().Num(-1);
                                pl.breaks--;
                            }
                        }
                        break;
                }    
            }
        }
    }
    IEnumerator RoundnumDestroy_Enemy()
    {
        while(true){
            yield return new WaitUntil(()=>gm.roundnum_enemy >= round_num + destroy_roundnum);
            if (num>0){
                round_num = gm.roundnum_enemy;
                Num(-1);
                switch (id){
                    default:
                        break;
                    // As on the player side, id 903 trims every 2008 icon of em and lowers
                    // em.breaks for each one.
                    case 903:
                        for(int i = 0;i<em.Stateprefabe_obj.Count;i++){//個別檢查
                            if (em.Stateprefabe_obj[i].GetComponent<Player_State>().id==2008){
                                em.Stateprefabe_obj[i].GetComponent<Player_State>().Num(-1);
                                em.breaks--;
                            }
                        }
                        break;
                }    
            }
        }
    }
}
