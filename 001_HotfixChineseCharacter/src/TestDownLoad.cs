/*
 * Builds a debug cheat group whose buttons download a resource segment in the background, load
 * only its sub-catalog, or load its scene, plus a text field that sets the segment name. The group
 * is created in OnRegistered and cleared and removed in OnRemoved. All three actions read the
 * shared segment name. This mediator listens to no notices and registers no proxies or commands,
 * returning null for each.
 */
using System;
using System.Collections.Generic;
using XPI;
using static XPI.Cheat;
using Babybus.Evo.SubAppSys;
using Babybus.Evo.SubAppSys.SuperDownload;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter
{
    public class TestDownLoad : BlockMediator
    {
        public const string NAME = "TestDownLoad";
        private ICheatGroup _iCheatGroup;
        /// <summary>
        /// Read by all three actions and changed only by the string field's callback.
        /// </summary>
        private string _segmentName = "lesson001";

        public TestDownLoad() : base("TestDownLoad", null)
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

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        protected override void OnRegistered()
        {
            // Kept in a field so OnRemoved clears and removes this same group.
            _iCheatGroup = Cheat.GetGroup("DownLoadGroup", true);
            Entry[] iCheats = new[]
            {
                Entry.Button("下载", Download),
                Entry.Button("加载场景", () => { Load(true); }),
                Entry.Button("仅加载Catalog", () => { Load(false); }),
                Entry.StringField("资源名称", "lesson001", (string name) => { _segmentName = name; }, false),
            };
            _iCheatGroup.AddCheats(iCheats);
        }

        protected override void OnRemoved()
        {
            _iCheatGroup.Clear();
            Cheat.RemoveGroup(_iCheatGroup);
        }

        private void Download()
        {
            // Starts a background download of the single named segment and passes this mediator,
            // wrapped by AsDestroyable, to SetRefObject.
            SubAppSuperDownloadMan.Current
                .AddDownload(DownloadOptions.ForSegments(AppCore.SubAppID, new string[] { _segmentName }, SubAppDownloadMode.Background, null), false)
                .SetRefObject(SObjectExtensions.AsDestroyable(this));
        }

        /// <summary>
        /// With false, only the sub-catalog is loaded and its result is logged; with true, the
        /// scene is loaded instead.
        /// </summary>
        private async void Load(bool isloadScene)
        {
            if (!isloadScene)
            {
                var restult = await SubAppSystem.Manager.LoadSubCatalog(AppCore.SubAppID, _segmentName, true, Token);
                Log.Info("bblog 加载 " + restult);
                return;
            }

            var assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            // The scene path is built from the segment name, so "lesson001" gives
            // "lesson001.seg/lesson001.unity".
            assetUtilityProxy.LoadScene(_segmentName + ".seg/" + _segmentName + ".unity", new string[] { _segmentName }, ProjectID.CharacterLearning,
                null, null);
        }
    }
}
