/*
 * Represents one step card in the pause progress strip. Initialize reads four children by fixed
 * position: child 0 is the highlight object, child 1 the board image, child 2 the character image
 * and child 3 the picture. The prefab's child order must match this. The parent strip calls
 * SetPicture, SetColors, SetPictureColor, SetCurrent and SetPos to show whether the card is done,
 * current or still to come.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter
{
    // Generate Id:0ee0f3a5-c3b0-4107-8573-bc39ae0876c6

    public class PauseShowProgressStepItemWidget : BaseWidget
    {
        private RectTransform _rectTrans;
        private Image _picture;
        private Image _boardImg;
        private Image _characterImg;

        private GameObject _currentBoardObj;
        protected PauseShowProgressStepItemWidget(Transform trans) : base(trans) { }
        
        
        protected override void Initialize()
        {
            base.Initialize();
            _rectTrans = transform.GetComponent<RectTransform>();
            _currentBoardObj = transform.GetChild(0).gameObject;
            _boardImg = transform.GetChild(1).GetComponent<Image>();
            _characterImg = transform.GetChild(2).GetComponent<Image>();
            _picture = transform.GetChild(3).GetComponent<Image>();
        }

        public void SetPicture(Sprite sprite)
        {
            _picture.sprite = sprite;
        }

        public void SetPictureColor(Color color)
        {
            _picture.color = color;
        }

        /// <summary>
        /// A current card is scaled to 1.1 and shows its highlight child. Any other card is reset
        /// to scale 1 with the highlight hidden, so calling this on every card leaves only one
        /// enlarged.
        /// </summary>
        public void SetCurrent(bool isCurrent)
        {
            if (isCurrent)
            {
                transform.localScale = Vector3.one * 1.1f;
                _currentBoardObj.SetActive(true);
            }
            else
            {
                transform.localScale = Vector3.one;
                _currentBoardObj.SetActive(false);
            }
        }

        /// <summary>
        /// Only x changes. The card keeps its prefab y because the struct is copied, edited and
        /// assigned back.
        /// </summary>
        public void SetPos(float posX)
        {
            var tempPos = _rectTrans.anchoredPosition;
            tempPos.x = posX;
            _rectTrans.anchoredPosition = tempPos;
        }

        public void SetColors(Color boardColor, Color characterColor)
        {
            _boardImg.color = boardColor;
            _characterImg.color = characterColor;
        }
    }
}
