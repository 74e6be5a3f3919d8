/*
 * Sets up one character-learning interaction step on top of InteractionBaseBlock. It supplies the
 * prefab and book-page texture paths, the audio resource type and the page-item layout, and adds a
 * Li_GameController to the widget's Li__xiao_you_xi child. The base lifecycle drives the
 * overrides. InitInteraction creates and initialises the controller with the character, the view's
 * main camera and Finish as its completion callback. StartInteraction enables the prop camera and
 * starts the game, and CommonFinish closes the controller and disables that camera again. A
 * screen-down notification is passed on to the controller's DownScreen.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb;
using System.Collections.Generic;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    public class Interaction_0x7acb_Block : InteractionBaseBlock
    {
    	public new const string NAME = "Interaction_0x7acb_Block";

        private Li_GameController _gameCtrl;

        public Interaction_0x7acb_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x7acb_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7acb.seg/prefab/interaction_0x7acb.prefab";
            _bookPageTexturePath = "z_0x7acb.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x7acb_Widget>(_interactionTrans);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x7acb().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is assigned before calling the base method, so that call already sees
            // this step's audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7acb.z_0x7acb_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {   
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            // _gameCtrl is created only here, so StartInteraction, CommonFinish and HandleNotices
            // depend on InitInteraction having run first.
            _gameCtrl = AddWidget<Li_GameController>(((Interaction_0x7acb_Widget)_interactionWidget).Li__xiao_you_xi.transform);
            // Finish is handed over as the callback, so the controller itself decides when the
            // step ends.
            _gameCtrl.Init(_character, _view.MainCam, Finish);
        }

        protected override void StartInteraction()
        {  
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _gameCtrl.StartGame();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            _gameCtrl.CloseAll();
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        public override List<string> ListenNotices()
        {
            // The base call fills the shared _listenNotices list first. The screen-down notice is
            // then appended, and that same list is returned.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                _gameCtrl.DownScreen();
            }
        }
    }
}
