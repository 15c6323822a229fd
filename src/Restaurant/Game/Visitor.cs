/*
 * Drives one visitor entity through its own finite state machine. OnShow takes the VisitorData,
 * creates an FSM named after the entity id over the fsmStates array, and starts it in
 * VisitorAppear. The states then call GoShop, OrderCommodity, TakeCommodity and Leave, and read
 * State to decide transitions. OnUpdate shows an emotion entity once a non-None emotion is set and
 * keeps it in sync. OnHide clears all per-visit references and destroys the FSM, so the next show
 * starts fresh.
 */
using GameFramework;
using GameFramework.Event;
using GameFramework.Fsm;
using static Restaurant.Game.IslandMap;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using Restaurant.Sound;

namespace Restaurant.Game
{
    public class Visitor : Entity
    {
        public VisitorData Data { get; protected set; }
        public EmotionID emotion { get; set; }
        /// <summary>
        /// Read by VisitorIdle: only WaitingCommodity and Leaved lead to a transition there.
        /// </summary>
        public enum VisitorState
        {
            Idle,
            Shoping,
            Queueing,
            WaitingCommodity,
            Leaved
        }

        public enum EventId
        {
            AcceptCommoditySuccess,
            PayMoney
        }
        Emotion m_Emotion;

        public Vector3 direction;
        public Vector3 appearPosition;
        //目标点位置
        public WalkPath walkPath;
        public Shop targetShop;
        public Shop.Order buyOrder;
        public MapNode InitMapPosition => Data.initMapNode;
        private Food m_Food;
        private ShopGame game;
        private Shop shop;
        private Commodity commodity;
        private VisitorState state;
        public ShopGame Game => game;
        public Shop Shop => shop;
        public bool IsIdle => State == VisitorState.Idle;
        public VisitorState State
        {
            get => state;
            set
            {
                state = value;
            }
        }


        public Commodity Commodity => commodity;
        private IFsm<Visitor> fsm;
        /// <summary>
        /// VisitorShopping uses this as the Lerp rate per second, so a larger value shortens every
        /// path segment.
        /// </summary>
        public float speed = Constant.GameConfig.VisitorShoppingMoveSpeed;
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            gameObject.SetActive(false);
            UpdateData(userData as VisitorData);
        }
        /// <summary>
        /// userData as VisitorData yields null for any other type, and the previous data is then
        /// kept.
        /// </summary>
        private void UpdateData(VisitorData data)
        {
            if (!data) return;
            game = data.game;
            currentMapNode = data.initMapNode;
            Data = data;
        }

        public void SetIdle()
        {
            State = VisitorState.Idle;
            Debug.Log("SetIdle");
        }

        private int showTimes = 0;
        /// <summary>
        /// Created once per visitor and reused by every FSM that OnShow creates for this entity.
        /// </summary>
        private readonly FsmState<Visitor>[] fsmStates = new FsmState<Visitor>[] {
              new VisitorAppear(),
              new VisitorIdle(),

              new VisitorShopping(),
              new VisitorWaitCommodity(),
              new VisitorLeave(),

              new VisitorDisappear(),
              };

        /// <summary>
        /// -1 means no emotion entity has been requested during this show; Reset sets it back.
        /// </summary>
        int emotionEntityId = -1;

        /// <summary>
        /// 先找商铺然后再路径规划
        /// </summary>
        /// <returns></returns>
        static MapNodeType[] shoppingNodeTypes = new MapNodeType[]
        {
            MapNodeType.Road,
            MapNodeType.Queue,
            //无行走行为，只负责读取routeNode上的routeId，然后获取商铺的寻路的商品Id
            MapNodeType.Shop
        };
        /// <summary>
        /// Picks a random shop and plans a path from the current node to its shopping point over
        /// Road, Queue and Shop nodes only. Returns null when there is no shop or no path, and
        /// leaves targetShop and walkPath unchanged in that case.
        /// </summary>
        public WalkPath GoShop()
        {
            var goalShop = game.GetRandomShop();
            if (goalShop == null) return null;
            LinkedList<MapNode> path = game.FindPath(this, currentMapNode, goalShop.ShoppingPoint.Point, shoppingNodeTypes);
            if (path == null || path.Count == 0)
            {
                return null;
            }
            else
            {
                //获得了随机的巡游路径
                targetShop = goalShop;
                walkPath = new WalkPath(path);
                return walkPath;
            }
        }

