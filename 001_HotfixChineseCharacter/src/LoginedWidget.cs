/*
 * Drives the account page of the parent centre once a user is logged in: it shows up to three baby
 * cards, add-baby slots, the masked phone or mail, the service ID, VIP state and, on some
 * channels, an account-binding panel. InitView must follow SetCallback and Initialize, because it
 * reads the proxies it is handed and the editor widget from SetCallback. Choosing or creating a
 * baby runs as a chain of network callbacks: create (new babies only), then select, then take the
 * chosen baby offline, then change the baby locally and restart the heartbeat. _lastClickTime is
 * shared by the baby-card and add-baby handlers, so a click on one also throttles the other.
 */
using App.Main;
using Babybus.Evo.Product;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Main;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    public class LoginedWidget : BaseWidget
    {
        /// <summary>
        /// Together with _isCreating, throttles baby creation: a new request is refused only while
        /// one is pending and less than 30 seconds have passed since the last one.
        /// </summary>
        private float _lastCreateTime = 0;
        private bool _isCreating = false;
        private ResourceUtilityProxy _resourceUtility;
        private NetworkMessageProxy _networkMessageProxy;
        private NativeProtocolProxy _protocol;
        private NetworkStatusProxy _networkStatusProxy;
        private BabyInfoWidget _firstBabyWidget;
        private BabyInfoWidget _secondBabyWidget;
        private BabyInfoWidget _thirdBabyWidget;
        private AddBabyItemWidget _addSecondBabyWidget;
        private AddBabyItemWidget _addThirdBabyWidget;
        private AccountVipTipWidget _vipTipWidget;
        private StorageAccountDataProxy _accountDataProxy;
        private GameProxy _gameProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private Action _bindCallback;
        private EditorBabyInfoWidget _editorBabyInfo;
        /// <summary>
        /// The card that is shown as chosen; the head and info edits from the editor widget are
        /// written to this card.
        /// </summary>
        private BabyInfoWidget _currentBabyItem;
        /// <summary>
        /// The card the user tapped and has not yet confirmed; ConfirmSelectBaby reads it once the
        /// confirm tip is accepted.
        /// </summary>
        private BabyInfoWidget _checkSelectItem;
        /// <summary>
        /// Set by ChangeBaby after a new baby is added; the next InitSecondBaby or InitThirdBaby
        /// clears it and marks the guide's age step as done.
        /// </summary>
        private bool _isAutoShowEditorInfo = false;
        /// <summary>
        /// Chooses how select and offline failures are handled: for a new baby, the baby is still
        /// added locally instead of the error being reported.
        /// </summary>
        private bool _isAddNewBaby = false;
        private float _lastClickTime = 0; //两次选中时间
        private BabyInfo _selectingBabyInfo; //正在选中的宝宝信息
        /// <summary>
        /// The select response, kept until the offline step succeeds and then passed to
        /// GameProxy.ChangeBaby.
        /// </summary>
        private BBJsonObject _selectingBabyDataJsonObj;

        public GameObject BabyInfo1Obj { get; private set; }

        public GameObject BabyInfo2Obj { get; private set; }

        public GameObject BabyInfo3Obj { get; private set; }

        public GameObject AddSecondBabyObj { get; private set; }

        public GameObject AddThirdBabyObj { get; private set; }

        public GameObject VipStateObj { get; private set; }

        public GameObject PhoneObj { get; private set; }

        public GameObject MailObj { get; private set; }

        public TMP_Text MailText { get; private set; }

        public TMP_Text PhoneText { get; private set; }

        public TMP_Text ServiceText { get; private set; }

        public Button AccountManagerBtn { get; private set; }

        public Button LoginOutBtn { get; private set; }

        public Button BindPhoneBtn { get; private set; }

        public GameObject GetBabyInfo { get; private set; }

        public GetBabyInfoWidget GetBabyInfo_Widget { get; private set; }

        public RectTransform PhoneInfoRect { get; private set; }
        public RectTransform ServerInfoRect { get; private set; }

        /// <summary>
        /// Created only by LoadBindWidget for a matching channel; it stays null on iOS, for
        /// non-union builds and for any other channel.
        /// </summary>
        private BindBaseWidget _bindWidget;

        protected LoginedWidget(UnityEngine.Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Resolves every child object by its path under this widget. Initialize builds its child
        /// widgets on these references, so it needs them in place.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BabyInfo1Obj = BaseView.FindObject("1宝信息", transform);
            BabyInfo2Obj = BaseView.FindObject("2宝信息", transform);
            BabyInfo3Obj = BaseView.FindObject("3宝信息", transform);
            AddSecondBabyObj = BaseView.FindObject("添加二宝", transform);
            AddThirdBabyObj = BaseView.FindObject("添加三宝", transform);
            VipStateObj = BaseView.FindObject("底板/宝宝巴士VIP状态", transform);
            PhoneObj = BaseView.FindObject("底板/账号信息-手机号/手机号信息", transform);
            MailObj = BaseView.FindObject("底板/账号信息-手机号/邮箱信息", transform);
            MailText = BaseView.FindObject("底板/账号信息-手机号/邮箱信息/mail", transform).GetComponent<TMP_Text>();
            PhoneText = BaseView.FindObject("底板/账号信息-手机号/手机号信息/info", transform).GetComponent<TMP_Text>();
            ServiceText = BaseView.FindObject("底板/账号信息-手机号/服务ID/info", transform).GetComponent<TMP_Text>();
            AccountManagerBtn = BaseView.FindObject("底板/btn_账号管理", transform).GetComponent<Button>();
            BindPhoneBtn = BaseView.FindObject("底板/btn_绑定手机", transform).GetComponent<Button>();
            LoginOutBtn = BaseView.FindObject("底板/btn_退出登录", transform).GetComponent<Button>();
            GetBabyInfo = BaseView.FindObject("GetBabyInfo", transform);
            // The child widget that is shown when no baby is logged in (see InitView).
            GetBabyInfo_Widget = AddWidget<GetBabyInfoWidget>(GetBabyInfo.transform);
            PhoneInfoRect = BaseView.FindObject("底板/账号信息-手机号", transform).GetComponent<RectTransform>();
            ServerInfoRect = BaseView.FindObject("底板/账号信息-手机号/服务ID", transform).GetComponent<RectTransform>();
        }

        /// <summary>
        /// Layout for one baby: that card is always marked as chosen, and both add slots are shown
        /// with their VIP state.
        /// </summary>
        private void InitFirstBaby()
        {
            _firstBabyWidget.Show(_resourceUtility, _gameProxy.BabyInfo.babyInfos[0], true);
            _firstBabyWidget.SetCallback(OnClickEditorInfoBtn, OnClickBabyItem);
            _secondBabyWidget.Hide();
            _thirdBabyWidget.Hide();
            BabyInfo1Obj.SetActive(true);
            AddSecondBabyObj.SetActive(true);
            AddThirdBabyObj.SetActive(true);
            _addSecondBabyWidget.InitView(_gameProxy.IsVip());
            _addThirdBabyWidget.InitView(_gameProxy.IsVip());
            _currentBabyItem = _firstBabyWidget;
        }

        /// <summary>
        /// Layout for two babies: the chosen index from the game proxy picks which card is
        /// highlighted and becomes current; only the third add slot stays visible.
        /// </summary>
        private void InitSecondBaby()
        {
            AddSecondBabyObj.SetActive(false);
            _firstBabyWidget.SetCallback(OnClickEditorInfoBtn, OnClickBabyItem);
            _secondBabyWidget.SetCallback(OnClickEditorInfoBtn, OnClickBabyItem);
            var index = _gameProxy.GetChooseBabyIndex();
            _firstBabyWidget.Show(_resourceUtility, _gameProxy.BabyInfo.babyInfos[0], index == 0);
            _secondBabyWidget.Show(_resourceUtility, _gameProxy.BabyInfo.babyInfos[1], index == 1);
            _currentBabyItem = index == 0 ? _firstBabyWidget : _secondBabyWidget;
            _thirdBabyWidget.Hide();
            BabyInfo1Obj.SetActive(true);
            BabyInfo2Obj.SetActive(true);
            AddThirdBabyObj.SetActive(true);
            _addThirdBabyWidget.InitView(_gameProxy.IsVip());

            // Reached after a new baby was added through ChangeBaby; the flag is consumed here so
            // that only one refresh writes HasSetAge.
            if (_isAutoShowEditorInfo)
            {
                _isAutoShowEditorInfo = false;
                var dataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
                dataProxy.HasSetAge = true;
            }
        }

        private void InitThirdBaby()
        {
            AddSecondBabyObj.SetActive(false);
            AddThirdBabyObj.SetActive(false);
            _firstBabyWidget.SetCallback(OnClickEditorInfoBtn, OnClickBabyItem);
            _secondBabyWidget.SetCallback(OnClickEditorInfoBtn, OnClickBabyItem);
            _thirdBabyWidget.SetCallback(OnClickEditorInfoBtn, OnClickBabyItem);
            // Any index other than 0 or 1 falls through to the third card, so the third card
            // becomes current for index 2 and for any other value.
            var index = _gameProxy.GetChooseBabyIndex();
            _firstBabyWidget.Show(_resourceUtility, _gameProxy.BabyInfo.babyInfos[0], index == 0);
            _secondBabyWidget.Show(_resourceUtility, _gameProxy.BabyInfo.babyInfos[1], index == 1);
            _thirdBabyWidget.Show(_resourceUtility, _gameProxy.BabyInfo.babyInfos[2], index == 2);
            if (index == 0)
            {
                _currentBabyItem = _firstBabyWidget;
            }
            else if (index == 1)
            {
                _currentBabyItem = _secondBabyWidget;
            }
            else
            {
                _currentBabyItem = _thirdBabyWidget;
            }

            BabyInfo1Obj.SetActive(true);
            BabyInfo2Obj.SetActive(true);
            BabyInfo3Obj.SetActive(true);

            if (_isAutoShowEditorInfo)
            {
                _isAutoShowEditorInfo = false;
                var dataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
                dataProxy.HasSetAge = true;
            }
        }

        /// <summary>
        /// Tapping the current card does nothing. Another tap within 1 second of the last click,
        /// counted on the clock shared with the add buttons, is dropped. Otherwise the card is
        /// remembered and a confirm tip is raised; ConfirmSelectBaby runs once the user accepts.
        /// </summary>
        private void OnClickBabyItem(BabyInfoWidget item)
        {
            if (item == _currentBabyItem)
            {
                return;
            }

            if (Time.realtimeSinceStartup - _lastClickTime < 1)
            {
                return;
            }

            _lastClickTime = Time.realtimeSinceStartup;

            _checkSelectItem = item;
            AppCore.Facade.SendNotification(
                "appcmd_show_message_tip",
                "parentcenterpagecmds_confirm_change_baby",
                AppCore.GetText("700001")
            );
        }

        /// <summary>
        /// Does nothing on TV. Otherwise it hides the shop mall while the editor is open;
        /// EditorBabyInfoAction shows it again after a save.
        /// </summary>
        private void OnClickEditorInfoBtn()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                return;
            }
            AppCore.Facade.SendNotification("parentcenterpagecmds_hide_shop_mall");
            _editorBabyInfo.Show(_babyInfoProxy, ModifyHeadIcon, EditorBabyInfoAction);
        }

        private void ModifyHeadIcon(Sprite head)
        {
            _currentBabyItem.RefreshHead(head);
        }

        /// <summary>
        /// Writes the edited values to the storage proxy first, so that CalAge and GetNickName on
        /// the next lines read the new values. Then it refreshes the current card and sends the
        /// save request; only success has a handler, which shows a toast.
        /// </summary>
        private void EditorBabyInfoAction(int gender, string birthday, string nickName, int year)
        {
            AppCore.Facade.SendNotification("parentcenterpagecmds_show_shop_mall");
            _babyInfoProxy.SetGender(gender);
            _babyInfoProxy.SetBirthday(birthday, year);
            _babyInfoProxy.SetNickName(nickName);

            _currentBabyItem.RefreshInfo(
                gender,
                _babyInfoProxy.CalAge(),
                _babyInfoProxy.GetNickName(false),
                _babyInfoProxy.AvatarStatus
            );

            var request = new SaveBabyInfoRequest();
            request.babyID = _babyInfoProxy.BabyId;
            request.gender = gender;
            request.birthday = birthday;
            request.nickName = nickName;
            _networkMessageProxy.SendGameMessage(request, SaveBabyInfo);
        }

        private void SaveBabyInfo(BBJsonObject jsonObject)
        {
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "更新宝宝信息成功");
        }

        /// <summary>
        /// Entry point of the selection chain for an existing baby. With no pending tap it returns.
        /// With the network disconnected it only shows a toast and leaves _checkSelectItem set.
        /// </summary>
        public void ConfirmSelectBaby()
        {
            if (_checkSelectItem == null)
            {
                return;
            }

            // The waiting UI opened here is closed at the end of the chain by ChangeBaby,
            // AddNewBaby or CreateFail.
            if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
                SelectedBaby(_checkSelectItem.Info);
            }
            else
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
            }
        }

        /// <summary>
        /// Shared by both add-baby buttons. The 0.3 second throttle uses the same _lastClickTime as
        /// OnClickBabyItem. On TV it also returns when three babies already exist or the native
        /// waiting window is open. Non-VIP users get the VIP window instead of the editor.
        /// </summary>
        private void OnClickAddSecondBabyBtn()
        {
            if (Time.realtimeSinceStartup - _lastClickTime < 0.3f)
            {
                return;
            }

            _lastClickTime = Time.realtimeSinceStartup;

            if (ChineseCharacterUtility.IsTV())
            {
                if (_gameProxy.BabyInfo.babyInfos.Length > 2 || AppCore.UI.IsShowing(UIs.WndNativeWaiting))
                {
                    return;
                }
            }

            if (_gameProxy.IsVip()) //添加宝宝不需要判断个数限制了
            {
                if (_networkStatusProxy.CurrentStatus != NetworkStatusProxy.NetworkStatus.Disconnected)
                {
                    EditorNewBabyInfo();
                }
                else
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                }
            }
            else
            {
                ShowVipView();
            }
        }

        private void ShowVipView()
        {
            AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.家长中心_账户中心
            );
        }

        private void EditorNewBabyInfo()
        {
            _editorBabyInfo.CreateBabyInfo(EditorNewBabyCallback);
        }

        /// <summary>
        /// Callback from the editor's create flow. Example: a request at t = 10 s that is still
        /// pending blocks calls until t = 40 s, and after that a second request may go out. When
        /// the chosen year equals the current year, birthday is left unset on the request.
        /// </summary>
        private void EditorNewBabyCallback(int gender, string birthday, string nickName, int year, string avator)
        {
            if (_isCreating && Time.realtimeSinceStartup - _lastCreateTime < 30f)
            {
                return;
            }

            _lastCreateTime = Time.realtimeSinceStartup;

            var curYear = ChineseCharacterUtility.GetCurrentTime().Year;
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui", "", true);
            var request = new CreateBabyRequest();
            request.gender = gender;
            if (year != curYear)
            {
                request.birthday = birthday;
            }

            request.nickName = nickName;
            request.avatar = avator;
            // Cleared again by CreateBaby or CreateFail when the server answers.
            _isCreating = true;
            _networkMessageProxy.SendGameMessage(request, CreateBaby, CreateFail);
        }

        /// <summary>
        /// Shared failure end of every chain. Code "-1" always gets the network message. An empty
        /// message gets a fallback text. The toast shows "code - msg", so CreateFail("", "")
        /// displays " - " plus the fallback. It then closes the waiting UI and asks the native side
        /// to refresh baby info.
        /// </summary>
        private void CreateFail(string code, string msg)
        {
            _isCreating = false;
            if (code == "-1")
            {
                msg = "网络异常，请检查网络后重试";
            }
            else if (msg.IsNullOrEmpty())
            {
                msg = "选择宝宝失败";
            }
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", code + " - " + msg);
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            _protocol.RefreshBabyInfo();
        }

        /// <summary>
        /// A returned BabyID of 0 is treated as a failed creation. Otherwise the new baby goes into
        /// the select chain with isNewBaby set.
        /// </summary>
        private void CreateBaby(BBJsonObject jsonObject)
        {
            _isCreating = false;
            Log.Info("创建宝宝成功 " + BBJson.Serialize(jsonObject), Color.cyan);
            SingleBabyResult singleBabyResult = new SingleBabyResult(jsonObject);
            if (singleBabyResult.babyInfo?.BabyID == 0)
            {
                CreateFail("", "");
                return;
            }

            SelectedBaby(singleBabyResult.babyInfo, true);
        }

        /// <summary>
        /// Stores the target baby and the new-baby flag in fields, because the later callbacks
        /// (SelectBaby, OfflineBaby, ChangeBaby, the failure handlers) take no arguments about it.
        /// </summary>
        private void SelectedBaby(BabyInfo info, bool isNewBaby = false)
        {
            _isAddNewBaby = isNewBaby;
            _selectingBabyInfo = info;
            SelectBabyRequest selectRequest = new SelectBabyRequest();
            selectRequest.babyID = info.BabyID.ToString();
            _networkMessageProxy.SendGameMessage(selectRequest, SelectBaby, SelectBabyFail);
        }

        /// <summary>
        /// For a new baby the creation already succeeded, so a failed select still adds it locally
        /// and refreshes the view without a toast.
        /// </summary>
        private void SelectBabyFail(string code, string msg)
        {
            Log.Error("选择宝宝失败 " + code + " - " + msg);
            if (_isAddNewBaby)
            {
                AddNewBaby();
                return;
            }

            CreateFail(code, msg);
        }

        /// <summary>
        /// The offline request carries the ID the game proxy holds as chosen at this point, not the
        /// ID of the baby being selected. A value of 0 or below stops the chain with code "999".
        /// </summary>
        private void SelectBaby(BBJsonObject jsonObject)
        {
            var chooseBabyId = _gameProxy.ChooseBabyId;
            if (chooseBabyId <= 0)
            {
                CreateFail("999", "切换宝宝失败：" + chooseBabyId);
                return;
            }

            _selectingBabyDataJsonObj = jsonObject;
            var offlineRequest = new OfflineBabyRequest();
            offlineRequest.babyID = chooseBabyId.ToString();
            _networkMessageProxy.SendGameMessage(offlineRequest, OfflineBaby, OfflineBabyFail);
        }

        /// <summary>
        /// Same rule as SelectBabyFail: a new baby is still added locally, and any other failure
        /// goes through CreateFail.
        /// </summary>
        private void OfflineBabyFail(string code, string msg)
        {
            Log.Error("下线宝宝失败 " + code + " - " + msg);
            if (_isAddNewBaby)
            {
                AddNewBaby();
                return;
            }

            CreateFail(code, msg);
        }

        /// <summary>
        /// The heartbeat is stopped before ChangeBaby, which starts it again with the selected
        /// baby's ID.
        /// </summary>
        private void OfflineBaby(BBJsonObject jsonObject)
        {
            _protocol.StopHeartBeat();
            // 下线当前宝宝以后的回调，才是要做的动作
            ChangeBaby();
            _protocol.RefreshBabyInfo();
        }

        /// <summary>
        /// Fallback for a new baby whose select or offline step failed: it adds the baby to the
        /// game proxy without switching to it (false), then closes the waiting UI and requests an
        /// account view refresh.
        /// </summary>
        private void AddNewBaby()
        {
            _gameProxy.AddBaby(_selectingBabyInfo, false);
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("parentcenterpagecmds_refresh_account_view");
        }

        /// <summary>
        /// For a new baby, the card will be built by the refresh, so only the auto flag is set. For
        /// an existing baby, the tapped card becomes current. Then the proxy switches using the
        /// stored select response, the view is refreshed and the heartbeat restarts for the new
        /// baby.
        /// </summary>
        private void ChangeBaby()
        {
            if (_isAddNewBaby)
            {
                _isAutoShowEditorInfo = true;
            }
            else
            {
                _currentBabyItem = _checkSelectItem;
            }

            _gameProxy.ChangeBaby(_selectingBabyDataJsonObj, _selectingBabyInfo, _isAddNewBaby);
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            AppCore.Facade.SendNotification("parentcenterpagecmds_refresh_account_view");
            _protocol.StartHeatBeat(_selectingBabyInfo.BabyID);
        }

        /// <summary>
        /// Loads a channel-specific binding prefab under the phone block. It returns on iOS and for
        /// non-union builds. After each await it stops if the widget was disposed meanwhile. When
        /// the prefab loads, it moves the phone block left and the service-ID block right by a
        /// channel-dependent offset (112, 95 or 70) so that the panel fits.
        /// </summary>
        private async void LoadBindWidget()
        {
            if (Sys.Info.IsIOSPlatform || !_protocol.IsUnion())
            {
                return;
            }

            switch (Sys.Info.Channel)
            {
                case "A028"://荣耀
                    var honorRes = await AppCore.Res.LoadAsync<GameObject>("_com#accountcenter/prefab/account/honorbind.prefab", Token);
                    if (IsDisposed)
                        return;
                    if (honorRes.IsLoaded)
                    {
                        var hwObj = UnityEngine.Object.Instantiate(
                            honorRes.Result,
                            PhoneInfoRect.transform);
                        _bindWidget = AddWidget<HonorBindWidget>(hwObj.transform);
                        PhoneInfoRect.anchoredPosition = new Vector2(-112f, 91.2f);
                        ServerInfoRect.anchoredPosition = new Vector2(112f, 30f);
                    }

                    break;
                case "C026"://联想
                    var lenovoRes = await AppCore.Res.LoadAsync<GameObject>("_com#accountcenter/prefab/account/lenovobind.prefab", Token);
                    if (IsDisposed)
                        return;
                    if (lenovoRes.IsLoaded)
                    {
                        var hwObj = UnityEngine.Object.Instantiate(
                            lenovoRes.Result,
                            PhoneInfoRect.transform);
                        _bindWidget = AddWidget<LenovoBindWidget>(hwObj.transform);
                        PhoneInfoRect.anchoredPosition = new Vector2(-95, 91.2f);
                        ServerInfoRect.anchoredPosition = new Vector2(95, 30f);
                    }

                    break;
                case "A004": //小米
                    var xiaomiRes = await AppCore.Res.LoadAsync<GameObject>("_com#accountcenter/prefab/account/xiaomibind.prefab", Token);
                    if (IsDisposed)
                        return;
                    if (xiaomiRes.IsLoaded)
                    {
                        var hwObj = UnityEngine.Object.Instantiate(
                            xiaomiRes.Result,
                            PhoneInfoRect.transform);
                        _bindWidget = AddWidget<XiaoMiBindWidget>(hwObj.transform);
                        PhoneInfoRect.anchoredPosition = new Vector2(-70, 91.2f);
                        ServerInfoRect.anchoredPosition = new Vector2(70, 30f);
                    }

                    break;
                case "A0239":
                case "A023":
                    var huaweiRes = await AppCore.Res.LoadAsync<GameObject>("_com#accountcenter/prefab/account/huaweibind.prefab", Token);
                    if (IsDisposed)
                        return;
                    if (huaweiRes.IsLoaded)
                    {
                        var hwObj = UnityEngine.Object.Instantiate(
                            huaweiRes.Result,
                            PhoneInfoRect.transform);
                        _bindWidget = AddWidget<HuaweiBindWidget>(hwObj.transform);
                        PhoneInfoRect.anchoredPosition = new Vector2(-70, 91.2f);
                        ServerInfoRect.anchoredPosition = new Vector2(70, 30f);
                    }

                    break;
            }

            // Covers SetCallback having run before the load finished; if SetCallback runs
            // afterwards, it sets the callback itself through _bindWidget?.SetCallback.
            if (_bindCallback != null && _bindWidget != null)
            {
                _bindWidget.SetCallback(_bindCallback);
                _bindWidget.UpdateBindHmsInfo(true);
            }
        }

        /// <summary>
        /// Has no effect when no binding widget was created.
        /// </summary>
        public void ConfirmUnBindHuaWeiAccount()
        {
            _bindWidget?.ConfirmUnBindHuaWeiAccount();
        }

        /// <summary>
        /// Handler for the native "BindAccountCallback". A result of "show" is ignored. Any other
        /// result invokes the bind callback and shows the shop mall again, which OnClickBindBtn
        /// hid.
        /// </summary>
        private void BindPhoneCallback(BBJsonObject obj)
        {
            var result = obj.AsString();
            Log.Info("绑定手机回调：" + result);
            if (result.Equals("show"))
            {
                return;
            }

            _bindCallback?.Invoke();
            AppCore.Facade.SendNotification("parentcenterpagecmds_show_shop_mall");
        }

        /// <summary>
        /// Fetches the shared proxies, wraps the found objects in child widgets, wires the button
        /// listeners and starts the async bind-panel load without awaiting it. The native handler
        /// registered here is removed in OnDispose.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _protocol = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _firstBabyWidget = AddWidget<BabyInfoWidget>(BabyInfo1Obj.transform);
            _secondBabyWidget = AddWidget<BabyInfoWidget>(BabyInfo2Obj.transform);
            _thirdBabyWidget = AddWidget<BabyInfoWidget>(BabyInfo3Obj.transform);
            _addSecondBabyWidget = AddWidget<AddBabyItemWidget>(AddSecondBabyObj.transform);
            _addThirdBabyWidget = AddWidget<AddBabyItemWidget>(AddThirdBabyObj.transform);
            _vipTipWidget = AddWidget<AccountVipTipWidget>(VipStateObj.transform);
            AccountManagerBtn.onClick.AddListener(OnClickAccountManagerBtn);
            BindPhoneBtn.onClick.AddListener(OnClickBindBtn);
            _addSecondBabyWidget.Self_Button.onClick.AddListener(OnClickAddSecondBabyBtn);
            _addThirdBabyWidget.Self_Button.onClick.AddListener(OnClickAddSecondBabyBtn);
            // Fire-and-forget: Initialize returns before the prefab is loaded.
            LoadBindWidget();
            NativeCallbackInterface.RegisterHandler("BindAccountCallback",
                BindPhoneCallback);
            BindTvButtons();
        }

        /// <summary>
        /// Also clears the logout listener that SetCallback added.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            NativeCallbackInterface.UnRegisterHandler("BindAccountCallback",
                BindPhoneCallback);

            AccountManagerBtn.onClick.RemoveAllListeners();
            BindPhoneBtn.onClick.RemoveAllListeners();
            LoginOutBtn.onClick.RemoveAllListeners();
            _addSecondBabyWidget.Self_Button.onClick.RemoveAllListeners();
            _addThirdBabyWidget.Self_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Supplies the editor widget used by the edit, create and head-refresh paths. Each call
        /// adds another logout listener without removing the previous one.
        /// </summary>
        public void SetCallback(EditorBabyInfoWidget editorBabyInfoWidget, UnityEngine.Events.UnityAction loginOutAction, Action bindAction)
        {
            _editorBabyInfo = editorBabyInfoWidget;
            _bindCallback = bindAction;
            LoginOutBtn.onClick.AddListener(loginOutAction);
            _bindWidget?.SetCallback(bindAction);
        }

        /// <summary>
        /// The proxies must be assigned before ClearStatus, which reads
        /// _accountDataProxy.IsNonPhone. A baby count that is null, or outside 1 to 3, matches no
        /// case and leaves only the reset state from ClearStatus.
        /// </summary>
        public void InitView(StorageAccountDataProxy accountInfo, GameProxy gameProxy,
            StorageBabyInfoProxy babyInfoProxy)
        {
            _accountDataProxy = accountInfo;
            _gameProxy = gameProxy;
            _babyInfoProxy = babyInfoProxy;
            ClearStatus();
            if (!_gameProxy.IsLoginBaby())
            {
                GetBabyInfo.SetActive(true);
                BabyInfo1Obj.SetActive(false);
                BabyInfo2Obj.SetActive(false);
                AddSecondBabyObj.SetActive(false);
                AddThirdBabyObj.SetActive(false);
            }
            else
            {
                // The null-conditional makes the whole expression null when BabyInfo is null, so
                // no case is taken.
                switch (gameProxy.BabyInfo?.babyInfos.Length)
                {
                    case 1:
                        InitFirstBaby();
                        break;
                    case 2:
                        InitSecondBaby();
                        break;
                    case 3:
                        InitThirdBaby();
                        break;
                }
            }

            SetAccountInfo(accountInfo);
            _bindWidget?.UpdateBindHmsInfo(true);
            // On TV the current card becomes the remote controller's default focus; this needs a
            // card, so it is skipped when none was set.
            if (ChineseCharacterUtility.IsTV() && _currentBabyItem != null)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                    "UI_Wnd_ParentCenterMediator",
                    _currentBabyItem.gameObject);
            }
        }

        /// <summary>
        /// Ignored until InitView has supplied a game proxy, and while no baby is logged in.
        /// </summary>
        public void NetworkConnected(bool isConnect)
        {
            if (_gameProxy == null ||
                !_gameProxy.IsLoginBaby()) return;
            _firstBabyWidget?.NetworkConnected(isConnect);
            _secondBabyWidget?.NetworkConnected(isConnect);
            _thirdBabyWidget?.NetworkConnected(isConnect);
        }

        public void RefreshHead(string avatar)
        {
            _editorBabyInfo.RefreshHead(avatar);
        }

        /// <summary>
        /// On iOS the stored email-login flag decides. On other platforms, foreign channels show
        /// mail and all others show the phone.
        /// </summary>
        private bool CheckIsEmailLogin()
        {
            if (Sys.Info.IsIOSPlatform)
            {
                return _accountDataProxy.IsEmailLogin;
            }

            return ChineseCharacterUtility.IsForeignChannel();
        }

        /// <summary>
        /// The mail masking can throw; the catch logs it and shows the raw Phone value instead.
        /// </summary>
        private void SetAccountInfo(StorageAccountDataProxy accountDataProxy)
        {
            if (CheckIsEmailLogin())
            {
                PhoneObj.SetActive(false);
                MailObj.SetActive(true);
                try
                {
                    MailText.text = GetEncryptionMail();
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                    MailText.text = _accountDataProxy.Phone;
                }
            }
            else
            {
                PhoneObj.SetActive(true);
                MailObj.SetActive(false);
                PhoneText.text = GetEncryptionPhone();
            }

            ServiceText.text = "服务ID：" + accountDataProxy.IdApp;

            _vipTipWidget.Show(accountDataProxy);
        }

        private string GetEncryptionMail()
        {
            if (string.IsNullOrEmpty(_accountDataProxy.Email))
            {
                return _accountDataProxy.AccountId.ToString();
            }

            // An address without "@" yields one element, so splitMail[1] further down throws and
            // SetAccountInfo falls back to the phone text.
            var splitMail = _accountDataProxy.Email.Split("@", StringSplitOptions.None);
            var mailName = "";
            var mailLength = splitMail[0].Length;

            if (mailLength > 7)
            {
                for (int i = 0; i < mailLength; i++)
                {
                    if (i < 2)
                    {
                        mailName += splitMail[0][i].ToString();
                        continue;
                    }

                    if (i >= mailLength - 2)
                    {
                        mailName += splitMail[0][i].ToString();
                    }
                    else
                    {
                        mailName += '*';
                    }
                }
            }
            else if (mailLength > 2)
            {
                for (int i = 0; i < mailLength; i++)
                {
                    if (i == 0)
                    {
                        mailName += splitMail[0][i].ToString();
                        continue;
                    }

                    if (i >= mailLength - 1)
                    {
                        mailName += splitMail[0][i].ToString();
                    }
                    else
                    {
                        mailName += '*';
                    }
                }
            }
            else if (mailLength == 2)
            {
                mailName = splitMail[0][0].ToString() + '*';
            }
            else if (mailLength == 1)
            {
                mailName = "*";
            }

            // Only the part right after the first "@" is added back; any later "@" sections are
            // dropped.
            mailName += "@" + splitMail[1];
            return mailName;
        }

        /// <summary>
        /// Keeps the first three and the last digits and masks positions 3 to 6: "13812345678"
        /// becomes "138****5678". A number shorter than 7 characters is returned unmasked.
        /// </summary>
        private string GetEncryptionPhone()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(_accountDataProxy.Phone);
            if (sb.Length < 7)
            {
                return sb.ToString();
            }
            // Exactly 7 characters is the shortest masked case: "1234567" becomes "123****".
            sb.Remove(3, 4);
            sb.Insert(3, "****");
            return sb.ToString();
        }

        private void OnClickAccountManagerBtn()
        {
            AppCore.Facade.SendNotification("parentcenterpagecmds_hide_shop_mall");
            AppCore.UI.Show(UIs.WndAccountManager);
        }

        /// <summary>
        /// Works only on iOS. The shop mall is hidden here and shown again by BindPhoneCallback.
        /// </summary>
        private void OnClickBindBtn()
        {
            if (Sys.Info.IsIOSPlatform == false)
            {
                return;
            }

            AppCore.Facade.SendNotification("parentcenterpagecmds_hide_shop_mall");
            _protocol.ShowBindAccountDialog();
        }

        /// <summary>
        /// Resets visibility before each InitView. Accounts without a phone get only the bind
        /// button, with account manager and logout hidden. All others get account manager and
        /// logout.
        /// </summary>
        private void ClearStatus()
        {
            GetBabyInfo.SetActive(false);
            AddSecondBabyObj.SetActive(false);
            AddThirdBabyObj.SetActive(false);
            BindPhoneBtn.gameObject.SetActive(false);
            LoginOutBtn.gameObject.SetActive(true);
            if (_accountDataProxy.IsNonPhone)
            {
                BindPhoneBtn.gameObject.SetActive(true);
                AccountManagerBtn.gameObject.SetActive(false);
                LoginOutBtn.gameObject.SetActive(false);
                return;
            }

            AccountManagerBtn.gameObject.SetActive(true);
        }

        /// <summary>
        /// Registers all seven navigable objects with the TV remote controller for the parent
        /// centre mediator; on other platforms nothing is registered.
        /// </summary>
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }

            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons",
                "UI_Wnd_ParentCenterMediator", (int)ParentCenterTVButtonType.up_down_two,
                new GameObject[]
                {
                    BabyInfo1Obj, BabyInfo2Obj, BabyInfo3Obj,
                    AddSecondBabyObj, AddThirdBabyObj,
                    AccountManagerBtn.gameObject, LoginOutBtn.gameObject
                });
        }
    }
}
