/*
 * Moves one background piece sideways each time the controller calls Update, and teleports it back
 * into the loop once it passes the left limit. Init must run first to record the range, the Tail
 * child and the start position; the controller then supplies the neighbour transforms through
 * SetNextItem and SetTail.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// <para>适用于无缝连续滚动的背景/地面自动移动组件</para>
    /// <para>【背景自动移动Control】构体挂载到父对象,并需要调用【SetBgItems】等函数</para>
    /// </summary>
    public class BackgroundAutoMoveItemWidget : BaseWidget
    {
        private float _moveSpeed;
        
        /// <summary>
        /// 移动范围最小值
        /// </summary>
        public float MovingRangeMin { get; set; }
        
        /// <summary>
        /// 移动范围最大值
        /// </summary>
        public float MovingRangeMax { get; set; }
        
        /// <summary>
        /// 自身尾巴点
        /// </summary>
        public Transform ThisTailPointTf { get; set; }
        
        public Vector3 OriPos { get; set; }
        
        private Transform _nextItemTf;
        private bool _isUseTail;
        private Transform _tailPointTf;
        private Tween _tween;

        public void Init(float movingRangeMin, float movingRangeMax)
        {
            MovingRangeMax = movingRangeMax;
            MovingRangeMin = movingRangeMin;
            ThisTailPointTf = transform.Find("Tail");
            OriPos = transform.position;
        }

        public void SetNextItem(Transform nextItemTf)
        {
            _nextItemTf = nextItemTf;
        }

        public void SetTail(Transform tailPointTf)
        {
            // Calling SetTail switches Update from next-item placement to tail placement for the
            // rest of this item's life.
            _isUseTail = true;
            _tailPointTf = tailPointTf;
        }

        public void Update(float moveSpeed)
        {
            if (transform.position.x < MovingRangeMin)
            {
                if (!_isUseTail)
                {
                    var pos = transform.position;
                    if (_nextItemTf == null)
                        return;
                        
                    // Places the item one MovingRangeMax to the right of its next item: a next
                    // item at x 10 with MovingRangeMax 20 puts this item at x 30.
                    pos.x = _nextItemTf.position.x + MovingRangeMax;
                    transform.position = pos;
                }
                else
                {
                    if (_tailPointTf == null)
                        return;
                    
                    transform.position = _tailPointTf.position;
                }
            }

            // Translate moves along the local right axis, so with an unrotated transform only a
            // negative speed carries the item toward MovingRangeMin.
            transform.Translate(Time.deltaTime * moveSpeed * Vector3.right);
        }

        protected BackgroundAutoMoveItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
