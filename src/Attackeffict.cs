/*
 * Spawns AttackEffectobj[i] under Convas at scale 8. SetParent with false makes v3 a local
 * position rather than a world one. Start sets the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attackeffict : MonoBehaviour
{
    public static Attackeffict instance;

    public Transform Convas;

    public List<GameObject> AttackEffectobj;

    void Start()
    {
        instance = this;
    }
    /// <summary>
    /// 在画布上生成攻击特效
    /// </summary>
    public void EffectCreat(int i, Vector3 v3)
    {
        GameObject effect = Instantiate(AttackEffectobj[i], v3, Quaternion.identity);
        effect.transform.SetParent(Convas, false);
        effect.transform.localScale = new Vector2(8, 8);
    }
}
