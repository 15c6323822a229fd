/*
 * The sounds that prefabs carry: the money and coin icons of UI_Main's pools play theirs as they
 * land (UISound money, coin), and the settings switches click (UISound click, wired with the
 * switch's handler to its button).
 */
using Restaurant.Sound;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void RegisterSoundPrefabs()
    {
        Engine.RegisterAsset("Assets/GameMain/UI/UI_Main/Resources/UI_Main.prefab", go =>
        {
            go.transform.Find("SafeArea/MoneyPools/items").gameObject.AddComponent<UISound>().type = SoundExtension.Type.money;
            go.transform.Find("SafeArea/JintiaoPools/items").gameObject.AddComponent<UISound>().type = SoundExtension.Type.coin;
        });

        Engine.RegisterAsset("Assets/GameMain/UI/UI_Setting/Resources/UI_Setting.prefab", go =>
        {
            var setting = go.AddComponent<UI_Setting>();
            SoundSwitch(go.transform.Find("SafeArea/MusicOnOff"), setting.Music);
            SoundSwitch(go.transform.Find("SafeArea/SoundOnOff"), setting.Sound);
        });
    }

    private static void SoundSwitch(Transform button, UnityAction handler)
    {
        var click = button.gameObject.AddComponent<UISound>();
        click.type = SoundExtension.Type.click;
        button.GetComponent<Button>().onClick.AddListener(click.OnPlay);
        button.GetComponent<Button>().onClick.AddListener(handler);
    }
}
