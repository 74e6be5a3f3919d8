/*
 * Runs one character-learning step in which a girl with a sore mouth is treated and then thanks
 * the child. InitWidget creates the interaction widget. InitPageItem sends its page-item layout.
 * InitInteraction attaches the girl and treatment control widgets to child objects the interaction
 * widget found. StartInteraction starts the StartTalk coroutine, which shows the girl, plays the
 * intro voice and then starts the treatment. The treatment widget calls back OnFinishTreatment,
 * which runs EndTalk and finally Finish. CommonFinish also turns off the prop camera.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public class Interaction_0x53e3Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x53e3Block";
        public LittleGirlControlWidget girl ;
        public TreatmentOfOralUlcerControlWidget treatmentOfOralUlcerCtrl;

        public Interaction_0x53e3Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x53e3Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        protected override void InitWidget()
        {
            base.InitWidget ();
            // InitPageItem and InitInteraction both read _interactionWidget, and InitInteraction
            // casts it to Interaction_0x53e3Widget, so it is created here with that type.
            _interactionWidget = AddWidget<Interaction_0x53e3Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Pairs this step's page-item settings dictionary with the widget's own page items in
            // a single notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x53e3().pageItemInfoDic , _interactionWidget.PageItems);
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            // The explanation voice key is set only when the interaction is not a reuse for this
            // character; otherwise _explainCharacterKey keeps its existing value.
            if (!AppCore.Facade.GetProxy<InteractionStepProxy>(nameof(InteractionStepProxy)).CheckIsReuseInteraction(_character))
            {
                _explainCharacterKey = "z_0x53e3.seg/audio/voice/vxzkou001.ogg";
            }

            // Girl and TreatMouth are found by name in the interaction widget's InitFinder; the
            // control widgets below are built on those objects.
            Interaction_0x53e3Widget tempPfy = (Interaction_0x53e3Widget)_interactionWidget;
            girl = AddWidget<LittleGirlControlWidget>(tempPfy.Girl.transform);
            treatmentOfOralUlcerCtrl = AddWidget<TreatmentOfOralUlcerControlWidget>(tempPfy.TreatMouth.transform);
            treatmentOfOralUlcerCtrl.FindOutside(tempPfy.transform);
            treatmentOfOralUlcerCtrl.InitCharacter(_character);
            girl.PlayMouthIdle();
            // SetMouth is async void, so the red mouth material may appear only after the material
            // finishes loading, not when this line returns.
            girl.SetMouth(true); 
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            //说明
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        //开始说明
        private IEnumerator StartTalk()
        {
            //女孩显示弹出
            girl.Show();
            // Show scales the girl in over 0.5s, so this 0.6s wait lets the pop-in finish before
            // she starts talking.
            yield return Coro.Wait(0.6f);
            girl.PlayMouthTalk();
            //初始化嘴上功能组件
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy));
            // rednessTransList is filled in the girl's Initialize from the children of a fixed
            // head bone, so the girl widget must already be added.
            treatmentOfOralUlcerCtrl.InitRedness(girl.rednessTransList);
            // OnFinishTreatment is handed over here; it is how the treatment widget tells this
            // block that the treatment is done.
            treatmentOfOralUlcerCtrl.Init(sceneCameraProxy.SceneCamera, sceneCameraProxy.PropCamera, girl,
                OnFinishTreatment);
            //初始化后才能播音效
            IAudioPlaybackInfo audioPlaybackInfo = Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou002.ogg");
            // Stops the coroutine if the block was destroyed while it waited, so no treatment
            // starts on a torn-down block.
            if(Destroyed)
                yield break;
            // Waits for the full length of the intro voice before switching the mouth to idle and
            // handing control to the treatment.
            yield return Coro.Wait(audioPlaybackInfo.Length);
            girl.PlayMouthIdle();
            StartTreatmentOfOralUlcer();
        }

        private void StartTreatmentOfOralUlcer()
        {
            treatmentOfOralUlcerCtrl.StartInteraction();
        }

        private void OnFinishTreatment()
        {
            // Runs on the treatment widget's callback; it starts the ending sequence as a
            // coroutine tied to RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        //结束
        private IEnumerator EndTalk()
        {
            // The camera is asked to move back over 0.7s, and the next wait has the same length so
            // the girl's reaction starts after the move.
            SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            yield return Coro.Wait(0.7f);
            // PlayHappy starts the happy animation, effect and sounds, and returns a fixed 3.6s,
            // which is the time this coroutine waits.
            yield return Coro.Wait(girl.PlayHappy());
            girl.PlayHealthyTalk();
            // Waits for the thank-you voice's length before going back to idle.
            yield return Coro.Wait(Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou003.ogg").Length);
            girl.PlayHealthyIdle();
            SendNotification("characterlearningcmds_show_finish_effect");
            // Leaves 0.35s of the finish effect, hides the girl with a 0.15s scale-out, then waits
            // 0.8s before Finish ends the step.
            yield return Coro.Wait(0.35f);
            girl.Hide();
            yield return Coro.Wait(0.8f);
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // The prop camera is disabled after the base finish has run.
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }
        
 
        protected override void GetAudioReady()
        {
            // The audio resource type is assigned before calling the base method, so it is already
            // set when GetAudioReady runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53e3.z_0x53e3_seg.audio);
            base.GetAudioReady();
            
            
        }
        
    }
}
