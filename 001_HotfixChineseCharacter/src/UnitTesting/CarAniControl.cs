/*
 * Drives the car scene's animations, effects and sounds. The DuoBao animancers and the car
 * animancer play together by index, and item changes (super car, wing, rocket, spring shoes)
 * switch child objects on the CarWidget. ChangeToItem records the active item and plays the
 * change, PlayUseItem starts that item's animation, looping sound and effects, and StopPlayUseItem
 * turns it back into the car. These methods share _currentItemType, which allows one item at a
 * time, and _itemTokenRing, whose token is replaced on item changes so that later delays and
 * tweens get a new token. Dispose releases the ring and stops both looping sounds.
 */
using Animancer;
using App.Main.Effects;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using Cysharp.Threading.Tasks;
using System;
using System.Threading;
using static XPI.Aud;
using static XPI.Sys;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class CarAniControl : ISubDisposable
    {
        /// <summary>
        /// Every NamedAnimancerComponent under DuoBao; PlayNormalAni plays the same index on each
        /// of them along with the car.
        /// </summary>
        private NamedAnimancerComponent[] _duoBaoAnimancers;
        private NamedAnimancerComponent _carAnimancer;
        private EffectPlayer _effectPlayer;
        /// <summary>
        /// Source of the token passed to item delays, tweens and the spring-shoe sound loop;
        /// ChangeToItem, PlayIdle and StopPlayUseItem dispose it and create a fresh one.
        /// </summary>
        private TokenRing _itemTokenRing;

        private CarWidget _carWidget;

        /// <summary>
        /// Null means no item is active; ChangeToItem refuses to start while it holds anything
        /// else.
        /// </summary>
        private DriveItemType _currentItemType;

        public DriveItemType CurrentItemType => _currentItemType;

        /// <summary>
        /// Index last passed to PlayNormalAni; the constructor sets it to -1 so the first call is
        /// never skipped.
        /// </summary>
        private int _currentAniIndex;
        /// <summary>
        /// Looping drive sound, paused by PlayIdle, ChangeToItem and PlayEndShowIn.
        /// </summary>
        private IAudioPlaybackInfo _driveSound;
        /// <summary>
        /// Latest item sound; the spring-shoe loop replaces it on each pass, so StopPlayUseItem
        /// pauses only the newest play.
        /// </summary>
        private IAudioPlaybackInfo _itemSound;

        /// <summary>
        /// The component lookups happen once here, so animancers added under DuoBao or Car later
        /// are not in these fields.
        /// </summary>
        public CarAniControl(CarWidget carWidget)
        {
            _itemTokenRing = TokenRing.Create();
            _carWidget = carWidget;
            _duoBaoAnimancers = carWidget.DuoBao.GetComponentsInChildren<NamedAnimancerComponent>();
            _carAnimancer = carWidget.Car.GetComponentInChildren<NamedAnimancerComponent>();
            _effectPlayer = _carWidget.gameObject.GetComponentInChildren<EffectPlayer>();
            _currentItemType = DriveItemType.Null;
            _currentAniIndex = -1;
        }

        /// <summary>
        /// Freezes or resumes by setting the current state's speed to 0 or 1, so a state that ran
        /// at another speed comes back at 1. It searches every AnimancerComponent under the widget
        /// on each call, which includes components added after construction.
        /// </summary>
        public void SetPause(bool isPause)
        {
            var animancers = _carWidget.gameObject.GetComponentsInChildren<AnimancerComponent>();
            for (int i = 0; i < animancers.Length; i++)
            {
                //overItem会动态添加animancer，动态添加的animancer需要读配置来格式化
                //因此有可能states为空
                if (animancers[i].States != null && animancers[i].States.Current != null)
                {
                    animancers[i].States.Current.Speed = isPause ? 0 : 1;
                }
            }
        }

        /// <summary>
        /// Plays shared index 0 and starts the looping drive sound with 0.3 s fades.
        /// </summary>
        public void PlayDrive()
        {
            PlayNormalAni(0);
            _driveSound = Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs132_ogg, new PlayOptions()
            {
                Loop = true,
                FadeOptions = new FadeOptions(fadeInTime: 0.3f, fadeOutTime: 0.3f)
            });
        }

        /// <summary>
        /// Replaces the item token ring, plays index 1 and pauses the drive sound.
        /// </summary>
        public void PlayIdle()
        {
            _itemTokenRing?.Dispose();
            _itemTokenRing = TokenRing.Create();
            PlayNormalAni(1);
            _driveSound?.Pause();
        }

        public void PlayHappy()
        {
            Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs145_ogg);
            PlayNormalAni(3);
        }

        public void PlayTalk()
        {
            PlayNormalAni(4);
        }
        /// <summary>
        /// Returns the car clip length for index 9, or 0 if that index is already playing, so a
        /// caller can wait for the intro.
        /// </summary>
        public float PlayOPShowIn()
        {
            return PlayNormalAni(9);
        }
        public float PlayEndShowIn()
        {
            _driveSound?.Pause();
            Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs142_ogg);

            return PlayNormalAni(10);
        }
        /// <summary>
        /// Starts a change only when no item is active; a call made during an active item returns
        /// at once and its argument is dropped. The type is stored before any await, so a second
        /// call made while this one waits is also refused. Awaiting covers the Rocket's 0.3 s wait
        /// and the spring-shoe show animation; the other items finish synchronously.
        /// </summary>
        public async UniTask ChangeToItem(DriveItemType driveItemType)
        {
            if (_currentItemType != DriveItemType.Null)
            {
                return;
            }
            _currentItemType = driveItemType;
            _itemTokenRing?.Dispose();
            _itemTokenRing = TokenRing.Create();
            var token = _itemTokenRing.Token;
            Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs135_ogg);
            _driveSound?.Pause();
            _effectPlayer.Play("通用变身效果01_场景层");
            switch (_currentItemType)
            {
                case DriveItemType.SuperCar:
                    _carWidget.Car.SetActive(false);
                    _carWidget.SuperCar.SetActive(true);
                    break;
                case DriveItemType.Wing:
                    _carWidget.Wing.SetActive(true);
                    break;
                case DriveItemType.Rocket:
                    _carWidget.Rocket.SetActive(true);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: token);
                    break;
                case DriveItemType.SpringShoes:
                    _carWidget.SpringShoes.SetActive(true);
                    var namedAnimancerComponent = _carWidget.SpringShoes.GetComponentInChildren<NamedAnimancerComponent>();
                    //这里停留时间减去一帧持续时间
                    var stayTime = PlayNormalAni(6) - 0.25f;
                    PlayAni(namedAnimancerComponent, 0, true);
                    // Example: a 1.2 s clip for index 6 gives a 0.95 s wait, where 0.25 is the
                    // cross-fade time used by PlayAni.
                    await UniTask.Delay(TimeSpan.FromSeconds(stayTime), cancellationToken: token);
                    break;
            }
        }
        /// <summary>
        /// Picks effects from the argument, not from _currentItemType, and does not renew the token
        /// ring, so tweens and the spring loop use the token set by the last ChangeToItem or
        /// PlayIdle.
        /// </summary>
        public void PlayUseItem(DriveItemType driveItemType)
        {
            var token = _itemTokenRing.Token;
            // The full-screen effect is sent only when overall performance is not Low;
            // StopPlayUseItem makes the same check before hiding it.
            if (Perf.Overall != PerfLevel.Low)
            {
                AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.SHOW_UI_EFFECT, new object[] { "全屏加速特效" });
            }
            switch (driveItemType)
            {
                case DriveItemType.SuperCar:
                    PlayNormalAni(2);
                    _effectPlayer.Play("车子加速特效");
                    PlayAni(_carWidget.SuperCar.GetComponentInChildren<NamedAnimancerComponent>(), 0, true);
                    _itemSound = Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs144_ogg, new PlayOptions()
                    {
                        Loop = true,
                        FadeOptions = new FadeOptions(fadeInTime: 0.3f, fadeOutTime: 0.3f)
                    });
                    break;
                case DriveItemType.Wing:
                    PlayNormalAni(5);
                    _itemSound = Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs140_ogg,
                        new PlayOptions()
                        {
                            Loop = true,
                            FadeOptions = new FadeOptions(fadeInTime: 0f, fadeOutTime: 0.3f)
                        });
                    PlayAni(_carWidget.Wing.GetComponentInChildren<NamedAnimancerComponent>(), 0, true);
                    // Raises the car and DuoBao to local Y 0.3 over 0.2 s; StopPlayUseItem moves
                    // them back to 0.
                    _carWidget.CarAndDuoBao.transform.DOLocalMoveY(0.3f, 0.2f).SetToken(token);
                    break;
                case DriveItemType.Rocket:
                    PlayNormalAni(2);
                    _effectPlayer.Play("火箭筒喷火特效");
                    _itemSound = Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs139_ogg,
                        new PlayOptions()
                        {
                            Loop = true,
                            FadeOptions = new FadeOptions(fadeInTime: 0f, fadeOutTime: 0.3f)
                        });
                    _effectPlayer.Play("车子加速特效");

                    break;
                case DriveItemType.SpringShoes:
                    PlayNormalAni(7);
                    var namedAnimancerComponent = _carWidget.SpringShoes.GetComponentInChildren<NamedAnimancerComponent>();
                    PlayAni(namedAnimancerComponent, 1, false);
                    // Fire-and-forget: the loop runs until the current item token is cancelled.
                    PlaySpringShoesSound(token).Forget();
                    break;
            }
        }

        /// <summary>
        /// 弹簧鞋音效循环播放，直到令牌被取消
        /// </summary>
        /// <param name="token"></param>
        private async UniTaskVoid PlaySpringShoesSound(CancellationToken token)
        {
            // Replays the clip every 0.8 s; on cancellation Delay throws, which ends the loop and
            // the UniTaskVoid.
            while (true)
            {
                _itemSound = Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs141_ogg);
                //这里的时间为 声音长度减去一帧的时间
                await UniTask.Delay(TimeSpan.FromSeconds(0.8f), cancellationToken: token);
            }
        }

        //isForceStop：特殊情况下如弹簧鞋隐藏过程中切换，这种情况不播隐藏动画及音效
        public async UniTaskVoid StopPlayUseItem(bool isForceStop = false)
        {
            // Does nothing when no item is active. The type is cleared before the hide animation,
            // so a new ChangeToItem can start at once.
            if (_currentItemType == DriveItemType.Null)
            {
                return;
            }
            var lastItemType = _currentItemType;
            _currentItemType = DriveItemType.Null;
            // The Wing tween back and the spring-shoe hide wait are tied to this new token, and a
            // later item change replaces it again.
            _itemTokenRing?.Dispose();
            _itemTokenRing = TokenRing.Create();
            var token = _itemTokenRing.Token;
            if (Perf.Overall != PerfLevel.Low)
            {
                AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.HIDE_UI_EFFECT, new object[] { "全屏加速特效" });
            }
            // Both speed effects are hidden whichever item was active.
            _effectPlayer.Hide("车子加速特效");
            _effectPlayer.Hide("火箭筒喷火特效");
            _effectPlayer.Play("通用变身效果01_场景层");
            Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs135_ogg);
            _itemSound?.Pause();
            switch (lastItemType)
            {
                case DriveItemType.SuperCar:
                    _carWidget.Car.SetActive(true);
                    _carWidget.SuperCar.SetActive(false);
                    PlayNormalAni(0);
                    break;
                case DriveItemType.Wing:
                    _carWidget.CarAndDuoBao.transform.DOLocalMoveY(0f, 0.2f).SetToken(token);
                    _carWidget.Wing.SetActive(false);
                    PlayNormalAni(0);
                    break;
                case DriveItemType.Rocket:
                    _carWidget.Rocket.SetActive(false);
                    PlayNormalAni(0);
                    break;
                case DriveItemType.SpringShoes:
                    // With isForceStop the hide animation and the wait are skipped and the shoes
                    // are hidden at once.
                    if (!isForceStop)
                    {
                        var namedAnimancerComponent = _carWidget.SpringShoes.GetComponentInChildren<NamedAnimancerComponent>();
                        //这里停留时间减去一帧持续时间
                        var stayTime = PlayNormalAni(8) - 0.25f;
                        PlayAni(namedAnimancerComponent, 2, false);
                        // SuppressCancellationThrow returns true when the delay was cancelled,
                        // instead of throwing.
                        if (await UniTask.Delay(TimeSpan.FromSeconds(stayTime), cancellationToken: token).SuppressCancellationThrow())
                        {
                            // A new spring-shoe item started during the wait keeps the object
                            // visible.
                            if (_currentItemType != DriveItemType.SpringShoes)
                            {
                                _carWidget.SpringShoes.SetActive(false);
                            }
                            return;
                        }
                    }
                    // If the delay is cancelled, the object is hidden above unless a new spring-shoe
                    // item is active, and the normal animation is left to the new state.
                    _carWidget.SpringShoes.SetActive(false);
                    PlayNormalAni(0);
                    break;
            }
        }
        /// <summary>
        /// Plays one index on every DuoBao animancer and on the car, and returns the car clip's
        /// length. A repeat of the current index is skipped and returns 0; for example, calling
        /// PlayTalk twice keeps the running clip instead of restarting it.
        /// </summary>
        private float PlayNormalAni(int aniIndex)
        {
            if (_currentAniIndex == aniIndex)
            {
                return 0;
            }
            _currentAniIndex = aniIndex;
            for (int i = 0; i < _duoBaoAnimancers.Length; i++)
            {
                PlayAni(_duoBaoAnimancers[i], aniIndex);
            }

            return PlayAni(_carAnimancer, aniIndex);
        }

        /// <summary>
        /// Cross-fades over 0.25 s to the clip at aniIndex in the component's Animations array and
        /// returns that state's length; stopOldAni first stops all states so the clip starts fresh.
        /// </summary>
        private float PlayAni(NamedAnimancerComponent namedAnimancerComponent, int aniIndex, bool stopOldAni = false)
        {
            if (stopOldAni)
            {
                namedAnimancerComponent.Stop();
            }
            return namedAnimancerComponent.Play(namedAnimancerComponent.Animations[aniIndex], 0.25f).Length;
        }

        /// <summary>
        /// Releases the token ring and stops both looping sounds.
        /// </summary>
        public void Dispose(bool destroyObject)
        {
            _itemTokenRing?.Dispose();
            _driveSound?.Stop(false, true);
            _itemSound?.Stop(false, true);
        }
    }
}
