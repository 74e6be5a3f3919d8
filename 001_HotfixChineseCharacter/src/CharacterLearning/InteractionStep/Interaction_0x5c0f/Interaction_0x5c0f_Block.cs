/*
 * Configures one interaction step on top of InteractionBaseBlock: it names the prefab and
 * book-page texture, attaches an Interaction_0x5c0f_Widget, sends the page-item table and the
 * audio resource type, and turns off the interaction character dialog. The prop camera is enabled
 * when the widget is built. It is disabled again on both the Finish path and the CommonFinish
 * path.
 */
using System;
using App.Main;
using Babybus.Evo;
using UnityEngine;
using Object = System.Object;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
    /// <summary>
    /// 5c0f互动块
    /// </summary>
    public class Interaction_0x5c0f_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Registration key, kept equal to the class name.
        /// </summary>
        public const string NAME = "Interaction_0x5c0f_Block";//用于注册  
        
        public Interaction_0x5c0f_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x5c0f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        /// <summary>
        /// Typed view of _interactionWidget, set in InitWidget so later calls need no cast.
        /// </summary>
        private Interaction_0x5c0f_Widget _widget;
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5c0f.seg/prefab/interaction_0x5c0f.prefab";
            _bookPageTexturePath = "z_0x5c0f.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x5c0f_Widget>(_interactionTrans);
            _widget = _interactionWidget as Interaction_0x5c0f_Widget;
            // The prop camera stays on for the whole interaction and is switched off in Finish and
            // CommonFinish.
            SendNotification("scenecameracmds_enable_prop_camera");
            _widget.SetCharacter(_character);
            // The character is passed before Init, and Finish is handed to the widget as its
            // completion callback.
            _widget.Init(Finish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            //互动物体的配置消息，传中介者配置
            SendNotification("interactionstepcmds_page_items_configuration_complete", 
                new PageItemInfo_0x5c0f().pageItemInfoDic, 
                _interactionWidget.PageItems);
        }
        
        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady so the base method sees this step's audio type.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c0f.z_0x5c0f_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call so this value wins over whatever the base sets.
            _isNeedInteractionCharacter = false;//不需要互动角色对话板
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
        }
        
        /// <summary>
        /// 互动结束,复用基类。
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            SendNotification("scenecameracmds_disable_prop_camera");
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
    }
}
