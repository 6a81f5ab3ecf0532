using System;
using System.Collections.Generic;

/// <summary>
/// 一个地区的关卡锁, true为锁住
/// </summary>
[Serializable]
public class Gk_lock
{
    public List<bool> Gklock = new List<bool>();
}
