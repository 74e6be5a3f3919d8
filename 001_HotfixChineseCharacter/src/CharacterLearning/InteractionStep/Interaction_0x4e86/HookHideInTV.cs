/*
 * Makes the TV a hook hiding spot whose screen switches on and off each time it is pressed. A 0.3
 * s DOTween drives the "_Transitions" float of the renderer's second material toward 1 (on) or 0
 * (off), and _isOn records which way it was last sent. Switching on while the hook is still hidden
 * locks interaction and runs PlayTV. PlayTV shows the hook and the TV effect, calls FindHook after
 * 1.1 s, marks the hook found and unlocks interaction. After that, presses only toggle the screen
 * and play sounds. FindOutside does nothing because the show effect sits under this TV's own
 * transform.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInTV : HookHideBase
    {
        public Renderer ScreenRenderer { get; private set; }
        public GameObject ShowEffect { get; private set; }

        private Material[] _mats;
        private bool _isOn;
        private Tween _turningTween;

        protected HookHideInTV(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ScreenRenderer = BaseView.FindObject("新字教学-第32课场景-汉字了-电视", transform).GetComponent<Renderer>();
            ShowEffect = BaseView.FindObject("电视打开", transform);
            Hook = BaseView.FindObject("鱼钩", transform).transform;
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("鱼钩飞向点", transform).transform;
        }

        public override void Init(System.Action<HookHideBase> onDown, System.Action<HookHideBase, Transform> onGetHook)
        {
            base.Init(onDown, onGetHook);
            // Renderer.materials hands back an array of copies, so the value is written to the
            // copy and the array is assigned back. Index 1 needs at least two materials on the
            // renderer. The screen starts fully off at 0.
            _mats = ScreenRenderer.materials;
            _mats[1].SetFloat("_Transitions", 0);
            ScreenRenderer.materials = _mats;
        }

        public override void FindOutside(Transform outParent)
        {
        }

        public override void OnDown(UnityEngine.EventSystems.PointerEventData ed)
        {
            base.OnDown(ed);
            if (_isOn)
            {
                // Killing the running tween keeps two tweens from writing the same float when the
                // TV is pressed again within 0.3 s.
                if (_turningTween != null)
                {
                    _turningTween.Kill();
                }

                // The getter reads the current value, so a reversal midway starts from where the
                // screen is. For example, at 0.6 it fades from 0.6 to 0 over 0.3 s.
                _turningTween = DOTween.To(() => _mats[1].GetFloat("_Transitions"), x => _mats[1].SetFloat("_Transitions", x), 0, 0.3f).SetLink(gameObject);
                _isOn = false;
                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13110.ogg", false);
            }
            else
            {
                if (_turningTween != null)
                {
                    _turningTween.Kill();
                }

                _turningTween = DOTween.To(() => _mats[1].GetFloat("_Transitions"), x => _mats[1].SetFloat("_Transitions", x), 1, 0.3f).SetLink(gameObject);
                _isOn = true;
                // Only the first switch-on before the hook is found reveals it. Interaction stays
                // off until PlayTV finishes, so the screen cannot be toggled during the reveal.
                if (isHookBeenFound == false)
                {
                    SetInteractable(false);
                    ChineseCharacterUtility.StartCor(RefSObject, PlayTV());
                }

                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13112.ogg", false);
            }
        }

        System.Collections.IEnumerator PlayTV()
        {
            // Timeline: hook and effect appear at 0.1 s, and the effect is hidden and FindHook
            // runs at 1.1 s.
            yield return Coro.Wait(0.1f);
            Hook.gameObject.SetActive(true);
            ShowEffect.SetActive(true);
            yield return Coro.Wait(1f);
            ShowEffect.SetActive(false);
            FindHook();
            isHookBeenFound = true;
            SetInteractable(true);
        }
    }
}
