/*
 * Plays a boss entrance on the story map. A boss model and its sky background appear with their
 * particle effects, layered sound and a random voice line. Then the scene fades out and a tail
 * effect flies along a curve to a screen position, where a landing effect plays. InitFinder
 * resolves every object and effect holder and precomputes the first ten tail-path points, so it
 * must run before Show. Show drives the visuals while PlaySound runs alongside it without being
 * awaited. Every wait uses Token and suppresses cancellation, so once the token is cancelled the
 * remaining steps run back to back instead of throwing.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// Boss display for the sky variant, built on DisplayBossBaseWidget, which supplies Token,
    /// TailEndPos and the Show contract.
    /// </summary>
    public class DisplayBossBenSkyWidget : DisplayBossBaseWidget
    {

        private GameObject _backGround;
        private Animator _bossAnim;
        private Animator _bossBGAnim;
        private GameObject _mask;
        private Material _bgMat;
        
        private GameObject _skyBearCloudTailEffect;
        private GameObject _skyBearCloudStandbyEffect;
        private GameObject _skyBearCloudFireEffect;
        private GameObject _skyBearNoseEffect;
        private GameObject _skyBearFireEffect;
        private GameObject _skyBearFireEffect01;
        private GameObject _skyBearFireEffect02;
        private GameObject _skyBearDisappearTailEffect;
        private GameObject _skyBearDisappearLandedEffect;
        private GameObject _skyBearSceneEffect;
        
        private CurveMover _tailMove;
        /// <summary>
        /// Eleven points for the tail flight: index 0 is the tail effect's start, indices 1 to 9
        /// are fixed offsets from it, and index 10 is filled in Show from TailEndPos.
        /// </summary>
        private Vector3[] _tailPath;
        
        public GameObject Boss_Object { get; private set; }

        protected DisplayBossBenSkyWidget(Transform trans) : base(trans)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            Boss_Object = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0", transform);
            _backGround = BaseView.FindObject("汉字@装饰_大地图_天上熊_NOani_0", transform);
            _mask = BaseView.FindObject("遮罩", transform);

            _bossAnim = Boss_Object.GetComponent<Animator>();
            _bossBGAnim = _backGround.GetComponent<Animator>();
            // Renderer.materials hands back this renderer's own material instances, so the fade in
            // Show touches only this background.
            _bgMat = BaseView.FindObject("汉字@装饰_大地图_天上熊_NOani_0/天上熊背景", transform).GetComponent<SkinnedMeshRenderer>().materials[0];

            // FindEffect has to run before the tail-path setup below, because that setup reads
            // _skyBearDisappearTailEffect.
            FindEffect();
            
            gameObject.SetActive(true);
            // Resetting to the local origin makes the world position read next a repeatable
            // anchor. For example, a start of (0,0,0) puts point 5 at (0,216,0) and point 8 at
            // (250,0,0).
            _skyBearDisappearTailEffect.transform.localPosition = Vector3.zero;
            
            _tailPath = new Vector3[11];
            var start = _skyBearDisappearTailEffect.transform.position;
            _tailPath[0] = start;
            _tailPath[1] = start + new Vector3(60, -30, 0);
            _tailPath[2] = start + new Vector3(0, -100, 0);
            _tailPath[3] = start + new Vector3(-90, -63, 0);
            _tailPath[4] = start + new Vector3(-120, 30, 0);
            _tailPath[5] = start + new Vector3(0, 216, 0);
            _tailPath[6] = start + new Vector3(138, 185, 0);
            _tailPath[7] = start + new Vector3(212, 121, 0);
            _tailPath[8] = start + new Vector3(250, 0, 0);
            _tailPath[9] = start + new Vector3(130, -100, 0);
        }

        /// <summary>
        /// Each effect goes through the same three steps: locate it by hierarchy path, register it
        /// with EffectManager.ShowHolders, then deactivate it so nothing is visible until Show
        /// turns it on.
        /// </summary>
        private void FindEffect()
        {
            _skyBearCloudTailEffect = BaseView.FindObject("汉字@装饰_大地图_天上熊_NOani_0/sky_00/sky_01/JDY_03/SkyBearCloudTailEffect", transform);
            EffectManager.ShowHolders("SkyBearCloudTailEffect", _skyBearCloudTailEffect);
            _skyBearCloudTailEffect.SetActive(false);
            
            _skyBearCloudStandbyEffect = BaseView.FindObject("汉字@装饰_大地图_天上熊_NOani_0/sky_00/sky_01/JDY_03/SkyBearCloudStandbyEffect", transform);
            EffectManager.ShowHolders("SkyBearCloudStandbyEffect", _skyBearCloudStandbyEffect);
            _skyBearCloudStandbyEffect.SetActive(false);
            
            _skyBearCloudFireEffect = BaseView.FindObject("汉字@装饰_大地图_天上熊_NOani_0/sky_00/sky_01/JDY_03/SkyBearCloudFireEffect", transform);
            EffectManager.ShowHolders("SkyBearCloudFireEffect", _skyBearCloudFireEffect);
            _skyBearCloudFireEffect.SetActive(false);
            
            // The nose and fire effects sit under the boss's bones, so they follow its animation.
            _skyBearNoseEffect = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/SkyBearNoseEffect", transform);
            EffectManager.ShowHolders("SkyBearNoseEffect", _skyBearNoseEffect);
            _skyBearNoseEffect.SetActive(false);
            
            _skyBearFireEffect = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/SkyBearFireEffect", transform);
            EffectManager.ShowHolders("SkyBearFireEffect", _skyBearFireEffect);
            _skyBearFireEffect.SetActive(false);
            
            _skyBearFireEffect01 = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/L_CBlian/LCollarbone/LUpperarm/LForearm/LPalm/SkyBearFireEffect01", transform);
            EffectManager.ShowHolders("SkyBearFireEffect01", _skyBearFireEffect01);
            _skyBearFireEffect01.SetActive(false);
            
            _skyBearFireEffect02 = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/RPalm/SkyBearFireEffect02", transform);
            EffectManager.ShowHolders("SkyBearFireEffect02", _skyBearFireEffect02);
            _skyBearFireEffect02.SetActive(false);
            
            _skyBearDisappearTailEffect = BaseView.FindObject("SkyBearDisappearTailEffect", transform);
            EffectManager.ShowHolders("SkyBearDisappearTailEffect", _skyBearDisappearTailEffect);
            _skyBearDisappearTailEffect.SetActive(false);
            
            _skyBearDisappearLandedEffect = BaseView.FindObject("SkyBearDisappearLandedEffect", transform);
            EffectManager.ShowHolders("SkyBearDisappearLandedEffect", _skyBearDisappearLandedEffect);
            _skyBearDisappearLandedEffect.SetActive(false);
            
            _skyBearSceneEffect = BaseView.FindObject("SkyBearSceneEffect", transform);
            EffectManager.ShowHolders("SkyBearSceneEffect", _skyBearSceneEffect);
            _skyBearSceneEffect.SetActive(false);
        }

        public override async UniTask Show(Action callback)
        {
            // Update(0) makes both animators evaluate their current state without advancing time,
            // so they start from a posed frame.
            _bossAnim.Update(0);
            _bossBGAnim.Update(0);
            
            _backGround.SetActive(true);
            Boss_Object.SetActive(true);
            
            _skyBearSceneEffect.SetActive(true);
            _skyBearCloudTailEffect.SetActive(true);
            _skyBearCloudStandbyEffect.SetActive(true);
            _skyBearCloudFireEffect.SetActive(true);
            _skyBearNoseEffect.SetActive(true);
            _skyBearFireEffect.SetActive(true);
            _skyBearFireEffect01.SetActive(true);
            _skyBearFireEffect02.SetActive(true);
            
            PlaySound();

            // Lets the intro animation and the first sound cues play for 4.067 seconds before the
            // voice line.
            await UniTask.Delay(TimeSpan.FromSeconds(4.067f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

            // The integer Random.Range excludes its upper bound, so num is 0 to 4 and each value
            // picks one of five voice clips with equal chance.
            var num = Random.Range(0, 5);
            var path = "storymapboss.seg/audio/voice/vdt00034.ogg";
            switch (num)
            {
                case 0:
                    path = "storymapboss.seg/audio/voice/vdt00035.ogg";
                    break;
                case 1:
                    path = "storymapboss.seg/audio/voice/vdt00036.ogg";
                    break;
                case 2:
                    path = "storymapboss.seg/audio/voice/vdt00037.ogg";
                    break;
                case 3:
                    path = "storymapboss.seg/audio/voice/vdt00038.ogg";
                    break;
                case 4:
                    path = "storymapboss.seg/audio/voice/vdt00039.ogg";
                    break;
            }

            // The wait length comes from the clip Voice.Play returns, so the fade-out begins once
            // the voice line ends.
            await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play(path, false).Length), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

            // Mask and background fade to transparent over one second. SetLink ties each tween to
            // its GameObject so it stops when that object is destroyed.
            _mask.GetComponent<MeshRenderer>().materials[0].DOFade(0, 1).SetEase(Ease.Linear).SetLink(_mask);
            _bgMat.DOFade(0, 1).SetEase(Ease.Linear).SetLink(_backGround);
            _bossBGAnim.SetTrigger("end");
            _skyBearFireEffect.SetActive(false);
            _skyBearFireEffect01.SetActive(false);
            _skyBearFireEffect02.SetActive(false);
            // Hides the boss's first child while the fire effects shut off.
            Boss_Object.transform.GetChild(0).gameObject.SetActive(false);
            
            // The scene effect is stopped and then hidden through EffectManager, rather than
            // simply deactivated like the others.
            EffectManager.StopHolders("SkyBearSceneEffect", _skyBearSceneEffect);
            EffectManager.HideHolders("SkyBearSceneEffect", _skyBearSceneEffect);

            // Deactivating, killing the transform's tweens, moving back to the origin and
            // reactivating restarts the tail effect cleanly from the path's start point.
            _skyBearDisappearTailEffect.SetActive(false);
            _skyBearDisappearTailEffect.transform.DOKill();
            _skyBearDisappearTailEffect.transform.localPosition = Vector3.zero;
            _skyBearDisappearTailEffect.SetActive(true);
            var targetTr = _skyBearDisappearTailEffect.transform.GetChild(0).GetChild(1);
            // The child grows to scale 13 in 0.3 s, then after a 0.3 s delay shrinks to 0 over 0.8
            // s, so both tweens end at 1.1 s, exactly when the path tween does.
            targetTr.DOScale(13, 0.3f).SetEase(Ease.Linear).SetLink(_skyBearDisappearTailEffect);
            targetTr.DOScale(0, 0.8f).SetEase(Ease.Linear).SetLink(_skyBearDisappearTailEffect).SetDelay(0.3f);

            // The notification is sent before TailEndPos is read for the last path point, whose z
            // is flattened to 0.
            AppCore.Facade.SendNotification("beg_map_boss_ui_pos");
            _tailPath[10] = new Vector3(TailEndPos.x, TailEndPos.y, 0);
            // A Catmull-Rom curve passes through all eleven points in 1.1 s, with 10 samples per
            // segment.
            targetTr.DOPath(_tailPath, 1.1f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(_skyBearDisappearTailEffect);
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01034.ogg", false);
            // Waits out the 1.1 s flight, then restarts the landing effect at TailEndPos by
            // toggling it off and on.
            await UniTask.Delay(TimeSpan.FromSeconds(1.1f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            _skyBearDisappearLandedEffect.SetActive(false);
            _skyBearDisappearLandedEffect.transform.position = TailEndPos;
            _skyBearDisappearLandedEffect.SetActive(true);
            
            // Holds for one more second so the landing effect is visible before Show completes.
            await UniTask.Delay(TimeSpan.FromSeconds(1), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
        }

        /// <summary>
        /// Runs unawaited, on its own delays measured from the moment Show calls it: 01030 at 0 s,
        /// 01041 and 01031 at 2 s, 01032 at 6.5 s and 01033 at 7.5 s. Cancelling Token cuts the
        /// remaining gaps short.
        /// </summary>
        private async void PlaySound()
        {
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01030.ogg", false);
            await UniTask.Delay(TimeSpan.FromSeconds(2), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01041.ogg", false);
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01031.ogg", false);
            await UniTask.Delay(TimeSpan.FromSeconds(4.5), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01032.ogg", false);
            await UniTask.Delay(TimeSpan.FromSeconds(1), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01033.ogg", false);
        }
    }
}
