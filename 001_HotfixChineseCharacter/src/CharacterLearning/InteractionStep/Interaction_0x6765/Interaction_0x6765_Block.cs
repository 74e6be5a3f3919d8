/*
 * Sets up one interaction step: it fixes the prefab and page texture paths, attaches the step
 * widget and a LaiComeGameManager under it, passes page-item settings on through a notification,
 * and then runs a voice-led game. StartInteraction starts a coroutine that resets the level and
 * waits for the intro voice plus 0.3 s. It then wires OnFinish, starts the game and loads the
 * character effect. When the manager calls back, EndTalk shows the finish effect, moves the
 * camera, plays the closing voice and calls Finish after a further delay.
 */
using System.Collections;
using XPI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class Interaction_0x6765_Block: InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6765_Block";

        LaiComeGameManager _laiComeGameManager;
        private Interaction_0x6765_Widget _iw;
        public Interaction_0x6765_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x6765_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x6765.seg/prefab/interaction_0x6765.prefab";
            _bookPageTexturePath="z_0x6765.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget must be assigned before the game manager, which is parented under its GameTick
            // transform.
            _interactionWidget = this.AddWidget<Interaction_0x6765_Widget>(_interactionTrans);
            _iw = _interactionWidget as Interaction_0x6765_Widget;
            _laiComeGameManager=this.AddWidget<LaiComeGameManager>(_iw.GameTick.transform);
            // The manager and its trainControl are both pointed at the widget's PageItems
            // transform, so that transform must already be found by the widget.
            _laiComeGameManager.FindOutside(_iw.PageItems.transform);
            _laiComeGameManager.trainControl.FindOutside(_iw.PageItems.transform);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Each call builds a new PageItemInfo_0x6765, so the settings dictionary sent with the
            // page items is never shared between runs.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x6765().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6765.z_0x6765_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so it overrides whatever the base initialisation put in this
            // flag.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        
        IEnumerator StartTalk()
        {
            _laiComeGameManager.ResetLevel();
            
            yield return Coro.Wait(Audio.Voice.Play("z_0x6765.seg/audio/voice/vxzlai001.ogg", false).Length +0.3f);
            // finishAction is assigned before GameStart, so a finish raised while the game runs
            // still reaches OnFinish.
            _laiComeGameManager.finishAction=OnFinish;
            _laiComeGameManager.GameStart();
            _laiComeGameManager.LoadCharacterEffect(_character);
        }
        
        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        
        IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",_iw.CameraPoint,0.3f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x6765.seg/audio/voice/vxzlai003.ogg", false).Length);
            yield return Coro.Wait(0.3f);
            // The tail after the closing voice is 0.3 s of waiting plus a 0.8 s delayed Finish;
            // with a 2 s clip, Finish runs about 3.1 s after EndTalk starts.
            ChineseCharacterUtility.Invoke(RefSObject, Finish,0.8f);
        }
    }
}
