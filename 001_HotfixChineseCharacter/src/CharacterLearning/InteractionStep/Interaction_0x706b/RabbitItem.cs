/*
 * Pooled rabbit that sleeps in a bush, hops out and runs off screen. SetPos places it and sets its
 * facing. JumpOut hops it toward -z, and Run or UpAndOut sends it 6.5 units along x. Tweens use
 * SetLink on the rabbit object, and ResetItem parks it 100 units below its parent when it is
 * recycled.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class RabbitItem : ItemInPoolBaseWidget
    {
        public Transform Rabbit { get; private set; }
        public Animator Anim { get; private set; }

        /// <summary>
        /// Direction from the bush's flag; its sign sets both facing and run direction. dir 1 gives
        /// x-scale -1 and a move of +6.5 on x; dir -1 gives x-scale 1 and a move of -6.5.
        /// </summary>
        private int _dir;

        protected RabbitItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Rabbit = transform;
            Anim = BaseView.FindObject("汉字新字教学@兔_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Rabbit.localPosition = Vector3.up * -100;
        }

        public void SetPos(Vector3 pos, int dir)
        {
            Rabbit.position = pos;
            _dir = dir;
            // A negative x-scale mirrors the sprite so the rabbit faces the way it will run.
            Rabbit.localScale = new Vector3(-dir, 1f, 1f);
            Anim.SetTrigger("Sleep");
        }

        public void UpAndOut(System.Action<RabbitItem> callback)
        {
            ChineseCharacterUtility.StartCor(RefSObject, UpAndRunOut(callback));
        }

        /// <summary>
        /// Plays Up, waits 0.7 s, then runs as Run does but without the run sound.
        /// </summary>
        IEnumerator UpAndRunOut(System.Action<RabbitItem> callback)
        {
            Anim.SetTrigger("Up");
            yield return Coro.Wait(0.7f);
            Anim.SetTrigger("Run");
            // Scaling to 1.25 keeps the sign of the x-scale, so the rabbit stays mirrored the same
            // way.
            Rabbit.DOScale(new Vector3(-_dir * 1.25f, 1.25f, 1.25f), 0.2f).SetEase(Ease.Linear).SetLink(Rabbit.gameObject);
            Rabbit.DOBlendableMoveBy(Vector3.right * 6.5f * _dir, 1.2f).SetEase(Ease.Linear).SetDelay(0.2f).SetLink(Rabbit.gameObject).OnComplete(() => callback?.Invoke(this));
        }
        
        public void JumpOut(System.Action<RabbitItem> callback = null)
        {
            var paths = new Vector3[3];
			paths[0] =Rabbit.position;
			// The hop ends 0.7 units toward -z and 0.2 right, peaking about one unit above the
			// midpoint.
			paths[2] =Rabbit.position + Vector3.forward * -0.7f + Vector3.right * 0.2f;
			paths[1] =(paths[2] - paths[0]) * 0.5f + Vector3.up + paths[0];
            Anim.SetTrigger("Up");
			Rabbit.DOPath(paths, 0.5f, PathType.CatmullRom).OnComplete(() => callback?.Invoke(this)).SetLink(Rabbit.gameObject);
			Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04604.ogg", false);
        }
        
        public void Run(System.Action<RabbitItem> callback = null)
        {
            Anim.SetTrigger("Run");
            Rabbit.DOScale(new Vector3(-_dir * 1.25f, 1.25f, 1.25f), 0.2f).SetEase(Ease.Linear).SetLink(Rabbit.gameObject);
            // DOBlendableMoveBy moves relative to the current position, and the 0.2 s delay lets
            // the scale-up finish first; the callback runs when the move ends.
            Rabbit.DOBlendableMoveBy(Vector3.right * 6.5f * _dir, 1.2f).SetEase(Ease.Linear).SetDelay(0.2f).SetLink(Rabbit.gameObject).OnComplete(() => callback?.Invoke(this));
            Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04605.ogg", false);
        }
    }
}
