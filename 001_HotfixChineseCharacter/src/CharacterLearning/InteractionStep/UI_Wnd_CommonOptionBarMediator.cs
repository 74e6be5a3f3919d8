/*
 * Runs a bottom bar of draggable option items for an interaction step. It loads one item prefab,
 * builds one widget per supplied option object and lays them out centred, then slides the bar in
 * and out with tweens. Other parts of the step drive it through the notices handled in
 * HandleNotices, and it reports presses, drags, releases, shakes and returns through
 * notifications. Dragging is switched on only after the show tween completes and the asynchronous
 * build has set _isOptionReady; WaitOptionReady polls if Show comes first. _isShow blocks any
 * re-enabling while the bar is hidden, and on TV devices the items are also registered for
 * remote-control navigation while shown.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using static XPI.Res;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;

namespace  Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 通用选项栏Mediator
    /// </summary>
    public class UI_Wnd_CommonOptionBarMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_CommonOptionBarMediator";

        /// <summary>
        /// Obtained with an `as` cast in the constructor, so it is null if the component passed in
        /// is not this view type.
        /// </summary>
        private readonly UI_Wnd_CommonOptionBarView _view;   
        private OptionUsedType _optionUsedType;
        /// <summary>
        /// Passed to every item's RegisterDragEvent each time the bar is shown; the default of 100
        /// on each component is replaced only when OnInitData receives a fourth data entry.
        /// </summary>
        private Vector4 _optionScreenPosLimit = new Vector4(100,100,100,100);        // 选项拖动限制
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Null until InitBar has loaded the prefab and built the items. An option's id equals its
        /// index here, because InitOption receives the loop index. Handlers that index this array
        /// directly assume it has been built.
        /// </summary>
        private CommonOptionItemWidget[] _options;
        private bool _isShow = false;                                                    // 选项栏是否显示

        private List<int> _randomIndexList;                              // 随机选项列表，用于提示选项时随机选择一个选项
        /// <summary>
        /// -1 means no option is excluded. It is set by SET_OUT_COMMON_OPTION_BAR, and
        /// SetUseableOptions skips this index when no explicit exception is given.
        /// </summary>
        private int _exceptIndex;                                             // 排除的选项索引，用于选项拖动时排除当前选项，让自己置于最上层
        private float _showPosY = -50;                                          // 选项栏显示的Y坐标
        /// <summary>
        /// Recomputed in InitBar as minus (bar height + 100), so the whole bar ends up below the
        /// visible edge.
        /// </summary>
        private float _hidePosY = -450;                                         // 选项栏隐藏的Y坐标,会根据选项数量动态修改

        /// <summary>
        /// Remembered so that later random hints keep pointing at the same option for as long as it
        /// stays a valid candidate.
        /// </summary>
        private int _currentHintId = -1;                                         // 当前提示的选项Id
        /// <summary>
        /// Set only as the last step of InitBar. Show's completion callback and StartHint check it
        /// before touching the items.
        /// </summary>
        private bool _isOptionReady = false;                                     // 选项是否准备好  
        private bool _isTV = false;                                              // 是否是TV版
        private bool _isBindTVButton = false;                                    // 是否绑定TV按钮
        
        public UI_Wnd_CommonOptionBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_CommonOptionBarView;
        }

        protected override void OnRegistered()
        {
            // Registration places the bar off screen at the default _hidePosY, because InitBar has
            // not yet computed the real hide height.
            Vector2 pos = _view.Bg_RectTransform.anchoredPosition;
            pos.y = _hidePosY;
            _view.Bg_RectTransform.anchoredPosition = pos;
            _view.Content_RectTransform.anchoredPosition = pos;
            _isShow = false;
            _view.gameObject.name += (Random.Range(0, 100)).ToString();
            _exceptIndex = -1;
            // Cached once. Every TV binding path checks this flag, so nothing is bound on other
            // devices.
            _isTV = ChineseCharacterUtility.IsTV();
        }

        protected override void OnRemoved()
        {
            // Has an effect only if BindTVButton ran and was not already undone by Hide.
            UnbindTVButton();
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                InteractionStepCmds.SHOW_COMMON_OPTION_BAR,
                InteractionStepCmds.HIDE_COMMON_OPTION_BAR,
                InteractionStepCmds.SET_COMMON_OPTION_BAR,
                InteractionStepCmds.HINT_COMMON_OPTION_ONCE,
                InteractionStepCmds.START_HINT_COMMON_OPTION,
                InteractionStepCmds.STOP_HINT_COMMON_OPTION,
                InteractionStepCmds.COMMON_OPTION_MOVE_BACK,
                InteractionStepCmds.DISABLE_COMMON_OPTIONS,
                InteractionStepCmds.ENABLE_COMMON_OPTIONS,
                InteractionStepCmds.DISABLE_COMMON_OPTION,
                InteractionStepCmds.ENABLE_COMMON_OPTION,
                InteractionStepCmds.HIDE_COMMON_OPTION,
                InteractionStepCmds.SHOW_ALL_COMMON_OPTIONS,
                InteractionStepCmds.SHAKE_COMMON_OPTION,
                InteractionStepCmds.SET_OUT_COMMON_OPTION_BAR,
                InteractionStepCmds.SET_HINT_TRANSFORM
            };
        }

        // 处理事件
        public override void HandleNotices(string name, object[] args)
        {
            // Arguments are cast from args without length checks, except where a branch tests
            // args.Length for an optional id.
            switch (name)
            {
                case InteractionStepCmds.SHOW_COMMON_OPTION_BAR:
                    Show();
                    break;
                case InteractionStepCmds.HIDE_COMMON_OPTION_BAR:
                    Hide();
                    break;
                case InteractionStepCmds.SET_COMMON_OPTION_BAR:
                    SetBar((OptionUsedType)args[0]);
                    break;
                case InteractionStepCmds.HINT_COMMON_OPTION_ONCE:
                    // Without an id, a random available option is hinted.
                    if (args.Length > 0)
                    {
                        HintOptionOnce((int)args[0]);
                    }
                    else
                    {
                        HintOptionOnce();
                    }
                    break;
                case InteractionStepCmds.START_HINT_COMMON_OPTION:
                    if (args.Length > 0)
                    {
                        StartHint((int)args[0]);
                    }
                    else
                    {
                        StartHint();
                    }
                    break;
                case InteractionStepCmds.STOP_HINT_COMMON_OPTION:
                    if (args.Length > 0)
                    {
                        StopHint((int)args[0]);
                    }
                    else
                    {
                        StopHint();
                    }
                    break;
                case InteractionStepCmds.COMMON_OPTION_MOVE_BACK:
                    // args[0] is the option index, and args[1] is an optional usage type that
                    // defaults to 移回选项栏. After the item finishes moving back, all options are
                    // re-enabled and COMMON_OPTION_BACK_ACTION is sent.
                    int backIndex = (int)args[0];
                    OptionUsedType backOptionUsedType = OptionUsedType.移回选项栏;
                    if (args.Length > 1)
                    {
                        backOptionUsedType = (OptionUsedType)args[1];
                    }
                    _options[backIndex].OptionBackMethod(backOptionUsedType, () =>
                    {
                        SetUseableOptions(true);
                        SendNotification(InteractionStepCmds.COMMON_OPTION_BACK_ACTION);
                    });
                    break;
                case InteractionStepCmds.DISABLE_COMMON_OPTIONS:
                    SetUseableOptions(false);
                    break;
                case InteractionStepCmds.ENABLE_COMMON_OPTIONS:
                    SetUseableOptions(true);
                    break;
                case InteractionStepCmds.DISABLE_COMMON_OPTION:
                    SetOptionInteractive((int)args[0], false);
                    break;
                case InteractionStepCmds.ENABLE_COMMON_OPTION:
                    SetOptionInteractive((int)args[0], true);
                    break;
                case InteractionStepCmds.HIDE_COMMON_OPTION:
                    // Hides one option and then re-enables the others. That re-enable is ignored
                    // if the bar is currently hidden.
                    int index = (int)args[0];
                    _options[index].HideOption();
                    SetUseableOptions(true);
                    break;
                case InteractionStepCmds.SHOW_ALL_COMMON_OPTIONS:
                    // Unbuilt slots are skipped. After every option is shown again, dragging is
                    // re-enabled on all of them.
                    for (int i = 0; i < _options.Length; i++)
                    {
                        if (_options[i] != null)
                        {
                            _options[i].ShowOption();
                        }
                    }
                    SetUseableOptions(true);
                    break;
                case InteractionStepCmds.SHAKE_COMMON_OPTION:
                    // The index is captured in the closure so that SHAKE_COMMON_OPTION_END reports
                    // which option finished shaking.
                    int shakeIndex = (int)args[0];
                    _options[shakeIndex].OptionTranShake(() =>
                    {
                        SendNotification(InteractionStepCmds.SHAKE_COMMON_OPTION_END, shakeIndex);
                    });
                    break;
                case InteractionStepCmds.SET_OUT_COMMON_OPTION_BAR:
                    // Reparents the option to the view root so it draws above the other items. The
                    // index is remembered so that later blanket enable or disable calls leave that
                    // option alone.
                    _exceptIndex = (int)args[0];
                    _options[_exceptIndex].optionTran.SetParent(_view.transform);
                    break;
                case InteractionStepCmds.SET_HINT_TRANSFORM:
                    int hintIndex = (int)args[0];
                    Transform hintTran = (Transform)args[1];
                    SetHintTran(hintIndex, hintTran);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化View的数据
        /// </summary>
        public override void OnInitData()
        {
            // Default item scale when data holds only the option objects.
            float optionSize = 1.2f;
            _canvasGroup = _view.transform.GetComponent<CanvasGroup>();
            // Input stays blocked until SetOptionDrag runs after the bar is shown.
            _canvasGroup.blocksRaycasts = false;
            // Data layout: [0] option objects, [1] float scale, [2] OptionUsedType, [3] Vector4
            // drag limit. A longer array overrides more of the defaults, and lengths outside 2 to
            // 4 keep all the defaults.
            if (_view.data.Length == 2)
            {
                optionSize = (float)_view.data[1];
            }
            else if (_view.data.Length == 3)
            {
                optionSize = (float)_view.data[1];
                _optionUsedType = (OptionUsedType)_view.data[2];
            }
            else if (_view.data.Length == 4)
            {
                optionSize = (float)_view.data[1];
                _optionUsedType = (OptionUsedType)_view.data[2];
                _optionScreenPosLimit = (Vector4)_view.data[3];
            }
            
            // InitBar is async void, so this call returns before any item exists.
            // FINISH_INIT_COMMON_BAR signals when the build is complete.
            InitBar(_view.data[0] as OptionItemObjBaseWidget[], optionSize,_optionUsedType);
            _randomIndexList = new List<int>();
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void OnInitWidget()
        {
            
        }
        #region 逻辑方法
        
        /// <summary>
        /// 初始化选项栏
        /// </summary>
        /// <param name="optionObjs"></param>
        /// <param name="optionSize"></param>
        /// <param name="optionUsedType"></param>
        private async void InitBar(OptionItemObjBaseWidget[] optionObjs,float optionSize, OptionUsedType optionUsedType)
        {
            // With an empty array no items are built. The width still works out to 24 * (0 - 1) +
            // 70 = 46.
            int count = optionObjs.Length;
            
            string optionItemPath = $"interactionstep.seg/prefab/commonoptionitem.prefab";
            IRes<GameObject> item = await AppCore.Res.LoadAsync<GameObject>(optionItemPath,Token);
            // The mediator may be removed while the load is pending, so the method checks
            // Destroyed after every await.
            if (Destroyed)
            {
                return;
            }
            
            // If the load fails, nothing is built, no finish notice is sent and _isOptionReady
            // stays false.
            if (item != null && item.Result != null)
            {
                _options = new CommonOptionItemWidget[count];
                int spaceX = 24;
                int extraWidth = 70;
                Vector2 bgSizeV2 = _view.Bg_RectTransform.sizeDelta;
                float itemV2X = item.Result.GetComponent<RectTransform>().sizeDelta.x * optionSize;
                float itemV2Y = item.Result.GetComponent<RectTransform>().sizeDelta.y * optionSize;
                
                // Bar width is the scaled items plus 24 px gaps plus 70 px padding. For example, 3
                // items 200 px wide at scale 1.2 are each 240 px, giving 240 * 3 + 24 * 2 + 70 =
                // 838.
                bgSizeV2.x = itemV2X * count + spaceX * (count - 1) + extraWidth;
                bgSizeV2.y = itemV2Y + 150;
                
                // For example, a 200 px tall item at scale 1.2 makes the bar 240 + 150 = 390 tall,
                // so the hide position becomes -490.
                _hidePosY = -(bgSizeV2.y + 100);

                _view.Content_RectTransform.sizeDelta = bgSizeV2;
                _view.Bg_RectTransform.sizeDelta = bgSizeV2;
                
                // The items are spaced itemV2X + spaceX apart around x = 0. With a 264 px step, 3
                // items give centerIndex 1 and offsets -264, 0 and 264. With 4 items, centerIndex
                // is 2, and the extra 0.5 gives -396, -132, 132 and 396.
                int centerIndex = count / 2;
                bool isOdd = count % 2 == 0 ? false : true;

                for (int i = 0; i < count; i++)
                {
                    GameObject option = Object.Instantiate(item.Result, _view.Content_RectTransform.transform);
                    CommonOptionItemWidget commonOptionItem = AddWidget<CommonOptionItemWidget>(option.transform);
                    if (isOdd)
                    {
                        commonOptionItem.InitOption(i, optionObjs[i], (i - centerIndex) * (itemV2X + spaceX),optionSize);
                    }
                    else
                    {
                        commonOptionItem.InitOption(i, optionObjs[i], (i - centerIndex + 0.5f) * (itemV2X + spaceX),optionSize);
                    }
                    
                    // Every item reports press, drag and release through the same three mediator
                    // methods, which then identify the item by its id.
                    commonOptionItem.SetOptionCallBack(DownMethod,DragMethod,UpMethod);
                    _options[i] = commonOptionItem;
                    // Waits about two frames' worth of deltaTime between items, so instantiation
                    // is spread out. Cancellation is suppressed here, and the Destroyed check that
                    // follows handles teardown.
                    await UniTask.Delay(TimeSpan.FromSeconds(Time.deltaTime * 2)).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                }
                
                // The usage type is applied and the finish notice is sent before the ready flag is
                // set. As a result, Show's callback and WaitOptionReady only proceed with a fully
                // configured bar.
                SetBar(optionUsedType);
                SendNotification(InteractionStepCmds.FINISH_INIT_COMMON_BAR);
                _isOptionReady = true;
            }
        }

        /// <summary>
        /// 设置提示选项的Transform
        /// </summary>
        /// <param name="index"></param>
        /// <param name="hintTran"></param>
        private void SetHintTran(int index, Transform hintTran)
        {
            _options[index].SetHintTrans(hintTran);
        }

        /// <summary>
        /// 设置选项栏
        /// </summary>
        /// <param name="optionUsedType"></param>
        private void SetBar(OptionUsedType optionUsedType)
        {
            _optionUsedType = optionUsedType;
            for (int i = 0; i < _options.Length; i++)
            {
                // The null-conditional call skips slots that are still empty.
                _options[i]?.SetOptionInfo(optionUsedType);
            }
        }

        /// <summary>
        /// 显示选项栏
        /// </summary>
        private void Show()
        {
            // Repeated show requests are ignored while the bar is already shown.
            if (_isShow == false)
            {
                // Only the background tween's completion enables dragging. The content tween runs
                // in parallel with the same duration and ease.
                _view.Bg_RectTransform.DOAnchorPosY(_showPosY, 0.5f)
                    .SetEase(Ease.OutBack).SetLink(_view.gameObject)
                    .OnComplete(() =>
                    {
                        if (_isOptionReady)
                        {
                            SetOptionDrag();
                        }
                        else
                        {
                            WaitOptionReady();
                        }
                    });

                _view.Content_RectTransform.DOAnchorPosY(_showPosY, 0.5f)
                    .SetEase(Ease.OutBack).SetLink(_view.Content_RectTransform.gameObject);
                _isShow = true;
                Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgty01011.ogg", Token, false);
            }
        }

        /// <summary>
        /// 隐藏选项栏
        /// </summary>
        private void Hide()
        {
            if (_isShow)
            {
                // Input is blocked at once, before the slide-out tween starts. Disabling items
                // still works after _isShow is cleared, because SetUseableOptions only refuses to
                // enable while hidden.
                _canvasGroup.blocksRaycasts = false;
                _view.Bg_RectTransform.DOAnchorPosY(_hidePosY, 0.3f)
                    .SetEase(Ease.InBack).SetLink(_view.Bg_RectTransform.gameObject);

                _view.Content_RectTransform.DOAnchorPosY(_hidePosY, 0.3f)
                    .SetEase(Ease.InBack).SetLink(_view.Content_RectTransform.gameObject);
                _isShow = false;
                SetUseableOptions(false);
                StopHint();
                UnbindTVButton();
            }
        }

        /// <summary>
        /// 等待选项准备
        /// </summary>
        private async void WaitOptionReady()
        {
            // Polls every 100 ms until InitBar marks the options ready, or until the mediator is
            // destroyed.
            while (_isOptionReady == false)
            {
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }
            SetOptionDrag();
        }
        
        /// <summary>
        /// 设置选项拖动
        /// </summary>
        private void SetOptionDrag()
        {
            // Drag handling is registered again with the current limit each time the bar is shown.
            // Raycasts are unblocked only after SHOW_COMMON_BAR_ACTION has been sent.
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].RegisterDragEvent(_optionScreenPosLimit);
            }
            SendNotification(InteractionStepCmds.SHOW_COMMON_BAR_ACTION);
            _canvasGroup.blocksRaycasts = true;
            
            if (_isTV)
            {
                BindTVButton();
                for (int i = 0; i < _options.Length; i++)
                {
                    // The first option whose IsWork is true becomes the default remote-control
                    // selection.
                    if (_options[i].IsWork)
                    {
                        SetDefaultButton(_options[i].optionTran.gameObject);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 选项按下方法
        /// </summary>
        /// <param name="event2D"></param>
        /// <param name="id"></param>
        private void DownMethod(DragEvent2D event2D, int id)
        {
            // Disables every other option while one is pressed, so only the pressed item can move.
            SetUseableOptions(false, id);
            SendNotification(InteractionStepCmds.DOWN_COMMON_OPTION_ITEM, event2D, id);
        }

        /// <summary>
        /// 选项拖动方法
        /// </summary>
        /// <param name="event2D"></param>
        /// <param name="id"></param>
        private void DragMethod(DragEvent2D event2D, int id)
        {
            SendNotification(InteractionStepCmds.DRAG_COMMON_OPTION_ITEM, event2D, id);
        }

        /// <summary>
        /// 选项抬起方法
        /// </summary>
        /// <param name="event2D"></param>
        /// <param name="id"></param>
        private void UpMethod(DragEvent2D event2D, int id)
        {
            // UP_COMMON_OPTION_ITEM is sent immediately, but the other options are re-enabled only
            // once the item finishes its release animation.
            _options[id].UpOptionTranPerform(() =>
            {
                SetUseableOptions(true);
            });
            SendNotification(InteractionStepCmds.UP_COMMON_OPTION_ITEM, event2D, id);
        }
        

        /// <summary>
        /// 设置选项是否可用
        /// </summary>
        /// <param name="isUse"></param>
        /// <param name="exceptID"></param>
        private void SetUseableOptions(bool isUse, int exceptID = -1)
        {
            // Enabling is ignored while the bar is hidden, but disabling is always applied.
            if (!_isShow && isUse)
            {
                return;
            }
            // When no exception is given, the stored _exceptIndex is used. If that is also -1,
            // every option is affected. For example, pressing option 2 disables 0, 1 and 3 but
            // leaves 2 unchanged.
            if (exceptID == -1)
            {
                exceptID = _exceptIndex;
            }
            for (int i = 0; _options != null && i < _options.Length; i++)
            {
                if (exceptID != i)
                {
                    _options[i]?.SetCanDragOptionItem(isUse);
                }
            }
        }
        
        /// <summary>
        /// 设置选项是否可用
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isInteractive"></param>
        private void SetOptionInteractive(int index, bool isInteractive)
        {
            // Uses the same hidden-bar guard as SetUseableOptions, but applies to a single option.
            if (!_isShow && isInteractive)
            {
                return;
            }
            _options[index].SetCanDragOptionItem(isInteractive);
        }

        /// <summary>
        /// 选项提示
        /// </summary>
        /// <param name="id"></param>
        private void HintOptionOnce(int id = -1)
        {
            // Clears every running hint first. An explicit id also becomes _currentHintId, so
            // later random hints keep choosing it while it stays valid.
            StopHint();
            if (id == -1)
            {
                int index = GetRandomHintIndex();
                _options[index].HintOnce();
            }
            else
            {
                _currentHintId = id;
                _options[id].HintOnce();
            }
        }

        /// <summary>
        /// 开始提示选项
        /// </summary>
        /// <param name="id"></param>
        private void StartHint(int id = -1)
        {
            // Ignored before the build finishes, whereas HintOptionOnce has no such check.
            if (_isOptionReady == false)
            {
                return;
            }
            StopHint();
            if (id == -1)
            {
                int index = GetRandomHintIndex();
                _options[index].StartHint();
            }
            else
            {
                _currentHintId = id;
                _options[id].StartHint();
            }
        }

        /// <summary>
        /// 停止提示选项
        /// </summary>
        /// <param name="id"></param>
        private void StopHint(int id = -1)
        {
            // -1 stops the hints on all built options. Any other value stops the hint on that
            // option only.
            if (id == -1)
            {
                for (int i = 0; _options != null && i < _options.Length; i++)
                {
                    _options[i]?.StopHint();
                }
            }
            else
            {
                _options[id]?.StopHint();
            }
        }

        /// <summary>
        /// 通过位置随机一个提示选项
        /// </summary>
        /// <returns></returns>
        private int GetRandomHintIndex()
        {
            // Candidates are options that are neither in use nor invisible and whose GameObject is
            // active.
            _randomIndexList.Clear();
            for (int i = 0; i < _options.Length; i++)
            {
                if (_options[i].isUsingOrInvisibale == false &&
                    _options[i].optionRectTran.gameObject.activeSelf)
                {
                    _randomIndexList.Add(i);
                }
            }

            if (_randomIndexList.Count > 0)
            {
                if (_currentHintId >= 0)
                {
                    // A previously hinted option that has since been deactivated is forgotten.
                    if (_options[_currentHintId].optionRectTran.gameObject.activeSelf == false)
                    {
                        _currentHintId = -1;
                    }
                }

                // Keeps the current hint if it is still a candidate; otherwise picks one at
                // random. For example, with candidates [0, 2], a current value of 2 returns 2,
                // while a current value of 1 returns 0 or 2 at random.
                if (_randomIndexList.Contains(_currentHintId) == false)
                {
                    _currentHintId = _randomIndexList[Random.Range(0, _randomIndexList.Count)];
                }

                return _currentHintId;
            }

            // With no candidates, option 0 is chosen and remembered.
            _currentHintId = 0;
            return 0;
        }
        
        private void BindTVButton()
        {
            //只有TV机型才绑定按键
            if (!_isTV || _isBindTVButton)
            {
                // The flag makes repeated shows bind only once, until UnbindTVButton clears it.
                return;
            }
            _isBindTVButton = true;
            List<GameObject> itemList = new List<GameObject>();
            
            // Every option gets a 30 px horizontal screen offset in the remote-control config.
            Vector2 screenOffset = new Vector2(30, 0);
            // The config component is added to the view object, with one entry per option in array
            // order.
            RemoteControlItemConfig config = _view.gameObject.AddComponent<RemoteControlItemConfig>();
            for (int i = 0; i < _options.Length; i++)
            {
                RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                itemList.Add(_options[i].optionTran.gameObject);
                info.item = itemList[i];
                info.screenOffset = screenOffset;
                config.configs.Add(info);
            }
            
            SendNotification(TVRemoteControllerCmds.ADD_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName, config);
            Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName, itemList.ToArray());
            // Row-first navigation with wrap-around is applied to the buttons registered above.
            Facade.SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.MoveRowFirst);
            Facade.SendNotification(TVRemoteControllerCmds.SET_WRAP_AROUND, TVRemoteProxy.DefaultManifestName, 0, true);
        }
        
        /// <summary>
        /// 设置默认选中按钮
        /// </summary>
        /// <param name="itemObj"></param>
        private void SetDefaultButton(GameObject itemObj)
        {
            //只有TV机型才绑定按键
            if (!_isTV)
            {
                return;
            }
            Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, itemObj);
        }
        
        /// <summary>
        /// 解绑TV按钮
        /// </summary>
        private void UnbindTVButton()
        {
            //只有TV机型才绑定按键
            if (!_isTV || !_isBindTVButton)
            {
                return;
            }
            _isBindTVButton = false;
            List<GameObject> itemList = new List<GameObject>();
            
            // Collects only options that still exist and have a transform, so this also works
            // during teardown.
            for (int i = 0; i < _options.Length; i++)
            {
                if (_options[i] != null && null != _options[i].optionTran)
                {
                    itemList.Add(_options[i].optionTran.gameObject);
                }
            }
            SendNotification(TVRemoteControllerCmds.REMOVE_ITEM_CONFIG, TVRemoteProxy.DefaultManifestName);
            Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, itemList.ToArray());
            // Hides the remote-control cursor after the buttons are removed.
            RemoteControlManager.IsShowCursor = false;
        }
        #endregion
        
        
    }
}
