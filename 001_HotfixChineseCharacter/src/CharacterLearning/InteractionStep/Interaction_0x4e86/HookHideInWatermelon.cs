/*
 * Makes a pair of watermelons a hook hiding spot that is cut open press by press. Init pairs
 * animator 0 ("西瓜 (1)") and animator 1 ("西瓜") each with a hit effect taken from that object's
 * third child. Each press enables the next animator and its hit effect and plays a sound, and
 * presses after the second do nothing. The first press also starts ShowHook if the hook is not yet
 * found. ShowHook lifts the hook out, plays the shared show effect at it and then calls FindHook.
 * ShowEffect comes from FindOutside, so that must run before the first press.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInWatermelon : HookHideBase
    {
        public Animator[] anims;
        public GameObject[] hitEffects;
        public GameObject ShowEffect { get; private set; }

        int _currentIndex = 0;

        protected HookHideInWatermelon(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Hook = BaseView.FindObject("西瓜 (1)/新汉字-新字教学-汉字切-西瓜A/鱼钩 (1)", transform).transform;
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("西瓜 (1)/新汉字-新字教学-汉字切-西瓜A/鱼钩飞向点", transform).transform;
        }

        public override void Init(System.Action<HookHideBase> onDown, System.Action<HookHideBase, Transform> onGetHook)
        {
            base.Init(onDown, onGetHook);
            anims = new Animator[2];
            anims[0] = BaseView.FindObject("西瓜 (1)", transform).GetComponent<Animator>();
            anims[1] = BaseView.FindObject("西瓜", transform).GetComponent<Animator>();
            hitEffects = new GameObject[2];
            for (int i = 0; i < hitEffects.Length; i++)
            {
                // GetChild(2) needs at least three children under each animator's object.
                hitEffects[i] = anims[i].transform.GetChild(2).gameObject;
                hitEffects[i].SetActive(false);
            }
        }

        public override void FindOutside(Transform outParent)
        {
            // The show effect is looked up under the outer interaction root rather than this
            // spot's own transform.
            ShowEffect = BaseView.FindObject("[找鱼钩]/展示特效", outParent);
        }

        public override void OnDown(UnityEngine.EventSystems.PointerEventData ed)
        {
            base.OnDown(ed);
            if (_currentIndex < anims.Length)
            {
                anims[_currentIndex].enabled = true;
                hitEffects[_currentIndex].SetActive(true);
                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13102.ogg", false);
                // The hook is revealed only from the melon at index 0, the "西瓜 (1)" object that
                // contains it.
                if (_currentIndex == 0 && isHookBeenFound == false)
                {
                    ChineseCharacterUtility.StartCor(RefSObject, ShowHook());
                }

                _currentIndex++;
            }
        }

        System.Collections.IEnumerator ShowHook()
        {
            yield return Coro.Wait(0.3f);
            // Reparenting to this spot takes the hook out from under the "西瓜 (1)" hierarchy whose
            // animator was just enabled, before it is raised 0.65 units over 0.3 s.
            Hook.SetParent(transform);
            Hook.DOBlendableMoveBy(Vector3.up * 0.65f, 0.3f).SetLink(Hook.gameObject);
            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.ChangeLayer(Hook, 12);
            // The effect is switched off before being moved and switched on again, so it starts
            // anew at the hook's position even if it was still active.
            ShowEffect.SetActive(false);
            ShowEffect.transform.position = Hook.transform.position;
            ShowEffect.SetActive(true);
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13108.ogg", false);
            // FindHook runs about 1.6 s after the first press: 0.3 + 0.3 + 1.
            yield return Coro.Wait(1f);
            ShowEffect.SetActive(false);
            FindHook();
            isHookBeenFound = true;
        }
    }
}
