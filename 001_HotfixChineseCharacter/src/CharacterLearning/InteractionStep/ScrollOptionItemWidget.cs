/*
 * Manages one slot of a scrollable option bar and decides, on each press, whether the gesture
 * drags the option out or scrolls the bar. A press starts a 0.2s timer; if it runs out first, the
 * item becomes a drag item and the down callback fires. If movement starts before that, the timer
 * is killed and the first drag delta decides the case. The drag component follows the pointer only
 * for drag items. While a drag item is out, new presses are ignored until MoveToOriPos returns it
 * and clears the state.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class ScrollOptionItemWidget : BaseWidget
    {
        public const string AB = "interactionstep.seg/prefab/scrolloptionitem.prefab";
        public Image Self_Image { get; private set; }
        /// <summary>
        /// Stays true from press until movement begins. OnUp reads it to recognize a tap.
        /// </summary>
        public bool isClick = true;

        public RectTransform Self_RectTransform { get; private set; }

        public int id;
        public Transform optionTran;
        public Transform optionObjTf;
        public OptionItemObjBaseWidget optionWidget;
        /// <summary>
        /// Set by the hold timer, by the first-move direction test, or by a tap on TV. It is reset
        /// to false after the up callback has run.
        /// </summary>
        public bool isDragItem;
        DragEvent2D _dragEvent2D;
        bool _isTriggerDragEvent = false;
        Vector3 _oriOptionTranPos;
        Action<DragEvent2D, ScrollOptionItemWidget> _downAction = default;
        Action<DragEvent2D, ScrollOptionItemWidget> _beginDragAction = default;
        Action<DragEvent2D, ScrollOptionItemWidget> _dragAction = default;
        Action<DragEvent2D, ScrollOptionItemWidget> _upAction = default;
        Tween _delayT;
        /// <summary>
        /// Set on press and cleared when MoveToOriPos finishes; while it is true, hints do not
        /// start.
        /// </summary>
        public bool isWork;
        /// <summary>
        /// True once a drag item starts moving. OnDown ignores presses until MoveToOriPos clears
        /// it.
        /// </summary>
        bool _isInMoving;
        NoOperationHintControlWidget _noOperationHintW;

        protected ScrollOptionItemWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Image = transform.GetComponent<Image>();
            Self_RectTransform = transform.GetComponent<RectTransform>();
        }

        /// <summary>
        /// 初始化选项
        /// </summary>
        /// <param name="x">锚点X轴位置</param>
        /// <param name="optionSize">选项按钮尺寸</param>
        /// <param name="optionW">选项对象</param>
        public void InitOption(int id, float x, float optionSize, OptionItemObjBaseWidget optionW)
        {
            this.id = id;

            Vector2 temp_AnchoredPosition = Self_RectTransform.anchoredPosition;
            temp_AnchoredPosition.x = x;
            Self_RectTransform.anchoredPosition = temp_AnchoredPosition;

            Vector2 temp_Size = Self_RectTransform.sizeDelta;
            temp_Size *= optionSize;
            Self_RectTransform.sizeDelta = temp_Size;

            optionTran = transform.GetChild(0);

            //添加不操作提醒组件
            _noOperationHintW = AddWidget<NoOperationHintControlWidget>(optionTran);
            // This slot's hints have no callback attached.
            _noOperationHintW.SetHintCallback(null, null);

            //添加选项对象组件
            SetOptionObj(optionW);
        }

        /// <summary>
        /// 往选项按钮上添加对象
        /// </summary>
        /// <param name="optionW"></param>
        void SetOptionObj(OptionItemObjBaseWidget optionW)
        {
            if (null != optionW)
            {
                optionW.gameObject.SetActive(true);
                optionObjTf = optionW.transform;
                // The local pose is kept across the reparenting, as in the common option slot, so
                // the object sits under optionTran with the same local values.
                Vector3 temp_LocalPosition = optionObjTf.localPosition;
                Vector3 temp_LocalRot = optionObjTf.localEulerAngles;
                Vector3 temp_LocalScale = optionObjTf.localScale;
                optionObjTf.SetParent(optionTran.transform);
                optionObjTf.localPosition = temp_LocalPosition;
                optionObjTf.localEulerAngles = temp_LocalRot;
                optionObjTf.localScale = temp_LocalScale;
                optionWidget = optionW;
                optionWidget.Init();
            }
        }

        public void RegisterDragEvent(Vector4 limitPos)
        {
            if (_dragEvent2D == null)
            {
                _dragEvent2D = AddWidget<DragEvent2DWidget>(optionTran)
                    .SetDrag(AppCore.UI.UICanvas, OnDown, OnDrag, OnUp);
                // The begin-drag handler is registered separately because it is where drag and
                // scroll are told apart.
                _dragEvent2D.OnBeginDrag(OnBeginDrag);

                _oriOptionTranPos = optionTran.transform.localPosition;
            }
            SetCanDragOptionItem(true);
            // Pointer following is off until the gesture is judged to be a drag.
            _dragEvent2D.SetUpdatePositionState(false);
            _dragEvent2D.SetPositionLimit((int)limitPos.x, (int)limitPos.y, (int)limitPos.z, (int)limitPos.w, ScreenAdapterType.Scale);
        }

        public void SetOptionCallBack(Action<DragEvent2D, ScrollOptionItemWidget> downAction, Action<DragEvent2D, ScrollOptionItemWidget> beginDragAction, Action<DragEvent2D, ScrollOptionItemWidget> dragAction, Action<DragEvent2D, ScrollOptionItemWidget> upAction)
        {
            _downAction = downAction;
            _beginDragAction = beginDragAction;
            _dragAction = dragAction;
            _upAction = upAction;
        }

        public void SetCanDragOptionItem(bool enable)
        {
            _isTriggerDragEvent = enable;
            // There is no null check here, so RegisterDragEvent must have run before this is
            // called.
            _dragEvent2D.enabled = enable;
        }

        protected void OnDown(DragEvent2D dragEvent)
        {
            if (!_isTriggerDragEvent || _isInMoving)
                return;

            isClick = true;
            //不能拖动时进入延时判断是否可拖动
            isWork = true;
            // Any pending timer is killed so only one hold check is active per press.
            if (_delayT != null) _delayT.Kill();
            // After 0.2s of holding with no movement, the item becomes a drag item and starts
            // following the pointer.
            _delayT = DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
            {
                isDragItem = true;
                _dragEvent2D.SetUpdatePositionState(true);
                _downAction?.Invoke(dragEvent, this);
            }).SetLink(gameObject);
        }

        protected void OnBeginDrag(DragEvent2D dragEvent)
        {
            if (!_isTriggerDragEvent)
                return;

            isClick = false;
            //打断延时判断是否可拖动
            if (_delayT != null) _delayT.Kill();

            if (!isDragItem)
            {
                // Decided from the first movement only. Delta (30,10) gives a ratio of 3, not
                // below 2.5, so the gesture scrolls; (10,10) gives 1, so it drags. Pure horizontal
                // movement gives Infinity, and no movement gives NaN; both compare false, so the
                // gesture scrolls.
                isDragItem = Mathf.Abs(dragEvent.PointerEventData.delta.x) / Mathf.Abs(dragEvent.PointerEventData.delta.y) < 2.5f;
            }
            // Only a drag blocks later presses; a scroll leaves _isInMoving false.
            _isInMoving = isDragItem;
            _dragEvent2D.SetUpdatePositionState(isDragItem);

            _beginDragAction?.Invoke(dragEvent, this);
        }

        protected void OnDrag(DragEvent2D dragEvent)
        {
            if (!_isTriggerDragEvent)
                return;

            _dragAction?.Invoke(dragEvent, this);
        }

        protected void OnUp(DragEvent2D dragEvent)
        {
            if (!_isTriggerDragEvent)
                return;

            //打断延时判断是否可拖动
            if (_delayT != null) _delayT.Kill();
            // For a tap with no movement, TV marks the item as dragged so the up callback sees
            // isDragItem true. Elsewhere a tap released before 0.2s leaves it false.
            if (isClick)
            {
                //触发点击事件
                if (ChineseCharacterUtility.IsTV() && !isDragItem)
                    isDragItem = true;
            }

            _upAction?.Invoke(dragEvent, this);
            // It is cleared only after the callback, so the callback can still read it.
            isDragItem = false;
        }

        public void MoveToOriPos(bool isSnap = false)
        {
            optionTran.DOKill(false);
            // Snap mode sets the position at once and clears isWork immediately, but clears
            // _isInMoving 0.2s later. Tween mode clears both when the 0.2s move ends. Both call
            // UpMethod at once and post the can-drag notification when their state is cleared or
            // scheduled.
            if (isSnap)
            {
                optionTran.localPosition = _oriOptionTranPos;
                isWork = false;
                DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
                {
                    _isInMoving = false;
                }).SetLink(optionTran.gameObject);
                optionWidget.UpMethod();
                AppCore.Facade.SendNotification("interactionstepcmds_set_scroll_option_can_drag");
            }
            else
            {
                optionTran.DOLocalMove(_oriOptionTranPos, 0.2f).OnComplete(() =>
                {
                    isWork = false;
                    _isInMoving = false;
                    AppCore.Facade.SendNotification("interactionstepcmds_set_scroll_option_can_drag");
                }).SetLink(optionTran.gameObject);
                optionWidget.UpMethod();
            }
        }

        #region 不操作提醒
        public void StartHint()
        {
            // Hints are skipped while the slot is in use.
            if (isWork)
                return;

            _noOperationHintW?.StartHint();
        }

        public void StopHint()
        {
            _noOperationHintW?.StopHint();
        }

        public void HintOnce()
        {
            if (isWork)
                return;

            _noOperationHintW?.HintOnce();
        }
        #endregion
    }
}
