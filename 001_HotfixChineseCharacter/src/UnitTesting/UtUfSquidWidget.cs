/*
 * Squid variant of the base fish widget, with a mirrored facing and a scripted escape. LookAtPole
 * reflects the pole position through the look point, so the squid turns its back to the pole.
 * Escape turns the model toward a fixed point, notifies listeners, replays an ink effect with a
 * sound, then turns the model back to its starting local rotation.
 */
using App.Main;
using System.Collections;
using Hotfix;
using UnityEngine;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntimeCoro = ILRuntime.Redstone.Coro;
namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfSquidWidget : UtUfFishBaseWidget
    {
        private GameObject _inkEffect;

        protected UtUfSquidWidget(Transform transform) : base(transform)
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
            this.fish.name = "乌贼Fish";
        }

        public override bool LookAtPole(Vector3 pos)
        {
            // For example, a look point at (0,0,0) and a pole at (1,0,0) give (-1,0,0), so the
            // base check succeeds when the squid faces away from the pole.
            pos = _point.position + (_point.position - pos);
            return base.LookAtPole(pos);
        }


        public override IEnumerator Escape(UtUfDuobaoWidget duobao)
        {
            var originalLocalRotation = fishModel.localRotation;

            // 朝向特定目标位置
            Vector3 targetPosition = new Vector3(fishModel.position.x, 13, 1.23f);

            // 计算朝向目标位置的旋转
            Vector3 targetDirection = targetPosition - fishModel.position;
            fishModel.DOLookAt(targetPosition, 0.3f).SetLink(fishModel.gameObject);

            AppCore.Facade.SendNotification("unittestingunderseafishingcmds_squid_escape");
            yield return ILRuntimeCoro.Wait(0.26f);
            //插入动画
            _inkEffect.SetActive(false);
            _inkEffect.SetActive(true);
            App.Main.EffectManager.PlayHolders(_inkEffect.name, _inkEffect);
            Sound.Play("unittestingunderseafishing.seg/audio/sound/sfxcgcs103.ogg");
            yield return ILRuntimeCoro.Wait(1.24f);

            // 使用 DOLocalRotate 代替 DORotate
            fishModel.DOLocalRotate(originalLocalRotation.eulerAngles, 0.2f, RotateMode.FastBeyond360).SetLink(fishModel.gameObject);
            yield return ILRuntimeCoro.Wait(0.8f);
        }
    }

}
