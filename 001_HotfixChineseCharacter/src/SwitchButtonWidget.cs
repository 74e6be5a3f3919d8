using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 开关按钮 (parentcenter.seg/prefab/switchbutton.prefab): a click flips the state, shows it
    /// and reports the new state to the callback given in Init.
    /// </summary>
    public class SwitchButtonWidget : BaseWidget
    {
        public GameObject OnObj { get; private set; }
        public GameObject OffObj { get; private set; }
        public GameObject TagObj { get; private set; }
        public Image Background_Image { get; private set; }
        public Button Switch_Button { get; private set; }

        /// <summary>
        /// Background colours for the two states, used only when Init asks for colour toggling.
        /// </summary>
        private readonly Color _onColor = new Color32(106, 165, 95, 255);
        private readonly Color _offColor = new Color32(190, 190, 190, 255);

        private bool _isOn;
        private bool _toggleColor;
        private Action<bool> _onClick;

        public bool IsOn => _isOn;

        protected SwitchButtonWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Switch_Button = transform.GetComponent<Button>();
            Background_Image = transform.GetComponent<Image>();
            OnObj = BaseView.FindObject("开", transform);
            OffObj = BaseView.FindObject("关", transform);
            TagObj = BaseView.FindObject("Tag", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            Switch_Button.onClick.AddListener(OnClickSwitchBtn);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            Switch_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Sets the state without calling back. toggleColor makes the background follow the state;
        /// showTag shows the 开/关 tag.
        /// </summary>
        public void Init(bool isOn, bool toggleColor, bool showTag, Action<bool> onClick)
        {
            _toggleColor = toggleColor;
            _onClick = onClick;
            TagObj.SetActive(showTag);
            Reset(isOn);
        }

        /// <summary>
        /// Shows the given state without calling back.
        /// </summary>
        public void Reset(bool isOn)
        {
            _isOn = isOn;
            OnObj.SetActive(isOn);
            OffObj.SetActive(!isOn);
            if (_toggleColor && Background_Image != null)
            {
                Background_Image.color = isOn ? _onColor : _offColor;
            }
        }

        private void OnClickSwitchBtn()
        {
            Reset(!_isOn);
            _onClick?.Invoke(_isOn);
        }
    }
}
