/*
 * Squid variant. It finds an ink effect deep in the model's bone hierarchy, and it turns away from
 * the pole instead of toward it. Its escape pulls the model toward a point one unit short of the
 * catch position along z. It then detaches the model, turns it toward a fixed world point, sends a
 * squid escape notification and plays the ink effect and sound. At the end it rotates the model,
 * scales it to zero and hides the effect.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 乌贼
    /// </summary>
    public class UtCfSquidWidget : UtCfFishBaseWidget
    {
        private GameObject _inkEffect;
        
        protected UtCfSquidWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _inkEffect = FindObject("Point006/Point007/Point003/Bone001/Bone002/Bone003/Bone004/Point005/InkfishJetEffect_oneself", fishModel);
        }

        protected override void Initialize()
        {
            base.Initialize();
            fish.name = "乌贼Fish";
        }
        
        public override bool LookAtPole(Vector3 pos)
        {
            // The pole position is reflected through _point. With _point at (0,0,0) and the pole
            // at (1,0,2), the squid faces (-1,0,-2), so the base 5-degree check is measured
            // against the reflected point.
            pos = _point.position + (_point.position - pos);
            return base.LookAtPole(pos);
        }

        public override IEnumerator Escape(UtCfDuobaoWidget duobao)
        {
            _inkEffect.SetActive(true);
            duobao.lineEnd.SetParent(fishModel);
            duobao.ShortLine(2.6f);
            fishModel.DOPath(new[] { fishModel.position, duobao.catchPos.position - new Vector3(0, 0, 1f) }, 2.6f, PathType.Linear, PathMode.Full3D).SetLookAt(0.01f).SetEase(Ease.Linear).SetLink(fishModel.gameObject);
            yield return Coro.Wait(3.6f);
            fishModel.SetParent(null);
            duobao.LineEndToStart(0.2f);
            // Looks toward a fixed world position with forward as the up vector, using the same up
            // vector as the base class's _lookAtWorldUp.
            fishModel.DOLookAt(new Vector3(0.04f, 7f, 3.39f), 0.2f, AxisConstraint.None, Vector3.forward).SetLink(fishModel.gameObject);
            PlayEscapeAnimation();
            AppCore.Facade.SendNotification("unittestingcatchfishcmds_squid_escape");
            yield return Coro.Wait(0.26f);
            App.Main.EffectManager.PlayHolders(_inkEffect.name, _inkEffect);
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs103.ogg", false);
            yield return Coro.Wait(1.24f);
            fishModel.DORotate(new Vector3(0, 90, 90), 0.2f).SetLink(fishModel.gameObject);
            yield return Coro.Wait(0.2f);
            yield return Coro.Wait(1.7f);
            fishModel.localScale = Vector3.zero;
            App.Main.EffectManager.HideHolders(_inkEffect.name, _inkEffect);
        }
    }
}
