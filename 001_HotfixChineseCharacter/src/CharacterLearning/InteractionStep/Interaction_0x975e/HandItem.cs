/*
 * A pooled hand that can be parked under any point. SetPoint reparents it there with zero local
 * position and rotation and unit scale, and ResetItem returns it to the parent it had at
 * Initialize. InitFinder must run before Initialize, because the material is taken from the
 * renderer InitFinder finds.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e
{
    public class HandItem : ItemInPoolBaseWidget
    {
        public Transform Hand { get; private set; }

        public Transform Parent { get; private set; }
        public Renderer HandRenderer { get; private set; }
        Material _mat;
        protected HandItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Hand = transform;
            HandRenderer = BaseView.FindObject("汉字非-竹叶", transform).GetComponent<Renderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _mat = HandRenderer.material;
            Parent = transform.parent;
        }
        public void SetColor(Texture tex)
        {
            _mat.SetTexture("_MainTex", tex);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            // Only local position is restored here. SetPoint sets rotation and scale again each
            // time it places the hand.
            Hand.SetParent(Parent);
            Hand.localPosition = Vector3.zero;
        }

        public void SetPoint(Transform point)
        {
            Hand.SetParent(point);
            Hand.localPosition = Vector3.zero;
            Hand.localEulerAngles = Vector3.zero;
            Hand.localScale = Vector3.one;
        }
    }
}
