/*
 * Sets up and runs one interaction step built around a TangramController. SetInteractionInfo
 * supplies the prefab and book-page paths, and GetAudioReady supplies the audio type. InitWidget
 * builds the widget and attaches the controller to the widget's Pin_qi_qiao_ban object.
 * StartInteraction turns on the prop camera and then starts the game. CommonFinish stops the game
 * and hands display back to the scene camera.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e03
{
    public class Interaction_0x4e03_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x4e03_Block";

        private TangramController _gameCtrl;

        // 构造函数
        public Interaction_0x4e03_Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x4e03_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e03.seg/prefab/interaction_0x4e03.prefab";
            _bookPageTexturePath   = "z_0x4e03.seg/texture/bookpage.png";
        }
        protected override void InitWidget()
        {
            base.InitWidget();    
            
            // _interactionWidget must be set before InitPageItem, which reads _interactionWidget.PageItems.
            _interactionWidget = this.AddWidget<Interaction_0x4e03_Widget>(_interactionTrans);
            var pfy_temp = (Interaction_0x4e03_Widget)_interactionWidget;
            _gameCtrl = this.AddWidget<TangramController>(pfy_temp.Pin_qi_qiao_ban.transform);
            // The controller gets the character, the main camera, the page-items transform and
            // Finish, so the game can end the step itself; Finish here only forwards to the base
            // class.
            _gameCtrl.Init(_character, _view.MainCam, pfy_temp.PageItems.transform, Finish);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // A fresh PageItemInfo_0x4e03 table is built on every call and sent with the widget's
            // PageItems transform.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e03().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Set before base.GetAudioReady, so the type is already in place when the base step
            // runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e03.z_0x4e03_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this value replaces any value the base
            // initialisation sets.
            _isNeedInteractionCharacter = false;            // 需要交互文字（设置为不需要）
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The prop camera is enabled before StartGame, so the game is visible from its first
            // frame.
            SendNotification("scenecameracmds_enable_prop_camera");     // 打开游戏时间相机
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
            // The game is stopped before the prop camera is turned off.
            _gameCtrl.Over();
            SendNotification("scenecameracmds_disable_prop_camera");    // 关闭游戏摄像机，场景相机接管显示
        }
    }
}
