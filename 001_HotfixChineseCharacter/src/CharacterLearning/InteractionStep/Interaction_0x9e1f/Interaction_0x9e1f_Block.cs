/*
 * Sets up one character-learning interaction step on top of InteractionBaseBlock. It points the
 * base at its prefab and book-page texture, creates the step's widget, sends the page-item timing
 * table, and hands the game part to a Niao_Bird_GameController. The controller is created in
 * InitInteraction and is then used by StartInteraction and by the down-screen notice, so both of
 * those paths need InitInteraction to have run first. The prop camera is enabled when the step
 * starts and disabled in CommonFinish.
 */
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class Interaction_0x9e1f_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x9e1f_Block";

        /// <summary>
        /// Assigned only in InitInteraction and null before that.
        /// </summary>
        private Niao_Bird_GameController _gameCtrl;

        public Interaction_0x9e1f_Block( string mediatorName ) : base( mediatorName )
        {
        }
        public Interaction_0x9e1f_Block( string mediatorName, BaseView view ) : base( mediatorName, view )
        {
        }


        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x9e1f.seg/prefab/interaction_0x9e1f.prefab";
            _bookPageTexturePath = "z_0x9e1f.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x9e1f_Widget>( _interactionTrans );
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item timing table with the widget's page items; this relies on _interactionWidget
            // already being created in InitWidget.
            SendNotification( "interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x9e1f().pageItemInfoDic, _interactionWidget.PageItems );
        }
        protected override void GetAudioReady()
        {
            _audioType = typeof( Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9e1f.z_0x9e1f_seg.audio );
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();

            // Set after the base call, so this step's value wins over anything the base assigns.
            _isNeedInteractionCharacter = false;

            // The cast holds because InitWidget created the widget as Interaction_0x9e1f_Widget.
            Interaction_0x9e1f_Widget widget = _interactionWidget as Interaction_0x9e1f_Widget;
            _gameCtrl = AddWidget<Niao_Bird_GameController>( widget.Niao__xiao_you_xi.transform );
            // Passes the character, the page-items root and this block's Finish method to the
            // controller.
            _gameCtrl.Init( _character, widget.PageItems.transform, Finish );

        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification( "scenecameracmds_enable_prop_camera" );
            _gameCtrl.GameStartInit();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification( "scenecameracmds_disable_prop_camera" );
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();

            // Added to the list the base call filled in; HandleNotices forwards it to the
            // controller.
            _listenNotices.Add( "screendowncmds_down_screen_event_triggered" );

            return _listenNotices;
        }

        public override void HandleNotices( string name, params object[] args )
        {
            base.HandleNotices( name, args );
            switch ( name )
            {
                case "screendowncmds_down_screen_event_triggered" :
                    // _gameCtrl is set only in InitInteraction, so this notice must not arrive
                    // before that.
                    _gameCtrl.DownScreen();
                    break;
            }
        }

    }
}
