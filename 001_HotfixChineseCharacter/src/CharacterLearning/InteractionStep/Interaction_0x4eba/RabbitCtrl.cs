/*
 * Drives a rabbit that pops out and runs away. Init caches the animator and the run clip length,
 * keeps the hide callback and deactivates the object, so it must run before PlayRunOut. PlayRunOut
 * starts a coroutine, bound to RefSObject, that shows, turns and tweens the rabbit toward
 * runAwayPos while a looping sound is paused and played again at each wait. The move tween's
 * completion stops the sound, fires both callbacks, resets the rabbit to hidden and zero-scaled,
 * and removes the coroutine. OnDispose removes the same coroutine and stops the sound by its path.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using static XPI.Aud;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Sys;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eba
{
    public class RabbitCtrl : BaseWidgetWithSObject
    {
        private Animator _animator;

        /// <summary>
        /// Invoked on every finished run, after the caller's per-run callback.
        /// </summary>
        private Action _addKakurenboRabbit;

        /// <summary>
        /// Length of the run clip, used as the wait between the sound's pause-and-play steps.
        /// </summary>
        private float _runAnimationTime;

        /// <summary>
        /// Handle shared by the move completion and OnDispose so either can remove the coroutine;
        /// each PlayRunOut call overwrites it.
        /// </summary>
        private CoroutineID _runCor;

        protected RabbitCtrl(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="addKakurenboRabbit">增加兔子躲藏数量回调</param>
        public void Init(Action addKakurenboRabbit)
        {
            _animator = gameObject.GetComponent<Animator>();
            _addKakurenboRabbit = addKakurenboRabbit;
            _runAnimationTime = ChineseCharacterUtility.GetAnimatorLength(_animator, "兔子_汉字-人_跑步");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 出窝逃走
        /// </summary>
        /// <param name="callback">定位回调</param>
        /// <param name="runAwayPos">移动位置</param>
        public void PlayRunOut(Action callback, Vector3 runAwayPos)
        {
            _runCor = ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, PlayRunOutCor(callback, runAwayPos));
        }

        /// <summary>
        /// 出窝逃走协程
        /// </summary>
        /// <param name="callback">定位回调</param>
        /// <param name="runAwayPos">移动位置</param>
        private System.Collections.IEnumerator PlayRunOutCor(Action callback, Vector3 runAwayPos)
        {
            // One wait object is yielded five times below, with the sound paused and played again
            // between yields.
            var wait = Coro.Wait(_runAnimationTime);
            var auido = Sound.Play("z_0x4eba.seg/audio/sound/sfxcgxzren00116.ogg", true);
            gameObject.SetActive(true);
            // Grows from the zero scale left by a previous run's reset up to one, with overshoot.
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject);
            _animator.SetTrigger("Run");
            // Faces +90° yaw when the target lies at positive x, otherwise -90°.
            if (runAwayPos.x > 0)
            {
                transform.localEulerAngles = new Vector3(0, 90, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, -90, 0);
            }

            // The 0.3 s delay lets the 0.2 s scale-in finish before the linear 2 s move starts.
            transform.DOMove(runAwayPos, 2f).SetEase(Ease.Linear).SetDelay(0.3f).OnComplete(() =>
            {
                if (auido != null)
                {
                    auido.Stop();
                }

                callback?.Invoke();
                gameObject.SetActive(false);
                // Scale and rotation are zeroed so the next PlayRunOut starts from the same pose.
                transform.localScale = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                _animator.Play("不动");
                _addKakurenboRabbit?.Invoke();
                // Removes the coroutine even if its sound steps have not all run.
                ChineseCharacterUtility.RemoveCor(_runCor);
            }).SetLink(gameObject);
            yield return wait;
            auido.Pause();
            auido.Play();
            yield return wait;
            auido.Pause();
            auido.Play();
            yield return wait;
            auido.Pause();
            auido.Play();
            yield return wait;
            auido.Pause();
            auido.Play();
            yield return wait;
            auido.Stop();
        }

        protected override void OnDispose()
        {
            // The coroutine is removed first so none of its remaining steps touch the sound after
            // disposal.
            ILRSTunnel.CurrentScene.Coroutine.Remove(_runCor);
            // The sound handle is local to the coroutine, so it is looked up again by its path.
            var auido = Sound.GetInfo("z_0x4eba.seg/audio/sound/sfxcgxzren00116.ogg");
            if (auido != null)
            {
                auido.Stop();
            }
            base.OnDispose();
        }
    }
}
