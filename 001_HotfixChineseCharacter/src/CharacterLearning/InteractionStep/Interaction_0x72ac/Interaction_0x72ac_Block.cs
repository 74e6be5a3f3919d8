/*
 * Runs one character-learning interaction step. InitWidget builds the step's widget and hands it
 * the character and a completion callback. StartInteraction starts an intro coroutine that plays a
 * voice line, shows the progress bar and guide UI, registers screen-down events and starts the
 * game. The widget later calls CompleteGame, which starts an outro coroutine that moves the
 * camera, plays the closing voice and calls Finish. CommonFinish then closes the UI. The widget
 * field is assigned in InitWidget, and the notice handler and both coroutines use it after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x72ac
{
    public class Interaction_0x72ac_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Declared with new so that this block's NAME hides the inherited one.
        /// </summary>
        public new const string NAME = "Interaction_0x72ac_Block";
        private Interaction_0x72ac_Widget _interaction_0X72Ac_Widget;

        public Interaction_0x72ac_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x72ac_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        SceneCameraProxy _cameraProxy;

        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices first, and this step then appends its own notice.
            base.ListenNotices();
            (_listenNotices).Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // This notice only comes after StartTalk has registered the screen-down event, so the
            // widget already exists by then.
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                _interaction_0X72Ac_Widget.DownEvent();
            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x72ac.seg/prefab/interaction_0x72ac.prefab";
            _bookPageTexturePath = "z_0x72ac.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _interaction_0X72Ac_Widget = AddWidget<Interaction_0x72ac_Widget>(_interactionTrans);
            // _interactionWidget must be set before InitPageItem reads _interactionWidget.PageItems.
            _interactionWidget = _interaction_0X72Ac_Widget;
            // CompleteGame is the widget's completion callback and leads into EndTalk.
            _interaction_0X72Ac_Widget.Init(_character, CompleteGame);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page configuration together with the widget's page items, which is
            // why _interactionWidget has to be assigned in InitWidget first.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x72ac().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // This is assigned before the base call so that the base method sees this step's audio
            // type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x72ac.z_0x72ac_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            _interaction_0X72Ac_Widget.SpeakAnim();
            // The wait lasts as long as the intro clip, so the speaking animation stops when the
            // voice ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x72ac.seg/audio/voice/vxzquan001.ogg", false).Length);
            _interaction_0X72Ac_Widget.StopAnim();
            // ShowUI is async void and is not awaited, so the coroutine carries on while the bar
            // window may still be loading.
            ShowUI();
            yield return Coro.Wait(0.6f);
            AppCore.UI.Show(UIs.WndGuide);
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("interactionstepcmds_hide_interaction_character");
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            _interaction_0X72Ac_Widget.StartGame();
        }

        async void ShowUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBarWithoutIcon);
            // The progress bar is anchored to the elf widget at an offset of 2.25 units up, with
            // getTargetNum as its goal.
            AppCore.Facade.SendNotification("interactionstepcmds_init_normal_progress_without_icon", _interaction_0X72Ac_Widget.quanBigElf_Widget.transform, _interaction_0X72Ac_Widget.getTargetNum, 0.8f, new Vector3(0, 2.25f, 0));
            AppCore.Facade.SendNotification("interactionstepcmds_show_normal_progress_without_icon");
        }

        void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // The 0.3-second camera move is matched by the wait that follows.
            SendNotification("scenecameracmds_move_to_point", _interaction_0X72Ac_Widget.CameraPoint.transform, 0.3f);
            yield return Coro.Wait(0.3f);
            _interaction_0X72Ac_Widget.ShowHappyEnd(0.8f);
            yield return Coro.Wait(0.8f);
            // The wait adds 0.3 seconds after the closing clip finishes.
            yield return Coro.Wait(Audio.Voice.Play("z_0x72ac.seg/audio/voice/vxzquan002.ogg", false).Length + 0.3f);
            _interaction_0X72Ac_Widget.quanBigElf_Widget.StopSpeakAndHide(0.2f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // This matches the 0.2-second hide of the elf, so the prop camera turns off only after
            // it is gone.
            yield return Coro.Wait(0.2f);
            _cameraProxy.mainCameraWidget.DisablePropCamera();
            yield return Coro.Wait(0.8f);
            // Finish comes about 2.4 seconds plus the length of the closing clip after EndTalk
            // starts (0.3 + 0.8 + 0.3 + 0.2 + 0.8).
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
            // After the base cleanup, this undoes what StartTalk and ShowUI set up: the progress
            // bar window, the prop camera and the screen-down check window, then disables the
            // widget.
            base.CommonFinish();
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
            SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            _interaction_0X72Ac_Widget.OnDisable();
        }
    }
}
