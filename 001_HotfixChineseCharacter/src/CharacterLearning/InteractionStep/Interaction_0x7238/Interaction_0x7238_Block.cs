/*
 * Runs one scripted interaction step: it loads the step's prefab and page texture, builds the
 * widget with a game-tick helper and three drifting clouds, then enables the prop camera and moves
 * the camera to a play point before handing control to the helper. When the helper calls
 * FinishPlayPart, a 0.8 s pause leads to Finish. StartTalk, MoveCamera and EndTalk run as a chain
 * of coroutines, and each stage that starts a coroutine stores its ID.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7238
{
    public class Interaction_0x7238_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x7238_Block";

        public bool isShowCharacter;
        /// <summary>
        /// Seconds used both as the camera move's duration and as the wait before the tick helper
        /// starts, so the two stay in step.
        /// </summary>
        public float moveCameraTime = 0.5f;

        public Father_GameTick gameStepTick;
        Transform _playCameraTrans;
        FlowCloudWidget[] _flowClouds;
        /// <summary>
        /// Reassigned as StartTalk and FinishPlayPart start coroutines, so it holds only the most
        /// recently started coroutine, which Finish and ForceFinish remove.
        /// </summary>
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _currentCorutine;

        public Interaction_0x7238_Block(string mediatorName) : base(mediatorName) { }

        public Interaction_0x7238_Block(string mediatorName, BaseView view) : base(mediatorName, view) { }

        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x7238.seg/prefab/interaction_0x7238.prefab";
            _bookPageTexturePath = "z_0x7238.seg/texture/bookpage.png";
        }

        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x7238_Widget>(_interactionTrans);
            var widget = _interactionWidget as Interaction_0x7238_Widget;
            _playCameraTrans = widget.transform.Find("PlayCameraPoint");
            // The helper needs the widget root and _character, so it must be created after
            // _interactionWidget.
            gameStepTick = AddWidget<Father_GameTick>(widget.FatherGame.transform);
            gameStepTick.FindOutside(widget.transform);
            gameStepTick.InitLists(widget, _character);

            _flowClouds = new FlowCloudWidget[3];
            // PageItems children 3 to 5 map to indices 0 to 2; child 4 drifts farther (0.6) with a
            // 15 s half cycle, the others 0.2 with 1.5 s.
            for (int i = 3; i < 6; i++)
            {
                _flowClouds[i - 3] = AddWidget<FlowCloudWidget>(widget.PageItems.transform.GetChild(i));
                if (i != 4)
                {
                    _flowClouds[i - 3].flowDistance = 0.2f;
                    _flowClouds[i - 3].halfDuration = 1.5f;
                }
                else
                {
                    _flowClouds[i - 3].flowDistance = 0.6f;
                    _flowClouds[i - 3].halfDuration = 15;
                }
                _flowClouds[i - 3].StartFlow();
            }
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            //初始化PageItem
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x7238().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            _audioType = typeof(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x7238.z_0x7238_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        IEnumerator StartTalk()
        {
            // Yields one frame, so the camera move starts on the frame after StartInteraction.
            yield return null;
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, MoveCamera(
            () =>
            {
                gameStepTick.Init(FinishPlayPart);
            }
            ));
        }
        IEnumerator MoveCamera(System.Action callBack)
        {
            Facade.SendNotification("scenecameracmds_move_to_point", _playCameraTrans, moveCameraTime);
            // The callback runs only after the full move time, so the tick helper starts once the
            // camera has arrived.
            yield return Coro.Wait(moveCameraTime);
            callBack?.Invoke();
        }
        IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.8f);
            Finish();
        }
        void FinishPlayPart()
        {
            _currentCorutine = ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
        }
        /// <summary>
        /// Indexes _flowClouds without a null check, so InitWidget must have run; when reached
        /// through EndTalk, the removed coroutine is EndTalk itself.
        /// </summary>
        public override void Finish()
        {
            for (int i = 0; i < 3; i++)
            {
                _flowClouds[i].StopFlow();
            }
            if (_currentCorutine != null) ChineseCharacterUtility.RemoveCor(_currentCorutine);
            base.Finish();
        }

        /// <summary>
        /// Same cleanup as Finish, so an interrupted step also stops the clouds and the pending
        /// coroutine.
        /// </summary>
        public override void ForceFinish()
        {
            for (int i = 0; i < 3; i++)
            {
                _flowClouds[i].StopFlow();
            }
            if (_currentCorutine != null) ChineseCharacterUtility.RemoveCor(_currentCorutine);
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }
}
