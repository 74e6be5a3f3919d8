/*
 * Runs a hiding spot where tapping a bucket makes a fish leap out and fall back in, dropping the
 * hook on the first tap. OnDown locks input and starts PlayFishJump. PlayFishJump shows the fish,
 * replays a splash and raises the fish by fishJumpHeight. While the hook is still hidden, it
 * detaches the hook, tweens it up, plays the show effect on it and calls FindHook. Every tap ends
 * with the fish falling back by the same height and being hidden before input returns.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInBucket : HookHideBase
    {
        /// <summary>
        /// Rise height in world units. The fall subtracts the same value, so the fish ends where it
        /// started: up 2.2 in 0.4 s, then down 2.2 in 0.28 s.
        /// </summary>
        public float fishJumpHeight = 2.2f;
        private Transform _fishTrans;
        public Transform Bucked { get; private set; }
        public GameObject Fish { get; private set; }
        public Animator FishAnim { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject OutEffect { get; private set; }

        protected HookHideInBucket(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bucked = BaseView.FindObject("新汉字-新字教学-第32课道具-水桶", transform).transform;
            Fish = BaseView.FindObject("新汉字-新字教学-第32课道具-水桶/汉字新字教学@鱼_NOani_0", transform);
            FishAnim = BaseView.FindObject("新汉字-新字教学-第32课道具-水桶/汉字新字教学@鱼_NOani_0", transform).GetComponent<Animator>();
            OutEffect = BaseView.FindObject("新汉字-新字教学-第32课道具-水桶/水花效果", transform);
            Hook = BaseView.FindObject("新汉字-新字教学-第32课道具-水桶/汉字新字教学@鱼_NOani_0/鱼_1/鱼_2/鱼_3/鱼_4/鱼_20/鱼_21/鱼钩 (2)",
                transform).transform;
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("鱼钩飞向点", transform).transform;
        }

        public override void Init(Action<HookHideBase> onDown, Action<HookHideBase, Transform> onGetHook)
        {
            base.Init(onDown, onGetHook);
            // Cached for the jump and fall tweens.
            _fishTrans = Fish.transform;
        }

        public override void FindOutside(Transform outParent)
        {
            // The show effect sits outside this transform, so it is looked up under outParent.
            ShowEffect = BaseView.FindObject("[找鱼钩]/展示特效", outParent);
        }

        public override void OnDown(PointerEventData ed)
        {
            base.OnDown(ed);
            SetInteractable(false); //禁用交互物件 直到 播放动画结束
            // Every tap replays the jump; only the first one also releases the hook.
            ChineseCharacterUtility.StartCor(RefSObject, PlayFishJump());
        }

        private System.Collections.IEnumerator PlayFishJump()
        {
            Fish.SetActive(true);
            yield return Coro.Wait(0.2f);
            // Switching off before on restarts the splash even if it is still active from an
            // earlier tap; the same is done at the landing.
            OutEffect.SetActive(false);
            OutEffect.SetActive(true);
            OutEffect.GetComponent<App.Main.EffectHolder>().Show();
            _fishTrans.DOBlendableMoveBy(Vector3.up * fishJumpHeight, 0.4f)
                .SetEase(Ease.OutSine)
                .SetLink(_fishTrans.gameObject);
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13114.ogg");
            yield return Coro.Wait(0.3f);
            if (!isHookBeenFound)
            {
                // Reparenting takes the hook off the fish, so it is not hidden with the fish at
                // the end.
                Hook.SetParent(transform);
                // Over 0.3 s, matching the wait below, the hook rises 1 unit locally, turns to y
                // 180 and scales to 1.
                Hook.DOBlendableLocalMoveBy(Vector3.up * 1f, 0.3f)
                    .SetLink(Hook.gameObject);
                Hook.DORotate(new Vector3(0, 180, 0), 0.3f)
                    .SetLink(Hook.gameObject);
                Hook.DOScale(1f, 0.3f)
                    .SetLink(Hook.gameObject);
                yield return Coro.Wait(0.3f);
                // The hook is moved to layer 12 before the show effect is placed on it.
                ChineseCharacterUtility.ChangeLayer(Hook, 12);
                ShowEffect.SetActive(false);
                ShowEffect.transform.position = Hook.transform.position;
                ShowEffect.SetActive(true);
                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13108.ogg");
                yield return Coro.Wait(1f);
                FindHook();
                isHookBeenFound = true;
                ShowEffect.SetActive(false);
            }

            // On later taps this follows the rise directly: Fall, then FallStraight 0.1 s later,
            // then a 0.28 s linear drop.
            FishAnim.SetTrigger("Fall");

            yield return Coro.Wait(0.1f);
            FishAnim.SetTrigger("FallStraight");
            _fishTrans.DOBlendableMoveBy(Vector3.up * -fishJumpHeight, 0.28f)
                .SetEase(Ease.Linear)
                .SetLink(_fishTrans.gameObject);

            yield return Coro.Wait(0.28f);
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13113.ogg");

            OutEffect.SetActive(false);
            OutEffect.SetActive(true);
            // Hiding the fish leaves the bucket as it was before the tap.
            Fish.SetActive(false);
            SetInteractable(true);
        }
    }
}
