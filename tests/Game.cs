// Test helper: builds the start program's scene on a temporary copy of the data and drives it the way
// the typed commands do (a frame after each command).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// Starts on a fresh copy of the data, which edit may change first; returns what the start printed.
    /// </summary>
    public static string Start(Action<string> edit = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "cardgame-" + Guid.NewGuid().ToString("N"));
        string data = Path.Combine(AppContext.BaseDirectory, "data");
        foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(data, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        edit?.Invoke(dir);
        Application.dataPath = dir;
        Engine.Reset();
        return Printed(() =>
        {
            Scene.Build();
            Engine.Load();
            Engine.Step();
        });
    }
    /// <summary>
    /// Runs command lines as the start program does and returns what they printed.
    /// </summary>
    public static string Run(params string[] lines) => Printed(() =>
    {
        foreach (string l in lines)
        {
            Commands.Run(l);
            Engine.Step();
        }
    });
    static string Printed(Action a)
    {
        TextWriter old = Console.Out;
        StringWriter sw = new StringWriter();
        Console.SetOut(sw);
        try { a(); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }
    public static GameObject Obj(string path) => Commands.Path(path);
    public static string Text(string path) => Obj(path).GetComponent<Text>().text;
    public static GameObject Canvas => Obj("Canvas");
    public static GameManager Gm => Canvas.GetComponent<GameManager>();
    public static Player Pl => Canvas.GetComponent<Player>();
    public static RotateCard Rc => Canvas.GetComponent<RotateCard>();
    public static Guanka_UI Gu => Obj("Canvas/UsualDown_UI").GetComponent<Guanka_UI>();
    public static string Message => Xinxi_ui._instance.gameObject.activeSelf ? Xinxi_ui._instance.text.text : "";

    /// <summary>
    /// New game with hero 1, to the main menu.
    /// </summary>
    public static void ToMenu() => Run("wait 2", "click Canvas/StartDown_UI/New", "click Canvas/StartMiddle_UI/Hero1", "click Canvas/StartMiddle_UI/Enter", "wait 2");
    /// <summary>
    /// From the open map into a stage of the first chapter, until the opening hand is drawn; returns what it printed.
    /// </summary>
    public static string Enter(int stage) => Run("click Canvas/UsualDown_UI/Chapter1/Stage" + stage, "click Canvas/UsualDown_UI/Ts_goto0", "wait 1.2", "click Canvas/Tsobj/Go", "wait 10");
    /// <summary>
    /// From the main menu into a stage of the first chapter, until the opening hand is drawn; returns what it printed.
    /// </summary>
    public static string Fight(int stage = 1) => Run("click Canvas/UsualMiddle_UI/Map", "wait 2") + Enter(stage);
    /// <summary>
    /// Drags hand card i up out of the hand and lets it go, then waits for it to resolve.
    /// </summary>
    public static string Play(int i)
    {
        string card = "Canvas/CombatMiddle_UI/Hand/items(Clone)[" + i + "]";
        return Run("down " + card, "mouse 0 200", "wait 0.1", "up " + card, "wait 2");
    }
}
