/*
 * Sets the attached Text to the given text, wrapped in a rich-text color tag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飘字, 由预制体上的SelfDestruct销毁
/// </summary>
public class TextObj : MonoBehaviour
{
    public void Show(string text, string colour)
    {
        GetComponent<Text>().text = "<color=" + colour + ">" + text + "</color>";
    }
}
