/*
 * A marker entity that attaches itself to a shop and can be toggled without being destroyed. On
 * show it attaches to the shop entity in its data, which lets Shop.OnAttached store and position
 * it. Shop then calls Show and Hide each frame. Both return early when the object is already in
 * the requested state, so repeated calls do not reactivate it.
 */
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
using Log = UnityGameFramework.Runtime.Log;

namespace Restaurant.Game
{
    public class ShopUpgradeFlag : Entity
    {
        private ShopUpgradeFlagData m_Data;

        private GameObject m_CachedGameObject;

        private void Awake()
        {
            // Cached in Awake so Show and Hide never look up the GameObject again.
            m_CachedGameObject = this.gameObject;
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            
            m_Data = (ShopUpgradeFlagData) userData;

            GameEntry.Entity.AttachEntity(Entity, m_Data.ShopEntity);
        }

        public void Hide()
        {
            if (!m_CachedGameObject.activeSelf)
            {
                return;
            }

            m_CachedGameObject.SetActive(false);
        }

        public void Show()
        {
            if (m_CachedGameObject.activeSelf)
            {
                return;
            }

            m_CachedGameObject.SetActive(true);
        }
    }
}
