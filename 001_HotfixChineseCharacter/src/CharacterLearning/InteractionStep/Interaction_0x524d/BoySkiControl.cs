/*
 * Drives the skiing boy: it finds his model parts and effects, steers him sideways toward input
 * positions inside a clamped x range, and reacts to trigger contacts with obstacles and pickups.
 * FindOutside must run before OnInit, because OnInit builds the guide checker on GuideNode.
 * InitBoy must run before any contact, since collisions invoke the callbacks it stores. Trigger
 * enter handles typed items found through getItemByTrnsform. Trigger stay casts a ray along the
 * boy's motion relative to MoveParent to tell a head-on crash from a glancing hit that only nudges
 * him aside. The isFixPosition flag is shared by nudges and crashes and blocks new moves until a
 * timer or FinishCrush clears it, while looping sounds are tracked by clip path so each plays at
 * most once at a time.
 */
using App.Main;
using DecalPainting;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;
using Debug = UnityEngine.Debug;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class BoySkiControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// While true, MoveToPos and FixBoyLeftOrRight do nothing; it is set during a sideways
        /// nudge and during a crash, and cleared by the nudge timer or FinishCrush.
        /// </summary>
        public bool isFixPosition = false;
        /// <summary>
        /// When true, MoveToPos only resets the direction and both the trigger enter and stay
        /// handlers return at once.
        /// </summary>
        public bool stopMoveAndCheck = false;
        public TrailControl[] trails;
        /// <summary>
        /// Set by FinishCrush and cleared by the next MoveToPos, which then turns trail segment
        /// adding back on; PlayCrush turns adding off only while this is set.
        /// </summary>
        public bool isRepeatCrush = false;
        /// <summary>
        /// In fast mode little stones don't shake the boy, rocks are knocked away instead of
        /// causing a crash, and snow gives neither its effect nor its callback.
        /// </summary>
        public bool isFastMode = false;
        public BoyGuideCheck guideCheck;
        /// <summary>
        /// Maps a collider's transform to its obstacle item; every call is null-conditional, so
        /// while it is null no contact is treated as an item.
        /// </summary>
        public GetItemByTrnsformAction getItemByTrnsform;
        public Transform Boy { get; private set; }
        public Animator Anim { get; private set; }
        public Animator MoonAnim { get; private set; }
        public Collider Coll { get; private set; }
        public Transform MoveParent { get; private set; }
        public Transform FinalMoon { get; private set; }
        public GameObject MoonEffect { get; private set; }
        public GameObject DizzyEffect { get; private set; }


        public SkinnedMeshRenderer LeafRenderer { get; private set; }
        public SkinnedMeshRenderer SnowRenderer { get; private set; }
        public GameObject FastEffectObj { get; private set; }
        public Transform LittleMoonPointsParent { get; private set; }
        /// <summary>
        /// Sideways speed in world units per second, which MoveToPos uses to turn distance into
        /// tween time.
        /// </summary>
        public float speed = 7.5f;
        /// <summary>
        /// World-x distance of each sideways nudge.
        /// </summary>
        public float fixdDelta = .5f;
        /// <summary>
        /// Allowed world-x range: x is the left bound and y the right bound.
        /// </summary>
        public Vector2 moveLimit = new Vector2(-3.25f, 3.25f);
        /// <summary>
        /// Half-width, in degrees, of the cone around world forward inside which a stay contact
        /// counts as a head-on crash.
        /// </summary>
        public float hitRange = 3;
        public float fastModeDuration = 5;
        /// <summary>
        /// Yaw in degrees the boy turns to when steering: negative for left, positive for right.
        /// </summary>
        public float rotate = 20;
        public GameObject[] TrailsObjArr { get; private set; }
        public GameObject GuideNode { get; private set; }
        public GameObject[] TrailEffectsObjArr { get; private set; }


        /// <summary>
        /// Per-renderer material instances, faded after bush or snow contacts.
        /// </summary>
        Material _leafMat, _snowMat;
        float _oriScale = 0;
        Action<int> _onCrash;
        Action _onGetMoon, _onGetSnow, _onFinishFixPos;
        ObstacleForSkiItem _triggerItem;
        #region move logic
        float _duration;
        /// <summary>
        /// Difference between the reference point and the boy's position, subtracted from every
        /// target in MoveToPos.
        /// </summary>
        Vector3 _posOffset;
        /// <summary>
        /// Boy and MoveParent positions saved at the last trigger enter or stay, used to measure
        /// the boy's motion between calls.
        /// </summary>
        Vector3 _lastBoyP, _lastMoveParentP;
        Tween _moveTween;
        /// <summary>
        /// Pending timer that ends a sideways nudge; it is cancelled when a new nudge, a crash or
        /// the end of a crash begins.
        /// </summary>
        ITimeHandler _waitToFinishFix;
        Vector3 _boyMoveDir;
        Ray _checkMoveRay, _stayRay;
        RaycastHit[] _hits, _stayHits;
        /// <summary>
        /// Current steering direction: 1 right, -1 left, 0 none; it lets MoveToPos rotate the boy
        /// only when the direction changes.
        /// </summary>
        int _dir = 0;
        float _targetX = 0;
        bool _isFound = false;
        #endregion

        protected BoySkiControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Boy is the widget's own transform; every other part is looked up by a fixed child
            // path under it, so renaming a node in the model breaks the matching lookup.
            Boy = transform;
            Anim = BaseView.FindObject("新字教学-探险家_NOani_0", transform).GetComponent<Animator>();
            MoonAnim = BaseView.FindObject("汉字新字教学@探险家_汉字-前_伸手_dj", transform).GetComponent<Animator>();
            Coll = BaseView.FindObject("新字教学-探险家_NOani_0", transform).GetComponent<Collider>();
            FinalMoon = BaseView.FindObject("汉字新字教学@探险家_汉字-前_伸手_dj/特效挂点/新汉字-新字教学-第20课场景-月亮1", transform).transform;
            MoonEffect = BaseView.FindObject("汉字新字教学@探险家_汉字-前_伸手_dj/光点汇聚特效一套", transform);
            DizzyEffect = BaseView.FindObject("新字教学-探险家_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/通用眩晕效果", transform);
            LeafRenderer = BaseView.FindObject("新字教学-探险家_NOani_0/探险家-叶子", transform).GetComponent<SkinnedMeshRenderer>();
            SnowRenderer = BaseView.FindObject("新字教学-探险家_NOani_0/探险家-雪", transform).GetComponent<SkinnedMeshRenderer>();
            FastEffectObj = BaseView.FindObject("新字教学-探险家_NOani_0/加速特效", transform);
            LittleMoonPointsParent = BaseView.FindObject("月亮点/P000", transform).transform;
            // Index 0 is the right foot and index 1 the left, matching TrailEffectsObjArr index
            // for index; ShowTrail, FadeTrail and the effect loops rely on this pairing.
            TrailsObjArr = new GameObject[]
            {
                BaseView.FindObject("新字教学-探险家_NOani_0/右脚挂点/line", transform),
                BaseView.FindObject("新字教学-探险家_NOani_0/左脚挂点/line", transform)
            };
            TrailEffectsObjArr = new GameObject[]
            {
                BaseView.FindObject("新字教学-探险家_NOani_0/右脚挂点/滑动效果右", transform),
                BaseView.FindObject("新字教学-探险家_NOani_0/左脚挂点/滑动效果左", transform)
            };
        }

        public void FindOutside(Transform outParent)
        {
            MoveParent = BaseView.FindObject("GameManage/移动父物体", outParent).transform;
            GuideNode = BaseView.FindObject("GameManage/引导碰撞检测", outParent);
        }

        public void OnInit(Transform trans)
        {
            // Keeps the authored scale for Show and collapses the boy to zero, so he stays hidden
            // until Show runs.
            _oriScale = Boy.localScale.x;
            Boy.localScale = Vector3.zero;
            // Renderer.material gives each renderer its own material instance, so fading leaves or
            // snow leaves the shared material untouched.
            _leafMat = LeafRenderer.material;
            _snowMat = SnowRenderer.material;
            trails = new TrailControl[TrailsObjArr.Length];
            for (int i = 0; i < TrailsObjArr.Length; i++)
            {
                // One TrailControl per foot line, each given the outside parent and initialised
                // right away.
                trails[i] = AddWidget<TrailControl>(TrailsObjArr[i].transform);
                trails[i].FindOutside(trans);
                trails[i].OnInit();
            }
            guideCheck = AddWidget<BoyGuideCheck>(GuideNode.transform);
            guideCheck.FindOutside(transform.parent);
            // Forwards the game object's trigger events to the private handlers below, casting the
            // payload to Collider.
            gameObject.HandleOnTriggerEnterEvent(obj =>
            {
                OnTriggerEnter(obj as Collider);
            });
            gameObject.HandleOnTriggerStayEvent(obj =>
            {
                OnTriggerStay(obj as Collider);
            });
            gameObject.HandleOnTriggerExitEvent(obj =>
            {
                OnTriggerExit(obj as Collider);
            });
            for (int i = 0; i < TrailEffectsObjArr.Length; i++)
            {
                // Foot slide effects start hidden and are shown later by ShowTrail or FinishCrush.
                App.Main.EffectManager.HideHolders(TrailEffectsObjArr[i].name, TrailEffectsObjArr[i]);
            }
            // 暂停总进度表
            AppCore.Facade.SendNotification("z_0x524dcmds_hide_progress", true);
            // The dictionary is created here, so any loop audio call before OnInit would fail on a
            // null dictionary.
            _loopAudioInfoDict = new Dictionary<string, IAudioPlaybackInfo>();
        }

        public void Show()
        {
            // Restores the scale recorded in OnInit over 0.3 s.
            Boy.DOScale(_oriScale, .3f).SetLink(Boy.gameObject);
        }

        public void InitBoy(Action<int> onCrash, Action onGetMoon, Action onGetSnow, Action onFinishFixPos, Action<Transform> onGuideTrigger)
        {
            // _onCrash, _onGetMoon and _onFinishFixPos are later invoked without a null check, so
            // this must run before the boy can touch anything; only _onGetSnow may be null.
            _onCrash = onCrash;
            _onGetMoon = onGetMoon;
            _onGetSnow = onGetSnow;
            _onFinishFixPos = onFinishFixPos;
            guideCheck.SetTriggerCallback(onGuideTrigger);
        }

        public void SetReferencePos(Vector3 p)
        {
            // Example: a reference point at x 2 with the boy at x 0 gives an offset of 2, so a
            // later MoveToPos with x 3 steers the boy toward x 1.
            _posOffset = p - Boy.position;
        }

        public void ShowTrail()
        {
            // Starts each foot line and shows its paired slide effect.
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].Show();
                trails[i].isUpdate = true;
                App.Main.EffectManager.ShowHolders(TrailEffectsObjArr[i].name, TrailEffectsObjArr[i]);
                ChineseCharacterUtility.ChangeLayer(TrailEffectsObjArr[i].transform, 12);
            }
        }

        public void FadeTrail(float d)
        {
            // One copy of the first line's material is shared by both lines, so a single tween
            // fades them together without altering the original material.
            var mat = new Material(trails[0].Line.material);
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].Line.material = mat;
                App.Main.EffectManager.HideHolders(TrailEffectsObjArr[i].name, TrailEffectsObjArr[i]);
            }
            // Fades only the alpha of _TintColor to zero over 0.5 s after delay d, then
            // deactivates the trail objects if this object still exists and is active.
            var c = mat.GetColor("_TintColor");
            DOTween.To(
                () => c,
                x => { mat.SetColor("_TintColor", x); },
                new Color(c.r, c.g, c.b, 0),
                .5f).SetDelay(d).SetLink(gameObject).OnComplete(() =>
                {
                    if (gameObject && gameObject.activeSelf)
                    {
                        for (int i = 0; i < trails.Length; i++)
                        {
                            trails[i].gameObject.SetActive(false);
                        }
                    }
                });
        }

        public void MoveToPos(Vector3 pos)
        {
            // Both guards also reset _dir, so the next allowed move replays the turn.
            if (stopMoveAndCheck)
            {
                _dir = 0;
                return;
            }
            if (isFixPosition)
            {
                _dir = 0;
                return;
            }
            var b = Boy.position;
            pos -= _posOffset;
            // Turns only when the sign of the move changes: going right while _dir is 0 or -1
            // rotates right and sets 1, and an equal x leaves the rotation alone.
            if (pos.x - b.x > 0)
            {
                if (_dir <= 0)
                {
                    PlayRight();
                    _dir = 1;
                }
            }
            else if (pos.x - b.x < 0)
            {
                if (_dir >= 0)
                {
                    PlayLeft();
                    _dir = -1;
                }
            }
            // Clamps the target into moveLimit; for example, an input of 5 becomes 3.25.
            if (pos.x < moveLimit.x)
            {
                _targetX = moveLimit.x;
            }
            else if (pos.x > moveLimit.y)
            {
                _targetX = moveLimit.y;
            }
            else
            {
                _targetX = pos.x;
            }
            // Constant speed: going from x 0 to 3.25 at speed 7.5 takes about 0.43 s. Each new
            // call kills the running tween, so the boy always heads for the latest target.
            _duration = Mathf.Abs(_targetX - b.x) / speed;
            _moveTween?.Kill();
            // When the move ends, the boy straightens out and _dir returns to 0.
            _moveTween = Boy.DOMoveX(_targetX, _duration).SetEase(Ease.Linear).SetLink(Boy.gameObject).OnComplete(() =>
            {
                Boy.DOLocalRotate(Vector3.zero, .3f).SetLink(Boy.gameObject);
                ResetDir();
            });
            // The first move after a crash turns trail segment adding back on and clears the flag.
            if (isRepeatCrush)
            {
                for (int i = 0; i < trails.Length; i++)
                {
                    trails[i].isAddNew = true;
                }
                isRepeatCrush = false;
            }
        }

        public void ResetDir(bool isResetRot = false)
        {
            _dir = 0;
            if (isResetRot)
            {
                Boy.DOLocalRotate(Vector3.zero, .3f).SetLink(Boy.gameObject);
            }
        }

        /// <summary>
        /// Returns 1 to steer right or -1 to steer left; rock contacts pass it as the crash
        /// direction.
        /// </summary>
        public int GetGuideDiractiion(Transform avoidTransfrom)
        {
            // Within one unit of either bound, the answer always points back into the range.
            if (Boy.position.x < moveLimit.x + 1)
            {
                return 1;
            }
            if (Boy.position.x > moveLimit.y - 1)
            {
                return -1;
            }
            // Otherwise it prefers moving away from the obstacle, but points the other way if a
            // collider lies within one unit on that side. Example: obstacle to the left and
            // nothing hit within 1 unit to the right gives 1.
            var checkMoveRay = new Ray(Boy.position, Vector3.right);
            if (avoidTransfrom.position.x < Boy.position.x)
            {
                if (Physics.Raycast(checkMoveRay, out var hit, 1))
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                checkMoveRay = new Ray(Boy.position, -Vector3.right);
                if (Physics.Raycast(checkMoveRay, out var hit, 1))
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }

        public void StopGuide()
        {
            guideCheck.gameObject.SetActive(false);
        }

        void OnTriggerEnter(Collider other)
        {
            if (stopMoveAndCheck)
            {
                return;
            }
            // Colliders whose name contains "Grass" skip item handling, and so do colliders the
            // lookup maps to no item.
            if (!other.transform.name.Contains("Grass"))
            {
                // The item is kept until OnTriggerExit for that same item clears it.
                _triggerItem = getItemByTrnsform?.Invoke(other.transform);
                if (_triggerItem != null)
                {
                    switch (_triggerItem.type)
                    {
                        // Little stones switch off their collider and, outside fast mode, shake
                        // the boy.
                        case ObstacleForSkiType.LittleStone:
                            _triggerItem.StopColl();
                            if (!isFastMode)
                            {
                                PlayShake();
                            }
                            break;
                        // Rocks keep their collider; in fast mode they are knocked away, otherwise
                        // the crash callback gets the steering direction away from the rock.
                        case ObstacleForSkiType.Rock:
                            if (isFastMode)
                            {
                                _triggerItem.PlayRockKnockedOut();
                                Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06506.ogg");
                            }
                            else
                            {
                                Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06503.ogg");
                                _onCrash.Invoke(GetGuideDiractiion(_triggerItem.Obstacle));
                            }
                            break;
                        // Leaves appear on the boy at full alpha and fade out over 0.5 s after a 1
                        // s delay while the bush falls.
                        case ObstacleForSkiType.Bush:
                            _triggerItem.StopColl();
                            _leafMat.SetColor("_Color", new Color(1, 1, 1, 1));
                            _leafMat.DOFade(0, .5f).SetEase(Ease.Linear).SetDelay(1);
                            _triggerItem.PlayBushFall();
                            Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06505.ogg");
                            break;
                        // Snow works like the bush but uses the snow material; the notification
                        // and snow callback happen only outside fast mode, while the sound always
                        // plays.
                        case ObstacleForSkiType.Snow:
                            _triggerItem.StopColl();
                            _snowMat.SetColor("_Color", new Color(1, 1, 1, 1));
                            _snowMat.DOFade(0, .5f).SetEase(Ease.Linear).SetDelay(1);
                            _triggerItem.PlaySnowFall();
                            if (!isFastMode)
                            {
                                AppCore.Facade.SendNotification("z_0x524dcmds_show_effect");
                                _onGetSnow?.Invoke();
                            }
                            Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06504.ogg");
                            break;
                        // A moon pickup advances the progress bar to the lane id stored on the
                        // item.
                        case ObstacleForSkiType.Moon:
                            _triggerItem.StopColl();
                            _triggerItem.PleyGetMoon();
                            _onGetMoon.Invoke();
                            SetBarProgress(_triggerItem.moonLaneId);
                            Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06502.ogg");
                            break;
                    }
                    return;
                }
            }
            // For grass and unmatched colliders, the enter only records start positions for
            // OnTriggerStay, unless a nudge is running.
            if (isFixPosition)
            {
                return;
            }
            _lastBoyP = Boy.position;
            _lastMoveParentP = MoveParent.position;
        }

        void OnTriggerStay(Collider other)
        {
            if (stopMoveAndCheck)
            {
                return;
            }
            if (other.transform.name.Contains("Grass"))
            {
                return;
            }
            // Boy displacement since the last call minus MoveParent's displacement. Example: the
            // boy moves +0.1 in x while MoveParent moves +0.5 in z, giving (0.1, 0, -0.5).
            _boyMoveDir = Boy.position - _lastBoyP + -(MoveParent.position - _lastMoveParentP);
            _stayRay = new Ray(_lastBoyP, _boyMoveDir.normalized);
            // Casts two units from the previous boy position along that motion; if the ray reaches
            // this same collider, the hit point decides between crash and nudge, otherwise the boy
            // is nudged aside at once.
            _stayHits = Physics.RaycastAll(_stayRay, 2);
            _isFound = false;
            for (int i = 0; i < _stayHits.Length; i++)
            {
                if (_stayHits[i].transform == other.transform)
                {
                    // A collider name containing "R" pushes the boy left; any other name pushes
                    // him right.
                    CheckCollision(other.transform, _stayHits[i].point, _stayHits[i].transform.name.Contains("R"));
                    _isFound = true;
                    break;
                }
            }
            if (!_isFound)
            {
                FixBoyLeftOrRight(other.transform.name.Contains("R"), Boy.position);
            }
            // Saved on every stay, so the next call measures only the latest step.
            _lastBoyP = Boy.position;
            _lastMoveParentP = MoveParent.position;
        }

        void OnTriggerExit(Collider other)
        {
            // Clears the stored item only when the leaving collider maps to that same item, so
            // leaving an unrelated collider keeps it.
            if (_triggerItem != getItemByTrnsform?.Invoke(other.transform))
            {
                return;
            }
            _triggerItem = null;
        }

        void CheckCollision(Transform other, Vector3 pos, bool moveToLeft)
        {
            // Flattens the vector from the previous boy position to the hit point and measures its
            // angle from world forward. Example: (0.1, 0, 2) is about 2.9 degrees, a crash with
            // hitRange 3, while (0.2, 0, 2) is about 5.7 degrees, a nudge.
            var p = _lastBoyP;
            var dir = new Vector3(pos.x - p.x, 0, pos.z - p.z);
            var f = Vector3.Angle(Vector3.forward, dir);
            if (f > 180)
            {
                f -= 360;
            }
            if (-hitRange < f && f < hitRange)
            {
                // A head-on hit reports a crash in the same direction a nudge would have taken: -1
                // for left, 1 for right.
                _onCrash.Invoke(moveToLeft ? -1 : 1);
            }
            else
            {
                FixBoyLeftOrRight(moveToLeft, p);
            }
        }

        void FixBoyLeftOrRight(bool moveToLeft, Vector3 boyPos)
        {
            // Only one nudge runs at a time; any contact during a nudge is ignored.
            if (isFixPosition)
            {
                return;
            }
            if (_waitToFinishFix != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitToFinishFix);
            }
            Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06507.ogg");
            // Raised before the tween, so MoveToPos is blocked for the 0.1 s nudge; the timer
            // below clears it and reports through _onFinishFixPos.
            isFixPosition = true;
            if (moveToLeft)
            {
                AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
                // StopMove and PlayLeft each kill every tween on Boy, so the nudge tween has to
                // start after them.
                StopMove();
                PlayLeft();
                _dir = -1;
                // Moves fixdDelta to the left of the given position in 0.1 s, clamping into
                // moveLimit on every update; from -3.0 it heads for -3.5 but stays at -3.25.
                Boy.DOMoveX(boyPos.x - fixdDelta, .1f).OnUpdate(() =>
                {
                    if (Boy.position.x < moveLimit.x)
                    {
                        Boy.position = new Vector3(moveLimit.x, Boy.position.y, Boy.position.z);
                    }
                    else if (Boy.position.x > moveLimit.y)
                    {
                        Boy.position = new Vector3(moveLimit.y, Boy.position.y, Boy.position.z);
                    }
                }).SetLink(Boy.gameObject).SetEase(Ease.OutCubic);
                _waitToFinishFix = ChineseCharacterUtility.Invoke(RefSObject, .1f, () =>
                  {
                      _onFinishFixPos.Invoke();
                      isFixPosition = false;
                  });
            }
            else
            {
                // Mirror of the left branch, nudging fixdDelta to the right.
                AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
                StopMove();
                PlayRight();
                _dir = 1;
                Boy.DOMoveX(boyPos.x + fixdDelta, .1f).OnUpdate(() =>
                {
                    if (Boy.position.x < moveLimit.x)
                    {
                        Boy.position = new Vector3(moveLimit.x, Boy.position.y, Boy.position.z);
                    }
                    else if (Boy.position.x > moveLimit.y)
                    {
                        Boy.position = new Vector3(moveLimit.y, Boy.position.y, Boy.position.z);
                    }
                }).SetEase(Ease.OutCubic).SetLink(Boy.gameObject);
                _waitToFinishFix = ChineseCharacterUtility.Invoke(RefSObject, .1f, () =>
                 {
                     _onFinishFixPos.Invoke();
                     isFixPosition = false;
                 });
            }
        }

        /// <summary>
        /// Timers for the dizzy effect: the first delays its appearance and the second ends its
        /// display.
        /// </summary>
        ITimeHandler _dizzyCountDown;
        ITimeHandler _dizzyLifeCountDown;
        public void PlayCrush()
        {
            // Cancels any pending nudge end and holds isFixPosition until FinishCrush, so no
            // movement or nudge happens while the boy is dizzy.
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            ChineseCharacterUtility.CancelInvoke(_waitToFinishFix);
            isFixPosition = true;
            if (isRepeatCrush)
            {
                for (int i = 0; i < trails.Length; i++)
                {
                    trails[i].isAddNew = false;
                }
            }
            App.Main.EffectManager.HideHolders(FastEffectObj.name, FastEffectObj);
            Anim.SetTrigger("Dizzy");
            // A crash during a running dizzy sequence cancels both timers, so the effect starts
            // over.
            if (_dizzyCountDown != null)
            {
                _dizzyCountDown.CancelInvoke();
                _dizzyCountDown = null;
            }
            if (_dizzyLifeCountDown != null)
            {
                _dizzyLifeCountDown.CancelInvoke();
                _dizzyLifeCountDown = null;
            }
            App.Main.EffectManager.HideHolders(DizzyEffect.name, DizzyEffect);
            // The dizzy effect shows 0.4 s after the crash and hides 0.8 s later.
            _dizzyCountDown = ChineseCharacterUtility.Invoke(RefSObject, .4f, () =>
            {
                App.Main.EffectManager.ShowHolders(DizzyEffect.name, DizzyEffect);
                ChineseCharacterUtility.ChangeLayer(DizzyEffect.transform.GetChild(0), 12);
                _dizzyLifeCountDown = ChineseCharacterUtility.Invoke(RefSObject, .8f, () =>
                {
                    App.Main.EffectManager.HideHolders(DizzyEffect.name, DizzyEffect);
                    _dizzyLifeCountDown = null;
                });
                _dizzyCountDown = null;
            });
            for (int i = 0; i < TrailEffectsObjArr.Length; i++)
            {
                App.Main.EffectManager.HideHolders(TrailEffectsObjArr[i].name, TrailEffectsObjArr[i]);
            }
            // Stops both the fast-mode sound and the skiing loop.
            StopLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06508.ogg");
            StopLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06501.ogg");
        }

        public void FinishCrush()
        {
            // Restarts the ski animation and its loop sound, and lifts the movement block set by
            // PlayCrush.
            PlayStart();
            ChineseCharacterUtility.CancelInvoke(_waitToFinishFix);
            isFixPosition = false;
            if (!isRepeatCrush)
            {
                // Marks the next move as the first after a crash, so that move turns trail adding
                // back on.
                isRepeatCrush = true;
            }
            for (int i = 0; i < TrailEffectsObjArr.Length; i++)
            {
                App.Main.EffectManager.ShowHolders(TrailEffectsObjArr[i].name, TrailEffectsObjArr[i]);
                ChineseCharacterUtility.ChangeLayer(TrailEffectsObjArr[i].transform, 12);
            }
        }

        public void StopMove()
        {
            // Boy.DOKill also stops any running rotation or nudge tween, not just the move tween.
            _moveTween?.Kill();
            Boy.DOKill();
            _dir = 0;
            HideSpeedUp();
        }

        public void StopColl()
        {
            Coll.enabled = false;
        }

        public void StartColl()
        {
            Coll.enabled = true;
        }

        Dictionary<string, IAudioPlaybackInfo> _loopAudioInfoDict;
        public void SpeedUp()
        {
            Anim.SetTrigger("FastMode");
            isFastMode = true;
            App.Main.EffectManager.ShowHolders(FastEffectObj.name, FastEffectObj);
            // Stopping first removes the dictionary entry, because PlayLoopAudioEffect ignores a
            // key already present; the sound then plays once without looping and stays recorded
            // until it is stopped.
            StopLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06508.ogg");
            PlayLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06508.ogg", false);
        }

        public void SpeedBack()
        {
            isFastMode = false;
            PlayStart();
            App.Main.EffectManager.HideHolders(FastEffectObj.name, FastEffectObj);
        }

        public void HideSpeedUp()
        {
            App.Main.EffectManager.HideHolders(FastEffectObj.name, FastEffectObj);
        }

        public float MoveToPointAndTurnOver(Vector3 p, float speed)
        {
            // Example: 6 units at speed 3 gives 2 s; the move and the 180-degree turn share this
            // time, and the trails start fading at 1.7 s and are gone at 2.2 s. The duration is
            // returned so the caller can wait for it.
            var duration = Vector3.Distance(p, Boy.position) / speed;
            Boy.DOMove(p, duration).SetEase(Ease.InSine).SetLink(Boy.gameObject).OnComplete(() =>
            {
                StopLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06501.ogg");
            });
            Boy.DOLocalRotate(new Vector3(0, 180, 0), duration, RotateMode.FastBeyond360).SetEase(Ease.InSine).SetLink(Boy.gameObject);
            FadeTrail(duration - .3f);
            return duration;
        }

        public void TurnToSki()
        {
            // Uses world rotation, unlike the local rotations used while steering.
            Boy.DORotate(new Vector3(0, 0, 0), .5f).SetLink(Boy.gameObject);
        }

        public void ShowBar()
        {
            AppCore.Facade.SendNotification("z_0x524dcmds_show_progress");
            AppCore.Facade.SendNotification("z_0x524dcmds_change_follow_state", true);
        }

        public void SetBarProgress(int index)
        {
            AppCore.Facade.SendNotification("z_0x524dcmds_change_progress", index);
        }

        public void HideBar()
        {
            AppCore.Facade.SendNotification("z_0x524dcmds_hide_progress", false);
            AppCore.Facade.SendNotification("z_0x524dcmds_change_follow_state", false);
        }

        public void PlayStart()
        {
            Anim.SetTrigger("StartSki");
            // Has no effect while this sound is already tracked.
            PlayLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06501.ogg");
        }
        public void PlayLeft()
        {
            // Kills every tween on Boy, including a running move, which is why MoveToPos calls
            // this before creating its new tween.
            Boy.DOKill();
            Boy.DOLocalRotate(new Vector3(0, -rotate, 0), .3f).SetLink(Boy.gameObject);
        }

        public void PlayRight()
        {
            Boy.DOKill();
            Boy.DOLocalRotate(new Vector3(0, rotate, 0), .3f).SetLink(Boy.gameObject);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayGetReady()
        {
            Anim.SetTrigger("GetReady");
        }

        public void PlayReady()
        {
            Anim.SetTrigger("Ready");
        }

        public void PlayFall()
        {
            Anim.SetTrigger("Fall");
        }

        public void PlayShake()
        {
            Anim.SetTrigger("Shake");
        }

        public void PlayFinish()
        {
            isFastMode = false;
            // Keeps the skiing loop going; the call does nothing if the loop is already tracked.
            PlayLoopAudioEffect("z_0x524d.seg/audio/sound/sfxcgxzqian06501.ogg");
            App.Main.EffectManager.HideHolders(FastEffectObj.name, FastEffectObj);
            Anim.SetTrigger("Finish");
        }

        public void PlayShowMoon()
        {
            // Runs ShowMoonCor through ChineseCharacterUtility, tied to RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, ShowMoonCor());
        }

        IEnumerator ShowMoonCor()
        {
            Anim.SetTrigger("ShowMoon");
            MoonAnim.enabled = true;
            LittleMoonPointsParent.parent.GetComponent<Animator>().enabled = true;
            App.Main.EffectManager.ShowHolders(MoonEffect.name, MoonEffect);
            // Three full turns backwards around y, starting 2 s in and lasting 1.6 s.
            FinalMoon.DOBlendableLocalRotateBy(Vector3.up * 360 * -3, 1.6f, RotateMode.FastBeyond360).SetDelay(2).SetEase(Ease.InOutCubic).SetLink(FinalMoon.gameObject);
            yield return Coro.Wait(1.6f);
            Audio.Sound.Play("z_0x524d.seg/audio/sound/sfxcgxzqian06509.ogg");
            // Makes one copy of FinalMoon under each child of LittleMoonPointsParent, 0.1 s apart,
            // each with its first effect hidden and scale zero so it stays invisible.
            var littleMoons = new Transform[LittleMoonPointsParent.childCount];
            for (int i = 0; i < littleMoons.Length; i++)
            {
                littleMoons[i] = GameObject.Instantiate(FinalMoon, LittleMoonPointsParent.GetChild(i)).transform;
                App.Main.EffectManager.HideHolders(littleMoons[i].GetChild(0).name, littleMoons[i].GetChild(0).gameObject);
                littleMoons[i].localScale = Vector3.zero;
                yield return Coro.Wait(.1f);
            }
            // Pads the spawning to 1.85 s in all: with 5 points, 0.5 s of spawning plus 1.35 s of
            // waiting.
            yield return Coro.Wait(1.85f - .1f * littleMoons.Length);
            FinalMoon.gameObject.SetActive(false);
            // Hides the big moon and puts every copy in its place, then each copy flies to its own
            // point and grows to full size in 0.2 s with both effects shown.
            for (int i = 0; i < littleMoons.Length; i++)
            {
                littleMoons[i].position = FinalMoon.position;
                littleMoons[i].DOLocalMove(Vector3.zero, .2f).SetEase(Ease.OutQuad).SetLink(littleMoons[i].gameObject);
                littleMoons[i].DOScale(1, .2f).SetEase(Ease.OutQuad).SetLink(littleMoons[i].gameObject);
                var e1 = littleMoons[i].GetChild(0).gameObject;
                var e2 = littleMoons[i].GetChild(1).gameObject;
                App.Main.EffectManager.ShowHolders(e1.name, e1);
                App.Main.EffectManager.ShowHolders(e2.name, e2);
            }
        }

        public void Stop()
        {
            // Freezes the animator on its current pose; nothing in this class sets the speed back.
            Anim.speed = 0;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unity's overloaded null check, which is true once the object has been destroyed.
            if (null == gameObject)
            {
                return;
            }

            getItemByTrnsform = null;
            StopAllLoopAudioEffect();
        }

        #region 循环音效播放接口

        /// <summary>
        /// 播放循环音效
        /// </summary>
        public void PlayLoopAudioEffect(string key, bool isLoop = true)
        {
            // Keyed by clip path, so a second play of the same key is ignored until that key is
            // stopped, keeping one instance per sound; non-looping plays are recorded too.
            if (_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            _loopAudioInfoDict.Add(key, Audio.Sound.Play(key, isLoop));
        }

        /// <summary>
        /// 停止循环音效
        /// </summary>
        public void StopLoopAudioEffect(string key)
        {
            // Unknown keys are ignored, so a second stop of the same key does nothing.
            if (!_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            _loopAudioInfoDict[key].Stop(false, true);
            _loopAudioInfoDict.Remove(key);
        }

        /// <summary>
        /// 同时断掉全部循环音效
        /// </summary>
        public void StopAllLoopAudioEffect()
        {
            // Stops every sound before clearing, since removing entries inside the foreach would
            // break the enumeration.
            foreach (var kv in _loopAudioInfoDict)
            {
                kv.Value.Stop(false, true);
            }
            _loopAudioInfoDict.Clear();
        }

        #endregion
    }
}
