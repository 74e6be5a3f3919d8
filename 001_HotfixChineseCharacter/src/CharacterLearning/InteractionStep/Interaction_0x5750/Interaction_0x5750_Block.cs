/*
 * Runs the pool-scene interaction step for one character. It points the base class at this step's
 * prefab, page texture and audio, then builds the widget with the scene camera and CompleteGame as
 * its finish callback. StartTalk spawns the figures, moves the camera to the game view and plays
 * the opening voice, and only then lets the widget start the game. The widget calls CompleteGame
 * when the last command is met, and EndTalk plays the celebration and outro before Finish.
 * CommonFinish undoes the camera and progress-bar notifications sent at the start and tells the
 * widget to exit.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    /// <summary>
    /// 0x5750  坐 泳池场景
    /// </summary>
    public class Interaction_0x5750_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5750_Block";

        /// <summary>
        /// Created in InitWidget and used without a null check by both coroutines and by
        /// CommonFinish.
        /// </summary>
        private Interaction_0x5750_Widget _interaction_0X5750_Widget;
        private SceneCameraProxy          _sceneCameraProxy;

        public Interaction_0x5750_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5750_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = Interaction_0x5750_Widget.AB;
            _bookPageTexturePath   = "z_0x5750.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // Fetched before the widget is created because its SceneCamera is handed to the
            // widget's Init below.
            _sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            _interaction_0X5750_Widget = AddWidget<Interaction_0x5750_Widget>(_interactionTrans);
            // Stores the widget in the base class's _interactionWidget field so the base class can reach it.
            this._interactionWidget                   = _interaction_0X5750_Widget;

            // CompleteGame becomes the widget's finish callback, which the widget invokes once its
            // command count reaches the total.
            _interaction_0X5750_Widget.Init(_character, _sceneCameraProxy.SceneCamera, CompleteGame);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5750().pageItemInfoDic, _interaction_0X5750_Widget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before calling the base so that base.GetAudioReady works with this step's
            // generated audio resource type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5750.z_0x5750_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction so this value overrides whatever the base set.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");

            // StartTalk runs as a coroutine on RefSObject, so its waits do not block this call.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            SendNotification("characterlearningcmds_hide_character_progress_bar");
            // Spawns the four figures while the camera is still elsewhere; clicks are enabled
            // later, inside StartGame.
            _interaction_0X5750_Widget.InitGame();

            yield return Coro.Wait(1f);

            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction_0X5750_Widget.CameraPos.transform, 0.6f);
            // This wait matches the 0.6 s camera move, so the voice starts after the camera
            // arrives.
            yield return Coro.Wait(0.6f);

            // Waits for the clip length plus 0.3 s, so StartGame begins only after the instruction
            // voice has ended.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo001.ogg").Length + 0.3f);

            _interaction_0X5750_Widget.StartGame();
        }


        public void CompleteGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction_0X5750_Widget.CameraPoint.transform, 0.5f);
            // The 0.8 s wait is longer than the 0.5 s camera move, so the celebration plays at the
            // final view.
            yield return Coro.Wait(0.8f);

            _interaction_0X5750_Widget.AllHappyMethod();

            yield return Coro.Wait(Audio.Voice.Play("z_0x5750.seg/audio/voice/vxzzuo002.ogg").Length + 0.3f);

            yield return Coro.Wait(0.5f);
            _interaction_0X5750_Widget.HideAllItemMethod();

            // Together these waits take 1.3 s, which is longer than the 1 s delay
            // HideAllItemMethod uses before resetting layers and showing the progress bar.
            yield return Coro.Wait(0.5f);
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
            // Reverses the camera and progress-bar notifications sent in StartInteraction and
            // StartTalk.
            SendNotification("scenecameracmds_disable_up_ui_camera");
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("characterlearningcmds_show_character_progress_bar");

            // Resets the scene layers, cancels the tip and releases TV input on the widget.
            _interaction_0X5750_Widget.ForceExitGame();
        }
    }
}
