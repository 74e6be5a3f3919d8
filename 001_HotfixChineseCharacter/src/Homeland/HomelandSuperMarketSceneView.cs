/*
 * Builds the supermarket scene's view. The constructor first looks up the scene objects, then
 * creates one mediator and registers proxies, commands and that mediator through PureMVCUtil. The
 * found objects are exposed through properties that only InitFinder sets.
 */
using ILRuntime.Redstone;
using PureMVC.Patterns.Facade;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HomelandSuperMarketSceneView : SceneView
    {
        public const string AB = "homelandsupermarket.seg/homelandsupermarket.unity";

        /// <summary>
        /// InitFinder runs before InitMediator, so the properties below are already set by the time
        /// the mediator is created and registered.
        /// </summary>
        public HomelandSuperMarketSceneView(SScene scene)
        {
            // 创建finder
            InitFinder();
            // 创建mediator
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            HomelandSuperMarketSceneMediator sceneMediator = new HomelandSuperMarketSceneMediator(this, scene);

            // All three registrations use the same view and mediator, in the order proxy, command,
            // mediator.
            PureMVCUtil.RegisterSceneProxy(this, sceneMediator);
            PureMVCUtil.RegisterSceneCommand(this, sceneMediator);
            PureMVCUtil.RegisterSceneMediator(this, sceneMediator);
        }

        /// <summary>
        /// UI_Frm_ScreenMask
        /// </summary>
        public GameObject UI_Frm_ScreenMask { get; private set; }

        /// <summary>
        /// Main Camera
        /// </summary>
        public GameObject Main_Camera { get; private set; }

        /// <summary>
        /// AreaAll
        /// </summary>
        public GameObject AreaAll { get; private set; }

        /// <summary>
        /// WheelBarrowPoint
        /// </summary>
        public GameObject WheelBarrowPoint { get; private set; }

        /// <summary>
        /// SpriteBornPoint
        /// </summary>
        public GameObject SpriteBornPoint { get; private set; }

        /// <summary>
        /// HolidayParent
        /// </summary>
        public GameObject HolidayParent { get; private set; }

        protected override void InitFinder()
        {
            // Only the mask is looked up by a full path under the UI root; the other objects are
            // found by a single name.
            UI_Frm_ScreenMask = FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            Main_Camera = FindObject("Main Camera");
            AreaAll = FindObject("AreaAll");
            WheelBarrowPoint = FindObject("WheelBarrowPoint");
            SpriteBornPoint = FindObject("SpriteBornPoint");
            HolidayParent = FindObject("HolidayParent");
        }
    }
}
