/*
 * Drives one character in the hat-passing chain. It finds the character's body and hat animators,
 * starts at zero scale, and scales in and out on request. It parents a caught hat to its HatPoint
 * and fires the same trigger on both animators. ThrowAndCatchHatControl reads its timing fields to
 * pace each hop.
 */
using System;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class ThrowCatchSprite : BaseWidgetWithSObject
    {
        public Transform Sprite { get; private set; }
        public Animator Anim{ get; private set; }
        public Animator HatAnim{ get; private set; }
        public Transform CatchHatPoint { get; private set; }
        public Transform HatPoint { get; private set; }
        public GameObject GetHatEffect { get; private set; }
        public ParticleSystem HatShapeEffect { get; private set; }
        /// <summary>
        /// The control reads throwDelay and playCatchDelay from each sprite, but catchDelay and
        /// holdDuration only from the sprite at index 1.
        /// </summary>
        public float throwDelay = 0.3f;
        public float catchDelay = 0.2f;
        public float playCatchDelay = 0.1f;
        public float holdDuration = 0.3f;
        public bool fixGetEffect = false;
        private Vector3 _oriGetEffectPos;
        private ParticleSystemRenderer _hatShapeRenderer;
        public Vector3 fixPos = new Vector3(0, 0, 0);
        public Mesh[] hatMashes;

        protected ThrowCatchSprite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sprite = transform;
            Anim = transform.GetChild(0).GetComponent<Animator>();
            // A name containing 寒露 puts the hat animator at child 2 of the model; otherwise it is
            // child 4. HatPoint, where a held hat is parented, is that animator's first child.
            if (transform.name.Contains("寒露"))
            {
                HatAnim = transform.GetChild(0).GetChild(2).GetComponent<Animator>();
            }
            else
            {
                HatAnim = transform.GetChild(0).GetChild(4).GetComponent<Animator>();
            }
            HatPoint = HatAnim.transform.GetChild(0);
        }

        protected override void Initialize()
        {
            // CatchHatPoint stays null for 寒露 sprites; the control reads it only on the sprites at
            // index 1 and 2.
            if (!gameObject.name.Contains("寒露"))
            {
                CatchHatPoint = transform.Find("帽子目标点");
            }
            base.Initialize();
            
            // Start sets the scale to zero, so the sprite stays hidden until Show is called.
            gameObject.HandleStartEvent(Start);
        }

        public void InitHatMesh(Mesh[] hatsMesh)
        {
            hatMashes = hatsMesh;
        }

        private void Start()
        {
            Sprite.localScale = Vector3.zero;
        }

        public void Show()
        {
            // SetLink ties the tween to the object so the tween is killed if the object is
            // destroyed.
            Sprite.DOScale(1, 0.3f).SetLink(Sprite.gameObject);
        }

        public void Hide()
        {
            Sprite.DOScale(0, 0.3f).SetLink(Sprite.gameObject);
        }

        public void SetHat(Transform hat,int index = 0)
        {
            
            hat.SetParent(HatPoint);
            hat.localPosition = Vector3.zero;
            hat.localEulerAngles = Vector3.zero;
            // Snaps the hat onto HatPoint at half size; the control sets the scale back to one
            // when it reparents the hat for the next flight.
            hat.localScale = Vector3.one * 0.5f;

            Audio.Sound.Play("z_0x672b.seg/audio/sound/sfxcgxzmo05501.ogg");
        }

        public void PlayPullOut()
        {
            // Each Play method sets the same trigger on both animators, so the body and the hat
            // animate together.
            Anim.SetTrigger("PullOut");
            HatAnim.SetTrigger("PullOut");
        }

        public void PlayThrow()
        {
            Anim.SetTrigger("Throw");
            HatAnim.SetTrigger("Throw");
        }

        public void PlayCatch()
        {
            Anim.SetTrigger("Catch");
            HatAnim.SetTrigger("Catch");
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
