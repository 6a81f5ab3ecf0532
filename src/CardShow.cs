/*
 * Drives one card view. Show fills the texts from ItemInfo by cardid and picks the sprite from
 * rc.cardimg. The store, choose and choose_state flags select the mode: store cards open rc's
 * purchase box, and choose_state cards move copies from rc.librarys into rc.deck. Delet puts a
 * copy back. These methods share rc.librarys, rc.deck and rc.deckNum, and NumUpdate keeps the
 * counter text in step with rc.librarys.
 */
using Forindexs;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CardShow : MonoBehaviour
{
    /// <summary>
    /// 卡牌ID
    /// </summary>
    public int cardid;
    /// <summary>
    /// An index into rc.librarys, kept separately from cardid; CardNumUpdate and NumUpdate read it
    /// and it must be in range.
    /// </summary>
    public int cardIndex;

    public Text cardname;
    public Text cardbase;
    public Text cardtype_txt;
    public Text num_text;
    public Text magic_txt;

    public Image img;
    public GameObject Cardnum_img;
    public GameObject chooseimg;
    public GameObject magic_img;

    public bool choose;
    public bool choose_state;
    public int cardtype;
    public int num;
    public float damage;
    public float money;
    public float magic;
    public bool store;

    public GameObject Card_show;

    private Items iteminfo;

    public RotateCard rc;

    ForIndex fi;

    private void Awake()
    {
        fi = new ForIndex();
    }
    /// <summary>
    /// Show runs first. The counter appears only for non-store choose_state cards, and chooseimg
    /// only when store, choose_state and choose are all false. NumUpdate is started by name
    /// whenever choose_state is set, store or not.
    /// </summary>
    void Start()
    {
        Show(cardid);
        if (!store && choose_state)
        {
            Cardnum_img.SetActive(true);
            CardNumUpdate();
        }
        else if (!store && !choose_state && !choose) chooseimg.SetActive(true);
        if(choose_state)StartCoroutine("NumUpdate");
    }
    /// <summary>
    /// 根据卡牌图片对应id
    /// </summary>
    public void cardimg()
    {
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardid)
            {
                img.sprite = rc.cardimg[i].CardFaceArtwork;
                return;
            }
        }

        img.sprite = rc.cardimg[0].CardFaceArtwork;
    }
    /// <summary>
    /// 放大镜打开卡牌信息
    /// </summary>
    public void chooseUp()
    {
        if (!Card_show)
        {
            return;
        }
        if (choose)
        {
            Card_show.SetActive(false);
        }
        else
        {
            if (!choose_state)
            {
                SoundManager._instance.Play("按下卡",transform.position,"2D");
                Card_show.SetActive(true);
                Card_show.transform.GetChild(0).gameObject.GetComponent<CardShow>().Show(cardid);
            }
            else
            {
                int index = fi.Forindex_libraryes(rc.librarys, cardid);
                if (rc.librarys[index].ducknum > 0)
                {
                    SoundManager._instance.Play("按下卡",transform.position,"2D");
                    // The matching entry is changed through a local variable and then written back
                    // into every slot with the same cardid.
                    RotateCard.libraryes librarynum = rc.librarys.Where(c => c.cardid == cardid).FirstOrDefault();
                    librarynum.ducknum--;
                    rc.deck.Add(cardid);
                    //更新卡库
                    for (int j = 0; j < rc.librarys.Count; j++)
                    {
                        if (rc.librarys[j].cardid == librarynum.cardid)
                        {
                            rc.librarys[j] = librarynum;
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// 选择时候打开卡牌标识
    /// </summary>

    public void chooseAct(bool state)
    {
        if (state)
        {
            chooseimg.SetActive(true);
        }
        else
        {
            chooseimg.SetActive(false);
        }
    }
    /// <summary>
    /// 商店购买卡牌
    /// </summary>
    public void StoreUp()
    {
        if (!store)
        {
            return;
        }
        SoundManager._instance.Play("按键1", new Vector3(0, 0, 0),"2D");
        rc.Selectbox.SetActive(true);
        rc.Selectbox_txt.text = "购买该卡牌需要花费￥" + money;
        //状态 | 0 ==>销毁 | 1 ==>购买 | 2 ==>取消 | 
        rc.Selectbox_state = 1;
        rc.cs = this;
    }
    /// <summary>
    /// 删除卡组卡牌
    /// </summary>
    public void Delet()
    {
        rc.deck.Remove(cardid);
        RotateCard.libraryes librarynum = rc.librarys.Where(c => c.cardid == cardid).FirstOrDefault();
        librarynum.ducknum++;
        //更新卡库
        for (int j = 0; j < rc.librarys.Count; j++)
        {
            if (rc.librarys[j].cardid == librarynum.cardid)
            {
                rc.librarys[j] = librarynum;
            }
        }
        rc.deckNum--;
        Destroy(this.gameObject);
    }
    /// <summary>
    /// 显示卡牌信息
    /// </summary>
    public void SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)return;
        if ((cardname == null) || (cardbase == null)) return;
        cardname.text = iteminfo.itemname;//赋值
        //类型,伤害,防御
        cardtype = iteminfo.itemtype;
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
        damage = iteminfo.itemdamage;
        cardbase.text = "";
        // itembase is split on '|', and each "damage" token becomes the damage number. For
        // example, "Deal |damage| points" with damage 6 gives "Deal 6 points".
        string[] a = iteminfo.itembase.Split('|');
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] == "damage")
            {
                cardbase.text += damage.ToString();
            }
            else
            {
                cardbase.text += a[i];
            }
        }
        // int.Parse throws on a non-integer itemmoney, and magic is then left unset.
        money = int.Parse(iteminfo.itemmoney);
        magic = iteminfo.itemmagic;
        // The badge shows when magic is nonzero or the type is 3. The value is truncated, so 2.7
        // shows as "2".
        if (magic != 0 || cardtype == 3)
        {
            magic_img.SetActive(true);
            magic_txt.text = ((int)magic).ToString();
        }
        else
        {
            magic_img.SetActive(false);
        }



    }
    /// <summary>
    /// 显示卡库数量信息
    /// </summary>
    public void CardNumUpdate()
    {
        num = rc.librarys[cardIndex].ducknum;
        num_text.text = num.ToString() + "/" + rc.librarys[cardIndex].num.ToString();
    }

    /// <summary>
    /// 卡牌ID
    /// </summary>
    public void Show(int id)
    {
        cardid = id;
        SetId(id);
        cardimg();
    }
    /// <summary>
    /// 数字实时跟新
    /// </summary>
    IEnumerator NumUpdate()
    {
        while (true)
        {
            yield return new WaitUntil(() => rc.librarys[cardIndex].ducknum != num);
            CardNumUpdate();
        }
    }

}
