/*
 * Wraps one stroke object: strokeType records which stroke it is, and SetMat swaps the material on
 * the first Renderer found on it or its children. FindOutside does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df1
{
    public class JiStrokeItem : BaseWidgetWithSObject
    {
        public StrokeForJi strokeType;

        public Transform Stroke { get; private set; }

        protected JiStrokeItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Stroke = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void SetMat(Material mat)
        {
            Stroke.GetComponentInChildren<Renderer>().material = mat;
        }
    }
}
