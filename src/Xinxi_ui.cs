/*
 * Registers itself as the static _instance on Awake, then hides its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Xinxi_ui : MonoBehaviour
{
    public static Xinxi_ui _instance;

    public Text text;

    private void Awake()
    {
        _instance = this;
        this.gameObject.SetActive(false);
    }
}
