/*
 * Pooled hand model that can be parented onto any point and later returned to the parent it had at
 * initialization. Its texture is swapped on the material of a child renderer found by name.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    public class HandItem : ItemInPoolBaseWidget
    {
        public Transform Hand { get; private set; }

        public Transform Parent { get; private set; }

        public Renderer HandRenderer { get; private set; }

        private Material _mat;
        
        protected HandItem (UnityEngine.Transform transform): 
        		base(transform)
        {
        }

        protected override void InitFinder()
        {
	        base.InitFinder();
	        Hand = transform;
	        HandRenderer = BaseView.FindObject("新汉字-新字教学-第8课道具-画纸-手掌1",transform).GetComponent<Renderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _mat = HandRenderer.material;
            Parent = this.transform.parent;
        }

        public void SetColor(Texture tex)
        {
	        // Writes the shader's _MainTex slot on this renderer's own material instance, so other
	        // hands keep their texture.
	        _mat.SetTexture("_MainTex",tex);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Hand.SetParent(Parent);
            Hand.localPosition = Vector3.zero;
        }

        public void SetPoint(Transform point)
        {
            Hand.SetParent(point);
            Hand.localPosition = Vector3.zero;
            // Local rotation and scale are reset as well, so the hand takes on the point's full
            // transform.
            Hand.localEulerAngles = Vector3.zero;
            Hand.localScale = Vector3.one;
        }
    }
}
