/*
 * Drives a money-collecting vehicle through a finite state machine: it visits shops in index
 * order, takes money from each up to its remaining capacity, returns and deposits the load into
 * the game. OnShow resets its position, then creates the machine and starts it in the idle state;
 * OnHide destroys it, so each show runs a fresh machine. States call back into FindNextShop,
 * CollectMoney, Deposit and the movement helpers, sharing CurrentShopIndex and the carried Money.
 * Level, capacity, timing and turbo state come from MortgageManagerData.
 */
using GameFramework.Event;
using TMPro;
using UnityEngine;

using GameFramework.Fsm;
using UnityGameFramework.Runtime;
using DG.Tweening;
using TalteNor.Components;
using Object = UnityEngine.Object;

namespace Restaurant.Game
{
    public class MortgageManager : Entity
    {
        private IFsm<MortgageManager> fsm;

        /// <summary>
        /// The states registered with each new machine.
        /// </summary>
        private readonly FsmState<MortgageManager>[] MortgageManagerStates = new FsmState<MortgageManager>[]
        {
            new MortgageManagerStateIdle(),
            new MortgageManagerStateGoShop(),
            new MortgageManagerStateCollectMoney(),
            new MortgageManagerStateGoBack(),
            new MortgageManagerStateUnloadMoney(),
        };

        /// <summary>
        /// Fixed local start position applied on every show.
        /// </summary>
        internal static Vector3 InitPosition = new Vector3(47.35f, 5.2f, -33.90f);

        public MortgageManagerData Data { get; private set; }
        /// <summary>
        /// Money carried right now; Deposit empties it.
        /// </summary>
        public readonly Money Money = new Money();
        private TextMeshPro moneyText;
        private RollingMoney m_RollingMoney;
        public bool turbo => Data.turbo;

        private GameObject NormalSkin;
        private GameObject TurboSkin;

        internal Shop TargetShop;

        public Money Capacity => Data.Capacity;

        public Money AvailableCapacity => Capacity - Money;

        /// <summary>
        /// Turbo doubles the homeward speed from 18 to 36.
        /// </summary>
        public float GoHomeSpeed => turbo ? 18 * 2 : 18;

        /// <summary>
        /// Turbo halves these times; for example, a MoveTime of 4 becomes 2.
        /// </summary>
        public float MoveDurationPerShop => (Data.turbo ? Data.MoveTime / 2f : Data.MoveTime);
        public float CollectDuration => (Data.turbo ? Data.CollectTime / 2f : Data.CollectTime);

        public int Level => Data.Level;
        /// <summary>
        /// Full once carried money reaches capacity; for example, capacity 100 with 100 carried
        /// leaves 0 available.
        /// </summary>
        public bool IsFull => AvailableCapacity <= Money.Zero;


        private ShopGame game => Data.game;

        public void SetTurbo()
        {
            // Extends the turbo time and switches the visible skin to match.
            Data.AddTurboTime(Constant.GameConfig.MortgageTurboTime);
            UpdateTurboSkin();
        }


        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            Data = (MortgageManagerData)userData;
            
            // Wires the rolling counter to the label so that every value it displays goes to the
            // text, starting at zero.
            moneyText = GetComponentInChildren<TextMeshPro>();
            m_RollingMoney = GetComponent<RollingMoney>();
            m_RollingMoney.SetShowDelegate(UpdateMoneyText);
            m_RollingMoney.SetValue(Money.Zero);

            // The turbo and normal looks are two child objects found by name and toggled by
            // UpdateTurboSkin.
            NormalSkin = CachedTransform.Find("jingjirenfeichuan_blue").gameObject;
            TurboSkin = CachedTransform.Find("jingjirenfeichuan_yellow").gameObject;
        }

        private void UpdateMoneyText(string txt)
        {
            moneyText.text = txt;
        }


