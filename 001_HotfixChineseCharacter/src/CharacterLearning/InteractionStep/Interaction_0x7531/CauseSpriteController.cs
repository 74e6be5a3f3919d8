/*
 * Runs a drag-to-reach-the-goal mini game in which the player drags a sprite along the z axis over
 * a track. During the drag it keeps a rolling road piece just ahead of the sprite and a cover
 * object further ahead, and fits both heights to arch-shaped ground found by downward raycasts.
 * Call SetData first, then Init: Init records the start transforms that later resets return to,
 * plays the intro animation and only then attaches the drag handler. Each time the sprite's
 * trigger touches an object whose name contains "终点", the target is moved into the hand, a pull
 * animation plays and the scene resets. The third touch instead hides the food, waits for the
 * closing voice line and finishes the game. Releasing the drag without reaching the goal tweens
 * everything back, with a dizzy animation if the sprite moved far enough.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    /// <summary>
    /// The bridge flags are public and are set from outside; they decide how far along z the sprite
    /// may be dragged.
    /// </summary>
    public class CauseSpriteController : BaseWidgetWithSObject
    {
        public GameObject VertigoEffect { get; private set; }
        public GameObject ProgressEffect { get; private set; }
        public GameObject FoodDisEffect { get; private set; }
        public Transform HandTrans { get; private set; }

        public Animator DJAnim { get; private set; }
        public Animator Anim { get; private set; }

        public Transform Sprite { get; private set; }

        public DragEvent3D dragEvent3D;
        public BoxCollider Col { get; private set; }
        /// <summary>
        /// Counts how many times the goal trigger has been reached; BackToOri and PlayEndTalk end
        /// the game when it equals 3.
        /// </summary>
        private int _hitNum = 0;
        /// <summary>
        /// Set on reaching the goal and cleared by HitTarget, so the pull sequence starts only once
        /// per goal touch.
        /// </summary>
        private bool _isHitTarget = false;

        public int hitTargetNum = 0; //移动路障的个体
        public bool isFirstBridgeAlready; //桥1是否摆好了
        public bool isSecondBridgeAlready; //桥2是否摆好了
        public bool isTargetScaleAlready; //目标物是否大了正常大小

        /// <summary>
        /// Delay in seconds before the closing voice line plays.
        /// </summary>
        private float _waitCharacterTime = 1f;
        /// <summary>
        /// Distance below which AutoMoveToTarget snaps the sprite to the end of the track instead
        /// of sending it back.
        /// </summary>
        private float _tempDisAuto = 1f;
        /// <summary>
        /// Seconds the road covers stay hidden after a successful pull before the scene resets.
        /// </summary>
        private float _waitToCoverTime = 0.7f;
        /// <summary>
        /// Minimum z offset from the start that makes a release count as a real drag and triggers
        /// the dizzy animation.
        /// </summary>
        private float _beginDragLimit = 0.25f;
        /// <summary>
        /// Z position past which the rolling road piece begins to shrink.
        /// </summary>
        private float _tempz = -0.86f;
        /// <summary>
        /// Gap along z between the sprite and the rolling road piece ahead of it.
        /// </summary>
        private float _distance = 0.25f;
        /// <summary>
        /// Extra z gap between the rolling road piece and the road cover.
        /// </summary>
        private float _coverDistance = 3.2f;

        public Transform[] roadCovers; //一个障碍物

        private List<Vector3> _oriRoadPos; //会随物体数量而变化的值,需要清除

        //一个区域的障碍物
        public List<GameObject> needChangeLayers; //需要改变图层的对象
        public List<GameObject> hitTargetEffects; //锤中目标时的特效
        public List<GameObject> scrollHints; //指引板

        public Transform[] rollRoadParts; //路1
        private List<Vector3> _oriRollRoadPos;

        public List<Transform> targetGoTrans; //目标物

        private List<Transform> _oriTargetGoTransParent;
        private List<Vector3> _oriTargetGoTransVec3;
        private List<Vector3> _oriTargetGoTransEuler;
        private List<Vector3> _oriTargetGoTransScale;

        private Vector3 _oriVec3;
        private float _hitTargetAnimTime = 2.4f;

        private System.Action _finishCallBack;
        private Transform _foodTrans;
        private int _num = 0;
        private bool _isHasDrag;
        private string _endPosName = "终点";
        private System.Action _upCallBack;
        private System.Action _downCallBack;
        private DG.Tweening.Sequence _s;
        /// <summary>
        /// Lower clamp for the sprite's z; OnDrag rewrites it from the bridge flags, and AutoMove
        /// and AutoMoveToTarget reuse the last value.
        /// </summary>
        private float _minZ = -0.95f;
        private float _maxZ = 2f;
        private bool _isEndTalkFinish;
        private GameObject _characterEffect;

        private Camera _cam;


        /// <summary>
        /// Result of RayToCheck; isHit is false and y is 0 when nothing matching was hit.
        /// </summary>
        public struct HitData
        {
            public float y;
            public bool isHit;
        }

        private Interaction_0x7531_Widget _widget;

        protected CauseSpriteController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up child objects by fixed hierarchy paths under this transform; the sprite itself
        /// is this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            VertigoEffect = BaseView.FindObject("汉字新字教学@房日兔_汉字由_弹回眩晕 (1)/pelvis/Spine1/Spine2/head/head1/tx/精灵眩晕_房日兔", transform);
            FoodDisEffect = BaseView.FindObject("汉字新字教学@房日兔_汉字由_拔萝卜_dj/luobo02/食物消失效果", transform);
            HandTrans = BaseView.FindObject("汉字新字教学@房日兔_汉字由_拔萝卜_dj/luobo02", transform).transform;
            DJAnim = BaseView.FindObject("汉字新字教学@房日兔_汉字由_拔萝卜_dj", transform).GetComponent<Animator>();
            Anim = BaseView.FindObject("汉字新字教学@房日兔_汉字由_弹回眩晕 (1)", transform).GetComponent<Animator>();
            Sprite = transform;
            Col = BaseView.FindObject("box", transform).GetComponent<BoxCollider>();
        }

        /// <summary>
        /// Takes the scene objects from the widget and wraps them in the single-element arrays and
        /// lists the rest of the class indexes; only needChangeLayers holds seven entries. Returns
        /// this so that Init can be chained.
        /// </summary>
        public CauseSpriteController SetData(Interaction_0x7531_Widget widget,string word)
        {
            _widget = widget;
            _foodTrans = widget.Carrot.transform;
            ProgressEffect = widget.ProgressEffect;
            _characterEffect = widget.CharacterEffect;
            // Builds the character effect under the widget's effect object, which is left inactive
            // afterwards.
            LoadCharacter(word,_characterEffect.transform);
            roadCovers = new Transform[] { widget.RoadCovers.transform };
            needChangeLayers = new List<GameObject>() {widget.NeedChange_Layers1,widget.NeedChange_Layers2,widget.NeedChange_Layers3,
                widget.NeedChange_Layers4,widget.NeedChange_Layers5,widget.NeedChange_Layers6,widget.NeedChange_Layers7};
            hitTargetEffects = new List<GameObject>() { widget.HitTargetEffects};
            rollRoadParts = new Transform[]{widget.RollRoadParts.transform};
            targetGoTrans = new List<Transform> { widget.Carrot.transform };
            scrollHints = new List<GameObject>() {widget.CauScrollHints1 };
            return this;
        }        
        
        /// <summary>
        /// Activates the parent only while the effect prefab is created and coloured, then
        /// deactivates it again, so that OnTriggerEnter can later replay it by switching it on.
        /// </summary>
        private void LoadCharacter(string name,Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            // Blocks on the load task's Result, so the prefab is ready before Instantiate.
            var prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            GameObject go = UnityEngine.Object.Instantiate(prefab, parent);
            var wid = this.AddWidget<CharacterEffectWidget>(go.transform);

            wid.GetCharacterEffect(name,CharacterEffectType.叠字);
            Color color = Color.white;
            Color color2 = Color.white;
            ColorUtility.TryParseHtmlString("#62B9FF", out color);
            ColorUtility.TryParseHtmlString("#FFFFFF", out color2);
            wid.SetFaceColor(color);
            wid.SetOutLineColor(color2);
            parent.gameObject.SetActive(false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Each time the object is enabled, the helper animator is reset to its first frame and
            // frozen at speed 0 until PlayPullRadish runs it.
            this.gameObject.HandleOnEnableEvent(() => {
                if (null != this.DJAnim)
                {
                    DJAnim.Play(String.Empty, 0, 0f);
                    DJAnim.speed = 0;
                }
            });
            this.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Caches the scene camera, records the original parent and local transform of every target
        /// and the world position of every rolling road part, then runs Show. Cover positions are
        /// recorded inside Show's callback, after the intro tween has moved the cover, and the drag
        /// handler is attached only then, so dragging cannot start during the intro.
        /// </summary>
        public virtual void Init(System.Action finishCallBack, System.Action upCallBack, System.Action downCallBack, System.Action initFinish)
        {
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>(
                    "SceneCameraProxy")
                .SceneCamera;
            if (targetGoTrans != null && targetGoTrans.Count > 0)
            {
                _oriTargetGoTransParent = new List<Transform>();
                _oriTargetGoTransVec3 = new List<Vector3>();
                _oriTargetGoTransEuler = new List<Vector3>();
                _oriTargetGoTransScale = new List<Vector3>();
                for (var i = 0; i < targetGoTrans.Count; i++)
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

            // A new list each Init, because the Show callback appends to it.
            _oriRoadPos = new List<Vector3>();
            _oriVec3 = this.transform.position;
            this._finishCallBack = finishCallBack;
            this._upCallBack = upCallBack;
            this._downCallBack = downCallBack;
            Show(() =>
            {
                for (int i = 0; i < roadCovers.Length; i++)
                {
                    _oriRoadPos.Add(roadCovers[i].transform.position);
                }
                dragEvent3D = this.AddWidget<DragEvent3DWidget>(this.transform).SetDrag(
                    _cam,
                    OnDown,
                    OnDrag,
                    OnUp
                );
                initFinish?.Invoke();

            });
        }

        /// <summary>
        /// Stops the looping hint tween, hides the hints, starts the looping walk sound and lets
        /// the drag handler move this transform.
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
            Audio.Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzyou09703.ogg").Loop = true;
            dragEvent3D.SetUpdatePositionState(true);
        }

        /// <summary>
        /// Each drag update works out the clamp range from the bridge flags: no first bridge gives
        /// a minimum z of 1.733, the first bridge gives 0.84, both bridges give -0.113, and all
        /// three flags give -0.7. The maximum stays 2. The sprite and the road piece then take
        /// their heights from raycasts, and the cover is placed 3.2 beyond the road piece.
        /// </summary>
        protected virtual void OnDrag(DragEvent3D dr)
        {
            PlayWalk();
            if (isFirstBridgeAlready)
            {
                _minZ = 0.84f;
                if (isSecondBridgeAlready)
                {
                    _minZ = -0.113f;
                    if (isTargetScaleAlready)
                    {
                        _minZ = -0.7f;
                    }
                }
            }
            else
            {
                _minZ = 1.733f;
            }
            float z = Mathf.Clamp(this.transform.position.z, _minZ, _maxZ);
            float newHeight = 0.90f;
            var newHeight2 = 0.45f;
            // The sprite sits 0.45 above arch ground, or at the default 0.90 when the ray hits no
            // arch.
            HitData hitPos = RayToCheck(new Vector3(0.22f, 2f, z), "拱形");
            if (hitPos.isHit)
            {
                newHeight = hitPos.y + 0.45f;
            }
            // The road piece is probed 0.25 further along (lower z) and sits directly on the
            // ground it finds, defaulting to 0.45.
            HitData hitPos2 = RayToCheck(new Vector3(0.22f, 2f, z - _distance), "拱形");
            if (hitPos2.isHit)
            {
                newHeight2 = hitPos2.y;
            }

            this.transform.position = new Vector3(0.22f, newHeight, z);
            rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, newHeight2, z - _distance);
            rollRoadParts[0].localScale = new Vector3(0.8f, 0.8f, 1f);
            // Shrinks the road piece as it passes -0.86. For example, z = -0.65 puts it at -0.9,
            // so v = 0.04/0.09 ≈ 0.44 and the scale is 0.8 × 0.56 ≈ 0.44. At the lowest clamp of
            // -0.7 it reaches -0.95, v = 1 and the scale is 0.
            if (z - _distance < _tempz)
            {
                var v = -((z - _distance - _tempz) / 0.09f);
                var xValue = Mathf.Clamp(0.8f * (1 - v), 0.0f, 0.8f);
                var yValue = Mathf.Clamp(0.8f * (1 - v), 0.0f, 0.8f);
                rollRoadParts[0].position = new Vector3(rollRoadParts[0].position.x, newHeight2, -0.95f);
                rollRoadParts[0].localScale = new Vector3(xValue, yValue, 1f);
            }

            roadCovers[0].transform.position = new Vector3(0.211f, 1.2f, z - _distance - _coverDistance);

        }


        /// <summary>
        /// Stops the walk loop and then either snaps to the goal or, through the callback, returns
        /// to the start and counts a long move as a drag.
        /// </summary>
        private void OnUp(DragEvent3D dr)
        {
            var type = Audio.Sound.GetInfo("z_0x7531.seg/audio/sound/sfxcgxzyou09703.ogg");
            type?.Stop();
            AutoMoveToTarget(() =>
            {
                _upCallBack?.Invoke();
                if (Mathf.Abs(this.transform.position.z - _oriVec3.z) > _beginDragLimit)
                {
                    _isHasDrag = true;
                }
                this.Col.enabled = false;
                PlayIdle();
                BackToLastOri(hitTargetNum);
            });
        }

        /// <summary>
        /// Plays a looping nudge on the road piece as a hint, after killing any earlier tween on
        /// it. If the piece's local z is more than 0.25 beyond the sprite's start z, it is first
        /// pulled back in 0.1 s. The endless sequence restarts each 0.5 s cycle.
        /// </summary>
        public void RollRoadHint()
        {
            rollRoadParts[0]?.DOKill();
            _s?.Kill();
            if (rollRoadParts[0].localPosition.z - _oriVec3.z > _distance)
            {
                rollRoadParts[0].DOMoveZ(_oriVec3.z - this._distance, 0.1f).SetEase(Ease.Linear).SetLink(rollRoadParts[0].gameObject).OnComplete(() =>
                {
                    _s = DOTween.Sequence().SetLink(gameObject);
                    _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z - 0.2f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)).SetLoops(-1);
                });
            }
            else
            {
                _s = DOTween.Sequence().SetLink(gameObject);
                _s.Append(rollRoadParts[0].DOLocalMoveZ(rollRoadParts[0].position.z - 0.2f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)).SetLoops(-1);
            }

        }

        /// <summary>
        /// Snaps only when all three flags are set and the sprite is within 1 unit of the current
        /// target. It then tweens the sprite, road piece and cover to the end of the track and
        /// skips the callback, so the goal trigger takes over instead of a return.
        /// </summary>
        protected virtual void AutoMoveToTarget(System.Action callback)
        {
            bool hasCall = true;
            if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready)
            {
                var dis = Vector3.Distance(transform.position, targetGoTrans[hitTargetNum].position);
                if (dis < _tempDisAuto)
                {
                    hasCall = false;
                    transform.DOLocalMoveZ(_minZ, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
                    rollRoadParts[hitTargetNum].DOLocalMoveZ(_tempz, 0.3f).SetEase(Ease.Linear).SetLink(rollRoadParts[hitTargetNum].gameObject);
                    roadCovers[hitTargetNum].DOLocalMoveZ(_minZ - _distance - _coverDistance, 0.3f).SetEase(Ease.Linear).SetLink(roadCovers[hitTargetNum].gameObject);
                }
            }

            if (hasCall && callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Freezes position updates, disables the collider and runs the pull animation, which then
        /// leads into BackToOri. Runs only after OnTriggerEnter has set _isHitTarget.
        /// </summary>
        protected void HitTarget()
        {
            if (_isHitTarget)
            {
                dragEvent3D.SetUpdatePositionState(false);
                PlayEndTalk();
                Col.enabled = false;
                _isHitTarget = false;
                Audio.Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzyou09706.ogg");
                ChineseCharacterUtility.StartCor(RefSObject, PlayPullRadish(() =>
                {
                    PlayIdle();
                    BackToOri();

                }));


            }
        }

        /// <summary>
        /// Chooses the return point from backType: 0 is the sprite's start, while 1 and 2 use the
        /// saved parent positions of the first or second target. The road piece and cover with that
        /// index also tween back.
        /// </summary>
        private void BackToLastOri(int backType)
        {
            Vector3 vec = _oriVec3;
            switch (backType)
            {
                case 0:
                    vec = _oriVec3;
                    break;
                case 1:
                    vec = _oriTargetGoTransParent[0].transform.position;
                    break;
                case 2:
                    vec = _oriTargetGoTransParent[1].transform.position;
                    break;
            }
            this.transform.DOMove(vec, 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                // For a short release, input returns when the 0.3 s move ends; after a real drag,
                // the dizzy coroutine restores input instead.
                if (!_isHasDrag)
                {
                    dragEvent3D.enabled = true;
                    Col.enabled = true;
                }
            });
            if (_isHasDrag)
            {
                XPI.Aud.IAudioPlaybackInfo voice1 =
                    Audio.Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzyou09702.ogg", PlayPolicy.AcceptNew);

                ChineseCharacterUtility.StartCor(RefSObject, PlayVertigo(() =>
                {
                    _isHasDrag = false;
                    dragEvent3D.enabled = true;
                    Col.enabled = true;
                }));
            }

            Audio.Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzyou09701.ogg");
            SetRollRoadOri(backType, true);
            roadCovers[backType].transform.DOLocalMove(_oriRoadPos[backType], 0.3f).SetEase(Ease.Linear).SetLink(roadCovers[backType].gameObject);
        }

        /// <summary>
        /// Polls every frame until PlayEndTalk marks the closing voice as done, waits 0.3 s more,
        /// then finishes the game and hides every cover before the finish callback runs.
        /// </summary>
        IEnumerator WaitToFinishTalk()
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
        /// After the third goal, hides the food with its effect and waits for the ending. Otherwise
        /// it replays the progress effect, hides the covers for 0.7 s, then restores targets, road
        /// parts, covers and the sprite and turns input back on. The finish callback fires on both
        /// paths.
        /// </summary>
        private void BackToOri()
        {
            if (_hitNum == 3)
            {
                Col.enabled = false;
                if (null != _foodTrans)
                {
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
                    FoodDisEffect.SetActive(false);
                    FoodDisEffect.SetActive(true);
                    _foodTrans.gameObject.SetActive(false);
                }

                ChineseCharacterUtility.StartCor(RefSObject, WaitToFinishTalk());
                return;
            }

            ProgressEffect.SetActive(false);
            ProgressEffect.SetActive(true);
            _widget.RoadCovers.SetActive(false);
            Audio.Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzyou09707.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, _waitToCoverTime, () =>
            {
                _widget.RoadCovers.SetActive(true);
                _finishCallBack?.Invoke();
                BackTargetGoTrans();
                SetRollRoadOri();
                for (int i = 0; i < roadCovers.Length; i++)
                {
                    roadCovers[i].transform.position = _oriRoadPos[i];
                }
                this.transform.position = _oriVec3;
                dragEvent3D.enabled = true;
                Col.enabled = true;
            });
        }

        /// <summary>
        /// Scales the sprite up and slides the first cover to z -1.84, then grows each road part.
        /// callBack runs each time a road part finishes its X scale, so once per part.
        /// </summary>
        public virtual void Show(System.Action callBack)
        {
            Sprite.DOScale(1.6f, 0.5f).SetEase(Ease.OutBack).SetLink(Sprite.gameObject);
            roadCovers[0].DOLocalMoveZ(-1.84f, 0.3f).SetEase(Ease.Linear).SetLink(roadCovers[0].gameObject).OnComplete(() =>
            {
                for (int i = 0; i < rollRoadParts.Length; i++)
                {
                    rollRoadParts[i].DOScaleX(0.8f, 0.5f).SetEase(Ease.OutBack).SetLink(rollRoadParts[i].gameObject).OnComplete(()=>
                    {
                        SetScrollHint(true);
                        callBack?.Invoke();

                    });
                    rollRoadParts[i].DOScaleY(0.8f, 0.5f).SetEase(Ease.OutBack).SetLink(rollRoadParts[i].gameObject);
                }
            });

        }

        /// <summary>
        /// Any trigger contact stops the hint loop and disables dragging and the collider. Only a
        /// collider named with "终点" counts as reaching the goal: it replays the pronunciation and
        /// effects, moves the cover away and carries the first target to the hand.
        /// </summary>
        protected virtual void OnTriggerEnter(object obj)
        {
            Collider realObj = obj as Collider;
            if (_s != null)
            {
                _s.Kill();
                _s = null;
            }

            dragEvent3D.enabled = false;
            Col.enabled = false;
            if (realObj.gameObject.name.Contains(_endPosName))
            {
                var type = Audio.Sound.GetInfo("z_0x7531.seg/audio/sound/sfxcgxzyou09703.ogg");
                type?.Stop();
                _hitNum++;
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                _characterEffect.SetActive(false);
                _characterEffect.SetActive(true);
                hitTargetEffects[0].SetActive(false);
                hitTargetEffects[0].SetActive(true);
                _isHitTarget = true;
                roadCovers[0].transform.position = new Vector3(0.211f, 0.805f, -4.65f);
                if (targetGoTrans != null)
                {
                    MoveToHandTrans(targetGoTrans[0], new Vector3(0.5f, 0.5f, 0.5f));
                }
            }
        }


        /// <summary>
        /// Only on the third goal, waits 1 s, plays the closing voice and sets _isEndTalkFinish
        /// once the clip's length has passed.
        /// </summary>
        private void PlayEndTalk()
        {
            if (_hitNum == 3)
            {
                ChineseCharacterUtility.Invoke(RefSObject, _waitCharacterTime, () =>
                {
                    XPI.Aud.IAudioPlaybackInfo voice1 =
                        Audio.Voice.Play("z_0x7531.seg/audio/voice/vxzyou003.ogg");
                    ChineseCharacterUtility.Invoke(RefSObject, voice1.Length, () =>
                    {
                        _isEndTalkFinish = true;
                    });
                });

            }
        }

        /// <summary>
        /// Reparents the object to the hand and tweens its local position, scale and rotation over
        /// 0.3 s; the rotation tween's completion calls HitTarget. The default position and
        /// rotation are zero vectors.
        /// </summary>
        private void MoveToHandTrans(Transform trans, Vector3 scale, Vector3 pos = new Vector3(),
            Vector3 euler = new Vector3())
        {
            trans.SetParent(HandTrans);
            trans.DOLocalMove(pos, 0.3f).SetLink(trans.gameObject);
            trans.DOScale(scale, 0.3f).SetLink(trans.gameObject);
            trans.DOLocalRotate(euler, 0.3f).SetLink(trans.gameObject).OnComplete(() =>
            {
                HitTarget();
            });
        }

        /// <summary>
        /// Undoes MoveToHandTrans using the parents and local transforms recorded in Init; index i
        /// matches the order captured there.
        /// </summary>
        private void BackTargetGoTrans()
        {
            if (targetGoTrans != null && targetGoTrans.Count > 0)
            {
                for (var i = 0; i < targetGoTrans.Count; i++)
                {
                    targetGoTrans[i].SetParent(_oriTargetGoTransParent[i]);
                    targetGoTrans[i].localPosition = _oriTargetGoTransVec3[i];
                    targetGoTrans[i].localEulerAngles = _oriTargetGoTransEuler[i];
                    targetGoTrans[i].localScale = _oriTargetGoTransScale[i];
                }
            }
        }

        /// <summary>
        /// Resets the opposite trigger so that a stale Walk cannot fire after Idle; it also ends
        /// the pull state.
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
        /// Plays the dizzy trigger, shows the effect after 1.2 s by switching it off and on, hides
        /// it 1 s later, then returns to idle and calls back, about 2.2 s in all.
        /// </summary>
        protected IEnumerator PlayVertigo(System.Action callBack)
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
        /// With isSingle set, tweens one part back to its recorded position and its 0.8 scale; the
        /// scroll hint for the current target reappears only once all three flags are set.
        /// Otherwise every part snaps back at once and only the first rescales.
        /// </summary>
        private void SetRollRoadOri(int num = 0, bool isSingle = false)
        {
            if (isSingle)
            {
                rollRoadParts[num].DOMove(_oriRollRoadPos[num], 0.3f).SetEase(Ease.Linear).SetLink(rollRoadParts[num].gameObject);
                rollRoadParts[num].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f).SetLink(rollRoadParts[num].gameObject).OnComplete(() =>
                {
                    if (isFirstBridgeAlready && isSecondBridgeAlready && isTargetScaleAlready)
                    {
                        scrollHints[hitTargetNum].SetActive(true);
                    }
                });
            }
            else
            {
                for (int i = 0; i < rollRoadParts.Length; i++)
                {
                    rollRoadParts[i].position = _oriRollRoadPos[i];
                }
                rollRoadParts[0].DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f).SetEase(Ease.Linear).SetLink(rollRoadParts[0].gameObject);
            }
        }

        /// <summary>
        /// Runs the helper animator from its first frame at normal speed for 2.4 s, then resets it
        /// to frame 0 and freezes it again before calling back.
        /// </summary>
        protected IEnumerator PlayPullRadish(System.Action callBack)
        {

            Anim.SetBool("Pull", true);
            if (null != this.DJAnim)
            {
                DJAnim.Play(String.Empty, 0, 0f);
                DJAnim.speed = 1;
            }
            Anim.ResetTrigger("Walk");
            yield return Coro.Wait(_hitTargetAnimTime);
            if (null != this.DJAnim)
            {
                DJAnim.Play(String.Empty, 0, 0f);
                DJAnim.speed = 0;
            }
            callBack?.Invoke();
        }

        /// <summary>
        /// Casts an unbounded ray straight down and returns the first collider in the result array
        /// whose name contains hitName. RaycastAll does not sort its hits by distance.
        /// </summary>
        protected HitData RayToCheck(Vector3 startPos, string hitName)
        {
            HitData data = new HitData();
            var hits = Physics.RaycastAll(new Ray(startPos, -Vector3.up));
            for (var i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject.name.Contains(hitName))
                {
                    data.isHit = true;
                    data.y = hits[i].point.y;
                    return data;
                }
            }

            return data;
        }

        /// <summary>
        /// Moves each listed object to the None layer and hides the sprite.
        /// </summary>
        public void GameFinish()
        {
            for (int i = 0; i < needChangeLayers.Count; i++)
            {
                ChineseCharacterUtility.ChangeLayer(needChangeLayers[i].transform, (int)SceneLayerMask.None);
            }
            Sprite.gameObject.SetActive(false);
        }

        /// <summary>
        /// True when the sprite's z is within 0.0001 of its recorded start.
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
        /// Drives the sprite to the end of the track without input: the road piece takes 2.5 s to
        /// reach -0.86, while the cover and sprite take 3 s. Each tween update re-runs the same
        /// arch raycasts as OnDrag to keep the heights on the ground.
        /// </summary>
        public void AutoMove()
        {
            dragEvent3D.enabled = false;
            PlayWalk();
            rollRoadParts[0].DOLocalMoveZ(_tempz, 2.5f).SetLink(rollRoadParts[0].gameObject);
            roadCovers[0].DOLocalMoveZ(_minZ - _distance - _coverDistance, 3f).SetLink(roadCovers[0].gameObject);
            transform.DOLocalMoveZ(_minZ, 3).SetLink(gameObject).OnUpdate(() =>
            {
                var hitPos = RayToCheck(new Vector3(0.22f, 2f, transform.localPosition.z), "拱形");
                if (hitPos.isHit)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, hitPos.y + 0.45f, transform.localPosition.z);
                }
                var hitPos2 = RayToCheck(new Vector3(0.22f, 2f, transform.localPosition.z - _distance), "拱形");
                if (hitPos2.isHit)
                {
                    rollRoadParts[0].localPosition = new Vector3(rollRoadParts[0].localPosition.x, hitPos2.y, rollRoadParts[0].localPosition.z);
                }
            });           
        }
    }
}
