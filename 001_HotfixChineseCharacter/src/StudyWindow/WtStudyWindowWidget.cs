/*
 * Builds the study window from three Wt panel subclasses, the download panel and one type button
 * for each child of "Toggle". It ties tab changes to the download state and to the
 * SharjahEventProxy reports. Tab switching is ignored until downloadPanel.isDownload is true.
 * After a switch, the tab that was left reports its progress and is reset, and an enter event is
 * sent for the new tab. RefreshPanel passes the current word on to the download panel, and
 * RefershWord sends an enter event for the current tab each time it runs.
 */
using Babybus;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class WtStudyWindowWidget : StudyWindowWidget
    {
        public WtStudyWindowDownloadPanelWidget downloadPanel;
        
        private SharjahEventProxy _sharjahProxy;
        
        protected WtStudyWindowWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            InitProxy();

            Transform trans = BaseView.FindObject("认识汉字Panel", transform).transform;
            // The casts in SendSharjaOver and ResetSharja depend on these fields holding the Wt
            // subclasses created here.
            _realizePanel = AddWidget<WtStudyWindowRealizePanelWidget>(trans);

            trans = BaseView.FindObject("写写汉字Panel", transform).transform;
            _writePanel = AddWidget<WtStudyWindowWritePanelWidget>(trans);

            trans = BaseView.FindObject("巩固练习Panel", transform).transform;
            _exercisePanel = AddWidget<WtStudyWindowExercisePanelWidget>(trans);

            trans = BaseView.FindObject("下载页面", transform).transform;
            downloadPanel = AddWidget<WtStudyWindowDownloadPanelWidget>(trans);

            trans = BaseView.FindObject("Toggle", transform).transform;
            // Creates one button for each child of the "Toggle" object, and each one is routed to
            // OnTypeButtonClick.
            _typeButtons = new StudyWindowTypeButtonWidget[trans.childCount];
            for (int i = 0; i < trans.childCount; i++)
            {
                _typeButtons[i] = AddWidget<StudyWindowTypeButtonWidget>(trans.GetChild(i));
                _typeButtons[i].SetClickCallback(OnTypeButtonClick);
            }

            _closeButton.onClick.AddListener(OnClickCloseButton);
            
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void RefershWord(string word)
        {
            // Choosing the word that is already shown resumes its download before the base refresh
            // runs.
            if (currentWord != null && currentWord == word)
            {
                // 点击当前汉字，继续下载
                downloadPanel.ContinueDownload();
            }
            
            base.RefershWord(word);
            
            _sharjahProxy.SendChinesetableChineseEnter(currentStudyType);
        }

        protected override void RefreshPanel()
        {
            base.RefreshPanel();
            
            // Passes currentWord to the download panel, which clears isDownload and checks the
            // word's segment again.
            downloadPanel.RefreshPanel(currentWord);
        }

        public void OnEnterCourse()
        {
            // On the realize tab its current step stops; on the exercise tab its guide closes.
            if (currentStudyType == StudyType.认识汉字)
            {
                _realizePanel.StopStep();
            }
            else if (currentStudyType == StudyType.巩固练习)
            {
                _exercisePanel.CloseGuide();
            }

            // The window is hidden for every tab except StudyType.写写汉字.
            if (currentStudyType != StudyType.写写汉字)
            {
                gameObject.SetActive(false);
            }
        }

        # region 切换

        protected override void OnTypeButtonClick(StudyType type)
        {
            // While the word's segment still needs downloading, the tab buttons do nothing.
            if (!downloadPanel.isDownload)
            {
                return;
            }
            
            StudyType previousType = currentStudyType;
            base.OnTypeButtonClick(type);

            // When _typeButtons is null after the base switch, no report or enter event is sent.
            if (_typeButtons == null)
            {
                return;
            }

            // The tab is captured before the base switch, so this reports "over" for the tab
            // being left and resets it.
            SendSharjaOver(previousType);
            ResetSharja(previousType);
            _sharjahProxy.SendChinesetableChineseEnter(currentStudyType);
        }
        #endregion

        #region 上报

        /// <summary>
        /// Dispatches to the panel for studyType, and a type with no matching panel is ignored.
        /// Each panel's own hasSendSharja flag stops repeated calls from reporting twice.
        /// </summary>
        public void SendSharjaOver(StudyType studyType)
        {
            if (studyType == StudyType.认识汉字)
            {
                ((WtStudyWindowRealizePanelWidget)_realizePanel).SendSharjaOver();
            }
            else if (studyType == StudyType.写写汉字)
            {
                ((WtStudyWindowWritePanelWidget)_writePanel).SendSharjaOver();
            }
            else if (studyType == StudyType.巩固练习)
            {
                ((WtStudyWindowExercisePanelWidget)_exercisePanel).SendSharjaOver();
            }
        }

        /// <summary>
        /// Clears that panel's progress and flag so that it can report again.
        /// </summary>
        public void ResetSharja(StudyType studyType)
        {
            if (studyType == StudyType.认识汉字)
            {
                ((WtStudyWindowRealizePanelWidget)_realizePanel).ResetSharja();
            }
            else if (studyType == StudyType.写写汉字)
            {
                ((WtStudyWindowWritePanelWidget)_writePanel).ResetSharja();
            }
            else if (studyType == StudyType.巩固练习)
            {
                ((WtStudyWindowExercisePanelWidget)_exercisePanel).ResetSharja();
            }
        }
        #endregion
    }
}
