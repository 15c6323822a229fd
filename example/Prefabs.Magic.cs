/*
 * The prefabs of the magic keepers and the cards with the inspector values their jobs need: the
 * chest of UI_DrawCard ends its opening animation by calling CanClickBaoXiang.
 */
using DG.Tweening;
using UnityEngine;

public static partial class Scenes
{
    private static void RegisterMagicPrefabs()
    {
        Engine.RegisterAsset("Assets/GameMain/UI/UI_DrawCard/Resources/UI_DrawCard.prefab", go =>
        {
            var draw = go.AddComponent<UI_DrawCard>();
            go.transform.Find("SafeArea/shadow/baoxiang").gameObject.AddComponent<DOTweenAnimation>().onComplete.AddListener(draw.CanClickBaoXiang);
        });
    }
}
