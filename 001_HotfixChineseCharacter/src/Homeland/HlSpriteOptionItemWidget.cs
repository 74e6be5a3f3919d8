/*
 * A horizontal list item that shows a sprite's full-body icon and lets the user press it, drag it
 * sideways to scroll the list, or drag it out onto a scene to place that sprite. InitItem stores
 * the item's list position and callbacks, hooks press, drag and release handlers, and, for the
 * 精灵之家, 公园 and 超市 types, creates a per-item input control. A press enlarges the icon and registers
 * that control with its scene proxy. The first drag is then classified by
 * HomelandProxy.IsDragScroll, which either forwards the gesture to the list's scroll callbacks or
 * lifts the icon into the window layer to follow the pointer. On release, OnUp picks a placement
 * path by option type: a raycast into the 3D scene with a random NavMesh fallback, or a plain
 * success notification. The four flags _isNormalDown, _isDraging, _isDragScroll and _isUp carry
 * the gesture state; _isUp blocks new presses until ResetState runs.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Camera = UnityEngine.Camera;
using XPI;
using Babybus.Evo.Gestures;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpriteOptionItemWidget : BaseWidget
    {
        #region 资源

        /// <summary>
        /// Asset path of the prefab this widget is built on.
        /// </summary>
        public const string AB = "homelandchallengetower.seg/prefab/hlspriteoptionitem.prefab";

        #endregion

        #region 参数

        /// <summary>
        /// Filled lazily by whichever of the house, park or supermarket drop handlers runs first,
        /// then reused for every later raycast.
        /// </summary>
        private Camera _mainCamera;

        /// <summary>
        /// Chooses which input control, proxy, notification and drop handler each gesture step
        /// uses.
        /// </summary>
        private SpriteOptionType _optionType;

        public Image Self_Image { get; private set; }
        public RectTransform Self_RectTransform { get; private set; }

        //精灵图标
        public GameObject SpriteIcon { get; private set; }
        /// <summary>
        /// A null sprite here means the icon has not been loaded yet; GenerateIcon,
        /// FastGenerateIcon and ShowItem all test it.
        /// </summary>
        public Image SpriteIcon_Image { get; private set; }

        /// <summary>
        /// Used to look up the sprite's icon name and sent with every placement notification.
        /// </summary>
        private string _spriteId;
        public string SpriteId => _spriteId;

        /// <summary>
        /// The item's anchored X inside the list; move and set methods change it first, then tween
        /// or snap the RectTransform to it.
        /// </summary>
        private int _itemAnsPosX;
        public int ItemAnsPosX => _itemAnsPosX; //记录自己的位置
        //偏移量
        private Vector2 _offset = new Vector2(-25, 25);
        //适配值
        private Vector2 _baseScreen = new Vector2(1920, 1080);

        /// <summary>
        /// Decides whether a drag is a scroll and maps screen positions to the dragged icon's world
        /// position.
        /// </summary>
        private HomelandProxy _homelandProxy;
        /// <summary>
        /// These three values are captured in InitItem, before any drag re-parents the icon, so
        /// ResetState can return it to the list slot; _oriScale is also the base for the 1.2x press
        /// enlarge.
        /// </summary>
        private Transform _oriParent;
        private Vector3 _oriLocalPos;
        protected Vector3 _oriScale;

        /// <summary>
        /// The screen-scaled form of _offset, added to every pointer position so the icon sits up
        /// and to the left of the finger instead of under it.
        /// </summary>
        private Vector3 _offsetVec;
        //放置成功回调(返回自己和解锁图列表)
        private Action<HlSpriteOptionItemWidget, object[]> _putSuccessCallback;
        /// <summary>
        /// Called on every accepted press and on release after a drag or a scroll.
        /// </summary>
        private Action _onDownCallback;
        private Action _onUpCallback;

        /// <summary>
        /// Receive the pointer data when the gesture is classified as a scroll, so the list moves
        /// instead of the icon.
        /// </summary>
        private Action<PointerEventData> _scrollBeginDrag;
        private Action<PointerEventData> _scrollDrag;
        private Action<PointerEventData> _scrollEndDrag;
        
        /// <summary>
        /// True from the non-scroll branch of OnBeginDrag until OnUp; it routes OnDrag to icon
        /// movement and makes a pause end the drag.
        /// </summary>
        private bool _isDraging;

        /// <summary>
        /// True from a scroll-classified begin drag until OnUp; OnUp then only ends the scroll.
        /// </summary>
        private bool _isDragScroll;
        /// <summary>
        /// Set when a release is handled as a drop and cleared only in ResetState; while set,
        /// OnDown and OnBeginDrag ignore input and OnUp skips another drop.
        /// </summary>
        private bool _isUp;

        //输入处理
        private HlHouseInputControl _houseInputControl; //精灵之家输入
        /// <summary>
        /// Only the control matching _optionType is created in InitItem; the others stay null and
        /// are never used for other types.
        /// </summary>
        private HlParkInputControl _parkInputControl; //公园输入
        private HlSuperMarketInputControl _superMarketInputControl; //超市输入

        /// <summary>
        /// When true, icon movement comes from Drag(Touch) through the input control, and OnDrag
        /// ignores positions for the icon.
        /// </summary>
        private bool _isSpecialOnDrag; //是否是特殊端的onDrag

        /// <summary>
        /// Set on press and cleared when a drag begins, so at release it means the finger went up
        /// without dragging.
        /// </summary>
        private bool _isNormalDown;//是否设置是正常按压
        #endregion

        protected HlSpriteOptionItemWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            Self_RectTransform = transform.GetComponent<RectTransform>();
            // The icon is a child object named "SpriteIcon"; it is the part that moves, scales and
            // is re-parented, while the item itself stays in the list.
            SpriteIcon = BaseView.FindObject("SpriteIcon", transform);
            SpriteIcon_Image = SpriteIcon.GetComponent<Image>();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitItem(string spriteId, int anposX, HomelandProxy homelandProxy, SpriteOptionType optionType, Action<HlSpriteOptionItemWidget, object[]> putSuccessCallback, Action onDownCallback, Action onUpCallback, Action<PointerEventData> scrollBeginDrag, Action<PointerEventData> scrollDrag, Action<PointerEventData> scrollEndDrag)
        {
            // InitItem must run before any input, since the drag handlers, original icon transform
            // and callbacks are all set here.
            _spriteId = spriteId;

            _itemAnsPosX = anposX;
            // Only X is set, so the item sits at Y = 0 of its anchor.
            Self_RectTransform.anchoredPosition = Vector2.right * _itemAnsPosX;

            _oriParent = SpriteIcon.transform.parent;
            _oriLocalPos = SpriteIcon.transform.localPosition;
            _oriScale = SpriteIcon.transform.localScale;
            // Example: on a 2560x1440 screen the offset (-25, 25) becomes (-25 * 2560 / 1920, 25 *
            // 1440 / 1080) = (-33.3, 33.3) pixels.
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x, _offset.y * Screen.height / _baseScreen.y);
            // The gesture helper reports press, drag, begin drag and release to this widget with
            // position updating switched off, and the widget moves only SpriteIcon itself through
            // OnDragAction.
            gameObject.OnDrag2D(AppCore.UI.UICanvas, downAction: OnDown, dragAction: OnDrag, upAction: OnUp).OnBeginDrag(OnBeginDrag).SetUpdatePositionState(false);
            _homelandProxy = homelandProxy;
            _optionType = optionType;
            _putSuccessCallback = putSuccessCallback;
            _onDownCallback = onDownCallback;
            _onUpCallback = onUpCallback;

            _scrollBeginDrag = scrollBeginDrag;
            _scrollDrag = scrollDrag;
            _scrollEndDrag = scrollEndDrag;
            // Pause or focus events call ApplicationFocus, which ends an item drag that is still
            // in progress.
            gameObject.HandleApplicationPauseEvent(ApplicationFocus);

            // Each of the three scene types gets an input control whose move callback is Drag and
            // whose forced-end callback ends the gesture; outside the editor their icon movement
            // switches to that control. All other types keep using OnDrag positions.
            if (_optionType == SpriteOptionType.精灵之家)
            {
                if(!XPI.Sys.Info.IsEditor)
                {
                    _isSpecialOnDrag = true;
                }
                _houseInputControl = new HlHouseInputControl();
                _houseInputControl.SetInputCallback(transform.name,null, Drag ,null,ForceEndInpuCallback);
            }else if(_optionType == SpriteOptionType.公园)
            {
                if(!XPI.Sys.Info.IsEditor)
                {
                    _isSpecialOnDrag = true;
                }
                _parkInputControl = new HlParkInputControl();
                _parkInputControl.SetInputCallback(transform.name,null, Drag ,null,ForceEndInpuCallback);
            }else if(_optionType == SpriteOptionType.超市)
            {
                if(!XPI.Sys.Info.IsEditor)
                {
                    _isSpecialOnDrag = true;
                }
                _superMarketInputControl = new HlSuperMarketInputControl();
                _superMarketInputControl.SetInputCallback(transform.name,null, Drag ,null,ForceEndInpuCallback);
            }
            
        }

        protected override void OnDispose()
        {
            // gameObject is checked because the object can already be destroyed when the widget is
            // disposed.
            base.OnDispose();
            if (gameObject != null)
            {
                gameObject.UnHandleApplicationPauseEvent(ApplicationFocus);
            }
        }

        /// <summary>
        /// 生成图标
        /// </summary>
        public async UniTask GenerateIcon()
        {
            // The icon file name comes from the table data by sprite id and is loaded from a fixed
            // folder of full-body images.
            string spriteName = AppCore.Facade.GetProxy<TableDataProxy>().GetSpriteName(_spriteId);
            IRes<Sprite> roleIconSprite = await AppCore.Res.LoadAsync<Sprite>($"storymapfloatingframeui.seg/ui/精灵全身照/{spriteName}.png",Token);
            // The widget may be disposed during the await, or the load may fail; in either case
            // the handle is released and nothing is shown.
            if (IsDisposed || !roleIconSprite.IsLoaded)
            {
                roleIconSprite.Dispose();
                return;
            }
            // A sprite set meanwhile, for example by FastGenerateIcon from ShowItem, is kept, and
            // this loaded result is then not assigned.
            if (SpriteIcon_Image.sprite == null)
            {
                SpriteIcon_Image.sprite = roleIconSprite.Result;
                SpriteIcon.SetActive(true);
            }
            
        }
        
        /// <summary>
        /// 快速生成图标(不是异步加载)
        /// </summary>
        public void FastGenerateIcon()
        {
            // Same lookup and path as GenerateIcon, but loaded synchronously so ShowItem can
            // display the icon immediately.
            if (this.transform == null)
            {
                return;
            }
            string spriteName = AppCore.Facade.GetProxy<TableDataProxy>().GetSpriteName(_spriteId);
            IRes<Sprite> roleIconSprite = AppCore.Res.Load<Sprite>($"storymapfloatingframeui.seg/ui/精灵全身照/{spriteName}.png");
            
            if (SpriteIcon_Image.sprite == null)
            {
                SpriteIcon_Image.sprite = roleIconSprite.Result;
                SpriteIcon.SetActive(true);
            }
        }

        /// <summary>
        /// 设置自动左移动
        /// </summary>
        /// <param name="referItemSizeX">参考图源自己的位置</param>
        /// <param name="itemSizeX">当前的移动参数</param>
        /// <param name="action">移动完成</param>
        public void SetItemAutoMoveLeft(int referItemSizeX, int itemSizeX, Action action)
        {
            // Only items strictly right of the reference shift left. Example: items at 0, 200 and
            // 400, reference 200, size 200: the one at 400 moves to 200 and the others keep their
            // X.
            if (transform == null)
            {
                return;
            }
            if (_itemAnsPosX > referItemSizeX)
            {
                _itemAnsPosX -= itemSizeX;
            }
            // The 0.125 s tween runs even when X did not change, so the completion action fires
            // for every item; SetLink ties the tween to the GameObject's lifetime.
            Self_RectTransform.DOAnchorPosX(_itemAnsPosX, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
            {
               action?.Invoke();
            }).SetLink(gameObject);
        }
        
        /// <summary>
        /// 设置自动右移动
        /// </summary>
        /// <param name="referItemSizeX">参考图源自己的位置</param>
        /// <param name="itemSizeX">当前的移动参数</param>
        /// <param name="action">移动完成</param>
        public void SetItemAutoMoveRight(int referItemSizeX, int itemSizeX, Action action)
        {
            if (transform == null)
            {
                return;
            }
            // Uses >=, so the item at the reference also moves, opening a gap there. Example:
            // reference 200, size 200: items at 200 and 400 move to 400 and 600.
            if (_itemAnsPosX >= referItemSizeX)
            {
                _itemAnsPosX += itemSizeX;
            }
            
            Self_RectTransform.DOAnchorPosX(_itemAnsPosX, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 设置item位置
        /// </summary>
        public void SetItemPos(int targetItemSizeX)
        {
            if (transform == null)
            {
                return;
            }
            _itemAnsPosX = targetItemSizeX;
            // Snaps the item with no tween.
            Self_RectTransform.anchoredPosition = Vector2.right * _itemAnsPosX;
        }
        
        /// <summary>
        /// 展示Item
        /// </summary>
        public void ShowItem(Action action = null)
        {
            if (transform == null)
            {
                return;
            }
            // A missing or inactive icon is loaded synchronously so the item never grows in empty.
            if (this.SpriteIcon_Image.sprite == null || !this.SpriteIcon.activeInHierarchy)
            {
                FastGenerateIcon();
            }
            
            // Stops a running hide tween on the item root so the two scale tweens do not fight.
            transform.DOKill();
            transform.DOScale(1, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
            {
                action?.Invoke();
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 隐藏Item
        /// </summary>
        public void HideItem(Action action, bool hasHideTime = true)
        {
            if (transform == null)
            {
                return;
            }
            transform.DOKill();
            // With the timed hide, ResetState and the action run only after the 0.125 s shrink
            // finishes; otherwise both run at once after an instant scale to zero. Either way
            // _isUp is cleared, so the item accepts presses again.
            if (hasHideTime)
            {
                transform.DOScale(0, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    ResetState();
                    action?.Invoke();
                }).SetLink(gameObject);
            }
            else
            {
                transform.localScale = Vector3.zero;
                ResetState();
                action?.Invoke();
            }
        }

        #region 游戏区域相关

        /// <summary>
        ///点击物体 
        /// </summary>
        /// <param name="event2D">拖拽事件参数</param>
        private void OnDown(DragEvent2D event2D)
        {
            // Presses are ignored after a drop until ResetState clears _isUp.
            if(_isUp)
            {
                return;
            }

            _isNormalDown = true;
            // The matching scene proxy receives this item's input control here, and OnUp removes
            // it again on every release path.
            if(_optionType == SpriteOptionType.精灵之家)
            {
                AppCore.Facade.GetProxy<HlHouseProxy>().AddInputControl(_houseInputControl);
            }else if(_optionType == SpriteOptionType.公园)
            {
                AppCore.Facade.GetProxy<HlParkProxy>().AddInputControl(_parkInputControl);
            }else if(_optionType == SpriteOptionType.超市)
            {
                AppCore.Facade.GetProxy<HlSuperMarketProxy>().AddInputControl(_superMarketInputControl);
            }
            Sound.Play("homeland.seg/audio/sound/sfxcgjld02006.ogg", false);
            this.SpriteIcon.transform.DOKill();
            // The icon grows to 1.2 times its original scale, e.g. (1,1,1) to (1.2,1.2,1.2), over
            // 0.125 s while held.
            this.SpriteIcon.transform.DOScale(_oriScale * 1.2f, 0.125f).SetLink(SpriteIcon);
            _onDownCallback?.Invoke();
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        /// <param name="event2D">拖拽事件参数</param>
        private void OnBeginDrag(DragEvent2D event2D)
        {
            // A begin drag counts only once per accepted press; clearing _isNormalDown tells OnUp
            // that the finger moved.
            if (_isUp || !_isNormalDown)
            {
                return;
            }
            _isNormalDown = false;

            // The proxy classifies the drag from the pointer data with 1.5 as its argument; a
            // scroll restores the icon scale and hands the gesture to the list.
            if (_homelandProxy.IsDragScroll(event2D.PointerEventData, 1.5f))
            {
                _isDragScroll = true;
                SpriteIcon.transform.DOScale(_oriScale, 0.125f).SetLink(SpriteIcon);
                _scrollBeginDrag(event2D.PointerEventData);
            }
            else
            {
                // Scene types register InEdgeCallback with their proxy under the input control's
                // name, the house and supermarket with false and the park with the default; 衣柜,
                // 端午节 and 游泳比赛 instead send a mask switch notification with true, and 挑战塔 does
                // neither.
                if (_optionType == SpriteOptionType.精灵之家)
                {
                    AppCore.Facade.GetProxy<HlHouseProxy>().SetSceneObjDragEdgeCallback(_houseInputControl.InputName, InEdgeCallback, false);
                }
                else if (_optionType == SpriteOptionType.公园)
                {
                    AppCore.Facade.GetProxy<HlParkProxy>().SetSceneObjDragEdgeCallback(_parkInputControl.InputName, InEdgeCallback);
                }
                else if (_optionType == SpriteOptionType.超市)
                {
                    AppCore.Facade.GetProxy<HlSuperMarketProxy>().SetSceneObjDragEdgeCallback(_superMarketInputControl.InputName, InEdgeCallback,false);
                }
                else if (_optionType == SpriteOptionType.衣柜)
                {
                    AppCore.Facade.SendNotification(HomelandWardrobeCmds.CLICK_MASK_SWITCH, true);
                }
                else if (_optionType == SpriteOptionType.端午节)
                {
                    AppCore.Facade
                        .SendNotification(HomelandDragonBoatCmds.CLICK_MASK_SWITCH, true);
                }
                else if (_optionType == SpriteOptionType.游泳比赛)
                {
                    AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.CLICK_MASK_SWITCH, true);
                }

                _isDraging = true;
                // Moving the icon to the window layer takes it out of the list hierarchy so it can
                // follow the pointer anywhere on screen.
                SpriteIcon.transform.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
            }
        }

        /// <summary>
        /// 拖拽
        /// </summary>
        /// <param name="event2D">拖拽事件参数</param>
        private void OnDrag(DragEvent2D event2D)
        {
            //拖拽
            if (_isDraging)
            {
                // In this mode Drag(Touch) moves the icon, so this call is skipped to avoid two
                // position sources.
                if (_isSpecialOnDrag)
                {
                    return;
                }
                OnDragAction(event2D.PointerEventData.position);
            }else if (_isDragScroll)
            {
                _scrollDrag(event2D.PointerEventData);
            }
        }

        /// <summary>
        /// Called by the input control; acts only during an item drag in the touch-driven mode.
        /// </summary>
        private void Drag(Touch touch)
        {
            if (_isDraging && _isSpecialOnDrag)
            {
                OnDragAction(touch.position);
            }
        }


        private void ForceEndInpuCallback()
        {
            // A null event makes OnUp treat this as a forced end: scene types spring back without
            // raycasting, and a scroll is ended with empty pointer data.
            OnUp(null);
        }

        /// <summary>
        /// 拖拽动作
        /// </summary>
        /// <param name="pos">位置</param>
        private void OnDragAction(Vector3 pos)
        {
            // The proxy turns the offset screen position into a world position for the icon, with
            // this item's transform passed along.
            this.SpriteIcon.transform.position = _homelandProxy.GetDragItemPos(pos + _offsetVec,transform);
        }

        private void InEdgeCallback(Vector3 pos)
        {
            // Same mapping as OnDragAction; the scene proxy calls it through the edge callback
            // registered in OnBeginDrag, with a position it supplies.
            this.SpriteIcon.transform.position = _homelandProxy.GetDragItemPos(pos+ _offsetVec,transform);
        }
        /// <summary>
        /// 抬起
        /// </summary>
        /// <param name="event2D">拖拽事件参数</param>
        private void OnUp(DragEvent2D event2D)
        {
            // Pause events and forced-end callbacks can arrive after disposal, so a disposed
            // widget does nothing.
            if (IsDisposed)
            {
                return;
            }
            // Covers both a real item drag and a press released without dragging; the input
            // control is removed first so it never stays registered, even when the drop is then
            // skipped.
            if (_isDraging || _isNormalDown)
            {
                if (_optionType == SpriteOptionType.精灵之家)
                {
                    AppCore.Facade.GetProxy<HlHouseProxy>().RemoveInputControl(_houseInputControl);
                }else if(_optionType == SpriteOptionType.公园)
                {
                    AppCore.Facade.GetProxy<HlParkProxy>().RemoveInputControl(_parkInputControl);
                }else if(_optionType == SpriteOptionType.超市)
                {
                    AppCore.Facade.GetProxy<HlSuperMarketProxy>().RemoveInputControl(_superMarketInputControl);
                }
                // Only one drop is handled per item until ResetState; a repeated release just
                // returns.
                if(_isUp)
                {
                    return;
                }
                _isUp = true;
                _onUpCallback?.Invoke();
                _isDraging = false;
                switch (_optionType)
                {
                    // For these four types every release in this branch counts as a placement,
                    // including a tap without a drag and a forced end.
                    case SpriteOptionType.挑战塔:
                        OnUpInTower();
                        break;
                    case SpriteOptionType.衣柜:
                        OnUpInWardrobe();
                        break;
                    case SpriteOptionType.端午节:
                        OnUpInDragonBoat();
                        break;
                    case SpriteOptionType.游泳比赛:
                        OnUpInSwimmingGame();
                        break;
                    case SpriteOptionType.精灵之家:
                        // A null event (forced end or pause) and a plain tap both call the drop
                        // handler with isCanSuccess false, so the icon only springs back. A real
                        // drop raycasts, then removes the edge callback registered at begin drag.
                        if(event2D == null)
                        {
                            OnUpInHouse(null, false);
                        }
                        else
                        {
                            if(_isNormalDown)
                            {
                                OnUpInHouse(event2D.PointerEventData,false);
                            }
                            else
                            {
                                OnUpInHouse(event2D.PointerEventData);
                                AppCore.Facade.GetProxy<HlHouseProxy>().RemoveSceneObjDragEdgeCallback(_houseInputControl.InputName, true);
                            }
                        }
                        
                        break;
                    case SpriteOptionType.公园:
                        if(event2D == null)
                        {
                            OnUpInPark(null, false);
                        }
                        else
                        {
                            if(_isNormalDown)
                            {
                                OnUpInPark(event2D.PointerEventData,false);
                            }
                            else
                            {
                                    OnUpInPark(event2D.PointerEventData);
                                    AppCore.Facade.GetProxy<HlParkProxy>().RemoveSceneObjDragEdgeCallback(_parkInputControl.InputName);
                                
                            }
                            
                        }
                        break;

                    case SpriteOptionType.超市:
                        if (event2D == null)
                        {
                            OnUpInSuperMarket(null, false);
                        }
                        else
                        {
                            if (_isNormalDown)
                            {
                                OnUpInSuperMarket(event2D.PointerEventData,false);
                            }
                            else
                            {
                                OnUpInSuperMarket(event2D.PointerEventData);
                                AppCore.Facade.GetProxy<HlSuperMarketProxy>().RemoveSceneObjDragEdgeCallback(_superMarketInputControl.InputName, true);
                            }
                        }
                        break;

                }
            }
            else if (_isDragScroll)
            {
                // A scroll gesture only removes the input control and ends the scroll; no drop is
                // attempted.
                if (_optionType == SpriteOptionType.精灵之家)
                {
                    AppCore.Facade.GetProxy<HlHouseProxy>().RemoveInputControl(_houseInputControl);
                }else if(_optionType == SpriteOptionType.公园)
                {
                    AppCore.Facade.GetProxy<HlParkProxy>().RemoveInputControl(_parkInputControl);
                }else if(_optionType == SpriteOptionType.超市)
                {
                    AppCore.Facade.GetProxy<HlSuperMarketProxy>().RemoveInputControl(_superMarketInputControl);
                }
                if (event2D == null)
                {
                    // A forced end has no pointer data, so an empty PointerEventData is passed
                    // instead of null.
                    _scrollEndDrag(new PointerEventData(null));
                }
                else
                {
                    _scrollEndDrag(event2D.PointerEventData);
                }
                _onUpCallback?.Invoke();
            }

            // Gesture flags are cleared on every path, but _isUp stays set until ResetState.
            _isDraging = false;
            _isDragScroll = false;
            _isNormalDown = false;
        }

        /// <summary>
        /// 在挑战塔抬起
        /// </summary>
        private void OnUpInTower()
        {
            // Unlike the other drop handlers this does not call ResetState, so the icon stays in
            // the window layer at scale zero and _isUp stays true; further presses are ignored
            // until something calls ResetState, for example HideItem.
            this.SpriteIcon.transform.DOKill();
            this.SpriteIcon.transform.localScale = Vector3.zero;
            AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.PUT_SPRITE_SUCCESS_SCENE,_spriteId);
            //自己消失 decorate置灰 解锁可以点击的程度
            _putSuccessCallback?.Invoke(this, null);
        }

        /// <summary>
        /// 在衣柜抬起
        /// </summary>
        private void OnUpInWardrobe()
        {
            // The icon springs back to its slot before the scene is told to place the sprite; the
            // success callback gets no unlock list.
            ResetState();
            AppCore.Facade.SendNotification(HomelandWardrobeCmds.PUT_SPRITE_SUCCESS_SCENE, _spriteId);
            _putSuccessCallback?.Invoke(this, null);
        }

        /// <summary>
        /// 端午节抬起
        /// </summary>
        private void OnUpInDragonBoat()
        {
            // Same order as the wardrobe case: restore the icon, notify the scene, then report
            // success with a null list.
            ResetState();
            AppCore.Facade.SendNotification(HomelandDragonBoatCmds.PUT_SPRITE_SUCCESS_SCENE, _spriteId);
            _putSuccessCallback?.Invoke(this, null);
        }
        
        /// <summary>
        /// 游泳比赛抬起
        /// </summary>
        private void OnUpInSwimmingGame()
        {
            // Same order again: restore the icon, notify the scene, then report success with a
            // null list.
            ResetState();
            AppCore.Facade.SendNotification(HomelandSwimmingGameCmds.PUT_SPRITE_SUCCESS_SCENE, _spriteId);
            _putSuccessCallback?.Invoke(this, null);
        }

        /// <summary>
        /// With isCanSuccess false no raycast runs and the icon springs back; with true, data must
        /// hold the release position because it is dereferenced for the ray.
        /// </summary>
        private void OnUpInHouse(PointerEventData data = null,bool isCanSuccess = true)
        {
            //检测区域
            bool result = false;
            if (isCanSuccess)
            {
                if (_mainCamera == null)
                {
                    _mainCamera = AppCore.Facade.GetProxy<HlHouseProxy>().mainCamera;
                }
                // RaycastAll returns every collider along the ray in no guaranteed order, so sit
                // areas are searched in a first pass and always win over the floor.
                var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(data.position));
                for (int i = 0; i < hits.Length; i++)
                {
                    //坐骑检测区
                    if (hits[i].transform.name.Contains("坐检测区"))
                    {
                        XPI.Log.Info("成功放置在可坐区域上：" + hits[i].transform.name + _spriteId);
                        result = true;
                        // The sit notification carries the sprite id, the name of the object three
                        // parents above the hit collider, the collider's own name and this widget.
                        AppCore.Facade.SendNotification(HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_SIT_AREA_FROM_UI, _spriteId, hits[i].transform.parent.parent.parent.name, hits[i].transform.name,this);
                        break;
                    }
                }
                //没检测到坐骑检测区
                if (!result)
                {
                    for (int i = 0; i < hits.Length; i++)
                    {
                        XPI.Log.Info("检测碰撞：" + hits[i].transform.name);
                        if (hits[i].transform.name == "精灵之家-精灵放置区")
                        {
                            XPI.Log.Info("成功放置在地面上：" + _spriteId);
                            result = true;
                            AppCore.Facade.SendNotification(HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI, _spriteId, hits[i].point,this);
                            break;
                        }
                    }
                }
            }

            // On success the icon is only hidden; it stays out of its list slot, and the scene
            // side creates the sprite from the notification.
            if (result)
            {
                //放置成功，关闭精灵图标显示，保留列表占位，使用点击方式来创建
                this.SpriteIcon.transform.DOKill();
                this.SpriteIcon.transform.localScale = Vector3.zero;
            }
            else
            {
                //放置不成功
                if (isCanSuccess)
                {
                    this.SpriteIcon.transform.DOKill();
                    this.SpriteIcon.transform.localScale = Vector3.zero;
                    //组原地生成
                    GetAutoGeneratePosInHouse();
                }
                else
                {
                    //回弹
                    ResetState();
                }
            }
        }
        /// <summary>
        /// Unlike the house version this uses a single pass, so whichever matching floor or sit
        /// collider comes first in the hit array wins.
        /// </summary>
        private void OnUpInPark(PointerEventData data = null,bool isCanSuccess = true)
        {
            //检测区域
            bool result = false;
            if (isCanSuccess)
            {
                if (_mainCamera == null)
                {
                    _mainCamera = AppCore.Facade.GetProxy<HlParkProxy>().mainCamera;
                }
                // data must be non-null here, as in the house handler; forced ends reach this
                // method only with isCanSuccess false.
                var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(data.position));
                for (int i = 0; i < hits.Length; i++)
                {
                    XPI.Log.Info("检测碰撞：" + hits[i].transform.name);
                    if (hits[i].transform.name == "公园-精灵放置区")
                    {
                        XPI.Log.Info("成功放置在地面上：" + _spriteId);
                        result = true;
                        AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI, _spriteId, hits[i].point,this);
                        break;
                    }
                    //坐骑检测区
                    if (hits[i].transform.name.Contains("坐检测区"))
                    {
                        XPI.Log.Info("成功放置在可坐区域上：" + hits[i].transform.name + _spriteId);
                        result = true;
                        AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_SPRITE_TO_SCENE_SIT_AREA_FROM_UI, _spriteId, hits[i].transform.parent.parent.parent.name, hits[i].transform.name,this);
                        break;
                    }
                }
            }

            if (result)
            {
                //放置成功，关闭精灵图标显示，保留列表占位，使用点击方式来创建
                this.SpriteIcon.transform.DOKill();
                this.SpriteIcon.transform.localScale = Vector3.zero;
            }
            else
            {
                //放置不成功
                if (isCanSuccess)
                {
                    this.SpriteIcon.transform.DOKill();
                    this.SpriteIcon.transform.localScale = Vector3.zero;
                    //组原地生成
                    GetAutoGeneratePosInPark();
                }
                else
                {
                    //回弹
                    ResetState();
                }
            }
        }
        
        /// <summary>
        /// The supermarket has only a walkable floor target and no sit areas.
        /// </summary>
        private void OnUpInSuperMarket(PointerEventData data = null,bool isCanSuccess = true)
        {
            //检测区域
            bool result = false;
            if (isCanSuccess)
            {
                if (_mainCamera == null)
                {
                    _mainCamera = AppCore.Facade.GetProxy<HlSuperMarketProxy>().mainCamera;
                }
                // Hits are checked in array order and the first one with the floor name is used.
                var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(data.position));
                for (int i = 0; i < hits.Length; i++)
                {
                    XPI.Log.Info("检测碰撞：" + hits[i].transform.name);
                    if (hits[i].transform.name == "汉字主版本_精灵岛_超市_行走区域")
                    {
                        XPI.Log.Info("成功放置在地面上：" + _spriteId);
                        result = true;
                        AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI, _spriteId, hits[i].point, this);
                        break;
                    }
                }
            }

            if (result)
            {
                //放置成功，关闭精灵图标显示，保留列表占位，使用点击方式来创建
                this.SpriteIcon.transform.DOKill();
                this.SpriteIcon.transform.localScale = Vector3.zero;
            }
            else
            {
                //放置不成功
                if (isCanSuccess)
                {
                    this.SpriteIcon.transform.DOKill();
                    this.SpriteIcon.transform.localScale = Vector3.zero;
                    //组原地生成
                    GetAutoGeneratePosInSuperMarket();
                }
                else
                {
                    //回弹
                    ResetState();
                }
            }
        }
        /// <summary>
        /// Used after a drop that hit no target; the result is sent in the same notification as a
        /// successful floor drop.
        /// </summary>
        private void GetAutoGeneratePosInHouse()
        {
            Vector3 pos = Vector3.zero;
            float cameraPosX = AppCore.Facade.GetProxy<HlHouseProxy>().mainCamera.transform.position.x;
            // The triangulation covers the whole loaded NavMesh, so the sample may start anywhere
            // in it.
            NavMeshTriangulation navMeshTriangulation = NavMesh.CalculateTriangulation();
            // The index is the first corner of a randomly picked triangle, so index + 2 stays
            // inside the indices array.
            int index = HlInteractiveSpriteBaseWidget.RandomTriangleStart(navMeshTriangulation.indices);
            // Nested lerp inside one triangle: first between corners 0 and 1 by t, then toward
            // corner 2 by s. Example: corners (0,0,0), (2,0,0), (0,0,2) with t = 0.5 and s = 0.5
            // give (1,0,0), then (0.5,0,1).
            pos = Vector3.Lerp(
                Vector3.Lerp(
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index]],
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 1]], UnityEngine.Random.value),
                navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 2]], UnityEngine.Random.value);
            // A point is accepted when its X is within 2.5 units of the camera's X, keeping the
            // sprite near the visible area.
            float deltaOffset = Mathf.Abs(pos.x - cameraPosX);
            int checkTimeCount = 0;
            XPI.Log.Info($"随机生成点位：{pos}");
            while (deltaOffset > 2.5f)
            {
                index = HlInteractiveSpriteBaseWidget.RandomTriangleStart(navMeshTriangulation.indices);
                pos = Vector3.Lerp(
                    Vector3.Lerp(
                        navMeshTriangulation.vertices[navMeshTriangulation.indices[index]],
                        navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 1]], UnityEngine.Random.value),
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 2]], UnityEngine.Random.value);
                deltaOffset = Mathf.Abs(pos.x - cameraPosX);
                XPI.Log.Info($"随机生成点位：{pos}");
                checkTimeCount++;
                // After 20001 retries the loop stops and the last sample is used even if it is
                // still far from the camera.
                if (checkTimeCount > 20000)
                {
                    //逃生出去 防止ingame
                    break;
                }
            }

            AppCore.Facade.SendNotification(HlHouseSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI, _spriteId, pos,this);
        }
        
        private void GetAutoGeneratePosInPark()
        {
            // Same sampling as the house version, with the park camera and the park placement
            // command.
            Vector3 pos = Vector3.zero;
            float cameraPosX = AppCore.Facade.GetProxy<HlParkProxy>().mainCamera.transform.position.x;
            NavMeshTriangulation navMeshTriangulation = NavMesh.CalculateTriangulation();
            int index = HlInteractiveSpriteBaseWidget.RandomTriangleStart(navMeshTriangulation.indices);
            pos = Vector3.Lerp(
                Vector3.Lerp(
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index]],
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 1]], UnityEngine.Random.value),
                navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 2]], UnityEngine.Random.value);
            float deltaOffset = Mathf.Abs(pos.x - cameraPosX);
            int checkTimeCount = 0;
            XPI.Log.Info($"随机生成点位：{pos}");
            while (deltaOffset > 2.5f)
            {
                index = HlInteractiveSpriteBaseWidget.RandomTriangleStart(navMeshTriangulation.indices);
                pos = Vector3.Lerp(
                    Vector3.Lerp(
                        navMeshTriangulation.vertices[navMeshTriangulation.indices[index]],
                        navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 1]], UnityEngine.Random.value),
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 2]], UnityEngine.Random.value);
                deltaOffset = Mathf.Abs(pos.x - cameraPosX);
                XPI.Log.Info($"随机生成点位：{pos}");
                checkTimeCount++;
                if (checkTimeCount > 20000)
                {
                    //逃生出去 防止ingame
                    break;
                }
            }

            AppCore.Facade.SendNotification(HlParkSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI, _spriteId, pos,this);
        }
        
        private void GetAutoGeneratePosInSuperMarket()
        {
            // Same sampling as the house version, with the supermarket camera and placement
            // command.
            Vector3 pos = Vector3.zero;
            float cameraPosX = AppCore.Facade.GetProxy<HlSuperMarketProxy>().mainCamera.transform.position.x;
            NavMeshTriangulation navMeshTriangulation = NavMesh.CalculateTriangulation();
            int index = HlInteractiveSpriteBaseWidget.RandomTriangleStart(navMeshTriangulation.indices);
            pos = Vector3.Lerp(
                Vector3.Lerp(
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index]],
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 1]], UnityEngine.Random.value),
                navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 2]], UnityEngine.Random.value);
            float deltaOffset = Mathf.Abs(pos.x - cameraPosX);
            int checkTimeCount = 0;
            XPI.Log.Info($"随机生成点位：{pos}");
            while (deltaOffset > 2.5f)
            {
                index = HlInteractiveSpriteBaseWidget.RandomTriangleStart(navMeshTriangulation.indices);
                pos = Vector3.Lerp(
                    Vector3.Lerp(
                        navMeshTriangulation.vertices[navMeshTriangulation.indices[index]],
                        navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 1]], UnityEngine.Random.value),
                    navMeshTriangulation.vertices[navMeshTriangulation.indices[index + 2]], UnityEngine.Random.value);
                deltaOffset = Mathf.Abs(pos.x - cameraPosX);
                XPI.Log.Info($"随机生成点位：{pos}");
                checkTimeCount++;
                if (checkTimeCount > 20000)
                {
                    //逃生出去 防止ingame
                    break;
                }
            }

            AppCore.Facade.SendNotification(HlSuperMarketSpriteCmds.PUT_SPRITE_TO_SCENE_FROM_UI, _spriteId, pos,this);
        }
        /// <summary>
        /// Puts the icon back into its list slot: kills its tweens, restores the original parent
        /// and local position, and tweens the scale back over 0.125 s. Clearing _isUp here is what
        /// lets the item be pressed again.
        /// </summary>
        public virtual void ResetState()
        {
            _isUp = false;
            this.SpriteIcon.transform.DOKill();
            this.SpriteIcon.transform.SetParent(_oriParent);
            this.SpriteIcon.transform.localPosition = _oriLocalPos;
            this.SpriteIcon.transform.DOScale(_oriScale, 0.125f).SetLink(SpriteIcon);
        }
        #endregion

        /// <summary>
        /// The argument is ignored; only an item drag is ended, not a scroll. The null event makes
        /// scene types spring back, while 挑战塔, 衣柜, 端午节 and 游泳比赛 still count it as a placement.
        /// </summary>
        private void ApplicationFocus(object b)
        {
            if (_isDraging)
            {
                OnUp(null);
            }
        }
        
    }
}
