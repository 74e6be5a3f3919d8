/*
 * Shows a study popup with one word at a time. The user can page through a word list picked by
 * WordType, or jump to the lesson that teaches the current word. Two panel widgets take turns: the
 * current one sits at MiddlePos and the prepare one is parked off-screen. A step loads the
 * neighbouring word into the prepare panel, tweens both panels, then swaps the two references.
 * ShowStudyWindow must run before any paging, because it builds the list, index and lesson that
 * every other handler reads. Entering a course goes either straight in or through a download flow
 * tied together by notices and _isDownloading, and TV mode drops paging in favour of
 * remote-control presses.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.WordTable;
using Hotfix.Table;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class UI_Wnd_WtStudyPageMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_WtStudyPageMediator";
        /// <summary>
        /// Cast from the view component passed to the constructor; it is null if that component is
        /// some other type.
        /// </summary>
        private readonly UI_Wnd_WtStudyPageView _view;
        /// <summary>
        /// Holds exactly the two panels found in OnInitWidget. _currentPanel is the one on screen
        /// and _preparePanel is the one refilled before each slide; ChangePanel swaps their roles.
        /// </summary>
        private WtStudyWindowWidget[] _studyPanels;
        private WtStudyWindowWidget _currentPanel;
        private WtStudyWindowWidget _preparePanel;

        /// <summary>
        /// Filled for every WordType except 全部. For 全部 each character of the grade's word string
        /// goes into _wordChars instead, so only one of the two lists is in use at a time.
        /// </summary>
        private List<string> _words;
        private List<char> _wordChars;

        /// <summary>
        /// Set for the whole of a slide. Paging, course and close handlers return early while it is
        /// true, so slides never overlap.
        /// </summary>
        private bool _isMoving;
        /// <summary>
        /// Index into whichever of _words or _wordChars the current WordType uses.
        /// </summary>
        private int _currentWordIndex;
        private WordType _currentWordType;

        private WordTableProxy _proxy;
        private StorageCommonDataProxy _commmonProxy;
        private ComUtilityPorxy _comUtilityPorxy;

        /// <summary>
        /// Words shown since the window opened. The Contains checks keep out duplicates, and on
        /// close it drives the unloading of each word's lesson segment catalog.
        /// </summary>
        private List<string> _hasShowedWords;

        /// <summary>
        /// Lesson id of the word in _currentPanel, recomputed on each show and after each slide. It
        /// controls the course button and is the lesson that EnterCourse and StartDownload use.
        /// </summary>
        private int _lesson;
        /// <summary>
        /// Set by OnClickCourseButton and read again by StartDownload, so a download always uses
        /// the segments checked for the last course click.
        /// </summary>
        private List<string> _segs;
        /// <summary>
        /// Set when StartDownload begins. FINISH_MAP_DOWNLOAD_VIEW enters the course only while it
        /// is set, and HIDE_MAP_DOWNLOAD_VIEW clears it.
        /// </summary>
        private bool _isDownloading;

        /// <summary>
        /// Manifest key for every tvremotecontroller notification and for the GetManifest lookup.
        /// </summary>
        private readonly string _tvName = "StudyWindow";
        public UI_Wnd_WtStudyPageMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_WtStudyPageView;
        }

        public override void OnInitData()
        {
            
            // The proxy registered here is removed by the name "StudyWindowProxy" in OnRemoved.
            AppCore.Facade.RegisterSceneProxy(new StudyWindowProxy());
            _proxy = AppCore.Facade.GetProxy<WordTableProxy>(WordTableProxy.NAME);
            _commmonProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _comUtilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>(ComUtilityPorxy.NAME);
        }

        public override void OnInitWidget()
        {
            // Panels are found by child name. The loop below gives the first free slot to
            // _currentPanel and the second to _preparePanel, so panel 1 starts on screen.
            _studyPanels = new WtStudyWindowWidget[2];
            Transform studyPanel = _view.transform.Find("学习弹窗1");
            _studyPanels[0] = AddWidget<WtStudyWindowWidget>(studyPanel);
            studyPanel = _view.transform.Find("学习弹窗2");
            _studyPanels[1] = AddWidget<WtStudyWindowWidget>(studyPanel);

            for (int i = 0; i < _studyPanels.Length; i++)
            {
                if (_currentPanel == null)
                {
                    _currentPanel = _studyPanels[i];
                }
                else if (_preparePanel == null)
                {
                    _preparePanel = _studyPanels[i];
                }
                
                // Both panels share one close handler, so whichever panel is current can close the
                // window.
                _studyPanels[i].SetClickCloseCallBack(OnClickCloseButton);
            }
            
            
        }
        

        /// <summary>
        /// BindTVButton reads _proxy and _currentPanel, so it expects OnInitData and OnInitWidget
        /// to have run first.
        /// </summary>
        protected override void OnRegistered()
        {
            _view.NextButton_Button.onClick.AddListener(OnClickNextButton);
            _view.LastButton_Button.onClick.AddListener(OnClickLastButton);
            _view.Course_Button.onClick.AddListener(OnClickCourseButton);
            BindTVButton();
        }

        /// <summary>
        /// Undoes OnRegistered and ShowStudyWindow. The escape handler is unregistered under the
        /// same IsOpenBackButton condition that registered it.
        /// </summary>
        protected override void OnRemoved()
        {
            _view.NextButton_Button.onClick.RemoveAllListeners();
            _view.LastButton_Button.onClick.RemoveAllListeners();
            _view.Course_Button.onClick.RemoveAllListeners();

            AppCore.Facade.RemoveProxy("StudyWindowProxy");
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add(WordTableCmds.SHOW_STUDY_WINDOW);
            list.Add(WordTableCmds.DOWNLOAD_SYUDY_WINDOW_VERIFY);
            list.Add("networkstatuscmds_network_disconnected");
            list.Add(AppCmd.HIDE_MAP_DOWNLOAD_VIEW);
            list.Add(AppCmd.FINISH_MAP_DOWNLOAD_VIEW);
            list.Add(StudyWindowCmds.COURSE_VERIFICATION);
            return list;
        }

        /// <summary>
        /// For SHOW_STUDY_WINDOW, args[0] must be the word string and args[1] a WordType; the casts
        /// throw on anything else.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                
                case WordTableCmds.SHOW_STUDY_WINDOW:
                    ShowStudyWindow((string)args[0],(WordType)args[1]);
                    break;
                case WordTableCmds.DOWNLOAD_SYUDY_WINDOW_VERIFY:
                    // Sent after the user confirms a download verification, so the download starts
                    // on the panel currently shown.
                    _currentPanel.downloadPanel.StartDownload();
                    break;
                case "networkstatuscmds_network_disconnected":
                    _currentPanel.downloadPanel.StopDownload();
                    break;
                case AppCmd.HIDE_MAP_DOWNLOAD_VIEW:
                    // The download view was dismissed without finishing, so the pending course
                    // entry is dropped and the panel shown again.
                    _isDownloading = false;
                    _currentPanel.gameObject.SetActive(true);
                    break;
                case AppCmd.FINISH_MAP_DOWNLOAD_VIEW:
                    // Enters the course only if StartDownload started this download and no hide
                    // notice has cleared the flag since.
                    if (_isDownloading)
                    {
                        EnterCourse(_currentPanel.currentWord,_lesson);
                        _isDownloading = false;
                    }
                    break;
                case StudyWindowCmds.COURSE_VERIFICATION:
                    // Reply to the verification dialog opened from OnClickCourseButton's
                    // network-check callback.
                    StartDownload();
                    break;
               
            }

        }

        /// <summary>
        /// Rebuilds the list for wordType, finds the word's index, loads the word into the current
        /// panel and parks the prepare panel. It then sets the buttons and hooks up TV and escape
        /// handling.
        /// </summary>
        public void ShowStudyWindow(string word, WordType wordType)
        {
            _words ??= new List<string>();
            _words.Clear();

            _wordChars ??= new List<char>();
            _wordChars.Clear();

            _hasShowedWords ??= new List<string>();
            _hasShowedWords.Clear();
            
            _currentWordType = wordType;
            var gradeWord = _proxy.GetGradeWord(_proxy.currentGrade);
            var stageWordsNumLimit = Finder.Get<StageWordsNumLimit>((int)_proxy.currentGrade);

            // 全部 takes the grade's full character string from StageWordsNumLimit. Every other type
            // copies the matching word list of the current grade.
            if (wordType == WordType.全部)
            {
                var totalWord = stageWordsNumLimit.GetWords((int)_proxy.currentGrade);
                _wordChars.AddRange(totalWord.ToCharArray());
            }
            else if (wordType == WordType.已学习)
            {
                _words.AddRange(gradeWord.learnedWords);
            }
            else if (wordType == WordType.学错字)
            {
                _words.AddRange(gradeWord.wrongWords);
            }
            else if (wordType == WordType.未学习)
            {
                _words.AddRange(gradeWord.unLearnedWords);
            }
            else if (wordType == WordType.已跳过)
            {
                _words.AddRange(gradeWord.skipWords);
            }

            if (wordType == WordType.全部)
            {
                // Only the first character of word is looked up. For example, word "山" in the
                // string "日月山" gives index 2.
                _currentWordIndex = _wordChars.IndexOf(word[0]);
            }
            else
            {
                _currentWordIndex = _words.IndexOf(word);
            }

            _view.gameObject.SetActive(true);
            var wordLibrary = Finder.Get<WordLibrary>(word);
            // The lesson id comes from the word's WordLibrary entry and is kept for the course
            // button and course entry.
            _lesson = wordLibrary.GetLessonId(wordLibrary.Lesson);

            _currentPanel.RefershWord(word);
            if (!_hasShowedWords.Contains(word))
            {
                _hasShowedWords.Add(word);
            }
            
            // Parking the prepare panel at NextPos means the first slide starts from off-screen.
            _preparePanel.transform.position = _view.NextPos.position;
            ShowLastAndNextButton();
            
            if (!_proxy.isTV)
            {
                // Shown only when the word's lesson id is below the stored CurrentLessonId. For
                // example, lesson 3 with CurrentLessonId 5 shows it, while lesson 5 hides it.
                _view.Course_Button.gameObject.SetActive(_lesson<_commmonProxy.CurrentLessonId);
            }
            OpenTVButton();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                // Registered on each show and unregistered on close and in OnRemoved.
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// Closes the window exactly as the close button does.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickCloseButton();
            return true;
        }
        
        
        /// <summary>
        /// Hides buttons by scaling them to zero, not by deactivating them. One entry hides both,
        /// index 0 shows only next, the last index shows only last, and anything else shows both.
        /// For example, 3 entries at index 2 shows only the last button. In TV mode it leaves the
        /// buttons untouched.
        /// </summary>
        private void ShowLastAndNextButton()
        {
            if (_proxy.isTV)
            {
                return;
            }
            
            var size = _currentWordType == WordType.全部 ? _wordChars.Count : _words.Count;
            if (size == 1)
            {
                _view.LastButton.transform.localScale = Vector3.zero;
                _view.NextButton.transform.localScale = Vector3.zero;
                return;
            }

            //头部
            if (_currentWordIndex == 0)
            {
                _view.LastButton.transform.localScale = Vector3.zero;
                _view.NextButton.transform.localScale = Vector3.one;
                return;
            }

            //尾部
            if (_currentWordIndex + 1 == (_currentWordType == WordType.全部 ? _wordChars.Count : _words.Count))
            {
                _view.LastButton.transform.localScale = Vector3.one;
                _view.NextButton.transform.localScale = Vector3.zero;
                return;
            }

            _view.LastButton.transform.localScale = Vector3.one;
            _view.NextButton.transform.localScale = Vector3.one;
        }


        /// <summary>
        /// Swaps roles only; positions are set by Move, and SetDefaultState is applied beforehand
        /// by MoveStep.
        /// </summary>
        private void ChangePanel()
        {
            WtStudyWindowWidget tempWidget = _preparePanel;
            WtStudyWindowWidget lastWidget = _currentPanel;
            _currentPanel = tempWidget;
            _preparePanel = lastWidget;
        }

        /// <summary>
        /// For a next step the prepare panel starts at NextPos and the current panel slides out to
        /// LastPos; a previous step mirrors this. Both tweens last 0.5s, and SetLink ties each
        /// tween to its panel's GameObject so DOTween kills it if that object is destroyed.
        /// </summary>
        private void Move(bool isMoveNext)
        {
            _preparePanel.transform.position = isMoveNext ? _view.NextPos.position : _view.LastPos.position;

            _currentPanel.transform.DOMove(isMoveNext ? _view.LastPos.position : _view.NextPos.position, 0.5f)
                .SetLink(_currentPanel.gameObject);

            _preparePanel.transform.DOMove(_view.MiddlePos.position, 0.5f)
                .SetLink(_preparePanel.gameObject);
        }

        /// <summary>
        /// Returns at once if a slide is running. Otherwise it blocks input with the mask, stops
        /// voices, finishes the current panel's state and loads the neighbouring word into the
        /// prepare panel. After the slide it swaps panels and updates the index, lesson and buttons
        /// before lifting the mask.
        /// </summary>
        private async void MoveStep(bool isNext)
        {
            if (_isMoving)
            {
                return;
            }

            _isMoving = true;

            _proxy.OpenMask();
            Audio.Voice.StopAll(false, true);
            _currentPanel.SendSharjaOver(_currentPanel.currentStudyType);
            _currentPanel.ClosePen();
            _currentPanel.CloseGuide();
            

            // Both callers check bounds before calling, so index+1 and index-1 are always inside
            // the list here.
            if (isNext)
            {
                if (_currentWordType == WordType.全部)
                {
                    _preparePanel.RefershWord(_wordChars[_currentWordIndex + 1].ToString());
                }
                else
                {
                    _preparePanel.RefershWord(_words[_currentWordIndex + 1]);
                }
            }
            else
            {
                if (_currentWordType == WordType.全部)
                {
                    _preparePanel.RefershWord(_wordChars[_currentWordIndex - 1].ToString());
                }
                else
                {
                    _preparePanel.RefershWord(_words[_currentWordIndex - 1]);
                }
            }

            if (!_hasShowedWords.Contains(_preparePanel.currentWord))
            {
                _hasShowedWords.Add(_preparePanel.currentWord);
            }

            Move(isNext);

            // Waits 0.6s so the 0.5s tweens finish before the swap. A cancelled Token returns here
            // without throwing, and the Destroyed check then stops the rest.
            await UniTask.Delay(TimeSpan.FromSeconds(0.6f),cancellationToken:Token).SuppressCancellationThrow();

            if (Destroyed)
            {
                return;
            }

            // _currentPanel is still the panel that slid out, so it is reset before ChangePanel
            // makes it the prepare panel.
            _currentPanel.SetDefaultState();
            ChangePanel();

            _isMoving = false;
            // The index moves only after the slide finishes, so bounds checks during the animation
            // still see the old position.
            _currentWordIndex = isNext ? _currentWordIndex + 1 : _currentWordIndex - 1;
            var wordLibrary = Finder.Get<WordLibrary>(_currentPanel.currentWord);
            _lesson = wordLibrary.GetLessonId(wordLibrary.Lesson);

            ShowLastAndNextButton();
            
            if (!_proxy.isTV)
            {
                _view.Course_Button.gameObject.SetActive(_lesson < _commmonProxy.CurrentLessonId);
            }
            _proxy.CloseMask();
        }

        /// <summary>
        /// Ignored during a slide. It hides the paging buttons, resets both panels and stops
        /// voices. It then unloads each shown word's lesson catalog, hides the view and tears down
        /// TV and escape handling. The download-all tip fires once, since its flag is cleared
        /// before the notice is sent.
        /// </summary>
        private void OnClickCloseButton()
        {
            if (_isMoving)
            {
                return;
            }
            
            _proxy.OpenMask();
            _view.NextButton.transform.localScale = Vector3.zero;
            _view.LastButton.transform.localScale = Vector3.zero;

            _currentPanel.CloseGuide();
            _preparePanel.CloseGuide();
            _currentPanel.SendSharjaOver(_currentPanel.currentStudyType);

            for (int i = 0; i < _studyPanels.Length; i++)
            {
                _studyPanels[i].SetDefaultState();
            }

            Audio.Voice.StopAll(false, true);

            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            // One unload call per shown word. Two words from the same lesson give two calls with
            // the same catalog name.
            for (int i = 0; i < _hasShowedWords.Count; i++)
            {
                var wordLibrary = Finder.Get<WordLibrary>(_hasShowedWords[i]);
                assetUtilityProxy.UnloadSegmentCatalog(segmentProxy.GetLessonSegmentCatalogName(wordLibrary.Lesson));
            }
            _hasShowedWords.Clear();

            _view.gameObject.SetActive(false);
            
            if (_proxy.CheckNeedShowDownloadAllTips())
            {
                _proxy.SetNeedShowDownloadAllTips(false);
                AppCore.Facade.SendNotification(WordTableCmds.SHOW_ALL_DOWNLOAD_TIP);
            }
            
            _proxy.CloseMask();
            
            CloseTVButton();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Ignored in TV mode, at index 0 and while sliding; otherwise it steps back one entry.
        /// </summary>
        private void OnClickLastButton()
        {
            if (_proxy.isTV)
            {
                return;
            }
            
            if (_currentWordIndex == 0)
            {
                return;
            }

            if (_isMoving)
            {
                return;
            }

            MoveStep(false);
        }

        /// <summary>
        /// After the bounds and slide checks, a non-VIP user may step only if the next entry is in
        /// freeWords. Otherwise the VIP window is requested and the current panel is reset, with no
        /// slide.
        /// </summary>
        private void OnClickNextButton()
        {
            if (_proxy.isTV)
            {
                return;
            }
            
            if (_currentWordType == WordType.全部)
            {
                if (_currentWordIndex + 1 >= _wordChars.Count)
                {
                    return;
                }
            }
            else
            {
                if (_currentWordIndex + 1 >= _words.Count)
                {
                    return;
                }
            }
            
            if (_isMoving)
            {
                return;
            }
            
            bool isFree = true;

            if (!_proxy.isVip)
            {
                if (_currentWordType == WordType.全部)
                {
                    // For example, a non-VIP user at index 4 in 全部 mode is checked on the
                    // character at index 5, turned into a string.
                    if (!_proxy.freeWords.Contains(_wordChars[_currentWordIndex+1].ToString()))
                    {
                        isFree = false;
                    }
                }
                else
                {
                    if (!_proxy.freeWords.Contains(_words[_currentWordIndex+1]))
                    {
                        isFree = false;
                    }
                }
            }

            if (isFree)
            {
                MoveStep(true);
            }
            else
            {
                SendNotification("appcmd_open_vip_window",MemberSource.识字表_字表);
                _currentPanel.SetDefaultState();
            }
                
        }

        /// <summary>
        /// Gets the lesson's segments. If none need updating it enters the course straight away.
        /// Otherwise it stops with a tip when offline or low on disk, then asks the network proxy,
        /// which either allows the download at once or may run the callback that opens a
        /// size-verification dialog.
        /// </summary>
        private void OnClickCourseButton()
        {
            if (_proxy.isTV)
            {
                return;
            }
            
            if (_isMoving)
            {
                return;
            }
            
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            _segs = segmentProxy.GetCheckpointSegment(_lesson, false, true);
            if (!segmentDownloadProxy.CheckNeedUpdateSegmentAll(_segs, false))
            {
                EnterCourse(_currentPanel.currentWord,_lesson);
            }
            else
            {
                var networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
                if (networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
                {
                    AppCore.Facade.SendNotification(AppCmd.SHOW_SIMPLE_TIP,SimpleTipType.无网络提示);
                    return;
                }

                // Stops with a space tip when the reported free disk space is at or below 5.
                if (XPI.Sys.Info.FreeDiskSpace <= 5)
                {
                    AppCore.Facade.SendNotification(AppCmd.SHOW_SIMPLE_TIP,SimpleTipType.设备空间不足, true, false);
                    return;
                }

                // The array is captured by the callback, so the size shown matches the segments
                // that were checked.
                var segArr = _segs.ToArray();
                if (networkStatusProxy.DownloadNetworkCheck(segArr, () =>
                    {
                        var fileSize = segmentDownloadProxy.GetSegmentSize(segArr);
                        AppCore.Facade.SendNotification(AppCmd.OPEN_DOWNLOAD_VERIFICATION,
                            StudyWindowCmds.COURSE_VERIFICATION,fileSize);
                    }))
                {
                    // The network check passed directly, so the download starts without a
                    // verification dialog.
                    StartDownload();
                }
            
            }

            
        }

        /// <summary>
        /// Needs _segs from OnClickCourseButton. The flag is set first so the later finish notice
        /// knows to enter the course. The common addition catalog is loaded, ignoring cancellation,
        /// before the map download view opens with the lesson converted to a chapter.
        /// </summary>
        private async void StartDownload()
        {
            _isDownloading = true;
            SendNotification(AppCmd.OPEN_WAITING_UI);
            await AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSegmentCatalog("comaddition", ProjectID.Main).SuppressCancellationThrow();
            
            await AppCore.UI.ShowAsync(UIs.FrmMapDownload,
                AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(_lesson),
                false,
                _segs.ToArray(), SharjahEventProxy.DownloadModule.识字表);
            
            _currentPanel.OnEnterCourse();
        }
        
        /// <summary>
        /// Opens the mask, asks for the table state to be saved, records the study word and waits
        /// 0.1s. If the mediator still exists, it sets the checkpoint and enters character
        /// learning; the mask is lifted in that call's completion callback.
        /// </summary>
        private async void EnterCourse(string word,int lesson)
        {
            var wordCommonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>(WordTableCommonProxy.NAME);
            _proxy.OpenMask();
            SendNotification(WordTableCmds.SAVE_TABLE_STATE);
            wordCommonProxy.studyWord = word;
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), cancellationToken: Token);

            if (Destroyed)
            {
                return;
            }

            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            
            gameProxy.SetCurrentCheckpointId(lesson);
            
            
            gameProxy.EnterCharacterLearning(lesson, word,null, () =>
            {
                _proxy.CloseMask();
                
            });
        }

        /// <summary>
        /// TV bindings are released after the base class prepares for disposal.
        /// </summary>
        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }

        #region TV

        /// <summary>
        /// TV mode only. It hides the course and paging controls and the prepare panel, so only the
        /// current panel takes remote input. The manifest is added before it is fetched and
        /// configured.
        /// </summary>
        private void BindTVButton()
        {
            if (!_proxy.isTV)
            {
                return;
            }
            _view.Course_Button.gameObject.SetActive(false);
            _view.NextButton.SetActive(false);
            _view.LastButton.SetActive(false);
            _preparePanel.gameObject.SetActive(false);

            SendNotification("tvremotecontrollercmds_add_manifest",_tvName);

            var remoteControlListManifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_tvName);
            if (remoteControlListManifest!=null)
                remoteControlListManifest.isHideCursorWhenPressEnter = false;
            
            _currentPanel.BindTVButton();
        }
        
        /// <summary>
        /// Opens the manifest and the panel's TV buttons, sets default focus and subscribes to
        /// HandlePress. CloseTVButton undoes each step.
        /// </summary>
        private void OpenTVButton()
        {
            if (!_proxy.isTV)
            {
                return;
            }
            SendNotification("tvremotecontrollercmds_open_manifest",_tvName);
            _currentPanel.OpenTVButton();
            //打开面板时默认聚焦为关闭按钮
            _currentPanel.SetDefaultItem(true);
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);

        }
        private void CloseTVButton()
        {
            if (!_proxy.isTV)
            {
                return;
            }
            _currentPanel.CloseTVButton();
            SendNotification("tvremotecontrollercmds_close_manifest",_tvName);
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
        }

        /// <summary>
        /// Also removes the HandlePress subscription, so disposing while the window is still open
        /// does not leave the handler attached.
        /// </summary>
        private void UnBindTVButton()
        {
            if (!_proxy.isTV)
            {
                return;
            }
            _currentPanel.UnBindTVButton();
            SendNotification("tvremotecontrollercmds_remove_manifest",_tvName);
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);

        }

        /// <summary>
        /// The B button closes the window, but only while the view is active.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if ((RemoteControlButton)buttonObject == RemoteControlButton.B&& _view.gameObject.activeSelf)
            {
                OnClickCloseButton();
            }
        }
        
        
        

        #endregion


    }
}
