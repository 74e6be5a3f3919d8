/*
 * Controls the rabbit: animation triggers, a scale-in show, and a timed jump that opens a hit
 * window on the head collider. InitJump wires the head's trigger to OnHitCarrot and stores the hit
 * and finish callbacks, and StartJump only runs while SetInteractable has allowed it. A jump
 * blocks further jumps, enables the collider for 0.4 s, waits 0.35 s more and then re-enables
 * jumping only if isInJumpInteraction is still true.
 */
using System;
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5154
{
    public class RabbitControl : BaseWidgetWithSObject
    {
        public BoxTriggerWidget boxTriggerWidget;
        private Collider _coll;
        /// <summary>
        /// Set by the carrot controller while a round is live; read at the end of each jump to
        /// decide whether jumping resumes and the finish callback fires.
        /// </summary>
        public bool isInJumpInteraction;
        private Action<Transform> _jumpHitCallback;
        private Action _jumpFinishCallback;
        /// <summary>
        /// Gate for StartJump; cleared when a jump begins, so a second touch during the jump does
        /// nothing.
        /// </summary>
        private bool _canJump;
        public Animator RabbitAnim { get; private set; }
        public Transform RabbitTransform { get; private set; }
        public Transform RayPoint { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }
        public Transform HeadTransform { get; private set; }
        public Transform NeckTransform { get; private set; }
        public Vector3 localRightPos = new Vector3(1.22f, 0.76f, -1.47f);
        private CoroutineID _jumpCor;

        /// <summary>
        /// Uses HeadTransform from InitFinder; the head's collider is kept so Jump can open and
        /// close the hit window.
        /// </summary>
        public void InitJump(Action<Transform> jumpHitCallback, Action jumpFinishCallback)
        {
            _jumpHitCallback = jumpHitCallback;
            _jumpFinishCallback = jumpFinishCallback;
            SetInteractable(false);
            boxTriggerWidget = this.AddWidget<BoxTriggerWidget>(HeadTransform);
            _coll = HeadTransform.GetComponent<Collider>();
            boxTriggerWidget.Init(OnHitCarrot);
        }
        public void Show()
        {
            // Scales to 1.8 over 0.5 s with an overshooting ease.
            transform.DOScale(1.8f, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }
        public void SetInteractable(bool isInteractable)
        {
            _canJump = isInteractable;
        }
        public void StartJump()
        {
            if (_canJump)
            {
                _jumpCor = RefSObject.StartCor(Jump());
            }
        }
        IEnumerator Jump()
        {
            SetInteractable(false);
            PlayJump();
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    Audio.Sound.Play("z_0x5154.seg/audio/sound/sfxcgxztu12001.ogg");
                    break;
                case 1:
                    Audio.Sound.Play("z_0x5154.seg/audio/sound/sfxcgxztu12002.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("z_0x5154.seg/audio/sound/sfxcgxztu12003.ogg");
                    break;
            }
            // Hits can only register while the collider is enabled, the first 0.4 s; input can
            // return only after 0.75 s in total.
            _coll.enabled = true;
            yield return Coro.Wait(0.4f);
            _coll.enabled = false;
            yield return Coro.Wait(0.35f);
            SetInteractable(isInJumpInteraction);
            if (isInJumpInteraction)
            {
                // Invoked without a null check, so InitJump must have supplied a finish callback.
                _jumpFinishCallback();
            }
        }

        /// <summary>
        /// Only colliders whose name contains the given text count; disabling the head collider
        /// after a hit closes the hit window early.
        /// </summary>
        void OnHitCarrot(Collider other)
        {
            if (other.name.Contains("萝卜"))
            {
                _jumpHitCallback?.Invoke(other.transform);
                _coll.enabled = false;
            }
        }

        public void Hide()
        {
            RabbitAnim.gameObject.SetActive(false);
        }

        public void PlayIdle()
        {
            RabbitAnim.SetTrigger("Idle");
        }

        /// <summary>
        /// The worry sound plays 2.5 s after the trigger through RefSObject.Invoke; OnDispose
        /// cancels it if it is still pending.
        /// </summary>
        public void PlayWorry()
        {
            RabbitAnim.SetTrigger("Worry");
            RefSObject.Invoke(2.5f, () =>
            {
                Audio.Sound.Play("z_0x5154.seg/audio/sound/sfxcgxztu12004.ogg");
            });
        }

        public void PlayJumpIdle()
        {
            RabbitAnim.SetTrigger("JumpIdle");
        }

        public void PlayJump()
        {
            RabbitAnim.SetTrigger("Jump");
        }

        public void PlayHappy()
        {
            RabbitAnim.SetTrigger("Happy");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_jumpCor is not null)
            {
                ChineseCharacterUtility.RemoveCor(_jumpCor);
            }
            RefSObject.CancelAllInvoke();
        }
#pragma warning disable format
        /// <summary>
        /// The head and its ray point are found beneath the neck bone by relative path.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            RabbitAnim = BaseView.FindObject("汉字新字教学@兔_NOani_0", transform).GetComponent<Animator>();
            RabbitTransform = transform;
            NeckTransform = BaseView.FindObject("汉字新字教学@兔_NOani_0/Spine1/Spine2/Spine3/ribcage/Neck1", transform).transform;
            HeadTransform = NeckTransform.Find("connectBone001/head");
            RayPoint = HeadTransform.Find("raypoint");
        }
#pragma warning restore format
        public void FindOutside(Transform outParent) { }
        protected RabbitControl(Transform transform) : base(transform) { }
    }
}
