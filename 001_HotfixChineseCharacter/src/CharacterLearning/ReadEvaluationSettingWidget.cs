/*
 * Shows three reading-evaluation levels as buttons and tracks the chosen one in EvaluationLevel.
 * Init stores a level and repaints the buttons. Each click must first pass CheckClick, which
 * allows the change only for a VIP account and otherwise sends SHOW_SETTING_VIP; an allowed click
 * stores the new level and repaints. Repainting gives the selected button its selected colours and
 * decoration, and the other two their unselected ones. The close button only sends
 * HIDE_SETTING_PANEL, and the caller reads the chosen level from EvaluationLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning 
{
    public class ReadEvaluationSettingWidget : BaseWidget 
    {
        /// <summary>
        /// Fetched in Initialize; CheckClick queries it for VIP and login state.
        /// </summary>
        private GameProxy _gameProxy;
        /// <summary>
        /// Each click handler sets both flags just before CheckClick reads them, so they carry no
        /// state from one click to the next.
        /// </summary>
        private bool _isNeedLogin;
        private bool _isNeedVip;

        /// <summary>
        /// Stored as an int. The click handlers store (int)AsrLevel values, while SetChooseType
        /// compares against the literals 0, 1 and 2.
        /// </summary>
        public int EvaluationLevel { get; private set; }

        /// <summary>
        /// Each pair holds two colours: index 0 paints the button image and index 1 paints both its
        /// title and info texts. The s and uns prefixes pick the selected and unselected sets.
        /// </summary>
        private Color[] _sLooseColor;
        private Color[] _unsLooseColor;

        private Color[] _sStandardColor;
        private Color[] _unsStandardColor;

        private Color[] _sStrictColor;
        private Color[] _unsStrictColor;

        public GameObject Close { get; private set; }

        public Button Close_Button { get; private set; }

        public GameObject Loose { get; private set; }

        public Button Loose_Button { get; private set; }

        public Image Loose_Image { get; private set; }

        public TextMeshProUGUI Loose_Text { get; private set; }

        public TextMeshProUGUI Loose_Info { get; private set; }

        public GameObject Loose_SelectDeraction { get; private set; }

        public GameObject Standard { get; private set; }

        public Button Standard_Button { get; private set; }

        public Image Standard_Image { get; private set; }

        public TextMeshProUGUI Standard_Text { get; private set; }

        public TextMeshProUGUI Standard_Info { get; private set; }

        public GameObject Standard_SelectDeraction { get; private set; }

        public GameObject Standard_Svip { get; private set; }

        public GameObject Strict { get; private set; }

        public Button Strict_Button { get; private set; }

        public Image Strict_Image { get; private set; }

        public TextMeshProUGUI Strict_Text { get; private set; }

        public TextMeshProUGUI Strict_Info { get; private set; }

        public GameObject Strict_Svip { get; private set; }

        public GameObject Strict_SelectDeraction { get; private set; }

        public ReadEvaluationSettingWidget(Transform transform) : base(transform)
        {
        }

        protected ReadEvaluationSettingWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Components are found by path under this widget's transform. Initialize adds
            // listeners to these buttons, so InitFinder has to run first.
            Close = BaseView.FindObject("关闭", transform);
            Close_Button = Close.GetComponent<Button>();
            Loose = BaseView.FindObject("宽松", transform);
            Loose_Button = Loose.GetComponent<Button>();
            Loose_Image = Loose.GetComponent<Image>();
            Loose_Text = BaseView.FindObject("宽松/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            Loose_Info = BaseView.FindObject("宽松/Info", transform).GetComponent<TextMeshProUGUI>();
            Loose_SelectDeraction = BaseView.FindObject("宽松/选中装饰", transform);
            Standard = BaseView.FindObject("标准", transform);
            Standard_Button = Standard.GetComponent<Button>();
            Standard_Image = Standard.GetComponent<Image>();
            Standard_Text = BaseView.FindObject("标准/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            Standard_Info = BaseView.FindObject("标准/Info", transform).GetComponent<TextMeshProUGUI>();
            Standard_SelectDeraction = BaseView.FindObject("标准/选中装饰", transform);
            Standard_Svip = BaseView.FindObject("标准/svip", transform);
            Strict = BaseView.FindObject("严格", transform);
            Strict_Button = Strict.GetComponent<Button>();
            Strict_Image = Strict.GetComponent<Image>();
            Strict_Text = BaseView.FindObject("严格/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            Strict_Info = BaseView.FindObject("严格/Info", transform).GetComponent<TextMeshProUGUI>();
            Strict_Svip = BaseView.FindObject("严格/svip", transform);
            Strict_SelectDeraction = BaseView.FindObject("严格/选中装饰", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The colour tables are built here, so a repaint before Initialize would index null
            // arrays.
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);

            Close_Button.onClick.AddListener(ClickClose);
            Loose_Button.onClick.AddListener(OnClickLooseButton);
            Standard_Button.onClick.AddListener(OnClickStandardButton);
            Strict_Button.onClick.AddListener(OnClickStrictButton);

            _sLooseColor = new Color[] { new Color(0.3568628f, 0.8862745f, 0.5176471f), new Color(1f, 1f, 1f) };
            _unsLooseColor = new Color[] { new Color(0.8784314f, 0.9803922f, 0.8941177f), new Color(0.5019608f, 0.8352941f, 0.5882353f) };
            _sStandardColor = new Color[] { new Color(0.2941177f, 0.7411765f, 1f), new Color(1f, 1f, 1f) };
            _unsStandardColor = new Color[] { new Color(0.8666667f, 0.9686275f, 1f), new Color(0.5137255f, 0.7882353f, 0.9098039f) };
            _sStrictColor = new Color[] { new Color(1f, 0.4666667f, 0.5568628f), new Color(1f, 1f, 1f) };
            _unsStrictColor = new Color[] { new Color(0.9921569f, 0.9294118f, 0.9725491f), new Color(0.9490197f, 0.6745098f, 0.6941177f) };
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Listener removal is skipped when the game object no longer exists.
            if (null != gameObject)
            {
                Close_Button.onClick.RemoveAllListeners();
                Loose_Button.onClick.RemoveAllListeners();
                Standard_Button.onClick.RemoveAllListeners();
                Strict_Button.onClick.RemoveAllListeners();
            }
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
        /// Sets the level without the VIP check, so a level passed in here is shown even for a
        /// non-VIP account.
        /// </summary>
        public void Init(int readingLevel)
        {
            EvaluationLevel = readingLevel;
            SetChooseType(EvaluationLevel);
        }

        private void OnClickLooseButton()
        {
            _isNeedLogin = true;
            _isNeedVip = true;
            // Clicking the level that is already chosen returns before CheckClick, so it never
            // sends the VIP notification. Example: with Standard chosen, tapping Standard does
            // nothing; tapping Strict as a non-VIP sends the notification and the level stays
            // Standard.
            if (EvaluationLevel == (int)AsrLevel.Loose || !CheckClick())
                return;

            EvaluationLevel = (int)AsrLevel.Loose;
            SetChooseType(EvaluationLevel);
        }

        private void OnClickStandardButton()
        {
            _isNeedLogin = true;
            _isNeedVip = true;
            if (EvaluationLevel == (int)AsrLevel.Standard || !CheckClick())
                return;

            EvaluationLevel = (int)AsrLevel.Standard;
            SetChooseType(EvaluationLevel);
        }

        private void OnClickStrictButton()
        {
            _isNeedLogin = true;
            _isNeedVip = true;
            if (EvaluationLevel == (int)AsrLevel.Strict || !CheckClick())
                return;

            EvaluationLevel = (int)AsrLevel.Strict;
            SetChooseType(EvaluationLevel);
        }

        /// <summary>
        /// Every handler here sets both _isNeedLogin and _isNeedVip to true, so only IsVip() lets a
        /// click through; the login-only branch requires _isNeedVip to be false. The shown handlers
        /// never reach the else branch that returns true.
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

            // The payload tells the receiver whether VIP, rather than just a login, was required.
            AppCore.Facade.SendNotification(LearningSettingCmds.SHOW_SETTING_VIP, _isNeedVip);
            return false;
        }

        private void SetChooseType(int type)
        {
            // Values outside 0 to 2 hit default and return without repainting, which leaves the
            // previous look in place.
            switch (type)
            {
                case 0:
                    {
                        SetLooseButton(true);
                        SetStandardButton(false);
                        SetStrictButton(false);
                    }
                    break;
                case 1:
                    {
                        SetLooseButton(false);
                        SetStandardButton(true);
                        SetStrictButton(false);
                    }
                    break;
                case 2:
                    {
                        SetLooseButton(false);
                        SetStandardButton(false);
                        SetStrictButton(true);
                    }
                    break;
                default:
                    return;
            }
        }

        private void SetLooseButton(bool isSelect)
        {
            if (isSelect)
            {
                Loose_Image.color = _sLooseColor[0];
                Loose_Text.color = _sLooseColor[1];
                Loose_Info.color = _sLooseColor[1];
                Loose_SelectDeraction.SetActive(true);
            }
            else
            {
                Loose_Image.color = _unsLooseColor[0];
                Loose_Text.color = _unsLooseColor[1];
                Loose_Info.color = _unsLooseColor[1];
                Loose_SelectDeraction.SetActive(false);
            }
        }

        private void SetStandardButton(bool isSelect)
        {
            if (isSelect)
            {
                Standard_Image.color = _sStandardColor[0];
                Standard_Text.color = _sStandardColor[1];
                Standard_Info.color = _sStandardColor[1];
                Standard_SelectDeraction.SetActive(true);
            }
            else
            {
                Standard_Image.color = _unsStandardColor[0];
                Standard_Text.color = _unsStandardColor[1];
                Standard_Info.color = _unsStandardColor[1];
                Standard_SelectDeraction.SetActive(false);
            }
            // The badge is switched on whether or not this button is selected.
            Standard_Svip.SetActive(true);
        }
        private void SetStrictButton(bool isSelect)
        {
            if (isSelect)
            {
                Strict_Image.color = _sStrictColor[0];
                Strict_Text.color = _sStrictColor[1];
                Strict_Info.color = _sStrictColor[1];
                Strict_SelectDeraction.SetActive(true);
            }
            else
            {
                Strict_Image.color = _unsStrictColor[0];
                Strict_Text.color = _unsStrictColor[1];
                Strict_Info.color = _unsStrictColor[1];
                Strict_SelectDeraction.SetActive(false);
            }
            // As with the standard button, the badge is shown in both states.
            Strict_Svip.SetActive(true);
        }
    }
}
