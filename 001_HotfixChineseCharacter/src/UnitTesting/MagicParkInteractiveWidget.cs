/*
 * Runs the magic park's interactive props, choosing each object's behaviour from its GameObject's
 * name parsed into MagicParkInteractiveType. Initialize collects the animators, colliders, effects
 * and flight points each type needs. EnterMethod starts a timed reaction guarded by
 * _isInInteractive, and ExitMethod resets it. The timed DOTween callbacks and ExitMethod share
 * _isInInteractive and _isCharacter so that whichever finishes last closes the prop: ExitMethod
 * returns early inside the timed window, and the callback leaves the prop open while _isCharacter
 * is still true. The 喇叭花 type also keeps a repeating effect coroutine and a reusable audio handle
 * between entries.
 */
using System;
using System.Collections;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Aud;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class MagicParkInteractiveWidget : InteractiveBaseWidget
    {
        private MagicParkInteractiveType _type;
        /// <summary>
        /// Holds two world positions, read from children 2 and 3 at Initialize for 林鸟. The bird
        /// alternates between them.
        /// </summary>
        private Vector3[] _targetPoint;
        /// <summary>
        /// Starts at 0. The first 林鸟 entry flips it to 1 and flies to child 3's position, the
        /// second flips it back to 0 and flies to child 2's, and so on.
        /// </summary>
        private int _currentTargetIndex;
        /// <summary>
        /// Holds one Animator per child for 普通花朵 and 喇叭花, indexed the same way as the children.
        /// </summary>
        private Animator[] _animators;
        private GameObject[] _effects;

        /// <summary>
        /// Kept after the first 喇叭花 entry. Later entries resume this handle with Play and exits
        /// pause it, so no second sound is started.
        /// </summary>
        private IAudioPlaybackInfo _audioInfo;
        /// <summary>
        /// Keeps LoopShowLaBaHuaEffect repeating. It is cleared when the singing ends.
        /// </summary>
        private bool _isLoopShow;
        /// <summary>
        /// Handle of the running effect loop. It is removed before a new one starts, so at most one
        /// loop replays the effect.
        /// </summary>
        private ILRSCoroutine.CoroutineID _coroutine;


        protected override void Initialize()
        {
            // Enum.Parse throws when the object's name is not a member name, so scene objects must
            // be named after the enum.
            _type = (MagicParkInteractiveType)Enum.Parse(typeof(MagicParkInteractiveType), this.gameObject.name, true);
            switch (_type)
            {
                case MagicParkInteractiveType.花拱门:
                    this._animator = transform.GetComponent<Animator>();
                    this._collider = transform.GetComponent<Collider>();
                    this._effect = transform.GetChild(2).gameObject;
                    break;
                case MagicParkInteractiveType.水池:
                    this._collider = transform.GetChild(0).GetComponent<Collider>();
                    break;
                case MagicParkInteractiveType.林鸟:
                    // The bird's Animator is on child 0 rather than the root, so CurveMover later
                    // moves that child's GameObject, not the whole widget.
                    this._animator = transform.GetChild(0).GetComponent<Animator>();
                    this._collider = transform.GetChild(1).GetComponent<Collider>();
                    _targetPoint = new Vector3[2];
                    // The positions are read once here. Moving the marker children afterwards does
                    // not change the flight targets.
                    this._targetPoint[0] = this.transform.GetChild(2).position;
                    this._targetPoint[1] = this.transform.GetChild(3).position;
                    break;
                case MagicParkInteractiveType.普通花朵:
                {
                    this._collider = transform.GetComponent<Collider>();
                    var childCount = transform.childCount;
                    _animators = new Animator[childCount];
                    for (var i = 0; i < childCount; i++)
                    {
                        // Every child must carry an Animator, because EnterMethod and ExitMethod
                        // call SetBool on each entry without a null check.
                        _animators[i] = transform.GetChild(i).GetComponent<Animator>();
                    }

                    break;
                }
                case MagicParkInteractiveType.喇叭花:
                {
                    this._collider = this.transform.GetComponent<Collider>();
                    var childCount = this.transform.childCount;
                    _animators = new Animator[childCount];
                    for (int i = 0; i < childCount; i++)
                    {
                        _animators[i] = transform.GetChild(i).GetComponent<Animator>();
                    }

                    // Only a single-child 喇叭花 looks up its 唱歌特效 object. With any other child count
                    // _effect is not set here, and the effect loop starts only if _effect is
                    // non-null.
                    if (childCount == 1)
                    {
                        _effect = BaseView.FindObject("唱歌特效", _animators[0].transform);
                    }

                    break;
                }
            }
            base.Initialize();
        }

        public override void EnterMethod()
        {
            // base.EnterMethod runs first for every type, including 水池, which adds nothing of its
            // own.
            base.EnterMethod();
            switch (_type)
            {
                case MagicParkInteractiveType.花拱门:
                    // A second entry during the 2-second open window is ignored, so the timer is
                    // never started twice.
                    if (_isInInteractive)
                        return;
                    _isInInteractive = true;
                    EffectManager.ShowHolders(_effect.name, _effect);
                    _animator.SetBool("Open", true);
                    // After 2 s the callback releases the guard. If _isCharacter is false it
                    // closes the arch and hides the effect; otherwise the arch stays open until
                    // ExitMethod. SetLink kills the sequence if the GameObject is destroyed first.
                    DOTween.Sequence()
                        .AppendInterval(2f).AppendCallback(() =>
                        {
                            _isInInteractive = false;
                            if (!_isCharacter)
                            {
                                _animator.SetBool("Open", false);
                                EffectManager.HideHolders(_effect.name, _effect);
                            }
                        }).SetLink(gameObject);
                    break;
                case MagicParkInteractiveType.水池:
                    break;
                case MagicParkInteractiveType.林鸟:
                    if (_isInInteractive)
                        return;
                    _isInInteractive = true;
                    Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.audio.sound.sfxcgcs083_ogg, false);
                    _animator.SetBool("Fly", true);
                    if (_currentTargetIndex == 0)
                        _currentTargetIndex = 1;
                    else
                        _currentTargetIndex = 0;
                    // The guard stays set until CurveMover's completion callback runs, so taps
                    // during the flight are ignored.
                    CurveMover.Move(_animator.gameObject, _targetPoint[_currentTargetIndex], 1f, () =>
                    {
                        _isInInteractive = false;
                        _animator.SetBool("Fly", false);
                    });
                    break;
                case MagicParkInteractiveType.普通花朵:
                    if (_isInInteractive)
                        return;
                    _isInInteractive = true;
                    Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.audio.sound.sfxcgcs082_ogg, false);
                    for (var i = 0; i < _animators.Length; i++)
                    {
                        _animators[i].SetBool("Open", true);
                    }
                    // Uses the same timed pattern as the arch, with 3 s. The callback always
                    // clears the guard but closes the flowers only when _isCharacter is false.
                    DOTween.Sequence()
                        .AppendInterval(3f).AppendCallback(() =>
                        {
                            _isInInteractive = false;
                            if (!_isCharacter)
                            {
                                for (var i = 0; i < _animators.Length; i++)
                                {
                                    _animators[i].SetBool("Open", false);
                                }
                            }
                        }).SetLink(gameObject);
                    break;
                case MagicParkInteractiveType.喇叭花:
                {
                    if (_isInInteractive)
                        return;
                    _isInInteractive = true;
                    // The first entry creates the sound and stores its handle. Later entries
                    // resume that handle instead of layering a new sound.
                    if (_audioInfo != null)
                    {
                        _audioInfo.Play();
                    }
                    else
                    {
                        _audioInfo = Audio.Sound.Play(R.Main.UnitTesting.unittestingfindrabbitmagicpark_seg.audio.sound.sfxcgcs084_ogg, true);
                    }
            
                    for (var i = 0; i < _animators.Length; i++)
                    {
                        _animators[i].SetBool("Sing", true);
                    }
                    // Removes any loop left from an earlier entry before a new one may start. When
                    // CurrentScene is null, the ?. skips the coroutine calls.
                    ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutine);
                    if (_effect != null)
                    {
                        _isLoopShow = true;
                        _coroutine = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, LoopShowLaBaHuaEffect());
                    }

                    DOTween.Sequence()
                        .AppendInterval(3f).AppendCallback(() =>
                        {
                            _isInInteractive = false;
                            // While _isCharacter is still true, the singing, sound and effect loop
                            // all keep going, and ExitMethod stops them later.
                            if (!_isCharacter)
                            {
                                _isLoopShow = false;
                                ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutine);
                                if (_audioInfo != null)
                                {
                                    _audioInfo.Pause();
                                }
                                for (var i = 0; i < _animators.Length; i++)
                                {
                                    _animators[i].SetBool("Sing", false);
                                }
                                if (_effect != null)
                                {
                                    EffectManager.HideHolders(_effect.name, _effect);
                                }
                            }
                        }).SetLink(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Undoes the open or singing state only when no timed reaction is running; during one, the
        /// pending callback does the closing. 水池 and 林鸟 have nothing to reset here.
        /// </summary>
        public override void ExitMethod()
        {
            base.ExitMethod();
            switch (_type)
            {
                case MagicParkInteractiveType.花拱门:
                    if (_isInInteractive) return;
                    _animator.SetBool("Open", false);
                    EffectManager.HideHolders(_effect.name, _effect);
                    break;
                case MagicParkInteractiveType.普通花朵:
                    if (_isInInteractive) return;
                    for (var i = 0; i < _animators.Length; i++)
                    {
                        _animators[i].SetBool("Open", false);
                    }
                    break;
                case MagicParkInteractiveType.喇叭花:
                    if (_isInInteractive) return;
                    // Clearing _isLoopShow ends LoopShowLaBaHuaEffect at its next check, and
                    // Remove stops it right away.
                    _isLoopShow = false;
                    ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutine);
                    if (_audioInfo != null)
                    {
                        _audioInfo.Pause();
                    }
                    for (var i = 0; i < _animators.Length; i++)
                    {
                        _animators[i].SetBool("Sing", false);
                    }
                    if (_effect != null)
                    {
                        EffectManager.HideHolders(_effect.name, _effect);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Replays the singing effect by hiding and reshowing it every 2.8 s. The same wait object
        /// is reused on each pass, and the loop ends at the first check after _isLoopShow turns
        /// false.
        /// </summary>
        private IEnumerator LoopShowLaBaHuaEffect()
        {
            var waitTime = Coro.Wait(2.8f);
            while (_isLoopShow)
            {
                EffectManager.HideHolders(_effect.name, _effect);
                EffectManager.ShowHolders(_effect.name, _effect);
                yield return waitTime;
            }
        }

        public override void HideEffect()
        {
            base.HideEffect();
            // Deactivates every object in _effects after the base hiding. A null or empty array is
            // skipped.
            if (_effects != null && _effects.Length >0)
            {
                foreach (var effect in _effects)
                {
                    effect.SetActive(false);
                }
            }
        }

        protected MagicParkInteractiveWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder() => base.InitFinder();
    }
}
