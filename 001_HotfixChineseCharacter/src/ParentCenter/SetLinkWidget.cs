/*
 * Edits four learning link flags in luc (LearningHasRecognize, LearningHasRead, LearningHasWrite
 * and LearningHasReview) through four check boxes and one master switch. The master switch shows
 * on when any flag is on. Changing it sets all four flags to its value, redraws every widget and
 * saves. A single check box sets its own flag, updates only the master switch and saves. Changes
 * that touch the read flag also record, through KeyProxy, that read linking has been set.
 */
using TMPro;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class SetLinkWidget : SetItemBaseWidget
    {
        public GameObject AllSwitch { get; private set; }
        public GameObject RecognizeObj { get; private set; }
        public GameObject ReadObj { get; private set; }
        public GameObject WriteObj { get; private set; }
        public GameObject ReviewObj { get; private set; }

        private SwitchButtonWidget _allButton;
        private CheckBoxWidget _recognizeButton;
        private CheckBoxWidget _readButton;
        private CheckBoxWidget _writeButton;
        private CheckBoxWidget _reviewButton;

        protected SetLinkWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            AllSwitch = BaseView.FindObject("开关按钮/全部开启/SwitchButton", transform);
            RecognizeObj = BaseView.FindObject("开关按钮/认", transform);
            ReadObj = BaseView.FindObject("开关按钮/读", transform);
            WriteObj = BaseView.FindObject("开关按钮/写", transform);
            ReviewObj = BaseView.FindObject("开关按钮/旧字复习", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // On TV the master switch is hidden but is still wrapped and initialised below, so
            // _allButton is never null for the Reset calls.
            if (ChineseCharacterUtility.IsTV())
            {
                AllSwitch.SetActive(false);
            }

            _allButton = AddWidget<SwitchButtonWidget>(AllSwitch.transform);
            _allButton.Init(IsAllOpen(), toggleColor: true, showTag: true, OnClickAllButton);

            _recognizeButton = AddWidget<CheckBoxWidget>(RecognizeObj.transform);
            _recognizeButton.Init(luc.LearningHasRecognize, isLogin: true, isVip: true, OnClickRecognizeButton);

            _readButton = AddWidget<CheckBoxWidget>(ReadObj.transform);
            _readButton.Init(luc.LearningHasRead, isLogin: true, isVip: true, OnClickReadButton);

            _writeButton = AddWidget<CheckBoxWidget>(WriteObj.transform);
            _writeButton.Init(luc.LearningHasWrite, isLogin: true, isVip: true, OnClickWriteButton);

            _reviewButton = AddWidget<CheckBoxWidget>(ReviewObj.transform);
            _reviewButton.Init(luc.LearningHasReview, isLogin: true, isVip: true, OnClickReviewButton);
        }

        private bool IsAllOpen()
        {
            // Example: with only write on this returns true, so the master switch reads on; with
            // all four off it returns false.
            if (luc.LearningHasRecognize || luc.LearningHasRead || luc.LearningHasWrite || luc.LearningHasReview)
            {
                return true;
            }

            return false;
        }

        private void OnClickAllButton(bool isOpen)
        {
            // Recorded when read was on before or is being turned on; only the off-staying-off
            // case skips it.
            if (luc.LearningHasRead | isOpen) CheckHasSetRead();
            luc.LearningHasRead = isOpen;
            luc.LearningHasWrite = isOpen;
            luc.LearningHasReview = isOpen;
            luc.LearningHasRecognize = isOpen;
            // Refresh redraws all four boxes and the master switch from the new luc values.
            Refresh();
            SaveConfig();
        }

        private void OnClickRecognizeButton(bool isOpen)
        {
            luc.LearningHasRecognize = isOpen;
            // Only the master switch needs redrawing, since the box already shows the user's
            // change.
            ChangeAllButton();
            SaveConfig();
        }

        private void OnClickReadButton(bool isOpen)
        {
            luc.LearningHasRead = isOpen;
            ChangeAllButton();
            SaveConfig();
            // Runs for both on and off, after the save.
            CheckHasSetRead();
        }

        private void OnClickWriteButton(bool isOpen)
        {
            luc.LearningHasWrite = isOpen;
            ChangeAllButton();
            SaveConfig();
        }

        private void OnClickReviewButton(bool isOpen)
        {
            luc.LearningHasReview = isOpen;
            ChangeAllButton();
            SaveConfig();
        }

        protected override void Refresh()
        {
            base.Refresh();
            RefreshItem();
        }

        private void RefreshItem()
        {
            _allButton.Reset(IsAllOpen());
            _readButton.Reset(luc.LearningHasRead);
            _writeButton.Reset(luc.LearningHasWrite);
            _reviewButton.Reset(luc.LearningHasReview);
            _recognizeButton.Reset(luc.LearningHasRecognize);
        }

        private void ChangeAllButton()
        {
            _allButton.Reset(IsAllOpen());
        }

        /// <summary>
        /// 在需要任意同步的状态下保存该次状态同步是否已设定过跟读联动
        /// </summary>
        private void CheckHasSetRead()
        {
            _gameProxy.KeyProxy.SaveHasSetRead();
        }
    }
}
