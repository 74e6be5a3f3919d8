/*
 * Moves one background item left on each fixed step, at a speed that DOTween eases toward
 * OriSpeed, HighSpeed or zero. The item jumps back into line once it passes MovingRangeMin. Init
 * sets the speeds and range, and the control widget supplies the next-item and tail links used for
 * that jump. Each speed change kills the previous tween held in _tween, so one speed tween is kept
 * at a time.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class BackgroundAutoMoveItemWidget : BaseWidget
    {
        /// <summary>
        /// 原始速度
        /// </summary>
        public float OriSpeed { get; set; }
        /// <summary>
        /// 加速速度
        /// </summary>
        public float HighSpeed { get; set; }
        /// <summary>
        /// 移动范围最小值
        /// </summary>
        public float MovingRangeMin { get; set; }
        /// <summary>
        /// 移动范围最大值
        /// </summary>
        public float MovingRangeMax { get; set; }
        /// <summary>
        /// 尾部
        /// </summary>
        public Transform ThisTailPointTf { get; set; }

        /// <summary>
        /// Current scroll speed in units per second. Tweens and UpdateMoveSpeed write it, and
        /// Update reads it.
        /// </summary>
        private float _moveSpeed;
        private Transform _nextItemTf;
        private bool _isUseTail;
        private Transform _tailPointTf;
        private Tween _tween;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="oriSpeed">原始速度</param>
        /// <param name="highSpeed">加速速度</param>
        /// <param name="movingRangeMin">循环小x轴距离</param>
        /// <param name="movingRangeMax">循环大x轴距离</param>
        public void Init(float oriSpeed, float highSpeed, float movingRangeMin, float movingRangeMax)
        {
            OriSpeed = oriSpeed;
            _moveSpeed = OriSpeed;
            HighSpeed = highSpeed;
            MovingRangeMax = movingRangeMax;
            MovingRangeMin = movingRangeMin;
            // Child named Tail, which a neighbouring item jumps to when it wraps. It is null if
            // there is no such child.
            ThisTailPointTf = transform.Find("Tail");
        }

        public void SetNextItem(Transform nextItemTf)
        {
            _nextItemTf = nextItemTf;
        }

        public void SetTail(Transform tailPointTf)
        {
            _isUseTail = true;
            _tailPointTf = tailPointTf;
        }

        public void UpdateMoveSpeed()
        {
           _moveSpeed =  OriSpeed;
        }

        /// <summary>
        /// 减速
        /// </summary>
        public void OnSlowDown(float time, float oriSpeed = 0f)
        {
            // Zero means keep the current OriSpeed, so this call cannot target zero; OnStop does
            // that.
            if (oriSpeed != 0f)
            {
                OriSpeed = oriSpeed;
            }
            if (_tween != null && _tween.IsActive())
            {
                _tween.Kill();
            }
            // The tween starts from the current speed, so an interrupted speed-up eases down from
            // where it was.
            _tween = DOTween.To(() => { return _moveSpeed; }, x => _moveSpeed = x, OriSpeed, time).SetLink(gameObject);
        }

        /// <summary>
        /// 加速
        /// </summary>
        public void OnSpeedUp(float time, float highSpeed = 0f)
        {
            if (highSpeed != 0f)
            {
                HighSpeed = highSpeed;
            }
            if (_tween != null && _tween.IsActive())
            {
                _tween.Kill();
            }
            _tween = DOTween.To(() => { return _moveSpeed; }, x => _moveSpeed = x, HighSpeed, time).SetLink(gameObject);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void OnStop(float time)
        {
            _tween.Kill();
            _tween = DOTween.To(() => { return _moveSpeed; }, x => _moveSpeed = x, 0f, time).SetLink(gameObject);
        }

        public void Update()
        {
            //当前位置超出移动范围最小值，移到循环位置
            if (transform.position.x < MovingRangeMin)
            {
                // Without a tail link, the item jumps to MovingRangeMax units right of its next
                // item. With a tail link, it takes the tail point's position exactly.
                if (!_isUseTail)
                {
                    Vector3 nexPostion = transform.position;
                    nexPostion.x = _nextItemTf.position.x + MovingRangeMax;
                    transform.position = nexPostion;
                }
                else
                {
                    transform.position = _tailPointTf.position;
                }
            }
            //每帧移动
            Vector3 pos = transform.position;
            // Positive speed moves the item left. For example, speed 5 at a 0.02 s fixed step
            // moves it 0.1 units per call.
            pos.x -= Time.fixedDeltaTime * _moveSpeed;
            transform.position = pos;
        }

        protected BackgroundAutoMoveItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
