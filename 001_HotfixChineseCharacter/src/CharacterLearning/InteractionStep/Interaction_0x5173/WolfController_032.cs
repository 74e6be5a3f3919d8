/*
 * Controls the wolf in this step: it sets Animator states and moves the wolf back along Z in
 * alternating steps. Init records the start position and scales the wolf in. Each MoveOut call
 * shifts the wolf further back, and BackOriPos returns it to the start and restarts the step
 * cycle.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    /// <summary>
    /// 小羊单元的狼控制器
    /// </summary>
    public class WolfController_032 : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }

        protected WolfController_032(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            Anim = BaseView.FindObject("汉字新字教学@狼_NOani_0", transform).GetComponent<Animator>();
        }

        private int _num = 0;
        /// <summary>
        /// MoveOut uses these Z offsets in turn, starting from index 0.
        /// </summary>
        public float[] outDis = new[]
        {
            0.3f,0.6f
        };
        private Transform _thisTrans;
        private Vector3 _oriPos;

        public void Init()
        {
            _thisTrans = transform;
            // The start position is cached here, so BackOriPos depends on Init having run first.
            _oriPos = _thisTrans.position;
            _thisTrans.DOScale(1.0f, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
        }

        public void PlayAnimState(string stateName)
        {
            Anim.ResetTrigger("Idle");
            Anim.SetTrigger(stateName);
        }

        public void MoveOut()
        {
            // Stops any running tween where it is, so the next target is measured from the wolf's
            // current position.
            _thisTrans.DOKill(false);
            
            // Example: starting at z = 5, the first call moves the wolf to 4.7 and the second to
            // 4.1, each over 0.1 s.
            _thisTrans.DOMoveZ(_thisTrans.position.z - outDis[_num], 0.1f).SetEase(Ease.Linear)
                .SetLink(_thisTrans.gameObject);
            
            // Alternates the index 0, 1, 0, 1, so the offsets go 0.3, 0.6, 0.3 and so on.
            _num = _num == 1 ? 0 : ++_num;
        }

        public void BackOriPos()
        {
            Anim.ResetTrigger("Cruel");
            // Restarts the named idle state from its first frame on layer 0 rather than waiting
            // for a transition, after clearing any pending Cruel trigger.
            Anim.Play("狼_汉字-关_待机动作",0,0);
            
            _thisTrans.DOKill(false);
            _thisTrans.position = _oriPos;
            _num = 0;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
