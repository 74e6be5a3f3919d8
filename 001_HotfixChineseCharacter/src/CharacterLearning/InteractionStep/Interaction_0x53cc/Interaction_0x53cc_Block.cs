/*
 * Sets up interaction 0x53cc. SetInteractionInfo gives the prefab and book page paths, InitWidget
 * wraps the loaded interaction, InitPageItem sends the page item layout, and GetAudioReady names
 * the audio resource type. StartInteraction enables the prop camera and attaches Double_GameTick
 * to the mini game node. It then moves the camera over moveCameraTime and calls GetReady with the
 * character and FinishPlayPart. When the game reports it is done, FinishPlayPart waits 0.8 s and
 * calls Finish.
 */
using System;
using System.Collections;
using App.Main;
using Babybus.Evo.Caching;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{

    public class Interaction_0x53cc_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x53cc_Block";
        public bool isShowCharacter;
        public Double_GameTick gameStepTick;
        /// <summary>
        /// In seconds. The same value is both the camera move duration sent in the notification and
        /// the wait in MoveCamera.
        /// </summary>
        public float moveCameraTime = 0.5f;


        /// <summary>
        /// Typed copy of _interactionWidget, so its named children can be reached without casting
        /// again.
        /// </summary>
        private Interaction_0x53cc_Widget _interaction0X53CcWidget;

        public Interaction_0x53cc_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x53cc_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x53cc.seg/prefab/interaction_0x53cc.prefab";
            _bookPageTexturePath = "z_0x53cc.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = AddWidget<Interaction_0x53cc_Widget>(_interactionTrans);
            _interaction0X53CcWidget = _interactionWidget as Interaction_0x53cc_Widget;
        }


        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends a fresh PageItemInfo_0x53cc table together with the widget's PageItems.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x53cc().pageItemInfoDic,
                _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // _audioType is assigned before base.GetAudioReady runs.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x53cc.z_0x53cc_seg.audio);
            base.GetAudioReady();

        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after the base call, so this false value is the one that stays.
            _isNeedInteractionCharacter = false;
            
        }
        
        
        
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The game widget is attached right away, but GetReady is only called once the camera
            // wait has ended.
            gameStepTick = AddWidget<Double_GameTick>(_interaction0X53CcWidget.Shuang__xiao_you_xi.transform);
            ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                gameStepTick.GetReady(_character, FinishPlayPart);
            }));

        }

        /// <summary>
        /// Sends the move and then waits the same duration, so callBack fires when the camera
        /// reaches the play point.
        /// </summary>
        IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                _interaction0X53CcWidget.PlayCameraPoint.transform, moveCameraTime);
            yield return ILRuntime.Redstone.Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }







        private void FinishPlayPart()
        {

            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());

        }
        IEnumerator EndTalk()
        {
            yield return ILRuntime.Redstone.Coro.Wait(0.8f);
            Finish();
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
    }
}
