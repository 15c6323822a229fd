/*
 * Covers the settings form's music and sound switches and the audio the game plays. OpenSettings
 * runs the engine until the form is available, so its calls act on a live form, and Click invokes
 * a button's onClick as a tap would. The first fact mutes both groups, quits, restarts, checks
 * that both stay muted and then unmutes only Sound. The second captures the game's log while it
 * plays through taps and store actions and looks for each clip's play line.
 */
using GameFramework.Sound;
using Restaurant;
using Restaurant.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 20 and 24: the settings' sound switches, and the sounds the game plays.</summary>
public class SettingsTests
{
    private static ISoundGroup Group(string name) => GameEntry.Sound.GetSoundGroup(name);

    private static UI_Setting OpenSettings()
    {
        UI_Main.inst.OpenSetting();
        GameBoot.RunUntil(() => UI_Setting.inst != null && UI_Setting.inst.Available);
        return UI_Setting.inst;
    }

    private static void Click(UI_Setting settings, string button) => settings.transform.Find(button).GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void TheSwitchesMuteTheSoundGroupsAndTheNextStartKeepsThem()
    {
        GameBoot.NewGame();
        var settings = OpenSettings();
        settings.Music();
        settings.Sound();
        Assert.True(Group("BackgroundMusic").Mute && Group("Sound").Mute);
        Engine.Quit();

        Engine.Reset();
        GameBoot.Start();
        Assert.True(Group("BackgroundMusic").Mute && Group("Sound").Mute);
        OpenSettings().Sound();
        Assert.False(Group("Sound").Mute);
        Assert.True(Group("BackgroundMusic").Mute);
    }

    [Fact]
    public void MusicAndEffectsPlayByTheirAudioRows()
    {
        var log = GameBoot.Log(() =>
        {
            var game = GameBoot.NewGame();
            game.AddMoney(new Money(1000));
            Click(OpenSettings(), "SafeArea/MusicOnOff");
            Scenes.Tap(game.Entrance.transform);
            Scenes.Tap(game.GetShopByIndex(0));
            GameBoot.RunUntil(() => UI_Info.inst != null && UI_Info.inst.Available);
            UI_Info.inst.DoUpgradeShop();
            UI_Main.inst.OpenShop();
            GameBoot.RunUntil(() => UI_Shop.inst != null && UI_Shop.inst.Available);
            UI_Shop.inst.GetFreeJintiao();
            UI_Shop.inst.FreeXianjin(UI_Shop.inst.freemoney_android.transform);
            Engine.Run(6);
        });

        Assert.Contains("[Sound] BackgroundMusic plays Assets/GameMain/Audio/bgm.mp3 (loop)", log);
        // Each effect only needs to appear somewhere in the log, in any order.
        foreach (var effect in new[] { "click", "upgrade", "money", "coin", "enter" })
        {
            Assert.Contains($"[Sound] Sound plays Assets/GameMain/Audio/{effect}.mp3", log);
        }
    }
}
