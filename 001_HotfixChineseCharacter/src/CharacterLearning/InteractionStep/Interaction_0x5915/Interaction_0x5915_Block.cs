/*
 * Runs one interaction step: it sets the prefab and page texture paths and builds the sun and
 * cloud-changing controllers from children of the interaction widget. It then drives a scripted
 * sequence through coroutines. StartInteraction plays an intro voice once the progress bar window
 * is shown, then starts the cloud controller and forwards screen-down notifications to it. When
 * the controller reports completion, an outro voice plays, the clouds freeze and the step
 * finishes. _curCor holds the latest coroutine so ForceFinish can stop it, and both Finish and
 * ForceFinish close the screen-down UI if it is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class Interaction_0x5915_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5915_Block";
        public SunControl sun;
        public ShootSunToChangeCloudControl changeCloudControl;
        /// <summary>
        /// Holds whichever coroutine started last, StartTalk or EndTalk; ForceFinish removes only
        /// that one.
        /// </summary>
        private ILRSCoroutine.CoroutineID _curCor;
        
        public Interaction_0x5915_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x5915_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }
        
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            // Each such notification is passed to changeCloudControl.OnTouchScreen by
            // HandleNotices.
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            if (name == "screendowncmds_down_screen_event_triggered") changeCloudControl.OnTouchScreen();
        }
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5915.seg/prefab/interaction_0x5915.prefab";
            _bookPageTexturePath = "z_0x5915.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x5915_Widget>(_interactionTrans);
            // The cast exposes Sunset and RhythmSunset, found in the widget's InitFinder; the
            // controllers are attached to those objects, so they are created after the widget.
            var prefabScript = _interactionWidget as Interaction_0x5915_Widget;

            sun = this.AddWidget<SunControl>(prefabScript.Sunset.transform);
            changeCloudControl = this.AddWidget<ShootSunToChangeCloudControl>(prefabScript.RhythmSunset.transform);
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();

            var itemInfoDic = new PageItemInfo_0x5915().pageItemInfoDic;

            SendNotification("interactionstepcmds_page_items_configuration_complete", itemInfoDic,
                            _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5915.z_0x5915_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
            ShowBar();
        }

        private bool _isBarShow;
        //流程UI---速度和进度
        private async void ShowBar()
        {
            // Not awaited by InitInteraction; _isBarShow tells StartTalk that the window is up,
            // and the Destroyed check keeps a late completion from marking a torn-down step.
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            if (Destroyed) return;
            _isBarShow = true;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            sun.Show();
            // After 0.6 s, StartTalk polls every 0.1 s until ShowBar has finished, so the progress
            // bar is set up only once its window exists.
            yield return Coro.Wait(0.6f);
            while (!_isBarShow)
                yield return Coro.Wait(0.1f);

            // The number of progress marks comes from the controller's targetChangeCount.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new Vector3(-717f, 54f, 0f),
                "z_0x5915.seg/ui/mark.png",
                changeCloudControl.targetChangeCount, false);

            sun.PlayTalk();
            // Waits the full length of the played clip before the sun returns to idle.
            yield return Coro.Wait(
                Audio.Voice.Play("z_0x5915.seg/audio/voice/vxzxi001.ogg", false).Length);
            sun.PlayIdle();
            StartChangeClouds();
        }

        private void StartChangeClouds()
        {
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            // Hands over the sun, the completion callback and the step's character before the
            // controller starts.
            changeCloudControl.Init(sun, OnFinish, _character);
            changeCloudControl.StartInteraction();
        }

        private void OnFinish()
        {
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point", 0.7f);
            // Waits the same 0.7 s given to the camera move, so the talk begins after the camera
            // arrives.
            yield return Coro.Wait(0.7f);
            sun.PlayTalk();
            yield return Coro.Wait(
                Audio.Voice.Play("z_0x5915.seg/audio/voice/vxzxi002.ogg", false).Length + 0.3f);
            SendNotification("characterlearningcmds_show_finish_effect");
            sun.PlayIdle();
            sun.Hide();
            changeCloudControl.FreezeClouds();

            // The 0.8 s wait lets the finish effect and the sun hiding play before Finish.
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // Closes the screen-down UI opened in StartChangeClouds, but only if it is still
            // showing.
            if (AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }

            base.Finish();
        }

        public override void ForceFinish()
        {
            // Stops the running intro or outro coroutine so that it cannot start the controller or
            // call Finish after a forced end.
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }

            if (AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }

            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
            // Closes the bar window opened by ShowBar.
            AppCore.UI.Close(UIs.WndNormalBar);
        }
    }
}
