// The host's input: typed commands stand for the player's clicks, drags and waiting.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    static GameObject pressed;  // as in Unity, the pointer up goes to the object the pointer went down on, wherever it has moved

    /// <summary>
    /// Runs one command line; an unknown command or path, or an exception in a handler, prints one error line.
    /// </summary>
    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click": Find(w, 2).GetComponent<Button>().onClick.Invoke(); break;
                case "down": (pressed = Find(w, 2)).GetComponent<EventTrigger>().onPointerDown.Invoke(); break;
                case "up": Find(w, 2, pressed).GetComponent<EventTrigger>().onPointerUp.Invoke(); break;
                case "mouse": Input.mousePosition = new Vector3(Num(w, 1), Num(w, 2), 0); break;
                case "slide": Find(w, 3).GetComponent<Slider>().value = Num(w, 2); break;
                case "wait": Engine.Run(Num(w, 1)); break;
                case "show":
                    foreach (GameObject root in Engine.Roots) Show(root.transform, root.name);
                    break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e)
        {
            Engine.Log(e);
        }
    }
    static float Num(string[] w, int i)
    {
        if (w.Length <= i) throw new ArgumentException("missing number");
        return float.Parse(w[i], CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Finds an active object on the screen (1920 x 1080 around the origin), as a click in Unity reaches only what is shown.
    /// </summary>
    static GameObject Find(string[] w, int count, GameObject pressed = null)
    {
        if (w.Length != count) throw new ArgumentException(w[0] + " needs " + (count - 1) + " arguments");
        GameObject g = Path(w[1]);
        if (!g) throw new ArgumentException("no object " + w[1]);
        if (!g.activeInHierarchy) throw new ArgumentException(w[1] + " is not active");
        Vector3 p = g.transform.position;
        if (g != pressed && (Mathf.Abs(p.x) > 960 || Mathf.Abs(p.y) > 540)) throw new ArgumentException(w[1] + " is off the screen");
        return g;
    }
    /// <summary>
    /// Names from the root joined by '/'; NAME[i] is the i-th sibling of that name.
    /// </summary>
    public static GameObject Path(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int i = 0;
            int b = part.LastIndexOf('[');
            if (b > 0 && part.EndsWith("]") && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out i)) name = part.Substring(0, b);
            var same = (t == null ? Engine.Roots.Select(g => g.transform) : t.Cast<Transform>()).Where(c => c.name == name).ToList();
            if (i >= same.Count) return null;
            t = same[i];
        }
        return t ? t.gameObject : null;
    }
    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        if (text) Console.WriteLine(path + ": " + text.text);
        var children = t.Cast<Transform>().ToList();
        foreach (Transform c in children)
        {
            var same = children.Where(o => o.name == c.name).ToList();
            Show(c, path + "/" + c.name + (same.Count > 1 ? "[" + same.IndexOf(c) + "]" : ""));
        }
    }
}
