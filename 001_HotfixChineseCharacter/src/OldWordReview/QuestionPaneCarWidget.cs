/*
 * Hosts one question at a time inside a shared background. ShowQuest drops the previous question
 * widget and picks a child object by the proxy's current question type. It wraps that object in
 * the judge widget for the 听音辫字判断 type, or in the base question widget otherwise. It then feeds
 * the widget the current word data and shows the background. Requests to play or stop the title
 * voice go to the base class first and then to that widget. InitFinder must have found the child
 * objects by name before ShowQuest runs.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class QuestionPaneCarWidget : OldWordReviewPanelBaseWidget
    {
        /// <summary>
        /// Widget for the question now on screen; null until the first ShowQuest.
        /// </summary>
        private QuestionPanelWidgetBase _currentQuestionWidget;
        public override void ShowQuest()
        {
            GameObject CurrentQuestObj = null;
            if (_currentQuestionWidget != null)
            {
                // The old widget is removed before a new one is attached to the next question
                // object.
                RemoveWidget(_currentQuestionWidget, false);
            }
            _currentQuestionWidget = null;
            switch (_proxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辫字判断:
                    CurrentQuestObj = Ting_yin_tian_ci_pan_duan_ti;
                    break;

                case AnswerQuestionType.象形字:
                    CurrentQuestObj = Kan_tu_shi_zi;
                    break;

                case AnswerQuestionType.听音辨字:
                    CurrentQuestObj = Ting_yin_bian_zi;
                    break;

                case AnswerQuestionType.看图填词:
                    CurrentQuestObj = Kan_tu_tian_ci;
                    break;

                case AnswerQuestionType.听音填词:
                    CurrentQuestObj = Ting_yin_tian_ci;
                    break;

              
            }
            // The type is read again here, so it must not change between the switch and this
            // check.
            if (_proxy.GetCurrentQuestionType() == AnswerQuestionType.听音辫字判断)
            {
                _currentQuestionWidget = AddWidget<OldWordReviewQuestionJudgeWidget>(CurrentQuestObj.transform);
            }
            else
            {
                _currentQuestionWidget = AddWidget<OldWordReviewQuestionbaseWidget>(CurrentQuestObj.transform);
            }

            // For the judge type, this builds the options, binds the speaker tap and shows the
            // widget.
            _currentQuestionWidget.InitData(_proxy.GetCurrentWordData());
            BG.SetActive(true);
        }
      
        public override void HideQuest()
        {
            base.HideQuest();
            // Hiding the question also hides the shared background that ShowQuest turned on.
            BG.SetActive(false);
        }
        public override void PlayTitleAudio()
        {
            base.PlayTitleAudio();
            // The returned UniTask is not awaited, so this method returns without waiting for the
            // voice.
            _currentQuestionWidget?.WaitPlayTitleVoice();
        }
        public override void StopPlayTitleVoice()
        {
            base.StopPlayTitleVoice();
            // Stop is passed on the same way; both forwards do nothing while no question widget
            // exists.
            _currentQuestionWidget?.StopPlayTitleVoice();

        }
        /// <summary>
        /// 背景
        /// </summary>
        public GameObject BG { get; private set; }
        /// <summary>
         /// Ting_yin_tian_ci_pan_duan_ti
         /// </summary>
        public GameObject Ting_yin_tian_ci_pan_duan_ti { get; private set; }

        public Image Ting_yin_tian_ci_pan_duan_ti_Image { get; private set; }
        /// <summary>
        /// Kan_tu_shi_zi
        /// </summary>
        public GameObject Kan_tu_shi_zi { get; private set; }

        public Image Kan_tu_shi_zi_Image { get; private set; }
        /// <summary>
        /// Kan_tu_tian_ci
        /// </summary>
        public GameObject Kan_tu_tian_ci { get; private set; }

        public Image Kan_tu_tian_ci_Image { get; private set; }
        /// <summary>
        /// Ting_yin_tian_ci
        /// </summary>
        public GameObject Ting_yin_tian_ci { get; private set; }

        public Image Ting_yin_tian_ci_Image { get; private set; }
        /// <summary>
        /// Ting_yin_bian_zi
        /// </summary>
        public GameObject Ting_yin_bian_zi { get; private set; }

        public Image Ting_yin_bian_zi_Image { get; private set; }
        public QuestionPaneCarWidget(Transform transform) : base(transform)
        {
        }

        protected QuestionPaneCarWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each lookup is a path under this transform. The GetComponent<Image> call after each
            // find needs that object to exist.
            BG = BaseView.FindObject("bg", transform);
            Ting_yin_tian_ci_pan_duan_ti = BaseView.FindObject("听音填词判断题", transform);
            Ting_yin_tian_ci_pan_duan_ti_Image = Ting_yin_tian_ci_pan_duan_ti.GetComponent<Image>();
            Kan_tu_shi_zi = BaseView.FindObject("看图识字", transform);
            Kan_tu_shi_zi_Image = Kan_tu_shi_zi.GetComponent<Image>();
            Kan_tu_tian_ci = BaseView.FindObject("看图填词", transform);
            Kan_tu_tian_ci_Image = Kan_tu_tian_ci.GetComponent<Image>();
            Ting_yin_tian_ci = BaseView.FindObject("听音填词", transform);
            Ting_yin_tian_ci_Image = Ting_yin_tian_ci.GetComponent<Image>();
            Ting_yin_bian_zi = BaseView.FindObject("听音辨字", transform);
            Ting_yin_bian_zi_Image = Ting_yin_bian_zi.GetComponent<Image>();

        }
    }
}
