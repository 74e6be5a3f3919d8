/*
 * Builds, throttles and reports sharing of a generated picture, as a PureMVC block mediator that
 * reacts to share notices and to the native share callback. An init notice resets state and checks
 * the device, the downloaded segment and its catalog. It then loads a prefab that matches the
 * share type, fills the widget with a sprite and data, and stores the rendered picture path. A
 * share notice hands that path, or a configured link, to the native layer. The native success
 * callback then asks the server for a reward and shows a result or push popup. The shared proxy's
 * in-share flag is checked after every await, so a share that was left meanwhile stops quietly.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Product;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Babybus.Uno;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using Debug = XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Mediator that owns one picture-maker widget at a time and coordinates the share proxy,
    /// analytics, segment download and asset proxies.
    /// </summary>
    public class ShareInformationBlock : BlockMediator
    {
        /// <summary>
        /// Mediator name passed to the base constructor; it is used to register and look up this
        /// block.
        /// </summary>
        public const string NAME = "ShareInformationBlock";
        private ShareInformationProxy _shareProxy;
        /// <summary>
        /// Widget that renders the share picture; its concrete type depends on the share type
        /// chosen in GetReady. It is disposed and cleared on every Reset.
        /// </summary>
        private ShareInfoPicMakerBaseWidget _picMakerWidget;
        /// <summary>
        /// Set once the learned-day data is on the widget. For picture type 1 this can arrive later
        /// from a server callback, so GetPicturePath waits for both flags.
        /// </summary>
        private bool _isSetLearnDayInfo;
        /// <summary>
        /// Set once the main widget info has been applied. It is the second gate checked by
        /// GetPicturePath.
        /// </summary>
        private bool _isSetOtherInfomation;

        private SharjahEventProxy _sharjahEventProxy;
        private SegmentDownloadProxy _segmentDownloadProxy;
        private AssetUtilityProxy _assetUtilityProxy;

        /// <summary>
        /// True for three seconds after a share click; further clicks in that window are dropped by
        /// CheckShare.
        /// </summary>
        private bool _isBlockShare;

        public ShareInformationBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The proxy created here is registered by the framework; OnRegistered then fetches it from
        /// the facade into _shareProxy.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var proxies = new List<IProxy>
            {
                new ShareInformationProxy()
            };
            return proxies;
        }

        /// <summary>
        /// Returns null, so this block registers no commands of its own.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>
            {
                ShareInformationCmds.INIT_SHARE,
                ShareInformationCmds.INIT_SHARE_WITH_SPRITE,
                ShareInformationCmds.SHARE_INFORMATION,
                ShareInformationCmds.GIVE_UP_SHARE,
                ShareInformationCmds.SHARE_RESULT_CLOSED,
                ShareInformationCmds.SHARE_PUSH_POP_CLOSED,
                ShareInformationCmds.SEND_SHOW_SHARE,
                AppCmd.CANCEL_LOGIN
            };
            return noticeList;
        }

        /// <summary>
        /// Each init notice calls Reset first, so a widget or flags left from an earlier share
        /// never leak into a new one.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case ShareInformationCmds.INIT_SHARE:
                    Reset();
                    // The optional second argument is a lesson index. It is written after Reset,
                    // so Reset cannot clear it. InitPicMaker and InitPicMakerForStudyReport prefer
                    // it over the game's current checkpoint when it is above zero.
                    if (args.Length > 1)
                    {
                        _shareProxy.currentLessonIndex = (int)args[1];
                    }
                    InitShare((ShareType)args[0]);
                    break;
                case ShareInformationCmds.INIT_SHARE_WITH_SPRITE:
                    Reset();
                    InitShare((ShareType)args[0], (Sprite)args[1]);
                    break;
                case ShareInformationCmds.SHARE_INFORMATION:
                    CheckShare((LoginSource)args[0]);
                    break;
                case ShareInformationCmds.GIVE_UP_SHARE:
                    // A give-up only stops the share when its type matches the active one, so a
                    // stale give-up for another type is ignored.
                    if (_shareProxy.shareType == (ShareType)args[0])
                    {
                        _shareProxy.StopShare();
                    }
                    break;
                // Closing either result window ends the share. While a reward or push popup is
                // open, the in-share flag stays true until one of these notices arrives.
                case ShareInformationCmds.SHARE_RESULT_CLOSED:
                case ShareInformationCmds.SHARE_PUSH_POP_CLOSED:
                    _shareProxy.SetShareState(false);
                    break;
                case ShareInformationCmds.SEND_SHOW_SHARE:
                    SendShowShare();
                    break;
                case AppCmd.CANCEL_LOGIN:
                    _shareProxy.SetShareState(false);
                    break;
            }
        }

        /// <summary>
        /// Clears both readiness flags, disposes the current widget with false and resets the
        /// proxy. It runs before every InitShare.
        /// </summary>
        private void Reset()
        {
            _isSetLearnDayInfo = false;
            _isSetOtherInfomation = false;
            if (_picMakerWidget != null)
            {
                _picMakerWidget.Dispose(false);
                _picMakerWidget = null;
            }
            _shareProxy.Reset();
        }


        /// <summary>
        /// Proxies are resolved here rather than in the constructor because they must already be
        /// registered with the facade. The native share callback is subscribed for the mediator's
        /// lifetime.
        /// </summary>
        protected override void OnRegistered()
        {
            _shareProxy = AppCore.Facade.GetProxy<ShareInformationProxy>(ShareInformationProxy.NAME);
            _segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            NativeCallbackInterface.RegisterHandler(NativeCallbackNameUtil.SHARE_CALLBACK, ShareCallback);
        }

        /// <summary>
        /// Unsubscribes the same handler registered in OnRegistered, so no callback reaches a
        /// removed mediator.
        /// </summary>
        protected override void OnRemoved()
        {
            NativeCallbackInterface.UnRegisterHandler(NativeCallbackNameUtil.SHARE_CALLBACK, ShareCallback);
        }

        /// <summary>
        /// Handles the native share outcome sent as a string. Callbacks arriving after the share
        /// was left are only logged. On success the SHARE_INFORMATION_SUCCESS notice is sent
        /// whether or not a reward is requested.
        /// </summary>
        private void ShareCallback(BBJsonObject obj)
        {
            var result = obj.AsString();
            if (!_shareProxy.IsInShare)
            {
                Debug.Log.Info("-----已退出分享模块, 分享回调无效---------: " + result, Color.cyan);
                return;
            }
            switch (result)
            {
                case ShareCallbackMsg.Success:
                    Debug.Log.Info("回调: 分享成功", Color.cyan);
                    // isShared is set only by the native picture share in Share, not by the link
                    // path, so a link share or a share without a configured reward skips the
                    // server request.
                    if (_shareProxy.isShared && _shareProxy.CheckHasReward())
                    {
                        GetShareResult();
                    }
                    else
                    {
                        Debug.Log.Info(" 没有奖励 ", Color.cyan);
                        _sharjahEventProxy.SendShareResult(_shareProxy.shareType, ShareRewardType.无,
                            ShareResultType.成功);
                        ShowSharePushPop();
                    }
                    SendNotification(ShareInformationCmds.SHARE_INFORMATION_SUCCESS, _shareProxy.shareType);
                    break;
                // Cancel and every unrecognised result end the share state without any reward or
                // popup.
                case ShareCallbackMsg.Cancel:
                    Debug.Log.Info("回调: 分享取消", Color.cyan);
                    _shareProxy.SetShareState(false);
                    break;
                default:
                    Debug.Log.Info("回调: 分享失败", Color.cyan);
                    _shareProxy.SetShareState(false);
                    break;
            }
        }

        /// <summary>
        /// Entry point of the init flow. The share is hidden on TV, when the share segment still
        /// needs updating, when its catalog fails to load, or when the proxy finds no enabled
        /// config. Otherwise GetReady continues with the optional sprite.
        /// </summary>
        private async void InitShare(ShareType type, Sprite sprite = null)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                Debug.Log.Info("-----HIDE_SHARE: TV不展示分享 ---------: " + type, Color.cyan);
                SendNotification(ShareInformationCmds.HIDE_SHARE, type);
                return;
            }
            if (_segmentDownloadProxy.CheckNeedUpdateSegment(R.Main.segments.shareinformation))
            {
                Debug.Log.Info("-----HIDE_SHARE: 分享资源不存在 ---------: " + type, Color.cyan);
                SendNotification(ShareInformationCmds.HIDE_SHARE, type);
                return;
            }
            var result = await _assetUtilityProxy.LoadSegmentCatalog(R.Main.segments.shareinformation, ProjectID.Main);
            if (result)
            {
                // _shareProxy.InitShare returns false for a missing config or a config with
                // sharing turned off; both cases lead to HIDE_SHARE.
                var success = _shareProxy.InitShare(type);
                if (success)
                {
                    GetReady(sprite);
                }
                else
                {
                    Debug.Log.Info("-----HIDE_SHARE: 获取配置为空: " + type + ", 或配置不开启分享---------: " + type, Color.cyan);
                    SendNotification(ShareInformationCmds.HIDE_SHARE, type);
                }
            }
            else
            {
                Debug.Log.Info("-----HIDE_SHARE: 加载分享片段catalog失败---------: " + type, Color.cyan);
                SendNotification(ShareInformationCmds.HIDE_SHARE, type);
            }
        }

        /// <summary>
        /// For a user who is not logged in, the share button is shown at once with no picture
        /// prepared. Share then refuses until a picture path exists. For a logged-in user the
        /// type-specific prefab is loaded and wrapped in the matching widget.
        /// </summary>
        private async void GetReady(Sprite sprite)
        {
            if (!_shareProxy.CheckIsLogin())
            {
                ShowShare();
                return;
            }
            // SuppressCancellationThrow yields a tuple whose first element is true when the load
            // was canceled, so this early return fires on cancellation and the rest runs only
            // after a completed load.
            var (success, go) = await LoadPictureMaker().SuppressCancellationThrow();
            if (success)
            {
                return;
            }
            // The share may have been left during the await; in that case nothing is attached.
            if (!_shareProxy.IsInShare)
            {
                Debug.Log.Info("-----return: !_shareProxy.IsInShare---------: ", Color.cyan);
                return;
            }
            if (null != go)
            {
                // Widget classes here do not follow the prefab choice one for one. For example
                // 新字测试 loads the middle-test prefab and 自选复习 loads the big-test prefab, yet both
                // get ShareInfoPicMakerForTestWidget.
                switch (_shareProxy.shareType)
                {
                    case ShareType.挑战塔复活:
                    case ShareType.挑战塔结算:
                        _picMakerWidget = AddWidget<ShareInfoPicMakerForChallengeTowerWidget>(go.transform);
                        break;
                    case ShareType.新字测试:
                    case ShareType.旧字复习:
                    case ShareType.阶段复习:
                    case ShareType.自选复习:
                    case ShareType.专项练习:
                    case ShareType.AR字卡:
                        _picMakerWidget = AddWidget<ShareInfoPicMakerForTestWidget>(go.transform);
                        break;
                    case ShareType.学习报告:
                        _picMakerWidget = AddWidget<ShareInfoPicMakerForStudyReportWidget>(go.transform);
                        break;
                    case ShareType.奖状:
                        // An award share destroys any leftover widget object before adding a new
                        // award widget.
                        if (_picMakerWidget != null)
                        {
                            UnityEngine.Object.Destroy(_picMakerWidget.gameObject);
                            _picMakerWidget = null;
                        }
                        _picMakerWidget = AddWidget<ShareInfoPicMakerForAwardWidget>(go.transform);
                        break;
                    default:
                        _picMakerWidget = AddWidget<ShareInfoPicMakerWidget>(go.transform);
                        break;
                }
                GetTextureReady(sprite);
            }
            else
            {
                Debug.Log.Info("-----HIDE_SHARE: 拍照go为空---------: " + _shareProxy.shareType, Color.cyan);
                SendNotification(ShareInformationCmds.HIDE_SHARE, _shareProxy.shareType);
            }
        }

        /// <summary>
        /// Loads the prefab for the current share type with the mediator's Token. It returns a new
        /// instance only if the load succeeded and the share is still active; otherwise it returns
        /// null, which GetReady turns into HIDE_SHARE.
        /// </summary>
        private async UniTask<GameObject> LoadPictureMaker()
        {
            switch (_shareProxy.shareType)
            {
                case ShareType.挑战塔复活:
                case ShareType.挑战塔结算:
                    var challengeTowerPrefab =
                        await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab
                            .shareinfopicmakerforchallengetower_prefab, Token);
                    return _shareProxy.IsInShare && challengeTowerPrefab.IsLoaded ? UnityEngine.Object.Instantiate(challengeTowerPrefab.Result) : null;
                case ShareType.学习报告:
                    var studyReportPrefab =
                        await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab
                            .shareinfopicmakerforstudyreport_prefab, Token);
                    return _shareProxy.IsInShare && studyReportPrefab.IsLoaded ? UnityEngine.Object.Instantiate(studyReportPrefab.Result) : null;
                case ShareType.旧字复习:
                case ShareType.专项练习:
                case ShareType.AR字卡:
                    var testPrefab =
                        await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab
                            .shareinfopicmakerfortest_prefab, Token);
                    return _shareProxy.IsInShare && testPrefab.IsLoaded ? UnityEngine.Object.Instantiate(testPrefab.Result) : null;
                case ShareType.自选复习:
                    var bigTestPrefab =
                        await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab
                            .shareinfopicmakerforbigtest_prefab, Token);
                    return _shareProxy.IsInShare && bigTestPrefab.IsLoaded ? UnityEngine.Object.Instantiate(bigTestPrefab.Result) : null;
                case ShareType.新字测试:
                case ShareType.阶段复习:
                    var middleTestPrefab =
                        await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab
                            .shareinfopicmakerformiddletest_prefab, Token);
                    return _shareProxy.IsInShare && middleTestPrefab.IsLoaded ? UnityEngine.Object.Instantiate(middleTestPrefab.Result) : null;
                case ShareType.奖状:
                    var awardPrefab =
                        await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab
                            .shareinfopicmakerforaward_prefab, Token);
                    return _shareProxy.IsInShare && awardPrefab.IsLoaded ? UnityEngine.Object.Instantiate(awardPrefab.Result) : null;
                default:
                    var result = await AppCore.Res.LoadAsync<GameObject>(R.Main.shareinformation_seg.prefab.shareinfopicmaker_prefab, Token);
                    return _shareProxy.IsInShare && result.IsLoaded ? UnityEngine.Object.Instantiate(result.Result) : null;
            }
        }

        /// <summary>
        /// Uses the sprite passed with the notice. Without one it loads the image from the proxy's
        /// configured URL and hides the share if that URL is empty. After this await, it stops when
        /// the share was left or the widget's GameObject was destroyed.
        /// </summary>
        private async void GetTextureReady(Sprite sprite)
        {
            if (sprite == null)
            {
                var url = _shareProxy.GetPictureUrl();
                if (string.IsNullOrEmpty(url))
                {
                    Debug.Log.Info("-----HIDE_SHARE: 分享图片配置为空---------: " + _shareProxy.shareType,
                        Color.cyan);
                    SendNotification(ShareInformationCmds.HIDE_SHARE, _shareProxy.shareType);
                    return;
                }
                sprite = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME)
                    .LoadServerSprite(url, Token);
            }
            if (!_shareProxy.IsInShare)
            {
                return;
            }
            // A widget reference whose GameObject compares equal to null (Unity's destroyed-object
            // check) means the picture maker is gone, so the flow stops without hiding.
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }
            if (sprite == null)
            {
                Debug.Log.Info("-----HIDE_SHARE: 加载到的sprite为空---------: " + _shareProxy.shareType,
                    Color.cyan);
                SendNotification(ShareInformationCmds.HIDE_SHARE, _shareProxy.shareType);
                return;
            }
            // WaitRewardReady is started without being awaited. Deciding whether to show the share
            // button runs alongside filling the widget below.
            WaitRewardReady();

            switch (_shareProxy.shareType)
            {
                // 无 hides the share here even though a reward wait was already started above.
                case ShareType.无:
                    Debug.Log.Info("-----HIDE_SHARE: ShareType.无---------: " + _shareProxy.shareType,
                        Color.cyan);
                    SendNotification(ShareInformationCmds.HIDE_SHARE,
                        _shareProxy.shareType);
                    break;
                case ShareType.挑战塔复活:
                case ShareType.挑战塔结算:
                    InitPicMakerForChallengeTower(sprite);
                    break;
                case ShareType.学习报告:
                    InitPicMakerForStudyReport(sprite);
                    break;
                case ShareType.新字测试:
                case ShareType.旧字复习:
                case ShareType.阶段复习:
                case ShareType.自选复习:
                case ShareType.专项练习:
                case ShareType.AR字卡:
                    InitPicMakerForTest(sprite);
                    break;
                case ShareType.奖状:
                    InitPicMakerForAward(sprite);
                    break;
                default:
                    InitPicMaker(sprite);
                    break;
            }
        }

        /// <summary>
        /// Renders the picture only when both readiness flags are set, the share is active and the
        /// widget is not destroyed. Each InitPicMaker variant and each learn-day callback calls it,
        /// and only the last call to find both flags set gets past the gate.
        /// </summary>
        private async void GetPicturePath()
        {
            if (_isSetOtherInfomation && _isSetLearnDayInfo && _shareProxy.IsInShare &&
                (_picMakerWidget == null || _picMakerWidget.gameObject != null))
            {
                // The first tuple element is the cancellation flag, so the path is stored and
                // IMAGE_READY sent only when rendering was not canceled and gave a non-empty path.
                var (success, path) = await _picMakerWidget.GetPicturePath().SuppressCancellationThrow();
                if (!success && _shareProxy.IsInShare && !string.IsNullOrEmpty(path))
                {
                    _shareProxy.sharePicturePath = path;
                    AppCore.Facade.SendNotification(ShareInformationCmds.IMAGE_READY);
                }
            }
        }

        private void ShowShare()
        {
            Debug.Log.Info("-----SHOW_SHARE---------: ", Color.cyan);
            SendNotification(ShareInformationCmds.SHOW_SHARE, _shareProxy.shareType);
        }

        /// <summary>
        /// Polls every 100 ms until the proxy has reward details and no reward-eligibility request
        /// is pending. It gives up silently if the share is left or the widget is destroyed in the
        /// meantime.
        /// </summary>
        private async void WaitRewardReady()
        {
            while (!_shareProxy.IsGetRewardDetail() || _shareProxy.IsRequestingCanGetReward)
            {
                _ = await UniTask.Delay(100).SuppressCancellationThrow();
                if (!_shareProxy.IsInShare)
                {
                    return;
                }
                if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
                {
                    return;
                }
            }

            var rewardType = _shareProxy.GetRewardType();
            // Only tablets hide the share when there is no reward or it could not be fetched.
            // Other devices still show the share without a reward.
            if (rewardType == ShareRewardType.奖励获取不到 || rewardType == ShareRewardType.无)
            {
                if (ChineseCharacterUtility.IsTablet())
                {
                    Debug.Log.Info("-----HIDE_SHARE: 平板&&(没有奖励||奖励获取不到), 不展示分享---------: " + _shareProxy.shareType,
                        Color.cyan);
                    SendNotification(ShareInformationCmds.HIDE_SHARE, _shareProxy.shareType);
                    return;
                }
            }
            ShowShare();
        }

        /// <summary>
        /// Reports that the share entry was shown, with the current type and reward type, to the
        /// analytics proxy.
        /// </summary>
        private void SendShowShare()
        {
            _sharjahEventProxy.SendShowShare(_shareProxy.shareType, _shareProxy.GetRewardType());
        }

        /// <summary>
        /// Fills the generic widget. It skips all work when a picture path already exists, so a
        /// picture that is already rendered is not rebuilt.
        /// </summary>
        private void InitPicMaker(Sprite sprite)
        {
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_shareProxy.sharePicturePath))
            {
                _picMakerWidget.Init(sprite);

                // Picture type 1 is used for the four plan, first-charge, renewal and review types
                // and shows learned-word and learned-day totals. Type 2 is used for every other
                // type here and shows the words of one lesson.
                var pictureType = (_shareProxy.shareType == ShareType.学习计划 ||
                                   _shareProxy.shareType == ShareType.首充家长 ||
                                   _shareProxy.shareType == ShareType.续费 ||
                                   _shareProxy.shareType == ShareType.汉字复习)
                    ? 1
                    : 2;
                var studyProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);

                var nickname = studyProxy.GetNickName(false, 2);
                // When NickNameStatus is true the stored nickname is replaced with the generic 宝宝.
                if (studyProxy.NickNameStatus)
                {
                    nickname = "宝宝";
                }

                var words = new string[] { };
                var learnedWordCount = 0;
                var wordTotalCount = 0;
                var learnedDayCount = 0;
                var validDay = "";
                if (pictureType == 1)
                {
                    learnedWordCount = AppCore.Facade
                        .GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).LearnedWords.Count;

                    var curTime = ChineseCharacterUtility.GetCurrentTime();
                    // Date text is built from year, month and day with the 年, 月 and 日 characters
                    // and no zero padding.
                    validDay = $"{curTime.Year}年{curTime.Month}月{curTime.Day}日";

                    // A logged-in baby gets its learned-day count from the server asynchronously,
                    // so _isSetLearnDayInfo stays false until GetLearnDayCount or its failure
                    // handler runs. A guest gets the local count synchronously.
                    if (_shareProxy.CheckIsLoginBaBy())
                    {
                        var dayRequest = new BabyLearnedDataRequest()
                        {
                            babyID = studyProxy.BabyId.ToString()
                        };
                        AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME).SendGameMessage(dayRequest, GetLearnDayCount, GetLearnDayCountFailed);
                    }
                    else
                    {
                        SetDefaultDayCount();
                    }
                }
                else
                {
                    _isSetLearnDayInfo = true;

                    // Lesson choice: a positive currentLessonIndex wins, otherwise the game's
                    // current checkpoint. Anything at or below zero becomes 1, so index 0 with
                    // checkpoint -1 reads lesson 1.
                    var checkpoint = 1;
                    if (_shareProxy.currentLessonIndex > 0)
                    {
                        checkpoint = _shareProxy.currentLessonIndex;
                    }
                    else
                    {
                        checkpoint = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CurrentCheckpointId;
                    }
                    if (checkpoint <= 0)
                    {
                        checkpoint = 1;
                    }

                    words = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME).GetLessonWords(checkpoint);

                    wordTotalCount = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME)
                        .GetTaskData(checkpoint).GetTotalFreq();
                }

                (_picMakerWidget as ShareInfoPicMakerWidget).InitInfo(pictureType, nickname, words, learnedWordCount, learnedDayCount, wordTotalCount, validDay);
                // For picture type 2 both flags are now set and GetPicturePath renders at once.
                // For type 1 on the server path it returns early until the learn-day callback
                // arrives.
                _isSetOtherInfomation = true;
                GetPicturePath();
            }
        }

        /// <summary>
        /// Challenge-tower widget needs no learned-day data, so both flags are set right away and
        /// the picture is rendered from the share type and the proxy's picture type.
        /// </summary>
        private void InitPicMakerForChallengeTower(Sprite sprite)
        {
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_shareProxy.sharePicturePath))
            {
                _picMakerWidget.Init(sprite);
                _isSetLearnDayInfo = true;
                (_picMakerWidget as ShareInfoPicMakerForChallengeTowerWidget).InitInfo(_shareProxy.shareType, _shareProxy.GetPictureType());
                _isSetOtherInfomation = true;
                GetPicturePath();
            }
        }

        /// <summary>
        /// Study-report widget gets the lesson from currentLessonIndex when positive, otherwise
        /// from the current checkpoint. Unlike InitPicMaker, no clamp to 1 is applied.
        /// </summary>
        private void InitPicMakerForStudyReport(Sprite sprite)
        {
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_shareProxy.sharePicturePath))
            {
                _picMakerWidget.Init(sprite);
                _isSetLearnDayInfo = true;

                var checkpoint = 1;
                if (_shareProxy.currentLessonIndex > 0)
                {
                    checkpoint = _shareProxy.currentLessonIndex;
                }
                else
                {
                    checkpoint = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CurrentCheckpointId;
                }

                (_picMakerWidget as ShareInfoPicMakerForStudyReportWidget).InitInfo(_shareProxy.GetPictureType(), checkpoint);
                _isSetOtherInfomation = true;
                GetPicturePath();
            }
        }

        /// <summary>
        /// The award widget is initialized even if a picture path already exists. If its InitInfo
        /// returns false, the share is hidden instead of rendered.
        /// </summary>
        private void InitPicMakerForAward(Sprite sprite)
        {
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }
            _picMakerWidget.Init(sprite);
            _isSetLearnDayInfo = true;

            if ((_picMakerWidget as ShareInfoPicMakerForAwardWidget).InitInfo())
            {
                _isSetOtherInfomation = true;
                GetPicturePath();
            }
            else
            {
                Debug.Log.Info("-----HIDE_SHARE: 奖状初始化信息有误, 不展示分享---------: " + _shareProxy.shareType, Color.cyan);
                SendNotification(ShareInformationCmds.HIDE_SHARE, _shareProxy.shareType);
            }
        }

        /// <summary>
        /// Test widget fills itself from the share type alone; both flags are set and the picture
        /// is rendered immediately.
        /// </summary>
        private void InitPicMakerForTest(Sprite sprite)
        {
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_shareProxy.sharePicturePath))
            {
                _picMakerWidget.Init(sprite);
                _isSetLearnDayInfo = true;
                (_picMakerWidget as ShareInfoPicMakerForTestWidget).InitInfo(_shareProxy.shareType);
                _isSetOtherInfomation = true;
                GetPicturePath();
            }
        }

        /// <summary>
        /// Server success for the learned-day request. It is dropped if the mediator was destroyed,
        /// the share was left or the widget is gone. Otherwise it sets the day count and retries
        /// rendering.
        /// </summary>
        private void GetLearnDayCount(BBJsonObject json)
        {
            if (Destroyed)
            {
                return;
            }
            if (!_shareProxy.IsInShare)
            {
                return;
            }
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }
            var result = new BabyLearnedDataResult(json);
            (_picMakerWidget as ShareInfoPicMakerWidget).SetLearnDayCount(result.LearnedDaysNum);
            _isSetLearnDayInfo = true;
            GetPicturePath();
        }
        /// <summary>
        /// Server failure for the learned-day request falls back to the locally computed tourist
        /// day count, then retries rendering under the same guards as the success path.
        /// </summary>
        private void GetLearnDayCountFailed(string code, string msg)
        {
            if (Destroyed)
            {
                return;
            }
            if (!_shareProxy.IsInShare)
            {
                return;
            }
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }

            SetDefaultDayCount();
            GetPicturePath();
        }

        /// <summary>
        /// Derives a day count from the local learned-word count through TouristLearningDays and
        /// marks the learned-day info as set. It does nothing if the widget was destroyed.
        /// </summary>
        private void SetDefaultDayCount()
        {
            if (_picMakerWidget != null && _picMakerWidget.gameObject == null)
            {
                return;
            }

            var keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
            var commonProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            var localLearnWordCount = commonProxy.GetLearnedWordsCount();

            (_picMakerWidget as ShareInfoPicMakerWidget).SetLearnDayCount(keyProxy.TouristLearningDays.GetDayCount(localLearnWordCount));

            _isSetLearnDayInfo = true;
        }

        /// <summary>
        /// Handles a share click. Clicks within three seconds of the previous accepted click are
        /// dropped. An accepted click marks the share active, shares at once when logged in or
        /// opens login with the source name, and always sends a click event.
        /// </summary>
        private void CheckShare(LoginSource source)
        {
            if (_isBlockShare)
            {
                Debug.Log.Info("分享操作太频繁, 需要等待");
                return;
            }

            _isBlockShare = true;
            // Started without awaiting, so the throttle window runs while the rest of the click is
            // handled.
            WaitBlockShare();
           

            _shareProxy.SetShareState(true);
            if (_shareProxy.CheckIsLogin())
            {
                Share();
            }
            else
            {
                AppCore.Facade.SendNotification(AppCmd.OPEN_LOGIN, source.ToString());
            }

            _sharjahEventProxy.SendClickShare(_shareProxy.shareType, _shareProxy.GetRewardType());
        }

        /// <summary>
        /// Clears the throttle flag three seconds after a click.
        /// </summary>
        private async void WaitBlockShare()
        {
            await UniTask.DelaySeconds(3, true);
            _isBlockShare = false;
        }

        /// <summary>
        /// Sharing needs a rendered picture path. Without one the click ends the share state. A
        /// configured link is opened through the native protocol; otherwise the picture is shared
        /// natively and the returned value is stored in isShared.
        /// </summary>
        private void Share()
        {
            if (string.IsNullOrEmpty(_shareProxy.sharePicturePath))
            {
                Debug.Log.Info("----分享图片还未准备好, 本次操作无效-----");
                _shareProxy.SetShareState(false);
                return;
            }
            var link = _shareProxy.GetShareLink();
            if (string.IsNullOrEmpty(link))
            {
                _shareProxy.isShared = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME)
                    .ShareInformation(_shareProxy.sharePicturePath, "无");
            }
            else
            {
                AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME).OpenProtocol(link);
            }
        }

        /// <summary>
        /// Clears isShared first, so only one server request follows each native share. A logged-in
        /// user who already got the reward sees a toast and the push popup instead of a request; a
        /// guest always requests.
        /// </summary>
        private void GetShareResult()
        {
            _shareProxy.isShared = false;
            if (_shareProxy.CheckIsLogin())
            {
                if (_shareProxy.IsGetReward())
                {
                    SendNotification("appcmd_skip_show_toast", "您已经领取过奖励啦！");
                    _sharjahEventProxy.SendShareResult(_shareProxy.shareType, _shareProxy.GetRewardType(),
                        ShareResultType.失败已领取);
                    ShowSharePushPop();
                }
                else
                {
                    RequestShareResult();
                }
            }
            else
            {
                RequestShareResult();
            }
        }

        /// <summary>
        /// Asks the server to grant the share reward for the proxy's module and reward config ID.
        /// The result goes to the GetShareResult overload that takes JSON, a failure to
        /// GetFailMessage.
        /// </summary>
        private void RequestShareResult()
        {
            Debug.Log.Info("------获取分享结果 ------", Color.cyan);
            var getShareResultRequest = new GetShareResultRequest
            {
                moduleType = _shareProxy.GetRewardModule(),
                rewardConfigID = _shareProxy.GetRewardID().ToString(),
            };
            AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME).SendGameMessage(getShareResultRequest,
                GetShareResult, GetFailMessage);
        }

        /// <summary>
        /// Classifies a failed reward request. A disconnected network gives a network toast and
        /// ends the share at once. Error_Received means the reward was already granted, so it is
        /// recorded locally and the push popup may be shown. Any other code is only logged as a
        /// failure.
        /// </summary>
        private void GetFailMessage(string code, string msg)
        {
            Debug.Log.Info("------获取分享结果失败: " + code + " ------", Color.cyan);
            if (AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME)
                .CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification("appcmd_skip_show_toast", "网络错误，请检查网络后，重新分享领取奖励");
                _sharjahEventProxy.SendShareResult(_shareProxy.shareType, _shareProxy.GetRewardType(),
                    ShareResultType.失败网络);
                _shareProxy.SetShareState(false);
                return;
            }
            if (code.Equals("Error_Received"))
            {
                _shareProxy.AddReward();
                _sharjahEventProxy.SendShareResult(_shareProxy.shareType, _shareProxy.GetRewardType(),
                    ShareResultType.失败已领取);
                ShowSharePushPop();
            }
            else
            {
                _sharjahEventProxy.SendShareResult(_shareProxy.shareType, _shareProxy.GetRewardType(),
                    ShareResultType.失败其他);
            }
            Debug.Log.Info("------返回提示数据: " + msg + " ------", Color.cyan);
            // The server message is shown when present, otherwise a default retry toast; the share
            // state is cleared in every case that reaches here.
            if (string.IsNullOrEmpty(msg))
            {
                SendNotification("appcmd_skip_show_toast", "领取失败，过一会儿再分享吧！");
            }
            else
            {
                SendNotification("appcmd_skip_show_toast", msg);
            }
            _shareProxy.SetShareState(false);
        }

        /// <summary>
        /// A non-zero RewardType opens the reward result window, records the reward and logs
        /// success; the share then ends when that window closes. Zero falls through to the push
        /// popup.
        /// </summary>
        private void GetShareResult(BBJsonObject bbJsonObject)
        {
            Debug.Log.Info("------获取分享结果成功 ------", Color.cyan);
            var shareResult = new ShareResult(bbJsonObject);
            if (shareResult.RewardType != 0)
            {
                AppCore.UI.ShowAsync(UIs.WndShareResult, shareResult.RewardType, shareResult.RewardInfo)
                    .AsVoid();
                _shareProxy.AddReward();
                _sharjahEventProxy.SendShareResult(_shareProxy.shareType, _shareProxy.GetRewardType(),
                    ShareResultType.成功);
            }
            else
            {
                ShowSharePushPop();
            }
        }

        /// <summary>
        /// Shows the push popup when the proxy allows it, leaving the share active until
        /// SHARE_PUSH_POP_CLOSED. Otherwise the share ends immediately.
        /// </summary>
        private void ShowSharePushPop()
        {
            if (_shareProxy.IsShowSharePushPop())
            {
                AppCore.UI.ShowAsync(Main.UIs.WndSharePushPop).AsVoid();
            }
            else
            {
                _shareProxy.SetShareState(false);
            }
        }
    }
}
