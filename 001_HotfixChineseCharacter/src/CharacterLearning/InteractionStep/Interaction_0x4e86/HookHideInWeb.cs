/*
 * Makes a spider web a hook hiding spot that is cleared on a single press. Init gives every web
 * renderer one shared material copy, so a single fade clears them all together. A press locks
 * interaction and runs ShowWebString. ShowWebString fades the web and plays smoke, drops the
 * spider string into place, highlights the hook with the shared show effect if it is still hidden,
 * then calls FindHook and marks the hook found. HookFlyToPoint and GuidePoint resolve to the same
 * "引导点" object.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInWeb : HookHideBase
    {
        public Renderer[] webRenderers;
        public Transform WebString { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject SmokeEffect { get; private set; }

        Material _webMat;

        protected HookHideInWeb(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WebString = BaseView.FindObject("新字教学-第32课场景-汉字了-蜘蛛", transform).transform;
            SmokeEffect = BaseView.FindObject("蜘蛛网消失", transform);
            Hook = BaseView.FindObject("新字教学-第32课场景-汉字了-蜘蛛/鱼钩 (1)", transform).transform;
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("引导点", transform).transform;
        }

        public override void Init(System.Action<HookHideBase> onDown, System.Action<HookHideBase, Transform> onGetHook)
        {
            base.Init(onDown, onGetHook);
            // webRenderers has to be filled before Init, because the copy is taken from its first
            // entry. Sharing one new material leaves each renderer's own material untouched while
            // one DOFade reaches all of them.
            _webMat = new Material(webRenderers[0].material);
            for (int i = 0; i < webRenderers.Length; i++)
            {
                webRenderers[i].material = _webMat;
            }
        }

        public override void FindOutside(Transform outParent)
        {
            ShowEffect = BaseView.FindObject("[找鱼钩]/展示特效", outParent);
        }

        public override void OnDown(UnityEngine.EventSystems.PointerEventData ed)
        {
            base.OnDown(ed);
            SetInteractable(false);
            ChineseCharacterUtility.StartCor(RefSObject, ShowWebString());
        }

        System.Collections.IEnumerator ShowWebString()
        {
            _webMat.DOFade(0, 0.3f).SetLink(gameObject);
            SmokeEffect.SetActive(true);
            yield return Coro.Wait(0.2f);
            WebString.gameObject.SetActive(true);
            // From() makes the string start 2 units above its place and drop into position over
            // 0.5 s with an OutBack overshoot.
            WebString.DOBlendableMoveBy(Vector3.up * 2f, 0.5f).From().SetEase(Ease.OutBack).SetLink(WebString.gameObject);
            yield return Coro.Wait(0.5f);
            // The highlight and sound are skipped once the hook is found, but the later steps
            // still run.
            if (isHookBeenFound == false)
            {
                ChineseCharacterUtility.ChangeLayer(Hook, 12);
                ShowEffect.SetActive(false);
                ShowEffect.transform.position = Hook.transform.position;
                ShowEffect.SetActive(true);
                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13108.ogg", false);
            }

            // FindHook runs about 1.7 s after the press: 0.2 + 0.5 + 1.
            yield return Coro.Wait(1f);
            SmokeEffect.SetActive(false);
            ShowEffect.SetActive(false);
            FindHook();
            isHookBeenFound = true;
        }
    }
}
