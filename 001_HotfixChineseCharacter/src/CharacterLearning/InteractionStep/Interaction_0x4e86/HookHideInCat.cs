/*
 * Runs a hiding spot where tapping wakes a cat, and the first tap makes the hook pop out. OnDown
 * locks input and runs PlayCatWakeUp, which plays the cat trigger and a startle effect. On the
 * first tap it then reveals the hook and calls FindHook; otherwise it only waits. Input stays
 * locked about as long either way: 0.2+0.3+0.3+1+4 = 5.8 s with the reveal, 0.2+5.3 = 5.5 s
 * without.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInCat : HookHideBase
    {
        public Animator CatAnim { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject ShokeEffect { get; private set; }


        protected HookHideInCat(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CatAnim = BaseView.FindObject("汉字新字教学@小猫_汉字-了_NOani_0", transform).GetComponent<Animator>();
            ShokeEffect = BaseView.FindObject("汉字新字教学@小猫_汉字-了_NOani_0/猫咪惊吓", transform);
            Hook = BaseView.FindObject("鱼钩 (2)", transform).transform;
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("鱼飞向点", transform).transform;
        }

        public override void FindOutside(Transform outParent)
        {
            ShowEffect = BaseView.FindObject("[找鱼钩]/展示特效", outParent);
        }

        public override void OnDown(PointerEventData ed)
        {
            base.OnDown(ed);
            SetInteractable(false); //禁用交互物件 直到 播放动画结束
            ChineseCharacterUtility.StartCor(RefSObject, PlayCatWakeUp());
        }

        private System.Collections.IEnumerator PlayCatWakeUp()
        {
            CatAnim.SetTrigger("Play");
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13109.ogg");
            yield return Coro.Wait(0.2f);
            // Off then on restarts the startle effect on repeated taps.
            ShokeEffect.SetActive(false);
            ShokeEffect.SetActive(true);
            ShokeEffect.GetComponent<App.Main.EffectHolder>().Show();
            if (!isHookBeenFound)
            {
                yield return Coro.Wait(0.3f);
                // The hook is shown and moved to layer 12, then rises 1.8 units locally and turns
                // to y 180 over 0.3 s.
                Hook.gameObject.SetActive(true);
                ChineseCharacterUtility.ChangeLayer(Hook, 12);
                Hook.DOBlendableLocalMoveBy(Vector3.up * 1.8f, 0.3f)
                    .SetLink(Hook.gameObject);
                Hook.DORotate(new Vector3(0, 180, 0), 0.3f)
                    .SetLink(Hook.gameObject);
                yield return Coro.Wait(0.3f);
                ShowEffect.SetActive(false);
                ShowEffect.transform.position = Hook.transform.position;
                ShowEffect.SetActive(true);
                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13108.ogg");
                yield return Coro.Wait(1f);
                ShowEffect.SetActive(false);
                FindHook();
                isHookBeenFound = true;
                // Input returns 4 s after the hook is handed over.
                yield return Coro.Wait(4f);
                SetInteractable(true);
            }
            else
            {
                yield return Coro.Wait(5.3f);
                SetInteractable(true);
            }
        }

        public override void StopAnimation()
        {
            base.StopAnimation();
            // Speed 0 freezes the cat in its current pose.
            CatAnim.speed = 0;
        }
    }
}
