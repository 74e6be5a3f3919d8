/*
 * Globe fish variant. It renames the detached fish object and finds a spray effect under the
 * model. Its escape shortens the line while the model travels in a straight line to the catch
 * position over 2.6 seconds. The model is then detached, rotated and given its escape animation
 * and sound while the line end returns. Finally the model is scaled to zero and the effect is
 * hidden.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfGlobeFishWidget : UtCfFishBaseWidget
    {
        private GameObject _sprayEffect;

        protected UtCfGlobeFishWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            fish.name = "河豚Fish";
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            _sprayEffect = FindObject("通用水花效果01", fishModel);
        }
        
        public override IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
            _sprayEffect.SetActive(true); 
            // Parenting the line end to the model makes the line follow the model along its path.
            duobao.lineEnd.SetParent(fishModel);
            duobao.ShortLine(2.6f);
            fishModel.DOPath(new[] { fishModel.position, duobao.catchPos.position }, 2.6f, PathType.Linear, PathMode.Full3D).SetLookAt(0.01f).SetEase(Ease.Linear).SetLink(fishModel.gameObject);
            yield return Coro.Wait(3.6f);
            fishModel.SetParent(null);
            // The model is detached first, so this rotation and the later scaling are not affected
            // by the fish transform.
            fishModel.DORotate(new Vector3(0, 90, 90), 0.2f).SetLink(fishModel.gameObject);
            PlayEscapeAnimation();
            
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs101.ogg", false);
            duobao.LineEndToStart(0.2f);
            yield return Coro.Wait(2.2f);
            fishModel.localScale = Vector3.zero;
            App.Main.EffectManager.HideHolders(_sprayEffect.name, _sprayEffect);
        }
    }
}
