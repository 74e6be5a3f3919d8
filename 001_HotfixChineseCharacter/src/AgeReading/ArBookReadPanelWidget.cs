/*
 * Runs a timed picture-book reading screen. InitPanel wires buttons and proxies and loads the
 * page-turn prefab. ShowPanel either waits for the loading widget to download resources or calls
 * LoadTextureAndClip at once, which fetches the audio clip, the lyric timings and one texture per
 * book entry, then groups lyric lines into pages. SetOriPageState, handed to the loading widget,
 * starts the frame loop in which OnUpdate advances _voiceTime and, at each lyric boundary, scrolls
 * the text, flips the page or waits for the user. The flags _isPause, _isFlipping,
 * _isContentMoving, _isInWaitHandleState and _isOver gate one another's actions.
 */
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using Cysharp.Threading.Tasks;
namespace Hotfix.ChineseCharacter.AgeReading
{
    public partial class ArBookReadPanelWidget : BaseWidget
    {
        private ArNormalClickBaseWidget _closeButtonWidget;
        private ArNormalClickBaseWidget _readSpeedButtonWidget;
        private ArNormalClickBaseWidget _pauseButtonWidget;
        private ArBookNormalClickAutoFlipWidget _clickAutoFlipWidget;
        private string[] _keyWord;
        private ArBookKeyWordItemWidget[] _keyWordTexts;
        private ArBookDragControlWidget _dragControlWidget;
        private System.Collections.Generic.List<ArBookContentItemWidget> _contentItemWidgets;
        private ArBookContentItemWidget _curReadingItem;
        /// <summary>
        /// Target anchored position of the scrolling content for each line index.
        /// MoveMoveContentPos tweens to it, and OnJudgeMoveContentState compares its x against the
        /// current x to decide the snap direction.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, UnityEngine.Vector2> _moveContentDic;
        private System.Collections.Generic.List<ArBookContentTipWidget> _contentTipLists;
        private float _contentItemMove;
        private UnityEngine.GameObject _picPage;
        private ArBookPageWidget _currentShowPageWidget;
        private ArBookPageWidget _nextShowPageWidget;
        private ArBookLoadingControlWidget _loadingControl;
        private PictureBookDetailServerResult _currentPicBook;
        private string _albumId;
        private string _albumName;
        private string _id;
        private bool _isVip;
        private UnityEngine.AudioClip _currentAudio;
        /// <summary>
        /// Starts as the number of book entries. LoadTextureAndClip then lowers it by the number of
        /// entries that got no lyric lines, so it matches _pageDataLists.Count and serves as the
        /// page-label total and the right-flip bound.
        /// </summary>
        private int _maxPage;
        /// <summary>
        /// Zero-based index into _pageDataLists; the displayed number is that entry's pageIndex,
        /// not this value plus one.
        /// </summary>
        private int _currentPage;
        private int _contentCount;
        private int _currentContentIndex;
        private System.Collections.Generic.List<PicBookPageData> _pageDataLists;
        private AgeReadingProxy _ageReadingProxy;
        private AgeReadingCommonProxy _ageReadingCommonProxy;
        private System.Action _hideFirstPanelCallback;
        private string _aspect;
        private Hotfix.ChineseCharacter.Download.SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        /// <summary>
        /// Set by CloseCallback and cleared by ShowPanel, so a session closes once. OnUpdate and
        /// the content-tween completion do nothing while it is set.
        /// </summary>
        private bool _isOver;
        /// <summary>
        /// Lyric end time plus one, on the same clock as _voiceTime. OnUpdate ends the book when
        /// the last page's last line is reached and _voiceTime passes this value.
        /// </summary>
        private float _overTime;
        /// <summary>
        /// Session counter taken from ShowPanel's index. After each await, LoadTextureAndClip stops
        /// if this has grown past the index it started with, so an older load cannot overwrite a
        /// newer one.
        /// </summary>
        private int _currentCheckIndex;
        /// <summary>
        /// True while manual mode has reached a line or page boundary and waits for input. While it
        /// is set, the pause toggle is ignored and leaving keyword mode does not resume.
        /// </summary>
        private bool _isInWaitHandleState;
        private bool _hasFinish;
        private bool _isFlipping;
        private bool _isPause;
        /// <summary>
        /// Reading clock in lyric time units. It advances by deltaTime times _readSpeed only while
        /// not paused, is compared with unscaled lyric times, and is reset by HandleSetFixTime.
        /// </summary>
        private float _voiceTime;
        private ILRuntime.Redstone.ITimeHandler _updateTimeHandler;
        private bool _isContentMoving;
        private UnityEngine.Audio.AudioMixerGroup _upSpeedAudioMixerGroup;
        private UnityEngine.Audio.AudioMixerGroup _downSpeedAudioMixerGroup;
        private ArBookChangeReadSpeedWidget _changeReadSpeedWidget;
        private UnityEngine.GameObject _clickMask;
        private UnityEngine.AudioSource _audioSource;
        private UnityEngine.GameObject _normalContent;
        private TMPro.TMP_Text _pageTagText;
        private UnityEngine.RectTransform _currentBook;
        private UnityEngine.Material _bookShowMaterial;
        private UnityEngine.RectTransform _containerRect;
        private UnityEngine.UI.ScrollRect _containerScrollRect;
        private UnityEngine.RectTransform _moveContentRect;
        private UnityEngine.GameObject _contentItemPrefab;
        private UnityEngine.GameObject _contentTipPrefab;
        private UnityEngine.Animator _pauseButtonAnima;
        /// <summary>
        /// Ratio of the real clip length to the duration the book data reports, used to turn lyric
        /// times into audio seek positions. For example, a 110 s clip with a reported 100 s gives
        /// 1.1, so a line at 20 s seeks to 22 s. LoadTextureAndClip overwrites this initial value.
        /// </summary>
        private double _fixDeltaTime = 0.022f;
        /// <summary>
        /// Playback multiplier: 1 by default, 0.7 for slow and 1.3 for fast. It scales both the
        /// clock in OnUpdate and the AudioSource pitch.
        /// </summary>
        private float _readSpeed = 1f;

