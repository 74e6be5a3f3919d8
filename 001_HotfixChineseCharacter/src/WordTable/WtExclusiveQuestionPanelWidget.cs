/*
 * A panel where the user picks question types for a self-chosen exercise, then starts it once VIP
 * or free-use access and resource downloads allow. The chosen types live in the shared
 * exclusiveExerciseQuestionTypes collection, which the type and select-all buttons edit and
 * ShowOrHideButton reads. Starting builds segment ids, asks the download proxy whether any need
 * updating, and then either enters the exercise or downloads them. Preinstalled builds download
 * through GlobalEventProxy, and others through SegmentDownloadWidget with progress. Completion
 * goes to DownloadSuccess or DownloadFail. While a non-preinstall download runs, the download
 * area's active flag marks it as in progress, and clicks and late completions are checked against
 * that flag.
 */
namespace Hotfix.ChineseCharacter.WordTable
{
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using XPI;
    using Hotfix.ChineseCharacter.Download;

    public class WtExclusiveQuestionPanelWidget : BaseWidget
    {
        //自选题型按钮 -- 多选
        private readonly Color32 _selectedTextColor = Color.white;
        private readonly Color32 _selectedIconColor = new Color32(209, 250, 188, 255);
        private readonly Color32 _unselectedTextColor = new Color32(138, 172, 202, 255);
        private readonly Color32 _unselectedIconColor = new Color32(191, 200, 228, 255);

        /// <summary>
        /// One widget per child of the button area, created in Initialize.
        /// </summary>
        QuestionTypeButtonWidget[] _quuestionButtons;
        WordTableCommonProxy _commonProxy;
        SegmentDownloadProxy _downloadProxy;
        SharjahEventProxy _sharjahProxy;
        NetworkStatusProxy _networkStatusProxy;
        GameProxy _gameProxy;
        SegmentDownloadWidget _downloadWidget;

        /// <summary>
        /// Whether a non-VIP user may start. VIP users always get true. Refreshed only when
        /// ShowOrHideButton is called with true.
        /// </summary>
        private bool _isFree = false;
        private int _value;//presentage value
        private string[] _segments;//ResIds
        /// <summary>
        /// Start time from ConvertDateTimeInt. Success and failure events report the current value
        /// minus this.
        /// </summary>
        private int _downloadTime;

        UnityEngine.UI.Button _lastButton;
        UnityEngine.UI.Button _beginExerciseButton;
        UnityEngine.UI.Button _allButton;

