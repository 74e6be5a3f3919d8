/*
 * Base behavior for an object shown on an option. Init records its local pose as the rest pose,
 * DownMethod scales it up by _downSize, and UpMethod returns it to the rest pose. Holders call
 * Init after reparenting it, DownMethod on press and UpMethod on return. If the application pauses
 * while the object is pressed and _isWork is true, UpMethod runs so it is not left enlarged.
 * _isWork is set in Initialize, cleared on dispose and changed by SetWork.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 选项对象组件基类 - 该组件可拖拽或不可拖拽
    /// </summary>
    public class OptionItemObjBaseWidget : BaseWidget
    {
        public const string AB = "interactionstep.seg/prefab/optionitemobjbase.prefab";

        protected bool _isWork;

        protected Vector3 _oriOptionTranPos;
        protected Vector3 _oriOptionTranRot;
        protected Vector3 _oriOptionTranScale;

        protected bool _isDown;

        /// <summary>
        /// Multiplier applied to the rest scale while pressed. With the default 1.2, a rest scale
        /// of (1,1,1) tweens to (1.2,1.2,1.2) over 0.2s.
        /// </summary>
        protected float _downSize = 1.2f;

        protected OptionItemObjBaseWidget(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();
            _isWork = true;
            //添加应用事件
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// 释放方法
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _isWork = false;
            //防止因为其他原因造成父类提早销毁该子类
            if (null == gameObject)
                return;
            // This is skipped when the object is already gone, so disposal still completes.
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        public void SetWork(bool isWork)
        {
            _isWork = isWork;
        }

        /// <summary>
        /// 暂停事件
        /// </summary>
        /// <param name="o">是否暂停</param>
        public virtual void OnApplicationPause(object o)
        {
            // The argument is cast to bool; only true, a pause, is handled, and resuming does
            // nothing.
            if ((bool)o)
            {
                if (_isDown && _isWork)
                {
                    UpMethod();
                }
            }
        }

        public virtual void Init()
        {
            //存储原信息
            _oriOptionTranScale = transform.localScale;
            _oriOptionTranRot = transform.localEulerAngles;
            _oriOptionTranPos = transform.localPosition;
        }

        public void SetDownSize(float size)
        {
            _downSize = size;
        }

        public virtual void DownMethod()
        {
            _isDown = true;
            // Existing tweens are killed so the press scale-up does not fight a return tween still
            // running.
            transform.DOKill(false);
            transform.DOScale(_oriOptionTranScale * _downSize, 0.2f).SetEase(Ease.InQuart).SetLink(gameObject);
        }

        public virtual void DragMethod()
        { }

        public virtual void UpMethod()
        {
            _isDown = false;
            OptionObjBackShow();
        }

        public void OptionObjBackShow(OptionObjShowType type = OptionObjShowType.Tween归位)
        {
            transform.DOKill(false);
            // The default style tweens scale and position over 0.2s but sets rotation at once.
            // 缩放出现 snaps position and rotation and grows the scale from zero.
            switch (type)
            {
                //直接显示
                case OptionObjShowType.直接显示:
                    transform.localPosition = _oriOptionTranPos;
                    transform.localEulerAngles = _oriOptionTranRot;
                    transform.localScale = _oriOptionTranScale;
                    break;

                //缩放出现
                case OptionObjShowType.缩放出现:
                    transform.localPosition = _oriOptionTranPos;
                    transform.localEulerAngles = _oriOptionTranRot;
                    transform.localScale = Vector3.zero;

                    transform.DOScale(_oriOptionTranScale, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject);
                    break;

                //移动归位Tween
                case OptionObjShowType.Tween归位:
                    transform.DOScale(_oriOptionTranScale, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject);
                    transform.DOLocalMove(_oriOptionTranPos, 0.2f).SetLink(gameObject);
                    transform.localEulerAngles = _oriOptionTranRot;
                    break;
            }

        }

        public void SetOnClick()
        {
            // A click returns the object to its rest pose through UpMethod.
            gameObject.OnClick(() =>
            {
                UpMethod();
            });
        }
    }
}
