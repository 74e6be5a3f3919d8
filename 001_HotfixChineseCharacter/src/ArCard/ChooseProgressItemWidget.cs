/*
 * One cell of a progress row. Its Image color marks whether the cell is filled, and the 特效 child
 * holds an effect. Only ShowAddProgress turns that effect on. ClearItem and SetItemState both hide
 * it, so cells restored without animation stay still.
 */
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ChooseProgressItemWidget : BaseWidget
    {
        private readonly Color32 _defaultColor = new Color32(243, 242, 237, 255);
        private readonly Color32 _selectedColor = new Color32(255, 199, 73, 255);

        public bool IsSelected => _isSelected;

        private bool _isSelected;

        private Image _selfImage;

        private GameObject _effectObj;

        protected ChooseProgressItemWidget(Transform trans) : base(trans) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _selfImage = transform.GetComponent<Image>();
            _effectObj = BaseView.FindObject("特效",transform);
        }

        public void ClearItem() 
        {
            _selfImage.color = _defaultColor;
            _isSelected = false;
            _effectObj.SetActive(false);
        }

        /// <summary>
        /// SetItemState(false) leaves the cell in the same state as ClearItem; SetItemState(true)
        /// fills it without playing the effect.
        /// </summary>
        public void SetItemState(bool isSelect) 
        {
            _isSelected = isSelect;
            _selfImage.color = isSelect ? _selectedColor : _defaultColor;
            _effectObj.SetActive(false);
        }

        public void ShowAddProgress()
        {
            //播放特效
            _effectObj.SetActive(true);
            _isSelected = true;
            _selfImage.color = _selectedColor;
        }
    }
}
