/*
 * Drives a word-table panel with a fixed pool of row widgets inside a scroll rect, and treats
 * every row as six words. It filters the table by word type, finds one typed character and scrolls
 * to it, and lets the user select words by tapping a card or by a long press followed by a drag,
 * with the selection kept between a minimum and a maximum count. Call SetProxy first, because it
 * registers the AutoTableProxy whose lists the rest of the class reads, and Init returns early
 * without it. Then call Init, then ShowReady or SetDafaultState, and have the owner call OnUpdate
 * every frame. The proxy's SelectedWords list is the shared state: card clicks, drag selection and
 * the selected-words panel all change it, and the counter and confirm button are refreshed from
 * its count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.WordTable
{
    /// <summary>
    /// Widget bound to an existing panel hierarchy, so every child path in InitFinder and Init must
    /// exist under the given transform.
    /// </summary>
    public class AutoTableWordPanelWidget : BaseWidget
    {
        /// <summary>
        /// Signature of each row's per-frame scroll handler, called with the type currently shown.
        /// </summary>
        public delegate void OnScrollChange(WordType wordType);
        /// <summary>
        /// Signature of each card's handler for a word removed from the selected-words panel.
        /// </summary>
        public delegate void OnDelWord(string word);

        /// <summary>
        /// Height of one row in content units; row positions, content height and scroll offsets are
        /// all multiples of it.
        /// </summary>
        private readonly float _itemHeight = 200f;
        /// <summary>
        /// Lower bound for the content height, and the amount subtracted when clamping how far
        /// LocateWord may scroll.
        /// </summary>
        private readonly float _minHeigh = 665f;

        private AutoTableTypeButtonWidget[] _typeButtons;
        private SelectedWordWidget[] _selectedWords;
        private RectTransform _content;
        private ScrollRect _contentScrollRect;
        private Button _sureButton;
        private Button _openButton;
        private TMP_Text _sureButtonText;
        private GameObject _selectedPanelObj;
        private Button _selectedPanelButton;
        private Transform _selectedPanelContent;
        private TMP_Text _sumText;
        private Button _searchButton;
        private TMP_InputField _searchInput;
        private GameObject _searchSelectEffect;
        private Button _searchMaskButton;
        private Button _searchWordButton;
        private GameObject _empty;
        private List<AutoTableWordLineWidget> _lines;
        private WordType _currentType;
        private AutoTableProxy _autoProxy;
        private WordTableProxy _wordTableProxy;
        private bool _isInSearching;
        private bool _isSelectedPanelScaling;
        /// <summary>
        /// Realtime of the last "maximum reached" toast, so that toast shows at most once every 2
        /// seconds.
        /// </summary>
        private float _showWordTip;
        private AutoTableWordWidget _searchWord;
        private int _minWordSum;
        private int _maxWordSum;
        /// <summary>
        /// When true, OnUpdate forwards scroll changes to the rows every frame; it is false when
        /// all rows of a filter fit in the pool.
        /// </summary>
        private bool _isScrollChange = true;
        /// <summary>
        /// True while a long press has started drag selection; the scroll rect stays disabled until
        /// release.
        /// </summary>
        private bool _isSlidableChoice;//是否允许滑动字卡

        private AnimationCurve _clickCurve;//点击动画曲线
        /// <summary>
        /// Realtime of the last accepted card click, used to ignore clicks closer together than 0.2
        /// seconds.
        /// </summary>
        private float _clickWordTime;

        /// <summary>
        /// Pending long-press timeout; at most one exists, and pointer up or the timeout itself
        /// clears it.
        /// </summary>
        private ITimeHandler _timeHnadler;//计时器

        //滑动字卡
        private OnScrollChange _onScrollChangeCallBack;
        /// <summary>
        /// Multicast of every card's OnDelWord, so that removing a word from the selected-words
        /// panel notifies every card.
        /// </summary>
        private OnDelWord _onDelWordDelegate;

        private System.Action _clickSureButton;
        private System.Action _loadFinishCallback;

        protected AutoTableWordPanelWidget(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            // The WordTableProxy supplies the input mask that SearchByWord opens and LocateWord
            // closes.
            _wordTableProxy = AppCore.Facade.GetProxy<WordTableProxy>("WordTableProxy");
        }

        protected override void OnDispose()
        {
            // Removes the scene proxy that SetProxy registered; this runs even when the panel
            // object is already gone.
            if (_autoProxy != null)
                AppCore.Facade.RemoveProxy("AutoTableProxy");

            // Unity's null check is true for a destroyed object, and the listener cleanup below
            // would then touch dead components.
            if (gameObject == null)
            {
                return;
            }

            _sureButton.onClick.RemoveAllListeners();
            _searchButton.onClick.RemoveAllListeners();
            _searchInput.onEndEdit.RemoveAllListeners();
            _openButton.onClick.RemoveAllListeners();
            _selectedPanelButton.onClick.RemoveAllListeners();
            _searchMaskButton.onClick.RemoveAllListeners();
            _searchWordButton.onClick.RemoveAllListeners();
        }

        protected override void InitFinder()
        {
            // Resolves the fixed child paths of the panel prefab; later methods use these
            // references without null checks.
            _content = FindObject("表格/内容/Content", transform).GetComponent<RectTransform>();
            _empty = FindObject("表格/内容/Empty", transform).gameObject;
            _contentScrollRect = FindObject("表格/内容", transform).GetComponent<ScrollRect>();
            _sureButton = FindObject("表格/下一步", transform).GetComponent<Button>();
            _sureButtonText = FindObject("表格/下一步/Text", transform).GetComponent<TMP_Text>();
            _openButton = FindObject("表格/展开Button", transform).GetComponent<Button>();
            _selectedPanelObj = FindObject("表格/已选汉字", transform);
            _selectedPanelButton = _selectedPanelObj.GetComponent<Button>();
            _selectedPanelContent = FindObject("表格/已选汉字/栏", transform).transform;
            _sumText = FindObject("表格/字数", transform).GetComponent<TMP_Text>();
            _searchSelectEffect = FindObject("表格/内容/选中效果", transform);
            _searchInput = FindObject("表格/菜单/搜索栏", transform).GetComponent<TMP_InputField>();
            _searchButton = FindObject("表格/菜单/搜索栏/Button", transform).GetComponent<Button>();
            _searchMaskButton = FindObject("点击选中消(选汉字)", transform).GetComponent<Button>();
            _searchWordButton = FindObject("点击选中消(选汉字)/字按钮", transform).GetComponent<Button>();
        }

        public void SetProxy(List<string> words, List<string> skipWords, List<string> learnedWords, List<string> unLearnedWords, List<string> wrongWords, List<string> selectedWords)
        {
            // A new AutoTableProxy is registered each call, and all lists are then copied in
            // before Init reads them.
            AppCore.Facade.RegisterSceneProxy(new AutoTableProxy());
            _autoProxy = AppCore.Facade.GetProxy<AutoTableProxy>("AutoTableProxy");
            _autoProxy.SetWordList(words);
            _autoProxy.SetSkipWords(skipWords);
            _autoProxy.SetLearnedWords(learnedWords);
            _autoProxy.SetUnLearnedWords(unLearnedWords);
            _autoProxy.SetWrongWords(wrongWords);
            _autoProxy.SetSelectedWords(selectedWords);
        }

        public void Init(int minWordSum, int maxWordSum, string buttonText)
        {
            // Text and limits are stored even when the proxy is missing; the rest of the setup
            // needs the proxy.
            _sureButtonText.text = buttonText;
            _minWordSum = minWordSum;
            _maxWordSum = maxWordSum;

            if (_autoProxy == null)
            {
                return;
            }
            var typesTran = FindObject("表格/菜单/Group",transform).transform;
            // One type button per child of the menu group; each reports its WordType to
            // OnTypeButtonClick.
            _typeButtons = new AutoTableTypeButtonWidget[typesTran.childCount];
            for (var i = 0; i < typesTran.childCount; i++)
            {
                _typeButtons[i] = AddWidget<AutoTableTypeButtonWidget>(typesTran.GetChild(i));
                _typeButtons[i].Init();
                _typeButtons[i].SetClickCallback(OnTypeButtonClick);
            }

            _lines = new List<AutoTableWordLineWidget>();
            // The existing children of Content form the row pool; rows are reused by index rather
            // than created per word line.
            for (int i = 0; i < _content.childCount; i++)
            {
                _lines.Add(AddWidget<AutoTableWordLineWidget>(_content.GetChild(i)));
            }
            var upTran = FindObject("表格/内容/UppperPos",transform).transform;
            var botTran = FindObject("表格/内容/Bottom", transform).transform;
            // Links the rows into a ring: the first row's lastLine is the last row and the last
            // row's nextLine is the first.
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
                // Every row gets the same proxy, the upper and bottom marker transforms and the
                // row height.
                _lines[i].Init(_autoProxy, upTran, botTran, _itemHeight);

                //滑动接口
                _onScrollChangeCallBack += _lines[i].OnScrollChangeCallBack;
                for (var j = 0; j < _lines[i].words.Length; j++)
                {
                    _onDelWordDelegate += _lines[i].words[j].OnDelWord;
                    // Wires click, press, enter and release of every card to this panel; the last
                    // three drive drag selection.
                    _lines[i].words[j].SetCallback(OnClickWord, OnPointerDown, OnPointerEnter, OnPointerUpWord);
                }
            }

            // Async void and not awaited: Init returns before the sprites finish loading, and the
            // load-finish callback fires later.
            LoadWordStyle();

            //输入框没有文本限制
            _searchInput.characterLimit = 0;

            _sureButton.onClick.AddListener(OnClickSureButton);
            _searchButton.onClick.AddListener(OnClickSearchButton);
            _searchInput.onEndEdit.AddListener(OnInputEndEdit);
            _openButton.onClick.AddListener(OnClickOpenButton);
            _selectedPanelButton.onClick.AddListener(OnClickSelectedPanelButton);
            _searchMaskButton.onClick.AddListener(OnClickSearchMaskButton);
            _searchWordButton.onClick.AddListener(OnClickSearchWordButton);
        }

        /// <summary>
        /// Must be called every frame by the owner: it keeps recycled rows in step with scrolling
        /// and ends drag selection.
        /// </summary>
        public void OnUpdate()
        {
            //滑动字卡事件回调
            if (_isScrollChange)
            {
                // The scroll rect is disabled during drag selection and after SetDafaultState, so
                // rows are not updated then.
                if (_contentScrollRect.enabled)
                {
                   _onScrollChangeCallBack.Invoke(_currentType);
                }
            }
            //移动字卡
            if (_isSlidableChoice)
            {
                // Drag selection ends on mouse release or when the first touch ends, and scrolling
                // is then enabled again.
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    _isSlidableChoice = false;
                    _contentScrollRect.enabled = true;
                }
            }

        }

        /// <summary>
        /// Loads the three board sprites in order: index 0 goes to learned, 1 to wrong and 2 to
        /// skip. The colours are then set and the style is handed to every row. If the widget is
        /// disposed mid-load, or any load returns null, it stops, so no style is applied and the
        /// load-finish callback never fires.
        /// </summary>
        private async void LoadWordStyle()
        {
            var style = new WordStyle();
            string[] paths = new[] { "_segment/ui/字表/已学习底板.png", "_segment/ui/字表/错字底板.png", "_segment/ui/字表/跳过底板.png" };
            for (int i = 0; i < paths.Length; i++)
            {
                IRes<Sprite> res = await AppCore.Res.LoadAsync<Sprite>(paths[i], Token);
                if( IsDisposed )return;
                if (res == null)
                {
                    return;
                }
                if (i <= 0)
                {
                    style.learnedSprite = res.Result;
                }
                else if (i == 1)
                {
                    style.wrongSprite = res.Result;
                }
                else
                {
                    style.skipSprite = res.Result;
                }
            }
            style.unlearnedWordColor = new Color32(152, 183, 210, 255);
            style.wrongWordColor = new Color32(215, 102, 89, 255);
            style.learnedWordColor = new Color32(97, 162, 64, 255);
            style.skipWordColor = new Color32(92, 173, 178, 255);
            for (int i = 0; i < _lines.Count; i++)
            {
                _lines[i].SetWordStyle(style);
            }

            // Only reached after all three sprites loaded, so the callback must be set before
            // loading completes to be called.
            _loadFinishCallback?.Invoke();
        }

        /// <summary>
        /// 预先刷新
        /// </summary>
        public void ShowReady()
        {
            // Highlights the 全部 button, but _currentType itself is not changed here.
            SelectMenuButton(WordType.全部);
            _empty.SetActive(false);
            _contentScrollRect.enabled = true;
            // Height covers all Max6LineSum rows, for example 10 rows give 2000.
            SetContentHeigh(_autoProxy.Max6LineSum);
            for (int i = 0; i < _lines.Count; i++)
            {
                // Row indices are 1-based, so pool slot i shows row i + 1.
                _lines[i].Refresh(i + 1, _currentType);
            }
            _isScrollChange = true;
        }

        /// <summary>
        /// 设置成默认状态
        /// </summary>
        public void SetDafaultState(bool isActive)
        {
            // Resets scroll, drag state and selection; the scroll rect stays disabled until
            // ShowReady enables it.
            _isScrollChange = true;
            _content.anchoredPosition3D = Vector3.zero;
            _isSlidableChoice = false;
            _contentScrollRect.enabled = false;
            SetAllItemDafault();
            _sureButton.gameObject.SetActive(false);
            _currentType = WordType.全部;
            // The selection is cleared before SetSum, so the counter shows 0.
            _autoProxy.SelectedWords.Clear();
            // Closes the selected panel at once with no tween.
            CloseSelectedPanel(false);
            if (isActive == false)
                gameObject.SetActive(false);
            SelectMenuButton(_currentType);
            SetSum();
            _empty.SetActive(false);
        }

        /// <summary>
        /// 根据类型进行完全刷新
        /// </summary>
        /// <param name="wordType"></param>
        private void SearchByType(WordType wordType)
        {
            // Every filter starts from the top with the rows stacked in order and active again.
            _content.anchoredPosition3D = Vector3.zero;
            SetAllItemDafault();
            if (wordType == WordType.全部)
            {
                // 全部 always needs recycling, so scroll callbacks stay on.
                SetContentHeigh(_autoProxy.Max6LineSum);
                for (int i = 0; i < _lines.Count; i++)
                {
                    _lines[i].Refresh(i + 1, WordType.全部);
                }
                _isScrollChange = true;
                _empty.SetActive(false);
                return;
            }
            // Other filters need ceil(count / 6) rows, for example 13 wrong words give 3 rows; a
            // type not listed keeps 0 and shows the empty marker.
            int lineSum = 0;
            if (wordType == WordType.学错字)
            {
                lineSum = Mathf.CeilToInt(_autoProxy.WrongWords.Count * 1.0f / 6);
            }
            else if (wordType == WordType.已学习)
            {
                lineSum = Mathf.CeilToInt(_autoProxy.LearnedWords.Count * 1.0f / 6);
            }
            else if (wordType == WordType.未学习)
            {
                lineSum = Mathf.CeilToInt(_autoProxy.UnLearnedWords.Count * 1.0f / 6);
            }
            else if (wordType == WordType.已跳过)
            {
                lineSum = Mathf.CeilToInt(_autoProxy.SkipWords.Count * 1.0f / 6);
            }
            _empty.SetActive(lineSum == 0);
            for (int i = 0; i < lineSum; i++)
            {
                if (i < _lines.Count)
                {
                    // Refreshes with _currentType rather than wordType; OnTypeButtonClick and
                    // SearchByWord set _currentType before calling, so both match.
                    _lines[i].Refresh(i + 1, _currentType);
                }
            }

            // When the rows fit in the pool, unused slots are hidden and scroll recycling is
            // turned off; only when there are more rows than slots does recycling stay on.
            if (lineSum < _lines.Count)
            {
                for (int i = 0; i < _lines.Count; i++)
                {
                    if (i >= lineSum)
                    {
                        _lines[i].gameObject.SetActive(false);
                    }
                }
                _isScrollChange = false;
            }
            else if (lineSum == _lines.Count)
            {
                _isScrollChange = false;
            }
            else
            {
                _isScrollChange = true;
            }
            SetContentHeigh(lineSum);
        }

        /// <summary>
        /// 选中按钮
        /// </summary>
        /// <param name="wordType"></param>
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
        /// 设置所有行为默认状态
        /// </summary>
        private void SetAllItemDafault()
        {
            // Calling SetAsLastSibling in list order leaves the sibling order equal to pool order,
            // and row i sits at y = -i * 200.
            for (int i = 0; i < _lines.Count; i++)
            {
                _lines[i].rect.SetAsLastSibling();
                _lines[i].rect.anchoredPosition3D = new Vector3(0, -i * _itemHeight, 0);
                if (_lines[i].gameObject.activeSelf == false)
                {
                    _lines[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 设置内容高度
        /// </summary>
        /// <param name="row"></param>
        private void SetContentHeigh(int row)
        {
            // Height is rows times 200 with a floor of 665, for example 3 rows give 600 and so
            // 665, while 10 rows give 2000.
            float heigh = row * _itemHeight;
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, heigh < _minHeigh ? _minHeigh : heigh);
        }

        /// <summary>
        /// 显示选汉字栏
        /// </summary>
        public void ShowSelectedPanel()
        {
            // The panel opens at scale 0 and tweens to 1; the open button is turned 180 degrees as
            // a state cue.
            _selectedPanelObj.SetActive(true);
            SetSum();
            _selectedPanelContent.localScale = Vector3.zero;
            _openButton.transform.localEulerAngles = new Vector3(0, 0, 180);
            // Built on first open: 20 slots, the first reused and the rest cloned from it, so at
            // most 20 selected words can show.
            if (_selectedWords == null)
            {
                //初始化
                var bgTran = _selectedPanelContent.Find("内容");
                _selectedWords = new SelectedWordWidget[20];
                for (int i = 0; i < _selectedWords.Length; i++)
                {
                    if (i == 0)
                    {
                        _selectedWords[i] = AddWidget<SelectedWordWidget>(bgTran.GetChild(0));
                    }
                    else
                    {
                        GameObject newObj = GameObject.Instantiate(bgTran.GetChild(0).gameObject, bgTran);
                        _selectedWords[i] = AddWidget<SelectedWordWidget>(newObj.transform);
                    }
                    _selectedWords[i].SetClickCallback(OnClickSelectedWordCallback);
                }
            }
            for (int i = 0; i < _selectedWords.Length; i++)
            {
                // Slots past the current selection count are hidden, so removing words and
                // reopening shows the list packed again.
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
            // While the 0.3 s tween runs, open, close and slot clicks are ignored; SetLink ties
            // the tween to the content object's lifetime.
            _isSelectedPanelScaling = true;
            _selectedPanelContent.DOScale(1, 0.3f).SetLink(_selectedPanelContent.gameObject).OnComplete(() =>
            {
                _isSelectedPanelScaling = false;
            });
        }

        /// <summary>
        /// 关闭选汉字栏
        /// </summary>
        public void CloseSelectedPanel(bool isDoScale)
        {
            _openButton.transform.localEulerAngles = Vector3.zero;
            // The instant path is used for resets; the animated path deactivates the panel only
            // when the tween completes.
            if (isDoScale == false)
            {
                _selectedPanelContent.localScale = Vector3.zero;
                _selectedPanelObj.SetActive(false);
                return;
            }
            _isSelectedPanelScaling = true;
            _selectedPanelContent.DOScale(0, 0.3f).SetLink(_selectedPanelContent.gameObject).OnComplete(() =>
            {
                _isSelectedPanelScaling = false;
                _selectedPanelObj.SetActive(false);
            });
        }

        /// <summary>
        /// 显示按钮
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowOrHideButton(bool isShow)
        {
            // The confirm button can show only once the selection reaches the minimum, for example
            // with a minimum of 5 and 4 words it stays hidden whatever isShow says.
            if (_autoProxy.SelectedWords.Count >= _minWordSum)
            {
                if (_sureButton.gameObject.activeSelf != isShow)
                {
                    _sureButton.gameObject.SetActive(isShow);
                }
            }
            else
            {
                if (_sureButton.gameObject.activeSelf)
                {
                    _sureButton.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 设置已选汉字栏总数
        /// </summary>
        public void SetSum()
        {
            // Shows "selected/maximum", with the selected count and slash coloured.
            _sumText.text = string.Format("<color=#EF6659FF>{0}/</color>{1}", _autoProxy.SelectedWords.Count, _maxWordSum);
        }

        public void SearchByWord(string word)
        {
            // Ignores new searches until LocateWord finishes, because the mask and row layout
            // belong to the running search.
            if (_isInSearching)
            {
                return;
            }
            _wordTableProxy.OpenMask();
            _isInSearching = true;
            // A search always switches to 全部, because LocateWord computes the row from the full
            // word list.
            _currentType = WordType.全部;
            for (int i = 0; i < _typeButtons.Length; i++)
            {
                if (_currentType == _typeButtons[i].wordType)
                {
                    _typeButtons[i].Select();
                }
                else
                {
                    _typeButtons[i].Unselect();
                }
            }
            SearchByType(WordType.全部);
            // Runs on the current scene's coroutine runner, so the wait inside LocateWord uses
            // that scene's timing.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LocateWord(word));
        }

        /// <summary>
        /// Scrolls the full table so the word's row is in view, lays out the pool rows around it,
        /// then highlights the card. The row number is 1-based: word index 25 gives floor(25 / 6) +
        /// 1 = 5, and its offset is (5 - 1) * 200 = 800. Rows 1 to 3 stay at offset 0. The offset
        /// is capped at content height minus 665, for example 2000 - 665 = 1335.
        /// </summary>
        public System.Collections.IEnumerator LocateWord(string word)
        {
            float tmpPos = 0;
            int row = _autoProxy.WordList.IndexOfReadOnly(x => x == word);
            row = Mathf.FloorToInt(row * 1.0f / 6) + 1;
            if (row <= 3)
            {
                tmpPos = 0;
            }
            else
            {
                tmpPos = (row - 1) * _itemHeight;
            }
            if (tmpPos > _content.sizeDelta.y - _minHeigh)
            {
                tmpPos = _content.sizeDelta.y - _minHeigh;
            }
            _content.anchoredPosition3D = new Vector3(0, tmpPos, 0);
            // If the rows from the target to the last one fit in the pool, the pool is filled from
            // the last row upward. It is placed from the content bottom, and SetAsFirstSibling
            // keeps the sibling order ascending.
            if (_autoProxy.Max6LineSum - row + 1 <= _lines.Count)
            {
                var index = _autoProxy.Max6LineSum;
                var baseY = -_content.sizeDelta.y;
                for (var i = _lines.Count - 1; i >= 0; i--)
                {
                    _lines[i].Refresh(index, WordType.全部);
                    _lines[i].rect.SetAsFirstSibling();
                    baseY += _itemHeight;
                    _lines[i].rect.anchoredPosition3D = new Vector3(0, baseY, 0);
                    index -= 1;
                }
            }
            else if (tmpPos == 0)
            {
                int index = 1;
                float baseY = -tmpPos;
                for (int i = 0; i < _lines.Count; i++)
                {
                    _lines[i].Refresh(index, WordType.全部);
                    _lines[i].rect.SetAsLastSibling();
                    _lines[i].rect.anchoredPosition3D = new Vector3(0, baseY, 0);
                    baseY -= _itemHeight;
                    index++;
                }
            }
            else
            {
                // Otherwise the target row goes in the first pool slot, placed at -tmpPos, and the
                // following rows stack below it.
                int index = row;
                float baseY = -tmpPos;
                for (int i = 0; i < _lines.Count; i++)
                {
                    _lines[i].Refresh(index, WordType.全部);
                    _lines[i].rect.SetAsLastSibling();
                    _lines[i].rect.anchoredPosition3D = new Vector3(0, baseY, 0);
                    baseY -= _itemHeight;
                    index++;
                }
            }
            // After a 0.1 s wait, the search looks through the refreshed pool for the target row
            // and card.
            yield return Coro.Wait(0.1f);
            for (int i = 0; i < _lines.Count; i++)
            {
                if (_lines[i].index == row)
                {
                    for (int j = 0; j < _lines[i].words.Length; j++)
                    {
                        if (_lines[i].words[j].word == word)
                        {
                            // The highlight is re-parented onto the card, and an overlay button is
                            // put over the card so the next tap can select it.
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
            // The mask and search flag are released even when no card matched.
            _wordTableProxy.CloseMask();
            _isInSearching = false;
        }

        /// <summary>
        /// 搜索栏
        /// </summary>
        private void SearchBar()
        {
            // Only the first typed character is searched, and the input is cut to that character.
            if (_searchInput.text == string.Empty)
            {
                return;
            }
            string st = _searchInput.text.Substring(0, 1);
            _searchInput.text = st;
            // The character must fall in U+4E00 to U+9FA5; otherwise the input is cleared and a
            // toast is shown.
            if (Regex.IsMatch(st.ToString(), @"[\u4E00-\u9FA5]+$") == false)
            {
                _searchInput.text = string.Empty;
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100010", null));
                return;
            }
            // Characters not in the word list get a toast and no search.
            if (_autoProxy.WordList.Contains(st) == false)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", AppCore.GetText("100001", null));
                return;
            }
            SearchByWord(st);
        }

        public void SetClickSureButton(System.Action clickCallback)
        {
            _clickSureButton = clickCallback;
        }

        public void SetLoadFinishCallback(System.Action loadFinishCallback)
        {
            _loadFinishCallback = loadFinishCallback;
        }

        #region 点击事件

        /// <summary>
        /// 点击确认按钮
        /// </summary>
        private void OnClickSureButton()
        {
            _clickSureButton?.Invoke();
        }

        public void OnTypeButtonClick(WordType wordType)
        {
            // Type clicks before Init are ignored, and a click on the current type does nothing,
            // so the scroll position is kept.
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
            SearchByType(wordType);
        }

        /// <summary>
        /// 点击搜索按钮
        /// </summary>
        private void OnClickSearchButton()
        {
            SearchBar();
        }

        private void OnInputEndEdit(string str)
        {
            // Ending an edit with empty text does not search.
            if (str == string.Empty)
            {
                return;
            }
            SearchBar();
        }

        public void OnClickSearchMaskButton()
        {
            HideSearchEffect();
        }

        private void OnClickSearchWordButton()
        {
            // Forwards the overlay tap to the located card's own click handler, so it goes through
            // the same debounce and animation.
            if (_searchWord != null)
            {
                _searchWord.OnClickCallBack();
                _searchWord = null;
            }
            OnClickSearchMaskButton();
        }

        private void OnClickOpenButton()
        {
            // Toggles the selected panel, ignoring taps while it is tweening.
            if (_isSelectedPanelScaling)
            {
                return;
            }
            if (_selectedPanelObj.activeSelf)
            {
                CloseSelectedPanel(true);
            }
            else
            {
                ShowSelectedPanel();
            }
        }

        private void OnClickSelectedPanelButton()
        {
            // A tap on the panel background only closes the panel.
            if (_isSelectedPanelScaling)
            {
                return;
            }
            if (_selectedPanelObj.activeSelf)
            {
                CloseSelectedPanel(true);
            }
        }

        public void OnClickSelectedWordCallback(string word, GameObject wordObj)
        {
            if (_isSelectedPanelScaling)
            {
                return;
            }
            // Hides the slot, removes the word and tells every card, then refreshes the counter
            // and the confirm button.
            wordObj.SetActive(false);
            _autoProxy.SelectedWords.Remove(word);
            _onDelWordDelegate.Invoke(word);
            SetSum();
            ShowOrHideButton(true);
        }

        #endregion

        /// <summary>
        /// 点击字卡
        /// </summary>
        /// <param name="wt"></param>
        private void OnClickWord(AutoTableWordWidget wt)
        {
            // Clicks during drag selection are ignored, as are clicks within 0.2 s of the last
            // accepted one.
            if (_isSlidableChoice)
            {
                return;
            }
            if (Time.realtimeSinceStartup - _clickWordTime < 0.2f)
                return;
            _clickWordTime = Time.realtimeSinceStartup;

            // The click curve is resolved once from config, with a constant curve of value 0 when
            // ComplexData is missing.
            _clickCurve ??= AppCore.ComplexData != null
                ? AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").clickCurve)
                : AnimationCurve.Constant(0, 1, 0);
            // The selection toggles only after the 0.2 s scale tween completes.
            wt.transform.DOScale(1.2f, 0.2f).SetEase(_clickCurve).SetLink(wt.gameObject).
                OnComplete(() => { SelectOrDelWord(wt); });
        }
        
        public void OnPointerDown(AutoTableWordWidget wt)
        {
            if (_isSlidableChoice)
            {
                return;
            }

            // Only one long-press timer can wait at a time; if the press is released within 0.2 s,
            // OnPointerUpWord cancels it and the press stays a click.
            if (_timeHnadler != null)
                return;
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, 
                () => { WaitSlidableChoice(wt); }, 0.2f, true);
        }

        public void OnPointerEnter(AutoTableWordWidget wt)
        {
            // In drag mode each card the pointer enters is toggled, so entering an already
            // selected card deselects it.
            if (!_isSlidableChoice)
            {
                return;
            }

            SelectOrDelWord(wt);
        }

        public void OnPointerUpWord()
        {
            if (_timeHnadler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHnadler);
                _timeHnadler = null;
            }
        }

        public void SelectOrDelWord(AutoTableWordWidget wt)
        {
            // Toggles the card's word in SelectedWords; the tick is shown or hidden through its
            // scale.
            if (_autoProxy.SelectedWords.Contains(wt.word))
            {
                wt.tickTran.localScale = Vector3.zero;
                _autoProxy.SelectedWords.Remove(wt.word);
            }
            else
            {
                // At the maximum a new word is refused, and the toast appears at most once every 2
                // seconds. For example, with a maximum of 20 and 20 selected, a tap 1 s after the
                // last toast shows nothing.
                if (_autoProxy.SelectedWords.Count >= _maxWordSum)
                {
                    if (Time.realtimeSinceStartup - _showWordTip < 2)
                    {
                        return;
                    }
                    _showWordTip = Time.realtimeSinceStartup;
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", string.Format(AppCore.GetText("400001", null), _maxWordSum.ToString()));
                    return;
                }
                wt.tickTran.localScale = Vector3.one;
                _autoProxy.SelectedWords.Add(wt.word);
            }
            SetSum();
            ShowOrHideButton(true);
        }

        /// <summary>
        /// 等待滑动选汉字玩法
        /// </summary>
        /// <param name="wt"></param>
        private void WaitSlidableChoice(AutoTableWordWidget wt)
        {
            // The handle is cleared first so that the next press can start a new timer.
            _timeHnadler = null;
            if (_isSlidableChoice)
            {
                return;
            }

            _isSlidableChoice = true;
            if (_contentScrollRect != null)
            {
                // Scrolling is disabled so that the drag selects cards instead of moving the list;
                // OnUpdate enables it again on release.
                _contentScrollRect.enabled = false;
            }
            SelectOrDelWord(wt);
        }

        public void HideSearchEffect()
        {
            // The highlight stays parented to the last located card and is only hidden.
            _searchMaskButton.gameObject.SetActive(false);
            _searchInput.text = string.Empty;
            _searchSelectEffect.SetActive(false);
        }
    }
}
