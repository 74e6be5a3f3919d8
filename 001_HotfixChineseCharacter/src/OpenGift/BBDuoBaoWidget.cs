/*
 * Drives the guide character, keeping its body and head animators in the same state. InitDuoBao
 * must run first: it caches both animators, stores the body's original rotation, tilts the body
 * and raises its render queue. MoveToNextPos walks a point path with a timed step sound and
 * returns a wait time for the caller. On the final segment it restores the render queue and plays
 * a voice line followed by a happy reaction. Call SetWalkSound before moving so that the sound key
 * is set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class BBDuoBaoWidget : BaseWidget
    {
        private OpenGiftProxy _proxy;
        private Animator _anim;
        private Animator _headAnim;
        /// <summary>
        /// Length of the last path passed to MoveToNextPos.
        /// </summary>
        private float _distance;
        private SkinnedMeshRenderer[] _duobaoRender; //多宝的皮肤meshRender
        /// <summary>
        /// The body's local rotation before InitDuoBao tilts it, which TurnToStart tweens back to.
        /// </summary>
        private Vector3 _oriRunEuler; //记录原跑步的欧拉角
        private string _walkSoundKey;

        protected BBDuoBaoWidget(Transform transform) : base(transform)
        {
        }

        public void InitDuoBao(OpenGiftProxy proxy)
        {
            _proxy = proxy;
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _headAnim = _anim.transform.Find("汉字@新多宝_NOani_0").GetComponent<Animator>();
            Transform ts = _anim.transform;
            _oriRunEuler = ts.localEulerAngles;
            ts.localEulerAngles = new Vector3(-12, 180, 0); //调整跑的方向
            _duobaoRender = ts.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Raised to 3002 here and set back to 2000 when MoveToNextPos finishes its final
            // segment.
            SetDuobaoRenderQueue(3002);
        }

        private void SetDuobaoRenderQueue(int queue = 2000)
        {
            for (int i = 0; i < _duobaoRender.Length; i++)
            {
                // Renderer.materials gives this renderer's own material instances, so the queue
                // change affects only this character.
                Material[] meshMaterials = _duobaoRender[i].materials;
                foreach (var mat in meshMaterials)
                {
                    mat.renderQueue = queue;
                }
            }
        }

        /// <summary>
        /// Plays Speak for t seconds, then goes to Idle and runs the action, which may be null.
        /// </summary>
        public void DuoBaoSpeak(Action action, float t)
        {
            SetBoolAnim("Speak");
            ChineseCharacterUtility.Invoke(() =>
            {
                SetBoolAnim("Idle");
                action?.Invoke();
            }, t);
        }

        /// <summary>
        /// 转回起点
        /// </summary>
        public void TurnToStart(Action action)
        {
            SetBoolAnim("Walk");
            _anim.transform.DOLocalRotate(_oriRunEuler, 0.5f).OnComplete(() =>
            {
                SetBoolAnim("Idle");
                action?.Invoke();
            }).SetLink(_anim.transform.gameObject);
        }

        /// <summary>
        /// 移动到下一个桥节点
        /// </summary>
        public float MoveToNextPos(List<Vector3> pathList, bool isEnd, TweenCallback callback = null,
            TweenCallback callback1 = null)
        {
            // Sums the segment lengths. Example: (0,0,0), (0,0,3), (4,0,3) gives 3 + 4 = 7, so
            // time = 7 / 1.7 ≈ 4.12 s. pathList needs at least one point, because pathList[0] is
            // the look-at target.
            _distance = 0;
            for (int i = 1; i < pathList.Count; i++)
            {
                _distance += Vector3.Distance(pathList[i], pathList[i - 1]);
            }

            float time = _distance / 1.7f;
            SetBoolAnim("Walk");
            // The step sound starts at 0.6 s and stops at 0.6 + (time - 0.7) = time - 0.1; in the
            // example that is about 4.02 s.
            DOTween.Sequence()
                .AppendInterval(0.6f)
                .AppendCallback(() => { Audio.Sound.PlayAsync(_walkSoundKey, Token, true); })
                .AppendInterval(time - 0.7f) //0.7是0.6转身和下面0.1缓冲时间
                .AppendCallback(() => { Audio.Sound.GetInfo(_walkSoundKey)?.Stop(false, true); }).SetLink(gameObject);
            // Turns toward the first point for 0.2 s, then starts the path tween and waits the
            // same time in parallel before the arrival step.
            DOTween.Sequence().Append(transform.DOLookAt(pathList[0], 0.2f)
                    .SetLink(gameObject))
                .AppendCallback(() =>
                {
                    SetBoolAnim("Run");
                    transform.DOPath(pathList.ToArray(), time, PathType.CatmullRom, PathMode.Full3D)
                        .SetLookAt(0.01f).SetEase(Ease.Linear);
                }).AppendInterval(time)
                .AppendCallback(() =>
                {
                    SetBoolAnim("Walk");
                    // On a middle segment the character turns to zero world rotation, and callback
                    // runs at once rather than after the turn.
                    if (!isEnd)
                    {
                        transform.DORotate(Vector3.zero, 0.2f).OnComplete(() => { SetBoolAnim("Idle"); })
                            .SetLink(gameObject);
                        callback?.Invoke();
                    }
                    else
                    {
                        // On the final segment callback1 runs at arrival. The voice, the Happy
                        // state and the return to Idle follow through tweens, Idle coming 0.3 s
                        // before the happy clip ends.
                        SetDuobaoRenderQueue(2000);
                        transform.DORotate(Vector3.zero, 0.2f).SetLink(gameObject);
                        _anim.transform.DOLocalRotate(new Vector3(-12, 180, 0), 0.3f).OnComplete(() =>
                        {
                            SetBoolAnim("Speak");
                            DOTween.Sequence().AppendInterval(Audio.Voice
                                    .Play("opengiftbuildbridge.seg/audio/voice/vgg03004.ogg",
                                        false)
                                    .Length)
                                .AppendCallback(() =>
                                {
                                    SetBoolAnim("Happy");
                                    Audio.Sound.PlayAsync(
                                        "opengiftbuildbridge.seg/audio/sound/sfxcggg01041.ogg",
                                        Token,
                                        false);
                                })
                                .AppendInterval(_proxy.GetClipLengthByName("多宝_互动_开心", _anim) - 0.3f)
                                .AppendCallback(() => { SetBoolAnim("Idle"); })
                                .SetLink(gameObject);
                        }).SetLink(_anim.transform.gameObject);
                        callback1?.Invoke();
                    }
                }).SetLink(gameObject);
            
            // Returned as the caller's wait, time + 0.3; that is about 4.42 s in the example.
            return time + 0.3f;
        }

        /// <summary>
        /// Clears all five bools on both animators before setting one, so no two of those five
        /// states stay true together.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName, true);
            _headAnim.SetBool(animName, true);
        }

        private void ResetAnim()
        {
            _anim.SetBool("Idle", false);
            _headAnim.SetBool("Idle", false);
            _anim.SetBool("Speak", false);
            _headAnim.SetBool("Speak", false);
            _anim.SetBool("Run", false);
            _headAnim.SetBool("Run", false);
            _anim.SetBool("Walk", false);
            _headAnim.SetBool("Walk", false);
            _anim.SetBool("Happy", false);
            _headAnim.SetBool("Happy", false);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Key that MoveToNextPos uses to start the looping step sound and later stop it.
        /// </summary>
        public void SetWalkSound(string key)
        {
            _walkSoundKey = key;
        }
    }
}
