/*
 * Adds two debug cheat buttons for testing the character learning module: one downloads its
 * segments and one opens its scene. OnRegistered looks up the download and asset proxies and
 * registers both buttons, and OnRemove unregisters them. The download button asks
 * SegmentDownloadProxy whether any listed catalog needs an update. If one does, it attaches a
 * SegmentDownloadWidget and sends a download notification that carries the catalog names. The
 * enter button loads the manager scene with the catalogs returned by GetCatalogs.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 用于临时测试汉字学习模块
    /// </summary>
    public class TestCharacterLearningBlock : BlockMediator
    {
        public new const string NAME = "TestCharacterLearningBlock";

        private SegmentDownloadProxy _downloadProxy;
        private SegmentProxy _segmentProxy;
        private AssetUtilityProxy _assetUtilityProxy;

        /// <summary>
        /// The cheat entries are kept in fields so OnRemove can remove the same instances it added.
        /// </summary>
        private XPI.Cheat.Entry _downLoadCheat;
        private XPI.Cheat.Entry _enterCheat;

        private SegmentDownloadWidget _downloadWidget;
        
        public TestCharacterLearningBlock() : base(NAME, null)
        {

        }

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

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
           _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");

            // Each button runs its callback when pressed in the cheat group.
            _downLoadCheat = XPI.Cheat.Entry.Button("新字学习下载", CharacterLearningDownload);
            _enterCheat = XPI.Cheat.Entry.Button("新字学习进入", EnterCharacterLearning);
            AppCore.CheatGroup.AddCheat(_downLoadCheat);
            AppCore.CheatGroup.AddCheat(_enterCheat);

            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
        }

        #region Segment

        private void EnterCharacterLearning()
        {
            LoadCharacterLearning();
        }

        private void CharacterLearningDownload()
        {
            // A download starts only when CheckUpdate reports that at least one catalog needs
            // updating. Otherwise only a log line is written.
            var needUpdate = CheckUpdate();
            XPI.Log.Info("bblog 是否需要更新：" + needUpdate);
            if (needUpdate)
            {
                // The last entry formats 1 with D3, giving "lesson001".
                var catalogs = new[]
                {
                    "characterlearningmanager",
                    "interactionstep",
                    "learnstep",
                    "learnstepdragcard",
                    "learnstepfreezecard",
                    "learnstepbumpercar",
                    "learnsteppuzzle",
                    
                    //图集
                    "z_0x7259",
                    
                    //测试使用音频
                    $"lesson{1:D3}"
                };

                // The widget is created once, under the GlobalEventProxy's dontDestoryObj
                // transform, and reused on later presses. Init is still called on every press.
                if(_downloadWidget == null)
                    _downloadWidget = this.AddWidget<SegmentDownloadWidget>(AppCore.Facade.GetProxy<GlobalEventProxy>("GlobalEventProxy").dontDestoryObj.transform);
                
                _downloadWidget.Init(catalogs, null, null, OnDone);
                // The same catalog array passed to the widget goes out as the notification
                // argument.
                SendNotification("segmentdownloadmanagecmds_download_segment", catalogs);
            }
            else
            {
                XPI.Log.Info("不需要下载");
            }
        }

        private bool CheckUpdate()
        {
            // This list omits "learnsteppuzzle". An update to that catalog alone therefore does
            // not make CheckUpdate return true.
            var catalogs = new List<string>
            {
                "characterlearningmanager",
                "interactionstep",
                "learnstep",
                "learnstepdragcard",
                "learnstepfreezecard",
                "learnstepbumpercar",
                //图集
                "z_0x7259",
                //测试使用音频
                $"lesson{1:D3}"
            };
            return _downloadProxy.CheckNeedUpdateSegmentAll(catalogs);
        }

        //下载完成的回调
        private void OnDone(System.Exception exception)
        {
            // A non-null exception produces no log or other handling.
            if (exception == null)
            {
                XPI.Log.Info("bblog 下载完成");
            }
        }

        private void LoadCharacterLearning()
        {
            // The ?. skips the call when ArCardCommonProxy is not registered.
            AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy")?.ClearOpenState();
            // The scene path lies inside the characterlearningmanager segment. The full catalog
            // list is passed as an array together with the project id.
            _assetUtilityProxy.LoadScene("characterlearningmanager.seg/characterlearningmanager.unity", GetCatalogs().ToArray(), ProjectID.CharacterLearning);
        }
        #endregion
        
        private List<string> GetCatalogs()
        {
            var catalogs = new List<string>
            {
                "characterlearningmanager",
                "interactionstep",
                "learnstep",
                "learnstepdragcard",
                "learnstepfreezecard",
                "learnstepbumpercar",
                "learnsteppuzzle",
                //图集
                "z_0x7259",
                //测试使用音频
                $"lesson{1:D3}"
            };
            return catalogs;
        }

        
        
        public override void OnRemove()
        {
            // The base removal runs first, then both cheat buttons are taken out of the group.
            base.OnRemove();
            AppCore.CheatGroup.RemoveCheat(_downLoadCheat);
            AppCore.CheatGroup.RemoveCheat(_enterCheat);
        }
    }
}
