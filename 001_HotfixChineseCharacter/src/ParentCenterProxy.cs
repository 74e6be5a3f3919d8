/*
 * Collects parent-center setting changes into one pending key/value map and uploads them together,
 * and keeps queues for offline course and training downloads. Each Save method writes or replaces
 * entries in the shared map under fixed server keys. SendBabySettingConfig adds the current baby
 * id and sends the map, and the success callback shows a toast and empties it. The download side
 * hands out widgets from the head of each queue and remembers the one in progress, so membership
 * checks still count it. Segment helpers build, check and filter segment-name lists for checkpoint
 * ranges through proxies fetched at registration.
 */
using System.Collections.Generic;
using System.Linq;
using Babybus.Evo.SubAppSys;
using Babybus.Uno;
using XPI;
namespace Hotfix.ChineseCharacter
{
    public class ParentCenterProxy : BaseProxy
    {
        public string startTime;
        public string endTime;

        //查看时长相关
        public int durationTime = 0;
        public int customRestTime;

        //发送服务器的键值对
        private readonly string _speed = "Speed";
        /// <summary>
        /// These strings become field names in the request body built by SendBabySettingConfig, so
        /// changing a value changes the uploaded payload.
        /// </summary>
        private readonly string _duration = "CustomDuration";
        private readonly string _customRestTime = "CustomRestDuration";
        private readonly string _learningSkipConfig = "LearningSkipConfig";
        private readonly string _learningLink = "LearningLink";
        private readonly string _spriteIslandState = "SpriteIslandState";
        private readonly string _spriteIslandConfig = "SpiritIslandConfig";
        private readonly string _videoSwitch = "VideoSwitch";
        private readonly string _readingConfig = "ReadingConfig";
        private readonly string _bgmConfig = "BGMConfig";
        private readonly string _flow = "Flow";
        private readonly string _extracurricularConfig = "ExtracurricularConfig";
        private readonly string _rest = "Rest";
        private readonly string _restTime = "RestTime";
        private readonly string _writeStyle = "WriteStyle";
        private readonly string _verifyConfig = "ParentVerifyConfig";
        private readonly string _eyeProtection = "EyeProtection";

        /// <summary>
        /// Pending changes keyed by server field name. Values may be ints, strings, lists,
        /// anonymous objects or nested dictionaries, and a later Save under the same key replaces
        /// the earlier value. Entries persist across Save calls until Clear runs, which
        /// SaveConfigSuccess does after an upload succeeds.
        /// </summary>
        private Dictionary<string, object> _sendKeyValues = new Dictionary<string, object>();
        /// <summary>
        /// Passed to the base constructor as this proxy's registration name; `new` hides the
        /// inherited constant of the same name.
        /// </summary>
        public new const string NAME = "ParentCenterProxy";

        private StorageBabyInfoProxy _babyInfoProxy;
        private NetworkMessageProxy _networkMessageProxy;
        private Hotfix.ChineseCharacter.Download.SegmentDownloadProxy _downloadProxy;
        private ConfigProxy _configProxy;
        private SegmentProxy _segmentProxy;

        public ParentCenterPages openPage;
        //家长中心
        public List<Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget> courseQueue = new List<Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget>();

        /// <summary>
        /// Scratch list for StopDownload, so widgets are notified from a snapshot taken before
        /// courseQueue is emptied.
        /// </summary>
        private List<Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget> _tempQueue = new List<Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget>();

        /// <summary>
        /// The course taken off courseQueue by GetDownloadItem and not yet finished. It is no
        /// longer in courseQueue, so CheckCourseInQueue compares against it separately, and
        /// DownloadDone sets it back to null.
        /// </summary>
        public Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget downloadingItem = null;

        //种子训练
        public List<Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget> trainQueue = new List<Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget>();

        /// <summary>
        /// Scratch list for StopDownload, mirroring _tempQueue for training items.
        /// </summary>
        private List<Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget> _tempTrainQueue = new List<Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget>();

        /// <summary>
        /// The training item taken off trainQueue by GetDownloadTrain; CheckTrainInQueue checks it
        /// separately from the queue.
        /// </summary>
        public Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget downloadingTrain = null;


        public ParentCenterProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Dependencies are looked up once, at registration, and the Save, send and segment
            // methods below use these cached references.
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            _babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            _networkMessageProxy = AppCore.Facade.GetProxy<NetworkMessageProxy>(NetworkMessageProxy.NAME);
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _downloadProxy = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Download.SegmentDownloadProxy>(Hotfix.ChineseCharacter.Download.SegmentDownloadProxy.NAME);
        }

        protected override void OnRemoved()
        {
        }

        #region 保存切片中台数据

