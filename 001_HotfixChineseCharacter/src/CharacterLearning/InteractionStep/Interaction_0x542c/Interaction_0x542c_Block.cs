/*
 * The step block for this interaction. It sets the prefab and page texture paths, creates the
 * interaction widget, and publishes the page item layout. On start it enables the prop camera and,
 * one frame later, moves the camera to the play point. After moveCameraTime it hands control to
 * the widget's Inittwo, which calls FinishPlayPart when play ends. EndTalk then restores the
 * cameras and music and calls Finish; ForceFinish sends the same restoring notifications without
 * the wait.
 */
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
    public class Interaction_0x542c_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x542c_Block";

        /// <summary>
        /// Typed reference to the same widget held in _interactionWidget. It is kept to reach the
        /// camera points and Inittwo without casting again.
        /// </summary>
        private Interaction_0x542c_Widget _interaction;

        /// <summary>
        /// Used both as the camera move duration and as the coroutine wait, so the handoff to the
        /// widget happens when the move should be done.
        /// </summary>
        public float moveCameraTime = 0.5f;
        
        
        public Interaction_0x542c_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x542c_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x542c.seg/prefab/interaction_0x542c.prefab";
            _bookPageTexturePath = "z_0x542c.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x542c_Widget>(_interactionTrans);
            _interaction = _interactionWidget as Interaction_0x542c_Widget;
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the layout dictionary together with the widget's page items. Its keys are
            // expected to match those items.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x542c().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the value is already set while the base step runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.
                Interaction_0x542c.z_0x542c_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so it is the value in effect once initialization returns.
            _isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
         
        }

        private IEnumerator StartTalk()
        {
            // Waits one frame before starting the camera move.
            yield return null;
            ChineseCharacterUtility.StartCor(RefSObject,MoveCamera(() =>
            {
                _interaction.Inittwo(FinishPlayPart,_character);
            }));
        }

        private IEnumerator MoveCamera(System.Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", 
                _interaction.PlayCameraPoint.transform, moveCameraTime);
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }
        
        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
        }


        /// <summary>
        /// The 0.8s pause lets the last moment of play stay on screen before the cameras are turned
        /// off and the step finishes.
        /// </summary>
        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            Finish();
        }


        public override void ForceFinish()
        {
            // Sends the same three notifications as EndTalk so the scene is left in the same
            // state, but it does not call Finish itself.
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");

        }
    }
}
