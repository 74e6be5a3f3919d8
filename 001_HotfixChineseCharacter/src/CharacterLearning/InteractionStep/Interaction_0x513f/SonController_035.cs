/*
 * Wraps the bathing character. Init reparents it under the object found by FindOutside, so
 * FindOutside must run first. After that, PlayAnimState fires Animator triggers and Hide shrinks
 * the character away.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    public class SonController_035 : BaseWidgetWithSObject
    {
        private Transform _thisTrans;

        #region Init

        public void Init()
        {
            _thisTrans = transform;
            _thisTrans.SetParent(ParentTrans);
        }

        #endregion

        /// <summary>
        /// The name must match a trigger parameter of the Animator found in InitFinder.
        /// </summary>
        public void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }

        /// <summary>
        /// Scales to zero in 0.15 s; the object stays active.
        /// </summary>
        public void Hide()
        {
            transform.DOScale(0, 0.15f).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public Transform ParentTrans { get;private set; }

        public Animator Anim { get;private set; }

        #region GenBindTemplate

        protected SonController_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim=BaseView.FindObject("汉字新字教学@儿子_NOani_0", transform).GetComponent<Animator>();
        }

        #endregion

        public void FindOutside(Transform outParent)
        {
            ParentTrans=BaseView.FindObject("儿_小游戏", outParent).transform;
        }
    }
}
