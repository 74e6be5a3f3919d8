/*
 * Mediator for the connecting-courses scene. It binds the two UI roots that the scene view located
 * to their view classes, registers one data proxy and two command types keyed by name, and
 * subscribes to no notices. Time.timeScale is forced to 1 both when data is initialised and when
 * the mediator is removed.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class ConnectingCoursesSceneMediator : SceneMediator
    {
        public new const string NAME = "ConnectingCoursesSceneMediator";

        private readonly ConnectingCoursesSceneView _view;
        private readonly SScene _sscene;

        public ConnectingCoursesSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The as cast gives null for any other view type, and ManualBindUI would then fail on
            // _view.
            _view = viewComponent as ConnectingCoursesSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            // Both GameObjects come from ConnectingCoursesSceneView.InitFinder, which runs before
            // this mediator is created.
            UIManager.BindUI(_view.UI_Wnd_CoursePanel.transform, typeof(Hotfix.ChineseCharacter.ConnectingCourses.UI_Wnd_CoursePanelView), UIs.WndCoursePanel);
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(Hotfix.ChineseCharacter.UI_Frm_ScreenMaskView), Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            var list = new List<IProxy>();
            list.Add(new ConnectingCoursesProxy()); // 连线课数据代理
            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Each key is the name under which the paired command type is registered for this
            // scene.
            var dic = new Dictionary<string, Type>();
            dic.Add("connectingcourseswritecmds_ccourse_write_loading", typeof(Hotfix.ChineseCharacter.CcourseWriteLoadingCmd));
            dic.Add("awardencouragementcmds_show_award_encouragement", typeof(Hotfix.ChineseCharacter.ShowAwardEncouragementCmd));
            return dic;
        }

        public override List<string> ListenNotices()
        {
            // Returning null subscribes to nothing, so HandleNotices is never given any work here.
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
           
        }

        public override void OnInitData()
        {
            // Resetting the time scale means the scene starts at normal speed even if an earlier
            // scene left it paused or scaled.
            Time.timeScale = 1;
        }

        public override void OnInitWidget()
        {
            
        }

        public override void OnRemove()
        {
            base.OnRemove();
            
            // The time scale is restored on removal as well, so a change made while the scene ran
            // does not carry into the next scene.
            Time.timeScale = 1;
        }
    }
}
