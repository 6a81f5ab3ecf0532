// Stand-in for the iTween plug-in: linear MoveTo/ColorTo tweens run as components of the tweened object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    bool move, begun;
    Vector3 fromPos, toPos;
    Color fromColor, toColor;
    Graphic graphic;
    float time;
    int frames;
    string tweenName, onComplete;
    GameObject onCompleteTarget;

    public static void MoveTo(GameObject obj, Vector3 position, float time) =>
        MoveTo(obj, new Hashtable { { "position", position }, { "time", time } });

    public static void MoveTo(GameObject obj, Hashtable args)
    {
        // Keys other than position, time, name, oncomplete and oncompletetarget are ignored here,
        // so easetype, delay and oncompleteparams have no effect, unlike in iTween.
        object Arg(string key) => args.Keys.Cast<object>().Where(k => string.Equals(k as string, key, StringComparison.OrdinalIgnoreCase)).Select(k => args[k]).FirstOrDefault();
        var pos = Arg("position");
        StopWhere(obj, t => t.move);
        var tw = obj.AddComponent<iTween>();
        tw.move = true;
        tw.toPos = pos is Vector3 v3 ? v3 : pos is Vector2 v2 ? (Vector3)v2 : obj.transform.position;
        tw.time = Convert.ToSingle(Arg("time") ?? 1f);
        tw.tweenName = Arg("name") as string;
        tw.onComplete = Arg("oncomplete") as string;
        tw.onCompleteTarget = Arg("oncompletetarget") as GameObject ?? obj;
    }

    public static void ColorTo(GameObject obj, Color color, float time)
    {
        var g = obj.GetComponent<Graphic>();
        if (g == null) return;
        StopWhere(obj, t => !t.move);
        var tw = obj.AddComponent<iTween>();
        tw.graphic = g;
        tw.toColor = color;
        tw.time = time;
    }

    public static void Stop(GameObject obj) => StopWhere(obj, t => true);

    static void StopWhere(GameObject obj, Func<iTween, bool> which)
    {
        foreach (var t in obj.comps.OfType<iTween>().Where(which).ToList()) t.Remove();
    }

    void Remove()
    {
        go.comps.Remove(this);
        destroyed = true;
    }

    void Update()
    {
        if (!begun)
        {
            begun = true;
            fromPos = transform.position;
            if (graphic != null) fromColor = graphic.color;
        }
        frames++;
        float elapsed = frames * Time.deltaTime, p = elapsed >= time - 1e-4f ? 1 : elapsed / time;
        if (move) transform.position = p >= 1 ? toPos : fromPos + (toPos - fromPos) * p;
        else if (graphic != null) graphic.color = p >= 1 ? toColor : Color.Lerp(fromColor, toColor, p);
        if (p < 1) return;
        Remove();
        if (!move || onComplete == null || onCompleteTarget == null) return;
        // Only the first component with the method gets the call, with no argument; iTween sends
        // it as a message to every component.
        foreach (var c in onCompleteTarget.comps.ToList())
        {
            var m = Engine.Method(c.GetType(), onComplete);
            if (m == null) continue;
            try { m.Invoke(c, null); } catch (Exception e) { Engine.Log(e); }
            return;
        }
    }
}
