/*
 * Swordfish variant. It finds two in-water effects under the model and also uses the out-of-water
 * effect that the duobao object holds. Its escape pulls the model to the catch position over 3.6
 * seconds while the line shortens over the same time. It then plays the escape animation, the
 * out-of-water effect and a rotation, returns the line end, plays the in-water effects and a
 * second sound, and nudges the model along world z. At the end the model is hidden.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfSwordFishWidget : UtCfFishBaseWidget
    {
        private GameObject _swordfishInWaterEffect;
        private GameObject _swordfishInWaterEffect1;

        protected UtCfSwordFishWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            fish.name = "剑鱼Fish";
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _swordfishInWaterEffect = FindObject("SwordfishInWaterEffect", fishModel);
            _swordfishInWaterEffect1 = FindObject("0016/0015/剑鱼_3/SwordfishInWaterEffect1", fishModel);
        }

        public override IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
            _swordfishInWaterEffect.SetActive(true);
            _swordfishInWaterEffect1.SetActive(true);
            // The shared out-of-water effect is enabled only if it is not already active.
            if (!duobao.swordfishOutWaterEffect.activeSelf)
            {
                duobao.swordfishOutWaterEffect.SetActive(true);
            }
            duobao.lineEnd.SetParent(fishModel);
            duobao.ShortLine(3.6f);
            fishModel.DOPath(new[] { fishModel.position, duobao.catchPos.position }, 3.6f, PathType.Linear, PathMode.Full3D).SetLookAt(0.01f).SetEase(Ease.Linear).SetLink(fishModel.gameObject);
            yield return Coro.Wait(3.6f);
            PlayEscapeAnimation();
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs101.ogg", false);
            
            App.Main.EffectManager.PlayHolders(duobao.swordfishOutWaterEffect.name, duobao.swordfishOutWaterEffect);
            fishModel.DORotate(new Vector3(0, 90, 90), 0.5f).SetEase(Ease.Linear).SetLink(fishModel.gameObject);

            yield return Coro.Wait(0.2f);
            duobao.LineEndToStart(0.2f);
            yield return Coro.Wait(0.8f);
            App.Main.EffectManager.PlayHolders(_swordfishInWaterEffect.name, _swordfishInWaterEffect);
            App.Main.EffectManager.PlayHolders(_swordfishInWaterEffect1.name, _swordfishInWaterEffect1);
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs101_2.ogg", false);
            // Relative move of 0.5 along negative world z, applied after the in-water effects
            // start.
            fishModel.DOMoveZ(-0.5f, 0.2f).SetRelative(true).SetEase(Ease.Linear).SetLink(fishModel.gameObject).SetEase(Ease.Linear);
            yield return Coro.Wait(1.3f);
            fishModel.localScale = Vector3.zero;
            App.Main.EffectManager.HideHolders(_swordfishInWaterEffect.name, _swordfishInWaterEffect);
            
            // The second in-water effect is hidden later, by a 0.7 timeout on the current scene's
            // timer, so that it outlasts the model that was just scaled to zero.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene.Time, () =>
            {
                App.Main.EffectManager.HideHolders(_swordfishInWaterEffect1.name, _swordfishInWaterEffect1);
            }, 0.7f, true);
            
        }
    }
}