        /// <summary>
        /// 保存学习速度
        /// </summary>
        /// <param name="speed"></param>
        public void SaveLearningSpeed(int speed)
        {
            _sendKeyValues[_speed] = speed;
        }

        /// <summary>
        /// 保存使用时长
        /// </summary>
        public void SaveUseDuration(int duration, int pause)
        {
            // Duration and rest duration are always written together, so each call overwrites both
            // keys.
            _sendKeyValues[_duration] = duration;
            _sendKeyValues[_customRestTime] = pause;
        }

        /// <summary>
        /// 保存学习跳关配置
        /// </summary>
        public void SaveLearningSkipState(int state)
        {
            // Wrapped in an anonymous object, so the stored value is an object with a SkipState
            // member rather than a bare int.
            var jsondata = new { SkipState = state };
            _sendKeyValues[_learningSkipConfig] = jsondata;
        }

        /// <summary>
        /// 保存四个学习环节的开关
        /// </summary>
        public void SaveLearningLink(BabyInfo info)
        {
            // Anonymous-object members take the BabyInfo property names, so the payload fields are
            // LearningHasRead, LearningHasWrite, LearningHasReview and LearningHasRecognize, with
            // their values read at call time.
            var jsondataArray = new { info.LearningHasRead, info.LearningHasWrite, info.LearningHasReview, info.LearningHasRecognize };
            _sendKeyValues[_learningLink] = jsondataArray;
        }

        /// <summary>
        /// 保存课外拓展开关
        /// </summary>
        public void SaveExtracurricularConfig(BabyInfo info)
        {
            // Builds the enabled extension types as ints. For example, history off, poem on and
            // reading on gives [Poem, Story] as ints. With all three off, an empty list is still
            // stored and sent.
            List<int> list = new List<int>();
            if (info.HistorySwitch)
            {
                list.Add((int)ExtracurricularType.History);
            }
            if (info.PoemSwitch)
            {
                list.Add((int)ExtracurricularType.Poem);
            }
            if (info.ReadingSwitch)
            {
                list.Add((int)ExtracurricularType.Story);
            }
            _sendKeyValues[_extracurricularConfig] = list;
        }

        /// <summary>
        /// 保存晚安管控开关及时间
        /// </summary>
        /// <param name="restSwitch">晚安管控开关</param>
        /// <param name="restTime">晚安管控时间</param>
        public void SaveNightRestConfig(int restSwitch, string restTime)
        {
            // Switch and time are stored under separate top-level keys, and each call replaces
            // both.
            _sendKeyValues[_rest] = restSwitch;
            _sendKeyValues[_restTime] = restTime;
        }

        /// <summary>
        /// 保存写字风格
        /// </summary>
        /// <param name="style"></param>
        public void SaveWriteStyle(int style)
        {
            _sendKeyValues[_writeStyle] = style;
        }

        /// <summary>
        /// 保存验证状态 
        /// </summary>
        /// <param name="ver"></param>
        public void SaveVerState(int ver)
        {
            // Reuses the pending verify dictionary when one exists, so VerifyType and
            // VerifyPassword set by separate calls end up in the same object. For example,
            // SaveVerState then SaveVerPassword leaves one dictionary holding both keys. The cast
            // assumes only these two methods store under this key.
            var verifyConfig = new Dictionary<string, object>();
            if (_sendKeyValues.ContainsKey(_verifyConfig) && _sendKeyValues[_verifyConfig] != null)
            {
                verifyConfig = (Dictionary<string, object>)_sendKeyValues[_verifyConfig];
            }
            verifyConfig["VerifyType"] = ver;
            _sendKeyValues[_verifyConfig] = verifyConfig;
        }

        /// <summary>
        /// 保存验证密码
        /// </summary>
        /// <param name="clearPassword"></param>
        public void SaveVerPassword(string clearPassword)
        {
            // Same merge as SaveVerState: it adds or replaces only VerifyPassword and keeps any
            // VerifyType already pending.
            var verifyConfig = new Dictionary<string, object>();
            if (_sendKeyValues.ContainsKey(_verifyConfig) && _sendKeyValues[_verifyConfig] != null)
            {
                verifyConfig = (Dictionary<string, object>)_sendKeyValues[_verifyConfig];
            }
            verifyConfig["VerifyPassword"] = clearPassword;
            _sendKeyValues[_verifyConfig] = verifyConfig;
        }

