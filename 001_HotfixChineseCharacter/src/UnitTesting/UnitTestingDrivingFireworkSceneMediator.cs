/*
 * Mediator for the firework driving scene. It binds the screen mask UI, registers no proxies or
 * commands, and listens for two notices, either of which marks the scene ready. OnInitData
 * registers the shared driving block and sets the driving proxy's map info to a FireworkMapInfo.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingDrivingFireworkSceneMediator : SceneMediator
    {
        public new const string NAME = "UnitTestingDrivingFireworkSceneMediator";
        private readonly UnitTestingDrivingFireworkSceneView _view;
        private readonly SScene _sscene;

        public UnitTestingDrivingFireworkSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The as-cast yields null if the view is another type.
            _view = viewComponent as UnitTestingDrivingFireworkSceneView;
            _sscene = scene;
        }
        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), UIs.FrmScreenMask);
        }
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string> { "unittestingdrivingbasecmds_scene_ready", "appcmd_res_load_fail" };
        }

        public override void HandleNotices(string name, object[] args)
        {
            // A resource load failure also readies the scene, so it is not left waiting.
            if (name == "appcmd_res_load_fail" || name == "unittestingdrivingbasecmds_scene_ready")
                (_sscene as UnitTestingDrivingFireworkScene).SceneReady();
        }

        public override void OnInitData()
        {
            RegisterBlock<UnitTestingDrivingBaseBlock>();
            // Changes data on the shared UnitTestingDrivingProxy, which is fetched by name from
            // the facade.
            AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME).mapInfo = new FireworkMapInfo();
        }

        public override void OnInitWidget()
        {

        }
    }
}
