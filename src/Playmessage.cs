/*
 * Fills the player-info texts from player's money, level and experience, then the damage and money
 * texts from item 1's data.
 */
using UnityEngine;
using UnityEngine.UI;
public class Playmessage : MonoBehaviour
{
    public Text damage_txt;
    public Text money_txt;
    public Text moneyplay_txt;
    public Text ex_txt;
    public Text lv_txt;
    Items iteminfo;
    public Player player;
    void Start()
    {
        SetId();
    }
    public void SetId()
    {
        moneyplay_txt.text = player.money.ToString();
        lv_txt.text = "Lv."+player.Lv;
        ex_txt.text = player.ex.ToString()+"/"+player.ex_max.ToString();
        iteminfo = ItemInfo._instance.GetItemInfoById(1);
        // If item 1 is missing, the damage and money texts keep their previous values.
        if (iteminfo==null){
            return;
        }
        damage_txt.text = iteminfo.itemdamage.ToString();
        // The money shown is item 1's damage times 50, so a damage of 3 shows 150.
        money_txt.text = (ItemInfo._instance.IteminfoDict[1].itemdamage*50f).ToString();
    }
}
