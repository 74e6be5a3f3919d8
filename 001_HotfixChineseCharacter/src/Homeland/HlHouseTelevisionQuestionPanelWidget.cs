/*
 * Adapts the question panel for the house television. Opening a question locks the camera and
 * pauses sprite movement, and both exit paths undo this by resuming sprite movement and unlocking
 * the camera. Each exit path then calls ContinueTelevision on HlHouseProxy, with false when the
 * panel is closed and true after a successful settlement.
 */
namespace Hotfix.ChineseCharacter.Homeland {
    public class HlHouseTelevisionQuestionPanelWidget : HlQuestionPanelWidget {

        protected HlHouseTelevisionQuestionPanelWidget(UnityEngine.Transform transform) : base(transform) {
        }


        /// <summary>
        /// 点击问题接口
        /// </summary>
        public override void ClickPopToQuestion(int index)
        {
            base.ClickPopToQuestion(index);
            // The lock is opened with the same string argument that both exit paths send when
            // closing it.
            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state",new object[]{ "点击答题按钮 ClickPopToQuestion" });
            AppCore.Facade.SendNotification("hlhousespritecmds_pause_sprite_move");
        }
        public override void CloseButtonCallBack()
        {
            base.CloseButtonCallBack();
            FailHide();
            AppCore.Facade.SendNotification("hlhousespritecmds_continue_sprite_move");
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", new object[] { "点击答题按钮 ClickPopToQuestion" });
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ContinueTelevision(false);
        }
        public override void SuccessSettlementEndCallback()
        {
            // Unlike the other overrides, this one calls no base method, and it hides the panel
            // itself by deactivating the game object last.
            AppCore.Facade.SendNotification("appcmd_show_back");
            AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").ContinueTelevision(true);
            AppCore.Facade.SendNotification("hlhousespritecmds_continue_sprite_move");
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", new object[] { "点击答题按钮 ClickPopToQuestion" });
            gameObject.SetActive(false);
        }
    }
}
