/*
 * Runs a network window with two states: a loading state and a no-network state with return and
 * refresh buttons. OnShowed reads the shown data: item 0 chooses loading, and item 1 supplies the
 * no-network message. In the loading state, one timer reveals the spinner after 0.2 s and another
 * falls back to the no-network state after 12 s. A third timer, created once, mirrors the Di_da
 * image every 0.25 s while loading. Notices can suppress that fallback or close the window. The
 * _isShow flag stops late timers and repeated hides from acting after the window is hidden.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Time = UnityEngine.Time;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_NetworkMediator : ViewMediator
	{
		public const string NAME = "UI_Wnd_NetworkMediator";
		
        /// <summary>
        /// The as cast leaves this field null if the view component is not a UI_Wnd_NetworkView.
        /// </summary>
        private readonly UI_Wnd_NetworkView _view;

        /// <summary>
        /// These three proxies are null until OnInitData fills them. HandleNotices, ConnectFail and
        /// OnClickRefresh dereference them without checks.
        /// </summary>
        private NetworkStatusProxy _networkStatusProxy;
        private AgeReading.AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;

        /// <summary>
        /// This flag is true only while the loading state is active. OnPressEscape uses it to
        /// swallow back presses during loading.
        /// </summary>
        private bool _isShowLoading;
        /// <summary>
        /// This handle is the 12 s fallback to the no-network state. _delayTimeHandler is the 0.2 s
        /// spinner reveal, and _intervalTimeHandler is the repeating image flip.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _timeHandler;
        private ILRuntime.Redstone.ITimeHandler _delayTimeHandler;
        private ILRuntime.Redstone.ITimeHandler _intervalTimeHandler;
        /// <summary>
        /// This flag is set in OnShowed and cleared by Hide or by the scene-loading branch of
        /// OnClickClose. Delayed callbacks check it, so nothing is shown after the window is
        /// hidden.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// This flag is set by a notice and cleared in ResetState, so it holds for the current
        /// showing only. While it is set, ConnectFail does nothing.
        /// </summary>
        private bool _isIgnoreNetCheck;
        private AgeReading.ArNormalClickBaseWidget _noNetClick;
        /// <summary>
        /// This field holds the Time.time of the last voice playback. It starts at 0, so a call
        /// before 5 s of game time is skipped; for example, at Time.time 3, the gap 3 - 0 is less
        /// than 5.
        /// </summary>
        private float _time;
        /// <summary>
        /// This value alternates between 1 and -1 on every interval tick.
        /// </summary>
        private int _scaleX = 1;
        
        
        public UI_Wnd_NetworkMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_NetworkView;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("agebasedreadingcmds_ignore_net_check_state");
            notices.Add("agebasedreadingcmds_close_loading");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "agebasedreadingcmds_ignore_net_check_state":
                    _isIgnoreNetCheck = true;
                    break;
                // Hide returns early if the window is already hidden, but the proxy's retry state
                // is closed either way.
                case "agebasedreadingcmds_close_loading":
                    Hide();
                    _ageReadingCommonProxy.CloseRetryState();
                    break;
            }
        }

        public override void OnInitData()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReading.AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
        }

        public override void OnInitWidget()
        {
            // The interval is created here only; ShowLoading starts it, ShowNoNetwork and
            // ResetState stop it, and only OnRemoved removes it.
            _intervalTimeHandler = SGlobal.CurrentScene.Time.AddInterval(SGlobal.CurrentScene,  IntervalCall, 0.25f ,false, false);
        }

        private void IntervalCall(int t)
        {
            // Each tick turns 1 into -1 or -1 into 1, so the image is mirrored every 0.25 s, which
            // makes one full cycle per 0.5 s.
            _scaleX *= -1;
            _view.Di_da.transform.localScale = new Vector3(_scaleX, 1, 1);
        }

        protected override void OnRegistered()
        {
            _view.Fan_hui_jian_Button.onClick.AddListener(OnClickClose);
            _view.Shua_xin_Button.onClick.AddListener(OnClickRefresh);
            
            // Clicks on the no-network mask play the rate-limited voice. Clicks stay disabled
            // until ShowNoNetwork enables them, and ResetState disables them again.
            _noNetClick = AddWidget<AgeReading.ArNormalClickBaseWidget>(_view.NoNetClickMask.transform);
            _noNetClick.SetClickCallback(PlayNoNetVoice);
            _noNetClick.SetIsCanClick(false);
            _noNetClick.SetIsIgnoreSound(true);
            
            _view.Shua_xin_Button.gameObject.SetActive(true);
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // ResetState runs first so that timers and active states from an earlier showing do
            // not carry into this one.
            ResetState();
            
            _isShowLoading = false;
            if (_view.data.Length > 0) 
            {
                // This is an unboxing cast, so the first data item must be a boxed bool or the
                // cast throws.
                _isShowLoading = (bool)_view.data[0];
            }

            _isShow = true;
            if (_isShowLoading)
            {
                ShowLoading();
            }
            else
            {
                string msg = "网络未连接，请检查网络...";
                // The second data item is read only on the no-network path. When it is absent, the
                // default message is used.
                if (_view.data.Length > 1)
                {
                    msg = _view.data[1].ToString();
                }
                ShowNoNetwork(msg);
            }
            
            // The escape handler is registered only when the back-button option is on. Every
            // unregister below checks the same option, so the calls stay paired.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        protected override void OnRemoved()
        {
            _view.Shua_xin_Button.onClick.RemoveAllListeners();
            _view.Fan_hui_jian_Button.onClick.RemoveAllListeners();
            
            // The null-conditional accesses allow removal to proceed even when the current scene
            // or its timer is gone at teardown.
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }

            if (_intervalTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_intervalTimeHandler);
            }

            if (_delayTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_delayTimeHandler);
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void ShowLoading()
        {
            // The spinner appears only after 0.2 s, so a load closed sooner never shows it. The 12
            // s timeout runs in parallel and ends loading unless a notice or a button hides the
            // window first.
            _delayTimeHandler = SGlobal.CurrentScene.Time.AddTimeout( SGlobal.CurrentScene,  ShowLoadingView, 0.2f, true);
            _timeHandler = SGlobal.CurrentScene.Time.AddTimeout( SGlobal.CurrentScene, ConnectFail, 12f, true);
            _intervalTimeHandler?.Start();
        }

        private void ShowLoadingView()
        {
            if (!_isShow)
            {
                return;
            }
            // The view is shown only while the window is still visible, so a delay that fires
            // after Hide does nothing.
            _view.LoadingState.SetActive(true);
        }

        private void ConnectFail()
        {
            if (!_isIgnoreNetCheck)
            {
                // When the proxy reports a connection, a different message replaces the default
                // one. The common proxy's failure callback is then notified after the no-network
                // state is shown.
                var msg = _networkStatusProxy.CheckNetworkConnected() ? "当前网络差，请检查网络..." : "网络未连接，请检查网络...";
                ShowNoNetwork(msg);
                _ageReadingCommonProxy.OnLoadingFailCallback();
            }
        }

        private void ShowNoNetwork(string msg)
        {
            if (!_isShow)
            {
                return;
            }
            
            // Clearing the loading flag lets a back press hide the window from this state, and
            // stopping the interval freezes the image flip.
            _isShowLoading = false;
            _intervalTimeHandler?.Stop();
            _view.Tip_TextMeshProUGUI.text = msg;
            _view.NoNetWorkState.SetActive(true);
            // A screen-adaptation notice is sent with the SafeArea's container after the state is
            // activated, so it can lay out the now-visible buttons.
            UpdateAdaptiveContainer();
            _noNetClick.SetIsCanClick(true);
            PlayNoNetVoice();
        }

        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", new object[]{_view.SafeArea.GetComponent<SafeAreaAdaptiveContainer>()});
        }

        private void PlayNoNetVoice()
        {
            // Playback is limited to once every 5 s. For example, after a play at 10.0, a call at
            // 13.0 gives 3 < 5 and is skipped, while a call at 15.0 plays and stores 15.0.
            if (Time.time - _time < 5)
            {
                return;
            }

            _time = Time.time;
            Audio.Voice.Play("_com/audio/voice/vhzty00001.ogg", false);
        }

        /// <summary>
        /// This method leaves _isShow untouched, and it only stops the interval because that timer
        /// is reused across showings, while it removes the two timeouts.
        /// </summary>
        private void ResetState()
        {
            _isIgnoreNetCheck = false;
            _view.LoadingState.SetActive(false);
            _view.NoNetWorkState.SetActive(false);
            _noNetClick.SetIsCanClick(false);
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHandler);
            }

            if (_delayTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_delayTimeHandler);
            }
            _intervalTimeHandler?.Stop();
        }

        private void OnClickRefresh()
        {
            // Without a connection, the window stays open and shows the voice plus a toast built
            // from text key 100005. With a connection, it hides and reports the retry as
            // successful.
            var isConnect = _networkStatusProxy.CheckNetworkConnected();
            if (!isConnect)
            {
                PlayNoNetVoice();
                SendNotification("appcmd_skip_show_toast", new object[]{AppCore.GetText("100005")});
                return;
            }
            Hide();
            _ageReadingCommonProxy.RetrySuccess();
        }

        private void OnClickClose()
        {
            // The escape handler is unregistered here directly because the scene-loading branch
            // below never calls Hide, which would otherwise do it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            
            AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy").ClearReadClickData();
            AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy").ResetData();
            // If no AgeReadingProxy was found at init, this branch loads the age-reading scene
            // instead. It marks the window hidden without calling AppCore.UI.Hide.
            if (_ageReadingProxy == null)
            {
                _isShow = false;
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                    .LoadScene("agereading.seg/agereading.unity",
                        AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetAgeReadingSegmentName(),
                        ProjectID.Main,
                        null,
                        null);
                return;
            }
            Hide();
            CloseRetryState();
            _ageReadingProxy.OnRetryToMainPanelCallback();
        }

        /// <summary>
        /// Because of the _isShow guard, a second call does nothing, so notices, buttons and escape
        /// can all call Hide safely.
        /// </summary>
        private void Hide()
        {
            if (!_isShow)
            {
                return;
            }
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            _isShow = false;
            AppCore.UI.Hide(Main.UIs.WndNetwork);
            ResetState();
        }

        /// <summary>
        /// This is the one proxy call here that checks for null, so it can run even if OnInitData
        /// has not filled the proxy.
        /// </summary>
        public void CloseRetryState()
        {
            if (_ageReadingCommonProxy != null)
            {
                _ageReadingCommonProxy.CloseRetryState();
            }
        }

        /// <summary>
        /// The method returns true in both branches. During loading, the press is consumed without
        /// hiding the window.
        /// </summary>
        private bool OnPressEscape()
        {
            if (_isShowLoading)
            {
                return true;
            }
            Hide();
            return true;
        }
    }
}
