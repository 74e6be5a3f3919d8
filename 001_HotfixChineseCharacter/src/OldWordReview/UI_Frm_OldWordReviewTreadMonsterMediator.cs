/*
 * Mediates the tread-monster window: it attaches a boss progress widget to the view's Progress
 * object and raises it whenever a get_hit notice arrives with a position.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;
using System;
using Hotfix.ChineseCharacter.R.Main.OldWordReview;
using Babybus.Evo.AssetToolkit;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class UI_Frm_OldWordReviewTreadMonsterMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_OldWordReviewTreadMonsterMediator";

        private readonly UI_Frm_OldWordReviewTreadMonsterView _view;
        private TM_BossProgressWidget _progressWidget;

        public UI_Frm_OldWordReviewTreadMonsterMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_OldWordReviewTreadMonsterView;
        }

        public override List<string> ListenNotices()
        {
            // Builds a fresh list, so this override returns get_hit as its only notice.
            var list = new List<string>();
            list.Add("oldWordreviewtreadmonstercmds_get_hit");

            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "oldWordreviewtreadmonstercmds_get_hit":
                    {
                        // args[0] must be a Vector3, passed on as the hit position; the widget
                        // comes from OnInitData.
                        _progressWidget.ProgressUp((Vector3)args[0]);
                        break;
                    }
            }
        }

        public override void OnInitData()
        {
            // Creates the widget that HandleNotices relies on.
            _progressWidget = AddWidget<TM_BossProgressWidget>(_view.Progress.transform);
        }
    }
}
