/*
 * Runs a throwing game: a dragon hands out water balls one at a time, the player flings each one
 * at six dolls, and every doll hit flies along a curve into the next free slot of a basket. The
 * controller owns the shared count of dolls still to hit, the current collect slot and the list of
 * balls, and WaterBallControl reports back through its onShoot and onHit callbacks. The expected
 * order of calls is FindOutside, then Init, then StartInteraction. On TV builds, each doll becomes
 * a remote-control button, and pressing it sends the current ball straight to that doll instead of
 * using a swipe. The finish callback runs once the last doll has landed in the basket.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9f99
{
    public class ShootWaterBallToGetDragonDollControl : BaseWidgetWithSObject
    {
        public Transform DragonPoint { get; private set; }

        public Transform CollectPoint { get; private set; }
        public Transform[] dolls;//六只小动物
        public Transform[] endPoints;//收集点

        public Transform Conch { get; private set; }

        public GameObject WaterballHitEffectObj { get; private set; }

        public Transform Basket { get; private set; }

        public Transform DollParent { get; private set; }

        public Transform PutPointParent { get; private set; }

        /// <summary>
        /// Counts down once per doll hit and also picks the collect slot as endPoints.Length minus
        /// this value. With six slots, 6 gives slot 0, and after the first hit 5 gives slot 1.
        /// </summary>
        public int targetShootCount = 6;//需要打中的小动物数量
        /// <summary>
        /// Length, upward from the start point, of the drag arrow drawn by the guide.
        /// </summary>
        public float dragDis = 1.2f;

        /// <summary>
        /// When true, the first guide appears 0.3 s after a ball is ready and doll 5 pulses. The
        /// first shot clears it, and later hints wait 5 s.
        /// </summary>
        public bool isNeedGuide = false;//是否需要指引

        private List<WaterBallControl> _waterBallList = new List<WaterBallControl>();

        private DragonControl _dragon;
        private Action _finish;

        private float _oriBasketScaleX;//篮子最开始的scaleX（缩放弹动时使用）

        /// <summary>
        /// Holds the pending hint timer so a shot or the finish can cancel it before a new one
        /// starts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _waitToGuide;//等待指引的协程ID

        private Transform _startPoint;//手势指引中出现的蓝点

        protected ShootWaterBallToGetDragonDollControl(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DragonPoint = BaseView.FindObject("龙位置", transform).transform;
            CollectPoint = BaseView.FindObject("放置点", transform).transform;
            WaterballHitEffectObj = BaseView.FindObject("消失特效", transform);
        }

        /// <summary>
        /// Must run before Init, because Init reads the doll and slot parents found here.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            Basket = BaseView.FindObject("PageItems/左海螺/篮子 (2)", outParent).transform;
            DollParent = BaseView.FindObject("PageItems/中后珊瑚", outParent).transform;
            PutPointParent = BaseView.FindObject("PageItems/左海螺/篮子 (2)/堆", outParent).transform;
        }

        /// <summary>
        /// Takes the first six children of DollParent as the dolls, so that parent needs at least
        /// six children. Every child of PutPointParent becomes a basket slot.
        /// </summary>
        public void Init(DragonControl dragon, Action finish)
        {
            dolls = new Transform[6];
            for (int i = 0; i < dolls.Length; i++)
            {
                dolls[i] = DollParent.GetChild(i);
            }

            endPoints = new Transform[PutPointParent.childCount];
            for (int i = 0; i < PutPointParent.childCount; i++)
            {
                endPoints[i] = PutPointParent.GetChild(i);
            }

            CollectPoint = endPoints[endPoints.Length - targetShootCount];

            _startPoint = BaseView.FindObject("startP", transform).transform;

            _dragon = dragon;
            _finish = finish;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        

        public void StartInteraction()
        {
            // Captured once before any bounce, so every squash of the basket springs back to this
            // size.
            _oriBasketScaleX = Basket.localScale.x;

            ChineseCharacterUtility.StartCor(RefSObject, GetReadyToStart());

            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");

            #region TV按钮绑定

            // On TV, each doll gets a drag widget whose release calls OnUp. The widgets must exist
            // before BindTVButton, which reads _dollEvents.
            if (_isTV)
            {
                //加载小动物
                _dollEvents = new DragEvent3D[dolls.Length];
                for (int i = 0; i < _dollEvents.Length; i++)
                {
                    _dollEvents[i] = AddWidget<DragEvent3DWidget>(dolls[i])
                        .SetDrag(
                            AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera, null, null,
                            OnUp);
                    _dollEvents[i].SetUpdatePositionState(false);
                }

                BindTVButton();
                //保险碰撞没有作用，隐藏
                BaseView.FindObject("保险碰撞", transform).SetActive(false);
            }

            #endregion
        }

        //准备工作
        public IEnumerator GetReadyToStart()
        {
            //小动物变大
            for (var i = 0; i < dolls.Length; i++)
            {
                // SetLink ties each tween to its doll's GameObject, so destroying the doll kills
                // the tween.
                dolls[i].DOScale(1f, 0.5f).SetLink(dolls[i].gameObject);
            }

            //龙移动到指定点
            _dragon.MoveToPoint(DragonPoint, 0.5f);

            //等待龙移动完毕
            yield return Coro.Wait(0.5f);

            //龙释放出水球
            _dragon.ReleaseWaterBall(ReadyToShoot);
        }

        /// <summary>
        /// 准备投掷下一个球
        /// </summary>
        private void ReadyToShoot(WaterBallControl waterBall)
        {
            // Called by the dragon for every released ball. The list lets Finish disable any ball
            // still out when the game ends.
            _waterBallList.Add(waterBall);
            _currentWaterBall = waterBall;
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            waterBall.InitWaterBall(cam, OnShoot, OnHit);
            // A ball released after the count reaches zero arrives non-interactive.
            waterBall.SetInteractable(targetShootCount > 0);

            // Only the first ball starts the hint timer here. After that, OnShoot restarts it on
            // every throw.
            if (isNeedGuide)
            {
                _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());
            }
        }

        #region TV专用

        /// <summary>
        /// 球抬起
        /// </summary>
        private void OnUp(DragEvent3D obj)
        {
            // A doll pressed on the remote forwards its drag event, and only an enabled current
            // ball reacts by flying to that doll.
            if (_currentWaterBall != null && _currentWaterBall.IsEnable)
            {
                _currentWaterBall.OnUpTv(obj);
            }
        }

        private WaterBallControl _currentWaterBall;
        #endregion

        /// <summary>
        /// 等待一段时间后引导
        /// </summary>
        private IEnumerator WaitToShowGuide()
        {
            // Waits 0.3 s while the first guide is pending, otherwise 5 s of idle time before
            // hinting again.
            if (isNeedGuide)
            {
                yield return Coro.Wait(0.3f);
            }
            else
            {
                yield return Coro.Wait(5f);
            }

            if (isNeedGuide)
            {
                dolls[5].DOScale(1.15f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetLink(dolls[5].gameObject);
                SetDefaultButton(dolls[5].gameObject);
            }

            // TV builds get only the default-button highlight, while touch builds get the drawn
            // drag gesture.
            if (!_isTV)
            {
                ShowGuide();
            }
        }

        /// <summary>
        /// 出现动画指引
        /// </summary>
        private void ShowGuide()
        {
            // Zeroing z puts the guide on the screen plane. A start of (2, 1, 5) gives an arrow
            // from (2, 1, 0) to (2, 2.2, 0) with dragDis 1.2.
            var startPos = _startPoint.position;
            startPos.z = 0;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, startPos + Vector3.up * dragDis);
        }

        private void OnShoot()
        {
            // Any throw hides the guide and, on the first throw, stops the doll 5 pulse for good.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            if (isNeedGuide)
            {
                dolls[5].DOKill(true);
                isNeedGuide = false;
            }

            // Replaces the pending timer so at most one hint countdown runs, restarting the 5 s
            // idle wait from this throw.
            if (_waitToGuide != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }

            _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());
        }

        /// <summary>
        /// 水球碰撞后的处理
        /// </summary>
        private void OnHit(WaterBallControl waterBall, Transform hitTrans)
        {
            //显示水球消失特效（播放死亡动画）
            WaterballHitEffectObj.SetActive(false);
            WaterballHitEffectObj.transform.position = waterBall.RigidBody.transform.position;
            WaterballHitEffectObj.SetActive(true);
            WaterballHitEffectObj.GetComponent<EffectHolder>().Show();

            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");

            //回收水球
            waterBall.Recycle();
            _waterBallList.Remove(waterBall);
            _currentWaterBall = null;

            // Only colliders whose name contains "doll" count as hits. A miss still recycles the
            // ball and asks for a new one.
            if (hitTrans.name.Contains("doll"))
            {
                //沿着路径移动到篮子中
                targetShootCount--;
                GetDollGoToCollect(hitTrans);

                // Moves to the next slot while dolls remain. The guard stops the index from
                // becoming endPoints.Length, which has no slot.
                if (targetShootCount > 0)
                {
                    CollectPoint = endPoints[endPoints.Length - targetShootCount];
                }
            }

            //如果需要打击的小动物没有打完，那么召唤下一个水球
            if (targetShootCount > 0)
            {
                _dragon.ReleaseWaterBall(ReadyToShoot);
            }
        }

        /// <summary>
        /// 沿着指定路径移动到篮子中,动画持续0.5秒
        /// </summary>
        private void GetDollGoToCollect(Transform doll)
        {
            // Removes the doll from the remote-control buttons, and turns off its collider, so it
            // cannot be chosen or hit again.
            UnbindTVButton(doll.gameObject);

            //播放吸入声效
            Audio.Sound.Play("z_0x9f99.seg/audio/sound/sfxcgxzlong02804.ogg");

            //关闭收集物碰撞体
            doll.GetComponent<Collider>().enabled = false;

            // Parenting before the tween keeps the doll inside the basket slot after it lands.
            doll.SetParent(CollectPoint);
            var path = new Vector3[3];
            path[0] = doll.position;
            path[2] = CollectPoint.position;
            // The control point is the midpoint raised by 1. A doll at (0, 0, 0) going to a slot
            // at (4, 2, 0) arcs through (2, 2, 0).
            path[1] = (path[2] - path[0]) * 0.5f + Vector3.up * 1 + path[0];

            doll.DOScale(0.4f, 0.5f)
                .SetEase(Ease.Linear)
                .SetLink(doll.gameObject);

            doll.DOPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.Linear)
                .SetLink(doll.gameObject)
                .OnComplete(() =>
                {
                    // Squashes the basket to 1.25 times wide and 0.9 times tall, then springs it
                    // back. All axes are set from the original x scale, so the basket ends up
                    // uniformly scaled.
                    var seq = DOTween.Sequence().SetLink(Basket.gameObject);
                    seq.Append(Basket.DOScale(new Vector3(_oriBasketScaleX * 1.25f, _oriBasketScaleX * 0.9f, _oriBasketScaleX), 0.15f).SetEase(Ease.OutQuad).SetLink(Basket.gameObject));
                    seq.Append(Basket.DOScale(new Vector3(_oriBasketScaleX, _oriBasketScaleX, _oriBasketScaleX), 0.3f).SetEase(Ease.OutBack).SetLink(Basket.gameObject));
                    
                    // Checking inside the completion means Finish runs only after the final doll
                    // has landed, not at the moment of the hit.
                    if (targetShootCount <= 0)
                    {
                        if (_waitToGuide != null)
                        {
                            ChineseCharacterUtility.RemoveCor(_waitToGuide);
                        }

                        Finish();
                    }
                });
        }

        private void Finish()
        {
            // Turns off any ball still waiting so no further throw can start after the finish
            // callback.
            for (int i = 0; i < _waterBallList.Count; i++)
            {
                _waterBallList[i].SetInteractable(false);
            }
            _currentWaterBall = null;
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            _finish();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            UnbindTVButton();
        }

        #region TVRemote

        // 电视相关
        private bool _isTV;
        private bool _isBindTVButton;
        private DragEvent3D[] _dollEvents;

        /// <summary>
        /// 绑定电视按钮
        /// </summary>
        private void BindTVButton()
        {
            if (!_isTV) return;
            _isBindTVButton = true;

            List<GameObject> itemObjs = new List<GameObject>();
            for (var i = 0; i < _dollEvents.Length; i++)
            {
                itemObjs.Add(_dollEvents[i].gameObject);
            }

            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons",
                TVRemoteProxy.DefaultManifestName, itemObjs.ToArray());
        }

        /// <summary>
        /// 解绑所有电视按钮
        /// </summary>
        private void UnbindTVButton()
        {
            // The bound flag stops the buttons from being removed twice, for example on dispose
            // after a finish.
            if (!_isTV || !_isBindTVButton) return;

            _isBindTVButton = false;

            List<GameObject> itemObjs = new List<GameObject>();
            for (var i = 0; i < _dollEvents.Length; i++)
            {
                itemObjs.Add(_dollEvents[i].gameObject);
            }

            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons",
                TVRemoteProxy.DefaultManifestName, itemObjs.ToArray());
        }

        /// <summary>
        /// 解绑特定电视按钮
        /// </summary>
        private void UnbindTVButton(GameObject itemObj)
        {
            if (!_isTV || !_isBindTVButton) return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                TVRemoteProxy.DefaultManifestName, itemObj);
        }

        /// <summary>
        /// 设置某一个元素为默认元素
        /// </summary>
        public void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                    TVRemoteProxy.DefaultManifestName,
                    itemObj);
            }
        }

        #endregion
    }

    /// <summary>
    /// 水球
    /// </summary>
    public class WaterBallControl : ItemInPoolBaseWidget
    {
        /// <summary>
        /// Must be set before InitWaterBall, which builds the throwing plane from its position and
        /// forward direction.
        /// </summary>
        public Transform planePoint;

        /// <summary>
        /// Multiplies the swipe vector into an impulse. upFacter and upLimit add an extra upward
        /// part capped at 4.7.
        /// </summary>
        public float facter = 5;
        public float upFacter = 0.2f;
        public float upLimit = 4.7f;
        public Transform WaterBallTrans { get; private set; }
        public Animator Anim { get; private set; }
        public Rigidbody RigidBody { get; private set; }
        public Collider DragColl { get; private set; }

        public GameObject Ball { get; private set; }
        public GameObject IdleEffect { get; private set; }

        private Vector3 _startPos;
        private Vector3 _endPos;
        private Action<WaterBallControl,Transform> _onHit;
        private Action _onShoot;

        private Plane _waterBallPlane;
        private Ray _ray;
        private float _rayPlaneDistance;

        private bool _isHitInvoked = false;

        #region tv专属

        private float _waterballScale;
        private Vector3 _oriRot;
        private DragEvent3D _gesture;
        private Camera _cam;
        public bool IsEnable { get; private set; }

        private BoxTriggerWidget _waterBallCollWidget;
        private Vector3 _oriPos;

        #endregion

        protected WaterBallControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WaterBallTrans = transform;
            Anim = BaseView.FindObject("水球_NOani_0", transform).GetComponent<Animator>();
            RigidBody = BaseView.FindObject("水球_NOani_0/Point001/水球 (1)", transform).GetComponent<Rigidbody>();
            DragColl = BaseView.FindObject("水球_NOani_0/Point001/水球 (1)/拖拽碰撞", transform).GetComponent<Collider>();
            Ball = BaseView.FindObject("水球_NOani_0", transform);
            IdleEffect = BaseView.FindObject("水球_NOani_0/Point001/水球 (1)/水球待机", transform);
        }

        /// <summary>
        /// Stores the pooled ball's original scale, rotation and position of the inner body so
        /// ResetItem and PlayRelease can restore them.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _waterballScale = WaterBallTrans.localScale.x;
            _oriRot = RigidBody.transform.localEulerAngles;
            _oriPos = RigidBody.transform.localPosition;
            _waterBallCollWidget =
                AddWidget<BoxTriggerWidget>(BaseView.FindObject("水球_NOani_0/Point001/水球 (1)", transform).transform);
            IdleEffect.SetActive(false);
        }

        /// <summary>
        /// Prepares a released ball for one throw: it links gesture and collision callbacks and
        /// shows the idle effect.
        /// </summary>
        public void InitWaterBall(Camera cam, Action onShoot, Action<WaterBallControl,Transform> onHit)
        {
            _cam = cam;
            _gesture = AddWidget<DragEvent3DWidget>(transform)
                .SetDrag(cam, OnDown, null, OnUp);
            IsEnable = true;
            _gesture.SetUpdatePositionState(false);
            _onShoot = onShoot;
            _onHit = onHit;
            _waterBallPlane = new Plane(planePoint.forward, planePoint.position);

            _waterBallCollWidget.InitCollision(OnEnter, null, null);
            // Cleared for each new throw so OnEnter reports exactly one hit per ball.
            _isHitInvoked = false;

            IdleEffect.SetActive(true);
            IdleEffect.GetComponent<EffectHolder>().Play();
        }

        /// <summary>
        /// Returns the ball to its pooled state: parked 100 units below its parent, kinematic,
        /// non-interactive and at its stored pose.
        /// </summary>
        public override void ResetItem()
        {
            base.ResetItem();
            RigidBody.transform.DOKill();
            Ball.SetActive(true);
            RigidBody.isKinematic = true;
            WaterBallTrans.localPosition = Vector3.up * -100;
            _waterBallCollWidget.transform.localPosition = Vector3.zero;
            _waterBallCollWidget.transform.localEulerAngles = new Vector3(-90, 0, 0);
            SetInteractable(false);
            RigidBody.transform.localEulerAngles = _oriRot;
            RigidBody.transform.localPosition = _oriPos;
            DragColl.enabled = true;
            IsEnable = false;
        }

        /// <summary>
        /// Depends on _gesture, which is created in InitWaterBall.
        /// </summary>
        public void SetInteractable(bool isInteractable)
        {
            _gesture.enabled = isInteractable;

            IsEnable = isInteractable;
        }

        /// <summary>
        /// Projects the press onto the throwing plane so both swipe ends are measured in world
        /// space on the same plane.
        /// </summary>
        private void OnDown(DragEvent3D deObj)
        {
            _ray = _cam.ScreenPointToRay(deObj.PointerEventData.position);
            _waterBallPlane.Raycast(_ray, out _rayPlaneDistance);
            _startPos = _ray.GetPoint(_rayPlaneDistance);
        }

        private void OnUp(DragEvent3D deObj)
        {
            _ray = _cam.ScreenPointToRay(deObj.PointerEventData.position);
            _waterBallPlane.Raycast(_ray, out _rayPlaneDistance);
            _endPos = _ray.GetPoint(_rayPlaneDistance);
            
            // A swipe rising less than 0.1 is ignored, and the ball stays ready for another try.
            if (_endPos.y - _startPos.y < 0.1f)
            {
                return;
            }
            
            // Start (0, 0, 0) and end (0.5, 1, 0) give f = (2.5, 5, 0). Their distance of 1.118
            // gives an upward part of 1.118, under the cap, so the impulse is (2.5, 6.118, 0).
            var f = (_endPos - _startPos) * facter;

            var upforce = Vector3.Distance(_endPos, _startPos) * facter * upFacter;

            f += Vector3.up * (upforce > upLimit ? upLimit : upforce);

            Shoot(f);
        }

        /// <summary>
        /// With gravity off, the ball is tweened straight to the chosen doll over 0.4 s, and the
        /// collision then raises the hit.
        /// </summary>
        public void OnUpTv(DragEvent3D deObj)
        {
            DragColl.enabled = false;
            Audio.Sound.Play("z_0x9f99.seg/audio/sound/sfxcgxzlong02802.ogg");
            SetInteractable(false);
            Anim.enabled = false;
            RigidBody.useGravity = false;
            RigidBody.isKinematic = false;
            RigidBody.transform.DOMove(deObj.transform.position, 0.4f).SetEase(Ease.InOutSine).SetLink(gameObject);
            _onShoot();
        }

        /// <summary>
        /// Disables the drag collider and input before the impulse so the flying ball cannot be
        /// grabbed again. onShoot then restarts the hint timer.
        /// </summary>
        private void Shoot(Vector3 f)
        {
            DragColl.enabled = false;
            Audio.Sound.Play("z_0x9f99.seg/audio/sound/sfxcgxzlong02802.ogg");
            SetInteractable(false);
            Anim.enabled = false;
            RigidBody.isKinematic = false;
            RigidBody.AddForce(f, ForceMode.Impulse);
            _onShoot();
        }

        public void OnEnter(Collision coll)
        {
            // Collisions can report more than once, and this flag passes only the first one to the
            // controller.
            if (!_isHitInvoked)
            {
                Audio.Sound.Play("z_0x9f99.seg/audio/sound/sfxcgxzlong02803.ogg");
                Ball.SetActive(false);
                _waterBallCollWidget.gameObject.SetActive(false);
                RigidBody.isKinematic = true;
                _onHit(this, coll.transform);
                _isHitInvoked = true;
            }
        }

        /// <summary>
        /// Runs when the dragon releases the ball: it pops in at scale 1, then after 2 s shrinks to
        /// its stored scale over 0.8 s. It stays non-interactive until InitWaterBall.
        /// </summary>
        public void PlayRelease()
        {
            IsEnable = false;
            _waterBallCollWidget.gameObject.SetActive(true);
            Ball.SetActive(true);
            RigidBody.isKinematic = true;
            Anim.enabled = true;
            Anim.SetTrigger("Play");
            WaterBallTrans.localScale = Vector3.one;
            WaterBallTrans.DOScale(_waterballScale, 0.8f).SetDelay(2f).SetEase(Ease.Linear).SetLink(WaterBallTrans.gameObject);
        }
    }
}
