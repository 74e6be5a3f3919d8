/*
 * Runs one character-learning interaction step from setup to finish. InitWidget builds the step
 * widget, attaches a KanGameContol to its GameManage object, opens the mask window and the
 * progress bar; InitPageItem then fades the mask in. StartInteraction enables two extra camera
 * layers and starts StartTalk, which moves the camera, plays the intro voice and starts the game.
 * When the game calls back, EndTalk plays the closing sounds, camera move and boy animations, then
 * calls Finish. CommonFinish undoes the setup: it unbinds the remote, closes both windows and
 * disables the camera layers.
 */
using System;
using System.Collections;
using UnityEngine;
using ILRuntime.Redstone;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class Interaction_0x770b_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x770b_Block";

        public KanGameContol kanGameControl;

        protected Interaction_0x770b_Widget _interactionWidget;

        public Interaction_0x770b_Block(string mediatorName) : base(mediatorName) { }

        public Interaction_0x770b_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x770b.seg/prefab/interaction_0x770b.prefab";
            _bookPageTexturePath = "z_0x770b.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget must exist first, because KanGameContol is attached to its
            // GameManage object and StartTalk and EndTalk read its camera points.
            _interactionWidget = AddWidget<Interaction_0x770b_Widget>(_interactionTrans);
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            kanGameControl = AddWidget<KanGameContol>(_interactionWidget.GameManage.transform);
            kanGameControl.FindOutside(_interactionTrans);
            // The game gets the scene's main camera, a new AudioHintManagerWidget on the
            // interaction root, and _character.
            kanGameControl.OnInit(sceneCameraProxy.mainCameraWidget.Self_Camera, AddWidget<AudioHintManagerWidget>(_interactionTrans), _character);

            // The mask window opens here fully set up; the fade to a visible mask only happens
            // when InitPageItem sends the mask notice.
            AppCore.UI.Show(UIs.Wnd0x770bMask);

            InitUI();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The page item layout comes from PageItemInfo_0x770b and is paired with the widget's
            // own PageItems list.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x770b().pageItemInfoDic, _interactionWidget.PageItems);
            // With one true argument the mask mediator takes its show path and fades the mask
            // image to alpha 0.4 over 0.5 s.
            AppCore.Facade.SendNotification("z_0x770bcmds_mask_change", true);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x770b.z_0x770b_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so the value chosen in base.InitInteraction is replaced for
            // this step.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // ?. lets teardown go on when kanGameControl was never assigned.
            kanGameControl?.UnbindTVButton();
            AppCore.UI.Close(UIs.Wnd0x770bMask);

            // Closes the bar opened by InitUI; the two camera layers enabled in StartInteraction
            // are disabled again below.
            AppCore.UI.Close(UIs.WndNormalBar);
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }

        IEnumerator StartTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.CameraPos.transform);
            kanGameControl.InitGame();
            // Waiting for the clip's Length keeps the game from starting until the intro voice has
            // played, then a further 0.3 s passes with the boy idle.
            yield return Coro.Wait(Voice.Play("z_0x770b.seg/audio/voice/vxzkan001.ogg", false).Length);
            kanGameControl.kanBoyControl.SetIdle();
            yield return Coro.Wait(0.3f);
            // The callback is set before StartGame, so the game's end always reaches OnGameFinish.
            kanGameControl.finishAction = OnGameFinish;
            kanGameControl.StartGame();
        }

        void OnGameFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            Sound.Play("z_0x770b.seg/audio/sound/sfxcgxzkan15508.ogg", false);
            // ShowEndFireFly returns the number of seconds to wait before the camera moves.
            yield return Coro.Wait(kanGameControl.ShowEndFireFly());
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.CameraPoint.transform, 0.4f);
            // The 0.5 s wait covers the 0.4 s camera move before the boy turns happy.
            yield return Coro.Wait(0.5f);
            kanGameControl.kanBoyControl.SetBoyHappy();
            yield return Coro.Wait(Voice.Play("z_0x770b.seg/audio/voice/vxzkan004.ogg", false).Length);
            kanGameControl.kanBoyControl.SetIdle();
            EffectManager.HideHolders(kanGameControl.kanBoyControl.HappyEF.name, kanGameControl.kanBoyControl.HappyEF);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // From the finish effect to Finish takes 1.8 + 0.5 + 0.5 = 2.8 s, with the boy hidden
            // 1.8 s in.
            yield return Coro.Wait(1.8f);
            kanGameControl.kanBoyControl.HideBoy();
            yield return Coro.Wait(0.5f);
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, Finish);
        }

        /// <summary>
        /// async void: InitWidget does not wait for the progress bar to be set up, and an exception
        /// here is not passed back to the caller.
        /// </summary>
        private async void InitUI()
        {
            AppCore.UI.Show(UIs.WndNormalBar);
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(-745, 50, 0), "z_0x770b.seg/texture/汉字看.png", 10, false);
        }
    }
}
