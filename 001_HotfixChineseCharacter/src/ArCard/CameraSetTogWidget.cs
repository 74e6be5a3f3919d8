/*
 * A selectable entry for a list of options. It carries an index, shows its checkmark, and tints
 * its Info text with the select color when chosen or the default color otherwise. Taps are
 * forwarded to the owner's callback. The widget never marks itself chosen, so the owner must call
 * SetState to move the selection.
 */
using Babybus.Evo.Gestures;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class CameraSetTogWidget : BaseWidget
    {
        private readonly Color32 _defaultColor = new Color32(151, 157, 189, 255);
        private readonly Color32 _selectColor = new Color32(100, 198, 85, 255);

        private int _index;

        private Action<CameraSetTogWidget> _onClickCallback;

        private bool _isChoose;

        public int Index => _index;

        private GameObject _checkmark;

        private GameObject _info;

        private TextMeshProUGUI _textMeshProUGUI;

        protected CameraSetTogWidget(Transform trans) : base(trans) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _checkmark = BaseView.FindObject("Background/Checkmark", transform);
            _info = BaseView.FindObject("Info", transform);
            // The Info child must carry a TextMeshProUGUI; SetState writes its color on every
            // call, starting from Init.
            _textMeshProUGUI = _info.GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.OnClick(OnClick);
        }

        /// <summary>
        /// Init always resets the entry to unchosen, so callers select one entry afterwards with
        /// SetState(true).
        /// </summary>
        public void Init(int index, Action<CameraSetTogWidget> action)
        {
            _index = index;
            _onClickCallback = action;
            SetState(false);
        }

        /// <summary>
        /// A tap on the entry that is already chosen is dropped, so re-tapping the current choice
        /// never reaches the owner's callback again.
        /// </summary>
        private void OnClick()
        {
            if (_isChoose)
            {
                return;
            }

            _onClickCallback?.Invoke(this);
        }

        public void SetState(bool isChoose)
        {
            _isChoose = isChoose;
            _checkmark.SetActive(isChoose);
            _textMeshProUGUI.color = isChoose ? _selectColor : _defaultColor;
        }
    }
}
