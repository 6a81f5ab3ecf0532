/*
 * Rebuilds the shop display from goods_id. It first destroys the old cards under rc.Steor_cos.
 * Each slot holding 0 then gets a random restock id, and one store card is created per slot, shown
 * only when its id is positive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 商店: 六个商品栏, 0为空栏(随机补货), -1为已售出
/// </summary>
public class Steor : MonoBehaviour
{
    public int[] goods_id = new int[6];  //商品ids
    public RotateCard rc;

    /// <summary>
    /// 商店按钮: 显示商品, 第i个子物体即第i栏
    /// </summary>
    public void Show()
    {
        Transform cos = rc.Steor_cos.transform;
        for (int x = cos.childCount - 1; x >= 0; x--)
        {
            Destroy(cos.GetChild(x).gameObject);
        }
        for (int i = 0; i < goods_id.Length; i++)
        {
            //只从库存多于已上架栏数的卡牌中补货
            List<int> ids = ItemInfo._instance.IteminfoDict.Values.Where(c => c.num > goods_id.Count(g => g == c.id) && c.itemmoney != "0").Select(c => c.id).ToList();
            // The candidate list is rebuilt for every slot, so an id picked here counts against
            // later slots. With no candidates the slot stays 0 and its card is hidden.
            if (goods_id[i] == 0 && ids.Count > 0)
            {
                goods_id[i] = ids[Random.Range(0, ids.Count)];
            }
            GameObject obj = Instantiate(rc.items);
            obj.GetComponent<Mycard>().enabled = false;
            obj.transform.SetParent(cos, false);
            CardShow center = obj.GetComponent<CardShow>();
            center.store = true;
            center.cardid = goods_id[i];
            center.rc = rc;
            obj.SetActive(goods_id[i] > 0);
        }
    }
}
