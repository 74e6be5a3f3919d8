/*
 * Runs one character-learning interaction step. It names the prefab and the book page texture,
 * builds the interaction widget, puts a Daughter_GameTick on the widget's DaughterGame child, and
 * passes every game notice it listens for on to that tick. Starting the step turns on the prop
 * camera, waits one frame, and moves the scene camera to PlayCameraPoint. Only after
 * moveCameraTime does it hand control to the tick, with FinishPlayPart as the tick's end callback.
 * FinishPlayPart waits 0.8 s and then finishes the step, which closes the notes window.
 * _currentCorutine always holds the stage now running, so ForceFinish can stop it.
 */
using UnityEngine;
using ILRuntime.Redstone;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class Interaction_0x5973_Block : InteractionBaseBlock
    {
        public new const string NAME = "Interaction_0x5973_Block";
        public bool isShowCharacter;

        /// <summary>
        /// Serves both as the camera move duration sent in the notification and as the wait before
        /// the tick starts, so the game begins only once the camera has arrived.
        /// </summary>
        public float moveCameraTime = 0.5f;

        /// <summary>
        /// Created in InitWidget. HandleNotices calls into it for every game notice, so those
        /// notices must not arrive before InitWidget has run.
        /// </summary>
        public Daughter_GameTick gameStepTick;
        private Transform _playCameraTrans;
        /// <summary>
        /// StartTalk, MoveCamera and EndTalk each overwrite this in turn, so ForceFinish removes
        /// only the stage that is running now.
        /// </summary>
        private ILRSCoroutine.CoroutineID _currentCorutine;

        public Interaction_0x5973_Block(string mediatorName) : base(mediatorName) { }

        public Interaction_0x5973_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        public override List<string> ListenNotices()
        {
            base.ListenNotices();

            _listenNotices.Add("interaction_0x5973cmds_hit_callback");
            _listenNotices.Add("interaction_0x5973cmds_miss_callback");
            _listenNotices.Add("interaction_0x5973cmds_show_finger");
            _listenNotices.Add("interaction_0x5973cmds_move_to_girl_callback");
            _listenNotices.Add("interaction_0x5973cmds_check_result");

            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case "interaction_0x5973cmds_hit_callback":
                    {
                        // args[0] is unboxed to int, so any other boxed type throws
                        // InvalidCastException.
                        gameStepTick.CheckTimePoint((int)args[0]);
                        break;
                    }

                case "interaction_0x5973cmds_miss_callback":
                    {
                        gameStepTick.MissCallBack();
                        break;
                    }

                case "interaction_0x5973cmds_show_finger":
                    {
                        // True shows the guide finger; false hides it.
                        if ((bool)args[0])
                        {
                            gameStepTick.Finger();
                        }
                        else
                        {
                            gameStepTick.NoShowFinger();
                        }
                        break;
                    }

                case "interaction_0x5973cmds_move_to_girl_callback":
                    {
                        gameStepTick.MoveToGirlCallback();
                        break;
                    }

                case "interaction_0x5973cmds_check_result":
                    {
                        // These args come from the notes mediator's Check. The bool is true when
                        // no note was found in the 按2 state, and the Vector3 is that note's world
                        // position (zero when none was found).
                        gameStepTick.CheckResult((bool)args[0], (Vector3)args[1]);
                        break;
                    }

            }
        }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x5973.seg/prefab/interaction_0x5973.prefab";
            _bookPageTexturePath = "z_0x5973.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x5973_Widget>(_interactionTrans);
            var _view = _interactionWidget as Interaction_0x5973_Widget;

            // The tick is attached to the widget's DaughterGame transform and is given the whole
            // view.
            gameStepTick = AddWidget<Daughter_GameTick>(_view.DaughterGame.transform);
            gameStepTick.InitDaughter(_view);

            _playCameraTrans = _view.PlayCameraPoint.transform;
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Sends this step's page item layout together with the widget's page items.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x5973().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Must be set before base.GetAudioReady so that the base uses this audio type.
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5973.z_0x5973_seg.audio);
            base.GetAudioReady();
        }


        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so that it overrides whatever the base set up.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");

            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        private IEnumerator StartTalk()
        {
            // Delays the camera move by one frame.
            yield return null;
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(() =>
            {
                gameStepTick.Init(FinishPlayPart, _character);
            }));
        }

        private IEnumerator MoveCamera(Action callBack)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _playCameraTrans, moveCameraTime);
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }

        private void FinishPlayPart()
        {
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());

        }

        private IEnumerator EndTalk()
        {
            // A short pause after the game part ends, before the step finishes.
            yield return Coro.Wait(0.8f);
            Finish();
        }

        public override void Finish()
        {
            // The notes window is closed here and also in ForceFinish, so both normal and forced
            // endings close it.
            AppCore.UI.Close(UIs.WndNotes5973);
            base.Finish();
        }

        public override void ForceFinish()
        {
            // Null when no stage coroutine was ever started.
            if (_currentCorutine != null)
                ChineseCharacterUtility.RemoveCor(_currentCorutine);
            AppCore.UI.Close(UIs.WndNotes5973);
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
