/*
 * Scene mediator that binds the three ArCard UI roots found by ArCardSceneView to their view types
 * and UI ids, and installs a debug cheat group with three buttons. Two of the buttons ask
 * ArCardCommonProxy to finish the AR game, one with false and one with true. The third writes
 * unlock data into two storage proxies. It registers no proxies, commands or notices of its own,
 * and returns null for each of them.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ArCardSceneMediator : SceneMediator
    {
        public new const string NAME = "ArCardSceneMediator";
        private readonly ArCardSceneView _view;
        private readonly ILRuntime.Redstone.SScene _sscene;

        public ArCardSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as ArCardSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            // Each call pairs a GameObject found by the view's InitFinder with a view type and a
            // UI id, so the view must have found its objects before this runs.
            UIManager.BindUI(_view.UI_Frm_ArCard.transform, typeof(UI_Frm_ArCardView), Main.UIs.FrmArCard);
            UIManager.BindUI(_view.UI_Wnd_ArCardChoose.transform, typeof(UI_Wnd_ArCardChooseView), Main.UIs.WndArCardChoose);
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            // OnRemoved removes the group by the same name, so both strings must stay equal or the
            // cheats outlive the scene.
            XPI.Cheat.ICheatGroup cheatGroup = XPI.Cheat.GetGroup("道具飞行测试");
            cheatGroup.AddCheat(XPI.Cheat.Entry.Button("AR完成5", StartCaster));
            cheatGroup.AddCheat(XPI.Cheat.Entry.Button("AR完成6", StartCaster2));
            cheatGroup.AddCheat(XPI.Cheat.Entry.Button("解锁精灵岛", UnlockSprite));
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            XPI.Cheat.RemoveGroup("道具飞行测试");
        }

        /// <summary>
        /// Saves the baby-info proxy with the island flag first. It then adds sprites S00 and S01,
        /// sets lesson id 3 and saves the common data proxy. Each proxy is saved separately, and
        /// the run ends with an error-level log message.
        /// </summary>
        private void UnlockSprite()
        {
            StorageBabyInfoProxy babyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            babyInfoProxy.SpriteIslandState = true;
            babyInfoProxy.Save();
            StorageCommonDataProxy storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            storageCommonDataProxy.AddSprite("S00", false);
            storageCommonDataProxy.AddSprite("S01", false);
            storageCommonDataProxy.SetLessonId(3);
            storageCommonDataProxy.Save();
            Log.Error("请重新运行");
        }
       
        private void StartCaster()
        {
            ArCardCommonProxy cardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            cardCommonProxy.CheatFinishGame(false);
        }

        private void StartCaster2()
        {
            ArCardCommonProxy cardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>(ArCardCommonProxy.NAME);
            cardCommonProxy.CheatFinishGame(true);
        }
    }
}
