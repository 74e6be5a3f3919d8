/*
 * Shows one grade's characters as a scrolling table built from a fixed pool of row widgets and
 * chapter widgets, which are refreshed with new line numbers as the content moves instead of being
 * created per line. InitFinder must run before Initialize, which collects the pooled children from
 * the transforms it found. Init must run before ShowReady, because ShowReady uses the proxies that
 * Init fetches. ShowReady either builds the default view or restores a view that SaveTableState
 * stored in WordTableCommonProxy. Type buttons, the search bar and LocateWord all reset the pool
 * and content position, then refresh rows around a target line. On TV, menu and word buttons are
 * registered as remote-control groups 1 and 2, and SetNavigationMode chooses which group the
 * cursor moves in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.WordTable
{
    public class WtTableWidget : BaseWidget
    {
        /// <summary>
        /// Signature shared by row and chapter widgets; isUp is true when the content's anchored y
        /// grew since the last frame.
        /// </summary>
        public delegate void OnScrollChange(TableInfo info, bool isUp);

        public delegate void OnDownloading();

        /// <summary>
        /// Shared view state passed to every scroll callback; ShowReady fills it by ref through
        /// WordInfoProxy, so the instance held here may be replaced.
        /// </summary>
        public TableInfo tableInfo = new TableInfo();
        /// <summary>
        /// OnUpdate does nothing while this equals GradeType.None; ShowReady sets it, and search
        /// compares it with the grade that holds the typed character.
        /// </summary>
        private GradeType _tableGrade;
        private WordTableProxy _proxy;
        private WordInfoProxy _infoProxy;
        /// <summary>
        /// Pooled row widgets, one per child of "字内容" in sibling order; Initialize gives them ids
        /// 1..n.
        /// </summary>
        private List<WtTableItemWidget> _items;
        /// <summary>
        /// Chapter widgets get ids after the last row id, so rows and chapters share one id space
        /// in the saved-state list.
        /// </summary>
        private List<WtChapterItemWidget> _chapterItems;
        private WtTableTypeButtonWidget[] _typeButtons;
        public WtTableWrongReviewWidget wrongReview;
        private bool _isInSearching; //正在搜索中
        /// <summary>
        /// Smallest content height; any computed height at or below it is replaced by it and
        /// scrolling is turned off.
        /// </summary>
        private readonly float _minHeigh = 870;
        /// <summary>
        /// When false, OnScrollValueChange skips the pool callbacks; SearchByType clears it when
        /// every filtered row fits in the pool.
        /// </summary>
        private bool _isScrollChange = true; // 滑动变化
        public bool hasInit; // 初始化
        /// <summary>
        /// Last content y seen by OnScrollValueChange; a difference from it gives the scroll
        /// direction.
        /// </summary>
        private float _contentY;
        /// <summary>
        /// Kept between frames, so a frame without movement reports the direction of the last real
        /// move.
        /// </summary>
        private bool _isUp;

        private OnScrollChange
            _onScrollChangeCallBack; // 通过点击类型按钮，滑动时执行，跳转到对应类型的某一行，在OnScrollValueChange中调用    

        private OnScrollChange
            _onChapterScrollChangeCallBack; // 通过点击类型按钮，滑动时执行，跳转到对应类型的某一行(Ex)，在OnScrollValueChange中调用  

        /// <summary>
        /// Multicast of every word slot's DownloadStateUpdate, invoked once per OnUpdate.
        /// </summary>
        private OnDownloading _onDownloadingCallBack; //字下载刷新

        public RectTransform tableRectTran;

        private RectTransform _scrollTran;
        private RectTransform _content;
        private RectTransform _chapterContent; // 阶段内容父对象

        private ScrollRect _contentScrollRect;

        private RectTransform _contentRectTransform;
        private Scrollbar _scrollBar;
        private Button _searchButton;
        private TMP_InputField _searchInput;
        private GameObject _searchSelectEffect; //搜索到的汉字的效果
        private GameObject _emptyObject;
        private GameObject _wrongReviewObject;
        /// <summary>
        /// Filled only by BindTVButton: the type buttons followed by the search input, so index 0
        /// is the first type button.
        /// </summary>
        private List<GameObject> _menuButtons = new List<GameObject>();
        /// <summary>
        /// Every word slot of every pooled row, registered as TV group 2.
        /// </summary>
        private List<GameObject> _wordButtons = new List<GameObject>();

        #region tv

        /// <summary>
        /// Margin recomputed before each use as 72.5 times the UI root's x scale, so the
        /// visible-area test follows the root's scale.
        /// </summary>
        private float _dis = 0;
        /// <summary>
        /// Empty markers made in BindTVButton at the top-centre and bottom-centre of the scroll
        /// view's parent; their world y marks the visible band.
        /// </summary>
        private Transform _upTran, _downTran;
        /// <summary>
        /// Read once in BindTVButton; OnTVDrag reads the new Input System touchscreen only when one
        /// existed at that moment.
        /// </summary>
        private bool _isUseTouchInput;

        #endregion

        #region tvDrag

        /// <summary>
        /// True between the start and end of a press that OnTVDrag follows; it keeps a second start
        /// from resetting the drag.
        /// </summary>
        private bool _isTouching;
        /// <summary>
        /// World-space pointer position from the previous frame; ScrollTVMove scrolls by the
        /// difference between _mousePos and this.
        /// </summary>
        private Vector3 _lastPos;
        private Vector3 _mousePos;
        private Vector3 _tempPos;

        #endregion

        /// <summary>
        /// Relies on _content and _chapterContent from InitFinder; the pools built here are sized
        /// by the prefab's child counts, not by the grade's line count.
        /// </summary>
        protected override void Initialize()
        {
            _items = new List<WtTableItemWidget>();
            // Only existing children become rows, so the number of visible rows is fixed here.
            var itemParent = _content.Find("字内容");
            for (var i = 0; i < itemParent.childCount; ++i)
            {
                _items.Add(AddWidget<WtTableItemWidget>(itemParent.GetChild(i)));
            }

            for (var i = 0; i < _items.Count; i++)
            {
                // Ids start at 1 and match the ids used by SaveTableState and
                // SetSavedLibraryState.
                _items[i].id = i + 1;
                for (var j = 0; j < _items[i].words.Length; j++)
                {
                    // Each word slot subscribes once, so each OnUpdate refreshes the download
                    // state of every slot in the pool.
                    _onDownloadingCallBack += _items[i].words[j].DownloadStateUpdate;
                }
            }

            _chapterItems = new List<WtChapterItemWidget>();
            for (var i = 0; i < _chapterContent.childCount; i++)
            {
                _chapterItems.Add(AddWidget<WtChapterItemWidget>(_chapterContent.GetChild(i)));
            }

            for (var i = 0; i < _chapterItems.Count; i++)
            {
                // Example: with 10 rows, chapter ids run 11, 12, ... and chapter numbers 1, 2, ...
                _chapterItems[i].id = _items.Count + i + 1;
                _chapterItems[i].chapter = i + 1;
            }

            // Type buttons come from "菜单/Group" in sibling order; index 0 is the default TV cursor
            // target and the button the Up press tests.
            Transform menuGroup = FindObject("菜单/Group", transform).transform;
            _typeButtons = new WtTableTypeButtonWidget[menuGroup.childCount];
            for (var i = 0; i < menuGroup.childCount; ++i)
            {
                _typeButtons[i] = AddWidget<WtTableTypeButtonWidget>(menuGroup.GetChild(i));
                _typeButtons[i].Init();
            }

            // The wrong-review widget is built here, but ShowReady initialises it with the table
            // data.
            wrongReview = AddWidget<WtTableWrongReviewWidget>(_wrongReviewObject.transform);

            _searchButton.onClick.AddListener(OnClickSearchButton);
            _searchInput.onEndEdit.AddListener(OnInputEndEdit);
            // Starts loading the style sprites without waiting; the style reaches the words only
            // after all three loads end.
            LoadWordStyle();
        }

        protected override void OnDispose()
        {
            // Unity's overloaded null check is also true for a destroyed object, so listeners are
            // left alone once the view is gone.
            if (gameObject == null) return;
            _searchButton.onClick.RemoveAllListeners();
            _searchInput.onEndEdit.RemoveAllListeners();
            UnBindTVButton();
        }

        protected WtTableWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Both _scrollTran and _contentScrollRect come from "表格/内容", so the ScrollRect's own
        /// RectTransform is the viewport used in the TV clamp.
        /// </summary>
        protected override void InitFinder()
        {
            tableRectTran = transform.GetComponent<RectTransform>();
            _content = FindObject("表格/内容/Contents", transform).GetComponent<RectTransform>();
            _chapterContent = FindObject("表格/内容/Contents/阶段内容", transform).GetComponent<RectTransform>();
            _emptyObject = FindObject("表格/内容/Empty", transform);
            _scrollTran = FindObject("表格/内容", transform).GetComponent<RectTransform>();
            _contentScrollRect = FindObject("表格/内容", transform).GetComponent<ScrollRect>();
            _contentRectTransform = _contentScrollRect.GetComponent<RectTransform>();
            _scrollBar = FindObject("表格/Scrollbar", transform).GetComponent<Scrollbar>();
            _searchSelectEffect = FindObject("表格/选中效果", transform);
            _searchInput = FindObject("菜单/搜索栏", transform).GetComponent<TMP_InputField>();
            _searchButton = FindObject("菜单/搜索栏/Button", transform).GetComponent<Button>();

            _wrongReviewObject = FindObject("表格/错字复习", transform);
        }

        /// <summary>
        /// Idempotent through hasInit, so a second call neither subscribes callbacks twice nor
        /// registers TV buttons again.
        /// </summary>
        public void Init()
        {
            if (hasInit) return;
            _proxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
            _infoProxy = AppCore.Facade.GetProxy<WordInfoProxy>("WordInfoProxy");

            // UpperPos and BottomPos are handed to every row and chapter widget together with the
            // scroll subscription.
            Transform pos1 = FindObject("表格/内容/UpperPos", transform).transform;
            Transform pos2 = FindObject("表格/内容/BottomPos", transform).transform;
            for (var i = 0; i < _items.Count; i++)
            {
                _items[i].Init(pos1, pos2);
                _onScrollChangeCallBack += _items[i].OnScrollChangeCallBack;
            }

            for (int i = 0; i < _chapterItems.Count; i++)
            {
                _chapterItems[i].Init(pos1, pos2);
                _onChapterScrollChangeCallBack += _chapterItems[i].OnScrollChangeCallBack;
            }

            // A TMP_InputField limit of 0 means no limit; SearchBar keeps only the first character
            // anyway.
            _searchInput.characterLimit = 0;
            BindTVButton();
            hasInit = true;
        }

        /// <summary>
        /// 获取数据并展示
        /// </summary>
        /// <param name="grade"></param>
        public void ShowReady(GradeType grade)
        {
            // The grade is stored before FillTableInfo, because the saved-state check below
            // compares it with the proxy's current grade.
            _tableGrade = grade;
            _infoProxy.FillTableInfo(grade, ref tableInfo);
            wrongReview.Init(tableInfo);
            var commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            // Saved state is used only when returning from another page or a study word, and only
            // for the grade that was active then.
            var isSaveAreaActive = (commonProxy.isBackFromSpite || commonProxy.studyWord != null) &&
                                   this._tableGrade == _proxy.currentGrade;
            if (!isSaveAreaActive)
            {
                SetContentHeigh(false);
                for (var i = 0; i < _items.Count; i++)
                {
                    _items[i].Refresh(tableInfo.minline + i, i + 1, tableInfo.gradeWord, WordType.全部);
                }

                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    _chapterItems[i].Refresh(tableInfo.minChapter + i);
                }

                _isScrollChange = true;
            }

            // The type buttons are reset to 全部 here; a saved filter is applied again later in
            // SetSavedLibraryState.
            SelectMenuButton(WordType.全部);
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                // Every button gets the whole grade data, so each one can work out its own count.
                _typeButtons[i].SetNum(_proxy.GetGradeWord(_tableGrade));
            }

            _contentScrollRect.enabled = true;
            _emptyObject.SetActive(false);
            _chapterContent.gameObject.SetActive(true);
            // Restoring runs last, so saved positions and a saved filter override the defaults set
            // above.
            if (isSaveAreaActive)
            {
                SetSavedLibraryState(commonProxy);
            }
        }

        /// <summary>
        /// 传入行数sum，计算高度
        /// </summary>
        void SetContentHeigh(bool isEmpty, int sum = 0)
        {
            float h = 0;
            if (isEmpty)
            {
                h = 0;
            }
            else
            {
                h = sum == 0
                    ? Mathf.Abs(_infoProxy.GetLinePos(tableInfo.maxline)) + _infoProxy.itemHeight
                    : sum * _infoProxy.itemHeight;
            }

            // The non-short-circuit | still gives the plain OR. Example: itemHeight 100 and 8 rows
            // give 800, which is at most 870, so height is 870 and scrolling is off; 12 rows give
            // 1200 and scrolling is on.
            if (h <= _minHeigh | isEmpty)
            {
                _content.sizeDelta = new Vector2(_content.sizeDelta.x, _minHeigh);
                _contentScrollRect.enabled = false;
                _scrollBar.gameObject.SetActive(false);
            }
            else
            {
                _content.sizeDelta = new Vector2(_content.sizeDelta.x, h);
                _contentScrollRect.enabled = true;
                _scrollBar.gameObject.SetActive(true);
            }
        }

        #region 保存状态

        /// <summary>
        /// Must run before anything else writes to tableItemSaveState for this view, since it
        /// matches entries by id with Find, which returns the first match.
        /// </summary>
        void SetSavedLibraryState(WordTableCommonProxy commonProxy)
        {
            // Only the 全部 view restores row positions; a filtered view is rebuilt from the top by
            // SearchByType, so saved positions and scroll offset are not used for it.
            if (commonProxy.currentTableWordType == WordType.全部)
            {
                SetContentHeigh(false);
                _isScrollChange = true;
                for (int i = 0; i < _items.Count; i++)
                {
                    var itemState =
                        commonProxy.tableItemSaveState.Find(x =>
                            x.id == _items[i].id); //根据id寻找保存的对应的WordItemSaveState信息

                    if (itemState != null)
                    {
                        _items[i].gameObject.transform.localPosition = itemState.pos;
                        _items[i].Refresh(itemState.indexInAll, itemState.indexInAll - tableInfo.minline + 1,
                            tableInfo.gradeWord, WordType.全部);
                        _items[i].gameObject.SetActive(itemState.isActive);
                    }
                }

                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    var itemState =
                        commonProxy.tableItemSaveState.Find(x =>
                            x.id == _chapterItems[i].id); //根据id寻找保存的对应的WordItemSaveState信息

                    if (itemState != null)
                    {
                        _chapterItems[i].gameObject.transform.localPosition = itemState.pos;
                        // For chapters the saved indexInAll holds the chapter number, as
                        // SaveTableState stores it.
                        _chapterItems[i].Refresh(itemState.indexInAll);
                        _chapterItems[i].gameObject.SetActive(itemState.isActive);
                    }
                }

                // Goes through SetContentPos so _contentY matches and the jump is not treated as a
                // scroll on the next update.
                SetContentPos(commonProxy.curLibraryScrollPos);
            }
            else
            {
                SelectMenuButton(commonProxy.currentTableWordType);
                tableInfo.wordType = commonProxy.currentTableWordType;
                SearchByType(commonProxy.currentTableWordType);
            }

            // 重置
            commonProxy.isBackFromSpite = false; // 关闭读取标志
            // Clearing the flags and the list stops the next ShowReady from restoring this state
            // again; SaveTableState only appends, so clearing here keeps stale entries from
            // matching by id.
            commonProxy.studyWord = null;
            commonProxy.currentTableWordType = WordType.全部;
            commonProxy.currentGradeType = GradeType.None;
            commonProxy.tableItemSaveState.Clear();
        }

        /// <summary>
        /// 保存当前table状态
        /// </summary>
        public void SaveTableState()
        {
            var commonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            for (var i = 0; i < _items.Count; i++)
            {
                WordItemSaveState itemState = new WordItemSaveState();
                itemState.id = _items[i].id;
                itemState.indexInAll = _items[i].indexInAll;
                itemState.isActive = _items[i].gameObject.activeSelf; //activeSelf
                itemState.pos = _items[i].gameObject.transform.localPosition;
                commonProxy.tableItemSaveState.Add(itemState); //通过commonProxy保存数据
            }

            for (int i = 0; i < _chapterItems.Count; i++)
            {
                WordItemSaveState itemState = new WordItemSaveState();
                itemState.id = _chapterItems[i].id;
                // Chapters store their chapter number in indexInAll, which SetSavedLibraryState
                // passes straight to Refresh.
                itemState.indexInAll = _chapterItems[i].chapter;
                itemState.isActive = _chapterItems[i].gameObject.activeSelf;
                itemState.pos = _chapterItems[i].gameObject.transform.localPosition;
                commonProxy.tableItemSaveState.Add(itemState); //通过commonProxy保存数据
            }

            // Scroll offset, filter and grade are saved with the widgets; ShowReady only restores
            // when this grade matches the proxy's current grade.
            commonProxy.curLibraryScrollPos = _content.anchoredPosition3D;
            commonProxy.currentTableWordType = this.tableInfo.wordType;
            commonProxy.currentGradeType = this._tableGrade;
        }

        #endregion

        #region 加载ui--done

        /// <summary>
        /// 状态归位
        /// </summary>
        void ResetAllItemPos()
        {
            // Rows return to the positions of lines minline, minline+1, ... and are all
            // reactivated, undoing a filter that hid extra rows.
            for (var i = 0; i < _items.Count; i++)
            {
                Vector3 pos = _items[i].itemRectTran.anchoredPosition3D;
                pos.y = _infoProxy.GetLinePos(tableInfo.minline + i);
                _items[i].itemRectTran.anchoredPosition3D = pos;
                if (!_items[i].gameObject.activeSelf)
                {
                    _items[i].gameObject.SetActive(true);
                }
            }

            for (var i = 0; i < _chapterItems.Count; i++)
            {
                Vector3 pos = _chapterItems[i].itemRectTran.anchoredPosition3D;
                // The chapter row id is minChapter+i; a missing config row puts the widget at y 0,
                // otherwise PosY9 is used when nine words fit a line and PosY8 for any other
                // count.
                WordTableChapter chapterData = Finder.Get<WordTableChapter>(tableInfo.minChapter + i);
                pos.y = chapterData == null ? 0 :
                    _infoProxy.lineWordSum == 9 ? chapterData.PosY9 : chapterData.PosY8;
                _chapterItems[i].itemRectTran.anchoredPosition3D = pos;
            }
        }

        /// <summary>
        /// Scroll rect is disabled before ResetAllItemPos so moving the rows is not followed by
        /// scroll callbacks, and the filter returns to 全部.
        /// </summary>
        public void ReSetDefaultState()
        {
            _isScrollChange = true;
            SetContentPos(Vector3.zero);
            _contentScrollRect.enabled = false;
            ResetAllItemPos();
            tableInfo.wordType = WordType.全部;
            SelectMenuButton(tableInfo.wordType);
            WrongReviewSwitch(false);
        }

        /// <summary>
        /// Always returns to the top and resets row positions before filtering, so a filtered view
        /// starts with rows in their first-line layout.
        /// </summary>
        void SearchByType(WordType wordType)
        {
            if (_items == null) return;
            if (tableInfo.gradeWord == null) return;
            SetContentPos(Vector3.zero);
            ResetAllItemPos();
            if (wordType == WordType.全部)
            {
                // The full view refreshes every pooled row to consecutive lines and turns the
                // scroll callbacks back on so rows follow the scroll.
                SetContentHeigh(false);
                for (var i = 0; i < _items.Count; i++)
                {
                    _items[i].Refresh(tableInfo.minline + i, i + 1, tableInfo.gradeWord, wordType);
                }

                for (var i = 0; i < _chapterItems.Count; i++)
                {
                    _chapterItems[i].Refresh(tableInfo.minChapter + i);
                }

                _isScrollChange = true;
                _emptyObject.SetActive(false);
                _chapterContent.gameObject.SetActive(true);
                WrongReviewSwitch(false);
            }
            else
            {
                // Any non-全部 type other than the four tested below leaves row at 0, which shows
                // the empty object.
                var row = 0;
                if (wordType == WordType.学错字)
                {
                    // Rows needed are the word count divided by words per line, rounded up;
                    // example: 17 words at 8 per line give ceil(2.125) = 3 rows.
                    row = Mathf.CeilToInt((tableInfo.gradeWord.wrongWords.Count) * 1f / _infoProxy.lineWordSum);
                }

                if (wordType == WordType.已学习)
                {
                    row = Mathf.CeilToInt((tableInfo.gradeWord.learnedWords.Count) * 1f / _infoProxy.lineWordSum);
                }

                if (wordType == WordType.未学习)
                {
                    row = Mathf.CeilToInt((tableInfo.gradeWord.unLearnedWords.Count) * 1f / _infoProxy.lineWordSum);
                }

                if (wordType == WordType.已跳过)
                {
                    row = Mathf.CeilToInt((tableInfo.gradeWord.skipWords.Count) * 1f / _infoProxy.lineWordSum);
                }

                for (var i = 0; i < row; i++)
                {
                    // Rows past the pool size are not refreshed here; with more filtered rows than
                    // pooled rows the scroll callbacks fill them later.
                    if (i < _items.Count)
                    {
                        _items[i].Refresh(0, i + 1, tableInfo.gradeWord, wordType);
                    }
                }

                // With fewer rows than the pool, extra rows are hidden and callbacks stop because
                // nothing needs to follow the scroll; with equal counts all rows stay visible and
                // callbacks also stop.
                if (row < _items.Count)
                {
                    for (int i = 0; i < _items.Count; i++)
                    {
                        if (i >= row)
                            _items[i].gameObject.SetActive(false);
                    }

                    _isScrollChange = false;
                }
                else if (row == _items.Count)
                {
                    _isScrollChange = false;
                }
                else
                {
                    _isScrollChange = true;
                }

                // The content height follows the filtered row count; zero rows gives the minimum
                // height with scrolling off.
                SetContentHeigh(row == 0, row);
                _emptyObject.SetActive(row == 0);
                // Chapter headers are shown only in the 全部 view; OnScrollValueChange also skips
                // chapter callbacks in filtered views.
                _chapterContent.gameObject.SetActive(false);
                if (wordType == WordType.学错字 && row != 0)
                {
                    WrongReviewSwitch(true);
                }
                else
                {
                    WrongReviewSwitch(false);
                }
            }
        }

        private void WrongReviewSwitch(bool isEnable)
        {
        }

        // 选中按钮
        void SelectMenuButton(WordType wordType)
        {
            // 点击选中类型
            for (var i = 0; i < _typeButtons.Length; i++)
            {
                // Exactly the buttons whose type matches are selected; a type with no button
                // leaves all of them unselected.
                if (_typeButtons[i].wordType == wordType)
                {
                    _typeButtons[i].Select();
                    // On TV the selected button also becomes the cursor's default item for the
                    // remote-control list.
                    SetManifestDefaultItem(_typeButtons[i].gameObject);
                }
                else
                {
                    _typeButtons[i].Unselect();
                }
            }
        }

        /// <summary>
        /// Reloads this grade's word data from the proxy, goes back to 全部 with its button selected,
        /// rebuilds the view and updates every button's count.
        /// </summary>
        public void RefreshTable()
        {
            tableInfo.gradeWord = _proxy.GetGradeWord(_tableGrade);
            tableInfo.wordType = WordType.全部;
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                if (tableInfo.wordType == _typeButtons[i].wordType)
                {
                    _typeButtons[i].Select();
                    SetManifestDefaultItem(_typeButtons[i].gameObject);
                }
                else
                {
                    _typeButtons[i].Unselect();
                }
            }

            SearchByType(WordType.全部);
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                _typeButtons[i].SetNum(_proxy.GetGradeWord(_tableGrade));
            }
        }

        /// <summary>
        /// Keeping _contentY equal to the new y stops the next OnScrollValueChange from treating a
        /// programmatic jump as a scroll.
        /// </summary>
        private void SetContentPos(Vector3 pos)
        {
            _content.anchoredPosition3D = pos;
            _contentY = pos.y; //同步赋值，避免重复调用OnScrollChangeCallBack
        }

        #endregion

        #region 搜索

        /// <summary>
        /// 搜索字
        /// </summary>
        void SearchBar()
        {
            // Returns for empty text, clears the input while the study page is open, and keeps
            // only the first character as the search key.
            if (_searchInput.text == string.Empty) return;
            if (AppCore.UI.IsShowing(UIs.WndWtStudyPage))
            {
                _searchInput.text = string.Empty;
                return; // 学习弹框打开禁止搜索
            }

            string inputValue = _searchInput.text.Substring(0, 1);
            _searchInput.text = inputValue;
            // The key must fall in the CJK Unified Ideographs range U+4E00 to U+9FA5; otherwise
            // the input is cleared and a toast is sent.
            var checkIsHanZi = System.Text.RegularExpressions.Regex.IsMatch(inputValue.ToString(), @"[\u4E00-\u9FA5]+$");
            if (!checkIsHanZi)
            {
                _searchInput.text = string.Empty;
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100010"));
                return;
            }

            GradeType searchGradeType = GradeType.None;
            // Grades are tried in enum order from 识字启蒙 to 识字拓展 inclusive, and the first grade
            // whose word list has the character wins.
            for (GradeType gradeType = GradeType.识字启蒙; gradeType <= GradeType.识字拓展; gradeType++)
            {
                if (Finder.Get<StageWordsNumLimit>((int)gradeType).GetWords((int)gradeType).Contains(inputValue))
                {
                    searchGradeType = gradeType;
                    break;
                }
            }

            if (searchGradeType == GradeType.None)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100001"));
                return;
            }

            // Disabled so the pool does not follow the scroll during the search;
            // OnClickSearchMaskButton turns it back on.
            _contentScrollRect.enabled = false;
            if (searchGradeType == _tableGrade)
            {
                // A character in this grade is found in place; one from another grade is passed on
                // by notification with its grade.
                SearchByWord(inputValue);
            }
            else
            {
                AppCore.Facade.SendNotification("wordtablecmds_search_word_other_stage", inputValue,
                    searchGradeType);
            }
        }

        /// <summary>
        /// Reentry is blocked by _isInSearching until LocateWord ends; the view goes back to 全部
        /// first so every line can be reached.
        /// </summary>
        public void SearchByWord(string word)
        {
            if (_isInSearching) return;
            _proxy.OpenMask();

            _isInSearching = true;
            tableInfo.wordType = WordType.全部;
            SelectMenuButton(tableInfo.wordType);
            SearchByType(WordType.全部);
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LocateWord(word, false));
        }

        /// <summary>
        /// With isLocate true it only scrolls and refreshes the pool around the word's line; with
        /// false it then waits, highlights the word and opens the search mask.
        /// </summary>
        public IEnumerator LocateWord(string word, bool isLocate) //定位
        {
            //在整个表格中的定位
            var rowIndex = 1;
            // The first line in minline..maxline that has the word wins; rowIndex stays 1 when
            // none matches.
            for (var i = tableInfo.minline; i <= tableInfo.maxline; i++)
            {
                if (_infoProxy.IsLineContainWord(i, word))
                {
                    rowIndex = i;
                    break;
                }
            }

            //先定位item index
            var currentIndex = rowIndex - tableInfo.minline + 1;
            // The first two ordinals keep the content at the top; others scroll to the line's
            // position. The result is capped at content height minus 870; example: height 3000
            // caps at 2130.
            var h = currentIndex <= 2 ? 0f : Mathf.Abs(_infoProxy.GetLinePos(rowIndex));
            if (h > _content.sizeDelta.y - _minHeigh)
            {
                h = _content.sizeDelta.y - _minHeigh;
            }

            // SetContentPos keeps _contentY in step, so the scroll callbacks do not move rows away
            // from the layout set below.
            SetContentPos(new Vector3(0.0f, h, 0.0f));

            if (tableInfo.maxline - tableInfo.minline + 1 - currentIndex + 1 <= _items.Count)
            {
                //放不下所有item，尽可能下移
                int tempI = tableInfo.maxline;
                for (var i = _items.Count - 1; i >= 0; i--)
                {
                    _items[i].Refresh(tempI, tempI - tableInfo.minline + 1, tableInfo.gradeWord, WordType.全部);
                    tempI--;
                }

                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    // Near the end, chapter widgets show chapters from maxChapter downward.
                    _chapterItems[i].Refresh(tableInfo.maxChapter - i);
                }
            }
            else if (h == 0f)
            {
                //放不下所有item，尽可能上移
                int tempI = tableInfo.minline;
                for (var i = 0; i < _items.Count; i++)
                {
                    _items[i].Refresh(tempI, tempI - tableInfo.minline + 1, tableInfo.gradeWord, WordType.全部);
                    tempI++;
                }

                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    _chapterItems[i].Refresh(tableInfo.minChapter + i);
                }
            }
            else
            {
                int i = tableInfo.minline + currentIndex - 1;
                for (var index = 0; index < _items.Count; index++)
                {
                    _items[index].Refresh(i, i - tableInfo.minline + 1, tableInfo.gradeWord, WordType.全部);
                    i++;
                }

                //chapter
                WordLibrary data = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(word);
                // The word's lesson is turned into a chapter number through the config proxy.
                var currentChapter =
                    AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(data.Lesson); //顶部显示第几课
                // Within two chapters of either end, chapters start from the matching end;
                // otherwise they start two before the current one. Example: chapter 10 gives 8, 9,
                // 10, ...
                if (currentChapter <= tableInfo.minChapter + 2)
                {
                    for (int index = 0; index < _chapterItems.Count; index++)
                    {
                        _chapterItems[index].Refresh(tableInfo.minChapter + index);
                    }
                }
                else if (currentChapter >= tableInfo.maxChapter - 2)
                {
                    for (int index = 0; index < _chapterItems.Count; index++)
                    {
                        _chapterItems[index].Refresh(tableInfo.maxChapter - index);
                    }
                }
                else
                {
                    for (int index = 0; index < _chapterItems.Count; index++)
                    {
                        _chapterItems[index].Refresh(currentChapter - 3 + 1 + index);
                    }
                }
            }


            // The locate-only path closes the mask and clears the search flag here, since it skips
            // the highlight below.
            if (isLocate)
            {
                _proxy.CloseMask();

                _isInSearching = false;
                yield break;
            }

            // The highlight waits 0.1 s after the pool refresh before it looks up the row.
            yield return Coro.Wait(0.1f);

            //移动对应item中的字
            for (var i = 0; i < _items.Count; i++)
            {
                // Only the first row showing the target line is searched; the loop ends after it
                // whether or not the word was found there.
                if (_items[i].indexInAll == rowIndex)
                {
                    for (var j = 0; j < _items[i].words.Length; j++)
                    {
                        if (_items[i].words[j].word == word)
                        {
                            // The effect is parented to the word slot and put at its local origin,
                            // so it stays with that slot as it moves.
                            _searchSelectEffect.transform.SetParent(_items[i].words[j].transform);
                            _searchSelectEffect.transform.localPosition = Vector3.zero;
                            _searchSelectEffect.SetActive(true);
                            if (_proxy.isTV) _searchInput.enabled = false;
                            AppCore.Facade.SendNotification("wordtablecmds_open_search_mask",
                                WordTableProxy.WordTablePageType.字表, _items[i].words[j]);
                            break;
                        }
                    }

                    break;
                }
            }

            _proxy.CloseMask();

            _isInSearching = false;
        }

        #endregion

        #region 回调

        /// <summary>
        /// Must be called every frame from outside; everything here is skipped until a grade has
        /// been shown.
        /// </summary>
        public void OnUpdate()
        {
            if (_tableGrade == GradeType.None) return;
            _onDownloadingCallBack?.Invoke();
            OnScrollValueChange();
            OnTVDrag();
        }

        /// <summary>
        /// 滚动变化
        /// </summary>
        private void OnScrollValueChange()
        {
            // Scroll callbacks run only after Init, while pooling is on and the scroll rect is
            // enabled; search and short tables turn them off.
            if (hasInit == false) return;
            if (_isScrollChange == false) return;
            if (_contentScrollRect.enabled == false) return;
            if (_content.anchoredPosition3D.y > _contentY)
            {
                _isUp = true;
            }
            else if (_content.anchoredPosition3D.y < _contentY)
            {
                _isUp = false;
            }

            // Row callbacks run every frame while these checks pass, even without movement, and
            // take the direction as it stands.
            _onScrollChangeCallBack.Invoke(tableInfo, _isUp);
            if (tableInfo.wordType == WordType.全部)
            {
                _onChapterScrollChangeCallBack.Invoke(tableInfo, _isUp);
            }

            // Updated after the callbacks, so the next frame compares against this frame's
            // position.
            _contentY = _content.anchoredPosition3D.y;
        }

        /// <summary>
        /// A press on the type already shown does nothing; clearing autoWord comes before the view
        /// is rebuilt.
        /// </summary>
        public void OnTypeButtonClick(WordType wordType)
        {
            if (_proxy.IsCanClickOnTV() == false) return;
            if (hasInit == false) return;
            if (_typeButtons == null) return;
            if (tableInfo.wordType == wordType)
            {
                return;
            }

            _proxy.autoWord = null;

            SelectMenuButton(wordType);
            tableInfo.wordType = wordType;
            SearchByType(wordType);
            // Back on 全部 in the grade being studied, the pool is moved to the studying word
            // without a highlight.
            if (_proxy.currentGrade == _proxy.studyingGradeType && wordType == WordType.全部)
            {
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LocateWord(_proxy.studyingWord, true));
            }
        }

        /// <summary>
        /// Undoes the search state: clears the input, hides the highlight, and turns back on the TV
        /// input and the scroll rect that search disabled.
        /// </summary>
        public void OnClickSearchMaskButton()
        {
            _searchInput.text = string.Empty;
            _searchSelectEffect.SetActive(false);
            if (_proxy.isTV) _searchInput.enabled = true;
            _contentScrollRect.enabled = true;
        }

        private void OnClickSearchButton()
        {
            if (_proxy.IsCanClickOnTV() == false) return;
            _proxy.autoWord = null;
            SearchBar();
        }

        /// <summary>
        /// Empty text is ignored; otherwise ending an edit searches just as the button does.
        /// </summary>
        private void OnInputEndEdit(string str)
        {
            if (str == string.Empty) return;
            _proxy.autoWord = null;
            SearchBar();
        }

        #endregion

        #region 设置样式

        private List<IRes<Sprite>> _segments;

        /// <summary>
        /// Colours are set first; each sprite load sends the load-finished notification with its
        /// path, whether it loads or comes back null.
        /// </summary>
        private async void LoadWordStyle()
        {
            WordStyle style = new WordStyle();
            style.unlearnedWordColor = new Color32(152, 183, 210, 255);
            style.wrongWordColor = new Color32(215, 102, 89, 255);
            style.learnedWordColor = new Color32(97, 162, 64, 255);
            style.skipWordColor = new Color32(92, 173, 178, 255);
            string[] list = new[]
                { "_segment/ui/字表/已学习底板.png", "_segment/ui/字表/错字底板.png", "_segment/ui/字表/跳过底板.png" };
            for (var i = 0; i < list.Length; i++)
            {
                // The array index decides the slot: 0 learned, 1 wrong, 2 skipped; a null result
                // leaves that sprite unset.
                IRes<Sprite> result = await AppCore.Res.LoadAsync<Sprite>(list[i], Token);
                // Stops without touching the word slots once the widget has been disposed during
                // the await.
                if (IsDisposed) return;
                if (result == null)
                {
                    AppCore.Facade.SendNotification("wordtablecmds_load_finish", list[i]);
                    continue;
                }

                if (i == 0)
                {
                    style.learnedSprite = result.Result;
                }
                else if (i == 1)
                {
                    style.wrongSprite = result.Result;
                }
                else
                {
                    style.skipSprite = result.Result;
                }

                AppCore.Facade.SendNotification("wordtablecmds_load_finish", list[i]);
            }

            // Every word slot in the pool gets the same style object after all three loads.
            for (int i = 0; i < this._items.Count; i++)
            {
                for (int j = 0; j < this._items[i].words.Length; j++)
                {
                    _items[i].words[j].SetStyle(style);
                }
            }
        }

        #endregion

        #region tv

        /// <summary>
        /// TV only. The two markers are anchored to the top and bottom centres of the scroll view's
        /// parent with zero offset, so their world positions mark its top and bottom edges.
        /// </summary>
        public void BindTVButton()
        {
            if (_proxy.isTV == false) return;
            _isUseTouchInput = UnityEngine.InputSystem.Touchscreen.current != null;
            GameObject tempObj = new GameObject("upTran");
            tempObj.transform.SetParent(_contentScrollRect.transform.parent);
            RectTransform tempRect = tempObj.AddComponent<RectTransform>();
            tempRect.anchorMin = new Vector2(.5f, 1);
            tempRect.anchorMax = new Vector2(.5f, 1);
            tempRect.anchoredPosition3D = Vector3.zero;
            _upTran = tempObj.transform;

            tempObj = new GameObject("downTran");
            tempObj.transform.SetParent(_contentScrollRect.transform.parent);
            tempRect = tempObj.AddComponent<RectTransform>();
            tempRect.anchorMin = new Vector2(.5f, 0);
            tempRect.anchorMax = new Vector2(.5f, 0);
            tempRect.anchoredPosition3D = Vector3.zero;
            _downTran = tempObj.transform;

            for (int i = 0; i < this._typeButtons.Length; i++)
            {
                _menuButtons.Add(_typeButtons[i].gameObject);
            }

            // The search input joins group 1 as a navigable item while the search button is
            // disabled.
            _menuButtons.Add(_searchInput.gameObject);
            _searchButton.enabled = false;

            // Group 1 gets the menu buttons with navigation off for now and cursor wrap at the
            // edges; SetNavigationMode(1) below turns it on.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", _proxy.tvName, 1,
                _menuButtons.ToArray());
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName, 1,
                RemoteControlNavigation.Mode.None);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge", _proxy.tvName,
                1, true);

            for (int i = 0; i < _items.Count; i++)
            {
                for (int j = 0; j < _items[i].words.Length; j++)
                {
                    _wordButtons.Add(_items[i].words[j].gameObject);
                }
            }

            // Group 2 holds every pooled word slot, with navigation off until SetNavigationMode(2)
            // is called.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", _proxy.tvName, 2,
                _wordButtons.ToArray());
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName, 2,
                RemoteControlNavigation.Mode.None);
            RemoteControlManager.Caster.Add("OnSelected", OnSelected);

            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            SetNavigationMode(1);
            // The first type button becomes the TV default, matching the 0 index that
            // OnPressTVButton tests.
            ChineseCharacterUtility.SetTVDefault(_proxy.tvName, _typeButtons[0].gameObject);
        }

        /// <summary>
        /// For a selected word slot near or past the top or bottom marker, it scrolls the content
        /// so the slot is back inside the visible band.
        /// </summary>
        async void OnSelected(object obj)
        {
            //滑动表格到选中位置
            GameObject chose = obj as GameObject;
            if (_wordButtons.Contains(chose))
            {
                _dis = 72.5f * AppCore.UI.UIRoot.transform.localScale.x;

                // 选中的汉字块在遮罩外
                if (chose.transform.position.y + _dis >= _upTran.position.y ||
                    chose.transform.position.y - _dis <= _downTran.position.y)
                {
                    float yy = 0;
                    //解决跳转不到目标位置的问题
                    if (chose.transform.position.y > _contentScrollRect.transform.parent.position.y)
                    {
                        if (chose.transform.parent.parent.name == "1")
                        {
                            yy = 0;
                        }
                        else
                        {
                            yy = _content.anchoredPosition3D.y - (chose.transform.position.y + _dis - (
                                _upTran.position.y - 42 /*遮罩上边离组件上边的距离*/));
                        }
                    }
                    else
                    {
                        if (chose.transform.parent.parent.name == tableInfo.maxline.ToString())
                        {
                            yy = _content.rect.height - _contentRectTransform.rect.height;
                        }
                        else
                        {
                            yy = _content.anchoredPosition3D.y +
                                 (_downTran.position.y + 12 /*遮罩下边离组件下边的距离*/ - (chose.transform.position.y - _dis));
                        }
                    }

                    // Clamped from 0 to content height minus viewport height, the full scroll
                    // range.
                    yy = Mathf.Clamp(yy, 0, _content.rect.height - _contentRectTransform.rect.height);

                    // The cursor is locked for 0.2 s while the content jumps; setting the position
                    // directly, not through SetContentPos, lets OnScrollValueChange see the move
                    // and refresh the pool.
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", _proxy.tvName,
                        CursorLockConfig.Lock);
                    _content.anchoredPosition3D = new Vector3(0, yy, 0);
                    await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", _proxy.tvName,
                        CursorLockConfig.Unlock);
                }
            }
            //没找到原因，第一次选中菜单，光标跳转到字库，且表格没向上滑动（回调部分已执行）
            //这样写是为了光标定回菜单，解锁练习模式按钮
            else if (_menuButtons.Contains(chose))
            {
                RemoteControlListManifest manifest =
                    RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
                // When a menu item is selected and member 1 has navigation off, group 1 navigation
                // is turned back on.
                if (manifest != null && manifest.Members != null && manifest.Members.Count > 0)
                {
                    if (manifest.Members[1].navigation.mode == RemoteControlNavigation.Mode.None)
                    {
                        SetNavigationMode(1);
                    }
                }
            }
        }

        /// <summary>
        /// TV only; buttons are removed only when the manifest still exists, but the selection and
        /// pause handlers are always removed.
        /// </summary>
        public void UnBindTVButton()
        {
            if (_proxy.isTV == false) return;
            if (RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName) != null)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", _proxy.tvName, 1,
                    _menuButtons.ToArray());
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", _proxy.tvName, 2,
                    _wordButtons.ToArray());
            }

            RemoteControlManager.Caster.Remove("OnSelected", OnSelected);
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// 特殊部分选中按钮逻辑
        /// </summary>
        public void OnTVChooseAllType()
        {
            RemoteControlListManifest manifestPri =
                RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
            if (manifestPri != null)
            {
                manifestPri.Select(_typeButtons[0].gameObject);
                SetNavigationMode(1);
            }
        }

        /// <summary>
        /// Selects the button of the type now shown; the loop stops after the first match only when
        /// the manifest exists.
        /// </summary>
        public void OnTVChooseCurrentType()
        {
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                if (_typeButtons[i].wordType == tableInfo.wordType)
                {
                    RemoteControlListManifest manifestPri =
                        RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
                    if (manifestPri != null)
                    {
                        manifestPri.Select(_typeButtons[i].gameObject);
                        SetNavigationMode(1);
                        break;
                    }
                }
            }
        }

        void SetManifestDefaultItem(GameObject buttonObj)
        {
            if (_proxy.isTV == false) return;
            var manifest = RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
            if (manifest != null)
            {
                manifest.cursorDefaultItem = buttonObj;
            }
        }

        /// <summary>
        /// Group-1 buttons handle Horizontal and Up; word slots handle Up on the row named "1" and
        /// Submit.
        /// </summary>
        public void OnPressTVButton(RemoteControlButton remoteControlButton, GameObject buttonObj)
        {
            if (_menuButtons.Contains(buttonObj))
            {
                if (remoteControlButton == RemoteControlButton.Horizontal)
                {
                    GameObject obj = null;
                    float distance = 0f;
                    float cellDistance = 0;
                    _dis = 72.5f * AppCore.UI.UIRoot.transform.localScale.x;
                    for (int i = 0; i < _wordButtons.Count; ++i)
                    {
                        if (_wordButtons[i].gameObject.activeInHierarchy)
                        {
                            // Candidates are active slots named "字库小块 (1)" that lie inside the
                            // markers with the _dis margin; distance 0 marks that no candidate has
                            // been found yet, so the nearest one wins.
                            if (_wordButtons[i].name == "字库小块 (1)" &&
                                _wordButtons[i].transform.position.y + _dis < _upTran.position.y &&
                                _wordButtons[i].transform.position.y - _dis > _downTran.position.y)
                            {
                                cellDistance = Vector3.Distance(buttonObj.transform.position, _wordButtons[i].transform.position);
                                if (cellDistance < distance || distance == 0)
                                {
                                    distance = cellDistance;
                                    obj = _wordButtons[i];
                                }
                            }
                        }
                    }

                    if (obj != null)
                    {
                        RemoteControlListManifest manifestPri =
                            RemoteControlManager.GetManifest<RemoteControlListManifest>(_proxy.tvName);
                        if (manifestPri != null)
                        {
                            manifestPri.Select(obj);
                        }
                    }

                    //没有找到合适的，不处理
                }
                else if (remoteControlButton == RemoteControlButton.Up)
                {
                    //练习模式按钮
                    if (_menuButtons.IndexOf(buttonObj) == 0)
                    {
                        AppCore.Facade.SendNotification("wordtablecmds_tv_choose_current_stage");
                        SetNavigationMode(0);
                    }
                }
            }
            else
            {
                if (remoteControlButton == RemoteControlButton.Up && _wordButtons.Contains(buttonObj))
                {
                    if (buttonObj.transform.parent.parent.name == "1")
                    {
                        AppCore.Facade.SendNotification("wordtablecmds_tv_choose_current_stage");
                        SetNavigationMode(0);
                        return;
                    }
                }

                if (remoteControlButton == RemoteControlButton.Submit && _wordButtons.Contains(buttonObj))
                {
                    var currentElement = RemoteControlManager.CurrentManifest.CurrentItem;
                    // Submit leads back to the current type button only when the manifest's
                    // current item is named "字库小块 (1)".
                    if (currentElement.name == "字库小块 (1)")
                    {
                        // 如果当前选中了菜单 选中菜单 跳转
                        OnTVChooseCurrentType();
                    }
                }
            }
        }

        /// <summary>
        /// Only one group has navigation at a time: 0 horizontal, 1 vertical, 2 grid; any other
        /// index changes nothing.
        /// </summary>
        public void SetNavigationMode(int index)
        {
            switch (index)
            {
                case 0:
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        0, RemoteControlNavigation.Mode.Horizontal);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        1, RemoteControlNavigation.Mode.None);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        2, RemoteControlNavigation.Mode.None);
                    break;
                case 1:
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        0, RemoteControlNavigation.Mode.None);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        1, RemoteControlNavigation.Mode.Vertical);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        2, RemoteControlNavigation.Mode.None);
                    break;
                case 2:
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        0, RemoteControlNavigation.Mode.None);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        1, RemoteControlNavigation.Mode.None);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _proxy.tvName,
                        2, RemoteControlNavigation.Mode.Grid);
                    break;
            }
        }

        /// <summary>
        /// Runs only on the table page on TV while this table's manifest is current and scrolling
        /// is on; it drags the content by pointer movement.
        /// </summary>
        void OnTVDrag()
        {
            if (_proxy.currentPageType != WordTableProxy.WordTablePageType.字表) return;
            if (_proxy.isTV == false) return;
            if (RemoteControlManager.CurrentManifest == null ||
                RemoteControlManager.CurrentManifest.key != _proxy.tvName) return;
            if ((this._contentScrollRect.enabled == false)) return;
            if (_isUseTouchInput && UnityEngine.InputSystem.Touchscreen.current != null)
            {
                var touchPhase = UnityEngine.InputSystem.Touchscreen.current.primaryTouch.phase.value;
                // A Moved phase with no drag yet also starts one, so a touch that began before the
                // page was active can still drag.
                if ((touchPhase == UnityEngine.InputSystem.TouchPhase.Began ||
                     (!_isTouching && touchPhase == UnityEngine.InputSystem.TouchPhase.Moved)))
                {
                    if (_isTouching) return;
                    _isTouching = true;
                    _mousePos = UnityEngine.InputSystem.Touchscreen.current.primaryTouch.position.value;
                    // Screen positions become world points through the UI camera, so the deltas
                    // are in world units.
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mousePos);
                    _lastPos = _mousePos;
                }
                else if (touchPhase == UnityEngine.InputSystem.TouchPhase.Moved)
                {
                    if (!_isTouching) return;
                    _lastPos = _mousePos;
                    _mousePos = UnityEngine.InputSystem.Touchscreen.current.primaryTouch.position.value;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mousePos);
                    ScrollTVMove();
                }
                else if (touchPhase == UnityEngine.InputSystem.TouchPhase.Ended)
                {
                    if (!_isTouching) return;
                    _isTouching = false;
                }
            }
            else
            {
                // Without a stored touchscreen the legacy Input API is used; button-down is tested
                // first because GetMouseButton is also true on that frame.
                if (Input.GetMouseButtonDown(0) ||
                    (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (_isTouching) return;
                    _isTouching = true;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
                    _lastPos = _mousePos;
                }
                else if (Input.GetMouseButton(0) ||
                         (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    if (!_isTouching) return;
                    _lastPos = _mousePos;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
                    ScrollTVMove();
                }
                else if (Input.GetMouseButtonUp(0) ||
                         (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    if (!_isTouching) return;
                    _isTouching = false;
                }
            }
        }

        /// <summary>
        /// The y delta is added straight to the anchored y, and _contentY is left as is, so
        /// OnScrollValueChange sees the drag and moves the pool.
        /// </summary>
        private void ScrollTVMove()
        {
            if (_mousePos.y == _lastPos.y) return;
            _tempPos = _content.anchoredPosition3D;
            _tempPos.y = _content.anchoredPosition3D.y + (_mousePos.y - _lastPos.y);
            _content.anchoredPosition3D = _tempPos;
        }

        public void OnApplicationPause(object obj)
        {
            bool isPause = (bool)obj;
        }

        #endregion
    }
}
