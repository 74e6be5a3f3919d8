/*
 * Builds a developer cheat panel that drives segment and sub-app downloads and launches test
 * scenes. OnRegistered fetches the proxies, attaches a SegmentDownloadWidget to the persistent
 * global object, and registers cheat groups. The groups' fields write into this block's fields,
 * and their buttons call its methods. Most load buttons follow one pattern: collect segment names
 * and check each with CheckNeedUpdateSegment. They then either hand the whole list to the widget
 * and send a download notification, or call the completion handler directly with null. Completion
 * handlers load a scene on success and show a toast built from the exception on failure.
 */
using UnityEngine;
using System.Collections.Generic;
using XPI;
using System;
using System.Linq;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using Babybus.Evo.SubAppSys;
using Babybus.Evo.SubAppSys.SuperDownload;
using DG.Tweening;
using PureMVC.Interfaces;
using Entry = XPI.Cheat.Entry;

namespace Hotfix.ChineseCharacter
{
    public class TestDownLoadBlock : BlockMediator
    {
        public const string NAME = "TestDownLoad";

        /// <summary>
        /// Kept so OnRemove and LoadSubScene can remove this group.
        /// </summary>
        XPI.Cheat.ICheatGroup _iCheatGroup = null;
        AssetUtilityProxy _assetUtility;
        SegmentProxy _segmentProxy;
        SegmentDownloadProxy _downloadProxy;

        SegmentDownloadWidget _downloadWidget;

        //资源名称
        string _segmentName = "recoversprite";
        /// <summary>
        /// _segmentName above is written by both the list field and the text field, so the last
        /// edit wins. This id is used by the sub-app download and launch buttons.
        /// </summary>
        string _subAppID = "s106.cc-historical-story";

        //旧字复习类型
        OldWordGameType _oldWordGameType = OldWordGameType.爬梯踩怪;
        //答题类型
        UnitExamQuestionType _answerQuestionType;

        /// <summary>
        /// Lesson and term numbers are mirrored into TempData by their fields. Non-numeric input
        /// parses to 0.
        /// </summary>
        int _lessonId = 1;
        int _termIndex = 1;

        /// <summary>
        /// Entered as a number and decremented by one before the Finder.Get lookup, so input 3
        /// looks up id 2.
        /// </summary>
        int _suitId = 1;

        public TestDownLoadBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The block listens to no notices and registers no proxies or commands; these overrides
        /// return null.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
            var eventProxy = AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy");
            // The widget is parented to the global event proxy's persistent object, not to this
            // block's view.
            _downloadWidget = this.AddWidget<SegmentDownloadWidget>(eventProxy.dontDestoryObj.transform);

            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _assetUtility = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");

            _iCheatGroup = XPI.Cheat.GetGroup("DownLoadGroup");

            Entry[] entries = new XPI.Cheat.Entry[]
            {
                XPI.Cheat.Entry.Button("加载场景", ()=>
                {
                    Load(true);
                }),
                XPI.Cheat.Entry.Button("仅加载Catalog",()=>
                {
                    Load(false);
                }),
                XPI.Cheat.Entry.ListOptionsField("资源名称","recoversprite",new string[]
                {
                    "recoversprite",
                    "learnstep",
                    "lesson001"
                },(name)=>
                {
                    _segmentName = name;
                }),
                XPI.Cheat.Entry.StringField("片段名称Input", _segmentName, (name) =>
                {
                    _segmentName = name;
                }),
                XPI.Cheat.Entry.Button("下载片段", Download),
                XPI.Cheat.Entry.StringField("子包名称Input", _subAppID, (name) =>
                {
                    _subAppID = name;
                }),
                Cheat.Entry.Button("下载子包", DownloadSubRes),
                Cheat.Entry.Button("加载子包", LoadSubScene),
                Cheat.Entry.Button("下载其他资源", DownloadOther),
            };
            _iCheatGroup.AddCheats(entries);

            XPI.Cheat.ICheatGroup cheatGroup1 = XPI.Cheat.GetGroup("旧字复习");
            Entry[] entrie1s = new XPI.Cheat.Entry[]
            {
                Entry.ListOptionsField("碰碰车地图类型", _oldWordGameType.ToString(), Enum.GetNames(typeof(OldWordGameType)), (type)=>
                {
                    // Options come from Enum.GetNames, so every choice parses back to an enum
                    // member.
                    _oldWordGameType = (OldWordGameType)Enum.Parse(typeof(OldWordGameType),type);
                }),
                Entry.Button("加载旧字复习互动", LoadOldWordReview),
            };
            cheatGroup1.AddCheats(entrie1s);


