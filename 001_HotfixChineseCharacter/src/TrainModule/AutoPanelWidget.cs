/*
 * Drives a word-picking panel: a scrollable grid of six-word rows that can be filtered by WordType
 * tab, searched for a single Chinese character, and used to select up to 14 words, either by
 * tapping or by holding and then dragging across words. A small, fixed pool of AutoWordLineWidget
 * rows is linked into a ring and recycled while scrolling, through a per-frame callback that
 * OnUpdate broadcasts. Selected words are kept in TrainAutoProxy.SelectedWords, which the tap,
 * drag, selected-panel and reset paths all change, followed each time by a SetSum refresh.
 * InitFinder must run before Initialize, because Initialize wires listeners to the objects found
 * there; SetDafaultState and ShowReady then lay out the grid for the current tab.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class AutoPanelWidget : BaseWidget
    {
        /// <summary>
        /// Broadcast signature used to tell every word widget that a word was removed from the
        /// selection.
        /// </summary>
        public delegate void OnDelWord(string word);
        /// <summary>
        /// Broadcast signature used each frame to let every row react to scrolling for the active
        /// tab.
        /// </summary>
        public delegate void OnScrollChange(WordType autoType);

        /// <summary>
        /// Height of one row in the grid, in content units; it is used both to place rows and to
        /// size the content.
        /// </summary>
        private readonly float _itemHeight = 190f;
        /// <summary>
        /// Lower bound for the content height, so that short lists still fill the viewport. It is
        /// also used to find the lowest scroll position.
        /// </summary>
        private readonly float _minHeigh = 620f;
        /// <summary>
        /// Vertical offset of the first row from the top of the content.
        /// </summary>
        private readonly float _itemPosBeginY = 7;
        /// <summary>
        /// Upper limit on the number of selected words. It also sets how many slots the
        /// selected-word panel creates.
        /// </summary>
        private readonly int _maxWordSum = 14;
        /// <summary>
        /// Row count that fits without scrolling; up to this many rows, scrolling stays off and
        /// searches stay at the top.
        /// </summary>
        private readonly int _maxShowLine = 3;

        private AutoTypeButtonWidget[] _typeButtons;
        private List<AutoWordLineWidget> _lines;
        private SelectedWordWidget[] _selectedWords;
        private TrainAutoProxy _autoProxy;
        private TrainModuleProxy _moduleProxy;

        /// <summary>
        /// Active tab; WordType.全部 uses the full word list, and the others use the proxy's filtered
        /// lists.
        /// </summary>
        private WordType _currentType;
        /// <summary>
        /// Realtime stamp of the last "selection full" toast, used to show it at most once every 2
        /// seconds.
        /// </summary>
        private float _showWordTip;
        private bool _isSelectedPanelScaling;
        /// <summary>
        /// True while a search is running; it blocks a second search and stops ShowReady from
        /// restoring the saved 全部 position.
        /// </summary>
        private bool _isInSearching;
        /// <summary>
        /// True when the row pool is being recycled on scroll, meaning there are more rows than
        /// line objects or a jump to a row was just laid out.
        /// </summary>
        private bool _isScrollChange = true;
        /// <summary>
        /// True while in drag-select mode after a long press; taps are ignored and scrolling is off
        /// until the pointer is released.
        /// </summary>
        private bool _isSlidableChoice;
        /// <summary>
        /// Word found by the last search, forwarded a click when the search overlay button is
        /// tapped.
        /// </summary>
        private AutoWordWidget _searchWord;
        private AnimationCurve _clickCurve;
        /// <summary>
        /// Realtime of the last accepted word tap, used for a 0.2 s debounce.
        /// </summary>
        private float _clickWordTime;
        /// <summary>
        /// Pending long-press timer. A non-null value means a press is waiting to turn into
        /// drag-select.
        /// </summary>
        private ITimeHandler _timeHnadler;
        private OnScrollChange _onScrollChangeCallBack;
        private OnDelWord _onDelWordDelegate;
        private System.Action _clickSureButton;

        /// <summary>
        /// OnValueChanged updates this value and _allWordTitleContentY while the 全部 tab scrolls, so
        /// returning to that tab restores the position.
        /// </summary>
        private string _allWordTitleDefaultWord; //全部界面标题的默认字
        private float _allWordTitleContentY; //全部界面标题的默认位置
        private int _currentRow;

        private RectTransform _content;
        private ScrollRect _contentScrollRect;
        private GameObject _emptyObj;
        private TMP_Text _emptyText;
        private Button _sureButton;
        private Button _openButton;
        private TMP_Text _sumText;
        private Button _searchButton;
        private TMP_InputField _searchInput;
        private GameObject _searchSelectEffect;
        private Button _searchMaskButton;
        private Button _searchWordButton;
        private GameObject _selectedPanelObj;
        private Button _selectedPanelButton;
        private Transform _selectedPanelContent;

        /// <summary>
        /// No setup happens here; widget lookup and wiring happen in the InitFinder and Initialize
        /// overrides.
        /// </summary>
        protected AutoPanelWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Resolves all child UI objects by hierarchy path under this widget's transform; every
        /// field used later depends on these lookups succeeding.
        /// </summary>
        protected override void InitFinder()
        {
            _content = BaseView.FindObject("表格/内容/Content", transform).GetComponent<RectTransform>();
            _contentScrollRect = BaseView.FindObject("表格/内容", transform).GetComponent<ScrollRect>();
            _sureButton = BaseView.FindObject("下一步", transform).GetComponent<Button>();
            _openButton = BaseView.FindObject("表格/展开Button", transform).GetComponent<Button>();
            _sumText = BaseView.FindObject("表格/字数", transform).GetComponent<TMP_Text>();
            _searchInput = BaseView.FindObject("表格/菜单/搜索栏", transform).GetComponent<TMP_InputField>();
            _searchButton = BaseView.FindObject("表格/菜单/搜索栏/Button", transform).GetComponent<Button>();
            _searchSelectEffect = BaseView.FindObject("表格/内容/选中效果", transform);
            _searchMaskButton = BaseView.FindObject("点击选中消(选汉字)", transform).GetComponent<Button>();
            _searchWordButton = BaseView.FindObject("点击选中消(选汉字)/字按钮", transform).GetComponent<Button>();
            _selectedPanelObj = BaseView.FindObject("表格/已选汉字", transform);
            _selectedPanelButton = _selectedPanelObj.GetComponent<Button>();
            _selectedPanelContent = BaseView.FindObject("表格/已选汉字/栏", transform).transform;
            _emptyObj = BaseView.FindObject("表格/内容/Empty", transform);
            _emptyText = BaseView.FindObject("表格/内容/Empty/Text", transform).GetComponent<TMP_Text>();
        }

        /// <summary>
        /// Gets the proxies and wires the scroll listener, tab buttons, row pool and buttons. A
        /// characterLimit of 0 leaves the input field unlimited; SearchBar later cuts the text to
        /// its first character.
        /// </summary>
        protected override void Initialize()
        {
            _autoProxy = AppCore.Facade.GetProxy<TrainAutoProxy>(nameof(TrainAutoProxy));
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(nameof(TrainModuleProxy));
            _contentScrollRect.onValueChanged.AddListener(OnValueChanged);
            InitTypeGroup();
            InitLine();
            _searchInput.characterLimit = 0;
            AddButtonListener();
        }
        /// <summary>
        /// Removes the button and input listeners added in AddButtonListener; it skips all of this
        /// if the GameObject is already gone.
        /// </summary>
        protected override void OnDispose()
        {
            if (gameObject == null) return;
            _sureButton.onClick.RemoveAllListeners();
            _searchButton.onClick.RemoveAllListeners();
            _searchInput.onEndEdit.RemoveAllListeners();
            _openButton.onClick.RemoveAllListeners();
            _selectedPanelButton.onClick.RemoveAllListeners();
            _searchMaskButton.onClick.RemoveAllListeners();
            _searchWordButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Only the 全部 tab is tracked. For example, after scrolling down, the content's y and the
        /// first word of the first pooled line are kept, so SetDefaultRow can later restore that
        /// exact offset instead of recomputing it.
        /// </summary>
        private void OnValueChanged(Vector2 value)
        {
            if (_currentType == WordType.全部)
            {
                _allWordTitleContentY = _content.anchoredPosition3D.y;
                _allWordTitleDefaultWord = _lines[0].words[0].word;
            }
        }

        /// <summary>
        /// 分类按钮群
        /// </summary>
        private void InitTypeGroup()
        {
            // Each child of the menu group becomes one tab button; clicks go through
            // OnTypeButtonClick.
            var groupGet = BaseView.FindObject("表格/菜单/Group", transform).transform;
            _typeButtons = new AutoTypeButtonWidget[groupGet.childCount];
            for (int i = 0; i < groupGet.childCount; i++)
            {
                _typeButtons[i] = AddWidget<AutoTypeButtonWidget>(groupGet.GetChild(i));
                _typeButtons[i].SetClickCallback(OnTypeButtonClick);
            }
        }

        /// <summary>
        /// 六一初始化
        /// </summary>
        private void InitLine()
        {
            // Every child of the content becomes a pooled row. The loop below links them into a
            // ring (first.lastLine is the last row, last.nextLine is the first row) so rows can
            // wrap around while recycling. The i == 0 branch reads _lines[1], so at least two rows
            // are required.
            _lines = new List<AutoWordLineWidget>();
            // These two transforms are passed to every row's Init together with _itemHeight.
            var upperGet = BaseView.FindObject("表格/内容/UppperPos", transform).transform; //最上方的行物体获取位置
            var lowerGet = BaseView.FindObject("表格/内容/Bottom", transform).transform; //最下方的行物体获取位置
            for (int i = 0; i < _content.childCount; i++)
            {
                _lines.Add(AddWidget<AutoWordLineWidget>(_content.GetChild(i)));
            }
            for (int i = 0; i < _lines.Count; i++)
            {
                if (i == 0)
                {
                    _lines[i].lastLine = _lines[_lines.Count - 1];
                    _lines[i].nextLine = _lines[i + 1];
                }
                else if (i == _lines.Count - 1)
                {
                    _lines[i].lastLine = _lines[i - 1];
                    _lines[i].nextLine = _lines[0];
                }
                else
                {
                    _lines[i].lastLine = _lines[i - 1];
                    _lines[i].nextLine = _lines[i + 1];
                }
                _lines[i].Init(_autoProxy, upperGet, lowerGet, _itemHeight);
                // Each row joins the scroll broadcast, and each word in it joins the delete
                // broadcast and gets the tap, press, enter and release callbacks.
                _onScrollChangeCallBack += _lines[i].OnScrollChangeCallBack;
                for (int j = 0; j < _lines[i].words.Length; j++)
                {
                    _onDelWordDelegate += _lines[i].words[j].OnDelWord;
                    _lines[i].words[j].SetCallback(OnClickWord, OnPointerDown, OnPointerEnter, OnPointerUpWord);
                }
            }
        }

        /// <summary>
        /// 按钮监听
        /// </summary>
        private void AddButtonListener()
        {
            _sureButton.onClick.AddListener(OnClickSureButton);
            _searchButton.onClick.AddListener(OnClickSearchButton);
            _searchInput.onEndEdit.AddListener(OnInputEndEdit);
            _openButton.onClick.AddListener(OnClickOpenButton);
            _selectedPanelButton.onClick.AddListener(OnClickSelectedPanelButton);
            _searchMaskButton.onClick.AddListener(OnClickSearchMaskButton);
            _searchWordButton.onClick.AddListener(OnClickSearchWordButton);
        }

        /// <summary>
        /// 默认状态(适配二壹壹版)
        /// </summary>
        public void SetDafaultState(bool isActive)
        {
            // Resets scroll position, drag mode, row layout, tab and selection to a fresh state.
            _isScrollChange = true;
            _content.anchoredPosition3D = Vector3.zero;
            _isSlidableChoice = false;
            _contentScrollRect.enabled = false;
            SetAllItemDafault();
            _currentType = WordType.全部;
            _autoProxy.SelectedWords.Clear();
            // The lesson id is clamped to the configured maximum. The first word of that lesson
            // becomes the default word, so the 全部 tab opens on that word's row. Indexing [0]
            // assumes that lesson's list is not empty.
            int currentLesson = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId;
            var currentMaxLesson= AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxLesson;
            currentLesson = currentLesson > currentMaxLesson ? currentMaxLesson : currentLesson;
            _allWordTitleDefaultWord = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonWordList(currentLesson)[0];
            // A saved y of 0 makes SetDefaultRow compute the position from the word instead of
            // restoring an old offset.
            _allWordTitleContentY = 0f;
            CloseSelectedPanel(false);
            // This only hides the panel; a true value leaves the current active state unchanged.
            if (isActive == false)
            {
                gameObject.SetActive(false);
            }
            SelectMenuButton(_currentType);
            SetSum();
        }
        /// <summary>
        /// 将所有Item恢复默认状态
        /// </summary>
        private void SetAllItemDafault()
        {
            // Puts every row back into list order at its natural slot. Row i goes to y = -i*190 -
            // 7, so rows 0, 1 and 2 sit at -7, -197 and -387. Rows hidden by an earlier short list
            // are re-enabled.
            for (int i = 0; i < _lines.Count; i++)
            {
                _lines[i].rect.SetAsLastSibling();
                _lines[i].rect.anchoredPosition3D = new Vector3(0, -i * _itemHeight - _itemPosBeginY, 0);
                if (!_lines[i].gameObject.activeSelf)
                {
                    _lines[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 展示初始化
        /// </summary>
        public void ShowReady()
        {
            // Works out how many six-word rows the current tab needs. For example, 13 wrong words
            // give ceil(13/6) = 3 rows. 全部 uses Max6LineSum. Scrolling stays off until a branch
            // below decides.
            _contentScrollRect.enabled = false;
            int row = _autoProxy.Max6LineSum;
            if (_currentType == WordType.学错字)
            {
                row = Mathf.CeilToInt(_autoProxy.WrongWords.Count * 1f / 6f);
            }
            else if (_currentType == WordType.已学习)
            {
                row = Mathf.CeilToInt(_autoProxy.LearnedWords.Count * 1f / 6f);
            }
            else if (_currentType == WordType.未学习)
            {
                row = Mathf.CeilToInt(_autoProxy.UnLearnedWords.Count * 1f / 6f);
            }else if (_currentType == WordType.已跳过)
            {
                row = Mathf.CeilToInt(_autoProxy.SkipWords.Count * 1f / 6f);
            }
            // With zero rows the empty placeholder is shown with a tab-specific message. For 全部 no
            // branch sets the text, so it keeps whatever it held before.
            if (row == 0) //检测是否全部为空
            {
                _emptyObj.SetActive(true);
                if (_currentType == WordType.学错字)
                {
                    _emptyText.text = "没有错字哦！";
                }
                else if (_currentType == WordType.已学习)
                {
                    _emptyText.text = "没有已学字哦！";
                }
                else if (_currentType == WordType.已跳过)
                {
                    _emptyText.text = "没有跳字哦！";
                }
                else if(_currentType == WordType.未学习)
                {
                    _emptyText.text = "没有未学字哦！";
                }
            }else{
                _emptyObj.SetActive(false);
            }
            // The content is at least 620 tall. For example, 2 rows (380) become 620, and 5 rows
            // become 950.
            SetContentHeigh(row);

            // More rows than pooled lines: scrolling and recycling turn on, and the pool shows
            // rows 1..N for now.
            if (row > _lines.Count) //如果行数大于行物体数则启动滑动条
            {
                _contentScrollRect.enabled = true;
                _isScrollChange = true;
                for (int i = 0; i < _lines.Count; i++)
                {
                    _lines[i].Refresh(i + 1, _currentType);
                }
            }
            else//行数不大于行物体数
            {
                // Every row has its own line, so recycling is off and unused lines are hidden.
                // Scrolling is only allowed past 3 rows; for example, 3 rows fit exactly and stay
                // fixed.
                _isScrollChange = false;
                _contentScrollRect.enabled = row > _maxShowLine; //行数大于3行才打开滑动条
                for (int i = 0; i < _lines.Count; i++)
                {
                    if (i < row)
                    {
                        _lines[i].Refresh(i + 1, _currentType);
                    }
                    else
                    {
                        _lines[i].gameObject.SetActive(false);
                    }
                }
            }
            // On 全部 outside a search, this jumps to the default word's row, or to the saved
            // offset. It forces recycling on so SetDefaultRow lays out the pool around that row.
            if (_currentType == WordType.全部 && !_allWordTitleDefaultWord.IsNullOrEmpty() && !_isInSearching) //如果是全部，且默认字不为空，则显示默认字所在行
            {
                _isScrollChange = true;
                SetDefaultRow(_allWordTitleDefaultWord);
            }
        }

        /// <summary>
        /// 根据搜索内容转至对应行
        /// </summary>
        private int SetDefaultRow(string word, bool isSearch = false)
        {
            int index = _autoProxy.WordList.IndexOfReadOnly(x => x == word);
            float pos = 0;
            index = Mathf.FloorToInt(index * 1f / 6f) + 1;
            if (index <= _maxShowLine) //如果行数小于或等于3则定位首行
            {
                pos = 0;
            }
            else
            {
                pos = (index - 1) * _itemHeight + _itemPosBeginY;
            }
            if (pos > _content.sizeDelta.y - _minHeigh) //如果定位行超过总行数的最低点，则定位最低点
            {
                pos = _content.sizeDelta.y - _minHeigh;
            }
            // Searches always jump to the computed row. Otherwise a saved 全部 offset wins, but the
            // pool below is still laid out from pos.
            if (isSearch || _allWordTitleContentY == 0f)
            {
                _content.anchoredPosition3D = new Vector3(0, pos, 0);
            }
            else
            {
                _content.anchoredPosition3D = new Vector3(0f, _allWordTitleContentY, 0f);
            }
            if (_isScrollChange)
            {
                // The rows from the target to the end fit in the pool, so the pool is stacked from
                // the bottom: the last line gets row Max6LineSum at -height+190, and each earlier
                // line gets the row before it, 190 higher. Moving lines to first sibling while
                // walking backwards keeps sibling order the same as list order.
                if (_autoProxy.Max6LineSum - index + 1 <= _lines.Count)//首位转末位
                {
                    int row = _autoProxy.Max6LineSum;
                    float valueY = -_content.sizeDelta.y;
                    for (int i = _lines.Count - 1; i >= 0; i--)
                    {
                        _lines[i].Refresh(row, WordType.全部);
                        _lines[i].rect.SetAsFirstSibling();
                        valueY += _itemHeight;
                        _lines[i].rect.anchoredPosition3D = new Vector3(0f, valueY, 0f);
                        row--;
                    }
                }
                else if (pos == 0)//首位转首
                {
                    int row = 1;
                    float valueY = -pos;
                    for (int i = 0; i < _lines.Count; i++)
                    {
                        _lines[i].Refresh(row, WordType.全部);
                        _lines[i].rect.SetAsLastSibling();
                        _lines[i].rect.anchoredPosition3D = new Vector3(0f, valueY, 0f);
                        valueY -= _itemHeight;
                        row++;
                    }
                }
                else//其他情况
                {
                    int row = index; //pos所在行
                    float valueY = -pos;
                    for (int i = 0; i < _lines.Count; i++)
                    {
                        _lines[i].Refresh(row, WordType.全部);
                        _lines[i].rect.SetAsLastSibling();
                        _lines[i].rect.anchoredPosition3D = new Vector3(0f, valueY, 0f);
                        valueY -= _itemHeight;
                        row++;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// 更新(六一滑动条回调)
        /// </summary>
        public void OnUpdate()
        {
            if (_isScrollChange && _contentScrollRect.enabled == true)
            {
                _onScrollChangeCallBack(_currentType);
            }
            if (_isSlidableChoice == true)
            {
                if (Input.GetMouseButtonUp((int)PointerEventData.InputButton.Left) ||
                    (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    _isSlidableChoice = false;
                    _contentScrollRect.enabled = true;
                }
            }
        }

        /// <summary>
        /// 根据当前类型选择菜单按钮
        /// </summary>
        private void SelectMenuButton(WordType wordType)
        {
            // Exactly the buttons whose wordType matches are selected; all others are unselected.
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

        /// <summary>
        /// 设置Content高度
        /// </summary>
        private void SetContentHeigh(int row)
        {
            // The height is row*190, with 620 as the minimum. For example, 4 rows give 760 and 3
            // rows give 620.
            float heigh = row * _itemHeight;
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, heigh < _minHeigh ? _minHeigh : heigh);
        }

        public void SetClickSureButton(System.Action clickCallback)
        {
            _clickSureButton = clickCallback;
        }

        /// <summary>
        /// Does nothing before the tabs exist or when the active tab is clicked again. Otherwise it
        /// resets the scroll and row layout before rebuilding for the new tab.
        /// </summary>
        public void OnTypeButtonClick(WordType wordType)
        {
            if (_typeButtons == null)
            {
                return;
            }
            if (_currentType == wordType)
            {
                return;
            }
            SelectMenuButton(wordType);
            _currentType = wordType;
            _content.anchoredPosition3D = Vector3.zero;
            SetAllItemDafault();
            ShowReady();
        }

        /// <summary>
        /// 下一步按钮点击回调
        /// </summary>
        private void OnClickSureButton()
        {
            _clickSureButton?.Invoke();
        }

        /// <summary>
        /// 搜索按钮点击
        /// </summary>
        private void OnClickSearchButton()
        {
            SearchBar();
        }

        /// <summary>
        /// 输入框回车进行搜索
        /// </summary>
        private void OnInputEndEdit(string str)
        {
            if (str == string.Empty)
            {
                return;
            }
            SearchBar();
        }

        /// <summary>
        /// 搜索遮罩按钮
        /// </summary>
        public void OnClickSearchMaskButton()
        {
            HideSearchEffect();
        }

        /// <summary>
        /// 搜索遮罩下的按钮点击
        /// </summary>
        private void OnClickSearchWordButton()
        {
            if (_searchWord != null)
            {
                _searchWord.OnClickCallBack();
                _searchWord = null;
            }
            HideSearchEffect();
        }

        /// <summary>
        /// 打开已选按钮点击
        /// </summary>
        private void OnClickOpenButton()
        {
            // Clicks during the 0.3 s scale animation are ignored, so open and close cannot
            // overlap; otherwise this toggles the panel.
            if (_isSelectedPanelScaling)
            {
                return;
            }
            if (_selectedPanelObj.activeSelf)
            {
                CloseSelectedPanel(true);
                return;
            }
            ShowSelectedPanel();
        }

        /// <summary>
        /// 已选面板按钮点击
        /// </summary>
        private void OnClickSelectedPanelButton()
        {
            // Tapping the panel itself can only close it.
            if (_isSelectedPanelScaling)
            {
                return;
            }
            if (_selectedPanelObj.activeSelf)
            {
                CloseSelectedPanel(true);
            }
        }

        /// <summary>
        /// 已选文字点击回调
        /// </summary>
        public void OnClickSelectedWordCallback(string word, GameObject wordObj)
        {
            if (_isSelectedPanelScaling)
            {
                return;
            }
            wordObj.SetActive(false);
            _autoProxy.SelectedWords.Remove(word);
            _onDelWordDelegate(word);
            SetSum();
        }

        /// <summary>
        /// 文字点击选中回调
        /// </summary>
        private void OnClickWord(AutoWordWidget wt)
        {
            // Taps are ignored during drag-select and within 0.2 s of the last accepted tap.
            if (_isSlidableChoice)
            {
                return;
            }
            if (Time.realtimeSinceStartup - _clickWordTime < 0.2f)
            {
                return;
            }
            _clickWordTime = Time.realtimeSinceStartup;
            // The click curve is loaded once from config. If there is no config data, a constant-0
            // curve is used, so the tween keeps its start scale but still completes.
            if (_clickCurve == null)
            {
                if (AppCore.ComplexData != null)
                {
                    _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve);
                }
                else
                {
                    _clickCurve = AnimationCurve.Constant(0, 1, 0);
                }
            }
            // The word grows toward 1.2 over 0.2 s using the curve as easing. The toggle happens
            // only when the tween completes, and SetLink ties the tween to the word's GameObject.
            wt.transform.DOScale(1.2f, 0.2f).SetEase(_clickCurve).SetLink(wt.gameObject).OnComplete(() =>
            {
                SelectOrDelWord(wt);
            });
        }

        /// <summary>
        /// 文字按下回调(用于文字滑动选中功能)
        /// </summary>
        public void OnPointerDown(AutoWordWidget wt)
        {
            if (_isSlidableChoice)
            {
                return;
            }
            if (_timeHnadler != null) //如果正常点击按钮还没有计时结束，则try列表还在计时中，故此时进行return
            {
                return;
            }
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                WaitSlidableChoice(wt);
            },0.2f);
        }

        /// <summary>
        /// 按钮进入回调(滑动选中滑轮)
        /// </summary>
        /// <param name="wt"></param>
        public void OnPointerEnter(AutoWordWidget wt)
        {
            // Outside drag-select this does nothing. Inside it, each word the pointer enters is
            // toggled, so entering a word again undoes it.
            if (!_isSlidableChoice)
            {
                return;
            }
            SelectOrDelWord(wt);
        }

        /// <summary>
        /// 按钮弹起回调
        /// </summary>
        public void OnPointerUpWord()
        {
            // A release before the 0.2 s timer fires cancels it, so a short press stays a normal
            // tap handled by OnClickWord.
            if (_timeHnadler != null) //检测是否是正常点击按钮，等待时间结束前拖动APP会出现BUG
            {
                SGlobal.CurrentScene.Time.Remove(_timeHnadler);
                _timeHnadler = null;
            }
        }

        /// <summary>
        /// 等待滑动选中
        /// </summary>
        private void WaitSlidableChoice(AutoWordWidget wt)
        {
            // Clears the timer handle first so a later press can start a new one. It then enters
            // drag-select, turns off scrolling so dragging selects instead of scrolling, and
            // toggles the pressed word.
            _timeHnadler = null;
            if (_isSlidableChoice)
            {
                return;
            }
            _isSlidableChoice = true;
            if (_contentScrollRect != null)
            {
                _contentScrollRect.enabled = false;
            }
            SelectOrDelWord(wt);
        }

        /// <summary>
        /// 调出已选面板
        /// </summary>
        public void ShowSelectedPanel()
        {
            // Updates the counter and the open-button rotation, and shows the panel starting from
            // zero scale so it can grow in.
            _selectedPanelObj.SetActive(true);
            SetSum();
            _selectedPanelContent.localScale = Vector3.zero;
            _openButton.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            // On first open, 14 slots are built by keeping the first child of the 内容 container and
            // cloning it 13 more times. Later opens reuse them.
            if (_selectedWords == null)
            {
                var conetntGet = _selectedPanelContent.Find("内容");
                _selectedWords = new SelectedWordWidget[_maxWordSum];
                for (int i = 0; i < _selectedWords.Length; i++)
                {
                    if (i == 0)
                    {
                        _selectedWords[i] = AddWidget<SelectedWordWidget>(conetntGet.GetChild(0));
                    }
                    else
                    {
                        var copyObj = Object.Instantiate(conetntGet.GetChild(0).gameObject, conetntGet);
                        _selectedWords[i] = AddWidget<SelectedWordWidget>(copyObj.transform);
                    }
                    _selectedWords[i].SetClickCallback(OnClickSelectedWordCallback);
                }
            }
            // Slot i shows SelectedWords[i] in selection order, and unused slots are hidden. For
            // example, 3 selected words use slots 0–2.
            for (int i = 0; i < _selectedWords.Length; i++)
            {
                if (i < _autoProxy.SelectedWords.Count)
                {
                    _selectedWords[i].SetWord(_autoProxy.SelectedWords[i]);
                    _selectedWords[i].SetActive(true);
                }
                else
                {
                    _selectedWords[i].SetActive(false);
                }
            }
            // Blocks panel toggles and selected-word taps until the 0.3 s grow animation finishes.
            _isSelectedPanelScaling = true;
            _selectedPanelContent.DOScale(1f, 0.3f).SetLink(_selectedPanelContent.gameObject).OnComplete(() =>
            {
                _isSelectedPanelScaling = false;
            });
        }

        /// <summary>
        /// 点击选中或者取消
        /// </summary>
        public void SelectOrDelWord(AutoWordWidget wt)
        {
            // Toggles a word. Removing always works. Adding stops at 14 words; in that case a
            // toast with the limit is shown, no more than once every 2 seconds, and the word is
            // not added.
            if (_autoProxy.SelectedWords.Contains(wt.word))
            {
                wt.tick.SetActive(false);
                _autoProxy.SelectedWords.Remove(wt.word);
            }
            else
            {
                if (_autoProxy.SelectedWords.Count >= _maxWordSum) //已选数量
                {
                    if (Time.realtimeSinceStartup - _showWordTip < 2f)
                    {
                        return;
                    }
                    _showWordTip = Time.realtimeSinceStartup;
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", string.Format(AppCore.GetText("400001"), _maxWordSum.ToString()));
                    return;
                }
                wt.tick.SetActive(true);
                _autoProxy.SelectedWords.Add(wt.word);
            }
            SetSum();
        }

        /// <summary>
        /// 设置选中字数
        /// </summary>
        public void SetSum()
        {
            // Writes the count as rich text, for example "3/" in color followed by 14.
            _sumText.text = string.Format("<color=#EF6659FF>{0}/</color>{1}", _autoProxy.SelectedWords.Count, _maxWordSum);
        }

        /// <summary>
        /// 关闭已选面板
        /// </summary>
        public void CloseSelectedPanel(bool isDoScale)
        {
            // The open button is turned back to 0°. A true value animates a 0.3 s shrink and
            // deactivates the panel at the end, blocking toggles meanwhile; a false value closes
            // it at once, as SetDafaultState needs.
            _openButton.transform.localEulerAngles = Vector3.zero;
            if (isDoScale)
            {
                _isSelectedPanelScaling = true;
                _selectedPanelContent.DOScale(0f, 0.3f).SetLink(_selectedPanelContent.gameObject).OnComplete(() =>
                {
                    _isSelectedPanelScaling = false;
                    _selectedPanelObj.SetActive(false);
                });
            }
            else
            {
                _selectedPanelContent.localScale = Vector3.zero;
                _selectedPanelObj.SetActive(false);
            }
        }

        /// <summary>
        /// 搜索面板点击方法1
        /// </summary>
        public void SearchByWord(string word)
        {
            // Calls that arrive while a search is running are dropped. It switches to 全部 with a
            // fresh layout. ShowReady skips its own jump because _isInSearching is already true,
            // and LocateWord then does the jump and highlight under the proxy's mask.
            if (_isInSearching)
            {
                return;
            }
            _moduleProxy.OpenMask();
            _isInSearching = true;
            _currentType = WordType.全部;
            SelectMenuButton(_currentType);
            _content.anchoredPosition3D = Vector3.zero;
            SetAllItemDafault();
            ShowReady();
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LocateWord(word));
        }

        /// <summary>
        /// 定位到对应的汉字
        /// </summary>
        public IEnumerator LocateWord(string word)
        {
            // Jumps to the word's row, ignoring any saved 全部 offset. After 0.1 s it looks for the
            // pooled line showing that row.
            int row = SetDefaultRow(word, true);
            yield return Coro.Wait(0.1f);
            for (int i = 0; i < _lines.Count; i++)
            {
                if (_lines[i].index == row)
                {
                    for (int j = 0; j < _lines[i].words.Length; j++)
                    {
                        // Moves the highlight into the matching word, shows the overlay, and
                        // places its tap target over the word so one tap selects it.
                        if (_lines[i].words[j].word == word)
                        {
                            _searchSelectEffect.transform.SetParent(_lines[i].words[j].transform);
                            _searchSelectEffect.transform.localPosition = Vector3.zero;
                            _searchSelectEffect.SetActive(true);
                            _searchMaskButton.gameObject.SetActive(true);
                            _searchWord = _lines[i].words[j];
                            _searchWordButton.transform.position = _searchWord.transform.position;
                            break;
                        }
                    }
                    break;
                }
            }
            // The mask and search flag are cleared whether or not the word was found.
            _moduleProxy.CloseMask();
            _isInSearching = false;
        }

        /// <summary>
        /// 搜索栏文本
        /// </summary>
        private void SearchBar()
        {
            if (_searchInput.text == string.Empty)
            {
                return;
            }
            // Only the first character is kept and written back to the field.
            string inputWord = _searchInput.text.Substring(0, 1);
            _searchInput.text = inputWord;
            // The character must fall in the CJK unified ideograph range U+4E00–U+9FA5. Anything
            // else clears the field and shows a toast.
            if (!Regex.IsMatch(inputWord.ToString(), @"[\u4E00-\u9FA5]+$"))  //输入非汉字
            {
                _searchInput.text = string.Empty;
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100010"));
                return;
            }
            // Characters missing from the full word list get a different toast and no search.
            if (!_autoProxy.WordList.Contains(inputWord)) //输入汉字不在词库
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100001"));
                return;
            }
            SearchByWord(inputWord);
        }

        /// <summary>
        /// 隐藏所有搜索出来的效果
        /// </summary>
        public void HideSearchEffect()
        {
            // Hides the overlay and highlight and clears the search text, so the next search
            // starts from an empty field.
            _searchMaskButton.gameObject.SetActive(false);
            _searchInput.text = string.Empty;
            _searchSelectEffect.SetActive(false);
        }
    }
}
