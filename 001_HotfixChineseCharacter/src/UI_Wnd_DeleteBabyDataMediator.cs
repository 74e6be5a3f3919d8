/*
 * Drives a window that lets the player wipe saved data for a baby, with each baby allowed this
 * only once. On show, it filters the game proxy's baby list down to babies whose ClearDataCount is
 * zero. It fills up to three selectable widgets from that list, or shows an empty state and hides
 * the confirm button. Confirm checks the network and the selection, shows a waiting UI, and sends
 * a ClearBabyDataRequest with the chosen IDs joined by commas. On success it sends one clear
 * notice per chosen baby, stops the heartbeat, switches the login state and asks for the baby list
 * again before closing this window and its parent; on failure it only logs and closes the waiting
 * UI.
 */
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_DeleteBabyDataMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_DeleteBabyDataMediator";

        private readonly UI_Wnd_DeleteBabyDataView _view;

        private ClearBabyInfoWidget _lastSelectItem;
        
        /// <summary>
        /// These are filled by OnInitData, and the handlers below assume it has already run.
        /// </summary>
        private GameProxy _gameProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private NativeProtocolProxy _protocolProxy;
        private SharjahEventProxy _sharjahEventProxy;
        
        /// <summary>
        /// Holds the babies still allowed a clear. It is rebuilt on every show, and its first three
        /// entries feed the three widgets in order.
        /// </summary>
        private List<BabyInfo> _babyInfos;

        /// <summary>
        /// Holds the comma-joined IDs of the selected babies, built in OnClickConfirm and reused in
        /// the success event so both map-state messages name the same set.
        /// </summary>
        private string _babys;

        public UI_Wnd_DeleteBabyDataMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The view is kept as its concrete type so the handlers can reach its buttons and
            // widgets.
            _view = viewComponent as UI_Wnd_DeleteBabyDataView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
            
        }

        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.Confirm_Button.onClick.AddListener(OnClickConfirm);
            _view.Close_Button.onClick.AddListener(OnClickClose);
        }

        protected override void OnRemoved()
        {
            // This clears every listener on both buttons, not only the two added in OnRegistered.
            _view.Confirm_Button.onClick.RemoveAllListeners();
            _view.Close_Button.onClick.RemoveAllListeners();
            
            // OnShowed registers the escape handler only under this same condition, so the removal
            // mirrors it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        public override void OnShowed()
        {
            base.OnShowed();
            // The eligible list must be rebuilt before choosing which state to show; the ?. makes
            // a null list count as empty.
            CheckNeedClearBaby();
            if (_babyInfos?.Count > 0)
            {
                ShowHasBaby();
            }
            else
            {
                ShowNobaby();
            }
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 检查当前的宝宝中是否有未清除过数据的
        /// </summary>
        private void CheckNeedClearBaby()
        {
            // A fresh list on each call drops babies cleared since the last show. Example:
            // ClearDataCount values 0, 1, 0 keep the first and third babies, in that order.
            _babyInfos = new List<BabyInfo>();
            for (int i = 0; i < _gameProxy.BabyInfo.babyInfos.Length; i++)
            {
                if (_gameProxy.BabyInfo.babyInfos[i].ClearDataCount == 0)
                {
                    _babyInfos.Add(_gameProxy.BabyInfo.babyInfos[i]);
                }
            }
        }

        /// <summary>
        /// 没有宝宝数据，说明宝宝信息一个没有
        /// </summary>
        private void ShowNobaby()
        {
            // In the empty state the Wu_nei_rong object and an already-deleted message are shown,
            // and the confirm button is hidden so no request can be sent.
            _view.Wu_nei_rong.SetActive(true);
            _view.Info_TextMeshProUGUI.text = "您已删除过数据，不能再次删除！";
            _view.Confirm.SetActive(false);
        }

        /// <summary>
        /// 有宝宝信息
        /// </summary>
        private void ShowHasBaby()
        {
            _view.Wu_nei_rong.SetActive(false);
            _view.Info_TextMeshProUGUI.text = "一个宝宝只能删除数据<color=#7595FF>1次</color>，请谨慎操作！";
            // This is only reached when the list is non-empty, so index 0 exists; with two
            // eligible babies the S_bao widget is not initialised here.
            _view.Yi_bao_Widget.Init(_babyInfos[0]);
            if (_babyInfos.Count > 1)
            {
                _view.E_bao_Widget.Init(_babyInfos[1]);
            }
            if (_babyInfos.Count > 2)
            {
                _view.S_bao_Widget.Init(_babyInfos[2]);
            }
            _view.Confirm.SetActive(true);
        }

        /// <summary>
        /// 点击确认清理数据
        /// </summary>
        private void OnClickConfirm()
        {
            //检查网络
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                // When offline, the text for key 100003 is shown as a toast and the method stops
                // before opening the waiting UI.
                SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                return;
            }
            // Selection state lives in the widgets themselves, and at least one of the three must
            // be chosen.
            if (!_view.Yi_bao_Widget.IsChoose && !_view.E_bao_Widget.IsChoose && !_view.S_bao_Widget.IsChoose)
            {
                SendNotification("appcmd_skip_show_toast", "请先选择宝宝");
                return;
            }
            // The waiting UI opens only after both checks pass, so the early returns leave none
            // behind; ClearFail closes it again.
            SendNotification("appcmd_open_waiting_ui");
            // The string is reset on each confirm, and a comma is added only when an ID is already
            // present. Example: first and third chosen with IDs 5 and 9 gives "5,9".
            _babys = string.Empty;
            if (_view.Yi_bao_Widget.IsChoose)
            {
                _babys = _view.Yi_bao_Widget.BabyID.ToString();
            }
            if (_view.E_bao_Widget.IsChoose)
            {
                if (string.IsNullOrEmpty(_babys))
                {
                    _babys = _view.E_bao_Widget.BabyID.ToString();
                }
                else
                {
                    _babys += string.Format(",{0}", _view.E_bao_Widget.BabyID);
                }
            }
            if (_view.S_bao_Widget.IsChoose)
            {
                if (string.IsNullOrEmpty(_babys))
                {
                    _babys = _view.S_bao_Widget.BabyID.ToString();
                }
                else
                {
                    _babys += string.Format(",{0}", _view.S_bao_Widget.BabyID);
                }
            }
            XPI.Log.Info("开始清理宝宝数据：" + _babys);
            ClearBabyDataRequest clear = new ClearBabyDataRequest();
            clear.babys = _babys;
            _sharjahEventProxy.SendMapState("清理宝宝数据-"+_babys);
            // The outcome arrives through callbacks, either ClearBabyDataSuccess or ClearFail.
            _networkMessageProxy.SendGameMessage(clear, ClearBabyDataSuccess, ClearFail);
        }
        
        /// <summary>
        /// 清理数据成功，重新刷新宝宝列表表
        /// </summary>
        private void ClearBabyDataSuccess(BBJsonObject jsonObject)
        {
            // The selection is read again from the widgets, and one clear notice is sent per
            // chosen baby ID.
            if (_view.Yi_bao_Widget.IsChoose)
            {
                SendNotification("appcmd_clear_baby_data", _view.Yi_bao_Widget.BabyID);
            }
            if (_view.E_bao_Widget.IsChoose)
            {
                SendNotification("appcmd_clear_baby_data", _view.E_bao_Widget.BabyID);
            }
            if (_view.S_bao_Widget.IsChoose)
            {
                SendNotification("appcmd_clear_baby_data",_view.S_bao_Widget.BabyID);
            }
            SendNotification("appcmd_skip_show_toast", "清除宝宝数据成功");
            _sharjahEventProxy.SendMapState("清理宝宝数据-"+_babys+"-成功");
            //清除宝宝数据成功后要重拉宝宝列表(清除后，切换宝宝列表可能有变化)
            _protocolProxy.StopHeartBeat();
            // The login state is set before the re-fetch notification is sent.
            _gameProxy.loginState = LoginState.自动登录中;
            SendNotification("nativeloginmanagercmds_reget_baby_info");
            // Passing true also hides the account manager window.
            Hide(true);
        }

        /// <summary>
        /// 清理数据失败
        /// </summary>
        private void ClearFail(string code, string msg)
        {
            // This only logs and closes the waiting UI; the window stays open with its current
            // selections.
            XPI.Log.Error("清除数据失败：" + code + " - " + msg);
            SendNotification("appcmd_close_waiting_ui");
        }
        
        
        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        private void OnClickClose()
        {
            Hide(false);
        }

        /// <summary>
        /// This is the shared close path for confirm success, the close button and escape. It also
        /// hides the three widgets and always unregisters the escape handler.
        /// </summary>
        private void Hide(bool isHideParent)
        {
            if (isHideParent)
            {
                AppCore.UI.Hide(Main.UIs.WndAccountManager);
            }
            AppCore.UI.Hide(Main.UIs.WndDeleteBabyData);
            _view.Yi_bao_Widget.Hide();
            _view.E_bao_Widget.Hide();
            _view.S_bao_Widget.Hide();
            App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
        }
        
        private bool OnPressEscape()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                Hide(false);
            }
            // Returns true whether or not the window was hidden.
            return true;
            
        }
    }
}
