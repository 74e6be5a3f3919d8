/*
 * Sets up the 0x8f66 interaction step as a block on top of InteractionBaseBlock.
 * SetInteractionInfo gives the prefab and book-page texture paths, and InitWidget creates the
 * interaction widget and keeps a typed reference to it. InitPageItem broadcasts the page item
 * layout, and GetAudioReady hands the base this step's audio type. StartInteraction turns the prop
 * camera on, passes Finish to the widget and starts the game with _character. CommonFinish turns
 * the camera off again.
 */
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using r = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8f66.z_0x8f66_seg;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    public class Interaction_0x8f66_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Block的名称
        /// </summary>
        public const string NAME = "Interaction_0x8f66_Block";

        /// <summary>
        /// 互动组件
        /// </summary>
        private Interaction_0x8f66_Widget _theInteractionWidget;

        public Interaction_0x8f66_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x8f66_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            //具体互动预制体相对于seg文件夹路径
            _interactionPrefabPath = "z_0x8f66.seg/prefab/interaction_0x8f66.prefab";
            //具体互动书页面贴图相对于seg文件夹路径
            _bookPageTexturePath = "z_0x8f66.seg/texture/bookpage.png";
        }
        
        /// <summary>
        /// 实例化Interaction_0x8###_Widget
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            //通过AddWidget方法创建生命周期管理交由Body管理
            _interactionWidget = this.AddWidget<Interaction_0x8f66_Widget>(_interactionTrans);
            // AddWidget was called with this exact type, so the cast yields the typed reference
            // that StartInteraction later uses for Init and StartGame.
            _theInteractionWidget = _interactionWidget as Interaction_0x8f66_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sent after the base setup so _interactionWidget.PageItems already exists when the layout is paired
            // with it.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x8f66().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // This is set before the base call so that base.GetAudioReady works with this step's
            // audio type.
            _audioType = typeof(r.audio);
            base.GetAudioReady();
        }

        protected override void StartInteraction()
        {
            // The camera is enabled first, and Init runs before StartGame so the finish callback
            // is already in place when the game begins.
            base.StartInteraction();
            //开启摄像机
            SendNotification("scenecameracmds_enable_prop_camera");
            //初始化，传递回调
            _theInteractionWidget.Init(Finish);
            //开始
            _theInteractionWidget.StartGame(_character);
        }

        protected override void CommonFinish()
        {
            // The camera is disabled after the base finish, undoing the enable sent in
            // StartInteraction.
            base.CommonFinish();
            //关闭摄像机
            SendNotification("scenecameracmds_disable_prop_camera");
        }
    }
}
