/*
 * Moves UI panels in and out with iTween, sliding them between anchor transforms and deactivating
 * them 0.5 s later through ObjSetActive. Awake parks panels at off-screen anchors so that Star can
 * slide the start panels in. The Usual* methods move one panel to Middle_UI while pushing
 * UsualMiddle_UI the other way, then reverse it. Gk_goto and Gk_outto switch between the map and
 * combat panels through gm. Gk_outcard clears per-combat objects and lists held by gm, py, rc and
 * GameManager.Enemycs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasManager : MonoBehaviour
{
    public GameObject StartUp_UI;
    public GameObject StartMiddle_UI;
    public GameObject StartMiddle_img;
    public GameObject StartDown_UI;

    public GameObject UsualUp_UI;
    public GameObject UsualMiddle_UI;
    public GameObject UsualLeft_UI;
    public GameObject UsualRight_UI;
    public GameObject UsualDown_UI;

    public GameObject CombatDown_UI;
    public GameObject CombatUp_UI;
    public GameObject CombatMiddle_UI;
    public GameObject CombatMiddle1_UI;
    public GameObject Huihejieshu_UI;

    public GameObject cardDuck_UI;
    public GameObject Enemy_UI;
    public GameObject Xinxi_UI;
    public GameObject beijing_UI;
    public GameObject Start_middle;
    public GameObject Fuben_liebiao;
    public GameObject Fuben_lan;

    public Transform UpTo_UI;
    public Transform DownTo_UI;
    public Transform UpTo1_UI;
    public Transform DownTo1_UI;
    public Transform UpTo2_UI;
    public Transform LeftTo_UI;
    public Transform RightTo_UI;
    public Transform Middle_UI;

    public Transform card_pos;
    public Transform card1_pos;
    public Transform card2_pos;
    public Transform cardShow_pos;

    public FubenManage fm;

    public Player py;

    public GameManager gm;

    public RotateCard rc;

    /// <summary>
    /// Runs before Start, so the panels are in place before Star moves them. gm, py and rc are read
    /// from this same GameObject and replace any inspector value; fm is not fetched and must be
    /// assigned.
    /// </summary>
    void Awake()
    {
        StartUp_UI.transform.position = UpTo_UI.position;
        StartDown_UI.transform.position = DownTo_UI.position;
        UsualUp_UI.transform.position = UpTo_UI.position;
        CombatDown_UI.transform.position = DownTo_UI.position;
        CombatUp_UI.transform.position = UpTo_UI.position;
        UsualMiddle_UI.transform.position = LeftTo_UI.position;
        gm = GetComponent<GameManager>();
        py = GetComponent<Player>();
        rc = GetComponent<RotateCard>();
    }

    void Start()
    {
        Star();
    }
    /// <summary>
    /// 游戏初始化
    /// </summary>
    public void Star()
    {
        UIMove(StartUp_UI, UpTo1_UI.position, 2);
        UIMove(StartDown_UI, DownTo1_UI.position, 2);
        StartUp_UI.SetActive(true);
        StartDown_UI.SetActive(true);
        iTween.ColorTo(StartMiddle_img, new Color(0, 0, 0, 1), 1);
        Invoke("StartUI_false", 1);
    }
    /// <summary>
    /// 中间UI打开
    /// </summary>
    public void StartUI_true()
    {
        StartMiddle_UI.SetActive(true);
    }
    /// <summary>
    /// 中间UI关闭
    /// </summary>
    public void StartUI_false()
    {
        StartMiddle_UI.SetActive(false);
    }
    /// <summary>
    /// 退出游戏初始化界面回到user界面
    /// </summary>
    public void ButtonUp(int i)
    {
        if (i == 0)
        {
            StartMiddle_UI.SetActive(true);
            iTween.ColorTo(StartMiddle_img, new Color(0, 0, 0, 0), 2);
        }
        else
        {
            UIMove(UsualMiddle_UI, Middle_UI.position);
            UsualMiddle_UI.SetActive(true);
            iTween.ColorTo(StartMiddle_img, new Color(0, 0, 0, 1), 1);
            Invoke("StartUI_false", 1);
        }
        UIMove(StartUp_UI, UpTo_UI.position, 10);
        UIMove(StartDown_UI, DownTo_UI.position, 10);
        StartCoroutine(ObjSetActive(StartUp_UI, StartDown_UI));
    }
    /// <summary>
    /// 角色属性界面
    /// </summary>
    public void UsualLeft(bool a)
    {
        if (a)
        {
            UIMove(UsualLeft_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, RightTo_UI.position);
            UsualLeft_UI.SetActive(true);
            //选择期间无法选择
            StartCoroutine(ObjSetActive(UsualMiddle_UI));
        }
        else
        {
            UIMove(UsualLeft_UI, LeftTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);
            UsualMiddle_UI.SetActive(true);
            StartCoroutine(ObjSetActive(UsualLeft_UI));
        }
    }
    /// <summary>
    /// 点击放大镜显示卡组界面
    /// </summary>
    public void UsualRight(bool a)
    {
        if (a)
        {
            UIMove(UsualRight_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, LeftTo_UI.position);
            UsualRight_UI.SetActive(true);
            //选择期间无法选择
            StartCoroutine(ObjSetActive(UsualMiddle_UI));
        }
        else
        {
            UIMove(UsualRight_UI, RightTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);
            UsualMiddle_UI.SetActive(true);
            StartCoroutine(ObjSetActive(UsualRight_UI));
        }
    }


    /// <summary>
    /// Same pattern, with UsualMiddle_UI moving up to UpTo_UI while UsualDown_UI rises to centre.
    /// </summary>
    public void UsualDown(bool a)
    {
        if (a)
        {
            UIMove(UsualDown_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, UpTo_UI.position);
            UsualDown_UI.SetActive(true);
            //选择期间无法选择
            StartCoroutine(ObjSetActive(UsualMiddle_UI));
            // fm is never set in this class, so it must be assigned in the inspector or this line
            // throws.
            fm.Show(null);
        }
        else
        {
            UIMove(UsualDown_UI, DownTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);
            UsualMiddle_UI.SetActive(true);
            StartCoroutine(ObjSetActive(UsualDown_UI));
        }
    }
    /// <summary>
    /// Same pattern, with UsualMiddle_UI moving down to DownTo_UI while UsualUp_UI comes to centre.
    /// </summary>
    public void UsualUp(bool a)
    {
        if (a)
        {
            UIMove(UsualUp_UI, Middle_UI.position);
            UIMove(UsualMiddle_UI, DownTo_UI.position);
            UsualUp_UI.SetActive(true);
            //选择期间无法选择
            StartCoroutine(ObjSetActive(UsualMiddle_UI));
        }
        else
        {
            UIMove(UsualUp_UI, UpTo_UI.position);
            UIMove(UsualMiddle_UI, Middle_UI.position);
            UsualMiddle_UI.SetActive(true);
            StartCoroutine(ObjSetActive(UsualUp_UI));
        }
    }
    /// <summary>
    /// 副本界面
    /// </summary>
    public void FubenShow(bool i)
    {
        if (i)
        {
            UIMove(UsualDown_UI, Middle_UI.position);
            UsualDown_UI.SetActive(true);
        }
        else
        {
            UIMove(UsualDown_UI, DownTo_UI.position);
            StartCoroutine(ObjSetActive(UsualDown_UI));
        }
    }
    /// <summary>
    /// 进入副本界面
    /// </summary>
    public void Gk_goto(Fuben_Button fb)
    {
        CombatMiddle_UI.SetActive(true);
        CombatMiddle1_UI.SetActive(true);
        Huihejieshu_UI.SetActive(true);
        UIMove(UsualUp_UI, UpTo_UI.position);
        ButtonSoundPlay("进入战斗");
        //关闭副本界面
        FubenShow(false);
        gm.GameAwake(fb);
    }
    /// <summary>
    /// 离开副本到地图界面
    /// </summary>
    public void Gk_outto()
    {
        CombatMiddle_UI.SetActive(false);
        CombatMiddle1_UI.SetActive(false);
        Huihejieshu_UI.SetActive(false);
        UIMove(UsualUp_UI, UpTo1_UI.position);
        UIMove(CombatDown_UI, DownTo_UI.position);
        UIMove(CombatUp_UI, UpTo_UI.position);
        UIMove(gm.Settlementobj, RightTo_UI.position);
        StartCoroutine(ObjSetActive(CombatDown_UI,CombatUp_UI,gm.Settlementobj));
        FubenShow(true);
    }

    /// <summary>
    /// 关闭副本销毁卡牌
    /// </summary>
    public void Gk_outcard()
    {
        Destroy(gm.Enemy);
        //清除卡组现有卡牌，
        for (int f = py.mycard - 1; f >= 0; f--)
        {
            Destroy(rc.item[f]);
            rc.item.RemoveAt(f);
        }
        //清除玩家状态
        for (int j = py.State.Count - 1; j >= 0; j--)
        {
            py.State.RemoveAt(j);
        }
        for (int s = py.Stateprefabe_obj.Count - 1; s >= 0; s--)
        {
            Destroy(py.Stateprefabe_obj[s]);
            py.Stateprefabe_obj.RemoveAt(s);
        }
        //清除敌人状态
        for (int g = GameManager.Enemycs.Stateprefabe_obj.Count - 1; g >= 0; g--)
        {
            Destroy(GameManager.Enemycs.Stateprefabe_obj[g]);
            GameManager.Enemycs.Stateprefabe_obj.RemoveAt(g);
        }
        //清除敌方卡牌
        for (int a = rc.enemycard.childCount - 1; a >= 0; a--)
        {
            Destroy(rc.enemycard.GetChild(a).gameObject);
        }
        //清除敌方卡组
        for (int o = rc.item_enemy.Count - 1; o >= 0; o--)
        {
            rc.item_enemy.RemoveAt(o);
        }
        //清楚history卡牌
        for(int g=gm.historycard.childCount - 1; g >= 0; g--)
        {
            Destroy(gm.historycard.GetChild(g).gameObject);
        }
        //清空history卡组
        for(int g = gm.historycardList.Count - 1; g >= 0; g--)
        {
            gm.historycardList.RemoveAt(g);
        }
        //清除敌方状态
        GameManager.Enemycs = null;
        //合并分配1-合并卡组
        rc.mycardnum();
    }

    /// <summary>
    /// Plays the named sound at this object's position, with "2D" passed through to SoundManager.
    /// </summary>
    public void ButtonSoundPlay(string SoundName)
    {
        SoundManager._instance.Play(SoundName, transform.position,"2D");
    }
    /// <summary>
    /// Only time[0] is used; any further values are ignored. UIMove(obj, p) moves over 1.5 s, and
    /// UIMove(obj, p, 2) over 2 s.
    /// </summary>
    public void UIMove(GameObject obj, Vector3 v3, params float[] time)
    {
        if (time.Length == 0)
        {
            iTween.MoveTo(obj, v3, 1.5f);
        }
        else
        {
            iTween.MoveTo(obj, v3, time[0]);
        }
    }
    /// <summary>
    /// Passes the hashtable of iTween options straight through, for calls that need more than
    /// position and time.
    /// </summary>
    public void UIMoveI(GameObject obj,Hashtable hs)
    {
        iTween.MoveTo(obj, hs);
    }
   
    /// <summary>
    /// 打开卡组界面
    /// </summary>
    public void cardDuck()
    {
        if (cardDuck_UI.activeInHierarchy)
        {
            cardDuck_UI.SetActive(false);
        }
        else
        {
            cardDuck_UI.SetActive(true);
        }
    }

    /// <summary>
    /// Waits 0.5 s, then deactivates each object passed, in order. Callers use it to hide a panel
    /// after its slide has started.
    /// </summary>
    IEnumerator ObjSetActive(params GameObject[] obj)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(false);
        }
    }
}
