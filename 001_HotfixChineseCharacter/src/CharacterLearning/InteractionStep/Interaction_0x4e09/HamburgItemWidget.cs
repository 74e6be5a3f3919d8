/*
 * Wraps one burger item's transform. InitBurger sets a type from the object's name and caches its
 * left and right fall points and its "hamburg" child as the top point. InitFinder takes the hint
 * object from the hierarchy.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e09
{
    public class HamburgItemWidget : BaseWidget
    {
        public int type;
        public Transform hamburg;
        public Transform[] fallPoints;
        public Transform topPoint;
        public GameObject hintObj;

        public void InitBurger()
        {
            // The checks run in order, so a name containing both "星星" and "圆" gets type 0, and any
            // name with neither falls through to type 2.
            if (this.transform.name.Contains("星星"))
            {
                type = 0;
            }
            else if (this.transform.name.Contains("圆"))
            {
                type = 1;
            }
            else
            {
                type = 2;
            }

            hamburg = transform;

            fallPoints = new Transform[2];

            fallPoints[0] = BaseView.FindObject("left",transform).transform;
            fallPoints[1] = BaseView.FindObject("right",transform).transform;
            
            topPoint = BaseView.FindObject("hamburg",transform).transform;
        }

        protected HamburgItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // GetChild(3) is the fourth child by sibling order, so moving children in the
            // hierarchy changes which object becomes the hint.
            hintObj = transform.GetChild(3).gameObject;
        }
    }
}
