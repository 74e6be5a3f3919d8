/*
 * Runs one interaction step that loads its prefab and book-page texture, puts a ConnectPipeControl
 * on the widget's GameMange object, and plays a voiced sequence. StartInteraction switches on the
 * prop camera and starts StartTalk. StartTalk moves the camera and plays a voice line, then
 * StartChangeToDoctor starts the control with a completion callback. That callback runs EndTalk,
 * which stops the control, moves the camera back and calls Finish. While the control runs, option
 * notices reach it through HandleNotices.
 */
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c34.z_0x6c34_seg;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class Interaction_0x6c34_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6c34_Block";

        /// <summary>
        /// 连接水管交互控制器
        /// </summary>
        public ConnectPipeControl interactionControl;

        public Interaction_0x6c34_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6c34_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Fills the base list first and then adds this step's notice names to the same list, which
        /// it returns.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("z_0x6c34cmds_down_option");
            _listenNotices.Add("z_0x6c34cmds_up_option");
            _listenNotices.Add("interactionstepcmds_manual_option_back");
            return _listenNotices;
        }

        /// <summary>
        /// The base handles the notice before this step sends option events to the control.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case "z_0x6c34cmds_down_option":
                    {
                        // The first argument must be an OptionItem, or the cast throws.
                        interactionControl.OnSelect((OptionItem)args[0]);
                    }
                    break;
                case "interactionstepcmds_manual_option_back":
                    {
                        // Tells the control to drop the option it holds.
                        interactionControl.OnDrop();

                    }  break;
                default:
                    break;
            }
        }

        protected override void SetInteractionInfo()
        {
            // Both paths are relative to this step's asset segment.
            _interactionPrefabPath = "z_0x6c34.seg/prefab/interaction_0x6c34.prefab";
            _bookPageTexturePath = "z_0x6c34.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The widget must exist before the control, because the control is added on the
            // widget's GameMange transform and the next three calls read the widget.
            _interactionWidget = AddWidget<Interaction_0x6c34_Widget>(_interactionTrans);
            interactionControl = AddWidget<ConnectPipeControl>((_interactionWidget as Interaction_0x6c34_Widget).GameMange.transform);
            interactionControl.FindOutside(_interactionTrans);
            interactionControl.InitMap(_interactionWidget as Interaction_0x6c34_Widget);
            interactionControl.LoadCharactEffect(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the per-index page settings together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x6c34().pageItemInfoDic, _interactionWidget.PageItems
                );
        }

        protected override void GetAudioReady()
        {
            // Set before the base call, so the value is in place when the base method runs.
            _audioType = typeof(audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so it overrides whatever the base sets.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            this.SendNotification("scenecameracmds_enable_prop_camera");
            // The talk sequence runs as a coroutine on RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());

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
            AppCore.UI.Close(UIs.WndCommonOptionBar);
        }
        IEnumerator StartTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", interactionControl.CameraPoint, 0.7f);

            // Waits for the clip length plus 0.3 seconds, so a 2.0 second clip gives a 2.3 second
            // wait.
            yield return Coro.Wait(Audio.Voice.Play("z_0x6c34.seg/audio/voice/vxzshui001.ogg").Length + 0.3f);

            StartChangeToDoctor();
        }
        void StartChangeToDoctor()
        {
            SceneCameraProxy proxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // The control gets the UI camera and the main scene camera, and the callback starts
            // EndTalk when the control calls it.
            interactionControl.Init(AppCore.UI.uiCamera, proxy.mainCameraWidget.Self_Camera, () =>
            {

                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            // The looping sound plays on the pool map that is current at this moment.
            interactionControl.GetCurFishPoolMap().PlayLoopAudioEffect("z_0x6c34.seg/audio/sound/sfxcgxzshui04501.ogg");
            interactionControl.StartInteraction();
        }

        IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(Audio.Voice.Play("z_0x6c34.seg/audio/voice/vxzshui003.ogg").Length+0.3f);
            // The control stops before the camera moves back.
            interactionControl.Stop();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", (_interactionWidget as Interaction_0x6c34_Widget).CameraPoint.transform,0.5f);
            // The 0.8 second wait is longer than the 0.5 second camera move, so the move has ended
            // before Finish.
            yield return Coro.Wait(0.8f);
            Finish();

        }
    }
}
