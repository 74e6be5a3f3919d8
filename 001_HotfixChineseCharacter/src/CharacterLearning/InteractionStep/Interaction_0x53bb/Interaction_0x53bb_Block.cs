/*
 * Runs one interaction step by overriding the hooks that InitInteractionBaseBlock calls.
 * InitWidget builds the interaction widget, adds a Go_GameTick on its GameTick child, and has it
 * and its conveyerCtrl and pressBtnCtrl locate their objects under PageItems, then loads the
 * character effect. StartInteraction enables the prop camera and starts a coroutine that
 * initializes the tick with FinishPlayPart as its completion callback and moves the camera. When
 * that callback fires, Finish runs 0.8 s later.
 */
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53bb.z_0x53bb_seg;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{
    public class Interaction_0x53bb_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x53bb_Block";
        public Go_GameTick gameStepTick;
        private Interaction_0x53bb_Widget _iw;
        public Interaction_0x53bb_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x53bb_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x53bb.seg/prefab/interaction_0x53bb.prefab";
            _bookPageTexturePath = "z_0x53bb.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x53bb_Widget>(_interactionTrans);
            // The subclass reference is kept so GameTick, PageItems and PlayCameraTrans can be
            // reached without recasting.
            _iw = _interactionWidget as Interaction_0x53bb_Widget;
            gameStepTick = this.AddWidget<Go_GameTick>(_iw.GameTick.transform);
            // The lookups all happen here. The tick's Init waits until StartTalk, after these
            // objects have been found.
            gameStepTick.FindOutside(_iw.PageItems.transform);
            gameStepTick.conveyerCtrl.FindOutside(_iw.PageItems.transform);
            gameStepTick.pressBtnCtrl.FindOutside(_iw.PageItems.transform);
            gameStepTick.LoadCharacterEffect(_character);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            //发送如字帖、字母帖配置信息
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x53bb().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Set before base.GetAudioReady so that call runs with this step's audio type already
            // in place.
            _audioType = typeof(audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();

            // Assigned after the base call, so it overrides whatever value the base set.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");

            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        IEnumerator StartTalk()
        {
            // Waits one frame, so the tick's Init runs after StartInteraction and the camera
            // notification have returned.
            yield return null;
            gameStepTick.Init(FinishPlayPart);
            // No callback is passed, so the game step and the camera move run side by side.
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera());
        }
        void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // A 0.8 s pause after the tick reports completion, then the step finishes.
            yield return Coro.Wait(.8f);
            Finish();
        }
        IEnumerator MoveCamera(Action callBack = null)
        {
            
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _iw.PlayCameraTrans, 0.5f);
            // The wait matches the 0.5 s move duration, so callBack fires when the move should be
            // done.
            yield return Coro.Wait(.5f);
            callBack?.Invoke();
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
