/*
 * Shows a story panel. cidian loads a plot by id, splits its content on ';' and shows the first
 * piece, and each Get call advances one piece. After the last piece, the panel closes, and plot id
 * 0 also calls fb.Gk_goto.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoleManage : MonoBehaviour
{
    public static PoleManage _instance;
    public Text Protagonistname;
    public Text Content;
    public int num;
    private plot plot;
    private string[] plotArray;
    public GameObject poleobj;
    public Fuben_Button fb;
    void Awake()
    {
        _instance = this;
    }
    void Start(){
        poleobj.SetActive(false);
    }
    public void cidian(int i)
    {
        poleobj.SetActive(true);//顯示panel
        // Starting at -1 makes the first Get show index 0. For example, three pieces show on the
        // first three calls, and the fourth call closes the panel.
        num = -1;//重新計數
        plot = ItemInfo._instance.GetplotInfoById(i);
        Protagonistname.text = plot.name;
        plotArray = plot.icontent.Split(new char[]{';'});
        Get();
    }
    public void Get()
    {
        if (num<plotArray.Length-1){
            num++;
            Content.text = plotArray[num];
        }else{
            if (plot.id==0){
                fb.Gk_goto();
            }
            poleobj.SetActive(false);
        }
    }
}
