/*
 * Moves a story-map character along a path, plays its animations and sounds, and reports its x
 * position to the map proxy. InitPath builds a paused linear path tween lasting 1 second, so
 * Goto(value) puts the transform at that fraction of the path. PutCharacter jumps to a fraction,
 * while MoveCharacter drives a float tween that calls Goto on each update and ends in
 * MoveComplete. _isWalk keeps Talk, StopTalk and StopHappy from replacing the running animation,
 * and each await is followed by an IsDisposed check. InitPath must run before PutCharacter or
 * MoveCharacter.
 */
using System;
using Animancer;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapCharacterWidget : NewProtagonistWidget
    {
        protected override void Initialize()
        {
            base.Initialize();
            // _isTv is cached once here; MoveCharacter uses it to lock and hide the remote cursor
            // during a walk, and MoveComplete restores the cursor.
            _mapProxy = AppCore.Facade.GetProxy<StoryMapProxy>("StoryMapProxy");
            renderObject.HandleOnBecameVisibleEvent(CharacterVisible);
            renderObject.HandleOnBecameInvisibleEvent(CharacterInvisible);
            _isTv = ChineseCharacterUtility.IsTV();
        }

        protected override void OnDispose()
        {
            renderObject.UnHandleOnBecameVisibleEvent(CharacterVisible);
            renderObject.UnHandleOnBecameInvisibleEvent(CharacterInvisible);
            _walkAudio?.Stop();
            _moveTween?.Kill();
            _rotateTween?.Kill();
        }

        private void CharacterVisible()
        {
            // While a session is active, visibility changes send no notification and leave
            // _isVisible unchanged.
            if (Scene.HasSession)
            {
                return;
            }

            AppCore.Facade?.SendNotification("storymapcmds_character_visible");
            _isVisible = true;
        }

        private void CharacterInvisible()
        {
            if (Scene.HasSession)
            {
                return;
            }

            AppCore.Facade?.SendNotification("storymapcmds_character_invisible");
            _isVisible = false;
        }

        /// <summary>
        /// Duration 1 makes the tween's time equal the path fraction, so PutCharacter and
        /// MoveCharacter pass values from 0 to 1. ForceInit computes the path now, before the first
        /// Goto.
        /// </summary>
        public void InitPath(Vector3[] path, float totalLength)
        {
            transform.position = path[0];
            _pathLength = totalLength;
            _pathTween = transform.DOPath(path, 1, PathType.Linear).SetEase(Ease.Linear).Pause().SetLink(gameObject);
            _pathTween.ForceInit();
            // The fraction of the path that covers 8 length units; for a path of length 80 this is
            // 0.1.
            _fastMovePercent = 8 / totalLength;
            _mapProxy.UpdateCharacterPosition(transform.position.x);
        }

        public void PutCharacter(float percent)
        {
            _moveTween?.Kill();
            _pathTween.Goto(percent);
            _mapProxy.UpdateCharacterPosition(transform.position.x);
        }

        /// <summary>
        /// cmd is sent as a notification by MoveComplete once the walk has finished and the
        /// character faces front.
        /// </summary>
        public void MoveCharacter(float percent, string cmd)
        {
            if (_isTv)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName, CursorLockConfig.SPECIFY_SCENE);
                RemoteControlManager.IsShowCursor = false;
            }

            _isMoving = true;
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            _moveTween?.Kill();
            float time = 0;
            float startPercent = 0;
            // Short moves start from the current spot. Longer moves jump to _fastMovePercent
            // before the target on the approach side and walk only that last stretch. With length
            // 80, going from 0.2 to 0.7 starts at 0.6, while going from 0.65 to 0.7 starts at
            // 0.65.
            if (Math.Abs(_pathTween.position - percent) < _fastMovePercent)
            {
                startPercent = _pathTween.position;
            }
            else if (_pathTween.position < percent)
            {
                startPercent = percent - _fastMovePercent;
            }
            else
            {
                startPercent = percent + _fastMovePercent;
            }

            // Path distance divided by _moveSpeed: (0.7 - 0.6) * 80 / 3 is about 2.67 seconds, and
            // a move from 0.65 takes about 1.33 seconds.
            time = Mathf.Abs(startPercent - percent) * _pathLength / _moveSpeed;
            AppCore.Facade.SendNotification("storymapcmds_move_character_start");
            Walk();
            // Stops if the widget was disposed, so no turn or move tween is created on it.
            if (IsDisposed)
            {
                return;
            }

            // Facing is chosen from the position before the move, so a long jump still faces the
            // direction of travel.
            if (_pathTween.position < percent)
            {
                TurnRight();
            }
            else
            {
                TurnLeft();
            }

            // Each step calls Goto on the paused path tween and reports the new x to the proxy.
            // SetLink ties the tween's lifetime to the Character GameObject.
            _moveTween = DOVirtual.Float(startPercent, percent, time, value =>
            {
                if (IsDisposed)
                {
                    return;
                }

                _pathTween.Goto(value);
                _mapProxy.UpdateCharacterPosition(transform.position.x);
            });
            _moveTween.SetEase(Ease.Linear).SetLink(Character).OnComplete(() =>
            {
                if (IsDisposed)
                {
                    return;
                }

                MoveComplete(cmd);
            });
        }

        /// <summary>
        /// Runs as async void, so callers do not wait for it. IsMoving stays true until about 0.8
        /// seconds after arrival, across both delays.
        /// </summary>
        private async void MoveComplete(string cmd)
        {
            if (IsDisposed)
            {
                return;
            }

            StopWalk();
            if (IsDisposed)
            {
                return;
            }

            TurnFront();
            // SuppressCancellationThrow returns true when Token is cancelled, and the sequence
            // then ends without sending cmd.
            if (await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow() || IsDisposed)
            {
                return;
            }

            AppCore.Facade.SendNotification(cmd);
            if (await UniTask.Delay(TimeSpan.FromSeconds(0.3f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow() || IsDisposed)
            {
                return;
            }

            // The TV cursor goes back to following its position and is shown again only after the
            // caller's command has had 0.3 seconds to act.
            _isMoving = false;
            if (_isTv)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName,
                    CursorLockConfig.CURSOR_POSITION);
                AppCore.Facade.SendNotification("storymapcmds_show_television_cursor");
                RemoteControlManager.IsShowCursor = true;
            }
            
            AppCore.Facade.SendNotification("storymapcmds_move_end_show_icon");
        }

        public async UniTask ShowCharacter()
        {
            ShowCharacter(true);
            // The effect holder's asset is loaded before anything is shown. The two clips then
            // load in parallel.
            await AppCore.Res.LoadAsync<GameObject>(Character_EffectHolder.Address, Token);
            if (IsDisposed)
            {
                return;
            }
            var clips = await UniTask.WhenAll(AppCore.Res.LoadAsync<AudioClip>("_com#storymap/audio/sound/sfxcgdt01002.ogg", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<AudioClip>("_com#storymap/audio/sound/sfxcgdt01016.ogg", Token).AsUniTask(true));
            if (IsDisposed)
            {
                return;
            }
            // WhenAll keeps argument order, so clips[0] is the first path, used for the walking
            // loop, and clips[1] is the second, used for the transfer sound.
            _transferAudioClip = clips[1].Result;
            _walkAudioClip = clips[0].Result;
            // Both models start at zero scale before activation, so PlayCharacter can grow them
            // into view.
            Character.transform.localScale = Vector3.zero;
            FaceCharacter.transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            Idle();
            if (IsDisposed)
            {
                return;
            }
            await PlayCharacter();
        }

        /// <summary>
        /// Both models scale to 1 over 0.5 seconds with an overshoot ease. The effect and transfer
        /// sound are skipped on low performance, but the 1.5 second wait happens in every case.
        /// </summary>
        private async UniTask PlayCharacter()
        {
            Character.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(Character);
            FaceCharacter.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(FaceCharacter);
            if (Perf.Overall != PerfLevel.Low)
            {
                EffectManager.PlayHolders(Character_EffectHolder.name, gameObject);
                Audio.Sound.Play("R.Main._com_storymap.audio.sound.sfxcgdt01016_ogg", _transferAudioClip);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(1.5f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
        }

        public async UniTask PlayWelcome()
        {
            Talk();
            // The voice line comes from the map proxy, and the talk animation is held for the
            // clip's length.
            IAudioPlaybackInfo info = await Audio.Voice.PlayAsync(_mapProxy.GetTipAudio(), Token);
            if (IsDisposed)
            {
                return;
            }

            // This delay does not suppress cancellation, so a cancelled Token ends the await with
            // an exception for the caller.
            await UniTask.Delay(TimeSpan.FromSeconds(info.Length), false, PlayerLoopTiming.Update, Token);
            if (IsDisposed)
            {
                return;
            }

            StopTalk();
        }

        /// <summary>
        /// Replays the transfer effect and sound, except on low performance. The first effect
        /// instance found on the holder is cached and deactivated before the replay.
        /// </summary>
        public void PlayEnterEffect()
        {
            if (Perf.Overall == PerfLevel.Low)
            {
                return;
            }

            try
            {
                if (_transferEffect == null)
                {
                    var transferEffect = EffectManager.GetIdentities(Character_EffectHolder.name, gameObject);
                    if (transferEffect is { Length: > 0 })
                    {
                        _transferEffect = transferEffect[0];
                    }
                }

                if (_transferEffect != null)
                {
                    _transferEffect.gameObject.SetActive(false);
                }
            }
            catch (Exception e)
            {
                // A failure while finding or hiding the effect is only logged, and the effect and
                // sound still play below.
                Log.Error(e);
            }

            EffectManager.PlayHolders(Character_EffectHolder.name, gameObject);
            Audio.Sound.Play("R.Main._com_storymap.audio.sound.sfxcgdt01016_ogg", _transferAudioClip);
        }

        public async void Talk()
        {
            if (IsDisposed)
            {
                return;
            }

            // Range with int arguments excludes the upper bound, so index is 0, 1 or 2 and the
            // default branch is a fallback.
            int index = UnityEngine.Random.Range(0, 3);
            RoleAnimationType roleAnimationType;
            string animationAddress;
            switch (index)
            {
                case 0:
                    roleAnimationType = RoleAnimationType.多宝_大地图_打招呼单手挥;
                    animationAddress = "_com/animancer/多宝_大地图_打招呼单手挥.anim";
                    break;
                case 1:
                    roleAnimationType = RoleAnimationType.多宝_大地图_打招呼双手挥;
                    animationAddress = "_com/animancer/多宝_大地图_打招呼双手挥.anim";
                    break;
                case 2:
                    roleAnimationType = RoleAnimationType.多宝_大地图_打招呼向前探;
                    animationAddress = "_com/animancer/多宝_大地图_打招呼向前探.anim";
                    break;
                default:
                    roleAnimationType = RoleAnimationType.多宝_大地图_打招呼单手挥;
                    animationAddress = "_com/animancer/多宝_大地图_打招呼单手挥.anim";
                    break;
            }

            // While walking, the run animation is left in place and no greeting plays.
            if (_isWalk)
            {
                return;
            }

            float duration = PlayAnima(roleAnimationType, animationAddress, true, 0.25f);
            // This delay has no Token, so it can finish after disposal, which the next check
            // handles.
            await UniTask.Delay(TimeSpan.FromSeconds(duration), false, PlayerLoopTiming.Update).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            // If a walk started during the greeting, the run animation is restored instead of
            // idle.
            if (_isWalk)
            {
                PlayAnima(RoleAnimationType.主角_通用_跑步, "_com/animancer/多宝_通用_跑步.anim", true, 0.25f);
            }
            else
            {
                Idle();
            }
        }

        public void StopTalk()
        {
            if (IsDisposed)
            {
                return;
            }

            if (!_isWalk)
            {
                Idle();
            }
        }

        public void Walk()
        {
            if (IsDisposed)
            {
                return;
            }

            _isWalk = true;
            PlayAnima(RoleAnimationType.主角_通用_跑步, "_com/animancer/多宝_通用_跑步.anim", true, 0.25f);
            // The previous loop is stopped first, so repeated Walk calls keep a single walking
            // sound. The clip is the one loaded in ShowCharacter.
            _walkAudio?.Stop();
            _walkAudio = Audio.Sound.Play("_com#storymap/audio/sound/sfxcgdt01002.ogg", _walkAudioClip, new PlayOptions { Loop = true });
        }

        public void StopWalk()
        {
            if (IsDisposed)
            {
                return;
            }

            _isWalk = false;
            Idle();
            _walkAudio?.Stop();
        }

        public void PlayHappy()
        {
            if (IsDisposed)
            {
                return;
            }

            // _isHappy is only recorded. StopHappy idles only when no walk is in progress.
            _isHappy = true;
            PlayAnima(RoleAnimationType.多宝_大地图_打招呼双手挥, "_com/animancer/多宝_大地图_打招呼双手挥.anim", true, 0.25f);
        }

        public void StopHappy()
        {
            if (IsDisposed)
            {
                return;
            }

            _isHappy = false;
            if (!_isWalk)
            {
                Idle();
            }
        }

        /// <summary>
        /// Each turn kills both rotation tweens first, so quick turns do not fight. Body and face
        /// rotate together over 0.1 seconds. Left and right yaw sit 70 degrees on either side of
        /// the front yaw of 180, with opposite roll.
        /// </summary>
        public void TurnLeft()
        {
            _rotateTween?.Kill();
            _faceRotateTween?.Kill();
            _faceRotateTween = FaceCharacter.transform.DOLocalRotate(new Vector3(7, 250, 18), 0.1f).SetLink(FaceCharacter);
            _rotateTween = Character.transform.DOLocalRotate(new Vector3(7, 250, 18), 0.1f).SetLink(Character);
        }

        public void TurnRight()
        {
            _rotateTween?.Kill();
            _faceRotateTween?.Kill();
            _faceRotateTween = FaceCharacter.transform.DOLocalRotate(new Vector3(7, 110, -18), 0.1f).SetLink(FaceCharacter);
            _rotateTween = Character.transform.DOLocalRotate(new Vector3(7, 110, -18), 0.1f).SetLink(Character);
        }

        public void TurnFront()
        {
            _rotateTween?.Kill();
            _faceRotateTween?.Kill();
            _faceRotateTween = FaceCharacter.transform.DOLocalRotate(new Vector3(7, 180, 0), 0.1f).SetLink(FaceCharacter);
            _rotateTween = Character.transform.DOLocalRotate(new Vector3(7, 180, 0), 0.1f).SetLink(Character);
        }

        public void Idle()
        {
            PlayAnima(RoleAnimationType.主角_通用_待机, "_com/animancer/多宝_通用_待机.anim", true, 0.25f);
        }

        public EffectHolder Character_EffectHolder { get; private set; }

        /// <summary>
        /// The holder is read from the widget's own transform. ShowCharacter loads its Address, and
        /// the effect calls use its name.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Character_EffectHolder = transform.GetComponent<EffectHolder>();
        }

        protected StoryMapCharacterWidget(Transform transform) : base(transform)
        {
        }

        private StoryMapProxy _mapProxy;
        /// <summary>
        /// Path fraction matching 8 length units, set in InitPath.
        /// </summary>
        private float _fastMovePercent;
        /// <summary>
        /// Length units per second when walking.
        /// </summary>
        private readonly float _moveSpeed = 3;
        private float _pathLength;

        /// <summary>
        /// Paused path tween with duration 1, used only as a position lookup through Goto.
        /// </summary>
        private Tween _pathTween;
        private Tween _moveTween;
        private Tween _rotateTween;
        private Tween _faceRotateTween;
        private bool _isVisible;
        private bool _isMoving;
        public bool IsMoving => _isMoving;

        private EffectIdentity _transferEffect;
        private AudioClip _walkAudioClip;
        private AudioClip _transferAudioClip;
        private IAudioPlaybackInfo _walkAudio;
        private bool _isTv;
        private bool _isWalk;
        private bool _isTalk;
        private bool _isHappy;
    }
}
