/*
 * Wraps a cloud that starts at zero scale, grows to full size or shrinks away over 0.3 seconds on
 * Show and Hide, and fires its animator's Hit trigger when a fruit bounces on it. It also exposes
 * the landing point that FallingFruitItem.Fall moves fruit toward.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e95
{
    public class CloudCatchControl : BaseWidgetWithSObject
    {
        public Transform Cloud { get; private set; }
        public Transform FruitFallPos { get; private set; }

        public Animator Anim { get; private set; }

        protected CloudCatchControl(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            // The cloud is invisible until Show is called, because Initialize collapses it to zero
            // scale.
            Cloud.localScale = Vector3.zero;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Cloud = transform;
            FruitFallPos = FindObject("水果点", transform).transform;
            // Anim drives the bounce reaction that Duang triggers whenever FallingFruitItem lands
            // a fruit on this cloud.
            Anim = FindObject("汉字新字教学@白云_NOani_0", transform).GetComponent<Animator>();
        }
        public void Show()
        {
            Cloud.DOScale(1, 0.3f).SetLink(Cloud.gameObject);
        }
        public void Hide()
        {
            Cloud.DOScale(0, 0.3f).SetLink(Cloud.gameObject);
        }

        public void Duang()
        {
            Anim.SetTrigger("Hit");
        }
        public void FindOutside(Transform outParent)
        {

        }

    }
}
