using System;

/// <summary>
/// 关卡奖励的一张卡牌: num为剩余数量, probability为百分比
/// </summary>
[Serializable]
public struct Gk_rewards
{
    public int cardid;
    public int num;
    public float probability;
}
