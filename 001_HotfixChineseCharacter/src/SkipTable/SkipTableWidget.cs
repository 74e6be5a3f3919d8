/*
 * Drives a vertically scrolling table of characters grouped into chapters, using fixed pools of
 * row and chapter widgets that are re-pointed at different lines as the content moves. Initialize
 * collects the pools from the content's children and subscribes every row, chapter and word cell
 * to multicast delegates. OnUpdate then broadcasts the scroll direction and bounds to them each
 * frame, and scrolls automatically while a slide selection is active. Skip-word state, the slide
 * flag and the in-range lists live in SkipTableProxy, which this widget shares with its children.
 * SearchByWord jumps the content to a character's line, refills the pools and can highlight that
 * cell.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using Task = System.Threading.Tasks.Task;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class SkipTableWidget : BaseWidget
    {
        /// <summary>
        /// Shared with the rows and chapter items: it holds the scroll rect, the pool sizes, the
        /// skip word list, the slide-selection flag and the in-range and out-of-range lists that
        /// OnUpdate reads.
        /// </summary>
        private SkipTableProxy _skipTableProxy;
        private bool _isShow;
        /// <summary>
        /// Content y from the previous OnUpdate. Direction is found by comparing against it; when y
        /// is unchanged, _isUp keeps its last value.
        /// </summary>
        private float _contentY;
        private bool _isUp;
        private Vector3 _tempPos;              //临时数据
        private float _tempValue;              //临时数据
        /// <summary>
        /// Caps the in-range recheck loop in OnUpdate at 50 passes per frame.
        /// </summary>
        private int _checkCount;               //检测同屏单元数量计数
        /// <summary>
        /// SearchByWord never scrolls past content height minus this value, e.g. content height
        /// 3000 gives a maximum posY of 2250.
        /// </summary>
        private readonly float _minHeigh = 750;//最小高度范围

        private RectTransform _content;                    //内容
        private ScrollRect _contentScrollRect;             //滑动区域
        private Transform _contentUpperPos;                //上界
        private Transform _contentBottomPos;               //下界
        private Image _searchEffect;                       //寻字效果
        private Transform _top;                            //顶部
        private Transform _bottom;                         //底部

        protected SkipTableWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Reads _content, so the lookups in InitFinder must already have run. Every child under
        /// "字内容" becomes a row in the pool and every child under "阶段内容" becomes a chapter item, and
        /// each one is added to the delegates that OnUpdate and the skip callbacks invoke.
        /// </summary>
        protected override void Initialize()
        {
            _skipTableProxy = AppCore.Facade.GetProxy<SkipTableProxy>("SkipTableProxy");
            items = new List<SkipTableItemWidget>();
            var temp = _content.Find("字内容");
            for (var i = 0; i < temp.childCount; i++)
            {
                var item = AddWidget<SkipTableItemWidget>(temp.GetChild(i));
                items.Add(item);
                _onScrollChangeCallBack += item.OnScrollChangeCallBack;
            }

            _chapterItems = new List<SkipTableChapterItemWidget>();
            temp = _content.Find("阶段内容");
            for (int i = 0; i < temp.childCount; i++)
            {
                var item = AddWidget<SkipTableChapterItemWidget>(temp.GetChild(i));
                _chapterItems.Add(item);
                _onChapterScrollChangeCallBack += item.OnScrollChangeCallBack;
                // Word-level skip changes from any cell reach every chapter item through this
                // delegate, which is fed by OnChangeSkip.
                _onChangeSkipWordsCallBack += item.OnChangeSkipWords;//全选按钮消失
                item.SetClickCallback(OnClickAllButton);             //全选按钮监听
            }
            _skipTableProxy.contentScrollRect = _contentScrollRect;  //将滑动区域赋值
            // The pool sizes are stored in the proxy so that code holding only the proxy can read
            // how many rows and chapters the pools have.
            _skipTableProxy.itemPreSum = items.Count;                //回收的行跳过的行数
            _skipTableProxy.itemChapterPreSum = _chapterItems.Count;

            // Each word cell of each row is hooked up: slide unlock, select-all from a chapter,
            // and reporting its own skip change back to OnChangeSkip.
            for (var i = 0; i < items.Count; i++)
            {
                for (var j = 0; j < items[i].words.Length; j++)
                {
                    _onSlidableCallBack += items[i].words[j].OnSlidable;                    //无字范围是否解锁
                    _onClickAllButtonCallBack += items[i].words[j].OnClickAllButton;        //判断是否是已学习字，加入跳过列表
                    items[i].words[j].SetChangeCallback(OnChangeSkip);                      //点击和滑动生字判断是否加入跳过字表
                }
            }
            
            // Both methods are async void and are not awaited, so Initialize returns before the
            // sprites arrive and the styles are applied later.
            LoadWordStyle();
            LoadSprite();
        }

        //加载跳过样式
        private async void LoadWordStyle()
        {
            var style = new WordStyle
            {
                unlearnedWordColor = new Color32(152, 183, 210, 255),
                wrongWordColor = new Color32(215, 102, 89, 255),
                learnedWordColor = new Color32(97, 162, 64, 255),
                skipWordColor = new Color32(92, 173, 178, 255)
            };
            var paths = new string[]
            {
                "_segment/ui/字表/已学习底板.png",
                "_segment/ui/字表/错字底板.png",
                "_segment/ui/字表/跳过底板.png"
            };

            // Loads run one after another, and the loop index picks the sprite field. If the
            // widget is disposed or a load returns null, the method returns before any cell
            // receives a style.
            for (var i = 0; i < paths.Length; i++)
            {
                var order = await AppCore.Res.LoadAsync<Sprite>(paths[i], Token); //加载底图
                if (IsDisposed || order == null)
                {
                    return;
                }

                if (i == 0)
                {
                    style.learnedSprite = order.Result;
                }
                else if (i == 1)
                {
                    style.wrongSprite = order.Result;
                }
                else if (i == 2)
                {
                    style.skipSprite = order.Result;
                }
            }
                
            // Runs only after all three sprites are loaded; the same WordStyle instance is handed
            // to every cell.
            for (var i = 0; i < items.Count; i++)
            {
                for (var j = 0; j < items[i].words.Length; j++)
                {
                    items[i].words[j].SetStyle(style);
                }
            }
        }
        
        //加载选中章节样式
        private async void LoadSprite()
        {
            var order = await AppCore.Res.LoadAsync<Sprite>("_com/ui/dynamicload/绿点.png", Token); //加载底图
            // Unlike LoadWordStyle, this also checks IsLoaded; on any failure no chapter gets a
            // selected sprite.
            if (IsDisposed || order == null || order.IsLoaded == false)
            {
                return;
            }
            
            for (var i = 0; i < _chapterItems.Count; i++)
            {
                _chapterItems[i].SetSelectedSprite(order.Result);   //设置选中章节样式
            }
        }

        #region 角色

        public List<SkipTableItemWidget> items;
        private List<SkipTableChapterItemWidget> _chapterItems;

        #endregion
        
        #region 回调

        /// <summary>
        /// Handlers receive the direction plus the content's upper and lower bound transforms and
        /// the viewport top and bottom transforms.
        /// </summary>
        public delegate void OnScrollChange(bool isUp, Transform upperPos, Transform bottomPos,Transform top ,Transform bottm);
        public delegate void OnSlidable();
        public delegate void OnClickAll(SkipTableChapter info);
        public delegate void OnChangeSkipWords(string word,bool isAdd);
        
        private OnScrollChange _onScrollChangeCallBack;
        private OnScrollChange _onChapterScrollChangeCallBack;
        private OnSlidable _onSlidableCallBack;                      //解锁生字
        private OnClickAll _onClickAllButtonCallBack;                //点击章节选择
        private OnChangeSkipWords _onChangeSkipWordsCallBack;

        #endregion
        
        #region 配置

        //初始化
        public void Init()
        {
            // Content height is the last line's absolute y plus one row height, e.g. PosY -2400
            // and itemHeight 120 give 2520. If the last line isn't found, the height is 0.
            var maxLine = Finder.Get<SkipTableLine>(_skipTableProxy.maxLine);
            var height = (maxLine == null) ? 0f : Mathf.Abs(maxLine.PosY)
                                                + _skipTableProxy.itemHeight;   //判断内容列表是否为空
            _content.sizeDelta = new Vector2(_content.sizeDelta.x, height);
        }

        //显示
        public void Show(bool isOriginal)      //是否是第一次初始化
        {
            if (isOriginal)         //第一次显示
            {
                SetContentPos(Vector3.zero);
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Refresh(i + 1, _contentUpperPos, _contentBottomPos);
                }

                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    _chapterItems[i].Refresh(i + 1);
                }
            }

            // Re-enabled here because slide selection in OnUpdate can leave the scroll rect
            // disabled.
            _contentScrollRect.enabled = true;
            _isShow = true;
            gameObject.SetActive(true);
        }

        //隐藏
        public void Hide()
        {
            _isShow = false;
            gameObject.SetActive(false);
        }
        
        //更新和判定单元
        public void OnUpdate()
        {
            if (_isShow == false)
            {
                return;
            }

            //同屏判定
            if (_contentScrollRect.enabled == true)
            {
                // A larger anchored y means the content moved up, e.g. from 300 to 320 sets _isUp
                // to true.
                if (_content.anchoredPosition3D.y > _contentY)
                {
                    _isUp = true;
                }
                else if (_content.anchoredPosition3D.y < _contentY)
                {
                    _isUp = false;
                }

                // Broadcast every visible frame, even when the content has not moved.
                _onScrollChangeCallBack(_isUp, _contentUpperPos, _contentBottomPos, _top, _bottom);
                _onChapterScrollChangeCallBack(_isUp, _contentUpperPos, _contentBottomPos, _top, _bottom);

                // When no row is reported in range, which can happen after a jump, the direction
                // is turned toward whichever side still has rows and the broadcast is repeated, up
                // to 50 times. If neither side has any, the direction stays as it is until the cap
                // is reached.
                _checkCount = 50;
                while (_skipTableProxy.InRangeItems.Count == 0)
                {
                    if (_isUp && _skipTableProxy.OnDownRangeItems.Count > 0)
                    {
                        _isUp = false;
                    }
                    else if (_isUp == false && _skipTableProxy.OnUpRangeItems.Count > 0)
                    {
                        _isUp = true;
                    }
                    _onScrollChangeCallBack(_isUp, _contentUpperPos, _contentBottomPos, _top, _bottom);
                    _onChapterScrollChangeCallBack(_isUp, _contentUpperPos, _contentBottomPos, _top, _bottom);

                    _checkCount--;
                    if (_checkCount <= 0)
                    {
                        break;
                    }
                }

                // Recorded after the loop, so the next frame compares against the position these
                // broadcasts saw.
                _contentY = _content.anchoredPosition3D.y;
            }

            //主动滑动检测
            if (_skipTableProxy.IsSlidableChoice)
            {
                // Releasing the mouse or the first touch ends slide mode and gives dragging back
                // to the scroll rect.
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    _skipTableProxy.IsSlidableChoice = false;
                    _skipTableProxy.contentScrollRect.enabled = true;
                    return;
                }

                // The pointer is converted with the UI camera so it can be compared with the world
                // y of _top and _bottom.
                _tempPos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
                if (_tempPos.y < _bottom.position.y) //下界
                {
                    if (_contentScrollRect.enabled == false)
                    {
                        _contentScrollRect.enabled = true;
                    }
                    // In ScrollRect, 0 is the bottom and 1 is the top. The step is 0.01 per
                    // second, e.g. about 0.00017 per frame at 60 fps, and it is clamped at 0.
                    if (_contentScrollRect.verticalNormalizedPosition > 0)
                    {
                        _tempValue = _contentScrollRect.verticalNormalizedPosition;
                        _tempValue -= 0.01f * Time.deltaTime;
                        if (_tempValue < 0)
                        {
                            _tempValue = 0;
                        }

                        _contentScrollRect.verticalNormalizedPosition = _tempValue;
                    }
                }
                else if (_tempPos.y > _top.position.y) //上界
                {
                    if (_contentScrollRect.enabled == false)
                    {
                        _contentScrollRect.enabled = true;
                    }
                    // Mirror of the bottom edge: moves toward 1 at 0.01 per second and clamps at
                    // 1.
                    if (_contentScrollRect.verticalNormalizedPosition < 1)
                    {
                        _tempValue = _contentScrollRect.verticalNormalizedPosition;
                        _tempValue += 0.01f * Time.deltaTime;
                        if (_tempValue > 1)
                        {
                            _tempValue = 1;
                        }

                        _contentScrollRect.verticalNormalizedPosition = _tempValue;
                    }
                }
                else if (_contentScrollRect.enabled) //速度暂停
                {
                    _contentScrollRect.enabled = false;
                }
            }
        }
        
        //设置内容区域位置
        private void SetContentPos(Vector3 pos)
        {
            _content.anchoredPosition3D = pos;
            // Keeping _contentY in sync means a programmatic jump is not read as user scrolling on
            // the next OnUpdate.
            _contentY = pos.y;
        }

        //显示寻字闪烁效果
        public void ShowSearchEffect(Transform wordParent)
        {
            _searchEffect.transform.SetParent(wordParent);
            _searchEffect.transform.localPosition = Vector3.zero;
            _searchEffect.gameObject.SetActive(true);
            // Starts fully transparent, then fades to opaque in 0.5 s and back without end.
            // SetLink ties the tween's lifetime to the effect's GameObject.
            _searchEffect.color = new Color32(255,32,254,0);
            _searchEffect.DOFade(1, 0.5f).SetLoops(-1, LoopType.Yoyo).SetLink(_searchEffect.gameObject);
        }

        //关闭寻字闪烁效果
        public void CloseSearchEffect()
        {
            // The looping fade is killed before hiding so it doesn't keep running on the inactive
            // image.
            _searchEffect.DOKill();
            _searchEffect.gameObject.SetActive(false);
        }

        #endregion

        #region 回调

        //根据点击字寻找列表活动位置（“搜索回调”窗口寻字）
        public IEnumerator SearchByWord(string word, bool isLocate = true)
        {
            int row = 1;
            var lines = Finder.All<SkipTableLine>();
            var lineData = lines[0];
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i].GetWords(lines[i].LINE).Contains(word))
                {
                    row = lines[i].LINE;
                    lineData = lines[i];
                    break;
                }
            }

            float posY = row <= 2 ? 0 : Mathf.Abs(lineData.PosY);
            if (posY > (_content.sizeDelta.y - _minHeigh))
            {
                posY = _content.sizeDelta.y - _minHeigh;
            }
            SetContentPos(new Vector3(0,posY,0));

            if (_skipTableProxy.maxLine - row + 1 <= items.Count)     //若末尾行字距小于单元数量，从末尾向上刷新
            {
                int lineIndex = _skipTableProxy.maxLine;
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    items[i].Refresh(lineIndex, _contentUpperPos, _contentBottomPos);
                    lineIndex--;
                }
                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    _chapterItems[i].Refresh(_skipTableProxy.maxChapter - i);
                }
            }
            else if (posY == 0)                                       //若活动行为开头，那么开始进入第一屏
            {
                int lineIndex = 1;
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Refresh(lineIndex, _contentUpperPos, _contentBottomPos);
                    lineIndex++;
                }

                for (int i = 0; i < _chapterItems.Count; i++)
                {
                    _chapterItems[i].Refresh(1+i);
                }
            }
            else                                                      //其它情况，按顺序开始下落
            {
                // Rows start at the found line, and the chapter window is chosen from the word's
                // lesson.
                int lineIndex = row;
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Refresh(lineIndex, _contentUpperPos, _contentBottomPos);
                    lineIndex++;
                }

                var wordData = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(word);
                //章节位置
                var chapter = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").ConvertToChapter(wordData.Lesson);
                // Keeps two chapters before the target where possible, e.g. chapter 10 of 20 gives
                // 8, 9, 10, and so on. The window is pinned to the start for chapters 3 and below
                // and to the end for the last three.
                if (chapter <= 3)
                {
                    for (int i = 0; i < _chapterItems.Count; i++)
                    {
                        _chapterItems[i].Refresh(1 + i);
                    }
                }
                else if (chapter >= _skipTableProxy.maxChapter - 2)
                {
                    for (int i = 0; i < _chapterItems.Count; i++)
                    {
                        _chapterItems[i].Refresh(_skipTableProxy.maxChapter - i);
                    }
                }
                else
                {
                    for (int i = 0; i < _chapterItems.Count; i++)
                    {
                        _chapterItems[i].Refresh(chapter - 2 + i);
                    }
                }
            }
            // With isLocate false, the list is only repositioned and nothing is highlighted.
            if (isLocate == false)
            {
                yield break;
            }

            // Waits 0.1 s before looking up cells. Only the row now mapped to the found line is
            // searched, and the loop stops after that row whether or not the word matched.
            yield return Coro.Wait(0.1f);
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].lineIndex != row)
                {
                    continue;
                }   
                for (int j = 0; j < items[i].words.Length; j++)
                {
                    if (items[i].words[j].word == word)
                    {
                        ShowSearchEffect(items[i].words[j].transform);
                        // The matched cell object is passed with the notification.
                        AppCore.Facade.SendNotification("skiptablecmds_open_search_mask", items[i].words[j]);
                        yield break;
                    }
                }
                break;
            }
        }

        //即时生效（一方面操作加入和取消跳过字后）
        public void OnRefreshTable()
        {
            // An empty list returns at once, so the cells are not re-judged either.
            if (_skipTableProxy.SkipWordList.Count == 0)
            {
                return;
            }

            // The pending list is cleared first, then each cell re-evaluates its type, then the
            // green dots are removed from every chapter.
            _skipTableProxy.SkipWordList.Clear();                               //清除淡绿字待跳过名单
            for (var i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items[i].words.Length; j++)
                {
                    items[i].words[j].JudgeWordType();
                }
            }

            for (int i = 0; i < _chapterItems.Count; i++)                       //清除章节内所有绿点
            {
                _chapterItems[i].RemoveAll();
            }
        }

        //开启滑动解锁选中
        public void OnSlidableWord()
        {
            // Null-conditional because nothing may be subscribed if the pool had no word cells.
            _onSlidableCallBack?.Invoke();
        }

        //停止解锁
        public void OnCloseSlidable()
        {
            for (var i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items[i].words.Length; j++)
                {
                    items[i].words[j].OnCloseSlidable();
                }
            }
        }

        //点击全选（表单和快捷工具共用）
        private void OnClickAllButton(SkipTableChapter info, bool isAdd)
        {
            // Each char of the chapter's word string is treated as one word. Adding skips words
            // already present and removing skips absent ones, so the list gains no duplicates. All
            // word cells are notified afterwards.
            string wordArray = info.ConvertWords();
            for (var i = 0; i < wordArray.Length; i++)
            {
                var word = wordArray[i].ToString();
                if (isAdd)      //添加
                {
                    if (_skipTableProxy.SkipWordList.Contains(word) == false)
                    {
                        _skipTableProxy.SkipWordList.Add(word);
                    }
                }
                else            //删除
                {
                    if (_skipTableProxy.SkipWordList.Contains(word))
                    {
                        _skipTableProxy.SkipWordList.Remove(word);
                    }
                }
            }

            _onClickAllButtonCallBack?.Invoke(info);
        }

        //改变跳过字表字
        private void OnChangeSkip(string word, bool isAdd)
        {
            // Forwards a single cell's change to every chapter item subscribed in Initialize.
            _onChangeSkipWordsCallBack?.Invoke(word, isAdd);
        }
        //关闭章节时更新
        public void OnCloseStage()
        {
            for (var i = 0; i < items.Count; i++)
            {
                // Each row is refreshed against the line it already shows, so the mapping doesn't
                // change.
                items[i].Refresh(items[i].lineIndex, _contentUpperPos, _contentBottomPos);
            }
        }
        #endregion

        /// <summary>
        /// Objects are found by name under this transform, and the ScrollRect is taken from the
        /// widget's own transform.
        /// </summary>
        protected override void InitFinder()
        {
            _content = BaseView.FindObject("Contents", transform).GetComponent<RectTransform>();
            _searchEffect = BaseView.FindObject("选中效果", transform).GetComponent<Image>();
            _contentScrollRect = transform.GetComponent<ScrollRect>();
            _contentUpperPos = BaseView.FindObject("UpperPos", transform).transform;
            _contentBottomPos = BaseView.FindObject("BottomPos", transform).transform;
            _top = BaseView.FindObject("Top", transform).transform;
            _bottom = BaseView.FindObject("Bottom", transform).transform;
            
        }
    }
}
