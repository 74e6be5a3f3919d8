/*
 * Drives a two-sided recipe book that lays recipes from the table proxy out two per page. A page
 * turn is drawn by tweening the shader float _PageAngle on the book mesh, 0 to 1 going forward and
 * 1 to 0 going back, while the two page widgets hold the outgoing and incoming spreads. InitBook
 * must run before ShowBook, because it builds the data list and every child widget. Turns come
 * from the buttons or from a horizontal swipe read each frame in OnUpdate, and interaction is
 * switched off for the length of each tween. Clicking a recipe on either half starts a coroutine
 * that voices its ingredients and dish name in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 厨房食谱
    /// </summary>
    public class HlHouseCookBookWidget : BaseWidget
    {
        /// <summary>
        /// Reused for every _PageAngle write; SetBookPage copies it onto _bookMesh.
        /// </summary>
        private MaterialPropertyBlock _propertyBlock;

        /// <summary>
        /// _pageWidget_1 is the side seen at angle 0 and _pageWidget_2 the side uncovered at angle
        /// 1, and the state methods load them so that the tween turns from one to the other.
        /// </summary>
        private HlHouseBookPageWidget _pageWidget_1;
        private HlHouseBookPageWidget _pageWidget_2;
        private HlSceneButtonBaseWidget _lastButton;
        private HlSceneButtonBaseWidget _nextButton;
        private HlSceneButtonBaseWidget _closeButton;
        private HlSceneButtonBaseWidget _closeScreenButton;
        /// <summary>
        /// An odd-length list is padded with a trailing null so the count is even; page p covers
        /// entries p*2 and p*2+1.
        /// </summary>
        private List<FinishFoodBookData> _bookDatas;

        /// <summary>
        /// Swipe handling in OnUpdate is gated by this; _isDown and _lastPos hold a press in
        /// progress and where it began.
        /// </summary>
        private bool _canDrag;
        private bool _isDown;
        private Vector2 _lastPos;
        /// <summary>
        /// Holds the last page-turn tween, which OnDispose kills.
        /// </summary>
        private Tween _tweeen;

        /// <summary>
        /// This is the value tweened and pushed to the shader; _currentBookPage runs from 0 to
        /// _maxBookPage, and _currentDataIndex is _currentBookPage * 2, taken before each turn.
        /// </summary>
        private float _currentPageAngle;
        private int _currentBookPage;
        private int _maxBookPage;
        private int _currentDataIndex;

        private HlHouseBookClickWidget _leftClickWidget;
        private HlHouseBookClickWidget _rightClickWidget;
        private HomelandProxy _homelandProxy;

        private Action _closeCallback;

        /// <summary>
        /// Handle of the running ReadName coroutine; it is null when nothing is being read.
        /// </summary>
        private CoroutineID _readNameCoroutineId;

        /// <summary>
        /// Recipe item being voiced; it is reset when reading ends, when another item replaces it,
        /// or when the book hides.
        /// </summary>
        private HlHouseBookClickItemWidget _tempClickItemWidget;
        
        
        

        protected override void Initialize()
        {
            base.Initialize();
            // OnUpdate runs every frame from here until OnDispose unhooks it, but it does nothing
            // while _canDrag is false.
            gameObject.HandleUpdateEvent(OnUpdate);
        }

        public void SetCloseCallback(Action closeCallback)
        {
            _closeCallback = closeCallback;
        }
        
        protected override void OnDispose()
        {

            base.OnDispose();
            _tweeen?.Kill();
            
            if (gameObject != null)
            {
                gameObject.UnHandleUpdateEvent(OnUpdate);
            }

        }

        public void InitBook()
        {
            _propertyBlock = new MaterialPropertyBlock();
            _bookDatas = AppCore.Facade.GetProxy<TableDataProxy>().AllBookFinishFood();
            // An odd count gets a null filler so that the last page still has two entries.
            if (_bookDatas.Count % 2 == 1)
            {
                _bookDatas.Add(null);
            }

            // With 7 recipes the list becomes 8 entries, so pages run from 0 to 3.
            _maxBookPage = _bookDatas.Count / 2 - 1;
            _closeButton = AddWidget<HlSceneButtonBaseWidget>(FindObject("关闭按钮").transform);
            _closeButton.SetClickCallback(CloseCallback);
            _closeScreenButton = AddWidget<HlSceneButtonBaseWidget>(FindObject("屏幕按钮").transform);
            _closeScreenButton.SetClickCallback(CloseCallback);
            _pageWidget_1 = AddWidget<HlHouseBookPageWidget>(FindObject("PicPage/Page1").transform);
            // Entries 0 and 1 are indexed here, so at least one recipe must exist; padding then
            // makes two entries.
            _pageWidget_1.InitPage(_bookDatas[0], _bookDatas[1]);
            _pageWidget_2 = AddWidget<HlHouseBookPageWidget>(FindObject("PicPage/Page2").transform);

            _lastButton = AddWidget<HlSceneButtonBaseWidget>(FindObject("上一页").transform);
            _lastButton.SetClickCallback(OnClickLastButton);
            _nextButton = AddWidget<HlSceneButtonBaseWidget>(FindObject("下一页").transform);
            _nextButton.SetClickCallback(OnClickNextButton);

            // Page 0 has nothing before it, so the previous button starts hidden.
            _lastButton.HideButton();
            _currentPageAngle = 0;
            // This only sets the block; the value reaches the mesh when SetBookPage runs.
            _propertyBlock.SetFloat("_PageAngle", _currentPageAngle);
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>();
            _leftClickWidget = AddWidget<HlHouseBookClickWidget>(FindObject("食谱底板/左边点击区块").transform);
            _rightClickWidget = AddWidget<HlHouseBookClickWidget>(FindObject("食谱底板/右边点击区块").transform);
            // The click areas start on the first two entries, matching _pageWidget_1.
            _leftClickWidget.SetCurrentData(_bookDatas[0]);
            _rightClickWidget.SetCurrentData(_bookDatas[1]);
            _leftClickWidget.SetClickCallback(ClickItemCallback);
            _rightClickWidget.SetClickCallback(ClickItemCallback);
        }

        
        
        private void ClickItemCallback(HlHouseBookClickItemWidget itemWidget)
        {
            
            

            // Only one reading runs at a time: the previous coroutine is cancelled and its item
            // reset before the new one starts.
            if (_readNameCoroutineId != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_readNameCoroutineId);
            }

            if (_tempClickItemWidget != null)
            {
                _tempClickItemWidget.ResetItem();
            }

            _tempClickItemWidget = itemWidget;
            
            _readNameCoroutineId =
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ReadName());
        }



        /// <summary>
        /// Voices each ingredient of the clicked recipe in order, then a fixed voice clip, then the
        /// dish name, waiting each returned duration so they don't overlap. At the end it resets
        /// the item and clears both reading fields, so a later click or HideBook finds nothing to
        /// cancel.
        /// </summary>
        private IEnumerator ReadName()
        {
            
            FinishFoodBookData foodBookData = _tempClickItemWidget.GetBookData();
            for (int i = 0; i < foodBookData.foodIngredients.Length; i++)
            {
                yield return Coro.Wait(_homelandProxy.ReadToolName(foodBookData.foodIngredients[i], HlBuildingType.精灵之家));
            }

            yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01232.ogg").Length);

            yield return Coro.Wait(
                _homelandProxy.ReadHouseFinishFoodName(foodBookData.finishFoodName));
            _tempClickItemWidget.ResetItem();
            _tempClickItemWidget = null;
            _readNameCoroutineId = null;
        }
        
        
        
        
        
        
        

        /// <summary>
        /// Only the first opening (HasOpenBook false) jumps to a page: to the page holding the
        /// pot's dish, or three pages forward from page 0 when the pot has no dish or the dish
        /// isn't in the book. Later openings show the book at the page where it was left.
        /// </summary>
        public void ShowBook()
        {
            AppCore.Facade.GetProxy<HlHouseProxy>().SendInteractive("厨房_家具_食谱");
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01215.ogg");
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01068.ogg");
            // Unlock state on both sides is checked again every time the book is shown.
            _pageWidget_1.CheckIsUnlock();
            _pageWidget_2.CheckIsUnlock();
            if (!AppCore.Facade.GetProxy<HomelandProxy>().HasOpenBook())
            {
                //需要重座打开了
                AppCore.Facade.GetProxy<HomelandProxy>().CompleteOpenBook();

                _currentBookPage = 0;

                int targetPage = 3;
                //搜索查看目标页面
                CookPushFoodData foodData = AppCore.Facade.GetProxy<HlHouseProxy>().potWidget.GetCookFoodData();
                if (foodData != null)
                {
                    for (int j = 0; j < _bookDatas.Count; j++)
                    {
                        if (_bookDatas[j] != null && foodData.finishFoodName == _bookDatas[j].finishFoodName)
                        {
                            // Both branches give j / 2 rounded down, so entries 6 and 7 both map
                            // to page 3.
                            if (j % 2 == 1)
                            {
                                //奇数
                                targetPage = (j - 1) / 2;
                            }
                            else
                            {
                                //偶数
                                targetPage = j / 2;
                            }

                            //如果大于3需要特殊处理
                            if (targetPage > 3)
                            {
                                // Auto-flipping covers at most three turns: for j = 9 the target
                                // page is 4, so the book starts at page 1 and turns 1→2→3→4.
                                _currentBookPage = targetPage - 3;
                            }

                            Log.Info(string.Format("当前翻页书{0}：,目标翻页数：{1}", _currentBookPage, targetPage));
                            
                            
                            //设置目标页面
                            _currentDataIndex = _currentBookPage * 2;
                            // The start page is laid out the way SetNextState does it:
                            // _pageWidget_1 shows the start page, while _pageWidget_2 and both
                            // click areas show the page after it.
                            _currentPageAngle = 0;
                            SetBookPage();
                            _pageWidget_1.InitPage(_bookDatas[_currentDataIndex], _bookDatas[_currentDataIndex + 1]);
                            _pageWidget_2.InitPage(_bookDatas[_currentDataIndex + 2], _bookDatas[_currentDataIndex + 3]);
                            _leftClickWidget.SetCurrentData((_bookDatas[_currentDataIndex + 2]));
                            _rightClickWidget.SetCurrentData((_bookDatas[_currentDataIndex + 3]));


                            break;
                        }
                    }
                }
                
                // This holds only when the target is page 0, the sole case where no turn follows,
                // so the click areas are pointed back at the visible entries.
                if (targetPage == _currentBookPage)
                {
                    _leftClickWidget.SetCurrentData(_bookDatas[_currentDataIndex]);
                    _rightClickWidget.SetCurrentData(_bookDatas[_currentDataIndex + 1]);
                    gameObject.SetActive(true);
                    SetIsCanInteractive(true);
                }
                else
                {
                    // AutoMovePage activates the book and turns interaction on once it reaches the
                    // target.
                    AutoMovePage(targetPage);
                }
            }
            else
            {
                gameObject.SetActive(true);
                SetIsCanInteractive(true);
            }
        }

        /// <summary>
        /// Turns one page forward over 0.2 s after delayTime, then calls itself with a 0.1 s delay
        /// until _currentBookPage equals targetPage. Each step's SetNextState advances the page
        /// count, so the recursion ends provided targetPage lies ahead of the current page.
        /// </summary>
        private void AutoMovePage(int targetPage,float delayTime = 0.2f)
        {
            
            SetNextState();

            _tweeen = DOTween.To(() => _currentPageAngle, x => _currentPageAngle = x, 1, 0.2f)
                .SetDelay(delayTime).SetLink(gameObject).OnUpdate(() => SetBookPage()).OnComplete(() =>
                {
                    if (_currentBookPage != targetPage)
                    {
                        //不满足继续翻页
                        AutoMovePage(targetPage,0.1f);
                    }
                    else
                    {
                        gameObject.SetActive(true);
                        SetIsCanInteractive(true);
                    }
                });
            
        }

        /// <summary>
        /// Cancels any reading and stops all voices, resets the clicked item, and drops a
        /// half-finished press so a stale start point can't produce a swipe later.
        /// </summary>
        public void HideBook()
        {
            if (_readNameCoroutineId != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_readNameCoroutineId);
                _readNameCoroutineId = null;
                Audio.Voice.StopAll();
            }
            if (_tempClickItemWidget!=null)
            {
                _tempClickItemWidget.ResetItem();
                _tempClickItemWidget = null;

            }
            _isDown = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Turns swipes and all four buttons on or off together; page turns pass false for the
        /// length of the tween.
        /// </summary>
        public void SetIsCanInteractive(bool isCan)
        {
            _canDrag = isCan;
            _closeButton.SetIsCanClick(isCan);
            _closeScreenButton.SetIsCanClick(isCan);
            _lastButton.SetIsCanClick(isCan);
            _nextButton.SetIsCanClick(isCan);
        }

        /// <summary>
        /// A press stores its start; on release, a move of more than 50 pixels to the right turns
        /// back and one to the left turns forward, while smaller moves do nothing.
        /// Input.mousePosition is read for touch as well.
        /// </summary>
        private void OnUpdate()
        {
            if (!_canDrag)
            {
                return;
            }

            if (!_isDown)
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    _isDown = true;
                    _lastPos = Input.mousePosition;
                }
            }

            if (_isDown)
            {
                if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    _isDown = false;
                    Vector2 pos = Input.mousePosition;

                    // Starting from x=300, a release at x=380 (+80) goes back a page, and a
                    // release at x=260 (−40) does nothing.
                    if (pos.x - _lastPos.x > 50f)
                    {
                        OnClickLastButton();
                    }
                    else if (_lastPos.x - pos.x > 50f)
                    {
                        OnClickNextButton();
                    }
                }
            }
        }

        public void CloseCallback()
        {
            _closeCallback?.Invoke();
        }

        /// <summary>
        /// Prepares a forward turn at angle 0: the front gets the current page, the back and the
        /// click areas get the next page, then the page count advances and the buttons update. From
        /// page 2, entries 4 and 5 go on the front and 6 and 7 behind, and the page becomes 3.
        /// </summary>
        private void SetNextState()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01069.ogg");

            _currentDataIndex = _currentBookPage * 2;
            _currentPageAngle = 0;
            SetBookPage();
            _pageWidget_1.InitPage(_bookDatas[_currentDataIndex], _bookDatas[_currentDataIndex + 1]);
            _pageWidget_2.InitPage(_bookDatas[_currentDataIndex + 2], _bookDatas[_currentDataIndex + 3]);

            _leftClickWidget.SetCurrentData((_bookDatas[_currentDataIndex + 2]));
            _rightClickWidget.SetCurrentData((_bookDatas[_currentDataIndex + 3]));
            _currentBookPage++;

            CheckCurrentState();
        }

        /// <summary>
        /// Prepares a backward turn at angle 1: _pageWidget_1 gets the previous page and
        /// _pageWidget_2 the current one, so tweening to 0 uncovers the previous page. From page 3,
        /// entries 4 and 5 go on the front and 6 and 7 behind, and the page becomes 2; the page
        /// must be above 0.
        /// </summary>
        private void SetLastState()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01069.ogg");

            _currentDataIndex = _currentBookPage * 2;
            _currentPageAngle = 1;
            SetBookPage();
            _pageWidget_1.InitPage(_bookDatas[_currentDataIndex - 2], _bookDatas[_currentDataIndex - 1]);
            _pageWidget_2.InitPage(_bookDatas[_currentDataIndex], _bookDatas[_currentDataIndex + 1]);
            _leftClickWidget.SetCurrentData((_bookDatas[_currentDataIndex - 2]));
            _rightClickWidget.SetCurrentData((_bookDatas[_currentDataIndex - 1]));

            _currentBookPage--;

            CheckCurrentState();
        }

        private void OnClickNextButton()
        {
            // This check keeps SetNextState's index+3 inside the list: with 8 entries the max page
            // is 3, and page 2 reads entries up to 7.
            if (_currentBookPage == _maxBookPage)
                return;

            // Any press in progress is dropped so that no stale start point reaches the next
            // swipe.
            _isDown = false;
            SetIsCanInteractive(false);

            SetNextState();

            // Turns the page over 0.65 s, pushing each value to the shader, and turns interaction
            // back on when done.
            _tweeen = DOTween.To(() => _currentPageAngle, x => _currentPageAngle = x, 1, 0.65f).SetLink(gameObject)
                .OnUpdate(() => SetBookPage()).OnComplete(() => { SetIsCanInteractive(true); });
        }


        private void OnClickLastButton()
        {
            if (_currentBookPage == 0)
                return;

            _isDown = false;
            SetIsCanInteractive(false);

            SetLastState();

            _tweeen = DOTween.To(() => _currentPageAngle, x => _currentPageAngle = x, 0, 0.65f).SetLink(gameObject)
                .OnUpdate(() => SetBookPage()).OnComplete(() => { SetIsCanInteractive(true); });
        }

        /// <summary>
        /// Copies the current angle onto the mesh after each state change and on every tween
        /// update.
        /// </summary>
        public void SetBookPage()
        {
            _propertyBlock.SetFloat("_PageAngle", _currentPageAngle);
            _bookMesh.SetPropertyBlock(_propertyBlock);
        }

        /// <summary>
        /// Next is hidden on the last page and previous on page 0, so with a single page both stay
        /// hidden.
        /// </summary>
        private void CheckCurrentState()
        {
            if (_currentBookPage == _maxBookPage)
            {
                Log.Info("隐藏下一页按钮");
                _nextButton.HideButton();
            }
            else
            {
                _nextButton.ShowButton();
            }

            if (_currentBookPage == 0)
            {
                Log.Info("隐藏上一页按钮");
                _lastButton.HideButton();
            }
            else
            {
                _lastButton.ShowButton();
            }
        }

        #region 

        private MeshRenderer _bookMesh;

        protected HlHouseCookBookWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Renderer that receives the _PageAngle property block.
            _bookMesh = FindObject("食谱底板/shuye").GetComponent<MeshRenderer>();
        }
        #endregion
    }
}
