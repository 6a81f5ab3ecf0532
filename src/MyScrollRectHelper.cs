/*
 * Shows one child of content at a time as a page. Call ListPageValueInit before BtnRightGo,
 * because the modulo in BtnRightGo needs a nonzero pageCount.
 */
using UnityEngine;

/// <summary>
/// 提示翻页: content下每个子物体为一页, 只显示当前页
/// </summary>
public class MyScrollRectHelper : MonoBehaviour
{
    public Transform content;
    public int pageIndex;
    int pageCount;

    public void ListPageValueInit()
    {
        pageCount = content.childCount;
        pageIndex = 0;
        PageShow();
    }
    public void BtnRightGo()
    {
        // Wraps around: with 3 pages, index 2 goes back to 0.
        pageIndex = (pageIndex + 1) % pageCount;
        PageShow();
    }
    void PageShow()
    {
        for (int i = 0; i < pageCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(i == pageIndex);
        }
    }
}
