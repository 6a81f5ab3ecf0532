/// <summary>
/// 卡牌状态: 打出的卡牌结算时的状态 (Mycard.Destroy设为22)
/// </summary>
public static class cardState
{
    public const int GJ_Card = 22;
}
