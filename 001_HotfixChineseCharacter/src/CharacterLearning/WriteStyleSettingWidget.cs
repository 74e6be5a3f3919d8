/*
 * Lets the user choose between two writing styles, General and Free, with buttons, and tracks the
 * choice in WriteStyle. Init stores a style and repaints the buttons. A click runs CheckClick,
 * which accepts General for any logged-in account but Free only for a VIP, and sends
 * SHOW_SETTING_VIP when it rejects a click. An accepted click stores the new style and repaints
 * both buttons from the colour tables built in Initialize. The close button only sends
 * HIDE_SETTING_PANEL.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class WriteStyleSettingWidget : BaseWidget
    {
        private GameProxy _gameProxy;
        /// <summary>
        /// Each click handler sets these just before CheckClick reads them: General needs a login,
        /// Free needs VIP.
        /// </summary>
        private bool _isNeedLogin;
        private bool _isNeedVip;

        public int WriteStyle { get; private set; }

        /// <summary>
        /// Each pair holds the button image colour at index 0 and the title and info text colour at
        /// index 1. The G sets are for the general button and the F sets for the free one.
        /// </summary>
        private Color[] _selectedGColor;
        private Color[] _unselectedGColor;

        private Color[] _selectedFColor;
        private Color[] _unselectedFColor;

        public GameObject Close { get; private set; }

        public Button Close_Button { get; private set; }

        public GameObject GeneralWrite { get; private set; }

        public Button GeneralWrite_Button { get; private set; }

        public Image GeneralWrite_Image { get; private set; }

        public TextMeshProUGUI GeneralWrite_Text { get; private set; }

        public TextMeshProUGUI GeneralWrite_Info { get; private set; }

        public GameObject FreeWrite { get; private set; }

        public Button FreeWrite_Button { get; private set; }

        public Image FreeWrite_Image { get; private set; }

        public TextMeshProUGUI FreeWrite_Text { get; private set; }

        public TextMeshProUGUI FreeWrite_Info { get; private set; }

        public GameObject FreeWrite_Svip { get; private set; }

        public WriteStyleSettingWidget(Transform transform) : base(transform)
        {
        }

        protected WriteStyleSettingWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // These lookups must run before Initialize, which adds listeners to the buttons found
            // here.
            Close = BaseView.FindObject("关闭", transform);
            Close_Button = Close.GetComponent<Button>();
            GeneralWrite = BaseView.FindObject("箭头跟写", transform);
            GeneralWrite_Button = GeneralWrite.GetComponent<Button>();
            GeneralWrite_Image = GeneralWrite.GetComponent<Image>();
            GeneralWrite_Text = BaseView.FindObject("箭头跟写/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            GeneralWrite_Info = BaseView.FindObject("箭头跟写/Info", transform).GetComponent<TextMeshProUGUI>();
            FreeWrite = BaseView.FindObject("自由写", transform);
            FreeWrite_Button = FreeWrite.GetComponent<Button>();
            FreeWrite_Image = FreeWrite.GetComponent<Image>();
            FreeWrite_Text = BaseView.FindObject("自由写/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            FreeWrite_Info = BaseView.FindObject("自由写/Info", transform).GetComponent<TextMeshProUGUI>();
            FreeWrite_Svip = BaseView.FindObject("自由写/svip", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);

            Close_Button.onClick.AddListener(ClickClose);
            GeneralWrite_Button.onClick.AddListener(OnClickGeneralButton);
            FreeWrite_Button.onClick.AddListener(OnClickFreeButton);

            _selectedGColor = new Color[] { new Color(0.3568628f, 0.8862745f, 0.5176471f), new Color(1f, 1f, 1f) };
            _unselectedGColor = new Color[] { new Color(0.8784314f, 0.9803922f, 0.8941177f), new Color(0.5019608f, 0.8352941f, 0.5882353f) };
            _selectedFColor = new Color[] { new Color(0.2941177f, 0.7411765f, 1f), new Color(1f, 1f, 1f) };
            _unselectedFColor = new Color[] { new Color(0.8666667f, 0.9686275f, 1f), new Color(0.5137255f, 0.7882353f, 0.9098039f) };
        }

        protected override void OnDispose()
        {
            // Listeners are removed before the base disposal runs, and only while the game object
            // still exists.
            if (null != gameObject)
            {
                Close_Button.onClick.RemoveAllListeners();
                GeneralWrite_Button.onClick.RemoveAllListeners();
                FreeWrite_Button.onClick.RemoveAllListeners();
            }
            base.OnDispose();
        }

        private void ClickClose()
        {
            AppCore.Facade.SendNotification(LearningSettingCmds.HIDE_SETTING_PANEL);
        }

        public void ShowBar()
        {
            gameObject.SetActive(true);
        }

        public void HideBar()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// No access check runs here, so a stored Free style is shown as selected even for a
        /// non-VIP account.
        /// </summary>
        public void Init(int writeStyle)
        {
            WriteStyle = writeStyle;
            SetChooseType();
        }

        private void OnClickGeneralButton()
        {
            _isNeedLogin = true;
            _isNeedVip = false;
            // Clicking the current style again returns early and never reaches CheckClick.
            if (WriteStyle == (int)WritingType.General || !CheckClick())
                return;

            WriteStyle = (int)WritingType.General;
            SetChooseType();
        }

        private void OnClickFreeButton()
        {
            _isNeedLogin = true;
            _isNeedVip = true;
            if (WriteStyle == (int)WritingType.Free || !CheckClick())
                return;

            WriteStyle = (int)WritingType.Free;
            SetChooseType();
        }

        /// <summary>
        /// Example for a logged-in account that is not VIP. A General click has _isNeedVip false,
        /// so the login test returns true. A Free click has _isNeedVip true, so IsVip() fails,
        /// SHOW_SETTING_VIP is sent with true and the method returns false.
        /// </summary>
        private bool CheckClick()
        {
            if (_isNeedLogin)
            {
                if (_gameProxy.IsVip() || (_gameProxy.IsLoginAccount() && _isNeedVip == false))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            // The payload is true for a Free click and false for a General click, telling the
            // receiver which requirement failed.
            AppCore.Facade.SendNotification(LearningSettingCmds.SHOW_SETTING_VIP, _isNeedVip);
            return false;
        }

        private void SetChooseType()
        {
            // Any value other than General, including unknown values, paints the free button as
            // selected.
            var isGeneral = WriteStyle == (int)WritingType.General;
            SetGeneralButton(isGeneral);
            SetFreeButton(!isGeneral);
        }

        private void SetGeneralButton(bool isSelect)
        {
            if (isSelect)
            {
                GeneralWrite_Image.color = _selectedGColor[0];
                GeneralWrite_Text.color = _selectedGColor[1];
                GeneralWrite_Info.color = _selectedGColor[1];
            }
            else
            {
                GeneralWrite_Image.color = _unselectedGColor[0];
                GeneralWrite_Text.color = _unselectedGColor[1];
                GeneralWrite_Info.color = _unselectedGColor[1];
            }
        }
        private void SetFreeButton(bool isSelect)
        {
            if (isSelect)
            {
                FreeWrite_Image.color = _selectedFColor[0];
                FreeWrite_Text.color = _selectedFColor[1];
                FreeWrite_Info.color = _selectedFColor[1];
            }
            else
            {
                FreeWrite_Image.color = _unselectedFColor[0];
                FreeWrite_Text.color = _unselectedFColor[1];
                FreeWrite_Info.color = _unselectedFColor[1];
            }
            // The badge is shown in both the selected and the unselected state.
            FreeWrite_Svip.SetActive(true);
        }
    }
}
