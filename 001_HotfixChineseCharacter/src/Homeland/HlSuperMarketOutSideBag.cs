/*
 * A single shopping bag that takes goods from elsewhere, hides them inside itself and records
 * their names. Each tap squashes the bag and briefly pops out one good with a tool pop. Init must
 * come first, because it creates the lists, the collider and the pointer handlers. Each tap starts
 * a coroutine that keeps _isCanClick false while it runs. ClearGoods cancels that coroutine,
 * re-enables taps and destroys the goods.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketOutSideBag:BaseWidget
    {
        private List<GameObject> _shoppingList;
        /// <summary>
        /// Item names kept in step with _shoppingList. Goods whose names contain 棒棒糖 carry a
        /// suffix.
        /// </summary>
        public List<string> _shoppingStrList;
        private UGUIEventHandleData _clickDownData;
        private UGUIEventHandleData _clickUpData;
        /// <summary>
        /// Handle of the running tap coroutine, kept so it can be removed.
        /// </summary>
        private CoroutineID _showClickActionCor;
        private HlSuperMarketProxy _superMarketProxy;
        private bool _isCanClick=true;

        protected HlSuperMarketOutSideBag(Transform trans) : base(trans)
        {
        }

        public void Init()
        {
            _shoppingList = new List<GameObject>();
            _shoppingStrList=new List<string>();
            _clickDownData = new UGUIEventHandleData(UGUIEventName.PointerDown, ClickDown);
            _clickUpData = new UGUIEventHandleData(UGUIEventName.PointerUp, ClickUp);
            _superMarketProxy=AppCore.Facade.GetProxy<HlSuperMarketProxy>(nameof(HlSuperMarketProxy));
            // The collider gives the bag something for pointer events to hit.
            gameObject.AddComponent<BoxCollider>();
            gameObject.HandleUGUIEvent(_clickDownData);
            gameObject.HandleUGUIEvent(_clickUpData);
        }

        public void SetIsCanClick(bool isCanClick)
        {
            _isCanClick = isCanClick;
        }
        /// <summary>
        /// Each good is hidden, placed at the bag's origin with zero rotation, and loses collider
        /// input, so only the bag takes taps.
        /// </summary>
        public void UpdateShoppingGo(GameObject go)
        {
            go.SetActive(false);
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles=Vector3.zero;
           var box= go.GetComponent<BoxCollider>();
           if (null == box) XPI.Log.Error("拿不到box,有问题!!!!!!!!");
           box.enabled = false;
            _shoppingList.Add(go);
            // The suffix depends on child count: 3 children give "_2", 4 give "_1", and any other
            // count gives "_3". The return keeps the name from also being added without a suffix.
            if (go.transform.name.Contains("棒棒糖"))
            {
                //无法更改配置,超市布放位置和装袋位置不同,只能特殊判断这种名称添加
                var sonCount = go.transform.childCount;
                string suffix = null;
                switch (sonCount)
                {
                    case 3:
                        suffix = "_2";
                        break;
                    case 4:
                        suffix = "_1";
                        break;
                    default:
                        suffix = "_3";
                        break;
                }
                _shoppingStrList.Add(go.transform.name+suffix);
                return;
            }
            _shoppingStrList.Add(go.transform.name);
        }

        public void ClearGoods()
        {
            // Cancelling a running action has to restore _isCanClick, because the coroutine would
            // otherwise leave it false.
            if (_showClickActionCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_showClickActionCor);
                _showClickActionCor = null;
                _isCanClick = true;
            }
            _shoppingStrList.Clear();
            for (int i = 0; i < _shoppingList.Count; i++)
            {
                // Goods are destroyed at once, so the bag can be refilled in the same frame.
                GameObject.DestroyImmediate(_shoppingList[i]);
            }
            _shoppingList.Clear();
            // Reset so the next tap shows index 1, or index 0 when there is one good.
            _lastNum = 0;
        }

        private void ClickDown(PointerEventData data)
        {
        }

        private void ClickUp(PointerEventData data)
        {
            // Taps are ignored while an action runs or after SetIsCanClick(false).
            if (!_isCanClick)
            {
                return;
            }
            // Any older coroutine is removed before a new one starts.
            if (_showClickActionCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_showClickActionCor);
                _showClickActionCor = null;
            }
            _showClickActionCor = SGlobal.CurrentScene.Coroutine.Add(
                SGlobal.CurrentScene, ShowClickAction());
        }

        /// <summary>
        /// Index of the good shown by the last tap.
        /// </summary>
        private int _lastNum;

        /// <summary>
        /// Squashes the bag, then cycles through goods one tap at a time: with 3 goods, the indices
        /// go 1, 2, 0, 1 and so on. An empty bag only squashes.
        /// </summary>
        private IEnumerator ShowClickAction()
        {
            _isCanClick = false;
            // Earlier bag tweens are stopped so the 0.3 s squash and the delayed OutBack return
            // start cleanly.
            transform.DOKill();
            transform.DOScale(new Vector3(0.8f, 1.3f, 1f), 0.3f).SetLink(gameObject);
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f).SetLink(gameObject);
            if (_shoppingList.Count == 0)
            {
                _isCanClick = true;
                yield break;
            }
            _lastNum = (_lastNum+1) % _shoppingList.Count;
            // A destroyed good compares equal to null under Unity's equality, and then the tap
            // only squashes the bag.
            if (null == _shoppingList[_lastNum])
            {
                //这边被删了
                _isCanClick = true;
                yield break;
            }
            Transform shopGo =_shoppingList[_lastNum].transform;
            shopGo.DOKill();
            shopGo.gameObject.SetActive(true);
            shopGo.GetChild(0).gameObject.SetActive(true);
            // Grows from zero to 1.2 in 0.2 s while rising to world y 0.8 in 0.3 s.
            shopGo.localScale=Vector3.zero;
            shopGo.DOScale(1.2f, 0.2f).SetLink(shopGo.gameObject);
            shopGo.DOMoveY(0.8f, 0.3f).SetLink(shopGo.gameObject);
            yield return Coro.Wait(0.3f);
            // By now the scale is 1.2, so the pop sits 0.6 above the good and 0.2 to its left.
            _superMarketProxy.ShowToolPop(shopGo.transform.name, shopGo.position+new Vector3(-0.2f,shopGo.localScale.x/2f,0), true,true,false,1f);
            yield return Coro.Wait(1.5f);
            shopGo.DOMoveY(0f, 0.3f).SetLink(shopGo.gameObject);
            shopGo.DOScale(0f, 0.2f).SetLink(shopGo.gameObject);
            yield return Coro.Wait(0.6f);
            // Re-enabled about 2.4 s after the tap, once the good has dropped back and shrunk to
            // zero.
            _isCanClick = true;
        }
        
        /// <summary>
        /// Removes the pointer handlers added in Init.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUGUIEvent(_clickDownData);
            gameObject.UnHandleUGUIEvent(_clickUpData);
        }
    }
}
