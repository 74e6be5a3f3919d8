/*
 * Re-downloads the selected baby's user data from the server, loads it into the storage proxies,
 * and then tells the UI whether that worked. GetBabyInfo is the only public entry point. Its
 * success callback stores the baby info, starts the heartbeat, and hands each storage proxy its
 * server hash and checkpoint. It then builds a list of data types and launches three branches at
 * once: the game-data request, the course-task check and the lesson-task check. Each branch sets
 * its own completion flag and calls UpdateSuccess, which acts only once all three flags are true.
 * Any failed request closes the waiting UI and shows an error tip with the code.
 */
using System;
using static Hotfix.AppCore;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class ForceUpdateUserDataTransition
    {
        /// <summary>
        /// Each proxy is looked up by its string name once, when the instance is created, and the
        /// same reference is reused for every request this instance makes.
        /// </summary>
        private NetworkMessageProxy _networkMessageProxy = Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy");
        private GameProxy _gameProxy = Facade.GetProxy<GameProxy>("GameProxy");
        private StorageBabyInfoProxy _babyInfoProxy = Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
        private StorageCommonDataProxy _commonDataProxy = Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
        private StorageGameDataProxy _gameDataProxy = Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
        private StorageCourseTaskDataProxy _courseTaskDataProxy = Facade.GetProxy<StorageCourseTaskDataProxy>("StorageCourseTaskDataProxy");
        private StorageLessonTaskDataProxy _lessonTaskDataProxy = Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy");
        private StorageGuideDataProxy _guideDataProxy = Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
        private StorageLearningDataProxy _learningDataProxy = Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
        private StorageHomelandDataProxy _homelandDataProxy = Facade.GetProxy<StorageHomelandDataProxy>("StorageHomelandDataProxy");
        private StorageNewHomelandDataProxy _newHomelandDataProxy = Facade.GetProxy<StorageNewHomelandDataProxy>("StorageNewHomelandDataProxy");
        private StorageTrainDataProxy _trainDataProxy = Facade.GetProxy<StorageTrainDataProxy>("StorageTrainDataProxy");
        private StorageExtensionDataProxy _extensionDataProxy = Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy");
        private StorageCCoursesDataProxy _cCoursesDataProxy = Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy");
        /// <summary>
        /// These three completion flags, one per branch, are cleared together in
        /// LoginSuccessGetStorageData and read together in UpdateSuccess.
        /// </summary>
        private bool _isFinishGameData;
        private bool _isFinishCourseData;
        private bool _isFinishLessonData;

        /// <summary>
        /// No flag is cleared here. If one branch fails, its flag stays false, so UpdateSuccess
        /// cannot complete this round even if the other branches succeed later.
        /// </summary>
        private void UpdateFail(string code)
        {
            Facade.SendNotification("appcmd_close_waiting_ui");
            Facade.SendNotification("appcmd_show_message_tip", "", "获取数据失败\r\n错误码：" + code);
        }

        /// <summary>
        /// Each of the three branches calls this method, so it runs up to three times per round and
        /// does nothing until the last flag is set. For example, if the course check finishes
        /// first, the flags read false, true, false, and the method only logs.
        /// </summary>
        private async void UpdateSuccess()
        {
            Log.Info("登录获取数据完成 _isFinishGameData " + _isFinishGameData + " _isFinishCourseData "+_isFinishCourseData
                     + " _isFinishLessonData "+_isFinishLessonData);
            if (_isFinishGameData && _isFinishCourseData && _isFinishLessonData)
            {
                // The transition notification goes out before the waiting UI closes.
                // SuppressCancellationThrow makes a cancelled delay return instead of throwing out
                // of this async void method, so the closing and success-tip steps still run.
                Facade.SendNotification($"appcmd_force_transition_data");
                await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                Facade.SendNotification("appcmd_close_waiting_ui");
                Facade.SendNotification("appcmd_show_message_tip", "appcmd_check_force_transition_data_success",
                    "成功获取数据\r\n可返回关卡继续学习", "appcmd_check_force_transition_data_success", true, "继续学习");
                //通知皇家的刷新按钮恢复点击状态
                Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendClickRefreshButton();
            }
        }
        
        /// <summary>
        /// game_get_baby_info获取宝宝数据
        /// </summary>
        public void GetBabyInfo()
        {
            // The request is sent with no fields set. The result arrives through one of the two
            // callbacks, and nothing waits on it here.
            BabyInfoRequest babyInfoRequest = new BabyInfoRequest();
            _networkMessageProxy.SendGameMessage(babyInfoRequest, OnGotBabyInfo, GotBabyFail);
        }
        private void GotBabyFail(string code, string msg)
        {
            // Failure here ends the chain: no game data is requested and no completion flag is
            // touched.
            Log.Error("bblog 强制更新 获取宝宝数据失败 code: "+code+" - "+msg);
            UpdateFail(code);
        }
        private void OnGotBabyInfo(BBJsonObject jsonObject)
        {
            // The selected baby is fetched only after the parsed result is handed to the game
            // proxy. That baby's ID, server time, hashes and lesson ID drive every later step.
            BabyInfoResult babyInfoResult = new BabyInfoResult(jsonObject);
            _gameProxy.SetBabyInfo(babyInfoResult);
            BabyInfo babyInfo = _gameProxy.GetSelectedBaby();
            _babyInfoProxy.RefreshBabyInfo(babyInfo);
            // The server time is cast to int before it is passed on.
            ChineseCharacterUtility.UpdateDiffTimeStamp((int)babyInfo.ServerTime);
            _gameProxy.InitRestTime(true);
            _gameProxy.SetNeedTrafficVerify();
            _gameProxy.InitEyeProtection();
            //如果网络已连接，发送BabyGameHeartBeat
            Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").StartHeatBeat(babyInfo.BabyID);
            // The online flag is set before the game-data stage starts, so it is already set even
            // if a later request fails.
            _gameProxy.isOnline = true;
            // The chain continues synchronously into the hash and checkpoint setup.
            GetBabyGameData(babyInfo);
        }
        
        /// <summary>
        /// game_get_baby_game_data获取游戏数据
        /// </summary>
        /// <param name="info"></param>
        private void GetBabyGameData(BabyInfo info)
        {
            // Each storage proxy gets the hash stored under its own EHashType key. The course and
            // lesson task proxies get no hash here, because their checks use a change time
            // instead.
            _commonDataProxy.UpdateHash(info.GetDataHash((int)EHashType.Common));
            _learningDataProxy.UpdateHash(info.GetDataHash((int)EHashType.VocabularyAndCalendar));
            _guideDataProxy.UpdateHash(info.GetDataHash((int)EHashType.Guide));
            _gameDataProxy.UpdateHash(info.GetDataHash((int)EHashType.Game));
            _homelandDataProxy.UpdateHash(info.GetDataHash((int)EHashType.Homeland));
            _newHomelandDataProxy.UpdateHash(info.GetDataHash((int)EHashType.NewHomeland));
            _trainDataProxy.UpdateHash(info.GetDataHash((int)EHashType.TrainStation));
            _extensionDataProxy.UpdateHash(info.GetDataHash((int)EHashType.ExtensionCodeAdrGoogle));
            _cCoursesDataProxy.UpdateHash(info.GetDataHash((int) EHashType.CCourses));
            // This chained assignment gives all eleven proxies, including the course and lesson
            // task proxies, the same serverCheckpoint value: the baby's CurrentLessonID.
            _commonDataProxy.serverCheckpoint = _gameDataProxy.serverCheckpoint = _learningDataProxy.serverCheckpoint = _guideDataProxy.serverCheckpoint = _trainDataProxy.serverCheckpoint = _extensionDataProxy.serverCheckpoint =
                _homelandDataProxy.serverCheckpoint = _newHomelandDataProxy.serverCheckpoint = _courseTaskDataProxy.serverCheckpoint = _lessonTaskDataProxy.serverCheckpoint = _cCoursesDataProxy.serverCheckpoint = info.CurrentLessonID;
            CheckLoadData();
        }
        
        /// <summary>
        /// 检查是否需要更新excel数据
        /// </summary>
        private void CheckLoadData()
        {
            Log.Info("------获取get_data检查-------\ncommonData:"+_commonDataProxy.GetDebugString()
                               +"\ngameData:"+_gameDataProxy.GetDebugString()
                               +"\nlearningData:"+_learningDataProxy.GetDebugString()
                               +"\nguideData:"+_guideDataProxy.GetDebugString()
                               +"\nhomelandData:"+_homelandDataProxy.GetDebugString()
                               +"\nnewHomelandData:"+_newHomelandDataProxy.GetDebugString()
                               +"\ntrainData:"+_trainDataProxy.GetDebugString()
                               +"\nextensionData:"+_extensionDataProxy.GetDebugString()
                               +"\ncCoursesDataProxy:" + _cCoursesDataProxy.GetDebugString(), Color.cyan);
            // The list always starts with "6", and codes are added in this fixed order, not in
            // numeric order. If only guide and train can download, the result is "6,2,8"; if every
            // proxy can, it is "6,1,2,3,4,7,8,5,11". The common-data proxy is not checked here;
            // its data comes back through gameCommonData in OnGotGameDataList.
            string typeStr = "6";
            if (_learningDataProxy.CanDownloadData())
            {
                typeStr += ",1";
            }
            if (_guideDataProxy.CanDownloadData())
            {
                typeStr += ",2";
            }
            if (_gameDataProxy.CanDownloadData())
            {
                typeStr += ",3";
            }
            if (_homelandDataProxy.CanDownloadData())
            {
                typeStr += ",4";
            }
            if (_newHomelandDataProxy.CanDownloadData())
            {
                typeStr += ",7";
            }
            if (_trainDataProxy.CanDownloadData())
            {
                typeStr += ",8";
            }
            if (_extensionDataProxy.CanDownloadData())
            {
                typeStr += ",5";
            }
            if (_cCoursesDataProxy.CanDownloadData())
            {
                typeStr += ",11";
            }
            // The comma-separated list becomes getDataTypeStr on the game-data request.
            LoginSuccessGetStorageData(typeStr);
        }
        
        /// <summary>
        /// get_baby_game_data 获取存储数据（不通用于老账号过度数据因为此时没有汉字学习数据）
        /// </summary>
        /// <param name="typeStr"></param>
        private void LoginSuccessGetStorageData(string typeStr)
        {
            // The flags must be reset before any request goes out, because the course and lesson
            // checks below can set their flags and call UpdateSuccess synchronously, within this
            // same call.
            _isFinishGameData = false;
            _isFinishCourseData = false;
            _isFinishLessonData = false;
            GetGameDataRequest getGameDataRequest = new GetGameDataRequest();
            // BabyId is converted to a string for this request, while the course and lesson
            // requests assign it directly.
            getGameDataRequest.babyID = _babyInfoProxy.BabyId.ToString(); 
            getGameDataRequest.getDataTypeStr = typeStr;
            // The waiting UI opened here is closed either by UpdateSuccess after all three
            // branches finish or by UpdateFail.
            Facade.SendNotification("appcmd_open_waiting_ui", "请稍候...", true);
            // The game-data request is asynchronous. The two checks after it may finish
            // immediately or start their own requests, so the three branches can complete in any
            // order.
            _networkMessageProxy.SendGameMessage(getGameDataRequest, OnGotGameDataList, OnGotGameDataFail);
            // The course check and the lesson check are both given CourseDataUpdatedDate as their
            // server change time.
            CheckUpdateCourseData(_babyInfoProxy.Info.CourseDataUpdatedDate);   //CourseTask
            CheckUpdateLessonData(_babyInfoProxy.Info.CourseDataUpdatedDate);   //LessonTask
        }
        private void OnGotGameDataFail(string code, string msg)
        {
            Log.Error("bblog 强制刷新获取游戏失败：OnGotGameDataFail+"+code+"+"+msg);
            UpdateFail(code);
        }
        //通过game_get_baby_game_data登录接口获取存储数据
        private void OnGotGameDataList(BBJsonObject jsonObject)
        {
            BabyGameDataResult babyGameDataResult = new BabyGameDataResult(jsonObject);
            // Common data is read apart from the typed list. If gameCommonData or its commonData
            // is null, the proxy gets a default sprite instead of an update.
            if (babyGameDataResult.gameCommonData?.commonData != null)
            {
                _commonDataProxy.UpdateData(babyGameDataResult.gameCommonData.commonData,babyGameDataResult.gameCommonData.hashValue);
            } else 
            {
                _commonDataProxy.AddDefaultSprite();
            }
            // A null list makes the comparison false, so a null list and an empty list are both
            // skipped.
            if (babyGameDataResult.gameDataList?.Length > 0)
            {
                for (var i = 0; i < babyGameDataResult.gameDataList.Length; i++)
                {
                    // Entries whose HashType matches no case below are silently ignored. There is
                    // no case for Common, since common data arrives separately.
                    switch(babyGameDataResult.gameDataList[i].HashType)
                    {
                        case (int)EHashType.VocabularyAndCalendar:
                            _learningDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int)EHashType.Guide:
                            _guideDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int)EHashType.Game:
                            _gameDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int)EHashType.Homeland:
                            _homelandDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int) EHashType.NewHomeland:
                            _newHomelandDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int)EHashType.TrainStation:
                            _trainDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int)EHashType.ExtensionCodeAdrGoogle:
                            _extensionDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                        case (int) EHashType.CCourses:
                            _cCoursesDataProxy.UpdateData(babyGameDataResult.gameDataList[i]);
                            break;
                    }
                }
            }
            // These derived game states are refreshed only after every proxy has received its new
            // data, and just before this branch marks itself finished.
            _gameProxy.RefreshFlowerNotEnouthGuide();
            _gameProxy.RefreshBuildingData();
            _gameProxy.RefreshUnlockToolDatas(true);
            _isFinishGameData = true;
            UpdateSuccess();
        }
        /// <summary>
        /// 检查挑战关卡数据是否需要更新
        /// </summary>
        /// <param name="updateTime"></param>
        private void CheckUpdateCourseData(int updateTime)
        {
            // The server change time is stored on the proxy before the comparison, which reads it
            // back from there.
            _courseTaskDataProxy.serverChangeTime = updateTime;
            if (Sys.Info.IsDebugBuild)
            {
                Log.Info("++++++UpdateCourseData检查++++++++\ncourseDataInfo:" + _courseTaskDataProxy.GetDebugString()+"\n" , Color.cyan);
            }
            // Data is downloaded when the server time is newer than the local one, or when both
            // are zero. For example, server 100 and local 90 downloads; 100 and 100 skips; 0 and 0
            // downloads.
            if (_courseTaskDataProxy.serverChangeTime > _courseTaskDataProxy.LocalChangeTime || 
                (_courseTaskDataProxy.serverChangeTime == 0 && _courseTaskDataProxy.LocalChangeTime == 0))
            {
                //下载
                GetCourseDataRequest request = new GetCourseDataRequest();
                request.babyID = _babyInfoProxy.BabyId;
                _networkMessageProxy.SendGameMessage(request, jsonObject =>
                {
                    // A null response skips the update but still counts as finished.
                    if (jsonObject != null)
                    {
                        var courseDataResult = new CourseTaskDataResult(jsonObject);
                        _courseTaskDataProxy.UpdateCourseTaskDataList(courseDataResult);
                    }
                    _isFinishCourseData = true;
                    UpdateSuccess();
                }, (code,msg) => {
                    Log.Error("OnGotCourseDataFail+"+code+"+"+msg);
                    UpdateFail(code);
                });
            } else {
                _isFinishCourseData = true;
                UpdateSuccess();
            }
        }
        
        /// <summary>
        /// 检查挑战关卡数据是否需要更新
        /// </summary>
        /// <param name="updateTime"></param>
        private void CheckUpdateLessonData(int updateTime)
        {
            //目前关卡和课程都用这个更新时间,考虑到新老账户Lesson数据是分开的,那么新账户应该本地创建的时间戳要大于服务器下发的时间戳
            _lessonTaskDataProxy.serverChangeTime = updateTime;
            // The debug dump is only logged in debug builds.
            if (Sys.Info.IsDebugBuild)
            {
                Log.Info("++++++UpdateLessonData检查++++++++\nlessonTaskData:" + _lessonTaskDataProxy.GetDebugString()+"\n" , Color.cyan);
            }
            
            // New users skip the lesson download and are marked finished straight away. The server
            // change time has already been stored above either way.
            if (_gameProxy.IsNewUser)
            {
                Log.Info("bblog -------------LessonData新用户不用去获取用户信息---------------");
                _isFinishLessonData = true;
                UpdateSuccess();
                return;
            }
            
            // Unlike the course check, the download decision here is left entirely to the proxy's
            // CanDownloadData.
            if (_lessonTaskDataProxy.CanDownloadData())
            {
                //下载
                GetLessonDataRequest request = new GetLessonDataRequest();
                request.babyID = _babyInfoProxy.BabyId;
                _networkMessageProxy.SendGameMessage(request, jsonObject =>
                {
                    // As with course data, a null response still marks the lesson branch finished.
                    if (jsonObject != null)
                    {
                        var lessonDataResult = new LessonTaskDataResult(jsonObject);
                        _lessonTaskDataProxy.UpdateLessonTaskDataList(lessonDataResult);
                    }
                    _isFinishLessonData = true;
                    UpdateSuccess();
                }, (code,msg) => {
                    // Like the course branch, a failure reports the code and leaves the lesson
                    // flag false.
                    Log.Error("OnGotLessonDataFail+"+code+"+"+msg);
                    UpdateFail(code);
                });
            } else {
                _isFinishLessonData = true;
                UpdateSuccess();
            }
        }
    }
}
