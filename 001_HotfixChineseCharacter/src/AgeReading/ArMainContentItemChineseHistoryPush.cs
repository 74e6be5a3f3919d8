/*
 * Shows one Chinese history entry as a pushed content item, with its title, an episode count in
 * the main area only, and either a static cover or a looping promo video. For coverSetType 2 or 3,
 * the lowest performance level loads the static cover texture, and every other level opens a video
 * through a lazily created ArMainContentPlayControlWidget. When the video starts, the placeholder
 * is hidden and a per-frame check is registered. If the video fails to open, the static cover is
 * loaded instead. The per-frame check counts stalled frames, retries with forced pauses, and swaps
 * to the static cover when stalls persist. SetChineseHistoryData must be called before
 * LoadContentItem or a click, because both read _data.
 */
using System;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;
using static XPI.Sys;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArMainContentItemChineseHistoryPush : ArMainContentItemWidget
    {
        protected ArMainContentItemChineseHistoryPush(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Assigned only through SetChineseHistoryData; the title, cover path, episode count and
        /// click notification all read it.
        /// </summary>
        ChineseHistoryData _data;

        public void SetChineseHistoryData(ChineseHistoryData chineseHistoryData)
        {
            this._data = chineseHistoryData;
        }

        /// <summary>
        /// Created on the first CheckVideoPlayState and reused afterwards; on later calls the
        /// running video is stopped before the media is opened again.
        /// </summary>
        private ArMainContentPlayControlWidget _playControlWidget;

        /// <summary>
        /// Only stores the record and does not call the base method; the title and cover shown come
        /// from _data, not from readHistoryData.
        /// </summary>
        public override void InitItemData(ReadHistoryData readHistoryData, bool isSmall = false)
        {
            this._readData = readHistoryData;
        }

        public override async UniTask LoadContentItem()
        {
            FindObject("文字底框/Text (TMP)", transform).GetComponent<TMP_Text>().text = _data.bigTitle;

            if (isMainContent)//主内容区展示集数 非主内容不展示
            {
                FindObject("集数/Text (TMP)", transform).GetComponent<TMP_Text>().text = $"{_data.childCount}集";
                FindObject("集数", transform).SetActive(true);
            }

            // Stays false unless the video branch runs, so the static-cover swap below applies
            // only to the low-performance path.
            var canLoadVideo = false;

            // Any other coverSetType loads neither a cover nor a video, so the default image stays
            // unless a texture is already set on _coverImage.
            switch (_data.coverSetType)
            {
                case 2:
                case 3:
                    {
                        if (Perf.Overall == PerfLevel.Min)
                        {
                            _coverImage = FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
                            var image = await AppCore.Res.LoadAsync<Texture2D>(_data.coverPath, Token).AsUniTask();
                            // The item may have been disposed during the await; returning here
                            // leaves the placeholder visible.
                            if (IsDisposed || !image.IsLoaded)
                            {
                                return;
                            }

                            _coverImage.texture = image.Result;
                            _coverImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            _hasPlayVideo = false;
                            canLoadVideo = true;
                            FindObject("Mask/普通图", transform).SetActive(true);
                            // An inactive item does not start playback here and depends on a later
                            // CheckVideoPlayState call.
                            if (gameObject.activeInHierarchy)
                            {
                                CheckVideoPlayState();
                            }
                        }
                    }
                    break;
            }

            // Example: coverSetType 2 at PerfLevel.Min with a loaded texture leaves canLoadVideo
            // false with a texture set, so the normal view is shown and the placeholder is hidden.
            if (!canLoadVideo && _coverImage != null && _coverImage.texture != null)
            {
                FindObject("Mask/普通图", transform).SetActive(true);
                FindObject("Mask/缺省图", transform).SetActive(false);
            }
        }

        public override void CheckVideoPlayState()
        {
            // _hasPlayVideo becomes true once playback starts, so repeated calls do not reopen a
            // running video; LoadContentItem resets it to false before calling.
            if (_hasPlayVideo)
                return;
            base.CheckVideoPlayState();
            if (_playControlWidget == null)
            {
                _playControlWidget = AddWidget<ArMainContentPlayControlWidget>(transform);
            }
            else
            {
                _playControlWidget.ForceStopPlayVideo();
            }
            var path = AppCore.Res.GetStaticAssetPath($"agereadingextra.seg/texture/历史故事封面/创世·石器·初祖宣传视频.mp4");
            _playControlWidget.OpenMedia(path, string.Empty,598, StartPlayCallback, OnFailCallback,true);
        }

        #region 添加状态医院检测 从而决定是否显示切换为提前制作好的静态图

        /// <summary>
        /// Consecutive counted frames in which the player is not playing; it is reset whenever the
        /// player plays and after each forced pause.
        /// </summary>
        private int _noPlayCount;

        /// <summary>
        /// Guards LoadFailState against overlapping static-cover loads.
        /// </summary>
        private bool _isInLoadState = false;

        /// <summary>
        /// How many times the stall limit has been reached since the last StartCheck.
        /// </summary>
        private int _tryCount;

        private void StartPlayCallback()
        {
            _hasPlayVideo = true;
            BaseView.FindObject("Mask/缺省图", transform).SetActive(false);
            StartCheck();
        }

        /// <summary>
        /// Runs fire-and-forget from the player's failure callback; the cover replaces the
        /// placeholder only if the texture loaded, otherwise the placeholder stays.
        /// </summary>
        private async void OnFailCallback()
        {
            _coverImage = BaseView.FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
            var image = await AppCore.Res.LoadAsync<Texture2D>(_data.coverPath, Token).AsUniTask();
            if (IsDisposed)
            {
                return;
            }

            if (image.IsLoaded)
            {
                _coverImage.texture = image.Result;
                _coverImage.gameObject.SetActive(true);
                FindObject("Mask/普通图", transform).SetActive(true);
                FindObject("Mask/缺省图", transform).SetActive(false);
            }
        }

        protected override void OnClickAction()
        {
            AppCore.Facade.SendNotification("armainpanelcmds_show_chinese_history_detail_panel", _data);
        }

        /// <summary>
        /// Unregisters UpdateCheck before the await so it cannot fire again while the cover loads;
        /// on a failed load, StartCheck re-registers it with fresh counters and the video keeps
        /// playing.
        /// </summary>
        async void LoadFailState()
        {
            if (_isInLoadState)
            {
                Log.Info("静图正在加载中 跳出");
                return;
            }
            _isInLoadState = true;
            Log.Info($"---- {_data.bigTitle} ----- 检测推送视频静止状态超过100帧 转为静图", Color.green);
            if (_isUpdateCheck)
            {
                _isUpdateCheck = false;
                gameObject.UnHandleUpdateEvent(UpdateCheck);
            }
            _coverImage = BaseView.FindObject("Mask/普通图/背景图", transform).GetComponent<RawImage>();
            var image = await AppCore.Res.LoadAsync<Texture2D>(_data.coverPath, Token).AsUniTask();

            if (IsDisposed)
                return;

            if (!image.IsLoaded)
            {
                Log.Info($"---- {_data.bigTitle} ----- 静图加载失败 还是展示视频 重新开始检测",Color.green);
                StartCheck();
                return;
            }
            Log.Info($"---- {_data.bigTitle} ----- 静图加载成功 展示静图",Color.green);

            _coverImage.texture = image.Result;
            _coverImage.gameObject.SetActive(true);
            FindObject("Mask/普通图", transform).SetActive(true);
            FindObject("Mask/缺省图", transform).SetActive(false);
            // The guard is cleared and the video is stopped only after the static cover is
            // visible.
            _isInLoadState = false;
            _playControlWidget.StopAndHide();
        }

        /// <summary>
        /// Resets all counters and caches the camera and rect used by the view test; _isUpdateCheck
        /// records the registration so that LoadFailState unregisters it only once.
        /// </summary>
        private void StartCheck()
        {
            _isInLoadState = false;
            _noPlayCount = 0;
            _tryCount = 0;
            _uiCamera = AppCore.UI.UICamera;
            _checkRect = BaseView.FindObject("Mask/普通图", transform).GetComponent<RectTransform>();
            _isUpdateCheck = true;
            gameObject.HandleUpdateEvent(UpdateCheck);
        }

        /// <summary>
        /// Worked example: a frozen video raises _noPlayCount each counted frame; at 101 the count
        /// resets, _tryCount rises and the video is force paused; the sixth time, after about 606
        /// stalled frames, LoadFailState runs.
        /// </summary>
        protected override void UpdateCheck()
        {
            base.UpdateCheck();
            // Frames for which IsWaitForcePause is true are not counted as stalls.
            if (!_playControlWidget.IsWaitForcePause())
            {
                if (_playControlWidget.IsPlaying())
                {
                    _noPlayCount = 0;
                }
                else
                {
                    _noPlayCount++;
                    if (_noPlayCount > 100)
                    {
                        _tryCount++;
                        if (_tryCount > 5)
                        {
                            Log.Info($"---- {_data.bigTitle} ----- 播放推送视频卡住 帧数超过上限 显示静图",Color.green);
                            LoadFailState();
                            return;
                        }
                        else
                        {
                            _noPlayCount = 0;
                            Log.Info($"---- {_data.bigTitle} ----- 播放推送视频卡住 停20帧",Color.green);
                            _playControlWidget.ForcePause();
                        }
                    }
                }
            }

            // This view test runs every frame except the one that hands over to LoadFailState;
            // playback resumes only while _checkRect is visible to the UI camera.
            if (IsUIInCameraView(_checkRect, _uiCamera))
            {
                _playControlWidget.ContinuePlay();
            }
            else
            {
                _playControlWidget.Pause();
            }
        }

        #endregion

        private Camera _uiCamera;

        private RectTransform _checkRect;

        /// <summary>
        /// Does not call base.ReleaseAssets; only the player widget's assets are released, and only
        /// if it was created.
        /// </summary>
        protected override void ReleaseAssets()
        {
            _playControlWidget?.ReleaseAssets();
        }
    }
}
