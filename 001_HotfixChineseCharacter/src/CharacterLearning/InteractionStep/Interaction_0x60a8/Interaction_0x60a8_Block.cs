/*
 * Runs one character-learning interaction step: it sets the step's prefab, page texture and audio
 * class, builds the widget and the gift control, then plays a timed scene. StartInteraction
 * enables the prop camera and starts StartTalk, which moves the control to its camera point, shows
 * the character and gift, and plays the boy's voice line. It then hands control to
 * showTheWayControl with OnFinishTreatment as the callback. When that fires, EndTalk plays the
 * grandpa line, shows the finish effect, hides everything, moves the camera and calls Finish.
 * InitWidget must run before either coroutine, since boy and showTheWayControl are only assigned
 * there.
 */
using System.Collections;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.R.CharacterLearning;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8{
	public partial class Interaction_0x60a8_Block : InteractionBaseBlock
	{
		public const string NAME = "Interaction_0x60a8_Block";

		public BoyNinControl boy;
		public ShowTheWayToGiveGiftControl showTheWayControl;
		//下面是游戏的详细逻辑
		protected ILRSCoroutine.CoroutineID _currentCorutine;
		
		private Interaction_0x60a8_Widget _iw;

		public Interaction_0x60a8_Block( string mediatorName ) : base(mediatorName)
        {
		}

		public Interaction_0x60a8_Block( string mediatorName, BaseView view) : base(mediatorName, view)
		{
		}
		
		protected override void SetInteractionInfo()
		{
			_interactionPrefabPath = "z_0x60a8.seg/prefab/interaction_0x60a8.prefab";
			_bookPageTexturePath = "z_0x60a8.seg/texture/bookpage.png";
		}

		protected override void InitWidget()
		{
			base.InitWidget();
			_interactionWidget = AddWidget<Interaction_0x60a8_Widget>(_interactionTrans);
			_iw = _interactionWidget as Interaction_0x60a8_Widget;
			
			// Needs _iw from the line above, because the control is attached to the widget's
			// givingGifts object. The character is handed over before boy is read from the
			// control.
			showTheWayControl = AddWidget<ShowTheWayToGiveGiftControl>(_iw.givingGifts.transform);
			showTheWayControl.character = _character;
			boy = showTheWayControl.boy;
			boy.FindOutside(_iw.transform);
		}
		
		protected override void InitPageItem()
		{
			base.InitPageItem();

			SendNotification("interactionstepcmds_page_items_configuration_complete",
				new PageItemInfo_0x60a8().pageItemInfoDic, _interactionWidget.PageItems);
		}

		protected override void GetAudioReady()
		{
			// Assigned before the base call so that the base method, which runs after it, can use
			// this step's audio class.
			_audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x60a8.z_0x60a8_seg.audio);
			base.GetAudioReady();
		}

		protected override void InitInteraction()
        {
	        base.InitInteraction();
	        // Set after the base call so it overrides any value the base method assigned.
	        _isNeedInteractionCharacter = false;
        }

		protected override void StartInteraction()
		{
			base.StartInteraction();

			SendNotification("scenecameracmds_enable_prop_camera");
			RefSObject.StartCor(StartTalk());
		}

		IEnumerator StartTalk()
		{
			yield return Coro.Wait(0.5f);
			showTheWayControl.MoveToCameraPoint();
			yield return Coro.Wait(0.5f);
			showTheWayControl.ShowCharacterAndGift();
			yield return Coro.Wait(0.5f);
			boy.PlayTalk();
			// Waits for the clip's own length, so the boy's talk animation lasts as long as the
			// voice line.
			yield return Coro.Wait(Voice.Play("z_0x60a8.seg/audio/voice/vxznin001.ogg", false).Length);
			boy.PlayIdle();
			// Reached after 1.5 s of fixed waits plus the clip length.
			StartChangeToDoctor();
		}

		void StartChangeToDoctor()
		{
			// The callback is registered before StartInteraction, so it is in place before the
			// control can finish and call it.
			showTheWayControl.Init(OnFinishTreatment);
			showTheWayControl.StartInteraction();
		}

		void OnFinishTreatment()
		{
			// Only the ending coroutine's id is kept; StartTalk's id is not stored.
			_currentCorutine = RefSObject.StartCor(EndTalk());
		}

		public override void OnRemove()
        {
	        base.OnRemove();
	        
        }

		IEnumerator EndTalk()
		{
			yield return Coro.Wait(0.2f);
			showTheWayControl.GrandPaPlayTalk();
			yield return Coro.Wait(Voice.Play("z_0x60a8.seg/audio/voice/vxznin003.ogg", false).Length);
			showTheWayControl.GrandPaPlayIdle();
			AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
			yield return Coro.Wait(0.3f);
			showTheWayControl.HideAll();
			// Hiding runs 0.3 s after the finish effect is shown. The camera then moves to the
			// widget's CameraPoint, and Finish follows 0.8 s later, so EndTalk takes 1.3 s plus
			// the clip length.
			AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _iw.CameraPoint.transform);
			yield return Coro.Wait(0.8f);
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
		}

		protected override void CommonFinish()
		{
			base.CommonFinish();
		}
	}
}
