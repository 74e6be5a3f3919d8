/*
 * Sets up the 0x5de6 interaction step. It names the prefab and page texture to load, builds the
 * widget and a Left_GameTick on the widget's GameStep node, and sends the page item layout out by
 * notification. On start it switches on the prop camera and runs the game with Finish as its
 * callback. InitWidget must run before StartInteraction because gameStepTick is created there.
 */
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5de6;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public class Interaction_0x5de6_Block : InteractionBaseBlock
    {
        public const string NAME = nameof(Interaction_0x5de6_Block);

        public Left_GameTick gameStepTick;

        private SceneCameraProxy _cameraProxy;
        protected Interaction_0x5de6_Widget _interactionWidget;

        public Interaction_0x5de6_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5de6_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        #region 交互

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5de6.seg/prefab/interaction_0x5de6.prefab";
            _bookPageTexturePath = "z_0x5de6.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x5de6_Widget>(_interactionTrans);
            _cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            // FindOutside gets the whole interaction root rather than just GameStep, and OnInit
            // gets the main scene camera before the character effect is loaded.
            gameStepTick = AddWidget<Left_GameTick>(_interactionWidget.GameStep.transform);
            gameStepTick.FindOutside(_interactionTrans);
            gameStepTick.OnInit(_cameraProxy.mainCameraWidget.Self_Camera);
            gameStepTick.LoadCharacterEffect(_character);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the page item settings together with the widget's PageItems in one
            // notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5de6().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(z_0x5de6_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so the base value is overridden.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The prop camera is enabled before the game starts, and Finish is passed as the
            // game's callback.
            SendNotification("scenecameracmds_enable_prop_camera");
            //开启游戏
            gameStepTick.Init(Finish);
        }



        /// <summary>
        /// Finish, ForceFinish and CommonFinish only defer to the base class.
        /// </summary>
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
        #endregion
    }
}
