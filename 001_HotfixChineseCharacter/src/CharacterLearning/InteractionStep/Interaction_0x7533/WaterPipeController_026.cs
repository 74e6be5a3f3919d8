/*
 * Rotates one pipe a quarter turn per tap and reports whether it now points the way that carries
 * water. Initialize wires the click. Init records the starting local Euler angles, stores the
 * callback and scales the pipe to 0.8. Each click adds 90° to the stored angle, tweens to it and
 * compares the remainder modulo cycle against yEularAngle. A match calls back with true and the
 * pipe number and turns off the collider; otherwise the callback gets false. SetEnable lets the
 * caller switch tapping on and off.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533
{
    /// <summary>
    /// 水管控制器
    /// </summary>
    public class WaterPipeController_026 : BaseWidgetWithSObject
    {
        #region 数据定义

        /// <summary>
        /// 碰撞体
        /// </summary>
        public BoxCollider Col { get; private set; }

        /// <summary>
        /// 旋转一次的角度
        /// </summary>
        public int cycle = 180;

        /// <summary>
        /// 水管的编号1-10
        /// </summary>
        public int pipeNum = 1;

        /// <summary>
        /// 检测通水的角度
        /// </summary>
        public float yEularAngle;

        /// <summary>
        /// 暂时的角度值
        /// </summary>
        private Vector3 _tempVec;

        /// <summary>
        /// Action对象
        /// </summary>
        private Action<bool, int> _clickCallBack;

        #endregion

        #region 构造器

        protected WaterPipeController_026(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Col = gameObject.GetComponent<BoxCollider>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            gameObject.OnClick(OnPointerClick);
        }

        #endregion

        #region 方法

        public void Init(Action<bool, int> clickCallBac)
        {
            // The angle is kept in _tempVec rather than read back from the transform, so a tap in
            // the middle of a tween still builds on the target angle.
            _tempVec = transform.localEulerAngles;
            _clickCallBack = clickCallBac;

            transform.DOScale(0.8f, 0.5f).SetLink(transform.gameObject);
        }

        /// <summary>
        /// 点击水管时旋转水管
        /// 水管可转动（旋转角度 = yEularAngle + n*180度；cycle要等于180度）
        /// </summary>
        public void OnPointerClick()
        {
            //水管的旋转
            _tempVec = _tempVec + new Vector3(0, 90f, 0);
            // The target angle is not wrapped, so it keeps growing past 360: 360, 450, 540 and so
            // on.
            transform.DORotate(_tempVec, 0.5f, RotateMode.Fast).SetLink(transform.gameObject); //用fast上面会晃动
            CheckForward();
        }

        /// <summary>
        /// 检查是否旋转到通水方向
        /// </summary>
        private void CheckForward()
        {
            //当前角度除以180，求出被就还的余数，即为（跟确认方向），余数等于确定的方向角度，则通水
            if (_tempVec.y % cycle == yEularAngle)
            {
                _clickCallBack?.Invoke(true, pipeNum);
                // Turning the collider off after a match locks the pipe in place.
                Col.enabled = false;
            }
            else
            {
                _clickCallBack?.Invoke(false, pipeNum);
            }
        }

        /// <summary>
        /// 设置碰撞体可能否点击
        /// </summary>
        public void SetEnable(bool isEnable)
        {
            Col.enabled = isEnable;
        }

        private void ShowGuidance()
        {
            // The click guide is placed at the pipe's position, with no offset.
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", transform.position);
        }

        #endregion
    }
}
