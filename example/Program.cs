/*
 * Starts the game as Unity would: the launch scene, then the player loop for the seconds given on
 * the command line (default 120), then quits the way Unity does. A scripted player opens the
 * envelope on a first run, plays the tutorial (each action waits for the cue the guide shows: a
 * scene object it offers or a button under its hole), taps the entrance and a queue, and takes the
 * offline profit on a later run; the state of the island is printed every ten seconds.
 */
using System;
using System.Globalization;
using System.Linq;
using Restaurant.Game;
using Restaurant.Guide;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static ShopGame Game => ShopGame.CurrentGame;

    private static Shop FirstShop => Game.GetShopByIndex(0);

    /// <summary>The tutorial as a player plays it, in order: what the player does, on what cue.</summary>
    private static readonly (string what, Func<bool> cue, Action act)[] Tutorial =
    {
        ("taps the entrance five times", () => Offered(Game.Entrance.transform), () => Tap(Game.Entrance.transform, 5)),
        ("taps the first shop's queue five times", () => Offered(Game.Map.GetSceneQueueCompoment(0)) && FirstShop.FirstVisitorNotPayInQueue != null,
            () => Tap(Game.Map.GetSceneQueueCompoment(0), 5)),
        ("opens the store tab", () => Hole(UI_Main.inst.Bottom.transform.Find("btn_shop")), () => UI_Main.inst.OpenShop()),
        ("takes the free coins", () => Hole(UI_Shop.inst?.btn_getFree), () => Click(UI_Shop.inst.btn_getFree.transform)),
        ("watches an ad to double them", () => Hole(UI_Shop.inst?.messageDouble.transform.Find("double/get")),
            () => Click(UI_Shop.inst.messageDouble.transform.Find("double/get"))),
        ("watches an ad for free cash", () => GuideManager.CurrentStep == 4 && !GameEntry.Advertisement.Playing,
            () => UI_Shop.inst.FreeXianjin(UI_Shop.inst.freemoney_android.transform)),
        ("goes back to the island", () => !GameEntry.Advertisement.Playing && UI_Main.inst.CheckBtn, () => UI_Main.inst.OpenDaoyu()),
        ("taps the first shop", () => Offered(FirstShop), () => Scenes.Tap(FirstShop)),
        ("upgrades it", () => Hole(UI_Info.inst?.btn_upLevel), () => UI_Info.inst.DoUpgradeShop()),
        ("closes the shop window", () => GuideManager.CurrentStep == 5, () => UI_Info.inst.Close()),
        ("opens the next plot", () => Offered(Game.GetShopField()?.CachedTransform.Find("UnlockButton/money")),
            () => Scenes.Tap(Game.GetShopField().CachedTransform.Find("UnlockButton/money"))),
        ("opens the ship window", () => Hole(UI_Main.inst.chaojijingjiren), () => UI_Main.inst.OpenChaojijingjiren()),
        ("upgrades the ship", () => Hole(UI_Manager.inst?.btn_upLevel), () => UI_Manager.inst.DoUpgrade()),
        ("watches an ad for turbo", () => Hole(UI_Manager.inst?.btn_jingliVideo), () => UI_Manager.inst.JingliVideo()),
        ("closes the ship window", () => Game.Manager.turbo, () => UI_Manager.inst.Close()),
        ("taps the first shop", () => Offered(FirstShop), () => Scenes.Tap(FirstShop)),
        ("researches its dish", () => Hole(UI_Info.inst?.btn_study), () => UI_Info.inst.DoUpgradeCommodity()),
        ("watches an ad to shorten the research", () => FirstShop.CommodityData.Upgrading && !UI_Guide.inst.GetMask().Block,
            () => Click(UI_Info.inst.transform.Find("SafeArea/window/fooddata/studyingFood/btn_video"))),
        ("closes the shop window", () => GuideManager.CurrentStep > 7 && !GameEntry.Advertisement.Playing, () => UI_Info.inst.Close()),
    };

    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 120f;
        Scenes.Boot();

        float nextReport = 10f;
        int done = 0;
        bool envelopeOpened = false, introFinished = false, tapped = false, offlineTaken = false;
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
            bool playing = game != null && game.State == ShopGame.GameState.Play && UI_Main.inst != null;
            if (playing) done = PlayTutorial(done);

            if (!offlineTaken && UI_Tips.inst != null && UI_Tips.inst.Available)
            {
                offlineTaken = true;
                Console.WriteLine($"[Player] takes the offline profit: {UI_Tips.inst.dataDto._profit.ToFormatString()} for {UI_Tips.inst.dataDto._time:hh\\:mm\\:ss}");
                UI_Tips.inst.CloseUI();
            }

            if (!tapped && playing && Time.time > 30f)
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

    /// <summary>
    /// Plays the tutorial's next action once the guide shows its cue; takes and returns the number
    /// of actions done. The tests play the tutorial through it too.
    /// </summary>
    public static int PlayTutorial(int done)
    {
        if (done == Tutorial.Length || !Tutorial[done].cue()) return done;
        Console.WriteLine($"[Player] {Tutorial[done].what} (guide step {GuideManager.CurrentStep})");
        Tutorial[done].act();
        return done + 1;
    }

    /// <summary>A scene object that the guide lets the player tap.</summary>
    private static bool Offered(Component target) =>
        target != null && !Game.IgnoreAvailableButtonCheck && Game.AvailableButtons.Contains(target.GetComponent<SceneButton>());

    /// <summary>A button under the hole of the guide's mask.</summary>
    private static bool Hole(Component target) =>
        target != null && UI_Guide.inst.GetMask().Block && UI_Guide.inst.GetMask().HoleImages.Contains(target.transform);

    private static bool Hole(GameObject target) => target != null && Hole(target.transform);

    private static void Tap(Component target, int times)
    {
        for (int i = 0; i < times; i++) Scenes.Tap(target);
    }

    private static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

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
