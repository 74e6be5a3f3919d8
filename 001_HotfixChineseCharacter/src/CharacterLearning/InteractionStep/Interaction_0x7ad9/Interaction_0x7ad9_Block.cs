/*
 * Runs one interaction step. It records the prefab and book-page texture paths, attaches
 * Interaction_0x7ad9_Widget to the interaction transform, sends the page layout from
 * PageItemInfo_0x7ad9 and selects the generated audio type. On start it enables the prop camera.
 * After 0.6 seconds it hangs a Stand_GameTick on the widget's 站_小游戏 object and moves the camera to
 * PlayCameraPoint. When the tick calls FinishPlayPart, the step waits 0.8 seconds and calls
 * Finish. InitWidget must run before StartInteraction, because StartTalk reads the cached widget.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;
using ILRuntime.Redstone;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7ad9.z_0x7ad9_seg;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ad9
{
    public class Interaction_0x7ad9_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x7ad9_Block";

        /// <summary>
        /// Created only inside StartTalk, so it stays null until 0.6 seconds after
        /// StartInteraction.
        /// </summary>
        public Stand_GameTick gameStepTick;
        /// <summary>
        /// Typed copy of _interactionWidget, set in InitWidget; the "as" cast leaves it null if the
        /// added widget is not this type, and StartTalk and MoveCamera both read it.
        /// </summary>
        private Interaction_0x7ad9_Widget _interaction0X7AD9Widget;

        public Interaction_0x7ad9_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x7ad9_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        //设置互动信息
        protected override void SetInteractionInfo()
        {
            // Only records the asset paths; nothing is loaded here.
            _interactionPrefabPath = "z_0x7ad9.seg/prefab/interaction_0x7ad9.prefab";
            _bookPageTexturePath = "z_0x7ad9.seg/texture/bookpage.png";
        }

        //初始化容器组件
        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x7ad9_Widget>(_interactionTrans);
            _interaction0X7AD9Widget = _interactionWidget as Interaction_0x7ad9_Widget;
        }

        //初始化翻页信息
        protected override void InitPageItem()
        {
            base.InitPageItem();

            // Needs _interactionWidget from InitWidget; a fresh PageItemInfo_0x7ad9 is built on
            // every call.
            SendNotification(
                "interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x7ad9().pageItemInfoDic, _interactionWidget.PageItems);
        }

        //素材获取准备
        protected override void GetAudioReady()
        {
            // Assigned before the base call so the value is already in place when the base method
            // runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7ad9.z_0x7ad9_seg.audio);
            base.GetAudioReady();
        }

        //互动初始化
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base call, so any value the base sets is overridden for this step.
            _isNeedInteractionCharacter = false;
        }

        //开始互动
        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");
            // 延迟一段时间开始对话
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // The game tick and the camera move both start only after this 0.6 s wait.
            yield return Coro.Wait(0.6f);
            gameStepTick = this.AddWidget<Stand_GameTick>(_interaction0X7AD9Widget.Zhan__xiao_you_xi.transform);
            // FinishPlayPart is the completion callback; _character is passed through unchanged.
            gameStepTick.Init(FinishPlayPart,_character);

            // Passing null means nothing runs once the move finishes.
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(null));
        }

        IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction0X7AD9Widget.PlayCameraPoint.transform, 0.5f);
            // Waits exactly the 0.5 s move time requested above before invoking callBack, which
            // may be null.
            yield return Coro.Wait(0.5f);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }


        IEnumerator EndTalk()
        {
            // Pause of 0.8 s between the game ending and the step finishing.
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
        }
    }
}
