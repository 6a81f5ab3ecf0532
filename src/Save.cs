using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Save
{
    /// <summary>
    /// Reuses the RotateCard struct, so its fields define the saved card library format.
    /// </summary>
    public List<RotateCard.libraryes> librarys;  //卡牌库
    public List<Guanka_UI.Gk_reward> Gk_reward;  //副本奖励
    public List<int> deck;  //卡组
    public List<bool> Fblock;  //副本物体解锁状态
    public List<Gk_lock> Gklock;  //锁
    public List<Gk_compler> Gkcompler;  //是否进过副本
    public List<int> State_start;  //是否探索过
    public List<bool> gx = new List<bool>();  //地图范围显示状态
    /// <summary>
    /// Fixed to six store slots.
    /// </summary>
    public int[] goods_id = new int[6];  //商品ids
    public int playid;  //当前玩家状态
    public float money;  //金币
    public float delnum;  //打死几个怪物
    public float hp_max;
    public float mp_max;
    public float ex;  //经验
    public float ex_max;
    public float speed;
    public int mycard_num;  //卡牌数量
    public int mycardstart_num;
    public int Lv;  //等级
    public float pugong_damage;  //数攻击力
    public float Sound_intensity;  //音效大小
    public float cardspeed;  //卡片显示速度
}
