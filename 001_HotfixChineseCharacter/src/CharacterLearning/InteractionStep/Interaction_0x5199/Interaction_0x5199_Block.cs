/*
 * Drives the 0x5199 interaction step through the base block's lifecycle hooks. Setup names the
 * prefab and page texture, creates the interaction widget, opens the 0x5199 window, sends the page
 * item configuration and sets the audio type. StartInteraction enables the prop camera. After one
 * frame it moves the camera to the widget's play point, waits 0.5 s, then gives the widget the
 * character and a finish callback. When a card reports completion, its index goes to the widget's
 * CardMoveBack. The finish callback waits 0.8 s, then closes the window, turns off both cameras
 * and calls Finish; ForceFinish does the same cleanup with no wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Type = System.Type;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class Interaction_0x5199_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5199_Block";
        
        /// <summary>
        /// Points to the same object as _interactionWidget but with the concrete type, so calls
        /// such as CardMoveBack need no cast.
        /// </summary>
        private Interaction0X5199Widget _interaction;
        
        public Interaction_0x5199_Block(string mediatorName) : base(mediatorName){}
        
        public Interaction_0x5199_Block(string mediatorName, BaseView view) : base(mediatorName, view){}
        
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // The notice is added after the base call, so it joins whatever the base has already
            // put in _listenNotices.
            _listenNotices.Add("interaction_0x5199_finish_one_card");
            return _listenNotices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            if(name == "interaction_0x5199_finish_one_card")
            {
                // args[0] is the card index sent by CardUIController_038.FinishDrawWord; the
                // unboxing cast throws if anything other than an int is sent.
                _interaction.CardMoveBack((int)args[0]);
            }
        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5199.seg/prefab/interaction_0x5199.prefab";
            _bookPageTexturePath = "z_0x5199.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget is used again in InitPageItem, so this must run first.
            _interactionWidget = this.AddWidget<Interaction0X5199Widget>(_interactionTrans);
            // The as cast gives null if AddWidget returned some other type, and later calls
            // through _interaction would then fail.
            _interaction = _interactionWidget as Interaction0X5199Widget;
            
            // Opens the window whose mediator handles the card, character effect and auto-write
            // notices.
            AppCore.UI.Show(UIs.Wnd0x5199);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Passes the page item settings dictionary together with the widget's PageItems in a
            // single notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5199().pageItemInfoDic,_interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady runs, so the base step sees this type rather than
            // an earlier value.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5199.z_0x5199_seg.audio);
            base.GetAudioReady();
        }
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that this value, and not one the base may assign, is the
            // one that stays.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }
        
        private IEnumerator StartTalk()
        {
            // Yielding one frame delays the camera move until the frame after StartInteraction.
            yield return null;
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(()=>
            {
                _interaction.SetCharacter(_character);
                _interaction.Init(FinishPlayPart);
            }));
        }
        
        private IEnumerator MoveCamera(Action callBack)
        {
            // The 0.5 passed here matches the 0.5 s wait below, so the callback runs once that
            // span has elapsed.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction.PlayCameraPoint.transform, 0.5f);
            yield return Coro.Wait(0.5f);
            // The null-conditional call skips a null callback.
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // Waits 0.8 s after the widget reports the part as finished before tearing down.
            yield return Coro.Wait(0.8f);
            AppCore.UI.Close(UIs.Wnd0x5199);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            // Finish is called only after the window is closed and both cameras are disabled.
            Finish();
        }

        public override void ForceFinish()
        {
            // Unlike EndTalk there is no delay, and the cameras are disabled before the window
            // closes.
            base.ForceFinish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.Wnd0x5199);
        }
    }
}
