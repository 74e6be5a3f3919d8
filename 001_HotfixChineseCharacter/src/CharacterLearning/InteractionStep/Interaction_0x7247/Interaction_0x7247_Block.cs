/*
 * Runs one interaction step: it supplies its prefab, page texture and audio type, then opens the
 * Wnd0x7247 window and adds an Interaction_0x7247_Widget under _interactionTrans. On start it
 * turns on the prop and up-UI cameras and runs StartTalk, which plays an intro voice before
 * starting the widget's game. When the widget calls back, EndTalk waits, moves the camera, hides
 * the butterflies, undoes the camera and window setup, and calls Finish. ForceFinish does the same
 * teardown at once, without the waits and without calling Finish.
 */
using App.Main;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7247;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections;
using UnityEngine;
using XPI;
using UGUtil = Hotfix.ChineseCharacter.ChineseCharacterUtility;
using static Hotfix.Audio;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    public class Interaction_0x7247_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x7247_Block";
        private Interaction_0x7247_Widget _interaction;

        public Interaction_0x7247_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x7247_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = $"{z_0x7247_seg.prefab.interaction_0x7247_prefab}";
            _bookPageTexturePath = $"{z_0x7247_seg.texture.bookpage_png}";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            AppCore.UI.Show(UIs.Wnd0x7247);
            _interactionWidget = AddWidget<Interaction_0x7247_Widget>(_interactionTrans);
            // The widget is kept under its concrete type so that InitGame, StartGame, CameraPoint
            // and HideAllButterfly can be reached without casting each time.
            _interaction = _interactionWidget as Interaction_0x7247_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x7247().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type is assigned before the base call, so the base method runs with this
            // type already in place.
            _audioType = typeof(z_0x7247_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after base.InitInteraction, so it overrides whatever value the base
            // leaves.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            _ = UGUtil.StartCor(RefSObject, StartTalk());

        }
        private IEnumerator StartTalk()
        {
            _interaction.InitGame(_character);
            // The game has already been initialised, but it only starts after the voice's Length
            // plus a further 0.3 s.
            yield return Coro.Wait(Voice.Play(z_0x7247_seg.audio.voice.vxzpian004_ogg).Length);
            yield return Coro.Wait(0.3f);
            // The finish callback is attached just before StartGame, so OnFinish is wired up by
            // the time the game runs.
            _interaction.finishAction = OnFinish;
            _interaction.StartGame();
        }

        private void OnFinish()
        {
            _ = UGUtil.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // The ending takes 5 + 0.3 + 1 + 0.3 + 0.8 = 7.4 s in total before the cameras and
            // window are shut down and Finish is called.
            yield return Coro.Wait(5f);

            Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, _interaction.CameraPoint.transform, 0.3f);
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(1f);

            _interaction.HideAllButterfly(0.3f);
            yield return Coro.Wait(0.3f);
            yield return Coro.Wait(0.8f);
            Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.Wnd0x7247);
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // The butterflies are given a 0.3 s hide, but the window is closed straight away, with
            // no wait for it.
            _interaction.HideAllButterfly(0.3f);
            Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.Wnd0x7247);
        }
    }
}
