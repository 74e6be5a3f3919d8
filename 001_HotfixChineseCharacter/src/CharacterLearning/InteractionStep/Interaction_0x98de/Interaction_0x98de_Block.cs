/*
 * Runs the bird mini-game as one interaction step on top of InteractionBaseBlock. It sets the
 * prefab and book-page texture paths, adds the widget, sends the page-item settings, and selects
 * the audio type. InitInteraction then adds a Niao_Bird_GameController on the widget's 鸟_小游戏
 * object and gives it the character, the PageItems transform and Finish as its end callback.
 * StartInteraction turns on the prop camera and starts the game, and CommonFinish turns that
 * camera off again. The down-screen notice is passed on to the controller, so _gameCtrl must
 * already exist from InitInteraction before StartInteraction or that notice arrives.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    public class Interaction_0x98de_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Hides the base NAME with this block's own name.
        /// </summary>
        public new const string NAME = "Interaction_0x98de_Block";
        
        /// <summary>
        /// Assigned only in InitInteraction; StartInteraction and HandleNotices call into it
        /// without a null check.
        /// </summary>
        private Niao_Bird_GameController _gameCtrl;
        
        public Interaction_0x98de_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x98de_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x98de.seg/prefab/interaction_0x98de.prefab";
            _bookPageTexturePath = "z_0x98de.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            // On TV builds the remote-control cursor is hidden for this interaction.
            if (Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
            _interactionWidget = this.AddWidget<Interaction_0x98de_Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page-item settings dictionary together with the widget's PageItems object
            // in a single notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete",new Interaction_0x98de.PageItemInfo_0x98de().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(global::Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x98de.z_0x98de_seg.audio);
            
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            
            // Set after the base call, so it overrides whatever base.InitInteraction left in this
            // flag.
            _isNeedInteractionCharacter = false;
            var ctrl = _interactionWidget as Interaction_0x98de_Widget;
            _gameCtrl = this.AddWidget<Niao_Bird_GameController>(ctrl.Niao__xiao_you_xi.transform);
            // Finish is handed over as the callback, so the controller decides when this step
            // ends.
            _gameCtrl.Init(_character,ctrl.PageItems.transform,Finish);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            
            SendNotification("scenecameracmds_enable_prop_camera");
            _gameCtrl.GameStartInit();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        public override List<string> ListenNotices()
        {
            // The base result is discarded; the base call is relied on to fill _listenNotices,
            // which is then extended and returned.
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
