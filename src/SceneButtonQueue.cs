/*
 * Tappable queue area for one shop. A tap asks ShopGame to hurry that shop's order and flashes the
 * queue only when the request succeeds.
 */
using TalteNor.Components;
using Restaurant.Game;
using UnityEngine;
using UnityGameFramework.Runtime;

public class SceneButtonQueue : SceneButton
{
    FlashMaterial m_FlashMaterial;
    bool m_Enabled = true;

    public void SetEnable(bool enable)
    {
        m_Enabled = enable;
        CachedGameObject.SetActive(enable);
    }

    protected override void Awake()
    {
        base.Awake();

        // Every child is given child 0's material instance, so one FlashMaterial flashes all of
        // them. Each child needs a MeshRenderer.
        var mat = transform.GetChild(0).GetComponent<MeshRenderer>().material;
        foreach (Transform child in transform)
        {
            child.GetComponent<MeshRenderer>().material = mat;
        }

        m_FlashMaterial = gameObject.GetOrAddComponent<FlashMaterial>();
        m_FlashMaterial.material = mat;
    }

    public override void OnClick(ShopGame game)
    {
        if (shopIndex > -1 && game.UrgentShopOrder(shopIndex))
        {
            m_FlashMaterial.Flash();
        }
    }
}
