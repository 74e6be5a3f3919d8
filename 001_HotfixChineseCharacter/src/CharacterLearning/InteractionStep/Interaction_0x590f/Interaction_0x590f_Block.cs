/*
 * Sets up and runs interaction 0x590f. It points at its prefab, page texture and audio type, then
 * builds the widget and gathers the page-item children in child order. It also sends the page-item
 * layout by notification. StartInteraction shows the water, enables the prop camera and builds
 * JumpToLotus with the page items, character and OnFinishGame as completion. It shows frog and
 * leaves, then after the intro voice starts the game. The prop camera is disabled again in
 * CommonFinish.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x590f;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x590f
{
    public  class Interaction_0x590f_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x590f_Block";

        /// <summary>
        /// Created in StartInteraction and null before it. StartInteractionGame relies on it
        /// existing.
        /// </summary>
        public JumpToLotus jumptoLotus;
        private List<Transform> _interactionPageItemList;
        public Interaction_0x590f_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x590f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x590f.seg/prefab/interaction_0x590f.prefab";
            _bookPageTexturePath   = "z_0x590f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget            = AddWidget<Interaction_0x590f_Widget>(_interactionTrans);
            _interactionPageItemList = new List<Transform>();
            // Page items are kept in child order, which is the order JumpToLotus.Init receives
            // them in.
            var pageItems  = _interactionWidget.PageItems.transform;
            for (int i = 0; i < pageItems.childCount; i++)
            {
                _interactionPageItemList.Add(pageItems.GetChild(i));
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a newly built 0x590f layout dictionary together with the page-items root, so
            // the receiver can match entries to children.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x590f().pageItemInfoDic, _interactionWidget.PageItems);
        }
        

        protected override void GetAudioReady()
        {
            _audioType       =  typeof(ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x590f.z_0x590f_seg.audio);
            base.GetAudioReady();
        }
        
        //初始化人物
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so it overrides whatever the base chose. This block shows no
            // separate interaction character.
            _isNeedInteractionCharacter = false;
        }
        
        
        
        /// <summary>
        /// Waits 0.6 s, then the full length of the intro voice. The game starts only once the
        /// voice has ended.
        /// </summary>
        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x590f.seg/audio/voice/vxzxia001.ogg").Length);
            StartInteractionGame();
        }

        private void StartInteractionGame()
        {
            jumptoLotus.StartInteraction();
        }

        private void OnFinishGame()
        {
            Finish();
        }


        protected override void StartInteraction()
        {
            base.StartInteraction();
            ((Interaction_0x590f_Widget)_interactionWidget).transform.Find("水面").gameObject.SetActive(true);
            SendNotification("scenecameracmds_enable_prop_camera");

            var tarWidget = _interactionWidget as Interaction_0x590f_Widget;
            // JumpToLotus is rooted at the widget's jumping object. Init runs before ShowFrog and
            // ShowLotusLeaves so they have the page items and character.
            jumptoLotus   = AddWidget<JumpToLotus>(tarWidget.Tiao_he_ye.transform);
            // OnFinishGame is the completion callback and leads to Finish.
            jumptoLotus.Init(_interactionPageItemList, _character, OnFinishGame);
            jumptoLotus.ShowFrog();
            jumptoLotus.ShowLotusLeaves();
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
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
            // Turns off the prop camera that StartInteraction turned on.
            SendNotification("scenecameracmds_disable_prop_camera");
            
        }
    }
}
