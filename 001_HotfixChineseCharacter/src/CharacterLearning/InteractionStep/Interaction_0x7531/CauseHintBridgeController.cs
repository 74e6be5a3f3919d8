/*
 * A translucent hint bridge that pulses its material's alpha between 0 and 0.6 in an endless loop,
 * kept hidden until Show resumes it.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    public class CauseHintBridgeController : BaseWidgetWithSObject
    {
        
        private Material _mat;
	    private Sequence _s;

        protected CauseHintBridgeController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // First material of the first MeshRenderer found among the children; it starts fully
            // transparent.
            _mat = transform.GetComponentInChildren<MeshRenderer>().materials[0];
            _mat.DOFade(0, 0);
        }

        public void Init()
        {
            
            gameObject.SetActive(true);
            transform.DOScale(1, .5f).SetLink(gameObject);

            _s = DOTween.Sequence().SetLink(gameObject);
            // One cycle lasts 1.3 s: fade in over 0.5, hold 0.15, fade out over 0.5, hold 0.15.
            _s.Append(_mat.DOFade(0.6f, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f)
                .Append(_mat.DOFade(0f, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).SetLoops(-1);
           Pause();
        }

        public void Show()
        {
            
            _s.PlayForward();
        }

        public void Pause()
        {
            // Rewinds to the start without playing and forces alpha 0, so Show always resumes from
            // transparent.
            _s.Goto(0, false);
            _mat.DOFade(0,0).SetEase(Ease.Linear);
        }
    }
}
