/*
 * Drives one card object, either in the player's hand or on the enemy side. It loads the card's
 * data and artwork by ID, animates the card into place, highlights it by state, and handles press
 * and release for dragging and for multi-select. Pressing a playable card spawns an enlarged copy
 * and records both objects in Player's static fields. Releasing the copy high enough sets its
 * cardState to 2, which Update turns into the Destroy fade-out that ends in
 * GameManager.roundMediation. Each card works on its own material clones, whose _Fade and
 * _Color_switch values drive fades and highlights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Forindexs;

public class Mycard : MonoBehaviour
{
    public int cardID;
    public int cardState;
    /// <summary>
    /// iTween argument table for the deal-in move. Start fills in time and callback, and Update
    /// adds position; Hashtable.Add throws if a key is added twice.
    /// </summary>
    public Hashtable cardmove = new Hashtable();
    Animator anim;
    /// <summary>
    /// Stays 0 while the deal-in animation or a copy's fade-in is still pending. Once that finishes
    /// it is set to 1, which stops Update from repeating the step.
    /// </summary>
    public int star;
    public CanvasManager cm;
    public RotateCard rc;
    public Text cardname;
    public Text cardbase;
    public Text cardtype_txt;
    public Text magic_txt;
    public Image img;
    public GameObject magic_img;
    public int cardtype;
    public float damage;//攻击范数
    public float money;//金额数
    public float magic;//魔力
    public float magic_old;
    /// <summary>
    /// True for the player's own cards. False takes the enemy animation path and the enemy hand
    /// bookkeeping in Destroy.
    /// </summary>
    public bool Play;
    public int target;//目标
    public int priority;
    /// <summary>
    /// A copied card gets a prefix in its text, and with star 0 it fades in through Creat instead
    /// of appearing at once.
    /// </summary>
    public bool copy;
    public GameManager gm;
    private Vector3 v3;
    /// <summary>
    /// Target local position for the deal-in move, read once the start animation is nearly over.
    /// </summary>
    public Vector3 pos;
    public List<Material> ml;
    /// <summary>
    /// Per-card clones of ml. Index 0 sits on the root Image; index 1 sits on the children and on
    /// the root during fades.
    /// </summary>
    public List<Material> lm;
    /// <summary>
    /// The material the shader calls change, re-pointed whenever the root switches between lm[0]
    /// and lm[1].
    /// </summary>
    private Material this_ml;
    Items iteminfo;
    /// <summary>
    /// Clones each shared material so fades and highlights on this card leave other cards alone.
    /// GetComponentsInChildren includes the root, so the root first gets lm[1] and then the line
    /// after the loop overrides it with lm[0]. Every child without an Image is expected to carry a
    /// Text.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < ml.Count; i++)
        {
            lm.Add(Instantiate(ml[i]));
        }
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child.GetComponent<Image>())
            {
                child.GetComponent<Image>().material = lm[1];

            }
            else
            {
                child.GetComponent<Text>().material = lm[1];
            }
        }
        this_ml = GetComponent<Image>().material = lm[0];
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        // gm is read from rc, so rc must be assigned before Start; for a dragged copy, buttondown
        // sets it right after Instantiate.
        gm = rc.gm;
        Initialize(cardID);
        if (Play)
        {
            rc.cardstate = false;
            anim.SetTrigger("Start");
            // Only time and the completion callback go in here. Position is added in Update once
            // the start animation has played about 94 percent.
            cardmove.Add("time", gm.cardplayspeed * 0.5f);
            cardmove.Add("name", "card2");
            cardmove.Add("oncomplete", "OnComplete");
            cardmove.Add("onCompleteTarget", gameObject);
            if (copy)
            {
                // A fresh copy starts with every graphic on lm[1] at _Fade 0, so it is invisible
                // until Creat raises the fade.
                if (star == 0)
                {
                    foreach (Transform child in GetComponentsInChildren<Transform>())
                    {
                        if (child.GetComponent<Image>())
                        {
                            child.GetComponent<Image>().material = lm[1];

                        }
                        else
                        {
                            child.GetComponent<Text>().material = lm[1];
                        }
                    }
                    this_ml = GetComponent<Image>().material;
                    this_ml.SetFloat("_Fade", 0);
                }

            }
        }
        else
        {
            anim.SetBool("Enemy", true);
        }
    }
    public void Initialize(int i)
    {
        cardID = i;
        SetId(cardID);
        cardimg();
    }
    /// <summary>
    /// Searches rc.cardimg in order for this cardID. When nothing matches, the first entry's
    /// artwork is used, so the array must not be empty.
    /// </summary>
    public void cardimg()
    {
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardID)
            {
                img.sprite = rc.cardimg[i].CardFaceArtwork;
                return;
            }
        }
        img.sprite = rc.cardimg[0].CardFaceArtwork;
    }
    private void Update()
    {
        // This runs every frame while cardState is 2, so Destroy may be started more than once
        // before it sets cardState to GJ_Card.
        if (cardState == 2)
        {
            StartCoroutine("Destroy");
        }
        // Creat runs every frame until the fade reaches 1 and sets star to 1.
        if (star == 0 && copy)
        {
            Creat();
        }
        if (Play)
        {
            if (star == 0)
            {
                // Waits until the start animation is at least 94 percent through, then freezes the
                // animator, sets the final rotation and starts the iTween move to pos. Setting
                // star to 1 keeps this from running twice, which also keeps the position key from
                // being added again.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.94f)
                {
                    anim.enabled = false;
                    transform.localEulerAngles = new Vector3(-180, 180, 180);
                    star = 1;
                    cardmove.Add("position", pos);
                    cm.UIMoveI(this.gameObject, cardmove);
                }
            }
        }
    }
    /// <summary>
    /// Three Invokes chained one second apart: lift the card 8 units, slide it 30 units right, then
    /// destroy it, about three seconds in all.
    /// </summary>
    public void CopyToku()
    {
        Invoke("cardDest", 1f);
    }
    public void cardDest()
    {
        cm.UIMove(this.gameObject, transform.position + Vector3.up * 8, 1f);
        Invoke("cardDest1", 1f);
    }
    public void cardDest1()
    {
        cm.UIMove(this.gameObject, transform.position + Vector3.right * 30, 1f);
        Invoke("cardDest2", 1f);
    }
    public void cardDest2()
    {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// iTween calls this on the card when the deal-in move ends. It reopens rc.cardstate, which
    /// Start closed, and hands control back to RotateCard.
    /// </summary>
    void OnComplete()
    {
        rc.cardstate = true;
        if (!rc.show())
        {
            rc.init();
            return;
        }
        if (gm.gs == GameManager.GameState.RoundUpdate)
            rc.cardShow(1);
    }
    public void cardShader(int a)
    {
        // A card that is fading out (state 2) keeps its look, and nothing changes while there is
        // no enemy.
        if (cardState == 2 || !GameManager.Enemycs)
            return;
        cardState = a;//0绿1粉2灰3可选4选中后可放下
        if (cardState == 1 || cardState == 4)
        {
            // Card 5 turns orange once the enemy is at or under a fifth of its maximum HP, for
            // example hp 10 with hp_max 50; other highlighted cards turn cyan.
            if (cardID == 5 && GameManager.Enemycs.hp <= GameManager.Enemycs.hp_max * 0.2f)
            {
                this_ml.SetColor("_Color", new Color(1f, 0.39215686f, 0f, 1f));
            }
            else
            {
                this_ml.SetColor("_Color", new Color(0, 0.74901960f, 0.74901960f, 1f));
            }
            this_ml.SetFloat("_Color_switch", 1);
        }
        else if (cardState == 0 || cardState == 3)
        {
            // States 0 and 3 turn the highlight off. State 2 is stored without touching the
            // material.
            this_ml.SetFloat("_Color_switch", 0);
        }
    }
    public void SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        // An id with no item leaves every text and stat as it was.
        if (iteminfo == null)
            return;
        cardname.text = iteminfo.itemname;
        cardtype = iteminfo.itemtype;
        // Maps itemtype 0 to 9 to a label; any other value leaves cardtype_txt unchanged.
        switch (cardtype)
        {
            case 0:
                cardtype_txt.text = "基础牌";
                break;
            case 1:
                cardtype_txt.text = "装备牌";
                break;
            case 2:
                cardtype_txt.text = "药水牌";
                break;
            case 3:
                cardtype_txt.text = "魔法牌";
                break;
            case 4:
                cardtype_txt.text = "状态牌";
                break;
            case 5:
                cardtype_txt.text = "反打牌";
                break;
            case 6:
                cardtype_txt.text = "功能牌";
                break;
            case 7:
                cardtype_txt.text = "攻击牌";
                break;
            case 8:
                cardtype_txt.text = "多类牌";
                break;
            case 9:
                cardtype_txt.text = "防御牌";
                break;
        }
        // An enemy card with ID 1 takes its damage from the enemy's level instead of from the item
        // table.
        if (!Play && cardID == 1)
        {
            damage = GameManager.Enemycs.lv;
        }
        else
        {
            damage = iteminfo.itemdamage;
        }
        // Splits itembase on '|' and replaces each piece that is exactly "damage" with the current
        // damage. For example, "Deal |damage| hurt" with damage 3 reads "Deal 3 hurt".
        string[] ss = iteminfo.itembase.Split('|');
        if (copy)
        {
            cardbase.text = "<color=#BA55D3>(复制)</color>";
        }
        else
        {
            cardbase.text = "";
        }
        for (int i = 0; i < ss.Length; i++)
        {
            if (ss[i] == "damage")
            {
                cardbase.text += damage.ToString();
            }
            else
            {
                cardbase.text += ss[i];
            }
        }

        // int.Parse throws if itemmoney is not an integer string.
        money = int.Parse(iteminfo.itemmoney);
        magic = iteminfo.itemmagic;
        // magic and magic_old start out equal, so the first magic_show prints in black.
        magic_old = iteminfo.itemmagic;
        magic_show();
        target = iteminfo.target;
        priority = iteminfo.priority;
    }
    public void magic_show()
    {
        // The cost badge shows when the base cost is nonzero or the card is type 3. It turns red
        // when the cost is above the base and blue when below, and the value is truncated, so 2.7
        // shows as 2.
        if (magic_old != 0 || cardtype == 3)
        {
            magic_img.SetActive(true);
            if (magic > magic_old)
            {
                magic_txt.text = "<color=red>" + ((int)magic).ToString() + "</color>";
            }
            else if (magic < magic_old)
            {
                magic_txt.text = "<color=blue>" + ((int)magic).ToString() + "</color>";
            }
            else
            {
                magic_txt.text = "<color=black>" + ((int)magic).ToString() + "</color>";
            }
        }
        else
        {
            magic_img.SetActive(false);
        }
    }
    public void buttondown()
    {
        // State 4 means selected. Pressing it frees its slot in gm.xuanzeCard, lowers xuanzeNum
        // and returns the card to selectable.
        if (cardState == 4)
        {
            for (int i = 0; i < gm.xuanzeCard.Length; i++)
            {
                if (gm.xuanzeCard[i] == this.gameObject)
                {
                    gm.xuanzeCard[i] = null;
                    gm.xuanzeNum -= 1;
                    cardShader(3);
                    break;
                }
            }
            return;
        }
        else if (cardState == 3)
        {
            // Takes the first empty slot. When all slots are full, the check reaches slot 0 first,
            // so that card is unselected and replaced while xuanzeNum stays the same. For example,
            // with two slots full, a third card takes slot 0.
            for (int i = 0; i < gm.xuanzeCard.Length; i++)
            {
                if (!gm.xuanzeCard[i])
                {
                    gm.xuanzeCard[i] = this.gameObject;
                    gm.xuanzeNum += 1;
                    cardShader(4);
                    break;
                }
                else if (gm.xuanzeNum == gm.xuanzeCard.Length)
                {
                    gm.xuanzeCard[i].GetComponent<Mycard>().cardShader(3);
                    gm.xuanzeCard[i] = this.gameObject;
                    cardShader(4);
                    break;
                }
            }
            return;
        }
        // Only the player's own cards outside states 0, 3 and 4 can be dragged, and the dragged
        // copy itself ignores presses.
        if (cardState == 0 || cardState == 3 || cardState == 4 || !Play || gameObject == Player.cardobj1)
            return;
        SoundManager._instance.Play("按下卡", transform.position);
        v3 = transform.localPosition;//记录原有位置
        // The drag uses an enlarged copy from rc.items, placed at this card's spot under
        // Canvas1/Combat_middle/Card. star 1 skips the copy's deal-in branch, and setting cardID
        // before its Start makes Initialize load this card.
        GameObject b = Instantiate(rc.items);
        b.GetComponent<CardShow>().enabled = false;//设置不可遮挡
        b.GetComponent<Animator>().enabled = false;
        Mycard copy_scr = b.GetComponent<Mycard>();
        copy_scr.cm = cm;
        copy_scr.rc = rc;
        Transform parent = GameObject.Find("Canvas1").transform.Find("Combat_middle").Find("Card");
        copy_scr.cardID = cardID;
        copy_scr.copy = copy;
        copy_scr.star = 1;
        copy_scr.magic = magic;
        copy_scr.magic_old = magic_old;
        copy_scr.magic_show();
        b.transform.SetParent(parent, false);
        b.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        b.transform.localScale = new Vector3(1.4f, 1.4f, 1);
        iTween.Stop(gameObject);//未拖走之前停止移动
        // The original is parked at y -500 with its iTween move stopped, so the copy stands in
        // during the drag; v3 keeps the spot to return to.
        transform.localPosition = new Vector2(0, -500);
        Player.card_id = cardID;
        Player.cardobj1 = b;
        Player.cardobj = this.gameObject;
    }
    public void buttonup()
    {
        if (cardState == 0 || cardState == 3 || cardState == 4 || !Play || gameObject == Player.cardobj1)
            return;
        SoundManager._instance.StopplayOne();
        // Releasing the copy below local y 10 cancels the play: the original returns to v3 and the
        // copy is destroyed. Otherwise the original is removed from rc.item and destroyed. The
        // copy's cardState 2 then makes its Update start Destroy.
        if (Player.cardobj1.transform.localPosition.y < 10)
        {
            transform.localPosition = v3;
            Player.card_id = 0;
            if (Player.cardobj)
            {
                Destroy(Player.cardobj1);
                Player.cardobj.SetActive(true);
            }
        }
        else
        {
            if (Player.cardobj1)
            {
                rc.item.Remove(Player.cardobj);
                Destroy(Player.cardobj);
                Player.cardobj1.GetComponent<Mycard>().cardState = 2;
                rc.mycardnum();
                rc.finishing();
            }
        }
    }
    /// <summary>
    /// _Fade rises by half the frame time each frame, so 0 to 1 takes about two seconds. While it
    /// rises, cardState is held at 0, which blocks buttondown. At 1 the root returns to lm[0], the
    /// stored state's highlight is reapplied, and star 1 ends the calls.
    /// </summary>
    public void Creat()
    {
        this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade") + Time.deltaTime / 2);
        if (this_ml.GetFloat("_Fade") >= 1)
        {
            rc.cardShow(1);
            GetComponent<Image>().material = lm[0];
            this_ml = GetComponent<Image>().material;
            this_ml.SetFloat("_Color_switch", 1);
            cardShader(cardState);
            star = 1;
        }
        else
        {
            cardState = 0;
        }
    }
    /// <summary>
    /// Fades the card out on lm[1], lowering _Fade by five times the frame time every 0.05 seconds.
    /// A player card first calls rc.cardShow(0) and sets the game to RoundMediation. When _Fade
    /// reaches 0, an enemy card also leaves the enemy's hand count and rc.item_enemy. Then
    /// roundMediation receives this card and the object is destroyed, which ends the loop.
    /// </summary>
    IEnumerator Destroy()
    {
        SoundManager._instance.Play("卡牌消失", new Vector3(0, 0, 0));
        if (Play)
        {
            rc.cardShow(0);
            gm.gs = GameManager.GameState.RoundMediation;
        }
        this_ml = GetComponent<Image>().material = lm[1];
        // GJ_Card stops Update from starting this coroutine again and Enert from moving the card.
        cardState = global::cardState.GJ_Card;
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade") - Time.deltaTime * 5f);
            if (this_ml.GetFloat("_Fade") <= 0)
            {
                if (!Play)
                {
                    GameManager.Enemycs.handnum -= 1;
                    rc.item_enemy.Remove(gameObject);
                    rc.Enemycard_show();
                }
                gm.roundMediation(this);
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// Flips the enemy card and moves it to cm.cardShow_pos. After gm.cardplayspeed seconds, ink
    /// sets cardState 2, which Update turns into the Destroy fade and the call to roundMediation.
    /// </summary>
    public void enemy_card()
    {
        anim.SetTrigger("Xuanzhuan");
        cm.UIMove(this.gameObject, cm.cardShow_pos.position);
        Invoke("ink", gm.cardplayspeed);
    }
    public void ink()
    {
        cardState = 2;
    }
}
