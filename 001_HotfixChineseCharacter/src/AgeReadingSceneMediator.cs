/*
 * Sets up the age-reading scene. It binds the screen-mask UI, supplies one proxy and one command
 * mapping, registers a main panel block and adds a debug cheat group whose buttons toggle stored
 * boolean flags or spawn a test widget. OnInitData fills _blockId and _group, and OnRemoved later
 * tears both down, so OnRemoved depends on OnInitData having run. OnInitWidget reports module
 * entry only when history's minCheckpoint is -1, then always resets history.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Cheat;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class AgeReadingSceneMediator : SceneMediator
    {
        public const string NAME = "AgeReadingSceneMediator";

        private readonly AgeReadingSceneView _view;

        private readonly SScene _sscene;
        
        protected List<string> _blockId;

        private ICheatGroup _group;

        private AgeReading.MyTestWidget _test;

        public AgeReadingSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The `as` cast leaves _view null if viewComponent is not an AgeReadingSceneView, and
            // ManualBindUI and OnInitData both dereference it.
            this._view = viewComponent as AgeReadingSceneView;
            this._sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            var list = new List<IProxy>();
            list.Add(new AgeReading.AgeReadingProxy());
            return list;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            var dict = new Dictionary<string, System.Type>();
            // The string key is what the command type is registered under, so dispatching that key
            // runs AgeReadingCmds.
            dict.Add("agebasedreadingcmds_age_reading", typeof(AgeReadingCmds));
            return dict;
        }

        public override List<string> ListenNotices()
        {
            // No notices are subscribed, so the empty HandleNotices below is never given anything
            // to handle.
            return new List<string>();
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").CheckLoadNotoFont();
            // The id that RegisterBlock returns is kept because OnRemoved passes each stored id to
            // RemoveBlock.
            _blockId = new List<string> { RegisterBlock<AgeReading.ArMainPanelBlock>(_view) };
            #region 作弊菜单
            var cheats = new List<Entry>
            {
                Entry.Button("测试音频", () =>
                {
                    // The first press loads the prefab and instantiates it under the window layer.
                    // Later presses call Dispose(true) on that same widget instead of creating
                    // another.
                    if (_test == null)
                    {
                       var architecture = AppCore.Res.Load<GameObject>("agereading.seg/ui/测试/音频测试按钮.prefab");
                       _test = AddWidget<AgeReading.MyTestWidget>(Object.Instantiate(architecture.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
                    }
                    else
                    {
                        _test.Dispose(true);
                    }
                }),
                Entry.Button("分龄环境", () =>
                {
                    // Each press reads the stored flag, inverts it and writes it back, so a stored
                    // false becomes true and the log reports the new value.
                    var state = !AppCore.DataSave.BoolValue["NetWorkState"];
                    AppCore.DataSave.BoolValue["NetWorkState"] = state;
                    Log.Info($"bblog 当前分龄阅读环境："+ (state ?"正式线":"测试线"), Color.red);
                }),
                Entry.Button("分龄阅读vip检测", () =>
                {
                    var state = !AppCore.DataSave.BoolValue["SetIgnoreAlbumIDCheck"];
                    AppCore.DataSave.BoolValue["SetIgnoreAlbumIDCheck"] = state;
                    Log.Info($"bblog 当前分龄阅读 是否忽视vip后台检测："+ (state ?"忽视":"不忽视"), Color.red);
                }),
                Entry.Button("设置vip", () =>
                {
                    var state = !AppCore.DataSave.BoolValue["TestVip"];
                    AppCore.DataSave.BoolValue["TestVip"] = state;
                    Log.Info($"bblog 是否强制vip状态："+state.ToString(), Color.red);
                }),
            };
            // The group reference is kept so OnRemoved can pass it to Cheat.RemoveGroup.
            _group = Cheat.GetGroup("分龄阅读", true);
            _group.AddCheats(cheats);
            #endregion
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            // Removes every block registered in OnInitData, and clearing the list afterwards drops
            // the ids.
            for (int i = 0; i < _blockId.Count; i++)
            {
                RemoveBlock(_blockId[i]);
            }

            _blockId = null;
            Cheat.RemoveGroup(_group); //移除作弊
        }

        public override void OnInitWidget()
        {
            var history = AppCore.Facade.GetProxy<HistoryCommonProxy>("HistoryCommonProxy");
            // The module-entry event is sent only when minCheckpoint is -1. The reset below runs
            // in either case, after this check has read the value.
            if (history.minCheckpoint == -1)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendEnterModule(SharjahEventProxy.ModuleType.分龄阅读);
            }

            history.ResetData();
        }
    }
}
