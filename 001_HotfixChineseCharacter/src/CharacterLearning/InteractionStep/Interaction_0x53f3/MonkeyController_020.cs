/*
 * Animates the monkey by setting Animator triggers (Jump, IdleSwing, IdleMoving, Falling, Drowing)
 * and the Over bool, so the controller asset decides which transitions follow. Init caches the
 * transform, scales it to one and starts the idle state. Its callback fires only when that scale
 * tween ends. PlayDrowing also starts a timed coroutine on RefSObject that shows and hides the
 * splash effects.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    /// <summary>
    /// 猴子从出场到落水
    /// </summary>
    public class MonkeyController_020 : BaseWidgetWithSObject
    {
        #region UI 控件字段
        public GameObject SprayEffect { get; private set; }
        public GameObject StruggleEffect { get; private set; }
        public Animator Anim { get; private set; }
        #endregion

        #region ctor
        /// <param name="transform"></param>
        protected MonkeyController_020(Transform transform) : base(transform) { }
        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
            SprayEffect = BaseView.FindObject("猴落水特效", transform);
            StruggleEffect = BaseView.FindObject("猴子挣扎水花", transform);
            Anim = BaseView.FindObject("汉字新字教学@新猴子_NOani_0", transform).GetComponent<Animator>();
        }
        private Transform _thisTrans;

        public void Init(Action callBack)
        {
            _thisTrans = transform;
            SetScale(Vector3.one, callBack);
            Anim.Play("猴子_汉字-右_待机", 0, 0);
        }
        /// <summary>
        /// InOutBack overshoots the target scale before it settles, over 0.5 s.
        /// </summary>
        public void SetScale(Vector3 scale,Action callBack)
        {
            _thisTrans.DOScale(scale, 0.5f).SetEase(Ease.InOutBack).SetLink(_thisTrans.gameObject).OnComplete(()=> { callBack?.Invoke(); });
        }
        public void PlayJump()
        {
            Anim.SetTrigger("Jump");
        }
        public void PlayIdleSwing()
        {
            Anim.SetTrigger("IdleSwing");
        }
        public void PlayIdleMoving()
        {
            Anim.SetTrigger("IdleMoving");
        }
        public void PlayFalling()
        {
            Anim.SetTrigger("Falling");
        }
        public void PlayDrowing()
        {
            Anim.SetTrigger("Drowing");
            ChineseCharacterUtility.StartCor(RefSObject, WaitToDestroySprayEffect());
        }
        public void PlayOver()
        {
            // The bool stays true, because nothing in this class clears it.
            Anim.SetBool("Over", true);
        }
        /// <summary>
        /// Timeline: the spray shows for 0.7 s, then comes a 0.3 s gap, then the struggle splash
        /// shows for 1.4 s. The splash is switched off and on in the same frame, so its objects are
        /// enabled anew, and it shows for 0.5 s more, 2.9 s in all.
        /// </summary>
        private IEnumerator WaitToDestroySprayEffect()
        {
            SprayEffect.SetActive(true);
            yield return Coro.Wait(0.7f);
            SprayEffect.SetActive(false);
            yield return Coro.Wait(0.3f);
            StruggleEffect.SetActive(true);
            yield return Coro.Wait(1.4f);
            StruggleEffect.SetActive(false);
            StruggleEffect.SetActive(true);
            yield return Coro.Wait(0.5f);
            StruggleEffect.SetActive(false);
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
