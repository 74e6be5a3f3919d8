/*
 * Sets up one interaction area and starts its game. It names the prefab and book-page texture to
 * load, adds the interaction widget, publishes the page-item layout and turns off the interaction
 * character. When the interaction starts, it adds a GameTick_0x751f_Widget, enables the prop
 * camera, and gives that widget the interaction widget, the character, the main camera and this
 * block's Finish as its completion callback. On TV devices it also shows the down-screen check UI
 * and registers the down-screen notices. Each later screendowncmds_down_screen_event_triggered
 * notice is passed on to the game widget's DownScreen. InitPageItem and StartInteraction both read
 * the widget created in InitWidget, so InitWidget must run first.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x751f.z_0x751f_seg;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.CharacterLearning.PageItem;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x751f
{
    /// <summary>
    /// 这个脚本是区块脚本，一般用于控制交互区域的交互逻辑，如果希望编写复杂、通用性强、含有和其他文件交互的逻辑的话，可以写在区块脚本内部
    /// </summary>
    public class Interaction_0x751f_Block : InteractionBaseBlock
    {
        /// <summary>
        /// 这个字段是区块的名字，可以写在任何希望用到区块名字的地方
        /// </summary>
        public const string NAME = "Interaction_0x751f_Block";
        
        /// <summary>
        /// 控件类
        /// </summary>
        private GameTick_0x751f_Widget _gameCtrl;
        
        public Interaction_0x751f_Block(string mediatorName) : base(mediatorName)
        {
            
        }

        public Interaction_0x751f_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }

        /// <summary>
        /// 设置交互区需要使用的资源路径
        /// </summary>
        protected override void SetInteractionInfo()
        {
            //交互区预制体路径
            _interactionPrefabPath = "z_0x751f.seg/prefab/interaction_0x751f.prefab";
            //书本纹理路径
            _bookPageTexturePath = "z_0x751f.seg/texture/bookpage.png";
        }

        /// <summary>
        /// 这个方法可以用来初始化区块内部的控件，控件是组成区块的零件，按照控制的显示样式来分，控件有2种，3d的和2d的控件。
        /// 自身控件也是控件，新建好的区块会用自身显示的GameObject生成一个自身控件，注意！！这个自身显示的GameObject是一个3d空物体对象
        /// </summary>
        protected override void InitWidget()
        {
            // The base call comes first. The interaction widget is then created under
            // _interactionTrans and stored in the shared _interactionWidget field, which later
            // steps cast back to Interaction_0x751f_Widget.
            base.InitWidget();
            
            //交互区场景区块初始化交互区控件
            _interactionWidget = this.AddWidget<Interaction_0x751f_Widget>(_interactionTrans);
        }


        /// <summary>
        /// 初始化页面item需要的信息
        /// </summary>
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends the fixed index-to-layout table from PageItemInfo_0x751f together with the
            // widget's PageItems. The cast throws InvalidCastException if _interactionWidget holds
            // some other widget type.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x751f().pageItemInfoDic, ((Interaction_0x751f_Widget)_interactionWidget).PageItems);
        }

        protected override void GetAudioReady()
        {
            // The audio type is assigned before the base call, so it is already set when
            // base.GetAudioReady runs.
            this._audioType = typeof(audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after the base call, so this value replaces anything the base step
            // assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The game widget is only created here, so _gameCtrl stays null until the interaction
            // starts.
            _gameCtrl = this.AddWidget<GameTick_0x751f_Widget>(_interactionTrans);
            SendNotification("scenecameracmds_enable_prop_camera");
            // Passing Finish lets the game widget end the interaction through this block's normal
            // completion path.
            _gameCtrl.Init(_interactionWidget as Interaction_0x751f_Widget, _character, _view.MainCam, Finish);
            //如果是TV设备
            if (ChineseCharacterUtility.IsTV())
            {
                //显示自己的引导，左右
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                //注册下压事件
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                //注册使用回车退出下压的事件
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                // The remote cursor is turned off here, and nothing in this block turns it back
                // on.
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// 交互完成结束调用
        /// </summary>
        public override void Finish()
        {
            base.Finish();
        }

        /// <summary>
        /// 强制退出交互,主动调用立即结束交互
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        /// <summary>
        /// 正常情况下的结束
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
            
        }

        #region 对NMBase提供的方法的重载，用于处理typeptmk对应的逻辑

        /// <summary>
        /// 需要监听的消息
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // The base call's return value is not used. The down-screen notice is appended to the
            // shared _listenNotices list, and that list is what gets returned.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        /// <summary>
        /// 消息监听处理
        /// </summary>
        /// <param name="name">获取通知的名字</param>
        /// <param name="args">获取消息传来的参数</param>
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            // This calls DownScreen on _gameCtrl, so it relies on StartInteraction having run and
            // assigned that field.
            if (name == "screendowncmds_down_screen_event_triggered")
            {
                this._gameCtrl.DownScreen();
            }
        }
        #endregion
        
    }
}
