/*
 * Runs one character interaction step. It loads its prefab and page texture, builds its widgets
 * and runs a timed sequence: turn on the prop and upper UI cameras, wait 0.6 s, move the scene
 * camera to the widget's play point over 0.7 s, then hand control to the Dawn_TickInteraction.
 * When that interaction reports it is done, the cameras are switched off and the step finishes.
 * Each delay runs as a coroutine tied to RefSObject.
 */
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{
    public class Interaction_0x65e6_Block : InteractionBaseBlock
    {

        public Dawn_TickInteraction tickInteraction;
        public Transform playCameraTrans;
        public const string NAME = "Interaction_0x65e6_Block";
        
        public Interaction_0x65e6_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x65e6_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x65e6.seg/prefab/interaction_0x65e6.prefab";
            _bookPageTexturePath = "z_0x65e6.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The base class creates _interactionTrans before this line, so the main widget has to
            // be added here, and the later lines cast it back to read its Obstacles, FallingEffect
            // and PlayCameraPoint children.
            _interactionWidget = this.AddWidget<Interaction_0x65e6_Widget>(_interactionTrans);
            var temp = _interactionWidget as Interaction_0x65e6_Widget;
            tickInteraction = this.AddWidget<Dawn_TickInteraction>(temp.Obstacles.transform);
            tickInteraction.fallingEffect = temp.FallingEffect;
            // The falling effect is assigned before the character effects are loaded, so the tick
            // interaction already has it when it starts.
            tickInteraction.LoadCharacterEffects(_character);
            playCameraTrans = temp.PlayCameraPoint.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page layout table with the widget's page items, so a listener can
            // place each item.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x65e6().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x65e6.z_0x65e6_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after base.InitInteraction, so this value overrides whatever the base class set
            // there.
            _isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            SendNotification("scenecameracmds_enable_up_ui_camera");
            
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            OnClickStartTrigger();
        }

        protected void OnClickStartTrigger()
        {
            // The callback runs only after the camera move's full 0.7 s wait. That stops the tick
            // interaction from starting while the camera is still travelling.
            ChineseCharacterUtility.StartCor(RefSObject,MoveCamera(0.7f,()=>
            {
                tickInteraction.Init(FinishJumping);
            }));
        }

        /// <summary>
        /// The camera move is only requested through a notification. This coroutine then waits the
        /// same time before it calls callBack, so the two stay in step only if the camera takes
        /// time seconds.
        /// </summary>
        IEnumerator MoveCamera(float time, System.Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",playCameraTrans,time);
            yield return Coro.Wait(time);
            callBack.Invoke();
        }
        /// <summary>
        /// The tick interaction calls this when it finishes. It turns both cameras off before
        /// Finish, and CommonFinish turns them off again, so they end up disabled whichever path
        /// ends the step.
        /// </summary>
        void FinishJumping()
        {
            SendNotification("scenecameracmds_disable_up_ui_camera");
            SendNotification("scenecameracmds_disable_prop_camera");
           
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            // A 0.01 s wait makes Finish run in a later coroutine step, not inside the tick
            // interaction's callback.
            yield return Coro.Wait(0.01f);
            Finish();
        }
        
        protected override void CommonFinish()
        {
            
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_up_ui_camera");
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
