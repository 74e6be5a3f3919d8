/*
 * Shows the words currently chosen for skipping as a grid in a scroll view, using a pool of at
 * most 81 word widgets that are recycled while scrolling. Show grows the pool as needed, then lays
 * out the content or an empty state. OnUpdate tracks the scroll direction and passes it to every
 * pooled word widget, so that widgets leaving the view move to the other end of the list. A delete
 * click on a word widget comes back to OnClickDelButton, which removes the word from the proxy's
 * SkipWordList and tells every widget to shift its text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class SelectedTableWidget:BaseWidget
    {
        public delegate void OnDelWord(int index, string word);
        public delegate void OnScrollChange(bool isUp, int wordTextSum, GridLayoutGroup gridLayout, Transform upperPos, Transform bottomPos);

        /// <summary>
        /// Smallest content height. Shorter content is padded up to this value, and scrolling is
        /// turned off.
        /// </summary>
        private readonly float _minHeigh = 815;
        /// <summary>
        /// Cap on the number of pooled word widgets. It is also the index stride by which a
        /// recycled widget jumps through the word list.
        /// </summary>
        private readonly int _maxTexSum = 81;
        private bool _isShow;
        private int _wordSum;
        private bool _isUp = true;
        /// <summary>
        /// Recycling in OnUpdate runs only while this flag is true. ShowContent and
        /// OnClickDelButton set it true only when there are more words than pooled widgets.
        /// </summary>
        private bool _isScrollChange = true;
        private float _lastY;
        private SkipTableProxy _skipTableProxy;
        private float _checkTime;
        private RectTransform _top;
        private RectTransform _bottom;
        private List<SelectedTableWordWidget> _wordTexts;
        public OnDelWord onDelWordDelegate;
        private OnScrollChange _onScrollChangeCallBack;
        private RectTransform _content;
        private ScrollRect _contentScrollRect;
        private Transform _contentUpperPos;
        private Transform _contentBottomPos;
        private GameObject _scrollBar;
        private GameObject _emptyObj;
        private GridLayoutGroup _gridLayout;

        protected SelectedTableWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Registers the template word widget already under Contents as the first pool entry and
        /// subscribes it to the scroll and delete broadcasts. Then builds two empty marker objects
        /// anchored at the top centre and bottom centre of this widget; OnUpdate uses them to check
        /// the scroll direction.
        /// </summary>
        protected override void Initialize()
        {
            _skipTableProxy = AppCore.Facade.GetProxy<SkipTableProxy>("SkipTableProxy");
            _wordTexts = new List<SelectedTableWordWidget>();
            SelectedTableWordWidget word = AddWidget<SelectedTableWordWidget>(_content.GetChild(0));
            _wordTexts.Add(word);
            word.Init(_skipTableProxy, OnClickDelButton);
            _onScrollChangeCallBack += word.OnScrollChangeCallBack;
            onDelWordDelegate += word.OnDelWord;
            var top = new GameObject("Top");
            top.transform.SetParent(transform);
            _top = top.AddComponent<RectTransform>();
            _top.anchorMin = new Vector2(0.5f, 1);
            _top.anchorMax = new Vector2(0.5f, 1);
            _top.pivot = Vector2.one * 0.5f;
            _top.anchoredPosition3D= Vector3.zero;
            var bottom = new GameObject("Bottom");
            bottom.transform.SetParent(transform);
            _bottom = bottom.AddComponent<RectTransform>();
            _bottom.anchorMin = new Vector2(0.5f, 0);
            _bottom.anchorMax = new Vector2(0.5f, 0);
            _bottom.pivot = Vector2.one * 0.5f;
            _bottom.anchoredPosition3D = Vector3.zero;
        }

        /// <summary>
        /// The direction comes from the change in the content's y since the last update. An
        /// unchanged y keeps the previous direction.
        /// </summary>
        public void OnUpdate()
        {
            if (!_isShow)
                return;
            if (!_isScrollChange)
                return;
            if (_content.anchoredPosition3D.y > _lastY) {
                _isUp = true;
                _lastY = _content.anchoredPosition3D.y;
            }
            else if (_lastY > _content.anchoredPosition3D.y) {
                _isUp = false;
                _lastY = _content.anchoredPosition3D.y;
            }

            // Every 3 seconds of accumulated time, the direction is corrected. If the first child
            // is below the bottom marker while moving up, the direction flips to down. If the last
            // child is above the top marker while moving down, it flips to up.
            _checkTime += Time.deltaTime;
            if (_checkTime >3) {
                _checkTime = 0;
                if (_isUp)
                {
                    if (_content.GetChild(0).position.y < _bottom.position.y)
                    {
                        _isUp = false;
                    }
                }
                else {
                    if (_content.GetChild(_content.childCount-1).position.y>_top.position.y)
                    {
                        _isUp = true;
                    }
                }
            }
            // Every pooled widget receives the direction, the pool size 81 as its recycling
            // stride, and the grid and limit markers.
            _onScrollChangeCallBack?.Invoke(_isUp, _maxTexSum, _gridLayout, _contentUpperPos, _contentBottomPos);
        }
        
        public void Show() {
            _isShow = true;
            gameObject.SetActive(true);
            // _wordSum is refreshed here, then the pool grows by cloning the template, up to 81
            // entries. Example: with 1 widget pooled and 30 words, 29 clones are made. With 200
            // words, 80 are made, giving 81.
            _wordSum = _skipTableProxy.SkipWordList.Count;
            if (_wordSum > _wordTexts.Count)
            {
                int addSum = _maxTexSum >= _wordSum
                    ? _wordSum - _wordTexts.Count
                    : _maxTexSum - _wordTexts.Count;
                for (int i = 0; i < addSum; ++i)
                {
                    GameObject obj=GameObject.Instantiate(_wordTexts[0].gameObject, _content);
                    var widget = AddWidget<SelectedTableWordWidget>(obj.transform);
                    _wordTexts.Add(widget);
                    widget.Init(_skipTableProxy, OnClickDelButton);
                    _onScrollChangeCallBack += widget.OnScrollChangeCallBack;
                    onDelWordDelegate += widget.OnDelWord;
                }
            }
            if (_skipTableProxy.SkipWordList.Count > 0) {
                ShowContent();
            }
            else {
                ShowEmpty();
            }
        }
        
        private void ShowContent()
        {
            _content.gameObject.SetActive(true);
            _emptyObj.SetActive(false);
            // The content height covers every row, not only the pooled ones, so the scroll range
            // matches the full list. Example: 23 words at 5 per row give 5 rows. The height is the
            // top and bottom padding plus 5 cell heights plus 4 spacings. Below 815 it is raised
            // to 815, and the ScrollRect and scrollbar are disabled.
            int lineSum = Mathf.CeilToInt(_skipTableProxy.SkipWordList.Count * 1f / _skipTableProxy.lineWordSum);
            float heigh = _gridLayout.padding.top + _gridLayout.padding.bottom + lineSum * _gridLayout.cellSize.y +
                          (lineSum - 1) * _gridLayout.spacing.y;
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, heigh > _minHeigh ? heigh : _minHeigh);
            _contentScrollRect.enabled = heigh > _minHeigh;
            _scrollBar.SetActive(heigh > _minHeigh);
            if (_wordSum <= _maxTexSum)
            {
                _isScrollChange = false;
            }
            else {
                _isScrollChange = true;
            }
            // Scroll state resets to the top, so the widgets laid out from index 0 below match
            // what is visible.
            _content.anchoredPosition3D = Vector3.zero;
            _lastY = 0;
            _isUp = true;
            int posX = 0;
            int posY = 0;
            // Widgets are placed by hand in row-major order, starting at the top-left padding.
            // Each one also receives its column and row so it can work out its list index. Widgets
            // beyond the word count are hidden.
            var pos = new Vector3(_gridLayout.padding.left, -_gridLayout.padding.top);
            for (int i = 0; i < _wordTexts.Count; ++i)
            {
                if (i < _wordSum)
                {
                    _wordTexts[i].SetActive(true);
                    _wordTexts[i].SetWord(_skipTableProxy.SkipWordList[i], new Vector2(posX, posY));
                    _wordTexts[i].tran.anchoredPosition3D = pos;
                    posX++;
                    if (posX >= _skipTableProxy.lineWordSum) {
                        posX = 0;
                        posY++;
                    }
                    pos=new Vector3(posX*(_gridLayout.cellSize.x+_gridLayout.spacing.x)+_gridLayout.padding.left,
                        -posY*(_gridLayout.cellSize.y+_gridLayout.spacing.y)-_gridLayout.padding.top, 0);
                }
                else {
                    _wordTexts[i].SetActive(false);
                }
            }
        }
        
        private void ShowEmpty() {
            _content.gameObject.SetActive(false);
            _contentScrollRect.enabled = false;
            _scrollBar.SetActive(false);
            _emptyObj.SetActive(true);
            _isScrollChange = false;
        }
        public void Hide() {
            _isShow = false;
            _isScrollChange = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Deleting requires VIP; otherwise the VIP window is requested and nothing changes. A word
        /// no longer in the list is ignored, so repeated clicks do nothing.
        /// </summary>
        public void OnClickDelButton(int index, string word)
        {
            if (!_skipTableProxy.isVip)
            {
                AppCore.Facade.SendNotification("appcmd_open_vip_window", MemberSource.识字表_跳字);
                return;
            }

            if (!_skipTableProxy.SkipWordList.Contains(word))
                return;

            _skipTableProxy.SkipWordList.Remove(word);
            // Widgets at or past the removed index re-read their text from the shortened list
            // before any resizing happens.
            onDelWordDelegate.Invoke(index, word);
            // Row counts before and after the removal are compared, and the content resizes only
            // when a whole row disappears. Example: going from 11 to 10 words at 5 per row drops
            // from 3 rows to 2. The content's y then moves back by one cell height plus spacing,
            // never below 0.
            int lastLineSum = Mathf.CeilToInt(_wordSum * 1f / _skipTableProxy.lineWordSum);
            _wordSum = _skipTableProxy.SkipWordList.Count;
            int lineSum = Mathf.CeilToInt(_wordSum * 1f / _skipTableProxy.lineWordSum);
            if (lastLineSum == lineSum)
                return;
            float scrollPos = _content.anchoredPosition3D.y - (lastLineSum - lineSum) * (_gridLayout.cellSize.y+_gridLayout.spacing.y);
            if (scrollPos < 0)
            {
                scrollPos = 0;
            }
            float heigh = _gridLayout.padding.top + _gridLayout.padding.bottom + lineSum * _gridLayout.cellSize.y +
                          (lineSum - 1) * _gridLayout.spacing.y;
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, heigh > _minHeigh ? heigh : _minHeigh);
            _content.anchoredPosition3D = new Vector3(_content.anchoredPosition3D.x, scrollPos, 0);
            _contentScrollRect.enabled = heigh > _minHeigh;
            _scrollBar.SetActive(heigh > _minHeigh);
            
            // Recycling stays on only while there are more words than widgets in the pool.
            if (_wordSum <= _maxTexSum)
            {
                _isScrollChange = false;
            }
            else {
                _isScrollChange = true;
            }
            // Removing the last word switches to the empty state.
            if (_wordSum == 0)
                ShowEmpty();
        }

        /// <summary>
        /// Contents supplies both the RectTransform and the GridLayoutGroup. The grid's padding,
        /// cell size and spacing drive all the manual positioning. UpperPos and BottomPos are the
        /// limits handed to word widgets for recycling.
        /// </summary>
        protected override void InitFinder()
        {
            _content = FindObject("Contents", transform).GetComponent<RectTransform>();
            _contentScrollRect = transform.GetComponent<ScrollRect>();
            _contentUpperPos = FindObject("UpperPos", transform).transform;
            _contentBottomPos = FindObject("BottomPos", transform).transform;
            _scrollBar = FindObject("Scrollbar", transform);
            _emptyObj = FindObject("Empty", transform);
            _gridLayout = FindObject("Contents", transform).GetComponent<GridLayoutGroup>();
        }
    }
}
