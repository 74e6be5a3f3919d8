/*
 * Uploads a logged-in baby's locally stored progress to the server and keeps each storage proxy's
 * sync bookkeeping up to date. It listens for facade notices and, after a login, a repeating
 * timer, then sends three kinds of request: a common-data request, one batched game-data request
 * covering eight storage proxies, and lesson or course task requests. Every send path first checks
 * that a baby is logged in and the network is connected. A success callback copies the send's
 * timestamp and hash into the proxy's server fields, and in-flight flags stop overlapping sends.
 * The same notices also trigger save-on-close, per-baby data deletion and storage checks across
 * the proxies.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using Object = System.Object;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Mediator registered under NAME; it takes no proxies or commands of its own and works only
    /// through proxies fetched from AppCore.Facade.
    /// </summary>
    public class SendStorageDataBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base NAME with this mediator's own key, which is passed to the base
        /// constructor.
        /// </summary>
        public new const string NAME = "SendStorageDataBlock";

        /// <summary>
        /// Proxies are resolved once in OnRegistered, so no handler here may run before
        /// registration has completed.
        /// </summary>
        private NetworkStatusProxy _networkStatusProxy;
        private NetworkMessageProxy _networkMessageProxy;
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
        private StorageCCoursesDataProxy _cCoursesDataProxy;
        private GameProxy _gameProxy;
        private PlayDataProxy _playDataProxy;
        private StorageAccountDataProxy _accountDataProxy;
        private SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// Repeating timer created by the first StartTimer call and restarted by every SendGameData
        /// call; null until the first login notice arrives.
        /// </summary>
        private ITimeHandler _timeHandler;
        /// <summary>
        /// Recomputed on every SendGameData call; true when at least one storage proxy was added to
        /// the batch.
        /// </summary>
        private bool _isNeedSend;

        /// <summary>
        /// In-flight flags for the common and game requests. The force-send callbacks read each
        /// other's flag so that only the request that finishes last closes the waiting UI.
        /// </summary>
        private bool _isSendCommon = false;
        private bool _isSendGame = false;

        /// <summary>
        /// Separate in-flight flags for the three split lesson channels (lesson, word, test), plus
        /// _isSendAllTask for the combined send. Each flag blocks a new request on its own channel
        /// until the earlier one gets its success or failure callback.
        /// </summary>
        private bool _isSendLessonTask = false;

        private bool _isSendWordTask = false;

        private bool _isSendTestTask = false;
        private bool _isSendAllTask = false;

        /// <summary>
        /// Reusable batch buffer, cleared at the start of each SendGameData call. Its contents are
        /// copied into the request so the next Clear cannot change a list that is still in flight.
        /// </summary>
        private List<BabyGameDataResult.ServerGameDataStr> _serverDatas =
            new List<BabyGameDataResult.ServerGameDataStr>();

        /// <summary>
        /// Passes NAME as the mediator key to the base constructor.
        /// </summary>
        public SendStorageDataBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Looks up every storage, network and game proxy that the send paths and cleanup methods
        /// below use.
        /// </summary>
        protected override void OnRegistered()
        {
            _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>(NetworkStatusProxy.NAME);
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _gameDataProxy = AppCore.Facade.GetProxy<StorageGameDataProxy>(StorageGameDataProxy.NAME);
            _courseTaskDataProxy = AppCore.Facade.GetProxy<StorageCourseTaskDataProxy>(StorageCourseTaskDataProxy.NAME);
            _lessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
            _guideDataProxy = AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME);
            _learningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME);
            _homelandDataProxy = AppCore.Facade.GetProxy<StorageHomelandDataProxy>(StorageHomelandDataProxy.NAME);
            _newHomelandDataProxy =
                AppCore.Facade.GetProxy<StorageNewHomelandDataProxy>(StorageNewHomelandDataProxy.NAME);
            _trainDataProxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>(StorageTrainDataProxy.NAME);
            _extensionDataProxy = AppCore.Facade.GetProxy<StorageExtensionDataProxy>(StorageExtensionDataProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _playDataProxy = AppCore.Facade.GetProxy<PlayDataProxy>(PlayDataProxy.NAME);
            _accountDataProxy = AppCore.Facade.GetProxy<StorageAccountDataProxy>(StorageAccountDataProxy.NAME);
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            _cCoursesDataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
        }

        /// <summary>
        /// The mediator receives only the notices listed here, and HandleNotices has a case for
        /// each one.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add(NativeLoginManagerCmds.CHECK_STORAGE_DATA);
            list.Add(NativeLoginManagerCmds.CHECK_SEND_GAME_DATA);
            list.Add(NativeLoginManagerCmds.CHECK_SEND_COURSE_DATA);
            list.Add(NativeLoginManagerCmds.CHECK_SEND_LESSON_DATA);
            list.Add(NativeLoginManagerCmds.FORCE_SEND_DATA);
            list.Add(NativeLoginManagerCmds.AUTO_LOGIN_SUCCESS);
            list.Add(AppCmd.LOGIN_SUCCESS);
            list.Add(NativeLoginManagerCmds.SEND_SKIP_WORDS);
            // The network-connected notice is matched by this literal string, so the case in
            // HandleNotices must use exactly the same text.
            list.Add("networkstatuscmds_network_connected");
            list.Add(AppCmd.CLOSE_DATA_SAVE);
            list.Add(AppCmd.CLEAR_BABY_DATA);
            return list;
        }

        /// <summary>
        /// Routes each notice to its handler. The args layout depends on the notice:
        /// SEND_SKIP_WORDS expects two lists and CLEAR_BABY_DATA expects an int baby id.
        /// </summary>
        public override void HandleNotices(string name, Object[] args)
        {
            switch (name)
            {
                // Any login starts the periodic timer (only once) and clears the lesson in-flight
                // flags, so a flag left over from an earlier session cannot block the lesson
                // sends.
                case NativeLoginManagerCmds.AUTO_LOGIN_SUCCESS:
                case AppCmd.LOGIN_SUCCESS:
                    StartTimer();
                    _isSendLessonTask = false;
                    _isSendWordTask = false;
                    _isSendTestTask = false;
                    _isSendAllTask = false;
                    break;
                // Regular check: sends only common and game data that CanUpload reports as
                // changed.
                case NativeLoginManagerCmds.CHECK_SEND_GAME_DATA:
                    CheckSendData();
                    break;
                // Forced sync of everything, used while a waiting UI is shown. That UI is closed
                // either here, on early exit, or from the request callbacks.
                case NativeLoginManagerCmds.FORCE_SEND_DATA:
                    CheckForceSendData();
                    break;
                case NativeLoginManagerCmds.CHECK_SEND_COURSE_DATA:
                    SendCourseTaskData();
                    break;
                case NativeLoginManagerCmds.CHECK_SEND_LESSON_DATA:
                    SendLessonTaskData();
                    break;
                case NativeLoginManagerCmds.SEND_SKIP_WORDS:
                    // If an argument is not a List<string>, the "as" cast passes null.
                    // SendSkipWord returns early only when both lists are null.
                    SendSkipWord(args[0] as List<string>, args[1] as List<string>);
                    break;
                case "networkstatuscmds_network_connected":
                    OnNetworkReconnected();
                    break;
                case AppCmd.CLOSE_DATA_SAVE:
                    CloseDataSave();
                    break;
                case AppCmd.CLEAR_BABY_DATA:
                    // The explicit cast throws if args[0] is not a boxed int.
                    ClearBabyData((int)args[0]);
                    break;
                case NativeLoginManagerCmds.CHECK_STORAGE_DATA:
                    CheckStorageData();
                    break;
            }
        }

        /// <summary>
        /// This mediator registers no proxies or commands of its own.
        /// </summary>
        public override List<IProxy> RegisterProxies() => null;

        public override Dictionary<string, Type> RegisterCommandTypes() => null;

        /// <summary>
        /// Stops the periodic timer so that no more sends fire after the mediator is removed.
        /// </summary>
        protected override void OnRemoved()
        {
            base.OnRemoved();
            _timeHandler?.Stop();
        }

        /// <summary>
        /// Even when there is no baby or no network, the waiting UI is still closed, so a caller
        /// showing it is never left waiting.
        /// </summary>
        private void CheckForceSendData()
        {
            if (!_gameProxy.IsLoginBaby() || !_networkStatusProxy.CheckNetworkConnected())
            {
                SendNotification(AppCmd.CLOSE_WAITING_UI);
                return;
            }

            // Forced sends run in this order: common, game, lesson, then play data. Because the
            // common request is sent before SendGameData sets _isSendGame, the completion checks
            // in both callbacks read the flags at callback time, not at send time.
            SendCommonData(true);
            SendGameData(true);
            SendLessonTaskData();
            _playDataProxy.SendData();
        }

        /// <summary>
        /// Periodic and on-demand check. Each proxy decides for itself whether it has something
        /// worth uploading.
        /// </summary>
        private void CheckSendData()
        {
            if (!_gameProxy.IsLoginBaby() || !_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }

            SendCommonData(false);
            SendGameData(false);
        }

        /// <summary>
        /// Updates the skip-word list locally and then force-sends common data with the changes
        /// attached as skipDic. Local changes are made only when a baby is logged in and the
        /// network is up.
        /// </summary>
        public void SendSkipWord(List<string> addwords, List<string> deletewords)
        {
            if (!_gameProxy.IsLoginBaby() || !_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }

            // Both null means there is nothing to do. One null list is allowed and only that side
            // is skipped.
            if (addwords == null && deletewords == null)
            {
                return;
            }

            // skipDic holds only the non-empty sides. For example, two added words and no
            // deletions give a single entry, "AddSkipWords".
            var skipDic = new Dictionary<string, object>();
            // 删除的
            if (deletewords != null && deletewords?.Count > 0)
            {
                skipDic["RemoveSkipWords"] = deletewords;
                // Removes every occurrence of each deleted word, including duplicates that
                // AddRange may have added earlier.
                _commonDataProxy.SkipWordsList.RemoveAll(x => deletewords.Contains(x));
            }

            // 增加的
            if (addwords != null && addwords?.Count > 0)
            {
                skipDic["AddSkipWords"] = addwords;
                // AddRange does not check for duplicates, so adding a word that is already present
                // stores it twice.
                _commonDataProxy.SkipWordsList.AddRange(addwords);
            }

            // Two empty lists leave skipDic empty, and nothing is saved or sent.
            if (skipDic.Count == 0)
            {
                return;
            }

            // Resets the last entered checkpoint and saves, then re-runs the skip-course check
            // with true, all before the upload. Local state is therefore updated even if the
            // request later fails.
            _gameProxy.SetLastEnterCheckpoint(null);
            _commonDataProxy.Save();
            _commonDataProxy.CheckSkipCourse(true);
            // Forced, so the full serialized common data is sent together with the skip-word
            // changes.
            SendCommonData(true, skipDic);
        }


        /// <summary>
        /// Builds and sends the common-data request. A full snapshot is used when forced or after a
        /// failed send; otherwise only the accumulated temp changes are sent. Returns without
        /// sending when both dictionaries are null, or when the data is not uploadable and the send
        /// is not forced.
        /// </summary>
        private void SendCommonData(bool isForceSend, Dictionary<string, object> skipDic = null)
        {
            Dictionary<string, object> dic;
            // isSendFail is set by PostCommonDataFail and is not cleared in this mediator, so once
            // a send fails, later sends use the full snapshot.
            if (isForceSend || _commonDataProxy.isSendFail)
            {
                dic = BBJson.DeserializeWithoutWrapper(_commonDataProxy.SerializeString())
                    as Dictionary<string, object>;
                // The full snapshot includes any pending temp changes, so the temp store is reset
                // here.
                _commonDataProxy.RestTemp();
            }
            else
            {
                // Incremental path: the temp dictionary of changes; it may be null, which skips
                // the send when skipDic is also null.
                dic = _commonDataProxy.GetTempDic();
            }

            // Debug builds only: logs the debug state, the payload and the skip dictionary.
            if (Sys.Info.IsDebugBuild)
            {
                Log.Info($"++++++发送commond_data检查++++++++" +
                         $"\n_commonGameDataInfo:{_commonDataProxy.GetDebugString()}" +
                         $"\nData: {BBJson.Serialize(dic)}" +
                         $"\nskipDic:{BBJson.Serialize(skipDic)}", Color.cyan);
            }


            if (dic == null && skipDic == null)
            {
                return;
            }

            // The non-short-circuit "|" means CanUploadCommonData is called even when isForceSend
            // is true.
            if (_commonDataProxy.CanUploadCommonData() | isForceSend)
            {
                // Clears the temp changes now that they are part of this request; changes made
                // later go into the next send.
                _commonDataProxy.RestTemp();
                _isSendCommon = true;
                var request = new GameCommonDataRequest();
                request.babyID = _babyInfoProxy.BabyId;
                if (dic != null)
                {
                    request.dic = new Dictionary<string, object>(dic);
                }

                // Captures the hash at send time. The success callback stores this value, not
                // whatever localHash is when the reply arrives.
                var sentHash = _commonDataProxy.localHash;
                request.hashValue = sentHash.ToString();
                if (skipDic != null)
                {
                    request.skipDic = skipDic;
                }

                //开始请求服务器
                var timeStamp = ChineseCharacterUtility.GetCurrentDateTimeInt();
                // The same timestamp is written to both change-time fields on success, so local
                // and server match for the data that was sent.
                request.timeStamp = timeStamp;
                // Asynchronous: the callbacks run later, after Save below has already run.
                _networkMessageProxy.SendGameMessage(request,
                    jsonObject =>
                    {
                        PostCommonDataSuccess(jsonObject, timeStamp, sentHash);
                        // Closes the waiting UI only when the game request is not still in flight;
                        // otherwise the game callback closes it.
                        if (isForceSend && !_isSendGame)
                        {
                            SendNotification(AppCmd.CLOSE_WAITING_UI);
                        }
                    }, (code, msg) =>
                    {
                        PostCommonDataFail();
                        // Error_Offline goes to the baby-selection check and skips the failure
                        // toast and the closing of the waiting UI.
                        if (code.Equals("Error_Offline"))
                        {
                            SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                            return;
                        }

                        // On other errors during a forced sync, the toast and the closing of the
                        // waiting UI happen only if the game request is not still running.
                        if (isForceSend && !_isSendGame)
                        {
                            SendNotification(AppCmd.SHOW_TOAST, "数据同步失败，请检查网络稍后再试");
                            SendNotification(AppCmd.CLOSE_WAITING_UI);
                        }
                    });
                // Saves the common-data proxy after queuing the request.
                _commonDataProxy.Save();
            }
        }

        /// <summary>
        /// Marks common data as synced by setting the server and local change times to the send
        /// timestamp and the server hash to the hash that was sent.
        /// </summary>
        private void PostCommonDataSuccess(BBJsonObject jsonObject, int timeStamp, int sentHash)
        {
            _isSendCommon = false;
            _commonDataProxy.serverChangeTime = timeStamp;
            _commonDataProxy.LocalChangeTime = timeStamp;
            _commonDataProxy.serverHash = sentHash;
        }

        /// <summary>
        /// Clears the in-flight flag and sets isSendFail so the next SendCommonData sends a full
        /// snapshot.
        /// </summary>
        private void PostCommonDataFail()
        {
            _isSendCommon = false;
            _commonDataProxy.isSendFail = true;
        }

        /// <summary>
        /// Builds one batched request from every storage proxy that can upload (all eight when
        /// forced). Each entry carries the serialized data, its Type, its local hash and one shared
        /// timestamp. Returns without sending when no proxy qualifies.
        /// </summary>
        private void SendGameData(bool isForceSend)
        {
            Log.Info($"++++++发送save_data检查++++++++" +
                     $"\n_gameDataInfo:{_gameDataProxy.GetDebugString()}" +
                     $"\n_learningDataInfo:{_learningDataProxy.GetDebugString()}" +
                     $"\n_guideDataInfo:{_guideDataProxy.GetDebugString()}" +
                     $"\n_homelandDataInfo:{_homelandDataProxy.GetDebugString()}" +
                     $"\n_newHomelandData:{_newHomelandDataProxy.GetDebugString()}" +
                     $"\n_trainData:{_trainDataProxy.GetDebugString()}" +
                     $"\n_extensionData:{_extensionDataProxy.GetDebugString()}" +
                     $"\n_cCoursesDataProxy:{_cCoursesDataProxy.GetDebugString()}", Color.cyan);
            // Restarting the interval timer pushes the next periodic tick back by a full interval
            // after every game-data check.
            _timeHandler?.Stop();
            _timeHandler?.Start();


            // Resets the flag and the buffer so the entries from the last call are never sent
            // again.
            _isNeedSend = false;
            _serverDatas.Clear();
            var timeStamp = ChineseCharacterUtility.GetCurrentDateTimeInt();
            // The non-short-circuit "|" means CanUploadData is called on each proxy even when the
            // send is forced.
            if (_gameDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _gameDataProxy.SerializeString(),
                    _gameDataProxy.Type,
                    _gameDataProxy.localHash.ToString(),
                    timeStamp));
                // Each included proxy is saved as its entry is added, before the request is sent.
                _gameDataProxy.Save();
            }

            if (_learningDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _learningDataProxy.SerializeString(),
                    _learningDataProxy.Type,
                    _learningDataProxy.localHash.ToString(),
                    timeStamp));
                _learningDataProxy.Save();
            }

            if (_guideDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _guideDataProxy.SerializeString(),
                    _guideDataProxy.Type,
                    _guideDataProxy.localHash.ToString(),
                    timeStamp));
                _guideDataProxy.Save();
            }

            if (_homelandDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _homelandDataProxy.SerializeString(),
                    _homelandDataProxy.Type,
                    _homelandDataProxy.localHash.ToString(),
                    timeStamp));
                _homelandDataProxy.Save();
            }

            if (_newHomelandDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _newHomelandDataProxy.SerializeString(),
                    _newHomelandDataProxy.Type,
                    _newHomelandDataProxy.localHash.ToString(),
                    timeStamp));
                _newHomelandDataProxy.Save();
            }

            if (_trainDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _trainDataProxy.SerializeString(),
                    _trainDataProxy.Type,
                    _trainDataProxy.localHash.ToString(),
                    timeStamp));
                _trainDataProxy.Save();
            }

            if (_extensionDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _extensionDataProxy.SerializeString(),
                    _extensionDataProxy.Type,
                    _extensionDataProxy.localHash.ToString(),
                    timeStamp));
                _extensionDataProxy.Save();
            }

            if (_cCoursesDataProxy.CanUploadData() | isForceSend)
            {
                _isNeedSend = true;
                _serverDatas.Add(new BabyGameDataResult.ServerGameDataStr(
                    _cCoursesDataProxy.SerializeString(),
                    _cCoursesDataProxy.Type,
                    _cCoursesDataProxy.localHash.ToString(),
                    timeStamp));
                _cCoursesDataProxy.Save();
            }

            // When no proxy qualifies, no request is sent and _isSendGame is left unchanged.
            if (!_isNeedSend)
            {
                return;
            }

            // Set before the send; cleared by either callback.
            _isSendGame = true;
            var request = new SendGameDataRequest();
            request.babyID = _babyInfoProxy.BabyId;
            // A copy of the buffer, so the next call's Clear does not affect this request or the
            // list passed to PostGameDataSuccess.
            request.dataList = new List<BabyGameDataResult.ServerGameDataStr>(_serverDatas);
            _networkMessageProxy.SendGameMessage(request,
                jsonObject =>
                {
                    // Passes the list that was actually sent, so only the proxies included in this
                    // batch get their sync fields updated.
                    PostGameDataSuccess(jsonObject, timeStamp, request.dataList);
                    if (isForceSend && !_isSendCommon)
                    {
                        SendNotification(AppCmd.CLOSE_WAITING_UI);
                    }
                }, (code, msg) =>
                {
                    _isSendGame = false;
                    // On Error_Offline the flag is still cleared first, then the baby-selection
                    // check runs and the forced-sync UI handling is skipped.
                    if (code.Equals("Error_Offline"))
                    {
                        SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                        return;
                    }

                    if (isForceSend && !_isSendCommon)
                    {
                        SendNotification(AppCmd.SHOW_TOAST, "数据同步失败，请检查网络稍后再试");
                        SendNotification(AppCmd.CLOSE_WAITING_UI);
                    }
                });
        }

        /// <summary>
        /// For each sent entry, uses its HashType to pick the matching proxy and writes the shared
        /// timestamp into both change times and the parsed hash into serverHash. Entries with a
        /// HashType not listed leave every proxy unchanged.
        /// </summary>
        private void PostGameDataSuccess(BBJsonObject jsonObject, int timeStamp,
            List<BabyGameDataResult.ServerGameDataStr> dataList)
        {
            _isSendGame = false;

            for (var i = 0; i < dataList.Count; i++)
            {
                var strData = dataList[i];
                // Mapping: 1 learning, 2 guide, 3 game, 4 homeland, 5 extension, 7 new homeland, 8
                // train, 11 cCourses.
                switch (strData.HashType)
                {
                    case 1:
                        _learningDataProxy.serverChangeTime = timeStamp;
                        _learningDataProxy.LocalChangeTime = timeStamp;
                        // TryParse writes straight into the proxy's serverHash field. If the
                        // string does not parse, that field is set to 0.
                        Int32.TryParse(strData.HashValue, out _learningDataProxy.serverHash);
                        break;
                    case 2:
                        _guideDataProxy.serverChangeTime = timeStamp;
                        _guideDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _guideDataProxy.serverHash);
                        break;
                    case 3:
                        _gameDataProxy.serverChangeTime = timeStamp;
                        _gameDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _gameDataProxy.serverHash);
                        break;
                    case 4:
                        _homelandDataProxy.serverChangeTime = timeStamp;
                        _homelandDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _homelandDataProxy.serverHash);
                        break;
                    case 7:
                        _newHomelandDataProxy.serverChangeTime = timeStamp;
                        _newHomelandDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _newHomelandDataProxy.serverHash);
                        break;
                    case 8:
                        _trainDataProxy.serverChangeTime = timeStamp;
                        _trainDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _trainDataProxy.serverHash);
                        break;
                    case 5:
                        _extensionDataProxy.serverChangeTime = timeStamp;
                        _extensionDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _extensionDataProxy.serverHash);
                        break;
                    case 11:
                        _cCoursesDataProxy.serverChangeTime = timeStamp;
                        _cCoursesDataProxy.LocalChangeTime = timeStamp;
                        Int32.TryParse(strData.HashValue, out _cCoursesDataProxy.serverHash);
                        break;
                }
            }
        }

        /// <summary>
        /// Only clears the game in-flight flag.
        /// </summary>
        private void SendGameDataFail()
        {
            _isSendGame = false;
        }

        /// <summary>
        /// Creates the repeating timer at most once; later logins return early and keep the
        /// existing handler.
        /// </summary>
        private void StartTimer()
        {
            if (_timeHandler != null)
            {
                return;
            }

            // Each tick runs the same three checks as a network reconnect: common and game data,
            // lesson tasks, and play data. The interval value passed is 60.
            _timeHandler = SGlobal.UndeadScene.Time.AddInterval(
                SGlobal.UndeadScene,
                () =>
                {
                    CheckSendData();
                    SendLessonTaskData();
                    SendPlayData();
                },
                60);
            // The timer handler is started here once it is created.
            _timeHandler.Start();
        }

        /// <summary>
        /// After reconnecting, runs the same checks as a timer tick, so anything queued while
        /// offline is uploaded straight away.
        /// </summary>
        void OnNetworkReconnected()
        {
            CheckSendData();
            SendLessonTaskData();
            SendPlayData();
        }

        /// <summary>
        /// Play data is sent only when a baby is logged in and the network is connected.
        /// </summary>
        private void SendPlayData()
        {
            if (!_gameProxy.IsLoginBaby() || !_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }

            _playDataProxy.SendData();
        }


        /// <summary>
        /// Decides whether saved lesson progress needs uploading and picks split or combined
        /// sending based on how many records are saved.
        /// </summary>
        private void SendLessonTaskData()
        {
            if (!_gameProxy.IsLoginBaby() || !_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }

            // Returns early when nothing is saved, so the send methods below never build an empty
            // request.
            if (!_lessonTaskDataProxy.HasSaveData())
            {
                Log.Info($"======课程数据，没有要发送的=====",Color.cyan);
                return;
            }

            // Sends when local is at least as new as the server, or when either time is 0. For
            // example, local 0 and server 500 sends, while local 100 and server 200 is skipped.
            if (_lessonTaskDataProxy.LocalChangeTime >= _lessonTaskDataProxy.serverChangeTime ||
                _lessonTaskDataProxy.serverChangeTime == 0 || _lessonTaskDataProxy.LocalChangeTime == 0)
            {
                // More than 90 saved records (for example 91) switches to three separate requests;
                // 90 or fewer go in one combined request.
                if (_lessonTaskDataProxy.GetSavedCount() > 90)
                {
                    SendLessonTaskDataSeparate();
                }
                else
                {
                    SendLessonTaskDataTogether();
                }
            }
        }

        /// <summary>
        /// Sends lessons, words and tests as up to three independent requests. Each has its own
        /// in-flight flag, clears only its own saved list, and raises serverChangeTime only when
        /// the reply's updatedDate is larger.
        /// </summary>
        private void SendLessonTaskDataSeparate()
        {
            if (Sys.Info.IsDebugBuild)
            {
                Log.Info($"======课程数据，大于90条分开发======",Color.cyan);
            }
            // A channel that is still in flight is skipped for this round, and the other channels
            // are still tried.
            if(_isSendLessonTask)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info($"======课程数据:课程 上次发送还没结束,等下次======",Color.cyan);
                }
            }
            else
            {
                // The lesson request includes the lesson list's hash code and is sent only when
                // there are saved lesson tasks.
                var lessonTaskDatas = _lessonTaskDataProxy.GetSaveLessonTasks();
                if (lessonTaskDatas.Count > 0)
                {
                    var request = new SendLessonDataRequest();
                    request.babyID = _babyInfoProxy.BabyId;
                    request.SetLessonDic(_lessonTaskDataProxy.GetLessonListHashCode(), lessonTaskDatas);
                    // Set just before the send; both callbacks clear it.
                    _isSendLessonTask = true;
                    _networkMessageProxy.SendGameMessage(request, (jsonObject) =>
                    {
                        // Only the lesson IDs are cleared; word and test data stay until their own
                        // requests succeed.
                        _lessonTaskDataProxy.ClearSavedLessonIdList();
                        int updatedDate = (int)jsonObject.AsDictionary()["updatedDate"].AsInt();
                        // Keeps the larger value, so a late reply with an older updatedDate cannot
                        // move serverChangeTime backwards. For example, current 300 and reply 250
                        // stays 300.
                        _lessonTaskDataProxy.serverChangeTime = updatedDate >
                                                                _lessonTaskDataProxy.serverChangeTime
                            ? updatedDate
                            : _lessonTaskDataProxy.serverChangeTime;
                        _isSendLessonTask = false;
                    }, (code, msg) =>
                    {
                        if (code.Equals("Error_Offline"))
                        {
                            SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                        }
                        _isSendLessonTask = false;
                    });
                    // Reports the count sent on this channel through the SharjahEventProxy; the
                    // other two counts are 0.
                    _sharjahProxy.SendSendLessonData(lessonTaskDatas.Count,0,0);
                }
            }

            // Word channel: same pattern as lessons, using the word list hash and clearing only
            // the saved word list on success.
            if(_isSendWordTask)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info($"======课程数据:字 上次发送还没结束,等下次======",Color.cyan);
                }
            }
            else
            {
                var wordDatas = _lessonTaskDataProxy.GetSaveWordDatas();
                if (wordDatas.Count > 0)
                {
                    var request = new SendLessonDataRequest();
                    request.babyID = _babyInfoProxy.BabyId;
                    request.SetWordDic(_lessonTaskDataProxy.GetWordListHashCode(), wordDatas);
                    _isSendWordTask = true;
                    _networkMessageProxy.SendGameMessage(request, (jsonObject) =>
                    {
                        _lessonTaskDataProxy.ClearSavedWordList();
                        int updatedDate = (int)jsonObject.AsDictionary()["updatedDate"].AsInt();
                        _lessonTaskDataProxy.serverChangeTime = updatedDate >
                                                                _lessonTaskDataProxy.serverChangeTime
                            ? updatedDate
                            : _lessonTaskDataProxy.serverChangeTime;
                        _isSendWordTask = false;
                    }, (code, msg) =>
                    {
                        if (code.Equals("Error_Offline"))
                        {
                            SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                        }
                        _isSendWordTask = false;
                    });
                    _sharjahProxy.SendSendLessonData(0,wordDatas.Count,0);
                }
            }

            // Test channel: same pattern, using the test list hash and clearing only the saved
            // test IDs on success.
            if(_isSendTestTask)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info($"======课程数据:测试 上次发送还没结束,等下次======",Color.cyan);
                }
            }
            else
            {
                var testDatas = _lessonTaskDataProxy.GetSaveTestDatas();
                if (testDatas.Count > 0)
                {
                    var request = new SendLessonDataRequest();
                    request.babyID = _babyInfoProxy.BabyId;
                    request.SeTestDic(_lessonTaskDataProxy.GetTestListHashCode(), testDatas);
                    _isSendTestTask = true;
                    _networkMessageProxy.SendGameMessage(request, (jsonObject) =>
                    {
                        _lessonTaskDataProxy.ClearSavedTestIdList();
                        int updatedDate = (int)jsonObject.AsDictionary()["updatedDate"].AsInt();
                        _lessonTaskDataProxy.serverChangeTime = updatedDate >
                                                                _lessonTaskDataProxy.serverChangeTime
                            ? updatedDate
                            : _lessonTaskDataProxy.serverChangeTime;
                        _isSendTestTask = false;
                    }, (code, msg) =>
                    {
                        if (code.Equals("Error_Offline"))
                        {
                            SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                        }
                        _isSendTestTask = false;
                    });
                    _sharjahProxy.SendSendLessonData(0,0,testDatas.Count);
                }
            }
        }

        /// <summary>
        /// Sends every saved category in one request under a single in-flight flag. On success it
        /// clears all saved lists and sets both change times to the server's updatedDate.
        /// </summary>
        private void SendLessonTaskDataTogether()
        {
            // While a combined send is in flight, the whole call is skipped.
            if(_isSendAllTask)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Log.Info($"======课程数据上次发送还没结束,等下次======",Color.cyan);
                }
                return;
            }

            if (Sys.Info.IsDebugBuild)
            {
                Log.Info($"======课程数据，一起发======",Color.cyan);
            }
            // Only the non-empty categories are attached to the request.
            var request = new SendLessonDataRequest();
            request.babyID = _babyInfoProxy.BabyId;
            var lessonTaskDatas = _lessonTaskDataProxy.GetSaveLessonTasks();
            if (lessonTaskDatas.Count > 0)
            {
                request.SetLessonDic(_lessonTaskDataProxy.GetLessonListHashCode(), lessonTaskDatas);
            }

            var testDatas = _lessonTaskDataProxy.GetSaveTestDatas();
            if (testDatas.Count > 0)
            {
                request.SeTestDic(_lessonTaskDataProxy.GetTestListHashCode(), testDatas);
            }

            var wordDatas = _lessonTaskDataProxy.GetSaveWordDatas();
            if (wordDatas.Count > 0)
            {
                request.SetWordDic(_lessonTaskDataProxy.GetWordListHashCode(), wordDatas);
            }

            // A request is sent only if at least one category has records.
            if (lessonTaskDatas.Count > 0 || testDatas.Count > 0 || wordDatas.Count > 0)
            {
                _isSendAllTask = true;
                _networkMessageProxy.SendGameMessage(request, (jsonObject) =>
                {
                    _isSendAllTask = false;
                    // Clears every saved list on success, including any records added after this
                    // request was built.
                    _lessonTaskDataProxy.ClearSavedList();
                    var dictionary = jsonObject.AsDictionary();
                    _lessonTaskDataProxy.serverChangeTime = dictionary["updatedDate"].AsInt();
                    // Local is set equal to server, so the next SendLessonTaskData check (local >=
                    // server) passes.
                    _lessonTaskDataProxy.LocalChangeTime = (int)_lessonTaskDataProxy.serverChangeTime;
                }, (code, msg) =>
                {
                    _isSendAllTask = false;
                    if (code.Equals("Error_Offline"))
                    {
                        SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                    }
                });
                // Reports the three counts in the order lesson, word, test; the local variables
                // are gathered in the order lesson, test, word.
                _sharjahProxy.SendSendLessonData(lessonTaskDatas.Count,wordDatas.Count,testDatas.Count);
            }
        }

        /// <summary>
        /// Uploads saved course checkpoints using the same login, network and change-time checks as
        /// lesson data. It has no in-flight flag.
        /// </summary>
        private void SendCourseTaskData()
        {
            if (!_gameProxy.IsLoginBaby() || !_networkStatusProxy.CheckNetworkConnected())
            {
                return;
            }

            // Returns early when the proxy has no saved checkpoint.
            if (!_courseTaskDataProxy.HasSaveSaveCheckpoint())
            {
                return;
            }

            // The null-conditional makes a null task list count as empty.
            if (_courseTaskDataProxy.CourseTaskDataList?.Count > 0)
            {
                // Same freshness rule as lesson data: send when local >= server or when either
                // time is 0.
                if (_courseTaskDataProxy.LocalChangeTime >= _courseTaskDataProxy.serverChangeTime ||
                    _courseTaskDataProxy.serverChangeTime == 0 || _courseTaskDataProxy.LocalChangeTime == 0)
                {
                    var request = new SendCourseDataRequest();
                    request.babyID = _babyInfoProxy.BabyId;
                    // The request hash is the proxy object's GetHashCode, turned into a string.
                    request.hash = _courseTaskDataProxy.GetHashCode().ToString();
                    request.courseList = _courseTaskDataProxy.GetSaveTasks();
                    _networkMessageProxy.SendGameMessage(request, (jsonObject) =>
                    {
                        _courseTaskDataProxy.ClearSaveCheckpoint();
                        var dictionary = jsonObject.AsDictionary();
                        _courseTaskDataProxy.serverChangeTime = dictionary["updatedDate"].AsInt();
                        // Parses the same hash string back into serverHash on success; only the
                        // server change time is updated, not the local one.
                        _courseTaskDataProxy.serverHash = Convert.ToInt32(request.hash);
                    }, (code, msg) =>
                    {
                        if (code.Equals("Error_Offline"))
                        {
                            SendNotification(NativeHeartCmds.CHECK_SELECT_BABY);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Calls CloseDataSave on each storage proxy and the homeland common proxy, then
        /// SetAESEncryption on the account proxy.
        /// </summary>
        private void CloseDataSave()
        {
            // A single try block covers the whole sequence, so an exception stops the remaining
            // proxies from saving. It is logged, and SetAESEncryption still runs afterwards.
            try
            {
                _commonDataProxy.CloseDataSave();
                _gameDataProxy.CloseDataSave();
                _courseTaskDataProxy.CloseDataSave();
                _lessonTaskDataProxy.CloseDataSave();
                _guideDataProxy.CloseDataSave();
                _learningDataProxy.CloseDataSave();
                _homelandDataProxy.CloseDataSave();
                _newHomelandDataProxy.CloseDataSave();
                _trainDataProxy.CloseDataSave();
                _extensionDataProxy.CloseDataSave();
                _babyInfoProxy.CloseDataSave();
                _playDataProxy.CloseDataSave();
                _cCoursesDataProxy.CloseDataSave();
                var _homelandCommonDataProxy =
                    AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME);
                _homelandCommonDataProxy.HomelandCloseDataSave();
                _homelandCommonDataProxy.HomelandDayAndNightCloseDataSave();
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            _accountDataProxy.SetAESEncryption();
        }

        /// <summary>
        /// Deletes all stored data for the given baby across every storage proxy, the play data and
        /// the homeland proxy.
        /// </summary>
        private void ClearBabyData(int babyId)
        {
            // Calls CloseDataSave on the baby-info proxy before deleting that baby's record from
            // it.
            _babyInfoProxy.CloseDataSave();
            _babyInfoProxy.Delete(babyId);
            _commonDataProxy.ClearData(babyId);
            _gameDataProxy.ClearData(babyId);
            _courseTaskDataProxy.ClearData(babyId);
            _lessonTaskDataProxy.ClearData(babyId);
            _guideDataProxy.ClearData(babyId);
            _learningDataProxy.ClearData(babyId);
            _homelandDataProxy.ClearData(babyId);
            _newHomelandDataProxy.ClearData(babyId);
            _trainDataProxy.ClearData(babyId);
            _extensionDataProxy.ClearData(babyId);
            _playDataProxy.ClearBabyData(babyId);
            _cCoursesDataProxy.ClearData(babyId);
            // The homeland common proxy is looked up here rather than stored in a field, both here
            // and in CloseDataSave.
            var _homelandCommonDataProxy = AppCore.Facade.GetProxy<HomelandCommonProxy>(HomelandCommonProxy.NAME);
            _homelandCommonDataProxy.HomelandClearBabyData(babyId);
        }


        /// <summary>
        /// Calls CheckData on the eleven storage proxies; the baby-info and play-data proxies are
        /// not included.
        /// </summary>
        private void CheckStorageData()
        {
            _commonDataProxy.CheckData();
            _gameDataProxy.CheckData();
            _courseTaskDataProxy.CheckData();
            _lessonTaskDataProxy.CheckData();
            _guideDataProxy.CheckData();
            _learningDataProxy.CheckData();
            _homelandDataProxy.CheckData();
            _newHomelandDataProxy.CheckData();
            _trainDataProxy.CheckData();
            _extensionDataProxy.CheckData();
            _cCoursesDataProxy.CheckData();
        }
    }
}
