/*
 * Starts the game as Unity would: the launch scene, then the player loop for the seconds given on
 * the command line (default 120), then quits the way Unity does. A scripted player opens the
 * envelope on a first run, taps the entrance and a queue, and the state of the island is printed
 * every ten seconds.
 */
using System;
using System.Globalization;
using System.Linq;
using Restaurant.Game;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 120f;
        Scenes.Boot();

        float nextReport = 10f;
        bool envelopeOpened = false, introFinished = false, tapped = false;
        while (Time.time < seconds)
        {
            Engine.Step();
            var loading = UI_Loading.inst;
            if (!introFinished && loading != null && loading.Available)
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

            var game = ShopGame.CurrentGame;
            if (!tapped && game != null && game.State == ShopGame.GameState.Play && Time.time > 30f)
            {
                tapped = true;
                Console.WriteLine("[Player] taps the entrance three times and the first shop's queue");
                for (int i = 0; i < 3; i++) Scenes.Tap(game.Entrance.transform);
                Scenes.Tap(game.Map.GetSceneQueueCompoment(0));
            }

            if (Time.time >= nextReport)
            {
                nextReport += 10f;
                Report(game);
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
