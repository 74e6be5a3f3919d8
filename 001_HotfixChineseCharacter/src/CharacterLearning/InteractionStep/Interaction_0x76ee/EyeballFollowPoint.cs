/*
 * Makes one transform track another at a fixed offset, with per-axis clamping. FindOutside locates
 * the follow target, InitFollow records the offset between it and Point, and each UpdatePosition
 * moves Point to keep that offset inside min and max.
 */
using Babybus.CodingTools;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class EyeballFollowPoint : BaseWidgetWithSObject
    {
        public Transform Point { get; private set; }
        public Transform FollowPoint { get; private set; }
        /// <summary>
        /// By default only x is bounded, to [-1, 1], and the infinite y and z limits never clamp.
        /// </summary>
        public Vector3 min = new Vector3(-1, float.NegativeInfinity, float.NegativeInfinity);
        public Vector3 max = new Vector3(1, float.PositiveInfinity, float.PositiveInfinity);
        private Vector3 _offset;
        private Vector3 _pos;

        /// <summary>
        /// Must run after FindOutside. The offset is frozen at this moment.
        /// </summary>
        public void InitFollow()
        {
            _offset = FollowPoint.position - Point.position;
        }

        /// <summary>
        /// Works in world space. For example, an offset of (0.5, 0, 0) with the follow point at x 2
        /// gives 1.5, which clamps to 1.
        /// </summary>
        public void UpdatePosition()
        {
            _pos = FollowPoint.position - _offset;
            if (_pos.x < min.x)
            {
                _pos.x = min.x;
            }
            else if (_pos.x > max.x)
            {
                _pos.x = max.x;
            }

            if (_pos.y < min.y)
            {
                _pos.y = min.y;
            }
            else if (_pos.y > max.y)
            {
                _pos.y = max.y;
            }

            if (_pos.z < min.z)
            {
                _pos.z = min.z;
            }
            else if (_pos.z > max.z)
            {
                _pos.z = max.z;
            }
            
            Point.position = _pos;
        }

        protected EyeballFollowPoint(Transform transform) : base(transform)
        {
            
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Point = transform;
        }
        
        public void FindOutside(Transform outParent)
        {
            FollowPoint = BaseView.FindObject("[滴眼药水]/滴眼液/中心/汉字新字教学@眼药水_汉字-目_挤压/yanyaoshui01/yanyaoshui02/yanyaoshui04", outParent).transform;
        }
    }
}
