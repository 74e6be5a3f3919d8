/*
 * Builds and drives the step progress bar for the write course. OnInitBar places one
 * StepProgressItemWidget per LearningState in a fixed two-step sequence, centres them, lays an
 * arrow between each neighbouring pair and sizes the frame. HandleNotices routes notices to
 * UpdateStep, Show, Hide, ResetBar and UnlockStep. UpdateStep marks the matching step current,
 * earlier ones finished and later ones unfinished, switching arrows between their two children to
 * match. OnRegistered records the shown and hidden heights and parks the bar hidden; Show and Hide
 * slide between them, guarded by _isShowing.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Frm_WriteStepBarMediator : ViewMediator
    {
        public const    string                         NAME = "UI_Frm_WriteStepBarMediator";
        private readonly UI_Frm_WriteStepBarView       _view;
        /// <summary>
        /// Filled by OnInitBar in sequence order; ResetBar removes these widgets and rebuilds the
        /// array.
        /// </summary>
        public           StepProgressItemWidget[]      steps; // 步骤
        /// <summary>
        /// One entry fewer than steps: arrows[i] sits between steps[i] and steps[i + 1].
        /// </summary>
        public           RectTransform[]               arrows; // 箭头
        private          int                           _length; // 步骤数量
        private          bool _isShowing; //进度条在显示状态下
        /// <summary>
        /// Both heights are set in OnRegistered; the hidden one is 250 units above the shown one.
        /// </summary>
        private          float _showY;    //显示状态y坐标
        private          float _hideY;    //隐藏状态y坐标
        
        public UI_Frm_WriteStepBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WriteStepBarView;
        }
        
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("connectingcourseswritecmds_update_learning_state");
            list.Add("connectingcourseswritecmds_show_step_progress_bar");
            list.Add("connectingcourseswritecmds_hide_step_progress_bar");
            list.Add("connectingcourseswritecmds_reset_step_progress_bar");
            list.Add("connectingcourseswritecmds_set_unlock_step");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "connectingcourseswritecmds_update_learning_state":
                    // Each state notice expects a LearningState in args[0]; the cast throws if the
                    // argument is missing or of another type.
                    UpdateStep((LearningState)args[0],true);
                    break;
                case "connectingcourseswritecmds_show_step_progress_bar":
                    Show();
                    break;
                case "connectingcourseswritecmds_hide_step_progress_bar":
                    Hide();
                    break;
                case "connectingcourseswritecmds_reset_step_progress_bar":
                    ResetBar((LearningState)args[0]);
                    break;
                case "connectingcourseswritecmds_set_unlock_step":
                    UnlockStep((LearningState)args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
            OnInitBar();
        }

        /// <summary>
        /// Worked example for two steps: between is 1 and odd is 0, so x is (i - 0.5) * 182. That
        /// places the steps at -91 and 91 and the single arrow at -91 + 91 = 0; with an odd count
        /// the middle step would sit at 0.
        /// </summary>
        private void OnInitBar()
        {
            LearningState[] seq = {LearningState.学, LearningState.写};
            _length           = seq.Length;
            int stepWidth     = 182;
            int between       = _length / 2;
            int odd           = _length % 2;
            steps             = new StepProgressItemWidget[_length];
            arrows            = new RectTransform[_length - 1];
            for (int i = 0; i < _length; i++)
            {
                // Each step widget is found through a Bar child named after its LearningState
                // value, so those child names must match the enum.
                steps[i] = AddWidget<StepProgressItemWidget>(_view.Bar_RectTransform.Find(seq[i].ToString()));
                steps[i].Init(seq[i]);
                float x = 0;
                if (odd == 0)
                    x = (i - between + 0.5f) * stepWidth;
                else
                    x = (i - between) * stepWidth;
                steps[i].SetAnchoredPositionX(x);
                steps[i].Show();
                if (i + 1 < _length)
                {
                    // Arrows are taken by child index i + 3 and the frame by index 0, so the order
                    // of Bar's children matters.
                    arrows[i]     = _view.Bar_RectTransform.GetChild(i + 3).GetComponent<RectTransform>();
                    var anchoredPosition = arrows[i].anchoredPosition;
                    anchoredPosition.x = x + stepWidth * 0.5f;
                    arrows[i].anchoredPosition = anchoredPosition;
                    arrows[i].gameObject.SetActive(true);
                }
            }
            RectTransform frameRect = _view.Bar_RectTransform.GetChild(0).GetComponent<RectTransform>();
            Vector2 frameSize = frameRect.sizeDelta;
            // Two steps give a frame width of 320; more than two add 40, so three would give 520.
            if (_length > 2)
            {
                frameSize.x = _length * 160 + 40;
            }
            else
            {
                frameSize.x = _length * 160;
            }
            frameRect.sizeDelta = frameSize;
        }

        private void ClickLockStep(StepProgressItemWidget step)
        {
            SendNotification("characterlearningcmds_click_lock_step",step.stepType);
        }

        /// <summary>
        /// Only the first step whose type matches is unlocked; an unmatched type changes nothing.
        /// </summary>
        private void UnlockStep(LearningState type)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                if (steps[i].stepType == type)
                {
                    steps[i].HideLock();
                    steps[i].DisposeLock();
                    return;
                }
            }
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            // The bar's starting position is taken as the shown height, and the bar is moved to
            // the hidden height at once, so the first Show slides it in.
            _isShowing = false;
            Vector2 pos = _view.Bar_RectTransform.anchoredPosition;
            _showY = pos.y;
            _hideY = _showY + 250;
            pos.y = _hideY;
            _view.Bar_RectTransform.anchoredPosition = pos;
        }
        
        /// <summary>
        /// 更新阶段
        /// </summary>
        /// <param name="state"></param>
        /// <param name="isPlayAudio"></param>
        private void UpdateStep(LearningState state,bool isPlayAudio)
        {
            // Negative states are ignored. If no step matches, index stays 0, so step 0 keeps its
            // look while every later step is set unfinished.
            if ((int)state > -1)
            {
                int index = 0;
                for (int i = 0; i < _length; i++)
                {
                    if (steps[i].stepType == state)
                    {
                        index = i;
                        steps[i].SetCurrent();
                        // 当前阶段是第一阶段则特殊处理箭头
                        if (index == 0)
                        {
                            // Touching arrows[0] here assumes at least two steps, since arrows has
                            // one entry fewer than steps.
                            arrows[i].GetChild(0).gameObject.SetActive(true);
                            arrows[i].GetChild(1).gameObject.SetActive(false);
                        }
                    }
                }
                // For state 写, index becomes 1, so step 0 is set finished with its arrow showing
                // child 1, and the loop after this one does nothing.
                for (int i = 0; i < index; i++)
                {
                    steps[i].SetFinished();
                    if (i < _length - 1) //最后一个没箭头
                    {
                        arrows[i].GetChild(0).gameObject.SetActive(false);
                        arrows[i].GetChild(1).gameObject.SetActive(true);
                    }
                }
                for (int i = index + 1; i < _length; i++)
                {
                    steps[i].SetUnfinished();
                    if (i < _length - 1) //最后一个没箭头
                    {
                        arrows[i].GetChild(0).gameObject.SetActive(true);
                        arrows[i].GetChild(1).gameObject.SetActive(false);
                    }
                }

                if (isPlayAudio)
                {
                    // Only 写 plays a voice, and only on the notice path; ResetBar passes false.
                    switch (state)
                    {
                        case LearningState.写:
                            Audio.Voice.Play("connectingcourseswrite.seg/audio/voice/vxzty004.ogg");
                            break;
                    }
                }
            }
        }
        
        private void Show()
        {
            if (!_isShowing)
            {
                _isShowing = true;
                // DOKill stops a slide that is still running, so a Show right after Hide turns the
                // bar back from where it is; SetLink ties the tween to the bar's GameObject.
                _view.Bar_RectTransform.DOKill();
                _view.Bar_RectTransform.DOAnchorPosY(_showY, 0.5f).SetLink(_view.Bar_RectTransform.gameObject);
            }
        }

        private void Hide()
        {
            if (_isShowing)
            {
                _isShowing = false;
                _view.Bar_RectTransform.DOKill();
                _view.Bar_RectTransform.DOAnchorPosY(_hideY, 0.5f).SetLink(_view.Bar_RectTransform.gameObject);
            }
        }

        private void ResetBar(LearningState state)
        {
            if (null != steps && steps.Length > 0)
            {
                // Widgets are deactivated and removed from last to first before OnInitBar adds
                // fresh ones for the same children.
                for (int i = steps.Length - 1; i >= 0; i--)
                {
                    steps[i].gameObject.SetActive(false);
                    RemoveWidget(steps[i], false);
                }
            }
            for (int i = 0; i < 3; i++)
            {
                // Deactivates Bar children 5, 6 and 7; Bar needs at least eight children or
                // GetChild throws.
                _view.Bar_RectTransform.GetChild(i + 5).gameObject.SetActive(false);
            }
            OnInitBar();
            // The rebuilt bar is brought to the given state without audio.
            UpdateStep(state, false);
        }
        
        protected override void OnRemoved()
        {
        }
    }
}
