/*
 * Connects the unit exam scene view to PureMVC. It registers a new UnitExamProxy, binds the
 * screen-mask UI found by the view, and on data initialization registers UnitExamManageBlock with
 * the view, then sends INIT_GAME_SCENE. It registers no commands and listens to no notices, so
 * HandleNotices is never given work.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.SubAppSys;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.Table;
using PureMVC.Patterns.Mediator;
using UnityEngine.UI;
using App.Main;
using TMPro;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UnitExamSceneMediator : SceneMediator
    {
        public new const string NAME = "UnitExamSceneMediator";

        private readonly UnitExamSceneView _view;

        private readonly SScene _sscene;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewComponent"></param>
        /// <param name="scene"></param>
        public UnitExamSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as UnitExamSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView),
                Main.UIs.FrmScreenMask);
        }

        public override List<IProxy> RegisterProxies()
        {
            // A new proxy is created for each mediator, so its OnRegistered reads the current map
            // every time the exam scene is built.
            return new List<IProxy>
            {
                new UnitExamProxy()
            };
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Null means this mediator registers no commands.
            return null;
        }

        public override List<string> ListenNotices()
        {
            // Null means this mediator subscribes to no notices.
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            RegisterBlock<UnitExamManageBlock>(_view);
            // The manage block is registered before INIT_GAME_SCENE is sent.
            SendNotification(UnitExamCmds.INIT_GAME_SCENE);
        }

        public override void OnInitWidget()
        {
        }
    }
}
