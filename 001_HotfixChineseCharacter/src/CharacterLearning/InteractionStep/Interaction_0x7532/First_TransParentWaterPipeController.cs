/*
 * Runs a pulsing fade hint on a mesh's first material with DOTween, then swaps in a loaded
 * material on Finish. Init scales the object in, halves the material's opacity and loads the
 * replacement, so it needs Mr found by InitFinder first.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class First_TransParentWaterPipeController : BaseWidgetWithSObject
    {
        public Material mat;
        Material _mat;
        Sequence _s;
        public void Init()
        {
            transform.DOScale(1f, 0.4f).SetLink(gameObject);
            _mat = Mr.materials[0];
            _mat.DOFade(0.5f, 0f);

            mat = AppCore.Res.Load<Material>("z_0x7532.seg/materials/新汉字-新字教学-第14课场景-汉字由甲申电-小桥提示.mat").Result;
        }
        public void Hint()
        {
            if (_s == null)
            {
                _s = DOTween.Sequence().SetLink(gameObject);
                // Each loop takes 1.3 s: fade up over 0.5 s, wait 0.15 s, fade down over 0.5 s,
                // wait 0.15 s. It repeats without end, and auto-kill is off so the sequence can be
                // reused.
                _s.Append(_mat.DOFade(1f,0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).Append(_mat.DOFade(0.5f,0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f)
                .SetLoops(-1).SetAutoKill(false);
                _s.Play();
            }
            else
            {
                // Later calls rewind the kept sequence rather than build another.
                _s.Goto(0f);
                _s.Play();
            }
        }
        public void PauseHint()
        {
            // Hint must have run at least once, since _s is created there.
            _s.Pause();
            _mat.DOFade(0f, 0f).SetEase(Ease.Linear).SetLink(gameObject); 

        }

        public void Finish()
        {
            _mat.DOFade(1f, 0f);
            // Replaces the whole material array with the single loaded material, so the faded _mat
            // is no longer drawn.
            Mr.materials = new Material[] { mat };
            transform.DOScale(1.1f, 0.0f).SetLink(gameObject);

        }
        public MeshRenderer Mr { get; private set; }
        protected First_TransParentWaterPipeController(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            Mr = BaseView.FindObject("新汉字-新字教学-第14课场景-汉字由甲申电-水管", transform).GetComponent<MeshRenderer>();
        }
    }
}
