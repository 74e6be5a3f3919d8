/*
 * Drives a dog sprite that the child drags along the z axis over one of two rolling road parts,
 * for a Chinese-character lesson in which the dog fetches bones. Setdata wires scene objects from
 * the owning widget and must run before Init, because Init snapshots the positions and transforms
 * of the lists Setdata fills. Init then calls Show, which creates the drag widget whose down, drag
 * and up handlers are OnDown, OnDrag and OnUp. Trigger contacts in OnTriggerEnter advance the
 * state held in _hitNum, hitTargetNum and the three bridge flags. Either GetMidBone or the
 * HitTarget and BackToOri path resets the scene for the next pull, and after the third end contact
 * WaitToFinishTalk calls GameFinish and the finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533
{
    /// <summary>
    /// Keeps one drag session's state in fields shared by the drag handlers, the trigger handler
    /// and the tween and coroutine callbacks. Many of these handlers re-enable one another through
    /// event3D and Col, so their order matters.
    /// </summary>
    public class Express_SpriteController: BaseWidgetWithSObject
    {
        protected Express_SpriteController(Transform transform) : base(transform){}
        /// <summary>
        /// Finds children by fixed hierarchy paths under this transform, so renaming any node in
        /// the prefab leaves the matching property null. DJAnim and FoodTrans come from the same
        /// node, and Sprite is the root transform itself.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            VertigoEffect = BaseView.FindObject("戊狗_NOani_0/pelvis/Spine1/Spine2/head/精灵眩晕_戊狗", transform);
            FoodDisEffect = BaseView.FindObject("食物消失效果", transform);
            HandTrans = BaseView.FindObject("汉字新字教学@戌狗_汉字申_拿骨头_dj/戌狗_汉字申_拿骨头-骨头_2", transform).transform;
            DJAnim = BaseView.FindObject("汉字新字教学@戌狗_汉字申_拿骨头_dj", transform).GetComponent<Animator>();
            Anim = BaseView.FindObject("戊狗_NOani_0", transform).GetComponent<Animator>();
            Sprite = transform;
            Col = BaseView.FindObject("box", transform).GetComponent<BoxCollider>();
            FoodTrans = BaseView.FindObject("汉字新字教学@戌狗_汉字申_拿骨头_dj", transform).transform;
        }
        public GameObject VertigoEffect { get; private set; }
        /// <summary>
        /// Unlike the effects found in InitFinder, CharacterEffect and ProgressEffect are only set
        /// by Setdata, so they stay null until it runs.
        /// </summary>
        public GameObject CharacterEffect { get; private set; }
        public GameObject ProgressEffect { get; private set; }
        public GameObject FoodDisEffect { get; private set; }
        /// <summary>
        /// 拿骨头的手上骨头的挂点
        /// </summary>
        public Transform HandTrans { get; private set; }
        /// <summary>
        /// 戌狗骨头dj
        /// </summary>
        public Animator DJAnim { get; private set; }
        /// <summary>
        /// 狗的动画
        /// </summary>
        public Animator Anim { get; private set; }
        /// <summary>
        /// 拖拽的物体
        /// </summary>
        public Transform Sprite { get; private set; }
        /// <summary>
        /// 碰撞体
        /// </summary>
        public BoxCollider Col { get; private set; }
        /// <summary>
        /// 上方的骨头（吃完后send成功前需要隐藏）
        /// </summary>
        public Transform FoodTrans { get; private set; }
        //需要更改层级的物体数组
        public List<GameObject> needChangeLayers;
        /// <summary>
        /// Seconds PlayEndTalk waits before it starts the closing character voice.
        /// </summary>
        public float waitCharacterTime = 1f;
        public List<GameObject> scrollHints;
        //物体碰云特效
        public List<GameObject> hitTargetEffects;
        /// <summary>
        /// Index 0 is the roller used on the first route and index 1 the roller on the second.
        /// hitTargetNum picks which one the drag and snap code moves.
        /// </summary>
        public Transform[] rollRoadParts;
        /// <summary>
        /// World positions captured once in Init. SetRollRoadOri restores them.
        /// </summary>
        private List<Vector3> _oriRollRoadPos;
        public List<Transform> targetGoTrans;
        /// <summary>
        /// Original parent, local position, rotation and scale of each targetGoTrans entry by
        /// index, captured in Init before Show swaps the list. BackTargetGoTrans uses them to
        /// re-parent bones taken by HandTrans.
        /// </summary>
        private List<Transform> _oriTargetGoTransParent;
        private List<Vector3> _oriTargetGoTransVec3;
        private List<Vector3> _oriTargetGoTransEuler;
        private List<Vector3> _oriTargetGoTransScale;
        /// <summary>
        /// Set from outside this class, except isSecondBridgeAlready, which GetMidBone also sets.
        /// Together they decide minZ in OnDrag and SetDragData, and whether AutoMoveToTarget may
        /// snap.
        /// </summary>
        public bool isFirstBridgeAlready;
        public bool isSecondBridgeAlready;
        public bool isTargetScaleAlready;
        //setpu骨头s内骨头不能动，中骨头在setpu完成后才能动，出现云层离开的时候才会出现骨头
        private float _tempDisAuto = 1f;
        /// <summary>
        /// Seconds that BackToOri keeps ExpRoadCovers0 hidden before restoring the scene.
        /// </summary>
        private float _waitToCoverTime = 0.7f;
        public DragEvent3D event3D;
        /// <summary>
        /// A release more than this far in z from _oriVec3 counts as a real drag and triggers the
        /// vertigo reaction in BackToLastOri.
        /// </summary>
        private float _beginDragLimit = 0.25f;
        public Transform[] roadCovers;
        /// <summary>
        /// Lower clamp for the sprite's z. It is rewritten on each drag, and it drops from 1.81 to
        /// 0.9, -0.018 and then -1.525 as the bridge flags become true, which lets the sprite
        /// travel further toward negative z.
        /// </summary>
        public float minZ;
        /// <summary>
        /// The z at which the active roller stops moving and starts to shrink in OnDrag.
        /// AutoMoveMid and GetMidBone reset it.
        /// </summary>
        public float tempz = -1.6f;
        /// <summary>
        /// How far ahead, in negative z, the roller sits in front of the sprite.
        /// </summary>
        public float distance = 0.2f;
        /// <summary>
        /// Extra z offset between the roller and its road cover in the scripted moves of AutoMove
        /// and AutoMoveMid.
        /// </summary>
        public float coverDistance = 3;
        /// <summary>
        /// Length of the pull animation wait in PlayPullRadish, which is also the duration of the
        /// forward tween in GetMidBone.
        /// </summary>
        public float hitTargetAnimTime = 1.667f;
        public string endPosName = "终点";
        public float maxZ = 1.8f;
        /// <summary>
        /// Counts contacts with the end-position collider. OnTriggerEnter increments it, and the
        /// value 3 marks the final round in BackToOri and PlayEndTalk.
        /// </summary>
        private int _hitNum;
        /// <summary>
        /// Selects which roller, road cover and scroll hint are active: 0 for the first route and 1
        /// after GetMidBone. An end contact resets it to 0.
        /// </summary>
        public int hitTargetNum;
        /// <summary>
        /// Set on an end contact so that HitTarget runs its reward sequence exactly once, after
        /// which it clears the flag.
        /// </summary>
        private bool _isHitTarget;
        /// <summary>
        /// Road cover positions recorded in the Show callback, after the active cover has been
        /// tweened into place, so later resets return covers to that position and not to the prefab
        /// position.
        /// </summary>
        private List<Vector3> _oriRoadPos;
        /// <summary>
        /// World position of the sprite when Init ran. It is the home position for snap-backs and
        /// for CheckSpritePos.
        /// </summary>
        private Vector3 _oriVec3;
        private Action _finishCallBack;
        private int _num;
        /// <summary>
        /// Set in OnUp for a long drag and cleared when the vertigo coroutine ends. While set,
        /// BackToLastOri defers re-enabling input to that coroutine.
        /// </summary>
        private bool _isHasDrag;
        private Action _upCallBack;
        private Action _downCallBack;
        private float _rayPlaneDistance;
        /// <summary>
        /// The looping roller hint sequence from RollRoadHint. It is killed whenever the child
        /// touches the sprite or a trigger fires.
        /// </summary>
        private Sequence _s;
        private string _endClipName;
        /// <summary>
        /// Set by PlayEndTalk after the closing voice's length has passed. WaitToFinishTalk polls
        /// it each frame.
        /// </summary>
        private bool _isEndTalkFinish;
        //中间隔离左右
        public string midHitName = "骨头";
        /// <summary>
        /// Z of the dividing point on the first route during the second pull (hitTargetNum 0,
        /// _hitNum 1). It replaces tempz there.
        /// </summary>
        public float midz = -0.011f;
        //骨头关云
        public Transform[] leaf;
        public Transform[] boneShadow;
        private Camera _cam;
        private Interaction_0x7533_Widget _widget;
        
        /// <summary>
        /// Copies the widget's scene references into this controller's lists and builds the
        /// character effect. The fixed indices set here (two rollers, two covers and so on) are the
        /// sizes that the rest of the class indexes with 0 and 1.
        /// </summary>
        public Express_SpriteController Setdata(Interaction_0x7533_Widget widget,string word)
        {
            _widget = widget;
            CharacterEffect = widget.CharacterEffect;
            ProgressEffect = widget.ProgressEffect;
            LoadCharacter(word,CharacterEffect.transform);
            needChangeLayers = new List<GameObject>{widget.ExpNeedChangeLayers0,widget.ExpNeedChangeLayers1,widget.ExpNeedChangeLayers2,widget.ExpNeedChangeLayers3,widget.ExpNeedChangeLayers4,widget.ExpNeedChangeLayers5,widget.ExpNeedChangeLayers6};
            hitTargetEffects = new List<GameObject>{widget.ExpHitTargetEffects0,widget.ExpHitTargetEffects1};
            rollRoadParts = new[]{widget.ExpRollRoadParts0.transform, widget.ExpRollRoadParts1.transform};
            targetGoTrans = new List<Transform>{widget.ExpTargetGoTrans0.transform, widget.ExpTargetGoTrans1.transform};
            roadCovers = new[]{widget.ExpRoadCovers0.transform, widget.ExpRoadCovers1.transform};
            leaf = new[]{widget.ExpLeaf0.transform, widget.ExpLeaf1.transform};
            boneShadow = new[]{widget.ExpBoneShadow0.transform, widget.ExpBoneShadow1.transform};
            scrollHints = new List<GameObject>{widget.ExpScrollHints1,widget.ExpScrollHints2};
            return this;
        }
        //加载生字显示
        private void LoadCharacter(string name, Transform parent){
            // The parent is switched on only while the character widget is created and coloured,
            // then switched off at the end, so the effect stays hidden until some later code
            // activates it.
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            // The prefab is loaded synchronously through .Result with a policy that releases it on
            // level exit.
            var go = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", XPI.Res.ReleasePolicy.LevelExit).Result,parent);
            var widget = AddWidget<CharacterEffectWidget>(go.transform);
            widget.GetCharacterEffect(name, CharacterEffectType.叠字);
            var color = Color.white;
            var color1 = Color.white;
            // The face and outline colours are parsed from hex strings. The out parameters
            // overwrite the white defaults when parsing succeeds.
            ColorUtility.TryParseHtmlString("#62B9FF", out color);
            ColorUtility.TryParseHtmlString("#FFFFFF", out color1);
            widget.SetFaceColor(color);
            widget.SetOutLineColor(color1);
            parent.gameObject.SetActive(false);
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Each time the object is enabled, Play is called on DJAnim for layer 0 at normalized
            // time 0 and its speed is set to 0, so the bone animation holds still until
            // PlayPullRadish runs it at speed 1.
            gameObject.HandleOnEnableEvent(() =>
            {
                if (null != DJAnim)
                {
                    DJAnim.Play("", 0, 0f);
                    DJAnim.speed = 0;
                }
            });
            // The trigger handler gets the collider as an object, and OnTriggerEnter casts it back
            // to Collider.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        /// <summary>
        /// Records the home state, stores the three callbacks and starts Show. initFinish fires
        /// only when the Show tweens complete and the drag widget exists, so callers must not touch
        /// event3D before then.
        /// </summary>
        public virtual void Init(string endClipName,Action finishCallBack, Action upCallBac,Action downCallBack,Action initFinish)
        {
            //获取节节课的主相机
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _endClipName = endClipName;
            // Snapshots are taken only for non-empty lists. Later code indexes these snapshot
            // lists without checks, so Setdata must have filled targetGoTrans and rollRoadParts.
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
            // The list is created here but filled only in the Show callback below.
            _oriRoadPos = new List<Vector3>();
            _oriVec3 = transform.position;
            _finishCallBack = finishCallBack;
            _upCallBack = upCallBac;
            _downCallBack = downCallBack;
            // The cover positions are captured after the cover tween in Show, so BackToLastOri and
            // BackToOri return covers to their shown positions.
            Show(()=>
            {
                for (int i = 0; i < roadCovers.Length; i++)
                {
                    _oriRoadPos.Add(roadCovers[i].transform.position);
                }
                // The drag widget is created disabled and stays off until BackToLastOri, BackToOri
                // or outside code enables it. The drag events only reach OnDown, OnDrag and OnUp
                // while it is enabled.
                event3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, dr => OnDown(dr.PointerEventData), dr => OnDrag(dr.PointerEventData), dr => OnUp(dr.PointerEventData));
                event3D.enabled = false;
                initFinish?.Invoke();
            });
        }
        /// <summary>
        /// Starts a drag. It stops the roller hint loop, hides all scroll hints, notifies the
        /// caller and starts the looping rolling sound that OnUp and OnTriggerEnter stop.
        /// </summary>
        private void OnDown(PointerEventData data)
        {
            if(_s != null)
            {
                _s.Kill();
                _s = null;
            }
            //禁止拖拽范围闪烁
            SetScrollHint(false);
            _downCallBack?.Invoke();
            Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzyou09703.ogg").Loop = true;
            //播放玩滚轮音效
        }
        /// <summary>
        /// Each drag frame, this recomputes the z limits from the state, clamps the sprite's z,
        /// lifts the sprite and the roller onto the arch surface found by raycasts, and then runs
        /// the branch for the current hitTargetNum and _hitNum pair. If no pair matches (for
        /// example hitTargetNum 1 with _hitNum 0), only the roller from the shared code before the
        /// branches is moved.
        /// </summary>
        protected virtual void OnDrag(PointerEventData data)
        {
            PlayWalk();
            // On the second route during the second pull, the sprite may not go beyond z 0.078.
            // Every other state allows up to 1.8.
            if (hitTargetNum == 1 && _hitNum == 1)
            {
                maxZ = 0.078f;
            }
            else
            {
                maxZ = 1.8f;
            }
            // Same ladder as in SetDragData. minZ is overwritten on every drag, so values set
            // elsewhere, such as by GetMidBone, last only until the next drag event.
            if (isFirstBridgeAlready)
            {
                minZ = 0.9f;
                if (isSecondBridgeAlready)
                {
                    minZ = -0.018f;
                    if (isTargetScaleAlready)
                    {
                        minZ = -1.525f;
                    }
                }
            }
            else
            {
                minZ = 1.81f;
            }
            // Because minZ can never exceed 1.81 and maxZ is at least 0.078, Clamp always receives
            // a valid range. For example, a z of 2.3 with no bridges ready is clamped to 1.8.
            var clampZ = Mathf.Clamp(transform.position.z, minZ,  maxZ);
            var spriteY = 0.9f;
            var roadCoverY = 0.45f;
            // The sprite's y sits 0.45 above the arch hit point when the ray finds an object named
            // with the arch name. Otherwise y stays at 0.9.
            var spriteHit = RayToCheck(new Vector3(0.22f, 2f,clampZ), "拱形");
            if (spriteHit.isHit)
            {
                spriteY = spriteHit.y + roadCoverY;
            }
            // A second ray, distance ahead of the sprite, gives the roller's own height. When it
            // misses, roadCoverY keeps 0.45.
            var roadHit = RayToCheck(new Vector3(0.22f, 2f,clampZ - distance), "拱形");
            if (roadHit.isHit)
            {
                roadCoverY = roadHit.y;
            }
            // The shared placement puts roller 0 distance ahead of the sprite, and the state
            // branches below may overwrite it.
            rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, roadCoverY, clampZ - distance);
            //分割之前的的骨头位移
            if (hitTargetNum == 0 && _hitNum == 1)
            {
                // For the second pull on route 0, past midz the roller is pinned at midz and
                // shrunk. Because the step is negative below midz, the scale clamps straight to 0.
                // For example, clampZ 0.1 gives -0.1 - (-0.011) = -0.089, step -0.89, and a scale
                // of 0. The sprite's own z is then re-clamped to the range 0.078 to 1.8.
                if (clampZ - distance < midz)
                { 
                    var step = (clampZ - distance - midz) / 0.1f;
                    var xvalue = Mathf.Clamp(0.8f * step, 
                        0f,0.8f);
                    var zvalue = Mathf.Clamp(0.8f * step, 
                        0f,0.8f);
                    rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, roadCoverY, -0.011f);
                    rollRoadParts[0].localScale = new Vector3(xvalue,zvalue,1);
                    // While it shrinks, the cover is parked at a fixed z. Otherwise the cover
                    // follows 3.068 behind the roller's z.
                    roadCovers[0].transform.position = new Vector3(0.211f, 0.404f+roadCoverY, -3.046f);
                }
                else
                {
                    rollRoadParts[0].localScale = new Vector3(0.8f, 0.8f,1);
                    roadCovers[0].transform.position = new Vector3(0.211f, 0.404f+roadCoverY, clampZ -distance-2.868f-0.1f);
                }
                //滚动的大小情况
                clampZ = Mathf.Clamp(transform.position.z, 0.078f,1.8f);
                //限定mouseHint的范围
                transform.position = new Vector3(0.22f, spriteY, clampZ);
            }  
            // For the first and third pulls on route 0, the roller shrinks linearly once it passes
            // tempz. With tempz -1.6 and clampZ -1.45, the roller would be at -1.65, so step is
            // 0.5 and the scale is 0.8 × (1 - 0.5) = 0.4. At minZ -1.525, step is 1.25 and the
            // scale clamps to 0.
            if ((hitTargetNum == 0 && _hitNum == 0) || (hitTargetNum == 0 && _hitNum == 2))
            {
                if (clampZ - distance < tempz)
                {
                    var step = -(clampZ - distance - tempz) / 0.1f;
                    var xvalue = Mathf.Clamp(0.8f * (1-step), 
                        0,0.8f);
                    var zvalue = Mathf.Clamp(0.8f * (1-step), 
                        0,0.8f);
                    rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, roadCoverY, tempz);
                    rollRoadParts[0].localScale = new Vector3(xvalue,zvalue,1);
                }
                else
                {
                    rollRoadParts[0].localScale = new Vector3(0.8f, 0.8f,1);
                }
                //滚动的大小情况
                //限定mouseHint的范围
                transform.position = new Vector3(0.22f, spriteY, clampZ);
                // The cover follows at a fixed height of 1.2, three units behind the roller.
                roadCovers[0].transform.position = new Vector3(0.211f, 1.2f, clampZ - distance-3);
            }
            // On the second route the same shrink rule drives roller 1 and cover 1. The x position
            // is still taken from roller 0.
            if (hitTargetNum == 1 && _hitNum == 1)
            {
                if (clampZ - distance < tempz)
                {
                    var step = -(clampZ - distance - tempz) / 0.1f;
                    var xvalue = Mathf.Clamp(0.8f * (1-step), 
                        0,0.8f);
                    var zvalue = Mathf.Clamp(0.8f * (1-step), 
                        0,0.8f);
                    rollRoadParts[1].position = new Vector3(rollRoadParts[0].position.x, roadCoverY, tempz);
                    rollRoadParts[1].localScale = new Vector3(xvalue,zvalue,1);
                }
                else
                {
                    rollRoadParts[1].position = new Vector3(rollRoadParts[0].position.x, roadCoverY, clampZ - distance);
                    rollRoadParts[1].localScale = new Vector3(0.8f, 0.8f,1);
                }
                //滚动的大小情况
                //限定mouseHint的范围
                transform.position = new Vector3(0.22f, spriteY, clampZ);
                roadCovers[1].transform.position = new Vector3(0.211f, 1.2f, clampZ - distance-3);
            }

            

        }
        /// <summary>
        /// Stops the rolling sound, then either lets AutoMoveToTarget snap the sprite forward or
        /// runs the callback that sends the sprite back through BackToLastOri with the current
        /// hitTargetNum.
        /// </summary>
        private void OnUp(PointerEventData data)
        {
            Audio.Sound.GetInfo("z_0x7533.seg/audio/sound/sfxcgxzyou09703.ogg")?.Stop();
            AutoMoveToTarget(() =>
            {
                _upCallBack?.Invoke();
                // A release 0.1 from the start, for example from z 1.8 to 1.7, is under the 0.25
                // limit, so the sprite returns without the vertigo reaction.
                if (Mathf.Abs(transform.position.z - _oriVec3.z) > _beginDragLimit)
                {
                    _isHasDrag = true;
                }
                // The collider stays off during the return and is re-enabled by BackToLastOri's
                // tween or coroutine callback.
                Col.enabled = false;
                PlayIdle();
                BackToLastOri(hitTargetNum);
            });
        }
        //滚动物体运动情况
        public void RollRoadHint()
        {
            
            // Kills any running tweens on roller 0 and the old hint sequence before it builds a
            // new one, so repeated calls do not stack loops.
            rollRoadParts[0]?.DOKill();
            _s?.Kill();
            // If the roller is more than distance ahead of the home z, it first slides back there
            // over 0.1 seconds and only then starts the endless 0.5-second forward nudge loop.
            if (rollRoadParts[0].localPosition.z - _oriVec3.z > distance)
            {
                rollRoadParts[0].DOMoveZ(_oriVec3.z - distance, 0.1f).SetEase(Ease.Linear)
                    .OnComplete(() =>
                {
                    _s = DOTween.Sequence();
                    _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z-0.2f, 0.5f).SetEase(Ease.Linear)).SetLoops(-1);
                });
            }
            else
            {
                _s = DOTween.Sequence();
                _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z-0.2f, 0.5f).SetEase(Ease.Linear)).SetLoops(-1).SetLink(gameObject);
            }
        }
        //loose要滑动到旁边的抽屉中
        protected virtual void AutoMoveToTarget(Action callback)
        { 
            // Decides on release whether to snap to the target. Only when all three bridge flags
            // are set and the sprite is within 1 unit of the chosen target bone does it tween the
            // sprite, roller and cover forward and withhold the callback. In that case no return
            // to the start happens from here.
            var canCallback = true;
            //当三索桥铺好的前提下
            if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready)
            { 
                float ziMuMaxZ = 0;
                float targetToDis = 0;
                float targetGoTransZ = 0;
                //第二次拉动
                if (hitTargetNum == 0 && _hitNum == 1)
                {
                    // On the second pull of route 0 the target is targetGoTrans[1], with the
                    // roller ending at midz and the sprite at z 0.078. Otherwise the target is
                    // targetGoTrans[0], with the roller ending at tempz and the sprite at minZ.
                    targetToDis = Vector3.Distance(transform.position, targetGoTrans[1].position);
                    targetGoTransZ = midz;
                    ziMuMaxZ = 0.078f;
                }
                else
                {
                    targetToDis = Vector3.Distance(transform.position, targetGoTrans[0].position);
                    targetGoTransZ = tempz;
                    ziMuMaxZ = minZ;
                }
                // Distance is measured in 3D world space, so x and y differences count too.
                if (targetToDis < _tempDisAuto) 
                {
                    canCallback = false;
                    transform.DOLocalMoveZ(ziMuMaxZ, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
                    rollRoadParts[hitTargetNum].DOLocalMoveZ(targetGoTransZ, 0.3f).SetEase(Ease.Linear)
                        .SetLink(rollRoadParts[hitTargetNum].gameObject);
                    rollRoadParts[hitTargetNum].DOScaleX(0, 0.3f).SetEase(Ease.Linear)
                        .SetLink(rollRoadParts[hitTargetNum].gameObject);
                    rollRoadParts[hitTargetNum].DOScaleY(0, 0.3f).SetEase(Ease.Linear)
                        .SetLink(rollRoadParts[hitTargetNum].gameObject);
                    roadCovers[hitTargetNum].DOLocalMoveZ(ziMuMaxZ - distance-2.968f, 0.3f).SetEase(Ease.Linear)
                        .SetLink(roadCovers[hitTargetNum].gameObject);
                }
                
            }
            // When no snap happens, the caller's return sequence runs straight away.
            if (canCallback)
            {
                callback?.Invoke();
            }
        }
        //对准目标时执行的动作
        protected void HitTarget()
        {
            // Runs only once per end contact. It starts the closing voice on the final round,
            // plays the pull animation and the bite sound, then returns the sprite to idle and
            // resets the scene through BackToOri.
            if (_isHitTarget)
            {
                //吃完播放音效和玩滚轮的声音
                PlayEndTalk();
                Col.enabled = false;
                _isHitTarget = false;
                Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzshen09903.ogg");
                // The coroutine runs on RefSObject, so it continues independently of this widget's
                // methods.
                RefSObject.StartCor(PlayPullRadish(() =>
                {
                    PlayIdle();
                    BackToOri();
                }));
            }
        }
        //碰到错误的目标回到原来的位置
        private void BackToLastOri(int backType)
        {
            // Sends the sprite back after a failed or short pull. backType is hitTargetNum, so 0
            // returns home and 1 returns to the parent of the first recorded bone. Values outside
            // 0 to 2 keep the home position.
            var posArrive = _oriVec3;
            switch (backType)
            {
                case 0:
                    posArrive = _oriVec3;
                    break;
                case 1:
                    posArrive = _oriTargetGoTransParent[0].transform.position;
                    break;
                case 2:
                    posArrive = _oriTargetGoTransParent[1].transform.position;
                    break;
            }
           
            // After the 0.3-second move, input is re-enabled only when the vertigo coroutine is
            // not going to do it.
            transform.DOMove(posArrive, 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=>
            {
                if (!_isHasDrag)
                {
                    event3D.enabled = true;
                    Col.enabled = true;
                }
            });
            // A long drag plays the dizziness sound and animation, and input returns only once
            // that 2.2-second coroutine ends.
            if (_isHasDrag)
            {
                Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzshen09902.ogg",XPI.Aud.PlayPolicy.Stop);
                RefSObject.StartCor(PlayVertigo(() =>
                {
                    _isHasDrag = false;
                    event3D.enabled = true;
                    Col.enabled = true;
                }));
            }
            //调用返回的音效
            Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzyou09701.ogg");
            // Only the roller and cover for backType are reset, and the scroll hint comes back
            // when every bridge flag is set.
            SetRollRoadOri(backType, true);
            //不管之前是谁返回都应该至少回到0位置回到原位置
            roadCovers[backType].DOLocalMove(_oriRoadPos[backType], 0.3f).SetEase(Ease.Linear).SetLink(roadCovers[backType].gameObject);
        }
        //等待语音播完过后调用完成回调
        private IEnumerator WaitToFinishTalk()
        {
            // Waits frame by frame for PlayEndTalk's flag, then waits 0.3 seconds before it ends
            // the game, hides all covers and reports completion.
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
        //回到原来的位置
        private void BackToOri()
        {
            //结束的回到原来的位置后回调给外界通知完成
            if (_hitNum == 3)
            {
                // On the third end contact the food is hidden with its vanish effect restarted,
                // and completion waits for the closing voice.
                Col.enabled = false;
                if (null != FoodTrans)
                {
                    FoodDisEffect.SetActive(false);
                    FoodDisEffect.SetActive(true);
                    FoodTrans.gameObject.SetActive(false);
                }
                
                RefSObject.StartCor(WaitToFinishTalk());
            }
            else
            {
                // Turning the progress effect off and on again makes it play again, and the route
                // 0 cover is hidden for _waitToCoverTime.
                ProgressEffect.SetActive(false);
                ProgressEffect.SetActive(true);
                _widget.ExpRoadCovers0.SetActive(false);
                Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzyou09707.ogg");
                // After the delay the cover returns, the caller is told this round finished, and
                // the bones, rollers, covers and sprite are snapped back so the next pull starts
                // clean with input enabled.
                RefSObject.Invoke(_waitToCoverTime, () =>
                {
                    //把云覆盖上
                    _widget.ExpRoadCovers0.SetActive(true);
                    _finishCallBack?.Invoke();
                    //还回小展位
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
        /// Before the final round, it swaps which bone counts as first or second and restores both
        /// shadow scales that SetLeafScale shrank.
        /// </summary>
        protected virtual void BackToOriNextAction()
        {
            //根据需要重置参数改交换的参数内容
            if (_hitNum < 3)
            {
                ExchangeTargetGo();
                for (int i = 0; i < leaf.Length; i++)
                {
                    ResetLeafScale(i);
                }
            }
        }

        /// <summary>
        /// Swaps the target bones, grows the sprite to 1.3, then moves the active cover into place
        /// and pops in the active roller. The scroll hint and the callback come only after both
        /// tweens complete.
        /// </summary>
        public virtual void Show(Action callBack)
        {
            ExchangeTargetGo();
            Sprite.DOScale(1.30f, 0.5f).SetEase(Ease.InOutBack).SetLink(Sprite.gameObject);
            // Note that the sprite scale tween is not chained, so it can still be running when the
            // callback fires.
            roadCovers[hitTargetNum].DOLocalMoveZ(-1.56f, 0.3f).SetEase(Ease.Linear).SetLink(roadCovers[hitTargetNum].gameObject).OnComplete(()=>
            {
                rollRoadParts[hitTargetNum].DOScale(new Vector3(0.8f,0.8f,1), 0.5f).SetEase(Ease.InOutBack).SetLink(rollRoadParts[hitTargetNum].gameObject).OnComplete(()=>
                {
                    scrollHints[hitTargetNum].SetActive(true);
                    callBack?.Invoke();
                });
            });
        }
        /// <summary>
        /// Handles the sprite touching either the middle bone or the end position. Both names are
        /// checked independently, so an object whose name contains both runs both branches.
        /// </summary>
        protected virtual void OnTriggerEnter(object obj)
        {
            // The payload comes from HandleOnTriggerEnterEvent and is assumed to be a Collider.
            // Any other type throws here.
            var col = (Collider) obj;
            Audio.Sound.GetInfo("z_0x7533.seg/audio/sound/sfxcgxzyou09703.ogg")?.Stop();
            if(_s != null)
            {
                _s.Kill();
                _s = null;
            }
            // Input is cut before either branch runs and is only restored by a new drag widget
            // that the branch creates later.
            event3D.enabled = false;
            // Middle contact: it switches to the second cover and roller, plays the first hit
            // effect and disables the touched collider so it cannot fire twice. Once shadow 0
            // shrinks, the old drag widget is destroyed and GetMidBone runs.
            if (col.gameObject.name.Contains(midHitName))
            {
                PartTwoPre(true);
                rollRoadParts[1].gameObject.SetActive(true);
                hitTargetEffects[0].SetActive(false);
                hitTargetEffects[0].SetActive(true);
                col.enabled = false;
                SetLeafScale(0,() =>
                {
                    event3D.DestroySelf();
                    GetMidBone();
                });
            }
            // End contact: it destroys the drag widget, asks for the character's pronunciation,
            // restarts the effects, returns to route 0 and counts the contact.
            if (col.gameObject.name.Contains(endPosName))
            {
                event3D.DestroySelf();
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                //把特效关上
                CharacterEffect.SetActive(false);
                CharacterEffect.SetActive(true);
                rollRoadParts[1].gameObject.SetActive(false);
                hitTargetEffects[1].SetActive(false);
                hitTargetEffects[1].SetActive(true);
                hitTargetNum = 0;
                _hitNum++;
                _isHitTarget = true;

                // The cover to close is 1 when this is the second end contact and 0 otherwise. For
                // example, _hitNum going from 1 to 2 closes cover 1.
                var closeIndex = _hitNum == 2 ? 1 : 0;
                roadCovers[closeIndex].transform.DOMove(new Vector3(0.211f, 0.805f, -4.770f), 0.2f).SetEase(Ease.Linear).SetLink(roadCovers[closeIndex].gameObject);

                // After shadow 1 shrinks, a new drag widget is created disabled and HitTarget
                // starts the reward. Bone 0 is then attached to the hand at zero offset, which
                // undoes its pose until BackTargetGoTrans restores it.
                SetLeafScale(1,() =>
                {
                    //骨头的动画准备移动了
                    event3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, dr => OnDown(dr.PointerEventData), dr => OnDrag(dr.PointerEventData), dr => OnUp(dr.PointerEventData));
                    event3D.enabled = false;
                    HitTarget();
                    targetGoTrans[0].SetParent(HandTrans);
                    targetGoTrans[0].localPosition = Vector3.zero;
                    targetGoTrans[0].localEulerAngles = Vector3.zero;
                    targetGoTrans[0].localScale = Vector3.one;
                });
            }
        }
        //播放结尾生字语音
        private void PlayEndTalk()
        {
            // The voice runs only on the final round. The flag is set after waitCharacterTime plus
            // the clip's length.
            if (_hitNum == 3)
            {
                RefSObject.Invoke(waitCharacterTime,()=>
                {
                    // The second delay uses the clip length returned by the voice player.
                    RefSObject.Invoke(Audio.Voice.Play(_endClipName,false).Length,()=>
                    {
                        _isEndTalkFinish = true;
                        
                    });
                });
            }
        }
        //交换两个胡萝卜位置
        private void ExchangeTargetGo()
        {
            //交换位置即可
            var temTrans = targetGoTrans[0];
            // After the swap, index 0 always names the bone that the end contact attaches and
            // index 1 the one GetMidBone takes. The snapshot lists are not swapped with them.
            targetGoTrans[0] = targetGoTrans[1];
            targetGoTrans[1] = temTrans;
        }
        //还原targetGoTrans的值
        private void BackTargetGoTrans()
        {
            // Each bone at index i is restored to the parent and pose recorded at index i in Init.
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
        /// With isSingle, only roller num is tweened home and to a scale of 0.8, and its completion
        /// re-shows the active scroll hint when every bridge flag is set. Without it, all rollers
        /// jump home but only roller 0 is rescaled.
        /// </summary>
        private void SetRollRoadOri(int num = 0,bool isSingle = false)
        {
            if (isSingle)
            {
                rollRoadParts[num].DOMove(_oriRollRoadPos[num], 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[num].gameObject);
                rollRoadParts[num].DOScale(new Vector3(0.8f,0.8f,1), 0.3f).OnComplete(() =>
                    {
                        if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready)
                        {
                            scrollHints[hitTargetNum].SetActive(true);
                        }
                    }).SetLink(rollRoadParts[num].gameObject);
            }
            else
            {
                for (int i = 0; i < rollRoadParts.Length; i++)
                {
                    rollRoadParts[i].position = _oriRollRoadPos[i];
                } 
                rollRoadParts[0].DOScale(new Vector3(0.8f,0.8f,1), 0.3f).SetEase(Ease.Linear)
                    .SetLink(rollRoadParts[0].gameObject);
            }

        }
        
        /// <summary>
        /// Idle and Walk are triggers, so each clears the other to stop a queued transition from
        /// firing later. Idle also ends the Pull state.
        /// </summary>
        protected void PlayIdle()
        {
            Anim.SetTrigger("Idle");
            Anim.ResetTrigger("Walk");
            Anim.SetBool("Pull",false);
        }
        protected void PlayWalk()
        {
            Anim.SetTrigger("Walk");
            Anim.ResetTrigger("Idle");
        }
        /// <summary>
        /// Plays the dizzy animation, shows the vertigo effect from 1.2 to 2.2 seconds, then
        /// returns to idle and calls back.
        /// </summary>
        protected IEnumerator PlayVertigo(Action callBack)
        {
            Anim.SetTrigger("Vertigo");
            yield return Coro.Wait(1.2f);
            VertigoEffect.SetActive(false);
            VertigoEffect.SetActive(true);
            yield return Coro.Wait(1f);
            VertigoEffect.SetActive(false);
            PlayIdle();
            callBack?.Invoke();
        }

        /// <summary>
        /// Runs the bone animator at normal speed for hitTargetAnimTime, then rewinds and freezes
        /// it again, matching the frozen state set on enable.
        /// </summary>
        protected IEnumerator PlayPullRadish(Action callBack)
        {
            Anim.SetBool("Pull",true);
            if (null != DJAnim)
            {
                DJAnim.Play("", 0, 0f);
                DJAnim.speed = 1;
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
        /// Result of RayToCheck. y is meaningful only when isHit is true.
        /// </summary>
        public struct HitData
        {
            public float y;
            public bool isHit;
        }
        /// <summary>
        /// Casts one infinite ray straight down from startPos. RaycastAll results are not ordered
        /// by distance, so with several matching colliders the reported height is whichever match
        /// comes first in the array.
        /// </summary>
        protected HitData RayToCheck(Vector3 startPos, string hitName)
        {
            HitData hitData = new HitData();
            
            var hits = Physics.RaycastAll(new Ray(startPos, -Vector3.up));
            foreach (var hit in hits)
            {
                if (hit.collider.gameObject.name.Contains(hitName))
                {
                    hitData.isHit = true;
                    hitData.y = hit.point.y;
                    return hitData;
                }
            }
            return hitData;
        }
        /// <summary>
        /// Moves every object in needChangeLayers to layer 0 and hides the sprite. It is called
        /// once from WaitToFinishTalk.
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
        /// True when the sprite's z is within 0.0001 of its home z. x and y are ignored.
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
        /// Stores an action that GetMidBone invokes once the second roller is ready.
        /// </summary>
        public void TVSetMidBoneCallback(Action callback)
        {
            _midCallback = callback;
        }

        private Action _midCallback;
        public bool isMoveMidFinish;
        /// <summary>
        /// Takes the middle bone into the dog's hand and walks the sprite to z 0.078 while the pull
        /// animation plays. Afterwards it switches the state to route 1: hitTargetNum becomes 1,
        /// the second bridge is marked ready, and roller 0 is hidden.
        /// </summary>
        private void GetMidBone()
        {
            targetGoTrans[1].SetParent(HandTrans);
            targetGoTrans[1].localPosition = Vector3.zero;
            targetGoTrans[1].localEulerAngles = Vector3.zero;
            targetGoTrans[1].localScale = Vector3.one;
            // This tween lasts exactly as long as the pull wait, so the walk and the pull end
            // together.
            transform.DOMoveZ(0.078f, hitTargetAnimTime).SetEase(Ease.Linear).SetLink(gameObject);
            
            Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzshen09903.ogg");
            // Inside the callback, the code after the roller tween runs immediately. The hint, the
            // new drag widget and _midCallback wait for roller 1's scale tween to complete.
            RefSObject.StartCor(PlayPullRadish(() =>
            {
                rollRoadParts[1].DOScale(new Vector3(0.8f,0.8f,1), 0.3f).SetEase(Ease.InOutBack).SetLink(rollRoadParts[1].gameObject).OnComplete(()=>
                {
                    scrollHints[1].SetActive(true);
                    event3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, dr => OnDown(dr.PointerEventData), dr => OnDrag(dr.PointerEventData), dr => OnUp(dr.PointerEventData));
                    isMoveMidFinish = true;
                    minZ = -1.525f;
                    tempz = -1.6f;
                    _midCallback?.Invoke();
                });
                // The bone is hidden by scaling it to zero, not deactivated, so BackTargetGoTrans
                // can restore its scale later.
                roadCovers[1].DOLocalMoveZ(-3.49f, 0.5f).SetEase(Ease.Linear).SetLink(roadCovers[1].gameObject);

                ////黄色云下移
                targetGoTrans[1].localScale = Vector3.zero;
                PlayIdle();
                // These state changes happen before the new drag widget exists, so the next OnDrag
                // already sees route 1.
                isSecondBridgeAlready = true;
                rollRoadParts[0].localScale = Vector3.zero;
                hitTargetNum = 1;
                _upCallBack?.Invoke();
            }));
        }

        /// <summary>
        /// Despite the parameter name, this shrinks boneShadow[leafNum] over 0.3 seconds and only
        /// then calls back.
        /// </summary>
        private void SetLeafScale(int leafNum,Action callBack)
        {
            boneShadow[leafNum].DOScale(0f, 0.3f)
                .SetEase(Ease.Linear)
                .SetLink(boneShadow[leafNum].gameObject).OnComplete(() =>
                {
                    callBack?.Invoke();
                });
        }

        /// <summary>
        /// A zero-duration tween puts the shadow back at full scale.
        /// </summary>
        private void ResetLeafScale(int leafNum)
        {
            boneShadow[leafNum].DOScale(1f, 0f).SetEase(Ease.Linear).SetLink(boneShadow[leafNum].gameObject);
        }
        /// <summary>
        /// Shows only the second route's cover when isPartTwo is true, and only the first when it
        /// is false. In both cases cover 1 is placed at local z -3.11.
        /// </summary>
        public void PartTwoPre(bool isPartTwo)
        {
            roadCovers[0].gameObject.SetActive(!isPartTwo);
            roadCovers[1].DOLocalMoveZ(-3.11f, 0f).SetEase(Ease.Linear)
                    .SetLink(roadCovers[1].gameObject);
            roadCovers[1].gameObject.SetActive(isPartTwo);
        }

        /// <summary>
        /// Same minZ ladder that OnDrag applies, for use outside a drag. For example, the first two
        /// flags set without the third give -0.018.
        /// </summary>
        public void SetDragData()
        {
            if (isFirstBridgeAlready)
            {
                minZ = 0.9f;
                if (isSecondBridgeAlready)
                {
                    minZ = -0.018f;
                    if (isTargetScaleAlready)
                    {
                        minZ = -1.525f;
                    }
                }
            }
            else
            {
                minZ = 1.81f;
            }
        }
        /// <summary>
        /// 到中间双桥状态的自动移动
        /// </summary>
        public void AutoMoveMid()
        {
            // Scripted walk toward the middle bridge with input off. Before GetMidBone finishes it
            // targets minZ -0.018 with the roller stopping at z 0, and afterwards minZ -1.525 with
            // the roller stopping at -1.6.
            event3D.enabled = false;
            if (isMoveMidFinish)
            {
                minZ = -1.525f;
                tempz = -1.6f;
            }
            else
            {
                minZ = -0.018f;
                tempz = 0;
            }
            PlayWalk();
            // The roller and cover are chosen by isMoveMidFinish, not by hitTargetNum.
            var roadPart = isMoveMidFinish ? rollRoadParts[1] : rollRoadParts[0];
            var roadCover = isMoveMidFinish ? roadCovers[1]: roadCovers[0];
            roadPart.DOLocalMoveZ(tempz, 2.5f)
                .SetLink(rollRoadParts[0].gameObject);
            roadCover.DOLocalMoveZ(minZ - distance-coverDistance, 3f)
                .SetLink(roadCovers[0].gameObject);
            // The sprite moves over 3 seconds. On each tween update, downward rays keep the sprite
            // 0.45 above the arch and the roller on the surface distance ahead.
            transform.DOLocalMoveZ(minZ, 3f)
                .SetLink(gameObject).OnUpdate(() =>
                {
                    var spriteHit = RayToCheck(new Vector3(0.22f, 2f,transform.localPosition.z), "拱形");
                    var roadCoverY = 0.45f;
                    if (spriteHit.isHit)
                    {
                        transform.localPosition = new Vector3(transform.localPosition.x,
                            spriteHit.y + roadCoverY, transform.localPosition.z);
                    }
                    var roadHit = RayToCheck(new Vector3(0.22f, 2f,transform.localPosition.z - distance), "拱形");
                    if (roadHit.isHit)
                    {
                        roadPart.localPosition = new Vector3(roadPart.localPosition.x, roadHit.y,
                            roadPart.localPosition.z);
                    }
                });
        }
        
        /// <summary>
        ///是否能移动
        /// </summary>
        public void AutoMove(int hitnum)
        {
            // Scripted walk along route 0 with input off. The roller stops at tempz after 2.5
            // seconds and is hidden then only when hitnum is 2.
            event3D.enabled = false;
            PlayWalk();
            rollRoadParts[0].DOLocalMoveZ(tempz, 2.5f)
                .SetLink(rollRoadParts[0].gameObject).OnComplete(()=>
                {
                    if (hitnum == 2)
                    {
                        rollRoadParts[0].gameObject.SetActive(false);
                    }
                });
            roadCovers[0].DOLocalMoveZ(minZ - distance-coverDistance, 3f)
                .SetLink(roadCovers[0].gameObject);
            // Like AutoMoveMid, the sprite moves to minZ over 3 seconds while rays keep the sprite
            // and roller 0 on the arch surface each update.
            transform.DOLocalMoveZ(minZ, 3f)
                .SetLink(gameObject).OnUpdate(() =>
                {
                    var spriteHit = RayToCheck(new Vector3(0.22f, 2f,transform.localPosition.z), "拱形");
                    var roadCoverY = 0.45f;
                    if (spriteHit.isHit)
                    {
                        transform.localPosition = new Vector3(transform.localPosition.x,
                            spriteHit.y + roadCoverY, transform.localPosition.z);
                    }
                    
                    var roadHit = RayToCheck(new Vector3(0.22f, 2f,transform.localPosition.z - distance), "拱形");
                    if (roadHit.isHit)
                    {
                        rollRoadParts[0].localPosition = new Vector3(rollRoadParts[0].localPosition.x, roadHit.y,
                            rollRoadParts[0].localPosition.z);
                    }
                });
        }
    }
}
