/*
 * Shows one child profile card and forwards its clicks to its owner. InitFinder locates the card's
 * child objects by path, and Initialize fetches the service proxies and hooks up the two buttons.
 * Show then fills in the avatar, name, age, gender icon, review and offline badges and the
 * selection styling from a BabyInfo. Show must run after Initialize, because it reads proxies that
 * Initialize assigns. _babyInfo is set by Show and read later by SetSelectedTip and by the avatar
 * load when it finishes.
 */
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class BabyInfoWidget : BaseWidget
    {
        public Button Self_Button { get; private set; }
        public GameObject GirlIconObj { get; private set; }

        public GameObject BoyIconObj { get; private set; }

        public TextMeshProUGUI UserName { get; private set; }

        public TextMeshProUGUI UserBirth { get; private set; }

        public TextMeshProUGUI LearnedWord { get; private set; }

        public Image HeadIcon { get; private set; }

        public GameObject VerifyObj { get; private set; }

        public GameObject OfflineObj { get; private set; }

        public GameObject SelectedTipObj { get; private set; }

        public Image Frame_Image { get; private set; }
        public Image Bg_Image { get; private set; }
        public Image Line_Image { get; private set; }
        public Image BirthBg_Image { get; private set; }

        public Button EditorBtn { get; private set; }

        /// <summary>
        /// Default and selected colours used by SetSelectedTip. The background has no default field
        /// and falls back to Color.white.
        /// </summary>
        private readonly Color _defaultNameColor = new Color32(94, 108, 115, 255);
        private readonly Color _selectNameColor = new Color32(190, 97, 20, 255);
        private readonly Color _defaultBirthColor = new Color32(86, 138, 76, 255);
        private readonly Color _selectBirthColor = new Color32(190, 97, 20, 255);
        private readonly Color _defaultLearnColor = new Color32(151, 157, 189, 255);

        private readonly Color _selectLearnColor = new Color32(222, 182, 140, 255);

        private readonly Color _defaultFrameColor = new Color32(176, 220, 167, 255);
        private readonly Color _selectFrameColor = new Color32(245, 224, 145, 255);
        private readonly Color _selectBgColor = new Color32(255, 243, 226, 255);
        private readonly Color _defaultLineColor = new Color32(154, 158, 192, 255);
        private readonly Color _selectLineColor = new Color32(221, 182, 141, 255);
        private readonly Color _defaultBirthBgColor = new Color32(221, 240, 218, 255);
        private readonly Color _selectBirthBgColor = new Color32(250, 220, 184, 255);

        /// <summary>
        /// Handed in by each Show call rather than fetched in Initialize, so LoadHead works only
        /// after Show has set it.
        /// </summary>
        private ResourceUtilityProxy _resourceUtility;
        private NetworkStatusProxy _networkStatusProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private NativeProtocolProxy _protocolProxy;
        private ComUtilityPorxy _utilityPorxy;

        private Action _editorCallback;
        private Action<BabyInfoWidget> _onClickItemCallback;

        private BabyInfo _babyInfo;

        public BabyInfo Info => _babyInfo;

        /// <summary>
        /// The selection flag from the last Show call. OnClickEditorBtn checks it before letting an
        /// edit through.
        /// </summary>
        private bool _isChoose;

        protected BabyInfoWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Taken from the card's own root, so the whole card acts as the item button.
            Self_Button = transform.GetComponent<Button>();
            GirlIconObj = BaseView.FindObject("性别女", transform);
            BoyIconObj = BaseView.FindObject("性别男", transform);
            var nameObj = BaseView.FindObject("姓名", transform);
            UserName = nameObj.GetComponent<TMPro.TextMeshProUGUI>();
            var birthObj = BaseView.FindObject("年龄灰底大/年龄", transform);
            UserBirth = birthObj.GetComponent<TMPro.TextMeshProUGUI>();
            var learnedWordObj = BaseView.FindObject("已学字数", transform);
            LearnedWord = learnedWordObj.GetComponent<TMPro.TextMeshProUGUI>();
            var headIconObj = BaseView.FindObject("头像/头像框Mask/头像", transform);
            HeadIcon = headIconObj.GetComponent<UnityEngine.UI.Image>();
            var editorBtnObj = BaseView.FindObject("头像/头像编辑", transform);
            EditorBtn = editorBtnObj.GetComponent<Button>();
            VerifyObj = BaseView.FindObject("头像/头像框Mask/审核状态", transform);
            OfflineObj = BaseView.FindObject("头像/头像框Mask/离线状态", transform);
            SelectedTipObj = BaseView.FindObject("选中提示", transform);

            var bgObj = BaseView.FindObject("1宝白底", transform);
            Bg_Image = bgObj.GetComponent<Image>();
            var frameObj = BaseView.FindObject("底框", transform);
            Frame_Image = frameObj.GetComponent<Image>();
            var lineObj = BaseView.FindObject("虚线大", transform);
            Line_Image = lineObj.GetComponent<Image>();
            var birthBgObj = BaseView.FindObject("年龄灰底大", transform);
            BirthBg_Image = birthBgObj.GetComponent<Image>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            EditorBtn.onClick.AddListener(OnClickEditorBtn);
            Self_Button.onClick.AddListener(OnClickItemBtn);
            // On TV the edit button is hidden, so OnClickEditorBtn cannot be reached there.
            if (ChineseCharacterUtility.IsTV())
            {
                EditorBtn.gameObject.SetActive(false);
            }
        }

        public void SetCallback(Action editorAction, Action<BabyInfoWidget> clickItemCallback)
        {
            _editorCallback = editorAction;
            _onClickItemCallback = clickItemCallback;
        }

        public void Show(ResourceUtilityProxy resourceUtility, BabyInfo info, bool isChoose)
        {
            // These fields are assigned first because LoadHead reads _resourceUtility, and
            // SetSelectedTip and RefreshHead read _babyInfo.
            _babyInfo = info;
            _resourceUtility = resourceUtility;
            _isChoose = isChoose;

            // The load is async void and is not awaited, so the rest of Show runs before the
            // sprite arrives. RefreshHead applies the sprite later.
            LoadHead(info.Avatar);

            // The utility proxy builds the age text and the display nickname. RefreshInfo only
            // writes the results into the labels.
            RefreshInfo(info.Gender, _utilityPorxy.CalAge(info.BirthYear), _utilityPorxy.ConvertNickName(info.NickName,
                info.NickNameStatus, true, 2, 24), info.AvatarStatus);

            SetSelectedTip(isChoose);

            // Sets the offline badge from the current status. NetworkConnected keeps it up to date
            // afterwards.
            OfflineObj.SetActive(_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected);
        }

        public void NetworkConnected(bool isConnect)
        {
            // Inactive cards ignore network changes. They pick up the status again the next time
            // Show runs.
            if (!gameObject.activeSelf)
            {
                return;
            }
            OfflineObj.SetActive(!isConnect);
        }

        private void SetSelectedTip(bool select)
        {
            SelectedTipObj.SetActive(select);
            UserName.color = select ? _selectNameColor : _defaultNameColor;
            UserBirth.color = select ? _selectBirthColor : _defaultBirthColor;
            Frame_Image.color = select ? _selectFrameColor : _defaultFrameColor;
            Bg_Image.color = select ? _selectBgColor : Color.white;
            Line_Image.color = select ? _selectLineColor : _defaultLineColor;
            BirthBg_Image.color = select ? _selectBirthBgColor : _defaultBirthBgColor;
            // When the card is selected, the stored count wins if it is larger, and it is written
            // back into _babyInfo so the count never drops. Example: the info holds 10 and storage
            // holds 15. A selected card shows 15 and stores 15, while an unselected card shows 10.
            var learnedCount = _babyInfo.LearnedWordCount;
            if (select && _commonDataProxy.GetLearnedWordsCount() > _babyInfo.LearnedWordCount)
            {
                learnedCount = _commonDataProxy.GetLearnedWordsCount();
                _babyInfo.LearnedWordCount = learnedCount;
            }
            // The number sits inside a rich-text colour tag, so it keeps its own colour when
            // LearnedWord.color changes the rest of the text.
            LearnedWord.text = string.Format("已学习<color=#5E6C73>{0}</color>字", learnedCount);
            LearnedWord.color = select ? _selectLearnColor : _defaultLearnColor;
        }

        public void RefreshInfo(int gender, string birth, string name, bool avatarStatus)
        {
            // Gender 2 shows the girl icon and 1 shows the boy icon. Any other value hides both.
            GirlIconObj.SetActive(gender == 2);
            BoyIconObj.SetActive(gender == 1);
            UserName.text = name;
            UserBirth.text = birth;
            // The badge is set again from _babyInfo in RefreshHead once the avatar loads.
            VerifyObj.SetActive(avatarStatus);
        }

        private async void LoadHead(string avatar)
        {
            var sprite = await _resourceUtility.LoadAvatar(avatar);
            RefreshHead(sprite);
        }

        public void RefreshHead(Sprite avatar)
        {
            // A null sprite leaves the current image and badge unchanged.
            if (avatar == null)
            {
                return;
            }
            HeadIcon.sprite = avatar;
            // Reads _babyInfo rather than the avatarStatus passed to RefreshInfo, so after a load
            // the badge follows the stored info.
            VerifyObj.SetActive(_babyInfo.AvatarStatus);
        }

        public void Hide()
        {
            // Only deactivates the card. While it is hidden, NetworkConnected does nothing.
            gameObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // RemoveAllListeners clears every listener on these buttons, not just the ones this
            // class added.
            EditorBtn.onClick.RemoveAllListeners();
            Self_Button.onClick.RemoveAllListeners();
        }

        private void OnClickEditorBtn()
        {
            // Editing is allowed only on the card shown as chosen. Otherwise a toast notification
            // is sent and the editor callback is skipped.
            if (!_isChoose)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "请先切换宝宝，再编辑");
                return;
            }
            _editorCallback?.Invoke();
        }

        private void OnClickItemBtn()
        {
            // Passes the card itself so the owner can tell which one was clicked.
            _onClickItemCallback?.Invoke(this);
        }
    }
}
