/*
 * Mediator that loads a selected baby's saved data from the server at login and signals when the
 * three downloads are done. HandleNotices sends login notices down one of two paths. The manual
 * path runs GetBabyGameData, old-data conversion, CheckLoadData, then LoginSuccessGetStorageData.
 * The automatic path runs AutoLoginUpdateBabyGameData onward. Each path sends a game-data-list
 * request and a lesson-task check, and starts the course-task check once the game data answers.
 * Three shared flags record which downloads have finished, and TransitionData acts only when all
 * three are set. A frame-loop timer lets the automatic path send TRANSITIONAL_DATA anyway once the
 * time accumulated without a reset reaches 1.5.
 */
using System.Collections.Generic;
using App.Common;
using static Hotfix.AppCore;
using Babybus.Uno;
using Babybus.Evo.AssetToolkit;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using PureMVC.Interfaces;
using System;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Handlers use the proxy fields set in OnRegistered. Per-login state (the three finish flags,
    /// _isNeedTransitionData and the timer fields) is kept in fields shared by the manual and
    /// automatic paths across asynchronous network callbacks.
    /// </summary>
    public class GetStorageDataBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this mediator's name.
        /// </summary>
        public const string NAME = "GetStorageDataBlock";

        /// <summary>
        /// Storage and network proxies looked up by name in OnRegistered; both login paths reuse
        /// the same instances.
        /// </summary>
        private StroageKeyProxy _keyProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private NetworkStatusProxy _networkStatusProxy;
        private StorageBabyInfoProxy _babyInfoProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StorageGameDataProxy _gameDataProxy;
        private StorageCourseTaskDataProxy _courseTaskDataProxy;
        private StorageLessonTaskDataProxy _lessonTaskDataProxy;
        private StorageGuideDataProxy _guideDataProxy;
        private StorageLearningDataProxy _learningDataProxy;
        private StorageHomelandDataProxy _homelandDataProxy;
        private StorageNewHomelandDataProxy _newHomelandDataProxy;
        private StorageTrainDataProxy _trainDataProxy;
        private StorageExtensionDataProxy _extensionDataProxy;
        private GameProxy _gameProxy;
        private HomelandCommonProxy _hmHomelandCommonProxy;
        private StorageCCoursesDataProxy _cCoursesDataProxy;

        /// <summary>
        /// Completion flags for the game-data, course-task and lesson-task downloads. Both paths
        /// clear them just before sending requests, and callbacks and skipped checks each set their
        /// own. TransitionData and GetDataFinish act only when all three are true.
        /// </summary>
        private bool _isFinishGameData = false;
        private bool _isFinishCourseData = false;
        private bool _isFinishLessonData = false;
        /// <summary>
        /// True after ON_SHOW_PARENT until ON_CLOSE_PARENT or FORCE_LOGOUT. While true,
        /// LoginSuccess and AutoLoginOnGotGameDataList skip RefreshScene, and TransitionData passes
        /// it on to RefreshMapScene.
        /// </summary>
        private bool _isOpenParentCenter = false;

        /// <summary>
        /// Set back to 0 on LOGIN_LOGOUT.
        /// </summary>
        private int _reGetCount=0;//请求自动登录数据次数
        
        public GetStorageDataBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Each name here has one branch in HandleNotices, except ON_CLOSE_PARENT and FORCE_LOGOUT,
        /// which share a branch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
            list.Add(NativeLoginManagerCmds.GET_BABY_GAME_DATA);
            list.Add(NativeLoginManagerCmds.AUTO_LOGIN_GET_BABY_GAME_DATA);
            list.Add(NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA);
            list.Add(NativeLoginManagerCmds.COMPLETE_CONVERT_OLD_DATA);
            list.Add(NativeLoginManagerCmds.START_CHECK_TIME);
            list.Add(NativeLoginManagerCmds.RESET_CHECK_TIME);
            list.Add(NativeLoginManagerCmds.START_TRANSITION_DATA);
            list.Add(AppCmd.ON_SHOW_PARENT);
            list.Add(AppCmd.ON_CLOSE_PARENT);
            list.Add(AppCmd.FORCE_LOGOUT);
            list.Add(AppCmd.LOGIN_LOGOUT);
            
            return list;
        }

        /// <summary>
        /// Dispatches by notice name through an if-else chain. START_CHECK_TIME starts the fallback
        /// frame loop and RESET_CHECK_TIME restarts its count. START_TRANSITION_DATA runs the
        /// fallback at once, without waiting for the count.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == NativeLoginManagerCmds.COMPLETE_CONVERT_OLD_DATA)
            {
                //转换数据完成发送get_data
                CheckLoadData();
            }
            else if (name == NativeLoginManagerCmds.GET_BABY_GAME_DATA)
            {
                GetBabyGameData();
            }
            else if (name == NativeLoginManagerCmds.AUTO_LOGIN_UPDATE_BABY_GAME_DATA)
            {//硬版本自动登录的逻辑与动态切换要求的不一致，增加枚举处理自动IF
                // Automatic path: goes straight to choosing data types and sending requests,
                // without the UpdateCurrentUserData call or the new-user branch of
                // GetBabyGameData.
                AutoLoginUpdateBabyGameData();
            }
            else if (name == NativeLoginManagerCmds.AUTO_LOGIN_GET_BABY_GAME_DATA)
            {
                //自动登录转换数据完成发送get_data
                AutoLoginLoadGameData();
            }else if(name == AppCmd.ON_SHOW_PARENT){
                _isOpenParentCenter = true;
            }else if(name==AppCmd.ON_CLOSE_PARENT || name == AppCmd.FORCE_LOGOUT){
                _isOpenParentCenter = false;
            }else if(name == AppCmd.LOGIN_LOGOUT){
                _reGetCount = 0;
            }else if(name==NativeLoginManagerCmds.START_CHECK_TIME){
                //开始倒计时
                _timeHandler = SGlobal.UndeadScene.Time.AddFrameLoop(SGlobal.UndeadScene, CheckHasGetData, true);
            }
            else if(name == NativeLoginManagerCmds.RESET_CHECK_TIME){
                //重置倒计时
                ResetCheckTime();
            }
            else if(name == NativeLoginManagerCmds.START_TRANSITION_DATA){
                //开始自动转换数据
                AutoLoginTransitionData();
            }
        }

        /// <summary>
        /// Returns null: this mediator registers no proxies of its own and looks up shared ones by
        /// name in OnRegistered instead.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// Returns null, so this mediator registers no command types.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Caches the proxies by NAME once, at registration. PlayDataProxy, NativeLoginProxy,
        /// ArCardCommonProxy and SharjahEventProxy are instead looked up by string name at each
        /// use.
        /// </summary>
        protected override void OnRegistered()
        {
            _keyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
            _courseTaskDataProxy = AppCore.Facade.GetProxy<StorageCourseTaskDataProxy>(StorageCourseTaskDataProxy.NAME);
            _lessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
            _guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME);
            _learningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME);
            _homelandDataProxy = AppCore.Facade.GetProxy<StorageHomelandDataProxy>(StorageHomelandDataProxy.NAME);
            _newHomelandDataProxy = AppCore.Facade.GetProxy<StorageNewHomelandDataProxy>(StorageNewHomelandDataProxy.NAME);
            _trainDataProxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>(StorageTrainDataProxy.NAME);
            _extensionDataProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>(StorageExtensionDataProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _hmHomelandCommonProxy = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME);
            _cCoursesDataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            
        }
        /// <summary>
        /// Decides whether the manual path waits for all three downloads through GetDataFinish
        /// before LoginSuccess. Both entry methods compute it from the selected baby: it is true
        /// when CurrentCheckPoint &gt; CompareLessonID, when CurrentLessonID is 0, or when
        /// TransitionState is 1. For example, checkpoint 8 against compare 5 gives true. The
        /// non-new manual branch then sets it to true regardless.
        /// </summary>
        private bool _isNeedTransitionData = false;//是否需要转换过旧数据


        /// <summary>
        /// Reached on AUTO_LOGIN_GET_BABY_GAME_DATA. It only rebinds the storage proxies to the
        /// current user with cached data (isNew false) and sends no request.
        /// </summary>
        private void AutoLoginLoadGameData()
        {
            //先获取旧的数据，ID
            UpdateCurrentUserData(false, true);//获取update hash之后update一下数据的uid 转换数据时使用
        }
        /// <summary>
        /// Starts the manual login. It copies each data type's server hash from the selected baby
        /// into its proxy, sets every proxy's serverCheckpoint to the baby's CurrentLessonID,
        /// rebinds the proxies to the user, then branches on IsNewUser.
        /// </summary>
        private void GetBabyGameData()
        {
            BabyInfo curBaby = _gameProxy.GetSelectedBaby();
            
            // Each storage proxy gets the hash for its own EHashType; the course and lesson task
            // proxies get no hash here, only a serverCheckpoint.
            _commonDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Common));
            
            _learningDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.VocabularyAndCalendar));
            
            _guideDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Guide));
            
            _gameDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Game));
            
            _homelandDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Homeland));
            
            _newHomelandDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.NewHomeland));
            
            _trainDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.TrainStation));
            
            _extensionDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.ExtensionCodeAdrGoogle));
            
            _cCoursesDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.CCourses));
            // Chained assignment: all eleven proxies get the same value, the baby's
            // CurrentLessonID.
            _commonDataProxy.serverCheckpoint = _gameDataProxy.serverCheckpoint = _courseTaskDataProxy.serverCheckpoint =
                _lessonTaskDataProxy.serverCheckpoint = _guideDataProxy.serverCheckpoint = _learningDataProxy.serverCheckpoint =
                    _homelandDataProxy.serverCheckpoint = _newHomelandDataProxy.serverCheckpoint =
                        _trainDataProxy.serverCheckpoint = _extensionDataProxy.serverCheckpoint =
                            _cCoursesDataProxy.serverCheckpoint = curBaby.CurrentLessonID;

            // Runs after the hashes and serverCheckpoint are set. When IsNewUser is true, the
            // proxies are rebound as new.
            UpdateCurrentUserData(_gameProxy.IsNewUser, true);
            
            _isNeedTransitionData =
                (curBaby.CurrentCheckPoint > curBaby.CompareLessonID ||
                 curBaby.CurrentLessonID == 0 || _extensionDataProxy.TransitionState == 1);
            Log.Info("获取用户数据，是否新用户: " + _gameProxy.IsNewUser.ToString()+" _isNeedTransitionData: "+_isNeedTransitionData.ToString(),Color.green);

            // New user: guest learning days and today's learned time move onto the account, and
            // word scores and voices are cleared. The local baby record is deleted and play and
            // homeland data are cleared. Login then completes at once, with no download.
            if (_gameProxy.IsNewUser)
            {
                _keyProxy.UserLearningDays = _keyProxy.TouristLearningDays.DayCount;
                _keyProxy.SaveTourisLearningDays(true);
                _keyProxy.ClearWordReadScore();
                _keyProxy.ClearWordBabyVoice();
                
                _keyProxy.TodayLearnedTime.GuestTodayLearnedTimeToUser(curBaby.BabyID);
                _keyProxy.SaveTodayLearnedTime();
                
                _babyInfoProxy.Delete(_babyInfoProxy.BabyId);
                
                AppCore.Facade.GetProxy<PlayDataProxy>("PlayDataProxy").ClearData(true);
                _hmHomelandCommonProxy.HomelandClearData(true);
                // TRANSITIONAL_DATA with true is sent here directly, because this branch never
                // reaches TransitionData.
                SendNotification(AppCmd.TRANSITIONAL_DATA, true);

                AppCore.Facade.GetProxy<NativeLoginProxy>("NativeLoginProxy")?.CheckNewUserLearningSet();
                // With hasData true, LoginSuccess sends the force-send-data notice and restarts
                // the daily download.
                LoginSuccess(true, true);
            }
            else
            {
                // Forcing true makes OnGotGameDataList and OnGotGameDataFail wait in GetDataFinish
                // for the course and lesson downloads instead of calling LoginSuccess directly.
                _isNeedTransitionData = true;
            
                _gameProxy.ClearCache();
                AppCore.Facade.GetProxy<PlayDataProxy>("PlayDataProxy").ClearData(false);
                _hmHomelandCommonProxy.HomelandClearData(false);
                // Passes the baby ID to the old-version conversion together with
                // COMPLETE_CONVERT_OLD_DATA. That is the notice HandleNotices answers with
                // CheckLoadData, which sends the downloads.
                SendNotification(AppCmd.CORVERT_OLD_VERSION_DATA, curBaby.BabyID.ToString(), NativeLoginManagerCmds.COMPLETE_CONVERT_OLD_DATA);
            }
        }

        /// <summary>
        /// Rebinds every storage proxy to the current user, passing isNew and isLoadCache through
        /// unchanged. isNew is also passed to HomelandClearData.
        /// </summary>
        private void UpdateCurrentUserData(bool isNew, bool isLoadCache)
        {
            _commonDataProxy.UpdateUserId(isNew, isLoadCache);

            _gameDataProxy.UpdateUserId(isNew, isLoadCache);

            _courseTaskDataProxy.UpdateUserId(isNew, isLoadCache);

            _lessonTaskDataProxy.UpdateUserId(isNew, isLoadCache);

            _guideDataProxy.UpdateUserId(isNew, isLoadCache);

            _learningDataProxy.UpdateUserId(isNew, isLoadCache);

            _homelandDataProxy.UpdateUserId(isNew, isLoadCache);

            _newHomelandDataProxy.UpdateUserId(isNew, isLoadCache);

            _trainDataProxy.UpdateUserId(isNew, isLoadCache);

            _extensionDataProxy.UpdateUserId(isNew, isLoadCache);
            
            _hmHomelandCommonProxy.HomelandClearData(isNew);

            _cCoursesDataProxy.UpdateUserId(isNew, isLoadCache);

            // Chained assignment sets all eleven localCheckpoint values to
            // _commonDataProxy.CurrentLessonId. The value is read after every UpdateUserId call,
            // so it reflects the common proxy's state for this user.
            _commonDataProxy.localCheckpoint = _gameDataProxy.localCheckpoint = _courseTaskDataProxy.localCheckpoint = _lessonTaskDataProxy.localCheckpoint =
            _guideDataProxy.localCheckpoint = _learningDataProxy.localCheckpoint = _homelandDataProxy.localCheckpoint =
            _newHomelandDataProxy.localCheckpoint = _trainDataProxy.localCheckpoint = _extensionDataProxy.localCheckpoint =
                _cCoursesDataProxy.localCheckpoint = _commonDataProxy.CurrentLessonId;
        }
       
        /// <summary>
        /// Builds the comma-separated type list for the manual request. EHashType.Common always
        /// comes first, and each other type is appended only if its proxy's CanDownloadData returns
        /// true, in the fixed order of the checks below. For example, if only the guide and train
        /// proxies can download, the list is the integer values of Common, Guide and TrainStation
        /// joined by commas.
        /// </summary>
        private void CheckLoadData()
        {
            // Logs each proxy's debug string just before the CanDownloadData checks read the same
            // proxies.
            Log.Info("------获取get_data检查-------" + "\ncommonData:" + _commonDataProxy.GetDebugString()
                                                   + "\ngameData:" + _gameDataProxy.GetDebugString()
                                                   + "\nlearningData:" + _learningDataProxy.GetDebugString()
                                                   + "\nguideData:" + _guideDataProxy.GetDebugString()
                                                   + "\nhomelandData:" + _homelandDataProxy.GetDebugString()
                                                   + "\nnewHomelandData:" + _newHomelandDataProxy.GetDebugString()
                                                   + "\ntrainData:" + _trainDataProxy.GetDebugString()
                                                   + "\nextensionData:" + _extensionDataProxy.GetDebugString()+ "\ncCoursesDataProxy:" + _cCoursesDataProxy.GetDebugString()
                                            ,Color.cyan);

            // Common data is requested unconditionally. Course and lesson task data never enter
            // this list because they have separate requests.
            string typeStr = ((int) EHashType.Common).ToString();

            if (_learningDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.VocabularyAndCalendar).ToString();
            }

            if (_guideDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.Guide).ToString();
            }

            if (_gameDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.Game).ToString();
            }

            if (_homelandDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.Homeland).ToString();
            }

            if (_newHomelandDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int)EHashType.NewHomeland).ToString();
            }

            if (_trainDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.TrainStation).ToString();
            }

            if (_extensionDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.ExtensionCodeAdrGoogle).ToString();
            }

            if (_cCoursesDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.CCourses).ToString();
            }

            LoginSuccessGetStorageData(typeStr);
        }

        /// <summary>
        /// The flags are cleared before the requests go out, as on the automatic path, so each
        /// login waits for its own three requests.
        /// </summary>
        private void LoginSuccessGetStorageData(string typeStr)
        {
            // Reports the start of the game-data request under the manual label; OnGotGameDataList
            // or OnGotGameDataFail sends the matching finish report.
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest("GameData/GetBabyGameDataList", "手动登录");
            
            _isFinishGameData = false;
            _isFinishCourseData = false;
            _isFinishLessonData = false;

            GetGameDataRequest request = new GetGameDataRequest();
            // The manual path uses _babyInfoProxy.BabyId here, while the automatic path uses
            // _gameProxy.ChooseBabyId.
            request.babyID = _babyInfoProxy.BabyId.ToString();
            request.getDataTypeStr = typeStr;

            // The request is asynchronous. The lesson check below goes out without waiting, while
            // the course check only starts from one of this request's two callbacks.
            _networkMessageProxy.SendGameMessage(request, OnGotGameDataList, OnGotGameDataFail);

            // CourseDataUpdatedDate is used as the server change time for the lesson task data.
            CheckUpdateLessonData(_babyInfoProxy.Info.CourseDataUpdatedDate);
        }

        /// <summary>
        /// Failure path of the manual game-data request: local data stays, but the checkpoint and
        /// compare lesson values come from the selected baby. The lesson ID only moves forward:
        /// baby 20 against local 18 sets 20, while 15 against 18 leaves 18.
        /// </summary>
        private void OnGotGameDataFail(string code, string msg)
        {
            msg = "OnGotGameDataFail+" + code + "+" + msg;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("GameData/GetBabyGameDataList", "失败", msg);
            
            BabyInfo curBaby = _gameProxy.GetSelectedBaby();
            _commonDataProxy.SetOldCurrentCheckpoint(curBaby.CurrentCheckPoint);
            _commonDataProxy.SetCompareLessonId(curBaby.CompareLessonID, true);
            if (curBaby.CurrentLessonID > _commonDataProxy.CurrentLessonId)
            {
                _commonDataProxy.SetLessonId(curBaby.CurrentLessonID, true);
            }
            // The game-data flag is set after the course check, so a course check that finishes
            // at once does not complete the login before this handler does it below.
            CheckUpdateCourseData(_babyInfoProxy.Info.CourseDataUpdatedDate);
            _isFinishGameData = true;
            // Called with isGetData false. If all three flags are already set, it sends
            // TRANSITIONAL_DATA false and skips any offline-login map refresh.
            TransitionData(false,false);
            // On failure CheckSkipCourse always runs; on success it runs only when the response
            // has no common data.
            _commonDataProxy.CheckSkipCourse(false);
            
            //课程任务，转换数据完成才进入游戏
            if (_isNeedTransitionData){
                // GetDataFinish reaches LoginSuccess only if the course and lesson flags are also
                // set; otherwise the last of their callbacks completes the login.
                GetDataFinish(false);
                return;
            }

            // With hasData false, LoginSuccess sends no data-check notice and does not restart the
            // daily download.
            LoginSuccess(false, false);
        }

        /// <summary>
        /// Success path of the manual request. It applies common data, or adds a default sprite
        /// when none came back, and routes each returned entry to its proxy by HashType. It then
        /// refreshes derived game state and starts the course check.
        /// </summary>
        private void OnGotGameDataList(BBJsonObject jsonObject)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest("GameData/GetBabyGameDataList", "成功", "");
            BabyGameDataResult result = new BabyGameDataResult(jsonObject);

            // Null-conditional: a missing gameCommonData and a missing commonData both take the
            // default branch.
            if (result.gameCommonData?.commonData != null)
            {
                _commonDataProxy.UpdateData(result.gameCommonData.commonData, result.gameCommonData.hashValue);
            }
            else
            {
                _commonDataProxy.AddDefaultSprite();
                _commonDataProxy.CheckSkipCourse(false);
            }

            // A null or empty gameDataList skips the loop, because the lifted comparison null > 0
            // is false.
            if (result.gameDataList?.Length > 0)
            {
                for (int i = 0; i < result.gameDataList.Length; i++)
                {
                    // Entries whose HashType matches no case, including Common, are ignored.
                    switch (result.gameDataList[i].HashType)
                    {
                        case (int) EHashType.VocabularyAndCalendar:
                            _learningDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.Guide:
                            _guideDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.Game:
                            _gameDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.Homeland:
                            _homelandDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int)EHashType.NewHomeland:
                            _newHomelandDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.TrainStation:
                            _trainDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.ExtensionCodeAdrGoogle:
                            _extensionDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int)EHashType.CCourses:
                            _cCoursesDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                    }
                }

              
            }

            // These run after every entry has been applied. InitEyeProtection and ResetArCardData
            // are called only on the manual path.
            _gameProxy.RefreshFlowerNotEnouthGuide();
            _gameProxy.RefreshBuildingData();
            _gameProxy.RefreshUnlockToolDatas(true);
            _gameProxy.InitEyeProtection();

            AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy").ResetArCardData();

            // Set after the course check, as in OnGotGameDataFail, so the login completes once.
            CheckUpdateCourseData(_babyInfoProxy.Info.CourseDataUpdatedDate);
            _isFinishGameData = true;
            // TransitionData forwards isGetData true with TRANSITIONAL_DATA and needs it for the
            // offline-login map refresh.
            TransitionData(false, true);

            //课程任务，转换数据完成才进入游戏
            if (_isNeedTransitionData)
            {
                GetDataFinish(false);
                return;
            }

            LoginSuccess(false, true);
        }

        /// <summary>
        /// Completes a manual login only when all three flags are true. When _isNeedTransitionData
        /// is true it is called from each manual completion point, so whichever download finishes
        /// last calls LoginSuccess, with hasData true.
        /// </summary>
        private void GetDataFinish(bool isNewUser)
        {
            Log.Info("登录获取数据完成 _isFinishGameData " + _isFinishGameData.ToString() + " _isFinishCourseData " + _isFinishCourseData.ToString() + " _isFinishLessonData " + _isFinishLessonData.ToString());

            if (_isFinishGameData && _isFinishCourseData && _isFinishLessonData)
            {
                LoginSuccess(isNewUser, true);
            }
        }
    

        /// <summary>
        /// With hasData, it first sends the force-send notice for new users or CHECK_SEND_GAME_DATA
        /// otherwise. It then closes the waiting UI, announces LOGIN_SUCCESS, and refreshes the
        /// scene unless the parent center is open. With hasData, restarting the daily download
        /// comes last.
        /// </summary>
        private void LoginSuccess(bool isNewUser,bool hasData)
        {
            if(hasData){
                SendNotification(isNewUser ? "nativeloginmanagercmds_force_send_data" : NativeLoginManagerCmds.CHECK_SEND_GAME_DATA);
            }
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            SendNotification(AppCmd.LOGIN_SUCCESS);
            
            //判断当前是否是后台登录，避免重复刷新场景
            if (_isOpenParentCenter == false)
            {
                _gameProxy.RefreshScene();
            }
            if(hasData){
                SendNotification(SilenceDownloadCmds.RESTART_DAILY_DOWNLOAD);
            }
        }

        //检查游戏任务
        private void CheckUpdateCourseData(int updateTime)
        {
            // Course task data is requested only when common data has lesson ID 0, a learn
            // checkpoint above compareLessonID, or TransitionState 1. Otherwise the flag is set at
            // once and CHECK_SEND_COURSE_DATA is sent.
            if (_commonDataProxy.CommonData.currentLessonID == 0 || _commonDataProxy.CommonData.currentLearnCheckpoint > _commonDataProxy.CommonData.compareLessonID
                                                                 || _extensionDataProxy.TransitionState == 1)
            {
                // updateTime is the baby's CourseDataUpdatedDate; it is stored only when the
                // condition above holds.
                _courseTaskDataProxy.serverChangeTime = updateTime;

                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info("++++++UpdateCourseData检查++++++++" + "\ncourseDataInfo:" + _courseTaskDataProxy.GetDebugString() + "\n", Color.cyan);
                }

                // Downloads when the server time is newer or when both times are 0. Server 7
                // against local 5 downloads; 5 and 5 skips; 0 and 0 downloads; 0 and 5 skips.
                if (_courseTaskDataProxy.serverChangeTime > _courseTaskDataProxy.LocalChangeTime || (_courseTaskDataProxy.serverChangeTime == 0 && _courseTaskDataProxy.LocalChangeTime ==
                        0))
                {
                    GetCourseDataRequest request = new GetCourseDataRequest();
                    // The start report uses only request.Path, so it can be sent before babyID is
                    // assigned.
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest(request.Path, "手动登录");
                    request.babyID = _babyInfoProxy.BabyId;

                    _networkMessageProxy.SendGameMessage(request, (bBJsonObject) =>
                    {
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest(request.Path, "成功", "");
                        // A null response still counts as finished, so a missing body does not
                        // hold up the three-flag wait.
                        if (bBJsonObject != null)
                        {
                            _courseTaskDataProxy.UpdateCourseTaskDataList(new CourseTaskDataResult(bBJsonObject));
                        }

                        //标记完成
                        _isFinishCourseData = true;
                        // Each completion calls TransitionData, which proceeds only if this flag
                        // was the last of the three.
                        TransitionData(false, true);
                        //课程任务，转换数据完成才进入游戏
                        if (_isNeedTransitionData)
                        {
                            GetDataFinish(false);
                        }

                        return;
                    }, (code, msg) =>
                    {
                        // Failure also counts as finished, but isGetData false makes
                        // TransitionData skip the offline map refresh.
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest(request.Path, "失败", "OnGotCourseDataFail+" + code + "+" + msg);
                        //标记完成
                        _isFinishCourseData = true;
                        TransitionData(false, false);
                        //课程任务，转换数据完成才进入游戏
                        if (_isNeedTransitionData)
                        {
                            GetDataFinish(false);
                        }
                        return;
                    });
                }
                else
                {
                    //标记完成
                    _isFinishCourseData = true;
                    TransitionData(false, true);
                    
                    if (_isNeedTransitionData){
                        GetDataFinish(false);
                    }
                    // Only the no-download branches send CHECK_SEND_COURSE_DATA.
                    SendNotification(NativeLoginManagerCmds.CHECK_SEND_COURSE_DATA);
                }
            }
            else
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info("dev 不用转换数据时不去获得旧版课程任务数据", Color.cyan);
                }

                //标记完成
                _isFinishCourseData = true;
                TransitionData(false, true);
                if(_isNeedTransitionData){
                    GetDataFinish(false);
                }
                SendNotification(NativeLoginManagerCmds.CHECK_SEND_COURSE_DATA);
            }
        }

        //检查课程任务
        private void CheckUpdateLessonData(int updateTime)
        {
            // Set unconditionally before the CanDownloadData check. Unlike the course check there
            // is no lesson-ID condition, so the decision rests on the lesson proxy alone.
            _lessonTaskDataProxy.serverChangeTime = updateTime;

            if (Sys.Info.IsDebugBuild)
            {
                Log.Info("++++++UpdateLessonData检查++++++++" + "\nlessonTaskData:" + _lessonTaskDataProxy.GetDebugString() + "\n", Color.cyan);
            }

            if (_lessonTaskDataProxy.CanDownloadData())
            {
                GetLessonDataRequest request = new GetLessonDataRequest();
                request.babyID = _babyInfoProxy.BabyId;
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest(request.Path, "手动登录");
                _networkMessageProxy.SendGameMessage(request, (bBJsonObject) =>
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest(request.Path, "成功", "");
                    // A null response still completes the lesson flag, as in the course check.
                    if (bBJsonObject != null)
                    {
                        _lessonTaskDataProxy.UpdateLessonTaskDataList(new LessonTaskDataResult(bBJsonObject));
                    }

                    //标记完成
                    _isFinishLessonData = true;
                    TransitionData(false, true);
                    //课程任务，转换数据完成才进入游戏
                    if (_isNeedTransitionData)
                    {
                        GetDataFinish(false);
                    }
                    
                    return;
                }, (code, msg) =>
                {
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginFinishRequest(request.Path, "失败", "OnGotLessonDataFail+" + code + "+" + msg);
                    //标记完成
                    _isFinishLessonData = true;
                    // Failure completes the flag with isGetData false.
                    TransitionData(false, false);
                    //课程任务，转换数据完成才进入游戏
                    if (_isNeedTransitionData)
                    {
                        GetDataFinish(false);
                    }

                    return;
                });
            }
            else
            {
                //标记完成
                _isFinishLessonData = true;
                TransitionData(false, true);
                //课程任务，转换数据完成才进入游戏
                if (_isNeedTransitionData)
                {
                    GetDataFinish(false);
                }
                // CHECK_SEND_LESSON_DATA is sent only when no download was needed.
                SendNotification(NativeLoginManagerCmds.CHECK_SEND_LESSON_DATA);
            }
        }
        
        /// <summary>
        /// Entry to the automatic path: the same hash and serverCheckpoint setup as
        /// GetBabyGameData, but without rebinding proxies to the user, new-user handling or
        /// old-data conversion.
        /// </summary>
        private void AutoLoginUpdateBabyGameData(){
            BabyInfo curBaby = _gameProxy.GetSelectedBaby();

            _commonDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Common));

            _learningDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.VocabularyAndCalendar));

            _guideDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Guide));

            _gameDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Game));

            _homelandDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.Homeland));

            _newHomelandDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.NewHomeland));

            _trainDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.TrainStation));

            _extensionDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.ExtensionCodeAdrGoogle));

            _cCoursesDataProxy.UpdateHash(curBaby.GetDataHash((int)EHashType.CCourses));
            
            // The same eleven proxies as the manual chain in a different order; all receive
            // CurrentLessonID.
            _commonDataProxy.serverCheckpoint = _gameDataProxy.serverCheckpoint = _learningDataProxy.serverCheckpoint = _guideDataProxy.serverCheckpoint =
                    _trainDataProxy.serverCheckpoint = _extensionDataProxy.serverCheckpoint = _courseTaskDataProxy.serverCheckpoint =
                        _lessonTaskDataProxy.serverCheckpoint = _newHomelandDataProxy.serverCheckpoint = _homelandDataProxy.serverCheckpoint = _cCoursesDataProxy.serverCheckpoint = curBaby.CurrentLessonID;
            
            // Computed and logged here, but the automatic callbacks complete through
            // TransitionData rather than GetDataFinish.
            _isNeedTransitionData =
                (curBaby.CurrentCheckPoint > curBaby.CompareLessonID ||
                 curBaby.CurrentLessonID == 0 || _extensionDataProxy.TransitionState == 1);
            
            Log.Info("自动登录获取用户数据， _isNeedTransitionData: "+_isNeedTransitionData.ToString(),Color.green);
            
            AutoLoginCheckLoadData();
        }

        /// <summary>
        /// Same rule as CheckLoadData: Common first, then each type whose proxy can download, in
        /// the same order.
        /// </summary>
        private void AutoLoginCheckLoadData()
        {
            Log.Info("bblog ------自动登录获取get_data检查-------" + "\ncommonData:" + _commonDataProxy.GetDebugString()
                                                   + "\ngameData:" + _gameDataProxy.GetDebugString()
                                                   + "\nlearningData:" + _learningDataProxy.GetDebugString()
                                                   + "\nguideData:" + _guideDataProxy.GetDebugString()
                                                   + "\nhomelandData:" + _homelandDataProxy.GetDebugString()
                                                   + "\nnewHomelandData:" + _newHomelandDataProxy.GetDebugString()
                                                   + "\ntrainData:" + _trainDataProxy.GetDebugString()
                                                   + "\nextensionData:" + _extensionDataProxy.GetDebugString() + "\ncCoursesDataProxy:" + _cCoursesDataProxy.GetDebugString()
                                            ,Color.cyan);

            string typeStr = ((int) EHashType.Common).ToString();

            if (_learningDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.VocabularyAndCalendar).ToString();
            }

            if (_guideDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.Guide).ToString();
            }

            if (_gameDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.Game).ToString();
            }

            if (_homelandDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.Homeland).ToString();
            }

            if (_newHomelandDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int)EHashType.NewHomeland).ToString();
            }

            if (_trainDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.TrainStation).ToString();
            }

            if (_extensionDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.ExtensionCodeAdrGoogle).ToString();
            }
            
            if (_cCoursesDataProxy.CanDownloadData())
            {
                typeStr += "," + ((int) EHashType.CCourses).ToString();
            }

            AutoLoginSuccessGetStorageData(typeStr);
        }

        /// <summary>
        /// Automatic counterpart of LoginSuccessGetStorageData. It labels the report as automatic,
        /// clears the three flags, sends the game-data request for _gameProxy.ChooseBabyId, and
        /// starts the lesson check at once.
        /// </summary>
        private void AutoLoginSuccessGetStorageData(string typeStr)
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest("GameData/GetBabyGameDataList", "自动登录");
            
            _isFinishGameData = false;
            _isFinishCourseData = false;
            _isFinishLessonData = false;

            GetGameDataRequest request = new GetGameDataRequest();
            request.babyID = _gameProxy.ChooseBabyId.ToString();
            request.getDataTypeStr = typeStr;

            _networkMessageProxy.SendGameMessage(request, AutoLoginOnGotGameDataList, AutoLoginGotGameDataFail);
            
            AutoLoginCheckUpdateLessonData(_babyInfoProxy.Info.CourseDataUpdatedDate);
        }

        /// <summary>
        /// Automatic failure. It resets the fallback count so the timer waits another 1.5 from this
        /// response, then runs the course check before marking game data done. No LoginSuccess is
        /// sent on the automatic path.
        /// </summary>
        private void AutoLoginGotGameDataFail(string code, string msg)
        {
            ResetCheckTime();

            msg = "AutoLoginGotGameDataFail+" + code + "+" + msg;
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendAutoLoginFinishRequest("GameData/GetBabyGameDataList", "失败", msg);
            
            AutoLoginCheckUpdateCourseData(_babyInfoProxy.Info.CourseDataUpdatedDate);
            _isFinishGameData = true;
            TransitionData(true,false);
        }

        /// <summary>
        /// Automatic success: applies the response as the manual handler does, then announces
        /// AUTO_LOGIN_SUCCESS and restarts the daily download. It refreshes the scene only if the
        /// lesson ID changed.
        /// </summary>
        private void AutoLoginOnGotGameDataList(BBJsonObject jsonObject)
        {
            ResetCheckTime();
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendAutoLoginFinishRequest("GameData/GetBabyGameDataList", "成功", "");
            // When loginState is not 登录成功, the response is discarded. The course check and the
            // game flag still run, so TransitionData can still complete, with isGetData true.
            if (_gameProxy.loginState != LoginState.登录成功)
            {
                AutoLoginCheckUpdateCourseData(_babyInfoProxy.Info.CourseDataUpdatedDate);
                _isFinishGameData = true;
                TransitionData(true,true);
                return;
            }
            
            // Captured before the update for comparison. 10 before and 12 after triggers
            // RefreshScene when the parent center is closed; 10 and 10 does not.
            int _oldLessonId = _commonDataProxy.CurrentLessonId;

            BabyGameDataResult result = new BabyGameDataResult(jsonObject);

            if (result.gameCommonData?.commonData != null)
            {
                _commonDataProxy.UpdateData(result.gameCommonData.commonData, result.gameCommonData.hashValue);
            }
            else
            {
                // Unlike the manual handler, CheckSkipCourse is not called when common data is
                // missing.
                _commonDataProxy.AddDefaultSprite();
            }
           
            if (result.gameDataList?.Length > 0)
            {
                for (int i = 0; i < result.gameDataList.Length; i++)
                {
                    switch (result.gameDataList[i].HashType)
                    {
                        case (int) EHashType.VocabularyAndCalendar:
                            _learningDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.Guide:
                            _guideDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.Game:
                            _gameDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.Homeland:
                            _homelandDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int)EHashType.NewHomeland:
                            _newHomelandDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.TrainStation:
                            _trainDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int) EHashType.ExtensionCodeAdrGoogle:
                            _extensionDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                        case (int)EHashType.CCourses:
                            _cCoursesDataProxy.UpdateData(result.gameDataList[i]);
                            break;
                    }
                }
                
            }

            _gameProxy.RefreshFlowerNotEnouthGuide();
            _gameProxy.RefreshBuildingData();
            _gameProxy.RefreshUnlockToolDatas(true);
            
            // Runs after the common data update because its condition reads CommonData.
            AutoLoginCheckUpdateCourseData(_babyInfoProxy.Info.CourseDataUpdatedDate);
            _isFinishGameData = true;
            TransitionData(true,true);
            
            // Sent right after TransitionData, whether or not the course and lesson downloads have
            // finished.
            SendNotification(NativeLoginManagerCmds.AUTO_LOGIN_SUCCESS);
            SendNotification(SilenceDownloadCmds.RESTART_DAILY_DOWNLOAD);
            if (_oldLessonId != _commonDataProxy.CurrentLessonId && _isOpenParentCenter == false)
            {
                _gameProxy.RefreshScene();
            }
           
        }
        //检查游戏任务
        private void AutoLoginCheckUpdateCourseData(int updateTime)
        {
            // Same condition and time comparison as CheckUpdateCourseData. The callbacks here
            // differ: they reset the fallback count, use the automatic finish report, and never
            // call GetDataFinish.
            if (_commonDataProxy.CommonData.currentLessonID == 0 || _commonDataProxy.CommonData.currentLearnCheckpoint > _commonDataProxy.CommonData.compareLessonID
                                                                 || _extensionDataProxy.TransitionState == 1)
            {
                _courseTaskDataProxy.serverChangeTime = updateTime;

                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info("bblog ++++++自动登录UpdateCourseData检查++++++++" + "\ncourseDataInfo:" + _courseTaskDataProxy.GetDebugString() + "\n", Color.cyan);
                }

                if (_courseTaskDataProxy.serverChangeTime > _courseTaskDataProxy.LocalChangeTime || (_courseTaskDataProxy.serverChangeTime == 0 && _courseTaskDataProxy.LocalChangeTime ==
                        0))
                {
                    // The path is written out as a string here, while the manual course check
                    // reads request.Path.
                    String path = "GameData/GetCourseDataList";
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest(path, "自动登录");
                    GetCourseDataRequest request = new GetCourseDataRequest();
                    request.babyID = _babyInfoProxy.BabyId;

                    _networkMessageProxy.SendGameMessage(request, (bBJsonObject) =>
                    {
                        ResetCheckTime();
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendAutoLoginFinishRequest(path, "成功", "");
                        // Returning here leaves _isFinishCourseData false, so TransitionData
                        // cannot pass. AutoLoginTransitionData, run by the fallback timer or
                        // START_TRANSITION_DATA, still sends TRANSITIONAL_DATA.
                        if (_gameProxy.loginState != LoginState.登录成功)
                        {
                            return;
                        }
                        
                        if (bBJsonObject != null)
                        {
                            _courseTaskDataProxy.UpdateCourseTaskDataList(new CourseTaskDataResult(bBJsonObject));
                        }

                        //标记完成
                        _isFinishCourseData = true;
                        TransitionData(true,true);
                        return;
                    }, (code, msg) =>
                    {
                        // Failure also resets the count, then completes the flag with isGetData
                        // false.
                        ResetCheckTime();
                        AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendAutoLoginFinishRequest(path, "失败", "AutoLoginGetCourseDataFail+" + code + "+" + msg);
                        //标记完成
                        _isFinishCourseData = true;
                        TransitionData(true,false);
                        return;
                    });
                }
                else
                {
                    //标记完成
                    _isFinishCourseData = true;
                    TransitionData(true,true);
                    SendNotification(NativeLoginManagerCmds.CHECK_SEND_COURSE_DATA);
                }
            }
            else
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info("dev 不用转换数据时不去获得旧版课程任务数据", Color.cyan);
                }

                //标记完成
                _isFinishCourseData = true;
                TransitionData(true,true);
                SendNotification(NativeLoginManagerCmds.CHECK_SEND_COURSE_DATA);
            }
        }

        //检查课程任务
        private void AutoLoginCheckUpdateLessonData(int updateTime)
        {
            // Mirrors CheckUpdateLessonData for the automatic path, adding the count reset and the
            // login-state check, and without GetDataFinish.
            _lessonTaskDataProxy.serverChangeTime = updateTime;

            if (Sys.Info.IsDebugBuild)
            {
                Log.Info("bblog ++++++自动登录UpdateLessonData检查++++++++" + "\nlessonTaskData:" + _lessonTaskDataProxy.GetDebugString() + "\n", Color.cyan);
            }

            if (_lessonTaskDataProxy.CanDownloadData())
            {
                GetLessonDataRequest request = new GetLessonDataRequest();
                request.babyID = _babyInfoProxy.BabyId;
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendLoginStartRequest(request.Path, "自动登录");
                _networkMessageProxy.SendGameMessage(request, (bBJsonObject) =>
                {
                    ResetCheckTime();
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendAutoLoginFinishRequest(request.Path, "成功", "");
                    // As in the course callback, an early return here leaves the lesson flag
                    // unset.
                    if (_gameProxy.loginState != LoginState.登录成功)
                    {
                        return;
                    }
                    
                    if (bBJsonObject != null)
                    {
                        _lessonTaskDataProxy.UpdateLessonTaskDataList(new LessonTaskDataResult(bBJsonObject));
                    }

                    //标记完成
                    _isFinishLessonData = true;
                    TransitionData(true,true);
                    return;
                }, (code, msg) =>
                {
                    ResetCheckTime();
                    AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy")?.SendAutoLoginFinishRequest(request.Path, "失败", "AutoLoginGetCourseDataFail+" + code + "+" + msg);
                    //标记完成
                    _isFinishLessonData = true;
                    TransitionData(true,false);
                    return;
                });
            }
            else
            {
                //标记完成
                _isFinishLessonData = true;
                TransitionData(true,true);
                SendNotification(NativeLoginManagerCmds.CHECK_SEND_LESSON_DATA);
            }
        }

        /// <summary>
        /// Shared end point of both logins; returns until all three flags are set. It then stops
        /// the fallback timer and sends TRANSITIONAL_DATA with isGetData. If the offlineToLogin
        /// temp flag is set, it clears the flag and refreshes the map when the current lesson ID is
        /// above the saved offlineLessonId.
        /// </summary>
        private void TransitionData(bool isAuto,bool isGetData){
            if (!_isFinishGameData || !_isFinishCourseData || !_isFinishLessonData)
            {
                return;
            }
            Log.Info(isAuto ? "dev，用户自动登录更新数据，转换拆字表版本数据" : "dev，用户手动登录更新数据，转换拆字表版本数据",Color.red);
            // Sets _isTransition, so a later fallback call to AutoLoginTransitionData returns
            // without sending TRANSITIONAL_DATA.
            RemoveCheckTime();
            
            SendNotification(AppCmd.TRANSITIONAL_DATA,isGetData);
            
            //课程任务，转换数据完成才进入游戏
            bool offlineToLogin = XPI.TempData.GetBool(this._gameProxy.KeyProxy.offlineToLogin, false);
            Log.Info("bblog 是否离线登录的：" + offlineToLogin+" 是否获取到数据 "+isGetData, Color.red);
            if (!offlineToLogin)
            {
                return;
            }
            
            // Cleared before the isGetData check, so a failed download still clears the flag, and
            // that flag then triggers no refresh later.
            XPI.TempData.SetBool(this._gameProxy.KeyProxy.offlineToLogin, false, false);
            if(!isGetData){
                return;
            }
            
            int oldlessonid = XPI.TempData.GetInt( this._gameProxy.KeyProxy.offlineLessonId, 0);
            Log.Info("bblog 新的课程号：" + _commonDataProxy.CurrentLessonId+" 旧的课程号："+oldlessonid, Color.red);
            // Refreshes only on a strict increase: saved 12 and current 14 refreshes, while 12 and
            // 12, or 12 and 11, do not. A missing saved value reads as 0.
            if (_commonDataProxy.CurrentLessonId <= oldlessonid)
            {
                return;
            }
            
            // The parent-center flag is passed through to RefreshMapScene.
            _gameProxy.RefreshMapScene(_isOpenParentCenter);
        }

        /// <summary>
        /// Time accumulated by CheckHasGetData since the last reset; callbacks on the automatic
        /// path set it back to 0.
        /// </summary>
        private float _checkTimer;
        /// <summary>
        /// Frame-loop handle from START_CHECK_TIME, which RemoveCheckTime uses to stop the loop.
        /// </summary>
        private ITimeHandler _timeHandler;
        /// <summary>
        /// Set by RemoveCheckTime; once true, AutoLoginTransitionData returns without acting.
        /// </summary>
        private bool _isTransition = false;
        /// <summary>
        /// Restarts the 1.5 wait without stopping the loop.
        /// </summary>
        private void ResetCheckTime(){
            _checkTimer = 0;
        }

        /// <summary>
        /// Frame-loop callback: adds t on each call and acts once the sum reaches 1.5. With t of
        /// 0.5, the third call reaches 1.5 and runs AutoLoginTransitionData, which removes the
        /// loop.
        /// </summary>
        private void CheckHasGetData(float t){
            
            _checkTimer += t;
            if(_checkTimer < 1.5f){
                return;
            }
            AutoLoginTransitionData();
        }

        /// <summary>
        /// Sets _isTransition before removing the loop, so the flag takes effect even when no loop
        /// was started.
        /// </summary>
        private void RemoveCheckTime(){
            _isTransition = true;
            if(_timeHandler != null){
                SGlobal.UndeadScene.Time.Remove(_timeHandler);
            }
        }

        /// <summary>
        /// Sends TRANSITIONAL_DATA false without server data. Once this method or TransitionData
        /// has run, later calls return early.
        /// </summary>
        private void AutoLoginTransitionData(){
            Log.Info($"dev，用户自动登录不获取服务端，转换拆字表版本数据，是否转换过{_isTransition}",Color.red);
            if(_isTransition){
                return;
            }
            RemoveCheckTime();
            SendNotification(AppCmd.TRANSITIONAL_DATA, false);
        }
    }
}
