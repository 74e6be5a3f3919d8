/*
 * Drives the wardrobe scene: it supplies the scene's proxies, adds a group of debug cheat entries,
 * and loads the wardrobe UI once the homeland is no longer in its night display. OnInitData either
 * calls LoadUI directly or hands off to CheckIsNight, which keeps polling until IsShowNight turns
 * false. LoadUI preloads wardrobe assets, registers the camera and sprite blocks, then opens the
 * guide, container and back windows in that order, stopping after an await if the scene has been
 * destroyed. On BACK it saves sticker and wardrobe data before loading the sprite-house scene, and
 * OnRemove removes whatever blocks LoadUI managed to register.
 */
using App.Main;
using App.Main.Effects;
using Hotfix.ChineseCharacter.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using XPI;
using static XPI.Cheat;
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandWardrobeSceneMediator : SceneMediator
    {
        public const string NAME = "HomelandWardrobeSceneMediator";
        readonly HomelandWardrobeSceneView _view;
        private readonly SScene _sscene;
        /// <summary>
        /// Ids returned by RegisterBlock in LoadUI; they stay null until the asset preload has
        /// finished, which is why OnRemove checks for null.
        /// </summary>
        protected List<string> _blockId;
        HlWardrobeProxy _wardrobeProxy;
        HomelandProxy _homelandProxy;
        private ICheatGroup _group;
        private HomelandDayNightProxy _homelandDayNightProxy;
        
        /// <summary>
        /// Local copy of HomelandProxy.clearCount, shown and edited by the cheat int field.
        /// </summary>
        private int _cheatClearCount;
        public HomelandWardrobeSceneMediator(object viewComponent,SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as HomelandWardrobeSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView),
                UIs.FrmScreenMask);
        }
        /// <summary>
        /// Creates new homeland and wardrobe proxies and keeps references to them; HandleNotices
        /// and LoadUI use these fields instead of looking the proxies up.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            _homelandProxy = new HomelandProxy();
            _wardrobeProxy = new HlWardrobeProxy();
            List<IProxy> l = new List<IProxy>();
            l.Add(_homelandProxy);
            l.Add(_wardrobeProxy);
            return l;
        }
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> l = new List<string>();
            l.Add(AppCmd.BACK);
            return l;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // The sticker texture notice, the sprite wardrobe save and the guide flag all run
                // before the scene switch. The entrance type is recorded on GameProxy before
                // LoadSceneNotUnloadSegmentCatalog starts loading the sprite-house scene.
                case AppCmd.BACK:
                    SendNotification(HomelandWardrobeCmds.SAVE_STICKER_TEXTURE);
                    _homelandProxy.SaveSpriteWardrobeData();
                    _wardrobeProxy.SetCompleteFirstInGuide();
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).SetEnterType(EntranceType.精灵之家_衣柜);
                    AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME).LoadSceneNotUnloadSegmentCatalog("homelandspritehouse.seg/homelandspritehouse.unity");
                    break;
            }
        }

        public override void OnInitData()
        {
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>(HomelandDayNightProxy.NAME);

            // The wardrobe scene takes one touch at a time; nothing in this class turns
            // multi-touch back on.
            Input.multiTouchEnabled = false;
            _cheatClearCount = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).clearCount;
            // Each cheat closure looks up its proxy through the facade when it is pressed, not
            // when it is registered.
            List<Entry> entries = new List<Entry>();
            entries.Add(Entry.Button("开启黑夜", () =>
            {
                AppCore.Facade.SendNotification(HomelandCmds.DIRECT_ENTER_NIGHT);
            }));
            
            entries.Add(Entry.Button("全解锁礼物盒道具", () =>
            {
                AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).HlSetAllWardrobeToolUnlock(2, true);
            }));
            
            entries.Add(Entry.Button("全解锁游泳比赛道具", () =>
            {
                for (int i = 0; i < 46; i++)
                {
                    AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CheatUpdateSwimmingGameFinishCount();
                }
            }));
            
            // An edit goes both to the local copy and to HomelandProxy.clearCount, so the proxy
            // holds the new count at once.
            entries.Add(Entry.IntField("设设置缓存多少数量后清理", _cheatClearCount, (count) =>
            {
                _cheatClearCount = count;
                AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).clearCount = _cheatClearCount;
                Log.Info($"更新当前测试数量：{_cheatClearCount}", Color.green);
            }));
            entries.Add(Entry.Button("贴纸方案", () =>
                AppCore.Facade.SendNotification(HomelandWardrobeCmds.CHANGE_DECAL_MODULE)));
            // The toggle is stored in TempData under UnlockAllWardrobeItems. It starts from false
            // when no value is stored.
            entries.Add(Entry.BoolField("解锁全部服装", TempData.GetBool("UnlockAllWardrobeItems",false), value =>
            {
                TempData.SetBool("UnlockAllWardrobeItems",value);
            }));
            
            _group = Cheat.GetGroup("精灵岛");
            _group.AddCheats(entries);

            // This notice is sent before IsShowNight is read, so its handling comes before the
            // night check below.
            AppCore.Facade.SendNotification(HomelandCmds.ENTER_SCENE_CHECK, _view.MainCamera);
            if (_homelandDayNightProxy.IsShowNight)
            {
                CheckIsNight();
                return;
            }
            LoadUI();

        }

        /// <summary>
        /// Polls every 0.1 s with an empty tween. Each completion re-checks IsShowNight and either
        /// schedules another tween or calls LoadUI once. SetUpdate(true) runs the delay on unscaled
        /// time, so a zero time scale does not stall it. SetLink ties the tween to the main camera
        /// object, so polling ends when that object is destroyed.
        /// </summary>
        private void CheckIsNight()
        {
            DOTween.To(() =>0,x => { },1,0.1f).OnComplete(() =>
            {
                if (_homelandDayNightProxy.IsShowNight)
                {
                    CheckIsNight();
                }
                else
                {
                    LoadUI();
                }
            }).SetLink(_view.MainCamera.gameObject).SetUpdate(true);
        }
        /// <summary>
        /// This method is async void, so no caller observes exceptions from the preload or the
        /// window loads. Each Destroyed check after an await ends the sequence if the scene was
        /// torn down while waiting, so blocks and windows are not created for a removed scene.
        /// </summary>
        private async void LoadUI()
        {
            _wardrobeProxy.effectPlayer = _view.EffectPlayer;
            await _wardrobeProxy.WardrobeAssetsLoader.Preload();
            if (Destroyed)
            {
                return;
            }

            // Blocks are registered only after the assets are preloaded, and their ids are kept
            // for OnRemove.
            _blockId = new List<string>()
            {
                RegisterBlock<HlWardrobeCameraBlock>(_view),
                RegisterBlock<HlWardrobeSpriteBlock>(_view)
            };
            
            // SuppressCancellationThrow turns a cancelled show into a normal return, and the
            // Destroyed check then decides whether to go on.
            await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.FrmWardrobeUiContainer).SuppressCancellationThrow();

            if (Destroyed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.FrmBack).SuppressCancellationThrow();

            if (Destroyed)
            {
                return;
            }
        }
        
        /// <summary>
        /// Blocks are removed only if LoadUI got far enough to register them. ExitHomelandScene
        /// runs in every case, including removal during the night wait.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            if (_blockId != null)
            {
                for (int i = 0; i < _blockId.Count; i++)
                {
                    RemoveBlock(_blockId[i]);
                }
            }
            _homelandDayNightProxy.ExitHomelandScene();
        }
    }
}
