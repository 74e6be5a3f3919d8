/*
 * Mediator for the avoid-bears review screen. It listens for one progress notice and passes that
 * notice's first argument, cast to a GameObject array, to a boss progress widget attached under
 * the view's Progress object. OnInitData must run before any PROGRESS_UP notice arrives, because
 * HandleNotices uses the widget that OnInitData creates.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// 躲避熊
    /// UICtrlType : UINotEscape
    /// UILevel : layer1
    /// </summary>

    public class UI_Frm_OldWordReviewAvoidBearsMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_OldWordReviewAvoidBearsMediator";
        private readonly UI_Frm_OldWordReviewAvoidBearsView _view;
        
        /// <summary>
        /// Null until OnInitData attaches it.
        /// </summary>
        private AB_BossProgressWidget _progressWidget;

        public UI_Frm_OldWordReviewAvoidBearsMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The as cast gives null if the component is not this view type, and OnInitData reads
            // _view.Progress.
            _view = viewComponent as UI_Frm_OldWordReviewAvoidBearsView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                OldWordReviewAvoidBearsCmds.PROGRESS_UP
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            if (name == OldWordReviewAvoidBearsCmds.PROGRESS_UP)
            {
                // The cast throws if the sender passes anything other than a GameObject array in
                // the first slot.
                _progressWidget.ProgressUp((GameObject[])args[0]);
            }
        }

        public override void OnInitData()
        {
            _progressWidget = AddWidget<AB_BossProgressWidget>(_view.Progress.transform);
        }
        

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
