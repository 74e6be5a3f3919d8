
/*
 * Runs one character-learning interaction step. It names the prefab and book page texture to load,
 * builds the step's widget, and attaches a game controller to that widget's mini-game child. The
 * controller gets the character, the view's main camera and Finish as its callback, so the game
 * ends the step by calling Finish. Page item settings from PageItemInfo_0x51fa are sent by
 * notification together with the widget's page items. When the interaction starts, the prop camera
 * is enabled before the game begins.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Interaction_0x51fa_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x51fa_Block";

        private Chu_Out_GameController _gameCtrl;

        public Interaction_0x51fa_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x51fa_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x51fa.seg/prefab/interaction_0x51fa.prefab";
            _bookPageTexturePath = "z_0x51fa.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x51fa_Widget>(_interactionTrans);
            // The cast requires _interactionWidget to be the Interaction_0x51fa_Widget added just
            // above. _gameCtrl is only set here, so StartInteraction needs InitWidget to have run
            // first.
            _gameCtrl = this.AddWidget<Chu_Out_GameController>(((Interaction_0x51fa_Widget)_interactionWidget).Chu__xiao_you_xi.transform);
            _gameCtrl.Init(_character, _view.MainCam, Finish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                (new PageItemInfo_0x51fa()).pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is set before base.GetAudioReady so the base call sees this step's audio
            // type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x51fa.
                z_0x51fa_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _gameCtrl.StartGame();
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