            XPI.Cheat.ICheatGroup cheatGroup2 = XPI.Cheat.GetGroup("单元考");
            Entry[] entrie2s = new XPI.Cheat.Entry[]
            {
                Entry.ListOptionsField("单元考题型", _answerQuestionType.ToString(), Enum.GetNames(typeof(UnitExamQuestionType)), (type)=>
                {
                    _answerQuestionType = (UnitExamQuestionType)Enum.Parse(typeof(UnitExamQuestionType),type);
                    
                }),
                Entry.StringField("单元号输入", _lessonId.ToString(),(lesson)=>{
                    // A failed parse sets the id to 0, which is then stored as the cheat lesson
                    // number.
                    _ = int.TryParse(lesson, out _lessonId);
                    AppCore.TempData.SetInt("单元考单元号作弊", _lessonId);
                }),
                Entry.StringField("词组第几个",_termIndex.ToString(),(termindex)=>{
                        _ = int.TryParse(termindex, out _termIndex);
                        AppCore.TempData.SetInt("单元考词组作弊",_termIndex);
}),
                Entry.Button("加载单元考互动", LoadUnitExam),
                Entry.Button("清空单元考作弊数据", () =>
                {
                    // Resets the entry flag and both number keys. The question-type string written
                    // in LoadUnitExam is left as is.
                    AppCore.TempData.SetBool("单元考作弊进入", false);
                    AppCore.TempData.SetInt("单元考单元号作弊", 0);
                    AppCore.TempData.SetInt("单元考词组作弊", 0);
                })
            };
            cheatGroup2.AddCheats(entrie2s);

            //打开限制复习部分
            XPI.Cheat.ICheatGroup cheatGroup4 = XPI.Cheat.GetGroup("打开限制复习");
            Entry[] entrie4s = new XPI.Cheat.Entry[]
             {
                Entry.Button("打开限制复习", DisplayssLimit),
             };
            cheatGroup4.AddCheats(entrie4s);

            //战斗服进入
            XPI.Cheat.ICheatGroup cheatGroup5 = XPI.Cheat.GetGroup("战斗服选择");
            Entry[] entrie5s = new XPI.Cheat.Entry[]
             {
                Entry.StringField("战斗服单元号", _suitId.ToString(),(lesson)=>{
                    _ = int.TryParse(lesson, out _suitId);
                    // Input 1 becomes id 0 for the RoleSuits lookup. The resulting suit id is
                    // saved through the common storage proxy.
                    _suitId = _suitId - 1;
                    RoleSuits roleSuits = Finder.Get<RoleSuits>(_suitId);
                    XPI.Log.Info(("添加获得的服装" + roleSuits.ID), Color.cyan);
                    AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").SetRolesuitDate(roleSuits.ID);
                }),
                Entry.Button("下载战斗服资源", LoadSuit),
             };
            cheatGroup5.AddCheats(entrie5s);

        }

        private void LoadSuit()
        {
            string packageName = "combatsuit";
            // The single "combatsuit" segment is downloaded only when the download proxy reports
            // it outdated; otherwise the method just logs.
            var isNeedUpdate = _downloadProxy.CheckNeedUpdateSegment(packageName);
            if (isNeedUpdate)
            {
                // The widget gets the names and completion callback before the download
                // notification is sent.
                _downloadWidget.Init(new string[] { packageName }, null, null, OnDoneOldWordReview);

                SendNotification("segmentdownloadmanagecmds_download_segment", new string[] { packageName });
            }
            else
            {
                XPI.Log.Info("已下载");
            }
        }

        private void DisplayssLimit()
        {
            AppCore.UI.Show(UIs.WndLearnedLimit, 5, true);
        }

        public override void OnRemove()
        {
            _iCheatGroup.Clear();
            XPI.Cheat.RemoveGroup(_iCheatGroup);
            base.OnRemove();
        }

        /// <summary>
        /// Queues a download of the chosen segment for the current sub-app and ties it to this
        /// block through SetRefObject.
        /// </summary>
        void Download()
        {
            SubAppSuperDownloadMan.Current
                .AddDownload(DownloadOptions
                .ForSegments(AppCore.SubAppID, _segmentName)).SetRefObject(this.AsDestroyable());
        }

