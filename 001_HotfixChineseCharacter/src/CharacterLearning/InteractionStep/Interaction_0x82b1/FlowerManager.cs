/*
 * Runs the flower minigame's steps in order. It loads the character effect prefab in the
 * background and moves the scene camera to CameraPos 0.2 s after InitGame. EnterNextState then
 * dispatches each step: CutRepair by notification, SelectVase to the vase control after closing
 * the arrows UI, and PutFlower to the put control with the loaded prefab. SetControls must run
 * before either of the last two steps is entered.
 */
using System;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class FlowerManager : BaseWidgetWithSObject
    {
        public Transform CameraPosTF { get; private set; }
        public GameObject characterEff;
        public StepType curStepState = StepType.None;

        private SelectVaseControl _selectVaseControl;
        private PutFlowerInVaseControl _putFlowerInVaseControl;
        public Action finishAction;
        private ILRuntime.Redstone.ITimeHandler _delayHandler;

        protected override void Initialize()
        {
            base.Initialize();
            LoadCharacter();
        }

        /// <summary>
        /// Nothing waits for this load. If the manager is disposed while waiting, the result is
        /// dropped, and characterEff stays null until the load finishes.
        /// </summary>
        async void LoadCharacter()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.Unused);
            if (IsDisposed) return;
            characterEff = res.Result;
        }

        public void SetControls(SelectVaseControl selectVaseControl, PutFlowerInVaseControl putFlowerInVaseControl)
        {
            _selectVaseControl = selectVaseControl;
            _putFlowerInVaseControl = putFlowerInVaseControl;
        }

        public void InitGame(Action callback)
        {
            // After 0.2 s the camera is told to move to CameraPos over 0.6 s, and the callback
            // runs at that same moment, not after the move.
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPosTF, 0.6f);
                callback?.Invoke();
            }, 0.2f);
        }

        public void SetFinish(Action finish)
        {
            finishAction = finish;
        }

        public void EnterGame(string character)
        {
            // The arrows UI stays open through CutRepair and is closed when SelectVase is entered.
            AppCore.UI.Show(UIs.WndFlowerArrows);
            EnterNextState(StepType.CutRepair, character);
        }

        public void EnterNextState(StepType stepType, string character)
        {
            // The state is stored before the None check, so passing None clears curStepState and
            // only logs.
            curStepState = stepType;
            if (curStepState == StepType.None)
            {
                XPI.Log.Info("下一步骤为空");
                return;
            }
            switch (curStepState)
            {
                case StepType.CutRepair:
                    AppCore.Facade.SendNotification("interaction_0x82b1cmds_enter_step", StepType.CutRepair);
                    break;
                case StepType.SelectVase:
                    AppCore.UI.Close(UIs.WndFlowerArrows);
                    _selectVaseControl.InitOption();
                    break;
                case StepType.PutFlower:
                    // The prefab reference is handed over when the step is entered, so it is
                    // whatever LoadCharacter has set by then.
                    _putFlowerInVaseControl.chineseEff = characterEff;
                    _putFlowerInVaseControl.EnterStep(character);
                    break;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels the pending camera move and callback if disposal comes within the 0.2 s
            // delay.
            if (_delayHandler != null)
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
        }

        #region 创建
        protected FlowerManager(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPosTF = BaseView.FindObject("CameraPos", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
