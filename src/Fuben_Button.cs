/*
 * Holds one stage's data and enemy list behind a selectable button. Btndown shows the stage in
 * FubenManage and highlights the button. Gk_goto refreshes EnemyList_Combat as a copy of EnemyList
 * and hands the button to the CanvasManager found on the Canvas object in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fuben_Button : MonoBehaviour
{
    public int id, dis;
    public string Gkname,Gkbase,Gkfeatures;
    public string[] Gkdis_base = new string[0];
    public float money,ex;
    public List<int> Gk_State; 
    public List<GameObject> EnemyList; 
    public List<GameObject> EnemyList_Combat;

    public FubenManage fm;
    GameObject Canvas;
    CanvasManager cm;
    Animator anim;
    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        Canvas = GameObject.Find("Canvas");
        cm = Canvas.GetComponent<CanvasManager>();
    }
    public void Gk_goto()//进入关卡
    {
        // Clearing first keeps enemies from an earlier entry from piling up in the combat list.
        EnemyList_Combat.Clear();
        for (int i=0;i< EnemyList.Count; i++)
        {
            EnemyList_Combat.Add(EnemyList[i]);
        }
        cm.Gk_goto(this);
    }
    public void Btndown()
    {
        fm.Show(this);
        Anim_state(true);
        cm.ButtonSoundPlay("按键1");
    }
    public void Anim_state(bool a)
    {
        anim.SetBool("Choose", a);
    }
}
