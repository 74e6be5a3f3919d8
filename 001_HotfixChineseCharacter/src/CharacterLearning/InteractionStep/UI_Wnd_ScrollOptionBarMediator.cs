/*
 * Drives a horizontal bar of option items that slides up from below the screen, scrolls sideways
 * with elastic edges and snapping, and hands each press either to one item or to the bar itself.
 * OnInitData passes the item sources to InitBar. InitBar loads the item prefab, sizes the content,
 * mask and background, spawns the items one per 0.1 s and computes the scroll bounds. Show and
 * Hide move the bar, and SetScrollReady turns on dragging only after the slide-in ends. Item
 * pointer callbacks, hint notices and, on TV, remote-control buttons and polled touchscreen input
 * all read the shared bounds and the _isShow and _isCanScrollDrag flags.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using System.Linq;
using static Hotfix.AppCore;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class UI_Wnd_ScrollOptionBarMediator : ViewMediator
    {
        // 常量定义
        public const string NAME = nameof(UI_Wnd_ScrollOptionBarMediator);

        // 引用
        private readonly UI_Wnd_ScrollOptionBarView _view;

        // 自定义
        private float _showPosY = -9f;
        /// <summary>
        /// Anchored y values of the whole bar: _showPosY is where Show tweens it to and _hidePosY
        /// is where it starts and where Hide sends it.
        /// </summary>
        private float _hidePosY = -350f;

        /// <summary>
        /// Prefab height, and prefab width times the size factor, set by InitBar.
        /// </summary>
        private float _optionHeight;
        private float _optionWidth;
        /// <summary>
        /// Horizontal step from one item to the next, _optionWidth plus the 24 px gap. The snapping
        /// in OnScrollEndDrag uses it as its grid.
        /// </summary>
        private float _optionWidthInteraval;
        private float _optionInteraval = 24f;

        /// <summary>
        /// True from the moment Show starts its tween until Hide. It guards repeat Show and Hide
        /// calls and gates SetCanDragAllItem.
        /// </summary>
        private bool _isShow;
        private int _length;
        /// <summary>
        /// Number of items the mask is sized to show at once. It is 4 unless OnInitData supplies
        /// another value.
        /// </summary>
        private int _showNum;
        private ScrollOptionItemWidget[] _options;

        /// <summary>
        /// Content's anchored position before any scrolling. Its y is kept in both bounds so
        /// scrolling never moves the content vertically.
        /// </summary>
        private Vector2 _oriAPos;
        /// <summary>
        /// Horizontal scroll limits for the content. The max is x 0, the first items in view. The
        /// min is a negative x that brings the last page into view.
        /// </summary>
        private Vector2 _minScrollVal;
        private Vector2 _maxScrollVal;

        // 拖动
        private Vector2 _contentAP;
        /// <summary>
        /// Pointer movement summed since the drag began. Adding it to _contentAP gives the
        /// unclamped content position.
        /// </summary>
        private Vector2 _deltaAP;
        /// <summary>
        /// Largest overshoot past a bound, in x only. A value of 50 means the content can stretch
        /// at most 50 px beyond either limit.
        /// </summary>
        private Vector2 _dragElastic = new Vector2(50, 0);
        //拖动阻力系数
        private float _backFactor = 0.1f;
        /// <summary>
        /// Set in SetScrollReady and cleared in Hide. Every scroll drag handler returns early while
        /// it is false.
        /// </summary>
        private bool _isCanScrollDrag;
        //滚动索引匀速时长
        private float _dis;
        /// <summary>
        /// Tween seconds per pixel of distance. A 128 px snap lasts 0.256 s.
        /// </summary>
        private float _gridSpeed = 0.002f;

        //提示
        private float _showMinX;
        private float _showMaxX;
        private List<ScrollOptionItemWidget> _tipOptionWs = new List<ScrollOptionItemWidget>();

        //TV
        private bool _isTV;
        /// <summary>
        /// Marks that buttons are registered with the remote, so UnbindTVButton removes them only
        /// once.
        /// </summary>
        private bool _isBindTV = false;
        /// <summary>
        /// Item the remote cursor was last on. TVButtonReachBorder compares against it to tell
        /// which way the cursor moved.
        /// </summary>
        private GameObject _tempButton;
        private bool _isMoveToMax;
        /// <summary>
        /// Set when the cursor reaches an item near the visible edge. It stays true until the
        /// auto-scroll tween completes.
        /// </summary>
        private bool _isAutoScroll;
        private Tween _autoScrollTween;
        /// <summary>
        /// Set when a polled touch begins a scroll, so that only that touch's end triggers
        /// OnScrollEndDrag.
        /// </summary>
        private bool _isTouching;

        //滑动限制
        private Vector4 _optionScreenPosLimit = new Vector4(100, 100, 100, 100);

        public UI_Wnd_ScrollOptionBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // All other members read the view through this field.
            _view = viewComponent as UI_Wnd_ScrollOptionBarView;
        }

        /// <summary>
        /// Starts the bar parked at _hidePosY and marked hidden. It also subscribes to per-frame
        /// updates on TV only.
        /// </summary>
        protected override void OnRegistered()
        {
            // 初始化页面
            var sPos = _view.Self_RectTransform.anchoredPosition;
            sPos.y = _hidePosY;
            _view.Self_RectTransform.anchoredPosition = sPos;
            _isShow = false;

            //初始化TV
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                // On TV, touch input is polled every frame in OnTVUpdate instead of arriving only
                // through the drag widgets.
                _view.gameObject.HandleUpdateEvent(OnTVUpdate);
            }
        }

        protected override void OnRemoved()
        {
            // Clears remote registrations if the bar is removed while shown.
            UnbindTVButton();

            // The update handler was added only on TV. The null check avoids touching a view
            // object that is already gone.
            if(_isTV && _view.gameObject != null)
            {
                _view.gameObject.UnHandleUpdateEvent(OnTVUpdate);
            }
        }

        /// <summary>
        /// Notices this mediator reacts to. HandleNotices dispatches on the same strings.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "interactionstepcmds_show_scroll_option_bar",
                "interactionstepcmds_hide_scroll_option_bar",
                "interactionstepcmds_hint_scroll_option_once",
                "interactionstepcmds_start_hint_scroll_option",
                "interactionstepcmds_stop_hint_scroll_option",
                "interactionstepcmds_set_scroll_option_can_drag",
            };
        }

        /// <summary>
        /// Where a notice has an optional argument, a missing one falls back to the parameterless
        /// default. When present, it is cast directly to bool or int.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_show_scroll_option_bar":
                    if (args.Length < 1)
                    {
                        Show(false);
                    }
                    else
                    {
                        Show((bool)args[0]);
                    }

                    break;

                case "interactionstepcmds_hide_scroll_option_bar":
                    Hide();
                    break;

                case "interactionstepcmds_hint_scroll_option_once":
                    if (args.Length < 1)
                    {
                        HintOptionOnce();
                        break;
                    }

                    HintOptionOnce((int)args[0]);
                    break;

                case "interactionstepcmds_start_hint_scroll_option":
                    if (args.Length < 1)
                    {
                        StartHint();
                        break;
                    }

                    StartHint((int)args[0]);
                    break;

                case "interactionstepcmds_stop_hint_scroll_option":
                    if (args.Length < 1)
                    {
                        StopHint();
                        break;
                    }

                    StopHint((int)args[0]);
                    break;

                case "interactionstepcmds_set_scroll_option_can_drag":
                    // Clears the single-item drag restriction set by DownMethod or
                    // BeginDragMethod.
                    SetCanDragAllItem();
                    break;
            }
        }

        // 初始化数据
        public override void OnInitData()
        {
            // Defaults used when data holds only the option array.
            int showNum = 4;
            float size = 1.2f;
            // Data length decides which one extra entry is read. Two entries set showNum. Three
            // set only size, with showNum staying 4. Four set only the position limit, with
            // showNum and size at their defaults.
            if (_view.data.Length == 2)
            {
                showNum = (int)_view.data[1];
            }
            else if (_view.data.Length == 3)
            {
                size = (float)_view.data[2];
            }else if (_view.data.Length == 4)
            {
                _optionScreenPosLimit = (Vector4)_view.data[3];
            }

            InitBar((OptionItemObjBaseWidget[])_view.data[0], showNum, size);
        }

        public override void OnInitWidget()
        {
        }

        #region Button事件

        /// <summary>
        /// Async setup. The scroll bounds and _options exist only once it reaches its end, and
        /// Show, hints and TV binding all read them.
        /// </summary>
        private async void InitBar(OptionItemObjBaseWidget[] optionObjs, int showNum = 4, float optionSize = 1.2f)
        {
            _length = optionObjs.Length;
            _showNum = showNum;

            // Item prefab loaded through the app resource system, tied to this mediator's
            // cancellation token.
            string optionRoad = $"interactionstep.seg/prefab/scrolloptionitem.prefab";
            IRes<GameObject> optionObjRes = await AppCore.Res.LoadAsync<GameObject>(optionRoad, Token);
            // Stops if the mediator was destroyed during the load.
            if (Destroyed) return;

            // Extra background width and the margin trimmed from mask and scroll bounds.
            int length = 20;
            float maskDistance = 50f;

            // Example: a 200 × 100 prefab at size 1.2 gives a 240 px item width and a 264 px step.
            _optionWidth = optionObjRes.Result.GetComponent<RectTransform>().sizeDelta.x * optionSize;
            _optionWidthInteraval = _optionWidth + _optionInteraval;
            _optionHeight = optionObjRes.Result.GetComponent<RectTransform>().sizeDelta.y;

            Vector2 targetSize = _view.Content_RectTransform.sizeDelta;
            // Content spans every item. With 6 items that is 264 × 6 = 1584 px.
            targetSize.x = _optionWidthInteraval * _length;
            targetSize.y = _optionHeight;
            _view.Content_RectTransform.sizeDelta = targetSize;

            // Mask width fits showNum items. With showNum 4 it is 264 × 3 + 120 + 50 = 962 px, and
            // the height is the item height plus 150.
            targetSize.x = _optionWidthInteraval * (showNum - 1) + _optionWidth / 2 + maskDistance;
            targetSize.y = _optionHeight + 150;
            _view.BgMask_RectTransform.sizeDelta = targetSize;

            // Background is the mask width divided by 0.9 plus 20. Here that is 962 / 0.9 + 20 ≈
            // 1088.9 px.
            targetSize.x = _view.BgMask_RectTransform.sizeDelta.x / 0.9f + length;
            targetSize.y = _optionHeight + 150;
            _view.Bg_RectTransform.sizeDelta = targetSize;

            _options = new ScrollOptionItemWidget[_length];
            for (int i = 0; i < _length; i++)
            {
                // Each item is a new prefab instance under Content, in index order. GetChild below
                // depends on that order.
                ScrollOptionItemWidget optionItem = AddWidget<ScrollOptionItemWidget>(GameObject.Instantiate(optionObjRes.Result, _view.Content.transform).transform);
                // Item centre x in content space: 120 + i × 264, so 120, 384, 648 and so on.
                float targetX = _optionWidth / 2 + i * _optionWidthInteraval;
                optionItem.InitOption(i, targetX, optionSize, optionObjs[i]);

                // All four pointer phases of every item route back to this mediator. There they
                // are split between dragging the item and scrolling the bar.
                optionItem.SetOptionCallBack(
                   DownMethod,
                   BeginDragMethod,
                   DragMethod,
                   UpMethod
                   );

                _options[i] = optionItem;

                // Spawns items 0.1 s apart. Cancellation is swallowed rather than thrown, and the
                // Destroyed check ends setup if the mediator went away meanwhile.
                await UniTask.Delay(TimeSpan.FromSeconds(0.1f), cancellationToken: Token).SuppressCancellationThrow();
                if (Destroyed) return;
            }

            // Drag events on the mask scroll the bar. The widget is told not to move anything
            // itself; OnScrollDrag positions the content.
            DragEvent2DWidget dragEvent2DWidget = AddWidget<DragEvent2DWidget>(_view.BgMask.transform);
            dragEvent2DWidget.SetDrag(AppCore.UI.UICanvas, OnScrollBeginDrag, OnScrollDrag, OnScrollEndDrag).SetUpdatePositionState(false);

            //拖动配置赋值
            _oriAPos = _view.Content_RectTransform.anchoredPosition;
            // Index of the first item on the last full page of showNum items: 6 − 4 = 2.
            int lastIndex = _length - showNum;
            // If that child sits at its targetX of 648, the min x becomes −(648 − 50) = −598.
            float normalFinalX = _view.Content.transform.GetChild(lastIndex).GetComponent<RectTransform>().anchoredPosition.x - maskDistance;
            _minScrollVal = new Vector2(-normalFinalX, _oriAPos.y);
            _maxScrollVal = new Vector2(0, _oriAPos.y);

            //提示计算
            _showMinX = _options[0].transform.position.x - 10;
            _showMaxX = _options[showNum - 1].transform.position.x - maskDistance;
            SendNotification("interactionstepcmds_show_scroll_option_limit_x", _showMinX, _showMaxX);
        }

        /// <summary>
        /// Stops any running snap or reveal tween and records where this drag starts.
        /// </summary>
        private void OnScrollBeginDrag(DragEvent2D event2D)
        {
            if (!_isCanScrollDrag) return;

            _view.Content_RectTransform.DOKill();
            //记录起始位置
            _contentAP = _view.Content_RectTransform.anchoredPosition;
            _deltaAP = Vector2.zero;

            SendNotification("interactionstepcmds_begin_drag_scroll_bar");
        }

        private void OnScrollDrag(DragEvent2D event2D)
        {
            if (!_isCanScrollDrag) return;

            //计算拖动距离  
            _deltaAP.x += event2D.PointerEventData.delta.x;

            float elasticMove;
            //右边回弹
            if (_contentAP.x + _deltaAP.x > _maxScrollVal.x)
            {
                elasticMove = Mathf.Abs(_contentAP.x + _deltaAP.x - _maxScrollVal.x) * _backFactor;
                elasticMove = elasticMove < _dragElastic.x ? elasticMove : _dragElastic.x;
                // _dragElastic × (elasticMove / 50) is just elasticMove along x. An 800 px
                // overshoot gives 80, capped to 50, so the content sits at bound + 50.
                _view.Content_RectTransform.anchoredPosition = _maxScrollVal + _dragElastic * (elasticMove / _dragElastic.x);
            }
            else if (_contentAP.x + _deltaAP.x < _minScrollVal.x)
            {
                //左边回弹
                elasticMove = Mathf.Abs(_contentAP.x + _deltaAP.x - _minScrollVal.x) * _backFactor;
                elasticMove = elasticMove < _dragElastic.x ? elasticMove : _dragElastic.x;
                _view.Content_RectTransform.anchoredPosition = _minScrollVal - _dragElastic * (elasticMove / _dragElastic.x);
            }
            else
            {
                //正常拖动滚动
                _view.Content_RectTransform.anchoredPosition = _contentAP + _deltaAP;
            }
        }

        /// <summary>
        /// Settles the content after a drag. If it is beyond a bound, it springs back. Otherwise it
        /// glides to a snap position computed from the step.
        /// </summary>
        private void OnScrollEndDrag(DragEvent2D event2D)
        {
            if (!_isCanScrollDrag) return;

            _view.Content_RectTransform.DOKill();
            float finalX = _view.Content_RectTransform.anchoredPosition.x;

            //超界弹回
            if (finalX >= _maxScrollVal.x)
            {
                _dis = Mathf.Abs(finalX - _maxScrollVal.x);
                _view.Content_RectTransform.DOAnchorPos(_maxScrollVal, _dis * _gridSpeed).
                                 SetEase(Ease.OutBack).
                                 SetLink(_view.Content);
                SendNotification("interactionstepcmds_end_drag_scroll_bar");
                return;
            }

            if (finalX <= _minScrollVal.x)
            {
                _dis = Mathf.Abs(finalX - _minScrollVal.x);
                _view.Content_RectTransform.DOAnchorPos(_minScrollVal, _dis * _gridSpeed).
                                 SetEase(Ease.OutBack).
                                 SetLink(_view.Content);
                SendNotification("interactionstepcmds_end_drag_scroll_bar");
                return;
            }

            // Direction of the drag. −1 if the content moved left or not at all, 1 if it moved
            // right.
            int dir = _contentAP.x >= finalX ? -1 : 1;
            // Number of steps covered by the position, taken from the floored quotient. It is
            // never negative because of Abs.
            int num = Mathf.Abs(Mathf.FloorToInt(finalX / _optionWidthInteraval));
            // Example moving left: finalX −400 gives floor(−1.52) = −2, num 2, target −528 and dis
            // 128.
            float targetX = num * _optionWidthInteraval * dir;

            float dis = Mathf.Abs(targetX - finalX);
            // Example moving right: finalX −400 gives target 528, then dis |528 − 400| = 128 and
            // target −400 + 128 = −272.
            if (dir > 0)
            {
                dis = Mathf.Abs(targetX + finalX);
                targetX = finalX + dis;
            }

            // When num is within the item count, the target is clamped into the bounds and reached
            // with a linear tween. Otherwise the content only springs back if moving it by dis
            // would cross a bound.
            if (num >= 0 && num < _length)
            {
                if (targetX > _maxScrollVal.x)
                {
                    targetX = _maxScrollVal.x;
                    dis = Mathf.Abs(targetX - finalX);
                }
                else if (targetX < _minScrollVal.x)
                {
                    targetX = _minScrollVal.x;
                    dis = Mathf.Abs(targetX - finalX);
                }

                _view.Content_RectTransform.DOAnchorPosX(targetX, dis * _gridSpeed).
                                SetEase(Ease.Linear).
                                SetLink(_view.Content);
            }
            else
            {
                if (finalX + dis > _maxScrollVal.x)
                {
                    _view.Content_RectTransform.DOAnchorPos(_maxScrollVal, dis * _gridSpeed).
                                    SetEase(Ease.OutBack).
                                    SetLink(_view.Content);
                }else if (finalX - dis < _minScrollVal.x)
                {
                    _view.Content_RectTransform.DOAnchorPos(_minScrollVal, dis * _gridSpeed).
                                    SetEase(Ease.OutBack).
                                    SetLink(_view.Content);
                }
                
            }
            
            // Sent after the snap tween starts, not after it ends. The two out-of-bounds branches
            // above send their own copy and return.
            SendNotification("interactionstepcmds_end_drag_scroll_bar");
        }

        /// <summary>
        /// Scrolls the content back to the first items, taking one second per item beyond the
        /// visible count. With 6 items and 4 shown that is 2 s. Then it calls the action.
        /// </summary>
        public void ShowItemScroll(Action action)
        {
            int num = _length - _showNum;
            _view.Content_RectTransform.DOAnchorPos3D(_maxScrollVal, num * 1.0f)
                .SetEase(Ease.OutBack)
                .SetLink(_view.Content)
                .OnComplete(() => { action?.Invoke(); });
        }

        /// <summary>
        /// Puts the content at the min bound, showing the last page, before sliding the bar up.
        /// With isShowItem, the bar then scrolls across to the first items before dragging is
        /// enabled.
        /// </summary>
        private void Show(bool isShowItem = false)
        {
            if (_isShow) return;

            _view.Content_RectTransform.anchoredPosition = _minScrollVal;
            _view.Self_RectTransform.DOAnchorPosY(_showPosY, 0.5f).
                                     SetEase(Ease.OutBack).
                                     SetLink(_view.gameObject).
                                     OnComplete(() =>
                                     {
                                         if (isShowItem)
                                         {
                                             ShowItemScroll(SetScrollReady);
                                             return;
                                         }

                                         SetScrollReady();
                                     });
            // Marked shown right away, while the slide is still running, so a second Show is
            // ignored and Hide can act at once.
            _isShow = true;
        }

        /// <summary>
        /// Final step of Show. It enables bar scrolling, lets each item register its own drag
        /// within the screen limit, binds TV buttons and announces the bar is ready.
        /// </summary>
        private void SetScrollReady()
        {
            _isCanScrollDrag = true;
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].RegisterDragEvent(_optionScreenPosLimit);
            }

            BindTVButton();

            SendNotification("interactionstepcmds_show_scroll_bar_action");
        }

        /// <summary>
        /// Slides the bar down with an InBack ease. It turns off scroll dragging and remote control
        /// at once, without waiting for the tween.
        /// </summary>
        private void Hide()
        {
            if (!_isShow) return;
            _view.Self_RectTransform.DOAnchorPosY(_hidePosY, 0.5f).
                                     SetEase(Ease.InBack).
                                     SetLink(_view.gameObject);
            _isShow = false;
            _isCanScrollDrag = false;

            UnbindTVButton();

            if (_isTV)
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }

        #endregion

        #region Item事件

        /// <summary>
        /// A press on an item locks every other item out of item dragging and forwards the press to
        /// the item's inner widget.
        /// </summary>
        private void DownMethod(DragEvent2D dragEvent, ScrollOptionItemWidget scrollOptionItem)
        {
            SetCanDragOneItem(scrollOptionItem.id);
            scrollOptionItem.optionWidget.DownMethod();

            SendNotification("interactionstepcmds_down_scroll_option_item", dragEvent, scrollOptionItem);
        }

        /// <summary>
        /// If the pressed item is not in item-drag mode, the gesture becomes a bar scroll. The item
        /// returns to its slot and the scroll handlers take over.
        /// </summary>
        private void BeginDragMethod(DragEvent2D dragEvent, ScrollOptionItemWidget scrollOptionItem)
        {
            if (!scrollOptionItem.isDragItem)
            {
                scrollOptionItem.MoveToOriPos(true);
                OnScrollBeginDrag(dragEvent);
                return;
            }

            SetCanDragOneItem(scrollOptionItem.id);
            scrollOptionItem.optionWidget.DownMethod();
            SendNotification("interactionstepcmds_begin_drag_scroll_option_item", dragEvent, scrollOptionItem);
        }

        /// <summary>
        /// Same split as BeginDragMethod. A non-item drag feeds OnScrollDrag, which still checks
        /// _isCanScrollDrag.
        /// </summary>
        private void DragMethod(DragEvent2D dragEvent, ScrollOptionItemWidget scrollOptionItem)
        {
            if (!scrollOptionItem.isDragItem)
            {
                scrollOptionItem.MoveToOriPos(true);
                OnScrollDrag(dragEvent);
                return;
            }

            scrollOptionItem.optionWidget.DragMethod();
            SendNotification("interactionstepcmds_drag_scroll_option_item", dragEvent, scrollOptionItem);
        }

        private void UpMethod(DragEvent2D dragEvent, ScrollOptionItemWidget scrollOptionItem)
        {
            // The item is returned to its slot on every release, before deciding whether to end a
            // bar scroll.
            scrollOptionItem.MoveToOriPos(false);
            if (!scrollOptionItem.isDragItem)
            {
                OnScrollEndDrag(dragEvent);
                return;
            }

            SendNotification("interactionstepcmds_up_scroll_option_item", dragEvent, scrollOptionItem);
        }


        /// <summary>
        /// Disables item dragging on every item except the one at id. The default −1 matches no
        /// index, so it disables all. It never re-enables the given item.
        /// </summary>
        private void SetCanDragOneItem(int id = -1)
        {
            for (int i = 0; i < _options.Length; i++)
            {
                if (i == id) continue;

                _options[i].SetCanDragOptionItem(false);
            }
        }

        /// <summary>
        /// Re-enables item dragging on all items. It is ignored while the bar is hidden.
        /// </summary>
        private void SetCanDragAllItem()
        {
            if (!_isShow)
            {
                return;
            }

            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].SetCanDragOptionItem(true);
            }
        }

        #endregion

        #region 提示

        /// <summary>
        /// Rebuilds the list of items whose current world x lies inside the visible range found by
        /// InitBar. Scrolled-off items are left out.
        /// </summary>
        private void GetCanTipOptionItems()
        {
            _tipOptionWs.Clear();
            for (int i = 0; i < _options.Length; i++)
            {
                float curX = _options[i].transform.position.x;
                if (curX < _showMinX || curX > _showMaxX)
                {
                    continue;
                }

                _tipOptionWs.Add(_options[i]);
            }
        }

        /// <summary>
        /// Clears every running hint first. With no id, it hints a random visible item. With an id,
        /// it hints that item only if it is visible.
        /// </summary>
        private void HintOptionOnce(int id = -1)
        {
            StopHint();
            GetCanTipOptionItems();
            if (id == -1)
            {
                if (_tipOptionWs.Count == 0) return;
                int index = UnityEngine.Random.Range(0, _tipOptionWs.Count);
                _tipOptionWs[index].HintOnce();
                return;
            }

            //对应索引的逻辑判断
            if (!_tipOptionWs.Contains(_options[id])) return;
            _options[id].HintOnce();
        }

        /// <summary>
        /// Same selection as HintOptionOnce, but it starts a continuous hint instead of a single
        /// one.
        /// </summary>
        private void StartHint(int id = -1)
        {
            StopHint();
            GetCanTipOptionItems();
            if (id == -1)
            {
                if (_tipOptionWs.Count == 0) return;
                int index = UnityEngine.Random.Range(0, _tipOptionWs.Count);
                _tipOptionWs[index].StartHint();
                return;
            }

            //对应索引的逻辑判断
            if (!_tipOptionWs.Contains(_options[id])) return;
            _options[id].StartHint();
        }

        /// <summary>
        /// −1 stops every item. Any other id is ignored unless it is a valid index.
        /// </summary>
        private void StopHint(int id = -1)
        {
            if (id == -1)
            {
                for (int i = 0; i < _options.Length; i++)
                {
                    _options[i].StopHint();
                }

                return;
            }

            if (id < 0 || id >= _options.Length) return;
            _options[id].StopHint();
        }

        #endregion

        #region TV

        /// <summary>
        /// Registers every item as a remote-navigable button under the default manifest and listens
        /// for the cursor reaching a border. It puts the cursor on the middle item, index 3 of 6 or
        /// 2 of 4.
        /// </summary>
        private void BindTVButton()
        {
            if (!_isTV)
            {
                return;
            }

            _isBindTV = true;

            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < _options.Length; i++)
            {
                //将选项绑定可交互button
                list.Add(_options[i].optionTran.gameObject);
            }

            // Starting reference for the direction check in TVButtonReachBorder.
            _tempButton = _options[0].optionTran.gameObject;

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_MANIFEST, TVRemoteProxy.DefaultManifestName);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName, list.ToArray());
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Mixed);

            RemoteControlManager.Caster.Add(RemoteControlManager.RemoteCallback.OnReachBorder, TVButtonReachBorder);

            var buttonObj = list[list.Count / 2];
            SetCursorDefaultButton(buttonObj);
        }

        /// <summary>
        /// Only sends the default-item command on TV.
        /// </summary>
        private void SetDefaultButton(GameObject itemObj)
        {
            if (!_isTV)
            {
                return;
            }

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, itemObj);
        }

        private void SetCursorDefaultButton(GameObject itemObj)
        {
            if (!_isTV)
            {
                return;
            }

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, itemObj);
        }

        /// <summary>
        /// Reverses BindTVButton. Items or transforms that are already gone are skipped, since this
        /// also runs from OnRemoved.
        /// </summary>
        private void UnbindTVButton()
        {
            if (!_isTV || !_isBindTV) return;

            _isBindTV = false;
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < _options.Length; i++)
            {
                if (_options[i] == null || null == _options[i].optionTran) continue;
                //将选项绑定可交互button
                list.Add(_options[i].optionTran.gameObject);
            }

            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, list.ToArray());
            RemoteControlManager.Caster.Remove(RemoteControlManager.RemoteCallback.OnReachBorder, TVButtonReachBorder);
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_MANIFEST, TVRemoteProxy.DefaultManifestName);
            RemoteControlManager.IsShowCursor = false;
        }

        /// <summary>
        /// When the remote cursor hits a border, it finds the item's index and compares its world x
        /// with the previous item to get the direction. Near the edges, this triggers an
        /// auto-scroll.
        /// </summary>
        private void TVButtonReachBorder(object args)
        {
            GameObject buttonObj = args as GameObject;
            for (int i = 0; i < _options.Length; i++)
            {
                if (_options[i].optionTran.gameObject != buttonObj)
                {
                    continue;
                }

                if (_tempButton != buttonObj)
                {
                    _isMoveToMax = buttonObj.transform.position.x > _tempButton.transform.position.x;
                    // Moving right onto index showNum − 2 or higher (2 or higher with 4 shown), or
                    // left onto index 2 or lower, counts as reaching the edge.
                    if (i >= _showNum - 2 && _isMoveToMax)
                    {
                        _isAutoScroll = true;
                    }
                    else if (i <= 2 && !_isMoveToMax)
                    {
                        _isAutoScroll = true;
                    }
                }

                _tempButton = buttonObj;
                break;
            }

            if (_isAutoScroll)
            {
                StartAutoScroll();
            }
        }

        /// <summary>
        /// Jumps the content all the way to one end in 0.2 s. Moving right goes to the min bound to
        /// reveal later items; moving left goes to the max bound. The cursor is soft-locked during
        /// the move and hard-locked once it ends.
        /// </summary>
        private void StartAutoScroll()
        {
            //设置光标是否可以跳跃
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockConfig.SoftLock);

            float targetX = _maxScrollVal.x;
            if (_isMoveToMax)
            {
                targetX = _minScrollVal.x;
            }
            // Kills any auto-scroll still running, so repeated border hits restart from the
            // current position.
            _autoScrollTween?.Kill();
            _autoScrollTween = _view.Content_RectTransform.DOAnchorPosX(targetX, 0.2f).
                                 SetEase(Ease.Linear).
                                 SetLink(_view.Content).
                                 OnComplete(() =>
                                 {
                                     _isAutoScroll = false;

                                     //设置光标是否可以跳跃
                                     AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockConfig.HardLock);
                                 });
        }

        /// <summary>
        /// Runs every frame on TV only. It does nothing when no touchscreen is attached.
        /// </summary>
        private void OnTVUpdate()
        {
            if (Touchscreen.current == null) return;
            DragCalculateTV();
        }

        /// <summary>
        /// Polls the primary touch phase instead of using pointer events. It turns Began, Moved and
        /// Ended or Canceled into begin, drag and end of a bar scroll, but only while no item is in
        /// drag mode.
        /// </summary>
        private void DragCalculateTV()
        {
            if (!_isCanScrollDrag) return;
            UnityEngine.InputSystem.TouchPhase phase = Touchscreen.current.primaryTouch.phase.value;

            _isDragItem = IsDragItem();
            if (phase == UnityEngine.InputSystem.TouchPhase.Began && !_isDragItem)
            {
                _isTouching = true;
                // Null is accepted here because the begin and end scroll handlers never read their
                // event argument.
                OnScrollBeginDrag(null);
                return;
            }

            if (phase == UnityEngine.InputSystem.TouchPhase.Moved && !_isDragItem)
            {
                // Uses the touch delta directly, because OnScrollDrag reads the delta from the
                // event's pointer data.
                OnTVScrollDrag(Touchscreen.current.primaryTouch.delta.x.value);
            }

            if (phase == UnityEngine.InputSystem.TouchPhase.Canceled || phase == UnityEngine.InputSystem.TouchPhase.Ended)
            {
                // Ends only a scroll this polling started, so a release after an item drag is not
                // treated as a scroll end.
                if (!_isDragItem && _isTouching)
                {
                    _isTouching = false;
                    OnScrollEndDrag(null);
                }
            }
        }

        /// <summary>
        /// Recomputed each frame by DragCalculateTV.
        /// </summary>
        private bool _isDragItem;

        /// <summary>
        /// True when any item currently reports item-drag mode. It is false before items exist.
        /// </summary>
        private bool IsDragItem()
        {
            if (_options == null || _options.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < _options.Length; i++)
            {
                if (_options[i].isDragItem)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same elastic positioning as OnScrollDrag, fed with a raw x delta. The drag flag is
        /// checked by its caller instead of here.
        /// </summary>
        private void OnTVScrollDrag(float x)
        {
            //计算拖动距离  
            _deltaAP.x += x;

            float elasticMove;
            //右边回弹
            if (_contentAP.x + _deltaAP.x > _maxScrollVal.x)
            {
                elasticMove = Mathf.Abs(_contentAP.x + _deltaAP.x - _maxScrollVal.x) * _backFactor;
                elasticMove = elasticMove < _dragElastic.x ? elasticMove : _dragElastic.x;
                _view.Content_RectTransform.anchoredPosition = _maxScrollVal + _dragElastic * (elasticMove / _dragElastic.x);
            }
            else if (_contentAP.x + _deltaAP.x < _minScrollVal.x)
            {
                //左边回弹
                elasticMove = Mathf.Abs(_contentAP.x + _deltaAP.x - _minScrollVal.x) * _backFactor;
                elasticMove = elasticMove < _dragElastic.x ? elasticMove : _dragElastic.x;
                _view.Content_RectTransform.anchoredPosition = _minScrollVal - _dragElastic * (elasticMove / _dragElastic.x);
            }
            else
            {
                //正常拖动滚动
                _view.Content_RectTransform.anchoredPosition = _contentAP + _deltaAP;
            }
        }

        #endregion
    }
}
