/*
 * Runs one interaction step: it sets the prefab and page texture paths, builds the step widget,
 * attaches a Shao_GameController and a Shao_Guide to child objects found by that widget, and keeps
 * a camera target. StartInteraction enables the prop camera, calls CreatStar and starts StartTalk.
 * StartTalk waits, initializes the controller, plays a voice clip, moves the camera, shows the
 * guide and then calls StartGame. StartGame registers OnFinish as the controller's overFunction
 * and enables the up-UI camera, which Finish or ForceFinish turn off again. Screen-down notices
 * are passed on to the controller's DownScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    public class Interaction_0x5c11_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x5c11_Block";

        public Transform playerCamera;
        
        public Interaction_0x5c11_Block(string mediatorName) : base(mediatorName)
        {

        }

        public Interaction_0x5c11_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
            
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5c11.seg/prefab/interaction_0x5c11.prefab";
            _bookPageTexturePath = "z_0x5c11.seg/texture/bookpage.png";//此步骤出现在第几页
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            // wid is the same object as _interactionWidget, cast so that its SmallGame,
            // GuidePostion and CameraPos lookups can be reached.
            _interactionWidget = this.AddWidget<Interaction_0x5c11_Widget>(_interactionTrans);
            var wid = _interactionWidget as Interaction_0x5c11_Widget;

            var spwd = this.AddWidget<Shao_GameController>(wid.SmallGame.transform);
            var g=this.AddWidget<Shao_Guide>(wid.GuidePostion.transform);
            // The guide is handed to the controller before InitHint and LoadCharacter run, and
            // LoadCharacter receives the _character value held by the base block.
            spwd.shaoGudie = g;
            spwd.InitHint();
            spwd.LoadCharacter(_character);
            playerCamera = wid.CameraPos.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5c11().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c11.z_0x5c11_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // This is set after base.InitInteraction, so it overrides whatever value the base
            // assigned.
            _isNeedInteractionCharacter = false;
        }

        IEnumerator StartTalk()
        {
            yield return Coro.Wait(0.6f);

            Shao_GameController.Ins.Init();

            yield return Coro.Wait(0.8f);
            // The wait equals the clip's Length, so with a 3.2 s clip the camera starts moving 0.6
            // + 0.8 + 3.2 = 4.6 s after the coroutine begins.
            yield return Coro.Wait( Audio.Voice.Play("z_0x5c11.seg/audio/voice/vxzshao001.ogg", false).Length);
            
            
            // playerCamera is assigned in InitWidget, so InitWidget must have run before this
            // point; 0.5 is passed as the move time.
            Facade.SendNotification("scenecameracmds_move_to_point", playerCamera, 0.5f);

            Shao_GameController.Ins.ShowGuide();

            yield return Coro.Wait(0.3f);
            StartGame();
        }

        protected void StartGame()
        {
            // The finish callback is registered only here, after the voice line and the guide;
            // when the controller invokes it, OnFinish starts EndTalk, which calls Finish.
            Shao_GameController.Ins.overFunction = OnFinish;
            SendNotification("scenecameracmds_enable_up_ui_camera");
        }

        void OnFinish()
        {
            ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }

        IEnumerator EndTalk()
        {
            Finish();
            yield return Coro.Wait(0.01f);
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            Shao_GameController.Ins.CreatStar();
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        public override void Finish()
        {
            base.Finish();
            // Disables the up-UI camera that StartGame enabled, and ForceFinish does the same, so
            // either exit leaves it off.
            SendNotification("scenecameracmds_disable_up_ui_camera");
            
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            SendNotification("scenecameracmds_disable_up_ui_camera");
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }

        public override List<string> ListenNotices()
        {
            // The base call fills _listenNotices with the inherited notices; its return value is
            // ignored, and the shared list is extended and returned instead.
            base.ListenNotices();
            _listenNotices.Add("screendowncmds_down_screen_event_triggered");
            return _listenNotices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            base.HandleNotices(name, args);
            if(name == "screendowncmds_down_screen_event_triggered")
            {
                Shao_GameController.Ins.DownScreen();
            }
        }
    }
}
