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
    private static string s_SaveDir;

    /// <summary>A fresh engine and an empty save; what the test sets in PlayerPrefs next is the save the game starts from.</summary>
    public static void Reset()
    {
        if (s_SaveDir != null) Directory.Delete(s_SaveDir, true);
        var dir = s_SaveDir = Path.Combine(Path.GetTempPath(), "restaurant-tests", Guid.NewGuid().ToString("N"));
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

    /// <summary>A first start on an empty save: the envelope intro on the loading screen, then the island with the guide.</summary>
    public static ShopGame NewSave()
    {
        Reset();
        Scenes.Boot();
        RunUntil(() => UI_Loading.inst != null && UI_Loading.inst.Available);
        Assert.Equal(0, UI_Loading.inst.dto.isLoading);
        RunUntil(() => Time.time > 5f);
        UI_Loading.inst.OpenEnvelope();
        RunUntil(() => Time.time > 9f);
        Assert.True(UI_Main.inst == null); // the loading screen waits for the letter
        UI_Loading.inst.OnGuideFinish();
        RunUntil(() => UI_Main.inst != null && ShopGame.CurrentGame.State == ShopGame.GameState.Play);
        return ShopGame.CurrentGame;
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
