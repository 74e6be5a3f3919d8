/*
 * Runs interaction 0x7ea2. It sets the prefab and page texture paths, then builds the interaction
 * widget and a Wood_GameTick game loop. That loop is wired to the scene's main camera, the
 * character and an audio hint widget. On start it enables the prop camera and moves the camera to
 * PlayCameraPoint over moveCameraTime. Only then does it start the game tick, with FinishPlayPart
 * as its completion callback. That callback waits 0.8 s and calls Finish, and CommonFinish turns
 * the prop camera off again.
 */
using System;
using System.Collections;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    /// <summary>
    /// 逻辑实现
    /// </summary>
    public class Interaction_0x7ea2_Block:InteractionBaseBlock
    {
        
        public const string NAME = "Interaction_0x7ea2_Block";
        public Interaction_0x7ea2_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x7ea2_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        /// <summary>
        /// Created and configured in InitWidget, but its Init only runs after the camera move in
        /// StartInteraction finishes.
        /// </summary>
        public Wood_GameTick gameStepTick;
        
        protected Interaction_0x7ea2_Widget _interactionWidget;

        /// <summary>
        /// Used both as the camera move duration and as the coroutine wait, so the game starts just
        /// as the move ends.
        /// </summary>
        public float moveCameraTime = 0.5f;
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7ea2.seg/prefab/interaction_0x7ea2.prefab";
            _bookPageTexturePath = "z_0x7ea2.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x7ea2_Widget>(_interactionTrans);
            // The tick widget is attached under the interaction widget's GameMange transform, so
            // _interactionWidget must be created on the line above first.
            gameStepTick = AddWidget<Wood_GameTick>(_interactionWidget.GameMange.transform);
            gameStepTick.FindOutside(_interactionTrans);
            // The tick needs the live main camera from SceneCameraProxy, the character, and a
            // fresh AudioHintManagerWidget on the interaction root.
            gameStepTick.OnInit(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera,_character,AddWidget<AudioHintManagerWidget>(_interactionTrans));
            gameStepTick.SetScreenOut();
            gameStepTick.fingerCtrl.LoadCharacterEffect(_character);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // 书页图片的显示
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x7ea2().pageItemInfoDic, _interactionWidget.PageItems);
        }
        
        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7ea2.z_0x7ea2_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction so this step's value is the one left in place.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                gameStepTick.Init(FinishPlayPart);
            }));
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
            // Undoes the scenecameracmds_enable_prop_camera notification sent in StartInteraction.
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        /// <summary>
        /// Sends the move request with the same duration it then waits out, and only then invokes
        /// callBack. A null callBack is allowed and simply skipped.
        /// </summary>
        private IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.PlayCameraPoint.transform,
                moveCameraTime);
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }

        /// <summary>
        /// Completion handler passed to gameStepTick.Init; it starts a coroutine instead of
        /// finishing immediately.
        /// </summary>
        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // Waits 0.8 s after the game reports completion before Finish ends the step.
            yield return Coro.Wait(0.8f);
            Finish();
        }
    }
}
