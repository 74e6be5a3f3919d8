using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DecalPainting;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class Interaction_0x96e8_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x96e8_Block";
        public RainSpiritControl rainSpirit;
        public GrowPumpkinControl growContrl;

        public Interaction_0x96e8_Block(string mediatorName) : base(mediatorName)
        {
        }
        public Interaction_0x96e8_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x96e8.seg/prefab/interaction_0x96e8.prefab";
            _bookPageTexturePath = "z_0x96e8.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // Set after base.InitWidget has run.
            _isNeedInteractionCharacter = true;
            _interactionWidget = AddWidget<Interaction_0x96e8_Widget>(_interactionTrans);
            var prefabFinder = _interactionWidget as Interaction_0x96e8_Widget;
            this.rainSpirit = AddWidget<RainSpiritControl>(prefabFinder.Rainelf.transform);
            this.rainSpirit.rainCloud = AddWidget<RainCloudControl>(prefabFinder.Cloud.transform);
            this.rainSpirit.Init();
            this.growContrl = AddWidget<GrowPumpkinControl>(prefabFinder.Pumpkin.transform);
            PumpkinControl ctr;
            var p = "";
            var name = "";
            // The prefab must contain 土坑0/南瓜0 through 土坑3/南瓜3. Dictionary.Add throws on a repeated
            // name.
            for (int i = 0; i < 4; i++)
            {
                p = $"土坑{i}/南瓜{i}";
                // This key must equal the name of the transform that RainCloudControl's downward
                // raycast hits, because pumpkins are looked up by hit name.
                name = $"南瓜{i}";
                ctr = AddWidget<PumpkinControl>(prefabFinder.PageItems.transform.Find(p));
                // FindOutside must run before Init, since Init scales the WaterTrans that
                // FindOutside assigns.
                ctr.FindOutside();
                ctr.Init();
                rainSpirit.rainCloud.pumpkinDic.Add(name, ctr);
                growContrl.pumpkinList.Add(ctr);
            }

            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // The up UI camera is turned off again at the end of EndTalk and in ForceFinish, so
            // both exit paths undo this.
            cameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = true;
        }
       
        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x96e8().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x96e8.z_0x96e8_seg.audio);
            base.GetAudioReady();

        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            rainSpirit.PlayIdle();
            yield return Coro.Wait(0.6f);
            Show(rainSpirit.transform);
            yield return Coro.Wait(0.6f);
            rainSpirit.PlayTalk();
            // The wait lasts as long as the intro voice clip, so growing starts only after the
            // line ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x96e8.seg/audio/voice/vxzyu001.ogg").Length);
            rainSpirit.PlayIdle();
            StartGrowFlowers();
        }

        private void StartGrowFlowers()
        {
            // The callback fires once all pumpkins are grown and the cloud has been released, 0.5
            // s after release.
            this.growContrl.Init(rainSpirit, _character, () => { ChineseCharacterUtility.StartCor(RefSObject, EndTalk()); });
            growContrl.StartInteraction();
        }

        private IEnumerator EndTalk()
        {
            rainSpirit.ChangeToSpirit();
            rainSpirit.PlayIdle();
            yield return Coro.Wait(1.3f);
            rainSpirit.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x96e8.seg/audio/voice/vxzyu003.ogg").Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            SendNotification("interactionstepcmds_hide_interaction_character");
            rainSpirit.PlayIdle();
            rainSpirit.Hide();
            yield return Coro.Wait(0.8f);
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            cameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = false;
            Finish();
        }

        private void Show(Transform trans)
        {
            trans.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).SetLink(trans.gameObject);
            trans.DOMove(trans.position, 0.3f).SetLink(trans.gameObject);
            Log.Info("---雨精灵显示----");

        }

        /// <summary>
        /// EndTalk may never reach its own camera reset when the step is forced to end, so the
        /// reset is repeated here.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();

            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            cameraProxy.mainCameraWidget.UpUI_Cam_Camera.enabled = false;
        }
    }
}
