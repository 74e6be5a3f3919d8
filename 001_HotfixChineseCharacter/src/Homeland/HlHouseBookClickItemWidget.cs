/*
 * Represents one clickable key area in the recipe book. It holds a name, a book data record and a
 * callback, all set by its owner, and reports itself through that callback when a press and
 * release land on it. ClickDown checks that interaction is allowed, records the press in
 * _isClicking and turns off the BoxCollider. ClickUp acts only when that flag is set and clears
 * it. It then re-enables the collider if the base check says to ignore the release, or otherwise
 * invokes the callback. After a callback, the collider stays disabled until ResetItem turns it
 * back on.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBookClickItemWidget : HlHouseNormalClickToolBaseWidget
    {
        /// <summary>
        /// 钥匙名称
        /// 能让孩子理解的成品菜 则为「成品菜」
        /// </summary>
        private string _foodName;
        private bool _isFinishFood;
        private BoxCollider _boxCollider;
        /// <summary>
        /// 点击区域的代理
        /// </summary>
        private HomelandProxy _homelandProxy;
        /// <summary>
        /// 数据
        /// </summary>
        private FinishFoodBookData _bookData;
        /// <summary>
        /// 回调
        /// </summary>
        private Action<HlHouseBookClickItemWidget> _clickCallback;
        /// <summary>
        /// Caches the BoxCollider on the same GameObject, which the click handlers toggle, and
        /// enables clicking through the base setter.
        /// </summary>
        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            SetIsCanClick(true);
        }

        public void SetIsFinishFood()
        {
            _isFinishFood = true;
        }


        /// <summary>
        /// 设置钥匙名称
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            _foodName = name;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public FinishFoodBookData GetBookData()
        {
            return _bookData;
        }
        /// <summary>
        /// 配置数据
        /// </summary>
        /// <param name="bookData"></param>
        public void SetBookData(FinishFoodBookData bookData)
        {
            _bookData = bookData;
        }


        /// <summary>
        /// 配置沐兰食谱点击回调
        /// </summary>
        /// <param name="clickCallback"></param>
        public void SetClickCallback(Action<HlHouseBookClickItemWidget> clickCallback)
        {
            _clickCallback = clickCallback;
        }
        /// <summary>
        /// 显示当前状态区域
        /// </summary>
        public void ShowItem()
        {
            gameObject.SetActive(true);
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// When the interactivity check fails, _isClicking is left unset, so the matching ClickUp
        /// is dropped as well.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (CheckIsCanInteractive() == false)
            {
                return;
            }
            base.ClickDown(data);
            _isClicking = true;
            // Only an ignored release in ClickUp or a call to ResetItem turns the collider back
            // on.
            _boxCollider.enabled = false;
        }

        protected override void ClickUp(PointerEventData data)
        {

            // A release with no recorded press, such as one whose press was blocked above, does
            // nothing.
            if (_isClicking == false)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);
            // An ignored release restores the collider so the area can be pressed again. An
            // accepted one leaves it disabled and passes this widget to the callback, which can
            // read GetBookData.
            if (CheckIsIgnoreClick(data.position))
            {
                _boxCollider.enabled = true;
                return;
            }
            // With no callback set, the click is consumed and the collider stays off.
            _clickCallback?.Invoke(this);
        }

        /// <summary>
        /// 重置点击
        /// </summary>
        public void ResetItem()
        {
            _boxCollider.enabled = true;
        }

        protected HlHouseBookClickItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