        /// <summary>
        /// 设置精灵岛配置
        /// </summary>
        /// <param name="spriteIslandState">开关状态</param>
        /// <param name="duration">精灵岛观看时长</param>
        /// <param name="restDuration">精灵岛休息时长</param>
        public void SaveSpriteIslandState(int spriteIslandState, int duration, int restDuration, int enterState)
        {
            _sendKeyValues[_spriteIslandState] = spriteIslandState;
            // The island switch goes under its own key. The two durations and the enter state go
            // into a nested dictionary that is replaced whole on each call.
            var spiritIslandConfig = new Dictionary<string, int>();
            spiritIslandConfig["SpiritCustomDuration"] = duration;
            spiritIslandConfig["SpiritCustomRestDuration"] = restDuration;
            spiritIslandConfig["IslandEnterState"] = enterState;
            _sendKeyValues[_spriteIslandConfig] = spiritIslandConfig;
        }

        /// <summary>
        /// 保存动画模式
        /// </summary>
        /// <param name="hzSwitch"></param>
        public void SaveVideoSwitch(int hzSwitch)
        {
            _sendKeyValues[_videoSwitch] = hzSwitch;
        }

        /// <summary>
        /// 保存护眼模式
        /// </summary>
        /// <param name="eyeProtectionSwitch"></param>
        public void SaveEyeProtection(int eyeProtectionSwitch)
        {
            _sendKeyValues[_eyeProtection] = eyeProtectionSwitch;
        }

        /// <summary>
        /// 保存故事情节
        /// </summary>
        /// <param name="level"></param>
        public void SaveReadingConfig(int level)
        {
            var jsondata = new { Level = level };
            _sendKeyValues[_readingConfig] = jsondata;
        }

        /// <summary>
        /// 保存系统流量
        /// </summary>
        /// <param name="flow"></param>
        public void SaveFlow(int flow)
        {
            _sendKeyValues[_flow] = flow;
        }

        /// <summary>
        /// 保存BGM
        /// </summary>
        /// <param name="info"></param>
        public void SaveBgmConfig(BabyInfo info)
        {
            // ExtracurricularBgm is always sent as true whatever BabyInfo holds; the other members
            // copy the info's BGM flags.
            var jsondataArray = new { info.MapSceneBgm, info.CheckpointBgm, info.BattleBgm, info.TrainingBgm, ExtracurricularBgm = true, info.StoryReadingBgm, info.HomelandBgm, info.PoemBgm };
            _sendKeyValues[_bgmConfig] = jsondataArray;
        }

        /// <summary>
        /// 发送学习设置的数据
        /// </summary>
        public void SendBabySettingConfig()
        {
            // Sends nothing when no change is pending or there is no current baby (id 0). In that
            // case the pending values stay in the map for a later call.
            if (_sendKeyValues == null || _sendKeyValues.Count == 0 || _babyInfoProxy == null || _babyInfoProxy.BabyId == 0)
            {
                return;
            }
            //必须带当前baby的id
            _sendKeyValues["BabyID"] = _babyInfoProxy.BabyId;
            // BabyID is written into the same map, so it is part of every upload and is removed
            // again by Clear after success.
            SaveBabyConfigRequest request = new SaveBabyConfigRequest();
            request.body = _sendKeyValues;
            // The body is the pending map itself. SaveConfigSuccess empties that map on success,
            // including any entries saved after this send.
            _networkMessageProxy.SendGameMessage(request, SaveConfigSuccess);
        }

        private void SaveConfigSuccess(BBJsonObject jsonObject)
        {
            // Shows the success toast, then discards all pending entries, BabyID included.
            SendNotification(AppCmd.SHOW_TOAST, "更新宝宝信息成功");
            Clear();
        }

        public void Clear()
        {
            _sendKeyValues.Clear();
        }
        #endregion

        #region 离线课程下载队列管理
        /// <summary>
        /// Dequeues the head of courseQueue into downloadingItem and returns it. For example, the
        /// queue [A, B] returns A, leaves [B] and sets downloadingItem to A. An empty queue returns
        /// null and leaves downloadingItem as it was.
        /// </summary>
        public Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget GetDownloadItem()
        {
            if (courseQueue.Count == 0)
            {
                return null;
            }
            downloadingItem = courseQueue[0];
            courseQueue.Remove(downloadingItem);
            return downloadingItem;
        }

        /// <summary>
        /// Same dequeue for training items: the head of trainQueue moves into downloadingTrain, and
        /// an empty queue returns null.
        /// </summary>
        public Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget GetDownloadTrain()
        {
            if (trainQueue.Count == 0)
            {
                return null;
            }
            downloadingTrain = trainQueue[0];
            trainQueue.Remove(downloadingTrain);
            return downloadingTrain;
        }

        /// <summary>
        /// Resets both in-progress references at once, whichever kind of download finished.
        /// </summary>
        public void DownloadDone()
        {
            downloadingItem = null;
            downloadingTrain = null;
        }

