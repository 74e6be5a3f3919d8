/*
 * Makes a blank line on a leaf blink: Shine builds one looping fade sequence on its first call and
 * restarts it on every call, and StopShine pauses and rewinds it. The material comes from the
 * child found in InitFinder, so InitFinder must run before Initialize.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x975e
{
    public class BlankHandItem : BaseWidgetWithSObject
    {
        public bool isStamped;
        public GameObject BlankLine { get; private set; }

        public HandItem hand;
        Tween _shineTween;
        Material _mat;
        protected BlankHandItem(Transform transform) : base(transform) { }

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

        public void Shine()
        {
            if (_shineTween == null)
            {
                // One cycle fades to 0 over 0.3 s, holds 0.1 s, fades back over 0.3 s and holds
                // 0.1 s, so 0.8 s, repeated forever. Auto-kill is off so the paused sequence
                // survives and later calls only rewind it.
                _shineTween = DOTween.Sequence().SetLink(gameObject).Append(_mat.DOFade(0, 0.3f).SetEase(Ease.Linear)).
                    AppendInterval(0.1f).Append(_mat.DOFade(1, 0.3f).SetEase(Ease.Linear)).AppendInterval(0.1f).
                    SetLoops(-1).Pause().SetAutoKill(false);
            }

            _shineTween.Goto(0, true);
        }

        public void StopShine()
        {
            if (_shineTween != null)
            {
                _shineTween.Pause();
                // Goto(0, false) leaves the sequence stopped at the start of the cycle rather than
                // mid-fade.
                _shineTween.Goto(0, false);
            }
        }
    }
}
