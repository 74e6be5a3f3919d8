/*
 * Wraps the shared question flow with park state for the kite panel. Opening a question sets the
 * proxy's answering flag, locks the camera and pauses the sprites. Closing and finishing both
 * clear the flag, unlock the camera and resume the sprites. Closing reports a failed kite, while a
 * successful settlement asks for a kite and restores the back button.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 公园风筝答题界面
    /// </summary>
    public class HlParkKiteQuestionPanelWidget : HlQuestionPanelWidget
    {
        /// <summary>
        /// 点击弹出答题界面
        /// 重写可以控制其他脚本
        /// </summary>
        public override void ClickPopToQuestion(int index)
        {
            // The flag is set before the base opens the question, so anything it triggers already
            // sees that a question is in progress.
            AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").isInAnswerQuestion = true;
            base.ClickPopToQuestion(index);
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
            AppCore.Facade.SendNotification("hlparkspritecmds_pause_sprite_move");
        }
        /// <summary>
        /// 点击关闭按钮回调
        /// </summary>
        public override void CloseButtonCallBack()
        {
            base.CloseButtonCallBack();
            AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").isInAnswerQuestion = false;
            // Closing counts as a failed attempt: the fail hide runs, and then the kite machine is
            // told that no kite was won.
            FailHide();
            AppCore.Facade.SendNotification("hlparkkitemachinecmds_fail_get_kite");
            // The pause and the resume both go out as park commands;
            // both names must stay matched to their handlers.
            AppCore.Facade.SendNotification("hlparkspritecmds_continue_sprite_move");
            // The unlock sends the same text as the lock in ClickPopToQuestion.
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
        }

        /// <summary>
        /// 结算返回按钮的时候调用此方法
        /// </summary>
        public override void SuccessSettlementEndCallback()
        {
            // Success clears the same flag as closing does, but without the fail hide or the
            // failure notice.
            AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy").isInAnswerQuestion = false;
            AppCore.Facade.SendNotification("appcmd_show_back");
            AppCore.Facade.SendNotification("hlparkkitemachinecmds_generate_kite");
            AppCore.Facade.SendNotification("hlparkspritecmds_continue_sprite_move");
            AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
            // The panel hides itself only after all notifications are sent. No base settlement
            // method is called here.
            gameObject.SetActive(false);
        }

        protected HlParkKiteQuestionPanelWidget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Adds nothing beyond the base finder setup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
