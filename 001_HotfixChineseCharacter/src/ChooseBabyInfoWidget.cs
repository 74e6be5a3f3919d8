using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Profile picker card showing avatar, gender, nickname, age, words learned and online state,
    /// with a selected and an unselected look.
    /// </summary>
    public class ChooseBabyInfoWidget : BaseWidget
    {
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Button Self_Button { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject UnChooseBgObj { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image UnChooseBgObj_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject ChooseBgObj { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject OnlineObj { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image OnlineObj_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject Avatar { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image Avatar_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject BoyObj { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image BoyObj_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject GirlObj { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image GirlObj_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject NickName { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public TextMeshProUGUI NickName_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject Age { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public TextMeshProUGUI Age_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject UnChooseLine { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image UnChooseLine_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject ChooseLine { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image ChooseLine_Image { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject Learned { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public TextMeshProUGUI Learned_TextMeshProUGUI { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject ChooseTip { get; private set; }

        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image ChooseTip_Image { get; private set; }

        public const string AB = "_com/prefab/global/choosebabyinfo.prefab";
        /// <summary>
        /// Text colours for the unselected and selected states, applied in SetChoose.
        /// </summary>
        private readonly Color _defaultNameColor = new Color32(151, 147, 136, 255);
        private readonly Color _selectNameColor = new Color32(139, 80, 29, 255);
        private readonly Color _defaultBirthColor = new Color32(195, 191, 179, 255);
        private readonly Color _selectBirthColor = new Color32(223, 145, 58, 255);
        private readonly Color _defaultLearnColor = new Color32(151, 147, 136, 255);
        private readonly Color _selectLearnColor = new Color32(152, 58, 36, 255);
        private bool _isChoose;
        private BabyInfo _info;
        private System.Action<ChooseBabyInfoWidget, bool> _onClickCallback;
        private int _learnedtext;
        private ResourceUtilityProxy _resourceUtility;
        private ComUtilityPorxy _utilityPorxy;
        /// <summary>
        /// These read _info, so they are valid only after Init.
        /// </summary>
        public bool IsOnline => _info.IsOnline;
        public int BabyID => _info.BabyID;

        protected override void Initialize()
        {
            base.Initialize();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
            Self_Button.onClick.AddListener(OnClickItem);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Fills the card, resets it to unselected and shows it. The return value is info.IsOnline
        /// alone, so the online marker can be visible through FastChangeIsOnline while this returns
        /// false.
        /// </summary>
        public bool Init(BabyInfo info, GameProxy gameProxy, System.Action<ChooseBabyInfoWidget, bool> action)
        {
            _info = info;
            _onClickCallback = action;
            OnlineObj.SetActive(info.IsOnline || gameProxy.FastChangeIsOnline(info.BabyID));
            LoadHead(info.Avatar);
            BoyObj.SetActive(info.Gender == 1);
            GirlObj.SetActive(info.Gender == 2);
            // The arguments true, 2 and 24 are passed to ConvertNickName as given.
            NickName_TextMeshProUGUI.text = _utilityPorxy.ConvertNickName(info.NickName, info.NickNameStatus, true, 2, 24);
            Age_TextMeshProUGUI.text = _utilityPorxy.CalAge(info.BirthYear);
            // The count is cached so that SetChoose can rebuild the learned text in either state.
            _learnedtext = info.LearnedWordCount;
            SetChoose(false);
            gameObject.SetActive(true);
            return info.IsOnline;
        }

        private async void LoadHead(string avatar)
        {
            var (load, spriteHead) = await _resourceUtility.LoadAvatar(avatar).SuppressCancellationThrow();
            // The card may be disposed during the load. A null sprite keeps whatever image was
            // already there.
            if (IsDisposed || null == spriteHead)
            {
                return;
            }

            Avatar_Image.sprite = spriteHead;
        }

        /// <summary>
        /// Switches each paired object and colour between states. The learned text uses TextMeshPro
        /// rich text, so the count gets its own colour. For 12 words selected, the text is
        /// "已学习&lt;color=#F53E0C&gt;12&lt;/color&gt;字".
        /// </summary>
        public void SetChoose(bool isChoose)
        {
            _isChoose = isChoose;
            UnChooseBgObj.SetActive(!isChoose);
            ChooseBgObj.SetActive(isChoose);
            NickName_TextMeshProUGUI.color = isChoose ? _selectNameColor : _defaultNameColor;
            Age_TextMeshProUGUI.color = isChoose ? _selectBirthColor : _defaultBirthColor;
            Learned_TextMeshProUGUI.text = isChoose ? string.Format("已学习<color=#F53E0C>{0}</color>字", _learnedtext) : string.Format("已学习<color=#CA8533>{0}</color>字", _learnedtext);
            Learned_TextMeshProUGUI.color = isChoose ? _selectLearnColor : _defaultLearnColor;
            UnChooseLine.SetActive(!isChoose);
            ChooseLine.SetActive(isChoose);
            ChooseTip.SetActive(isChoose);
        }

        /// <summary>
        /// Passes the selection state from before the click. The callback decides whether to call
        /// SetChoose.
        /// </summary>
        private void OnClickItem()
        {
            _onClickCallback?.Invoke(this, _isChoose);
        }


        public void Hide()
        {
            gameObject.SetActive(false);
        }

        protected ChooseBabyInfoWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The Button sits on the card's root object, not on a child.
            Self_Button = transform.GetComponent<Button>();
            UnChooseBgObj = FindObject("未选中底板", transform);
            UnChooseBgObj_Image = UnChooseBgObj.GetComponent<Image>();
            ChooseBgObj = FindObject("选中底板", transform);
            OnlineObj = FindObject("在线学", transform);
            OnlineObj_Image = OnlineObj.GetComponent<Image>();
            Avatar = FindObject("头像Mask/头像", transform);
            Avatar_Image = Avatar.GetComponent<Image>();
            BoyObj = FindObject("性别男", transform);
            BoyObj_Image = BoyObj.GetComponent<Image>();
            GirlObj = FindObject("性别女", transform);
            GirlObj_Image = GirlObj.GetComponent<Image>();
            NickName = FindObject("昵称", transform);
            NickName_TextMeshProUGUI = NickName.GetComponent<TextMeshProUGUI>();
            Age = FindObject("年龄", transform);
            Age_TextMeshProUGUI = Age.GetComponent<TextMeshProUGUI>();
            UnChooseLine = FindObject("分割线未选中", transform);
            UnChooseLine_Image = UnChooseLine.GetComponent<Image>();
            ChooseLine = FindObject("分割线选中", transform);
            ChooseLine_Image = ChooseLine.GetComponent<Image>();
            Learned = FindObject("已学字数", transform);
            Learned_TextMeshProUGUI = Learned.GetComponent<TextMeshProUGUI>();
            ChooseTip = FindObject("打钩", transform);
            ChooseTip_Image = ChooseTip.GetComponent<Image>();
        }
    }
}
