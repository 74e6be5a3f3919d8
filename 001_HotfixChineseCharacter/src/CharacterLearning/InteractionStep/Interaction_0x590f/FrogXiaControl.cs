/*
 * Drives the frog in the lotus-leaf jumping game. It finds the frog's animator and effects, grows
 * the frog in with a scale tween, and plays jumps as coroutines. During a jump, Jump sets isOnAir
 * and Update keeps tweening the frog toward _jumpPoint. On landing, Jump reparents the frog onto
 * that point and invokes the caller's callback. PlayJump must set _jumpPoint before the coroutine
 * starts, because Update reads it. CharacterEffect must already be assigned, by FindOutside or
 * InitCharacter, before a jump lands, because Jump dereferences it without a check.
 */
using System;
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x590f
{
    public class FrogXiaControl:BaseWidgetWithSObject
    {
        public Transform  Frog { get; private set; }
        public Animator   Anim { get; private set; }
        public GameObject DisapearEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject DownEffect { get; private set; }
        public GameObject HappyEffect { get; private set; }

        /// <summary>
        /// Maximum distance along z alone that CheckJumpable accepts. With the frog at z = 0, a
        /// target at z = 1.2 passes and one at z = 2 fails.
        /// </summary>
        public float missDis = 1.5f; // 跳跃的检测距离 
        /// <summary>
        /// Length of the vertical hop, split into half up and half down by a two-loop yoyo. Jump's
        /// landing step runs jumpDuration after the trigger, which is 0.6 s with the default.
        /// </summary>
        public float jumpDuration = 0.6f;
        public UpdateShadowWidget shadow;
        /// <summary>
        /// True from the start of Jump until 0.2 s after landing. isOnAir covers only the airborne
        /// part and is the only flag Update reads.
        /// </summary>
        public bool isJumping; // 是否正在跳跃
        public bool isOnAir;// 是否已经离地
        /// <summary>
        /// Target of the current jump. Update reads it every frame while airborne, and Jump
        /// reparents the frog under it on landing.
        /// </summary>
        private Transform _jumpPoint; 
        protected FrogXiaControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            Frog    = transform;
            // The animator sits on a child model, so Hide can switch off the model while the root
            // and its shadow stay.
            Anim    = BaseView.FindObject("汉字新字教学@青蛙_汉字-夏_NOani_0", transform).GetComponent<Animator>();
            DisapearEffect = BaseView.FindObject("牛消失特效 (4)", transform);
            
        }
        

        /// <summary>
        /// Looks up the effect objects under a parent outside the frog's own hierarchy, so they
        /// cannot be found in InitFinder.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("[跳荷叶]/字特效", outParent);
            DownEffect      = BaseView.FindObject("[跳荷叶]/落地烟雾", outParent);
        }
        
        
        protected override void Initialize()
        {
            base.Initialize();
            // Starts at zero scale so Show can tween the frog in from nothing.
            Frog.localScale = Vector3.zero;
            shadow                    = AddWidget<UpdateShadowWidget>(transform.Find("影子"));
            shadow.target             = transform.Find("汉字新字教学@青蛙_汉字-夏_NOani_0/pelvis");
            gameObject.HandleUpdateEvent(Update);
        }
        

        public void InitCharacter(string character)
        {
            LoadCharacterEffect(character);
        }

        /// <summary>
        /// async void, so InitCharacter returns before the prefab arrives. CharacterEffect is
        /// reassigned here from the parent's child even if the load fails or returns null. Only a
        /// successful load gets an effect instance.
        /// </summary>
        async void LoadCharacterEffect(string character)
        {
            CharacterEffect = transform.parent.Find("字特效").gameObject;
            var ccEff       = await Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (ccEff != null && ccEff.Result != null)
            {
                var eff    = UnityEngine.Object.Instantiate(ccEff.Result, CharacterEffect.transform);
                ChineseCharacterUtility.ChangeLayer(eff.transform, 12);
                var effComps =AddWidget<CharacterEffectWidget>(eff.transform);
                effComps.GetCharacterEffect(character, CharacterEffectType.少位移字);
                effComps.SetFaceColor(ColorType.粉色);
                effComps.SetOutLineColor(Color.white);
                // Stays hidden until Jump reactivates it at the landing position.
                CharacterEffect.SetActive(false);
            }
        }
        
        
        public void Show()
        {
            // The shadow starts following only after the 0.3 s scale-in finishes, and only if the
            // frog is still active then.
            Frog.DOScale(1f, 0.3f).SetLink(Frog.gameObject).OnComplete(delegate
                                                        {
                                                            if (this.gameObject.activeSelf)
                                                            {
                                                                shadow.StartFollow();
                                                            }
                                                        });
        }

        public bool CheckJumpable( Vector3 pos)
        {
            return Mathf.Abs(pos.z - Frog.position.z) <= missDis;
        }
        /// <summary>
        /// Targets the leaf's BoyPoint. The leaf itself is passed on so it can bob when the frog
        /// lands.
        /// </summary>
        public void PlayJump(LotusLeaf ll,Action callback)
        {
            _jumpPoint = ll.BoyPoint;
            ChineseCharacterUtility.StartCor(RefSObject, Jump(ll, callback));
        }
        IEnumerator Jump(LotusLeaf ll, Action callback,bool isFinal =false)
        {
            Audio.Sound.Play("z_0x590f.seg/audio/sound/sfxcgxzxia12201.ogg");
            isJumping = true;
            Anim.SetTrigger("Jump");
            // Take-off delay. The frog counts as airborne, and Update starts moving it, only after
            // this.
            yield return Coro.Wait(0.2f);
            isOnAir = true;
            Anim.transform.DOBlendableLocalMoveBy(Vector3.up * 0.5f, jumpDuration * 0.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo).SetLink(Anim.gameObject); 
            // Landing comes 0.4 s after take-off with the defaults. The 0.6 s hop tween still has
            // 0.2 s left then.
            yield return Coro.Wait(jumpDuration - 0.2f);
            if (ll != null)
            {
                ll.UpAndDown();
            }
            Audio.Sound.Play("z_0x590f.seg/audio/sound/sfxcgxzxia12202.ogg");
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Switched off and on again around the move so the effect restarts at its new spot. It
            // goes 1.1 above the frog, or 0.3 below when isFinal is set.
            CharacterEffect.SetActive(false);
            if (isFinal)
            {
                CharacterEffect.transform.position = Frog.position + Vector3.up * -0.3f;
            }
            else
            {
                CharacterEffect.transform.position = Frog.position + Vector3.up * 1.1f;
            }
            CharacterEffect.SetActive(true);
            isOnAir                            = false;
            yield return Coro.Wait(0.2f);
            isJumping                          = false;

            // Stops the DOMove tweens that Update has been stacking, without completing them.
            // Reparenting with a zero local position then snaps the frog exactly onto the point.
            Frog.DOKill(complete: false);
            Frog.SetParent(_jumpPoint);
            Frog.localPosition                  = Vector3.zero;
            callback?.Invoke();
        }

        /// <summary>
        /// Same jump with a bare transform as target. No leaf bobs on landing.
        /// </summary>
        public void PlayJump(Transform p, Action callback)
        {
            _jumpPoint = p;
            ChineseCharacterUtility.StartCor(RefSObject, Jump(null, callback));
        }
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayHappy()
        {
            Anim.SetTrigger("Happy");
        }

        public void HideHappyEffect()
        {
        }
        


        /// <summary>
        /// Hides only the animated model and shows the disappear effect. The root object stays
        /// active.
        /// </summary>
        public void Hide()
        {
            Anim.gameObject.SetActive(false);
            DisapearEffect.SetActive(true);
        }

        /// <summary>
        /// Each frame while airborne starts a fresh linear DOMove toward the jump point's current
        /// position, lasting jumpDuration - 0.3 (0.3 s with the default). Moving targets are
        /// therefore tracked until landing.
        /// </summary>
        private void Update()
        {
            if (isOnAir)
            {
                Frog.DOMove(_jumpPoint.position, jumpDuration - 0.3f).SetEase(Ease.Linear).SetLink(Frog.gameObject);
            }
        }
        
        

    }
}
