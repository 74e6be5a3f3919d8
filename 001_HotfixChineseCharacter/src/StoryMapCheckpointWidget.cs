/*
 * Sets up one checkpoint of the story map: InitCheckpoint stores its data, decides the lock and,
 * for a lesson, loads a hidden sprite box. InitCheckpoint must run before BindCheckpointObject,
 * because the board is labelled from Data and the lock. The sprite, the egg and the boss are
 * placed on the point, and each one sets how high the board is lifted above it. A single frame
 * loop serves both the visible download (DownloadAsset) and the quiet egg download
 * (AutoDownloadSprite), and it stops only when neither is left. Taps, board visibility and
 * finished downloads go out as facade notifications.
 */
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.StoryMap;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 故事地图上的一个关卡点（起点、课程、测试、Boss、终点）。It holds the checkpoint's data and
    /// lock, reports taps, and carries what stands on the point: the checkpoint board (the bound
    /// checkpoint object), a sprite or its egg, the boss, the sprite box and the download tip.
    /// </summary>
    public class StoryMapCheckpointWidget : BaseWidget
    {
        /// <summary>
        /// How far the board rises above a boss, a sprite or an egg standing on the point.
        /// </summary>
        private const float BossBoardHeight = 1.6f;
        private const float SpriteBoardHeight = 1.2f;
        private const float EggBoardHeight = 0.8f;
        private const float BoardMoveDuration = 0.3f;

        public StoryMapProxy.CheckpointData Data { get; private set; }
        public StoryMapSpriteWidget SpriteWidget { get; private set; }
        public SpriteBoxWidget SpriteBox { get; private set; }

        private StoryMapProxy _mapProxy;
        private SegmentDownloadProxy _downloadProxy;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private bool _isLock;

        private CheckpointObjectBaseWidget _board;
        private Vector3 _boardPosition;
        private GameObject _visibleRender;

        private SpriteEggWidget _egg;
        private string _eggSpriteId;
        private GameObject _bossObj;

        private CheckpointDownloadTipWidget _downloadTip;
        private string[] _downloadSegments;
        private long _downloadSize;
        private Action<Exception> _downloadDone;
        private bool _isDownloading;
        private string[] _autoSegments;
        private ITimeHandler _downloadLoop;

        protected StoryMapCheckpointWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The proxies are fetched once here and used by every later download check and sprite
            // load.
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            gameObject.OnClick(OnClickCheckpoint);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Handlers and the frame loop are removed here, so that neither visibility events nor
            // OnDownloadUpdate keep calling into a disposed widget.
            RemoveVisible();
            StopDownloadLoop();
        }

        #region 关卡数据

        /// <summary>
        /// A lesson is locked until it is the current lesson; the test after a lesson opens once
        /// that lesson is done. The start, boss and end points are never locked here.
        /// </summary>
        public async UniTask InitCheckpoint(StoryMapProxy.CheckpointData data, StoryMapProxy mapProxy, int currentLessonId)
        {
            Data = data;
            _mapProxy = mapProxy;
            switch (data.checkpointType)
            {
                case StoryMapProxy.CheckpointType.普通关卡:
                    // With currentLessonId 5, lessons 1 to 5 are open and lesson 6 is locked.
                    _isLock = data.lessonId > currentLessonId;
                    break;
                case StoryMapProxy.CheckpointType.测试关卡:
                    // The test carries the lesson's id, so with currentLessonId 5 the test of
                    // lesson 4 is open while the test of lesson 5 (5 >= 5) stays locked until
                    // lesson 5 is finished.
                    _isLock = data.lessonId >= currentLessonId;
                    break;
                default:
                    _isLock = false;
                    break;
            }

            // Only lesson points get a sprite box; it is instantiated under this point and stays
            // hidden until it is needed.
            if (data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(SpriteBoxWidget.AB, Token).AsUniTask().SuppressCancellationThrow();
                // The widget may have been disposed while the load was pending, and then nothing
                // is instantiated.
                if (IsDisposed || res.IsCanceled || res.Result == null || !res.Result.IsLoaded)
                {
                    return;
                }
                SpriteBox = AddWidget<SpriteBoxWidget>(UnityEngine.Object.Instantiate(res.Result.Result, transform).transform);
                SpriteBox.Hide(true);
            }
        }

        public bool IsLock()
        {
            return _isLock;
        }

        /// <summary>
        /// Whether the board shows the VIP badge: a lesson or test past the free checkpoints.
        /// Display only.
        /// </summary>
        public bool isShowVip
        {
            get
            {
                if (Data == null || (Data.checkpointType != StoryMapProxy.CheckpointType.普通关卡 &&
                                     Data.checkpointType != StoryMapProxy.CheckpointType.测试关卡))
                {
                    return false;
                }
                // If the free limit is 10, lesson or test 10 shows no badge and lesson or test 11
                // shows it.
                return Data.lessonId > AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetFreeMaxCheckpointNum();
            }
        }

        public void SetPathPercent(float percent)
        {
            Data.pathPercent = percent;
        }

        public void SetCheckPointActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        private void OnClickCheckpoint()
        {
            AppCore.Facade.SendNotification(StoryMapPathCmds.CLICK_CHECKPOINT, this);
        }

        #endregion

        #region 关卡牌

        /// <summary>
        /// The checkpoint object that shows the lesson number; it is labelled with this point's
        /// lesson and lock.
        /// </summary>
        public void BindCheckpointObject(CheckpointObjectBaseWidget checkpointObject)
        {
            _board = checkpointObject;
            if (_board == null)
            {
                return;
            }
            // The bound position is the baseline for every later rise or lowering of the board.
            _boardPosition = _board.transform.localPosition;
            _board.Init(Data.lessonId, _isLock);
        }

        public void ShowBoard(float delay = 0f)
        {
            if (_board == null)
            {
                return;
            }
            var boardTransform = _board.transform;
            // Stops tweens running on the board's transform, such as a MoveBoard move, before the
            // board is shown.
            boardTransform.DOKill();
            if (delay <= 0)
            {
                _board.ShowObject();
                return;
            }
            // SetLink ties the delayed call to the board object, so it does not fire after that
            // object is destroyed.
            DOVirtual.DelayedCall(delay, _board.ShowObject).SetLink(boardTransform.gameObject);
        }

        public void HideBoard()
        {
            if (_board == null)
            {
                return;
            }
            _board.transform.DOKill();
            _board.HideObject();
        }

        /// <summary>
        /// Lifts the board above the boss, or above the sprite when there is no boss.
        /// </summary>
        public void RiseBoard()
        {
            // A point with a boss uses the boss height even when a sprite also stands there.
            MoveBoard(_bossObj != null ? BossBoardHeight : SpriteBoardHeight);
        }

        public void RiseBoardForEgg()
        {
            MoveBoard(EggBoardHeight);
        }

        public void LowerBoard()
        {
            MoveBoard(0);
        }

        private void MoveBoard(float height)
        {
            if (_board == null)
            {
                return;
            }
            // Heights are added to the stored baseline rather than to the current y, so repeated
            // calls never stack: with baseline 0.5, RiseBoard over a boss goes to 2.1,
            // RiseBoardForEgg goes to 1.3 and LowerBoard returns to 0.5.
            _board.transform.DOLocalMoveY(_boardPosition.y + height, BoardMoveDuration).SetLink(_board.gameObject);
        }

        #endregion

        #region 可见性

        /// <summary>
        /// Reports to the map whether this (current) checkpoint's board is on screen.
        /// </summary>
        public void RegisterVisibleFunc()
        {
            // Clearing first means a repeated call never registers the handlers twice and never
            // leaves them on an earlier object.
            RemoveVisible();
            // The board's label is watched when a board is bound; otherwise the point's own object
            // is watched.
            _visibleRender = _board != null ? _board.Label : gameObject;
            _visibleRender.HandleOnBecameVisibleEvent(OnVisible);
            _visibleRender.HandleOnBecameInvisibleEvent(OnInvisible);
        }

        public void RemoveVisible()
        {
            if (_visibleRender == null)
            {
                return;
            }
            _visibleRender.UnHandleOnBecameVisibleEvent(OnVisible);
            _visibleRender.UnHandleOnBecameInvisibleEvent(OnInvisible);
            _visibleRender = null;
        }

        private void OnVisible()
        {
            SetVisible(true);
        }

        private void OnInvisible()
        {
            SetVisible(false);
        }

        private void SetVisible(bool isVisible)
        {
            // Events arriving before InitCheckpoint set the map proxy, or when there is no facade,
            // are dropped.
            if (AppCore.Facade == null || _mapProxy == null)
            {
                return;
            }
            _mapProxy.isCurrentCheckPointVisible = isVisible;
            AppCore.Facade.SendNotification(StoryMapCmds.VISIBLE_CURRENT_CHECK_POINT, isVisible);
        }

        #endregion

        #region 精灵、蛋与Boss

        /// <summary>
        /// Places the sprite on the point (as glowing paper for a sprite still to be recovered)
        /// and lifts the board over it; an egg standing there is replaced.
        /// </summary>
        public async void CreateSprite(string spriteId, bool isPaper = false)
        {
            var prefab = await _resourceUtilityProxy.LoadSpriteDefaultPrefab(spriteId, Token);
            if (IsDisposed || prefab == null)
            {
                return;
            }
            // The egg is only hidden, not removed, so ShowSpriteNow still has it to fall back on
            // if the sprite is later gone.
            if (_egg != null)
            {
                _egg.Hide();
            }
            if (SpriteWidget != null)
            {
                // An earlier sprite is removed, so each call leaves at most one sprite on the
                // point.
                RemoveWidget(SpriteWidget, true);
            }
            SpriteWidget = AddWidget<StoryMapSpriteWidget>(UnityEngine.Object.Instantiate(prefab, transform).transform);
            SpriteWidget.Init(spriteId, isPaper);
            SpriteWidget.Show();
            // The board rises even when the sprite is shown as paper.
            RiseBoard();
        }

        public void ShowSprite(float delay = 0f)
        {
            if (delay <= 0)
            {
                ShowSpriteNow();
                return;
            }
            DOVirtual.DelayedCall(delay, ShowSpriteNow).SetLink(gameObject);
        }

        private void ShowSpriteNow()
        {
            if (IsDisposed)
            {
                return;
            }
            // A sprite takes priority over an egg; when neither exists, nothing is shown.
            if (SpriteWidget != null)
            {
                SpriteWidget.Show();
            }
            else if (_egg != null)
            {
                _egg.Show();
            }
        }

        public void HideSprite()
        {
            if (SpriteWidget != null)
            {
                SpriteWidget.Hide(false);
            }
            if (_egg != null)
            {
                _egg.Hide();
            }
        }

        /// <summary>
        /// An egg stands in for a sprite whose segment is not downloaded yet.
        /// </summary>
        public async UniTask CreateEgg(string spriteId)
        {
            // The id is stored before the await, so AutoDownloadSprite can still turn it into a
            // sprite even if the egg prefab fails to load.
            _eggSpriteId = spriteId;
            var res = await AppCore.Res.LoadAsync<GameObject>(SpriteEggWidget.AB, Token).AsUniTask().SuppressCancellationThrow();
            if (IsDisposed || res.IsCanceled || res.Result == null || !res.Result.IsLoaded)
            {
                return;
            }
            _egg = AddWidget<SpriteEggWidget>(UnityEngine.Object.Instantiate(res.Result.Result, transform).transform);
            // The egg is labelled with the catalog name of the sprite's segment.
            _egg.Init(AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME).GetSpriteSegmentCatalogName(spriteId));
            _egg.Show();
        }

        /// <summary>
        /// Watches the egg's sprite segments download quietly; once they are done the egg turns
        /// into the sprite.
        /// </summary>
        public void AutoDownloadSprite(string[] segments)
        {
            _autoSegments = segments;
            // If a DownloadAsset loop is already running, this just adds the segments to the same
            // loop.
            StartDownloadLoop();
        }

        public async UniTask<GameObject> CreateBoss(string bossPath, int mapId)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(bossPath, Token).AsUniTask().SuppressCancellationThrow();
            // On failure the error is logged, null is returned and _bossObj is left unset, so
            // RiseBoard falls back to the sprite height.
            if (IsDisposed || res.IsCanceled || res.Result == null || !res.Result.IsLoaded)
            {
                Log.Error($"地图{mapId} Boss加载失败：{bossPath}");
                return null;
            }
            _bossObj = UnityEngine.Object.Instantiate(res.Result.Result, transform);
            return _bossObj;
        }

        public void ShowBoss()
        {
            if (_bossObj != null)
            {
                _bossObj.SetActive(true);
            }
            // The board is shown even when no boss object was loaded.
            ShowBoard();
        }

        public void HideBoss()
        {
            if (_bossObj != null)
            {
                _bossObj.SetActive(false);
            }
        }

        #endregion

        #region 下载

        /// <summary>
        /// Shows the download tip and follows the segments' progress. When they are done the
        /// callback gets the result; without a callback the checkpoint finishes the download
        /// itself (OnDownloadDone).
        /// </summary>
        public async void DownloadAsset(string[] segments, Action<Exception> onDone = null)
        {
            _downloadSegments = segments;
            // The total size is read once, at the start, and serves as the denominator of the
            // progress shown on the tip.
            _downloadSize = _downloadProxy.GetSegmentSize(segments);
            _downloadDone = onDone;
            _isDownloading = true;
            // The loop starts before the tip has loaded, so completion or failure is caught even
            // while the tip prefab is still loading.
            StartDownloadLoop();

            // The tip is loaded on the first download only and reused after that.
            if (_downloadTip == null)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(CheckpointDownloadTipWidget.AB, Token).AsUniTask().SuppressCancellationThrow();
                if (IsDisposed || res.IsCanceled || res.Result == null || !res.Result.IsLoaded)
                {
                    return;
                }
                _downloadTip = AddWidget<CheckpointDownloadTipWidget>(UnityEngine.Object.Instantiate(res.Result.Result, transform).transform);
            }
            // The download may already have finished during the tip load, and in that case the tip
            // is not shown at all.
            if (_isDownloading)
            {
                _downloadTip.Show();
                _downloadTip.StartDownload();
            }
        }

        public bool IsDownloading()
        {
            return _isDownloading;
        }

        /// <summary>
        /// Ends the download display; a successful download tells the map, which opens the
        /// checkpoint if the character stands on it.
        /// </summary>
        public void OnDownloadDone(Exception exception)
        {
            // Without a callback, FinishDownload also ends up here; either way, the next loop pass
            // stops the loop if no auto segments remain.
            _isDownloading = false;
            _downloadSegments = null;
            _downloadDone = null;
            if (_downloadTip != null)
            {
                _downloadTip.Hide();
            }
            if (exception == null)
            {
                AppCore.Facade.SendNotification(StoryMapPathCmds.CHECKPOINT_DOWNLOAD_DONE, this);
            }
        }

        private void StartDownloadLoop()
        {
            // A loop that is already running is not added a second time; with no current scene no
            // loop is made, and nothing is tracked.
            if (_downloadLoop != null || SGlobal.CurrentScene == null)
            {
                return;
            }
            _downloadLoop = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnDownloadUpdate, true);
        }

        private void StopDownloadLoop()
        {
            if (_downloadLoop == null)
            {
                return;
            }
            // The scene or its timer may already be gone at disposal, so the removal is skipped in
            // that case, but the handle is still cleared.
            SGlobal.CurrentScene?.Time?.Remove(_downloadLoop);
            _downloadLoop = null;
        }

        private void OnDownloadUpdate(float deltaTime)
        {
            if (IsDisposed)
            {
                StopDownloadLoop();
                return;
            }

            // Completion is checked before failure, so segments that report done are treated as a
            // success.
            if (_isDownloading && _downloadSegments != null)
            {
                if (_downloadProxy.CheckAssetsIsDownloadDone(_downloadSegments))
                {
                    FinishDownload(null);
                }
                else
                {
                    var (isFail, exception) = _downloadProxy.CheckAssetsIsDownloadFail(_downloadSegments);
                    if (isFail)
                    {
                        FinishDownload(exception ?? new Exception("下载失败"));
                    }
                    else if (_downloadTip != null)
                    {
                        // If 30 of 120 bytes are downloaded, the tip shows 0.25; a total size of 0
                        // shows 0 instead of dividing, and Clamp01 keeps the value within 0 to 1.
                        float progress = _downloadSize > 0 ? (float)_downloadProxy.GetDownloadedSize(_downloadSegments) / _downloadSize : 0f;
                        _downloadTip.DownloadProgress(Mathf.Clamp01(progress));
                    }
                }
            }

            // The quiet download is watched on every frame, whether or not a visible download is
            // running.
            if (_autoSegments != null && _downloadProxy.CheckAssetsIsDownloadDone(_autoSegments))
            {
                // Clearing before CreateSprite ensures the sprite is created only once, even
                // though it loads asynchronously over later frames.
                _autoSegments = null;
                if (!string.IsNullOrEmpty(_eggSpriteId))
                {
                    CreateSprite(_eggSpriteId);
                }
            }

            // The loop ends only when both the visible download and the quiet download are
            // finished.
            if (!_isDownloading && _autoSegments == null)
            {
                StopDownloadLoop();
            }
        }

        private void FinishDownload(Exception exception)
        {
            // The callback is copied and cleared before it is invoked, so a callback that starts a
            // new DownloadAsset keeps its new callback and state.
            var onDone = _downloadDone;
            if (onDone != null)
            {
                // With a callback, the tip is not hidden here; only OnDownloadDone hides it and
                // sends the done notice.
                _downloadDone = null;
                _isDownloading = false;
                onDone(exception);
            }
            else
            {
                OnDownloadDone(exception);
            }
        }

        #endregion
    }
}
