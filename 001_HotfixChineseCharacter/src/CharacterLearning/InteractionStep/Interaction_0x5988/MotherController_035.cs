/*
 * Controls a character model: InitFinder gets its Animator, Init pops the model in, PlayAnimState
 * fires animator triggers, and Dis shrinks it away. Init sets _RampThreshold to 1 on the head
 * renderer through a property block, so the shared material stays unchanged. It then scales the
 * model to 1.4 over 0.5 s with OutBack easing.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    public class MotherController_035 : BaseWidgetWithSObject
    {
        private Transform _thisTrans;

        public void Init()
        {
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            materialPropertyBlock.SetFloat("_RampThreshold", 1);
            transform.Find("35课-妈妈_NOani_0/25课-妈妈-头").GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(materialPropertyBlock);

            _thisTrans = this.transform;
            // SetLink ties the tween to this GameObject, so DOTween kills it when the object is
            // destroyed.
            _thisTrans.DOScale(1.4f, 0.5f).SetEase(Ease.OutBack).SetLink(_thisTrans.gameObject);
        }

        public void PlayAnimState(string stateName)
        {
            // stateName must match a trigger parameter in the Animator controller.
            Anim.SetTrigger(stateName);
        }

        public void Dis()
        {
            // Shrinks the model to zero over 0.15 s; the tween is linked to the GameObject like
            // the one in Init.
            transform.DOScale(0, 0.15f).SetEase(Ease.Linear).SetLink(this.gameObject);
        }

        public GameObject DisEffect { get; private set; }

        public Animator Anim { get; private set; }

        protected MotherController_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("35课-妈妈_NOani_0", this.transform).GetComponent<Animator>();
        }

        /// <summary>
        /// DisEffect stays null until this is called with a parent that contains the mini-game
        /// node.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            DisEffect = BaseView.FindObject("妈_小游戏/牛消失特效", outParent);
        }
    }
}
