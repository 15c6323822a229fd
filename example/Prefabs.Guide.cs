/*
 * The buttons whose clicks a tutorial step listens for, wired to the handlers their prefabs wire
 * them to: the store's free coins (UI_Shop) and the research video of the shop window (UI_Info).
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void RegisterGuidePrefabs()
    {
        Engine.RegisterAsset("Assets/GameMain/UI/UI_Shop/Resources/UI_Shop.prefab", go =>
        {
            var shop = go.AddComponent<UI_Shop>();
            go.transform.Find("SafeArea/free/btn_getFree").GetComponent<Button>().onClick.AddListener(shop.OpenDoubleJintiao);
            go.transform.Find("SafeArea/messageDouble/double/get").GetComponent<Button>().onClick.AddListener(shop.DoubleVideo);
        });

        Engine.RegisterAsset("Assets/GameMain/UI/UI_Info/Resources/UI_Info.prefab", go =>
        {
            var info = go.AddComponent<UI_Info>();
            go.transform.Find("SafeArea/window/fooddata/studyingFood/btn_video").GetComponent<Button>().onClick.AddListener(info.CaipinVideo);
        });
    }
}