        #region 自动生成方法
        protected ArBookReadPanelWidget(UnityEngine.Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// 初始化界面上的所有引用字段
        /// </summary>
        protected override void InitFinder()
        {
            // Each path is resolved under this widget's transform. The ScrollRect is read from the
            // same object as the text container so that drags can be forwarded to it.
            base.InitFinder();
            _clickMask = BaseView.FindObject("ClickMask", transform);
            _normalContent = BaseView.FindObject("ReadContent", transform);
            _audioSource = BaseView.FindObject("AudioSource", transform).GetComponent<UnityEngine.AudioSource>();
            _pageTagText = BaseView.FindObject("ReadContent/内容栏/页码/Text", transform).GetComponent<TMPro.TMP_Text>();
            _containerRect = BaseView.FindObject("ReadContent/内容栏/内容文本栏", transform).GetComponent<UnityEngine.RectTransform>();
            _containerScrollRect = _containerRect.gameObject.GetComponent<UnityEngine.UI.ScrollRect>();
            _moveContentRect = BaseView.FindObject("ReadContent/内容栏/内容文本栏/Mask/Content", transform).GetComponent<UnityEngine.RectTransform>();
            _contentItemPrefab = BaseView.FindObject("ReadContent/内容栏/内容文本栏/Mask/Content/Item", transform);
            _contentTipPrefab = BaseView.FindObject("ReadContent/内容栏/ContentTip/标记点", transform);
            _pauseButtonAnima = BaseView.FindObject("ReadContent/内容栏/收音机/收音机", transform).GetComponent<UnityEngine.Animator>();
        }
        #endregion
        #region 生命周期回调

        /// <summary>
        /// async void: the caller gets control back at the first await, before _picPage and both
        /// page widgets exist.
        /// </summary>
        public async void InitPanel(System.Action hideFirstPanelCallback)
        {
            _hideFirstPanelCallback = hideFirstPanelCallback;
            _closeButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReadContent/ReferSafeArea/Back", transform).transform);
            _closeButtonWidget.SetClickCallback(CloseCallback);
            _readSpeedButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReadContent/ReferSafeArea/语速设置", transform).transform);
            _readSpeedButtonWidget.SetClickCallback(OnClickChangeReadSpeedCallback);
            _pauseButtonWidget = AddWidget<ArNormalClickBaseWidget>(BaseView.FindObject("ReadContent/内容栏/收音机", transform).transform);
            _pauseButtonWidget.SetClickCallback(OnClickPauseCallback);
            _clickAutoFlipWidget = AddWidget<ArBookNormalClickAutoFlipWidget>(BaseView.FindObject("ReadContent/ReferSafeArea/切换方式", transform).transform);
            _clickAutoFlipWidget.SetClickCallback(OnClickAutoFlipCallback);
            _keyWordTexts = new ArBookKeyWordItemWidget[2];
            _keyWordTexts[0] = AddWidget<ArBookKeyWordItemWidget>(BaseView.FindObject("ReadContent/ReferSafeArea/关键字/关键字1", transform).transform);
            _keyWordTexts[0].SetClickCallback(OnClickKeyWordCallback);
            _keyWordTexts[1] = AddWidget<ArBookKeyWordItemWidget>(BaseView.FindObject("ReadContent/ReferSafeArea/关键字/关键字2", transform).transform);
            _keyWordTexts[1].SetClickCallback(OnClickKeyWordCallback);
            _dragControlWidget = AddWidget<ArBookDragControlWidget>(BaseView.FindObject("ReadContent/书页滑动检测面", transform).transform);
            // Swiping right goes back a page. The other direction passes true, which marks the
            // flip as user-driven, so it pauses audio and leaves the wait state.
            _dragControlWidget.SetCallback(OnClickLeftButtonCallback, () => OnClickRightButtonCallback(true));
            _downloadProxy = AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _ageReadingProxy = AppCore.Facade.GetProxy<AgeReadingProxy>("AgeReadingProxy");
            _ageReadingCommonProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            _contentItemWidgets = new System.Collections.Generic.List<ArBookContentItemWidget>();
            _contentTipLists = new System.Collections.Generic.List<ArBookContentTipWidget>();
            _moveContentDic = new System.Collections.Generic.Dictionary<int, UnityEngine.Vector2>();
            _pageDataLists = new System.Collections.Generic.List<PicBookPageData>();
            _loadingControl = AddWidget<ArBookLoadingControlWidget>(BaseView.FindObject("Loading", transform).transform);
            // The loading widget reports close with a success flag, and reports a finished
            // download through DownloadSuccessCallback, which starts LoadTextureAndClip.
            _loadingControl.SetCallback(LoadingCloseCallback, DownloadSuccessCallback);
            _aspect = ChineseCharacterUtility.GetAspectInfo();
            XPI.Log.Info("获取当前分辨率参数配置:" + _aspect, UnityEngine.Color.green);
            string resPath;
            // Square and 4:3 screens switch to the 4_3 book object and its prefab; every other
            // aspect keeps the default book. Renderer.material returns a per-renderer instance, so
            // later shader property changes affect only this book mesh.
            if (_aspect == "1:1" || _aspect == "4:3")
            {
                BaseView.FindObject("ReadContent/书页", transform).SetActive(false);
                BaseView.FindObject("ReadContent/书页4_3", transform).SetActive(true);
                _currentBook = BaseView.FindObject("ReadContent/书页4_3", transform).GetComponent<UnityEngine.RectTransform>();
                _bookShowMaterial = _currentBook.GetComponent<UnityEngine.MeshRenderer>().material;
                resPath = "agereading.seg/prefab/picbookplayview/picpage4_3.prefab";
            }
            else
            {
                _currentBook = BaseView.FindObject("ReadContent/书页", transform).GetComponent<UnityEngine.RectTransform>();
                _bookShowMaterial = _currentBook.GetComponent<UnityEngine.MeshRenderer>().material;
                resPath = "agereading.seg/prefab/picbookplayview/picpage.prefab";
            }

            bool isCanceled;
            XPI.Res.IRes<UnityEngine.GameObject> picPageRes;
            (isCanceled, picPageRes) = await AppCore.Res.LoadAsync<UnityEngine.GameObject>(resPath, Token).AsUniTask().SuppressCancellationThrow();
            if (IsDisposed) return;
            if (isCanceled) return;
            _picPage = UnityEngine.Object.Instantiate(picPageRes.Result);
            // Page1 and Page2 come from the instantiated prefab; their currentRenderTex outputs
            // are what SetMaterial passes to the book shader.
            _currentShowPageWidget = AddWidget<ArBookPageWidget>(BaseView.FindObject("Page1", _picPage.transform).transform);
            _nextShowPageWidget = AddWidget<ArBookPageWidget>(BaseView.FindObject("Page2", _picPage.transform).transform);
        }

        private void CloseCallback()
        {
            // _isOver makes this run once per session, so failure paths that call it again after
            // the loading widget has closed do nothing more.
            if (_isOver) return;
            _moveContentRect.DOKill();
            _ageReadingProxy._isInReadingBookState = false;
            _isOver = true;
            _loadingControl.ResetLoadingCor();
            // The report uses "未获取到" when no book detail is held and tells finished from
            // unfinished by _hasFinish, which only OnUpdate sets on reaching _overTime.
            _ageReadingProxy.sharjahEvent.SendAgeReadOver(_albumId, _albumName, _id, _currentPicBook == null ? "未获取到" : _currentPicBook.audioInfo.audioName, _hasFinish ? "播完" : "未播完");
            if (_updateTimeHandler != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
                _updateTimeHandler = null;
            }
            // isForceToReadBook decides where to return: in force mode the play view closes and
            // the main panel is shown; otherwise an exit notification is sent and the download
            // view closes. HidePanel is not called from here.
            if (_ageReadingProxy.isForceToReadBook)
            {
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndPicBookPlayView);
                AppCore.Facade.SendNotification("armainpanelcmds_show_main_panel");
            }
            else
            {
                AppCore.Facade.SendNotification("agereadingcmds_exit_read_picture_book");
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndARDownloadView);
            }
        }
        #endregion

