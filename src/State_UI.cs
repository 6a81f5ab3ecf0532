/*
 * Registers the State_UI in _instance on Awake, then hides its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class State_UI : MonoBehaviour
{
    public static State_UI _instance;

    public Text text;

    private void Awake()
    {
        _instance = this;
        this.gameObject.SetActive(false);
    }
}
