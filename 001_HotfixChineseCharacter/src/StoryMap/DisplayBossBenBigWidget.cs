/*
 * Plays a scripted defeat sequence for one story-map boss widget. InitFinder locates the boss,
 * background, tool, mask, three small bears, the background material and four effect objects
 * beneath this transform, and precomputes a tail flight path around the tail effect's start. Show
 * then runs a timed chain: the bears pop in, a fixed wait, one random voice line, the bears drop
 * away, the scene fades, and a tail effect flies to TailEndPos, where a landing effect plays.
 * PlaySound runs alongside, unawaited, on its own delays. InitFinder must run before Show, which
 * dereferences the fields it fills.
 */
using System;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using App.Main;
using Babybus.CodingTools;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class DisplayBossBenBigWidget : DisplayBossBaseWidget
    {
        private GameObject _tool;
        private GameObject _backGround;
        private GameObject _mask;
        private Animator _bossAnim;
        private Animator _bossBGAnim;
        private Animator _toolAnim;
        private Transform[] _littleBearArr;
        private Material _bgMat;
        private GameObject _hugeBearSceneEffect;
        private GameObject _hugeBearVolcanoEffect;
        private GameObject _hugeBearDisappearLandedEffect;
        private GameObject _hugeBearDisappearTailEffect;
        private CurveMover _tailMove;
        /// <summary>
        /// Eleven points: indexes 0–9 are fixed offsets set in InitFinder, and index 10 is written
        /// in Show from TailEndPos just before the path tween starts.
        /// </summary>
        private Vector3[] _tailPath;

        public GameObject Boss_Object { get; private set; }

        protected DisplayBossBenBigWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Boss_Object = BaseView.FindObject("汉字@新笨笨大魔王_NOani_0", this.transform);
            _backGround = BaseView.FindObject("汉字@装饰_大地图_巨熊_NOani_0", this.transform);
            _tool = BaseView.FindObject("辣椒_NOani_0", this.transform);
            _mask = BaseView.FindObject("遮罩", this.transform);
            _bossAnim = Boss_Object.GetComponent<Animator>();
            _bossBGAnim = _backGround.GetComponent<Animator>();
            _toolAnim = _tool.GetComponent<Animator>();

            // Index order matters: Show gives each slot its own target Y and delay, so reordering
            // changes which bear makes which move.
            _littleBearArr = new Transform[3];
            _littleBearArr[0] = BaseView.FindObject("汉字@小笨熊5_NOani_0", this.transform).transform;
            _littleBearArr[1] = BaseView.FindObject("汉字@小笨熊4_NOani_0", this.transform).transform;
            _littleBearArr[2] = BaseView.FindObject("汉字@小笨熊3_NOani_0", this.transform).transform;

            _bgMat = BaseView.FindObject("汉字@装饰_大地图_巨熊_NOani_0/背景", this.transform)
                .GetComponent<SkinnedMeshRenderer>()
                .materials[0];
            _hugeBearSceneEffect= BaseView.FindObject("汉字@装饰_大地图_巨熊_NOani_0/jux_07/jux_06/jux_pointx07/HugeBearSceneEffect", this.transform);
            _hugeBearVolcanoEffect= BaseView.FindObject("汉字@装饰_大地图_巨熊_NOani_0/jux_07/jux_06/jux_pointx06/HugeBearVolcanoEffect", this.transform);
            _hugeBearDisappearLandedEffect= BaseView.FindObject("HugeBearDisappearLandedEffect", this.transform);
            _hugeBearDisappearTailEffect= BaseView.FindObject("HugeBearDisappearTailEffect", this.transform);
            gameObject.SetActive(true);
            _tailPath = new Vector3[11];
            // Zeroing localPosition makes basePos the parent's origin in world space; Show resets
            // to the same local zero, so point 0 matches where the tail starts. Example: basePos
            // (500,200,0) gives point 1 at (560,170,0) and point 5 at (500,416,0); z stays 0.
            _hugeBearDisappearTailEffect.transform.localPosition = Vector3.zero;
            var basePos = _hugeBearDisappearTailEffect.transform.position;
            _tailPath[0] = basePos;
            _tailPath[1] = basePos + new Vector3(60, -30);
            _tailPath[2] = basePos + new Vector3(0, -100);
            _tailPath[3] = basePos + new Vector3(-90, -63);
            _tailPath[4] = basePos + new Vector3(-120, 30);
            _tailPath[5] = basePos + new Vector3(0, 216);
            _tailPath[6] = basePos + new Vector3(138, 185);
            _tailPath[7] = basePos + new Vector3(212, 121);
            _tailPath[8] = basePos + new Vector3(250, 0);
            _tailPath[9] = basePos + new Vector3(130, -100);
            
        }
        
        public override async UniTask Show(Action callback)
        {
            // Update(0) makes both animators evaluate their current state at once, with no time
            // advanced.
            _bossAnim.Update(0);
            _toolAnim.Update(0);
            // Not awaited: the sounds run alongside the rest of Show.
            PlaySound();
            EffectManager.ShowHolders("HugeBearSceneEffect", _hugeBearSceneEffect);
            EffectManager.ShowHolders("HugeBearVolcanoEffect", _hugeBearVolcanoEffect);
            
            
            var time = 0.7f;
            // DOMoveY targets are absolute world Y values. OutBack overshoots before settling. The
            // last bear finishes at 1.2 + 0.7 = 1.9 s, well inside the 5.6 s wait below.
            _littleBearArr[0].DOMoveY(-37f, time).SetDelay(0.8f).SetEase(Ease.OutBack).SetLink(_littleBearArr[0].gameObject);
            _littleBearArr[1].DOMoveY(-426f, time).SetDelay(1.2f).SetEase(Ease.OutBack).SetLink(_littleBearArr[1].gameObject);
            _littleBearArr[2].DOMoveY(88f, time+0.1f).SetDelay(0.8f).SetEase(Ease.OutBack).SetLink(_littleBearArr[2].gameObject);
            // The cancellation flag is discarded, so cancelling Token does not end Show; the
            // method carries on to the following steps.
            await UniTask.Delay(TimeSpan.FromSeconds(5.6f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            // Range(0, 5) on ints excludes 5, so one of cases 0–4 is picked with equal chance.
            switch (UnityEngine.Random.Range(0, 5))
            {
                case 0:
                    // The delay equals the clip's Length, so the bears only leave once the voice
                    // line has finished.
                    await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("storymapboss.seg/audio/voice/vdt00035.ogg").Length), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    break;
                case 1:
                    await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("storymapboss.seg/audio/voice/vdt00036.ogg").Length), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    break;
                case 2:
                    await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("storymapboss.seg/audio/voice/vdt00037.ogg").Length), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    break;
                case 3:
                    await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("storymapboss.seg/audio/voice/vdt00038.ogg").Length), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    break;
                case 4:
                    await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("storymapboss.seg/audio/voice/vdt00039.ogg").Length), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    break;
                default:
                    await UniTask.Delay(TimeSpan.FromSeconds(Voice.Play("storymapboss.seg/audio/voice/vdt00034.ogg").Length), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    break;
            }

            // Bear 0 falls over 1 s; bears 1 and 2 start at 0.5 s and 0.7 s and take 0.5 s each,
            // landing at 1.0 s and 1.2 s.
            _littleBearArr[0].DOMoveY(-1000, 1.0f).SetEase(Ease.InBack).SetLink(_littleBearArr[0].gameObject);
            _littleBearArr[1].DOMoveY(-1000, 0.5f).SetDelay(0.5f).SetEase(Ease.InBack).SetLink(_littleBearArr[1].gameObject);
            _littleBearArr[2].DOMoveY(-1000, 0.5f).SetDelay(0.7f).SetEase(Ease.InBack).SetLink(_littleBearArr[2].gameObject);
            // Only 0.5 s passes, so the fades, hides and tail effect start while bears 1 and 2 are
            // still falling.
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            _mask.GetComponent<MeshRenderer>().materials[0].DOFade(0, 1.0f).SetEase(Ease.Linear).SetLink(_mask);
            _bgMat.DOFade(0, 1.0f).SetEase(Ease.Linear).SetLink(_backGround);
            Boss_Object.SetActive(false);
            _tool.SetActive(false);
            _bossBGAnim.SetTrigger("end");
            EffectManager.HideHolders("HugeBearSceneEffect", _hugeBearSceneEffect);

            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01040.ogg");

            // Deactivating, killing tweens, resetting the position and reactivating restarts the
            // tail effect from path point 0, with no tween or offset left from an earlier run.
            _hugeBearDisappearTailEffect.SetActive(false);
            _hugeBearDisappearTailEffect.transform.DOKill();
            _hugeBearDisappearTailEffect.transform.localPosition = Vector3.zero;
            _hugeBearDisappearTailEffect.SetActive(true);
            EffectManager.ShowHolders("HugeBearDisappearTailEffect", _hugeBearDisappearTailEffect);
            // The effect must have a grandchild at index 0/0; this is the object that scales and
            // follows the path.
            var normalMonster = _hugeBearDisappearTailEffect.transform.GetChild(0).GetChild(0);
            // Grows to 13 over 0.3 s, then shrinks to 0 over 0.8 s starting at 0.3 s, ending at
            // 1.1 s together with the path tween.
            normalMonster.DOScale(13, 0.3f).SetEase(Ease.Linear).SetLink(_hugeBearDisappearTailEffect);
            normalMonster.DOScale(0, 0.8f).SetEase(Ease.Linear).SetLink(_hugeBearDisappearTailEffect).SetDelay(0.3f);
            // The notification is sent before TailEndPos is read on the next line; keep that
            // order.
            AppCore.Facade.SendNotification("beg_map_boss_ui_pos");
            _tailPath[10] = new Vector3(TailEndPos.x, TailEndPos.y, 0);
            // CatmullRom passes through all 11 points, with 10 samples per segment, over 1.1 s in
            // world space.
            normalMonster.DOPath(_tailPath, 1.1f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(_hugeBearDisappearTailEffect);
            // Matches the 1.1 s path duration, so the landing effect starts as the tail arrives.
            await UniTask.Delay(TimeSpan.FromSeconds(1.1f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            // Toggling the object around the move restarts the landing effect at TailEndPos and
            // not at its previous spot.
            _hugeBearDisappearLandedEffect.SetActive(false);
            _hugeBearDisappearLandedEffect.transform.position = TailEndPos;
            _hugeBearDisappearLandedEffect.SetActive(true);
            //播放炸地面的特效
            EffectManager.ShowHolders("HugeBearDisappearLandedEffect", _hugeBearDisappearLandedEffect);
        }

        /// <summary>
        /// Sounds fire at 0, 2.5, 3.4, 4.2 and 5.2 s after Show starts, all before Show's 5.6 s
        /// wait ends. Being async void, nothing awaits it, and any exception it raises does not
        /// reach Show's caller.
        /// </summary>
        private async void PlaySound()
        {
            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01035.ogg");
            await UniTask.Delay(TimeSpan.FromSeconds(2.5f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01036.ogg");//崩溃时的声音
            await UniTask.Delay(TimeSpan.FromSeconds(0.9f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01037.ogg");//崩溃时的声音
            await UniTask.Delay(TimeSpan.FromSeconds(0.8f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01038.ogg");//崩溃时的声音
            await UniTask.Delay(TimeSpan.FromSeconds(1.0f), DelayType.DeltaTime, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01039.ogg");//崩溃时的声音
        }
        
    }
}
