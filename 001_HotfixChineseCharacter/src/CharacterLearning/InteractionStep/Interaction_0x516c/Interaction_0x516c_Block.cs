/*
 * Configures and runs one character-learning interaction step. It names the prefab and page
 * texture, adds the interaction widget, sends the page item layout from PageItemInfo_0x516c and
 * builds a Gong_ChickenController under the widget's Ji_qun_ji_he transform. The controller gets
 * Finish as its completion callback. StartInteraction enables the prop camera and starts the
 * chicken game, and CommonFinish shuts the chickens down.
 */
using App.Main;
using Cinemachine;
using static XPI.Aud;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516c
{
    public class Interaction_0x516c_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x516c_Block";
        
        
        Gong_ChickenController _chickenCtrl;
        
        
        public Interaction_0x516c_Block(string mediatorName) : base(mediatorName)
        { }
        
        public Interaction_0x516c_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        { }



        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x516c.seg/prefab/interaction_0x516c.prefab";
            _bookPageTexturePath = "z_0x516c.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            
            // InitPageItem reads this widget's PageItems, and InitInteraction casts it to
            // Interaction_0x516c_Widget, so it must be assigned first.
            _interactionWidget = this.AddWidget<Interaction_0x516c_Widget>(_interactionTrans);
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();

            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x516c().pageItemInfoDic, _interactionWidget.PageItems);
            
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            
            // Set after the base call, so it replaces whatever value the base left.
            _isNeedInteractionCharacter = false;
            
            //创建小鸡控制器
            _chickenCtrl= this.AddWidget<Gong_ChickenController>((_interactionWidget as Interaction_0x516c_Widget).Ji_qun_ji_he.transform);
            // The controller receives _character and Finish, so finishing the chicken game
            // finishes this step.
            _chickenCtrl.Init(_character, Finish);
            

        }

        /// <summary>
        /// 获取音效文件
        /// </summary>
        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady so that the base call sees this type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x516c.z_0x516c_seg.audio);
            base.GetAudioReady();
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();

            SendNotification("scenecameracmds_enable_prop_camera");
            _chickenCtrl.StartGame();
        }
        
        
        protected override void CommonFinish()
        {
            base.CommonFinish();

            _chickenCtrl.CloseAll();
        }



    }
}
