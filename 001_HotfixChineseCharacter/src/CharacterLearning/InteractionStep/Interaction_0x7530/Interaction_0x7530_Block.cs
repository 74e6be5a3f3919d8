/*
 * Runs one interaction step whose prefab, book page texture and audio type are supplied to the
 * base block. InitWidget builds the widget and a SunSpritePointController from the widget's
 * SunSpritePoint, and records PlayCameraPoint. When the interaction starts, the prop camera is
 * enabled and, after 0.6 seconds, OnClickStartTrigger hands the controller FinishPlayPart as its
 * completion callback and moves the scene camera to PlayCameraPoint. Once the controller calls
 * back, EndTalk waits 0.8 seconds and calls Finish. ForceFinish instead requests the default
 * background music before the base force-finish.
 */
using System.Collections;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class Interaction_0x7530_Block : InteractionBaseBlock
    {

        /// <summary>
        /// Hides the base NAME with this block's own name.
        /// </summary>
        new public const string NAME = "Interaction_0x7530_Block";

        #region data

        /// <summary>
        /// Built in InitWidget; its Init receives FinishPlayPart, which is what ends the step.
        /// </summary>
        public SunSpritePointController sunSpritePCtrl;
        public Transform playCameraTrans;

        #endregion


        public Interaction_0x7530_Block(string mediatorName) : base(mediatorName)
        {
            
        }

        public Interaction_0x7530_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
            
        }
        
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7530.seg/prefab/interaction_0x7530.prefab";
            _bookPageTexturePath = "z_0x7530.seg/texture/bookpage.png";
        }
        
        protected override void InitWidget()
        {
            base.InitWidget();
            
            _interactionWidget = AddWidget<Interaction_0x7530_Widget>(_interactionTrans);
            // InitWidget must run before InitPageItem and OnClickStartTrigger, which read _interactionWidget,
            // sunSpritePCtrl and playCameraTrans set here.
            var tempPfy = _interactionWidget as Interaction_0x7530_Widget;
            sunSpritePCtrl = AddWidget<SunSpritePointController>(tempPfy.SunSpritePoint.transform);
            // Hands the controller the block's _character.
            sunSpritePCtrl.character = _character;
            playCameraTrans = tempPfy.PlayCameraPoint.transform;
        }
        
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a freshly built PageItemInfo_0x7530 table together with the widget's page
            // items.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                new PageItemInfo_0x7530().pageItemInfoDic, _interactionWidget.PageItems);
        }
        
        protected override void GetAudioReady()
        {
            // Set before the base call so the audio type is in place when base.GetAudioReady runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7530.z_0x7530_seg.audio);
            base.GetAudioReady();
        }
        
        
        protected override void InitInteraction()
        {
            base.InitInteraction();
            
            // Assigned after base.InitInteraction so this false is the value left in place.
            _isNeedInteractionCharacter = false;
        }
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // StartTalk's 0.6-second delay begins only after the prop camera notification has been
            // sent.
            ChineseCharacterUtility.StartCor(RefSObject,StartTalk());
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            OnClickStartTrigger();
        }
        
        private void FinishPlayPart()
        {
            ChineseCharacterUtility.StartCor(RefSObject,EndTalk());
        }
        
        protected void OnClickStartTrigger()
        {
            // FinishPlayPart is the only route in this block to EndTalk and Finish.
            sunSpritePCtrl.Init(FinishPlayPart);
            ChineseCharacterUtility.StartCor(RefSObject,MoveCamera(() =>
            {
            }));
        }
        
        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            Finish();
        }

        IEnumerator MoveCamera(System.Action callBack)
        {
            // The wait matches the 0.5-second move duration. callBack must be non-null because it
            // is invoked without a null check.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",playCameraTrans, 0.5f);
            yield return Coro.Wait(0.5f);
            callBack.Invoke();
        }
        
        
        public override void ForceFinish()
        {
            // The default music is requested before base.ForceFinish runs.
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            base.ForceFinish();
        }
        
    }
}
