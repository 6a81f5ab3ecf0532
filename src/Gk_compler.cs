using System;
using System.Collections.Generic;

/// <summary>
/// 一个关卡的通关状态: 普通, 地狱, 噩梦
/// </summary>
[Serializable]
public class Gk_compler
{
    public List<bool> compler = new List<bool>();
}
