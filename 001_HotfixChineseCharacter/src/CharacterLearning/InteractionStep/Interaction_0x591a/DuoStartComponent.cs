/*
 * Segment of a follow chain: each instance holds a parent node and an optional next segment.
 * UpdatePosition puts the head exactly on its parent, keeps each later segment a fixed horizontal
 * distance behind its parent, then recurses into the next segment. FlowUpDown adds an endless bob
 * around the local Y captured in Initialize.
 */
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
    public class DuoStartComponent:BaseWidgetWithSObject
    {
        public Transform parentNode;
        public DuoStartComponent children;
        /// <summary>
        /// Index 0 marks the head, which copies its parent's position and rotation exactly.
        /// </summary>
        public int index;
        /// <summary>
        /// Horizontal gap in world units kept between a non-head segment and its parentNode.
        /// </summary>
        public float deltaDis = 0.5f;
        public float flowY = 0.5f;
        /// <summary>
        /// Local Y recorded in Initialize; the bob in FlowUpDown is centred on it.
        /// </summary>
        private float _transfornY;

        protected override void Initialize()
        {
            base.Initialize();
            _transfornY = transform.localPosition.y;
        }

        #region 脚本生命周期方法

        public void UpdatePosition()
        {
            //第一个游戏对象直接更新
            if (index == 0)
            {
                transform.position = parentNode.position;
                transform.eulerAngles = parentNode.eulerAngles;
            }
            else
            {
                var v1 = new Vector2(parentNode.position.x, parentNode.position.z);//移动后的位置
                var v2 = new Vector2(transform.position.x, transform.position.z);
                var d = Vector3.Distance(v2, v1);
                // Lerp from the parent's XZ toward this segment's XZ by deltaDis / d places the
                // segment deltaDis from the parent, e.g. parent (0, 0), segment (2, 0), deltaDis
                // 0.5 gives t = 0.25 and (0.5, 0); Lerp clamps t to 1, so a segment already closer
                // than deltaDis keeps its place.
                v2 = Vector2.Lerp(v1, v2, deltaDis / d);
                Vector3 v3;
                v3.x = v2.x;
                v3.z = v2.y;
                // The Vector2's y holds world z; height is taken from the parent.
                v3.y = parentNode.position.y;
                transform.position = v3;
                transform.LookAt(parentNode);
            }

            if (children != null)
            {
                // Recursion means one call on the head updates every linked segment in order.
                children.UpdatePosition();
            }
        }

        #endregion

        
        public void FlowUpDown(float flowY, float time)
        {
            // Each cycle goes up to +flowY, down to -flowY and back to rest at 0.2 s per step, 0.6
            // s in all; SetLoops(-1) repeats it until the tween is killed or its linked GameObject
            // is destroyed.
            Sequence flowSequence = DOTween.Sequence();
            flowSequence.SetLink(gameObject);
            flowSequence.Append(transform.DOLocalMoveY(_transfornY + flowY, 0.2f).SetLink(gameObject));
            flowSequence.Append(transform.DOLocalMoveY(_transfornY - flowY, 0.2f).SetLink(gameObject));
            flowSequence.Append(transform.DOLocalMoveY(_transfornY, 0.2f).SetLink(gameObject));
            flowSequence.SetLoops(-1);
        }
        
        #region 构造

        protected DuoStartComponent(Transform transform) : base(transform) { }

        #endregion

        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion

        #region 加载外部Assets

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
