/*
 * Sets up one interaction step and runs its mini-game once the camera has moved. The block
 * supplies its prefab and book-page texture paths, builds its widget and page-item settings, and
 * sets its audio type. StartInteraction enables the prop camera and attaches a Single_GameTick
 * widget. It then runs a coroutine that moves the camera, and after that prepares the tick with
 * three page-item transforms and the character. When the tick reports the play part finished, the
 * block waits 0.8 s and calls Finish. InitWidget must run before StartInteraction, because the
 * transforms handed to the tick are gathered there.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using UnityEngine.Animations;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class Interaction_0x53ea_Block: InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x53ea_Block";
        
        public bool isShowCharacter;
        /// <summary>
        /// Stays null until StartInteraction assigns it, so InitGameStep only works after that
        /// call.
        /// </summary>
        public Single_GameTick gameStepTick;
        public Interaction_0x53ea_Widget _interaction0X53EaWidget;
        /// <summary>
        /// Filled in InitWidget and passed unchanged to gameStepTick.GetReady.
        /// </summary>
        Transform[] _hidDuckCtrls;
        /// <summary>
        /// Seconds; serves both as the camera move duration and as the coroutine wait, so the
        /// callback fires when the move should be done.
        /// </summary>
        public float moveCameraTime = .5f;

        public Interaction_0x53ea_Block(string mediatorName) : base(mediatorName)
        {
        }
        
        public Interaction_0x53ea_Block(string mediatorName, BaseView view):base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = @"z_0x53ea.seg/prefab/interaction_0x53ea.prefab";
            _bookPageTexturePath = "z_0x53ea.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x53ea_Widget>(_interactionTrans);
            _interaction0X53EaWidget = _interactionWidget as Interaction_0x53ea_Widget;
            // Transform.Find returns null for a missing child name, so a renamed child leaves a
            // null slot that still reaches GetReady.
            _hidDuckCtrls = new Transform[3]
            {
                _interactionWidget.PageItems.transform.Find("饲料箱子"),
                _interactionWidget.PageItems.transform.Find("草垛"),
                _interactionWidget.PageItems.transform.Find("草垛 (1)"),
            };
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A fresh PageItemInfo_0x53ea is built here, so the dictionary sent always holds one
            // full set of entries.
            SendNotification("interactionstepcmds_page_items_configuration_complete",new PageItemInfo_0x53ea().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call so the type is already set when the base method runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53ea.z_0x53ea_seg.audio);
            base.GetAudioReady();
        }

        private async void InitGameStep()
        {
            // SuppressCancellationThrow turns a cancelled wait into a result instead of an
            // exception, so this async void method still reaches the Destroyed check rather than
            // throwing.
            await gameStepTick.GetReady(_hidDuckCtrls, _character).SuppressCancellationThrow();
            // The block can be destroyed while GetReady is pending; returning here keeps Init from
            // running on a dead step.
            if (Destroyed)
            {
                return;
            }
            gameStepTick.Init(FinishPlayPart);
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so the base method cannot overwrite it.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // A new tick widget is added under the named child each time StartInteraction runs.
            gameStepTick = this.AddWidget<Single_GameTick>(_interaction0X53EaWidget.Zhi__xiao_you_xi.transform);
            RefSObject.StartCor(MoveCamera(() =>
            {
                InitGameStep();
            }));
        }

        private System.Collections.IEnumerator MoveCamera(System.Action callBack)
        {
            // With moveCameraTime 0.5, the camera is asked to reach the point in 0.5 s and the
            // callback runs after the same 0.5 s wait.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction0X53EaWidget.PlayCameraPoint.transform, moveCameraTime);
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            RefSObject.StartCor(EndTalk());
        }

        private System.Collections.IEnumerator EndTalk()
        {
            // Fixed 0.8 s pause between the play part ending and the step finishing.
            yield return Coro.Wait(.8f);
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
        }
    }
}
