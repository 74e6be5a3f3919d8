/*
 * Drives a horizontally scrolling menu of training-stage cards, built from a fixed set of item
 * widgets that are placed at absolute positions inside one content rect. OnRegistered reads the
 * lesson count, the group size (stageDistance) and the current lesson from proxies, then works out
 * how many groups there are and which group is current. It links the widgets into a ring, loads
 * eight sprites asynchronously, sizes the content and places the items around the current group. A
 * per-frame loop, added in OnRegistered and removed in OnRemoved, runs the item callbacks, shows
 * the left or right return button when the view leaves _inRange, and handles drag scrolling on TV.
 * Notices trigger auto-entry into a lesson, a sprite refresh, and binding of TV remote buttons.
 */
using Babybus.CodingTools;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainStageMenuBlock : BlockMediator
    {
        public const string NAME = "TrainStageMenuBlock";

        /// <summary>
        /// View that supplies StagePart, the parent of every transform this class looks up.
        /// </summary>
        private UI_Frm_TrainMainPageView _view;
        private StorageTrainData _trainData;
        private TrainModuleProxy _moduleProxy;
        private Transform _leftPos;
        private Transform _rightPos;
        private Button _leftButton;
        private Button _rightButton;
        private RectTransform _content;
        private RectTransform _scrollRect;
        /// <summary>
        /// One widget per child of "内容/Content", in child order; its length sets how many groups
        /// can be shown at once.
        /// </summary>
        private TrainStageItemWidget[] _items;
        /// <summary>
        /// Eight slots filled by LoadPic in the order of the pics array, so a slot can still be
        /// null when START_GAME pushes the array to the items.
        /// </summary>
        private Sprite[] _itemSprites;
        /// <summary>
        /// Handle of the per-frame loop; OnRemoved uses it to stop OnUpdate.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _updateTimeHnadler;

        //按钮停靠位置
        private int _studyingInPos;
        //停靠位置的x
        private float _studyingPosX;

        //最大关卡数
        private int _maxLesson;
        //当前关卡
        private int _currentCheckpoint;
        //一共有多少组
        private int _sum;
        //当前组
        private int _currentIndex;
        //是否全部通关
        private bool _isLearnedAll;

        /// <summary>
        /// Multicast of every item's OnScrollChangeCallBack, invoked each frame with the world x of
        /// the two marker transforms.
        /// </summary>
        private OnScrollChange _onScrollChangeCallBack;
        public delegate void OnScrollChange(float leftX, float rightX, float spaceing);
        /// <summary>
        /// Multicast of every item's DownloadUpdate, invoked each frame while the stage part is
        /// active.
        /// </summary>
        private OnUpdateDelegate _onItemUpdateCallBack;
        public delegate void OnUpdateDelegate();

        //布局
        private readonly float _firstPosX = 225;       //第一个item在content的坐标x
        /// <summary>
        /// The item stride is _itemWidth + _spaceing = 455, so item k sits at x = 225 + 455k.
        /// </summary>
        private readonly float _spaceing = 27;           //item之间间距
        private readonly float _itemWidth = 428;       //item的宽度
        /// <summary>
        /// Content-x bounds computed in SetContent: at or below x the left button appears, at or
        /// above y the right button appears.
        /// </summary>
        private Vector2 _inRange = Vector2.zero;  //限制范围

        //电视端
        private bool _isUseTouchInput;
        /// <summary>
        /// True between the press and the release of a drag, so that a move is applied only after a
        /// press has been recorded.
        /// </summary>
        private bool _isTouching;
        /// <summary>
        /// Pointer world position in the previous frame; ScrollTVMove uses the gap between it and
        /// _mousePos.
        /// </summary>
        private Vector3 _lastPos;
        private Vector3 _mousePos;
        private Vector3 _tempPos;

        public TrainStageMenuBlock() : base(NAME, null) { }

        /// <summary>
        /// Registers no proxies or commands of its own; it only reads proxies that already exist.
        /// </summary>
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// START_GAME is handled in HandleNotices, SHOW_PAGE_FINISH and HIDE_PAGE only in the TV
        /// handler, and AUTO_ENTER_STAGE_PLAY_PART carries the target lesson id in args[0].
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();

            notices.Add(TrainModuleCmds.AUTO_ENTER_STAGE_PLAY_PART);
            notices.Add(TrainModuleCmds.START_GAME);
            notices.Add(TrainModuleCmds.SHOW_PAGE_FINISH);
            notices.Add(TrainModuleCmds.HIDE_PAGE);

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // args[0] is unboxed as int, so the notice has to carry a boxed int.
                case TrainModuleCmds.AUTO_ENTER_STAGE_PLAY_PART: AutoEnter((int)args[0]); break;

                // 加载完成图片后刷新item
                case TrainModuleCmds.START_GAME:
                    for (int i = 0; i < _items.Length; i++)
                    {
                        _items[i].SetItemSprites(_itemSprites);
                    }
                    break;
            }

            // Every notice is also passed on, including ones already handled above; the TV handler
            // ignores the names it has no case for.
            HandleNoticesOnTV(name, args);
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as UI_Frm_TrainMainPageView;
            _trainData = AppCore.Facade.GetProxy<StorageTrainDataProxy>(StorageTrainDataProxy.NAME).TrainData;
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);

            _maxLesson = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME).maxLesson;
            // Number of groups. Example: maxLesson 100 and stageDistance 10 give ceil(10.0) = 10,
            // while maxLesson 101 gives ceil(10.1) = 11, so a partial last group still counts.
            _sum = Mathf.CeilToInt(_maxLesson / (_trainData.stageDistance * 1f)); // 一共有多少个item
            _currentCheckpoint = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId;
            // Zero-based group of the current lesson. With stageDistance 10, lesson 25 gives
            // ceil(2.5) - 1 = 2, lesson 20 gives ceil(2.0) - 1 = 1, and lesson 1 gives 0.
            _currentIndex = Mathf.CeilToInt(_currentCheckpoint / (_trainData.stageDistance * 1f)) - 1;

            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Counts as all learned only when the current lesson is past the last one and the last
            // chapter's map is done; when set, the return buttons are never toggled.
            if (_currentCheckpoint > _maxLesson && gameProxy.GetMapLearnState(gameProxy.Config.maxChapter) == MapState.已完成)
            {
                _isLearnedAll = true;
            }

            _leftPos = _view.StagePart.transform.Find("内容/leftPos");
            _rightPos = _view.StagePart.transform.Find("内容/rightPos");
            _leftButton = _view.StagePart.transform.Find("左").GetComponent<Button>();
            _rightButton = _view.StagePart.transform.Find("右").GetComponent<Button>();
            _scrollRect = _view.StagePart.transform.Find("内容").GetComponent<RectTransform>();

            // Has to run before SetContent, because Locate places and refreshes _items.
            AddWidget();

            _itemSprites = new Sprite[8];
            string[] pics = { "trainmodule.seg/ui/mainpage/极速飞车.png", "trainmodule.seg/ui/mainpage/冰淇淋.png", "trainmodule.seg/ui/mainpage/海底抓鱼.png", "trainmodule.seg/ui/mainpage/找食物.png",
                "trainmodule.seg/ui/mainpage/打地鼠.png","trainmodule.seg/ui/mainpage/烤串.png","trainmodule.seg/ui/mainpage/射击.png","trainmodule.seg/ui/mainpage/钓鱼.png"};
            // Each load runs on its own; this loop does not wait for any of them.
            for (int i = 0; i < pics.Length; i++)
            {
                LoadPic(i, pics[i]);
            }

            SetContent();

            //回调（独立出来下载图片的控制，与显示item的控制）
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);

            // The left and right buttons share one handler that scrolls back to the docked
            // position.
            _leftButton.onClick.AddListener(OnClickStudyingButton);
            _rightButton.onClick.AddListener(OnClickStudyingButton);
        }

        protected override void OnRemoved()
        {
            if (_updateTimeHnadler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }

            _leftButton.onClick.RemoveAllListeners();
            _rightButton.onClick.RemoveAllListeners();

            UnBindTVButton();
        }

        /// <summary>
        /// Collects one widget per content child, subscribes each to both per-frame callbacks, then
        /// links the items into a ring of neighbours.
        /// </summary>
        private void AddWidget()
        {
            _content = _view.StagePart.transform.Find("内容/Content").GetComponent<RectTransform>();
            _items = new TrainStageItemWidget[_content.childCount];
            for (int i = 0; i < _content.childCount; i++)
            {
                _items[i] = AddWidget<TrainStageItemWidget>(_content.GetChild(i));

                _onScrollChangeCallBack += _items[i].OnScrollChangeCallBack;
                _onItemUpdateCallBack += _items[i].DownloadUpdate;
            }

            //上下相邻的item赋值
            for (int i = 0; i < _items.Length; i++)
            {
                // The ends wrap around: item 0's lastItem is the final item and the final item's
                // nextItem is item 0. Indexing _items[i + 1] for i = 0 needs at least two
                // children.
                if (i == 0)
                {
                    _items[i].lastItem = _items[_items.Length - 1]; //第一个的上一个，设置为最后一个
                    _items[i].nextItem = _items[i + 1];
                }
                else if (i == _items.Length - 1)
                {
                    _items[i].lastItem = _items[i - 1];
                    _items[i].nextItem = _items[0]; //最后一个的下一个，设置为第一个
                }
                else
                {
                    _items[i].lastItem = _items[i - 1];
                    _items[i].nextItem = _items[i + 1];
                }
            }
        }

        /// <summary>
        /// async void: the caller does not wait, and the notice is sent once per path when the load
        /// finishes.
        /// </summary>
        private async void LoadPic(int index, string path)
        {
            var spriteKey = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            // Stops if the block was destroyed while the load was pending, so no field is written
            // and no notice is sent.
            if (Destroyed)
            {
                return;
            }
            if (spriteKey != null)
            {
                _itemSprites[index] = spriteKey.Result;
            }

            // Sent even when no sprite came back, so listeners get one notice per path either way.
            AppCore.Facade.SendNotification(TrainModuleCmds.MAIN_PAGE_LOAD_FINISH, path);
        }

        //计算content宽度
        private void SetContent()
        {
            //允许尺寸等于，无item时尺寸
            float contentWidth = _firstPosX + (_itemWidth * 0.5f) + (_itemWidth + _spaceing) * (_sum - 1) + (_firstPosX - _itemWidth * 0.5f); //总宽度
            _content.sizeDelta = new Vector2(contentWidth, _content.sizeDelta.y);

            //停靠位置
            Locate(true);

            // Starts in state 1 with both buttons hidden, on the docked position that Locate(true)
            // has just set.
            _studyingInPos = 1;
            _studyingPosX = _content.anchoredPosition3D.x;

            // Group 0: bounds -225-428 = -653 and 2*455+366 = 1276.
            if (_currentIndex == 0)
            {
                _inRange.x = -_firstPosX - _itemWidth;
                _inRange.y = 2 * (_itemWidth + _spaceing) + 366f;
            }
            else if (_currentIndex == 1)
            {
                // Group 1: bounds -225-856-27 = -1108 and 455+366 = 821.
                _inRange.x = -_firstPosX - 2 * _itemWidth - _spaceing;
                _inRange.y = (_itemWidth + _spaceing) + 366f;
            }
            else
            {
                // Later groups: bounds are relative to the docked x, from docked-910 to
                // docked+821.
                _inRange.x = _content.anchoredPosition3D.x - 2 * (_itemWidth + _spaceing);
                _inRange.y = _content.anchoredPosition3D.x + _itemWidth + _spaceing + 366f;
            }
        }

        /// <summary>
        /// Places items and refreshes their lesson ids around the current group; when isPos is true
        /// it also moves the content to the docked x. Group starts are 1 + g*stageDistance.
        /// </summary>
        private void Locate(bool isPos)
        {
            // The first two groups lay the items out from group 0 and keep the content at x = 0.
            if (_currentIndex < 2)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    int index = 1 + i * _trainData.stageDistance;
                    // Items whose group starts after maxLesson keep their previous id and
                    // position.
                    if (index <= _maxLesson)
                    {
                        _items[i].RefreshItem(index);
                        _items[i].itemTran.anchoredPosition3D = new Vector3(_firstPosX + (_itemWidth + _spaceing) * i, 0, 0);
                    }
                }
                if (isPos)
                {
                    _content.anchoredPosition3D = Vector3.zero;
                }
            }
            else
            {
                if (isPos)
                {
                    //防止刷新完item未设置坐标
                    float x;
                    // 1 + stageDistance*currentIndex is the first lesson of the current group.
                    // With d = 10 and lesson 25 (group 2, starts at 21), x = 455 and one earlier
                    // card stays visible; at lesson 21 exactly, x = 0 and two earlier cards stay
                    // visible.
                    if (_currentCheckpoint > 1 + _trainData.stageDistance * _currentIndex)
                    {
                        x = (_currentIndex - 1) * (_itemWidth + _spaceing);   //避免滑动到底，当前item前只有一个
                    }
                    else
                    {
                        x = (_currentIndex - 2) * (_itemWidth + _spaceing);   //多显示一组item
                    }

                    //可见区域
                    float xRegion = _content.parent.GetComponent<RectTransform>().sizeDelta.x;
                    // Clamps x to content width minus the viewport width, so the content does not
                    // scroll past its right edge.
                    if (x > _content.sizeDelta.x - xRegion)
                    {
                        x = _content.sizeDelta.x - xRegion;
                    }
                    _content.anchoredPosition3D = new Vector3(-x, 0, 0);
                }

                // When enough groups remain, the window starts two groups before the current one.
                // Example: 5 items, _sum = 10, currentIndex 4 gives 4 <= 7, so groups 2 to 6.
                if (_currentIndex <= _sum - (_items.Length - 2))
                {
                    for (int i = 0; i < _items.Length; i++)
                    {
                        int index = 1 + (_currentIndex - 2 + i) * _trainData.stageDistance;
                        if (index <= _maxLesson)
                        {
                            _items[i].RefreshItem(index);
                            _items[i].itemTran.anchoredPosition3D = new Vector3(_firstPosX + (_itemWidth + _spaceing) * (_currentIndex - 2 + i), 0, 0);
                        }
                    }
                }
                else
                {
                    // Otherwise the window is the last _items.Length groups, from _sum - length to
                    // _sum - 1, ending on the final card.
                    for (int i = 0; i < _items.Length; i++)
                    {
                        int index = 1 + (_sum - _items.Length + i) * _trainData.stageDistance;
                        if (index <= _maxLesson)
                        {
                            _items[i].RefreshItem(index);
                            _items[i].itemTran.anchoredPosition3D = new Vector3(_firstPosX + (_itemWidth + _spaceing) * (_sum - _items.Length + i), 0, 0); //最后一组的坐标
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Frame callback. Order per frame: item downloads, scroll positions, button visibility,
        /// then TV drag.
        /// </summary>
        public void OnUpdate(float t)
        {
            if (!_view.StagePart.activeInHierarchy)
            {
                return;
            }

            _onItemUpdateCallBack?.Invoke();
            _onScrollChangeCallBack?.Invoke(_leftPos.position.x, _rightPos.position.x, _spaceing);

            CheckGotoButtonPos();

            OnTVDrag();
        }

        /// <summary>
        /// Changes button visibility only on a change of region, so SetActive is not called every
        /// frame.
        /// </summary>
        private void CheckGotoButtonPos()
        {
            if (_isLearnedAll)
            {
                return;
            }

            if (_content.anchoredPosition3D.x <= _inRange.x)
            {
                if (_studyingInPos != 0)
                {
                    _leftButton.gameObject.SetActive(true);
                    _rightButton.gameObject.SetActive(false);
                    _studyingInPos = 0;
                }
            }
            else if (_content.anchoredPosition3D.x >= _inRange.y)
            {
                if (_studyingInPos != 2)
                {
                    _leftButton.gameObject.SetActive(false);
                    _rightButton.gameObject.SetActive(true);
                    _studyingInPos = 2;
                }
            }
            else
            {
                if (_studyingInPos != 1)
                {
                    _leftButton.gameObject.SetActive(false);
                    _rightButton.gameObject.SetActive(false);
                    _studyingInPos = 1;
                }
            }
        }

        /// <summary>
        /// Does nothing in state 1, when no return button should be showing.
        /// </summary>
        private void OnClickStudyingButton()
        {
            if (_studyingInPos == 1)
            {
                return;
            }

            //过大跳转
            if (Mathf.Abs(_studyingPosX - _content.anchoredPosition3D.x) > 10000)
            {
                _content.anchoredPosition3D = new Vector3(_studyingPosX, _content.anchoredPosition3D.y, _content.anchoredPosition3D.z);
                Locate(false);
            }
            else
            {
                // The mask stays open for the 0.5 s linear tween and closes in OnComplete.
                _moduleProxy.OpenMask();
                _content.DOAnchorPos3DX(_studyingPosX, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    _moduleProxy.CloseMask();
                });
            }

            // Hides both buttons at once; CheckGotoButtonPos sees state 1 and only changes them
            // again when the content leaves the range.
            _leftButton.gameObject.SetActive(false);
            _rightButton.gameObject.SetActive(false);
            _studyingInPos = 1;
        }

        /// <summary>
        /// Ignored unless the main training page is showing and, on TV, the remote cursor is on the
        /// default manifest.
        /// </summary>
        private void AutoEnter(int checkpoint)
        {
            if (!AppCore.UI.IsShowing(UIs.FrmTrainMainPage))
            {
                return;
            }

            //电视端指针未回到默认
            if (_moduleProxy.isTV && RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            // Clicks only the first item whose CheckIsClickItem accepts the lesson id; with no
            // match nothing happens.
            for (int i = 0; i < _items.Length; i++)
            {
                if (_items[i].CheckIsClickItem(checkpoint))
                {
                    _items[i].AutoClick();
                    return;
                }
            }
        }

        private void HandleNoticesOnTV(string name, object[] args)
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }

            switch (name)
            {
                case TrainModuleCmds.SHOW_PAGE_FINISH:
                    if ((TrainModuleProxy.PageType)args[0] == TrainModuleProxy.PageType.主界面)
                    {
                        // Default focus is set only when the training proxy's trainExerciseRoom is
                        // null.
                        BindTVButton(AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).trainExerciseRoom == null);
                    }
                    break;

                case TrainModuleCmds.HIDE_PAGE:
                    if ((TrainModuleProxy.PageType)args[0] == TrainModuleProxy.PageType.主界面)
                    {
                        UnBindTVButton();
                    }
                    break;
            }
        }

        /// <summary>
        /// Resets the stage part to x 0 and width 1840, then waits 200 ms twice: first before
        /// registering the items as horizontally navigated buttons and the border handler, then
        /// before setting the default focus.
        /// </summary>
        private async void BindTVButton(bool isSetDefault)
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }

            _isUseTouchInput = Touchscreen.current != null;

            RectTransform tempRectTransform = _view.StagePart.GetComponent<RectTransform>();
            tempRectTransform.anchoredPosition3D = new Vector3(0, tempRectTransform.anchoredPosition3D.y, 0);
            tempRectTransform.sizeDelta = new Vector2(1840, tempRectTransform.sizeDelta.y);

            // Cancellation through Token is suppressed rather than thrown; the Destroyed check
            // that follows stops the work after teardown.
            await UniTask.Delay(200, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            List<GameObject> objs = new List<GameObject>();
            for (int i = 0; i < _items.Length; i++)
            {
                objs.Add(_items[i].gameObject);
            }
            SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName, 1, objs.ToArray());
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 1, RemoteControlNavigation.Mode.Horizontal);

            RemoteControlManager.Caster.Add("OnReachBorder", TvButtonReachBorder);

            await UniTask.Delay(200, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            if (isSetDefault)
            {
                SetDefault();
            }
        }

        /// <summary>
        /// Undoes BindTVButton by removing the same item objects from the default manifest and the
        /// border handler. OnRemoved and HIDE_PAGE both call it.
        /// </summary>
        private void UnBindTVButton()
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }

            List<GameObject> objs = new List<GameObject>();
            for (int i = 0; i < _items.Length; i++)
            {
                objs.Add(_items[i].gameObject);
            }
            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, 1, objs.ToArray());

            RemoteControlManager.Caster.Remove("OnReachBorder", TvButtonReachBorder);
        }

        //按钮默认值
        private void SetDefault()
        {
            // At lesson 1 or below no item gets default focus.
            if (_currentCheckpoint <= 1)
            {
                return;
            }

            for (int i = 0; i < _items.Length; i++)
            {
                // Focuses the first item marked isStudying; if none is, focus is left as it was.
                if (_items[i].isStudying)
                {
                    ChineseCharacterUtility.SetTVDefault(TVRemoteProxy.DefaultManifestName, _items[i].gameObject);

                    break;
                }
            }
        }

        /// <summary>
        /// When remote focus reaches an item at the edge, scrolls so the item sits at the midpoint
        /// between the two return buttons. The target is the current content x plus (centre - item
        /// x), clamped between -(content width - viewport width) and 0.
        /// </summary>
        private async void TvButtonReachBorder(object args)
        {
            GameObject go = args as GameObject;
            if (go.name.Contains("Item"))
            {
                float centreX = (_leftButton.transform.position.x + _rightButton.transform.position.x) * 0.5f;
                float targetPosx = _content.anchoredPosition3D.x + centreX - go.transform.position.x;
                targetPosx = Mathf.Clamp(targetPosx, -(_content.sizeDelta.x - _scrollRect.rect.width), 0);

                if (_content.anchoredPosition3D.x != targetPosx)
                {
                    // The cursor is locked for the 0.5 s tween and unlocked afterwards unless the
                    // block was destroyed in the meantime.
                    SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockConfig.LockInRect);
                    _content.DOAnchorPos3DX(targetPosx, 0.5f).SetLink(_content.gameObject);
                    await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                    SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG, TVRemoteProxy.DefaultManifestName, CursorLockConfig.None);
                }
            }
        }

        /// <summary>
        /// Drag scrolling on TV, active only while the default manifest has the cursor. Both input
        /// paths follow the same press, move, release cycle guarded by _isTouching.
        /// </summary>
        private void OnTVDrag()
        {
            if (!_moduleProxy.isTV)
            {
                return;
            }

            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            if (_isUseTouchInput)
            {
                UnityEngine.InputSystem.TouchPhase phase = Touchscreen.current.primaryTouch.phase.value;
                if (phase == UnityEngine.InputSystem.TouchPhase.Began || (!_isTouching && phase == UnityEngine.InputSystem.TouchPhase.Moved))
                {
                    if (_isTouching)
                    {
                        return;
                    }
                    _isTouching = true;

                    _mousePos = Touchscreen.current.primaryTouch.position.value;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mousePos);
                    _lastPos = _mousePos;
                }
                else if (phase == UnityEngine.InputSystem.TouchPhase.Moved)
                {
                    if (!_isTouching)
                    {
                        return;
                    }
                    _lastPos = _mousePos;

                    _mousePos = Touchscreen.current.primaryTouch.position.value;
                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mousePos);

                    ScrollTVMove();
                }
                else if (phase == UnityEngine.InputSystem.TouchPhase.Ended)
                {
                    if (!_isTouching)
                    {
                        return;
                    }
                    _isTouching = false;
                }
            }
            else
            {
                // Without a touchscreen, the legacy mouse button or first touch decides the phase,
                // but the position always comes from Input.mousePosition.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began))
                {
                    if (_isTouching)
                    {
                        return;
                    }
                    _isTouching = true;

                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);
                    _lastPos = _mousePos;
                }
                else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved))
                {
                    if (!_isTouching)
                    {
                        return;
                    }
                    // Shifts the stored position before reading the new one, so ScrollTVMove sees
                    // only this frame's movement.
                    _lastPos = _mousePos;

                    _mousePos = AppCore.UI.UICamera.ScreenToWorldPoint(Input.mousePosition);

                    ScrollTVMove();
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended))
                {
                    if (!_isTouching)
                    {
                        return;
                    }
                    _isTouching = false;
                }
            }
        }

        /// <summary>
        /// Moves the content x by the pointer's world-x change since the last frame; y and z are
        /// kept, and a zero change writes nothing.
        /// </summary>
        private void ScrollTVMove()
        {
            if (_mousePos.x == _lastPos.x)
            {
                return;
            }

            _tempPos = _content.anchoredPosition3D;
            _tempPos.x = _content.anchoredPosition3D.x + (_mousePos.x - _lastPos.x);
            _content.anchoredPosition3D = _tempPos;
        }
    }
}
