/*
 * Runs the meeting interaction step. It names its prefab and page texture, builds the widget, and
 * attaches MeetGirlControl to the widget's MeetGirl object. On start it plays a timed intro in
 * which the girl speaks, then hands control to MeetGirlControl with OnFinishTreatment as the
 * completion callback. That callback plays the closing dialogue, hides everything, sends the
 * finish-effect and camera notifications and calls Finish. All waits run as coroutines on
 * RefSObject.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using Cinemachine;
using UnityEngine;
using static Hotfix.AppCore;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x89c1.z_0x89c1_seg;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
// Prefab：Interaction_0x89c1
    public partial class Interaction_0x89c1_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x89c1_Block";
        public MeetGirlControl interactionControl; // 模块控制脚本

        public Interaction_0x89c1_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x89c1_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = $"z_0x89c1.seg/prefab/interaction_0x89c1.prefab";
            _bookPageTexturePath = "z_0x89c1.seg/texture/bookpage.png";
        }

        private Interaction_0x89c1_Widget _iw;
        protected override void InitWidget()
        {
            base.InitWidget();
            // _iw has to be assigned before the control is created, because the control is
            // attached to _iw.meetGirl.
            _interactionWidget = this.AddWidget<Interaction_0x89c1_Widget>(_interactionTrans);
            _iw = _interactionWidget as Interaction_0x89c1_Widget;
            
            interactionControl = this.AddWidget<MeetGirlControl>(_iw.meetGirl.transform);
            interactionControl.character = _character;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            PageItemInfo_0x89c1 pii = new PageItemInfo_0x89c1();
            // Sends this step's page item table, together with the widget's page items, to the
            // page-items command.
            SendNotification("interactionstepcmds_page_items_configuration_complete", pii.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so it is already in place when base.GetAudioReady
            // runs.
            _audioType = typeof(audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base initialisation, so any value the base set there is replaced.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // 启用实时相机(以防一些模式下没有打开实时相机)
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            
            interactionControl.ShowAll(false);
            
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// Intro timeline: wait 0.5 s, move the camera, wait 0.5 s, show the character, wait 0.5 s,
        /// talk for the clip's length, go idle, wait 0.3 s, then start the board game. That is 1.8
        /// s in fixed waits plus the clip.
        /// </summary>
        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.5f);
            interactionControl.MoveToCameraPoint();
            yield return Coro.Wait(0.5f);
            
            // 小女孩说话
            interactionControl.ShowCharacter();
            yield return Coro.Wait(0.5f);

            interactionControl.TalkGril.PlayTalk();
            const string soundPath = @"z_0x89c1.seg/audio/voice/vxzjian001.ogg";
            // The wait equals the clip length that Voice.Play reports, so the idle pose begins as
            // the line ends.
            float aTime = Voice.Play(soundPath).Length;
            yield return Coro.Wait(aTime);
            interactionControl.TalkGril.PlayIdle();
            yield return Coro.Wait(0.3f);
            
            StartChangeToDoctor();
        }

        void StartChangeToDoctor()
        {
            // OnFinishTreatment is passed in here; it is what leads on to EndTalk and then Finish.
            interactionControl.Init(OnFinishTreatment);
            interactionControl.StartInteraction();
        }

        /// <summary>
        /// Outro: both girls react and the voice line plays. After 0.8 s everything is hidden, the
        /// finish effect plays and the camera moves to cameraPoint. After another 0.8 s, Finish is
        /// called.
        /// </summary>
        IEnumerator EndTalk()
        {
            interactionControl.TalkGril.PlayTalk();
            interactionControl.WaitGril.PlayHappy();
            
            const string soundPath = @"z_0x89c1.seg/audio/voice/vxzjian003.ogg";
            float aTime = Voice.Play(soundPath).Length;
            yield return Coro.Wait(aTime);
            interactionControl.TalkGril.PlayIdle();
            yield return Coro.Wait(0.8f);
            interactionControl.HideAll(true);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",_iw.cameraPoint.transform);
            yield return Coro.Wait(0.8f);
            Finish();
        }

        void OnFinishTreatment()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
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
