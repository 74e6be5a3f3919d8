/*
 * Drives one balloon in the homeland house scene: it is blown up, floats to a rest height, can be
 * dragged sideways between two edges, pops on a tap or when pushed to an edge, and can carry a
 * sprite. InitBalloon must run before BlowBalloon, dragging or binding, because it fetches
 * _houseProxy and computes _topLimitPos. Input goes from ClickDown or BeginDrag, through
 * OnDragAction and SetLimitPos, to ClickUp, which requests an attach check, floats the balloon
 * back up or pops it. Carrying a sprite works through ParentConstraints that point either way,
 * with the grab-point child as the link, and SpriteTf is the shared state that most methods branch
 * on. Other systems learn of moves, pops and sprite changes through AppCore.Facade notifications.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Animations;
using App.Main;
using XPI;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.Homeland 
{
    public class HlHouseBalloonWidget: HlHouseToolBaseWidget
    {
        /// <summary>
        /// Speed used to turn a distance into a tween duration: a move of 6 units takes 6 / 2 = 3
        /// seconds.
        /// </summary>
        private float _flapSpeed = 2f;
        /// <summary>
        /// The two edges are compared with local x in the automatic moves and with world x in
        /// SetLimitPos; an automatic move that ends at or past an edge pops the balloon.
        /// </summary>
        private float _rightEdge = 34f;
        private float _leftEdge = -3.2f;
        public int index;
        /// <summary>
        /// Local x the balloon was last sent to or left at; it is refreshed after every move, bind
        /// and release.
        /// </summary>
        public float targetMoveX;
        public float diameter;
        private HlHouseProxy.BalloonType _type;
        private HlHouseProxy _houseProxy;
        /// <summary>
        /// World point under the screen position given to InitBalloon; its y is the height the
        /// balloon rises back to.
        /// </summary>
        private Vector3 _topLimitPos;
        private BoxCollider _collider;
        private BoxCollider _ropeCollider;
        private ParentConstraint _constraint;
        private Transform _balloonTf;
        private Animator _anim;
        private AnimatorOverrideController _overController;
        private Transform _topPosTf;
        /// <summary>
        /// Height of the TopPos child above the widget pivot, measured once in Initialize;
        /// _topLimitPos.y minus this gives the pivot height that puts TopPos at the limit.
        /// </summary>
        private float _disTopY;
        /// <summary>
        /// Grab point: it is reparented under the carried sprite and becomes the source the
        /// balloon's constraint follows.
        /// </summary>
        private Transform _grapPosTf;
        private Animator _grapAnim;
        private GameObject _popEffect;
        /// <summary>
        /// Reused buffer for RaycastNonAlloc in ClickDown; any hits past the twentieth are dropped.
        /// </summary>
        private RaycastHit[] _results = new RaycastHit[20];
        /// <summary>
        /// Sprite currently hanging from this balloon, or null when the balloon is free.
        /// </summary>
        public Transform SpriteTf { get; set; }
        private bool _isTriggerEnterSprite;
        /// <summary>
        /// Set in ClickDown when the press ray hits a collider whose name contains this object's
        /// name; ClickUp pops the balloon only when it is set.
        /// </summary>
        private bool _isClickBalloon;
        /// <summary>
        /// Called with true when a drag goes past the left edge and with false past the right edge.
        /// </summary>
        private Action<bool> _outEdgeCallback;
        private bool _isInDragGuide;
        /// <summary>
        /// Position captured at the first press while the drag guide is active; Vector3.zero means
        /// not yet captured.
        /// </summary>
        private Vector3 _oriPos;
        protected HlHouseBalloonWidget(Transform transform):base(transform)
        {       
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // Child order matters: child 0 is the balloon visual, child 1 the grab point and child
            // 2 the pop effect.
            _balloonTf = transform.GetChild(0);
            _balloonTf.gameObject.SetActive(false);
            _anim = _balloonTf.GetComponent<Animator>();
            _constraint = transform.GetComponent<ParentConstraint>();
            // Stays off until SetParentConstraint ties the balloon to the grab point.
            _constraint.enabled = false;
            _topPosTf = BaseView.FindObject("TopPos", _balloonTf).transform;
            _grapPosTf = transform.GetChild(1);
            _grapAnim = _grapPosTf.GetComponent<Animator>();
            // The override controller wraps the grab animator's controller so InitGrapIdle can
            // swap in a per-sprite clip.
            _overController = new AnimatorOverrideController();
            _overController.runtimeAnimatorController = _grapAnim.runtimeAnimatorController;
            _popEffect = transform.GetChild(2).gameObject;
            _grapPosTf.gameObject.SetActive(false);
            // Measured once from the pose at initialization and reused for every later height
            // calculation.
            _disTopY = _topPosTf.position.y - transform.position.y;
            _collider = transform.GetComponent<BoxCollider>();
            _ropeCollider = BaseView.FindObject("绳子触控区", transform).GetComponent<BoxCollider>(); 
        }
        
        public void InitBalloon(HlHouseProxy.BalloonType type, Vector2 screenTopPos, Action<bool> outEdgeCallback)
        {
            // The proxy is fetched here and not in Initialize, so drag and bind code that uses it
            // depends on this call.
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy");
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.气球限制区);
            _type = type;
            _outEdgeCallback = outEdgeCallback;
            // The ray from the screen point meets a plane with normal Vector3.forward through the
            // balloon, so the limit point lies at the balloon's own z.
            Plane yOzPlane = new Plane(Vector3.forward, transform.position);
            Ray ray = _mainCamera.ScreenPointToRay(screenTopPos);
            yOzPlane.Raycast(ray, out var enter);
            _topLimitPos = ray.GetPoint(enter);
            // Diameter is read from the proxy by the integer value of the balloon type.
            diameter = _houseProxy.balloonDiameters[(int)type];
            // Interaction stays off until BlowBalloon has finished rising.
            SetColliderEnable(false);
            SetIsCanDrag(false);
        }
        
        //吹气球
        public async UniTask BlowBalloon(Transform parent)
        {
            // The inflate animation runs for 3.1 seconds, the balloon then flaps up for 1 second,
            // and then it idles and becomes interactive; an IsDisposed check after each delay
            // stops the sequence once the widget is gone.
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01082.ogg");
            _balloonTf.gameObject.SetActive(true);
            SetTriggerAnim(HlHouseProxy.BalloonAnimType.Blow);
            transform.SetParent(parent);
            await UniTask.DelaySeconds(3.1f).SuppressCancellationThrow();
            if (IsDisposed) return;
            SetTriggerAnim(HlHouseProxy.BalloonAnimType.Flap);
            // The pivot goes to the limit minus _disTopY: a limit of 8 and an offset of 1.5 give a
            // pivot height of 6.5.
            transform.DOMoveY(_topLimitPos.y - _disTopY, 1f).SetLink(gameObject);
            await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
            if (IsDisposed) return;
            targetMoveX = transform.localPosition.x;
            ChangBalloonLayer(12);
            SetTriggerAnim(HlHouseProxy.BalloonAnimType.Idle);
            SetColliderEnable(true);
            SetIsCanDrag(true);
        }
        
        /// <summary>
        /// The duration grows with distance: going from local x 10 to 16 at speed 2 takes 3
        /// seconds.
        /// </summary>
        public void BalloonMoveToTargetX(float targetX)
        {
            targetMoveX = targetX;
            float time = Mathf.Abs(targetX - transform.localPosition.x) / _flapSpeed;
            // A target at or past an edge releases the sprite before the move, so the sprite drops
            // instead of following a balloon that will pop.
            if (targetX >= _rightEdge || targetX <= _leftEdge)
            {
                if (SpriteTf)
                {
                    SetLeaveSprite(true);
                }
            }
            // A sprite that is still attached is made to follow the balloon for the length of the
            // tween.
            if (SpriteTf)
            {
                SetSpriteParentConstraint();
            }
            transform.DOLocalMoveX(targetX, time).SetLink(gameObject).OnComplete(() =>
            {
                // The actual local x is checked when the tween ends, so a target of exactly 34
                // pops the balloon too.
                if (transform.localPosition.x >= _rightEdge || transform.localPosition.x <= _leftEdge)
                {
                    BalloonBroken();
                }
            });
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            if(!CheckIsCanInteractive()) return;
            _isClicking = true;
            _isClickBalloon = false;
            Vector3 clickPos = data.position;
            // Hits are matched by name, so any collider whose name contains the balloon's name,
            // such as the rope area, counts as clicking the balloon.
            int hitCount = Physics.RaycastNonAlloc(_mainCamera.ScreenPointToRay(clickPos), _results, 1000);
            for (int i = 0; i < hitCount; i++)
            {
                if (_results[i].collider.transform.name.Contains(transform.name))
                {
                    _isClickBalloon = true;
                }
            }
            if (SpriteTf)
            {
                SetSpriteParentConstraint();
            }
            // The guide start position is captured only once per guide session; SetDragGuideState
            // resets it.
            if (_isInDragGuide && _oriPos == Vector3.zero)
            {
                _oriPos = _dragTrans.position;
            }
            // Running tweens are stopped and rotation is cleared, so the drag starts from an
            // upright, still balloon.
            _dragTrans.DOKill();
            _dragTrans.localEulerAngles = Vector3.zero;
            _dragOffset = Vector3.zero;
            Vector3 dragPos = GetPosition(data.position);
            // The offset is taken between the object and the pointer's world point before the
            // object is snapped to that point.
            _dragOffset = _dragTrans.position - dragPos;
            _dragTrans.position = GetPosition(data.position);
            SetDragState();
        }
        
        protected override void BeginDrag(PointerEventData data)
        {
            if(!CheckIsCanInteractive()) return;
            // When the press did not pass through ClickDown, the drag setup is done here instead.
            if (!_isClicking)
            {
                if (_isInDragGuide && _oriPos == Vector3.zero)
                {
                    _oriPos = _dragTrans.position;
                }
                if (SpriteTf)
                {
                    SetSpriteParentConstraint();
                }
                SetDragState();
            }
            _isDraging = true;
        
            // The guide-dragging flag stays true until the balloon settles back free or
            // ExitDragGuideState is called.
            _isInDraggingGuideState = true;
        }

        protected override void OnDragAction(Vector3 pos)
        {
            // Pointer moves are ignored while dragging is disabled, which holds from InitBalloon
            // until BlowBalloon ends.
            if (!_isCanDrag || gameObject == null) return;
            SetLimitPos(GetPosition(pos));
        }

        /// <summary>
        /// Clamps world x to the edges and keeps the pointer's y and z: x = 40 calls the callback
        /// with false and places the balloon at x = 34.
        /// </summary>
        void SetLimitPos(Vector3 pos)
        {
            if (pos.x > _rightEdge)
            {
                _outEdgeCallback?.Invoke(false);
                pos.x = _rightEdge;
            }
            else if (pos.x < _leftEdge)
            {
                _outEdgeCallback?.Invoke(true);
                pos.x = _leftEdge;
            }
            transform.position = pos;
        }
        /// <summary>
        /// The proxy calls this, registered in SetDragState, while the drag is at a screen edge;
        /// Vector3.zero is taken as no position.
        /// </summary>
        protected override void InEdgeCallback(Vector3 pos)
        {
            if (pos != Vector3.zero && _dragTrans != null)
            {
                SetLimitPos(GetPosition(pos));
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            // A release counts only when a press or a drag is in progress.
            if(!_isCanDrag) return;
            if(!_isClicking&&!_isDraging)return;
            _isClicking = false;
            RemoveDragState(true);
            // After a drag, a free balloon asks the machine commands to check whether it was
            // dropped on a sprite, and a loaded one floats back up.
            if (_isDraging)
            {
                _isDraging = false;
                if (SpriteTf == null)
                {
                    AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_check_balloon_to_sprite" , this);
                }
                else
                {
                    ClickUpFlagBalloon();
                }
            }
            else
            {
                //爆气球逻辑
                if (_isClickBalloon && !_isInDragGuide)
                {
                    BalloonBroken();
                }
                else
                {
                    ClickUpFlagBalloon();
                }
            }
        }

        public void ClickUpFlagBalloon()
        {
            // Pivot height that puts TopPos at the limit; the duration is this height over the
            // speed, not the distance left, so a height of 6.5 always takes 3.25 seconds.
            float topOffetY = _topLimitPos.y - _disTopY;
            if (topOffetY <= 0.01f) return;
            float time = topOffetY / _flapSpeed;
            // Colliders stay off while floating and are turned back on in the tween's OnComplete.
            SetColliderEnable(false);
            if (SpriteTf)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider", (SpriteTf.name, false));
            }
            //气球图片无法放下 气球直接掉落
            if (SpriteTf == null)
            {
                // Only a free balloon flaps on the way up; one carrying a sprite keeps its current
                // animation.
                SetTriggerAnim(HlHouseProxy.BalloonAnimType.Flap);
            }
            transform.DOKill();
            transform.DOScale(_oriScale, time).SetLink(gameObject);
            // In the guide the balloon returns to the position captured at the press instead of
            // rising in place.
            if (_isInDragGuide)
            {
                transform.DOMove(_oriPos, time).SetLink(gameObject).OnComplete(() => 
                {
                    if (SpriteTf == null)
                    {
                        SetTriggerAnim(HlHouseProxy.BalloonAnimType.Idle);
                        if (_isInDragGuide)
                        {
                            _isInDraggingGuideState = false;
                        }
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider", (SpriteTf.name, true));
                        SetParentConstraint(transform, _grapPosTf);
                    }
                    SetColliderEnable(true);
                });  
                targetMoveX = transform.localPosition.x;    
            }
            else
            {
                // A balloon released beyond an edge is pulled back to that edge; inside the edges
                // x is kept.
                if (transform.localPosition.x <= _leftEdge)
                {
                    transform.DOLocalMoveX(_leftEdge, time).SetLink(gameObject);    
                }
                else if (transform.localPosition.x >= _rightEdge)
                {
                    transform.DOLocalMoveX(_rightEdge, time).SetLink(gameObject);
                }
                transform.DOMoveY(topOffetY, time).SetLink(gameObject);
                // The y and z tweens share one duration, so the completion attached to z runs when
                // the balloon has settled.
                transform.DOMoveZ(_topLimitPos.z, time).SetLink(gameObject).OnComplete(() =>
                {
                    if (SpriteTf == null)
                    {
                        SetTriggerAnim(HlHouseProxy.BalloonAnimType.Idle);
                        if (_isInDragGuide)
                        {
                            _isInDraggingGuideState = false;
                        }
                    }
                    else
                    {
                        // A carrying balloon gets the sprite's collider back and starts following
                        // the grab point again.
                        AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider", (SpriteTf.name, true));
                        SetParentConstraint(transform, _grapPosTf);   
                    }
                    SetColliderEnable(true);
                });
                targetMoveX = transform.localPosition.x;
            }
            // Tells the machine commands where this balloon type now sits on the local x axis.
            AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_balloons_move" , ( _type , transform.localPosition.x , false));
        }
        
        protected override void SetDragState()
        {
            StartInput();
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // The balloon scales up by _dragScale over 0.125 seconds; ClickUpFlagBalloon tweens it
            // back to _oriScale.
            _dragTrans.DOScale( _oriScale * _dragScale , 0.125f).SetLink(_dragTrans.gameObject);
            // The edge callback is keyed by the input name and removed under the same key in
            // RemoveDragState.
            _houseProxy.SetSceneObjDragEdgeCallback(_inputControl.InputName, InEdgeCallback);
            // Layer 4 while dragging, layer 12 at rest; RemoveDragState restores 12.
            ChangBalloonLayer(4);
        }
        
        protected override void RemoveDragState(bool isSuccess)
        {
            EndInput();
            _dragTrans.DOKill();
            _houseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
            ChangBalloonLayer(12);
        }
        
        /// <summary>
        /// Changes the layer of the dragged hierarchy and asks the carried sprite by notification
        /// to take the same layer.
        /// </summary>
        public void ChangBalloonLayer(int layer)
        {
            if(_dragTrans != null)
            {
                ChineseCharacterUtility.ChangeLayer(_dragTrans, layer);
            }
            if (SpriteTf)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_change_sprite_layer", (SpriteTf.name, layer));
            }
        }
        
        //气球爆炸
        public async void BalloonBroken(bool isSetLeaveSprite = true, bool isShowEf = true)
        {
            Log.Info("==========" + transform.name + "气球爆炸===========", Color.magenta);
            SetColliderEnable(false);
            transform.DOKill();
            float scaleX = _popEffect.transform.lossyScale.x;
            // Sets the effect's local scale to the inverse of its world x scale: with a local
            // scale of 1 and a world scale of 0.5 it becomes 2, so the effect shows at world scale
            // 1.
            _popEffect.transform.localScale = new Vector3(1 / scaleX, 1 / scaleX, 1 / scaleX);
            if (isShowEf)
            {
                App.Main.EffectManager.ShowHolders("气球爆炸特效",_popEffect);
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01083.ogg");
            }
            // Moves up to the grandparent so the popped object no longer follows its current
            // parent.
            transform.SetParent(transform.parent.parent);
            _balloonTf.gameObject.SetActive(false);
            AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_broken_balloon", this);
            await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
            if (IsDisposed) return;
            if (isSetLeaveSprite)
            {
                SetLeaveSprite(true);
            }
            UnityEngine.Object.Destroy(gameObject, 3);
        }
        
        /// <summary>
        /// Returns the grab point under the balloon and sets it idle; with isJumpDown the sprite is
        /// told to leave and its constraint is deactivated; SpriteTf is cleared in every case.
        /// </summary>
        public void SetLeaveSprite(bool isJumpDown)
        {
            if (SpriteTf != null)
            {
                SetGrapPosParent(transform);
                SetTriggerAnim(HlHouseProxy.BalloonAnimType.Idle);
                if (isJumpDown)
                {
                    AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_sprite_leave_balloon", SpriteTf.name);   
                    var leaveSpriteCons = SpriteTf.GetComponent<ParentConstraint>();
                    if (leaveSpriteCons)
                    {
                        leaveSpriteCons.constraintActive = false;
                    }
                }
                SpriteTf = null;
            }
        }
        
        /// <summary>
        /// Keeps only the rotation about y, then drops the constraints and takes the grab point
        /// back, while SpriteTf stays set.
        /// </summary>
        public void UnConstraintToSprite()
        {
            Vector3 v = transform.localEulerAngles;
            v.x = 0;
            v.z = 0;
            transform.localEulerAngles = v;
            SetGrapPosParent(transform);
        }

        /// <summary>
        /// Both the balloon's and the sprite's constraints are switched off before reparenting, so
        /// neither drives a transform while the hierarchy changes; a null parent leaves the grab
        /// point where it is.
        /// </summary>
        private void SetGrapPosParent(Transform parent)
        {
            if (_constraint == null)
            {
                _constraint = transform.GetComponent<ParentConstraint>();
            }
            _constraint.constraintActive = false;
            _constraint.enabled = false;
            if (SpriteTf)
            {
                var spriteConstraint = SpriteTf.GetComponent<ParentConstraint>();
                if (spriteConstraint != null)
                {
                    spriteConstraint.enabled = false;
                }
            }
            if (parent != null)
            {
                _grapPosTf.SetParent(parent);
            }
        }

        void SetColliderEnable(bool isEnable)
        {
            _collider.enabled = isEnable;
            _ropeCollider.enabled = isEnable;
        }

        /// <summary>
        /// The four animator bools are exclusive: all are cleared, then the one whose name equals
        /// the enum name is set.
        /// </summary>
        void SetTriggerAnim(HlHouseProxy.BalloonAnimType type)
        {
            ResetAnim();
            _anim.SetBool(type.ToString(), true);
        }

        void ResetAnim()
        {
            _anim.SetBool(HlHouseProxy.BalloonAnimType.Idle.ToString(), false);
            _anim.SetBool(HlHouseProxy.BalloonAnimType.SpriteIdle.ToString(), false);
            _anim.SetBool(HlHouseProxy.BalloonAnimType.Blow.ToString(), false);
            _anim.SetBool(HlHouseProxy.BalloonAnimType.Flap.ToString(), false);
        }

        /// <summary>
        /// The grab point is placed at the sprite's origin, the clip is loaded, and the balloon
        /// then follows the grab point; the sprite is moved up by deltaY over time, and colliders
        /// return 0.1 seconds after the rise.
        /// </summary>
        public async void BindBalloonToSprite(Transform spriteTf, string spriteId)
        {
            if (spriteTf != null)
            {
                transform.DOScale(_oriScale, 0.2f).SetLink(gameObject);
                SpriteTf = spriteTf;
                SetGrapPosParent(SpriteTf);
                _grapPosTf.localPosition = Vector3.zero;
                _grapPosTf.localEulerAngles = Vector3.zero;
                _grapPosTf.gameObject.SetActive(true);
                SetColliderEnable(false);
                if (SpriteTf)
                {
                    AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider", (SpriteTf.name, false));
                }
                await InitGrapIdle(spriteId).SuppressCancellationThrow();
                if (IsDisposed) return;
                // SpriteTf is checked again after each await because SetLeaveSprite or a pop may
                // release the sprite during the wait.
                if (SpriteTf == null) return;
                SetParentConstraint(transform, _grapPosTf);
                await UniTask.DelaySeconds(0.05f).SuppressCancellationThrow();
                if (IsDisposed) return;
                if (SpriteTf == null) return;
                // Rise needed for TopPos to reach the limit: with a limit of 8, sprite y 2, offset
                // 1.5 and grab y 0.5, deltaY is 8 − 3.5 − 0.5 = 4, which takes 2 seconds.
                float deltaY = _topLimitPos.y - (SpriteTf.position.y + _disTopY);
                deltaY -= _grapPosTf.localPosition.y;
                float time = Mathf.Abs(deltaY) / _flapSpeed;
                AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_put_balloon_to_sprite", (SpriteTf.name, deltaY, time));
                targetMoveX = transform.localPosition.x;
                AppCore.Facade.SendNotification("hlhouseballoonmachinecmds_balloons_move" , ( _type , transform.localPosition.x , false));
                await UniTask.DelaySeconds(time + 0.1f).SuppressCancellationThrow();
                if (IsDisposed) return;
                SetColliderEnable(true);
                if (SpriteTf)
                {
                    AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider", (SpriteTf.name, true));
                }
            }
        }

        //抓取初始帧
        public void PlayGrapIdle()
        {
            _grapAnim.Play("精灵_精灵之家_拉气球_dj" , 0 ,0);
            _grapAnim.speed = 1;
            SetTriggerAnim(HlHouseProxy.BalloonAnimType.SpriteIdle); 
        }

        public async UniTask InitGrapIdle(string spriteId)
        {
            //精灵在气球里的动画
            _grapAnim.enabled = true;
            string path = _houseProxy.GetSpriteInBalloonAnimClipPath(spriteId);
            // The clip is loaded with the widget's Token; if the widget is disposed or the sprite
            // released meanwhile, the controller stays unchanged.
            var clipRes = await AppCore.Res.LoadAsync<AnimationClip>(path, Token);
            if (IsDisposed) return;
            var clip = clipRes.Result;
            if (SpriteTf == null) return;
            // The override replaces the clip of the named state with the sprite's own clip.
            _overController["精灵_精灵之家_拉气球_dj"] = clip;
            _grapAnim.runtimeAnimatorController = _overController;
            _grapAnim.speed = 0;
        }

        /// <summary>
        /// Does the same setup as the first half of BindBalloonToSprite but without the rise, and
        /// leaves colliders off; SetBalloonParentConstrains turns them back on and ties the balloon
        /// to the grab point.
        /// </summary>
        public async UniTask BindSpriteToBalloon(Transform spriteTf, string spriteId)
        {
            SpriteTf = spriteTf;
            SetGrapPosParent(SpriteTf);
            _grapPosTf.localPosition = Vector3.zero;
            _grapPosTf.localEulerAngles = Vector3.zero;
            _grapPosTf.gameObject.SetActive(true);
            SetColliderEnable(false);
            if (SpriteTf)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider", (SpriteTf.name, false));
            }
            await InitGrapIdle(spriteId).SuppressCancellationThrow();
        }

        /// <summary>
        /// After 0.05 seconds, moves the sprite so the grab point ends below the balloon at rest
        /// height.
        /// </summary>
        public async UniTask CalculateSpriteMove()
        {
            await UniTask.DelaySeconds(0.05f).SuppressCancellationThrow();
            if (IsDisposed) return;
            Vector3 grapLocalPos = _grapPosTf.transform.localPosition;
            // The grab point's local x and z are negated: with the balloon at (5, _, 0), a pivot
            // height of 6.5 and a grab local (0.2, −1, 0.3), the sprite goes to (5.2, 7.5, 0.3).
            grapLocalPos = new Vector3(-grapLocalPos.x, grapLocalPos.y, -grapLocalPos.z);
            var moveTo = new Vector3(transform.position.x, _topLimitPos.y - _disTopY, transform.position.z) - grapLocalPos;
            SpriteTf.transform.DOKill();
            SpriteTf.transform.DOMove(moveTo, 0.125f).SetLink(SpriteTf.gameObject);
            await UniTask.DelaySeconds(0.125f).SuppressCancellationThrow();
        }


        public void SetBalloonParentConstrains()
        {
            SetColliderEnable(true);
            if(SpriteTf)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_set_sprite_collider" , (SpriteTf.name , true));
            }
            SetParentConstraint(transform,_grapPosTf);
        }
        
        private void SetParentConstraint(Transform target,Transform parentSource)
        {
            // If the source is already the target's child, as after SetGrapPosParent(transform),
            // nothing is done, so the balloon never follows its own child.
            if(parentSource.parent == target)
            {
                return;
            }
            if (SpriteTf != null)
            {
                // The sprite's own constraint is turned off, so sprite and balloon never follow
                // each other at the same time.
                var spriteConstraint = SpriteTf.GetComponent<ParentConstraint>();
                if (spriteConstraint)
                {
                    spriteConstraint.enabled = false;
                }
            }
            ParentConstraint pc = target.GetComponent<ParentConstraint>();
            pc.constraintActive = false;
            for (int i = pc.sourceCount - 1; i >= 0; --i)
            {
                pc.RemoveSource(i);
            }
            pc.enabled = true;
            // The target snaps onto the source with a zero translation offset, so it rides exactly
            // on the grab point.
            target.position = parentSource.position;
            pc.AddSource(new ConstraintSource
            {
                sourceTransform = parentSource,
                weight = 1   
            });
            Vector3 offsetPosition = Vector3.zero;
            pc.SetTranslationOffset(0, offsetPosition);
            // The rotation offset is the target's current orientation in the source's space, so
            // the balloon keeps its present rotation once the constraint is active.
            Vector3 look = parentSource.InverseTransformDirection(target.forward);
            Vector3 up = parentSource.InverseTransformDirection(target.up);
            var localRotateOffset = Quaternion.LookRotation(look, up).eulerAngles;
            pc.SetRotationOffset(0, localRotateOffset);
            pc.constraintActive = true;
        }

        /// <summary>
        /// Reverse link: the sprite follows the balloon, while the balloon's own constraint is
        /// turned off and its rotation is zeroed.
        /// </summary>
        public void SetSpriteParentConstraint()
        {
            transform.localEulerAngles = Vector3.zero;
            _constraint.constraintActive = false;
            _constraint.enabled = false;
            if (SpriteTf == null) return;
            var pc = SpriteTf.GetOrAddComponent<ParentConstraint>();
            pc.constraintActive = false;
            for (int i = pc.sourceCount - 1; i >= 0; --i)
            {
                pc.RemoveSource(i);
            }
            pc.AddSource(new ConstraintSource
            {
                sourceTransform = transform,
                weight = 1   
            });
            // The at-rest values are the sprite's current local pose, used by the constraint when
            // its weight drops.
            pc.translationAtRest = SpriteTf.localPosition;
            pc.rotationAtRest = SpriteTf.localEulerAngles;
            Vector3 offsetPosition = SpriteTf.position - transform.position;
            // Offset is sprite minus balloon with x and z negated, matching the mirrored offset
            // used in CalculateSpriteMove.
            offsetPosition = new Vector3(-offsetPosition.x, offsetPosition.y, -offsetPosition.z);
            pc.SetTranslationOffset(0, offsetPosition);
            pc.constraintActive = true;
            pc.enabled = true;
        }

        protected override void OnDispose()
        {
            // Tweens on this transform are stopped before base disposal.
            transform.DOKill();
            base.OnDispose();
        }

        private bool _isInDraggingGuideState;
        
        public bool IsInDraggingGuideState => _isInDraggingGuideState;
        private Action _guideEndCallback;

        /// <summary>
        /// Clears the captured position so the next press records a new one; during the guide a tap
        /// never pops the balloon and a release goes back to that position.
        /// </summary>
        public void SetDragGuideState(Action guideEndCallback)
        {
            _oriPos = Vector3.zero;
            _isInDragGuide = true;
            _guideEndCallback = guideEndCallback;
        }

        public void ExitDragGuideState()
        {
            // Does nothing unless the guide is active; the end callback runs once and is then
            // dropped.
            if (!_isInDragGuide) return;
            _isInDragGuide = false;
            _isInDraggingGuideState = false;
            _guideEndCallback?.Invoke();
            _guideEndCallback = null;
        }
    }
}
