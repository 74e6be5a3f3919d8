/*
 * Drives a step bar. Step markers are built from the interaction step proxy's showStepStates, and
 * the strip slides sideways so the current step sits near a fixed centre. OnInitData takes
 * StepSlider's template children, keeps two of their sprites and the second child's X as the
 * centre, and moves every template under Bar. InitSteps then clones one template per step into
 * StepSlider, 140 units apart. Notices show, hide, advance or rebuild the bar and toggle a
 * read-permission bubble. Advancing marks earlier steps finished and later ones unfinished, and
 * tells the settings module which step is active. To hide, the bar slides 250 units up.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Wnd_StepProgressPremiumBarMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_StepProgressPremiumBarMediator";
        private readonly UI_Wnd_StepProgressPremiumBarView _view;

        /// <summary>
        /// Provides showStepStates, curShowStepIndex and ResetLearningStepStates.
        /// </summary>
        private PremiumInteractionStep.PremiumInteractionStepProxy _stepProxy;
        private CharacterLearningPremiumProxy _premiumProxy;
        /// <summary>
        /// Snapshot of the proxy's step states, taken in InitSteps.
        /// </summary>
        private PremiumInteractionStep.StepState[] _learnSteps;

        /// <summary>
        /// World X of StepSlider's second child, taken at init; SetStepState slides the strip
        /// toward this X.
        /// </summary>
        private float _centerX;
        private int _length;

        /// <summary>
        /// Template objects indexed 0 to 4 by GetTargetObj; after init they are children of Bar,
        /// not StepSlider.
        /// </summary>
        private GameObject[] _stateObjs;
        private PremiumStepProgressItemWidget[] _steps;
        private bool _isShowing;
        private float _showY;
        private float _hideY;
        /// <summary>
        /// -1 means no step has been selected yet; UpdateStep only repositions when the index
        /// differs.
        /// </summary>
        private int _curStepIndex;
        private readonly float _stepInterval = 140f;
        /// <summary>
        /// Sprites from the first two template Images; every step widget gets this same pair.
        /// </summary>
        private Sprite[] _sprites;

        private bool _isShowingPermissionInfo;

        public UI_Wnd_StepProgressPremiumBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_StepProgressPremiumBarView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                CharacterLearningPremiumCmds.UPDATE_STEP_PROGRESS_BAR,
                CharacterLearningPremiumCmds.SHOW_STEP_PROGRESS_BAR,
                CharacterLearningPremiumCmds.HIDE_STEP_PROGRESS_BAR,
                CharacterLearningPremiumCmds.RESET_STEP_PROGRESS_BAR,
                CharacterLearningPremiumCmds.SHOW_READ_PERMISSION_INFO,
                CharacterLearningPremiumCmds.HIDE_READ_PERMISSION_INFO
            };
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case CharacterLearningPremiumCmds.UPDATE_STEP_PROGRESS_BAR:
                    // The index comes from the step proxy, not from the notice arguments.
                    UpdateStep(_stepProxy.curShowStepIndex);
                    break;
                case CharacterLearningPremiumCmds.SHOW_STEP_PROGRESS_BAR:
                    Show();
                    break;
                case CharacterLearningPremiumCmds.HIDE_STEP_PROGRESS_BAR:
                    Hide();
                    break;
                case CharacterLearningPremiumCmds.RESET_STEP_PROGRESS_BAR:
                    // args[0] must be a LearningState, and ResetBar only logs it.
                    ResetBar((LearningState)args[0]);
                    break;
                case CharacterLearningPremiumCmds.SHOW_READ_PERMISSION_INFO:
                    // In these channels the bubble is never shown.
                    if (ChineseCharacterUtility.IsForeignChannel() || ChineseCharacterUtility.IsHarmony())
                    {
                        return;
                    }
                    ShowReadPermissionInfo();
                    break;
                case CharacterLearningPremiumCmds.HIDE_READ_PERMISSION_INFO:
                    HideReadPermissionInfo();
                    break;
            }
        }

        public override void OnInitData()
        {
            // The centre is read before the children are moved to Bar, so it is the template's
            // position inside StepSlider; StepSlider needs at least two children.
            _centerX = _view.StepSlider.transform.GetChild(1).transform.position.x;
            _curStepIndex = -1;
            _sprites = new Sprite[2];
            _sprites[0] = _view.StepSlider.transform.GetChild(0).GetComponent<Image>().sprite;
            _sprites[1] = _view.StepSlider.transform.GetChild(1).GetComponent<Image>().sprite;
            // The count is taken before moving, because childCount drops as each child leaves
            // StepSlider.
            int length = _view.StepSlider.transform.childCount;
            _stateObjs = new GameObject[length];
            for (int i = 0; i < length; i++)
            {
                _stateObjs[i] = _view.StepSlider.transform.GetChild(i).gameObject;
            }
            // Moving from the last index down keeps GetChild(i) valid while children are removed;
            // a forward loop would skip every other child.
            for (int i = length - 1; i >= 0; i--)
            {
                _view.StepSlider.transform.GetChild(i).SetParent(_view.Bar.transform);
            }
            // OnRemoved removes this listener.
            _view.PermissionBubble_Button.onClick.AddListener(ShowPermissionWindow);
        }

        public override void OnInitWidget()
        {
            InitSteps();
        }

        /// <summary>
        /// The hidden Y lies 250 above the shown Y, for example shown at -40 gives hidden at 210;
        /// the bar starts hidden.
        /// </summary>
        protected override void OnRegistered()
        {
            _isShowing = false;
            var pos = _view.Bar_RectTransform.anchoredPosition;
            _showY = pos.y;
            _hideY = _showY + 250;
            pos.y = _hideY;
            _view.Bar_RectTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// Called at widget init and again from ResetBar. The list copy means later changes to
        /// showStepStates do not alter _learnSteps.
        /// </summary>
        private void InitSteps()
        {
            _premiumProxy =
                AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
            _stepProxy =
                AppCore.Facade.GetProxy<PremiumInteractionStep.PremiumInteractionStepProxy>("PremiumInteractionProxy");
            List<PremiumInteractionStep.StepState> learnSteps =
                new List<PremiumInteractionStep.StepState>(_stepProxy.showStepStates);
            _learnSteps = learnSteps.ToArray();
            
            _length = _learnSteps.Length;
            _steps = new PremiumStepProgressItemWidget[_length];
            for (int i = 0; i < _length; i++)
            {
                GameObject obj = GetTargetObj(_learnSteps[i]);
                // A state with no template leaves _steps[i] null.
                if (obj != null)
                {
                    _steps[i] = AddWidget<PremiumStepProgressItemWidget>(obj.transform);
                    _steps[i].Init(i, _learnSteps[i], _sprites);
                    // Steps are placed at X = 0, 140, 280 and so on inside StepSlider.
                    _steps[i].SetAnchoredPositionX(i * _stepInterval);
                    _steps[i].Show();
                }
            }

            // Every build resets the strip to X = -180, which is why ResetBar restores the old
            // offset afterwards.
            _view.StepSlider_RectTransform.anchoredPosition = new Vector2(-180, 0);
        }

        /// <summary>
        /// Maps 认, 学, 写, 读 and 练 to templates 0 to 4, cloned into StepSlider; any other state is
        /// logged and returns null.
        /// </summary>
        private GameObject GetTargetObj(PremiumInteractionStep.StepState learnStep)
        {
            GameObject obj = null;
            switch (learnStep)
            {
                case PremiumInteractionStep.StepState.认:
                    obj = GameObject.Instantiate(_stateObjs[0], _view.StepSlider_RectTransform);
                    break;
                case PremiumInteractionStep.StepState.学:
                    obj = GameObject.Instantiate(_stateObjs[1], _view.StepSlider_RectTransform);
                    break;
                case PremiumInteractionStep.StepState.写:
                    obj = GameObject.Instantiate(_stateObjs[2], _view.StepSlider_RectTransform);
                    break;
                case PremiumInteractionStep.StepState.读:
                    obj = GameObject.Instantiate(_stateObjs[3], _view.StepSlider_RectTransform);
                    break;
                case PremiumInteractionStep.StepState.练:
                    obj = GameObject.Instantiate(_stateObjs[4], _view.StepSlider_RectTransform);
                    break;
                default:
                    XPI.Log.Info($"输入的学习步骤：{learnStep}===不存在对应的实例化物体",Color.red);
                    break;
            }
            return obj;
        }

        private void ClickLockStep(PremiumStepProgressItemWidget step)
        {
            SendNotification(CharacterLearningPremiumCmds.CLICK_LOCK_STEP,step.stepType);
        }

        private void UpdateStep(int index)
        {
            XPI.Log.Info($"==更新步骤进度：={_steps.Length}==========={index}==", Color.green);
            // Indices outside the built steps are ignored.
            if (index >= _steps.Length || index < 0)
            {
                return;
            }

            var state = _steps[index].stepType;

            if (_curStepIndex != index)
            {
                UpdateBarPos(index);
            }
        }

        private void UpdateBarPos(int index)
        {
            if (index >= _steps.Length || index < 0)
            {
                return;
            }
            // The current index is taken from the widget's own StepIndex.
            _curStepIndex = _steps[index].StepIndex;
            SetStepState(_curStepIndex);
            PremiumInteractionStep.StepState state = _steps[index].stepType;
            // Only 写 and 读 publish the current step state and may show the settings button; 读
            // hides it in foreign channels, and every other step hides it.
            if (state == PremiumInteractionStep.StepState.写
                || state == PremiumInteractionStep.StepState.读)
            {
                SendNotification(LearningSettingCmds.SET_CURRENT_STEP_STATE, _steps[index].stepType);
                
                if (_steps[index].stepType == PremiumInteractionStep.StepState.读 && ChineseCharacterUtility.IsForeignChannel())
                {
                    SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
                }
                else
                {
                    SendNotification(LearningSettingCmds.SHOW_SETTING_BUTTON);
                }
            }
            else
            {
                SendNotification(LearningSettingCmds.HIDE_SETTING_BUTTON);
            }
        }
        
        private void PlayStepAudio(PremiumInteractionStep.StepState state)
        {
            switch (state)
            {
                case PremiumInteractionStep.StepState.认:
                    Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty001.ogg", false);
                    break;
                case PremiumInteractionStep.StepState.学:
                    Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty002.ogg", false);
                    break;
                case PremiumInteractionStep.StepState.写:
                    Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty004.ogg", false);
                    break;
                case PremiumInteractionStep.StepState.读:
                    Audio.Voice.Play("_segment#characterlearningmanager/audio/voice/vxzty003.ogg", false);
                    break;
            }
        }

        /// <summary>
        /// Compares each widget's StepIndex with index: the match becomes current and learned,
        /// lower ones are finished, and higher ones are unfinished.
        /// </summary>
        private void SetStepState(int index)
        {
            for (int i = 0; i < _length; i++)
            {
                if (_steps[i].StepIndex == index)
                {
                    _steps[i].IsLearned = true;
                    _steps[i].SetCurrent();
                }
                else if (_steps[i].StepIndex < index)
                {
                    _steps[i].SetFinished();
                }
                else
                {
                    _steps[i].SetUnfinished();
                }
            }

            // The step to centre is clamped so the strip does not scroll past its ends. Index 0
            // centres step 1, and an index in the last two centres Length - 3; with 6 steps, index
            // 4 or 5 centres step 3.
            int tempIndex = index;
            if (index == 0)
            {
                tempIndex = 1;
            }
            else if (index >= _steps.Length - 2)
            {
                tempIndex = _steps.Length - 3;
            }
            _view.StepSlider_RectTransform.DOKill();
            // Distance from the chosen step's current world X to the centre; near the end it moves
            // 55 units further left.
            float toX = _centerX - _steps[tempIndex].transform.position.x;
            if (index >= _steps.Length - 2)
            {
                toX -= 55;
            }

            // Moves under 0.1 units are skipped.
            if (Mathf.Abs(toX) < 0.1f)
            {
                return;
            }
            
            // The move is relative, and its duration is 0.002 seconds per unit: 100 units take 0.2
            // seconds.
            _view.StepSlider_RectTransform.DOMoveX(toX, Mathf.Abs(toX) * 0.002f).SetRelative().SetLink(_view.StepSlider);
        }

        private void Show()
        {
            if (_isShowing)
            {
                return;
            }

            _isShowing = true;
            
            // Kills a running Hide tween so the two slides never overlap.
            _view.Bar_RectTransform.DOKill();
            _view.Bar_RectTransform.DOAnchorPosY(_showY, 0.5f).SetLink(_view.Bar);
        }

        private void Hide()
        {
            if (!_isShowing)
            {
                return;
            }
            
            _isShowing = false;
            
            _view.Bar_RectTransform.DOKill();
            _view.Bar_RectTransform.DOAnchorPosY(_hideY, 0.5f).SetLink(_view.Bar);
        }

        /// <summary>
        /// Rebuilds the step widgets from the proxy after resetting its step states. It keeps the
        /// strip's scroll offset, marks steps before curShowStepIndex as learned, then reapplies
        /// the current step.
        /// </summary>
        private void ResetBar(LearningState state)
        {
            _stepProxy.ResetLearningStepStates();
            // Saved because InitSteps moves the strip back to -180.
            Vector2 offset = _view.StepSlider_RectTransform.anchoredPosition;
            XPI.Log.Info($"ResetBar:{state}==={_steps != null} ======{_stepProxy.curShowStepIndex}",Color.yellow);
            if (_steps != null && _steps.Length > 0)
            {
                // Widgets are deactivated and removed from last to first before the array is
                // dropped.
                for (int i = _steps.Length - 1; i >= 0; i--)
                {
                    _steps[i].gameObject.SetActive(false);
                    RemoveWidget(_steps[i], true);
                }
            }

            int oldLength = _length;
            _steps = null;
            InitSteps();
            if (_steps != null)
            {
                for (int i = 0; i < _length; i++)
                {
                    if (i < _stepProxy.curShowStepIndex)
                    {
                        _steps[i].IsLearned = true;
                    }
                }
                // Set before UpdateBarPos, which then sets it again from that widget's StepIndex.
                _curStepIndex = _stepProxy.curShowStepIndex;
                _view.StepSlider_RectTransform.anchoredPosition = offset;
                XPI.Log.Info($"={oldLength}===={_length}=移除跟读步骤次数:==当前设置步骤数：======{_curStepIndex}",Color.yellow);
                UpdateBarPos(_curStepIndex);   
            }
        }

        /// <summary>
        /// The bubble appears only when the bar contains a 读 step.
        /// </summary>
        private void ShowReadPermissionInfo()
        {
            for (int index = 0; index < _steps.Length; index++)
            {
                if (_steps[index].stepType == PremiumInteractionStep.StepState.读)
                {
                    ShowPermissionInfo();
                    return;
                }
            }
        }

        /// <summary>
        /// Bubble click handler; it sends the notice by its string name.
        /// </summary>
        private void ShowPermissionWindow()
        {
            AppCore.Facade.SendNotification("readstepcmd_click_read_permission_tip");
        }

        private void ShowPermissionInfo()
        {
            _view.PermissionBubble.SetActive(true);
            _view.PermissionBubble_Button.enabled = true;
            _isShowingPermissionInfo = true;
        }

        /// <summary>
        /// The flag is cleared even when the bubble was not showing.
        /// </summary>
        private void HideReadPermissionInfo()
        {
            if (_isShowingPermissionInfo)
            {
                _view.PermissionBubble_Button.enabled = false;
                _view.PermissionBubble.SetActive(false);
            }
            _isShowingPermissionInfo = false;
        }

        protected override void OnRemoved()
        {
            _view.PermissionBubble_Button.onClick.RemoveAllListeners();
        }
    }
}
