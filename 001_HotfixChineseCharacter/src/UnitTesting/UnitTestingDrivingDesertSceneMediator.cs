/*
 * Mediates the desert driving scene: on data init it registers the shared driving block and sets
 * the desert map info on the driving proxy. It listens for the scene-ready and
 * resource-load-failure notices. On scene ready it loads a terrain material picked by performance
 * tier and returns that work as a task through the notice's arguments; once the material is
 * applied, or when a load fails with a session open, it marks the scene ready.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingDrivingDesertSceneMediator : SceneMediator
    {
        public const string NAME = "UnitTestingDrivingDesertSceneMediator";

        private readonly UnitTestingDrivingDesertSceneView _view;
        private readonly ILRuntime.Redstone.SScene _sscene;

        public UnitTestingDrivingDesertSceneMediator(object viewComponent, ILRuntime.Redstone.SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitTestingDrivingDesertSceneView;
            _sscene = scene;
        }


        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView),
                Main.UIs.FrmScreenMask);
        }
        #region PureMVC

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
            var ls = new List<string>
            {
                "unittestingdrivingbasecmds_scene_ready",
                "appcmd_res_load_fail"
            };
            return ls;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingdrivingbasecmds_scene_ready":
                {
                    var ags =  args[0] as SceneReadyArgs;
                    // The task is stored on the args rather than awaited here, so the sender can
                    // await the material work; args[0] must be a SceneReadyArgs.
                    ags.afterReadyTask = AfterSceneReady(ags.token);
                    break;
                }
                case "appcmd_res_load_fail":
                    LoadFail();
                    break;
            }
        }

        #endregion

        #region Data
        public override void OnInitData()
        {
            this.RegisterBlock<UnitTestingDrivingBaseBlock>(null);
            // Shared driving code reads this map info to find the desert path points, timeline and
            // start and end lines.
            AppCore.Facade.GetProxy<UnitTestingDrivingProxy>("UnitTestingDrivingProxy").mapInfo = new DesertMapInfo();
        }
        #endregion

        #region View

        private async UniTask AfterSceneReady(CancellationToken token)
        {
            string matStr;
            // The low performance tier picks the cheaper terrain material; every other tier gets
            // the full one.
            if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
            {
                matStr = "unittestingdriving#desert/material/沙漠场景_沙漠低端.mat";
            }
            else
            {
                matStr = "unittestingdriving#desert/material/沙漠场景_沙漠.mat";
            }
            var abMat =await AppCore.Res.LoadAsync<Material>(matStr, token);
            // With a null result the scene is not marked ready here; only the load-fail notice
            // below can do that.
            if (abMat.Result != null)
            {
                // The loaded material is copied, so later changes to the renderer's material leave
                // the loaded asset unchanged.
                _view.Sha_mo_sai_dao__di_xing_MeshRenderer.material = new Material(abMat.Result);
                if (XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low)
                {
                    // On the low tier this object is also turned off after the cheaper material is
                    // set.
                    _view.Lu_zhou_qu_Zhi_wu2.SetActive(false);
                }
                ((object)_sscene as UnitTestingDrivingDesertScene).SceneReady();
            }
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        public override void OnInitWidget()
        {
        }

        private void LoadFail()
        {
            // Readiness is forced only while a session exists, and the conditional call is skipped
            // if the scene is not the desert scene.
            if (XPI.Scene.HasSession)
            {
                ((object)_sscene as UnitTestingDrivingDesertScene)?.SceneReady();
            }
        }
        #endregion
    }
}
