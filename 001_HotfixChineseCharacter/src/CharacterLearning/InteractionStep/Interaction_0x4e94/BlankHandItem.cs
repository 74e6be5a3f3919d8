/*
 * Makes a blank-line slot blink by looping an alpha fade on its first child's material, and
 * carries public stamped and hand fields for other code to use. InitFinder must run before
 * Initialize, because Initialize reads the material from the child that InitFinder found.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    public class BlankHandItem : BaseWidgetWithSObject
    {
        public GameObject BlankLine { get; private set; }

        public bool isStamped;
        public HandItem hand;

        private Tween _shineTween;
        private Material _mat;

        protected BlankHandItem (UnityEngine.Transform transform): 
        		base(transform)
        {
        }

        protected override void InitFinder()
        {
	        base.InitFinder();
	        BlankLine = transform.GetChild(0).gameObject;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _mat = BlankLine.GetComponent<Renderer>().material;
        }

        public void FindOutside(Transform outParent)
		{
        }

        public void Shine()
        {
            if (_shineTween == null)
            {
                // Built only once. Each cycle is a 0.3 s fade out, a 0.1 s hold, a 0.3 s fade in
                // and a 0.1 s hold, 0.8 s in all, looped forever. The sequence is kept alive so
                // later calls can replay it.
                _shineTween = DOTween.Sequence().SetLink(gameObject)
                    .Append(_mat.DOFade(0f, 0.3f).SetEase(Ease.Linear))
                    .AppendInterval(0.1f)
                    .Append(_mat.DOFade(1f, 0.3f).SetEase(Ease.Linear))
                    .AppendInterval(0.1f)
                    .SetLoops(-1).Pause().SetAutoKill(false); ;
            }

            _shineTween.Goto(0f, true);
        }

        public void StopShine()
        {
            if (_shineTween != null)
            {
                _shineTween.Pause();
                // Rewinds without playing, so the line is left at the start of the cycle. Does
                // nothing if Shine has never been called.
                _shineTween.Goto(0f, false);
            }
        }
    }
}
