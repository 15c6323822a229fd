/*
 * Entrance button that solicits a visitor when tapped, plays a sound and flashes its mesh.
 */
using TalteNor.Components;
using Restaurant;
using Restaurant.Game;
using Restaurant.Sound;
using UnityGameFramework.Runtime;

public class SceneButtonEntrance : SceneButton
{
    FlashMaterial m_FlashMaterial;

    public SceneButtonEntrance()
    {
        objectType = GameObjectType.ENTER;
    }
    protected override void Awake()
    {
        base.Awake();

        m_FlashMaterial = gameObject.GetOrAddComponent<FlashMaterial>();
       
    }

    void Start()
    {
        // Reading .material gives this renderer its own material instance, so the flash does not
        // change other objects that share the asset.
        var mat = GetComponentInChildren<UnityEngine.MeshRenderer>().material;
        m_FlashMaterial.material = mat;
    }

    public override void OnClick(ShopGame game)
    {
        base.OnClick(game);
        game.SolicitVisitor();
        GameEntry.Sound.PlaySound((int)SoundExtension.Type.enter);
        m_FlashMaterial?.Flash();
    }
}
