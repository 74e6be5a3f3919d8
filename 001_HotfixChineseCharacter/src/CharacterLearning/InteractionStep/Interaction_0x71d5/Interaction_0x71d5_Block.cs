/*
 * Runs one interaction step. It points the base class at this step's prefab, book page and audio,
 * builds the bird and worm-eating widgets, and registers page item timings. On start it plays a
 * scripted sequence: the bird enters, turns to the camera and speaks, the worm game runs, and its
 * completion callback plays a closing line, the finish effect and Finish. The base class drives
 * the overrides, and InitWidget must create the interaction widget first because both controls are
 * built on its child transforms.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public class Interaction_0x71d5_Block: InteractionBaseBlock
    {
        #region Fields

        public const string NAME = "Interaction_0x71d5_Block";
        public SwallowControl swallow;
        public EatWormControl eatWormControl;
        /// <summary>
        /// Used both as the ShowByPath duration and as the wait after it, so the bird finishes
        /// entering before it turns to the camera.
        /// </summary>
        public float showDuration = 1f;

        #endregion Fields
       
        #region ClassMethod
        public Interaction_0x71d5_Block(string mediatorName) : base(mediatorName){}
        public Interaction_0x71d5_Block(string mediatorName, BaseView view) : base(mediatorName, view){}
        #endregion ClassMethod
        
        #region InteractionBaseBlock
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x71d5.seg/prefab/interaction_0x71d5.prefab";
            _bookPageTexturePath   = "z_0x71d5.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // Must come first, because Bird and EatWorms are read from this widget in the next
            // lines.
            _interactionWidget = this.AddWidget<Interaction_0x71d5_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x71d5_Widget;
            swallow = this.AddWidget<SwallowControl>(widget.Bird.transform);
            swallow.FindOutside(_interactionWidget.transform);
            eatWormControl = this.AddWidget<EatWormControl>(widget.EatWorms.transform);
        }
        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Pairs the timing table from PageItemInfo_0x71d5 with the widget's page items in one
            // notification, so a handler can configure them together.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x71d5().pageItemInfoDic, _interactionWidget.PageItems);
        }
        protected override void GetAudioReady()
        {
            // Set before the base call, so it is already in place when base.GetAudioReady runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x71d5.z_0x71d5_seg.audio);
            base.GetAudioReady();
        }
        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Assigned after base.InitInteraction, so this value replaces any the base sets.
            _isNeedInteractionCharacter= false;
        }
        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            AppCore.UI.ShowAsync(UIs.WndNormalBar);
            // Runs the sequence as a coroutine on RefSObject, so StartInteraction returns at once.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }
        
        /// <summary>
        /// 开始对话，燕子出场并说第一句话，然后开始吃虫
        /// </summary>
        private IEnumerator StartTalk()
        {
            swallow.PlayIdle();
            // Timing before speech is 0.6 s of idle, plus showDuration (1 s by default) for the
            // entrance, plus 0.5 s for the turn, which is 2.1 s in all.
            yield return Coro.Wait(0.6f);
            swallow.ShowByPath(showDuration);
            yield return Coro.Wait(showDuration);
            swallow.TurnLookAtCamera(true);
            yield return Coro.Wait(0.5f);
            swallow.PlayTalk();
            // Waits the length of the clip, so the talk animation lasts exactly as long as the
            // line.
            yield return Coro.Wait(Audio.Voice.Play("z_0x71d5.seg/audio/voice/vxzyan002.ogg").Length);
            swallow.PlayIdle();
            StartEatWrom();
        }
        private void StartEatWrom()
        {
            eatWormControl.isNeedGuide = true;
            // The swallow is passed in so the worm game can drive it, and the callback is the only
            // path to EndTalk and Finish.
            eatWormControl.Init(this.swallow,()=>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            });
            eatWormControl.StartInteraction();
        }
        /// <summary>
        /// 吃完毛毛虫后，最后一句对白
        /// </summary>
        /// <returns></returns>
        private IEnumerator EndTalk()
        {
            swallow.PlayTalk();
            // The extra 0.3 s gives a short pause after the voice line before the finish effect.
            yield return Coro.Wait(Audio.Voice.Play("z_0x71d5.seg/audio/voice/vxzyan003.ogg").Length + 0.3f);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            swallow.PlayIdle();
            swallow.Hide();
            // Waits 1.5 s after hiding the bird so the finish effect can play before Finish ends
            // the step.
            yield return Coro.Wait(1.5f);
            Finish();
        }
        protected  override void CommonFinish()
        {
            base.CommonFinish();
            // Closes the bar that StartInteraction opened.
            AppCore.UI.Close(UIs.WndNormalBar);
        }
        #endregion InteractionBaseBlock
    }
}
