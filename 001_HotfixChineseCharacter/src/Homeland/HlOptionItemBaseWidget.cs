/*
 * A priced tool item in a scrollable homeland list whose icon can be dragged out when the player
 * has enough flowers. InitItem binds the tool, price, proxy and three scroll callbacks, registers
 * pointer handlers, and loads the icon sprite. It also records the icon's original parent,
 * position and scale, which ResetState restores. Once a drag begins, the gesture either becomes a
 * scroll forwarded to the list or a drag of the icon reparented to the window layer. Items priced
 * above the flower count are greyed and refuse dragging. _isCanDrag gates every pointer handler,
 * and subclasses react to a drop or tap through SendOnUpAction.
 */
using System.Collections;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlOptionItemBaseWidget : BaseWidget
    {
        /// <summary>
        /// Pointer-to-icon offset in 1920x1080 reference pixels. InitItem scales it to the screen,
        /// so on 1280x720 the offset (-25, 25) becomes about (-16.67, 16.67).
        /// </summary>
        private Vector2 _offset = new Vector2(-25, 25);
        private Vector2 _baseScreen = new Vector2(1920, 1080);
        public const string AB = "homeland.seg/prefab/hlspriteoptionitem.prefab";

        /// <summary>
        /// Readable through ToolEnum. InitItem also uses its ToString as the GameObject name and as
        /// the sprite key.
        /// </summary>
        protected HlToolDes _toolEnum;
        public HlToolDes ToolEnum => _toolEnum;
        private int _price;

        private HomelandProxy _homelandProxy;
        private bool _isCanDrag;
        private bool _isDraging;
        private Transform _oriParent;
        private Vector3 _oriLocalPos;
        protected Vector3 _oriScale;
        private Vector2 _offsetVec;
        /// <summary>
        /// Set by CheckIsFlowerEnough when the price exceeds the flower count. It switches the
        /// press, drag and release handlers to their refuse path.
        /// </summary>
        private bool _isGreyState;
        private ILRSCoroutine.CoroutineID _currentCheckCoroutine;

        private System.Action<PointerEventData> _scrollBeginDrag;
        private System.Action<PointerEventData> _scrollDrag;
        private System.Action<PointerEventData> _scrollEndDrag;

        private Transform _dragTrans;
        /// <summary>
        /// True from OnDown until OnBeginDrag or OnUp clears it, which lets OnUp tell a plain tap
        /// from a drag.
        /// </summary>
        private bool _isNormalDown;

        public GameObject NormalState { get; private set; }
        public GameObject UnlockFlowerCount { get; private set; }
        public TextMeshProUGUI UnlockFlowerCount_TextMeshProUGUI { get; private set; }
        public GameObject UnLockIcon { get; private set; }
        public Image UnLockIcon_Image { get; private set; }
        public RectTransform UnLockIcon_RectTransform { get; private set; }

        protected HlOptionItemBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            NormalState = BaseView.FindObject("NormalState", transform);
            UnlockFlowerCount = BaseView.FindObject("NormalState/价格栏/UnlockFlowerCount", transform);
            UnlockFlowerCount_TextMeshProUGUI = UnlockFlowerCount.GetComponent<TextMeshProUGUI>();
            UnLockIcon = BaseView.FindObject("NormalState/UnLockIcon", transform);
            UnLockIcon_Image = UnLockIcon.GetComponent<Image>();
            UnLockIcon_RectTransform = UnLockIcon.GetComponent<RectTransform>();
        }

        public void InitItem(HlToolDes hlToolEnum, int price, HomelandProxy homelandProxy,
            System.Action<PointerEventData> scrollBeginDrag, System.Action<PointerEventData> scrollDrag,
            System.Action<PointerEventData> scrollEndDrag)
        {
            transform.name = hlToolEnum.ToString();
            _toolEnum = hlToolEnum;
            _price = price;
            _homelandProxy = homelandProxy;
            _scrollBeginDrag = scrollBeginDrag;
            _scrollDrag = scrollDrag;
            _scrollEndDrag = scrollEndDrag;
            _offsetVec = new Vector2(_offset.x * Screen.width / _baseScreen.x,
                _offset.y * Screen.height / _baseScreen.y);

            // Wires OnDown, OnDrag, OnUp and OnBeginDrag to this item's GameObject against the UI
            // canvas.
            gameObject.OnDrag2D(AppCore.UI.UICanvas, OnDown, OnDrag, OnUp).OnBeginDrag(OnBeginDrag)
                .SetUpdatePositionState(false);

            Sprite tex = _homelandProxy.LoadToolSprint(hlToolEnum.ToString());
            if (IsDisposed)
            {
                // 异步加载过程中 组件已经销毁了
                return;
            }

            // The icon's RectTransform is the only thing scaled, reparented and moved while
            // dragging.
            _dragTrans = UnLockIcon_RectTransform;

            UnLockIcon_Image.sprite = tex;
            UnLockIcon_Image.SetNativeSize();
            UnlockFlowerCount_TextMeshProUGUI.text = price.ToString();
            NormalState.SetActive(true);
            // Runs before the original values are captured. It only changes material and
            // visibility, not the transform.
            CheckIsFlowerEnough();
            // Baseline for ResetState. It is captured here, before any drag can move or reparent
            // the icon.
            _oriLocalPos = _dragTrans.localPosition;
            _oriParent = _dragTrans.parent;

            _oriScale = _dragTrans.localScale;
        }

        public void CheckIsFlowerEnough()
        {
            // A price of 0 hides the price bar (the count text's parent) and returns without
            // touching the grey state or material.
            if (_price == 0)
            {
                UnlockFlowerCount.transform.parent.gameObject.SetActive(false);
                return;
            }

            // The item greys when price > flower count: price 30 with 20 flowers greys, price 20
            // with 20 flowers does not.
            if (_price > AppCore.Facade.GetProxy<GameProxy>().HlGetFlowerCount())
            {
                _isGreyState = true;
                // While the icon is being dragged, the grey material is not applied immediately. A
                // coroutine applies it once dragging ends.
                if (_isDraging)
                {
                    _currentCheckCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,
                        CheckIsCanShowGreyState());
                    return;
                }

                var material = AppCore.Res.Load<Material>("_segment#homeland/material/toolgrey.mat").Result;
                // Only this one tool sets _Intensity to 0.9 on the grey material before it is
                // applied.
                if (_toolEnum == HlToolDes.糖果乐园_球5_01)
                {
                    material.SetFloat("_Intensity", 0.9f);
                }

                UnLockIcon_Image.material = material;
            }
            else
            {
                UnLockIcon_Image.material = null;
                _isGreyState = false;
            }
        }

        /// <summary>
        /// Checks _isDraging once per frame via yield return null. As soon as it is false, it
        /// applies the same grey material as CheckIsFlowerEnough and ends.
        /// </summary>
        private IEnumerator CheckIsCanShowGreyState()
        {
            bool isLoop = true;
            while (isLoop)
            {
                if (!_isDraging)
                {
                    isLoop = false;
                    var material = AppCore.Res.Load<Material>("_segment#homeland/material/toolgrey.mat").Result;
                    if (_toolEnum == HlToolDes.糖果乐园_球5_01)
                    {
                        material.SetFloat("_Intensity", 0.9f);
                    }

                    UnLockIcon_Image.material = material;
                    yield break;
                }

                yield return null;
            }
        }

        public void SetIsCanDrag(bool isCanDrag)
        {
            _isCanDrag = isCanDrag;
        }

        /// <summary>
        /// Press feedback: grey items scale to an absolute 1.2, and others scale to 1.5 times their
        /// original scale over 0.125s. DOKill(true) first completes running tweens, while
        /// DOKill(false) just stops them.
        /// </summary>
        private void OnDown(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }

            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _isNormalDown = true;
            if (_isGreyState)
            {
                _dragTrans.DOKill(true);
                _dragTrans.DOScale(1.2f, 0.125f).SetLink(UnLockIcon_RectTransform.gameObject);
            }
            else
            {
                _dragTrans.DOKill(false);
                _dragTrans.DOScale(_oriScale * 1.5f, 0.125f).SetLink(UnLockIcon);
            }
        }

        private void OnBeginDrag(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }

            _isNormalDown = false;
            // If the proxy classifies the motion as a scroll, the list takes over. The press scale
            // is undone, and _isDraging stays false, so OnDrag and OnUp keep forwarding to the
            // scroll callbacks.
            if (_homelandProxy.IsDragScroll(event2D.PointerEventData, 1.5f))
            {
                _scrollBeginDrag(event2D.PointerEventData);

                if (_isGreyState)
                {
                    _dragTrans.DOKill(true);
                    _dragTrans.DOScale(1.0f, 0.1f).SetLink(UnLockIcon_RectTransform.gameObject);
                }
                else
                {
                    _dragTrans.DOKill(false);
                    _dragTrans.localScale = _oriScale;
                }

                return;
            }

            // A greyed item reports the shortage through ReadFlowerNotEnoughTool and shrinks back
            // instead of starting a drag.
            if (_isGreyState)
            {
                AppCore.Facade.GetProxy<HomelandProxy>().ReadFlowerNotEnoughTool(true);
                _dragTrans.DOKill(true);
                _dragTrans.DOScale(1.0f, 0.1f).SetLink(UnLockIcon_RectTransform.gameObject);
                return;
            }

            // Moving the icon to the window layer lets it leave the list. The price is then sent
            // for the flower title, and the grey check reruns while _isDraging is true.
            _isDraging = true;
            _dragTrans.SetParent(AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
            AppCore.Facade.SendNotification(HomelandCmds.REDUCE_FLOWER_TITLE_FLOWER_COUNT, _price);
            CheckIsFlowerEnough();
        }

        private void OnDrag(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }

            if (_isDraging)
            {
                // The icon follows the pointer shifted by the screen-scaled offset, with the final
                // position computed by the proxy.
                _dragTrans.position = _homelandProxy.GetDragItemPos(event2D.PointerEventData.position + _offsetVec,
                    transform, true);
            }
            else
            {
                _scrollDrag(event2D.PointerEventData);
            }
        }

        private void OnUp(DragEvent2D event2D)
        {
            if (!_isCanDrag)
            {
                return;
            }

            // Ending a real drag clears the flag, returns the icon home, and then lets the
            // subclass act.
            if (_isDraging)
            {
                _isDraging = false;
                ResetState();
                SendOnUpAction();
            }
            else
            {
                // A tap without a drag either reports the flower shortage or resets the icon and
                // fires SendOnUpAction like a drop. The scroll end is forwarded in every non-drag
                // case.
                if (_isNormalDown)
                {
                    if (_isGreyState)
                    {
                        AppCore.Facade.GetProxy<HomelandProxy>().ReadFlowerNotEnoughTool(true);
                        _dragTrans.DOKill(true);
                        _dragTrans.DOScale(1.0f, 0.1f).SetLink(UnLockIcon_RectTransform.gameObject);
                    }
                    else
                    {
                        ResetState();
                        SendOnUpAction();
                    }

                    _isNormalDown = false;
                }

                _scrollEndDrag(event2D.PointerEventData);
            }
        }

        protected virtual void SendOnUpAction()
        {
        }

        /// <summary>
        /// Returns the icon to its recorded parent and local position. It then pops the icon from
        /// zero to its original scale over 0.1s.
        /// </summary>
        public virtual void ResetState()
        {
            _dragTrans.DOKill(false);
            _dragTrans.SetParent(_oriParent);
            _dragTrans.localPosition = _oriLocalPos;
            _dragTrans.localScale = Vector3.zero;
            _dragTrans.DOScale(_oriScale, 0.1f).SetLink(_dragTrans.gameObject);
        }
    }
}
