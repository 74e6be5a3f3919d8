/*
 * Holds the vehicle being edited in the DIY workshop and the setters the area blocks use on it.
 * SetCurrentDiyVehicle supplies CurrentDiyVehicle, and each Set* method and SaveDecalData write
 * into that object, so they require it to be set first. SaveVehicleData hands the vehicle and the
 * new-car flag on by notice. GetPropShowOrder builds the display order of one prop type for a shop
 * list, and a registry keeps CancellationTokenSource entries addressed by list index.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;


namespace Hotfix.VehicleWorld
{
    public class DIYWorkshopProxy : BaseProxy
    {
        public new const string NAME = "DIYWorkshopProxy";
        /// <summary>
        /// DIYWorkshopBlock registers its scene area under this same string.
        /// </summary>
        public const string DIYWORKSHOPAREANAME = "DIYWorkShopArea";
        public enum WorkshopArea
        {
            组装区,
            工具区,
            装饰区,
            展示区,
            快速组装区
        }

        public enum UIItemState
        {
            未解锁,
            金币不足,
            金币足够未购买,
            已解锁,
            已购买,
            金币不足重新上锁
        }

        /// <summary>
        /// DIYWorkshopBlock sets this true when setup finishes and when texture saving completes,
        /// and false at teardown.
        /// </summary>
        public bool isBackToLastScene;
        /// <summary>
        /// Gates the handling of diyworkshopcmds_update_current_vehicle in DIYWorkshopBlock.
        /// </summary>
        public bool isUpdateVehicleData;
        /// <summary>
        /// Stored by SetCurrentDiyVehicle and forwarded by SaveVehicleData.
        /// </summary>
        public bool isAddNewCar;
        public bool isChangeShell;
        private MapItemProxy _mapItemProxy;
        private List<CancellationTokenSource> _cancellationTokenSourceList = new List<CancellationTokenSource>();

        /// <summary>
        /// The returned index is the list position at add time. TokenDispose clears the entry and
        /// only trims empty entries at the end, so indexes taken earlier keep pointing to their
        /// source.
        /// </summary>
        public (CancellationTokenSource, int) AddCancellationTokenSource()
        {
                CancellationTokenSource tempTokenSource = new CancellationTokenSource();
                int tempIndex = _cancellationTokenSourceList.Count;
                _cancellationTokenSourceList.Add(tempTokenSource);
                return (tempTokenSource, tempIndex);
        }

        /// <summary>
        /// Cancels, disposes and clears one entry. Example: [a,b,c] with TokenDispose(1) gives
        /// [a,null,c]; TokenDispose(2) then trims both trailing entries to [a], so the next add
        /// returns index 1.
        /// </summary>
        public void TokenDispose(int num)
        {
            // An out-of-range index does nothing, and an already cleared index only re-runs the
            // trim.
            if (num >= 0 && num < _cancellationTokenSourceList.Count)
            {
                _cancellationTokenSourceList[num]?.Cancel();
                _cancellationTokenSourceList[num]?.Dispose();
                _cancellationTokenSourceList[num] = null;
                while (_cancellationTokenSourceList.Count > 0 && _cancellationTokenSourceList[_cancellationTokenSourceList.Count - 1] == null)
                {
                    _cancellationTokenSourceList.RemoveAt(_cancellationTokenSourceList.Count - 1);
                }
            }
            
        }

        public void LinkToken()
        {

        }
        
        /// <summary>
        /// 当前操作的车辆DiyID
        /// </summary>
        public GameProxy.VehicleData CurrentDiyVehicle { get; private set; }
        public DIYWorkshopProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Fetched here, so GetPropShowOrder works only after registration.
            _mapItemProxy = AppCore.Facade.GetProxy<MapItemProxy>(MapItemProxy.NAME);
            isChangeShell = false;
        }
        
        public class UIItemData<T>
        {
            public T type;
            public bool isUnlock;
            public int cost;
            
            public UIItemData(T t, bool isUnlock = false, int coin = 0)
            {
                this.type = t;
                this.isUnlock = isUnlock;
                this.cost = coin;
            }
        }
        
        public class ToolItemInfo
        {
            public int type;
            public int lockInfo;
            public bool isHide = true;
            public Vector2 screenPos;
        }

        public class ToolItemLockInfo
        {
            public int info;
        }

        protected override void OnRemoved()
        {
        }

        public void SetCurrentDiyVehicle(GameProxy.VehicleData data, bool isNewCar)
        {

            isAddNewCar = isNewCar;
            
            CurrentDiyVehicle = data;
        }

        public void SetDIYVehicleType(LoadAssetsDataProxy.VehicleType type)
        {
            CurrentDiyVehicle.type = type;
        }
        
        public void SetDIYVehicleShell(int type)
        {
            CurrentDiyVehicle.shell = type;
        }
        
        public void SetDIYInstalledShellType(MapItemProxy.AllPropType shellType)
        {
            CurrentDiyVehicle.shellType = shellType;
        }
 
        public void SetDIYVehicleWheel(LoadAssetsDataProxy.WheelType type)
        {
            CurrentDiyVehicle.wheel = type;
        }

        public void SetDIYVehicleTool(LoadAssetsDataProxy.ToolType type)
        {
            CurrentDiyVehicle.tool = type;
        }
        
        public void SetDIYVehicleOtherPart(LoadAssetsDataProxy.OtherPartType type)
        {
            CurrentDiyVehicle.otherPart = type;
        }

        public void SaveDecalData(List<GameProxy.DecalInfo> carDecalDataList)
        {
            // The entries are copied into a new list, so later changes to the caller's list do not
            // alter the vehicle's decals; null stores an empty list.
            List<GameProxy.DecalInfo> tempInfoList = new List<GameProxy.DecalInfo>();
            if (carDecalDataList != null)
            {
                tempInfoList.AddRange(carDecalDataList);
            }
            CurrentDiyVehicle.decals = tempInfoList;
        }
        
        public void SaveVehicleData()
        {
            // The receiver gets the vehicle and isAddNewCar as arguments.
            SendNotification("appcmd_save_vehicle_data", CurrentDiyVehicle, this.isAddNewCar);
        }

        /// <summary>
        /// 获得queue的方式未排序的拥堵队列
        /// </summary>
        /// <param name="propType"> 要获得数据的类型 </param>
        public List<UIItemData<T>> GetPropShowOrder<T>(MapItemProxy.AllPropType propType)
        {
            // Owned props come first, marked unlocked at cost 0. Unowned props that have a coin
            // price follow in ascending price, interleaved with unowned zero-cost props.
            List<UIItemData<T>> waitingQueue = new List<UIItemData<T>>();

            //获得该类型所有值
            List<T> unSortQueue = Utility.GetEnumTypeValues<T>();
            //可用金币购买的道具及价格
            (List<T> propTyp,int[] propCost) coinBuyProps_tuple = _mapItemProxy.GetCoinBuyProp<T>(propType);
            //玩家拥有的道具
            List<T> userHadQueue = SaveDataProxy.GetProps<T>();
            //bump to front
            if (userHadQueue.Count > 0)
            {
                // Owned props are added in reverse order of the list returned by
                // SaveDataProxy.GetProps.
                for (int k = userHadQueue.Count - 1; k >= 0; k--)
                {
                    var item = new UIItemData<T>(userHadQueue[k],true,0);
                    waitingQueue.Add(item);
                }
            }

            List<UIItemData<T>> coinSortQueue = new List<UIItemData<T>>();
            List<UIItemData<T>> JunkCarSortQueue = new List<UIItemData<T>>();
            //分配付费不用费列表
            var noPayList = Utility.GetExpect(unSortQueue.ToArray(), userHadQueue.ToArray());
            // Each remaining value takes its price from the first matching coin-buy entry; values
            // with no match keep cost 0.
            for (int i = 0; i < noPayList.Count; i++)
            {
                var temp = noPayList[i];

                UIItemData<T>  unownedItem= new UIItemData<T>(temp, false, 0);
                for (int j = 0; j < coinBuyProps_tuple.propTyp.Count; j++)
                {
                    if (coinBuyProps_tuple.propTyp[j].Equals(temp))
                    {
                        unownedItem.cost = coinBuyProps_tuple.propCost[j];
                        break;
                    }
                }

                // A value whose listed price is 0 also lands in the zero-cost list.
                if (unownedItem.cost == 0)
                {
                    JunkCarSortQueue.Add(unownedItem);
                }
                else
                {
                    coinSortQueue.Add(unownedItem);
                }

            }
            //对CoinSort排序
            coinSortQueue.Sort((UIItemData<T> x, UIItemData<T> y) => { return x.cost.CompareTo(y.cost); });
            //排队站位交替 Q1 part

            int k1 = 0;
            // Even steps take the cheapest priced item and odd steps take a zero-cost one.
            // Example: prices [50,100,200] and zero-cost [A,B] give 50, A, 100, B, 200. List.Sort
            // is not stable, so equal prices may swap. Zero-cost items left once priced ones run
            // out are appended after the loop.
            while (coinSortQueue.Count > 0)
            {
                
                if (k1 % 2 == 0)
                {
                    waitingQueue.Add(coinSortQueue[0]);
                    coinSortQueue.RemoveAt(0);
                }
                else
                {
                    // With no zero-cost item left, the odd step is skipped, so the remaining
                    // priced items follow each other.
                    if (JunkCarSortQueue.Count <= 0) { k1++; continue;}
                    waitingQueue.Add(JunkCarSortQueue[0]);
                    JunkCarSortQueue.RemoveAt(0);
                }
                k1++;
            }
            
            //Q2 part
            if(JunkCarSortQueue.Count > 0)
                waitingQueue.AddRange(JunkCarSortQueue);

            return waitingQueue;
        }
    }
}
