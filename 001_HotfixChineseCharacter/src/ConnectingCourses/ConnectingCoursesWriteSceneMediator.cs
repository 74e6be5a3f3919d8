/*
 * Mediator for the writing scene. It registers only ConnectingCoursesWriteProxy, listens to no
 * notices and registers no commands. OnInitWidget attaches a camera widget to the view's main
 * camera and registers it as the scene camera block. It then chooses a block by course id and
 * reports the scene entry for that course.
 */
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.Playables;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesWriteSceneMediator : SceneMediator
    {
        public const string NAME = "ConnectingCoursesWriteSceneMediator";

        private readonly ConnectingCoursesWriteSceneView _view;
        private readonly SScene _sscene;

        public ConnectingCoursesWriteSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as ConnectingCoursesWriteSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            List<IProxy> proxies = new List<IProxy>();
            {
                proxies.Add(new ConnectingCoursesWriteProxy());
            }
            return proxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            // No notices are subscribed, which is why HandleNotices has an empty body.
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }


        public override void OnInitData()
        {
            // Time scale is reset to 1 on both init and removal, so a paused value does not carry
            // between scenes.
            Time.timeScale = 1.0F;
        }

        public override void OnInitWidget()
        {
            var cameraBlock = AddWidget<MainCameraWidget>(_view.MainCamera.transform);
            RegisterBlock<SceneCameraBlock>(cameraBlock);

            // Course ids below 3 use the video block: id 2 gets CcourseWriteVideoBlock, while id 3
            // takes the other branch and gets ConnectingCoursesWriteBlock.
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").curEntryCourseId < 3)
            {
                RegisterBlock<CcourseWriteVideoBlock>(_view);
            }
            else
            {
                // Camera parameters are applied only in the writing-block path. The video path
                // leaves the camera widget as it was added.
                AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SetCameraParemer(cameraBlock);
                RegisterBlock<ConnectingCoursesWriteBlock>(_view);
            }
            // Sent after either branch, so entry is reported for both video and writing courses.
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendSchoolChineseEnter(
                AppCore.Facade.GetProxy<GameProxy>("GameProxy").curEntryCourseId,
                SharjahEventProxy.SchoolChineseModule.写字专项, "");
        }

        public override void OnRemove()
        {
            base.OnRemove();
            Time.timeScale = 1.0F;
        }

    }
}
