/*
 * Controls one faucet that the learner closes with a tap: a hint loop on the knob, a click that
 * spins the knob a full turn, and a callback that reports the faucet's number. The finder resolves
 * Effect, StopCock, Knob and Box, and SetStopCockNum sets the number. Init stores the two
 * callbacks, scales the faucet to 1, wires the Box click and kills the hint sequence when the
 * object is destroyed. Hint builds the looping sequence on its first call and resumes it on later
 * calls. A tap disables Box, shows the effect, pauses and kills the hint, spins the knob, and
 * reports the click at once and the faucet number 0.3 s later.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533
{
    /// <summary>
    /// 停止旋钮控制器
    /// </summary>
    public class StopCockController_026 : BaseWidgetWithSObject
    {
        #region 数据定义

        /// <summary>
        /// 水龙头特效
        /// </summary>
        public GameObject Effect { get; private set; }

        /// <summary>
        /// 水龙头
        /// </summary>
        public Transform StopCock { get; private set; }

        /// <summary>
        /// 旋钮
        /// </summary>
        public Transform Knob { get; private set; }

        /// <summary>
        /// BoxCollider，用于点击停止旋钮转动
        /// </summary>
        public BoxCollider Box { get; private set; }

        /// <summary>
        /// 水龙头编号
        /// </summary>
        private int _stopCockNum;

        /// <summary>
        /// 目标圈数
        /// </summary>
        public int targetRoundCount = 1;

        /// <summary>
        /// 是否成功关闭水龙头
        /// </summary>
        public bool isFinish;

        /// <summary>
        /// 提示物位置
        /// </summary>
        private Transform _hintTrans;

        /// <summary>
        /// The hint sequence, created by the first Hint call and shared with StopHint,
        /// OnPointerClick and OnDestroy.
        /// </summary>
        public Sequence s;

        /// <summary>
        /// 已经转动的圈数
        /// </summary>
        private float _roundCount;

        /// <summary>
        /// 提示物回弹动画时间间隔
        /// </summary>
        private float _hintInterval = 3f;

        private float _rate;

        /// <summary>
        /// 是否在播放语音
        /// </summary>
        private bool _isPlayAudio = true;

        System.Action<int> _finishCallBack;
        System.Action<bool> _clickCallBack;

        #endregion

        #region 方法

        /// <summary>
        /// 设置水龙头的序列号
        /// </summary>
        public StopCockController_026 SetStopCockNum(int num)
        {
            _stopCockNum = num;
            // Returning this lets a caller chain SetStopCockNum(n).Init(...).
            return this;
        }

        /// <summary>
        /// 进行水龙头类的初始化
        /// </summary>
        public void Init(Action<int> finishCallBack, Action<bool> clickCallBack)
        {
            // The hint animates the knob's scale, not the whole faucet.
            _hintTrans = Knob;

            _finishCallBack = finishCallBack;
            _clickCallBack = clickCallBack;

            SetScale(1);

            // The tap is taken on Box's own GameObject, so turning Box off in OnPointerClick stops
            // further taps from reaching it.
            Box.gameObject.OnClick(OnPointerClick);

            //每次进页面要Kill可能隐藏的tween
            gameObject.HandleOnDestroyEvent(OnDestroy);
        }

        /// <summary>
        /// 播放缩放动画
        /// </summary>
        public void SetScale(int scale)
        {
            // The tween goes from the current scale to the given value over 0.5 s, and SetLink
            // ties it to the faucet object so DOTween kills it when that object is destroyed.
            StopCock.DOScale(scale, 0.5f).SetLink(StopCock.gameObject);
        }

        /// <summary>
        /// 点击水龙头后触发时间（学生停止旋钮）
        /// </summary>
        public void OnPointerClick()
        {
            // Box is turned off first so the click handler cannot run a second time while the knob
            // is turning.
            Box.enabled = false;
            Effect.SetActive(true);

            StopHint();
            // Pausing and then killing without completing leaves the knob at whatever scale the
            // hint had reached.
            s.Kill(complete: false);
            AutoRotate();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            _clickCallBack?.Invoke(true);
        }

        /// <summary>
        /// 自动转动旋钮
        /// </summary>
        public void AutoRotate()
        {
            Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzshen09901.ogg");

            // The target is the current y plus 360, and FastBeyond360 makes it a full turn: y 30
            // goes to 390 in 1.2 s at constant speed.
            Knob.DOLocalRotate(new Vector3(0, Knob.localEulerAngles.y + 360, 0), 1.2f, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLink(Knob.gameObject).OnComplete(() =>
                    {
                        // Disables the first Collider found on this object or its children once
                        // the spin ends.
                        transform.GetComponentInChildren<Collider>().enabled = false;

                        if (isFinish == false)
                        {
                            isFinish = true;
                        }
                    }
                );

            // The finish callback runs 0.3 s after the click, before the 1.2 s spin ends, so
            // isFinish is still false when the caller is told.
            RefSObject.Invoke(0.3f, () => { _finishCallBack?.Invoke(_stopCockNum); });
        }

        /// <summary>
        /// 展示提示
        /// </summary>
        public void Hint()
        {
            if (s == null)
            {
                // Sequence: sound, then knob scale 1.2 → 0.8 → 1.2 → 0.8 over 0.6 s in all, looped
                // forever with a 3 s wait before each loop.
                s = DOTween.Sequence().SetLink(gameObject);
                // PrependInterval puts the 3 s wait ahead of the sound callback, so the first
                // sound plays 3 s after Hint and each loop lasts 3.6 s (3 + 0.12 + 0.18 + 0.18 +
                // 0.12).
                s.AppendCallback(() =>
                    {
                        Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg");
                    })
                    .Append(_hintTrans.DOScale(1.2f, 0.12f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_hintTrans.DOScale(0.8f, 0.18f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_hintTrans.DOScale(1.2f, 0.18f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_hintTrans.DOScale(0.8f, 0.12f).SetEase(Ease.Linear).SetLink(gameObject)).PrependInterval(_hintInterval).SetLoops(-1);
            }
            else
            {
                // Later calls resume the existing sequence, but only while the faucet is not
                // finished.
                if (isFinish == false) s.PlayForward();
            }
        }

        /// <summary>
        /// 关闭水龙头时提示暂停
        /// </summary>
        public void StopHint()
        {
            // Pause keeps the sequence alive so a later Hint can resume it.
            s.Pause();
        }

        public void ShowGuidance()
        {
            // The click guide is placed 0.3 above the faucet's position.
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", transform.position + new Vector3(0, 0.3f, 0));
        }
        
        private void OnDestroy()
        {
            // Registered in Init through HandleOnDestroyEvent, so it only runs for faucets that
            // have been initialised.
            s.Kill(complete: false);
        }

        #endregion

        #region 构造器

        protected StopCockController_026(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Effect = BaseView.FindObject("新汉字-新字教学-第14课道具-水龙头/水龙头效果", transform);
            // StopCock is the root transform itself, so SetScale scales the whole faucet.
            StopCock = transform;
            Knob = BaseView.FindObject("新字教学-第14课道具-水龙头旋钮", transform).transform;
            Box = BaseView.FindObject("新汉字-新字教学-第14课道具-水龙头", transform).GetComponent<BoxCollider>();
        }

        #endregion
    }
}
