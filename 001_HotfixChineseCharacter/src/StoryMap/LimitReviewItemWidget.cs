/*
 * Builds the list of download segments one review entry needs, and on click either enters that
 * entry's scene or downloads the missing segments first. Init stores the item type and callbacks,
 * and CheckAssetExist must run before TriggerClick, because it fills _segments and sets
 * _isNeedDownload. Both of those decide the click path. During a download, progress arrives in
 * SetProgress, which tweens a shader fill value on a per-widget copy of the mask material.
 * DownloadDone hides the mask, and on success clears the download flag and reports to the owner.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.ScriptEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class LimitReviewItemWidget : BaseWidget
    {
        private TrainingProxy _trainingProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private SegmentDownloadProxy _downloadProxy;
        private LearnedLimitType _itemType;
        private List<TrainingItemType> _sceneTypes;
        private List<string> _segments = new List<string>();
        private Material _material;
        /// <summary>
        /// When true, DownloadDone still hides the mask but skips both the success and the failure
        /// handling.
        /// </summary>
        private bool _isExit;
        private Action<LimitReviewItemWidget> _clickCallback;
        private Action<LimitReviewItemWidget> _downloadFinish;
        private bool _isNeedDownload;
        private Tween _fillTween;
        private int _lessonId;
        public LearnedLimitType ItemType => _itemType;

        /// <summary>
        /// Current fill value animated by the tween. The start of 1.2 equals the fill for zero
        /// progress (Lerp(0, 1.2, 1 - 0)), so the mask starts fully covered.
        /// </summary>
        private float _value = 1.2f;
        /// <summary>
        /// Set while a scene is being entered, so repeated calls to EnterScene are ignored until
        /// the scene's success callback clears it.
        /// </summary>
        private bool _isEnter;
        private SegmentDownloadWidget _downloadWidget;
        /// <summary>
        /// Realtime of the last accepted progress update; SetProgress drops updates arriving within
        /// 0.1 s of it.
        /// </summary>
        private float _time;
        /// <summary>
        /// Target fill value computed from the latest accepted progress.
        /// </summary>
        private float _tem;
        private GameObject _bottom;
        private Image _bottom_Image;
        private GameObject _downloadMaskObj;
        private Image _downloadMask_Image;

        protected LimitReviewItemWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _downloadMaskObj = BaseView.FindObject("下载遮罩", transform);
            _downloadMask_Image = _downloadMaskObj.GetComponent<Image>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _downloadWidget = this.AddWidget<SegmentDownloadWidget>(transform);
            // Runs after InitFinder has located the mask image, since the material copy is taken
            // from that image.
            InitDownloadMaterial();
        }

        public void Init(LearnedLimitType itemType, Action<LimitReviewItemWidget> clickBack,
            Action<LimitReviewItemWidget> downloadFinish)
        {
            _clickCallback = clickBack;
            _itemType = itemType;
            _downloadFinish = downloadFinish;
        }

        /// <summary>
        /// Names are appended to _segments, whose starting list depends on the item type. The loop
        /// then adds catalogs for up to five lessons counting down from the given one, skipping
        /// numbers of zero or less. For example, lesson 3 adds 3, 2, 1, and lesson 7 adds 7, 6, 5,
        /// 4, 3.
        /// </summary>
        public void CheckAssetExist(int lesson)
        {
            _lessonId = lesson;
            _sceneTypes = _trainingProxy.GetLimitLearndSceneTypes(_itemType);
            SegmentProxy segProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            if (_itemType == LearnedLimitType.挑战塔)
            {
                _segments = segProxy.GethomelandchallengetowerSegments();
                _segments.Add("pauseshowprogress");
            }
            else
            {
                for (var i = 0; i < _sceneTypes.Count; i++)
                {
                    // Each scene type is queried on its own and all returned names are appended.
                    _segments.AddRange(segProxy.GetSpriteTrainSegmentName(new[] { _sceneTypes[i] }));
                }

                _segments.Add("homelandaudio");
                _segments.Add("homelandtool");
            }

            for (var i = lesson; i > lesson - 5; i--)
            {
                if (i > 0)
                {
                    _segments.Add(segProxy.GetLessonSegmentCatalogName(i));
                }
            }

            // A copy of the list is passed, so the check works on a snapshot rather than on
            // _segments itself.
            _isNeedDownload = _downloadProxy.CheckNeedUpdateSegmentAll(new List<string>(_segments), false);
        }

        public void TriggerClick()
        {
            // An empty or null segment list means CheckAssetExist produced nothing, so a toast is
            // shown instead of entering or downloading.
            if (_segments == null || _segments.Count == 0)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "互动信息获取失败！");
                return;
            }

            if (!_isNeedDownload)
            {
                EnterScene();
            }
            else
            {
                CheckDownload();
            }
        }

        private void CheckDownload()
        {
            if (!_networkStatusProxy.CheckNetworkConnected())
            {
                AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.无网络提示);
                return;
            }

            // When the check returns true the download starts at once. The lambda handed to it
            // sends the total segment size along with the download-verification notification.
            if (_networkStatusProxy.DownloadNetworkCheck(_segments.ToArray(), () =>
            {
                var size = _downloadProxy.GetSegmentSize(_segments.ToArray());
                AppCore.Facade.SendNotification("appcmd_open_download_verification",
                    "storymapcmds_limit_download_ver", size);
            }))
            {
                StartDownload();
            }
        }

        public void StartDownload()
        {
            _downloadMaskObj.SetActive(true);
            // The download widget gets SetProgress and DownloadDone before the download command is
            // sent, so it already holds the callbacks when segments begin arriving.
            _downloadWidget.Init(_segments.ToArray(), null, SetProgress, DownloadDone);
            AppCore.Facade.SendNotification("segmentdownloadmanagecmds_download_segment", _segments.ToArray());
        }

        public void EnterScene()
        {
            if (_isEnter)
            {
                return;
            }

            _isEnter = true;
            AppCore.Facade.SendNotification("appcmd_open_waiting_ui");
            if (_itemType == LearnedLimitType.挑战塔)
            {
                var scenePath = "homelandchallengetower.seg/homelandchallengetower.unity";
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").EnterScene(EntranceType.学习限制, scenePath,
                    _segments.ToArray(), successCallback: () =>
                    {
                        AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                        _isEnter = false;
                        // After a successful entry the flag is set back to true, so the next click
                        // goes through CheckDownload instead of entering directly.
                        _isNeedDownload = true;
                    });
            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so the index stays
                // within 0 to Count - 1.
                var selectType = _sceneTypes.Count > 1
                    ? _sceneTypes[UnityEngine.Random.Range(0, _sceneTypes.Count)]
                    : _sceneTypes[0];
                _trainingProxy.questionCount = 6;
                _trainingProxy.SetLearnedLimitWords(_lessonId);
                _trainingProxy.EnterTrainSceneFromLimit(selectType, TrainingReviewType.学习限制,
                    _segments,
                    null,
                    () =>
                    {
                        AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
                        _isEnter = false;
                        _isNeedDownload = true;
                    });
            }
        }

        private void InitDownloadMaterial()
        {
            // The material is copied so that writing _FillAmount changes only this mask and not
            // other images that share the original material.
            _material = new Material(_downloadMask_Image.material);
            _downloadMask_Image.material = _material;
        }

        /// <summary>
        /// Progress maps to fill as Lerp(0, 1.2, 1 - value), so 0 gives 1.2 and 1 gives 0. For
        /// example, 0.25 gives 0.9. Any running tween is killed, and a new 0.1 s tween runs from
        /// the current _value. SetLink ties the tween's life to the widget's GameObject.
        /// </summary>
        private void SetProgress(float value)
        {
            if (_material == null || IsDisposed)
            {
                return;
            }

            if (Time.realtimeSinceStartup - _time < 0.1f)
            {
                return;
            }

            _time = Time.realtimeSinceStartup;
            _tem = Mathf.Lerp(0, 1.2f, 1 - value);
            if (_fillTween != null && _fillTween.IsActive())
            {
                _fillTween.Kill();
            }

            _fillTween = DOTween.To(() => _value, SetFillAmount, _tem, 0.1f)
                .SetLink(gameObject);
        }

        private void SetFillAmount(float value)
        {
            _value = value;
            if (_material != null)
            {
                _material.SetFloat("_FillAmount", value);
            }
        }

        private void DownloadDone(Exception exception)
        {
            if (IsDisposed)
            {
                return;
            }

            _downloadMaskObj.SetActive(false);
            if (_isExit)
            {
                return;
            }

            if (exception == null)
            {
                _isNeedDownload = false;
                _downloadFinish?.Invoke(this);
            }
            else
            {
                // Progress 0 targets the fully covered fill of 1.2, resetting the mask after a
                // failed download.
                SetProgress(0);
                // A toast appears only when a tip is returned for the exception; the message is
                // logged either way.
                var tips = ChineseCharacterUtility.GetDownloadExTip(exception);
                if (tips != null)
                {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", tips);
                }

                XPI.Log.Info(exception.Message);
            }
        }
    }
}