        /// <summary>
        /// Declared async void, so the catalog result is only logged and callers cannot await it or
        /// observe failures.
        /// </summary>
        async void Load(bool isloadScene)
        {
            if (isloadScene)
            {
                // The scene path follows the name.seg/name.unity convention, so "learnstep" gives
                // learnstep.seg/learnstep.unity. The segment itself is the only dependency.
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene($"{_segmentName}.seg/{_segmentName}.unity", new string[] { _segmentName }, ProjectID.CharacterLearning, null);
            }
            else
            {
                // Loads only the catalog of the chosen segment for the current sub-app, using a
                // fresh token source.
                var result = await SubAppSystem.Manager.LoadSubCatalog(AppCore.SubAppID, _segmentName, true, AppCore.CreateTokenSource().Token);
                XPI.Log.Info("bblog 加载 " + result);
                if (result)
                {
                    // Both outcomes are logged at error level.
                    XPI.Log.Error("catalog 加载成功");
                }
                else
                {
                    XPI.Log.Error("catalog 加载失败");
                }
            }
        }

        /// <summary>
        /// Queues the whole sub-app named by _subAppID. LoadSubScene also calls this when the
        /// sub-app is missing or outdated.
        /// </summary>
        void DownloadSubRes()
        {
            SubAppSuperDownloadMan.Current
                .AddDownload(DownloadOptions
                .ForSubApp(_subAppID));
        }

        void LoadSubScene()
        {
            string subAppID = _subAppID;
            SubAppManagementData subAppData = SubAppMan.GetData(subAppID);
            bool isInstall = subAppData.CheckIsInstalled();
            bool isNeedUpdate = subAppData.CheckNeedsUpdate();
            XPI.Log.Error($"子包是否安装：【{isInstall}】");
            XPI.Log.Error($"子包是否需要更新：【{isNeedUpdate}】");
            // A missing or outdated sub-app starts a download and returns, so the button must be
            // pressed again once that download finishes.
            if (!isInstall || isNeedUpdate)
            {
                DownloadSubRes();
                return;
            }

            // Before launch the host app stops its downloads, tweens, all audio channels, UI and
            // daily download, and removes its cheat groups. This block then removes itself.
            SubAppSuperDownloadMan.Current.CancelAll();
            DOTween.KillAll();
            Audio.Bgm.StopAll(); ;
            Audio.Voice.StopAll();
            Audio.Sound.StopAll();
            AppCore.UI.CloseAll();
            Audio.CharacterVoice.StopAll();
            AppCore.Facade.SendNotification("silencedownloadcmds_stop_daily_download");
            XPI.Cheat.RemoveGroup(XPI.Cheat.GetGroup("EVO"));
            XPI.Cheat.RemoveGroup(XPI.Cheat.GetGroup("main"));
            XPI.Cheat.RemoveGroup(XPI.Cheat.GetGroup("分享"));
            XPI.Cheat.RemoveGroup(XPI.Cheat.GetGroup("Performance Controller"));
            XPI.Cheat.RemoveGroup(_iCheatGroup);
            RemoveBlockSelf();
            SubAppSystem.Launch(subAppID);

        }

        private void LoadUnitExam()
        {
            // Marks the cheat entry and stores the chosen question type in TempData before any
            // download starts.
            AppCore.TempData.SetBool("单元考作弊进入", true);
            AppCore.TempData.SetString("单元考作弊题型", _answerQuestionType.ToString());

            //判断是否需要加载
            string[] segment = _segmentProxy.GetAllFinalFightSegment(true);
            bool isNeedUpdate = false;
            for (int i = 0; i < segment.Length; i++)
            {
                if (_downloadProxy.CheckNeedUpdateSegment(segment[i]))
                {
                    isNeedUpdate = true;
                    break;
                }
            }
            if (isNeedUpdate)
            {
                _downloadWidget.Init(segment, null, null, OnDoneUnitExam);

                SendNotification("segmentdownloadmanagecmds_download_segment", segment);
            }
            else
            {
                // Nothing to download, so the scene loads immediately through the success path.
                OnDoneUnitExam(null);
                XPI.Log.Info("已下载");
            }
        }

