/*
 * Drives a dragged character along a road toward a goal trigger in a 3D interaction, then resets
 * it after each hit until the third hit ends the sequence. SetData must run first: it fills the
 * road, hint and target collections from the widget and builds the character effect. Init then
 * records starting positions and runs Show, and only in Show's callback creates a drag handler,
 * left disabled for the caller to enable. While dragging, OnDrag clamps the sprite's z, sets its
 * height by casting rays at objects named "拱形", and keeps a roll road part and a cover a fixed
 * distance ahead. Releasing sends the sprite back, unless all three readiness flags are set and it
 * is near the target. A trigger whose name contains "终点" counts a hit, plays the pull animation
 * and resets through BackToOri, which also invokes the finish callback.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class First_SpriteController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Lower clamp for z in OnDrag, recomputed on every drag frame from _hitNum and the three
        /// readiness flags.
        /// </summary>
        public float minZ;
        public DragEvent3D dragEvent3D;
        public float tempTime = 1;
        private float _waitCharacterTime = 1f;
        /// <summary>
        /// Number of goal triggers reached; the value 3 switches BackToOri and PlayEndTalk to the
        /// ending path.
        /// </summary>
        private int _hitNum;
        /// <summary>
        /// Set by a goal trigger and cleared by HitTarget, so each trigger starts at most one pull
        /// sequence.
        /// </summary>
        private bool _isHitTarget;
        private float _tempDisAuto = 1f;
        private float _waitToCoverTime = 0.7f;
        private float _beginDragLimit = 0.25f;
        /// <summary>
        /// Z below which OnDrag shrinks the roll road part, and the z that AutoMove and
        /// AutoMoveToTarget send it to.
        /// </summary>
        private float _tempz = -1.79f;
        /// <summary>
        /// Gap in z kept between the sprite and the roll road part ahead of it; the road cover is
        /// placed relative to the same point.
        /// </summary>
        private float _distance = 0.3f;
        private float _coverDistance = 3f;
        /// <summary>
        /// Used both as the pull coroutine's wait and as the duration of the slide after a hit, so
        /// the two end together.
        /// </summary>
        private float _hitTargetAnimTime = 4f;
        private string _endPosName = "终点";
        public GameObject VertigoEffect { get; private set; }
        public GameObject ProgressEffect { get; private set; }
        public GameObject FoodDisEffect { get; private set; }
        public Transform HandTrans { get; private set; }
        public Animator DJAnim { get; private set; }
        public Animator Anim { get; private set; }
        public Transform Sprite { get; private set; }
        public BoxCollider Col { get; private set; }
        /// <summary>
        /// _minZ is the end z for automatic moves; _maxZ is the upper clamp while dragging.
        /// </summary>
        private float _minZ = -1.7f;
        private float _maxZ = 1.13f;
        /// <summary>
        /// Cover positions, filled in Show's callback after the first cover has slid into place,
        /// and indexed like roadCovers.
        /// </summary>
        private List<Vector3> _oriRoadPos;
        private Vector3 _oriVec3;
        private Action _finishCallBack;
        private int _num;
        private bool _isHasDrag;
        private Action _upCallBack;
        private Action _downCallBack;
        /// <summary>
        /// Looping hint tween from RollRoadHint, killed on press and on any trigger so it cannot
        /// fight the drag.
        /// </summary>
        private Sequence _s;
        /// <summary>
        /// Set by PlayEndTalk when the final voice ends; WaitToFinishTalk polls it.
        /// </summary>
        private bool _isEndTalkFinish;
        private Camera _cam;
        /// <summary>
        /// Index into targetGoTrans, rollRoadParts, roadCovers and scrollHints that selects the
        /// current target.
        /// </summary>
        public int hitTargetNum;
        /// <summary>
        /// These flags gate the deeper drag limits in OnDrag, auto-completion in AutoMoveToTarget
        /// and the scroll hint in SetRollRoadOri.
        /// </summary>
        public bool isFirstBridgeAlready;
        public bool isSecondBridgeAlready;
        public bool isTargetScaleAlready;
        public Transform[] roadCovers;
        public List<GameObject> needChangeLayers;
        public List<GameObject> hitTargetEffects;
        public Transform[] rollRoadParts;
        private List<Vector3> _oriRollRoadPos;
        public List<Transform> targetGoTrans;
        /// <summary>
        /// Snapshots taken in Init, index-aligned with targetGoTrans, so BackTargetGoTrans can
        /// restore parent and local transform.
        /// </summary>
        private List<Transform> _oriTargetGoTransParent;
        private List<Vector3> _oriTargetGoTransVec3;
        private List<Vector3> _oriTargetGoTransEuler;
        private List<Vector3> _oriTargetGoTransScale;
        private GameObject _characterEffect;
        public List<GameObject> scrollHints;
        private Interaction_0x7532_Widget _widget;

        protected First_SpriteController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds children by path. DJAnim and HandTrans are not assigned here, which is why uses of
        /// DJAnim are null-checked.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            VertigoEffect = BaseView.FindObject("酉鸡_NOani_0/all_point/pelvis/Spine2/ribcage/end_18/head/精灵眩晕_酉鸡", transform);
            FoodDisEffect = BaseView.FindObject("食物消失效果", transform);
            Anim = BaseView.FindObject("酉鸡_NOani_0", transform).GetComponent<Animator>();
            Sprite = transform;
            Col = BaseView.FindObject("box", transform).GetComponent<BoxCollider>();
        }

        /// <summary>
        /// Replaces the public collections with single-element ones, except the seven layer
        /// objects, and returns this for chaining. Init and Show read these arrays, so this must
        /// run first.
        /// </summary>
        public First_SpriteController SetData(Interaction_0x7532_Widget widget, string word)
        {
            _widget = widget;
            _characterEffect = widget.CharacterEffect;
            ProgressEffect = widget.ProgressEffect;
            LoadCharacter(word, _characterEffect.transform);
            roadCovers = new Transform[] { widget.FirRoadCovers0.transform };
            needChangeLayers = new List<GameObject>()
            {
                widget.FirNeedChangeLayers0,
                widget.FirNeedChangeLayers1,
                widget.FirNeedChangeLayers2,
                widget.FirNeedChangeLayers3,
                widget.FirNeedChangeLayers4,
                widget.FirNeedChangeLayers5,
                widget.FirNeedChangeLayers6,
            };
            hitTargetEffects = new List<GameObject>()
            {
                widget.FirHitTargetEffects0,
            };
            rollRoadParts = new Transform[] { widget.FirRollRoadParts0.transform };
            targetGoTrans = new List<Transform>()
            {
                widget.FirTargetGoTrans0.transform,
            };
            scrollHints = new List<GameObject>()
            {
                widget.FirScrollHints1
            };
            return this;
        }

        /// <summary>
        /// Shows the parent only while the effect prefab is loaded, instantiated and colored, then
        /// hides it again; OnTriggerEnter toggles it back on for each hit. The load blocks on
        /// .Result.
        /// </summary>
        private void LoadCharacter(string name, Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            var characterEffect = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            var go = UnityEngine.Object.Instantiate(characterEffect, parent);
            var characterEffectWidget = AddWidget<CharacterEffectWidget>(go.transform);
            characterEffectWidget.GetCharacterEffect(name, CharacterEffectType.叠字);
            var faceColor = Color.white;
            var outlineColor = Color.white;
            ColorUtility.TryParseHtmlString("#62B9FF", out faceColor);
            ColorUtility.TryParseHtmlString("#FFFFFF", out outlineColor);
            characterEffectWidget.SetFaceColor(faceColor);
            characterEffectWidget.SetOutLineColor(outlineColor);
            parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// On each enable, rewinds DJAnim to the start of state "0" and freezes it with speed 0;
        /// trigger contacts go to OnTriggerEnter.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnEnableEvent(() =>
            {
                if (null != DJAnim)
                {
                    DJAnim.Play("0", 0, 0f);
                    DJAnim.speed = 0;
                }
            });
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Snapshots target and roll-road transforms before anything moves, stores the callbacks,
        /// and defers creating the drag handler until Show completes. initFinish therefore fires
        /// only after the intro tweens.
        /// </summary>
        public virtual void Init(Action finishCallBack, Action upCallBack, Action downCallBack, Action initFinish)
        {
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            if (targetGoTrans != null && targetGoTrans.Count > 0)
            {
                _oriTargetGoTransParent = new List<Transform>();
                _oriTargetGoTransVec3 = new List<Vector3>();
                _oriTargetGoTransEuler = new List<Vector3>();
                _oriTargetGoTransScale = new List<Vector3>();
                for (int i = 0; i < targetGoTrans.Count; i++)
                {
                    _oriTargetGoTransParent.Add(targetGoTrans[i].parent);
                    _oriTargetGoTransVec3.Add(targetGoTrans[i].localPosition);
                    _oriTargetGoTransEuler.Add(targetGoTrans[i].localEulerAngles);
                    _oriTargetGoTransScale.Add(targetGoTrans[i].localScale);
                }
            }

            // World positions are stored here; SetRollRoadOri restores them with world-space
            // moves.
            if (rollRoadParts != null && rollRoadParts.Length > 0)
            {
                _oriRollRoadPos = new List<Vector3>();
                for (int i = 0; i < rollRoadParts.Length; i++)
                {
                    _oriRollRoadPos.Add(rollRoadParts[i].position);
                }
            }

            _oriRoadPos = new List<Vector3>();
            // Start position of the sprite; it is the return point for backType 0 and the
            // reference for drag distance and CheckSpritePos.
            _oriVec3 = transform.position;
            _finishCallBack = finishCallBack;
            _upCallBack = upCallBack;
            _downCallBack = downCallBack;
            Show(() =>
            {
                for (int i = 0; i < roadCovers.Length; i++)
                {
                    _oriRoadPos.Add(roadCovers[i].transform.position);
                }
                dragEvent3D = AddWidget<DragEvent3DWidget>(transform)
                    .SetDrag(_cam, OnDown, OnDrag, OnUp);
                // Dragging starts disabled; BackToLastOri, BackToOri or the caller turns it on.
                dragEvent3D.enabled = false;
                initFinish?.Invoke();
            });
        }

        /// <summary>
        /// Stops the road hint, hides scroll hints and starts a looping walk sound, which OnUp or
        /// the goal trigger stops.
        /// </summary>
        private void OnDown(DragEvent3D dr)
        {
            if (_s != null)
            {
                _s.Kill();
                _s = null;
            }

            SetScrollHint(false);
            _downCallBack?.Invoke();
            var t = Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzjia09803.ogg", false);
            t.Loop = true;
        }

        protected virtual void OnDrag(DragEvent3D dr)
        {
            PlayWalk();
            // Example: with _hitNum 0 and no first bridge, minZ is 0.278, so z stays within
            // [0.278, 1.13]. With the first bridge it drops to -0.66, and with both bridges to
            // -1.47. The target-scale check leaves -1.47 unchanged.
            if (_hitNum == 0 || _hitNum == 1)
            {
                if (isFirstBridgeAlready)
                {
                    minZ = -0.66f;
                    if (isSecondBridgeAlready)
                    {
                        minZ = -1.47f;
                        if (isTargetScaleAlready)
                        {
                            minZ = -1.47f;
                        }
                    }
                }
                else
                {
                    minZ = 0.278f;
                }
            }
            else if (_hitNum == 2)
            {
                if (isFirstBridgeAlready)
                {
                    minZ = -0.07f;

                    if (isSecondBridgeAlready)
                    {
                        minZ = -1.47f;
                        if (isTargetScaleAlready)
                        {
                            minZ = -1.47f;
                        }
                    }
                }
                else
                {
                    minZ = 0.8f;
                }
            }
            // Takes whatever z the sprite has now and clamps it; x and y are then overwritten
            // below.
            float z = Mathf.Clamp(transform.position.z, minZ, _maxZ);
            float y = 0.6f;
            float targetNextBridgePart1Height = 0.45f;
            // Rays start at y 2 and point straight down. On an object named "拱形" the sprite rides
            // 0.15 above the hit; otherwise it stays at y 0.6.
            var hit1 = RayToCheck(new Vector3(0.22f, 2, z), "拱形");
            if (hit1.isHit)
            {
                y = hit1.y + 0.15f;
            }
            // A second ray, _distance ahead, sets the roll part's height; without a hit it uses
            // 0.45.
            var hit2 = RayToCheck(new Vector3(0.22f, 2, z - _distance), "拱形");
            if (hit2.isHit)
            {
                targetNextBridgePart1Height = hit2.y;
            }
            rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, targetNextBridgePart1Height, z - _distance);
            rollRoadParts[0].localScale = new Vector3(0.8f, 0.8f, 1f);
            // Example: if z - _distance is -1.85, t = 0.06 / 0.11 ≈ 0.55 and both scales become
            // 0.8 × 0.45 ≈ 0.36. At -1.90 or below, t ≥ 1 and the scale clamps to 0, with the part
            // held at z -1.9.
            if ((z - _distance) < _tempz)
            {
                float t = -(z - _distance - _tempz) / 0.11f;
                float rollScale1 = Mathf.Clamp(0.8f * (1 - t), 0, 0.8f);
                float rollScale2 = Mathf.Clamp(0.8f * (1 - t), 0, 0.8f);
                rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, targetNextBridgePart1Height, -1.9f);
                rollRoadParts[0].localScale = new Vector3(rollScale1, rollScale2, 1);
            }
            transform.position = new Vector3(0.22f, y, z);
            // The cover trails the roll part by a fixed 2.742 in z at height 1.2.
            roadCovers[0].transform.position = new Vector3(0.211f, 1.2f, (z - _distance) - 2.742f);
        }

        /// <summary>
        /// Stops the walk loop, then lets AutoMoveToTarget decide. If an automatic finish starts,
        /// the callback is skipped and the sprite is not sent back.
        /// </summary>
        private void OnUp(DragEvent3D dr)
        {
            var music = Sound.GetInfo("z_0x7532.seg/audio/sound/sfxcgxzjia09803.ogg");
            music?.Stop(false, true);
            AutoMoveToTarget(() =>
            {
                _upCallBack?.Invoke();
                // A release more than 0.25 in z from the start counts as a real drag and triggers
                // the vertigo path in BackToLastOri.
                if (Mathf.Abs(transform.position.z - _oriVec3.z) > _beginDragLimit)
                {
                    _isHasDrag = true;
                }
                Col.enabled = false;
                PlayIdle();
                BackToLastOri(hitTargetNum);
            });
        }

        /// <summary>
        /// Restarts the road hint. If the part's local z is more than _distance beyond the start z,
        /// it first moves there in 0.1 s. Then an endless loop moves it 0.2 lower in z over 0.5 s,
        /// restarting each time.
        /// </summary>
        public void RollRoadHint()
        {
            rollRoadParts[0]?.DOKill();
            _s?.Kill();
            if ((rollRoadParts[0].localPosition.z - _oriVec3.z) > _distance)
            {
                rollRoadParts[0].DOMoveZ(_oriVec3.z - _distance, 0.1f).SetEase(Ease.Linear)
               .SetLink(rollRoadParts[0].gameObject).OnComplete(() =>
               {
                   _s = DOTween.Sequence().SetLink(gameObject);
                   _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z - 0.2f, 0.5f).SetEase(Ease.Linear)
               .SetLink(gameObject)).SetLoops(-1);
               });
            }
            else
            {
                _s = DOTween.Sequence().SetLink(gameObject);
                _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z - 0.2f, 0.5f).SetEase(Ease.Linear)
               .SetLink(gameObject)).SetLoops(-1);
            }
        }

        /// <summary>
        /// Completes the run automatically only when all three flags are set and the sprite is
        /// within 1 unit of the current target. Sprite, roll part and cover then tween to their end
        /// z over 0.3 s, and callback is not invoked.
        /// </summary>
        protected virtual void AutoMoveToTarget(Action callback)
        {
            bool isFinish = true;
            if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready
                && Vector3.Distance(transform.position, targetGoTrans[hitTargetNum].position) < _tempDisAuto)
            {
                isFinish = false;
                transform.DOLocalMoveZ(_minZ, 0.3f).SetEase(Ease.Linear)
               .SetLink(gameObject);
                rollRoadParts[hitTargetNum].DOLocalMoveZ(_tempz, 0.3f).SetEase(Ease.Linear).SetLink(rollRoadParts[hitTargetNum].gameObject);
                // End z of the cover is _minZ - _distance - _coverDistance = -1.7 - 0.3 - 3 =
                // -5.0.
                roadCovers[hitTargetNum].DOLocalMoveZ(_minZ - _distance - _coverDistance, 0.3f).SetEase(Ease.Linear).SetLink(roadCovers[hitTargetNum].gameObject);
            }
            if (isFinish)
            {
                callback?.Invoke();
            }
        }

        /// <summary>
        /// Runs once per goal trigger because _isHitTarget is cleared here. After the pull
        /// coroutine, the sprite idles and BackToOri resets or finishes.
        /// </summary>
        protected void HitTarget()
        {
            if (_isHitTarget)
            {
                PlayEndTalk();
                Col.enabled = false;
                _isHitTarget = false;
                RefSObject.StartCor(PlayPullRadish(() =>
                {
                    PlayIdle();
                    BackToOri();
                }));
            }
        }

        /// <summary>
        /// backType 0 returns to the recorded start; 1 and 2 use the world position of the first or
        /// second target's original parent. Other values also fall back to the start.
        /// </summary>
        private void BackToLastOri(int backType)
        {
            Vector3 moveToPos = _oriVec3;
            switch (backType)
            {
                case 0:
                    moveToPos = _oriVec3;
                    break;
                case 1:
                    moveToPos = _oriTargetGoTransParent[0].transform.position;
                    break;
                case 2:
                    moveToPos = _oriTargetGoTransParent[1].transform.position;
                    break;
            }
            // When there was no real drag, input returns when this 0.3 s move completes. Otherwise
            // it returns after the roughly 2.6 s vertigo coroutine.
            transform.DOMove(moveToPos, 0.3f).SetEase(Ease.Linear)
                .SetLink(gameObject).OnComplete(() =>
                {
                    if (!_isHasDrag)
                    {
                        dragEvent3D.enabled = true;
                        Col.enabled = true;
                    }
                });
            if (_isHasDrag)
            {
                Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzjia09801.ogg", PlayPolicy.全部播放);
                RefSObject.StartCor(PlayVertigo(() =>
                {
                    _isHasDrag = false;
                    dragEvent3D.enabled = true;
                    Col.enabled = true;
                }));
            }
            Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzyou09701.ogg");
            SetRollRoadOri(backType, true);
            // backType also indexes roadCovers and _oriRoadPos, so it must be a valid index there.
            roadCovers[backType].transform.DOLocalMove(_oriRoadPos[backType], 0.3f).SetEase(Ease.Linear)
      .SetLink(roadCovers[backType].gameObject);
        }

        /// <summary>
        /// Waits one frame at a time as long as the end-talk flag stays false, then waits 0.3 s
        /// more. It then changes layers, hides the sprite and covers, and reports completion.
        /// </summary>
        private IEnumerator WaitToFinishTalk()
        {
            while (!_isEndTalkFinish)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return Coro.Wait(0.3f);
            GameFinish();
            for (int i = 0; i < roadCovers.Length; i++)
            {
                roadCovers[i].gameObject.SetActive(false);
            }
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// On the third hit, hides the sprite with the disappear effect and hands over to
        /// WaitToFinishTalk. On earlier hits, it hides the cover object for 0.7 s and then restores
        /// targets, road parts, covers and the sprite, invoking the finish callback before input is
        /// re-enabled.
        /// </summary>
        private void BackToOri()
        {
            if (_hitNum == 3)
            {
                Col.enabled = false;
                if (null != transform)
                {
                    FoodDisEffect.SetActive(false);
                    FoodDisEffect.SetActive(true);
                    transform.gameObject.SetActive(false);
                }
                RefSObject.StartCor(WaitToFinishTalk());
                return;
            }
            // Toggling off then on restarts the effect even if it is still active.
            ProgressEffect.SetActive(false);
            ProgressEffect.SetActive(true);
            _widget.FirRoadCovers0.SetActive(false);
            Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzyou09707.ogg");
            RefSObject.Invoke(_waitToCoverTime, () =>
            {
                _widget.FirRoadCovers0.SetActive(true);
                _finishCallBack?.Invoke();
                BackTargetGoTrans();
                SetRollRoadOri();
                BackToOriNextAction();
                for (int i = 0; i < roadCovers.Length; i++)
                {
                    roadCovers[i].transform.position = _oriRoadPos[i];
                }
                transform.position = _oriVec3;
                dragEvent3D.enabled = true;
                Col.enabled = true;
            });
        }

        /// <summary>
        /// Pops the sprite to scale 1.4 and slides the first cover to z -2.013. It then pops each
        /// roll part, and each part's completion shows hints and runs callBack, so callBack runs
        /// once per roll part.
        /// </summary>
        public void Show(Action callBack)
        {
            Sprite.DOScale(1.4f, 0.5f)
            .SetEase(Ease.OutBack)
            .SetLink(Sprite.gameObject);
            roadCovers[0].DOLocalMoveZ(-2.013f, 0.3f).SetEase(Ease.Linear)
            .SetLink(roadCovers[0].gameObject).OnComplete(() =>
                {
                    for (int i = 0; i < rollRoadParts.Length; i++)
                    {
                        rollRoadParts[i].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.5f).SetEase(Ease.OutBack)
                        .SetLink(rollRoadParts[i].gameObject).OnComplete(() =>
                        {
                            SetScrollHint(true);
                            callBack?.Invoke();
                        });
                    }
                });
        }

        /// <summary>
        /// Any trigger moves the sprite to layer 0 and back to 12 after tempTime. Only colliders
        /// whose name contains "终点" count as hits.
        /// </summary>
        protected void OnTriggerEnter(object obj)
        {
            var collider = (Collider)obj;
            transform.ChangeLayer(0);
            var music = Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzjia09804.ogg");
            RefSObject.Invoke(tempTime, () =>
            {
                transform.ChangeLayer(12);
            });
            if (_s != null)
            {
                _s.Kill();
                _s = null;
            }
            if (collider.gameObject.name.Contains(_endPosName))
            {
                var music1 = Sound.GetInfo("z_0x7532.seg/audio/sound/sfxcgxzjia09803.ogg");
                music1?.Stop(false, true);
                // Each goal hit advances the counter read by OnDrag, PlayEndTalk and BackToOri.
                _hitNum++;
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                _characterEffect.SetActive(false);
                _characterEffect.SetActive(true);
                hitTargetEffects[0].SetActive(false);
                hitTargetEffects[0].SetActive(true);
                _isHitTarget = true;
                // Dragging is disabled here and re-enabled only by the reset paths.
                dragEvent3D.enabled = false;
                HitTarget();
                // Slides the sprite to z -1.75 over the same time the pull coroutine waits, ending
                // on layer 0. BackToOriNextAction later restores layer 12.
                transform.DOMoveZ(-1.75f, _hitTargetAnimTime).OnComplete(() =>
                {
                    transform.ChangeLayer(0);
                }).SetLink(gameObject);
                roadCovers[0].transform.position = new Vector3(0.211f, 0.805f, -4.65f);
            }
        }

        /// <summary>
        /// Acts only on the third hit: after 1 s plays the closing voice, and after its length
        /// marks the talk finished for WaitToFinishTalk.
        /// </summary>
        void PlayEndTalk()
        {
            if (_hitNum == 3)
            {
                RefSObject.Invoke(_waitCharacterTime, () =>
                {
                    float t = Voice.Play("z_0x7532.seg/audio/voice/vxzjia004.ogg", false).Length;
                    RefSObject.Invoke(t, () =>
                    {
                        _isEndTalkFinish = true;
                    });
                });
            }
        }

        /// <summary>
        /// Reparents first, then restores local values, so the saved local transforms apply
        /// relative to the original parent.
        /// </summary>
        private void BackTargetGoTrans()
        {
            if (targetGoTrans != null && targetGoTrans.Count > 0)
            {
                for (int i = 0; i < targetGoTrans.Count; i++)
                {
                    targetGoTrans[i].SetParent(_oriTargetGoTransParent[i]);
                    targetGoTrans[i].localPosition = _oriTargetGoTransVec3[i];
                    targetGoTrans[i].localEulerAngles = _oriTargetGoTransEuler[i];
                    targetGoTrans[i].localScale = _oriTargetGoTransScale[i];
                }
            }
        }

        /// <summary>
        /// Single mode tweens one part back and, if all flags are set, shows the current scroll
        /// hint when its rescale ends. Otherwise every part snaps back and only part 0 is rescaled.
        /// </summary>
        private void SetRollRoadOri(int num = 0, bool isSingle = false)
        {
            if (isSingle)
            {
                rollRoadParts[num].transform.DOMove(_oriRollRoadPos[num], 0.3f).SetEase(Ease.Linear)
                .SetLink(rollRoadParts[num].gameObject);
                rollRoadParts[num].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f)
                .SetLink(rollRoadParts[num].gameObject).OnComplete(() =>
                {
                    if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready)
                    {
                        scrollHints[hitTargetNum].SetActive(true);
                    }
                });
                return;
            }
            for (int i = 0; i < rollRoadParts.Length; i++)
            {
                rollRoadParts[i].position = _oriRollRoadPos[i];
            }
            rollRoadParts[0].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f).SetEase(Ease.Linear)
            .SetLink(rollRoadParts[0].gameObject);
        }

        /// <summary>
        /// Resetting the opposite trigger keeps a stale queued trigger from firing after the
        /// switch.
        /// </summary>
        protected void PlayIdle()
        {
            Anim.SetTrigger("Idle");
            Anim.ResetTrigger("Walk");
            Anim.SetBool("Pull", false);
        }

        protected void PlayWalk()
        {
            Anim.SetTrigger("Walk");
            Anim.ResetTrigger("Idle");
        }

        /// <summary>
        /// The effect appears 0.6 s into the animation and is hidden 2 s later, so callBack runs
        /// about 2.6 s after the start.
        /// </summary>
        protected IEnumerator PlayVertigo(Action callBack)
        {
            Anim.SetTrigger("Vertigo");
            yield return Coro.Wait(0.6f);
            VertigoEffect.SetActive(false);
            VertigoEffect.SetActive(true);
            yield return Coro.Wait(2f);
            VertigoEffect.SetActive(false);
            PlayIdle();
            callBack?.Invoke();
        }

        /// <summary>
        /// DJAnim plays from frame 0 while the pull lasts, then is rewound and frozen as on enable.
        /// </summary>
        protected IEnumerator PlayPullRadish(Action callBack)
        {
            Anim.SetBool("Pull", true);
            if (null != DJAnim)
            {
                DJAnim.Play("0", 0, 0f);
                DJAnim.speed = 1;
            }
            Anim.ResetTrigger("Walk");
            yield return Coro.Wait(_hitTargetAnimTime);
            if (null != DJAnim)
            {
                DJAnim.Play("0", 0, 0f);
                DJAnim.speed = 0;
            }
            callBack?.Invoke();
        }

        /// <summary>
        /// Result of RayToCheck; the default value has isHit false and y 0.
        /// </summary>
        public struct HitData
        {
            public float y;
            public bool isHit;
        }

        /// <summary>
        /// Unity's RaycastAll does not order its results, so this returns the first matching hit in
        /// the array, not necessarily the nearest one.
        /// </summary>
        protected HitData RayToCheck(Vector3 startPos, string hitName)
        {
            HitData hitData = default;
            RaycastHit[] hits = Physics.RaycastAll(new Ray(startPos, -Vector3.up));
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject.name.Contains(hitName))
                {
                    hitData.isHit = true;
                    hitData.y = hits[i].point.y;
                    return hitData;
                }
            }
            return hitData;
        }

        /// <summary>
        /// Returns the seven layer objects to layer 0 and hides the sprite.
        /// </summary>
        public void GameFinish()
        {
            for (int i = 0; i < needChangeLayers.Count; i++)
            {
                needChangeLayers[i].transform.ChangeLayer(0);
            }
            Sprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// Compares only z, with a 0.0001 tolerance against the recorded start.
        /// </summary>
        public bool CheckSpritePos()
        {
            return Mathf.Abs(Sprite.position.z - _oriVec3.z) < 0.0001f;
        }

        public void SetScrollHint(bool isOn)
        {
            for (int i = 0; i < scrollHints.Count; i++)
            {
                scrollHints[i].SetActive(isOn);
            }
        }

        /// <summary>
        /// Restores layer 12 after 0.1 s, after the reset in BackToOri has moved the sprite home.
        /// </summary>
        protected void BackToOriNextAction()
        {
            RefSObject.Invoke(0.1f, () =>
            {
                transform.ChangeLayer(12);
            });
        }

        /// <summary>
        /// Moves sprite and cover to their end z over 3 s, and the roll part over 2.5 s. Each
        /// update re-runs the two raycasts; here the sprite rides 0.45 above the arch, not the 0.15
        /// used while dragging.
        /// </summary>
        public void AutoMove()
        {
            dragEvent3D.enabled = false;
            PlayWalk();
            rollRoadParts[0].DOLocalMoveZ(_tempz, 2.5f)
                .SetLink(rollRoadParts[0].gameObject);
            roadCovers[0].DOLocalMoveZ(_minZ - _distance - _coverDistance, 3f)
            .SetLink(roadCovers[0].gameObject);
            transform.DOLocalMoveZ(_minZ, 3f).OnUpdate(() =>
            {
                var hit1 = RayToCheck(new Vector3(0.22f, 2, transform.localPosition.z), "拱形");
                if (hit1.isHit)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, hit1.y + 0.45f, transform.localPosition.z);
                }
                var hit2 = RayToCheck(new Vector3(0.22f, 2, transform.localPosition.z - _distance), "拱形");
                if (hit2.isHit)
                {
                    rollRoadParts[0].localPosition = new Vector3(rollRoadParts[0].localPosition.x, hit2.y, rollRoadParts[0].localPosition.z);
                }
            })
                .SetLink(gameObject);
        }
    }
}
