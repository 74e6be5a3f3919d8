/*
 * Drives the skip-word table window. It registers a scene-scoped SkipTableProxy and builds the
 * full table, the skipped table and two menu-type widgets from the view's hierarchy. It then
 * reacts to button clicks, input edits and notifications. OnShowed reads the entry module and an
 * optional target word from the view data, and reloads the proxy's words when the chosen baby or
 * the table changed. It also starts a per-frame loop that keeps the skipped-word count labels
 * current and ticks both tables. CloseTable stops that loop, hides the window, reports whether the
 * table changed and broadcasts CLOSE_TABLE; the proxy's CanClick gates the interactive handlers.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Download;
using ILRuntime.Redstone;
using Hotfix.Table;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static Hotfix.Table.Finder;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class UI_Frm_SkipTablePageMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_SkipTablePageMediator";
        readonly UI_Frm_SkipTablePageView _view;
        SkipTableWidget _table;
        SelectedTableWidget _selectedTable;
        SkipTableTypeButtonWidget[] _typeButtons;
        BackButtonWidget _backButton;
        /// <summary>
        /// Module the window was opened from, read from view data[0] on each show; it defaults to
        /// 识字表 and is sent along with CLOSE_TABLE.
        /// </summary>
        SharjahEventProxy.ModuleType _enterModule = SharjahEventProxy.ModuleType.识字表;

        SkipTableProxy _skipTableProxy;
        SharjahEventProxy _sharjahProxy;

        /// <summary>
        /// Baby whose words the proxy currently holds; 0 means none loaded yet, so the first show
        /// always calls SetWord.
        /// </summary>
        int _babyId;
        /// <summary>
        /// True between a completed OnShowed and CloseTable; it stops a repeated show from
        /// re-initialising, and it turns OnUpdate and the back button into no-ops while hidden.
        /// </summary>
        bool _isShow;
        /// <summary>
        /// Last skipped-word count written to the labels, so OnUpdate rewrites the text only when
        /// the count differs.
        /// </summary>
        int _sum;
        bool _isShort;
        Vector3 _tempPos;

        /// <summary>
        /// Currently selected menu type; OnClickTypeButton ignores a click on the type that is
        /// already selected.
        /// </summary>
        WordType _wordType;
        /// <summary>
        /// Word widget found by the last search; set by OPEN_SEARCH_MASK and cleared once
        /// SearchWord_Button forwards a click to it.
        /// </summary>
        SkipTableWordWidget _searchWord;

        /// <summary>
        /// Most recent word asked to play; a clip that finishes loading after a newer request is
        /// dropped because its name no longer contains this word.
        /// </summary>
        string _playWord;

        /// <summary>
        /// Frame-loop registration created in OnShowed; while it is non-null, OnUpdate runs every
        /// frame.
        /// </summary>
        ITimeHandler _updateTimeHnadler;

        #region 系统方法
        public UI_Frm_SkipTablePageMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_SkipTablePageView;
        }

        public override void OnInitData()
        {
            // A new SkipTableProxy is registered for the scene here and removed again in
            // OnRemoved, so its lifetime matches this mediator's.
            AppCore.Facade.RegisterSceneProxy(new SkipTableProxy());
            _skipTableProxy = AppCore.Facade.GetProxy<SkipTableProxy>(SkipTableProxy.NAME);
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);

            _skipTableProxy.CheckPronunciationSeg();
        }

        public override void OnInitWidget()
        {
            var item = _view.transform.Find("表格/全部内容");
            _table = AddWidget<SkipTableWidget>(item);
            item = _view.transform.Find("表格/已跳过内容");
            _selectedTable = AddWidget<SelectedTableWidget>(item);

            // Index 0 holds the 全部 button and index 1 the 已跳过 button; SelectMenuButton matches
            // them by their wordType, not by index.
            _typeButtons = new SkipTableTypeButtonWidget[2];
            item = _view.transform.Find("表格/菜单/全部");
            _typeButtons[0] = AddWidget<SkipTableTypeButtonWidget>(item);
            _typeButtons[0].Init(WordType.全部, OnClickTypeButton);
            item = _view.transform.Find("表格/菜单/已跳过");
            _typeButtons[1] = AddWidget<SkipTableTypeButtonWidget>(item);
            _typeButtons[1].Init(WordType.已跳过, OnClickTypeButton);
        }

        protected override void OnRegistered()
        {
            // Not awaited: the back button prefab loads in the background while the rest of
            // registration continues.
            LoadCloseButton();

            // A limit of 0 lets TextMeshPro accept any length; SearchBar later cuts the text down
            // to its first character.
            _view.Search_InputField.characterLimit = 0;

            // Init must run before the loop so the items and their word widgets exist. Each word
            // widget is then subscribed to the selected table's delete delegate, so removing a
            // word there notifies every widget in the full table.
            _table.Init();
            for (int i = 0; i < _table.items.Count; i++)
            {
                for (int j = 0; j < _table.items[i].words.Length; j++)
                {
                    _selectedTable.onDelWordDelegate += _table.items[i].words[j].OnDelWord;
                }
            }

            // Reading fontMaterial gives this text its own material instance in TextMeshPro, so
            // the white outline and dilation apply to Skip_Sum_Text2 only.
            _view.Skip_Sum_Text2.fontMaterial.SetColor(TMPro.ShaderUtilities.ID_OutlineColor, Color.white);
            _view.Skip_Sum_Text2.fontMaterial.SetFloat(TMPro.ShaderUtilities.ID_OutlineWidth,0.4f);
            _view.Skip_Sum_Text2.fontMaterial.SetFloat(TMPro.ShaderUtilities.ID_FaceDilate,0.5f);

            _view.Search_Button.onClick.AddListener(OnClickSearchButton);
            _view.Search_InputField.onEndEdit.AddListener(OnInputEndEdit);
            _view.SearchMask_Button.onClick.AddListener(OnClickSearchMaskButton);
            _view.SearchWord_Button.onClick.AddListener(OnClickSearchWordButton);
            _view.Refresh_Button.onClick.AddListener(OnClickRefreshButton);
        }

        protected override void OnRemoved()
        {
            _view.Search_Button.onClick.RemoveAllListeners();
            _view.Search_InputField.onEndEdit.RemoveAllListeners();
            _view.SearchMask_Button.onClick.RemoveAllListeners();
            _view.SearchWord_Button.onClick.RemoveAllListeners();
            _view.Refresh_Button.onClick.RemoveAllListeners();

            // Stops the frame loop when the window is torn down without passing through
            // CloseTable.
            if (_updateTimeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }

            AppCore.Facade.RemoveProxy(SkipTableProxy.NAME);

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override List<string> ListenNotices()
        {
            List<string> cmds = new List<string>();
            cmds.Add(AppCmd.UPDATE_ACCOUNT_INFO);
            cmds.Add(SkipTableCmds.OPEN_SEARCH_MASK);
            cmds.Add(SkipTableCmds.REFRESH_TABLE);
            cmds.Add(SkipTableCmds.EXIT_TABLE);
            cmds.Add(SkipTableCmds.CLOSE_STAGE);
            cmds.Add(SkipTableCmds.PLAY_WORD);
            cmds.Add(SkipTableCmds.SLIDABLE_WORD);
            cmds.Add(SkipTableCmds.CLOSE_SLIDABLE);
            return cmds;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case AppCmd.UPDATE_ACCOUNT_INFO:
                    var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                    _skipTableProxy.isVip = gameProxy.IsVip();
                    break;
                case SkipTableCmds.OPEN_SEARCH_MASK:
                    _searchWord = (SkipTableWordWidget)args[0];
                    _view.SearchWord_Button.transform.position = _searchWord.transform.position;
                    if (!_view.SearchMask_Button.gameObject.activeSelf)
                    {
                        _view.SearchMask_Button.gameObject.SetActive(true);
                    }

                    break;
                case SkipTableCmds.REFRESH_TABLE:
                    _table.OnRefreshTable();
                    break;
                case SkipTableCmds.EXIT_TABLE:
                    CloseTable();
                    break;
                case SkipTableCmds.CLOSE_STAGE:
                    {
                        // args[0] says whether the stage was saved; when it is false nothing on
                        // screen is refreshed.
                        bool isSave = (bool)args[0];
                        if (!isSave) break;
                        OnCloseStage();
                        break;
                    }
                case SkipTableCmds.PLAY_WORD:
                    {
                        var word = (string)args[0];
                        PlayWord(word);
                        break;
                    }
                case SkipTableCmds.SLIDABLE_WORD:
                    _table.OnSlidableWord();
                    break;
                case SkipTableCmds.CLOSE_SLIDABLE:
                    _table.OnCloseSlidable();
                    break;
            }
        }

        public override void OnShowed()
        {
            // data[0] is always cast to the module type, so the view must be opened with at least
            // one argument; data[1], when present, names the word to scroll to.
            _enterModule = (SharjahEventProxy.ModuleType)_view.data[0];
            _skipTableProxy.isParentCenter = _enterModule == SharjahEventProxy.ModuleType.家长中心;

            string enterWord = null;
            if (_view.data.Length > 1)
            {
                Log.Info("指定进入跳字表：" + _view.data[1], Color.red);
                enterWord = _view.data[1].ToString();
            }

            // The waiting UI is closed before the _isShow guard, so it is dismissed even when a
            // repeated show returns early.
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            if (_isShow) return;
            _isShow = true;

            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _skipTableProxy.isVip = gameProxy.IsVip();
            // Words are reloaded when no baby was loaded yet, when the chosen baby differs from
            // the last one, or when the previous visit changed the table. The flag is then cleared
            // so it records only changes made during this visit.
            if (_babyId == 0 || gameProxy.ChooseBabyId != _babyId)
            {
                _skipTableProxy.SetWord();
                _babyId = gameProxy.ChooseBabyId;
            }
            else if (_skipTableProxy.hasChangeTable)
            {
                _skipTableProxy.SetWord();
            }

            _skipTableProxy.hasChangeTable = false;

            // Each show starts on the 全部 view with its original layout, whatever type was selected
            // when the window last closed.
            _view.Green.SetActive(_enterModule == SharjahEventProxy.ModuleType.家长中心);
            SelectMenuButton(WordType.全部);
            _wordType = WordType.全部;
            ShowTable(true);

            // Labels are set right away because OnUpdate only rewrites them when the count differs
            // from _sum.
            _view.Skip_Sum_Text1.text = $"({_skipTableProxy.SkipWordList.Count})";
            _view.Skip_Sum_Text2.text = $"({_skipTableProxy.SkipWordList.Count})";

            if (!string.IsNullOrEmpty(enterWord))
            {
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, _table.SearchByWord(enterWord));
            }
            else
            {
                // Without a target word, the table scrolls to the first word of the current
                // lesson, clamped into 1..maxLesson: with maxLesson 30, a stored lesson 45 becomes
                // 30 and a stored 0 becomes 1.
                int curLessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId;
                int validMaxLesson = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
                if (validMaxLesson < curLessonId) curLessonId = validMaxLesson;
                else if (curLessonId <= 0) curLessonId = 1;

                var defaultWord = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME)
                    .GetLesson(curLessonId).Words[0];
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, _table.SearchByWord(defaultWord));
            }

            // Guarded so that repeated shows never add a second frame loop.
            if (_updateTimeHnadler == null)
            {
                _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
            }

            // If the back button finished loading before this show, it is adapted to the safe area
            // again here; LoadCloseButton covers the case where it loads later.
            if (_backButton != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
            
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// OnShowed passes isOriginal as true and a menu switch passes false. The refresh button
        /// and tip are visible only on this view and are hidden again by ShowSelectedTable.
        /// </summary>
        void ShowTable(bool isOriginal)
        {
            _table.Show(isOriginal);
            _selectedTable.Hide();
            _view.Refresh_Button.gameObject.SetActive(true);
            _view.Tip.SetActive(true);
        }

        void ShowSelectedTable()
        {
            _table.Hide();
            _selectedTable.Show();
            _view.Refresh_Button.gameObject.SetActive(false);
            _view.Tip.SetActive(false);
        }

        void OnUpdate(float t)
        {
            // The count check caches the last value in _sum, so the label text is rewritten only
            // on frames where the skip list size changed.
            if (!_isShow) return;
            if (_skipTableProxy.SkipWordList.Count != _sum)
            {
                _sum = _skipTableProxy.SkipWordList.Count;
                _view.Skip_Sum_Text1.text = $"({_sum})";
                _view.Skip_Sum_Text2.text = $"({_sum})";
            }

            _table.OnUpdate();
            _selectedTable.OnUpdate();
        }

        void OnClickSearchButton()
        {
            SearchBar();
        }
        void OnInputEndEdit(string str)
        {
            // An edit that ends with an empty field is ignored, as SearchBar would reject it
            // anyway.
            if(str == string.Empty) return;
            SearchBar();
        }

        async void LoadCloseButton()
        {
            var result = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token);

            // The mediator may have been destroyed while the prefab was loading; continuing would
            // instantiate under a view that is gone.
            if (Destroyed) { return; }

            if (result!= null)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(result.Result, _view.transform);
                _backButton = AddWidget<BackButtonWidget>(gameObject.transform);
                if (ChineseCharacterUtility.IsTV())
                {
                    _backButton.BindTVButton();
                }
                
                _backButton.SetClickCallBack(OnClickBackButton);
                SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
                // Moves the search mask after the new back button in sibling order so it is drawn
                // on top of it.
                _view.SearchMask_Button.transform.SetAsLastSibling();
            }

        }

        async void Adapt()
        {
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token);
            var panel = _view.Safe_Point.parent.GetComponent<RectTransform>();
            var self = _view.transform.GetComponent<RectTransform>();

            if (panel.rect.width < self.rect.width - 10)
            {
                _isShort = true;
                if (_view.Table.position.x < _view.Safe_Point.position.x)
                {
                    _view.Table.position = new Vector3(_view.Safe_Point.position.x, _view.Table.position.y, _view.Table.position.z);
                }
                _tempPos = _view.Safe_Point.position;
            }
            else
            {
                _isShort = false;
            }
        }

        void OnClickSearchMaskButton()
        {
            _view.Search_InputField.text = string.Empty;
            _table.CloseSearchEffect();
            _view.SearchMask_Button.gameObject.SetActive(false);
        }

        void OnClickSearchWordButton()
        {
            // Null when no search result is pending, for example after a second tap. The word's
            // own click handling runs first, then the search state is reset.
            if (_searchWord == null) return;
            _searchWord.OnClickCallBack();
            _searchWord = null;
            OnClickSearchMaskButton();
        }

        void OnClickRefreshButton()
        {
            if (!_skipTableProxy.CanClick())
            {
                return;
            }

            // Non-VIP users get the VIP window instead. VIP users get a confirmation tip tied to
            // REFRESH_TABLE, which this mediator handles by refreshing the table.
            if (!_skipTableProxy.isVip)
            {
                AppCore.Facade.SendNotification(AppCmd.OPEN_VIP_WINDOW, MemberSource.识字表_跳字);
                return;
            }

            AppCore.Facade.SendNotification(AppCmd.SHOW_MESSAGE_TIP, SkipTableCmds.REFRESH_TABLE,
                "将取消所有已跳过的字，是否确认刷新？");
        }

        void OnClickBackButton()
        {
            if (!_isShow) return;
            if (!_skipTableProxy.CanClick())
            {
                return;
            }

            // Non-VIP users, and VIP users who are not logged in, have their skip list reset and
            // the table closed. A logged-in VIP with changes sees the confirm window; otherwise
            // the table just closes.
            if (_skipTableProxy.isVip)
            {
                var game = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
                if (!game.IsLoginBaby())
                {
                    SendNotification(AppCmd.SHOW_TOAST,"未登录，无法使用该功能");
                    _skipTableProxy.ResetSkipWordList();
                    CloseTable();
                    return;
                }
                
                if (_skipTableProxy.IsChangeSkipTable())
                {
                    AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndSkipConfirmWindow);
                }
                else
                {
                    CloseTable();
                }
            }
            else
            {
                _skipTableProxy.ResetSkipWordList();
                CloseTable();
            }
        }
        
        /// <summary>
        /// Routes the escape key to the same checks as the back button and always returns true.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackButton();
            return true;
        }

        /// <summary>
        /// A click is ignored before the buttons exist, when the type is already selected, or when
        /// the proxy refuses clicks.
        /// </summary>
        void OnClickTypeButton(WordType wordType)
        {
            if (_typeButtons == null)
            {
                return;
            }

            if (_wordType == wordType)
            {
                return;
            }

            if (!_skipTableProxy.CanClick())
            {
                return;
            }

            SelectMenuButton(wordType);
            _wordType = wordType;
            if (_wordType == WordType.已跳过)
            {
                ShowSelectedTable();
            }
            else
            {
                ShowTable(false);
            }
        }

        void OnCloseStage()
        {
            // After a saved stage, the active view is refreshed: the full table through its own
            // handler, the skipped view by showing it again.
            if (_wordType == WordType.全部)
            {
                _table.OnCloseStage();
            }
            else
            {
                _selectedTable.Show();
            }
        }

        void CloseTable()
        {
            // _isShow is cleared first so OnUpdate and the back button stop acting. hasChangeTable
            // still records whether this visit edited the table and is passed with CLOSE_TABLE
            // below.
            _isShow = false;
            _skipTableProxy.IsSlidableChoice = false;
            if (_updateTimeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
                _updateTimeHnadler = null;
            }

            AppCore.UI.Hide(Hotfix.ChineseCharacter.Main.UIs.FrmSkipTablePage);
            // 设置 is reported if this visit changed the table; otherwise 未设置 is reported.
            _sharjahProxy.SendSkipChinese(_skipTableProxy.hasChangeTable
                ? SharjahEventProxy.SkipChineseSelectMethod.设置
                : SharjahEventProxy.SkipChineseSelectMethod.未设置);

            SendNotification(SkipTableCmds.CLOSE_TABLE, _skipTableProxy.hasChangeTable, _enterModule);
            // Undoes the escape registration made in OnShowed; OnRemoved does the same when the
            // mediator is removed.
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        void SelectMenuButton(WordType wordType)
        {
            // The button whose wordType matches is selected and every other one unselected.
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                if (_typeButtons[i].wordType == wordType)
                {
                    _typeButtons[i].Select();
                }
                else
                {
                    _typeButtons[i].Unselect();
                }
            }
        }
        
        void SearchBar()
        {
            if (_view.Search_InputField.text == string.Empty)
            {
                return;
            }

            // Only the first UTF-16 character is kept and written back, so typing several
            // characters searches for the first one.
            string word = _view.Search_InputField.text.Substring(0, 1);
            _view.Search_InputField.text = word;
            _view.SearchMask_Button.gameObject.SetActive(true);

            // The pattern accepts characters in the CJK Unified Ideographs range U+4E00..U+9FA5;
            // anything else clears the field and shows a toast, with the mask already shown.
            if (!Regex.IsMatch(word.ToString(), "[\u4E00-\u9FA5]+$"))
            {
                _view.Search_InputField.text = string.Empty;
                SendNotification(AppCmd.SHOW_TOAST, AppCore.GetText("100010"));
                return;
            }

            // A character that is not in the WordLibrary table shows a different toast and stays
            // in the field.
            if (Get<WordLibrary>(word) == null)
            {
                SendNotification(AppCmd.SHOW_TOAST, AppCore.GetText("100001"));
                return;
            }

            // Switches to the 全部 view first, which does nothing if it is already selected, so the
            // search runs on the visible full table.
            OnClickTypeButton(WordType.全部);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, _table.SearchByWord(word, true));
        }

        async void PlayWord(string word)
        {
            _playWord = word;
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            SegmentDownloadProxy segmentDownloadProxy =
                AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            // Audio is loaded and played only when the word's segment needs no update; otherwise
            // nothing plays.
            if (!segmentDownloadProxy.CheckNeedUpdateSegment(
                    segmentProxy.GetTargetWordSegmentName(word), false))
            {
                AudioClip audioClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME)
                    .LoadWordAudio(word);
                if (Destroyed)
                {
                    return;
                }

                // Drops a clip whose load was overtaken by a newer PlayWord call, because
                // _playWord then names the newer word.
                if (audioClip.name.Contains(_playWord))
                {
                    CharacterVoice.Play(audioClip.name, audioClip);
                }
            }
        }
        #endregion
    }
}
