/*
 * Controls a sprite that the launcher shoots. Initialize picks the path points for the guidance
 * sprite and the change-effect address; other sprites get their path from InitPath, which must run
 * before Init, since Init reads the path positions. Show scales the sprite in and drops the old
 * tween references; StartMove then moves it left-right or along a looped path, and StopMove pauses
 * whichever tweens exist so StartMove can resume them. HitByPluger works only while canClick is
 * set: it reports the hit and stops this sprite's coroutines and tweens, and PlayHit then plays
 * the hit animation and change effect before hiding the sprite.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;
using DG.Tweening;
using System.Linq;
using App.Main;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public class White_SunSpriteController : BaseWidgetWithSObject
    {
        /// <summary>
        /// HitByPluger ignores hits while this is false; nothing in this class sets it, so the
        /// owner does.
        /// </summary>
        public bool canClick;
        /// <summary>
        /// Built by InitEffect on the first PlayHit, then restarted by toggling on later hits.
        /// </summary>
        public GameObject changeEffect;
        public Transform[] pathTrans;
        /// <summary>
        /// World positions taken in Init: the six path points, then the sprite's own starting
        /// position last, so one pass of the path ends where it began.
        /// </summary>
        private List<Vector3> _pathVecs;
        public int spriteNum;
        private Action<Transform, int> _hitCallBack;
        private Transform _thisTrans;
        /// <summary>
        /// _s is the looping left-right sequence, _tw the looping path tween, and _firstLeg the
        /// first move of the left-right pattern.
        /// </summary>
        private Sequence _s;
        private Tween _tw;
        private Tween _firstLeg;
        public BoxCollider Box { get; private set; }
        public GameObject Sprite { get; private set; }
        public GameObject Shadow { get; private set; }
        public SkinnedMeshRenderer Skinmeshrenderer { get; private set; }
        public Animator Anim { get; private set; }
        /// <summary>
        /// Id of the latest PlayAudio run; once set, StartMove does not start another chain.
        /// </summary>
        private CoroutineID _audioCor;
        private Transform _pathParent;
        /// <summary>
        /// Offsets 0 to 5 into the six children of the path parent; InitPath adds the sprite's id
        /// to them.
        /// </summary>
        private int[] _pathId;
        private string _effectAddress;

        /// <summary>
        /// _hasBeShot is set by a hit and _scaleFinish when the scale-in ends; this class never
        /// sets either back to false.
        /// </summary>
        public bool _hasBeShot;
        public bool _scaleFinish;

        protected White_SunSpriteController(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _pathId = new int[] { 0, 1, 2, 3, 4, 5 };
            pathTrans = new Transform[_pathId.Length];
            // The guidance sprite takes its path from the first child of "路径" under its parent, in
            // child order 0 to 5.
            if (transform.name.Contains("GuidanceSunSprite"))
            {
                _pathParent = BaseView.FindObject("路径", transform.parent).transform.GetChild(0);
                for (int i = 0; i < _pathId.Length; i++)
                {
                    pathTrans[i] = _pathParent.GetChild(_pathId[i]);
                }
            }
            var shadow = transform.Find("影子");
            if (shadow != null)
            {
                Shadow = shadow.gameObject;
            }
            // The guidance sprite reads the effect address from its own "ChangeEffect" child;
            // other sprites read it from one two levels up.
            if (gameObject.name.Contains("Guidance"))
            {
                _effectAddress = BaseView.FindObject("ChangeEffect", transform).GetComponent<EffectHolder>().Address;
            }
            else
            {
                _effectAddress = BaseView.FindObject("ChangeEffect", transform.parent.parent).GetComponent<EffectHolder>().Address;
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box = gameObject.GetComponent<BoxCollider>();
            Sprite = BaseView.FindObject("汉字新字教学@日精灵_NOani_0", transform);
            Skinmeshrenderer = BaseView.FindObject("汉字新字教学@日精灵_NOani_0/日精灵", transform).GetComponent<SkinnedMeshRenderer>();
            Anim = BaseView.FindObject("汉字新字教学@日精灵_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Rotates which child starts the path: id 2 gives children 2,3,4,5,0,1, and id 8 gives
        /// (i+8-6)%6, the same order.
        /// </summary>
        public void InitPath(Transform parent, int id)
        {
            _pathParent = parent;
            if (id > 5)
            {
                for (int i = 0; i < _pathId.Length; i++)
                {
                    pathTrans[i] = _pathParent.GetChild((_pathId[i] + id - 6) % 6);
                }
            }
            else
            {
                for (int i = 0; i < _pathId.Length; i++)
                {
                    pathTrans[i] = _pathParent.GetChild((_pathId[i] + id) % 6);
                }
            }
        }

        public void InitEffect()
        {
            var effect = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>(_effectAddress).Result);
            // Parented under the sprite, then placed 0.16 up and scaled 1.5 in local space.
            effect.transform.SetParent(transform);
            effect.transform.localPosition = new Vector3(0, 0.16f, 0);
            effect.transform.localScale = Vector3.one * 1.5f;
            changeEffect = effect.gameObject;
        }

        /// <summary>
        /// pathTrans must be filled by Initialize or InitPath first, or reading its positions
        /// fails.
        /// </summary>
        public void Init(Action<Transform, int> hitCallBack)
        {
            _thisTrans = transform;
            _pathVecs = new List<Vector3>();
            _hitCallBack = hitCallBack;
            for (int i = 0; i < pathTrans.Length; i++)
            {
                _pathVecs.Add(pathTrans[i].position);
            }
            _pathVecs.Add(_thisTrans.position);
        }

        public void Show(float scale = 1)
        {
            _thisTrans.localScale = Vector3.zero;
            // The tweens a hit killed are dropped here, so the next StartMove builds new ones.
            _s = null;
            _tw = null;
            _firstLeg = null;
            gameObject.SetActive(true);
            _thisTrans.DOScale(scale, 0.2f).SetLink(gameObject).OnComplete(() => {
                _scaleFinish = true;
            });
        }

        /// <summary>
        /// 被发射器射中
        /// </summary>
        public void HitByPluger()
        {
            // The callback runs before the coroutines tied to RefSObject are removed and before
            // the tweens are killed.
            if (canClick)
            {
                _hasBeShot = true;
                Box.enabled = false;
                _hitCallBack?.Invoke(transform, spriteNum);
                ILRSTunnel.CurrentScene.Coroutine.RemoveAll(RefSObject);
                // _s is killed on its own because a Sequence has no target; DOKill on the
                // transform kills _firstLeg and _tw, which target it.
                _s?.Kill();
                transform.DOKill();
            }
        }

        public void StartMove(int moveType)
        {
            // Other moveType values move nothing, though the audio chain still starts.
            if (_audioCor == null)
                _audioCor = ChineseCharacterUtility.StartCor(RefSObject, PlayAudio());
            switch (moveType)
            {
                case 1:
                    {
                        // r picks the first direction, and r1 picks the band from the sprite's
                        // side: x > 0 uses [1, 3], x <= 0 uses [-3, -1].
                        var r = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1;
                        var randomTime = UnityEngine.Random.Range(1.8f, 2.1f);
                        var centerX = _thisTrans.position.x;
                        var r1 = centerX > 0 ? 0 : 1;
                        var leftX = 0f;
                        var rightX = 0f;
                        var moveX = 0f;
                        var targetX = 0f;
                        if (r1 != 0)
                        {
                            leftX = -3f;
                            rightX = -1f;
                        }
                        else
                        {
                            leftX = 1f;
                            rightX = 3f;
                        }
                        var dotweenTime = 0f;
                        if (r != 0)
                        {
                            // First-leg time is the share of the band to cover times 1.8 s: at x =
                            // 2 with r = 1, (2-1)/(3-1)*1.8 = 0.9 s to reach x = 1, then the
                            // sequence loops 1→3→1 with randomTime per leg.
                            dotweenTime = (centerX - leftX) / (rightX - leftX) * 1.8f;
                            moveX = leftX;
                            targetX = rightX;
                        }
                        else
                        {
                            dotweenTime = (rightX - centerX) / (rightX - leftX) * 1.8f;
                            moveX = rightX;
                            targetX = leftX;
                        }
                        // The looping sequence exists only after the first leg completes, so an
                        // earlier call resumes the first leg. Either way, this resumes what
                        // StopMove paused.
                        if (_s != null)
                        {
                            _s.PlayForward();
                        }
                        else if (_firstLeg != null)
                        {
                            _firstLeg.Play();
                        }
                        else
                        {
                            // randomTime is fixed when the sequence is created, so resumed calls
                            // keep the first call's leg time.
                            _firstLeg = _thisTrans.DOMoveX(moveX, dotweenTime).SetLink(gameObject).OnComplete(() =>
                            {
                                _s = DOTween.Sequence().SetLink(gameObject);
                                _s.Append(_thisTrans.DOMoveX(targetX, randomTime).SetLink(gameObject)).Append(_thisTrans.DOMoveX(moveX, randomTime).SetLink(gameObject)).SetLoops(-1);
                            });
                        }
                        break;
                    }
                case 2:
                    {
                        // A full pass takes 5 to 7 s; it ends at the start point, so restarting
                        // the loop does not jump.
                        var _moveTime = UnityEngine.Random.Range(5f, 7f);
                        if (_tw != null)
                        {
                            _tw.PlayForward();
                        }
                        else
                        {
                            _tw = _thisTrans.DOPath(_pathVecs.ToArray(), _moveTime, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject); ;
                        }
                        break;
                    }
            }
        }

        private IEnumerator PlayAudio()
        {
            yield return Coro.Wait(1.5f);
            // Waits 1.5 s, then starts a new run of itself and stores its id, so the chain goes on
            // until the coroutines tied to RefSObject are removed.
            _audioCor = ChineseCharacterUtility.StartCor(RefSObject, PlayAudio());
        }

        public void PlayHit(Action callBack)
        {
            // Timeline: trigger Hit; after 0.6 s hide the sprite and shadow and show the change
            // effect; 1 s later restore them, re-enable the collider, deactivate the whole object
            // and call callBack.
            Anim.SetTrigger("Hit");
            ChineseCharacterUtility.StartCor(RefSObject, WaitingDestroySelf(callBack));
        }

        private IEnumerator WaitingDestroySelf(Action callBack)
        {
            yield return Coro.Wait(0.6f);
            Sprite.SetActive(false);
            Shadow.SetActive(false);
            if (changeEffect == null)
            {
                InitEffect();
            }
            else
            {
                // Toggling off then on reactivates an effect that is still active from an earlier
                // hit.
                changeEffect.SetActive(false);
                changeEffect.SetActive(true);
            }
            yield return Coro.Wait(1);
            Box.enabled = true;
            Sprite.SetActive(true);
            Shadow.SetActive(true);
            gameObject.SetActive(false);
            callBack?.Invoke();
        }

        /// <summary>
        /// 播放说话动画
        /// </summary>
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        /// <summary>
        /// 播放待机动画
        /// </summary>
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void StopMove()
        {
            // Null-safe, so it works whichever of the three tweens exist; StartMove resumes them.
            _firstLeg?.Pause();
            _s?.Pause();
            _tw?.Pause();
        }
    }
}
