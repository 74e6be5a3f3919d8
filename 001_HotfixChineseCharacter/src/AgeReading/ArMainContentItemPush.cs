/*
 * Shows a push card whose cover is either a looping dynamic video or, on 低端 devices or without a
 * video URL, a static image. The video path runs in this order: CheckVideoPlayState opens the
 * media, StartPlayCallback hides the placeholder and calls StartCheck, and StartCheck registers
 * UpdateCheck for every frame. UpdateCheck counts stalled frames, forces pauses, and after
 * repeated stalls calls LoadFailState to switch to the static cover. OnFailCallback takes the same
 * static fallback when the media cannot start. _hasPlayVideo, _isUpdateCheck and the stall
 * counters are shared between these steps.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.AgeReading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemPush : ArMainContentItemWidget
    {
        /// <summary>
        /// Created lazily on the first CheckVideoPlayState, then reused for later calls.
        /// </summary>
        private ArMainContentPlayControlWidget _playControlWidget;

        private Camera _uiCamera;
        private RectTransform _checkRect;
        /// <summary>
        /// Consecutive frames in which the widget reported not playing; it resets to 0 on any
        /// playing frame.
        /// </summary>
        private int _noPlayCount;
        /// <summary>
        /// Guards LoadFailState against running twice while its texture load is pending.
        /// </summary>
        private bool _isInLoadState;
        /// <summary>
        /// Number of forced pauses since the last StartCheck.
        /// </summary>
        private int _tryCount;

        public override async UniTask LoadContentItem()
        {
            BaseView.FindObject("文字底框/Text (TMP)", transform).GetComponent<TMP_Text>().text =
                _currentItemData.title;
            if (isMainContent)
            {
                if (_currentItemData.fieldData.CheckIsAlbum())
                {
                    if (_currentItemData.fieldData.mediaCount != -1)
                    {
                        BaseView.FindObject("集数/Text (TMP)", transform).GetComponent<TMP_Text>().text =
                            $"{_currentItemData.fieldData.mediaCount}集";
                        BaseView.FindObject("集数", transform).SetActive(true);
                    }
                    else if (_currentItemData.fieldData.audioCount != -1)
                    {
                        BaseView.FindObject("集数/Text (TMP)", transform).GetComponent<TMP_Text>().text =
                            $"{_currentItemData.fieldData.audioCount}集";
                        BaseView.FindObject("集数", transform).SetActive(true);
                    }
                }
            }

            var isDynamicUrl = false;
            // The video cover is used only if a dynamic URL exists and the device performance
            // level is not 低端.
            if (_currentItemData.fieldData.coverDynamicImg.Length > 0 && Sys.Perf.Overall != PerfLevel.低端)
            {
                // Clearing _hasPlayVideo keeps CheckVideoPlayState from returning early for a
                // reloaded item.
                _hasPlayVideo = false;
                isDynamicUrl = true;
                BaseView.FindObject("Mask/普通图", transform).SetActive(true);
                // An inactive item does not start playback here; it waits for a later
                // CheckVideoPlayState call.
                if (gameObject.activeInHierarchy)
                {
                    CheckVideoPlayState();
                }
            }
            else
            {
                _coverImage = BaseView.FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
                var (flag, texture) = await AgeReadingProxy.ageReadingCommonProxy
                    .LoadServerTexture(_currentItemData.fieldData.coverImg, $"推送{_currentItemData.fieldData.summary}")
                    .SuppressCancellationThrow();
                // On disposal, cancellation or a null texture, the method returns and the 缺省图
                // placeholder stays visible.
                if (IsDisposed || flag || texture == null)
                {
                    return;
                }

                _coverImage.texture = texture;
                _coverImage.gameObject.SetActive(true);
            }

            // Only the static path swaps the placeholder here; on the video path StartPlayCallback
            // hides it once playback starts.
            if (!isDynamicUrl)
            {
                if (_coverImage.texture != null)
                {
                    BaseView.FindObject("Mask/普通图", transform).SetActive(true);
                    BaseView.FindObject("Mask/缺省图", transform).SetActive(false);
                }
            }
        }

        protected override void OnClickAction()
        {
            if (isMainContent)
            {
                // This matches the album branch of the normal item, but without a VIP gate and
                // without stopping voice playback.
                if (_currentItemData.fieldData.albumSwitch == 1)
                {
                    if (_currentItemData.fieldData.albumID.IsNullOrEmpty())
                    {
                        Log.Info(_currentItemData.title + " 没有配置专辑id 跳出", Color.red);
                        base.OnClickAction();
                        return;
                    }

                    AppCore.Facade.SendNotification("armainpanelcmds_show_detail_panel_in_single",
                        AgeReadingProxy.GetModuleType(_currentItemData.dataCode), _currentItemData.fieldData.albumID,
                        _currentItemData.fieldData.albumConfig);
                    return;
                }
            }

            base.OnClickAction();
        }

        public override void CheckVideoPlayState()
        {
            // Once playback has started, repeated calls do nothing, so the video is not reopened.
            if (_hasPlayVideo)
            {
                return;
            }

            base.CheckVideoPlayState();
            var time = 0;
            // setType 2 gives 270, setType 3 gives 598, and any other value leaves 0 as the third
            // argument to OpenMedia.
            switch (_currentItemData.fieldData.setType)
            {
                case 2:
                    time = 270;
                    break;
                case 3:
                    time = 598;
                    break;
            }

            if (_playControlWidget == null)
            {
                _playControlWidget = AddWidget<ArMainContentPlayControlWidget>(transform);
            }
            else
            {
                // An existing widget is force-stopped before new media is opened on it.
                _playControlWidget.ForceStopPlayVideo();
            }

            _playControlWidget.OpenMedia(_currentItemData.fieldData.coverDynamicImg, _currentItemData.fieldData.md5,
                time, StartPlayCallback,
                OnFailCallback, false);
        }

        private void StartPlayCallback()
        {
            Log.Info($"---- {_currentItemData.title} ----- 开始播放推送视频", Color.green);
            _hasPlayVideo = true;
            BaseView.FindObject("Mask/缺省图", transform).SetActive(false);
            // Stall monitoring begins only after playback has really started.
            StartCheck();
        }

        /// <summary>
        /// async void: the caller does not wait for the fallback. If the static load fails or is
        /// cancelled, nothing changes and the video widget is left as it was.
        /// </summary>
        private async void OnFailCallback()
        {
            Log.Info($"---- {_currentItemData.title} ----- 推送视频播放失败 转为静图", Color.green);
            _coverImage = BaseView.FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
            var (flag, texture) = await AgeReadingProxy.ageReadingCommonProxy
                .LoadServerTexture(_currentItemData.fieldData.coverImg, $"推送{_currentItemData.fieldData.summary}")
                .SuppressCancellationThrow();
            if (!(IsDisposed || flag || texture == null))
            {
                _coverImage.texture = texture;
                _coverImage.gameObject.SetActive(true);
                BaseView.FindObject("Mask/普通图", transform).SetActive(true);
                BaseView.FindObject("Mask/缺省图", transform).SetActive(false);
                // The video widget is stopped and hidden only after the static cover is visible,
                // so the card is never left blank.
                _playControlWidget.StopAndHide();
            }
        }

        public override void PauseInHide()
        {
            base.PauseInHide();
            // The widget may not exist yet, so forwarding is skipped when it is null.
            _playControlWidget?.PauseInHide();
        }

        public override void ContinueInShow()
        {
            base.ContinueInShow();
            _playControlWidget?.ContinueInShow();
        }

        protected override void ReleaseAssets()
        {
            base.ReleaseAssets();
            _playControlWidget?.ReleaseAssets();
        }

        /// <summary>
        /// Switches a stalled video to the static cover. The per-frame check is removed first so
        /// UpdateCheck cannot trigger it again during the await.
        /// </summary>
        private async void LoadFailState()
        {
            if (_isInLoadState)
            {
                Log.Info("静图正在加载中 跳出");
                return;
            }

            _isInLoadState = true;
            Log.Info($"---- {_currentItemData.title} ----- 检测推送视频静止状态超过100帧 转为静图", Color.green);
            if (_isUpdateCheck)
            {
                _isUpdateCheck = false;
                gameObject.UnHandleUpdateEvent(UpdateCheck);
            }

            _coverImage = BaseView.FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
            var (flag, texture) = await AgeReadingProxy.ageReadingCommonProxy
                .LoadServerTexture(_currentItemData.fieldData.coverImg, $"推送{_currentItemData.fieldData.summary}")
                .SuppressCancellationThrow();
            // If disposed, the method returns with _isInLoadState left true, so no further
            // fallback is attempted.
            if (IsDisposed)
            {
                return;
            }

            // If the static load fails, StartCheck clears _isInLoadState, resets the counters and
            // re-registers the per-frame check while the video keeps showing.
            if (flag || texture == null)
            {
                Log.Info($"---- {_currentItemData.title} ----- 静图加载失败 还是展示视频 重新开始检测", Color.green);
                StartCheck();
            }
            else
            {
                Log.Info($"---- {_currentItemData.title} ----- 静图加载成功 展示静图", Color.green);
                _coverImage.texture = texture;
                _coverImage.gameObject.SetActive(true);
                BaseView.FindObject("Mask/普通图", transform).SetActive(true);
                BaseView.FindObject("Mask/缺省图", transform).SetActive(false);
                _isInLoadState = false;
                _playControlWidget.StopAndHide();
            }
        }

        private void StartCheck()
        {
            // Each call resets both counters, so a restart after a failed fallback gets a fresh
            // five pause attempts.
            _isInLoadState = false;
            _noPlayCount = 0;
            _tryCount = 0;
            _uiCamera = AppCore.UI.UICamera;
            // The 普通图 rect and the UI camera are cached here for the visibility test in
            // UpdateCheck.
            _checkRect = BaseView.FindObject("Mask/普通图", transform).GetComponent<RectTransform>();
            _isUpdateCheck = true;
            gameObject.HandleUpdateEvent(UpdateCheck);
        }

        protected override void UpdateCheck()
        {
            base.UpdateCheck();
            // Stall counting is suspended while the widget is waiting on a forced pause.
            if (!_playControlWidget.IsWaitForcePause())
            {
                if (_playControlWidget.IsPlaying())
                {
                    _noPlayCount = 0;
                }
                else
                {
                    _noPlayCount++;
                    // A stall is more than 100 consecutive non-playing frames. For example, the
                    // 101st such frame makes _tryCount 1, resets _noPlayCount and forces a pause.
                    // The sixth stall makes _tryCount 6, which exceeds 5, so LoadFailState runs.
                    if (_noPlayCount > 100)
                    {
                        _tryCount++;
                        if (_tryCount > 5)
                        {
                            Log.Info($"---- {_currentItemData.title} ----- 播放推送视频卡住 帧数超过上限 显示静图", Color.green);
                            LoadFailState();
                            // Returning here skips the visibility check for this frame, because
                            // the check has just been unregistered.
                            return;
                        }

                        _noPlayCount = 0;
                        Log.Info($"---- {_currentItemData.title} ----- 播放推送视频卡住 停20帧", Color.green);
                        _playControlWidget.ForcePause();
                    }
                }
            }

            // Every frame, playback resumes when the 普通图 rect is inside the UI camera's view and
            // pauses when it is not.
            if (IsUIInCameraView(_checkRect, _uiCamera))
            {
                _playControlWidget.ContinuePlay();
            }
            else
            {
                _playControlWidget.Pause();
            }
        }

        protected ArMainContentItemPush(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
