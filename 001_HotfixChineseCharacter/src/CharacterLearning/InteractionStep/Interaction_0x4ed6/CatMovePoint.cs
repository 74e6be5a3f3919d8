/*
 * Marks a movement point in the scene view with a small blue gizmo sphere. Apart from the base
 * setup it looks nothing up, and FindOutside does nothing.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class CatMovePoint : BaseWidgetWithSObject
    {
        public void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position, .01f);
        }

        protected CatMovePoint(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
