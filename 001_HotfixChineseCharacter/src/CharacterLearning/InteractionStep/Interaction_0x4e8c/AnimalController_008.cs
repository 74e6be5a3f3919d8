/*
 * Drives one animal on the page through an entrance, optional tap feedback and an exit. PreInit
 * and Init must run first: they cache the Animator, the fly path parent and the two callbacks.
 * MoveOut plays the entrance, which is a jump forward or, for an object named with 七星瓢虫, a flight
 * along the fly path. Both entrances end by setting isJump, and the jump also arms click feedback.
 * CheckMoveOut waits until isJump is true and no feedback is playing before calling back, and
 * MoveRight then walks the animal to its target, shrinks it and reports through the move-over
 * callback.
 */
using System;
using System.Collections;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{

    public class AnimalController_008 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Parent whose children, in index order, are the waypoints of the flight in PlayFlyOut.
        /// </summary>
        private Transform _flyOut;
        private Animator _anim;
        /// <summary>
        /// True from an accepted tap until the feedback duration has passed; it blocks further
        /// feedback and holds back WaitForOut.
        /// </summary>
        public bool isShowingFeedback;
        /// <summary>
        /// Set true when the entrance tween completes; WaitForOut waits on it.
        /// </summary>
        public bool isJump;
        
        private Transform _thisTrans;
        private readonly float _moveTime = 3f;
        /// <summary>
        /// Distance that takes the full _moveTime; MoveRight scales its duration by distance over
        /// this.
        /// </summary>
        private readonly float _distanceMax = 3.81f;
        /// <summary>
        /// Set only when the jump entrance completes, to x 3, the landing height and the animal's
        /// current z.
        /// </summary>
        private Vector3 _targetPos;
        private bool _isBug;
        /// <summary>
        /// Set by MoveRight; once true, InitFeedback and PlayFeedback do nothing, so an exiting
        /// animal takes no taps.
        /// </summary>
        private bool _isOut;
        private Action _moveOver;
        private Action _playFeedback;

        private Collider _coll;
        private float _feedbackDuration;

        protected AnimalController_008 (Transform trans) : 
            base (trans) { }
        
        public void PreInit (Transform flyout)
        {
            _flyOut = flyout;
            // The Animator sits on the first child, not on this transform, so every trigger goes
            // there.
            _anim = transform.GetChild (0).GetComponent<Animator> ();
            transform.localEulerAngles = new Vector3 (0, 180, 0);
        }
        public void Init (int instanceNum, Action moveOver, Action playFeedback)
        {
            gameObject.SetActive (false);
            _thisTrans = transform;
            // Only instance number 1 counts as the bug; MoveRight skips the turn and the sound for
            // it.
            _isBug = instanceNum == 1;
            _moveOver = moveOver;
            _playFeedback = playFeedback;
        }
        
        public void CheckMoveOut (Action callBack)
        {
            ChineseCharacterUtility.StartCor (RefSObject, WaitForOut (callBack));
        }
        private IEnumerator WaitForOut (Action callBack)
        {
            // Keeps waiting until the entrance has finished and no feedback is running, so the
            // callback never cuts a feedback animation short.
            while (!isJump || isShowingFeedback)
            {
                yield return Coro.Wait (Time.deltaTime);
            }
            callBack?.Invoke ();
        }
        
        public void MoveRight ()
        {
            _isOut = true;
            PlayAnimState ("Move");
            // Fraction of the full run left to cover: from 1.905 units away m is 0.5 and the move
            // lasts 3 × 0.5 = 1.5 s, so the walking speed is the same wherever the animal starts.
            var m = Vector3.Distance (_thisTrans.position, _targetPos) / _distanceMax;
            // SetLink ties each tween to the GameObject, so DOTween kills it if the object is
            // destroyed.
            _thisTrans.DOMove (_targetPos, _moveTime * m).SetEase (Ease.Linear).OnComplete (delegate
            {
                // The shrink starts and the move-over callback is raised at once, without waiting
                // for the shrink to end.
                _thisTrans.DOScale (0, 0.3f).SetLink (gameObject);
                _moveOver?.Invoke ();
            }).SetLink (gameObject);
            if (!_isBug)
            {
                Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00509.ogg", false);
                // A blendable rotation, so the quarter turn runs alongside the move tween instead
                // of replacing it.
                _thisTrans.DOBlendableRotateBy (new Vector3 (0, -90, 0), 0.2f).SetLink (gameObject);
            }
        }
        public void MoveOut ()
        {
            gameObject.SetActive (true);
            // Objects named with 七星瓢虫 fly out instead of jumping and never arm click feedback.
            if (gameObject.name.Contains ("七星瓢虫"))
            {
                PlayFlyOut ();
                return;
            }
            PlayAnimState ("Jump");
            // The rise to height 0.117 and the local z move to 0 run together over the same 0.6 s;
            // only the rise completes the entrance.
            _thisTrans.DOMoveY (0.117f, 0.6f).SetEase (Ease.Linear).OnComplete (delegate
            {
                _targetPos = new Vector3 (3f, 0.117f, _thisTrans.position.z);
                isJump = true;
                InitFeedback ();
            }).SetLink (gameObject);
            _thisTrans.DOLocalMoveZ (0, 0.6f).SetEase (Ease.Linear).SetLink (gameObject);
            if(gameObject.name.Contains ("青蛙"))
                Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00508.ogg", false);
        }
        private void PlayFlyOut ()
        {
            // Copies the world positions of the fly path's children in order.
            var paths = new Vector3[_flyOut.childCount];
            for (int i = 0; i < paths.Length; i++)
                paths[i] = _flyOut.GetChild (i).position;
            _thisTrans.DOPath (paths, 0.6f, PathType.CatmullRom, 
                    PathMode.Full3D, 10).SetEase (Ease.Linear).SetLookAt (0.1f)
                .OnComplete (delegate
                {
                    isJump = true;
                    // The flying animal hides itself once it reaches the end of the path.
                    if (null != gameObject)
                        gameObject.SetActive (false);
                }).SetLink (gameObject);
            PlayAnimState ("Fly");
            Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00507.ogg", false);
        }

        private void PlayAnimState (string stateName)
        {
            _anim.SetTrigger (stateName);
        }

        private void InitFeedback ()
        {
            // If MoveRight started before the jump ended, no click handler is registered.
            if (_isOut)
                return;
            // The duration is how long one tap blocks the next: 2.7 s, 2 s or 1 s, chosen by name.
            if (gameObject.name.Contains ("刺猬"))
            {
                _feedbackDuration = 2.7f;
            }
            else if (gameObject.name.Contains ("毛毛虫"))
            {
                _feedbackDuration = 2f;
            }
            else
            {
                _feedbackDuration = 1f;
            }
            gameObject.OnClick (PlayFeedback);
            _coll = gameObject.GetComponent<Collider>();
        }
        private void PlayFeedback ()
        {
            if (_isOut)
                return;
            if (!isShowingFeedback && !gameObject.name.Contains ("七星瓢虫"))
            {
                isShowingFeedback = true;
                // The collider stays off until the timer below turns it back on, so taps during
                // feedback are ignored.
                _coll.enabled = false;
                PlayAnimState ("Feedback");
                ChineseCharacterUtility.Invoke (RefSObject, () =>
                {
                    isShowingFeedback = false;
                    _coll.enabled = true;
                }, _feedbackDuration);
                if (gameObject.name.Contains ("刺猬"))
                {
                    Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00514.ogg", false);
                }
                else if (gameObject.name.Contains ("毛毛虫"))
                {
                    // This sound starts 0.3 s after the feedback animation.
                    ChineseCharacterUtility.Invoke (RefSObject, 
                        () => Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00515.ogg", false), 0.3f);
                }
                else if (gameObject.name.Contains("青蛙"))
                {
                    Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00516.ogg", false);
                    Audio.Sound.Play ("z_0x4e8c.seg/audio/sound/sfxcgxzer00517.ogg", false);
                }
                // Raised once per accepted tap, after the animation, timer and sound have been
                // started.
                _playFeedback.Invoke ();
            }
        }
    }
}
