/*
 * Builds a rotating tip list: Start writes the first tip into the template text, clones it under
 * cos for each further tip, then initializes the scroll helper's pages; while enabled, a coroutine
 * moves one page right every five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Middle_Xinxi : MonoBehaviour
{
    public List<string> Tips;
    public GameObject Tipstext;
    public MyScrollRectHelper mr;
    public Transform cos;
    void Start()
    {
        Tipstext.GetComponent<Text>().text = Tips[0];
        for (int i = 1; i < Tips.Count; i++)
        {
            GameObject a = Instantiate(Tipstext);
            a.GetComponent<Text>().text = Tips[i];
            a.transform.SetParent(cos,false);
        }
        mr.ListPageValueInit();
    }
    private void OnEnable()
    {
        StartCoroutine("ForplayTips");
    }
    IEnumerator ForplayTips()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            mr.BtnRightGo();
        }
    }
}
