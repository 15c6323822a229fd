/*
 * Starts the game as Unity would: the launch scene, then the player loop for the seconds given on
 * the command line (default 120), then quits the way Unity does. On a first start the player opens
 * the envelope on the loading screen and reads the letter, the two taps it waits for; the state of
 * the island is printed every ten seconds, as nothing is drawn.
 */
using System;
using System.Globalization;
using Restaurant.Game;
using Restaurant.Guide;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 120f;
        Scenes.Boot();

        float nextReport = 10f;
        bool envelopeOpened = false, introFinished = false;
        while (Time.time < seconds)
        {
            Engine.Step();
            var loading = UI_Loading.inst;
            if (!introFinished && loading != null && loading.Available && loading.dto.isLoading == 0 && GuideManager.CurrentStep <= 1)
            {
                if (!envelopeOpened && Time.time > 5f)
                {
                    loading.OpenEnvelope();
                    envelopeOpened = true;
                }
                else if (envelopeOpened && Time.time > 9f)
                {
                    loading.OnGuideFinish();
                    introFinished = true;
                }
            }

            if (Time.time >= nextReport)
            {
                nextReport += 10f;
                Report(ShopGame.CurrentGame);
            }
        }

        Engine.Quit();
    }

    private static void Report(ShopGame game)
    {
        if (game == null || !game.Inited)
        {
            Console.WriteLine($"[Island] t={Time.time:F0}s loading");
            return;
        }
        Console.WriteLine($"[Island] t={Time.time:F0}s state={game.State} money={game.Money.ToFormatString()} coins={game.Coin.Value} " +
                          $"visitors={game.Visitors.Count} shops={game.shops.Count} profit/s={game.ProfitSpeed.ToFormatString()} " +
                          $"ship={game.Manager?.Money.ToFormatString()}");
    }
}
