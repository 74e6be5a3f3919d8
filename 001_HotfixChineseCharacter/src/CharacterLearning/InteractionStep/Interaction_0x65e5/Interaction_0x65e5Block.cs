/*
 * Runs one character-learning interaction. The block builds the lesson widget and attaches a sun,
 * a flower-growing game controller, four drifting clouds and three flowers to transforms that
 * widget exposes. StartInteraction launches StartTalk, which plays the sun's opening line and
 * records the sun's position. StartGame then stops the clouds and hands the sun, flowers,
 * generators and OnGameFinish to the grow controller. When that controller calls OnGameFinish,
 * EndTalk plays the closing line, shows the finish effect, stops the flowers and calls Finish, and
 * CommonFinish turns the prop camera back off.
 */
using System.Collections;
using System.Collections.Generic;
using App.Common;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x65e5;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
    public class Interaction_0x65e5Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x65e5Block";
        public Interaction_0x65e5Block(string mediatorName) : base(mediatorName) { }
        public Interaction_0x65e5Block(string mediatorName, BaseView view) : base(mediatorName, view) { }
        protected override void OnRegistered()
        {
            base.OnRegistered();

        }
        protected override void InitWidget()
        {
            base.InitWidget();
            // _interactionWidget is the lesson view, and later steps cast it to Interaction_0x65e5Widget.
            _interactionWidget = AddWidget<Interaction_0x65e5Widget>(_interactionTrans);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // The layout comes from a fresh PageItemInfo_0x65e5 and is sent in one notification
            // together with the widget's page items, so the widget created in InitWidget must
            // already exist.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x65e5().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Assigned before base.GetAudioReady so that any use of _audioType inside the base
            // preparation sees this segment's audio type.
            _audioType = typeof(z_0x65e5_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;/* NO need to click character*/
            // _specificInteraction must be set before the AddWidget calls below, because each of
            // them reads a transform from it.
            _specificInteraction = _interactionWidget as Interaction_0x65e5Widget;
            _sun = AddWidget<SunControlWidget>(_specificInteraction.Tai_yang_Trans);
            _growContrl = AddWidget<SunGrowFlowerControlWidget>(_specificInteraction.ColloctSunGameCtrlTrans);
            //flow clouds
            InitClouds();
            _flowers = GetFlowers();
        }
        private void InitClouds()
        {
            _flowClouds = new List<FlowCloudWidget>();
            FlowCloudWidget cloudWidget;
            //01
            cloudWidget = AddWidget<FlowCloudWidget>(_specificInteraction.CloudTrans01);
            cloudWidget.flowDistance = 0.1f;
            cloudWidget.halfDuration = 1.3f;
            _flowClouds.Add(cloudWidget);
            //02
            cloudWidget = AddWidget<FlowCloudWidget>(_specificInteraction.CloudTrans02);
            cloudWidget.flowDistance = -0.07f;
            cloudWidget.halfDuration = 0.8f;
            _flowClouds.Add(cloudWidget);
            //03
            cloudWidget = AddWidget<FlowCloudWidget>(_specificInteraction.CloudTrans03);
            cloudWidget.flowDistance = -0.1f;
            cloudWidget.halfDuration = 1f;
            _flowClouds.Add(cloudWidget);
            //04
            cloudWidget = AddWidget<FlowCloudWidget>(_specificInteraction.CloudTrans04);
            cloudWidget.flowDistance = 0.05f;
            cloudWidget.halfDuration = 0.9f;
            _flowClouds.Add(cloudWidget);

            for (var i = 0; i < _flowClouds.Count; i++)
            {
                _flowClouds[i].StartFlow();
            }
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            for (var i = 0; i < _flowClouds.Count; i++)
            {
                _flowClouds[i].StartFlow();
            }
        }

        private IEnumerator StartTalk()
        {
            _sun.PlayIdle();
            _sun.Show();
            // The sun is shown 0.6 s before talking, and the talk animation is held for exactly
            // the length of the voice clip before returning to idle.
            yield return Coro.Wait(0.6f);
            _sun.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x65e5.seg/audio/voice/vxzri001.ogg").Length);
            _sun.PlayIdle();
            // EndTalk later raises the sun 0.15 above this captured point, so StartTalk has to
            // have run before the game can finish.
            _oriSunPos = _sun.Sun.position;

            StartGame();
            yield break;
        }

        private void StartGame()
        {
            // Clouds stay still while the game runs and OnGameFinish restarts them.
            for (var i = 0; i < _flowClouds.Count; i++)
            {
                _flowClouds[i].StopFlow();
            }
            var birdGeneratorWidget = AddWidget<BirdGeneratorWidget>(_specificInteraction.BirdPoolTrans);
            birdGeneratorWidget.FindObjectOutside(_specificInteraction.transform);
            // OnGameFinish is passed as the grow controller's completion callback, which is the
            // only path into EndTalk in this block.
            _growContrl.Init(_sun, _flowers, AddWidget<LittleSunGeneratorWidget>(_specificInteraction.SunGeneratorTrans), birdGeneratorWidget, OnGameFinish, _character);
            _growContrl.StartInteraction();
            // The prop camera stays enabled from here until CommonFinish disables it.
            SendNotification("scenecameracmds_enable_prop_camera");
        }

        private List<SunFlowerControlWidget> GetFlowers()
        {
            var list = new List<SunFlowerControlWidget>();
            list.Add(AddWidget<SunFlowerControlWidget>(_specificInteraction.Flower01));
            list.Add(AddWidget<SunFlowerControlWidget>(_specificInteraction.Flower02));
            list.Add(AddWidget<SunFlowerControlWidget>(_specificInteraction.Flower03));
            return list;
        }

        private void OnGameFinish()
        {
            for (var i = 0; i < _flowClouds.Count; i++)
            {
                _flowClouds[i].StartFlow();
            }
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            // The sun rises 0.15 units above its post-intro spot over 0.5 s, and the matching wait
            // below makes the talk start only after it arrives.
            _sun.MoveToPos(_oriSunPos + Vector3.up * 0.15f, 0.5f);
            yield return Coro.Wait(0.5f);
            _sun.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x65e5.seg/audio/voice/vxzri002.ogg").Length);
            _sun.PlayIdle();
            _sun.Hide();
            SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            // Flowers are stopped only after the finish effect has had 1 s to play, and Finish
            // then ends the step.
            _growContrl.StopFlowers();
            Finish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
        }
        /*............ interaction element .................*/
        SunGrowFlowerControlWidget _growContrl;
        SunControlWidget _sun;
        List<FlowCloudWidget> _flowClouds;

        Vector3 _oriSunPos;
        Interaction_0x65e5Widget _specificInteraction;
        /// <summary>
        /// Filled by GetFlowers in Flower01 to Flower03 order and handed to the grow controller in
        /// StartGame.
        /// </summary>
        List<SunFlowerControlWidget> _flowers;/* 3 flower chilren */
    }
}
