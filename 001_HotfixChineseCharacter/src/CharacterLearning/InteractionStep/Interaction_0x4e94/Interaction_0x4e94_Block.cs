/*
 * Drives one character-learning interaction step. It chooses its prefab, page texture and audio
 * type, builds its widget and a StampHandControl on that widget's StampHand object, and relays
 * five UI notices to the control. StartInteraction plays two opening voice lines and then starts
 * the control's interaction. The completion callback given to the control starts the closing talk,
 * which ends in Finish. The prop and upper UI cameras are enabled in InitWidget and disabled again
 * in CommonFinish.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;
	using DG.Tweening;
	using ILRuntime.Redstone;
	using Babybus.Evo.Gestures;


    ///<summary>
    ///Interaction_0x4e94界面逻辑
    ///</summary>
    public class Interaction_0x4e94_Block : InteractionBaseBlock
	{

		public const string NAME = "Interaction_0x4e94_Block";

		public StampHandControl interactionControl;
		
		public Interaction_0x4e94_Block (string mediatorName): 
				base(mediatorName)
		{
		}

		public Interaction_0x4e94_Block (string mediatorName, BaseView view) : 
				base(mediatorName, view)
		{
		}

		public override List<string> ListenNotices()
		{
			base.ListenNotices();
			// Each name added here needs a matching case in HandleNotices to reach the control.
			_listenNotices.Add("interactionstepcmds_confirm_button_clicked");
			_listenNotices.Add("interactionstepcmds_down_common_option_item");
			_listenNotices.Add("interactionstepcmds_up_common_option_item");
			_listenNotices.Add("interactionstepcmds_manual_option_back");
			_listenNotices.Add("interactionstepcmds_common_option_hinted");
            return _listenNotices;
		}
		
		public override void HandleNotices(string name, object[] args)
		{
            base.HandleNotices(name, args);
            switch (name)
			{
                case "interactionstepcmds_confirm_button_clicked":
					interactionControl.OnClickConfirm();
					break;

                case "interactionstepcmds_down_common_option_item":
                    // On press, only the option index in args[1] is used.
                    interactionControl.OnSelect((int)args[1]);
                    break;

                case "interactionstepcmds_up_common_option_item":
                    DragEvent2D dragEvent2D = (DragEvent2D)args[0];
                    int index = (int)args[1];
                    // The release notice must carry a DragEvent2D in args[0] and a boxed int in
                    // args[1]; the casts throw otherwise. The pointer's screen position is what
                    // gets forwarded.
                    interactionControl.OnDrop(dragEvent2D.PointerEventData.position, index);
                    break;

                case "interactionstepcmds_manual_option_back":
                    DragEvent2D dragEvent2D1 = (DragEvent2D)args[0];
                    int index1 = (int)args[1];
                    // Uses the same argument layout as the release notice, but is routed to
                    // CheckHit.
                    interactionControl.CheckHit(dragEvent2D1.PointerEventData.position, index1);
                    break;
                case "interactionstepcmds_common_option_hinted":
                    interactionControl.OnOptionHinted();
                    break;
            }
		}

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e94.seg/prefab/interaction_0x4e94.prefab";
            _bookPageTexturePath = "z_0x4e94.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The widget has to exist first, because the stamp control is attached to its
            // StampHand object.
            _interactionWidget = AddWidget<Interaction_0x4e94_Widget>(_interactionTrans);
            Interaction_0x4e94_Widget interaction_0x4e94 = _interactionWidget as Interaction_0x4e94_Widget;

            interactionControl = AddWidget<StampHandControl>(interaction_0x4e94.StampHand.transform);
            interactionControl.FindOutside(interaction_0x4e94.transform);
            // The callback runs EndTalk on this block's object, so the step can only finish after
            // the control reports completion.
            interactionControl.Init(AppCore.UI.uiCamera, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            interactionControl.character = _character;
            interactionControl.LoadOptions();
            
            // Both cameras stay enabled until CommonFinish disables them.
            SendNotification("scenecameracmds_enable_prop_camera");
			
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            // Sends the per-item show settings together with the widget's page items, so each item
            // is shown as configured.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e94().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Set before the base call, so the value is already in place when base.GetAudioReady
            // runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e94.z_0x4e94_seg.audio);

            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            
            // Cleared after the base call, so this step does not use the shared interaction
            // character.
            _isNeedInteractionCharacter = false;
            
            interactionControl.GetCharacterEffectReady();
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            // The confirm window is opened before the intro talk starts.
            AppCore.UI.ShowAsync(UIs.WndConfirmMark);
            
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            
            interactionControl.GetStampTexReady();
        }

       

        /// <summary>
        /// Moves the camera and waits 0.7 s. It then waits out each voice clip's length, with 0.3 s
        /// added after the second, before starting the control's interaction.
        /// </summary>
        private IEnumerator StartTalk()
        {
            interactionControl.MoveCamera();
            yield return Coro.Wait(0.7f);

            yield return Coro.Wait(Audio.Voice.Play("z_0x4e94.seg/audio/voice/vxzwu001.ogg", false).Length);

            yield return Coro.Wait(Audio.Voice.Play("z_0x4e94.seg/audio/voice/vxzwu002.ogg", false).Length +
                                  0.3f);
            
            StartChangeToDoctor();
        }
        
        private void StartChangeToDoctor()
        {
            interactionControl.StartInteraction();
        }

        private IEnumerator EndTalk()
        {
            // Waits for the closing voice plus 0.2 s. It then sends the move-back camera notice
            // with 0.7, hides the tree, shows the finish effect and waits 1 s before calling
            // Finish.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e94.seg/audio/voice/vxzwu003.ogg", false).Length + 0.2f);
            
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            
            interactionControl.HideTree();
            
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            
            // Undoes the camera enables made in InitWidget.
            SendNotification("scenecameracmds_disable_prop_camera");
            
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }
    }
}
