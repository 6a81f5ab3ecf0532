/*
 * Drives a region-selection panel in which Fb indexes the current region. Fb_show writes that
 * region's name and its neighbours' names into three labels, and fades the next-region image in or
 * out by that region's Fblock flag. Gkup moves Fb by a step, swaps which region object is active,
 * and clears the Animator "Lock" flag on stage children whose Gklock entry is false. FbList,
 * Fblock, Gk_cos and Gklock are all indexed by Fb.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Guanka_UI : MonoBehaviour
{
    public Text fb;//副本名字
    public Text fb_1;//副本_1
    public Text fb_2;//副本_2
    public GameObject fb2_img;//下一个区域图片
    public List<string> FbList;//副本列表
    public List<bool> Fblock;//副本锁
    public List<GameObject> Gk_cos;//副本的游戏物体
    public List<Gk_lock> Gklock;//关卡锁
    public List<Gk_compler> Gkcompler;//通关
    public List<Gk_reward> Gk_Reward;//关卡奖励
    public int Fb;//字典索引
    public GameObject Gk;//关卡面板
    public Transform Count;//关卡数游戏物体
    public FubenManage fm;

    // Start is called before the first frame update
    void Start()
    {
        Fb_show();
    }
    //左右切换关卡地区
    void Fb_show()
    {
        fb.text = FbList[Fb];
        if (Fb >= 1)//是否到达最低值
        {
            fb_1.text = FbList[Fb - 1];
        }
        else
        {
            fb_1.text = "";
        }
        if (Fb < FbList.Count - 1)//是否到达最大值
        {
            fb_2.text = FbList[Fb + 1];
            //显示地区是否开启
            if (Fblock[Fb + 1] == true)
            {
                iTween.ColorTo(fb2_img, new Color(1, 1, 1, 1), 1);
            }
            else
            {
                iTween.ColorTo(fb2_img, new Color(1, 1, 1, 0), 1);
            }
            
        }
        else
        {
            fb_2.text = "";
        }
    }
    //地区切换
    public void Gkup(int i)
    {
        // Proceeds only when the clamped target's Fblock entry is false; with Fb 0 and i -1, index
        // 0 is checked, Fb drops to -1 and is put back to 0, so region 0 is hidden and shown
        // again.
        if (Fblock[Mathf.Clamp(Fb + i, 0, Fblock.Count - 1)] == false)
        {
            fm.Show_null();
            // A step of 0 keeps the current region active and just refreshes its stages and
            // labels.
            if (i != 0)
            {
                Gk_cos[Fb].SetActive(false);
            }
            Fb += i;
            if (Fb > FbList.Count - 1 || Fb < 0)
            {
                Fb -= i;
            }
            Gk_cos[Fb].SetActive(true);
            for (int j = 0; j < Gk_cos[Fb].transform.childCount; j++)
            {
                if(Gklock[Fb].Gklock[j]==false)
                Gk_cos[Fb].transform.GetChild(j).GetComponent<Animator>().SetBool("Lock", false);
            }
            Fb_show();

        }
    }
    [System.Serializable]
    public struct Gk_reward
    {
        public int id;
        public List<Gk_rewards> Gk_rewards;
    }
}
