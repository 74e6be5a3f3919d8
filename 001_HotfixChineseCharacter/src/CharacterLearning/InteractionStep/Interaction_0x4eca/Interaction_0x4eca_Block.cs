/*
 * Runs one lesson's interaction page. SetInteractionInfo names the prefab and page texture,
 * InitWidget builds the interaction widget and attaches a Today_GameTick with a StarCtrl and a
 * SpriteController_037 on objects that widget found, and InitPageItem sends the page item layout.
 * StartInteraction enables the prop camera and starts a coroutine chain: wait one frame, request
 * the camera move, wait moveCameraTime, then Init the game tick. When the game tick calls back on
 * completion, EndTalk waits 1.5 seconds and calls Finish.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;

//! 汉字识记
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    // 第37课   今   后页
    public class Interaction_0x4eca_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4eca_Block";
        public bool isShowCharacter = false; //交互是否显示汉字

        /// <summary>
        /// Set in InitWidget, and StartTalk calls its Init, so InitWidget must have run before
        /// StartInteraction.
        /// </summary>
        public Today_GameTick gameStepTick;

        /// <summary>
        /// Seconds that MoveCamera waits after requesting the camera move before it starts the
        /// game.
        /// </summary>
        public float moveCameraTime = .5f;

        public Interaction_0x4eca_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x4eca_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4eca.seg/prefab/interaction_0x4eca.prefab";
            _bookPageTexturePath = "z_0x4eca.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x4eca_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x4eca_Widget;
            // The cast gives access to the objects found by Interaction_0x4eca_Widget.InitFinder;
            // the game tick, star and sprite controllers are each attached to one of those
            // objects.
            gameStepTick = AddWidget<Today_GameTick>(widget.Jin_interaction.transform);
            gameStepTick.starCtrl = AddWidget<StarCtrl>(widget.StarPoints.transform);
            gameStepTick.spriteCtrl = AddWidget<SpriteController_037>(widget.JinPlayer.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the per-item settings from a new PageItemInfo_0x4eca together with the
            // widget's PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x4eca().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4eca.z_0x4eca_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value is the one in effect once
            // InitInteraction returns.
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
            // Defers the camera move by one frame after StartInteraction.
            yield return null;
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                // The callback given to Init is what the game tick calls on completion, and it
                // starts EndTalk.
                gameStepTick.Init(() => { ChineseCharacterUtility.StartCor(RefSObject, EndTalk()); });
            }));
        }

        IEnumerator MoveCamera(System.Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }

        IEnumerator EndTalk()
        {
            // A 1.5-second pause between the end of the game and Finish.
            yield return Coro.Wait(1.5f);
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