        /// <summary>
        /// Returns a new WalkPath around the leave path without storing it in the walkPath field.
        /// </summary>
        public WalkPath Leave()
        {
            var path = game.FindLeavePath(this);
            WalkPath walkPath = new WalkPath(path);
            return walkPath;
        }
        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);

            // The id guard requests the emotion entity only once per show, even though emotion
            // stays set on later frames.
            if (emotion != EmotionID.None)
            {
                //新状态：显示emotion，最高优先级
                if (emotionEntityId == -1)
                {
                    emotionEntityId = GameEntry.Entity.ShowEmotion(new EmotionData(this, Camera.main));
                }
            }
            // m_Emotion is set only once the emotion entity attaches in OnAttached. From then on
            // it mirrors emotion every frame, including a return to None.
            if (m_Emotion)
            {
                m_Emotion.emotionId = emotion;
            }
        }
        protected override void OnAttached(EntityLogic childEntity, Transform parentTransform, object userData)
        {
            base.OnAttached(childEntity, parentTransform, userData);
            if (childEntity is Food)
            {
                m_Food = (Food)childEntity;
            }
            if (childEntity is Emotion ec)
            {
                m_Emotion = ec;
            }
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            Reset();
            GameEntry.Fsm.DestroyFsm(fsm);

        }
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            UpdateData(userData as VisitorData);
            try
            {
                fsm = GameEntry.Fsm.CreateFsm(Entity.Id.ToString(), this, fsmStates);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

            fsm.Start<VisitorAppear>();
        }
        public void moveCharacter(Vector3 dir, float deltaTime, float spd)
        {
            // Transform.Translate defaults to local space, so passing Vector3.forward moves the
            // visitor along its own facing.
            transform.Translate(dir * spd * deltaTime);
        }

        /// <summary>
        /// 访客选择购买，订单交给商店处理
        /// </summary>
        public bool OrderCommodity(bool pay = false)
        {
            // A visitor keeps one order: a second call only logs and returns false, and a missing
            // target shop throws.
            if (buyOrder)
            {
                Log.Warning(Utility.Text.Format("[Visitor]Order failed. visitor has order already. visitor:{0}", Entity.Id));
                return false;
            }
            if (targetShop == null)
            {
                throw new Exception("targetShop is null!!");
            }
            buyOrder = targetShop.CreateOrder(this, pay);
            return true;
        }



        /// <summary>
        /// 购买完成后，在店员手上生成物品
        /// </summary>
        /// <returns>是否成功获取了意愿餐品</returns>
        public bool TakeCommodity()
        {
            // Returns true only when the shop hands over a commodity for this order; that
            // commodity's food entity is then shown.
            var commodity = targetShop.GetCommodity(this, buyOrder);
            if (commodity != null)
            {
                GameEntry.Entity.ShowFood(commodity.foodData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 收钱
        /// </summary>
        /// <param name="price"></param>
        public void Pay(Money price)
        {
            // Reports payment by raising AcceptCommoditySuccess on the FSM with the price as data,
            // then plays the pay sound.
            fsm.FireEvent(this, (int)EventId.AcceptCommoditySuccess, price);
            GameEntry.Sound.PlaySound(Constant.Sound.PayMoney);
        }

        /// <summary>
        /// Marks the existing order urgent; returns false when no order has been placed yet.
        /// </summary>
        public bool UrgentOrder()
        {
            if (buyOrder != null)
            {
                Log.Warning($"[UrgentOrder]visitor:{Entity.Id} orderId:{buyOrder.orderId} shop:{buyOrder.shopId}");
                buyOrder.SetUrgent();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears every per-visit reference so a later show starts from nothing. currentMapNode is
        /// set again by UpdateData or Appear.
        /// </summary>
        internal void Reset()
        {
            GameEntry.Entity.DetachChildEntities(Entity);
            m_Emotion = null;
            emotionEntityId = -1;
            emotion = EmotionID.None;
            buyOrder = null;
            targetShop = null;
            commodity = null;
            m_Food = null;
            currentMapNode = null;
        }

        internal void Appear()
        {
            currentMapNode = InitMapPosition;
        }

        public class WalkPath
        {
            LinkedList<MapNode> path;
            public LinkedList<MapNode> Path => path;

            public WalkPath(LinkedList<MapNode> p)
            {
                path = p;
            }
        }
    }
}
