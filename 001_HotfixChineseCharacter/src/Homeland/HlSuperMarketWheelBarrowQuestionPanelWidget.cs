/*
 * Closes the wheelbarrow question panel along one of two exits. Closing sends a failed finish,
 * runs the base close, resumes sprites, stops the wheelbarrow mission sprite, and releases the
 * camera lock. Success sends a successful finish and the show-back command, does the same resume,
 * stop and unlock steps, and hides the panel itself without the base close. The camera-unlock
 * message reuses the text that the scene wheelbarrow widget sends when it locks the camera.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlSuperMarketWheelBarrowQuestionPanelWidget : HlQuestionPanelWidget
	{
		protected HlSuperMarketWheelBarrowQuestionPanelWidget(Transform transform) : base(transform)
		{
		}

		public override void CloseButtonCallBack()
		{

			// The failed finish is sent before the base close runs.
			AppCore.Facade.SendNotification("hlsupermarketwheelbarrowcmds_finish_question_scene_wheel_barrow",
				false);
			base.CloseButtonCallBack();
			AppCore.Facade.SendNotification("hlsupermarketspritecmds_continue_sprite_move");
			AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy").StopTargetMissionSprite("购物车");
			AppCore.Facade.SendNotification("hlsupermarketcameracmds_close_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
		}
		
		public override void SuccessSettlementEndCallback()
		{
			AppCore.Facade.SendNotification("hlsupermarketwheelbarrowcmds_finish_question_scene_wheel_barrow", true);
			AppCore.Facade.SendNotification("appcmd_show_back");
			AppCore.Facade.SendNotification("hlsupermarketspritecmds_continue_sprite_move");
			AppCore.Facade.GetProxy<HlSuperMarketProxy>("HlSuperMarketProxy").StopTargetMissionSprite("购物车");
			AppCore.Facade.SendNotification("hlsupermarketcameracmds_close_camera_lock_state", "点击答题按钮 ClickPopToQuestion");
			gameObject.SetActive(false);
		}
	}
}