        GameObject _downloadObj;
        GameObject _waitDownloadObj;
        GameObject _downloadFillObj;
        Image _fillImage;
        TMP_Text _fillText;
        GameObject _freeTip;
        GameObject _vipTip;
        protected WtExclusiveQuestionPanelWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            _commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(nameof(WordTableCommonProxy));
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy));
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(nameof(NetworkStatusProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
            //自选题型按钮
            Transform trans = FindObject("按钮区", transform).transform;
            _quuestionButtons = new QuestionTypeButtonWidget[trans.childCount];
            for (int i = 0; i < _quuestionButtons.Length; i++)
            {
                _quuestionButtons[i] = AddWidget<QuestionTypeButtonWidget>(trans.GetChild(i));
                _quuestionButtons[i].Init(OnClickTypeButton);
                _quuestionButtons[i].SetColor(_selectedTextColor, _selectedIconColor, _unselectedTextColor, _unselectedIconColor); 
            }
            // The begin button starts hidden until at least one type is chosen and the button is
            // asked to show.
            _beginExerciseButton.gameObject.SetActive(false);
            _allButton.onClick.AddListener(OnClickAllButton);
            _lastButton.onClick.AddListener(OnClickLastButton);
            _beginExerciseButton.onClick.AddListener(OnClickBeginExerciseButton);
        }
        /// <summary>
        /// VIP users see neither tip and may start. Otherwise, GetSelfTableTrainTimes decides: true
        /// shows the free tip, and false shows the VIP tip.
        /// </summary>
        private void RefreshEnterState()
        {
            _isFree = true;
            _freeTip.SetActive(false);
            _vipTip.SetActive(false);
            if (_gameProxy.IsVip())
            {
                return;
            }
            _isFree = _gameProxy.KeyProxy.GetSelfTableTrainTimes();
            _freeTip.SetActive(_isFree);
            _vipTip.SetActive(!_isFree);
        }
        protected override void OnDispose()
        {
            // A destroyed Unity object compares equal to null. When it does, the listeners are
            // left alone.
            if (gameObject == null)
            {
                return;
            }
            _allButton.onClick.RemoveAllListeners();
            _lastButton.onClick.RemoveAllListeners();
            _beginExerciseButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 设置为初始化状态
        /// </summary>
        public void SetDafaultState()
        {
            for (int i = 0; i < _quuestionButtons.Length; i++)
            {
                _quuestionButtons[i].UnSelect();
            }
            ShowOrHideButton(false);
            _commonProxy.exclusiveExerciseQuestionTypes.Clear();
            StopDownload();
            gameObject.SetActive(false);
        }


        /// <summary>
        /// 显示或隐藏按钮
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowOrHideButton(bool isShow)
        {
            // Refreshing access here keeps the free or VIP tip, which sits under the begin button,
            // up to date whenever the button may appear.
            if (isShow)
            {
                RefreshEnterState();
            }
            // The button is visible only when isShow is true and at least one type is chosen. An
            // empty list hides it even when isShow is true. The activeSelf checks skip redundant
            // SetActive calls.
            if (_commonProxy.exclusiveExerciseQuestionTypes.Count>=1)
            {
                if (_beginExerciseButton.gameObject.activeSelf != isShow)
                {
                    _beginExerciseButton.gameObject.SetActive(isShow);
                }
            }
            else
            {
                if (_beginExerciseButton.gameObject.activeSelf)
                {
                    _beginExerciseButton.gameObject.SetActive(false);
                }
            }
        }
        //上一步
        private void OnClickLastButton()
        {
            AppCore.Facade.SendNotification("wordtablecmds_click_exclusive_last_button");
        }
        //开始练习 
        private void OnClickBeginExerciseButton()
        {
            // A visible download area means a non-preinstall download is running, so repeated
            // clicks are ignored.
            if (_downloadObj.activeSelf)
            {
                return;
            }

            if (!_gameProxy.IsVip() && !_isFree)
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_自选复习);
                return;
            }

            _commonProxy.DrawSelfQuestionType();
            WordTableProxy wordTableProxy=AppCore.Facade.GetProxy<WordTableProxy>(nameof(WordTableProxy));

            // The final true argument is passed to the word table proxy, and its meaning depends
            // on that proxy.
            List<string> ids = wordTableProxy.GetExclusiveExerciseSegs(_commonProxy.exclusiveExerciseItemType, _commonProxy.exclusiveExerciseWords, true);//得到目标的文件 Id
            _segments = ids.ToArray();
            
            if (_downloadProxy == null)
            {
                _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            }

            if (_downloadProxy.CheckNeedUpdateSegmentAll(ids, true))
            {
                // The lambda is handed to the network check. It totals the segment sizes and
                // requests a download verification dialog with that size. The download starts here
                // only when the check returns true.
                if (_networkStatusProxy.DownloadNetworkCheck(_segments, () =>
                {
                    long size = _downloadProxy.GetSegmentSize(_segments);
                    AppCore.Facade.SendNotification("appcmd_open_download_verification", "wordtablecmds_download_question_panel_verify", size);
                }))
                {
                    StartDownload();//下载自选练习的文件
                }
            }
            else
            {
                // Nothing needs updating, so the exercise is entered directly.
                AppCore.Facade.SendNotification("wordtablecmds_enter_exclusive_exercise");
            }
        }

        public void StartDownload()
        {
            // The preinstall path gets OnFinishDownload for completion and StopDownload as a
            // further callback. It never shows the download area.
            if (ChineseCharacterUtility.IsPreinstall())
            {
                AppCore.Facade.GetProxy<GlobalEventProxy>(nameof(GlobalEventProxy)).DownloadSegment(_segments, OnFinishDownload, null, StopDownload);
            }
            else
            {
                NormalStartDownload();
            }
            _downloadTime = ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime());
            _sharjahProxy.SendStartDownload(SharjahEventProxy.DownloadModule.识字表, SharjahEventProxy.DownloadTimingType.手动下载);
        }
        /// <summary>
        /// Hides the begin button and shows the download area. The waiting indicator stays up until
        /// SetFillValue sees positive progress. The widget receives the progress and finish
        /// callbacks before the download notification is sent.
        /// </summary>
        public void NormalStartDownload()
        {
            ShowOrHideButton(false);
            _downloadObj.SetActive(true);
            _downloadFillObj.SetActive(false);
            _waitDownloadObj.SetActive(true);
            _downloadWidget.Init(_segments, null, SetFillValue, OnFinishDownload);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
        }
        //题型按钮点击
        private void OnClickTypeButton(QuestionTypeButtonWidget button)
        {
            // The type buttons update the visible state and the shared list together, so they stay
            // matched. This handler does not change the begin button itself; it sends a
            // notification.
            if (button.IsSelected)
            {
                button.IsSelected= false;
                _commonProxy.exclusiveExerciseQuestionTypes.Remove(button.buttonPlayType);
            }
            else
            {
                button.IsSelected = true;
                _commonProxy.exclusiveExerciseQuestionTypes.Add(button.buttonPlayType);
            }
            
            AppCore.Facade.SendNotification("wordtablecmds_click_exclusive_question_button");
        }
        //点击全选习题
        private void OnClickAllButton()
        {
            // Only unselected buttons are added, so select-all never adds a type that a button
            // already has in the list.
            for (int i = 0; i < _quuestionButtons.Length; i++)
            {
                if (!_quuestionButtons[i].IsSelected)
                {
                    _quuestionButtons[i].IsSelected = true;
                    _commonProxy.exclusiveExerciseQuestionTypes.Add(_quuestionButtons[i].buttonPlayType);
                }
            }
            ShowOrHideButton(true);
        }

        /// <summary>
        /// Values above 1 are cut to 1 for the fill. Values at or below 0 leave the waiting
        /// indicator in place. The text is floored and capped at 99. For example, 0.456 gives
        /// "45%", and 1.0 fills the bar but still reads "99%".
        /// </summary>
        private void SetFillValue(float value)
        {
            const int MAX_VALUE = 99;
            if (value > 1)
            {
                value = 1;
            }
            if (value <= 0)
            {
                return;
            }
            if (!_downloadFillObj.activeSelf)
            {
                _downloadFillObj.SetActive(true);
                _waitDownloadObj.SetActive(false);
            }
            _fillImage.fillAmount = value;
            _value = Mathf.FloorToInt(value * 100);
            if (_value > MAX_VALUE)
            {
                _value = MAX_VALUE;
            }
            _fillText.text = $"{_value}%";
        }
        private void OnFinishDownload(System.Exception exception)
        {
            // In non-preinstall mode, a completion that arrives after the download area was
            // hidden, for example by StopDownload, is ignored. In preinstall mode, completion is
            // always handled.
            if (!ChineseCharacterUtility.IsPreinstall() && !_downloadObj.activeSelf)
            {
                return;
            }
            if (exception == null)
            {
                DownloadSuccess();
            }
            else
            {
                DownloadFail(exception);
            }

            // Runs after both success and failure, ending the in-progress state and dropping the
            // segment ids.
            _downloadObj.SetActive(false);
            _segments = null;
        }


        public void StopDownload()
        {
            // Does nothing unless the download area is showing, so calling it when idle is
            // harmless.
            if (!_downloadObj.activeSelf)
            {
                return;
            }
            _downloadObj.SetActive(false);
            ShowOrHideButton(true);
            // ClearCallback is called only while segment ids are still held. OnFinishDownload sets
            // them to null.
            if (_segments != null)
            {
                _downloadWidget?.ClearCallback();
            }
        }
        void DownloadSuccess()
        {
            AppCore.Facade.SendNotification("wordtablecmds_enter_exclusive_exercise");
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.识字表, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.成功, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime, null);
        }
        void DownloadFail(System.Exception exception)
        {
            // When disconnected, only a fixed text toast is shown. Otherwise, the tip audio is
            // stopped, a tip is toasted if GetDownloadExTip returns one, and the message is
            // logged.
            if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100003"));
            }
            else
            {
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
                string tip = ChineseCharacterUtility.GetDownloadExTip(exception);
                if (tip != null)
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", tip);
                }
                Log.Error(exception.Message);
            }
            // The begin button is offered again so the user can retry. The failure event carries
            // the exception message.
            ShowOrHideButton(true);
            _sharjahProxy.SendFinishDownload(SharjahEventProxy.DownloadModule.识字表, SharjahEventProxy.DownloadTimingType.手动下载, SharjahEventProxy.DownloadResult.失败, ChineseCharacterUtility.ConvertDateTimeInt(ChineseCharacterUtility.GetCurrentTime()) - _downloadTime, exception.Message);
        }
        protected override void InitFinder()
        {
            _lastButton = FindObject("上一步", this.transform).GetComponent<UnityEngine.UI.Button>();
            _beginExerciseButton = FindObject("开始练习", this.transform).GetComponent<UnityEngine.UI.Button>();
            _allButton = FindObject("全选Button", this.transform).GetComponent<UnityEngine.UI.Button>();
            _downloadObj = FindObject("下载部分", transform);
            _waitDownloadObj = FindObject("等待", _downloadObj.transform);
            _downloadFillObj = FindObject("下载进度", _downloadObj.transform);
            _fillImage = FindObject("Fill", _downloadFillObj.transform).GetComponent<Image>();
            _fillText = FindObject("Text", _downloadFillObj.transform).GetComponent<TMP_Text>();
            // Both tips are children of the begin button, so they are hidden whenever it is.
            _freeTip = FindObject("开始练习/Free", transform);
            _vipTip = FindObject("开始练习/SVIP", transform);
        }
    }
}
