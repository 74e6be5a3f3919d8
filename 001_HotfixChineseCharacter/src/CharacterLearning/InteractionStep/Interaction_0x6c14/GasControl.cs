/*
 * Wraps a child animator object, its skinned renderer and a disappear effect found under this
 * transform, and caches the renderer's material instance in Initialize. Show activates the
 * animator object and fades the material from alpha 0 to 1 over 0.5 s; PageItemShow scales the
 * whole transform to 1 with an overshoot; Hide deactivates the animator object and can turn on the
 * effect; PlayIdle and PlayTalk set animator triggers.
 */
using DG.Tweening;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class GasControl : BaseWidgetWithSObject
    {

        public Transform GasTrans { get; private set; }
        public Animator Anim { get; private set; }
        public SkinnedMeshRenderer Renderer { get; private set; }
        public GameObject DisapearEffect { get; private set; }
        Material _mat;
        protected GasControl(Transform transform) : base(transform)
        {

        }
       
        protected override void InitFinder()
        {
            base.InitFinder();
            GasTrans = transform;
            Anim = BaseView.FindObject("气_NOani_0", transform).GetComponent<Animator>();
            Renderer = BaseView.FindObject("气_NOani_0/气体", transform).GetComponent<SkinnedMeshRenderer>();
            DisapearEffect = BaseView.FindObject("消失特效 (1)", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _mat = Renderer.material;

        }


        public void Hide(bool showEffect)
        {
            Anim.gameObject.SetActive(false);
            if (showEffect)
            {
                DisapearEffect.SetActive(true);
            }
        }
        public void PageItemShow()
        {
            transform.DOScale(1, 0.5f).SetLink(gameObject).SetEase(Ease.OutBack);
            Anim.gameObject.SetActive(true);

        }
        public void Show()
        {
            Anim.gameObject.SetActive(true);
            // The color is reset to transparent white first, so the fade always starts from 0 and
            // any earlier tint is replaced.
            _mat.SetColor("_Color", new Color(1, 1, 1, 0));
             _mat.DOFade(1, 0.5f).SetLink(Renderer.gameObject);
        }
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
