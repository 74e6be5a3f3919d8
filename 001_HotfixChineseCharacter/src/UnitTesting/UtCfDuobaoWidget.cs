/*
 * Drives a fishing character that has three animators (body, head and rod) and a VerletRope
 * fishing line. Most actions fire the same trigger on all three animators so they stay in step. A
 * cast runs in order: PlayShuaiAnimation turns the rope on, Shuai throws the hook out to a target,
 * a take-back trigger plays, then LineEndToStart reels the hook in and turns the rope off. The
 * shared _isRope flag decides whether the per-frame loop registered in Initialize simulates the
 * rope. CatchEmpty chains these steps into one coroutine for a cast that catches nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using XPI;
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;
using Babybus.Evo.Rope;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtCfDuobaoWidget : BaseWidget
    {
        public GameObject waterEffect;
        /// <summary>
        /// Holds only the most recent coroutine started by CatchEmpty; OnDispose removes it from
        /// the scene.
        /// </summary>
        CoroutineID _coroutineID;
        ITimeHandler _updateTimeHandler;
        /// <summary>
        /// Set by PlayShuaiAnimation and cleared when LineEndToStart finishes, so the rope is
        /// simulated only while the line is out.
        /// </summary>
        bool _isRope;
        Animator _animator;
        Animator _headAnimator;
        Animator _fishingRodAnimator;
        GameObject _fishingLine;
        GameObject _lineEndObj;
        VerletRope _rope;
        MeshRenderer _ropeMesh;
        GameObject _vertigoEffect;
        public Transform lineStart;
        public Transform lineEnd;
        public Transform catchPos;
        public GameObject swordfishOutWaterEffect;

        protected override void Initialize()
        {
            base.Initialize();
            // This frame loop calls OnUpdate every frame for the widget's whole life; OnDispose
            // removes it.
            _updateTimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
        }

        protected override void OnDispose()
        {
            if (_coroutineID != null) SGlobal.CurrentScene?.Coroutine?.Remove(_coroutineID);
            if (_updateTimeHandler != null) SGlobal.CurrentScene?.Time?.Remove(_updateTimeHandler);
        }
        void OnUpdate(float time)
        {
            if (!_isRope) return;
            // The rope is advanced by the frame time passed in, and only while _isRope is set.
            _rope.Simulate(time);
        }

        public void CatchEmpty(Vector3 pos, Action callback)
        {
            // Storing the ID lets OnDispose stop the sequence. A second call overwrites the stored
            // ID, so only the newest sequence can be stopped that way.
            _coroutineID =  SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, CatchEmptyProcess(pos, callback));
        }

        /// <summary>
        /// Timing: 0.6s for the throw animation, then Shuai (one frame plus 0.3s), 1.0s of
        /// take-back, and a 0.3s reel-in. The callback therefore fires about 2.2s after the start,
        /// once the hook is back.
        /// </summary>
        public IEnumerator CatchEmptyProcess(Vector3 pos, Action callback)
        {
            PlayShuaiAnimation();
            yield return Coro.Wait(0.6f);
            yield return Shuai(pos);
            TakeBackQuick();
            yield return Coro.Wait(1.0f);
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs099.ogg");
            LineEndToStart(0.3f);
            yield return Coro.Wait(0.3f);
            callback?.Invoke();
        }
        public void PlayShuaiAnimation()
        {
            // Turning on the rope simulation here is what makes the line move. Shuai does not set
            // the flag, so this must run before it.
            _isRope = true;
            _fishingLine.SetActive(true);
            _animator.SetTrigger("Shuai");
            _headAnimator.SetTrigger("Shuai");
            _fishingRodAnimator.SetTrigger("Shuai");
        }

        public IEnumerator Shuai(Vector3 pos, Action action = null)
        {
            _ropeMesh.enabled = true;
            // One frame passes between showing the rope mesh and moving the hook.
            yield return null;
            _fishingLine.transform.SetParent(_fishingRodAnimator.transform);
            _lineEndObj.gameObject.SetActive(true);
            // The hook starts at the rod tip and is then detached, so its world-space move is no
            // longer carried along by the rod animation.
            lineEnd.position = lineStart.position;
            lineEnd.SetParent(null);
            bool isPlayeffect = false;
            // The rope length scales with the throw distance. For example, a distance of 6 with
            // segmentLength 0.5 gives 6 / 0.5 * 0.5 = 6, tweened up from 0 over 0.2s.
            float defaultRopLen = Vector3.Distance(lineStart.position, pos) / _rope.segmentLength * 0.5f;
            DOTween.To(() => 0f, (x) => { _rope.ropeSegLen = x; }, defaultRopLen, 0.2f)
                .SetLink(_rope.gameObject);
            lineEnd.DOMove(pos, 0.3f).SetLink(lineEnd.gameObject).OnUpdate(() =>
            {
                // The splash fires the first frame the hook's z reaches the water effect's z. The
                // isPlayeffect flag limits it to once per cast.
                if (!isPlayeffect&&lineEnd.position.z <= waterEffect.transform.position.z)
                {
                    EffectManager.PlayHolders(waterEffect.name, waterEffect);
                    Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs098.ogg");
                    // The effect jumps to the hook's world position, then its local height is
                    // pinned to 3.6 so it sits on the water surface and not at the hook's depth.
                    waterEffect.transform.position = lineEnd.position;
                    waterEffect.transform.localPosition = new Vector3(waterEffect.transform.localPosition.x,
                        3.6f,
                        waterEffect.transform.localPosition.z);
                    isPlayeffect = true;
                }
                
            });
            // This wait matches the 0.3s hook move, so the action runs after the hook arrives.
            yield return Coro.Wait(0.3f);
            action?.Invoke();
        }

        public void TakeBackLine()
        {
            _animator.SetTrigger("TakeBack");
            _headAnimator.SetTrigger("TakeBack");
            _fishingRodAnimator.SetTrigger("TakeBack");
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs105.ogg");
        }

        public void TakeBackQuick()
        {
            _animator.SetTrigger("TakeBackQuick");
            _headAnimator.SetTrigger("TakeBackQuick");
            _fishingRodAnimator.SetTrigger("TakeBackQuick");
        }

        public void LineEndToStart(float time)
        {
            // Parenting under lineStart and resetting local scale and rotation means the local
            // move to zero ends exactly at the line start.
            lineEnd.SetParent(lineStart);
            lineEnd.localScale = Vector3.one;
            lineEnd.localEulerAngles = Vector3.zero;
            // The rope shrinks to 0 over a fixed 0.2s, whatever time is passed for the hook's
            // move.
            DOTween.To(() => _rope.ropeSegLen, (x) => { _rope.ropeSegLen = x; }, 0f, 0.2f)
                .SetLink(_rope.gameObject);
            lineEnd.DOLocalMove(Vector3.zero, time).SetLink(lineEnd.gameObject).OnComplete(() =>
            {
                // All cleanup waits for the hook to arrive. That turns the rope simulation off and
                // hides the line and hook until the next PlayShuaiAnimation.
                _fishingLine.transform.SetParent(lineStart.parent);
                _lineEndObj.gameObject.SetActive(false);
                _isRope = false;
                _ropeMesh.enabled = false;
                _fishingLine.SetActive(false);
            });
        }

        public void ShortLine(float time)
        {
            // Shrinks the rope to 0.01 rather than 0 and leaves the simulation running. Unlike
            // LineEndToStart, the hook stays where it is.
            DOTween.To(() => _rope.ropeSegLen, (x) => { _rope.ropeSegLen = x; }, 0.01f, time)
                .SetLink(_rope.gameObject);
        }

        public IEnumerator TalkAndHold()
        {
            _animator.SetTrigger("Talk");
            _headAnimator.SetTrigger("Talk");
            // The voice is not awaited. Hold fires after a fixed 3.5s however long the clip is,
            // and the rod animator gets no Talk trigger.
            Audio.Voice.PlayAsync("unittestingcatchfish.seg/audio/voice/vcs05001.ogg", Token);
            yield return Coro.Wait(3.5f);
            _animator.SetTrigger("Hold");
            _headAnimator.SetTrigger("Hold");
            _fishingRodAnimator.SetTrigger("Hold");
        }

        public void PlaySad()
        {
            _animator.SetTrigger("Fail");
            _headAnimator.SetTrigger("Fail");
            _fishingRodAnimator.SetTrigger("Fail");
        }

        public void PlayHappy()
        {
            _animator.SetTrigger("Successful");
            _headAnimator.SetTrigger("Successful");
            _fishingRodAnimator.SetTrigger("Successful");
            Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs107.ogg");
            // The rod's local rotation is tweened to 15° on z and is not reset here.
            _fishingRodAnimator.transform.DOLocalRotate(new Vector3(0,0,15), 0.5f).SetLink(_fishingRodAnimator.gameObject);
        }

        public void PlayRight()
        {
            _animator.SetTrigger("Right");
            _headAnimator.SetTrigger("Right");
            _fishingRodAnimator.SetTrigger("Right");
        }

        public void PlayWrong()
        {
            _animator.SetTrigger("Wrong");
            _headAnimator.SetTrigger("Wrong");
            _fishingRodAnimator.SetTrigger("Wrong");
        }

        public void PlayGlobeFishHit()
        {
            _animator.SetTrigger("GlobeFishHit");
            _headAnimator.SetTrigger("GlobeFishHit");
            _fishingRodAnimator.SetTrigger("GlobeFishHit");
            // The dizzy effect appears 0.5s after the hit, together with its sound, and is hidden
            // at 1s. The turtle version below keeps it until 2.1s.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _vertigoEffect.SetActive(true);
                Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs101_1.ogg");
            }, 0.5f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _vertigoEffect.SetActive(false); },
                1);
        }

        public void PlayTurtleHit()
        {
            _animator.SetTrigger("TurtleHit");
            _headAnimator.SetTrigger("TurtleHit");
            _fishingRodAnimator.SetTrigger("TurtleHit");
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                    _vertigoEffect.SetActive(true);
                    Audio.Sound.Play("unittestingcatchfish.seg/audio/sound/sfxcgcs101_1.ogg");
                }, 0.5f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _vertigoEffect.SetActive(false); },
                    2.1f);
        }

        protected UtCfDuobaoWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            _animator = transform.GetComponent<Animator>();
            // Part lookups use the exact child names and paths of the character prefab, so
            // renaming objects in the prefab breaks these lookups.
            _headAnimator = FindObject("汉字@新多宝_NOani_0", transform).GetComponent<Animator>();
            _fishingRodAnimator = FindObject("鱼竿", transform).GetComponent<Animator>();
            _fishingLine = FindObject("Point002/Point001/Bone001/Bone010/Bone003/Bone009/Bone004/Bone007/钓鱼绳",
                _fishingRodAnimator.transform);
            _rope = _fishingLine.GetComponent<VerletRope>();
            _ropeMesh = _fishingLine.GetComponent<MeshRenderer>();
           
            // Both line ends are searched under the line's parent. This overwrites any values set
            // on the public fields.
            lineStart = FindObject("LineStart", _fishingLine.transform.parent).transform;
            lineEnd = FindObject("LineEnd", _fishingLine.transform.parent).transform;
            _lineEndObj = FindObject("鱼钩", lineEnd);
            catchPos = FindObject("被抓位置", transform).transform;
            _vertigoEffect = FindObject("pelvis/Spine1/通用眩晕效果01", transform);
            swordfishOutWaterEffect = FindObject("SwordfishOutWaterEffect",catchPos);
        }
    }
}
