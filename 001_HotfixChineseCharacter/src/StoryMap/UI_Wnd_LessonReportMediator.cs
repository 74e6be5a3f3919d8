/*
 * Runs the lesson study-report window. A report is shown only for a lesson whose index is below
 * the current lesson and whose data is finished; any other lesson gets the no-report panel. For a
 * logged-in baby, the lesson's words are posted through the network proxy, guarded by a 30-second
 * timer. Whichever of reply, failure or timer comes first cancels the timer and fills or fails the
 * window. A guest's report is built at once from local storage. Hiding cancels pending work,
 * unregisters escape, then opens the map, opens the lesson info window or stops, as the flags
 * taken from the view's open data decide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.AppCore;
using App.Main;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Main;
using JetBrains.Annotations;
using TMPro;
using XPI;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LessonReportMediator : ViewMediator
    {
        /// <summary>
        /// Hides the base NAME with this mediator's own registration name.
        /// </summary>
        public new const string NAME = "UI_Wnd_LessonReportMediator";
        
        [UsedImplicitly]
        private readonly UI_Wnd_LessonReportView _view;

        #region 组件

        private BackButtonWidget _backButton;//返回按钮
        private ReportReadingWidget _reading;//跟读情况
        private ReportWritingWidget _writing;//书写情况

        #endregion

        #region 数据

        // 课参数
        private LessonUIInfo _courseInfo;
        
        // 当前课学习报告
        private ReportDataResult _info;

        // ----------------协议----------------
        private StorageCommonDataProxy _commonDataProxy;
        private GameProxy _gameProxy;
        private StroageKeyProxy _stroageKeyProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
        
        // 是否获取了数据
        private bool _isGetData;

        // 清空首页按钮（返回词库）
        private bool _isBackMap;

        // 是否是只隐藏
        private bool _isOnlyHide;

        //现在准备显示的课程位置(在服务器的数据中包含这个位置时，才展示这个学习报告)
        private int _courseIndex;

        //发送请求的延迟回调
        private global::ILRuntime.Redstone.ITimeHandler _postITimeHandler;

        #endregion

        //书写情况的高度
        private readonly float _writeH = 430f;

        //跟读情况中无跟读的高度
        private readonly float _noReadH = 800f;

        //练习次数的高度
        private readonly float _countH = 340f;

        #region 初始化

        /// <summary>
        /// The `as` cast leaves _view null if the component is not a lesson report view, and every
        /// other method here reads _view.
        /// </summary>
        public UI_Wnd_LessonReportMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LessonReportView;
        }

        /// <summary>
        /// Only the notice names returned here reach HandleNotices below.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add(StoryMapCmds.OPEN_LESSON_REPORT);      // 打开学习报告（data：学习的词）
            noticeList.Add(StoryMapCmds.LESSON_REPORT_ENTER_PARENT); // 打开家长中心
            noticeList.Add(StoryMapCmds.STOP_VOICE_EFFECT);       // 听写情况播放读音时其他读音停止
            noticeList.Add(StoryMapCmds.REPORT_OPEN_READ);        // 打开跟读

            noticeList.Add(StoryMapCmds.REPORT_SEND_REQUEST_PERMISSION);     // 发送申请
            noticeList.Add(StoryMapCmds.REPORT_CANCEL_REQUEST_PERMISSION);   // 关闭

            noticeList.Add(ShareInformationCmds.SHOW_SHARE);//显示分享

            noticeList.Add(AppCmd.REQUEST_PERMISSION_RESULT);	//获取麦克风权限

            return noticeList;
        }
        
        /// <summary>
        /// 处理接收到的通知
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case StoryMapCmds.OPEN_LESSON_REPORT:
                {
                    // args[0] is the lesson to show; a null keeps the lesson already held in
                    // _courseInfo.
                    Show((LessonUIInfo)args[0]);
                    break;
                }
                case StoryMapCmds.LESSON_REPORT_ENTER_PARENT:
                {
                    // HideReport runs first, so unless _isOnlyHide is set it also opens the map or
                    // the lesson info window before the parent center is requested.
                    HideReport();
                    SendNotification(GlobalEventHandleCmds.OPEN_PARENT_CENTER_NOT_VER, 1, false);
                    break;
                }
                case StoryMapCmds.STOP_VOICE_EFFECT:
                {
                    _reading.OnStopItemVoiceEffect((ReportReadingItemWidget)args[0]);
                    break;
                }
                case ShareInformationCmds.SHOW_SHARE:
                {
                    // 判定2   防止销毁时，再运行
                    if (Destroyed || (ShareType)args[0] != ShareType.学习报告)
                        break;

                    ShowShare();
                    break;
                }
                case StoryMapCmds.REPORT_OPEN_READ:
                {
                    // Reopens the same lesson with isAgain true, which skips share init, audio
                    // pausing and back-button adapting. Data is fetched again only if IsNeedData
                    // says so.
                    Show(_courseInfo, true);
                    break;
                }
                case StoryMapCmds.REPORT_SEND_REQUEST_PERMISSION:
                {
                    PermissionProxy permissionProxy = Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME);
                    // The answer comes back as REQUEST_PERMISSION_RESULT, handled below.
                    SendNotification(AppCmd.REQUEST_PERMISSION, permissionProxy.microphonePermission, true, true);
                    break;
                }
                case StoryMapCmds.REPORT_CANCEL_REQUEST_PERMISSION:
                {
                    string permissionName = Facade.GetProxy<PermissionProxy>(PermissionProxy.NAME).microphonePermission;
                    SendNotification(PermissionCheckCmds.CANCEL_PERMISSION_SET, permissionName);
                    break;
                }
                case AppCmd.REQUEST_PERMISSION_RESULT:
                {
                    // args[0] is the granted flag passed on to the reading widget.
                    _reading.SetAllowMicrophonePermission((bool)args[0]);
                    break;
                }            
            }
        }
        
        /// <summary>
        /// Caches the proxies; Show and SetData read them, so this must run before the first Show.
        /// </summary>
        public override void OnInitData()
        {
            _commonDataProxy =Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _networkStatusProxy =Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _networkMessageProxy =Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
        }

        

        public override void OnInitWidget()
        {
            // Both widgets sit under objects the view found in InitFinder.
            _reading = AddWidget<ReportReadingWidget>(_view.ReadingObj.transform);
            _writing = AddWidget<ReportWritingWidget>(_view.WritingObj.transform);
        }
        
        /// <summary>
        /// Layout of _view.data: [0] lesson, [1] back-to-map flag, [2] only-hide flag, [3]
        /// load-back-button flag. Missing entries leave the flags false, except a missing [3],
        /// which still loads the button. Example: data of length 1 loads the button, and a later
        /// hide opens the lesson info window.
        /// </summary>
        protected override void OnRegistered()
        {
            Show((LessonUIInfo)_view.data[0]);        //显示报告
            if (_view.data.Length >= 2)
                _isBackMap = (bool) _view.data[1];
            
            if (_view.data.Length >= 3)
                _isOnlyHide = (bool) _view.data[2];

            //加载返回按钮
            if (_view.data.Length >= 4)
            {
                if ((bool) _view.data[3])
                    LoadBackButton();
            }
            else
            {
                LoadBackButton();
            }
        }

        protected override void OnRemoved()
        {
            // A non-null timer means a request is still pending, so its waiting UI is still open
            // and is closed here.
            if (_postITimeHandler != null)
                SendNotification(AppCmd.CLOSE_WAITING_UI);
            ClosePostITimeHandler();
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        #endregion

        /// <summary>
        /// isAgain is true only when the reading section reopens the report. It keeps share init
        /// and audio pausing from running twice.
        /// </summary>
        public void Show(LessonUIInfo courseInfo, bool isAgain = false)
        {
            // A null lesson keeps the previous one, so the checks below use the last lesson shown.
            if (courseInfo != null)
            {
                _courseInfo = courseInfo;
            }


            _view.gameObject.SetActive(true);
            //是否大于已学的进度，需要大于已学，并且必须是已结束，否则都应该看不到报告
            if (_courseInfo.CourseIndex < _commonDataProxy.CurrentLessonId && _courseInfo.Data.IsFinish())
            {
                _view.NoReportObj.SetActive(false);
                _view.ReportObj.SetActive(true);
                //需要请求数据或显示报告
                if (IsNeedData())
                {
                    // _courseIndex is set after SetData, so the share init below and IsNeedData on
                    // later calls both see the lesson just requested.
                    SetData();

                    _courseIndex = _courseInfo.CourseIndex;
                }
                else
                {
                    // Cached data: the widgets keep their earlier fill, and only heights and the
                    // scroll position are reset.
                    SetContentHeight();
                    _view.ContentTransform.anchoredPosition3D = Vector3.zero;
                }
                //不是从读音处回来
                if (!isAgain)
                {
                    // The share button stays hidden until a SHOW_SHARE notice for the study-report
                    // type arrives.
                    _view.ShareButton.SetActive(false);

                    //初始化分享UI
                    SendNotification(ShareInformationCmds.INIT_SHARE, ShareType.学习报告, _courseIndex);
                }
            }
            else
            {
                _view.NoReportObj.SetActive(true);
                _view.ReportObj.SetActive(false);
                _view.ShareButton.SetActive(false);
            }

            if (!isAgain)
            {
                // OnClickBackButton unpauses these; other hide paths in this file do not.
                SendNotification(AudioPlayManagerCmds.PAUSE_BGM);
                SendNotification(AudioPlayManagerCmds.PAUSE_SOUND);

                // On the first Show, called from OnRegistered, the button is still loading
                // asynchronously and is null. LoadBackButton adapts it once loaded.
                if (_backButton != null)
                    SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
            
            // The escape handler is registered on every Show; registering it again only moves it to
            // the top. Every hide unregisters it.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// 显示学习报告
        /// </summary>
        private void ShowReport()
        {
            //设置数据
            SetReportContent();
            //设置高度
            SetContentHeight();
        }
        
        /// <summary>
        /// 返回词库
        /// </summary>
        private void HideReport()
        {
            // The pending timeout is cancelled on hide, so a late timer cannot flip the hidden
            // window into the failure state. The late reply is ignored too, so the waiting UI of
            // a pending request is closed here.
            _view.ShareButtonWidget.Cancel();
            _view.gameObject.SetActive(false);
            if (_postITimeHandler != null)
                SendNotification(AppCmd.CLOSE_WAITING_UI);
            ClosePostITimeHandler();
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            
            //只隐藏，不处理下一步
            if (_isOnlyHide)
                return;
            
            // _isBackMap comes from _view.data[1].
            if (_isBackMap)
            {
                SendNotification(AppCmd.OPEN_MAP);
            }
            else
            {
                // Going back to the lesson info window also stops voices and gives up the pending
                // study-report share.
                AppCore.UI.Show(UIs.WndLessonInfo);
                Audio.Voice.StopAll(false, true);
                
                //关闭学习报告
                SendNotification(ShareInformationCmds.GIVE_UP_SHARE, ShareType.学习报告);
            }
        }

        /// <summary>
        /// 关闭延时回调
        /// </summary>
        private void ClosePostITimeHandler()
        {
            // Nulling the field matters: elsewhere a non-null _postITimeHandler is read as
            // "request pending".
            if(_postITimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_postITimeHandler);
                _postITimeHandler = null;
            }
        }
        
        /// <summary>
        /// Chooses one of three paths: disconnected login shows the network panel, connected login
        /// sends a request, and a guest fills the report from local data at once.
        /// </summary>
        public void SetData()
        {
            int lesson = 0;
            _view.ContentTransform.anchoredPosition3D = Vector3.zero;

            if (_gameProxy.IsLoginBaby())
            {
                if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
                {
                    // An empty result with _isGetData false makes the next Show try the request
                    // again.
                    _info = new ReportDataResult();
                    SetReport(true);
                    SetNoWifiEmpty(false);
                    _isGetData = false;
                    Log.Info("dbg无网络,无法获取学习报告");
                }
                else
                {
                    // Both panels stay hidden while the request is in flight; the waiting UI
                    // covers the gap.
                    _view.ReportObj.SetActive(false);
                    _view.NoWifiObj.SetActive(false);
                    //拼接词组
                    ReportDataRequest request = new ReportDataRequest();
                    request.babyID = _babyInfoProxy.BabyId.ToString();
                    // Joins the lesson words with commas and no trailing comma, e.g. ["a","b","c"]
                    // gives "a,b,c"; an empty list gives "".
                    string words = "";
                    for (int i = 0; i < _courseInfo.CourseWords.Count; i++)
                    {
                        if (i == _courseInfo.CourseWords.Count - 1)
                        {
                            words += _courseInfo.CourseWords[i];
                        }
                        else
                        {
                            words += _courseInfo.CourseWords[i] + ",";
                        }
                    }

                    request.words = words;
                    // The lesson index is captured locally so the callbacks can compare it with
                    // whichever lesson is showing when they run.
                    lesson = this._courseInfo.CourseIndex;

                    SendNotification(AppCmd.OPEN_WAITING_UI);
                    //发送报告请求
                    Log.Info("dbg 请求学习报告", Color.green);
                    // Each callback removes the timer first, so only one of reply, failure or
                    // timeout goes on to change the window.
                    _networkMessageProxy.SendGameMessage(request,
                        (data) =>
                        {
                            ClosePostITimeHandler();
                            SendSuccess(lesson, data);
                        },
                        (code, msg) =>
                        {
                            ClosePostITimeHandler();
                            SendFail(lesson, code, msg);
                        });
                    
                    //增加延时，如果出现失败，而其失败回调无返回（网络连接上，后台无返回），需要将UI显示出来
                    _postITimeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ()=>
                    {
                        // A silent server is treated as a failure, with null code and message.
                        ClosePostITimeHandler();
                        SendFail(lesson, null,  null);
                    }, 30f);
                }
            }
            //处理游客情况
            else
            {
                // The guest path never sets _info; the guest branch of SetReportContent does not
                // read it.
                Log.Info("dbg游客获取学习报告");
                SetReport(false);
                // Marked as fetched, so reopening the same lesson only recomputes heights.
                _isGetData = true;
                ShowReport();
            }
        }

        /// <summary>
        /// Parses the reply into _info and shows the filled report; a success sets _isGetData so
        /// the same lesson is not requested again.
        /// </summary>
        private void SendSuccess(int lesson, BBJsonObject jsonObject)
        {
            // A late reply is ignored if the window was destroyed, is hidden, or now shows another
            // lesson. Hiding or removing the window has already closed the waiting UI; for another
            // lesson it is left for the newer request to close.
            if (Destroyed || !_view.gameObject.activeSelf || (_courseInfo != null && lesson != _courseInfo.CourseIndex))
            {
                return;
            }
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            Log.Info("dbg学习报告数据:" + BBJson.Serialize(jsonObject),Color.cyan);
            _info = new ReportDataResult(jsonObject);
            if (_info == null)
            {
                _info = new ReportDataResult();
            }

            SetReport(false);
            _isGetData = true;
            ShowReport();
        }

        /// <summary>
        /// Passes the same guard as SendSuccess, then shows the network panel with its children.
        /// _isGetData stays false so the next Show retries.
        /// </summary>
        private void SendFail(int lesson, string code, string msg)
        {
            if (Destroyed || !_view.gameObject.activeSelf || (_courseInfo != null && lesson != _courseInfo.CourseIndex))
            {
                return;
            }
            SendNotification(AppCmd.CLOSE_WAITING_UI);

            Log.Info("用户获取学习报告失败",Color.cyan);
            SetReport(true);
            SetNoWifiEmpty(false);
            _isGetData = false;
        }
        
        /// <summary>
        /// 设置内容高度
        /// </summary>
        private void SetContentHeight()
        {
            // The writing section adds height only in free write style with writing recorded;
            // otherwise a 50-unit margin is added.
            bool isWriting = _babyInfoProxy.WriteStyle == (int)WritingType.Free && _babyInfoProxy.LearningHasWrite;
            bool hasReported = _babyInfoProxy.LearningHasRead;
            //是否存在学习报告
            _reading.ReportObj.SetActive(hasReported);
            _reading.NoReportObj.SetActive(!hasReported);
            
            //跟读高度
            float h;
            if (hasReported)
            {
                // Reading height is 90 plus n cells plus n-1 gaps. Example: 4 words, cell 150,
                // spacing 20 gives 90+600+60=750. With writing, detail is 750+430=1180 and content
                // 1180+340=1520; without it, 800 and 1140.
                h = 90f + _courseInfo.CourseWords.Count * _reading.TheGridLayout.cellSize.y +
                    (_courseInfo.CourseWords.Count - 1) * _reading.TheGridLayout.spacing.y;
                _reading.TheRect.sizeDelta = new Vector2(_reading.TheRect.sizeDelta.x, h);
            }
            else
            {
                // Without read data the reading area uses the fixed no-read height.
                _reading.TheRect.sizeDelta = new Vector2(_reading.TheRect.sizeDelta.x,
                    _noReadH);
                h = _noReadH;
            }

            //设置高度
            h = isWriting ? h+_writeH : h + 50f;
            _view.DetailTran.sizeDelta = new Vector2(_view.DetailTran.sizeDelta.x, h);
            _view.ContentTransform.sizeDelta = new Vector2(_view.ContentTransform.sizeDelta.x, h + _countH);
            _writing.SetContent();
            // Scrolling is enabled only when the content is taller than the window's own rect.
            if (_view.ContentTransform.sizeDelta.y > _view.transform.GetComponent<RectTransform>().rect.height)
            {
                _view.ScrollContent.enabled = true;
            }
            else
            {
                _view.ScrollContent.enabled = false;
            }
        }

        #region 设置报告数据与长宽

        /// <summary>
        /// 设置报告数据
        /// </summary>
        private void SetReportContent()
        {
            //登录
            if (_gameProxy.IsLoginBaby())
            {
                //学习汉字
                int sum = 0;
                // A word counts as learned if it is in the stored learned list or matches any
                // entry of the lesson's word data. Each word counts at most once.
                List<string> words = _commonDataProxy.LearnedWords;
                for (int i = 0; i < _courseInfo.CourseWords.Count; i++)
                {
                    if (words.Contains(_courseInfo.CourseWords[i]))
                        sum++;
                    else
                    {
                        for (int j = 0; j < _courseInfo.WordDatas.Count; j++)
                        {
                            if (_courseInfo.WordDatas[j].word == _courseInfo.CourseWords[i])
                            {
                                sum++;
                                break;
                            }
                        }
                    }
                }

                _view.WordSumText.text = sum.ToString();
                
                //练习次数
                var info = Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME).CharacterUsingInfo.GetCharacterUsingTaskInfo(_courseInfo.CourseIndex);
                Log.Info($"登录==学习报告:{_courseInfo.CourseIndex}===词句运用练习次数：={info.freq}=========新字学习练习次数：{_courseInfo.Data.GetTotalFreq()}",Color.cyan);
                // Shows the lesson's new-character practice total plus the stored word-use task
                // count for the same lesson index.
                _view.ExerciseText.text = (_courseInfo.Data.GetTotalFreq() + info.freq).ToString();
                //跟读次数(有读音资源)
                int readingNum = 0;
                // Read-along count is the number of reply audio entries with a non-empty URL.
                for (int i = 0; i < _info.wordAudio.Length; i++)
                {
                    if (!string.IsNullOrEmpty(_info.wordAudio[i].audioUrl))
                        readingNum++;
                }

                _view.ReadingText.text = readingNum.ToString();
                
                //跟读情况
                _reading.Init(_info,_courseInfo.CourseIndex,_courseInfo.CourseWords);
            }
            //没有登录
            else
            {
                //学习汉字
                int sum = 0;
                int ReadingSum = 0;
                List<string> words = _commonDataProxy.LearnedWords;
                // A guest's count uses only the stored learned list, and read-along counts come
                // from locally stored voice clips.
                for (int i = 0; i < _courseInfo.CourseWords.Count; i++)
                {
                    if (words.Contains(_courseInfo.CourseWords[i]))
                        sum++;

                    if (_stroageKeyProxy.HasBabyVoiceClip(_courseInfo.CourseWords[i]))
                    {
                        ReadingSum++;
                    }
                }

                
                //练习次数
                var info = Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME).CharacterUsingInfo.GetCharacterUsingTaskInfo(_courseInfo.CourseIndex);
                Log.Info($"不登录==学习报告:{_courseInfo.CourseIndex}===词句运用练习次数：={info.freq}=========新字学习练习次数：{_courseInfo.Data.GetTotalFreq()}",Color.cyan);
                _view.ExerciseText.text = (_courseInfo.Data.GetTotalFreq() + info.freq).ToString();
                //值
                _view.WordSumText.text = sum.ToString();
                _view.ReadingText.text = ReadingSum.ToString();
                //跟读情况
                _reading.Init(_courseInfo.CourseIndex,_courseInfo.CourseWords);
            }
            //书写情况
            _writing.Init(_courseInfo.CourseWords);
        }

        /// <summary>
        /// 设置是显示没学习报告，还是Wi-Fi状态
        /// </summary>
        /// <param name="isNoReprot"></param>
        private void SetReport(bool isNoReprot)
        {
            // The activeSelf checks call SetActive only when the state actually changes. True
            // shows the network panel; false shows the report.
            if (isNoReprot)
            {
                if(_view.ReportObj.activeSelf)
                    _view.ReportObj.SetActive(false);

                if (!_view.NoWifiObj.activeSelf)
                    _view.NoWifiObj.SetActive(true);
            }
            else
            {
                if (!_view.ReportObj.activeSelf)
                    _view.ReportObj.SetActive(true);
                
                if(_view.NoWifiObj.activeSelf)
                    _view.NoWifiObj.SetActive(false);
            }
        }


        /// <summary>
        /// 设置Wi-fi情况下的状态
        /// </summary>
        /// <param name="isEmpty">true为网络不好的异常，false为网络断开的异常</param>
        private void SetNoWifiEmpty(bool isEmpty)
        {
            // True hides the panel's children and places it at y 40; false shows them at y 109.
            // Only false is passed in this file.
            for (int i = 0; i < _view.NoWifiObj.transform.childCount; i++)
            {
                if (isEmpty)
                {
                    _view.NoWifiObj.transform.GetChild(i).gameObject.SetActive(false);
                    _view.NoWifiObj.transform.localPosition = new Vector3(-27, 40, 0);
                }
                else
                {
                    _view.NoWifiObj.transform.GetChild(i).gameObject.SetActive(true);
                    _view.NoWifiObj.transform.localPosition = new Vector3(-27, 109, 0);
                }
            }
        }

        #endregion

        #region 是否需要请求学习报告

        /// <summary>
        /// 是否需要重新去请求数据
        /// </summary>
        /// <returns></returns>
        private bool IsNeedData()
        {
            // Fetch again when there is no lesson, when the lesson differs from the last one
            // requested, or when the last fetch did not succeed. Example: lesson 3 fetched,
            // reopened lesson 3 is cached, lesson 5 fetches again.
            if (_courseInfo == null)
                return true;
            
            if (_courseIndex != _courseInfo.CourseIndex)
                return true;
            
            if (!_isGetData)
                return true;
            
            return false;
        }

        #endregion

        #region 关闭应用按钮

        /// <summary>
        /// 加载返回按钮
        /// </summary>
        private async void LoadBackButton()
        {
            // The await is tied to the window's Token. The Destroyed and null checks stop the
            // instantiation if the window went away or the load failed.
            var resMgr = AppCore.Res;

            var loadBackButton = await resMgr.LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token);

            if(Destroyed || loadBackButton == null)
                return;
            
            // The button is parented to the view and registered as a widget, then adapted to the
            // safe area.
            GameObject backBtn = GameObject.Instantiate(loadBackButton.Result, _view.transform);
            _backButton = AddWidget<BackButtonWidget>(backBtn.transform);
            _backButton.SetClickCallBack(OnClickBackButton);

            SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// 返回按钮点击回调
        /// </summary>
        private void OnClickBackButton()
        {
            // Hides the report, then resumes the audio that Show paused.
            HideReport();
            SendNotification(AudioPlayManagerCmds.UNPAUSE_BGM);
            SendNotification(AudioPlayManagerCmds.UNPAUSE_SOUND);
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        /// <summary>
        /// Escape does the same as the back button and returns true in every case.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackButton();
            
            return true;
        }

        #endregion

        #region 分享

        private void ShowShare()
        {
            if (_view.ShareButton != null)
            {
                // Clearing the listeners first keeps repeated SHOW_SHARE notices from stacking
                // several Share callbacks on one click.
                _view.ShareButton_Button.onClick.RemoveAllListeners();
                _view.ShareButton_Button.onClick.AddListener(Share);

                _view.SafeArea.SetActive(true);
                _view.ShareButton.SetActive(true);

                var shareProxy = AppCore.Facade.GetProxy<ShareInformationProxy>(ShareInformationProxy.NAME);

                ShowShareButton();
                SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _view.SafeArea.GetComponent<SafeAreaAdaptiveContainer>());
            }
        }

        private void ShowShareButton()
        {
            // Sets up the share widget for the study-report source; HideReport cancels it.
            _view.ShareButtonWidget.InitButton(LoginSource.学习报告, null, null, null, false);
        }

        private void Share()
        {
            // Asks the share module to share with the study-report source.
            SendNotification(ShareInformationCmds.SHARE_INFORMATION, LoginSource.学习报告);
        }

        #endregion
    }
}
