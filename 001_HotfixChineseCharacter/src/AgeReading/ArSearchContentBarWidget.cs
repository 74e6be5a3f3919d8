/*
 * Sizes a horizontally scrolling bar of items and decides whether it should scroll. InitFinder
 * caches the bar's own RectTransform and ScrollRect and the content under Mask/内容, which
 * InitBarState then needs. InitBarState gives the bar and its mask the caller's width and writes
 * the padding and spacing fields into the content's HorizontalLayoutGroup. UpdateBarRectTrans
 * compares the padded content width with the bar width to switch scrolling on or off.
 */
using UnityEngine;
using UnityEngine.UI;



namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArSearchContentBarWidget : ArOptionBarBaseWidget
    {
        /// <summary>
        /// Used as both the left and the right padding of the content's layout group.
        /// </summary>
        protected int _itemLeftSpacing = 50;
        protected int _itemSpacing = 50;
        /// <summary>
        /// Starting content width, which UpdateBarRectTrans pads and applies to the content.
        /// </summary>
        protected float _tempMoveContentWidth = 80f;

        protected RectTransform _barRectTrans;
        protected ScrollRect _barScroll;
        protected RectTransform _moveContent;

        /// <summary>
        /// 界面初始化时候 设置比例
        /// </summary>
        /// <param name="sizeDelta"></param>
        public virtual void InitBarState(Vector2 sizeDelta)
        {
            // Only the width comes from the caller; the bar keeps its own height.
            _barRectTrans.sizeDelta = new Vector2(sizeDelta.x, _barRectTrans.sizeDelta.y);

            var  maskRectTrans = FindObject("Mask", transform).GetComponent<RectTransform>();
            maskRectTrans.sizeDelta = _barRectTrans.sizeDelta;
            maskRectTrans.anchoredPosition = Vector2.zero;
            var horizontalLayout = _moveContent.GetComponent<HorizontalLayoutGroup>();
            horizontalLayout.padding.left = _itemLeftSpacing;
            horizontalLayout.padding.right = _itemLeftSpacing;
            horizontalLayout.spacing = _itemSpacing;
        }

        /// <summary>
        /// 更新滚动Rect的比例设置
        /// </summary>
        protected virtual void UpdateBarRectTrans()
        {
            // Adds three times the left spacing, e.g. 80 + 3 × 50 = 230 for the content width.
            _tempMoveContentWidth += _itemLeftSpacing;
            _tempMoveContentWidth += _itemLeftSpacing;
            _tempMoveContentWidth += _itemLeftSpacing;
            _moveContent.sizeDelta = new Vector2(_tempMoveContentWidth, _moveContent.sizeDelta.y);
            // If the content is wider than the bar, scrolling is enabled and snapped to the left
            // end. Otherwise scrolling is off and the content x is set to half its width, e.g. 230
            // → 115.
            if (_moveContent.sizeDelta.x > _barRectTrans.sizeDelta.x)
            {
                _barScroll.enabled = true;
                _barScroll.horizontalNormalizedPosition = 0;
            }
            else
            {
                _barScroll.enabled = false;
                _moveContent.anchoredPosition = new Vector2(0.5f * _moveContent.sizeDelta.x, _moveContent.anchoredPosition.y);

            }
        }

        public virtual void ShowBar()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideBar()
        {
            gameObject.SetActive(false);
        }

        protected ArSearchContentBarWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _barRectTrans = transform.GetComponent<RectTransform>();
            _barScroll = transform.GetComponent<ScrollRect>();
            _moveContent = FindObject("Mask/内容", transform).GetComponent<RectTransform>();
        }


    }
}
