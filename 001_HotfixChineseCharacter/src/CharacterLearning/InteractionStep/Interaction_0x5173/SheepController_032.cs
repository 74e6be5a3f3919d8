/*
 * Controls the sheep in this step: it finds the sheep's Animator and scare effect, scales the
 * sheep in, switches animation states and hides the sheep after a delay. Init must run before
 * Disppear, because it caches the transform that Disppear deactivates.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    /// <summary>
    /// 小羊单元的小羊控制器
    /// </summary>
    public class SheepController_032 : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        public GameObject scareEffects;
        public GameObject DisEffect { get; private set; }

        private Transform _thisTrans;
        
        protected SheepController_032(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            Anim = BaseView.FindObject("汉字新字教学@羊_汉字-关_NOani_0", transform).GetComponent<Animator>();
            scareEffects = BaseView.FindObject("小羊惊吓特效", transform);
        }

        public void Init()
        {
            _thisTrans = transform;
            // Tweens the sheep to scale 0.74 over 0.3 s, starting from whatever scale it currently
            // has.
            _thisTrans.DOScale(0.74f, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
        }

        public void PlayAnimState(string stateName)
        {
            // Clears both triggers first so an earlier trigger that has not been consumed cannot
            // fire after the new state.
            Anim.ResetTrigger("Idle");
            Anim.ResetTrigger("Scare");
            Anim.SetTrigger(stateName);

            // The scare effect is shown only for state names that contain "Scare"; any other state
            // hides it.
            if (stateName.Contains("Scare"))
            {
                scareEffects.SetActive(true);
            }
            else
            {
                scareEffects.SetActive(false);
            }
        }

        public void Disppear()
        {
            // Hides the sheep 3.84 s later through a delayed call bound to RefSObject; _thisTrans
            // must already be set by Init.
            ChineseCharacterUtility.Invoke(RefSObject, 3.84f, () =>
            {
                _thisTrans.gameObject.SetActive(false);
            });
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
