/*
 * Builds one shopping bag widget under each child of the ShoppingBags object and registers the
 * area and the bag list on the supermarket proxy. Bags are filled from saved homeland data by
 * UpdateShoppingBag, or from a cart's goods by ShowBag. Two cursors wrap modulo 5:
 * _currentBagIndex picks the bag that receives goods and _currentShowBagIndex picks the slot made
 * visible, so at least five slots are needed. InitArea must run before the other methods, since it
 * creates both lists.
 */
using System.Collections.Generic;
using System.Linq;
using App.Main;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using ILRuntime.Redstone.UGUIProxies;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketOutSideArea : HlSupermarketAreaBaseWidget
    {
        private List<Transform> _shoppingBagList;
        private List<HlSuperMarketOutSideBag> _shoppingBagWidgetList;
        /// <summary>
        /// Next bag to receive goods, wrapping from 4 to 0.
        /// </summary>
        private int _currentBagIndex;
        /// <summary>
        /// Next slot to make visible. If that slot is already shown, it is cleared before reuse.
        /// </summary>
        private int _currentShowBagIndex;
        private HlSuperMarketProxy _superMarketProxy;
        
        protected HlSuperMarketOutSideArea(Transform transform) : base(transform){}

        /// <summary>
        /// Forwards the flag to every bag widget.
        /// </summary>
        public void SetIsCanInteractive(bool isCanClick)
        {
            for (int i = 0; i < _shoppingBagWidgetList.Count; i++)
            {
                _shoppingBagWidgetList[i].SetIsCanClick(isCanClick);
            }
        }
        public override UniTask InitArea(HlSuperMarketProxy.SuperMarketAreaType areaType,List<string> newShowUnlockTool, List<string> unlockTool)
        {
            // Fetched before LoadShoppingBags, which writes outSideBags onto this proxy.
            _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>(nameof(HlSuperMarketProxy));
            _shoppingBagList =new List<Transform>();
            _shoppingBagWidgetList=new List<HlSuperMarketOutSideBag>();
            var shoppingBag = BaseView.FindObject("ShoppingBags", transform).transform;
            for (int i = 0; i < shoppingBag.childCount; i++)
            {
                _shoppingBagList.Add(shoppingBag.GetChild(i));
            }
            // Bags exist before base.InitArea runs.
            LoadShoppingBags();
            _superMarketProxy.outSideArea = this;
            return base.InitArea(areaType,newShowUnlockTool, unlockTool);
        }

        private void LoadShoppingBags()
        {
            // The prefab is loaded once and copied under each slot transform.
            var bagRes= AppCore.Res.Load<GameObject>("homelandsupermarket.seg/prefab/cashier/shoppingbag.prefab");
            for (int i = 0; i < _shoppingBagList.Count; i++)
            {
                var obj= GameObject.Instantiate(bagRes.Result, _shoppingBagList[i]);
                var bag= AddWidget<HlSuperMarketOutSideBag>(obj.transform);
                bag.Init();
                _shoppingBagWidgetList.Add(bag);
            }
            _superMarketProxy.outSideBags = _shoppingBagWidgetList;
        }

        public void UpdateShoppingBag()
        {
           var bagList= AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy)).GetCandyOutBagData();
           // Keys are strings parsed to slot indices.
           if (bagList == null) return;
           var keys = bagList.Keys.ToList();
           for (int i = 0; i < bagList.Keys.Count; i++)
           {
               // An empty or null entry is skipped; each filled entry goes into the bag slot
               // its key names.
               if (bagList[keys[i]] == null || bagList[keys[i]].Count <= 0) continue;
               var slot = keys[i].ToInt();
               for (int j = 0; j < bagList[keys[i]].Count; j++)
               {
                   var obj = _superMarketProxy.CreateObject(bagList[keys[i]][j]);
                   _shoppingBagWidgetList[slot].UpdateShoppingGo(obj);
               }

               // Both cursors move to the slot after each filled entry, so the last entry
               // processed decides them. With only keys "0" and "2" filled, both end at 3, and
               // slot 4 wraps to 0.
               _currentBagIndex = (slot + 1) % 5;
               _shoppingBagList[slot].gameObject.SetActive(true);
               _currentShowBagIndex = (slot + 1) % 5;
           }
        }

        /// <summary>
        /// 展示购物袋(精灵挑选那边会用到)
        /// </summary>
        public void ShowBag(Transform carShopBag)
        {
            // Both cursors advance once per call, so they stay equal when they start equal, as
            // UpdateShoppingBag leaves them.
            UpdateOutShoppingBag(carShopBag);
            _shoppingBagList[_currentShowBagIndex].gameObject.SetActive(true);
            _currentShowBagIndex = (_currentShowBagIndex + 1) % 5;
        }

        /// <summary>
        /// 更新购物袋
        /// </summary>
        private void UpdateOutShoppingBag(Transform carShopBag)
        {
           var goodsList=carShopBag.childCount;
           // A slot that is already showing loses its old goods. A hidden slot is filled without
           // clearing.
           if (_shoppingBagList[_currentShowBagIndex].gameObject.activeSelf)
           {
               _shoppingBagWidgetList[_currentShowBagIndex].ClearGoods();
           }
            // Goes from the last child to the first because UpdateShoppingGo reparents each good
            // away from carShopBag. With 3 children it moves 2, 1 and then 0, so the indices still
            // to visit stay valid.
            for (int i = goodsList - 1; i >= 0; i--)
            {
                var shopGo= carShopBag.GetChild(i).gameObject;
                _shoppingBagWidgetList[_currentBagIndex].UpdateShoppingGo(shopGo);
            }
            _currentBagIndex=(_currentBagIndex+1)%5;
        }
        
        
    }
}
