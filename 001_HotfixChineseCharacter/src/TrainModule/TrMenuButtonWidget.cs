/*
 * Drives one tab button of a training menu, switching between a selected look (red backdrop,
 * loaded selected icon, red line tint) and the unselected look captured at startup. InitFinder
 * locates the button and three child images. Initialize reads the training type from the object's
 * name, records the default sprites, starts an async load of the selected icon and forwards clicks
 * to a callback set by the owner. Select and Unselect do nothing when the state already matches,
 * and sprites that arrive later are shown at once only if the button is already selected.
 */
using System;
using Hotfix.ChineseCharacter.R.Main.TrainModule;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrMenuButtonWidget : BaseWidget
    {
        /// <summary>
        /// Line tint when unselected; _redLineColor is the selected tint, and both use alpha 200.
        /// </summary>
        private readonly Color _whiteLineColor = new Color32(255, 255, 255, 200);
        private readonly Color _redLineColor = new Color32(254, 193, 125, 200);
        private SpriteRoomTrainingType _trainingType;

        private Sprite _selectedIcon;
        private Sprite _unselectedIcon;
        private Sprite _whiteBackSprite;
        private Sprite _redBackSprite;

        private bool _isSelected;
        private Action<GameObject, SpriteRoomTrainingType> _clickCallback;

        private Image _backImage;
        private Image _lineImage;
        private Image _iconImage;
        private Button _button;

        protected TrMenuButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // The object's name must parse as a SpriteRoomTrainingType member, because the
            // training type comes from it.
            _trainingType = ChineseCharacterUtility.GetEnumByString<SpriteRoomTrainingType>(transform.name);
            // Needs the images set by InitFinder; the sprites present now become the unselected
            // defaults that Unselect restores.
            _whiteBackSprite = _backImage.sprite;
            _unselectedIcon = _iconImage.sprite;
            SetSelectedIcon();
            
            _button.onClick.AddListener(OnButtonClick);
        }

        protected override void OnDispose()
        {
            if (gameObject == null) return;
            _button.onClick.RemoveAllListeners();
        }

        public void Select()
        {
            if (_isSelected) return;
            _isSelected = true;
            // A non-interactable button keeps the selected tab from raising its callback again,
            // and OnButtonClick checks the same flag.
            _button.interactable = false;
            if (_redBackSprite != null)
            {
                _backImage.sprite = _redBackSprite;
                _backImage.SetNativeSize();
            }

            // Moves the backdrop down 13 units while selected; Unselect puts it back at zero.
            _backImage.transform.localPosition = new Vector3(0, -13, 0);
            if (_selectedIcon != null)
            {
                _iconImage.sprite = _selectedIcon;
            }

            _lineImage.color = _redLineColor;
        }

        public void Unselect()
        {
            if (!_isSelected) return;
            _isSelected = false;
            _button.interactable = true;
            _backImage.sprite = _whiteBackSprite;
            _backImage.SetNativeSize();
            _backImage.transform.localPosition = Vector3.zero;
            _iconImage.sprite = _unselectedIcon;
            _lineImage.color = _whiteLineColor;
        }

        protected override void InitFinder()
        {
            _button = transform.GetComponent<Button>();
            _backImage = BaseView.FindObject("Back", transform).GetComponent<Image>();
            _lineImage = BaseView.FindObject("灯笼线", transform).GetComponent<Image>();
            _iconImage = BaseView.FindObject("标志", transform).GetComponent<Image>();
        }
        
        public void SetClickCallback(Action<GameObject, SpriteRoomTrainingType> callback)
        {
            _clickCallback = callback;
        }
        
        private void OnButtonClick()
        {
            if (!_button.interactable) return;
            _clickCallback?.Invoke(gameObject, _trainingType);
        }

        /// <summary>
        /// May run before or after Select: if the button is already selected, the new backdrop
        /// shows now, otherwise Select applies it later.
        /// </summary>
        public void SetRedBackSprite(Sprite redBackSprite)
        {
            _redBackSprite = redBackSprite;
            if (!_isSelected) return;
            _backImage.sprite = _redBackSprite;
            _backImage.SetNativeSize();
        }

        private async void SetSelectedIcon()
        {
            var icon = "trainmodule.seg/ui/exercisepageload/综合selected.png";
            var name = icon;
            // Takes the first asset path that contains the training type's name; if none matches,
            // the default path above is loaded.
            foreach (var path in trainmodule_seg.ui.exercisepageload.all)
            {
                if (!path.Contains(_trainingType.ToString())) continue;
                name = path;
                break;
            }

            var res = await AppCore.Res.LoadAsync<Sprite>(name, Token);
            // The widget may be disposed while the load is pending, so it stops before touching
            // it. The finish notification is still sent with the path even when the load returned
            // null.
            if (IsDisposed) return;
            AppCore.Facade.SendNotification("trainmodulecmds_exercise_page_load_finish", name);
            if (res == null) return;
            _selectedIcon = res.Result;
            // If the button was selected before the icon arrived, Select kept the old icon, so it
            // is swapped in here.
            if (_isSelected) _iconImage.sprite = _selectedIcon;
        }
    }
}
