/*
 * Mediator for the confirm dialog about pending skip-table changes. OnShowed sets the title from
 * the proxy's pending lists. A delete-only change that empties the skip list gets a fixed message;
 * otherwise it works out the first lesson the learner would reach after skipping. Save sends the
 * add and delete lists when online and discards them when offline, and No Save discards them. Both
 * then hide the dialog and send the table exit notice, while Close only hides the dialog.
 */
using System;
using System.Collections.Generic;
using App.Main;
using UnityEngine.UI;
using UnityEngine;
using Hotfix.Table;
using UnityEngine.Events;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class UI_Wnd_SkipConfirmWindowMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_SkipConfirmWindowMediator";
        private readonly UI_Wnd_SkipConfirmWindowView _view;
        private SkipTableProxy _skipTableProxy;

        public UI_Wnd_SkipConfirmWindowMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_SkipConfirmWindowView;
        }
        
        public override void OnInitData()
        {
            _skipTableProxy = AppCore.Facade.GetProxy<SkipTableProxy>("SkipTableProxy");
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnShowed()
        {
            base.OnShowed();
            if (_skipTableProxy.addwords.Count == 0 && _skipTableProxy.deletewords.Count > 0 &&
                _skipTableProxy.SkipWordList.Count == 0)
            {
                _view.Title_Text.text = "保存后将删除这些跳字";
            }
            else {
                // Skipped words are grouped by their WordLibrary lesson. Only lessons at or after
                // the current lesson are kept.
                Dictionary<int, List<string>> words = new Dictionary<int, List<string>>();
                var proxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
                var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
                var comUtilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
                int playLesson = proxy.CurrentLessonId;
                string skipWord;
                int lesson;
                for (int i = 0; i < _skipTableProxy.SkipWordList.Count; ++i) {
                    skipWord = _skipTableProxy.SkipWordList[i];
                    lesson = Finder.Get<WordLibrary>(skipWord).Lesson;
                    if (lesson >= playLesson) {
                        if (words.ContainsKey(lesson))
                            words[lesson].Add(_skipTableProxy.SkipWordList[i]);
                        else
                            words[lesson] = new List<string> {_skipTableProxy.SkipWordList[i]};
                    }
                }

                List<int> keys = new List<int>(words.Keys);
                LessonConfig config;
                // The loop walks backwards so RemoveAt does not shift indices not yet visited. It
                // drops lessons where only some words are skipped, leaving only the fully skipped
                // lessons.
                for (int i = keys.Count - 1; i >= 0; --i)
                {
                    config = tableDataProxy.GetLesson(keys[i]);
                    if (words[keys[i]].Count != config.Words.Length)
                        keys.RemoveAt(i);
                }
                
                // Steps past a run of fully skipped lessons. Example: current lesson 12, with
                // lessons 12, 13 and 15 fully skipped, gives 14, because 14 breaks the run.
                while (keys.Contains(playLesson))
                {
                    ++playLesson;
                }
                
                // Past the last lesson, the title says all lessons are skipped; otherwise it names
                // the starting lesson.
                if (playLesson > AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson)
                {
                    _view.Title_Text.text = "保存后将跳过所有课程";
                }
                else
                {
                    _view.Title_Text.text = string.Format("保存后将从<color=#FE9B31>{0}</color>课开始学习", playLesson);
                }
            }

            // Escape is registered on each showing and unregistered in HideView and OnRemoved.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        protected override void OnRegistered() {
            _view.Save_Button.onClick.AddListener(OnClickSaveButton);
            _view.NoSave_Button.onClick.AddListener(OnClickNoSaveButton);
            _view.Close_Button.onClick.AddListener(OnClickCloseButton);
        }

        protected override void OnRemoved() {
            _view.Save_Button.onClick.RemoveAllListeners();
            _view.NoSave_Button.onClick.RemoveAllListeners();
            _view.Close_Button.onClick.RemoveAllListeners();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void OnClickSaveButton()
        {
            // Offline, a toast is shown and the pending list is reset instead of saved. Online,
            // the add and delete lists are sent and hasChangeTable is set. Either way the dialog
            // hides and the table exit notice is sent.
            if (AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy").CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification("appcmd_skip_show_toast", AppCore.GetText("500001"));
                _skipTableProxy.ResetSkipWordList();
            }
            else {
                SendNotification("nativeloginmanagercmds_send_skip_words", _skipTableProxy.addwords,
                    _skipTableProxy.deletewords);
                _skipTableProxy.hasChangeTable = true;
            }

            HideView();
            SendNotification("skiptablecmds_exit_table");
        }

        private void OnClickNoSaveButton() {
            _skipTableProxy.ResetSkipWordList();
            HideView();
            SendNotification("skiptablecmds_exit_table");
        }

        /// <summary>
        /// Only hides the dialog, leaving the pending changes and the table as they are.
        /// </summary>
        private void OnClickCloseButton() {
            HideView();
        }

        private void HideView() {
            AppCore.UI.Hide(UIs.WndSkipConfirmWindow);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        /// <summary>
        /// Escape acts like the close button.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickCloseButton();
            return true;
        }
    }
}
