/*
 * Drives the dragon character by tweening its transform, firing animator triggers and launching
 * water balls taken from a pooled widget. InitFinder resolves the dragon transform and its
 * Animator child, and Initialize adds the pool widget. FindOutside must be called with the outer
 * parent before any release, because the plane it finds is handed to every ball. ReleaseWaterBall
 * starts a coroutine on the shared scripted object that fires the release, waits 1.8 seconds, then
 * passes the most recently spawned ball to the callback.
 */
using System;
using System.Collections;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.R;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f99
{
    public class DragonControl : BaseWidgetWithSObject
    {
        public Transform Dragon { get;private set; }
        public Animator Anim { get; private set; }
        /// <summary>
        /// Built in Initialize from the child named "水球池"; each release takes one WaterBallControl
        /// from it.
        /// </summary>
        public ItemPoolWidget waterBallPool;

        /// <summary>
        /// Set only by FindOutside and copied into every released ball as its planePoint, so it
        /// stays null if FindOutside was skipped.
        /// </summary>
        public Transform plane;




        protected override void Initialize()
        {
            base.Initialize();
            waterBallPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("水球池", transform).transform);
        }

        protected DragonControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Dragon = transform;
            Anim = BaseView.FindObject("龙_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            plane = BaseView.FindObject("Plane", outParent).transform;
        }

        /// <summary>
        /// Position and rotation tweens run in parallel over the same d seconds, both linked to the
        /// dragon's GameObject so they die with it.
        /// </summary>
        public void MoveToPoint(Transform point,float d)
        {
            Dragon.DOMove(point.position, d).SetLink(Dragon.gameObject);
            Dragon.DORotate(point.eulerAngles,d).SetLink(Dragon.gameObject);

        }

        /// <summary>
        /// Only the local rotation returns to zero, over 0.3 seconds; the position reached by
        /// MoveToPoint is kept.
        /// </summary>
        public void TurOriginal()
        {
            Dragon.DOLocalRotate(new Vector3(0,0,0), 0.3f).SetLink(Dragon.gameObject);
        }

        public void ReleaseWaterBall(Action<WaterBallControl> callback)
        {
            ChineseCharacterUtility.StartCor(RefSObject, Release(callback));


        }
        /// <summary>
        /// Written by PlayReleaseWaterball and read by Release after its wait, so the callback gets
        /// whichever ball was spawned last.
        /// </summary>
        private WaterBallControl _waterBall;
        private IEnumerator Release(Action<WaterBallControl> callback)
        {
            PlayReleaseWaterball();
            // The callback fires on this fixed delay, not when the ball's own release animation
            // ends.
            yield return Coro.Wait(1.8f);

            callback?.Invoke(_waterBall);
        }


        public void Show()
        {
            // From() animates the scale from 0 up to the current scale over 0.5 seconds, with an
            // OutBack overshoot.
            Dragon.DOScale(0, 0.5f).SetEase(Ease.OutBack).From().SetLink(Dragon.gameObject);
            Anim.gameObject.SetActive(true);
        }

        public void Hide()
        {
            Anim.gameObject.SetActive(false);
        }


        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }


        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayReleaseWaterball()
        {
            Anim.SetTrigger("Release");
            Audio.Sound.Play("z_0x9f99.seg/audio/sound/sfxcgxzlong02801.ogg");
            _waterBall = waterBallPool.GetItemByType<WaterBallControl>();
            _waterBall.planePoint = plane;
            // The ball starts at the Animator object's position rather than the dragon root, then
            // PlayRelease runs on it.
            _waterBall.WaterBallTrans.position = Anim.transform.position;
            _waterBall.PlayRelease();
        }

       
    }
}
