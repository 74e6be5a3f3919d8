/*
 * Moves and plays the correct-answer tip effect in the guide frame when notices arrive, and hides
 * it on the hide notice. A show notice carries a position, an offset and a flag that says whether
 * the position is already in UI space. World positions are projected through the main camera to
 * the screen and back out through the UI camera, so the effect lands over the world object.
 */
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_GuideMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_GuideMediator";

        private const string HistoryStoryCmds_ShowRightGuideTip = "historystorycmds_show_right_guide_tip";
        private const string HistoryStoryCmds_HideGuide = "historystorycmds_hide_guide";

        private readonly UI_Frm_GuideView _view;

        public UI_Frm_GuideMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_GuideView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>
            {
                HistoryStoryCmds_ShowRightGuideTip,
                HistoryStoryCmds_HideGuide,
            };

            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HistoryStoryCmds_ShowRightGuideTip:
                    // A show notice with fewer than three arguments is ignored without any effect.
                    if (args.Length >= 3)
                    {
                        OnShowRightGuideTip((Vector3)args[0], (Vector2)args[1], (bool)args[2]);
                    }
                    break;
                case HistoryStoryCmds_HideGuide:
                    OnHideGuide();
                    break;
            }
        }
        private void OnShowRightGuideTip(Vector3 wordPosition, Vector2 offset, bool isUILayer = false)
        {
            if (isUILayer)
            {
                // Only x and y are taken from the given position; the effect keeps its own z
                // depth.
                _view.RightTipEffect.transform.position = new Vector3(wordPosition.x, wordPosition.y, _view.RightTipEffect.transform.position.z);
                // The offset is added after the position is set, so it shifts the anchored
                // position relative to that point. It is added to the current value, not assigned.
                _view.RightTipEffect_RectTransform.anchoredPosition += offset;
            }
            else
            {
                // Converts from world space to screen pixels with the main camera, then to the UI
                // camera's world space. The effect's z is restored afterwards.
                Vector3 position = Camera.main.WorldToScreenPoint(wordPosition);
                position = AppCore.UI.UICamera.ScreenToWorldPoint(position);
                position.z = _view.RightTipEffect.transform.position.z;

                _view.RightTipEffect.transform.position = position;
                _view.RightTipEffect_RectTransform.anchoredPosition += offset;
            }
            App.Main.EffectManager.PlayHolders(_view.RightTipEffect.name, _view.RightTipEffect);
        }
        private void OnHideGuide()
        {
            App.Main.EffectManager.HideHolders(_view.RightTipEffect.name, _view.RightTipEffect);
        }
    }
}
