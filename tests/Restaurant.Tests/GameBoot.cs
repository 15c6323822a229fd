using System;
using System.IO;
using System.Reflection;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide player loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game the way the example does, on a fresh save folder.</summary>
public static class GameBoot
{
    /// <summary>A fresh engine and an empty save; what the test sets in PlayerPrefs next is the save the game starts from.</summary>
    public static void Reset()
    {
        var dir = Path.Combine(Path.GetTempPath(), "restaurant-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("RESTAURANT_PREFS_DIR", dir);
        Engine.Reset();
        // The store lives in a static field of PurchaserComponent, which outlives Engine.Reset; a fresh process has none.
        typeof(PurchaserComponent).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Starts the game with the tutorial done (unless told otherwise) and runs until it plays.</summary>
    public static ShopGame Start(int guideStep = 8)
    {
        PlayerPrefs.SetInt("GuideStep", guideStep);
        Scenes.Boot();
        RunUntil(() => ShopGame.CurrentGame != null && ShopGame.CurrentGame.State == ShopGame.GameState.Play
                       && UI_Main.inst != null && UI_Loading.inst == null);
        return ShopGame.CurrentGame;
    }

    /// <summary>A fresh save, then the game started and playing.</summary>
    public static ShopGame NewGame()
    {
        Reset();
        return Start();
    }

    /// <summary>What the game logs while act runs.</summary>
    public static string Log(Action act)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static void RunUntil(Func<bool> condition, float maxSeconds = 60f)
    {
        float end = Time.time + maxSeconds;
        while (!condition())
        {
            Assert.True(Time.time < end, "timed out");
            Engine.Step();
        }
    }
}
