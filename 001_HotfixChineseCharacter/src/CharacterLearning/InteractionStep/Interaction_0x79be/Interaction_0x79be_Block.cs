/*
 * Runs one character-learning step. It loads the prefab and page texture, builds the elf sprite
 * and the seed-jump control, then plays an opening line of dialogue. Control then passes to the
 * jump game and comes back for a closing line before the step finishes. The chain runs
 * StartInteraction → StartTalk → StartJump → jumpCtrl → OnFinishJump → EndTalk → Finish. _curCor
 * always holds the coroutine currently running, so ForceFinish can stop it. Screen-down
 * notifications are forwarded to jumpCtrl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using UnityEngine;
using static ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79be
{
    public class Interaction_0x79be_Block : InteractionBaseBlock
    {

        public const string NAME = "Interaction_0x79be_Block";

        public MuChangeToHeSprite sprite;

        public JumpToGetSeedControl jumpCtrl;
        
        private Transform _cameraPoint;

        private ILRSCoroutine.CoroutineID _curCor;
        
        public Interaction_0x79be_Block(string mediatorName) : base(mediatorName)
        {
        }
        
        public Interaction_0x79be_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Adds the screen-down event to the base subscriptions and returns the shared list.
        /// </summary>
        public override List<string> ListenNotices()
        {
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                case "screendowncmds_down_screen_event_triggered":
                    jumpCtrl.OnTouchScreen();
                    break;
            }
        }

        

        protected override void SetInteractionInfo()
        {
            // Asset paths for the base class to load.
            _interactionPrefabPath = "z_0x79be.seg/prefab/interaction_0x79be.prefab";
            _bookPageTexturePath = "z_0x79be.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            _interactionWidget = this.AddWidget<Interaction_0x79be_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x79be_Widget;
            // This camera anchor is later passed to jumpCtrl.Init.
            _cameraPoint = widget.transform.Find("CameraPoint");
            
            sprite = this.AddWidget<MuChangeToHeSprite>(widget.MuElf.transform);
            sprite.FindOutside(widget.transform);
            sprite.LoadCharacter(_character);
            
            // The jump control attaches to the Seeds object and gets the widget root for its own
            // lookups.
            jumpCtrl = this.AddWidget<JumpToGetSeedControl>(widget.Seeds.transform);
            jumpCtrl.FindOutside(widget.transform);
            jumpCtrl.InitThings();
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page-item layout table together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x79be().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so the base method runs with this step's audio class
            // already set.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x79be.z_0x79be_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Cleared after the base call, so any value the base set is overridden.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            sprite.Show();
            yield return Wait(0.4f);
            sprite.PlayTalk();
            // Waits the clip's length, so the idle pose starts when the voice line ends.
            yield return Wait(Audio.Voice.Play("z_0x79be.seg/audio/voice/vxzhe001.ogg").Length);
            sprite.PlayIdle();
            yield return Wait(0.2f);
            StartJump();
        }

        private async void StartJump()
        {
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME);
            // The guide is switched on every time the jump game starts.
            jumpCtrl.isNeedGuide = true;
            if (!ChineseCharacterUtility.IsTV())
            {
                // On non-TV devices the screen-down check panel opens first. If the block is
                // destroyed during the await, the method returns before touching jumpCtrl.
                await AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);
                if(Destroyed) return;
            }
            jumpCtrl.Init(sceneCameraProxy.mainCameraWidget.Self_Camera,_cameraPoint,sprite,OnFinishJump);
            jumpCtrl.StartInteraction();
        }


        private void OnFinishJump()
        {
            // Replaces _curCor, so ForceFinish can also stop the closing dialogue.
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        private IEnumerator EndTalk()
        {
            sprite.PlayTalk();
            yield return Wait(Audio.Voice.Play("z_0x79be.seg/audio/voice/vxzhe002.ogg").Length);
            SendNotification("characterlearningcmds_show_finish_effect");
            sprite.PlayIdle();
            yield return Wait(0.3f);
            sprite.Hide();
            yield return Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // Closes the check panel that StartJump opened on non-TV devices, if it is still
            // showing.
            if (!ChineseCharacterUtility.IsTV())
            {
                if (AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
                    AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }
            
            base.Finish();
        }

        public override void ForceFinish()
        {
            // Stops whichever dialogue coroutine is running before tearing down.
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            if (!ChineseCharacterUtility.IsTV())
            {
                if (AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
                    AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }
            base.ForceFinish();
        }

    }
}
