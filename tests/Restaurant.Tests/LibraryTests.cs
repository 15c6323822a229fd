/*
 * Calls the bundled libraries directly. The CSV writer pads rows to the header width, drops extra
 * cells and quotes fields. The localization dictionary gives shipped text, Map.test prints its
 * path, and a one-finger drag moves the camera along the ground.
 */
using System;
using System.IO;
using Csv;
using GameFramework;
using Lean.Touch;
using UnityEngine;
using Xunit;

/// <summary>Job 27: the library calls.</summary>
public class LibraryTests
{
    [Fact]
    public void CsvRowsTakeTheHeaderWidthAndQuoteWhatNeedsIt()
    {
        string text = CsvWriter.WriteToText(new[] { "name", "note", "x" },
            new[] { new[] { "a" }, new[] { "x,y", "He said \"hi\"", "it's", "dropped" } });

        // Row a is padded to three cells. In the second row the fourth cell is dropped, every kept
        // cell is quoted with inner quotes doubled, and the trailing newline leaves an empty last
        // entry.
        Assert.Equal(new[] { "name,note,x", "a,,", "\"x,y\",\"He said \"\"hi\"\"\",\"it's\"", "" }, text.Split(Environment.NewLine));
        Assert.Throws<ArgumentNullException>(() => CsvWriter.Write(new StringWriter(), new[] { "name" }, null));
    }

    [Fact]
    public void TheShippedDictionaryGivesItsText()
    {
        GameBoot.Reset();
        Scenes.Boot();
        Engine.Step();

        GameEntry.Localization.LoadDictionary("ChineseSimplified", LoadType.Text);

        Assert.Equal("{0} 完成", GameEntry.Localization.GetString("Info.Finish"));
    }

    [Fact]
    public void MapTestLogsItsOnePath()
    {
        GameBoot.Reset();
        var log = GameBoot.Log(() => new GameObject("Map").AddComponent<Map>().test());

        string[] lines = log.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("path:19", lines[0]);
        Assert.Equal(new[] { "0,0", "0,9", "1,9", "9,9" }, new[] { lines[1], lines[10], lines[11], lines[19] });
    }

    [Fact]
    public void DraggingPansTheCameraAcrossTheGround()
    {
        GameBoot.Reset();
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 40f, 0);
        camera.transform.rotation = Quaternion.Euler(45f, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<LeanCameraMoveExtension>();
        Engine.Step();

        // A finger moved by (+100, +100) on screen drags the ground, so the camera moves the other
        // way in x and z and keeps its height.
        LeanTouch.Fingers.Add(new LeanFinger { LastScreenPosition = new Vector2(540, 960), ScreenPosition = new Vector2(640, 1060) });
        Engine.Step();

        var position = camera.transform.position;
        Assert.True(position.x < 0 && position.z < 0);
        Assert.Equal(40f, position.y);
    }
}
