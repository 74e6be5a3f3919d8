/*
 * Runs a lesson step built around a talking shield. It loads this step's prefab, page texture and
 * audio, and builds the shield and water-ball widgets from children of the lesson widget. It then
 * plays an opening line, hands control to the water-ball game and, once that game calls back,
 * plays a closing line and finishes. Both talk coroutines run on RefSObject and bracket the game:
 * StartTalk ends by starting it, and EndTalk is started only from its completion callback.
 */
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class Interaction_0x76fe_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x76fe_Block";
        public ShieldControl shield;

        public StopWaterBallControl interactionControl;

        public Interaction_0x76fe_Block(string mediatorName) : base(mediatorName)
        {

        }
        public Interaction_0x76fe_Block(string mediatorName,BaseView view) : base(mediatorName,view)
        {

        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x76fe.seg/prefab/interaction_0x76fe.prefab";
            _bookPageTexturePath = "z_0x76fe.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x76fe_Widget>(_interactionTrans);
            Interaction_0x76fe_Widget 
                widget = _interactionWidget as Interaction_0x76fe_Widget;

            // The shield and water-ball widgets come from child objects found by the lesson
            // widget, so InitWidget must run base first to create _interactionWidget.
            shield = AddWidget<ShieldControl>(widget.Shields.transform);
            shield.LoadCharacterEffects(_character);

            interactionControl = AddWidget<StopWaterBallControl>(widget.BlockWaterBall.transform);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x76fe().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected  override void GetAudioReady()
        {
            // Set before base.GetAudioReady runs, so the base call already sees this lesson's
            // audio type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x76fe.z_0x76fe_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this is the value left in place once
            // InitInteraction returns.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        /// <summary>
        /// Shows the shield and waits 0.6 s, then keeps it talking for exactly the length of the
        /// first voice clip before the water-ball game starts.
        /// </summary>
        IEnumerator StartTalk()
        {
            shield.PlayIdle();
            shield.Show();
            yield return Coro.Wait(0.6f);
            shield.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x76fe.seg/audio/voice/vxzdun001.ogg").Length);
            shield.PlayIdle();

            StartChangeToDoctor();
        }

        private void StartChangeToDoctor()
        {
            // The shield and the completion callback are handed over before StartInteraction, so
            // the callback is in place before the game starts.
            interactionControl.Init(shield, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            interactionControl.StartInteraction();
        }

        /// <summary>
        /// The fixed waits add up to 2.2 s (0.3 + 0.5 + 0.6 + 0.8) on top of the second clip's
        /// length, after which Finish is called.
        /// </summary>
        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.3f);
            shield.MoveToOri();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.5f);
            shield.SetAnim();
            shield.PlayTalk();

            yield return Coro.Wait(Audio.Voice.Play("z_0x76fe.seg/audio/voice/vxzdun002.ogg").Length);
            shield.PlayIdle();

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(0.6f);
            shield.Hide();
            yield return Coro.Wait(0.8f);
            Finish();
        }

        /// <summary>
        /// These finish overrides only delegate to the base class.
        /// </summary>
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
