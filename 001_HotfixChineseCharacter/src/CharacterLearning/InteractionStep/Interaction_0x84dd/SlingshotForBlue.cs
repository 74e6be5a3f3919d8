/*
 * Drives a swinging slingshot that aims at spirits and fires them. Init builds a looping swing
 * tween and hooks a per-frame Update. Reload seats a spirit on the pull point, StartRotate
 * stretches the band and starts swinging, and Shoot launches the spirit in the PlayShoot
 * coroutine. While shooting is enabled, Update casts an aim ray on a horizontal plane, tints the
 * hint arrow and records a hittable spirit. PlayShoot flies to that spirit, or to a point ahead,
 * and plays the matching pooled effect. FindOutside must run before Init, and Hide sets a flag
 * that PlayShoot checks to stop early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    /// <summary>
    /// 交互逻辑：弹弓射击交互工具
    /// </summary>
    public class SlingshotForBlue : BaseWidgetWithSObject
    {
        /// <summary>
        /// 整个弹弓的Transform
        /// </summary>
        public Transform Slingshot { get; private set; }

        /// <summary>
        /// 拉伸点的Transform
        /// </summary>
        public Transform PullPoint { get; private set; }

        /// <summary>
        /// 精灵挂点的Transform
        /// </summary>
        public Transform SpiritPoint { get; private set; }

        /// <summary>
        /// 发射精灵的父物体Transform
        /// </summary>
        public Transform ShootSpiritParent { get; private set; }
        
        /// <summary>
        /// 指示箭头的Transform
        /// </summary>
        public Transform HintArrow { get; private set; }
        
        /// <summary>
        /// 指示点
        /// </summary>
        public Transform HintStartPoint { get; private set; }
        
        /// <summary>
        /// 弹弓射击特效
        /// </summary>
        public Transform ShootEffect { get; private set; }
        

        /// <summary>
        /// 拉伸点的原在位置(没有拉伸的时候)
        /// <para>拉伸点的初始位置: (0.000,0.36,-0.142)</para>
        /// <para>(拉伸后)拉伸点的在位置: (0.000,0.287,-0.678)</para>
        /// </summary>
        public Vector3 pullPointNormalPos = new Vector3(0.000f, 0.36f, -0.142f);
        
        /// <summary>
        /// 拉伸后的拉伸点的位置
        /// </summary>
        public Vector3 pullPointPullPos = new Vector3(0.000f, 0.287f, -0.678f);

        /// <summary>
        /// 弹弓旋转的范围
        /// </summary>
        public Vector2 rotateRange = new Vector2(-55, 55);
        
        /// <summary>
        /// 弹弓旋转的时间
        /// </summary>
        public float duration = 3.5f;
        
        /// <summary>
        /// 指示箭头的旋转范围
        /// </summary>
        public float hintArrowRotateRange = 65;

        /// <summary>
        /// 当前的精灵
        /// </summary>
        public BlueSpiritControl currentSpirit;
        
        /// <summary>
        /// 发射精灵的飞行特效池子
        /// </summary>
        public ItemPoolWidget flyEffectPool;
        
        /// <summary>
        /// 撞击出精灵的特效池子
        /// </summary>
        public ItemPoolWidget changeToSpiritEffectPool;
        
        /// <summary>
        /// 精灵消失的特效池子
        /// </summary>
        public ItemPoolWidget spiritDisappearEffectPool;
        
        /// <summary>
        /// 正在飞的精灵
        /// </summary>
        private BlueSpiritControl _flyingSpirit;
        
        /// <summary>
        /// 是否拉伸中
        /// </summary>
        private bool _isPulled;

        /// <summary>
        /// Set by StartRotate once the band is stretched and cleared by StopRotate(true). While it
        /// is false, Shoot ignores calls and Update does no aiming.
        /// </summary>
        private bool _isShootable;
        
        /// <summary>
        /// 弹弓旋转的动画
        /// </summary>
        private Tween _rotateTween;

        /// <summary>
        /// Set only by Hide. PlayShoot checks it before firing, after the 0.1 s release and after
        /// the flight, so a shot in progress skips its remaining steps.
        /// </summary>
        private bool _isFinished;
        
        /// <summary>
        /// 指示箭头的图片渲染器
        /// </summary>
        private SpriteRenderer _hintArrowRenderer;
        
        /// <summary>
        /// 提示的颜色
        /// </summary>
        public Color hintColor = Color.yellow;

        /// <summary>
        /// 发射时调用的方法
        /// </summary>
        private Action _onShoot;
        
        /// <summary>
        /// 当有精灵被提示的事件
        /// </summary>
        Action _onPointToASpirit;
        
        /// <summary>
        /// 击中精灵的回调
        /// </summary>
        private Action<BlueSpiritControl> _hitSpriteCallback;
        
        /// <summary>
        /// 射线
        /// </summary>
        private Ray _ray;

        private RaycastHit _hit;

        /// <summary>
        /// True while the aim ray rests on a hittable cube-state spirit. It decides the arrow tint
        /// and whether PlayShoot flies to _hitSpirit or to a point straight ahead.
        /// </summary>
        private bool _isHit;

        /// <summary>
        /// Spirit under the aim ray. Update resets it to null for spirits that cannot be targeted,
        /// and PlayShoot takes and clears it when firing.
        /// </summary>
        private BlueSpiritControl _hitSpirit;

        /// <summary>
        /// Aim start and end points after passing through viewport space; their difference gives
        /// the arrow direction.
        /// </summary>
        private Vector3 _startP;
        private Vector3 _endP;

        private Vector3 _dir;

        private Vector3 _rayStartPos;
        
        private Vector3 _rayDir;

        private Vector3 _viewStartP;
        private Vector3 _vieEndP;

        /// <summary>
        /// Horizontal plane through the hint start point, plus the points where camera rays meet it
        /// and the distance used to reach them.
        /// </summary>
        private Plane _checkRayPlane;
        private Vector3 _checkRaySP,_checkRayEP;
        private float _checkRayDis;
        
        /// <summary>
        /// Scene camera fetched in Init; it is used both to orient the hint arrow and to build the
        /// aim ray.
        /// </summary>
        private Camera _cam;

        /// <summary>
        /// Spirits that can be targeted, supplied by Init and searched by name in
        /// ReturnSpiritControl.
        /// </summary>
        private List<BlueSpiritControl> _spiritList;

        protected SlingshotForBlue(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the pull point, spirit mount, hint start point and launch effect under the
        /// slingshot's own hierarchy. The spirit mount is a descendant of the pull point, so a
        /// loaded spirit moves with the pull animation.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Slingshot = transform;
            PullPoint = BaseView.FindObject("新汉字-新字教学-弹弓_NOani_0/弹弓_1/弹弓_2/拉长点",transform).transform;
            SpiritPoint = BaseView.FindObject("新汉字-新字教学-弹弓_NOani_0/弹弓_1/弹弓_2/拉长点/角色挂点/精灵点",transform).transform;
            HintStartPoint = BaseView.FindObject("提示点",transform).transform;
            ShootEffect = BaseView.FindObject("发射特效",transform).transform;
        }

        /// <summary>
        /// Binds objects that live outside the slingshot under outParent: the parent for flying
        /// spirits, the hint arrow and the three effect pools. It must run before Init, which reads
        /// HintArrow.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            ShootSpiritParent = outParent;
            HintArrow = BaseView.FindObject("提示 (3)", outParent).transform;
            flyEffectPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("[发射拖尾特效池子]",outParent).transform);
            changeToSpiritEffectPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("[撞击特效池子]",outParent).transform);
            spiritDisappearEffectPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("[消失特效池子]",outParent).transform);
        }
        
        /// <summary>
        /// Starts at zero rotation and zero scale so that Show can grow the slingshot from nothing.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Slingshot = gameObject.transform;
            Slingshot.localEulerAngles = Vector3.zero;
            Slingshot.localScale = Vector2.zero;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="onShoot">发射时调用的方法</param>
        public void Init(Action onShoot,List<BlueSpiritControl> spiritList)
        {
            _spiritList = spiritList;
            // The arrow's sprite is its first child; its colour switches between white and
            // hintColor to show whether a spirit is targeted.
            _hintArrowRenderer = HintArrow.GetChild(0).GetComponent<SpriteRenderer>();
            _isHit = false;
            _hitSpirit = null;
            
            HintArrow.gameObject.SetActive(false);
            ShootEffect.gameObject.SetActive(false);
            // With the default values this builds one 14-second swing: to +55° in 3.5 s, across to
            // -55° in 7 s, then back to 0° in 3.5 s. Every leg is linear at about 15.7°/s. The
            // sequence loops forever and is not killed on completion, so it can be paused and
            // resumed. It starts paused until StartRotate, and SetLink kills it when the
            // GameObject is destroyed.
            _rotateTween = DOTween.Sequence().SetLink(gameObject)
                .Append(Slingshot.DOLocalRotate(new Vector3(0,rotateRange.y,0), duration, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(Slingshot.DOLocalRotate(new Vector3(0,rotateRange.x,0), duration * 2, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(Slingshot.DOLocalRotate(Vector3.zero, duration, RotateMode.Fast).SetEase(Ease.Linear).SetLink(gameObject))
                .SetLoops(-1).SetAutoKill(false).Pause();
            _onShoot = onShoot;
            // Puts the pull point at rest so that PullBack always stretches from the unstretched
            // position.
            PullPoint.localPosition = pullPointNormalPos;
            
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // Update runs every frame from here on, but it does nothing until _isShootable is set.
            gameObject.HandleUpdateEvent(Update);
        }

        public void SetOnPontSpiritCallback(Action cb)
        {
            _onPointToASpirit = cb;
        }

        public void SetHitCallback(Action<BlueSpiritControl> cb)
        {
            _hitSpriteCallback = cb;
        }
        /// <summary>
        /// 出现
        /// </summary>
        public void Show()
        {
            // Grows from the zero scale set in Initialize to full size in 0.3 s.
            Slingshot.DOScale(1,0.3f).SetLink(Slingshot.gameObject);
        }
        
        /// <summary>
        /// 拉伸拉伸点
        /// </summary>
        public void PullBack()
        {
            // _isPulled stays false during the 0.4 s stretch and becomes true only when the tween
            // completes. StartRotate reads it to decide whether to pull first.
            _isPulled = false;
            PullPoint.DOLocalMove(pullPointPullPos, 0.4f).SetEase(Ease.OutCubic).SetLink(PullPoint.gameObject).OnComplete(() =>
            {
                _isPulled = true;
            });
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16601.ogg", false);
        }

        /// <summary>
        /// 射出精灵
        /// </summary>
        public void Shoot()
        {
            // Fires only while shooting is enabled. StopRotate(true) clears that flag at once, so
            // a second Shoot before the next StartRotate does nothing. currentSpirit must already
            // have been set by Reload.
            if (_isShootable)
            {
                StopRotate(true);
                _isPulled = false;
                // Enables collider checks on the loaded spirit before it flies.
                currentSpirit.isCheckCollider = true;
                currentSpirit.EnableCollider();
                RefSObject.StartCor(PlayShoot());
            }
        }
        
        private IEnumerator PlayShoot()
        {
            // Hide may have run between Shoot and the start of this coroutine; in that case it
            // hides the arrow and launch effect and stops.
            if (_isFinished)
            {
                HintArrow.gameObject.SetActive(false);
                ShootEffect.gameObject.SetActive(false);
                yield break;
            }
            Vector3 targetPos;
            // When a spirit is aimed at, the shot flies to that spirit's position. Otherwise it
            // flies 4.2 units along the slingshot's forward and is lowered to y = 0.1. For
            // example, a spirit at (0, 0.5, 0) facing +z lands at (0, 0.1, 4.2).
            if (_isHit)
            {
                targetPos = _hitSpirit.SpiritUnit.position;
            }
            else
            {
                targetPos = currentSpirit.SpiritUnit.position + Slingshot.forward * 4.2f;
                targetPos.y = 0.1f;
            }
            // Takes the target and clears the aim state before waiting, so Update starts fresh on
            // its next frames and the arrow returns to white.
            BlueSpiritControl targetSpirit = _hitSpirit;
            _isHit = false;
            _hitSpirit = null;
            _hintArrowRenderer.color = Color.white;
            // The target is marked unhittable and its collider is hidden, so Update skips it while
            // this shot is in flight.
            if (targetSpirit != null)
            {
                targetSpirit.canBeHit = false;
                targetSpirit.HideCollider();
            }
            
            // The launch effect is parented to the spirit and reset to its origin so it plays on
            // the spirit. The pull point snaps back in 0.1 s, matching the wait below.
            ShootEffect.SetParent(currentSpirit.SpiritUnit);
            ShootEffect.localPosition = Vector3.zero;
            ShootEffect.localEulerAngles = Vector3.zero;
            ShootEffect.localScale = Vector3.one;
            ShootEffect.gameObject.SetActive(true);
            PullPoint.DOLocalMove(pullPointNormalPos, 0.1f).SetEase(Ease.OutCubic).SetLink(PullPoint.gameObject);
            
            //弹弓发射的音效
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16606.ogg", false);
            
            yield return Coro.Wait(0.1f);

            if (!_isFinished)
            {
                // Returns the launch effect to the slingshot and moves the spirit into
                // _flyingSpirit. currentSpirit is cleared before _onShoot runs, so the next Reload
                // can fill it while the fired spirit is still tracked for Hide.
                ShootEffect.transform.SetParent(Slingshot);
                ShootEffect.gameObject.SetActive(false);
                _flyingSpirit = currentSpirit;
                currentSpirit = null;
                _onShoot.Invoke();

                // A pooled trail is attached to the flying spirit with an identity local
                // transform. It is kept inactive while being reparented and is then switched on.
                ItemInPoolBaseWidget flyingEffect = flyEffectPool.GetItem();
                flyingEffect.gameObject.SetActive(false);
                flyingEffect.transform.SetParent(_flyingSpirit.SpiritUnit);
                flyingEffect.transform.localPosition = Vector3.zero;
                flyingEffect.transform.localRotation = Quaternion.identity;
                flyingEffect.transform.localScale = Vector3.one;
                flyingEffect.gameObject.SetActive(true);
                // Waits as long as the spirit's move to targetPos takes, then hands the trail back
                // to its pool parent and recycles it.
                yield return Coro.Wait(_flyingSpirit.MoveToPosition(targetPos,ShootSpiritParent));
                flyingEffect.gameObject.SetActive(false);
                flyingEffect.transform.SetParent(flyEffectPool.transform);
                flyingEffect.Recycle();

                if (!_isFinished)
                {
                    // A miss plays the disappear effect at the landing point. A hit first reports
                    // the target through _hitSpriteCallback and then plays the impact effect.
                    // Either effect is recycled after 1 s.
                    if (targetSpirit == null)
                    {
                        ItemInPoolBaseWidget effect = spiritDisappearEffectPool.GetItem();
                        effect.gameObject.SetActive(false);
                        effect.transform.position = targetPos;
                        effect.gameObject.SetActive(true);
                    
                        //精灵消失的音效
                        Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16604.ogg", false);
                        yield return Coro.Wait(1.0f);
                        effect.gameObject.SetActive(false);
                        effect.Recycle();
                    }
                    else
                    {
                        // _hitSpriteCallback must be set through SetHitCallback before any shot
                        // can hit, because it is invoked here without a null check.
                        _hitSpriteCallback(targetSpirit);
                        
                        ItemInPoolBaseWidget effect = changeToSpiritEffectPool.GetItem();
                        effect.gameObject.SetActive(false);
                        effect.transform.position = targetPos;
                        effect.gameObject.SetActive(true);
                        //撞击出精灵的音效
                        Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16605.ogg", false);
                        yield return Coro.Wait(1.0f);
                        effect.gameObject.SetActive(false);
                        effect.Recycle();
                    }
                }
            }
            else
            {
                // Hide ran during the 0.1 s release wait, so this only cleans up the arrow and
                // launch effect; Hide has already recycled the spirit.
                HintArrow.gameObject.SetActive(false);
                ShootEffect.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// 重置弹弓，重新载入物体
        /// </summary>
        public void Reload(BlueSpiritControl spirit)
        {
            // Seats the spirit on the mount under the pull point at 0.4 scale with its collider
            // hidden.
            currentSpirit = spirit;
            currentSpirit.HideCollider();
            currentSpirit.SetToPoint(SpiritPoint);
            currentSpirit.SpiritUnit.localScale = Vector3.one * 0.4f;
            currentSpirit.ShowFromZero();
        }

        /// <summary>
        /// 开始旋转
        /// </summary>
        public void StartRotate()
        {
            // Pulls back first if needed. The 0.4 s delay matches PullBack's tween, so swinging,
            // shooting and the arrow begin once the band is fully stretched; otherwise they begin
            // at once.
            if (!_isPulled)
            {
                PullBack();
                RefSObject.Invoke(0.4f,()=>
                {
                    _isShootable = true;
                    // PlayForward resumes the paused swing from the angle where StopRotate left
                    // it.
                    _rotateTween.PlayForward();
                    HintArrow.gameObject.SetActive(true);
                });
            }
            else
            {
                _isShootable = true;
                _rotateTween.PlayForward();
                HintArrow.gameObject.SetActive(true);
            }
           
        }

        /// <summary>
        /// 停止旋转
        /// </summary>
        public void StopRotate(bool isHideHint = true)
        {
            // With isHideHint false, only the swing pauses; the arrow stays visible and shooting
            // stays enabled.
            if (isHideHint)
            {
                HintArrow.gameObject.SetActive(false);
                _isShootable = false;
            }
            _rotateTween?.Pause();
        }

        private void Update()
        {
            if (_isShootable)
            {
                    // The aim runs along the hint start point's forward. A point 6 units ahead is
                    // taken through viewport space and back to give the arrow's direction.
                    _rayStartPos = HintStartPoint.position;
                    _rayDir = HintStartPoint.forward;
                    //计算弹弓旋转的时候，提示箭头的朝向
                    _viewStartP = _cam.WorldToViewportPoint(_rayStartPos);
                    _vieEndP = _cam.WorldToViewportPoint(_rayStartPos + _rayDir * 6f);
                    _startP = _cam.ViewportToWorldPoint(_viewStartP);
                    _endP = _cam.ViewportToWorldPoint(_vieEndP);
                    _dir = (_endP - _startP).normalized;
                    // The arrow sits on the start point. LookAt turns its forward toward the
                    // camera with _dir as the up hint, so it faces the viewer while pointing along
                    // the aim.
                    HintArrow.position = _rayStartPos;
                    HintArrow.up = _dir;
                    HintArrow.LookAt(_cam.transform, _dir);
                    
                    // Both viewport points are re-projected by camera rays onto the horizontal
                    // plane through the start point. The physics ray then runs from the first
                    // plane point toward the second, up to 50 units.
                    _checkRayPlane = new Plane(Vector3.up, _rayStartPos);
                    _ray = _cam.ViewportPointToRay(_viewStartP);
                    _checkRayPlane.Raycast(_ray, out _checkRayDis);
                    _checkRaySP = _ray.GetPoint(_checkRayDis);
                    _ray = _cam.ViewportPointToRay(_vieEndP);
                    _checkRayPlane.Raycast(_ray, out _checkRayDis);
                    _checkRayEP = _ray.GetPoint(_checkRayDis);

                    _ray = new Ray(_checkRaySP, _checkRayEP - _checkRaySP);
                    if(Physics.Raycast(_ray,out _hit, 50f)) {
                        // A hit counts only when the collider's transform name matches a listed
                        // spirit. Any other hit clears the tint and leaves _hitSpirit null.
                        _hitSpirit = ReturnSpiritControl(_hit.transform.name);
                        if (_hitSpirit == null)
                        {
                            if (_isHit)
                            {
                                _isHit = false;
                                _hintArrowRenderer.color = Color.white;
                            }
                            return;
                        }
                        
                        //立方体状态
                        if (_hitSpirit.IsCubeState)
                        {
                            //可被撞击
                            if (_hitSpirit.canBeHit)
                            {
                                //当碰撞的物体是精灵时，指示箭头变色
                                if (!_isHit)
                                {
                                    // The tint changes and _onPointToASpirit fires only on the
                                    // frame the aim moves onto a hittable spirit, not on every
                                    // frame it stays there.
                                    _isHit = true;
                                    _hintArrowRenderer.color = hintColor;
                                    if (_onPointToASpirit != null)
                                    {
                                        _onPointToASpirit();
                                    }
                                }
                            }
                            else
                            {
                                // A spirit whose canBeHit is cleared, as PlayShoot does for its
                                // target, is ignored and removes any earlier tint.
                                if (_isHit)
                                {
                                    _isHit = false;
                                    _hintArrowRenderer.color = Color.white;
                                }
                                _hitSpirit = null;
                                return;
                            }
                        }
                        else
                        {
                            // Spirits that are not in cube state are never targeted.
                            if (_isHit)
                            {
                                _isHit = false;
                                _hintArrowRenderer.color = Color.white;
                            }

                            _hitSpirit = null;
                            return;
                        }
                    }
                    else
                    {
                        // Nothing was hit within 50 units, so the tint and the target are cleared.
                        if (_isHit)
                        {
                            _isHit = false;
                            _hintArrowRenderer.color = Color.white;
                            _hitSpirit = null;
                        }
                    }
            }
        }

        /// <summary>
        /// Linear search that returns the first spirit whose own name equals targetName, or null.
        /// Duplicate names resolve to the earliest spirit in the list.
        /// </summary>
        private BlueSpiritControl ReturnSpiritControl(string targetName)
        {
            for (int i = 0,length = _spiritList.Count; i < length; i++)
            {
                if (_spiritList[i].transform.name == targetName)
                {
                    return _spiritList[i];
                }
            }
            return null;
        }

        public void Hide()
        {
            // Sets _isFinished first so a running PlayShoot stops at its next check. It then stops
            // swinging, hides the arrow, recycles both the loaded and the flying spirit, and
            // shrinks the slingshot to zero in 0.3 s.
            _isFinished = true;
            StopRotate();
            if (currentSpirit != null)
            {
                currentSpirit.Recycle();
            }

            if (_flyingSpirit != null)
            {
                _flyingSpirit.Recycle();
            }
            Slingshot.DOScale(0, 0.3f).SetLink(Slingshot.gameObject);
        }

        protected override void OnDispose()
        {
            // Clears _isShootable so the Update handler stops aiming before the base disposal
            // runs.
            _isShootable = false;
            base.OnDispose();
        }
    }
}
