// Replaces the GameFramework / UnityGameFramework (UGF) framework's entities: the Entity component, EntityLogic and
// the Entity component that shows, attaches, updates and hides them (a fresh instance per show, no pooling).
// Written from the callers in src/, not from the framework's source.
using System;
using System.Collections.Generic;
using GameFramework.Entity;
using GameFramework.Event;
using UnityEngine;

namespace GameFramework.Entity
{
    public interface IEntityGroup
    {
        string Name { get; }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class Entity : MonoBehaviour
    {
        internal readonly List<Entity> Children = new List<Entity>();
        internal Entity Parent;

        public int Id { get; internal set; }

        public EntityLogic Logic { get; internal set; }

        internal IEntityGroup EntityGroup { get; set; }
    }

    public abstract class EntityLogic : MonoBehaviour
    {
        private Transform m_OriginalTransform;

        public Entity Entity { get; internal set; }

        public bool Available { get; private set; }

        public Transform CachedTransform { get; private set; }

        protected internal virtual void OnInit(object userData)
        {
            CachedTransform = transform;
            m_OriginalTransform = CachedTransform.parent;
        }

        protected internal virtual void OnShow(object userData)
        {
            Available = true;
            gameObject.SetActive(true);
        }

        protected internal virtual void OnHide(object userData)
        {
            gameObject.SetActive(false);
            Available = false;
        }

        protected internal virtual void OnAttached(EntityLogic childEntity, Transform parentTransform, object userData)
        {
        }

        protected internal virtual void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
        {
            CachedTransform.SetParent(parentTransform);
        }

        protected internal virtual void OnDetachFrom(EntityLogic parentEntity, object userData)
        {
            CachedTransform.SetParent(m_OriginalTransform);
        }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }
    }

    /// <summary>
    /// Entities load as assets do: a shown entity is made in the component's next Update, then reported by
    /// ShowEntitySuccessEventArgs.
    /// </summary>
    public sealed class EntityComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, Entity> m_Entities = new Dictionary<int, Entity>();
        private readonly Dictionary<string, EntityGroup> m_EntityGroups = new Dictionary<string, EntityGroup>();
        private List<Action> m_LoadingEntities = new List<Action>();

        public void ShowEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, object userData)
        {
            m_LoadingEntities.Add(() => InternalShowEntity(entityId, entityLogicType, entityAssetName, entityGroupName, userData));
        }

        /// <summary>
        /// Hides the entity's children first and detaches it from its parent; an entity already hidden is left
        /// alone.
        /// </summary>
        public void HideEntity(Entity entity)
        {
            // UGF throws when the id is unknown and cancels an entity whose show is still pending;
            // here both cases just return, so an entity hidden before the next Update still
            // appears then.
            if (!m_Entities.Remove(entity.Id))
            {
                return;
            }

            foreach (Entity child in entity.Children.ToArray())
            {
                HideEntity(child);
            }

            if (entity.Parent != null)
            {
                DetachEntity(entity);
            }

            entity.Logic.OnHide(null);
            GameEntry.GetComponent<EventComponent>().Fire(this, new HideEntityCompleteEventArgs(entity.Id, entity.EntityGroup));
            Destroy(entity.gameObject);
        }

        public void AttachEntity(Entity childEntity, int parentEntityId)
        {
            AttachEntity(childEntity, m_Entities[parentEntityId]);
        }

        public void AttachEntity(Entity childEntity, Entity parentEntity)
        {
            // UGF's AttachEntity first detaches the child from any current parent; this stub does
            // not, so a child attached twice stays in the old parent's Children too, and a later
            // hide of that parent hides it.
            childEntity.Parent = parentEntity;
            parentEntity.Children.Add(childEntity);
            Transform parentTransform = parentEntity.Logic.CachedTransform;
            childEntity.Logic.OnAttachTo(parentEntity.Logic, parentTransform, null);
            parentEntity.Logic.OnAttached(childEntity.Logic, parentTransform, null);
        }

        public void DetachChildEntities(Entity parentEntity)
        {
            foreach (Entity child in parentEntity.Children.ToArray())
            {
                DetachEntity(child);
            }
        }

        private void DetachEntity(Entity childEntity)
        {
            Entity parentEntity = childEntity.Parent;
            parentEntity.Children.Remove(childEntity);
            childEntity.Parent = null;
            childEntity.Logic.OnDetachFrom(parentEntity.Logic, null);
        }

        private void InternalShowEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, object userData)
        {
            // UGF throws when the group was not added beforehand with AddEntityGroup; here an
            // unknown group name is created on first use.
            if (!m_EntityGroups.TryGetValue(entityGroupName, out EntityGroup entityGroup))
            {
                entityGroup = new EntityGroup(entityGroupName);
                m_EntityGroups.Add(entityGroupName, entityGroup);
            }

            GameObject instance = Engine.CreateAsset(entityAssetName);
            Entity entity = instance.AddComponent<Entity>();
            // On an asset instance GetComponent adds the logic when the prefab does not carry it.
            EntityLogic logic = (EntityLogic)instance.GetComponent(entityLogicType);

            entity.Id = entityId;
            entity.Logic = logic;
            entity.EntityGroup = entityGroup;
            logic.Entity = entity;
            // A duplicate id throws here, during the next Update, while UGF rejects it in
            // ShowEntity itself.
            m_Entities.Add(entityId, entity);
            logic.OnInit(userData);
            logic.OnShow(userData);
            GameEntry.GetComponent<EventComponent>().Fire(this, new ShowEntitySuccessEventArgs(entity));
        }

        /// <summary>
        /// Makes the entities shown before this update, then updates every shown entity.
        /// </summary>
        private void Update()
        {
            List<Action> loadingEntities = m_LoadingEntities;
            m_LoadingEntities = new List<Action>();
            foreach (Action showEntity in loadingEntities)
            {
                showEntity();
            }

            foreach (Entity entity in new List<Entity>(m_Entities.Values))
            {
                if (entity.Logic.Available)
                {
                    entity.Logic.OnUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }
        }

        private sealed class EntityGroup : IEntityGroup
        {
            public EntityGroup(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }
    }

    public sealed class ShowEntitySuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ShowEntitySuccessEventArgs).GetHashCode();

        public ShowEntitySuccessEventArgs(Entity entity)
        {
            Entity = entity;
        }

        public override int Id => EventId;

        public Entity Entity { get; }

        public int EntityId => Entity.Id;
    }

    public sealed class HideEntityCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(HideEntityCompleteEventArgs).GetHashCode();

        public HideEntityCompleteEventArgs(int entityId, IEntityGroup entityGroup)
        {
            EntityId = entityId;
            EntityGroup = entityGroup;
        }

        public override int Id => EventId;

        public int EntityId { get; }

        public IEntityGroup EntityGroup { get; }
    }
}
