/*
 * Collapses its own transform to zero scale once its world z drops below startHidePoint (default
 * -2.1), so items carried past that plane vanish; the scale is not restored here, and the check
 * happens only when the owner calls HideIfOut.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class ItemShowFromFrontAndHideOut : BaseWidgetWithSObject
    {
        public Transform Item { get; private set; }
        public float startHidePoint = -2.1f;
        public float finishHidePoint = -2.5f;
        
        public bool isCheck;

        public void HideIfOut()
        {
            if (Item.position.z<startHidePoint)
            {
                Item.localScale=Vector3.zero;
            }
        }


        #region 节点查找

        protected ItemShowFromFrontAndHideOut(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Item = transform;
        }

        #endregion

        public void FindOutside(Transform outParent) { }
    }
}
