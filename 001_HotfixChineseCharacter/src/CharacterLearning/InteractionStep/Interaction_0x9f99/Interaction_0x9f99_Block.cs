/*
 * Sets up the 0x9f99 interaction step, which loads its prefab and page texture and runs a dragon
 * conversation around a water-ball shooting game. InitWidget builds the step widget, then a
 * DragonControl on its Dragon child and a shooting control on its HitDoll child, each given the
 * widget root through FindOutside. StartInteraction runs a coroutine that shows the dragon, plays
 * the opening voice, then hands the dragon to the shooting control. That control's completion
 * callback plays the closing voice, hides the dragon, sends the finish effect and calls Finish one
 * second later. Separately, InitInteraction loads a character effect asynchronously into the
 * shooting control's hit-effect object.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.R;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f99
{
    public class Interaction_0x9f99_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x9f99_Block";

        public DragonControl dragon;    
        public ShootWaterBallToGetDragonDollControl shootWaterBallControl;
      
        private Vector3 _oriWormPos;

        public Interaction_0x9f99_Block(string mediatorName)
            : base(mediatorName)
        {

        }

        public Interaction_0x9f99_Block(string mediatorName, BaseView view)
            : base(mediatorName, view)
        {

        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x9f99.seg/prefab/interaction_0x9f99.prefab";
            _bookPageTexturePath = "z_0x9f99.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // The step widget must exist before the two controls, because both attach to its
            // children and look up siblings from its root.
            _interactionWidget = AddWidget<Interaction_0x9f99_Widget>(_interactionTrans);
            var aa = _interactionWidget as Interaction_0x9f99_Widget;


            dragon = AddWidget<DragonControl>(aa.Dragon.transform);
            dragon.FindOutside(aa.transform);

            shootWaterBallControl = AddWidget<ShootWaterBallToGetDragonDollControl>(aa.HitDoll.transform);
            shootWaterBallControl.FindOutside(aa.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            var infoDic = new PageItemInfo_0x9f99().pageItemInfoDic;
            // The page item dictionary and the widget's page items travel as the notification's
            // body and type.
            SendNotification("interactionstepcmds_page_items_configuration_complete", infoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Must be assigned before base.GetAudioReady, which reads _audioType.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x9f99.z_0x9f99_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();          
            // LoadCharacterEffect is async void and not awaited, so InitInteraction returns before
            // the effect exists.
            _isNeedInteractionCharacter = false;
            LoadCharacterEffect();
            
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            dragon.PlayIdle();
            dragon.Show();

            // Waits 0.6 seconds, just past the 0.5-second scale-in of Show, before recording the
            // position and talking.
            yield return Coro.Wait(0.6f);
            _oriWormPos = dragon.Dragon.position;
            dragon.PlayTalk();
            // Waiting for the clip's length keeps the talk animation running for the whole line
            // before returning to idle.
            yield return Coro.Wait(Audio.Voice.Play("z_0x9f99.seg/audio/voice/vxzlong001.ogg").Length);
            dragon.PlayIdle();
            StartCollect();
        }

        private void StartCollect()
        {
            // The guide flag is set before Init and StartInteraction; the callback given to Init
            // is the only path to EndTalk and so to Finish.
            shootWaterBallControl.isNeedGuide = true;
            shootWaterBallControl.Init(dragon, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            shootWaterBallControl.StartInteraction();
          
        }

        private IEnumerator EndTalk()
        {
            // Rotation back to zero takes 0.3 seconds, and talking starts after 0.25 of them.
            dragon.TurOriginal();
            yield return Coro.Wait(0.25f);
            dragon.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x9f99.seg/audio/voice/vxzlong002.ogg").Length);
            dragon.PlayIdle();
            dragon.Hide();
            SendNotification("characterlearningcmds_show_finish_effect");
            // One second passes between the finish effect and Finish.
            yield return Coro.Wait(1f);
            Finish();
            
        }

        private async void LoadCharacterEffect()
        {
            var loadPrefab = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // The block can be destroyed while the load awaits; returning here avoids touching
            // disposed widgets.
            if (Destroyed)
                return;
            // The hit-effect object is activated so the effect can be built under its first child,
            // then deactivated again after the delay below.
            shootWaterBallControl.WaterballHitEffectObj.SetActive(true);
            var effectObject = UnityEngine.Object.Instantiate(loadPrefab.Result, shootWaterBallControl.WaterballHitEffectObj.transform.GetChild(0));
            var effect = AddWidget<CharacterEffectWidget>(effectObject.transform);
            effect.GetCharacterEffect(_character, CharacterEffectType.少位移字);
            effect.SetFaceColor(ColorType.蓝色);
            effect.SetOutLineColor(Color.white);
            ChineseCharacterUtility.ChangeLayer(effectObject.transform, 13);
            // This delay is not tied to Token, so Destroyed is checked again afterwards.
            await UniTask.Delay(100).SuppressCancellationThrow();
            if (Destroyed)
                return;
            shootWaterBallControl.WaterballHitEffectObj.SetActive(false);

        }
    }
}
