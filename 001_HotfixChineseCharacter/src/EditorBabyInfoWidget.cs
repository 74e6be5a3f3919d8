/*
 * A popup widget for creating a new baby profile or editing an existing one: nickname, gender,
 * birth year and avatar. CreateBabyInfo and Show each reset the shared state (_curGender, _year,
 * _isCreateNewBaby, _avator and the original values), load the avatar sprite asynchronously and
 * register an escape handler when the back button is enabled. The birth-year child widget reports
 * a picked year through SelectBirthCallback, and the avatar picker window leads back to
 * RefreshHead. On confirm the nickname is validated, then the create callback runs, or in edit
 * mode the save callback runs only if something differs from the originals.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Gender is held as an int: 0 means none chosen (create mode), 1 boy, 2 girl, as set by
    /// CreateBabyInfo and the two gender click handlers.
    /// </summary>
    public class EditorBabyInfoWidget : BaseWidget
    {
        private BirthChooseWidget _birthChooseWidget;
        private StorageBabyInfoProxy _babyInfoProxy;
        public Image Head_Image { get; private set; }
        public GameObject VerifyObj { get; private set; }
        public Button Head_Button { get; private set; }

        public Button Editor_Head_Button { get; private set; }
        public TMP_InputField NikeName_Input { get; private set; }
        public Button Boy_Button { get; private set; }
        public Image Boy_Image { get; private set; }
        public TextMeshProUGUI Boy_Text { get; private set; }
        public Button Girl_Button { get; private set; }
        public Image Girl_Image { get; private set; }
        public TextMeshProUGUI Girl_Text { get; private set; }
        public GameObject Boy_Selected { get; private set; }
        public GameObject Girl_Selected { get; private set; }
        public TextMeshProUGUI Birthday_Text { get; private set; }
        public Button Birthday_Button { get; private set; }
        public GameObject OpenChooseBirth { get; private set; }
        public GameObject CloseChooseBirth { get; private set; }
        public Button Close_Button { get; private set; }
        public Button Confirm_Button { get; private set; }
        public TextMeshProUGUI Confirm_Text { get; private set; }
        public GameObject BirthChoose { get; private set; }
        /// <summary>
        /// The _origin* values are copied at open time and compared in OnClickSaveBtn to decide
        /// whether the edit changed anything.
        /// </summary>
        private int _originGender;
        private string _originBirthday;
        private string _originnickName;
        private int _curGender;
        private string _curBirthday;
        /// <summary>
        /// _year is the only birth input the user edits; _curBirthday is rebuilt from it as
        /// "year-01" on confirm, so the month is always 01.
        /// </summary>
        private int _year;
        private bool _isCreateNewBaby;
        private string _avator;
        private Action<Sprite> _modifyHeadCallBack; //返回修改后的头像
        /// <summary>
        /// Save receives (gender, birthday, nickname, year); the create callback also receives the
        /// avatar key.
        /// </summary>
        private Action<int, string, string, int> _saveCallback;
        private Action<int, string, string, int, string> _creatCallback;
        private readonly Color _chooseImageColor;
        private readonly Color _unChooseTextColor;

        #region 创建新宝宝

        public void CreateBabyInfo(Action<int, string, string, int, string> action)
        {
            _creatCallback = action;
            // Both genders start unselected (code 0), so the user must pick one; the two Check
            // calls below show neither as chosen.
            _curGender = _originGender = 0;

            _originnickName = "";
            // Random.Range with ints excludes the upper bound, so this yields 1 to 10; the same
            // number picks nickname index 0 to 9 and the avatar suffix 01 to 10.
            var random = UnityEngine.Random.Range(1, 11);
            // GetRandomNickName returns an empty string unless IsForeignChannel is true, so
            // outside that channel the field starts empty.
            NikeName_Input.text = GetRandomNickName(random - 1);
            _year = ChineseCharacterUtility.GetCurrentTime().Year;
            _curBirthday = _originBirthday = $"{_year}-01";
            CheckBoy(false);
            CheckGirl(false);
            _avator = string.Format("@avatar:{0:00}", random);
            LoadAvatar(_avator);
            _birthChooseWidget.SetCallback(SelectBirthCallback);
            RefreshBirth();
            _isCreateNewBaby = true;

            Confirm_Text.text = "创  建";
            ShowView();
        }

        #endregion

        public void Show(StorageBabyInfoProxy info, Action<Sprite> modifyHeadAcion,
            Action<int, string, string, int> saveAction)
        {
            _modifyHeadCallBack = modifyHeadAcion;
            _saveCallback = saveAction;
            _babyInfoProxy = info;
            _curGender = _originGender = info.Gender;
            _curBirthday = _originBirthday = info.Birthday;
            _originnickName = info.NickName;
            NikeName_Input.text = info.NickName;
            _year = info.BirthYear;
            // Any stored gender other than 1 displays the girl option as selected.
            SetGender(_originGender == 1);

            LoadAvatar(info.Avatar);
            _birthChooseWidget.SetCallback(SelectBirthCallback);
            RefreshBirth();
            _isCreateNewBaby = false;
            Confirm_Text.text = "保  存";
            ShowView();
        }

        private void ShowView()
        {
            gameObject.SetActive(true);
            // The escape handler is registered only when the back button is enabled; HideView and
            // OnDispose make the same check before unregistering.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private void HideView()
        {
            gameObject.SetActive(false);
            _birthChooseWidget.Hide();
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            OnClickCloseBtn();
            return true;
        }

        private void SetGender(bool isBoy)
        {
            CheckBoy(isBoy);
            CheckGirl(!isBoy);
        }

        private void CheckBoy(bool isChoose)
        {
            Boy_Selected.SetActive(isChoose);
            Boy_Image.color = isChoose ? _chooseImageColor : Color.white;
            Boy_Text.color = isChoose ? Color.white : _unChooseTextColor;
        }

        private void CheckGirl(bool isChoose)
        {
            Girl_Selected.SetActive(isChoose);
            Girl_Image.color = isChoose ? _chooseImageColor : Color.white;
            Girl_Text.color = isChoose ? Color.white : _unChooseTextColor;
        }

        /// <summary>
        /// Async void wrapper so callers need not await; SuppressCancellationThrow turns a
        /// cancelled load into a result instead of an exception.
        /// </summary>
        private async void LoadAvatar(string avatar)
        {
            await ReLoadHead(avatar).SuppressCancellationThrow();
        }

        private async UniTask<Sprite> ReLoadHead(string avatar)
        {
            var sprite = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadAvatar(avatar);
            // The load is awaited, so the widget may have been disposed meanwhile; returning null
            // stops the writes to UI objects, and RefreshHead treats null as an abort.
            if (IsDisposed)
            {
                return null;
            }

            Head_Image.sprite = sprite;

            //宝宝信息未传过来说明为新建的宝宝
            if (_babyInfoProxy != null)
            {
                VerifyObj.SetActive(_babyInfoProxy.AvatarStatus);
            }

            return sprite;
        }
        
        private void SelectBirthCallback(int year)
        {
            _year = year;
            RefreshBirth();
        }

        /// <summary>
        /// Also puts the dropdown icons back to the closed state, so a year picked in the child
        /// widget collapses the arrow that OnClickShowBirthChoose opened.
        /// </summary>
        private void RefreshBirth()
        {
            Birthday_Text.text = $"{_year}年";
            OpenChooseBirth.SetActive(false);
            CloseChooseBirth.SetActive(true);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // BirthChoose comes from InitFinder; the child widget reports picks through the
            // callback set in CreateBabyInfo or Show.
            _birthChooseWidget = AddWidget<BirthChooseWidget>(BirthChoose.transform);
            Head_Button.onClick.AddListener(OnClickEditorHeadBtn);
            // When the parentcenter segment still needs an update, the edit button is hidden and
            // left unwired; Head_Button stays wired, but OnClickEditorHeadBtn repeats this check
            // and returns early.
            if (AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegment("parentcenter", false))
            {
                Editor_Head_Button.gameObject.SetActive(false);
            }
            else
            {
                Editor_Head_Button.onClick.AddListener(OnClickEditorHeadBtn);
            }
            Close_Button.onClick.AddListener(OnClickCloseBtn);
            Confirm_Button.onClick.AddListener(OnClickSaveBtn);
            Boy_Button.onClick.AddListener(OnClickBoyBtn);
            Girl_Button.onClick.AddListener(OnClickGirlBtn);
            Birthday_Button.onClick.AddListener(OnClickShowBirthChoose);
        }

        /// <summary>
        /// Removes every click listener added in Initialize and drops the escape handler, since a
        /// disposed widget could otherwise still receive escape presses.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            Head_Button.onClick.RemoveAllListeners();
            Editor_Head_Button.onClick.RemoveAllListeners();
            Close_Button.onClick.RemoveAllListeners();
            Confirm_Button.onClick.RemoveAllListeners();
            Boy_Button.onClick.RemoveAllListeners();
            Girl_Button.onClick.RemoveAllListeners();
            Birthday_Button.onClick.RemoveAllListeners();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnClickShowBirthChoose()
        {
            OpenChooseBirth.SetActive(true);
            CloseChooseBirth.SetActive(false);
            _birthChooseWidget.Show(_year);
        }

        private void OnClickBoyBtn()
        {
            // A repeated click on the gender already chosen does nothing; otherwise the visuals
            // change and the code is set to 1 (boy) or 2 (girl).
            if (_curGender == 1)
            {
                return;
            }

            SetGender(true);
            _curGender = 1;
        }

        private void OnClickGirlBtn()
        {
            if (_curGender == 2)
            {
                return;
            }

            SetGender(false);
            _curGender = 2;
        }

        /// <summary>
        /// Closing fires neither callback, so edits are dropped; the next CreateBabyInfo or Show
        /// resets all the fields.
        /// </summary>
        private void OnClickCloseBtn()
        {
            HideView();
            AppCore.Facade.SendNotification("parentcenterpagecmds_show_shop_mall");
        }

        /// <summary>
        /// OnClickSaveBtn has checked the nickname for emptiness and maximum length before it is
        /// passed to _creatCallback.
        /// </summary>
        private void OnClickAddNewBabyBtn()
        {
            var nickNameText = NikeName_Input.text;
            // Called only from OnClickSaveBtn after validation; the view is hidden before the
            // callback runs.
            _curBirthday = _year + "-" + "01";
            HideView();
            XPI.Log.Info("bblog 新建宝宝: " + _curGender + " " + _curBirthday + " " + nickNameText + " " + _year);
            _creatCallback?.Invoke(_curGender, _curBirthday, nickNameText, _year, _avator);
        }

        /// <summary>
        /// Validation order: empty nickname, then length. Length counts UTF-16 chars, so ten
        /// Chinese characters (10 &gt; 9) are rejected while nine pass.
        /// </summary>
        private void OnClickSaveBtn()
        {
            var nickNameText = NikeName_Input.text;
            if (string.IsNullOrEmpty(nickNameText))
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "昵称不能为空");
                return;
            }

            if (nickNameText.Length > 9)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "昵称长度不能超过9个字符");
                return;
            }

            if (_isCreateNewBaby)
            {
                OnClickAddNewBabyBtn();
                return;
            }

            // The birthday is recomputed from _year, so it equals the original only if the stored
            // string was already "year-01"; a stored "year-05" with the same year still counts as
            // a change.
            _curBirthday = _year + "-" + "01";
            HideView();

            // Unchanged gender, birthday and nickname skip the save callback and the HasSetAge
            // flag and only send the shop-mall notification, the same as closing.
            if (_originGender == _curGender && _curBirthday.Equals(_originBirthday))
            {
                if (_originnickName.Equals(nickNameText))
                {
                    AppCore.Facade.SendNotification("parentcenterpagecmds_show_shop_mall");
                    return;
                }
            }

            _saveCallback?.Invoke(_curGender, _curBirthday, nickNameText, _year);

            // Set only on the changed path, after the save callback returns.
            AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").HasSetAge = true;
        }

        //头像编辑
        private async void OnClickEditorHeadBtn()
        {
            var needUpdateParCenter = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy").CheckNeedUpdateSegment("parentcenter", false);
            if (needUpdateParCenter)
            {
                return;
            }

            // The parentcenter catalog must load before the head picker opens; a failed load or a
            // disposed widget ends the click silently.
            var isSegmentLoadSuccess = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("parentcenter", ProjectID.Main);
            if (IsDisposed || !isSegmentLoadSuccess)
            {
                return;
            }

            #region 打开头像选择界面

            // The picker receives the create-mode flag, the notification name it sends back and
            // the current avatar key.
            await AppCore.UI.ShowAsync(UIs.WndHeadSelect, _isCreateNewBaby, "parentcenterpagecmds_refresh_user_head",
                _avator);

            #endregion
        }


        /// <summary>
        /// In create mode the passed avatar replaces _avator (empty keeps the old one) and nothing
        /// is stored elsewhere; in edit mode the parameter is ignored and the head reloads from
        /// _babyInfoProxy.Avatar.
        /// </summary>
        public async void RefreshHead(string avatar)
        {
            string finalAvator = "";
            //新增宝宝只做临时处理，不往数据里面存储
            if (_isCreateNewBaby)
            {
                finalAvator = !string.IsNullOrEmpty(avatar) ? avatar : _avator;
                _avator = finalAvator;
            }
            else
            {
                finalAvator = _babyInfoProxy?.Avatar;
            }

            // With no key, e.g. edit mode with no proxy, nothing is loaded.
            if (string.IsNullOrEmpty(finalAvator))
            {
                return;
            }

            var sprite = await ReLoadHead(finalAvator);
            if (IsDisposed || sprite == null)
            {
                return;
            }

            //新增宝宝不需要回调头像
            if (sprite != null && !_isCreateNewBaby)
            {
                _modifyHeadCallBack?.Invoke(sprite);
            }
        }

        /// <summary>
        /// Twelve names, but CreateBabyInfo only reaches indices 0 to 9.
        /// </summary>
        private readonly List<string> _nickNameList = new List<string>
        {
            "小暑", "夏至", "九尾狐", "腓腓", "立春", "火鼠", "氐土貉", "箕水豹", "奎木狼", "清明", "小滴答", "天马",
        };

        /// <summary>
        /// Returns an empty string outside the IsForeignChannel case or for an index outside the
        /// list.
        /// </summary>
        private string GetRandomNickName(int index)
        {
            if (!ChineseCharacterUtility.IsForeignChannel())
            {
                return "";
            }

            if (index < 0 || index >= _nickNameList.Count)
            {
                return "";
            }

            return _nickNameList[index];
        }


        protected EditorBabyInfoWidget(Transform trans) : base(trans)
        {
            // Selected gender buttons use this orange-yellow tint with white text; unselected ones
            // use a white image and this grey-blue text.
            _chooseImageColor = new Color(1f, 0.757f, 0.176f);
            _unChooseTextColor = new Color(0.4379f, 0.5545f, 0.6981f);
        }


        /// <summary>
        /// Every lookup is a path under this widget's transform, so renaming a node in the prefab
        /// breaks the matching field.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            var tempObj = BaseView.FindObject("信息编辑/头像/头像框内圈/审核状态", transform);
            VerifyObj = tempObj;
            tempObj = BaseView.FindObject("信息编辑/头像/头像框内圈/Icon", transform);
            // The avatar Image and Head_Button are on the same Icon node, so tapping the picture
            // opens the head picker.
            Head_Image = tempObj.GetComponent<Image>();
            Head_Button = tempObj.GetComponent<Button>();
            tempObj = BaseView.FindObject("信息编辑/头像/更换头像", transform);
            Editor_Head_Button = tempObj.GetComponent<Button>();
            tempObj = BaseView.FindObject("信息编辑/昵称输入框/NikeInput", transform);
            NikeName_Input = tempObj.GetComponent<TMP_InputField>();

            // In that channel the nickname cannot be typed, so the random name from CreateBabyInfo
            // or the stored one is used as is.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                NikeName_Input.interactable = false;
            }

            tempObj = BaseView.FindObject("信息编辑/性别/男孩", transform);
            Boy_Button = tempObj.GetComponent<Button>();
            Boy_Image = tempObj.GetComponent<Image>();
            tempObj = BaseView.FindObject("信息编辑/性别/女孩", transform);
            Girl_Button = tempObj.GetComponent<Button>();
            Girl_Image = tempObj.GetComponent<Image>();
            Boy_Selected = BaseView.FindObject("信息编辑/性别/男孩/选择勾选", transform);
            Girl_Selected = BaseView.FindObject("信息编辑/性别/女孩/选择勾选", transform);
            tempObj = BaseView.FindObject("信息编辑/性别/男孩/小王子", transform);
            Boy_Text = tempObj.GetComponent<TextMeshProUGUI>();
            tempObj = BaseView.FindObject("信息编辑/性别/女孩/小公主", transform);
            Girl_Text = tempObj.GetComponent<TextMeshProUGUI>();
            tempObj = BaseView.FindObject("信息编辑/生日/birthday", transform);
            Birthday_Text = tempObj.GetComponent<TextMeshProUGUI>();
            tempObj = BaseView.FindObject("信息编辑/生日/圆角矩形输入框", transform);
            Birthday_Button = tempObj.GetComponent<Button>();
            OpenChooseBirth = BaseView.FindObject("信息编辑/生日/下拉按钮/下拉图标", transform);
            CloseChooseBirth = BaseView.FindObject("信息编辑/生日/下拉按钮/下拉图标2", transform);
            tempObj = BaseView.FindObject("信息编辑/btn_关闭", transform);
            Close_Button = tempObj.GetComponent<Button>();
            tempObj = BaseView.FindObject("信息编辑/btn_确定", transform);
            Confirm_Button = tempObj.GetComponent<Button>();
            tempObj = BaseView.FindObject("信息编辑/btn_确定/Text (TMP)", transform);
            Confirm_Text = tempObj.GetComponent<TextMeshProUGUI>();
            // The year picker sits beside the info panel, not under it, so its path has no 信息编辑
            // prefix.
            BirthChoose = BaseView.FindObject("生日选择", transform);
        }
    }
}
