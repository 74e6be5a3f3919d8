/*
 * Runs one interaction step: it sets up the scene widget with a gas character and an
 * orange-collecting control, plays an intro voice once the top bar is open, hands control to the
 * orange game, and plays a closing voice when that game reports completion. The async ShowBar and
 * the StartTalk coroutine share the _isBarShow flag, which the coroutine polls before it builds
 * the progress bar. The coroutine ids are kept so ForceFinish can stop either talk sequence, and
 * CommonFinish turns off the cameras and bar that InitWidget and StartInteraction turned on.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class Interaction_0x6c14_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x6c14_Block";
        /// <summary>
        /// Created in InitWidget; drives the speaking character's idle, talk, show and hide
        /// animations throughout the step.
        /// </summary>
        public GasControl gas;
        public FireBalloonToGetOrangeControl getOrangeContrl;

        public Interaction_0x6c14_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x6c14_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        protected override void SetInteractionInfo()
        {
            this._interactionPrefabPath = "z_0x6c14.seg/prefab/interaction_0x6c14.prefab";
            this._bookPageTexturePath = "z_0x6c14.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // Turned back off in CommonFinish.
            SendNotification("scenecameracmds_enable_prop_camera");
            // _interactionWidget must be set before the gas and orange controls, which look up their roots on
            // this widget.
            this._interactionWidget = AddWidget<Interaction_0x6c14_Widget>(this._interactionTrans);
            var widget = _interactionWidget as Interaction_0x6c14_Widget;
            gas = AddWidget<GasControl>(widget.Qi.transform);
            getOrangeContrl = AddWidget<FireBalloonToGetOrangeControl>(widget.HitOrange.transform);
            // This first Init takes no arguments; the completion callback is only attached later
            // by the Init(GotoFinish, _character) call in StartGetOrange, so the game is set up
            // here without ending the step.
            getOrangeContrl.FindOutside(widget.transform);
            getOrangeContrl.Init();
            getOrangeContrl.isNeedHint = true;
            getOrangeContrl.InitList(_interactionWidget.PageItems.transform);
            getOrangeContrl.ShowRandomOranges();
            getOrangeContrl.ShowGas();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            var pageItemInfo_0x6c14 = new PageItemInfo_0x6c14();
            // Sends this step's item layout together with the PageItems root it applies to.
            SendNotification("interactionstepcmds_page_items_configuration_complete",
                pageItemInfo_0x6c14.pageItemInfoDic, this._interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned first so the value is in place when base.GetAudioReady runs.
            this._audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c14.z_0x6c14_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = true;
        }

        private ILRSCoroutine.CoroutineID _startCor = null;

        protected override void StartInteraction()
        {
            base.StartInteraction();
            // The id is kept so ForceFinish can remove the coroutine if the step is cut short.
            _startCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
            // Not awaited, so it runs alongside StartTalk; the coroutine waits for the _isBarShow
            // flag rather than for this call.
            ShowBar();
        }

        private async void ShowBar()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            // The flag is only raised if the block was not destroyed while the bar was opening.
            if (!Destroyed)
            {
                _isBarShow = true;
            }
        }

        bool _isBarShow;

        private IEnumerator StartTalk()
        {
            gas.PlayIdle();
            gas.PageItemShow();
            yield return Wait(0.6f);

            // Polls every 0.1 s so the progress bar below is only initialised after the bar window
            // has opened.
            while (!_isBarShow)
            {
                yield return Wait(0.1f);
            }
            // The bar's length comes from getOrangeContrl.targetCount, the number of oranges the
            // child must collect.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717, 54, 0),
                "z_0x6c14.seg/ui/mark.png", getOrangeContrl.targetCount, false);
            gas.PlayTalk();
            var audioInfo = Audio.Voice.Play("z_0x6c14.seg/audio/voice/vxzqi001.ogg");
            // Waiting for the clip's length keeps the talk animation in step with the voice.
            yield return Wait(audioInfo.Length);
            gas.PlayIdle();
            StartCollect();
        }

        private void StartCollect()
        {
            StartGetOrange();
            gas.Hide(false);
        }

        private void StartGetOrange()
        {
            // GotoFinish becomes the completion callback, so the orange control starts EndTalk
            // when the target is reached.
            getOrangeContrl.Init(GotoFinish, this._character);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        void GotoFinish()
        {
            // Stored in _endCor so ForceFinish can remove this coroutine as well.
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private ILRSCoroutine.CoroutineID _endCor = null;

        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            gas.Show();
            yield return Wait(0.7f);
            gas.PlayTalk();
            var audioInfo = Audio.Voice.Play("z_0x6c14.seg/audio/voice/vxzqi002.ogg");
            // The extra 0.3 s leaves a short pause after the voice ends before the finish effect.
            yield return Wait(audioInfo.Length + 0.3f);
            SendNotification("characterlearningcmds_show_finish_effect");
            gas.PlayIdle();
            gas.Hide(true);
            // Gives the hide animation 0.8 s to play before Finish is called.
            yield return Wait(0.8f);
            Finish();
        }


        /// <summary>
        /// Each coroutine is removed only if it was started, then the base finish runs.
        /// </summary>
        public override void ForceFinish()
        {
            if (_startCor != null)
                ChineseCharacterUtility.RemoveCor(_startCor);
            if (_endCor != null)
                ChineseCharacterUtility.RemoveCor(_endCor);

            base.ForceFinish();
        }

        /// <summary>
        /// Undoes the prop camera, the top bar and the up-UI camera that were enabled while the
        /// step ran.
        /// </summary>
        protected override void CommonFinish()
        {
            base.CommonFinish();
            SendNotification("scenecameracmds_disable_prop_camera");
            AppCore.UI.Close(UIs.WndNormalBar);
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
        }
    }
}
