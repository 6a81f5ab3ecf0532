/*
 * Three small helpers. Two return the index of the first list entry whose id matches, or -1
 * through List.FindIndex. The third rolls a percentage chance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Forindexs
{
    public class ForIndex
    {
        /// <summary>
        /// 状态列表中该id的序号, 没有时为-1
        /// </summary>
        public int Forindex(List<State_num> list, int id)
        {
            return list.FindIndex(c => c.id == id);
        }
        /// <summary>
        /// 卡牌库中该卡牌的序号, 没有时为-1
        /// </summary>
        public int Forindex_libraryes(List<RotateCard.libraryes> list, int cardid)
        {
            return list.FindIndex(c => c.cardid == cardid);
        }
        /// <summary>
        /// 百分之percent的机会为true
        /// </summary>
        public bool Chance(float percent)
        {
            // Random.Range with two ints returns 0 to 99, so a percent of 30 is true for 30 of the
            // 100 values. A percent of 0 or below gives false, and 100 or above gives true.
            return Random.Range(0, 100) < percent;
        }
    }
}
