/*
 * Runs the 0x591a interaction step. InitWidget builds the interaction widget, a DuoGameManager on
 * its MuchGame object and three floating cloud widgets. StartInteraction enables the prop camera
 * and starts a coroutine that sets up the game, plays an intro voice and starts the game with
 * OnFinish as its completion callback. OnFinish starts the ending coroutine, which plays the
 * closing show and calls Finish. _currentCorutine holds the latest coroutine so that Finish and
 * ForceFinish can remove it before closing the mask, end-show and normal-bar windows.
 */
using System.Collections;
using ILRuntime.Redstone;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;

using Hotfix;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x591a.z_0x591a_seg;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
	public class Interaction_0x591a_Block : InteractionBaseBlock
	{
	    public const string NAME = "Interaction_0x591a_Block";
		
		
		DuoGameManager _duoGameManager;
		ILRSCoroutine.CoroutineID _currentCorutine;
		FlowCloudWidget[] _flowCloudWidgets;
	    
	    public Interaction_0x591a_Block(string mediatorName) : base(mediatorName)
	    {
	    }
	
	    public Interaction_0x591a_Block(string mediatorName,BaseView view) : base(mediatorName,view)
	    {
	    }
		/// <summary>
		/// 设置交互基本信息
		/// </summary>
		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x591a.seg/prefab/interaction_0x591a.prefab";
			_bookPageTexturePath = "z_0x591a.seg/texture/bookpage.png";
		}
			//以下为该交互Block类初始化，请不要改这里的代码
		protected override void InitWidget()
		{
			base.InitWidget();
			
			_interactionWidget = AddWidget<Interaction_0x591a_Widget>(_interactionTrans);

			var widget = _interactionWidget as Interaction_0x591a_Widget;
			
			_duoGameManager = AddWidget<DuoGameManager>(widget.MuchGame.transform);
			_duoGameManager.InitWidgets(widget);
			
			// The three clouds get distance 0.2 and half duration 2, which makes an 8 s up-down
			// cycle. Both values are set before StartFlow because the flow tween reads them when
			// it is first built.
			_flowCloudWidgets = new FlowCloudWidget[3];
			_flowCloudWidgets[0] = AddWidget<FlowCloudWidget>(widget.Cloud0.transform);
			_flowCloudWidgets[1] = AddWidget<FlowCloudWidget>(widget.Cloud1.transform);
			_flowCloudWidgets[2] = AddWidget<FlowCloudWidget>(widget.Cloud2.transform);
			for (int i = 0; i < 3; i++)
			{
				_flowCloudWidgets[i].flowDistance = 0.2f;
				_flowCloudWidgets[i].halfDuration = 2f;
				_flowCloudWidgets[i].StartFlow();
			}
		}
		protected override void InitPageItem()
		{
			base.InitPageItem();
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x591a().pageItemInfoDic, _interactionWidget.PageItems);
		}
		
		protected override void GetAudioReady()
		{
			// The audio type is assigned before the base call, and this order is kept.
			_audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x591a.z_0x591a_seg.audio);
			
			base.GetAudioReady();
		}
	       
		protected override void InitInteraction() 
	    {
			base.InitInteraction();
			_isNeedInteractionCharacter = false;

		}
	    //开始交互
		protected override void StartInteraction()
		{
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			// The stored ID lets Finish or ForceFinish stop the talk if the step ends early.
			_currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
			
		}

		IEnumerator StartTalk()
		{
			_duoGameManager.InitGame(_character);
			yield return Coro.Wait(0.3f);
			// Waits for the voice clip's length plus 0.3 s, so the game starts only after the
			// intro line has finished.
			yield return Coro.Wait(Voice.Play("z_0x591a.seg/audio/voice/vxzduo001.ogg").Length+0.3f);
			// The callback is assigned before StartGame so it is in place before the game can
			// finish.
			_duoGameManager.finishAction = OnFinish;
			_duoGameManager.StartGame();
		}

		void OnFinish()
		{
			// Overwrites the stored ID so that Finish removes the ending coroutine rather than the
			// completed intro one.
			_currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
		}
		
		
		
		IEnumerator EndTalk()
		{
			AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.4f);
			// The ending runs in this order: the camera returns over 0.4 s, the speaking show ends
			// over 0.3 s, the final effect plays after a 0.3 s wait, the closing voice plays in
			// full, then the game-over show hides over 0.8 s with 1.8 s allowed before Finish.
			_duoGameManager.SpeakShowEnd(0.3f);
			yield return Coro.Wait(0.3f);
			_duoGameManager.PlayHappyFinalEf();
			yield return Coro.Wait(Voice.Play("z_0x591a.seg/audio/voice/vxzduo003.ogg").Length+0.3f);
			_duoGameManager.HideGameOverShow(0.8f);
			yield return Coro.Wait(1.8f);
			
			Finish();
		}

		//当前交互本应完成
		public override void Finish()
		{
			// The mask is closed only when it is showing; the other two windows are closed
			// unconditionally.
			if (UI.IsShowing(UIs.WndMask))
			    UI.Close(UIs.WndMask);
			UI.Close(UIs.WndEndShow);
			UI.Close(UIs.WndNormalBar);

			// The ID is null when no coroutine was ever started.
			if (_currentCorutine != null)
			{
				ChineseCharacterUtility.RemoveCor(_currentCorutine);
			}
			
			base.Finish();
		}
		
		public override void ForceFinish()
		{
            UI.Close(UIs.WndEndShow);
            if (_currentCorutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            if (UI.IsShowing(UIs.WndMask))
                UI.Close(UIs.WndMask);
            UI.Close(UIs.WndNormalBar);
            base.ForceFinish();
		}
		protected override void CommonFinish()
		{
			base.CommonFinish();
		}
		
	}
}