        /// <summary>
        /// 当前货车行进的位置（商店）
        /// 使用前务必设置初始自身位置
        /// 如果为-1 则为刚出场（可以进入第一个商店）
        /// </summary>
        public int CurrentShopIndex { get; private set; } = -1;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            UpdateTurboSkin();
            CachedTransform.localPosition = InitPosition;
            fsm = GameEntry.Fsm.CreateFsm(this, MortgageManagerStates);
            fsm.Start<MortgageManagerStateIdle>();
        }


        internal void ResetShopIndex()
        {
            CurrentShopIndex = -1;
            UpdateTurboSkin();
        }

        private void UpdateTurboSkin()
        {
            if (turbo)
            {
                NormalSkin.SetActive(false);
                TurboSkin.SetActive(true);
            }
            else
            {
                NormalSkin.SetActive(true);
                TurboSkin.SetActive(false);
            }
        }

        /// <summary>
        /// 查找下一个需要去的商店
        /// </summary>
        /// <param name="doAction">是否移动索引，若为真，CurrentShopIndex将指向返回的Shop的Index</param>
        /// <returns>返回下一个需要去的商店，无商店则返回NULL</returns>
        internal Shop FindNextShop(bool doAction = true)
        {
            // Scans the game's indexed buildings in their stored order and stops at the first
            // entry that is not a live Shop. Example: with CurrentShopIndex 2 and shops 0 to 3, it
            // returns shop 3 and, when doAction is true, sets the index to 3. When the index is
            // -1, the first shop is returned.
            foreach (var building in game.IndexBuildings)
            {
                if (building is not Shop) break;
                
                var shop = (Shop)building;
                if (!shop)break;
                
                var shopIndex = shop.shopIndex;
                // 找到第一个index比当前位置大的商店了
                if (CurrentShopIndex<= -1 || shopIndex > CurrentShopIndex)
                {
                    if (doAction) CurrentShopIndex = shopIndex;
                    
                    return shop;
                }
            }

            return null;
        }


        internal void CollectMoney()
        {
            // Money is requested from the shop at the current index, capped by the room left.
            var shop = game.GetShopByIndex(CurrentShopIndex);
            if (!shop)
            {
                Log.Warning("[MortgageManager] collect failed. shop not found:" + CurrentShopIndex);
                return;
            }

            var money = shop.DeliveryMoney(AvailableCapacity,CachedTransform.position,CollectDuration); 
            if (money <= Money.Zero)
            {
                return;
            }

            Money.Add(money);
            // Animates the display from its old value up to the new total.
            m_RollingMoney.ToValue(Money);
        }

        internal void Deposit()
        {
            game.AddMoney(Money);
            Money.Value = 0;
            // Snaps the display to zero without rolling.
            m_RollingMoney.SetValue(Money.Zero);
        }

        internal Tweener MoveTo(Vector3 pos,float duration)
        {
            Tweener tweener = CachedTransform.DOLocalMove(pos, duration);
            tweener.SetEase(Ease.InOutQuad);
            // The tween is kept alive after it finishes and is marked recyclable, so the caller
            // holds a reusable tweener.
            tweener.SetAutoKill(false);
            tweener.SetRecyclable(true);

            tweener.Play();
            
            return tweener;
        }
        
        internal Tweener MoveByPathInSpeed(Vector3 startPosition,Vector3[] path,float speed)
        {
            // Sums segment lengths from the start through each waypoint, and the duration is that
            // distance over speed. Start (0,0,0) with path (3,0,0),(3,4,0) gives 7, and a speed of
            // 14 gives 0.5 seconds.
            var totalDistance = 0f;
            for (int i = 0,c=path.Length; i < c; i++)
            {
                totalDistance += Vector3.Distance(startPosition, path[i]);
                startPosition = path[i];
            }

            return MoveByPath(path, totalDistance / speed);
        }
        internal Tweener MoveByPath(Vector3[] path,float duration)
        {
            global::DG.Tweening.Core.TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions> tweener = CachedTransform.DOLocalPath(path,duration);
            // Turns the body to face along the path, looking 0.01 of the path ahead.
            tweener.SetLookAt(0.01f);
            tweener.SetAutoKill(false);
            tweener.SetRecyclable(true);
            tweener.Play();
            return tweener;
        }
        
        private static Vector3[] GetWayPoints()
        {
            return new Vector3[]
            {
            };
        }

        public bool Upgrade(int lv)
        {
            // Pays the whole cost of jumping to lv at once. On success it sets the level and
            // raises an event with the number of levels gained; for example, going from 3 to 5
            // sends 2. If payment fails, the level is unchanged.
            var cost = GetUpgradeCost(lv);
            if (game.UseMoney(cost))
            {
                var fromLevel = Level;
                Data.SetLevel(lv);
                game.InvokeEvent(new ShopGame.UpgradeManagerEventArgs(game,lv - fromLevel));
                return true;
            }

            return false;
        }
        public MortgageManagerData GetLevelAttribute(int lv)
        {
            return Data.GetLevelData(lv);
        }
        public Money GetUpgradeCost(int toLv)
        {
            return Data.GetUpgradeCost(toLv);
        }
        /// <summary>
        /// Cost of the next single level.
        /// </summary>
        public Money UpgradeCost => GetUpgradeCost(Level+1);

        /// <summary>
        /// 钱能升级到的最高等级
        /// </summary>
        /// <param name="m">可以使用的钱</param>
        /// <returns></returns>
        public int GetMoneyMaxUpgradeLevel(Money m)
        {
            return Data.GetMoneyMaxUpgradeLevel(m);
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            // Paired with CreateFsm in OnShow.
            GameEntry.Fsm.DestroyFsm(fsm);
        }

        internal void Reset()
        {
            Data.SetLevel(1);
        }
    }


    /// <summary>
    /// Collects once on entry, then waits for the collect time before choosing the next state.
    /// </summary>
    public class MortgageManagerStateCollectMoney : FsmState<MortgageManager>
    {
        protected override void OnEnter(IFsm<MortgageManager> fsm)
        {
            base.OnEnter(fsm);
            fsm.Owner.CollectMoney();
        }

        protected override void OnUpdate(IFsm<MortgageManager> fsm, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(fsm, elapseSeconds, realElapseSeconds);
            var owner = fsm.Owner;
            // Once CollectDuration has passed since entering, it heads back if full and otherwise
            // moves on to the next shop.
            if (fsm.CurrentStateTime >= owner.CollectDuration)
            {
                if (owner.IsFull)
                {
                    ChangeState<MortgageManagerStateGoBack>(fsm);
                }
                else
                {
                    ChangeState<MortgageManagerStateGoShop>(fsm);
                }
            }
        }
    }
}
