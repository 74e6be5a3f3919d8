/*
 * Sets up the 0x5206 interaction step. It names the prefab and book page texture to load, builds
 * the interaction widget and a Fen_GameController on that widget's Fen__xiao_you_xi child, and
 * sends the page item configuration. Starting the step enables the prop camera and then starts the
 * game. Screen press and release notices are passed on to the controller with their Vector2
 * argument.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206
{
    /// <summary>
    /// 第40课 汉字纷场景逻辑
    /// </summary>
    public class Interaction_0x5206_Block : InteractionBaseBlock
    {
        /// <summary>
        /// Declared with new, so this block's NAME hides the base class's NAME.
        /// </summary>
        public new const string NAME = "Interaction_0x5206_Block";
        private Fen_GameController _gameCtrl;

        public Interaction_0x5206_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5206_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// 配置互动环节所需资源路径信息
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5206.seg/prefab/interaction_0x5206.prefab";
            _bookPageTexturePath = "z_0x5206.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x5206_Widget>(_interactionTrans);
            // This needs _interactionWidget, which is created on the line above. Finish is passed in as the
            // game's completion callback.
            _gameCtrl = this.AddWidget<Fen_GameController>((_interactionWidget as Interaction_0x5206_Widget).Fen__xiao_you_xi.transform);
            _gameCtrl.Init(_character, Finish);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            PageItemInfo_0x5206 pageItemInfo = new PageItemInfo_0x5206();
            // A fresh PageItemInfo_0x5206 is built here, and its dictionary is sent together with
            // the widget's page items in one notification.
            SendNotification(InteractionStepCmds.PAGE_ITEMS_CONFIGURATION_COMPLETE,
                pageItemInfo.pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the value is already in place when
            // base.GetAudioReady runs.
            this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5206.z_0x5206_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call, so this flag ends up false whatever base.InitInteraction
            // leaves in it.
            this._isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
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

        public override List<string> ListenNotices()
        {
            // The base call's return value is not used. This method returns the _listenNotices
            // field with the two screen notices appended.
            base.ListenNotices();
            _listenNotices.Add(ScreenDownCmds.DOWN_SCREEN_EVENT_TRIGGERED);
            _listenNotices.Add(ScreenDownCmds.UP_SCREEN_EVENT_TRIGGERED);
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case ScreenDownCmds.DOWN_SCREEN_EVENT_TRIGGERED:
                    // args[0] is unboxed as Vector2, so these notices must carry a Vector2 as
                    // their first argument or the cast throws.
                    _gameCtrl.DownScreen((Vector2)args[0]);
                    break;
                case ScreenDownCmds.UP_SCREEN_EVENT_TRIGGERED:
                    _gameCtrl.UpScreen((Vector2)args[0]);
                    break;
            }
        }
    }
}
