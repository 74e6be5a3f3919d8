/*
 * A grade tab button that works out its GradeType from its GameObject's name and reports clicks to
 * the callback given in Init. Select and Unselect toggle a highlight object, the title tint and
 * interactability. A selected button is non-interactable, so clicking the current tab never
 * reaches the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WtTitleTypeButtonWidget: BaseWidget
    {
        public GradeType gradeType;
        
        private bool _isSelected;

        private Action<GradeType> _clickCallback;

        private GameObject _selectedObj;

        private Button _typeButton;

        private Image _title;

        protected override void OnDispose()
        {
            if(gameObject == null) return;
            _typeButton.onClick.RemoveAllListeners();
        }

        public void Init(Action<GradeType> callback)
        {
            // Walks the enum from 识字启蒙 to 识字拓展 inclusive and keeps the first value whose name
            // occurs in the transform name; with no match, gradeType keeps its previous value.
            for (var grade = GradeType.识字启蒙; grade <= GradeType.识字拓展; grade++)
                if (transform.name.Contains(grade.ToString()))
                {
                    gradeType = grade;
                    break;
                }
            _typeButton.onClick.AddListener(ButtonOnClick);
            _clickCallback = callback;
        }

        private void ButtonOnClick()
        {
            if (!_typeButton.interactable) return;
            _clickCallback?.Invoke(gradeType);
        }

        public void Select()
        {
            // Select and Unselect both return early when already in the target state, so repeated
            // calls change nothing.
            if (_isSelected) return;
            _isSelected = true;
            _typeButton.interactable = false;
            _selectedObj.SetActive(true);
            _title.color = Color.white;
        }
        
        public void Unselect()
        {
            if(!_isSelected) return;
            _isSelected = false;
            _typeButton.interactable = true;
            _selectedObj.SetActive(false);
            _title.color = new Color32(143, 184, 146, 255);
        }

        protected WtTitleTypeButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _selectedObj = BaseView.FindObject("当前", transform);
            _typeButton = transform.GetComponent<Button>();
            _title = BaseView.FindObject("TextImage", transform).GetComponent<Image>();
        }
    }
}