        private void LoadOldWordReview()
        {
            // Segments depend on the selected review game type, so changing the list field changes
            // both the download set and the scene.
            string[] segment = _segmentProxy.GetOldReviewSeg(_oldWordGameType).ToArray();
            bool isNeedUpdate = false;
            for (int i = 0; i < segment.Length; i++)
            {
                if (_downloadProxy.CheckNeedUpdateSegment(segment[i]))
                {
                    isNeedUpdate = true;
                    break;
                }
            }
            if (isNeedUpdate)
            {
                _downloadWidget.Init(segment, null, null, OnDoneOldWordReview);

                SendNotification("segmentdownloadmanagecmds_download_segment", segment);
            }
            else
            {
                OnDoneOldWordReview(null);
                XPI.Log.Info("已下载");
            }
        }

        void OnDoneUnitExam(Exception exception)
        {
            if (exception == null)
            {
                var finalSegmentName = _segmentProxy.GetFinalFightSegment();

                // The scene is loaded under ProjectID.Main with GetFinalFightSegment's names as
                // its segment list.
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene($"unitexam.seg/unitexam.unity", finalSegmentName.ToArray(), ProjectID.Main, null);
                XPI.Log.Info("下载完成");
            }
            else
            {
                // Failures become a toast whose text comes from the exception.
                SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            }
        }

        void OnDoneOldWordReview(Exception exception)
        {
            if (exception == null)
            {
                string unityName = string.Empty;
                // Each game type maps to its own scene path; a type without a case leaves
                // unityName empty.
                switch (_oldWordGameType)
                {
                    case OldWordGameType.救小滴答:
                        unityName = "oldwordreviewrescue.seg/oldwordreviewrescue.unity";
                        break;
                    case OldWordGameType.跳沙地:
                        unityName = "oldwordreviewjumpsandpit.seg/oldwordreviewjumpsandpit.unity";
                        break;
                    case OldWordGameType.爬梯踩怪:
                        unityName = "oldwordreviewtreadmonster.seg/oldwordreviewtreadmonster.unity";
                        break;
                    case OldWordGameType.躲避小熊:
                        unityName = "oldwordreviewavoidbears.seg/oldwordreviewavoidbears.unity";
                        break;
                    default:
                        break;
                }

                // The segment list is fetched again from the game type instead of being reused
                // from LoadOldWordReview.
                AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadScene($"{unityName}", _segmentProxy.GetOldReviewSeg(_oldWordGameType).ToArray(), ProjectID.Main, null);
                XPI.Log.Info("下载完成");
            }
            else
            {
                SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            }
        }

        void DownloadOther()
        {
            // Collects a catalog name for every SpriteData row, the lesson segments for lessons 1,
            // 2, 4 and 360, and the RoastChicken training segments.
            List<string> other = new List<string>();
            var allSprite = Finder.All<SpriteData>();
            for (int i = 0; i < allSprite.Count; i++)
            {
                other.Add(_segmentProxy.GetSpriteSegmentCatalogName(allSprite[i].ID));
            }
            other.AddRange(_segmentProxy.GetLessonSegmentName(1));
            other.AddRange(_segmentProxy.GetLessonSegmentName(2));
            other.AddRange(_segmentProxy.GetLessonSegmentName(4));
            other.AddRange(_segmentProxy.GetLessonSegmentName(360));
            var trainSegmentNames = _segmentProxy.GetSpriteTrainSegmentName(new[] { TrainingItemType.RoastChicken });
            other.AddRange(trainSegmentNames);
            //判断是否需要加载
            bool isNeedUpdate = false;
            for (int i = 0; i < other.Count; i++)
            {
                if (_downloadProxy.CheckNeedUpdateSegment(other[i]))
                {
                    isNeedUpdate = true;
                    break;
                }
            }
            // As in the other loaders, one outdated name is enough to send the whole list,
            // up-to-date ones included.
            if (isNeedUpdate)
            {
                _downloadWidget.Init(other.ToArray(), null, null, OnDone);

                SendNotification("segmentdownloadmanagecmds_download_segment", other.ToArray());
            }
            else
            {
                XPI.Log.Info("已下载");
            }
        }

        void OnDone(Exception exception)
        {
            // Success here only logs; no scene follows.
            if (exception == null)
            {
                XPI.Log.Info("下载完成");
            }
            else
            {
                SendNotification("appcmd_skip_show_toast", ChineseCharacterUtility.GetDownloadExTip(exception));
            }
        }
    }
}
