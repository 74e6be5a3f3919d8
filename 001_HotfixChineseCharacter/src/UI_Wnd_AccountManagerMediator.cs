/*
 * Runs the account management window: it forwards button actions to native dialogs through
 * NativeProtocolProxy and keeps the password label in step with whether a password is set. Native
 * result callbacks are registered on show and removed on close. Their results set flags that
 * decide whether the account-view refresh notice goes out when the window is disabled. Action
 * clicks share one 0.8-second debounce, are refused on TV, and run after a short scale animation.
 * On TV, remote-control and escape handlers follow the same show and close pairing.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.Product;
using Babybus.Evo.RemoteControl;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using XPI;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    //账户管理页_Controller
    public class UI_Wnd_AccountManagerMediator : ViewMediator
    {
        private readonly UI_Wnd_AccountManagerView _view;
        public new const string NAME = "UI_Wnd_AccountManagerMediator";

        private NativeProtocolProxy _protocolProxy;
        private StorageAccountDataProxy _accountDataProxy;

        /// <summary>
        /// Set when a phone change reports success. OnDisable checks it to ask for an account-view
        /// refresh, and OnShowed resets it.
        /// </summary>
        private bool _isNeedRefresh = false;
        /// <summary>
        /// One timestamp shared by all four action buttons, so an accepted click on any of them
        /// blocks the others for 0.8 s. OnClickClose reads it too.
        /// </summary>
        private float _lastClickTime;
        /// <summary>
        /// True from OnShowed until Hide. PhoneCheckResult drops results that arrive while this is
        /// false.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// Whether the account has a password. It is reloaded from the account proxy on each show
        /// and set true after a successful setup, so the next click opens the modify dialog.
        /// </summary>
        private bool _isSetPassWord;

        public UI_Wnd_AccountManagerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // An `as` cast, so _view is null if the component is not this view type.
            _view = viewComponent as UI_Wnd_AccountManagerView;
        }

        public override List<string> ListenNotices()
        {
            List<string> lists = new List<string>();
            lists.Add("parentcenterpagecmds_show_change_phone");
            lists.Add("parentcenterpagecmds_refresh_account_view");
            lists.Add(AppCmd.FORCE_LOGOUT);//switch user
            return lists;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // The change-phone notice opens the native dialog directly, bypassing the click
            // debounce and TV check.
            if (name == "parentcenterpagecmds_show_change_phone")
            {
                _protocolProxy.ShowChangePhoneDialog();
            }
            else if (name == "parentcenterpagecmds_refresh_account_view" || name == AppCmd.FORCE_LOGOUT)
            {
                // Both a refresh request and a forced logout simply close this window.
                CloseView();
            }
        }

        public override void OnInitData()
        {
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>(StorageAccountDataProxy.NAME);
        }

        public override void OnInitWidget()
        {
            // Only foreign channels change the layout; other channels keep the prefab positions.
            if (!ChineseCharacterUtility.IsForeignChannel())
            {
                return;
            }
            _view.BindPhone.SetActive(false);
            _view.RenewVip.SetActive(false);
            //重新定位按钮
            _view.SetPassWord.GetComponent<RectTransform>().anchoredPosition += new Vector2(240, 0);
            _view.CancelAccount.GetComponent<RectTransform>().anchoredPosition += new Vector2(240, 0);
        }

        protected override void OnRegistered()
        {
            // Click handlers and TV buttons are bound once here, while native callbacks are added
            // on each show.
            _view.SetPassWord.OnClick(OnClickSetPassWord);
            _view.BindPhone.OnClick(OnClickBindPhone);
            _view.CancelAccount.OnClick(OnClickCancelAccount);
            _view.RenewVip.OnClick(OnClickClearBabyData);
            _view.Close_Button.onClick.AddListener(OnClickClose);
            BindTvButtons();
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();
            RemoveNativeCallback();
            CloseManifest();
        }

        /// <summary>
        /// 原生回调
        /// </summary>
        private void AddNativeCallback()
        {
            // Handler names are the keys native results arrive under. They are registered on every
            // show and removed in CloseView and OnRemoved.
            NativeCallbackInterface.RegisterHandler("ChangePhoneCallback", ChangePhoneCallback);
            NativeCallbackInterface.RegisterHandler("SetupPasswordCallback", SetupPswCallback);
            NativeCallbackInterface.RegisterHandler("PhoneCheckResult", PhoneCheckResult);
        }

        /// <summary>
        /// 移除原生回调
        /// </summary>
        private void RemoveNativeCallback()
        {
            NativeCallbackInterface.UnRegisterHandler("ChangePhoneCallback", ChangePhoneCallback);
            NativeCallbackInterface.UnRegisterHandler("SetupPasswordCallback", SetupPswCallback);
            NativeCallbackInterface.UnRegisterHandler("PhoneCheckResult", PhoneCheckResult);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Registers native callbacks before any dialog can be opened from this showing, then
            // clears the refresh flag left from the previous one.
            AddNativeCallback();
            _isNeedRefresh = false;
            _isShow = true;
            // Reloads the password state, so the label matches the account even if it changed
            // while hidden.
            _isSetPassWord = _accountDataProxy.IsPassword;
            InitPassWordState(_isSetPassWord);
            OpenManifest();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            // The shop-mall notice is always sent. The refresh notice follows only after a
            // successful phone change, and this mediator itself closes on that notice.
            AppCore.Facade.SendNotification("parentcenterpagecmds_show_shop_mall");
            if (_isNeedRefresh)
            {
                AppCore.Facade.SendNotification("parentcenterpagecmds_refresh_account_view");
            }
        }

        #region 原生回调
        private void ChangePhoneCallback(Babybus.Uno.BBJsonObject obj)
        {
            string content = obj.AsString();
            Log.Info("bblog 更换绑定手机结果:" + content);
            // Only the exact string "success" counts; anything else leaves the refresh flag
            // unchanged.
            if (content == "success")
            {
                _isNeedRefresh = true;
            }
        }

        private void SetupPswCallback(Babybus.Uno.BBJsonObject obj)
        {
            string content = obj.AsString();
            Log.Info("设置密码回调：" + content);
            // On success, the flag and label switch to the modify state at once and user info is
            // re-fetched, without waiting for the next show.
            if (content.Equals("success"))
            {
                _isSetPassWord = true;
                _protocolProxy.RefreshUserInfo();
                InitPassWordState(true);
            }
        }

        private void BindPhoneCallback(Babybus.Uno.BBJsonObject obj)
        {
            string code = obj.AsString();
            Log.Info("绑定手机回调：" + code);
            if (code.Equals("show"))
            {
                //这里不代表弱密码检测成功，所以不刷新这个页面
            }
            else
            {
                _isNeedRefresh = true;
            }
        }

        private void PhoneCheckResult(Babybus.Uno.BBJsonObject obj)
        {
            if (!_isShow)
            {
                return;
            }
            string code = obj.AsString();
            Log.Info("手机验证回调：" + code);
            // Success opens the delete-baby-data window; other codes are only logged.
            if (code.Equals("success"))
            {
                AppCore.UI.Show(UIs.WndDeleteBabyData);
            }
        }
        #endregion

        /// <summary>
        /// 初始化密码状态
        /// </summary>
        /// <param name="isPassword"></param>
        private void InitPassWordState(bool isPassword)
        {
            _view.Info_TextMeshProUGUI.text = isPassword ? "修改登录密码" : "设置登录密码";
        }

        /// <summary>
        /// 播放缩放动画并执行动画接受回调
        /// </summary>
        private void PlayButtonScale(Transform tran, Action action)
        {
            // Kills any running tween and resets the scale first, so repeated clicks restart from
            // scale 1 instead of compounding.
            tran.DOKill();
            tran.localScale = Vector3.one;
            // Scales to 1.2 in 0.125 s and back as two yoyo loops (0.25 s total), then runs the
            // action. SetLink ties the tween to the GameObject, so destroying it kills the tween
            // before the action runs.
            tran.DOScale(1.2f, 0.125f).SetLoops(2, LoopType.Yoyo).OnComplete(() => { action?.Invoke(); }).SetLink(tran.gameObject);
        }

        /// <summary>
        /// 点击设置密码
        /// </summary>
        private void OnClickSetPassWord()
        {
            // Clicks within 0.8 s of the last accepted action click are ignored. The timestamp is
            // stored before the TV check, so a refused TV click still restarts the window.
            if (Time.realtimeSinceStartup - _lastClickTime < 0.8f)
            {
                return;
            }
            _lastClickTime = Time.realtimeSinceStartup;
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(AppCmd.TV_NOT_SUPPORT_TIP);
                return;
            }
            PlayButtonScale(_view.SetPassWord.transform, EnterPasswordView);
        }

        private void EnterPasswordView()
        {
            // Picks the dialog from the cached flag, which SetupPswCallback flips after a
            // successful setup.
            if (_isSetPassWord)
            {
                _protocolProxy.ShowModifyPasswordDialog();
            }
            else
            {
                _protocolProxy.ShowSetupPasswordDialog();
            }
        }

        /// <summary>
        /// 点击更改绑定手机
        /// </summary>
        private void OnClickBindPhone()
        {
            if (Time.realtimeSinceStartup - _lastClickTime < 0.8f)
            {
                return;
            }
            _lastClickTime = Time.realtimeSinceStartup;
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(AppCmd.TV_NOT_SUPPORT_TIP);
                return;
            }
            PlayButtonScale(_view.BindPhone.transform, () => { _protocolProxy.ShowChangePhoneDialog(); });
        }

        /// <summary>
        /// 点击注销账号
        /// </summary>
        private void OnClickCancelAccount()
        {
            if (Time.realtimeSinceStartup - _lastClickTime < 0.8f)
            {
                return;
            }
            _lastClickTime = Time.realtimeSinceStartup;
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(AppCmd.TV_NOT_SUPPORT_TIP);
                return;
            }

            PlayButtonScale(_view.CancelAccount.transform, () => { _protocolProxy.ShowLogout(); });
        }

        /// <summary>
        /// 点击清除宝宝数据
        /// </summary>
        private void OnClickClearBabyData()
        {
            if (Time.realtimeSinceStartup - _lastClickTime < 0.8f)
            {
                return;
            }
            _lastClickTime = Time.realtimeSinceStartup;
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification(AppCmd.TV_NOT_SUPPORT_TIP);
                return;
            }

            PlayButtonScale(_view.RenewVip.transform, () =>
            {
                // In the editor the phone check is skipped and the delete window opens directly.
                // On devices it opens only once PhoneCheckResult reports success.
                if (Sys.Info.IsEditor)
                {
                    AppCore.UI.Show(UIs.WndDeleteBabyData);
                }
                else
                {
                    _protocolProxy.ShowPhoneCheckDialog();
                }
            });
        }

        /// <summary>
        /// 点击关闭
        /// </summary>
        private void OnClickClose()
        {
            // Uses a 1-second window against the shared timestamp but never updates it, so close
            // is blocked only right after an action click. For example, closing 0.5 s after
            // tapping set-password is ignored.
            if (Time.realtimeSinceStartup - _lastClickTime < 1)
            {
                return;
            }
            CloseView();
        }

        /// <summary>
        /// 关闭账户管理页
        /// </summary>
        private void CloseView()
        {
            // Removes the native callbacks added in OnShowed, hides the window, then releases the
            // TV and escape handlers added by OpenManifest.
            RemoveNativeCallback();
            Hide();
            CloseManifest();
        }

        private void Hide()
        {
            // Cleared before hiding, so PhoneCheckResult ignores any result that arrives
            // afterwards.
            _isShow = false;
            AppCore.UI.Hide(UIs.WndAccountManager);
        }

        #region TV遥控相关
        /// <summary>
        /// 绑定tv按钮
        /// </summary>
        private void BindTvButtons()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Registers a manifest keyed by NAME, with Close in the Back cluster and the four
                // action buttons in the Direction cluster.
                SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, NAME);
                SendNotification(TVRemoteControllerCmds.ADD_BUTTON, NAME, RemoteControlCluster.Back, _view.Close);
                SendNotification(TVRemoteControllerCmds.ADD_BUTTON, NAME, RemoteControlCluster.Direction, _view.SetPassWord, _view.BindPhone, _view.RenewVip, _view.CancelAccount);
            }
        }

        /// <summary>
        /// 打开panel_controller
        /// </summary>
        private void OpenManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification(TVRemoteControllerCmds.OPEN_MANIFEST, NAME);
                // Remote focus starts on the set-password button each time the window is shown.
                SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, NAME, _view.SetPassWord);
                RemoteControlManager.Caster.Add("HandlePress", OnReleaseTVButton);
            }

            // The escape handler is also registered off TV when the back-button option is on,
            // matching the check in CloseManifest.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 关闭panel_manifest
        /// </summary>
        private void CloseManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification(TVRemoteControllerCmds.CLOSE_MANIFEST, NAME);
                RemoteControlManager.Caster.Remove("HandlePress", OnReleaseTVButton);
            }
            // Uses the same conditions as OpenManifest, so each registration there is undone here.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        /// <summary>
        /// 监听tv输入
        /// </summary>
        /// <param name="buttonObject"></param>
        private void OnReleaseTVButton(System.Object buttonObject)
        {
            // Ignores presses while another manifest is current, so Back closes this window only
            // when it has remote focus. Back is the only button handled.
            if (RemoteControlManager.CurrentManifest.key != NAME)
                return;
            switch ((RemoteControlButton)buttonObject)
            {
                case RemoteControlButton.Back:
                    {
                        OnClickClose();
                    }
                    break;
            }
        }

        //监听手机back键
        private bool OnPressEscape()
        {
            // Acts only off TV, since TV Back arrives through OnReleaseTVButton; returns true in
            // every case, TV included.
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickClose();
            }
            return true;
        }
        #endregion
    }
}
