/*
 * Drives the stage detail panel and the difficulty confirmation popup. A Fuben_Button passes
 * itself to Show, which stores it in fb, fills in the name, description, rewards and
 * per-difficulty clear status from gu, and fades the overlays. Ts_goto checks that a stage is
 * chosen, the deck has cards, the stage is unlocked and the previous difficulty is cleared. It
 * then records the difficulty on the button and slides Tsobj into view. Fb_chosse slides it back
 * and, on confirm, starts the stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class FubenManage : MonoBehaviour
{
    public Text Fuben_name, Fuben_difficulty, Fuben_base, Fuben_features, dis_1, dis_2, dis_3, Ts_name, Ts_base;

    public GameObject dis1_img, dis2_img, Tsobj;
    public CanvasManager cm;

    Fuben_Button fb;
    Items iteminfo;
    public Guanka_UI gu;
    private void Start()
    {
        // Tsobj waits at UpTo_UI, the same spot Fb_chosse returns it to.
        Tsobj.transform.position = cm.UpTo_UI.position;
    }
    /// <summary>
    /// Passing a new button un-highlights the previous one and switches to it. Passing null
    /// re-highlights and redraws the current one, or does nothing when no stage is chosen.
    /// </summary>
    public void Show(Fuben_Button _fb)
    {
        if (fb != null)
        {
            if (_fb != null)
            {
                fb.Anim_state(false);
                fb = _fb;
            }
            else
                fb.Anim_state(true);
        }
        else
        {
            if (_fb != null)
                fb = _fb;
            else
                return;
        }
        Fuben_name.text = fb.Gkname;
        Fuben_base.text = fb.Gkbase;
        Fuben_features.text = fb.Gkfeatures;
        Fuben_difficulty.text = "";
        // Builds the reward line from the entry whose id matches: the 奖励: label, then each item
        // name in red with its count in brackets, separated by commas. A stage with no entry
        // leaves the line empty.
        for (int i=0;i < gu.Gk_Reward.Count; i++)
        {
            if (gu.Gk_Reward[i].id == fb.id)
            {
                for(int j = 0; j < gu.Gk_Reward[i].Gk_rewards.Count; j++)
                {
                    if (j > 0)
                        Fuben_difficulty.text += ",";
                    else
                        Fuben_difficulty.text += "奖励:";
                    Fuben_difficulty.text += "<color=red>"+ SetId(gu.Gk_Reward[i].Gk_rewards[j].cardid)+ "</color>("+ gu.Gk_Reward[i].Gk_rewards[j].num+")";
                }
                break;
            }
        }
        // Gkcompler is indexed by id - 1, and its compler flags 0, 1 and 2 mark the three
        // difficulties as cleared.
        if (gu.Gkcompler[fb.id - 1].compler[0] == true)
        {
            dis_1.text = "已通关";
            dis_1.color = new Color(0, 1, 0, 1);
        }
        else
        {
            dis_1.text = "未通关";
            // Uncleared rows are drawn in a grey of 90/255 on each channel.
            dis_1.color = new Color((float)90 / 255, (float)90 / 255, (float)90 / 255, 1);
        }
        if (gu.Gkcompler[fb.id - 1].compler[1] == true)
        {
            dis_2.text = "已通关";
            dis_2.color = new Color(0, 1, 0, 1);
        }
        else
        {
            dis_2.text = "未通关";
            dis_2.color = new Color((float)90 / 255, (float)90 / 255, (float)90 / 255, 1);
        }
        // Each overlay fades to transparent once the difficulty before it is cleared: dis1_img on
        // flag 0, dis2_img on flag 1.
        if (gu.Gkcompler[fb.id - 1].compler[0] == true)
        {
            iTween.ColorTo(dis1_img, new Color(1, 1, 1, 0), 0.5f);
        }
        else
        {
            iTween.ColorTo(dis1_img, new Color(1, 1, 1, 1), 0.5f);

        }
        if (gu.Gkcompler[fb.id - 1].compler[2] == true)
        {
            dis_3.text = "已通关";
            dis_3.color = new Color(0, 1, 0, 1);
        }
        else
        {
            dis_3.text = "未通关";
            dis_3.color = new Color((float)90 / 255, (float)90 / 255, (float)90 / 255, 1);
        }
        if (gu.Gkcompler[fb.id - 1].compler[1]== true)
        {
            iTween.ColorTo(dis2_img, new Color(1, 1, 1, 0), 0.5f);
        }
        else
        {
            iTween.ColorTo(dis2_img, new Color(1, 1, 1, 1), 0.5f);
        }
    }
    public void Show_null()
    {
        // Clears the chosen stage and its text but leaves Fuben_features and the old button's
        // animation untouched.
        this.fb = null;
        Fuben_difficulty.text = "";
        Fuben_name.text = "";
        Fuben_base.text = "";
        dis_1.text = "";
        dis_2.text = "";
        dis_3.text = "";
    }
    public void Ts_goto(int i)
    {
        if (fb == null)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "请先选择一个副本";
            return;
        }
        if(cm.rc.deck.Count == 0)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "你的牌组里没有牌,无法战斗";
            return;
        }
        int gkid = fb.id;
        string text;
        // Converts the global id into a position within chapter gu.Fb by subtracting each earlier
        // chapter's stage count. For example, chapters of 5 and 4 stages with id 7 give stage 2 of
        // the second chapter. Only Gklock is per chapter; Gkcompler is read by the global id, as in Show.
        for(int j = 0; j < gu.Fb; j++)
        {
            gkid -= gu.Gk_cos[j].transform.childCount;
        }
        // A true Gklock flag means the stage is locked.
        if (gu.Gklock[gu.Fb].Gklock[gkid-1]==true)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "关卡还未解锁";
            return;
        }
        text = "普通";
        switch (i)
        {
            case 0:
                text = "普通";
                break;
            case 1:
                text = "地狱";
                // Each higher difficulty needs the one below it cleared, checked through the
                // global id.
                if(gu.Gkcompler[fb.id - 1].compler[0]==false)
                {
                    Xinxi_ui._instance.gameObject.SetActive(true);
                    Xinxi_ui._instance.text.text = "需要先通关普通难度";
                    return;
                }
                break;
            case 2:
                text = "噩梦";
                if (gu.Gkcompler[fb.id - 1].compler[1] == false)
                {
                    Xinxi_ui._instance.gameObject.SetActive(true);
                    Xinxi_ui._instance.text.text = "需要先通关地狱难度";
                    return;
                }
                break;
        }
        Ts_name.text = fb.Gkname +"("+ text + ")";
        // Gkdis_base needs an entry for every difficulty index i that can be passed in.
        Ts_base.text = fb.Gkdis_base[i];
        // The chosen difficulty is stored on the button before the popup opens, and Fb_chosse
        // later starts that same button's stage.
        fb.dis = i;
        cm.UIMove(Tsobj, cm.Middle_UI.position, 1.2f);
    }
    /// <summary>
    /// Closes the popup. a is true when the player confirms, and only then does the stage start,
    /// which relies on fb still being set from Ts_goto.
    /// </summary>
    public void Fb_chosse(bool a)
    {
        cm.UIMove(Tsobj, cm.UpTo_UI.position);
        if(a == true)
        {
            fb.Gk_goto();
        }
    }
    /// <summary>
    /// Returns the item name for id, or an empty string when ItemInfo has no item with that id.
    /// </summary>
    public string SetId(int id)
    {

        iteminfo = ItemInfo._instance.GetItemInfoById(id);

        if (iteminfo == null)
        {
            return "";
        }
        else
        {
            return iteminfo.itemname;
        }
    }
}
