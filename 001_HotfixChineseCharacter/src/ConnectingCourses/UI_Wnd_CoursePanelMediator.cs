/*
 * Drives the connecting-courses panel: it builds one course item per row of the
 * ConnectingCoursesData sheet, scrolls to the lesson the player should see, and reacts to the
 * facade notifications listed in ListenNotices. OnInitData fetches the proxies that OnInitWidget
 * and the rest rely on. OnInitWidget reads the remote preschool config and starts InitPanel.
 * InitPanel fills the list, registers the award block, loads the back button and then broadcasts
 * that the scene is ready. Lesson progress is read from the storage proxy, while flags such as
 * isEnterCourse and isPlayingAward on the courses proxy gate clicks and the guide.
 */
#region # using *.*
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Cheat;
using static XPI.Res;
using Res = XPI.Res;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using Babybus.Evo.ScreenAdapter;
using App.Main;
using Babybus.Uno;
#endregion

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_CoursePanelMediator : ViewMediator
    {
        #region # 内置类型
        #endregion

        #region # 公开成员
        public const string NAME = "UI_Wnd_CoursePanelMediator";
        /// <summary>
        /// One widget per created course item, in sheet order, so index i holds lesson i + 1; it is
        /// null until InitTable runs.
        /// </summary>
        public List<CourseItemsWidget>   _items;
        #endregion

        #region # 私有成员
        private readonly UI_Wnd_CoursePanelView _view;

        private StorageCCoursesDataProxy _dataProxy;
        private ConnectingCoursesProxy _proxy;
        private NativeProtocolProxy _protocolProxy;
        private GameProxy _gameProxy;
        private ICheatGroup _iCheatGroup;
        /// <summary>
        /// Address opened by the courseware button; it is filled by GetWordCardConfig and left
        /// unused when empty.
        /// </summary>
        private string _link;
        /// <summary>
        /// Normalized vertical scroll position recorded once the list is built, used as the
        /// baseline for deciding whether the user has scrolled.
        /// </summary>
        private float _previousPos;  
        protected BackButtonWidget _backButton;
        #endregion

        #region # Main
        /// <summary> 构造方法</summary>
        public UI_Wnd_CoursePanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CoursePanelView;
            
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "appcmd_back",
                ConnectingCoursesCmds.BUY_VIP_SUC,
                ConnectingCoursesCmds.CLOSE_VIP_VIEW,
                ConnectingCoursesCmds.HIDE_COURSE_PANEL,
                ConnectingCoursesCmds.SHOW_COURSE_PANEL,
                ConnectingCoursesCmds.GOTO_LEARN,
                AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED,
                ConnectingCoursesCmds.SHOW_GUIDE,
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // The back command is listened for but deliberately does nothing here; leaving is
                // done through the back button widget.
                case "appcmd_back":
                    break;
                case ConnectingCoursesCmds.BUY_VIP_SUC:
                // These are the success and close callbacks passed to the VIP window in
                // ClickDownloadWordbook, so the click guide is offered again after that window
                // finishes.
                case ConnectingCoursesCmds.CLOSE_VIP_VIEW:
                    SendNotification(ConnectingCoursesCmds.SHOW_GUIDE);
                    break;
                case ConnectingCoursesCmds.HIDE_COURSE_PANEL:
                    _view.gameObject.SetActive(false);
                    break;
                case ConnectingCoursesCmds.SHOW_COURSE_PANEL:
                    _view.gameObject.SetActive(true);
                    break;
                case ConnectingCoursesCmds.GOTO_LEARN:
                    GotoLearn();
                    break;
                case AwardEncouragementCmds.AWARD_ENCAOURAGEMENT_CLOSED:
                    CloseAwardEncouragement();
                    break;
                case ConnectingCoursesCmds.SHOW_GUIDE:
                    ShowGuide().Forget();
                    break;
                    
            }
        }
        #endregion

        #region # 实现接口
        public override void OnInitData()
        {
            _dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            _proxy = AppCore.Facade.GetProxy<ConnectingCoursesProxy>(ConnectingCoursesProxy.NAME);
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
        }

        public override void OnInitWidget()
        {
            SendNotification("audioplaymanagercmds_play_bgm", "connectingcourses.seg/audio/bgm/bgmyxxj001.ogg", BgmAudioType.MapScene);
            // The flag is cleared again in OnClickBackButton when the panel is left.
            _gameProxy.isFromConnectCourse = true;
            GetWordCardConfig();
            InitPanel().Forget();
            _view.Kejian_Button.onClick.AddListener(ClickDownloadWordbook);
            _view.Content.HandleApplicationPauseEvent(OnApplicationPause);
        }
        
        public void OnApplicationPause(object obj)
        {
            // Refreshes only when the flag passed in is false, and not while a course is being
            // entered, so lesson states follow any progress made while away.
            if (!(bool)obj)
            {
                if (_proxy.isEnterCourse) 
                {
                    return;
                }
                
                if (_items.Count > 0)
                {
                    UpdateLessonStatus();
                    
                    // Items are rebuilt with their 1-based lesson number, matching how
                    // CreateCourselist numbered them.
                    for (int i = 0; i < _items.Count; i++)
                    {
                        if (_items[i] != null)
                        {
                            InitCourseItemWidge(_items[i], i + 1);
                        }
                    }
                }
            }
        }
        
        protected override void OnRegistered()
        {
            // Cheats exist only in debug builds and the editor; OnRemoved tears them down under
            // the same condition.
            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                _iCheatGroup = Cheat.GetGroup("幼小课奖励");
                _iCheatGroup.AddCheats(
                    Entry.Button("碎片奖励", () =>
                    {
                        // The 4 second delays are linked to the award panel, so DOTween kills the
                        // pending call if that panel is destroyed first.
                        DOVirtual.DelayedCall(4, () =>
                        {
                            SendNotification("ccoursesawardcmds_set_fragment_pos", _items[0].transform.position);
                        }).SetLink(_view.AwardPanel);
                    }),
                    Entry.Button("物品奖励", () =>
                    {
                        DOVirtual.DelayedCall(4, () =>
                        {
                            _proxy.isTest = true;
                            SendNotification("ccoursesawardcmds_show_award_card");
                        }).SetLink(_view.AwardPanel);
                    }),
                    Entry.Button("当前课解锁", () =>
                    {
                        var dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
                        dataProxy.FinishLesson(dataProxy.CurrentlessonID);
                    }),
                    Entry.Button("从部首环节开始", () =>
                    {
                        _proxy.isCheatStroke = true;
                    }),
                    Entry.Button("通关到21关", () =>
                    {
                        var dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
                        // Finishes lessons 1 to 20 and advances the current id each time, so the
                        // last pass (i = 20) leaves the current lesson at 21.
                        for (int i = 1; i < 21; i++)
                        {
                            dataProxy.FinishLesson(i);
                            dataProxy.ChangeLessonId(i + 1);
                        }
                        dataProxy.SetAddReward("海洋球");
                        dataProxy.SetAddReward("滑板车");
                        dataProxy.SetAddFragment(6);
                        
                    })
                );
            }
        }
        #endregion
        
        #region # 自定义成员
        private async UniTaskVoid InitPanel()
        {
            // The ready event is sent only after the list, award block and back button are all in
            // place.
            await InitTable();
            AppCore.Caster.Send("ConnectingCoursesScene.Ready");
        }

        private async UniTask InitTable()
        {
            _items = new List<CourseItemsWidget>();
            // Runs before the items are created, so their states already reflect a lesson that can
            // be unlocked.
            UpdateLessonStatus();
            await CreateCourselist().SuppressCancellationThrow();
            // Registered after the list exists; the award cheat above reads _items[0] for its
            // position.
            RegisterBlock<CcoursesAwardBlock>(_view);

            //创建返回按钮
            await LoadBackButton();
            _previousPos = _view.ScrollTran_ScrollRect.verticalNormalizedPosition;
            
        }

        private async UniTask CreateCourselist()
        {
            var sheet = Finder.GetSheet<ConnectingCoursesData>();
            // The content height and the first scroll are set before the prefab loads, so the
            // scroll offset is already in place when items appear.
            SetContentLenth(sheet.RowCount);
            //根据完成进度，跳转至目标课程界面
            ScrollToItem( _gameProxy.curEntryCourseId != 0 && _dataProxy.GetCourseFinish(_dataProxy.CurrentlessonID) && !_dataProxy.AwardFragment ? _gameProxy.curEntryCourseId : _dataProxy.CurrentlessonID);
            GameObject courseitem = null;
            var tuple = await AppCore.Res.LoadAsync<GameObject>("connectingcourses.seg/prefab/table/courseitems.prefab", Token, ReleasePolicy.Scene).AsUniTask().SuppressCancellationThrow();
            var isFail = tuple.Item1 == true;
            var handle = tuple.Item2;
            var n = sheet.RowCount;
            // If the load failed or was cancelled, the loop creates nothing and the panel stays
            // empty. Each created item's Button is appended to the proxy's shared courseItems
            // list.
            for (int i = 0; i < n; i++)
            {
                if (!isFail && handle != null && handle.Result != null)
                {
                    courseitem = UnityEngine.Object.Instantiate(handle.Result, _view.Content.transform);
                    int itemIndex = i+1;
                    InitCourseitem(courseitem.transform, itemIndex);
                    _proxy.courseItems.Add(courseitem.transform.GetComponent<Button>());
                }
            }
        }

        private void ScrollValueChanged(Vector2 arg0)
        {
            float currentVerticalPos = _view.ScrollTran_ScrollRect.verticalNormalizedPosition;
            // The guide is hidden once the list has moved more than 0.03 of its normalized range
            // from the recorded baseline.
            if (Mathf.Abs(_previousPos - currentVerticalPos) > 0.03f)
            {
                SendNotification("appcmd_hide_click_guide");
            }
        }

        private void InitCourseitem(Transform courseitem, int index)
        {
            if (courseitem.gameObject == null)
            {
                return;
            }
            var item = AddWidget<CourseItemsWidget>(courseitem.transform);
            _items.Add(item);
            InitCourseItemWidge(item, index);
        }

        /// <summary>
        /// Used both for first creation and for the refresh on resume, so a widget can be
        /// initialised more than once.
        /// </summary>
        private void InitCourseItemWidge(CourseItemsWidget courseItemsWidget, int index)
        {
            var state = InitCourseitemState(index);
            courseItemsWidget.Init(index, state);
        }

        private void UpdateLessonStatus()
        {
            // Looks at the lesson after the current one. Only current ids 1 to 21 qualify, since
            // the next id must lie between 2 and 22.
            int currentLessonId = _dataProxy.CurrentlessonID + 1;
            if (currentLessonId > 1 && currentLessonId < 23)
            {
                TryUnlockNextLesson(currentLessonId);
            }
        }

        private void TryUnlockNextLesson(int lessonId)
        {
            // Advances only when storage reports state 1 for that lesson. For example, current
            // lesson 5 with lesson 6 in state 1 makes 6 current.
            if (_dataProxy.GetCourseState(lessonId) == 1)
            {
                _dataProxy.ChangeLessonId(lessonId);
            }
        }

        private async UniTask ShowGuide()
        {
            // Needs more than two items, a current lesson that has an item, and a lesson whose
            // guided step is not yet finished.
            if (_items.Count > 2 
                && _dataProxy.CurrentlessonID <= _items.Count
                && !_proxy.GetCourseFinishStep(_dataProxy.CurrentlessonID))
            {
                // The guide is also skipped while an award plays, after the user has scrolled, if
                // awaiting ShowAsync for the guide window gives true, or if the mediator was
                // destroyed during that await.
                if (!_proxy.isPlayingAward
                    && !(Mathf.Abs(_previousPos - _view.ScrollTran_ScrollRect.verticalNormalizedPosition) > 0.03f)
                    && !(await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow()) && !Destroyed)
                {
                    var pos = _items[_dataProxy.CurrentlessonID - 1].transform.position;
                    AppCore.Facade.SendNotification("appcmd_show_click_guide",
                        pos + new Vector3(249f * ((float)Screen.width / Screen.height), 0, 0));
                    // From now on, scrolling away from the baseline hides the guide again through
                    // ScrollValueChanged.
                    _view.ScrollTran_ScrollRect.onValueChanged.AddListener(ScrollValueChanged);
                    // The VIP window sits above the list, so the guide is hidden at once rather
                    // than shown over it.
                    if (AppCore.UI.IsShowing(UIs.WndVipWindow))
                    {
                        AppCore.Facade.SendNotification("appcmd_hide_click_guide");
                    }
                }
            }
        }

        /// <summary>
        /// Maps a lesson to a widget state: 3 done, 2 in progress, 0 not reached. With current
        /// lesson 4 unfinished, lessons 1 to 3 give 3, lesson 4 gives 2 and lessons 5 and up give
        /// 0.
        /// </summary>
        private int InitCourseitemState(int lessonID)
        {
            var courseState = 0;
            //已经完成
            if (lessonID < _dataProxy.CurrentlessonID ||
                (lessonID == _dataProxy.CurrentlessonID && _dataProxy.GetCourseFinish(lessonID)))
            {
                courseState = 3;
            }
            //正在进行
            else if (lessonID == _dataProxy.CurrentlessonID)
            {
                courseState = 2;
            }
            return courseState;
        }
        
        private void SetContentLenth(int numItems)
        {
            float p_prefebHeigth = 153;//item高度
            int p_raw = 26; //行间距
            if (numItems <= 0) return;
            // Each row takes 153 height plus 26 spacing, so 22 rows give 22 * 179 = 3938. With
            // zero or negative rows the height is left unchanged.
            float height = numItems * p_prefebHeigth + numItems * p_raw ;
            _view.Content_RectTransform.SetHeight(height);
        }

        public void ScrollToItem(int itemIndex)
        {
            // Items 1 and 2 are visible without scrolling, so the content is left where it is.
            if (itemIndex < 3)
            {
                XPI.Log.Info("无效的条目索引", Color.red);
                return;
            }
            // Clamped at 19 so the list does not scroll past its end; any index above that scrolls
            // as if it were 19.
            if (itemIndex > 19)
            {
                itemIndex = 19;
            }
            // 计算条目在ScrollRect中的位置
            float scrollPosition = (itemIndex-2) * 179;
            _view.Content_RectTransform.anchoredPosition =new Vector2(_view.Content_RectTransform.anchoredPosition.x,scrollPosition);
        }

        private void GotoLearn()
        {
            ScrollToItem(_dataProxy.CurrentlessonID);
            // Guards the index because the items may not exist yet, or there may be fewer of them
            // than lessons.
            if ((_dataProxy.CurrentlessonID - 1) < _items.Count)
            {
                _items[_dataProxy.CurrentlessonID - 1].GotoLearnEnter();
            }
        }

        async UniTask LoadBackButton()
        {
            var tuple = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token, ReleasePolicy.Scene);
            // The mediator may be removed while the prefab loads, so nothing is created after
            // that.
            if (Destroyed) 
                return;
            if (tuple == null)
                return;

            // 实例化底部容器
            var backButton = UnityEngine.Object.Instantiate(tuple.Result, _view.transform);
            _backButton = AddWidget<BackButtonWidget>(backButton.transform);
            _backButton.BindTVButton();
            _backButton.SetClickCallBack(OnClickBackButton);
            _backButton.SetButtonInteractable(true);
            // The button is handed to the screen adapter so it stays inside the device safe area.
            SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
        }

        private void OnClickBackButton()
        {
            // Back requests are ignored while a scene switch is running or a course is being
            // entered, to avoid a second transition.
            if (Scene.HasSession || _proxy.isEnterCourse)
            {
                Log.Info("当前场景跳转未结束,忽略Back请求");
                return;
            }
            // Disabled first, so repeated taps cannot open the map twice.
            _backButton.SetButtonInteractable(false);
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            gameProxy.isFromConnectCourse = false;
            var trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            trainingProxy.ReSetReviewType();
            SendNotification("appcmd_open_map");
        }

        private void ClickDownloadWordbook()
        {
            if (_proxy.isEnterCourse)
            {
                return;
            }
            XPI.Log.Info("点击课件",Color.cyan);
            // Voices are stopped and the click is reported before the VIP check, so blocked clicks
            // are recorded too.
            Audio.Voice.StopAll(false, true);
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSchoolClick(SharjahEventProxy.SchoolClickModule.下载教案);
            // Non-VIP users are sent to the VIP window only when the remote vipSwitch is on; the
            // guide is hidden so it does not sit over that window.
            if (!_proxy.IsVip()  && _proxy.isVipSwitch)
            {
                AppCore.Facade.SendNotification("appcmd_hide_click_guide");
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.幼小衔接, ConnectingCoursesCmds.BUY_VIP_SUC, ConnectingCoursesCmds.CLOSE_VIP_VIEW);
                return;
            }
            if (!string.IsNullOrEmpty(_link))
            {
                _protocolProxy.OpenProtocol(_link);
                
            }
        }

        private void GetWordCardConfig()
        {
            // The editor gets a default link first, which the remote config overrides when
            // present.
            if (Application.isEditor)
            {
                _link = "demoapp://util/openWebView";
            }
            var global = _protocolProxy.GetGlobalConfig("preschoolConfig");
            try
            {
                if (global != null)
                {
                    var dicData = BBJson.Deserialize(global.AsString()); 
                    if (dicData != null && dicData.IsDictionary)
                    {
                        var dic = dicData.AsDictionary();
                        // Keys are read in order, so the link may already be set when a later key
                        // fails; any exception is only logged and the defaults stay.
                        _link = dic["courseLink"].AsString();
                        string activityTime = dic["activityTime"].AsString();
                        if (!string.IsNullOrEmpty(activityTime))
                        {
                            _view.TitleText_TextMeshProUGUI.text = activityTime;
                        }
                        if (dic.ContainsKey("vipSwitch"))
                        { 
                            // vipSwitch is optional, and only the value 1 turns it on.
                            _proxy.isVipSwitch = dic["vipSwitch"].AsInt() == 1;
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
        }
        
        private async UniTaskVoid CloseAwardEncouragement()
        {
            // The flags are cleared before OnClickBackButton, whose guard would otherwise ignore
            // the request while isEnterCourse is still set.
            _proxy.isEnterCourse = false;
            _proxy.isPlayingAward = false;
            if (AppCore.UI.IsShowing(UIs.WndPlayerInfo))
            {
                AppCore.UI.Close(UIs.WndPlayerInfo);
            }
            if (!Destroyed)
            {
                OnClickBackButton();
            }
        }

        #endregion

        protected override void OnRemoved()
        {
            // Removes every scroll listener, including the guide listener that ShowGuide may have
            // added.
            if(_view.ScrollTran != null)
                _view.ScrollTran_ScrollRect.onValueChanged.RemoveAllListeners();

            if (Sys.Info.IsDebugBuild || Sys.Info.IsEditor)
            {
                _iCheatGroup.Clear();
                Cheat.RemoveGroup(_iCheatGroup);
            }
            // Undoes the subscriptions made in OnInitWidget, so callbacks do not reach a removed
            // mediator.
            _view.Kejian_Button.onClick.RemoveListener(ClickDownloadWordbook);
            _view.Content.UnHandleApplicationPauseEvent(OnApplicationPause);
        }
        
        #region # 内置函数
        #endregion
    }
}