        //主动调用的方法
        #region 接受主动调用展示界面
        public void ShowPanel(string albumId, string albumName, string id, PictureBookDetailServerResult pictureBookDetail, string[] keyWord, bool isVip, int index)
        {
            // The speed widget is created lazily, so its reset and SetDefaultSpeed run only once
            // it has ever been opened.
            if (_changeReadSpeedWidget != null)
            {
                _changeReadSpeedWidget.SetDefaultSpeed();
                SetDefaultSpeed();
            }
            _clickAutoFlipWidget.SetDefaultState();
            ExitWaitHandleState();
            _ageReadingProxy._isInReadingBookState = true;
            // Storing the new index here makes any load still running for an older index stop at
            // its next await check.
            _currentCheckIndex = index;
            _isOver = false;
            _ageReadingProxy.sharjahEvent.SendAgeReadClick(albumId, albumName, pictureBookDetail.audioInfo.audioID, pictureBookDetail.audioInfo.audioName, _ageReadingCommonProxy.GetCurrentAgeReadFrom());
            gameObject.SetActive(true);
            _keyWord = keyWord;
            _isVip = isVip;
            _loadingControl.SetCurrentCheckIndex(_currentCheckIndex);
            // The progress total is the number of book entries plus 2: one step for audio, one for
            // lyrics, one per entry. Five entries give 7. With a download pending, loading starts
            // later from DownloadSuccessCallback.
            if (_loadingControl.CheckIsNeedDownload(pictureBookDetail, albumId, albumName, id))
            {
                _albumId = albumId;
                _albumName = albumName;
                _id = id;
                _currentPicBook = pictureBookDetail;
                XPI.Log.Info("需要下载 进入下载流程");
                _loadingControl.InitProgressData(_currentPicBook.bookList.Length + 2, _currentPicBook.bookList.Length + 2);
            }
            else
            {
                XPI.Log.Info(pictureBookDetail.audioInfo.audioName + "已经下载完成 跳转加载界面");
                _albumId = albumId;
                _albumName = albumName;
                _id = id;
                _currentPicBook = pictureBookDetail;
                // Already downloaded: the progress starts with 0 as its second argument and
                // loading begins at once.
                _loadingControl.InitProgressData(_currentPicBook.bookList.Length + 2, 0);
                LoadTextureAndClip(_currentCheckIndex);
            }
            // The Escape key is bound to the close button here and unbound in HidePanel.
            _closeButtonWidget?.BindEscapeHandler();
        }
        #endregion

        #region 下载图片和音频资源回调

        private void DownloadSuccessCallback()
        {
            LoadTextureAndClip(_currentCheckIndex);
        }

