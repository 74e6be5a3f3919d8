/*
 * Sets up and runs the well interaction step. It gives the base block its prefab, page texture and
 * audio type, creates the interaction widget, and on start enables the prop camera and creates a
 * FruitFallControl on the fruit-throwing object. StartTalk shows the well with the current
 * character written on it, brings in the dragon, plays the opening voice and hands control to the
 * fruit game. When the game reports done, EndTalk moves the camera, plays the closing voice, hides
 * the items and calls Finish.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using TMPro;
using Babybus.Evo.Gestures;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    public class Interaction_0x4e95_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x4e95_Block";
        public FruitFallControl fruitFallInWellControl;

        Interaction_0x4e95_Widget _interaction0X4E95Widget;
        public Interaction_0x4e95_Block(string mediatorName) : base(mediatorName)
        {

        }
        public Interaction_0x4e95_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x4e95.seg/prefab/interaction_0x4e95.prefab";
            _bookPageTexturePath = "z_0x4e95.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget is set here and used by InitPageItem, so the base sequence must run InitWidget
            // first.
            _interactionWidget = AddWidget<Interaction_0x4e95_Widget>(_interactionTrans);
            // The typed reference is kept so later steps can reach widget-specific objects such as
            // Pao_shui_guo and CameraPoint.
            _interaction0X4E95Widget = _interactionWidget as Interaction_0x4e95_Widget;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The page-item settings from PageItemInfo_0x4e95 and the widget's page items are both
            // sent in one notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x4e95().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x4e95.z_0x4e95_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that it takes effect in place of whatever the base
            // initialisation leaves.
            _isNeedInteractionCharacter = false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // The control is created only when the step starts, so fruitFallInWellControl is null
            // before StartInteraction.
            fruitFallInWellControl = AddWidget<FruitFallControl>(_interaction0X4E95Widget.Pao_shui_guo.transform);
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);
            // The current character is written onto the well's text before the well scales in, so
            // it is already in place when the well appears.
            fruitFallInWellControl.Well.Find("新汉字-新字教学-第6课道具-水井/复用显示字").GetComponent<TextMeshPro>().text = this._character;
            fruitFallInWellControl.Well.transform.DOScale(1, 0.3f).SetLink(fruitFallInWellControl.Well.gameObject);
            fruitFallInWellControl.dragon.Show();
            yield return Coro.Wait(0.6f);
            fruitFallInWellControl.dragon.PlayTalk();
            // The wait equals the clip length, so the dragon talks while the line plays and goes
            // idle as it ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e95.seg/audio/voice/vxzjing001.ogg", false).Length);
            fruitFallInWellControl.dragon.PlayIdle();
            yield return Coro.Wait(0.3f);
            StartDesignScarf();
        }

        void StartDesignScarf()
        {
            // OnFinish is passed as the completion callback, and Init must run before
            // StartInteraction.
            fruitFallInWellControl.Init(this._character, OnFinish);
            fruitFallInWellControl.StartInteraction();
        }

        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            //镜头切换
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interaction0X4E95Widget.CameraPoint.transform);
            // A 0.5 s pause lets the camera move begin before the closing voice starts.
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e95.seg/audio/voice/vxzjing002.ogg", false).Length);
            fruitFallInWellControl.dragon.PlayIdle();
            yield return Coro.Wait(0.3f);
            fruitFallInWellControl.HideAllItems();
            // Gives the items 0.8 s to hide before the base Finish runs.
            yield return Coro.Wait(0.8f);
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
