/*
 * Sets up and runs one character-learning interaction step. It names the step's prefab and book
 * texture, then builds a LingGameControl with a player, an NPC and three pencil pools taken from
 * the widget's children. It hands the page-item layout and the audio type to the base block.
 * StartInteraction enables the prop camera and runs StartTalk, which initialises and then starts
 * the game on short delays. When the game calls finishAction, EndTalk plays a voice line, shows
 * the finish effect, hides the mask and calls Finish.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;


using CharacterZSeg = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4ee4.z_0x4ee4_seg;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ee4
{
    public class Interaction_0x4ee4_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4ee4_Block";
        
        /// <summary>
        /// Built in InitWidget, so it stays null until the base block has run InitWidget.
        /// </summary>
        public LingGameControl lingGameControl;

        public Interaction_0x4ee4_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x4ee4_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        protected override void SetInteractionInfo()
        {
            // Fills the base fields that name this step's interaction prefab and book page
            // texture.
            _interactionPrefabPath = "z_0x4ee4.seg/prefab/interaction_0x4ee4.prefab";
            _bookPageTexturePath = "z_0x4ee4.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // The cast on the next line depends on AddWidget returning this widget type, and the
            // lookups below need its finder properties already set.
            _interactionWidget = this.AddWidget<Interaction_0x4ee4_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x4ee4_Widget;
            
            lingGameControl = this.AddWidget<LingGameControl>(widget.Lin_interaction.transform);
            // Child 0 of Jing_ling_men becomes the player and child 1 the NPC, so the order of
            // those children in the prefab matters. The back-reference is set before FindOutside
            // and Init, so both can already reach the game control.
            lingGameControl.playerControl = this.AddWidget<LingPlayerControl>(widget.Jing_ling_men.transform.GetChild(0));
            lingGameControl.playerControl.lingGameControl = lingGameControl;
            lingGameControl.playerControl.FindOutside(_interactionWidget.transform);
            lingGameControl.playerControl.Init();
            lingGameControl.npcControl = this.AddWidget<LingNpcControl>(widget.Jing_ling_men.transform.GetChild(1));
            lingGameControl.npcControl.lingGameControl = lingGameControl;
            lingGameControl.npcControl.FindOutside(_interactionWidget.transform);
            lingGameControl.npcControl.Init();

            // Each of the three pools sits on the same pencil-pool object and holds one prop,
            // taken from child 0, 1 and 2 in turn, so that object needs at least three children.
            lingGameControl.pencilPools = new ItemPoolWidget[3];
            lingGameControl.pencilPools[0] = this.AddWidget<ItemPoolWidget>(widget.Qian_bi_dui_xiang_chi.transform);
            LingPropItem prop = this.AddWidget<LingPropItem>(widget.Qian_bi_dui_xiang_chi.transform.GetChild(0));
            lingGameControl.pencilPools[0].AddItem(prop);
            lingGameControl.pencilPools[1] = this.AddWidget<ItemPoolWidget>(widget.Qian_bi_dui_xiang_chi.transform);
            prop = this.AddWidget<LingPropItem>(widget.Qian_bi_dui_xiang_chi.transform.GetChild(1));
            lingGameControl.pencilPools[1].AddItem(prop);
            lingGameControl.pencilPools[2] = this.AddWidget<ItemPoolWidget>(widget.Qian_bi_dui_xiang_chi.transform);
            prop = this.AddWidget<LingPropItem>(widget.Qian_bi_dui_xiang_chi.transform.GetChild(2));
            lingGameControl.pencilPools[2].AddItem(prop);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();

            // A new PageItemInfo_0x4ee4 is built here, and its layout dictionary is sent together
            // with the widget's page items.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE, new PageItemInfo_0x4ee4().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            this._audioType = typeof(CharacterZSeg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that this value replaces whatever base.InitInteraction
            // assigns.
            this._isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            RefSObject.StartCor(StartTalk());
        }
        
        private IEnumerator StartTalk()
        {
            // The game is initialised 0.6 s after StartInteraction and started 0.3 s later, 0.9 s
            // in total.
            yield return Coro.Wait(0.6f);
            lingGameControl.InitGame();
            yield return Coro.Wait(0.3f);
            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            // The callback is assigned before StartGame, so a completion raised during StartGame
            // is still handled.
            lingGameControl.finishAction = () =>
            {
                RefSObject.StartCor(EndTalk());
            };
            lingGameControl.StartGame();
        }
        
        private IEnumerator EndTalk()
        {
            // Waits for the length of the clip Play returns, so the finish effect follows the end
            // of the voice line.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4ee4.seg/audio/voice/vxzling003.ogg").Length);
            
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            lingGameControl.HideMask();
            // Leaves 0.8 s for the finish effect before the step is finished.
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
