/*
 * Checks that the start screen slides in and leads to the main menu once a hero is chosen, and
 * that data tables whose files end in a line break still load.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartScreenComesInAndLeadsToTheMainMenu()
    {
        Game.Start();
        CanvasManager cm = Game.Canvas.GetComponent<CanvasManager>();
        // StartUp_UI begins at the UpTo_UI anchor; by 2.5 s it has slid to UpTo1_UI, with
        // StartDown_UI at DownTo1_UI.
        Assert.Equal(cm.UpTo_UI.position, cm.StartUp_UI.transform.position);
        Game.Run("wait 2.5");
        Assert.True(cm.StartUp_UI.activeInHierarchy);
        Assert.Equal(cm.UpTo1_UI.position, cm.StartUp_UI.transform.position);
        Assert.Equal(cm.DownTo1_UI.position, cm.StartDown_UI.transform.position);
        Assert.False(cm.UsualMiddle_UI.activeSelf);
        Game.Run("click Canvas/StartDown_UI/New", "click Canvas/StartMiddle_UI/Hero1", "click Canvas/StartMiddle_UI/Enter", "wait 2");
        Assert.True(cm.UsualMiddle_UI.activeInHierarchy);
        Assert.Equal(cm.Middle_UI.position, cm.UsualMiddle_UI.transform.position);
        Assert.False(cm.StartUp_UI.activeSelf);
        Assert.False(cm.StartDown_UI.activeSelf);
    }

    [Fact]
    public void TablesEndingInALineBreakLoadWhole()
    {
        // The callback appends a newline to every file in the Resources folder before the game
        // starts; an empty result means no error was printed, and rows from the item and plot
        // tables still resolve.
        Assert.Equal("", Game.Start(dir => { foreach (string f in Directory.GetFiles(Path.Combine(dir, "Resources"))) File.AppendAllText(f, "\n"); }));
        Assert.Equal("魔力暴走", ItemInfo._instance.GetItemInfoById(117).itemname);
        Assert.Equal("商人", ItemInfo._instance.GetplotInfoById(2).name);
    }
}
