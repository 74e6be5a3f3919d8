/*
 * Wraps an object around horizontally. Once FindOutside and OnInit have run and isUpdate is true,
 * Update checks each frame whether the object has passed endPos.x; if it has, it moves the object
 * to distance units beyond RelayTrans on the other side. dir 1 handles leftward travel, and any
 * other value mirrors both the test and the offset. ReturnParent puts the object back under 移动物体.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class MovingWaterAndShore : BaseWidgetWithSObject
    {
        #region 组件
        /// <summary>
        /// 移动的物体
        /// </summary>
        public Transform MoveTrans
        {
            get; private set;
        }
        public Transform OriParent
        {
            get; private set;
        }

        public Transform RelayTrans
        {
            get; private set;
        }

        #endregion


        public bool isUpdate;
        public int dir = 1;
        public Vector3 endPos = new Vector3(-7.8441f, 0.049f, 0);
        public float distance = 7.8441f;
        protected MovingWaterAndShore(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MoveTrans = transform;
        }

        /// <summary>
        /// 在场景的预设内查找
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            OriParent = BaseView.FindObject("移动物体", outParent).transform;
            RelayTrans = BaseView.FindObject("书页内容/新汉字-新字教学-第20课场景-汉字后-植物 (1)", outParent).transform;
        }


        public void OnInit()
        {
            gameObject.HandleUpdateEvent(Update);
        }

        public void ReturnParent()
        {
            MoveTrans.SetParent(OriParent);
        }

        private void Update()
        {
            if(isUpdate)
            {
                if(1==dir)
                {
                    if(MoveTrans.position.x<=endPos.x)
                    {
                        // Example: with RelayTrans at x = 0, an object that reaches x = -7.8441
                        // jumps to x = 7.8441 and takes RelayTrans's y and z.
                        MoveTrans.position = RelayTrans.position+Vector3.right*distance;
                    }
                }
                else
                {
                    // Both directions test against the same endPos.x.
                    if (MoveTrans.position.x >= endPos.x)
                    {
                        MoveTrans.position = RelayTrans.position + Vector3.right * -distance;
                    }
                }
            }
        }
    }
}
