/*
 * Wires the study window's three panels and its type buttons, and exposes Auto methods that a
 * guided flow can call instead of player input. The panels are found under named child objects,
 * and each child of the Toggle object becomes a type button routed to OnTypeButtonClick.
 * AutoPlayWordGroupVoice maps a StudyStep to the matching play button on the recognition panel;
 * any other step does nothing. The two button methods switch the window to the writing or exercise
 * type as if the player had clicked.
 */
using static Hotfix.AppCore;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using UnityEngine.Video;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.StudyWindow
{
	public class StStudyWindow: StudyWindowWidget
    {
        protected StStudyWindow(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Runs before any panel is created, and base.Initialize is never called here, so all
            // setup for this window happens in this method.
            InitProxy();
            Transform trans = BaseView.FindObject("认识汉字Panel", transform).transform;
            _realizePanel = AddWidget<StStudyWindowRealizePanelWidget>(trans);
            trans = BaseView.FindObject("写写汉字Panel", transform).transform;
            _writePanel = AddWidget<StStudyWindowWritePanelWidget>(trans);
            trans = BaseView.FindObject("巩固练习Panel", transform).transform;
            _exercisePanel = AddWidget<StStudyWindowExercisePanelWidget>(trans);
            trans = BaseView.FindObject("Toggle", transform).transform;
            // One type button per child, each sending clicks to the same handler.
            _typeButtons = new StudyWindowTypeButtonWidget[trans.childCount];
            for (int i = 0; i < trans.childCount; i++)
            {
                _typeButtons[i] = AddWidget<StudyWindowTypeButtonWidget>(trans.GetChild(i));
                _typeButtons[i].SetClickCallback(OnTypeButtonClick);
            }
            _closeButton.onClick.AddListener(OnClickCloseButton);
        }

        public void AutoPlayWordAnimation()
        {
            ((StStudyWindowRealizePanelWidget)_realizePanel).OnClickPlayButton();
        }

        public void AutoPlayWordGroupVoice(StudyStep step)
        {
            // Only the sentence and the two term steps trigger playback; other steps are ignored.
            if (step == StudyStep.句子)
            {
                ((StStudyWindowRealizePanelWidget)_realizePanel).OnClickSentencePlayButton();
            }
            else if (step == StudyStep.词1)
            {
                ((StStudyWindowRealizePanelWidget)_realizePanel).OnClickTerm1Button();
            }
            else if (step == StudyStep.词2)
            {
                ((StStudyWindowRealizePanelWidget)_realizePanel).OnClickTerm2Button();
            }
        }

        public void AutoClickWriteTypeBuutton()
        {
            OnTypeButtonClick(StudyType.写写汉字);
        }

        public void AutoClickExerciseTypeBuutton()
        {
            OnTypeButtonClick(StudyType.巩固练习);
        }
    }
}
