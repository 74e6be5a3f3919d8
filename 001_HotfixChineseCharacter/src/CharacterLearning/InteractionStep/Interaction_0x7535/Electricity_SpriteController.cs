/*
 * Runs a drag-and-walk mini game in which a sprite is dragged along the z axis over a road. A
 * rolling road piece trails just behind the sprite and a road cover follows further back. Setdata
 * must run first to wire the widget's objects into the lists here and prepare the character
 * effect. Init then snapshots original transforms and plays the intro, and only after that creates
 * the disabled drag widget. Drag input feeds OnDown, OnDrag and OnUp, which either spring the
 * sprite back or hand off to the trigger path: OnTriggerEnter, AutoMove, Over, HitTarget, then
 * BackToOri, which resets the round or finishes the game after the third hit. hitTargetNum,
 * _hitNum, _oriRoadPos and the three public bridge flags are the shared state; this class only
 * reads the flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535
{
    public class Electricity_SpriteController : BaseWidgetWithSObject
    {


        string _vertigoEffectStr;
        /// <summary>
        /// Looked up under this object in InitFinder; Over switches it on for a hit and
        /// BackToOriNextAction switches it off again.
        /// </summary>
        public SkinnedMeshRenderer Skr { get; private set; }
        /// <summary>
        /// Collider on the widget's first target pose; OnTriggerEnter disables it when the first
        /// hit point is reached and BackToOriNextAction re-enables it.
        /// </summary>
        public BoxCollider ColOne { get; private set; }
        public GameObject VertigoEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public List<GameObject> needChangeLayers;
        public List<GameObject> scrollHints;
        public GameObject ProgressEffect { get; private set; }

        public GameObject FoodDisEffect { get; private set; }
        public GameObject CarrotEffect { get; private set; }
        public GameObject DisEffect { get; private set; }
        public Transform HandTrans { get; private set; }
        public Animator DJAnim { get; private set; }
        public Animator Anim { get; private set; }
        public Transform Sprite { get; private set; }
        public BoxCollider Col { get; private set; }
        public List<GameObject> hitTargetEffects;
        /// <summary>
        /// Three road pieces: OnDrag moves index 0 behind the sprite, and AutoMove animates indexes
        /// 1 and 2 during the automatic walk.
        /// </summary>
        public Transform[] rollRoadParts;
        /// <summary>
        /// World positions taken in Init, used by SetRollRoadOri to put the pieces back.
        /// </summary>
        private List<Vector3> _oriRollRoadPos;
        /// <summary>
        /// Holds the same three leaf transforms as leaf, so shrinking a leaf also changes these;
        /// Init records their originals and BackTargetGoTrans restores them.
        /// </summary>
        public List<Transform> targetGoTrans;
        public Transform FoodTrans { get; private set; }
        private List<Transform> _oriTargetGoTransParent;
        private List<Vector3> _oriTargetGoTransVec3;
        private List<Vector3> _oriTargetGoTransEuler;
        private List<Vector3> _oriTargetGoTransScale;
        /// <summary>
        /// Progress flags read by OnDrag, SetDragData, AutoMoveToTarget and SetRollRoadOri to
        /// choose minZ and enable the auto-snap; this class never writes them.
        /// </summary>
        public bool isFirstBridgeAlready;
        public bool isSecondBridgeAlready;
        public bool isTargetScaleAlready;
        /// <summary>
        /// Delay in seconds before the end voice starts on the final round.
        /// </summary>
        public float waitCharacterTime = 1f;
        public DragEvent3D event3D;
        public Transform[] roadCovers;
        /// <summary>
        /// Lower clamp for the sprite's z during a drag; the more flags are set, the lower it goes,
        /// letting the sprite travel further toward negative z.
        /// </summary>
        public float minZ;
        /// <summary>
        /// Number of completed Over calls; PlayEndTalk and BackToOri treat 3 as the end of the
        /// game.
        /// </summary>
        int _hitNum;
        /// <summary>
        /// Index of the current target: 0 while the player drags, set to 1 in OnTriggerEnter and
        /// back to 0 in Over. OnDrag moves things only while it is 0.
        /// </summary>
        public int hitTargetNum;
        /// <summary>
        /// Set by Over and consumed once by HitTarget, so the pull sequence cannot start twice for
        /// one arrival.
        /// </summary>
        bool _isHitTarget;
        /// <summary>
        /// Rest positions of the road covers. Filled in Init's Show callback, index 1 is overridden
        /// in OnTriggerEnter and all are restored from _tempRoadCoverPos in BackToOriNextAction.
        /// </summary>
        List<Vector3> _oriRoadPos;
        /// <summary>
        /// Sprite's world position at Init, the return point for backType 0 and the reference for
        /// drag distance checks.
        /// </summary>
        Vector3 _oriVec3;
        Action _finishCallBack;
        /// <summary>
        /// Distance in units below which AutoMoveToTarget snaps the sprite onto the target instead
        /// of sending it back.
        /// </summary>
        float _tempDisAuto = 1f;
        /// <summary>
        /// Seconds the covers stay hidden in BackToOri before the round is reset.
        /// </summary>
        float _waitToCoverTime = 0.7f;
        int _num;
        /// <summary>
        /// Set in OnUp when the sprite ended more than _beginDragLimit from its start;
        /// BackToLastOri then plays the vertigo reaction before input returns.
        /// </summary>
        bool _hasDrag;
        float _beginDragLimit = 0.25f;
        Action _upCallBack, _downCallBack;
        float _offset;
        Plane _plane;
        float _rayPlaneDistance;
        /// <summary>
        /// Offset along -z from the sprite to the trailing road piece; the cover sits a further 3
        /// units beyond that.
        /// </summary>
        public float distance = 0.25f;
        public float coverDistance = 3f;
        /// <summary>
        /// Looping hint tween from RollRoadHint; OnDown and OnTriggerEnter kill it so the road
        /// piece stops moving under the player.
        /// </summary>
        Sequence _s;
        /// <summary>
        /// Seconds PlayPullRadish waits while the pull animation runs.
        /// </summary>
        public float hitTargetAnimTime = 2.40f;
        string _endClipName;
        /// <summary>
        /// Set once the end voice clip has had its full length to play; WaitToFinishTalk polls it.
        /// </summary>
        bool _isEndTalkFinish;
        public Transform[] leaf, fishShadow;
        /// <summary>
        /// Local positions the current cover moves to in OnTriggerEnter, indexed by hitTargetNum.
        /// </summary>
        public Vector3[] coverTargetVec3;
        public string endPosName = "终点";
        /// <summary>
        /// Upper clamp for the sprite's z during a drag.
        /// </summary>
        public float maxZ = 1.8f;
        public float tempx = 2.48f;
        /// <summary>
        /// z below which OnDrag shrinks the trailing road piece; also the end z of the piece in
        /// AutoMovePointOne.
        /// </summary>
        public float tempz = -1.86f;
        /// <summary>
        /// Cover positions captured at the end of Show, used to rebuild _oriRoadPos each round.
        /// </summary>
        List<Vector3> _tempRoadCoverPos;
        Tween _autoMoveT;
        /// <summary>
        /// Substring matched against the name of the collider that enters the trigger; only a match
        /// starts the automatic walk.
        /// </summary>
        public string firstHitName = "点1";
        public string secondHitName = "点2";
        /// <summary>
        /// Scene camera from the camera proxy, passed to the drag widget for pointer raycasts.
        /// </summary>
        Camera _cam;
        Interaction_0x7535_Widget _widget;

        protected Electricity_SpriteController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the needed children by path under this object; Skr, DJAnim and FoodTrans come from
        /// the same child, and Sprite is this object's own transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Skr = BaseView.FindObject("汉字新字教学@心月狐_汉字电_抓鱼_dj", transform).GetComponent<SkinnedMeshRenderer>();
            VertigoEffect = BaseView.FindObject("汉字新字教学@心月狐_汉字电_弹回眩晕特效点 (1)/bone_ctrl/Spine1/ribcage/head/tx/精灵眩晕", transform);
            FoodDisEffect = BaseView.FindObject("食物消失效果", transform);
            DisEffect = BaseView.FindObject("牛消失特效", transform);
            HandTrans = BaseView.FindObject("汉字新字教学@心月狐_汉字电_抓鱼_dj/第14课道具-鱼_1/第14课道具-鱼_2", transform).transform;
            DJAnim = BaseView.FindObject("汉字新字教学@心月狐_汉字电_抓鱼_dj", transform).GetComponent<Animator>();
            Anim = BaseView.FindObject("汉字新字教学@心月狐_汉字电_弹回眩晕特效点 (1)", transform).GetComponent<Animator>();
            Sprite = transform;
            Col = BaseView.FindObject("box", transform).GetComponent<BoxCollider>();
            FoodTrans = BaseView.FindObject("汉字新字教学@心月狐_汉字电_抓鱼_dj", transform).transform;
        }

        /// <summary>
        /// Must be called before Init, because Init and Show read targetGoTrans, rollRoadParts,
        /// roadCovers and scrollHints, which are only filled here. Returns this for chaining.
        /// </summary>
        public Electricity_SpriteController Setdata(Interaction_0x7535_Widget widget, string word)
        {
            _widget = widget;
            CharacterEffect = widget.CharacterEffect;
            ColOne = widget.EleTargetPoses0.GetComponent<BoxCollider>();
            ProgressEffect = widget.ProgressEffect;
            LoadCharacter(word, CharacterEffect.transform);
            needChangeLayers = new List<GameObject>()
            {
                widget.EleNeedChangeLayers0,
                widget.EleNeedChangeLayers1,
                widget.EleNeedChangeLayers2,
                widget.EleNeedChangeLayers3,
                widget.EleNeedChangeLayers4,
                widget.EleNeedChangeLayers5,
                widget.EleNeedChangeLayers6
            };
            hitTargetEffects = new List<GameObject>()
            {
                widget.EleHitTargetEffects0,
                widget.EleHitTargetEffects1,
                widget.EleHitTargetEffects2
            };
            rollRoadParts = new Transform[]
            {
                widget.EleRollRoadParts0.transform,
                widget.EleRollRoadParts1.transform,
                widget.EleRollRoadParts2.transform
            };
            targetGoTrans = new List<Transform>()
            {
                widget.EleLeaf0.transform,
                widget.EleLeaf1.transform,
                widget.EleLeaf2.transform
            };
            roadCovers = new Transform[]
            {
                widget.EleRoadCovers0.transform,
                widget.EleRoadCovers1.transform,
                widget.EleRoadCovers2.transform
            };
            leaf = new Transform[]
            {
                widget.EleLeaf0.transform,
                widget.EleLeaf1.transform,
                widget.EleLeaf2.transform
            };
            fishShadow = new Transform[]
            {
                widget.EleFishShadow0.transform,
                widget.EleFishShadow1.transform,
                widget.EleFishShadow2.transform
            };
            // Local targets for the cover at each hitTargetNum; used with DOLocalMove in
            // OnTriggerEnter.
            coverTargetVec3 = new Vector3[]
            {
                new Vector3(0.211f, 1.2f, -5.07f),
                new Vector3(4.628f, 1.2f, -2.41f),
                new Vector3(0f, 0f, 0f)
            };
            scrollHints = new List<GameObject>()
            {
                widget.EleScrollHints1,
                widget.EleScrollHints2,
                widget.EleScrollHints3
            };
            return this;
        }
        /// <summary>
        /// The parent is switched on only while the effect prefab is instantiated under it and
        /// coloured, then switched off, so it stays hidden until Over replays it by toggling it off
        /// and on.
        /// </summary>
        private void LoadCharacter(string name, Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            var BabyBoxEffect = UnityEngine.Object.Instantiate(AppCore.Res
                .Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, parent);
            CharacterEffectWidget _charEffWi = AddWidget<CharacterEffectWidget>(BabyBoxEffect.transform);
            _charEffWi.GetCharacterEffect(name, CharacterEffectType.叠字);
            Color face;
            Color outline;
            // On a parse failure TryParseHtmlString leaves the colour at its default value.
            ColorUtility.TryParseHtmlString("#62B9FF", out face);
            ColorUtility.TryParseHtmlString("#FFFFFF", out outline);
            _charEffWi.SetFaceColor(face);
            _charEffWi.SetOutLineColor(outline);
            parent.gameObject.SetActive(false);
        }
        /// <summary>
        /// On every enable the DJ animator is rewound to time 0 and frozen at speed 0, the same
        /// state PlayPullRadish leaves it in. Trigger events are routed to OnTriggerEnter.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnEnableEvent(() =>
            {
                if (null != DJAnim)
                {
                    DJAnim.Play("", 0, 0f);
                    DJAnim.speed = 0;
                }
            });
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        /// <summary>
        /// Snapshots the targets' parent and local transform and the road pieces' world positions,
        /// then runs Show. The drag widget is created only in Show's callback and left disabled, so
        /// no drag is possible until something enables event3D; initFinish fires after that.
        /// </summary>
        public virtual void Init(string endClipName, Action finishCallBack, Action upCallBack, Action downCallBack,
            Action initFinish)
        {
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _endClipName = endClipName;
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

            if (rollRoadParts != null && rollRoadParts.Length > 0)
            {
                _oriRollRoadPos = new List<Vector3>();
                for (int i = 0; i < rollRoadParts.Length; i++)
                {
                    _oriRollRoadPos.Add(rollRoadParts[i].position);
                }
            }

            // Stays empty until Show's callback fills it, so SetOriRoadPosData cannot be used
            // before then.
            _oriRoadPos = new List<Vector3>();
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

                event3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam,
                    (dr) => { OnDown(dr.PointerEventData); }, (dr) => { OnDrag(dr.PointerEventData); },
                    (dr) => { OnUp(dr.PointerEventData); });
                event3D.enabled = false;
                initFinish?.Invoke();
            });
        }
        /// <summary>
        /// Kills the looping hint so the road piece stops, hides every scroll hint, and starts the
        /// drag sound looping; OnUp, AutoMove and Over stop it.
        /// </summary>
        private void OnDown(PointerEventData data)
        {
            if (null != _s)
            {
                _s.Kill();
                _s = null;
            }

            SetScrollHint(false);
            _downCallBack?.Invoke();
            Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzyou09703.ogg", false).Loop = true;
        }
        /// <summary>
        /// Clamps the sprite's current z, then casts rays down to set heights: sprite y is hit y +
        /// 0.5 (0.95 on a miss), and the trailing piece sits at hit y (0.45 on a miss) at z -
        /// distance. Example: _tempZ -1.65, distance 0.25 gives z - distance -1.9 &lt; tempz -1.86,
        /// so a = 0.04 / 0.1 = 0.4 and the piece is pinned at z -1.9 with x/y scale 0.8 × 0.6 =
        /// 0.48; once a reaches 1 the scale clamps to 0.
        /// </summary>
        protected virtual void OnDrag(PointerEventData data)
        {
            PlayWalk();
            // Only the first leg is draggable; after the hit point sets hitTargetNum to 1, drags
            // play the walk animation but move nothing until Over resets it.
            if (hitTargetNum == 0)
            {
                //设置minZ位置
                if (isFirstBridgeAlready)
                {
                    minZ = 0.805f;
                    if (isSecondBridgeAlready)
                    {
                        minZ = -0.101f;
                        if (isTargetScaleAlready)
                        {
                            minZ = -1.65f;
                        }
                    }
                }
                else
                {
                    minZ = 1.719f;
                }

                float _tempZ = Mathf.Clamp(transform.position.z, minZ, maxZ);
                //砖块模型移动Y轴
                float _y = 0.95f;
                float _y1 = 0.45f;
                HitData _hitData = RayToCheck(new Vector3(0.22f, 2, _tempZ), "拱形");
                if (_hitData.isHit)
                {
                    _y = _hitData.y + 0.5f;
                }

                HitData _hitData1 = RayToCheck(new Vector3(0.22f, 2, _tempZ - distance), "拱形");
                if (_hitData1.isHit)
                {
                    _y1 = _hitData1.y;
                }

                rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, _y1, _tempZ - distance);
                //设置砖块模型的Z轴后部分缩放
                if (_tempZ - distance < tempz)
                {
                    float a = -(_tempZ - distance - tempz) / 0.1f;
                    float minTempx = Mathf.Clamp(0.8f * (1f - a), 0f, 0.8f);
                    float minTempz = Mathf.Clamp(0.8f * (1f - a), 0f, 0.8f);
                    rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, _y1, -1.9f);
                    rollRoadParts[0].localScale = new Vector3(minTempx, minTempz, 1f);
                }
                else
                {
                    rollRoadParts[0].localScale = new Vector3(0.8f, 0.8f, 1f);
                }

                transform.position = new Vector3(0.22f, _y, _tempZ);
                // The cover is kept 3 units beyond the trailing piece so the two move together.
                roadCovers[0].transform.position = new Vector3(0.211f, 1.2f, _tempZ - distance - 3f);
            }
        }
        /// <summary>
        /// Stops the loop sound and asks AutoMoveToTarget to decide. If it snaps onto the target,
        /// the callback never runs and there is no return. Otherwise the drag is flagged as real
        /// when it moved more than 0.25, and the sprite returns to the start for the current
        /// hitTargetNum.
        /// </summary>
        private void OnUp(PointerEventData data)
        {
            Audio.Sound.GetInfo("z_0x7535.seg/audio/sound/sfxcgxzyou09703.ogg")?.Stop(false, true);
            AutoMoveToTarget(() =>
            {
                _upCallBack?.Invoke();

                if (Mathf.Abs(transform.position.z - _oriVec3.z) > _beginDragLimit)
                {
                    _hasDrag = true;
                }

                Col.enabled = false;
                PlayIdle();
                BackToLastOri(hitTargetNum);
            });
        }
        /// <summary>
        /// Plays a looping hint that nudges road piece 0 by -0.2 in z every 0.5 s; with infinite
        /// loops of the default restart type it jumps back each cycle. If the piece has drifted
        /// further than distance, it is first moved to _oriVec3.z - distance in 0.1 s.
        /// </summary>
        public void RollRoadHint()
        {
            rollRoadParts[0]?.DOKill();
            _s?.Kill();
            if (rollRoadParts[0].localPosition.z - _oriVec3.z <= distance)
            {
                _s = DOTween.Sequence();
                _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z - 0.2f, 0.5f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[0].gameObject)).SetLoops(-1).SetLink(this.gameObject);
            }
            else
            {
                rollRoadParts[0].DOMoveZ(_oriVec3.z - distance, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    _s = DOTween.Sequence();
                    _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z - 0.2f, 0.5f)
                            .SetEase(Ease.Linear)
                            .SetLink(rollRoadParts[0].gameObject))
                        .SetLoops(-1).SetLink(this.gameObject);
                }).SetLink(this.gameObject);
            }
        }
        /// <summary>
        /// Snaps only when all three flags are set and the sprite is within _tempDisAuto (1 unit)
        /// of the current target. The sprite then goes to z -1.781, the same z OnTriggerEnter uses,
        /// and the trailing piece shrinks to nothing. The callback is skipped in that case, so
        /// OnUp's return-to-start does not run.
        /// </summary>
        protected virtual void AutoMoveToTarget(Action callback)
        {
            bool _hasCallBack = true;
            if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready &&
                Vector3.Distance(transform.position, targetGoTrans[hitTargetNum].position) < _tempDisAuto)
            {
                _hasCallBack = false;
                transform.DOLocalMoveZ(-1.781f, 0.3f).SetEase(Ease.Linear).SetLink(this.gameObject);
                rollRoadParts[hitTargetNum].DOLocalMoveZ(-1.95f, 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[hitTargetNum].gameObject);
                roadCovers[hitTargetNum].DOLocalMoveZ(-1.781f - distance - 3f, 0.3f).SetEase(Ease.Linear)
                    .SetLink(roadCovers[hitTargetNum].gameObject);
                rollRoadParts[hitTargetNum].DOScaleX(0f, 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[hitTargetNum].gameObject);
                rollRoadParts[hitTargetNum].DOScaleY(0f, 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[hitTargetNum].gameObject);
            }

            if (_hasCallBack)
            {
                callback?.Invoke();
            }
        }
        /// <summary>
        /// Runs once per Over because the flag is cleared at once; the end talk is queued only on
        /// the third hit. The pull animation then runs before BackToOri decides between reset and
        /// finish.
        /// </summary>
        protected void HitTarget()
        {
            if (_isHitTarget)
            {
                PlayEndTalk();
                Col.enabled = false;
                _isHitTarget = false;
                Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzdian10003.ogg", false);
                ChineseCharacterUtility.StartCor(RefSObject, PlayPullRadish(() =>
                {
                    PlayIdle();
                    BackToOri();
                }));
            }
        }
        /// <summary>
        /// backType picks the return point: 0 is the sprite's start, 1 and 2 are the original
        /// parents of the first and second targets. It also indexes rollRoadParts, roadCovers and
        /// _oriRoadPos, so it must stay in 0 to 2.
        /// </summary>
        void BackToLastOri(int backType)
        {
            Vector3 _vec3 = _oriVec3;
            switch (backType)
            {
                case 0:
                    _vec3 = _oriVec3;
                    break;
                case 1:
                    _vec3 = _oriTargetGoTransParent[0].transform.position;
                    break;
                case 2:
                    _vec3 = _oriTargetGoTransParent[1].transform.position;
                    break;
            }

            // Without a real drag, input returns when the 0.3 s move ends; with one, input returns
            // only after PlayVertigo, about 2.1 s later, which also clears _hasDrag.
            transform.DOMove(_vec3, 0.3f).SetEase(Ease.Linear)
                .SetLink(this.gameObject).OnComplete(() =>
                {
                    if (!_hasDrag)
                    {
                        event3D.enabled = true;
                        Col.enabled = true;
                    }
                });
            if (_hasDrag)
            {
                Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzdian10001.ogg",
                    PlayPolicy.AlwaysRestartAndRefreshPriority, false);
                ChineseCharacterUtility.StartCor(RefSObject, PlayVertigo(() =>
                {
                    _hasDrag = false;
                    event3D.enabled = true;
                    Col.enabled = true;
                }));
            }

            Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzyou09701.ogg", false);
            SetRollRoadOri(backType, true);
            roadCovers[backType].DOLocalMove(_oriRoadPos[backType], 0.3f).SetEase(Ease.Linear)
                .SetLink(roadCovers[backType].gameObject);
        }
        /// <summary>
        /// Polls at each frame end until the end voice is done, then waits 0.3 s. DisEffect is a
        /// child of this object, so it is reparented to the sprite's parent before GameFinish hides
        /// the sprite, keeping it visible.
        /// </summary>
        IEnumerator WaitToFinishTalk()
        {
            while (!_isEndTalkFinish)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return Coro.Wait(0.3f);
            DisEffect.SetActive(true);
            DisEffect.transform.SetParent(Sprite.parent);
            GameFinish();
            for (int i = 0; i < roadCovers.Length; i++)
            {
                roadCovers[i].gameObject.SetActive(false);
            }

            _finishCallBack?.Invoke();
        }
        /// <summary>
        /// On the third hit, the food is hidden and its effect replayed, then the finish waits for
        /// the end talk. Otherwise the progress effect restarts and the covers hide for
        /// _waitToCoverTime; after that, targets, road pieces, covers and the sprite snap back and
        /// input is re-enabled. _finishCallBack fires on every non-final round too.
        /// </summary>
        private void BackToOri()
        {
            if (_hitNum == 3)
            {
                Col.enabled = false;
                if (null != FoodTrans)
                {
                    FoodDisEffect.SetActive(false);
                    FoodDisEffect.SetActive(true);
                    FoodTrans.gameObject.SetActive(false);
                }

                ChineseCharacterUtility.StartCor(RefSObject, WaitToFinishTalk());
            }
            else
            {
                _widget.EleLeaf2.SetActive(true);
                _widget.EleFishShadow2.SetActive(true);
                // Switching off then on makes the effect play again from the start.
                ProgressEffect.SetActive(false);
                ProgressEffect.SetActive(true);
                _widget.EleRoadCovers0.SetActive(false);
                _widget.EleRoadCovers1.SetActive(false);
                _widget.EleRoadCovers2.SetActive(false);

                Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzyou09707.ogg", false);
                ChineseCharacterUtility.Invoke(RefSObject, _waitToCoverTime, () =>
                {
                    _widget.EleRoadCovers0.SetActive(true);
                    _widget.EleRoadCovers1.SetActive(true);
                    _widget.EleRoadCovers2.SetActive(true);
                    _finishCallBack?.Invoke();
                    BackTargetGoTrans();
                    SetRollRoadOri();
                    BackToOriNextAction();
                    for (int i = 0; i < roadCovers.Length; i++)
                    {
                        roadCovers[i].transform.position = _oriRoadPos[i];
                    }

                    transform.position = _oriVec3;
                    event3D.enabled = true;
                    Col.enabled = true;
                });
            }
        }
        /// <summary>
        /// Hides the skinned mesh and moves the sprite back to layer 12, undoing Over's layer 13.
        /// It re-enables the first target collider and copies the cover positions captured in Show
        /// back into _oriRoadPos, undoing OnTriggerEnter's override of index 1. Both lists hold
        /// roadCovers.Length entries.
        /// </summary>
        protected virtual void BackToOriNextAction()
        {
            Skr.enabled = false;
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            ColOne.enabled = true;
            for (int i = 0; i < _oriRoadPos.Count; i++)
            {
                SetOriRoadPosData(i, _tempRoadCoverPos[i]);
            }
        }
        /// <summary>
        /// Chains the intro: the sprite scales to 1.3 with overshoot while the current cover slides
        /// to z -1.53. When the cover arrives, the road piece pops to 0.8, then the hint shows,
        /// cover positions are recorded and callBack runs.
        /// </summary>
        public virtual void Show(Action callBack)
        {
            Sprite.DOScale(1.3f, 0.5f).SetEase(Ease.OutBack).SetLink(Sprite.gameObject);
            roadCovers[hitTargetNum].DOLocalMoveZ(-1.53f, 0.3f).SetEase(Ease.Linear)
                .SetLink(roadCovers[hitTargetNum].gameObject)
                .OnComplete(() =>
                {
                    rollRoadParts[hitTargetNum].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.5f).SetEase(Ease.OutBack)
                        .SetLink(rollRoadParts[hitTargetNum].gameObject).OnComplete(() =>
                        {
                            scrollHints[hitTargetNum].SetActive(true);
                            _tempRoadCoverPos = new List<Vector3>();
                            for (int i = 0; i < roadCovers.Length; i++)
                            {
                                _tempRoadCoverPos.Add(roadCovers[i].transform.position);
                            }

                            callBack?.Invoke();
                        });
                });
        }
        /// <summary>
        /// Whatever entered, input and the sprite collider are disabled and the current leaf and
        /// shadow shrink. Only a name containing firstHitName goes on: the sprite turns, piece 0
        /// gives way to piece 1, the cover moves to its target, hitTargetNum goes from 0 to 1, and
        /// AutoMove starts after 0.3 s.
        /// </summary>
        protected virtual void OnTriggerEnter(object obj)
        {
            Collider col = obj as Collider;
            if (null != _s)
            {
                _s.Kill();
                _s = null;
            }

            event3D.enabled = false;
            Col.enabled = false;
            SetLeafScale(hitTargetNum, null);
            if (col.gameObject.name.Contains(firstHitName))
            {
                ColOne.enabled = false;
                Sprite.DORotate(new Vector3(0f, 90f, 0f), 0.3f).SetLink(Sprite.gameObject);
                Sprite.DOMove(new Vector3(0.245f, 0.76f, -1.781f), 0.3f).SetLink(Sprite.gameObject);
                rollRoadParts[0].DOLocalMoveZ(-1.95f, 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[0].gameObject);
                rollRoadParts[0].DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[0].gameObject);
                rollRoadParts[1].gameObject.SetActive(true);
                rollRoadParts[1].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[1].gameObject);
                roadCovers[hitTargetNum].transform.DOLocalMove(coverTargetVec3[hitTargetNum], 0.3f).SetEase(Ease.Linear)
                    .SetLink(this.gameObject);
                hitTargetNum += 1;
                // Overrides the rest position of cover 1 for the rest of this round;
                // BackToOriNextAction restores it.
                SetOriRoadPosData(1, new Vector3(2.62f, 1.2f, -2.41f));
                ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () => { AutoMove(); });
            }
        }
        /// <summary>
        /// Only on the third hit: after waitCharacterTime it plays the end voice and sets
        /// _isEndTalkFinish once the clip's length has passed.
        /// </summary>
        void PlayEndTalk()
        {
            if (_hitNum == 3)
            {
                ChineseCharacterUtility.Invoke(RefSObject, waitCharacterTime, () =>
                {
                    ChineseCharacterUtility.Invoke(RefSObject,
                        Audio.Voice.Play(_endClipName, false).Length,
                        () => { _isEndTalkFinish = true; });
                });
            }
        }
        /// <summary>
        /// The parent is restored before the local values, because local position, rotation and
        /// scale are relative to the parent.
        /// </summary>
        void BackTargetGoTrans()
        {
            if (targetGoTrans != null && targetGoTrans.Count > 0)
            {
                for (int j = 0; j < targetGoTrans.Count; j++)
                {
                    targetGoTrans[j].SetParent(_oriTargetGoTransParent[j]);
                    targetGoTrans[j].localPosition = _oriTargetGoTransVec3[j];
                    targetGoTrans[j].localEulerAngles = _oriTargetGoTransEuler[j];
                    targetGoTrans[j].localScale = _oriTargetGoTransScale[j];
                }
            }
        }

        /// <summary>
        /// In single mode one piece tweens back, rescales to 0.8 and, when all flags are set, shows
        /// the current hint. Otherwise every piece snaps back at once, but only piece 0 is
        /// rescaled.
        /// </summary>
        void SetRollRoadOri(int num = 0, bool isSingle = false)
        {
            if (isSingle)
            {
                rollRoadParts[num].DOMove(_oriRollRoadPos[num], 0.3f).SetEase(Ease.Linear)
                    .SetLink(this.gameObject);
                rollRoadParts[num].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f).OnComplete(() =>
                {
                    if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready)
                    {
                        scrollHints[hitTargetNum].SetActive(true);
                    }
                }).SetLink(this.gameObject);
            }
            else
            {
                for (int i = 0; i < rollRoadParts.Length; i++)
                {
                    rollRoadParts[i].position = _oriRollRoadPos[i];
                }

                rollRoadParts[0].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f).SetEase(Ease.Linear)
                    .SetLink(this.gameObject);
            }
        }
        /// <summary>
        /// Clears the opposite trigger and the pull flag so a queued Walk cannot fire after Idle.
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
        /// Triggers vertigo, waits 1.1 s, restarts the effect on layer 12, waits another 1 s and
        /// hides it, about 2.1 s in all before callBack.
        /// </summary>
        protected IEnumerator PlayVertigo(Action callBack)
        {
            Anim.SetTrigger("Vertigo");
            yield return Coro.Wait(1.1f);
            ChineseCharacterUtility.ChangeLayer(VertigoEffect.transform, 12);
            VertigoEffect.SetActive(false);
            VertigoEffect.SetActive(true);
            yield return Coro.Wait(1f);
            VertigoEffect.SetActive(false);
            PlayIdle();
            callBack?.Invoke();
        }
        /// <summary>
        /// Plays the DJ animator from the start at normal speed for hitTargetAnimTime seconds (2.4
        /// by default), then rewinds and freezes it, matching the on-enable state.
        /// </summary>
        protected IEnumerator PlayPullRadish(Action callBack)
        {
            Anim.SetBool("Pull", true);
            if (null != DJAnim)
            {
                DJAnim.Play("", 0, 0f);
                DJAnim.speed = 1f;
            }

            Anim.ResetTrigger("Walk");
            yield return Coro.Wait(hitTargetAnimTime);
            if (null != DJAnim)
            {
                DJAnim.Play("", 0, 0f);
                DJAnim.speed = 0;
            }

            callBack?.Invoke();
        }
        /// <summary>
        /// Casts an unbounded ray straight down and returns the first hit whose collider name
        /// contains hitName. RaycastAll results come in no set order, so with several matches that
        /// one is not always the highest; on no match isHit stays false and y is 0.
        /// </summary>
        protected HitData RayToCheck(Vector3 startPos, string hitName)
        {
            HitData _hit = new HitData();
            var hits = Physics.RaycastAll(new Ray(startPos, -Vector3.up));
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject.name.Contains(hitName))
                {
                    _hit.isHit = true;
                    _hit.y = hits[i].point.y;
                    return _hit;
                }
            }

            return _hit;
        }
        /// <summary>
        /// Moves every object in needChangeLayers to layer 0, then hides the sprite.
        /// </summary>
        public void GameFinish()
        {
            for (int i = 0; i < needChangeLayers.Count; i++)
            {
                ChineseCharacterUtility.ChangeLayer(needChangeLayers[i].transform, 0);
            }

            Sprite.gameObject.SetActive(false);
        }
        /// <summary>
        /// True when the sprite's z is within 0.0001 of its start z.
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
        /// Shrinks the leaf and the fish shadow at the same index to zero in 0.3 s; callBack runs
        /// when the shadow tween ends.
        /// </summary>
        void SetLeafScale(int leafNum, Action callBack)
        {
            leaf[leafNum].DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear)
                .SetLink(leaf[leafNum].gameObject);
            fishShadow[leafNum].DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear)
                .SetLink(fishShadow[leafNum].gameObject).OnComplete(() => { callBack?.Invoke(); });
        }
        /// <summary>
        /// Throws if num is not below the current _oriRoadPos count.
        /// </summary>
        void SetOriRoadPosData(int num, Vector3 vec3)
        {
            _oriRoadPos[num] = vec3;
        }
        /// <summary>
        /// Restarts the loop sound and runs three parallel sequences. The sprite walks 2 s, turns
        /// 0.3 s and walks 2 s, calling Over at 4.3 s. Piece 1 moves 1.7 s, shrinks 0.3 s and hides
        /// at 2.0 s, when piece 2 activates, pops to 0.8 in 0.1 s, then moves from 2.0 s to 3.7 s
        /// and shrinks and hides by 4.0 s. The covers move one after the other, 2 s each.
        /// </summary>
        void AutoMove()
        {
            Audio.Sound.GetInfo("z_0x7535.seg/audio/sound/sfxcgxzyou09703.ogg")?.Stop(false, true);
            PlayWalk();
            Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzyou09703.ogg", false).Loop = true;
            var point = DOTween.Sequence().SetLink(this.gameObject);
            
            point.Append(Sprite.DOMove(new Vector3(2.40f, 0.95f, -1.781f), 2f).SetEase(Ease.Linear)
                .SetLink(this.gameObject)).Append(Sprite.DORotate(new Vector3(0f, 0f, 0f), 0.3f).SetLink(this.gameObject))
                .Append(Sprite.DOMove(new Vector3(2.48f, 0.95f, -0.67f), 2f).SetEase(Ease.Linear)
                    .SetLink(this.gameObject)).OnComplete(() =>
                {
                    Over();
                });
            _autoMoveT = point;
            Sequence s = DOTween.Sequence().SetLink(this.gameObject);
            s.Append(rollRoadParts[1].DOMove(new Vector3(2.78f, 0.45f, -1.667f), 1.7f).SetEase(Ease.Linear)
                .SetLink(this.gameObject)).Append(rollRoadParts[1].DOScale(new Vector3(0f, 0f, 1f), 0.3f)
                .SetEase(Ease.Linear).SetLink(this.gameObject)).AppendCallback(() => { rollRoadParts[1].gameObject.SetActive(false); });
            s.Append(rollRoadParts[2].DOMove(new Vector3(2.55f, 0.45f, -0.50f), 1.7f).SetEase(Ease.Linear)
                    .SetLink(this.gameObject))
                .Append(rollRoadParts[2].DOScale(new Vector3(0f, 0f, 1f), 0.3f).SetEase(Ease.Linear).SetLink(this.gameObject))
                .AppendCallback(() => { rollRoadParts[2].gameObject.SetActive(false); });
            s.Insert(2f, rollRoadParts[2].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.1f).SetEase(Ease.Linear)
                .SetLink(this.gameObject));
            s.InsertCallback(2f, () => { rollRoadParts[2].gameObject.SetActive(true); });
            DOTween.Sequence().SetLink(this.gameObject).Append(roadCovers[1]
                .DOMove(new Vector3(4.94f, 1.2f, -2.42f), 2f).SetEase(Ease.Linear)
                .SetLink(this.gameObject)).Append(roadCovers[2].DOMove(new Vector3(2.41f, 1.2f, 0.421f), 2f)
                .SetEase(Ease.Linear).SetLink(this.gameObject));
        }
        /// <summary>
        /// Ends the automatic walk: it stops the loop sound, sends the pronunciation notification
        /// and replays the character and third hit effects. It counts the hit, shows and tilts the
        /// mesh, hides the current target and piece (index 1 here), resets hitTargetNum to 0 and
        /// starts HitTarget.
        /// </summary>
        void Over()
        {
            _widget.EleLeaf2.SetActive(false);
            _widget.EleFishShadow2.SetActive(false);
            Audio.Sound.GetInfo("z_0x7535.seg/audio/sound/sfxcgxzyou09703.ogg")?.Stop(false, true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(transform, 13);
            hitTargetEffects[2].SetActive(false);
            hitTargetEffects[2].SetActive(true);
            _hitNum += 1;
            Skr.enabled = true;
            Sprite.DORotate(new Vector3(-36f, 180f, 0f), 0.3f).SetLink(Sprite.gameObject);
            _isHitTarget = true;
            targetGoTrans[hitTargetNum].localScale = Vector3.zero;
            rollRoadParts[hitTargetNum].localScale = Vector3.zero;
            hitTargetNum = 0;
            HitTarget();
        }
        /// <summary>
        /// Applies the same minZ ladder as OnDrag without a drag, e.g. all three flags give -1.65;
        /// AutoMovePointOne relies on it.
        /// </summary>
        public void SetDragData()
        {
            //设置minZ位置
            if (isFirstBridgeAlready)
            {
                minZ = 0.805f;
                if (isSecondBridgeAlready)
                {
                    minZ = -0.101f;
                    if (isTargetScaleAlready)
                    {
                        minZ = -1.65f;
                    }
                }
            }
            else
            {
                minZ = 1.719f;
            }
        }
        /// <summary>
        /// Disables input and walks the sprite to minZ over 3 s; each update re-casts rays to keep
        /// the sprite at hit y + 0.45 and piece 0 at hit y. Example: minZ -1.65 sends the cover to
        /// -1.65 - 0.25 - 3 = -4.9. Input is not re-enabled here.
        /// </summary>
        public void AutoMovePointOne()
        {
            event3D.enabled = false;
            PlayWalk();
            rollRoadParts[0].DOLocalMoveZ(tempz, 2.9f)
                .SetLink(rollRoadParts[0].gameObject);
            roadCovers[0].transform.DOLocalMoveZ(minZ - distance - coverDistance, 3f)
                .SetLink(roadCovers[0].gameObject);
            transform.DOLocalMoveZ(minZ, 3f).SetLink(this.gameObject).OnUpdate(() =>
            {
                HitData _hitData = RayToCheck(new Vector3(0.22f, 2, transform.localPosition.z), "拱形");
                if (_hitData.isHit)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, _hitData.y + 0.45f,
                        transform.localPosition.z);
                }

                HitData _hitData1 =
                    RayToCheck(new Vector3(0.22f, 2, transform.localPosition.z - distance), "拱形");
                if (_hitData1.isHit)
                {
                    rollRoadParts[0].localPosition = new Vector3(rollRoadParts[0].localPosition.x, _hitData1.y,
                        rollRoadParts[0].localPosition.z);
                }
            });
        }

        /// <summary>
        /// Result of RayToCheck; the default value means no hit with y 0.
        /// </summary>
        public struct HitData
        {
            public float y;
            public bool isHit;
        }
    }
}
