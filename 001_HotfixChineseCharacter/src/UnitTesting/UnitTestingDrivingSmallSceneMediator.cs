/*
 * Mediator for the small driving scene. It binds the screen mask UI, registers the small-scene
 * proxy, and readies the scene on either of two notices. OnInitData registers the shared driving
 * block and sets the driving proxy's map info to a LittleMapInfo.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.ChineseCharacter.Main;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingDrivingSmallSceneMediator : SceneMediator
    {
        public new const string NAME = "UnitTestingDrivingSmallSceneMediator";
        private readonly UnitTestingDrivingSmallSceneView _view;
        private readonly SScene _sscene;

        public UnitTestingDrivingSmallSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingDrivingSmallSceneView;
            _sscene = scene;
        }
        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), UIs.FrmScreenMask);
        }
        public override List<IProxy> RegisterProxies()
        {
            // A fresh proxy is created each time this is called.
            List<IProxy> tmpList = new List<IProxy>();
            tmpList.Add(new UnitTestingDrivingSmallProxy());
            return tmpList;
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
            // Load failure also readies the scene, so it does not stay waiting.
            if (name == "appcmd_res_load_fail" || name == "unittestingdrivingbasecmds_scene_ready")
                (_sscene as UnitTestingDrivingSmallScene).SceneReady();
        }

        public override void OnInitData()
        {
            RegisterBlock<UnitTestingDrivingBaseBlock>();
            // Writes to the shared driving proxy's map info, fetched by name.
            AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME).mapInfo = new LittleMapInfo();
        }

        public override void OnInitWidget()
        {

        }
    }
}
