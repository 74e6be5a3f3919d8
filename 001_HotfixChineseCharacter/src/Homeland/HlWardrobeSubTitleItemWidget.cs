/*
 * Drives one subtitle bubble that shows a tool's display name. Init finds the text, the two
 * background rects and the highest allowed y, then hides the bubble. SetInfo looks up the display
 * name, widens the backgrounds to fit it, clamps the position, sets up the vertical flip, and pops
 * the bubble in by tweening its scale up from zero.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 装备名称多字幕脚本 Item
    /// </summary>
    public class HlWardrobeSubTitleItemWidget : HlSubTitleItemBaseWidget
    {
        // 对话框
        private RectTransform[] _imageRects;
        private RectTransform _rectTransform;
        private RectTransform _canvasRectTransform;
        private float _limitMaxY; // 限制点最高点

        protected HlWardrobeSubTitleItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Init()
        {
            _tmpText = transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
            _imageRects = new[]
            {
                transform.Find("Bg/Left").GetComponent<RectTransform>(),
                transform.Find("Bg/Right").GetComponent<RectTransform>(),
            };
            // _limitMaxY is computed once here. For example, a canvas max y of 540 and a bubble
            // height of 100 give 540 − 50 − 10 = 480.
            _rectTransform = transform.GetComponent<RectTransform>();
            // 在canvas坐标最大y值减去气泡高度
            _limitMaxY = AppCore.UI.UICanvas.GetComponent<RectTransform>().rect.max.y - (_rectTransform.rect.height / 2f) - 10;
            // The bubble stays hidden until SetInfo activates it.
            gameObject.SetActive(false);
        }

        private void LimitPosition(Vector3 targetPosition)
        {
            // Only the top edge is clamped, with x and the lower bound left as given; a target y
            // of 600 with a limit of 480 becomes 480.
            if (targetPosition.y > _limitMaxY)
            {
                targetPosition.y = _limitMaxY;
            }
            _rectTransform.anchoredPosition = targetPosition;
        }

        /// <summary>
        /// 设置UI信息
        /// </summary>
        /// <param name="name"> 泡泡 对话数据名称 </param>
        public void SetInfo(string name, Vector3 targetPosition, bool isAutoHidePop, bool isRotate)
        {
            isUsed = true;
            // Killing the pending auto-hide tween keeps an earlier timer from hiding the new
            // content.
            _autoHideTween?.Kill();
            toolName = name;
            // Names containing either marker get their display name from the holiday lookup; all
            // others use the wardrobe lookup.
            if (toolName.Contains("限定")|| toolName.Contains("游泳比赛"))
            {
                toolShowName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").HolidayToolGeShowName(name);
            }
            else
            {
                toolShowName = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").ToolGetWardrobeTooShowName(name);
            }
            // Zero scale before activation lets the tween at the end grow the bubble from nothing.
            transform.localScale = Vector3.zero;
            LimitPosition(targetPosition);
            gameObject.SetActive(true);
            _tmpText.text = toolShowName;
            for (int i = 0; i < _imageRects.Length; i++)
            {
                // Width is 27 per character plus 17, and height is fixed at 95; a 4-character name
                // gives 125 × 95.
                _imageRects[i].sizeDelta = new Vector2(toolShowName.Length * 27 + 17, 95);
            }

            Vector3 targetScale = Vector3.one;
            // 胡桃夹子
            if (isRotate)
            {
                // The text's y scale is made negative only if it is positive, so repeated calls
                // keep it flipped. With the bubble's y target at −1, the bubble is mirrored while
                // the twice-flipped text reads upright.
                var textScale = _tmpText.transform.localScale;
                if (textScale.y > 0)
                {
                    textScale.y *= -1;
                }
                _tmpText.transform.localScale = textScale;

                targetScale = Vector3.one;
                targetScale.y *= -1;
            }
            else
            {
                var textScale = _tmpText.transform.localScale;
                // Abs undoes any flip left over from an earlier rotated call.
                textScale.y = Mathf.Abs(textScale.y);
                _tmpText.transform.localScale = textScale;
            }

            // SetLink ties the tween to this gameObject, so it is killed if the object is
            // destroyed.
            transform.DOScale(targetScale, 0.125f).SetLink(gameObject);
            if (isAutoHidePop)
                StartAutoHide();
        }
    }
}