        private void LoadingCloseCallback(bool isSuccess)
        {
            // A failed load clears the album and item ids before closing.
            if (!isSuccess)
            {
                _albumId = "";
                _id = "";
            }
            if (_ageReadingProxy.isForceToReadBook)
            {
                CloseCallback();
            }
            else
            {
                _ageReadingProxy._isInReadingBookState = false;
                AppCore.Facade.SendNotification("agereadingcmds_exit_read_picture_book");
                AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndARDownloadView);
            }
        }

        private async void LoadTextureAndClip(int showIndex)
        {
            LrcData lrcData = null;
            PicBookPageData pageData = null;
            XPI.Log.Info("需要加载 进入加载流程");
            // SetOriPageState is handed to the loading widget as the StartLoading callback; this
            // method ends by calling FinishLoading.
            _loadingControl.StartLoading(SetOriPageState);
            _pageDataLists.Clear();
            int hasLoad = 0;
            try
            {
                UnityEngine.AudioClip audioClip = await _ageReadingProxy.resourceUtilityProxy.GetServerAudio(_currentPicBook.playDataInfo.playUrl, _currentPicBook.playDataInfo.fileMD5);
                // After each await, the method stops if the widget was disposed or a newer
                // ShowPanel has raised _currentCheckIndex.
                if (IsDisposed || _currentCheckIndex > showIndex) return;
                _currentAudio = audioClip;
                float audioOriDuration = _currentPicBook.audioInfo.GetDuration();
                // A reported duration of 0 would divide by zero, so a fixed 1.022 is used instead.
                // Otherwise, for example, a 61.2 s clip against a reported 60 s gives 1.02.
                if (audioOriDuration == 0) { _fixDeltaTime = 1.022; } else { _fixDeltaTime = _currentAudio.length / audioOriDuration; } XPI.Log.Info($"当前音频长度：{_currentAudio.length} 获取音频长度：{audioOriDuration}  路径：{_currentPicBook.playDataInfo.playUrl}  偏差值：{_fixDeltaTime}", UnityEngine.Color.green);
                // Progress step 1 of bookList.Length + 2: the audio is in.
                _loadingControl.UpdateProgress(++hasLoad, showIndex);
            }
            catch (System.Exception e)
            {
                XPI.Log.Info("加载绘本音频异常了");
                XPI.Log.Info(e.Message);
                _albumId = "";
                _id = "";
                AppCore.Facade.SendNotification("音频加载异常");
                _loadingControl.LoadAudioFail();
                CloseCallback();
                return;
            }
            // A null clip without an exception is handled like a failed download: ids cleared, the
            // loading widget told, the session closed.
            if (_currentAudio == null)
            {
                _albumId = "";
                _id = "";
                AppCore.Facade.SendNotification("音频加载异常了");
                _loadingControl.LoadAudioFail();
                CloseCallback();
                return;
            }
            // The audio name becomes the clip name and is also passed with every texture request
            // below.
            string clipName = _currentPicBook.audioInfo.audioName; if (_currentAudio != null) { _currentAudio.name = clipName; }
            _audioSource.clip = _currentAudio;
            lrcData = await _ageReadingProxy.GetServerLrcData(_currentPicBook.audioInfo.lrcUrl);
            if (IsDisposed || _currentCheckIndex > showIndex) return;
            if (lrcData == null)
            {
                _albumId = "";
                _id = "";
                AppCore.Facade.SendNotification("lrc加载异常了");
                CloseCallback();
                return;
            }
            // Progress step 2: the lyrics are in.
            _loadingControl.UpdateProgress(++hasLoad, showIndex);
            _overTime = lrcData.GetEndTime(); _overTime = _overTime + 1;
            XPI.Log.Info($"当前绘本结束时间：{_overTime} （配置时间+1）");
            _maxPage = _currentPicBook.bookList.Length;
            float nowTime; float nextTime; bool isLongPic = true;
            // The image variant is picked from the first book entry only and used for every page.
            // Square and 4:3 screens fall back to the mid-resolution image when pictureUrl is
            // empty; wider screens do so when pictureMidUrl is empty. Each branch also sets the
            // book mesh's position and scale for that image shape.
            if (_aspect == "1:1" || _aspect == "4:3")
            {
                if (App.Main.StringExtention.IsNullOrEmpty(_currentPicBook.bookList[0].pictureUrl))
                {
                    XPI.Log.Info(_aspect + "  选用长图", UnityEngine.Color.green);
                    //显示长图
                    isLongPic = true;
                    _currentBook.anchoredPosition = new UnityEngine.Vector3(0, 79);
                    _currentBook.localScale = new UnityEngine.Vector3(350, 1, 135);
                }
                else
                {
                    XPI.Log.Info(_aspect + "  选用中图", UnityEngine.Color.green);
                    //显示中图
                    isLongPic = false;
                    _currentBook.anchoredPosition = new UnityEngine.Vector3(0, 89);
                    _currentBook.localScale = new UnityEngine.Vector3(310, 1, 155);
                }
            }
            else
            {
                if (App.Main.StringExtention.IsNullOrEmpty(_currentPicBook.bookList[0].pictureMidUrl))
                {
                    XPI.Log.Info(_aspect + "  选用中图", UnityEngine.Color.green);
                    //显示中图
                    isLongPic = false;
                    _currentBook.anchoredPosition = new UnityEngine.Vector3(0, 193);
                    _currentBook.localScale = new UnityEngine.Vector3(268, 1, 268);
                }
                else
                {
                    XPI.Log.Info(_aspect + "  选用长图", UnityEngine.Color.green);
                    //显示长图
                    isLongPic = true;
                    _currentBook.anchoredPosition = new UnityEngine.Vector3(0, 138);
                    _currentBook.localScale = new UnityEngine.Vector3(250, 1, 200);
                }
            }

            // maxIndex counts skipped entries as a negative number so kept pages are numbered
            // without gaps. With four entries where the second has no lyrics: i=0 gives page 1,
            // i=1 is skipped (maxIndex -1), i=2 gives 2, i=3 gives 3, and _maxPage becomes 3.
            int maxIndex = 0;
            for (int i = 0; i < _maxPage; i++)
            {
                pageData = new PicBookPageData();
                pageData.pageIndex = i + 1 + maxIndex;
                // One progress step per book entry, counted before its texture loads and including
                // entries skipped later.
                _loadingControl.UpdateProgress(++hasLoad, showIndex);
                if (isLongPic)
                {
                    // "Long" pages read pictureMidUrl and the other mode reads pictureUrl,
                    // matching the checks above.
                    pageData.coverTexture = await _ageReadingProxy.ageReadingCommonProxy.LoadServerTexture(_currentPicBook.bookList[i].pictureMidUrl, clipName);
                }
                else
                {
                    pageData.coverTexture = await _ageReadingProxy.ageReadingCommonProxy.LoadServerTexture(_currentPicBook.bookList[i].pictureUrl, clipName);
                }
                if (IsDisposed || _currentCheckIndex > showIndex) return;
                // Each page covers [its start, next start) in milliseconds. The first page always
                // starts at 0 whatever its own startMilliTime, and the last page is open-ended at
                // 999999. With starts 0, 5000 and 12000, a line at 6.2 s (6200 ms) lands on the
                // second page.
                if (i == 0)
                {
                    nowTime = 0;
                    nextTime = _maxPage > 1 ? _currentPicBook.bookList[i + 1].startMilliTime : 999999;
                }
                else if (i == _maxPage - 1)
                {
                    nowTime = _currentPicBook.bookList[i].startMilliTime;
                    nextTime = 999999;
                }
                else
                {
                    nowTime = _currentPicBook.bookList[i].startMilliTime;
                    nextTime = _currentPicBook.bookList[i + 1].startMilliTime;
                }

                for (int j = 0; j < lrcData.contents.Count; j++)
                {
                    // Lyric times are multiplied by 1000 to compare with the book's millisecond
                    // start times.
                    if (lrcData.contents[j].time * 1000 >= nowTime && lrcData.contents[j].time * 1000 < nextTime)
                    {
                        pageData.content.Add(lrcData.contents[j]);
                    }
                }
                // A page with no lines is not added, so the page list, _maxPage and the page
                // numbers all leave it out.
                if (pageData.content.Count == 0)
                {
                    XPI.Log.Info($"区间{nowTime}-{nextTime} 没有内容 不显示这一页了", UnityEngine.Color.red);
                    maxIndex--;
                    continue;
                }
                _pageDataLists.Add(pageData);
            }
            _maxPage = _maxPage + maxIndex;
            // Logging only: prints each kept page and its lines.
            for (int i = 0; i < _pageDataLists.Count; i++)
            {
                XPI.Log.Info($"page:{_pageDataLists[i].pageIndex}", UnityEngine.Color.green);
                for (int k = 0; k < _pageDataLists[i].content.Count; k++)
                {
                    XPI.Log.Info($"content:{_pageDataLists[i].content[k].time}");
                    XPI.Log.Info($"content:{_pageDataLists[i].content[k].words}");
                }
            }

            _loadingControl.FinishLoading();
        }
        #endregion 下载图片和音频资源回调

        #region 点击下一页 消息回调
        /// <summary>
        /// Runs once loading completes. It sets up keywords and playback state, shows the first
        /// page and starts the frame loop.
        /// </summary>
        private void SetOriPageState()
        {
            if (_keyWord != null)
            {
                // If any keyword is missing from the WordLibrary table, the keywords are still
                // shown but are not clickable. Otherwise they are clickable only when
                // CheckNeedUpdateSegmentAll says none of their segments need updating.
                bool isCanKeyWord = true;
                for (int i = 0; i < _keyWord.Length; i++)
                {
                    if (Hotfix.Table.Finder.Get<Hotfix.ChineseCharacter.Table.WordLibrary>(_keyWord[i]) == null)
                    {
                        XPI.Log.Info($"{_keyWord[i]}字表没有这个字 跳出去", UnityEngine.Color.red);
                        isCanKeyWord = false;
                        break;
                    }
                }
                bool isDownload = false;
                if (isCanKeyWord)
                {
                    var segmentNameLists = _segmentProxy.GetWordSegmentName(_keyWord);
                    isDownload = !_downloadProxy.CheckNeedUpdateSegmentAll(segmentNameLists);
                }
                XPI.Log.Info($"检测关键字 是否已经下载：{isDownload}");
                for (int i = 0; i < _keyWordTexts.Length; i++)
                {
                    // Shows at most as many keywords as there are slots (two); extra keywords are
                    // ignored and spare slots are not filled.
                    if (i > _keyWord.Length - 1) break;
                    _keyWordTexts[i].ShowText(_keyWord[i]);
                    _keyWordTexts[i].SetIsCanClick(isDownload);
                }
            }
            _isFlipping = false;
            _isContentMoving = false;
            _hasFinish = false;
            _ageReadingProxy.sharjahEvent.SendAgeReadPlay(_albumId, _albumName, _currentPicBook.audioInfo.audioID, _currentPicBook.audioInfo.audioName, "成功", "");
            // Calls the callback given to InitPanel to hide the first panel.
            _hideFirstPanelCallback();
            StartPlayRead();
            PauseRead();
            // The clock and page restart at zero so OnUpdate measures from the book's first line.
            _voiceTime = 0;
            _currentPage = 0;
            // SetTurnRightState reads the entry after the current one, so it runs only when a
            // second page exists; it loads both page textures into the shader.
            if (_pageDataLists.Count > 1)
            {
                SetTurnRightState();
            }
            // Any earlier loop is removed first so only one OnUpdate runs per frame.
            if (_updateTimeHandler != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
                _updateTimeHandler = null;
            }
            _updateTimeHandler = ILRuntime.Redstone.SGlobal.CurrentScene.Time.AddFrameLoop(ILRuntime.Redstone.SGlobal.CurrentScene, OnUpdate);
            SetShowState();
            GenerateReadState();
            AddHistoryData();
        }

        private void AddHistoryData()
        {
            _ageReadingProxy.AddReadHistoryData(new ReadHistoryData(AgeReadingProxy.PlayModuleType.绘本, _currentPicBook.audioInfo.audioName, _albumId, _albumName, _id, _currentPicBook.audioInfo.coverUrl, _isVip));
        }

        private void SetShowState()
        {
            _picPage.SetActive(true);
            _loadingControl.HidePanel();
            _normalContent.SetActive(true);
            UpdateAdaptiveContainer();
        }

        private void UpdateAdaptiveContainer()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", BaseView.FindObject("ReadContent/ReferSafeArea", transform).GetComponent<SafeAreaAdaptiveContainer>());
        }
        #endregion

        #region 页码显示
        /// <summary>
        /// Shows the renumbered 1-based pageIndex over _maxPage, e.g. "2/3" on the second kept
        /// page.
        /// </summary>
        private void SetPageText()
        {
            _pageTagText.text = $"{_pageDataLists[_currentPage].pageIndex}/{_maxPage}";
        }
        #endregion
        #region 等待内容读取完成 状态
        private void EnterWaitHandleState()
        {
            // Idempotent. The pause used here stops the audio and button animation but, unlike
            // PauseRead, leaves the current text item running.
            if (_isInWaitHandleState)
            {
                return;
            }
            _isInWaitHandleState = true;
            XPI.Log.Info("EnterWaitHandleState");
            WaitHandleStatePause();
        }

        private void ExitWaitHandleState()
        {
            _isInWaitHandleState = false;
            XPI.Log.Info("ExitWaitHandleState");
        }

        private void OnClickAutoFlipCallback()
        {
            XPI.Log.Info($"OnClickAutoFlipCallback---_isInWaitHandleState:{_isInWaitHandleState}---IsAutoFlip:{_clickAutoFlipWidget.IsAutoFlip}");
            // If auto-flip is on while a boundary is pending, reading resumes at once. The wait
            // flag is cleared in either case.
            if (_isInWaitHandleState && _clickAutoFlipWidget.IsAutoFlip)
            {
                ContinueRead();
            }
            ExitWaitHandleState();
        }
        #endregion

        #region 播放音频——等待时间检测
        private void OnUpdate(float time)
        {
            // Nothing advances while paused or after close, so the clock freezes together with the
            // audio.
            if (_isPause || _isOver) return;
            _voiceTime += UnityEngine.Time.deltaTime * _readSpeed;
            // On the page's last line, the next event is either the next page's first line or, on
            // the last page, the end time.
            if (_currentContentIndex >= _pageDataLists[_currentPage].content.Count - 1)
            {
                if (_currentPage >= _pageDataLists.Count - 1)
                {
                    // End of book: records completion for the report, pauses, then closes the
                    // session.
                    if (_voiceTime >= _overTime)
                    {
                        XPI.Log.Info($"读完了！！！");
                        _hasFinish = true;
                        PauseRead();
                        CloseCallback();
                    }
                }
                else
                {
                    if (_voiceTime >= _pageDataLists[_currentPage + 1].content[0].time)
                    {
                        XPI.Log.Info($"当前大页结束 开始检测翻页,IsAutoFlip:{_clickAutoFlipWidget.IsAutoFlip} _isInWaitHandleState:{_isInWaitHandleState}");
                        //自动翻页
                        if (_clickAutoFlipWidget.IsAutoFlip)
                        {
                            // Auto-flip passes false, so the flip neither pauses audio nor seeks
                            // it.
                            OnClickRightButtonCallback(false);
                        }
                        else
                        {
                            if (_isInWaitHandleState)
                            {
                                //继续检测
                                _voiceTime -= UnityEngine.Time.deltaTime * _readSpeed;
                                return;
                            }
                            EnterWaitHandleState();
                            return;
                        }
                    }
                }
            }
            else
            {
                // Mid-page, the next line's start time triggers the next scroll step or, in manual
                // mode, the wait state.
                if (_voiceTime >= _pageDataLists[_currentPage].content[_currentContentIndex + 1].time)
                {
                    XPI.Log.Info($"当前页 小页结束 翻到下一个小页  IsAutoFlip:{_clickAutoFlipWidget.IsAutoFlip} _isInWaitHandleState:{_isInWaitHandleState}");
                    //显示下一个
                    if (_clickAutoFlipWidget.IsAutoFlip)
                    {
                        AutoMoveContentState();
                    }
                    else
                    {
                        if (_isInWaitHandleState)
                        {
                            //继续检测
                            _voiceTime -= UnityEngine.Time.deltaTime * _readSpeed;
                            return;
                        }
                        EnterWaitHandleState();
                    }
                }
            }
        }
        #endregion


        #region 绘本换页操作
        private void OnClickRightButtonCallback(bool isHandle)
        {
            // Returns when no pages are loaded, when on the last kept page (_maxPage - 1 is the
            // list's last index), or during an animation.
            if (_pageDataLists.Count == 0) return;
            if (_currentPage == _maxPage - 1) return;
            if (_isFlipping) return;
            // Only a user flip pauses audio and leaves the wait state; an automatic flip from
            // OnUpdate keeps playing.
            if (isHandle)
            {
                PauseRead();
                ExitWaitHandleState();
            }
            // Any running line scroll is stopped first so its completion cannot fire on the old
            // page's items.
            ForceStopMoveContent();
            _isFlipping = true;
            SetTurnRightState();
            DoPageAngleFloat(() => { TurnRightEndCallback(isHandle); });
        }

        private void OnClickLeftButtonCallback()
        {
            if (_pageDataLists.Count == 0) return;
            if (_currentPage == 0) return;
            if (_isFlipping) return;
            PauseRead();
            ExitWaitHandleState();
            ForceStopMoveContent();
            _isFlipping = true;
            SetTurnLeftState();
            DoPageAngleFloat(() => { TurnLeftEndCallback(true); });
        }

        /// <summary>
        /// The current page goes to Page1 and the next to Page2, and the shader starts at angle 0
        /// with direction 0.
        /// </summary>
        private void SetTurnRightState()
        {
            _currentShowPageWidget.SetPageState(_pageDataLists[_currentPage].coverTexture);
            _nextShowPageWidget.SetPageState(_pageDataLists[_currentPage + 1].coverTexture);
            SetMaterial(0, _currentShowPageWidget.currentRenderTex, _nextShowPageWidget.currentRenderTex, 0);
        }

        /// <summary>
        /// Going back swaps the roles: the previous page goes in the first texture slot, the
        /// current one in the second, and direction is 1.
        /// </summary>
        private void SetTurnLeftState()
        {
            _currentShowPageWidget.SetPageState(_pageDataLists[_currentPage].coverTexture);
            _nextShowPageWidget.SetPageState(_pageDataLists[_currentPage - 1].coverTexture);
            SetMaterial(0, _nextShowPageWidget.currentRenderTex, _currentShowPageWidget.currentRenderTex, 1);
        }

        private void TurnRightEndCallback(bool isHandle)
        {
            // The page list may have been cleared while the 0.25 s flip animated; the flag is
            // still released so later flips are not blocked.
            if (_pageDataLists.Count == 0)
            {
                _isFlipping = false;
                return;
            }
            _currentPage += 1;
            // The page index changes only after the animation, then GenerateReadState rebuilds the
            // reading state with the flip's user flag.
            GenerateReadState(isHandle);
            _isFlipping = false;
        }

        private void TurnLeftEndCallback(bool isHandle)
        {
            if (_pageDataLists.Count == 0)
            {
                _isFlipping = false;
                return;
            }
            _currentPage -= 1;
            GenerateReadState(isHandle);
            _isFlipping = false;
        }

        private void HandleSetFixTime()
        {
            // Audio seeks to the lyric time scaled by _fixDeltaTime, while the clock takes the
            // unscaled time. With 1.1, a line at 20 s sets the audio to 22 s and _voiceTime to 20.
            _audioSource.time = (float)(_pageDataLists[_currentPage].content[_currentContentIndex].time * _fixDeltaTime);
            _voiceTime = _pageDataLists[_currentPage].content[_currentContentIndex].time;
            XPI.Log.Info($"手动切换 _audioSource.time:{_audioSource.time}  当前时间_voiceTime:{_voiceTime}   当前页数:{_currentPage + 1}   _currentContentIndex{_currentContentIndex} 预期时间：{_pageDataLists[_currentPage].content[_currentContentIndex].time}", UnityEngine.Color.green);
        }
        #endregion

        #region 简易小面
        private void CheckContentTipIsSelect()
        {
            for (int i = 0; i < _contentTipLists.Count; i++)
            {
                // Each tip marker decides for itself whether it matches the current line index.
                _contentTipLists[i].CheckIsSelect(_currentContentIndex);
            }
        }
        #endregion

        #region 检测关键字
        private void CheckKeyWordIsContains()
        {
            for (int i = 0; i < _keyWordTexts.Length; i++)
            {
                // Every keyword slot, including one with no keyword, checks whether the current
                // line's words contain its text.
                _keyWordTexts[i].CheckIsShow(_pageDataLists[_currentPage].content[_currentContentIndex].words);
            }
        }
        #endregion 检测关键字

        #region 书页材质

        /// <summary>
        /// Direction 0, used for forward flips, enables _DIRECTION_TURNLEFT; any other value
        /// enables _DIRECTION_TURNRIGHT. Exactly one keyword is on afterwards.
        /// </summary>
        public void SetMaterial(float pageAngleValue, UnityEngine.RenderTexture page1Tex, UnityEngine.RenderTexture page2Tex, int direction)
        {
            _bookShowMaterial.SetFloat("_PageAngle", pageAngleValue);
            _bookShowMaterial.SetTexture("_MainPage1", page1Tex);
            _bookShowMaterial.SetTexture("_MainPage2", page2Tex);
            _bookShowMaterial.SetInt("_Direction", direction);
            if (direction == 0)
            {
                _bookShowMaterial.EnableKeyword("_DIRECTION_TURNLEFT");
                _bookShowMaterial.DisableKeyword("_DIRECTION_TURNRIGHT");
            }
            else
            {
                _bookShowMaterial.DisableKeyword("_DIRECTION_TURNLEFT");
                _bookShowMaterial.EnableKeyword("_DIRECTION_TURNRIGHT");
            }
        }

        public void DoPageAngleFloat(System.Action callback)
        {
            // Animates _PageAngle to 1 linearly over 0.25 s, from the 0 set by SetMaterial.
            // SetLink ties the tween to this object; HidePanel kills it with DOKill on the
            // material.
            _bookShowMaterial.DOFloat(1, "_PageAngle", 0.25f).SetEase(DG.Tweening.Ease.Linear).OnComplete(() =>
            {
                callback?.Invoke();
            }).SetLink(gameObject);
        }
        #endregion

        #region 移动内容
        /// <summary>
        /// Drag events are passed to the ScrollRect by hand, and reading pauses for the drag.
        /// </summary>
        private void OnBeginDragContentCallback(UnityEngine.EventSystems.PointerEventData data)
        {
            if (_pageDataLists.Count == 0) return;
            _containerScrollRect.OnBeginDrag(data);
            PauseRead();
        }

        private void OnEndDragContentCallback(UnityEngine.EventSystems.PointerEventData data)
        {
            if (_pageDataLists.Count == 0) return;
            _containerScrollRect.OnEndDrag(data);
            // On release, the content snaps to a neighbouring line or back to the current one.
            OnJudgeMoveContentState();
        }

        private void OnJudgeMoveContentState(bool isHandle = true)
        {
            // Ignored while a snap tween runs; that tween's completion clears the flag.
            if (_isContentMoving) return;
            if (isHandle)
            {
                ExitWaitHandleState();
            }
            // A user release with x exactly at the current line's slot counts as a tap: resync
            // audio, resume and restart the current item without moving.
            if (isHandle && _moveContentRect.anchoredPosition.x == _moveContentDic[_currentContentIndex].x)
            {
                HandleSetFixTime();
                ContinueRead();
                CheckContentTipIsSelect();
                CheckKeyWordIsContains();
                _contentItemWidgets[_currentContentIndex].Reset();
                _curReadingItem = _contentItemWidgets[_currentContentIndex];
                _curReadingItem.StartReading(_readSpeed);
                _isContentMoving = false;
                return;
            }
            _isContentMoving = true;
            if (_moveContentRect.anchoredPosition.x > _moveContentDic[_currentContentIndex].x)
            {
                if (_currentContentIndex == 0)
                {
                    MoveMoveContentPos(isHandle, _currentContentIndex, _currentContentIndex);
                }
                else
                {
                    _currentContentIndex -= 1;
                    MoveMoveContentPos(isHandle, _currentContentIndex, _currentContentIndex + 1);
                }
            }
            else
            {
                if (_currentContentIndex == _contentCount - 1)
                {
                    MoveMoveContentPos(isHandle, _currentContentIndex, _currentContentIndex);
                }
                else
                {
                    _currentContentIndex += 1;
                    MoveMoveContentPos(isHandle, _currentContentIndex, _currentContentIndex - 1);
                }
            }
        }
        /// <summary>
        /// Used by OnUpdate in auto mode, which calls it only when another line follows on the
        /// page. It moves forward one line without seeking audio.
        /// </summary>
        private void AutoMoveContentState()
        {
            if (_isContentMoving) return;
            _isContentMoving = true;
            _currentContentIndex += 1;
            MoveMoveContentPos(false, _currentContentIndex, _currentContentIndex - 1);
        }

        private void MoveMoveContentPos(bool isHandle, int currentIndex, int oldIndex)
        {
            // The ScrollRect is off during the tween so user drags can't fight it.
            _containerScrollRect.enabled = false;
            // Duration is distance divided by 800, clamped to 0.05–0.15 s: 400 units gives 0.5,
            // clamped to 0.15; 20 units gives 0.025, raised to 0.05.
            float disVerticallTime = UnityEngine.Vector2.Distance(_moveContentRect.position, _moveContentDic[currentIndex]) / 800f;
            disVerticallTime = UnityEngine.Mathf.Clamp(disVerticallTime, 0.05f, 0.15f);
            _moveContentRect.DOKill();
            _moveContentRect.DOAnchorPos(_moveContentDic[currentIndex], disVerticallTime).SetLink(_moveContentRect.gameObject).OnComplete(() =>
            {
                if (IsDisposed || _isOver) return;
                // Scrolling is turned back on only when there is more than one line to move
                // between.
                if (_contentCount > 1)
                {
                    _containerScrollRect.enabled = true;
                }
                // Only user-driven moves seek the audio; automatic moves already match it.
                if (isHandle)
                {
                    HandleSetFixTime();
                }
                ContinueRead();
                CheckContentTipIsSelect();
                CheckKeyWordIsContains();
                // The old item is reset and the new one starts at the current read speed, so speed
                // changes reach it through _curReadingItem.
                _contentItemWidgets[oldIndex].Reset();
                _curReadingItem = _contentItemWidgets[currentIndex];
                _curReadingItem.StartReading(_readSpeed);
                _isContentMoving = false;
            });
        }

        private void ForceStopMoveContent()
        {
            // Killing the tween means its OnComplete never runs, so the ScrollRect stays disabled
            // and reading is not resumed here.
            if (!_isContentMoving) return;
            _isContentMoving = false;
            _moveContentRect.DOKill();
            _containerScrollRect.enabled = false;
        }
        #endregion
        #region 旋转切换速度相关
        /// <summary>
        ///  快慢设置
        /// </summary>
        private void OnClickChangeReadSpeedCallback()
        {
            // Ignored during a scroll or flip. Otherwise reading pauses while the speed panel is
            // open.
            if (_isContentMoving || _isFlipping) return;
            PauseRead();
            if (_changeReadSpeedWidget == null)
            {
                _changeReadSpeedWidget = AddWidget<ArBookChangeReadSpeedWidget>(BaseView.FindObject("语速设置面板", transform).transform);
                _changeReadSpeedWidget.InitReadSpeedPanel(OnClickClosePanelCallback, OnChangeSpeedCallback);
            }
            _changeReadSpeedWidget.ShowPanel();
        }

        /// <summary>
        /// 关闭面板
        /// </summary>
        private void OnClickClosePanelCallback()
        {
            _changeReadSpeedWidget.HidePanel();
            // Closing the panel calls the pause toggle; since reading was paused on open, this
            // resumes it unless a wait, scroll or flip is in progress.
            OnClickPauseCallback();
        }

        private void SetDefaultSpeed()
        {
            _readSpeed = 1f;
            SetNormalReadSpeed();
            if (_curReadingItem != null)
            {
                _curReadingItem.UpdateReadSpeed(_readSpeed);
            }
        }
        private void OnChangeSpeedCallback(AgeReadingProxy.PicBookReadSpeed readSpeed)
        {
            // Any value other than slow or fast falls through to the default speed of 1.
            switch (readSpeed)
            {
                case AgeReadingProxy.PicBookReadSpeed.慢速:
                    _readSpeed = 0.7f;
                    SetDownReadSpeed();
                    break;
                case AgeReadingProxy.PicBookReadSpeed.快速:
                    _readSpeed = 1.3f;
                    SetUpReadSpeed();
                    break;
                default:
                case AgeReadingProxy.PicBookReadSpeed.默认:
                    _readSpeed = 1f;
                    SetNormalReadSpeed();
                    break;
            }
            if (_curReadingItem != null)
            {
                _curReadingItem.UpdateReadSpeed(_readSpeed);
            }
            // After a choice, the panel hides and the pause toggle resumes reading, as on close.
            _changeReadSpeedWidget.HidePanel();
            OnClickPauseCallback();
        }

        /// <summary>
        /// 加速播放
        /// </summary>
        private void SetUpReadSpeed()
        {
            if (_upSpeedAudioMixerGroup == null)
            {
                // The mixer group is loaded synchronously on first use and cached in the field.
                _upSpeedAudioMixerGroup = AppCore.Res.Load<UnityEngine.Audio.AudioMixerGroup>("agereading.seg/audio/upspeedpicbookaudiomixer.mixer").Result;
            }
            _audioSource.pitch = _readSpeed;
            _audioSource.outputAudioMixerGroup = _upSpeedAudioMixerGroup;
        }

        /// <summary>
        /// 正常播放 
        /// </summary>
        private void SetNormalReadSpeed()
        {
            _audioSource.pitch = _readSpeed;
            // At normal speed the output group is cleared, so audio skips both speed mixers.
            _audioSource.outputAudioMixerGroup = null;
        }

        /// <summary>
        /// 减速播放
        /// </summary>
        private void SetDownReadSpeed()
        {
            if (_downSpeedAudioMixerGroup == null)
            {
                _downSpeedAudioMixerGroup = AppCore.Res.Load<UnityEngine.Audio.AudioMixerGroup>("agereading.seg/audio/downspeedpicbookaudiomixer.mixer").Result;
            }
            _audioSource.pitch = _readSpeed;
            _audioSource.outputAudioMixerGroup = _downSpeedAudioMixerGroup;
        }
        #endregion

        #region 音频播放控制
        private void OnClickPauseCallback()
        {
            // The toggle does nothing while waiting at a boundary or while content or a page is
            // animating.
            if (_isInWaitHandleState || _isContentMoving || _isFlipping) return;
            if (_isPause)
            {
                ContinueRead();
            }
            else
            {
                PauseRead();
            }
        }

        private void PauseRead()
        {
            if (_isPause) return;
            _isPause = true;
            _audioSource.Pause();
            SetPauseButton(false);
            // Unlike WaitHandleStatePause, this also pauses the current text item.
            _curReadingItem?.Pause(true);
        }

        private void WaitHandleStatePause()
        {
            if (_isPause) return;
            _isPause = true;
            _audioSource.Pause();
            SetPauseButton(false);
        }

        private void ContinueRead()
        {
            if (!_isPause) return;
            _isPause = false;
            XPI.Log.Info($"_audioSource.time{_audioSource.time}  _voiceTime:{_voiceTime} _currentAudio.length{_currentAudio.length} overTime{_overTime}");
            // Play runs only when the audio position is nonzero or the clock is still at 0. With
            // the audio at 0 but the clock advanced, the flags and button change but Play is not
            // called.
            if (_audioSource.time != 0 || _voiceTime == 0)
            {
                _audioSource.Play();
            }
            SetPauseButton(true);
            _curReadingItem?.Pause(false);
        }

        private void StartPlayRead()
        {
            _audioSource.Play();
            SetPauseButton(true);
        }

        private void StopRead()
        {
            _audioSource.Stop();
            SetPauseButton(false);
        }

        private void SetPauseButton(bool isPlay)
        {
            // Skips SetBool when the animator already holds the requested state.
            if (_pauseButtonAnima.GetBool("Play") == isPlay) return;
            _pauseButtonAnima.SetBool("Play", isPlay);
        }

        #endregion

        #region 界面显示

        private void ReleaseAssets()
        {
            // The clip is detached from the AudioSource before its data is unloaded and the clip
            // destroyed. A second call finds _currentAudio null and the list empty.
            _audioSource.clip = null;
            if (_currentAudio != null)
            {
                _currentAudio.UnloadAudioData();
                UnityEngine.Object.Destroy(_currentAudio);
                _currentAudio = null;
            }
            _currentShowPageWidget?.RemovePageTex();
            _nextShowPageWidget?.RemovePageTex();
            for (int i = 0; i < _pageDataLists.Count; i++)
            {
                // Only textures of kept pages are destroyed here.
                UnityEngine.Object.Destroy(_pageDataLists[i].coverTexture);
            }
            _pageDataLists.Clear();
        }

        public void HidePanel()
        {
            // Stops the flip tween, any line scroll and the audio before hiding, so no completion
            // callback runs on a hidden panel.
            _bookShowMaterial.DOKill();
            ForceStopMoveContent();
            StopRead();
            for (int i = 0; i < _keyWordTexts.Length; i++)
            {
                _keyWordTexts[i].HideText();
            }
            _picPage.SetActive(false);
            _normalContent.SetActive(false);
            // The loading panel is shown again so the next ShowPanel starts from the loading view.
            _loadingControl.ShowPanel();
            if (_updateTimeHandler != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
                _updateTimeHandler = null;
            }
            gameObject.SetActive(false);
            // Assets are released after the object is deactivated and the frame loop removed, so
            // OnUpdate can no longer index the cleared page list.
            ReleaseAssets();
            _closeButtonWidget?.UnBindEscapeHandle();
        }

        private void OnClickKeyWordCallback(string text)
        {
            if (_isContentMoving || _isFlipping) return;
            // The tapped word is sent as a notification; taps during a scroll or flip are ignored.
            AppCore.Facade.SendNotification("agereadingcmds_click_key_word", text);
        }

        public void EnterKeyWorState()
        {
            if (_isContentMoving || _isFlipping) return;
            // The click mask is turned on and reading pauses; the current item gets the resulting
            // pause flag.
            _clickMask.SetActive(true);
            PauseRead();
            _curReadingItem?.Pause(_isPause);
        }

        public void ExitKeyWordState()
        {
            _clickMask.SetActive(false);
            // If a boundary wait is pending, reading stays paused for the user to continue.
            if (_isInWaitHandleState) return;
            ContinueRead();
            _curReadingItem?.Pause(_isPause);
        }

        protected override void OnDispose()
        {
            // Releases the clip and textures, destroys the instantiated page prefab and removes
            // the frame loop, as HidePanel does, for the case where the widget is disposed without
            // being hidden.
            base.OnDispose();
            ReleaseAssets();
            if (_picPage != null)
            {
                UnityEngine.Object.Destroy(_picPage);
            }
            _picPage = null;
            if (_updateTimeHandler != null)
            {
                ILRuntime.Redstone.SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
                _updateTimeHandler = null;
            }
        }
        #endregion
    }
}
