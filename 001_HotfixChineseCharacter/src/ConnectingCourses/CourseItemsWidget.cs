/*
 * Drives one day tile of the connecting-courses table. Init reads that day's table row, fills the
 * words and radical or the title, and styles the tile by learn state: 1 tomorrow, 2 in progress, 3
 * finished, any other value locked. It then wires the click. A click passes through membership and
 * daily-progress checks and ends in one of four places: a voice prompt, the VIP window, the
 * go-learn popup, or EntryCourse. EntryCourse first downloads any missing segments through
 * SegmentDownloadWidget and the download notification, then enters the literacy, test or poetry
 * module through other proxies. The tile button is disabled at click time and re-enabled on the
 * prompt, popup, download and failure paths. It stays off once EnterLearn hands off, until
 * EnterFail restores it.
 */
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using System;
using System.Collections.Generic;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class CourseItemsWidget : BaseWidget
    {
        /// <summary>
        /// Segment names that must be present before the course can open. It stays empty for state
        /// 0 because InitSegemnts returns early, which makes GetIsDownload return false.
        /// </summary>
        private List<string> _segments = new List<string>();
        public const string AB = "connectingcourses.seg/prefab/table/courseitems.prefab";

        public Button Self_Button { get; private set; }

        public GameObject Bg { get; private set; }

        public Image Bg_Image { get; private set; }

        public GameObject Line { get; private set; }

        public Image Line_Image { get; private set; }

        public GameObject Name { get; private set; }

        public TextMeshProUGUI Name_TextMeshProUGUI { get; private set; }

        public GameObject Words { get; private set; }

        public GameObject Radical { get; private set; }

        public GameObject Radicaltext { get; private set; }

        public TextMeshProUGUI Radicaltext_TextMeshProUGUI { get; private set; }

        public GameObject RadicaImage { get; private set; }

        public Image RadicaImage_Image { get; private set; }

        public GameObject Svip { get; private set; }

        public Image Svip_Image { get; private set; }

        public GameObject Complete { get; private set; }

        public Image Complete_Image { get; private set; }

        public GameObject Lock { get; private set; }

        public Image Lock_Image { get; private set; }

        public GameObject Download { get; private set; }

        public Image Download_Image { get; private set; }

        public GameObject Progress { get; private set; }

        public Image Progress_Image { get; private set; }

        public GameObject Tommrow { get; private set; }

        public Image Tommrow_Image { get; private set; }

        public GameObject TitleText { get; private set; }

        public TextMeshProUGUI TitleText_TextMeshProUGUI { get; private set; }

        public CourseItemsWidget( Transform transform ) : base( transform )
        {
        }

        protected CourseItemsWidget( Transform transform , object parent ) : base( transform , parent )
        {
        }

        /// <summary>
        /// Day number shown on the tile and the key for every per-course proxy lookup.
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// Learn state from Init or ReflashCourseState. 1 shows the tomorrow mark, 2 the
        /// in-progress colours, 3 the finished colours and Complete, and any other value shows
        /// Lock. The click and download logic branch on the same values.
        /// </summary>
        private int _learnState;

        /// <summary>
        /// Parsed by name from the row's Coursetype. It selects the tile layout in Init, the
        /// segment list in InitSegemnts and the module in EnterLearn.
        /// </summary>
        private SchoolLevelModule _currentType;

        private ConnectingCoursesProxy _proxy;

        private SegmentDownloadProxy _downloadProxy;

        private SegmentProxy _segmentProxy;

        private SharjahEventProxy _sharjahEventProxy;

        /// <summary>
        /// Text components of the word slots filled by SetWord, kept so SetAppearanceState can
        /// recolour them and SetWordImage can swap the slot images behind them.
        /// </summary>
        private List<TextMeshProUGUI> _wordList;

        private ConnectingCoursesData _tableData;

        private SegmentDownloadWidget _downloadWidget;

        /// <summary>
        /// 是否需要会员
        /// </summary>
        private bool _isNeedVip;

        /// <summary>
        /// Looks up the four proxies from the facade and attaches the download widget on this
        /// tile's transform. Init and the click and download handlers all use these references.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>( nameof(ConnectingCoursesProxy) );
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>( nameof(SegmentDownloadProxy) );
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>( nameof(SegmentProxy) );
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>( nameof(SharjahEventProxy) );
            _wordList = new List<TextMeshProUGUI>();
            _downloadWidget = AddWidget<SegmentDownloadWidget>( transform );
        }

        /// <summary>
        /// Removes every listener on the tile button, including the OnClickItem handler added by
        /// Init.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Sets up the tile for one day, and the order matters. SetWord must fill _wordList before
        /// SetAppearanceState colours it, and _currentType must be parsed before SetAppearanceState
        /// calls InitSegemnts. Example: index 5 shows the text 第5天 and reads course row 5 from the
        /// proxy.
        /// </summary>
        public void Init( int index , int state )
        {
            _currentIndex = index;
            _learnState = state;
            Name_TextMeshProUGUI.text = $"第{index}天";
            _tableData = _proxy.GetCourseData( _currentIndex );
            _isNeedVip = _proxy.isVipSwitch;

            //设置条目类型
            string type = _tableData.Coursetype;
            // Enum.Parse throws if Coursetype is not an exact SchoolLevelModule name. A valid name
            // that matches none of the three cases below leaves the tile without words or title.
            _currentType = (SchoolLevelModule)Enum.Parse( typeof(SchoolLevelModule) , type );
            //如果是识字
            switch ( _currentType )
            {
                case SchoolLevelModule.识字课:
                    string[] wordlist = _proxy.GetCharacters( _currentIndex );
                    SetWord( wordlist );
                    // The radical row is shown only when the row has a Title. SetRadical is not
                    // awaited, so its image can appear after Init returns.
                    if ( _tableData.Title != null )
                        SetRadical( _tableData.Title ).Forget();
                    break;
                case SchoolLevelModule.古诗:
                case SchoolLevelModule.测试:
                    TitleText_TextMeshProUGUI.text = _tableData.Title;
                    TitleText.SetActive( true );
                    // Title-style tiles hide Line's first child when there is one.
                    if ( Line.transform.childCount > 0 )
                    {
                        Line.transform.GetChild( 0 ).gameObject.SetActive( false );
                    }

                    break;
            }

            SetAppearanceState();
            Self_Button.onClick.AddListener( OnClickItem );
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        private void OnClickItem()
        {
            // Ignores clicks while the proxy reports an award playing; on this path the button is
            // not disabled.
            if ( _proxy.isPlayingAward )
                return;
            IAudioControl rewardVoice = Audio.Voice.GetInfo( "connectingcourses.seg/audio/voice/vyxxj01009.ogg" );
            rewardVoice?.Stop( false , true );
            // Disabled to block repeat taps. The prompt, popup and download branches below turn it
            // back on, while EnterLearn leaves it off until EnterFail.
            Self_Button.interactable = false;
            AppCore.Facade.SendNotification( "appcmd_hide_click_guide" );
            PlayClickSound();
            // The tomorrow-lesson click event is sent before the VIP check, so it is also sent
            // when the VIP window follows.
            if ( _learnState == 1 )
            {
                //点击明日课数
                _sharjahEventProxy.SendSchoolClick(SharjahEventProxy.SchoolClickModule.关卡明日课);
            }

            //表格学习类型 且非会员点击进入
            if ( ShouldDisplayVipWindow() )
            {
                DisplayVipWindowOrLearnPanel();
                return;
            }

            HandleLearnState();
        }

        private void PlayClickSound()
        {
            Audio.Sound.Play( "connectingcourses.seg/audio/sound/sfxcgyxxj001.ogg" , false );
        }

        /// <summary>
        /// True only when the VIP switch was on at Init and IsVip() is false. When the switch is
        /// off it is always false.
        /// </summary>
        private bool ShouldDisplayVipWindow()
        {
            return _isNeedVip && !_proxy.IsVip();
        }

        /// <summary>
        /// Non-VIP click on a VIP course. If FreeCourseNotFinish() is false, the VIP window opens
        /// at once with the buy-success and close notification names. Otherwise
        /// CheckTodayLearningStatus opens that same window only when today's learning is finished,
        /// and shows the go-learn popup when it is not.
        /// </summary>
        private void DisplayVipWindowOrLearnPanel()
        {
            Self_Button.interactable = true;
            Audio.Voice.StopAll( false , true );
            if ( !_proxy.FreeCourseNotFinish() )
            {
                // State 0 sends the not-unlocked event here; CheckTodayLearningStatus sends the
                // same event on the other path.
                if ( _learnState == 0 )
                {
                    //未解锁关卡点击
                    _sharjahEventProxy.SendSchoolClick(SharjahEventProxy.SchoolClickModule.关卡未解锁);
                }

                AppCore.Facade.SendNotification(
                    "appcmd_open_vip_window" , MemberSource.幼小衔接 , "connectingcoursescmds_buy_vip_suc" ,
                    "connectingcoursescmds_close_vip_view" );
                return;
            }

            CheckTodayLearningStatus(
                () => { AppCore.Facade.SendNotification( "appcmd_open_vip_window" , MemberSource.幼小衔接 , "connectingcoursescmds_buy_vip_suc" , "connectingcoursescmds_close_vip_view" ); } );
        }

        //非会员免费课程类型
        private void HandleLearnState()
        {
            // States 2 and 3 enter the course, and state 1 plays the voice in
            // InformTomorrowLearning. Any other value, such as 0, plays a voice only if today's
            // learning is done, and otherwise shows the go-learn popup.
            switch ( _learnState )
            {
                case 1:
                    InformTomorrowLearning();
                    break;
                case 2:
                case 3:
                    EntryCourse();
                    break;
                default:
                    CheckTodayLearningStatus(
                        () =>
                        {
                            Audio.Voice.Play( "connectingcourses.seg/audio/voice/vyxxj01003.ogg" ,
                                PlayPolicy.All , false );
                        } );
                    return;
            }
        }

        private void InformTomorrowLearning()
        {
            Audio.Voice.Play( "connectingcourses.seg/audio/voice/vyxxj01002.ogg" , PlayPolicy.All , false );
            Self_Button.interactable = true;
        }

        /// <summary>
        /// 未解锁点击检测今日学习是否完成
        /// </summary>
        private void CheckTodayLearningStatus( Action fishAction )
        {
            Self_Button.interactable = true;
            //未解锁关卡点击
            _sharjahEventProxy.SendSchoolClick(SharjahEventProxy.SchoolClickModule.关卡未解锁);
            if ( _proxy.isTodayLearnfinish )
                fishAction?.Invoke();
            else
                ShowGotolearnPanel();
        }

        /// <summary>
        /// 展示去明日课引导弹窗
        /// </summary>
        private void ShowGotolearnPanel()
        {
            // Fire-and-forget show; a cancellation is swallowed instead of thrown.
            AppCore.UI.ShowAsync( UIs.WndGotoLearn ).SuppressCancellationThrow();
        }

        /// <summary>
        /// 进入小课
        /// </summary>
        public void EntryCourse()
        {
            _sharjahEventProxy.SendSchoolClick(_learnState == 3
                ? SharjahEventProxy.SchoolClickModule.关卡课程未下载
                : SharjahEventProxy.SchoolClickModule.关卡下载完成即学习);

            if ( GetIsDownload() )
            {
                DownloadCheck();
            }
            else
            {
                EnterLearn();
            }
        }

        /// <summary>
        /// 会员跳转课程
        /// </summary>
        public void GotoLearnEnter()
        {
            if ( ShouldDisplayVipWindow() )
                return;
            EntryCourse();
        }

        /// <summary>
        /// Fills word slots in child order and shows them, stopping when either the slots or the
        /// words run out. With 4 slots and 3 words, slots 0-2 get text and slot 3 keeps its prefab
        /// state. Each slot's first child must carry a TextMeshProUGUI.
        /// </summary>
        private void SetWord( string[] wordlist )
        {
            for ( int i = 0 ; i < Words.transform.childCount ; i++ )
            {
                if ( i >= wordlist.Length )
                    return;
                Transform wordItem = Words.transform.GetChild( i );
                TextMeshProUGUI txt = wordItem.GetChild( 0 ).GetComponent<TextMeshProUGUI>();
                txt.text = wordlist[i];
                _wordList.Add( txt );
                wordItem.gameObject.SetActive( true );
            }
        }

        /// <summary>
        /// Only states 2 and 3 get a slot image. It is loaded by state number, so state 2 loads
        /// learn2.png, and is set on the Image of each word text's parent slot.
        /// </summary>
        private async UniTaskVoid SetWordImage()
        {
            if(_learnState == 0 || _learnState == 1)
                return;
            (bool isCanceled, IRes<Sprite> res) = await AppCore.Res
                .LoadAsync<Sprite>($"connectingcourses.seg/ui/tinwordformat/learn{_learnState}.png", Token)
                .AsUniTask( true ).SuppressCancellationThrow();

            // The tile may be disposed or the token cancelled during the load; in that case the UI
            // is left alone.
            if ( IsDisposed || isCanceled )
            {
                return;
            }

            for ( int i = 0 ; i < _wordList.Count ; i++ )
            {
                if ( res != null && res.Result != null )
                {
                    _wordList[i].transform.parent.GetComponent<Image>().sprite = res.Result;
                }
            }
        }

        /// <summary>
        /// Changes the state after Init and reapplies the look. Because SetAppearanceState also
        /// calls InitSegemnts, the segment list and curEntryCourseId are refreshed as well.
        /// </summary>
        private void ReflashCourseState( int state )
        {
            _learnState = state;
            SetAppearanceState();
        }

        /// <summary>
        /// Always sets the radical text. A title containing ':' also loads an image named after the
        /// title minus its last character, and passes that shortened length as a string to
        /// SetLocalPosition. For title "abc:" the sprite is abc.png and the position key is "3".
        /// </summary>
        private async UniTaskVoid SetRadical( string title )
        {
            Radicaltext_TextMeshProUGUI.text = title;

            if ( title.Contains( ":" ) )
            {
                string path = $"connectingcourses.seg/ui/tinwordformat/{title.Remove(title.Length - 1)}.png";
                (bool isCanceled, IRes<Sprite> res) sprite = await AppCore.Res
                    .LoadAsync<Sprite>(path, Token)
                    .AsUniTask( true ).SuppressCancellationThrow();
                
                // Returning here skips Radical.SetActive, so a cancelled load or a disposed tile
                // leaves the radical row hidden.
                if ( IsDisposed || sprite.isCanceled )
                {
                    return;
                }
                
                // A missing sprite still falls through and shows the text-only radical row.
                if ( sprite.res != null && sprite.res.Result != null )
                {
                    RadicaImage_Image.sprite = sprite.res.Result;
                    RadicaImage_Image.SetNativeSize();
                    RadicaImage.transform.SetLocalPosition( (title.Length - 1).ToString() );
                    RadicaImage.SetActive( true );
                }
            }

            Radical.SetActive( true );
        }

        /// <summary>
        /// 设置外显状态
        /// </summary>
        private void SetAppearanceState()
        {
            if ( _isNeedVip )
            {
                Svip.SetActive( true );
            }

            switch ( _learnState )
            {
                case 1:
                    XPI.Log.Info( "明日" + _currentIndex , Color.yellow );
                    Lock.SetActive( false );
                    Tommrow.SetActive( true );
                    // Name uses the 明日 position key while the tomorrow mark is shown; state 2
                    // switches it back to the 初始 key.
                    Name.transform.SetLocalPosition( "明日" );
                    break;
                case 2:
                    Bg_Image.color = _proxy.imagePlayingColor;
                    Name_TextMeshProUGUI.color = _proxy.titlePlayingColor;
                    TitleText_TextMeshProUGUI.color = _proxy.wordPlayingColor;
                    Line_Image.color = _proxy.linePlayingColor;
                    Line.transform.GetChild( 0 ).GetComponent<Image>().color = _proxy.linePlayingColor;
                    Radicaltext_TextMeshProUGUI.color = _proxy.titlePlayingColor;
                    for ( int i = 0 ; i < _wordList.Count ; i++ )
                    {
                        _wordList[i].color = _proxy.wordPlayingColor;
                    }

                    // Undoes the state-1 look when a tile moves from state 1 to state 2.
                    if ( Tommrow.activeSelf )
                    {
                        Tommrow.SetActive( false );
                        Name.transform.SetLocalPosition("初始");
                    }

                    break;
                case 3:
                    Bg_Image.color = _proxy.imageFinishColor;
                    Name_TextMeshProUGUI.color = _proxy.titleFinishColor;
                    TitleText_TextMeshProUGUI.color = _proxy.wordFinishColor;
                    Line_Image.color = _proxy.lineFinishColor;
                    Line.transform.GetChild( 0 ).GetComponent<Image>().color = _proxy.lineFinishColor;
                    Complete.SetActive( true );
                    Radicaltext_TextMeshProUGUI.color = _proxy.titleFinishColor;
                    for ( int i = 0 ; i < _wordList.Count ; i++ )
                    {
                        _wordList[i].color = _proxy.wordFinishColor;
                    }
                    break;
                // State 0 and any unknown value show Lock.
                default:
                    Lock.SetActive( true );
                    break;
            }

            SetWordImage().Forget();
            InitSegemnts();
        }

        /// <summary>
        /// 初始化Segment
        /// </summary>
        private void InitSegemnts()
        {
            if ( _learnState == 0 )
                return;
            //保存当前进入的课本id
            _proxy.gameProxy.curEntryCourseId = _currentIndex;
            switch ( _currentType )
            {
                case SchoolLevelModule.识字课:
                    _segments = _segmentProxy.GetConnectingCoursesSegment(_tableData.Lesson, _currentIndex, false, _tableData.Word);
                    break;
                case SchoolLevelModule.测试:
                    // UnitTestType must be an exact SceneType name, or Enum.Parse throws.
                    _segments = _segmentProxy.GetConnectingUnittestSegment(
                        _tableData.Lesson ,
                        (SceneType)Enum.Parse( typeof(SceneType) , _tableData.UnitTestType ) ,
                        false );
                    break;
                case SchoolLevelModule.古诗:
                    _segments = _segmentProxy.GetConnectingPoetrySegment(false);
                    break;
            }
        }

        /// <summary>
        /// 进入对应模块
        /// </summary>
        private void EnterLearn()
        {
            SetCurrentCourse();
            _proxy.SetButtonClick( false );
            switch ( _currentType )
            {
                case SchoolLevelModule.识字课:
                    HandleLiteracyCourse();
                    break;
                case SchoolLevelModule.测试:
                    HandleTestCourse();
                    break;
                case SchoolLevelModule.古诗:
                    HandlePoetryCourse();
                    break;
            }
        }

        private void SetCurrentCourse()
        {
            _proxy.gameProxy.curEntryCourseId = _currentIndex;
            _proxy.gameProxy.curCourseType = _currentType;
        }

        private void LogSegments()
        {
            foreach ( string segment in _segments )
            {
                XPI.Log.Info( $"进入 {_currentType} {segment}" , Color.magenta );
            }
        }

        /// <summary>
        /// With isCheatStroke set, the write-loading notification is sent instead of choosing by
        /// study step.
        /// </summary>
        private void HandleLiteracyCourse()
        {
            if ( _proxy.isCheatStroke )
            {
                NotifyCourseLoading();
                return;
            }

            DecideLiteracyCourseAction();
        }

        /// <summary>
        /// Step 0 or a finished course loads the character learning scene, and step 1 enters
        /// exercise learning. Any other step sends the write-loading notification; for example,
        /// step 2 on an unfinished course notifies.
        /// </summary>
        private void DecideLiteracyCourseAction()
        {
            int studyStep = _proxy.GetStudyCourseStep( _currentIndex );
            if ( studyStep == 0 || _proxy.GetCourseFinishStep( _currentIndex ) )
            {
                LoadCharacterLearningScene();
            }
            else if ( studyStep == 1 )
            {
                EnterExerciseLearning();
            }
            else
            {
                NotifyCourseLoading();
            }
        }

        /// <summary>
        /// Failure callback for the scene entries; it restores the tile button and the proxy-wide
        /// click lock taken in EnterLearn.
        /// </summary>
        private void EnterFail()
        {
            Self_Button.interactable = true;
            _proxy.SetButtonClick( true );
        }

        private void LoadCharacterLearningScene()
        {
            // Builds its own catalog list from the lesson and word rather than using _segments.
            var catalogs = _segmentProxy.GetConnectingCoursesEnterCatalog( _tableData.Lesson , _tableData.Word );
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene(
                "characterlearningmanager.seg/characterlearningmanager.unity" ,
                catalogs.ToArray() ,
                ProjectID.CharacterLearning ,
                SuccessAction ,
                EnterFail );
        }

        /// <summary>
        /// The 新字巩固 enter event is sent only on success, after SuccessAction.
        /// </summary>
        private void EnterExerciseLearning()
        {
            _proxy.gameProxy.EnterExerciseLearning( _currentIndex ,
                () =>
                {
                    SuccessAction();
                    _sharjahEventProxy.SendSchoolChineseEnter(_currentIndex, SharjahEventProxy.SchoolChineseModule.新字巩固);
                } ,
                EnterFail );
        }

        private void HandleTestCourse()
        {
            // Re-parses UnitTestType and passes the day's characters to the unit-test proxy.
            SceneType sceneType = (SceneType)Enum.Parse(typeof(SceneType), _tableData.UnitTestType);
            AppCore.Facade.GetProxy<UnitTestingCommonProxy>("UnitTestingCommonProxy").EnterFromConnectingcourse(
                sceneType ,
                _proxy.GetCharacters( _currentIndex ) ,
                SuccessAction ,
                EnterFail );
        }

        private void HandlePoetryCourse()
        {
            // Poetry loads with the _segments from InitSegemnts as catalogs, under ProjectID.Main.
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene(
                "connectingcoursespoetry.seg/connectingcoursespoetry.unity" ,
                _segments.ToArray() ,
                ProjectID.Main ,
                SuccessAction ,
                EnterFail );
        }

        private void NotifyCourseLoading()
        {
            AppCore.Facade.SendNotification( "connectingcourseswritecmds_ccourse_write_loading" );
        }

        /// <summary>
        /// Success callback shared by the module entries; it sends the level-enter event with the
        /// index and type.
        /// </summary>
        private void SuccessAction()
        {
            _sharjahEventProxy.SendSchoolLevelEnter(_currentIndex, _currentType);
        }

        /// <summary>
        /// True only when there are segments and CheckNeedUpdateSegmentAll reports that an update
        /// is needed. An empty list, as for state 0, returns false, so the course enters directly.
        /// </summary>
        public bool GetIsDownload()
        {
            //因为无需下载的 会进入不下载的  判断逻辑放这里
            if ( _segments != null && _segments.Count > 0 &&
                 _downloadProxy.CheckNeedUpdateSegmentAll(_segments,false) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 下载检查
        /// </summary>
        private void DownloadCheck()
        {
            Self_Button.interactable = true;
            if ( Download.activeInHierarchy )
            {
                Audio.Voice.Play( "_com/audio/voice/vhzty00003.ogg" , PlayPolicy.Single , false );
                return;
            }

            if ( AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy")
                .DownloadNetworkCheck( _segments.ToArray() , ShowVerify ) )
            {
                DownloadAsset();
            }
        }

        private void ShowVerify()
        {
            // Passes the total segment size to the net-flow confirmation; confirming runs
            // DownloadAsset.
            long size = _downloadProxy.GetSegmentSize( _segments.ToArray() );
            AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").ShowNetflowVerify( size ,
                DownloadAsset );
        }

        /// <summary>
        /// Shows the overlay with zero progress and registers the widget callbacks for these
        /// segments. It then sends the download request with the same segment array.
        /// </summary>
        private void DownloadAsset()
        {
            Download.SetActive( true );
            Progress_Image.fillAmount = 0;
            _downloadWidget.Init(_segments.ToArray(), OnDownloadStart, OnDownloadProgress, OnDownloadDown,
                OnFinishAutoAction);
            AppCore.Facade.SendNotification( "segmentdownloadmanagecmds_download_segment" , _segments.ToArray() );
        }

        private async void OnDownloadStart()
        {
            Progress_Image.fillAmount = 0f;
        }

        private void OnDownloadProgress( float progress )
        {
            Progress_Image.fillAmount = progress;
        }

        /// <summary>
        /// Completion callback. It hides the overlay and re-enables the button; a null exception
        /// fills the bar, and any other exception shows a toast. Entering the course after a
        /// download is left to OnFinishAutoAction.
        /// </summary>
        private void OnDownloadDown( Exception exception )
        {
            if ( IsDisposed ) return;
            Download.SetActive( false );
            Self_Button.interactable = true;
            if ( exception == null )
            {
                DownloadSuccess();
            }
            else
            {
                DownloadFail( exception );
            }
        }

        /// <summary>
        /// Enters the course after a finished download only for states 2 and 3.
        /// </summary>
        private void OnFinishAutoAction()
        {
            if ( _learnState < 2 )
                return;
            EnterLearn();
        }

        private void DownloadSuccess()
        {
            Progress_Image.fillAmount = 1;
        }

        private void DownloadFail( System.Exception exception )
        {
            // The toast is sent even when the tile is disposed; only the progress reset is
            // skipped.
            AppCore.Facade.SendNotification( "appcmd_skip_show_toast" , ChineseCharacterUtility.GetDownloadExTip( exception ) );
            if ( IsDisposed ) return;
            Progress_Image.fillAmount = 0;
        }

        /// <summary>
        /// Binds child objects by relative path. Each GetComponent here expects the prefab node to
        /// exist and carry that component.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = transform.GetComponent<Button>();
            Bg = BaseView.FindObject("bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            Line = BaseView.FindObject("line", transform);
            Line_Image = Line.GetComponent<Image>();
            Name = BaseView.FindObject("name", transform);
            Name_TextMeshProUGUI = Name.GetComponent<TextMeshProUGUI>();
            Words = BaseView.FindObject("Words", transform);
            Radical = BaseView.FindObject("radical", transform);
            Radicaltext = BaseView.FindObject("radical/text", transform);
            Radicaltext_TextMeshProUGUI = Radicaltext.GetComponent<TextMeshProUGUI>();
            RadicaImage = BaseView.FindObject("radical/image", transform);
            RadicaImage_Image = RadicaImage.GetComponent<Image>();
            Svip = BaseView.FindObject("svip", transform);
            Svip_Image = Svip.GetComponent<Image>();
            Complete = BaseView.FindObject("complete", transform);
            Complete_Image = Complete.GetComponent<Image>();
            Lock = BaseView.FindObject("lock", transform);
            Lock_Image = Lock.GetComponent<Image>();
            Download = BaseView.FindObject("download", transform);
            Download_Image = Download.GetComponent<Image>();
            Progress = BaseView.FindObject("download/progress", transform);
            Progress_Image = Progress.GetComponent<Image>();
            Tommrow = BaseView.FindObject("tommrow", transform);
            Tommrow_Image = Tommrow.GetComponent<Image>();
            TitleText = BaseView.FindObject("TitleText", transform);
            TitleText_TextMeshProUGUI = TitleText.GetComponent<TextMeshProUGUI>();
        }
    }
}
