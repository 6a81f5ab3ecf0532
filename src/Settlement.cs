/*
 * Fills the end-of-battle panel and, on a win, rolls the rewards of the cleared dungeon into the
 * player's card library. Show writes the experience, money and title texts, clears earlier reward
 * lines, and asks fi.Chance about each reward still in stock. A drop lowers that reward's num in
 * gu.Gk_Reward, adds a copy to rc.librarys and gets a line naming it through SetId.
 */
using System.Linq;
using Forindexs;
using UnityEngine;
using UnityEngine.UI;
using static Guanka_UI;
using static RotateCard;

public class Settlement : MonoBehaviour
{
    public Animator anim;
    public Text Victory_txt;
    public Text Ex_txt;
    public Text Money_txt;
    public Text Lv_txt;
    public Text Reward_txt;
    public Transform cos;

    public RotateCard rc; 
    public Guanka_UI gu;
    Items iteminfo;
    private ForIndex fi;
    private void Awake()
    {
        fi = new ForIndex();
    }

    /// <summary>
    /// victory defaults to the win string, and both the sound and the reward roll compare against
    /// that exact value; lv above 0 adds a level-up line.
    /// </summary>
    public void Show(float ex, float money, Fuben_Button fb, string victory = "胜利", int lv = 0)
    {
        if(victory == "胜利")
            SoundManager._instance.Play(victory, new Vector3(0, 0, 0), "2D");  //声音
        Ex_txt.text = ex.ToString(); Money_txt.text = money.ToString(); 
        Victory_txt.text = victory; Reward_txt.text = ""; Lv_txt.text = "";
        // Reward_txt is itself a child of cos and the template for extra lines, so it alone
        // survives the clear.
        foreach (Transform t in cos) if (t != Reward_txt.transform) Destroy(t.gameObject);  //清除上次的奖励

        if (victory == "胜利")  //创建奖励
        {
            for(int i = 0; i<gu.Gk_Reward.Count; i++)  //找副本
            {
                if(gu.Gk_Reward[i].id == fb.id)
                {
                    for (int j = 0; j < gu.Gk_Reward[i].Gk_rewards.Count; j++)  //给奖励
                    {
                        // Rewards at num 0 are out of stock and skipped; the chance argument grows
                        // with fb.dis, e.g. probability 0.1 at dis 2 passes 0.3.
                        if (gu.Gk_Reward[i].Gk_rewards[j].num > 0 && (fi.Chance(gu.Gk_Reward[i].Gk_rewards[j].probability * (fb.dis + 1))))  //计算数量
                        {
                            Gk_rewards gkreward = gu.Gk_Reward[i].Gk_rewards.Where(c => c.cardid == gu.Gk_Reward[i].Gk_rewards[j].cardid).FirstOrDefault();  //找对应卡牌
                            gkreward.num--;
                            gu.Gk_Reward[i].Gk_rewards[j] = gkreward;

                            //给库卡
                            bool isNew = true;
                            libraryes librarynum = rc.librarys.Where(c => c.cardid == 1).FirstOrDefault();
                            // Only reward index 0 writes into Reward_txt itself; each later drop
                            // clones it as a new line.
                            if (j == 0)  //创建介绍
                            {
                                Reward_txt.text = "获得一张<color=red>" + SetId(gu.Gk_Reward[i].Gk_rewards[j].cardid) + "</color>卡牌！";
                            }
                            else
                            {
                                Text Reward = Instantiate(Reward_txt);
                                Reward.transform.SetParent(cos, false);
                                Reward.text = "获得一张<color=red>" + SetId(gu.Gk_Reward[i].Gk_rewards[j].cardid) + "</color>";
                            }
                            for (int a = 0; a < rc.librarys.Count; a++)
                            {
                                if (rc.librarys[a].cardid == gu.Gk_Reward[i].Gk_rewards[j].cardid)
                                {
                                    librarynum = rc.librarys.Where(c => c.cardid == gu.Gk_Reward[i].Gk_rewards[j].cardid).FirstOrDefault();  //找对应卡牌
                                    isNew = false;
                                    break;
                                }
                            }
                            if (isNew)
                            {
                                rc.librarys.Add(new RotateCard.libraryes  //串列未找到
                                {
                                    cardid = gu.Gk_Reward[i].Gk_rewards[j].cardid,
                                    num = 1,  //复制用卡数量
                                    ducknum = 1  //卡库数量
                                });
                            }
                            else  //串列找到了 num+1
                            {
                                librarynum.num++;
                                librarynum.ducknum++;
                                for (int a = 0; a < rc.librarys.Count; a++)
                                {
                                    if (rc.librarys[a].cardid == librarynum.cardid)
                                    {
                                        rc.librarys[a] = librarynum;
                                        break;
                                    }
                                }
                            }

                        }
                    }
                    // Only the first Gk_Reward entry with fb.id is used.
                    break;
                }
            }
        }
        if(lv > 0)
            Lv_txt.text = "等级提升至<color=yellow>Lv" + lv + "</color>";
    }

    /// <summary>
    /// Returns an empty string for an unknown id, so that reward line shows no name.
    /// </summary>
    public string SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if(iteminfo == null) { return ""; }
        return iteminfo.itemname;
    }
}
