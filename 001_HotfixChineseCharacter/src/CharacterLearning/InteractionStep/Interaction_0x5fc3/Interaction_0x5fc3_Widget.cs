/*
 * Hosts the step's scene. It finds the Girl and SplicePart transforms, and on Init starts an intro
 * coroutine. The intro adds the girl controller, plays her talk animation over the first voice
 * line, then creates the SplicingHeartController with the character and this widget's private
 * Finish. When splicing completes, FinishShow plays the happy and healthy animations with the
 * second voice line, hides the girl and only then invokes the callback received in Init. Disposal
 * sends the camera back to its original point.
 */
using App.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public class Interaction_0x5fc3_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public Transform GirlTrans { get; private set; }
        public Transform SpliceTrans { get; private set; }

        public LittleGirlControl littleGirlCtrl;
        public SplicingHeartController splicingHeartCtrl;

        /// <summary>
        /// Set by SetCharacter before Init; it is read when the splicing controller is created.
        /// </summary>
        private string _character;

        public void SetCharacter(string character)
        {
            _character = character;
        }

        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);
            _finishCallBack = finishCallBack;
            ChineseCharacterUtility.StartCor(RefSObject, BeginShow());
        }
        private IEnumerator BeginShow()
        {
            littleGirlCtrl = AddWidget<LittleGirlControl>(GirlTrans);
            littleGirlCtrl.Init();
            // LittleGirlControl.Init starts a 0.5 s scale tween after a 0.5 s delay, so it ends at
            // 1.0 s. Waiting 1 s lets the growth finish before talking starts.
            yield return Coro.Wait(1);
            littleGirlCtrl.PlayHeartTalk();
            // Waits the clip's own length, so the idle trigger lands as the voice ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5fc3.seg/audio/voice/vxzxin001.ogg", false).Length);
            littleGirlCtrl.PlayHeartIdle();
            splicingHeartCtrl = AddWidget<SplicingHeartController>(SpliceTrans);
            // The controller gets this widget's Finish, not the block's callback, so the outro in
            // FinishShow always runs before the step reports completion.
            splicingHeartCtrl.Init(_character, littleGirlCtrl, Finish);
            splicingHeartCtrl.StartInteraction();
        }

        private void Finish()
        {

            ChineseCharacterUtility.StartCor(RefSObject, FinishShow());
        }

        private IEnumerator FinishShow()
        {
            littleGirlCtrl.PlayHeartIdle();
            littleGirlCtrl.PlayHealthyIdle();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(0.7f);
            // PlayHappy returns 3.6, the length this coroutine waits for the happy animation.
            yield return Coro.Wait(littleGirlCtrl.PlayHappy());
            littleGirlCtrl.PlayHealthyTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x5fc3.seg/audio/voice/vxzxin002.ogg", false).Length);
            littleGirlCtrl.PlayHealthyIdle();
            yield return Coro.Wait(0.35f);
            littleGirlCtrl.Hide();
            _finishCallBack?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Moves the camera back even when the widget is disposed before FinishShow runs.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
        }

        protected Interaction_0x5fc3_Widget(Transform transform)
                : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            GirlTrans = BaseView.FindObject("Girl", transform).transform;

            SpliceTrans = BaseView.FindObject("SplicePart", transform).transform;
        }

    }
}