        /// <summary>
        /// True for the item in progress or one still waiting. The in-progress check is needed
        /// because GetDownloadItem already removed that item from the list. It uses == for the
        /// in-progress item and List.Contains for the waiting ones.
        /// </summary>
        public bool CheckCourseInQueue(Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget item)
        {
            if (courseQueue == null)
            {
                return false;
            }
            if (downloadingItem == item)
            {
                return true;
            }
            return courseQueue.Contains(item);
        }

        /// <summary>
        /// Training counterpart of CheckCourseInQueue, with the same in-progress-first check.
        /// </summary>
        public bool CheckTrainInQueue(Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget item)
        {
            if (trainQueue == null)
            {
                return false;
            }
            if (downloadingTrain == item)
            {
                return true;
            }
            return trainQueue.Contains(item);
        }

        /// <summary>
        /// Appends in the given order behind everything already queued; duplicates are not
        /// filtered.
        /// </summary>
        public void AddCourseQueue(List<Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget> item)
        {
            courseQueue.AddRange(item);
        }

        public void AddTrainQueue(List<Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget> item)
        {
            trainQueue.AddRange(item);
        }


        /// <summary>
        /// Empties both waiting queues and calls DownloadComplete(false) on each removed widget.
        /// The queue is copied and cleared before the loop, so notification runs over a snapshot.
        /// The items in progress are not in the queues and are left as they are.
        /// </summary>
        public void StopDownload()
        {
            _tempQueue.Clear();
            _tempQueue = new List<Hotfix.ChineseCharacter.ParentCenter.CourseItemWidget>(courseQueue);
            courseQueue.Clear();

            for (int i = 0; i < _tempQueue.Count; i++)
            {
                _tempQueue[i].DownloadComplete(false);
            }
            _tempQueue.Clear();

            _tempTrainQueue.Clear();
            _tempTrainQueue = new List<Hotfix.ChineseCharacter.ParentCenter.TrainItemWidget>(trainQueue);
            trainQueue.Clear();

            for (int i = 0; i < _tempTrainQueue.Count; i++)
            {
                _tempTrainQueue[i].DownloadComplete(false);
            }

            _tempTrainQueue.Clear();
        }

        /// <summary>
        /// Returns the inverse of CheckNeedUpdateSegmentAll on the list, so true means that call
        /// found nothing needing an update.
        /// </summary>
        public bool CheckChapterAssetsExist(string[] segList)
        {
            bool checkNeedUpdateResult = _downloadProxy.CheckNeedUpdateSegmentAll(segList.ToList(), false);
            return !checkNeedUpdateResult;
        }


        /// <summary>
        /// Collects checkpoint segments for every checkpoint from min to max inclusive. It adds
        /// story-map test segments for checkpoints the config marks as unit tests, and the
        /// chapter's story-map segments for chapters above 1. Duplicates are then dropped, keeping
        /// first-seen order. For example, chapter 1 with min 1 and max 3 yields checkpoints 1 to 3
        /// plus any test segments, but no story map. If min &gt; max, only the story-map part can
        /// contribute.
        /// </summary>
        public string[] GetChapterAsset(int chapter, int min, int max)
        {
            var list = new List<string>();

            for (var i = min; i <= max; i++)
            {
                list.AddRange(_segmentProxy.GetCheckpointSegment(i, true, false));
                if (_configProxy.CheckIsUnitTest(i))
                {
                    list.AddRange(_segmentProxy.GetStoryMapTestingSegment(i, false));
                }
            }
            if (chapter > 1)
            {
                list.AddRange(_segmentProxy.GetStoryMapSegment(chapter, false));
            }
            list = list.Distinct().ToList();

            return list.ToArray();
        }

        /// <summary>
        /// Gathers deletable segments for checkpoints min to max inclusive. Names already collected
        /// are skipped, as are names listed among the sub-app's embedded segments, so an embedded
        /// segment is never returned for deletion.
        /// </summary>
        public string[] GetChapterDeleteSegment(int min, int max, bool isCharacterAssets)
        {
            SubAppManagementData data = SubAppMan.GetData(AppCore.SubAppID);
            var list = new List<string>();
            for (var i = min; i <= max; i++)
            {
                List<string> delList = _segmentProxy.GetDeleteCheckpointSegment(i, isCharacterAssets);
                for (int y = 0; y < delList.Count; y++)
                {
                    if (!list.Contains(delList[y]))
                    {
                        if (!HasContainKey(delList[y], data.StructInfo.embededSegments))
                            list.Add(delList[y]);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Linear scan using string.Equals, which is an ordinal, case-sensitive match; it returns
        /// on the first hit.
        /// </summary>
        bool HasContainKey(string key, string[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Equals(key))
                {
                    return true;
                }
            }
            return false;
        }

        public string GetTrainSegment(TrainingItemType itemType)
        {
            return _segmentProxy.GetSpriteTrainCatalogName(itemType);
        }
        #endregion
    }
}
