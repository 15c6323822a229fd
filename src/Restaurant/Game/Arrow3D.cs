/*
 * Places a 3D arrow marker at a target object's world position, optionally shifted by an offset,
 * and makes it visible. Every public method returns the same instance, so calls can be chained, as
 * in PointTo(target).Hide().
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Restaurant.Game
{
    public class Arrow3D : EntityLogic
    {
        public GameObject CachedGameObject { get; private set; }

        protected override void OnInit(object userData)
        {
            // Cached before base.OnInit so that Hide and Show can toggle the object directly.
            CachedGameObject = gameObject;
            base.OnInit(userData);
        }

        public Arrow3D Hide()
        {
            CachedGameObject.SetActive(false);
            return this;
        }

        public Arrow3D Show()
        {
            if (!CachedGameObject.activeSelf)
            {
                CachedGameObject.SetActive(true);
            }
            return this;
        }

        public Arrow3D PointTo(GameObject obj, Vector3 offset = default)
        {
            return PointTo(obj.transform, offset);
        }

        public Arrow3D PointTo(Transform tran, Vector3 offset)
        {
            var pos = tran.position;
            if (offset != default)
            {
                pos += offset;
            }
            CachedTransform.position = pos;
            return Show();
        }
    }
}
