/*
 * Runs one interaction step: it gives the base block its prefab, page texture and audio type,
 * wraps the loaded interaction in a widget, and then scripts a timed run of cameras, speech, a
 * falling animation and a progress bar before the game starts. The widget reports completion
 * through the callback passed to Init, which starts the closing sequence and ends in Finish.
 * CommonFinish tears down the bar window, both cameras and the widget. The overrides are hooks of
 * InteractionBaseBlock and run in the order that class calls them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using static Hotfix.AppCore;
using DG.Tweening.Core;
using ILRuntime.Redstone;
using XPI;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b
{
    public class Interaction_0x592b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x592b_Block";
        
        private Interaction_0x592b_Widget _interaction_0X592B_Widget;
        private SceneCameraProxy _cameraProxy;

        public Interaction_0x592b_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x592b_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x592b.seg/prefab/interaction_0x592b.prefab";
            _bookPageTexturePath = "z_0x592b.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            _interaction_0X592B_Widget = this.AddWidget<Interaction_0x592b_Widget>(_interactionTrans);
            // _interactionWidget is needed before InitPageItem, which reads its PageItems.
            _interactionWidget = _interaction_0X592B_Widget;
            // CompleteGame becomes the widget's completion callback, so the widget decides when
            // EndTalk starts.
            _interaction_0X592B_Widget.Init(CompleteGame);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Listeners receive both the fixed layout table from PageItemInfo_0x592b and the
            // widget's page items in a single notification.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,new PageItemInfo_0x592b().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType must be assigned before base.GetAudioReady runs, which is why it comes
            // first here.
            _audioType = typeof(ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x592b.z_0x592b_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            //重写不需要显示小人
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The talk runs as a coroutine on RefSObject, so StartInteraction returns at once.
            RefSObject.StartCor(StartTalk());
        }

        private IEnumerator StartTalk()
        {
            _interaction_0X592B_Widget.InitGame(_character);
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            // Timeline: 0.8 s, speaking starts, 0.3 s, then the clip length plus 0.3 s, then the
            // fall and UI, then 1.5 s before StartGame. A 2 s clip puts StartGame at
            // 0.8+0.3+2.3+1.5 = 4.9 s.
            yield return Coro.Wait(0.8f);
            _interaction_0X592B_Widget.SetSpeak(0.3f);
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(Audio.Voice.Play(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x592b.z_0x592b_seg.audio.voice.vxzfu001_ogg).Length + 0.3f);
            _interaction_0X592B_Widget.FallDownStart();
            // ShowUI is async void and is not awaited, so the 1.5 s wait below runs while the bar
            // window may still be loading.
            ShowUI();
            yield return Coro.Wait(1.5f);
            _interaction_0X592B_Widget.StartGame();
        }

        async void ShowUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            // The step can be destroyed while the window loads; returning here keeps bar notices
            // from being sent for a finished step.
            if(Destroyed)
            {
                return;
            }
            // The bar's total is the widget's target count.
            SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR, new Vector3(-815f, 56f, 0f), 
                "z_0x592b.seg/ui/fu.png", _interaction_0X592B_Widget.GetTargetCount(), false);
            SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR);
            SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR_REACTION_EFFECT, ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            
        }

        private void CompleteGame()
        {
            RefSObject.StartCor( EndTalk());
        }

        private IEnumerator EndTalk()
        {
            SendNotification(InteractionStepCmds.HIDE_PROGRESS_BAR);
            // The camera move and FuEndShow both take 0.3 s, so they run together.
            SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction_0X592B_Widget.CameraPoint.transform, 0.3f);
            _interaction_0X592B_Widget.FuEndShow(0.3f);
            _interaction_0X592B_Widget.SpeakShowEnd();

            yield return Coro.Wait(Audio.Voice.Play(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x592b.z_0x592b_seg.audio.voice.vxzfu004_ogg).Length + 0.3f);
            _interaction_0X592B_Widget.StopSpeak(0.2f);
            // The prop camera is turned off directly through the proxy's widget rather than by
            // notification.
            _cameraProxy.mainCameraWidget.DisablePropCamera();
            yield return Coro.Wait(0.2f);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(1.8f);
            // Finish runs 2 s after the speech stops (0.2 + 1.8 s), which leaves the finish effect
            // time to play.
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Undoes what StartTalk and ShowUI turned on (the bar window and both cameras), then
            // disables the widget.
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            _interaction_0X592B_Widget.OnDisable();
        }
    }
}
