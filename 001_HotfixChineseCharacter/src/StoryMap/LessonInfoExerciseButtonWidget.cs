/*
 * Drives a lesson's exercise button. On click it works out whether the exercise needs extra
 * downloadable segments, downloads them with a progress display if so, and then enters the
 * training scene. Init supplies the lesson info, and clicks do nothing until that lesson's data
 * reports finished. SetExerciseTrain resolves the training type from the checkpoint config.
 * Segments for that type are checked against the download proxy, and a needed download goes
 * through a network check before StartDownload, which uses the global event proxy in preinstall
 * mode and the attached SegmentDownloadWidget otherwise. Both paths report to OnFinishDownload;
 * enabling the object resets the button and disabling it stops a download.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 练习按钮下载组件
    /// </summary>
    public class LessonInfoExerciseButtonWidget : BaseWidget
    {
        private LessonUIInfo _courseInfo;
        /// <summary>
        /// Cached from the checkpoint config on the first click. Once it is non-empty, later
        /// SetExerciseTrain calls return early, so the type stays fixed for this widget.
        /// </summary>
        private string _trainStr;//替换小精灵，小精灵烤的是鸡肉
        private TrainingItemType _itemType = TrainingItemType.RoastChicken;
        private TrainingCourseInfo _trainingCourseInfo;
        private string[] _segments;
        /// <summary>
        /// Set true when the train string matches a known case. It gates both the segment lookup on
        /// click and the scene entry in EnterExercise.
        /// </summary>
        private bool _isSpriteTrain;
        
        /// <summary>
        /// Set by a successful download and cleared by SetOriState, so a click enters directly only
        /// until the object is next re-enabled or a download is stopped or fails.
        /// </summary>
        private bool _hasFinishDownload;
        /// <summary>
        /// When true, a successful download enters the exercise at once. StartDownload sets it;
        /// StopDownload and DownloadFail clear it.
        /// </summary>
        private bool _isEnterAfterDownloading;
        /// <summary>
        /// The last percentage written to the progress text.
        /// </summary>
        private int _value;
        
        private SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private NetworkStatusProxy _netProxy;
        private SegmentDownloadWidget _downloadWidget;
        
        private Button _button;
        // 主显控制
        private GameObject _downloadObj;
        private Image _fillImage;
        private TMP_Text _fillText;

        protected LessonInfoExerciseButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _button = transform.GetComponent<Button>();
            _downloadObj = BaseView.FindObject("下载部分", transform);
            _fillImage = BaseView.FindObject("下载部分/下载/进度", transform).GetComponent<Image>();
            _fillText = BaseView.FindObject("下载部分/下载/Text", transform).GetComponent<TMP_Text>();
        }
        
        protected override void Initialize()
        {
            _button.onClick.AddListener(OnClickExerciseButton);
            // Every activation resets the button and every deactivation stops a running download;
            // both hooks are removed again in OnDispose.
            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleOnDisableEvent(OnDisable);
            // The download widget sits on this same transform and is set up in NormalStartDownload
            // with this widget's progress and finish callbacks.
            _downloadWidget = AddWidget<SegmentDownloadWidget>(transform);
        }

        protected override void OnDispose()
        {
            // With Unity's overloaded null check, a destroyed GameObject compares equal to null,
            // so unhooking is skipped once the object is gone.
            if (gameObject == null)
            {
                return;
            }
            
            _button.onClick.RemoveAllListeners();
            gameObject.UnHandleOnEnableEvent(OnEnable);
            gameObject.UnHandleOnDisableEvent(OnDisable);
        }
        
        public void Init(LessonUIInfo info)
        {
            _courseInfo = info;
        }

        public void SetIsEnterAfterDownloading(bool isEnterAfterDownloading)
        {
            _isEnterAfterDownloading = isEnterAfterDownloading;
        }
        
        #region 主逻辑
        private void SetOriState()
        {
            // The base state: the progress display is hidden, any earlier download result is
            // forgotten, and the button is clickable.
            _downloadObj.SetActive(false);
            _hasFinishDownload = false;
            _button.interactable = true;
        }

        private void SetExerciseTrain()
        {
            // 小精灵细节
            if (!string.IsNullOrEmpty(_trainStr))
            {
                return;
            }

            // Defaults are set before the switch, so an unmatched train string leaves RoastChicken
            // as the item type and _isSpriteTrain as it was.
            var checkpointConfigData = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME).GetCheckpointGame(_courseInfo.CourseIndex);
            _trainStr = checkpointConfigData.TrainStr;
            _itemType = TrainingItemType.RoastChicken;
            _trainingCourseInfo = new TrainingCourseInfo
            {
                courseIndex = 46,
                gameType = StoryCheckpointProgressType.听音组词,
                name = "救小鸟"
            };
            // Each listed string marks a sprite training and picks its item type; only these
            // strings lead to a segment lookup and a scene entry.
            switch (_trainStr)
            {
                case "烤鸡":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.RoastChicken;
                    break;
                }
                case "打稻草人":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.ScarecrowHit;
                    break;
                }
                case "捉迷藏":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.HideSeek;
                    break;
                }
                case "打靶":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.Archery;
                    break;
                }
                case "跳云朵":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.JumpCloud;
                    break;
                }
                case "敲鼓":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.PlayDrum;
                    break;
                }
                case "摘水果":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.PickFruit;
                    break;
                }
                case "救小鸟":
                {
                    _isSpriteTrain = true;
                    _itemType = TrainingItemType.RoastChicken;
                    break;
                }
            }
        }
        #endregion
        
        private void OnEnable()
        {
            SetOriState();
        }

        private void OnDisable()
        {
            StopDownload();
        }

        private void OnClickExerciseButton()
        {
            if (_courseInfo == null)
            {
                return;
            }
            
            // Exercises are only available once the lesson itself is finished; the click is
            // ignored otherwise.
            if (!_courseInfo.Data.IsFinish())
            {
                return;
            }

            SetExerciseTrain();
            if (_hasFinishDownload)
            {
                EnterExercise();
            }
            else
            {
                if (_segmentProxy == null)
                {
                    _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
                }
                // Segments are recomputed on every click that has no finished download. Non-sprite
                // lessons keep null here and enter directly.
                _segments = null;
                if (_isSpriteTrain)
                {
                    _segments = _segmentProxy.GetSpriteTrainSegmentName(new[] { _itemType }).ToArray();
                }
                if (_segments == null || _segments.Length == 0)
                {
                    EnterExercise();
                }
                else
                {
                    if (_downloadProxy == null)
                    {
                        _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
                    }

                    // Only segments that still need an update lead to the network check.
                    // DownloadNetworkCheck returning true starts the download now, and it is given
                    // OpenNetVerification as a callback.
                    if (_downloadProxy.CheckNeedUpdateSegmentAll(new List<string>(_segments),false))
                    {
                        if (_netProxy == null)
                        {
                            _netProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
                        }
                        if (_netProxy.DownloadNetworkCheck(_segments, OpenNetVerification))
                        {
                            StartDownload();  
                        }
                    }
                    else
                    {
                        EnterExercise();
                    }
                }
            }

            // Reported on every click that passes the finished check, whether it downloads or
            // enters.
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendProgress("随堂练习");
        }

        private void OpenNetVerification()
        {
            // The size is computed from the _segments chosen by the most recent click and is sent
            // along with the lesson exercise verify command.
            var size = _downloadProxy.GetSegmentSize(_segments);
            AppCore.Facade.SendNotification("appcmd_open_download_verification", "storymapcmds_lesson_info_exercise_verify", size);
        }

        #region 下载部分

        public void StopDownload()
        {
            // Acts only in preinstall mode or while the progress display is visible. Dropping the
            // download widget's callbacks comes before the state reset, which also re-enables the
            // button.
            if (!(ChineseCharacterUtility.IsPreinstall() || _downloadObj.activeSelf))
            {
                return;
            }
            _downloadObj.SetActive(false);
            if (_segments != null && _segments.Length > 0)
            {
                _downloadWidget?.ClearCallback();
            }
            SetOriState();
            _isEnterAfterDownloading = false;
        }

        public void StartDownload()
        {
            // Marks the exercise for entry after download and disables the button until
            // DownloadSuccess or SetOriState re-enables it.
            _isEnterAfterDownloading = true;
            _button.interactable = false;
            if (ChineseCharacterUtility.IsPreinstall())
            {
                // In preinstall mode the progress display is not shown; the global event proxy
                // receives OnFinishDownload for completion and StopDownload as its last callback.
                AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").DownloadSegment(_segments, OnFinishDownload, null,
                    StopDownload);
            }
            else
            {
                NormalStartDownload();
            }
        }

        private void NormalStartDownload()
        {
            _downloadObj.SetActive(true);
            // Progress is reset to 0 before the widget is initialised. The widget then reports
            // through SetFillValue and OnFinishDownload, and the notification starts the actual
            // download.
            SetFillValue(0);
            _downloadWidget.Init(_segments,null,SetFillValue,OnFinishDownload);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments);
        }

        public void SetFillValue(float value)
        {
            // The fill is clamped to 1, while the text floors to a percentage capped at 99. For
            // example, 0.996 and 1.0 both show 99%, so 100% never appears while downloading.
            if (value > 1)
            {
                value = 1;
            }
            if (_fillImage != null)
            {
                _fillImage.fillAmount = value;
            }
            if (_fillText != null)
            {
                _value = Mathf.FloorToInt(value * 100f);
                if (_value > 99)
                {
                    _value = 99;
                }
                _fillText.text = $"{_value}%";
            }
        }
        
        private void OnFinishDownload(Exception exception)
        {
            // Same gate as StopDownload: outside preinstall mode, a completion that arrives after
            // the progress display was hidden is ignored.
            if (!(ChineseCharacterUtility.IsPreinstall()||_downloadObj.activeSelf))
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
        }
        
        private void DownloadSuccess()
        {
            // The result is remembered so that the next click enters without checking segments
            // again, as long as the object stays enabled.
            _hasFinishDownload = true;
            _button.interactable = true;
            _downloadObj.SetActive(false);
            if (_isEnterAfterDownloading)
            {
                EnterExercise();
            }
        }

        private void DownloadFail(Exception exception)
        {
            // When disconnected, a text toast is shown by key. Any other error stops the tip
            // audio, shows a mapped message if one exists, and is logged. Both cases end with the
            // base state and no pending entry.
            if (_netProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast",AppCore.GetText("100003"));
            }
            else
            {
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_stop_tip_audio");
                var exTip = ChineseCharacterUtility.GetDownloadExTip(exception);
                if (!string.IsNullOrEmpty(exTip))
                {
                    AppCore.Facade.SendNotification("appcmd_show_message_tip", "", exTip);
                }
                Log.Error(exception.Message);
            }
            SetOriState();
            _isEnterAfterDownloading = false;
        }

        #endregion
        
        private void EnterExercise()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // The last entered checkpoint is recorded as an ordinary checkpoint for this lesson
            // index. Lessons without sprite training only record it and open no scene here.
            gameProxy.SetLastEnterCheckpoint(new StoryMapProxy.CheckpointData{checkpointType = StoryMapProxy.CheckpointType.普通关卡,lessonId = _courseInfo.CourseIndex});
            if (_isSpriteTrain)
            {
                AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").CourseEnterTrainScene(_courseInfo.CourseIndex,_itemType,_courseInfo.CourseWords);
            }
        }
    }
}
