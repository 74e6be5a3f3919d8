/*
 * Drives the unit-test report window for one lesson. When the window is shown, it reads the lesson
 * id from the view's data and fills _unitWordDatas and the score in one of two ways. A logged-in
 * baby with network access gets a server request, guarded by a waiting UI and a timeout. A
 * logged-in baby with no network goes straight to the no-report state, and a guest is read from
 * local play data. The result then turns on either the report panel, with pooled word-item
 * widgets, or the no-report panel. TV remote and back-button handling is registered each time a
 * state is shown and removed on close or on removal. The retry button loads the lesson's test
 * scene, and a flag blocks repeat clicks while that load runs.
 */
using System;
using System.Collections.Generic;

using Babybus.Uno;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.StoryMap
{
    using App.Main;
    using Main;
    using Babybus.Evo.RemoteControl;
    // 游戏测试成绩窗口
    public class UI_Wnd_TestingReportMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_TestingReportMediator";

        /// <summary>
        /// The view is found by casting the view component. Every method here uses it without a
        /// null check.
        /// </summary>
        private readonly UI_Wnd_TestingReportView _view;

        /// <summary>
        /// The lesson currently shown. Network callbacks compare their captured lesson against it,
        /// so replies for an older request are dropped.
        /// </summary>
        private int _lessonId;
        /// <summary>
        /// Set while the retry scene is loading. It makes both buttons ignore clicks until LoadFail
        /// clears it.
        /// </summary>
        private bool _isLoadScene;
        
        private GameProxy _gameProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private TableDataProxy _tableDataProxy;
        
        private ConfigProxy _configProxy;
        //只记录正确率，击败人数在客户端随机
        private int _ratePercent;
        /// <summary>
        /// Whole-number accuracy from 0 to 100. _ratePercent is the random "better than peers"
        /// figure chosen from the band this value falls in.
        /// </summary>
        private int _rightPercent;
        
        //网络请求超时
        private ITimeHandler _postITimeHandler;

        /// <summary>
        /// True once the TV manifest and its buttons have been registered. Later shows only reopen
        /// the manifest.
        /// </summary>
        private bool _isBindTvButton = false;
        /// <summary>
        /// The manifest key recorded on a remote press. A release acts only if the press happened
        /// while this window's manifest was current.
        /// </summary>
        private string _currentManifestKey;

        /// <summary>
        /// Pool of word-item widgets. Items are added and never removed, and surplus items are
        /// hidden instead.
        /// </summary>
        private List<ReportWordItemWidget> _wordItemWidgets = new List<ReportWordItemWidget>();
        /// <summary>
        /// Per-word results for the current report. InitData clears the list before either data
        /// source appends to it.
        /// </summary>
        private List<UnitTestingPlayerData> _unitWordDatas = new List<UnitTestingPlayerData>();
        public UI_Wnd_TestingReportMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_TestingReportView;
        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Undoes what OnInitWidget and OnShowed set up: the click listeners, any pending timeout
        /// and the TV and escape hooks.
        /// </summary>
        protected override void OnRemoved()
        {
            this._view.CloseButton_Button.onClick.RemoveListener(CloseOnClick);
            this._view.TryAgain_Button.onClick.RemoveListener(TryAgainOnClick);
            ClosePostITimeHandler();
            CloseTvManifest();
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
            }
        }

        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
        }
        
        public override void OnInitWidget()
        {
            _view.CloseButton_Button.onClick.AddListener(CloseOnClick);
            _view.TryAgain_Button.onClick.AddListener(TryAgainOnClick);
        }
        
        /// <summary>
        /// The waiting UI and the guide are closed before the report loads. InitData may open the
        /// waiting UI again for a network request.
        /// </summary>
        public override void OnShowed()
        {
            base.OnShowed();
           
            SendNotification("appcmd_close_waiting_ui");
            
            SendNotification("appcmd_hide_guide");
            
            // Unboxes the first view argument, so it must be a boxed int. Any other boxed type
            // throws InvalidCastException.
            _lessonId = (int)_view.data[0];
            InitData(_lessonId);

            Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00011.ogg", Token, false);
            
            var sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            sharjahProxy.SendLevelSchedule(_lessonId, SharjahEventProxy.LevelType.测试,false, true);
        }
        
        /// <summary>
        /// Picks the data source. A logged-in baby uses the server unless disconnected, and a guest
        /// reads local play data.
        /// </summary>
        private void InitData(int lesson)
        {
            // Cleared first so that showing the window again does not add words on top of the
            // previous report.
            _unitWordDatas.Clear();
            
            _lessonId = lesson;

            if (_gameProxy.IsLoginBaby())
            {
                //登陆无网直接显示无互动
                if (_networkStatusProxy.CurrentStatus ==NetworkStatusProxy.NetworkStatus.Disconnected)
                {
                    ShowFailReportState();
                    return;
                }
                
                // The window's chrome and both panels stay hidden while the request runs.
                // ShowReportOther brings the chrome back once a result arrives.
                HideReportOther();
                _view.Report.SetActive(false);
                _view.NoReport.SetActive(false);
                
                var chapter = _configProxy.OldConvertCheckpointToChapter(_lessonId);
                
                Log.Info("dev 请求测试报告", Color.green);
                AppCore.Facade.SendNotification("appcmd_open_waiting_ui", new object[] { "请稍候…", false, 0 });
                
                GetTestReport getTestReport = new GetTestReport();
                getTestReport.babyID = _babyInfoProxy.BabyId.ToString();
                getTestReport.course = _lessonId.ToString();
                getTestReport.section = chapter.ToString();
                // Both callbacks cancel the timeout first and pass the captured lesson, which the
                // result handlers check against _lessonId.
                _networkMessageProxy.SendGameMessage(getTestReport, (data) =>
                {
                    ClosePostITimeHandler();
                    GetReportSuccess(lesson,data);
                },(errCode,errMsg) =>
                {
                    ClosePostITimeHandler();
                    GetReportFail(lesson,errCode,errMsg);
                });

                // A timeout reports failure with a null code and message, so it ends in the same
                // no-report state as a server error.
                void TipTimeOut()
                {
                    ClosePostITimeHandler();
                    GetReportFail(lesson,null,null);
                }

                // Starts the timeout with a delay argument of 30f. If the timeout fires first, it
                // removes itself and shows the failure state.
                _postITimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, TipTimeOut,30f, true);
            }
            else
            {
                if (GetLocalPlayerData(_lessonId))
                {
                    ShowSuccessReportState();
                }
                else
                {
                    ShowFailReportState();
                }
            }
        }

        private void ClosePostITimeHandler()
        {
            if (_postITimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_postITimeHandler);
                _postITimeHandler = null;
            }
        }

        /// <summary>
        /// Drops the reply if the mediator is destroyed, the window is hidden or the lesson has
        /// changed since the request was sent.
        /// </summary>
        private void GetReportSuccess(int lesson,BBJsonObject jsonObject)
        {
            if(Destroyed) return;
            
            if(!_view.gameObject.activeSelf)return;
            
            if(lesson != _lessonId) return;
            
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            
            Log.Info("dev 请求测试报告请求成功", Color.green);
            
            UnitTestReportResult unitTestReportResult = new UnitTestReportResult(jsonObject);
            // Only an empty array takes this path. If testLearnData or wordTestData is null, the
            // null-conditional chain gives null, which does not equal 0.
            if (unitTestReportResult.testLearnData?.wordTestData?.Length == 0)
            {
                //报告为空，直接进入互动
                Log.Info("dev 报告为空，直接进入互动", Color.green);
                // An empty report skips the report screen: the window hides and word testing opens
                // for the same lesson.
                AppCore.UI.Hide(Main.UIs.WndTestingReport);
                SendNotification("storymapcmds_open_word_testing", _lessonId);
                return;
            }
            
            ChangeReportInfoToPlayerData(unitTestReportResult);
            ShowSuccessReportState();
        }
        
        /// <summary>
        /// Uses the same stale-reply guards as GetReportSuccess before it shows the no-report
        /// state.
        /// </summary>
        private void GetReportFail(int lesson,string code, string msg)
        {
            if(Destroyed) return;
            
            if(!_view.gameObject.activeSelf)return;
            
            if(lesson != _lessonId) return;
            
            AppCore.Facade.SendNotification("appcmd_close_waiting_ui");
            
            Log.Info("dev 请求测试报告请求失败", Color.green);
            
            ShowFailReportState();
        }

        /// <summary>
        /// Tops up the pooled item widgets to number. Existing items are reused and never removed;
        /// SetAnswerState hides any extra items.
        /// </summary>
        private async UniTask CreateItems(int number)
        {
            // Each pass awaits one prefab load and adds one instance under Content. For example,
            // with 3 pooled items and number 5, the loop loads twice.
            while(number - _wordItemWidgets.Count >0)
            {
                var baseViewGameObject = (await AppCore.Res.LoadAsync<GameObject>("storymapuiaddition.seg/prefab/reportworditem.prefab", Token)).Result;
                var newItem = UnityEngine.Object.Instantiate(baseViewGameObject, this._view.Content.transform);
                var widget =AddWidget<ReportWordItemWidget>(newItem.transform);
                this._wordItemWidgets.Add(widget);
            }
        }

        /// <summary>
        /// Async void, so callers do not wait for items to appear. Surplus items are hidden first.
        /// For example, 4 words with 6 pooled items hides items 4 and 5 and then fills items 0 to
        /// 3.
        /// </summary>
        private async void SetAnswerState()
        {
            for (int i = _unitWordDatas.Count; i < _wordItemWidgets.Count; i++)
            {
                _wordItemWidgets[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < _unitWordDatas.Count; i++)
            {
                var itemNumber = i + 1;
                // Asks for i+1 items, so the pool grows by at most one per word.
                // SuppressCancellationThrow turns cancellation into a result rather than an
                // exception.
                await CreateItems(itemNumber).SuppressCancellationThrow();
                
                // Stops filling items once the mediator is destroyed during the await.
                if(Destroyed) break;
                
                _wordItemWidgets[i].gameObject.SetActive(true);
                _wordItemWidgets[i].InitItem(_unitWordDatas[i].Word, _unitWordDatas[i].AnswerResultType);
            }
        }
        
        /// <summary>
        /// Shows the no-report panel with the retry and close buttons, then opens TV and escape
        /// input so the window can still be left.
        /// </summary>
        private void ShowFailReportState()
        {
            if(Destroyed) return;
            
            ShowReportOther();
            this._view.Report.SetActive(false);
            this._view.NoReport.SetActive(true);
            OpenTvManifest();
        }

        private void ShowSuccessReportState()
        {
            if(Destroyed) return;
            
            ShowReportOther();
            this._view.Report.SetActive(true);
            this._view.NoReport.SetActive(false);
            // The texts and the list both read _ratePercent, _rightPercent and _unitWordDatas,
            // which must be set before this state is shown.
            SetDetailDescribe();
            SetAnswerState();
            OpenTvManifest();
        }

        private void SetDetailDescribe()
        {
            _view.Label_TextMeshProUGUI.text =  string.Format("高于全国<color=#FF713B>{0}%</color>的同龄人", _ratePercent.ToString());

            // Caps accuracy at 100 for the text and the bar. For example, 80 shows "80%" and a
            // fillAmount of 0.8.
            if (_rightPercent >= 100)
            {
                _rightPercent = 100;
            }
            _view.AccuracyText_TextMeshProUGUI.text = _rightPercent.ToString() + "%";
            _view.Rate_Image.fillAmount = _rightPercent * 1.0f/ 100;
        }


        public void ChangeReportInfoToPlayerData(UnitTestReportResult info)
        {
            // Gathers the words of this lesson and up to four earlier ones, skipping ids of 0 or
            // below. For example, lesson 3 collects lessons 3, 2 and 1.
            List<string> words = new List<string>();
            int tempLessonId = _lessonId;
            for (int i = 0; i < 5; i++)
            {
                tempLessonId = _lessonId - i;
                if (tempLessonId  > 0)
                {
                    words.AddRange(_tableDataProxy.GetLessonWords(tempLessonId));
                }
            }
            int rightCount = 0;
            for (int i = 0; i < info.testLearnData.wordTestData.Length; i++)
            {
                UnitTestingPlayerData playerData = new UnitTestingPlayerData();
                // For a multi-character entry, the shown word defaults to the first character. It
                // is replaced by the first character that appears in the gathered lesson words.
                if (info.testLearnData.wordTestData[i].word.Length > 1)
                {
                    playerData.Word = info.testLearnData.wordTestData[i].word[0].ToString();
                    for (int j = 0; j < info.testLearnData.wordTestData[i].word.Length; j++)
                    {
                        if (words.Contains(info.testLearnData.wordTestData[i].word[j].ToString()))
                        {
                            playerData.Word = info.testLearnData.wordTestData[i].word[j].ToString();
                            break;
                        }
                    }
                }
                else
                {
                    // Entries of zero or one character are used as they are.
                    playerData.Word = info.testLearnData.wordTestData[i].word;
                }
                
                // Any right count above zero marks the word as answered correctly.
                if (info.testLearnData.wordTestData[i].rightCount > 0)
                {
                    playerData.AnswerResultType = AnswerResultType.答对;
                    rightCount++;
                }
                else
                {
                    playerData.AnswerResultType = AnswerResultType.答错;
                }
                _unitWordDatas.Add(playerData);
            }

            SetScore(rightCount,info.testLearnData.wordTestData.Length);
        }

        /// <summary>
        /// Uses the first play record with a matching CourseNo and a CourseType of 2. It returns
        /// false if no record matches or if the matching record has no word test data.
        /// </summary>
        private bool GetLocalPlayerData(int lessonId)
        {
            var playDataProxy = AppCore.Facade.GetProxy<PlayDataProxy>("PlayDataProxy");
            List<CoursePlayData> tableDatas = playDataProxy.Datas.Datas;
            CoursePlayData coursePlayData = null;
            for (int i = 0; i < tableDatas.Count; i++)
            {
                coursePlayData = tableDatas[i];
                if (coursePlayData.CourseNo == lessonId && coursePlayData.CourseType == 2)
                {
                    var rightCount = 0;
                    var testInfos =coursePlayData.TestLearnData.WordTestData;
                    if (testInfos == null)
                    {
                        Log.Info("单元测试  游客报告无数据！！！", Color.green);
                        return false;
                    }

                    for (int j = 0; j < testInfos.Count; j++)
                    {
                        UnitTestingPlayerData playerData = new UnitTestingPlayerData();
                        playerData.Word = testInfos[j].Word;
                        
                        if (testInfos[j].RightCount > 0)
                        {
                            playerData.AnswerResultType = AnswerResultType.答对;
                            rightCount++;
                        }
                        else
                        {
                            playerData.AnswerResultType = AnswerResultType.答错;
                        }
                        _unitWordDatas.Add(playerData);
                    }
                    
                    Log.Info("单元测试 游客报告:" + BBJson.Serialize(coursePlayData, null), Color.green);

                    // An empty but non-null word list gives SetScore(0, 0) and still returns true,
                    // which shows a report at 0%.
                    SetScore(rightCount,testInfos.Count);
                    return true;
                }
            }
            Log.Info("单元测试  游客报告无数据！！！", Color.green);
            return false;
        }

        /// <summary>
        /// 根据答对数量计算正确率，并随机生成超过同龄人的比例
        /// </summary>
        private void SetScore(int rightCount,int allCount)
        {
            // Integer division truncates, and zero words gives 0% instead of dividing by zero. For
            // example, 7 right out of 9 gives 700 / 9 = 77.
            if (allCount == 0)
            {
                _rightPercent = 0;
            }
            else
            {
                _rightPercent = rightCount * 100 / allCount;
            }
                   
            // Random.Range with int arguments excludes the upper bound. For example, 77 falls in
            // the 71–80 band and picks a rate from 61 to 70, while 100% picks from 95 to 100.
            if (_rightPercent >= 100)
            {
                _ratePercent = UnityEngine.Random.Range(95, 101);
            }
            else if (_rightPercent >= 91 && _rightPercent <= 99) 
            {
                _ratePercent = UnityEngine.Random.Range(81, 95);
            }
            else if (_rightPercent >= 81 && _rightPercent <= 90)
            {
                _ratePercent = UnityEngine.Random.Range(71, 81);
            }
            else if (_rightPercent >= 71 && _rightPercent <= 80)
            {
                _ratePercent = UnityEngine.Random.Range(61, 71);
            }
            else if (_rightPercent >= 61 && _rightPercent <= 70)
            {
                _ratePercent = UnityEngine.Random.Range(51, 61);
            }
            else if (_rightPercent >= 51 && _rightPercent <= 60)
            {
                _ratePercent = UnityEngine.Random.Range(41, 51);
            }
            else if (_rightPercent >= 41 && _rightPercent <= 50)
            {
                _ratePercent = UnityEngine.Random.Range(31, 41);
            }
            else if (_rightPercent >= 11 && _rightPercent <= 40)
            {
                // Accuracy from 11 to 40 shares a single band from 6 to 20, and everything below
                // 11 picks from 1 to 5.
                _ratePercent = UnityEngine.Random.Range(6, 21);
            }
            else  
            {
                _ratePercent = UnityEngine.Random.Range(1, 6);
            }
        }
        
        /// <summary>
        /// The timeout is cancelled even when a scene load blocks closing.
        /// </summary>
        private void CloseOnClick()
        {
            ClosePostITimeHandler();
            if(_isLoadScene) return;

            AppCore.UI.Hide(Main.UIs.WndTestingReport);
            SendNotification("storymapcmds_show_map_activity");
            CloseTvManifest();
        }

        private void TryAgainOnClick()
        {
            if(_isLoadScene) return;
            
            // Set before the load starts, so a second click returns early. LoadFail clears it
            // again, and a successful load leaves it set.
            _isLoadScene = true;
            
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var sceneName = configProxy.GetUnitTestScenePath(_lessonId);
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            var unitTestingCommonProxy = AppCore.Facade.GetProxy<UnitTestingCommonProxy>("UnitTestingCommonProxy");
            unitTestingCommonProxy.StartUnitTestingFromMapPanel(configProxy.GetUnitTestScene(_lessonId));
            var storyMapProxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            storyMapProxy?.CheckIsLearningMap();
            
            // The scene path and segment both come from the current lesson id. LoadSuccess then
            // records that lesson as the current and last-entered test checkpoint.
            assetUtilityProxy.LoadScene(sceneName, segmentProxy.GetStoryMapTestingSegment(_lessonId, false),ProjectID.Main, LoadSuccess, LoadFail);
        }
        
        private void LoadSuccess()
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            gameProxy.SetCurrentCheckpointId(_lessonId);
            gameProxy.SetLastEnterCheckpoint( new StoryMapProxy.CheckpointData(){checkpointType = StoryMapProxy.CheckpointType.测试关卡,lessonId = _lessonId});
        }
        
        private void LoadFail()
        {
            _isLoadScene = false;
        }
        
        private void ShowReportOther()
        {
            _view.Title.SetActive(true);
            _view.Background.SetActive(true);
            _view.TryAgain.SetActive(true);
            _view.CloseButton.SetActive(true);
        }

        private void HideReportOther()
        {
            _view.Title.SetActive(false);
            _view.Background.SetActive(false);
            _view.TryAgain.SetActive(false);
            _view.CloseButton.SetActive(false);
        }

        /// <summary>
        /// Only on TV. It registers a manifest under this mediator's name, keeps the cursor visible
        /// on Enter, and adds the retry and close buttons to it.
        /// </summary>
        private void BindTvButtons()
        {
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
               
            _isBindTvButton = true;
            SendNotification("tvremotecontrollercmds_add_manifest", NAME);
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(NAME);
            if (manifest != null)
            {
                manifest.isHideCursorWhenPressEnter = false;
            }
            SendNotification("tvremotecontrollercmds_add_buttons", NAME,new GameObject[]{_view.TryAgain,_view.CloseButton});
        }

        /// <summary>
        /// Registers the manifest the first time and only reopens it on later shows. It then
        /// focuses the retry button and adds the press and release handlers.
        /// </summary>
        private void OpenTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                if(_isBindTvButton)
                {
                    SendNotification("tvremotecontrollercmds_open_manifest", NAME);
                }
                else
                {
                    BindTvButtons();
                }
            
                SendNotification("tvremotecontrollercmds_set_default_item", NAME,this._view.TryAgain);
                RemoteControlManager.Caster.Add("HandlePress", new Action<object>(OnPressTVButton));
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandleRelease", new System.Action<object>(this.OnReleaseTVButton));
            }
                
            // The escape handler is registered on TV, or off TV when the back button is enabled.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// Mirrors OpenTvManifest. The removal builds new delegates from the same method and
        /// target, and .NET treats those as equal to the ones that were added.
        /// </summary>
        private void CloseTvManifest()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                SendNotification("tvremotecontrollercmds_close_manifest", NAME);
                RemoteControlManager.Caster.Remove("HandlePress", new Action<object>(OnPressTVButton));
                Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandleRelease", new System.Action<object>(this.OnReleaseTVButton));
            }
            
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            this._currentManifestKey = RemoteControlManager.CurrentManifest.key;
        }
        
        /// <summary>
        /// The key is cleared on every release, so each press matches only one release. Of the
        /// remote buttons, only ESC does anything here, and it closes the window.
        /// </summary>
        private void OnReleaseTVButton(object buttonObject)
        {
            if (this._currentManifestKey != NAME)
            {
                this._currentManifestKey = null;
                return;
            }
            this._currentManifestKey = null;
            
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            switch (button)
            {
                case RemoteControlButton.ESC:
                    this.CloseOnClick();
                    break;
            }
        }

        /// <summary>
        /// Closes the window only off TV. On TV, ESC is handled through the remote release path,
        /// which keeps the window from closing twice. It always returns true.
        /// </summary>
        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                this.CloseOnClick();
            }
            return true;
        }
    }
}
