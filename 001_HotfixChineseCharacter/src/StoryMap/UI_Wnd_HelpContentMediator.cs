/*
 * Drives the help window that shows one customer-service answer and the actions tied to it. When
 * shown, it takes the first data item as a CustomQuestion and builds TextMeshPro rich text from
 * it, turning the link text into a clickable link tag and filling in the service phone number. It
 * then loads zero, one or two images and sizes the scroll area to fit. Taps on links go to the
 * member center, native pages, login, or close this window. The confirm button starts a cache
 * clear, a data upload or a data update; upload and update first show a prompt, and the matching
 * notice comes back through HandleNotices to do the work.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.SubAppSys;
using Babybus.Evo.SubAppSys.SuperDownload;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_HelpContentMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_HelpContentMediator";

        /// <summary>
        /// Cast with "as", so it is null for any other view type; every later member access assumes
        /// the help view.
        /// </summary>
        private readonly UI_Wnd_HelpContentView _view;

        private NetworkStatusProxy _networkStatusProxy;
        private GameProxy _gameProxy;
        private NativeProtocolProxy _protocolProxy;

        private BackButtonWidget _backButtonWidget;

        /// <summary>
        /// Created on first use in ForceTransitionData and reused by later calls.
        /// </summary>
        private ForceUpdateUserDataTransition _updateUserDataTransition;

        /// <summary>
        /// True only after OnShowed has finished. The back button and escape handlers do nothing
        /// while it is false, and the first back press clears it so the window is hidden once.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// Both are emptied by ResetState on every show; _linkInfo picks the action run by
        /// OnClickConfirm.
        /// </summary>
        private string _link;
        private string _linkInfo;
        /// <summary>
        /// Set on the first failed ClearCache and never cleared, so at most one retry happens for
        /// this mediator.
        /// </summary>
        private bool _isHasAgain;


        public UI_Wnd_HelpContentMediator(object viewComponent)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_HelpContentView;
        }

        /// <summary>
        /// These names match the first argument passed to appcmd_show_message_tip by UploadData,
        /// UpdateData and ClearCache, which pairs each prompt with the action that runs when its
        /// notice arrives.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("appcmd_upload_data");
            notices.Add("appcmd_check_force_transition_data");
            notices.Add("appcmd_confirm_clear_cache");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_upload_data":
                    SyncData();
                    break;
                case "appcmd_check_force_transition_data":
                    ForceTransitionData();
                    break;
                case "appcmd_confirm_clear_cache":
                    ConfirmClearCache();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// The proxies are fetched once here and used later by the click, confirm and notice
        /// handlers.
        /// </summary>
        public override void OnInitData()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
        }

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {
            // LoadBackButton is async void and is not awaited, so _backButtonWidget stays null
            // until the prefab loads; OnShowed checks for this.
            LoadBackButton();
            _view.Info.OnClick(OnClickInfo);
            _view.Confirm_Button.onClick.AddListener(OnClickConfirm);
        }

        protected override void OnRemoved()
        {
            _view.Confirm_Button.onClick.RemoveAllListeners();
            // Uses the same check as OnShowed; the handler may already have been unregistered by
            // OnClickBackButton.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override async void OnShowed()
        {
            base.OnShowed();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }

            // Clears images, scroll size and the confirm panel left from a previously shown
            // question before the new one is built.
            ResetState();

            if (_view.data.Length > 0)
            {
                // Only the first element is used; any other type leaves the text and images as
                // they were after the reset.
                if (_view.data[0] is CustomQuestion customQuestion)
                {
                    string answer = customQuestion.Answer;
                    string linShow;
                    if (!string.IsNullOrEmpty(customQuestion.Link))
                    {
                        _link = customQuestion.Link;
                        // Example: Link "here" with LinkInfo "AutoRenew" becomes
                        // "<link=AutoRenew><color=#4472C6><u>here</u></color></link>", so
                        // OnClickInfo later reads the link ID "AutoRenew". Replace swaps every
                        // occurrence of the link text.
                        linShow = "<link=" + customQuestion.LinkInfo + "><color=#4472C6><u>" + customQuestion.Link + "</u></color></link>";
                        answer = answer.Replace(_link, linShow);
                    }
                    if (answer.Contains("servicephone"))
                    {
                        answer = answer.Replace("servicephone", _protocolProxy.GetServiceTel());
                    }
                    _view.Info_TextMeshProUGUI.text = answer + "\r\n ";
                    // Forces layout now so the text height that CheckScroll reads from
                    // Info_RectTransform matches the new text.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(_view.Info_RectTransform);
                    // Awaited so that CheckScroll sees which image group is active.
                    await ShowPic(customQuestion.Pic).SuppressCancellationThrow();
                    if (customQuestion.Code.Equals("Confirm"))
                    {
                        _view.ConfirmInfo.SetActive(true);
                        // The stored LinkInfo is the key that OnClickConfirm switches on.
                        _linkInfo = customQuestion.LinkInfo;
                    }
                }
            }

            SendNotification("appcmd_close_waiting_ui");
            // The short delay comes before CheckScroll reads sizes, and _isShow is set only after
            // that, so back presses before then are ignored.
            await UniTask.Delay(10).SuppressCancellationThrow();
            CheckScroll();
            _isShow = true;
            // Covers the case where the back button loaded before the show finished; if it loads
            // later, LoadBackButton sends the same adapt notice itself.
            if (_backButtonWidget != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui", _backButtonWidget.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
        }


        private async void LoadBackButton()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token);
            // Destroyed is checked after the await because the mediator may have been removed
            // while the prefab was loading.
            if (!Destroyed && res.IsLoaded)
            {
                GameObject backButton = GameObject.Instantiate(res.Result, _view.transform);
                _backButtonWidget = AddWidget<BackButtonWidget>(backButton.transform);
                _backButtonWidget.SetClickCallBack(OnClickBackButton);
                SendNotification("screenadaptivecmds_adapt_ui", _backButtonWidget.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
        }

        private void OnClickBackButton()
        {
            // Clearing the flag before hiding makes repeated clicks or escape presses hide the
            // window only once.
            if (!_isShow) return;
            _isShow = false;
            AppCore.UI.Hide(UIs.WndHelpContent);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            // Always returns true, so the escape press is taken even when it is ignored: while the
            // native waiting UI is up or before the show completes.
            if (AppCore.UI.IsShowing(UIs.WndNativeWaiting) || !_isShow) return true;
            OnClickBackButton();
            return true;
        }

        private void OnClickInfo(ClickEvent clickEvent)
        {
            try
            {
                // Returns -1 when no link is under the pointer; the position is tested with the UI
                // camera.
                int linkIndex = TMP_TextUtilities.FindIntersectingLink(_view.Info_TextMeshProUGUI, clickEvent.PointerEventData.position, AppCore.UI.UICamera);
                Log.Info("linkIndex: " + linkIndex);
                if (linkIndex != -1)
                {
                    // The ID is the LinkInfo placed in the link tag by OnShowed.
                    string linkInfo = _view.Info_TextMeshProUGUI.textInfo.linkInfo[linkIndex].GetLinkID();
                    if (linkInfo.Equals("MemberCenter"))
                    {
                        _gameProxy.ToMemberCenter("客服问题", "VIP中心", null);
                    }
                    else if (linkInfo.Equals("AutoRenew"))
                    {
                        if (_gameProxy.IsLoginAccount())
                        {
                            _protocolProxy.ShowAutoRenew();
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.大地图在线客服.ToString());
                        }
                    }
                    else if (linkInfo.Equals("OrderOut"))
                    {
                        if (_gameProxy.IsLoginAccount())
                        {
                            _protocolProxy.ShowVipOrderOut();
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.大地图在线客服.ToString());
                        }
                    }
                    else
                    {
                        // Any other ID closes this window first, then passes the ID on with the
                        // hide-customer-center notice.
                        OnClickBackButton();
                        SendNotification("storymapuicmds_hide_customer_center", linkInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from link lookup or the handlers are logged here and go no further.
                Log.Exception(ex);
            }
        }

        private void OnClickConfirm()
        {
            // After ResetState _linkInfo is empty, so with no Confirm question the button does
            // nothing.
            switch (_linkInfo)
            {
                case "ClearCache":
                    ClearCache();
                    break;
                case "UploadData":
                    UploadData();
                    break;
                case "UpdateData":
                    UpdateData();
                    break;
                default:
                    break;
            }
        }

        private void CheckScroll()
        {
            // Example: text height 500 with a single image 300 high gives 500 + 300 + 120 = 920,
            // which is over 888, so scrolling turns on and the content is 920 high. With the
            // double image it is 500 + 660 = 1160. At 888 or less, scrolling stays off as set by
            // ResetState.
            float height = _view.Info_RectTransform.sizeDelta.y;
            if (_view.SingleTex.activeSelf)
            {
                height = height + _view.SingleTex_RectTransform.sizeDelta.y + 120;
            }
            else if (_view.DoubleTex.activeSelf)
            {
                height = height + 660;
            }
            if (height > 888)
            {
                _view.ScrollView_ScrollRect.vertical = true;
                _view.Content_RectTransform.sizeDelta = new Vector2(0, height);
            }
        }



        private void ResetState()
        {
            _view.Content_RectTransform.anchoredPosition = Vector2.zero;
            _view.Content_RectTransform.sizeDelta = Vector2.zero;
            _view.ScrollView_ScrollRect.vertical = false;
            _view.SingleTex.SetActive(false);
            _view.DoubleTex.SetActive(false);
            _link = "";
            _linkInfo = "";
            _view.ConfirmInfo.SetActive(false);
        }

        private async UniTask ShowPic(string pic)
        {
            if (!string.IsNullOrEmpty(pic))
            {
                // Names are comma-separated; beyond the second name they are ignored. "a," splits
                // into "a" and "", which takes the double path with an empty second name.
                string[] textures = pic.Split(",");
                if (textures.Length == 1)
                {
                    await ShowSigleTex(textures[0]).SuppressCancellationThrow();
                }
                else if (textures.Length >= 2)
                {
                    await ShowDoubleTex(textures[0], textures[1]).SuppressCancellationThrow();
                }
            }
        }

        private async UniTask ShowSigleTex(string name)
        {
            // SuppressCancellationThrow yields a (canceled, result) tuple; Item2 is null when
            // loading was canceled or failed.
            Texture texture = (await LoadDefaultTex(name).SuppressCancellationThrow()).Item2;
            _view.SingleTex_RawImage.texture = texture;
            _view.SingleTex_RawImage.SetNativeSize();
            _view.SingleTex.SetActive(true);
        }

        private async UniTask ShowDoubleTex(string n1, string n2)
        {
            Texture t1 = (await LoadDefaultTex(n1).SuppressCancellationThrow()).Item2;
            _view.Tex01_RawImage.texture = t1;
            // Each await can outlive the mediator, so Destroyed is checked before the next load
            // and before showing the group.
            if (Destroyed) return;
            Texture t2 = (await LoadDefaultTex(n2).SuppressCancellationThrow()).Item2;
            _view.Tex02_RawImage.texture = t2;
            if (Destroyed) return;
            _view.DoubleTex.SetActive(true);
        }

        private async UniTask<Texture> LoadDefaultTex(string name)
        {
            // Example: name "a" loads "storymapuiaddition.seg/ui/customcenter/defaulttex/a.png".
            string path = $"storymapuiaddition.seg/ui/customcenter/defaulttex/{name}.png";
            IRes<Texture> res = await AppCore.Res.LoadAsync<Texture>(path, Token);
            // Returns null when the mediator is destroyed or the asset did not load; callers
            // assign it as is.
            return (!Destroyed && res.IsLoaded) ? res.Result : null;
        }

        /// <summary>
        /// First shows the waiting UI and stops downloads, with short delays in between. Then it
        /// deletes sub-apps, the data-service cache, download history and the persistent
        /// "cachefiles" folder, in that order.
        /// </summary>
        private async void ClearCache()
        {
            SendNotification("appcmd_open_waiting_ui", "", true);
            SendNotification("segmentdownloadmanagecmds_close_download");
            await UniTask.Delay(200).SuppressCancellationThrow();
            SubAppSuperDownloadMan.Current.CancelAll();
            await UniTask.Delay(200).SuppressCancellationThrow();
            try
            {
                await SubAppMan.DeleteAllAsync();
                App.Main.SubAppDataService.DeleteCache();
                await UniTask.Delay(200).SuppressCancellationThrow();
                AppCore.Facade.GetProxy<AgeReadingCommonProxy>(nameof(AgeReadingCommonProxy)).RemoveAllDownloadHistory();
                await FiDi.DeleteAsync("cachefiles", FiDi.PathType.Persistant).AsUniTask().SuppressCancellationThrow();
                await UniTask.Delay(200).SuppressCancellationThrow();
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                // A failure waits 500 ms and runs the whole sequence once more, without awaiting
                // that retry.
                if (!_isHasAgain)
                {
                    _isHasAgain = true;
                    await UniTask.Delay(500).SuppressCancellationThrow();
                    ClearCache();
                }
            }
            finally
            {
                SendNotification("appcmd_close_waiting_ui");
                // The finally block runs on success and on failure. The prompt carries
                // appcmd_confirm_clear_cache, which routes its confirm back to ConfirmClearCache.
                SendNotification("appcmd_show_message_tip", "appcmd_confirm_clear_cache", "已清除全部缓存\r\n为保证应用正常运行，请重启", "", false, "立即重启");
            }
        }

        private void ConfirmClearCache()
        {
            SendNotification("appcmd_open_waiting_ui", "", true);
            // Quits through the native protocol; the waiting UI covers the screen meanwhile.
            AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy)).Quit();
        }

        private void UploadData()
        {
            // Checks login before network; UpdateData checks them the other way round. Either
            // failure stops before the prompt.
            if (!_gameProxy.IsLoginBaby())
            {
                AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.大地图在线客服.ToString());
                return;
            }
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                return;
            }
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "appcmd_upload_data", "您只可在客服指导下使用该功能，否则请退出。点击确认后，将把本机游戏数据上传并同步。");
        }


        /// <summary>
        /// Runs on the appcmd_upload_data notice after the prompt is confirmed; it checks the
        /// network again because that may have changed while the prompt was open.
        /// </summary>
        private void SyncData()
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                return;
            }
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            AppCore.Facade.SendNotification("nativeloginmanagercmds_force_send_data");
        }

        private void UpdateData()
        {

            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                return;
            }
            if (!_gameProxy.IsLoginBaby())
            {
                AppCore.Facade.SendNotification("appcmd_open_login", LoginSource.大地图在线客服.ToString());
                return;
            }
            AppCore.Facade.SendNotification("appcmd_show_message_tip", "appcmd_check_force_transition_data", "您只可在客服指导下使用该功能，否则请退出。点击确认后，将把旧版本数据同步到新版本。");

        }

        /// <summary>
        /// Runs on appcmd_check_force_transition_data; the waiting UI opens before the transition
        /// starts fetching baby info.
        /// </summary>
        private void ForceTransitionData()
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
                return;
            }
            SendNotification("appcmd_open_waiting_ui", "请稍候...", true);
            if (_updateUserDataTransition == null)
            {
                _updateUserDataTransition = new ForceUpdateUserDataTransition();
            }
            _updateUserDataTransition.GetBabyInfo();
        }

    }
}
