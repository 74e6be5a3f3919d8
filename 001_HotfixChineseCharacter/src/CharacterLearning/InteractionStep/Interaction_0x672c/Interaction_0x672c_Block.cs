/*
 * Runs one interaction step: a sprite introduces the task, a swim-ring control runs the play, and
 * the sprite closes with a final line. StartInteraction starts the StartTalk coroutine and the
 * async ShowBar at the same time. StartTalk waits on _isBarShow, then sets up the progress bar
 * from the control's target count, plays a voice clip and hands over through StartChangeToDoctor.
 * The control's OnFinish callback starts EndTalk, which plays the closing clip, hides the sprite,
 * returns the camera and calls Finish. CommonFinish closes the bar again.
 */
using UnityEngine;
using static XPI.Aud;
using ILRuntime.Redstone;
using System.Collections;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class Interaction_0x672c_Block : InteractionBaseBlock
    {
		public const string NAME = "Interaction_0x672c_Block";
		public PutSwimRingOnSpriteControl interactionControl;
		public MuChangeToBenSprite muSprite;
		
		private MuChangeToBenSprite _finalMuSprite;
		/// <summary>
		/// Holds whichever coroutine was started last, StartTalk and then EndTalk, and that is the
		/// one ForceFinish stops.
		/// </summary>
		private ILRSCoroutine.CoroutineID _cor;
		private Interaction_0x672c_Widget _iw;
		/// <summary>
		/// Set by ShowBar once the bar window is open; StartTalk does not get past its polling loop
		/// until this is true.
		/// </summary>
		private bool _isBarShow;

        public Interaction_0x672c_Block(string mediatorName) : base(mediatorName)
		{
		}   
		
        public Interaction_0x672c_Block(string mediatorName, BaseView view) : base(mediatorName, view)
		{
		}

		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x672c.seg/prefab/interaction_0x672c.prefab";
			_bookPageTexturePath = "z_0x672c.seg/texture/bookpage.png";
		}

        protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = AddWidget<Interaction_0x672c_Widget>(_interactionTrans);
			_iw = (Interaction_0x672c_Widget)_interactionWidget;

			interactionControl = AddWidget<PutSwimRingOnSpriteControl>(_iw.SwimRing.transform);
			// SetMuElfs needs the control created on the line above; the sprite it returns is the
			// one that speaks in StartTalk.
			muSprite = interactionControl.SetMuElfs(_iw.WoodElfs.transform, _character);
		}

		protected override void InitPageItem()
		{
			base.InitPageItem();
			SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x672c().pageItemInfoDic, _interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			_audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672c.z_0x672c_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
		{
			base.InitInteraction();
			_isNeedInteractionCharacter = false;
		}
        
        protected override void StartInteraction()
		{
			base.StartInteraction();
			SendNotification("scenecameracmds_enable_prop_camera");
			ChineseCharacterUtility.ChangeLayer(_iw.WaveEff.transform, 0);
			_cor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
			ShowBar();
		}
		
		/// <summary>
		/// Nothing awaits this async void method; the Destroyed check leaves the flag unset if the
		/// block was torn down while the window was loading.
		/// </summary>
		private async void ShowBar()
		{
			await AppCore.UI.ShowAsync(UIs.WndNormalBar);
			if (!Destroyed)
			{
				_isBarShow = true;
			}
		}

		private IEnumerator StartTalk()
		{
			interactionControl.MoveCamera();
			muSprite.Show();
			yield return Coro.Wait(0.35f);
			// Polls every 0.1 s; if the bar never opens, the talk never starts.
			while (!_isBarShow)
			{
				yield return Coro.Wait(0.1f);
			}

			muSprite.PlayTalk();
			AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717f, 54f, 0f),
			 "z_0x672c.seg/ui/mark.png",
			 interactionControl.GetTargetCount(), false);
			// Waits for the clip's own length, so the idle animation begins as the voice ends.
			yield return Coro.Wait(Audio.Voice.Play("z_0x672c.seg/audio/voice/vxzben001.ogg").Length);
			muSprite.PlayIdle();
			yield return Coro.Wait(0.3f);
			StartChangeToDoctor();
		}

		private void StartChangeToDoctor()
		{
			interactionControl.Init(OnFinish);
			interactionControl.StartInteraction();
			AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
		}

		private void OnFinish(MuChangeToBenSprite sprite)
		{
			// The control passes back the sprite to use for the closing talk, and EndTalk reads it
			// from this field.
			_finalMuSprite = sprite;
			_cor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
		}

		private IEnumerator EndTalk()
		{
			yield return Coro.Wait(0.5f);
			AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
			yield return Coro.Wait(0.5f);
			_finalMuSprite.PlayTalk();
			yield return Coro.Wait(Audio.Voice.Play("z_0x672c.seg/audio/voice/vxzben003.ogg").Length);
			SendNotification("characterlearningcmds_show_finish_effect");
			_finalMuSprite.PlayIdle();
			yield return Coro.Wait(0.3f);
			_finalMuSprite.Hide();
			AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
			yield return Coro.Wait(0.8f);
			Finish();
		}

        public override void ForceFinish()
		{
			base.ForceFinish();
			if (_cor != null)
			{
				ChineseCharacterUtility.RemoveCor(_cor);
			}
		}

		protected override void CommonFinish()
		{
			base.CommonFinish();
			AppCore.UI.Close(UIs.WndNormalBar);
			AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
		}
    }
}
