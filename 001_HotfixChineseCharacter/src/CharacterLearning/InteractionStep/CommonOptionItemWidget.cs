/*
 * Manages one slot of an option bar. The slot holds an option object under its first child,
 * optionTran, and turns presses and drags on that child into callbacks that carry the slot's id.
 * On press, optionTran is snapped to its stored pose, moved up to the slot's parent and pushed to
 * world z -200. isUsingOrInvisibale is then set, which suppresses idle hints. UpOptionTranPerform
 * later runs the return behavior chosen with SetOptionInfo: tween back, snap back, shake first, or
 * hide. Each behavior ends by clearing the flag and calling the caller's completion action.
 * InitOption must run first, and RegisterDragEvent records the rest pose that every reset
 * restores.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class CommonOptionItemWidget : BaseWidget
    {
        public const string AB = "interactionstep.seg/prefab/commonoptionitem.prefab";
        public Image Self_Image { get; private set; }

        public RectTransform Self_RectTransform { get; private set; }

        /// <summary>
        /// True only while the option is not picked up or hidden by flag and its child object is
        /// active. It reads optionRectTran, so InitOption must have run.
        /// </summary>
        public bool IsWork
        {
            get
            {
                return !isUsingOrInvisibale && optionRectTran.gameObject.activeSelf;
            }
        }

        public int id;
        public Transform optionTran;
        public RectTransform optionRectTran;
        /// <summary>
        /// Set on press and by HideOption; cleared by UpResetOptionParamer and ShowOption. While it
        /// is true, StartHint and HintOnce do nothing.
        /// </summary>
        public bool isUsingOrInvisibale;

        OptionItemObjBaseWidget _optionWidget;
        DragEvent2D _dragEvent2D;
        /// <summary>
        /// Each callback receives the drag event and this slot's id. They are invoked with ?., so
        /// any of them may be left null.
        /// </summary>
        Action<DragEvent2D, int> _downAction = default;
        Action<DragEvent2D, int> _dragAction = default;
        Action<DragEvent2D, int> _upAction = default;
        /// <summary>
        /// Gates OnDown, OnDrag and OnUp on top of the drag component's own enabled flag. Both are
        /// switched together in SetCanDragOptionItem.
        /// </summary>
        bool _isTriggerDragEvent = false;

        OptionUsedType _usedType;
        /// <summary>
        /// These are captured only on the first RegisterDragEvent. Until then they are zero, so a
        /// reset would move the option to anchored (0,0) with zero rotation.
        /// </summary>
        Vector2 _oriOptionRectTranAnchoredPos;
        Vector3 _oriLocalRot;
        NoOperationHintControlWidget _noOperationHintW;

        Vector3 _fixOptionPosition;
        /// <summary>
        /// The stored local z is restored whenever optionTran goes back under the slot. This undoes
        /// the world z of -200 forced during a drag.
        /// </summary>
        float _oriLocalPositionZ;

        protected CommonOptionItemWidget(Transform transform) : base(transform)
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
        public void InitOption(int id, OptionItemObjBaseWidget optionW, float x = 0, float optionSize = 1.2f)
        {
            this.id = id;

            // Only x is replaced, and y is kept. For example, anchored (0, 50) with x = 300 gives
            // (300, 50).
            Vector2 temp_AnchoredPosition = Self_RectTransform.anchoredPosition;
            temp_AnchoredPosition.x = x;
            Self_RectTransform.anchoredPosition = temp_AnchoredPosition;

            // The current size is multiplied, not replaced, so each call compounds. A 100x100 slot
            // with the default 1.2 becomes 120x120.
            Vector2 temp_Size = Self_RectTransform.sizeDelta;
            temp_Size *= optionSize;
            Self_RectTransform.sizeDelta = temp_Size;

            // The slot's first child is the part that gets dragged. The hint and drag components
            // are attached to it.
            optionTran = transform.GetChild(0);
            optionRectTran = optionTran.GetComponent<RectTransform>();

            //添加不操作提醒组件
            _noOperationHintW = AddWidget<NoOperationHintControlWidget>(optionTran);
            // When a hint fires, the slot id is broadcast. On TV with no visible cursor,
            // optionTran is also sent as the default remote-control item.
            _noOperationHintW.SetHintCallback(() =>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_common_option_hinted", id);

                //TV端有鼠标指针，不需要自动聚焦
                if (ChineseCharacterUtility.IsTV() && !Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor)
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, optionTran.gameObject);
            }, null);

            //添加选项对象组件
            SetOptionObj(optionW);
        }

        void SetOptionObj(OptionItemObjBaseWidget optionW)
        {
            // With a null option object nothing is attached, and _optionWidget keeps whatever
            // value it had.
            if (null != optionW)
            {
                optionW.gameObject.SetActive(true);
                Transform temp_OptionWTran = optionW.transform;
                // The local position, rotation and scale are captured before SetParent and written
                // back after it. This gives the object the same local values under optionTran
                // rather than keeping its world pose.
                Vector3 temp_LocalPosition = temp_OptionWTran.localPosition;
                Vector3 temp_LocalRot = temp_OptionWTran.localEulerAngles;
                Vector3 temp_LocalScale = temp_OptionWTran.localScale;
                temp_OptionWTran.SetParent(optionTran);
                temp_OptionWTran.localPosition = temp_LocalPosition;
                temp_OptionWTran.localEulerAngles = temp_LocalRot;
                temp_OptionWTran.localScale = temp_LocalScale;

                _optionWidget = optionW;
                // Init records the object's local pose as its rest pose, so it has to come after
                // the reparenting above.
                _optionWidget.Init();
            }
        }

        /// <summary>
        /// 设置提示目标点
        /// </summary>
        /// <param name="hintTrans"></param>
        public void SetHintTrans(Transform hintTrans)
        {
            // Needs the hint widget created in InitOption.
            _noOperationHintW.hintTrans = hintTrans;
        }

        public void SetOptionInfo(OptionUsedType ut)
        {
            _usedType = ut;
        }

        public void RegisterDragEvent(Vector4 limitPos)
        {
            // The drag component is added only once. Later calls just re-enable dragging and
            // replace the limit. The pose at the first call becomes the rest pose.
            if (_dragEvent2D == null)
            {
                _dragEvent2D = AddWidget<DragEvent2DWidget>(optionTran)
                    .SetDrag(AppCore.UI.UICanvas, OnDown, OnDrag, OnUp);

                _oriOptionRectTranAnchoredPos = optionRectTran.anchoredPosition;
                _oriLocalRot = optionRectTran.localEulerAngles;
                _oriLocalPositionZ = optionRectTran.localPosition.z;
            }
            SetCanDragOptionItem(true);
            // The Vector4 parts are truncated to int and passed in x, y, z, w order; for example
            // 10.9 becomes 10.
            _dragEvent2D.SetPositionLimit((int)limitPos.x, (int)limitPos.y, (int)limitPos.z, (int)limitPos.w, ScreenAdapterType.Scale);
        }

        public void SetCanDragOptionItem(bool enable)
        {
            _isTriggerDragEvent = enable;
            // The null check lets dragging be toggled before RegisterDragEvent; in that case only
            // the flag changes.
            if (null != _dragEvent2D)
                _dragEvent2D.enabled = enable;
        }

        public void SetOptionCallBack(Action<DragEvent2D, int> downAction, Action<DragEvent2D, int> dragAction, Action<DragEvent2D, int> upAction)
        {
            _downAction = downAction;
            _dragAction = dragAction;
            _upAction = upAction;
        }

        protected void OnDown(DragEvent2D obj)
        {
            if (!_isTriggerDragEvent)
                return;
            if (null == transform)
                return;
            // Running tweens are killed and the option snapped to its rest pose first. A press
            // during a return or shake animation therefore starts from a known state.
            ResetOption();

            // Moving optionTran up to the slot's parent takes it out of the slot's hierarchy while
            // it is dragged.
            optionTran.SetParent(transform.parent);
            isUsingOrInvisibale = true;
            _optionWidget.DownMethod();

            _fixOptionPosition = optionTran.position;
            _fixOptionPosition.z = -200;
            optionTran.position = _fixOptionPosition;
            _downAction?.Invoke(obj, id);
        }

        protected void OnDrag(DragEvent2D obj)
        {
            if (!_isTriggerDragEvent)
                return;
            _optionWidget.DragMethod();

            // World z is forced back to -200 on every drag step, whatever else the drag changed.
            _fixOptionPosition = optionTran.position;
            _fixOptionPosition.z = -200;
            optionTran.position = _fixOptionPosition;
            _dragAction?.Invoke(obj, id);
        }

        protected void OnUp(DragEvent2D obj)
        {
            if (!_isTriggerDragEvent)
                return;
            // Release only forwards the event. Nothing returns until UpOptionTranPerform is
            // called.
            _upAction?.Invoke(obj, id);
        }

        /// <summary>
        /// 选项栏回弹
        /// </summary>
        /// <param name="useableDrag"></param>
        public void UpOptionTranPerform(Action useableDrag)
        {
            // Tweens on both references are killed so the return cannot overlap an earlier
            // animation.
            optionTran.DOKill(false);
            optionRectTran.DOKill(false);
            // In this mode the slot does nothing itself. It posts the drag event and id, leaves
            // isUsingOrInvisibale set and never calls useableDrag.
            if (_usedType == OptionUsedType.不自动控制)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_manual_option_back", _dragEvent2D, id);
                return;
            }
            OptionBackMethod(_usedType, useableDrag);
        }

        void ResetOption()
        {
            optionTran.DOKill(false);
            optionRectTran.DOKill(false);
            // Restores parent, local z, anchored position and rotation. It does not touch the
            // option object's scale or the in-use flag.
            optionTran.SetParent(transform);

            _fixOptionPosition = optionRectTran.localPosition;
            _fixOptionPosition.z = _oriLocalPositionZ;
            optionRectTran.localPosition = _fixOptionPosition;
            optionRectTran.anchoredPosition = _oriOptionRectTranAnchoredPos;
            optionTran.localEulerAngles = _oriLocalRot;
        }

        public void OptionBackMethod(OptionUsedType usedType, Action useableDrag)
        {
            // Every listed case reaches UpResetOptionParamer, either at once or after its tweens.
            // A value matching no case leaves the flag set and useableDrag uncalled.
            switch (usedType)
            {
                //原位置移动回来
                case OptionUsedType.移回选项栏:
                    OptionTranMoveBack(() =>
                    {
                        UpResetOptionParamer(useableDrag);
                    });
                    break;

                //在选项栏直接回来
                case OptionUsedType.直接回选项栏:
                    // Snaps back in the same order as a reset: reparent, then z, then anchored
                    // position. Rotation is not restored and dragging is not disabled here.
                    optionTran.SetParent(transform);
                    _optionWidget.UpMethod();

                    _fixOptionPosition = optionRectTran.localPosition;
                    _fixOptionPosition.z = _oriLocalPositionZ;
                    optionRectTran.localPosition = _fixOptionPosition;
                    optionRectTran.anchoredPosition = _oriOptionRectTranAnchoredPos;
                    UpResetOptionParamer(useableDrag);
                    break;

                //当前选项栏摇晃，然后直接移动回来
                case OptionUsedType.摇晃并移回选项栏:
                    Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg", false);
                    OptionTranShake(() =>
                    {
                        OptionTranMoveBack(() =>
                        {
                            UpResetOptionParamer(useableDrag);
                        });
                    });
                    break;

                //当前选项栏摇晃，然后直接消失
                case OptionUsedType.摇晃后直接消失:
                    Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg", false);
                    // The shake disables dragging before it starts. The option object is returned
                    // only after the shake ends, then the child is hidden, which makes IsWork
                    // false.
                    OptionTranShake(() =>
                    {
                        _optionWidget.UpMethod();
                        optionTran.gameObject.SetActive(false);
                        UpResetOptionParamer(useableDrag);
                    });
                    break;

                //消失
                case OptionUsedType.消失:
                    // Hides immediately with no animation. The flag is cleared while the child
                    // stays inactive.
                    _optionWidget.UpMethod();
                    optionTran.gameObject.SetActive(false);
                    UpResetOptionParamer(useableDrag);
                    break;
            }
        }

        /// <summary>
        /// The only place the in-use flag is cleared after a return. Dragging switched off by the
        /// shake or move-back stays off unless useableDrag or the caller turns it back on.
        /// </summary>
        void UpResetOptionParamer(Action useableDrag)
        {
            isUsingOrInvisibale = false;
            useableDrag?.Invoke();
        }

        /// <summary>
        /// 选项图回选项栏动画
        /// </summary>
        void OptionTranMoveBack(Action useableDrag)
        {
            // Dragging stays off for the whole return.
            SetCanDragOptionItem(false);

            Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01005.ogg", false);

            optionTran.SetParent(transform);
            _optionWidget.UpMethod();

            // Local z is restored at once, while x and y tween from wherever the drag left them to
            // the stored anchored position over 0.2s.
            _fixOptionPosition = optionRectTran.localPosition;
            _fixOptionPosition.z = _oriLocalPositionZ;
            optionRectTran.localPosition = _fixOptionPosition;

            // SetLink ties the tween to the GameObject, so destroying the object kills it and the
            // completion callback is skipped.
            optionRectTran.DOAnchorPos(_oriOptionRectTranAnchoredPos, 0.2f).OnComplete(() =>
            {
                UpResetOptionParamer(useableDrag);
            }).SetLink(optionRectTran.gameObject);
        }

        /// <summary>
        /// 选项图左右摇晃
        /// </summary>
        /// <param name="callback"></param>
        public void OptionTranShake(Action callback)
        {
            SetCanDragOptionItem(false);

            optionTran.DOKill(false);
            // The shake starts from the stored rotation. It rotates by +10, -20, +20 and -10
            // degrees on z over 0.03+0.06+0.06+0.03 = 0.18s. The steps sum to zero, so it ends
            // where it started before the callback runs.
            optionTran.localEulerAngles = _oriLocalRot;
            DOTween.Sequence().Append(
                optionTran.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.03f).SetEase(Ease.Linear).SetLink(optionTran.gameObject)
                ).Append(
                optionTran.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.06f).SetEase(Ease.Linear).SetLink(optionTran.gameObject)
                ).Append(
                optionTran.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.06f).SetEase(Ease.Linear).SetLink(optionTran.gameObject)
                ).Append(
                optionTran.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.03f).SetEase(Ease.Linear).SetLink(optionTran.gameObject)
                ).AppendCallback(() =>
                {
                    callback?.Invoke();
                }).SetTarget(optionTran).SetLink(optionTran.gameObject);
        }

        #region 不操作提醒
        public void StartHint()
        {
            // Starting or repeating a hint is skipped while the option is in use or hidden.
            // StopHint is always forwarded.
            if (isUsingOrInvisibale)
                return;

            _noOperationHintW?.StartHint();
        }

        public void StopHint()
        {
            _noOperationHintW?.StopHint();
        }

        public void HintOnce()
        {
            if (isUsingOrInvisibale)
                return;

            _noOperationHintW?.HintOnce();
        }
        #endregion

        public void HideOption()
        {
            // Only the flag and the active state change. The option's position is left as it is in
            // both HideOption and ShowOption.
            isUsingOrInvisibale = true;
            optionTran.gameObject.SetActive(false);
        }

        public void ShowOption()
        {
            isUsingOrInvisibale = false;
            optionTran.gameObject.SetActive(true);
        }
    }
}
