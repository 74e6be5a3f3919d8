/*
 * Represents one arrow between cards in the pause progress strip. Initialize caches the arrow's
 * RectTransform and Image, and the parent strip then moves the arrow horizontally with SetPos and
 * recolors it with SetColor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter
{
    // Generate Id:2c880768-308d-46b5-825f-f40b82da1eb3

    public class PauseShowProgressArrowItemWidget : BaseWidget
    {
        protected PauseShowProgressArrowItemWidget(Transform trans) : base(trans) { }
        
        private RectTransform _rectTrans;
        private Image _img;
        
        protected override void Initialize()
        {
            base.Initialize();
            _rectTrans = transform.GetComponent<RectTransform>();
            _img= transform.GetComponent<Image>();
        }
        
        /// <summary>
        /// Only x changes. The y from the prefab is kept because anchoredPosition is copied, edited
        /// and written back as a struct.
        /// </summary>
        public void SetPos(float posX)
        {
            var tempPos = _rectTrans.anchoredPosition;
            tempPos.x = posX;
            _rectTrans.anchoredPosition = tempPos;
        }
        
        public void SetColor(Color color)
        {
            _img.color = color;
        }
    }
}
