/*
 * Ties a question panel's answer flow to the house scene: opening a question locks the camera and
 * pauses sprite movement, and closing or finishing unlocks and resumes them through Facade
 * notifications and the house proxy.
 */
using XPI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.UI.GridLayoutGroup;
using static Hotfix.AppCore;
using System.Runtime.CompilerServices;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBubbleQuestionPanelWidget : HlQuestionPanelWidget
    {
        protected HlHouseBubbleQuestionPanelWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Runs the base behaviour first, then freezes the scene while the question is open.
        /// </summary>
        public override void ClickPopToQuestion(int index)
        {
            base.ClickPopToQuestion(index);
            Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
            Facade.SendNotification("hlhousespritecmds_pause_sprite_move");
        }

        /// <summary>
        /// Reverses what ClickPopToQuestion set, then has the proxy handle the close and reset
        /// bubble state.
        /// </summary>
        public override void CloseButtonCallBack()
        {
            base.CloseButtonCallBack();

            FailHide();
            Facade.SendNotification("hlhousespritecmds_continue_sprite_move");
            Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
            Facade.GetProxy<HlHouseProxy>("HlHouseProxy").CloseButtonCallBack();
            Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ResetBubbleProperty();

        }

        /// <summary>
        /// Skips the base method, restores the scene, continues the bubbles and hides this panel
        /// itself.
        /// </summary>
        public override void SuccessSettlementEndCallback()
        {
            Facade.SendNotification("appcmd_show_back");
            Facade.SendNotification("hlhousespritecmds_continue_sprite_move");
            Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
            Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ContinuePaoPao();
            gameObject.SetActive(false);
        }
    }
}
