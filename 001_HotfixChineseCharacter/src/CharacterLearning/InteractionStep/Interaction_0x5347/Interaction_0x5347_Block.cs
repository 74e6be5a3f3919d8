/*
 * Wires one character-learning interaction step to its scene. It supplies asset paths, creates the
 * interaction widget, and attaches a GameControl to that widget's Sheng_qi object, handing it the
 * character and Finish. Starting the step enables the prop camera and starts the game, and
 * finishing disables the camera again. A screen-down notice is forwarded to GameControl.OnTVEnter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5347
{
    public class Interaction_0x5347_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5347_Block";

        private GameControl _gameCtrl;

        public Interaction_0x5347_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5347_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5347.seg/prefab/interaction_0x5347.prefab";
            _bookPageTexturePath = "z_0x5347.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // InitPageItem and InitInteraction both read _interactionWidget, so this widget has to
            // be added first.
            _interactionWidget = AddWidget<Interaction_0x5347_Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The item layout table and the widget's page items are paired by sending a
            // notification, not by a direct call.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5347().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before calling base.GetAudioReady, so the field already holds this audio
            // type when the base method runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5347.z_0x5347_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // The cast expects the widget added in InitWidget. GameControl sits on its Sheng_qi
            // child and receives Finish as its completion callback.
            _gameCtrl = AddWidget<GameControl>((_interactionWidget as Interaction_0x5347_Widget).Sheng_qi.transform);
            _gameCtrl.Init(_character, Finish);
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The prop camera is enabled just before the game starts with the view's main camera,
            // and CommonFinish disables it.
            _gameCtrl.StartGame(_view.MainCam);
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
            SendNotification("scenecameracmds_disable_prop_camera");
        }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // Adds the screen-down notice to the base list, and HandleNotices routes it to
            // GameControl.OnTVEnter.
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    _gameCtrl.OnTVEnter();
                    break;
            }
        }
    }
}
