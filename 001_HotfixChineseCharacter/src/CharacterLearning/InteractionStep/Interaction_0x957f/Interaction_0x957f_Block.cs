/*
 * Runs one learning-step interaction built around a LongGameControl mini game. The overrides set
 * the prefab and page-texture paths and the audio type, build the widget, and attach the game
 * control to the widget's LongGame object. StartInteraction runs StartTalk, which starts the game.
 * When the game calls finishAction, EndTalk plays the closing effect and voice, returns the
 * camera, then calls Finish. _currentCorutine holds whichever of the two coroutines started last,
 * so Finish and ForceFinish can remove it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    public class Interaction_0x957f_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x957f_Block";
        
        public LongGameControl longGameControl;

        /// <summary>
        /// Handle of the latest coroutine started through ChineseCharacterUtility.StartCor.
        /// OnFinishGame overwrites it, so only the last coroutine is kept for removal.
        /// </summary>
        private CoroutineID _currentCorutine;

        public Interaction_0x957f_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x957f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x957f.seg/prefab/interaction_0x957f.prefab";
            _bookPageTexturePath = "z_0x957f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            
            _interactionWidget = AddWidget<Interaction_0x957f_Widget>(_interactionTrans);
            
            // The cast needs the widget just added to be an Interaction_0x957f_Widget, because its
            // LongGame child hosts the game control.
            var pf = _interactionWidget as Interaction_0x957f_Widget;
            longGameControl = AddWidget<LongGameControl>(pf.LongGame.transform);
            
            longGameControl.Init(pf, _character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A fresh PageItemInfo_0x957f supplies the table of side, show type and delay for each
            // item, which is sent together with the widget's PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x957f().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the audio type is already set when
            // base.GetAudioReady runs.
            _audioType = typeof(ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x957f.z_0x957f_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();

            // Set after the base call, so this is the value left in place once InitInteraction
            // returns.
            _isNeedInteractionCharacter = false;

        }

        /** 开始互动 **/
        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            SendNotification("scenecameracmds_enable_prop_camera");
            
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // InitGame runs first. Then 0.8 s pass before finishAction is wired and StartGame is
            // called.
            longGameControl.InitGame();
            yield return Coro.Wait(0.8f);
            StartInteractionGame();
        }

        void StartInteractionGame()
        {
            // The callback is set before StartGame, so it is in place when the game ends.
            longGameControl.finishAction = OnFinishGame;
            longGameControl.StartGame();
        }

        void OnFinishGame()
        {
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            SendNotification("characterlearningcmds_show_finish_effect");
            // Waits the voice clip's length plus 0.5 s, and the whole coroutine takes the clip
            // length + 2.6 s. For example, a 2 s clip gives 2.5 s here and 4.6 s until Finish.
            yield return Coro.Wait(Audio.Voice.Play("z_0x957f.seg/audio/voice/vxzchang002.ogg", false).Length + 0.5f);
            longGameControl.HideAllTrain();
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            yield return Coro.Wait(1.3f);
            Finish();
        }

        public override void Finish()
        {
            // Removes the tracked coroutine, if one was started, before the base finish runs.
            // ForceFinish below does the same.
            if (_currentCorutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            base.Finish();
        }

        public override void ForceFinish()
        {
            if (_currentCorutine != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            }
            base.ForceFinish();
        }

        
        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
