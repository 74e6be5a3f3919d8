/*
 * Drives the dog that carries the basket in a catch-the-stars step. Init creates the BasketCtrl,
 * stores the caller's callbacks and puts a drag widget on the main camera; on TV, remote
 * LEFT/RIGHT presses tween the dog along x instead. A press allows movement only when the dog is
 * IDLE. Movement sets left/right bools on the dog's animator and the basket's animator together.
 * While guidance is on, reaching targetX snaps the dog there and switches input off until
 * SetEventEnable. Stars call back to the caller, and bombs stun the dog for one clip.
 * StartSupplication walks the dog back to x = 0, and ShaftShifting spins it away behind effects.
 */
using System;
using System.Collections;
using DG.Tweening;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public class DogCtrl : BaseWidgetWithSObject
    {
        public enum DogState
        {
            IDLE,
            TALK,
            MOVE,
            VERTIGO
        }
        
        /// <summary>
        /// Set when the walk-back starts; after that OnPointerDown no longer allows movement or
        /// records the offset.
        /// </summary>
        private bool _isFinish;
        public Del_AddStarAccount del_AddStarAccount;
        public BasketCtrl basketController;
        public BoxCollider BoxCollider { get; private set; }
        /// <summary>
        /// X position that ends guidance; assigned from outside this class.
        /// </summary>
        public float targetX;
        public GameObject BombEffect { get; private set; }
        public GameObject StarEffect { get; private set; }
        public Transform PrefabTransform { get; private set; }
        public Animator Anim { get; private set; }
        public Animator PropAnim { get; private set; }
        public GameObject VertigoEffect { get; private set; }
        public Transform ChangeModelEffect { get; private set; }
        public Transform HappyEffect { get; private set; }
        private Vector3 _offset;
        private float _lastPosX;
        
        /// <summary>
        /// Set by StartSupplication so OnPointerUp stops resetting the dog to idle.
        /// </summary>
        private bool _isInteractionOver;
        /// <summary>
        /// True from the first drag event until pointer up or the guidance snap;
        /// WaitForBeginSupplication waits for it to clear.
        /// </summary>
        private bool _isDrag;
        /// <summary>
        /// Granted on a press only from IDLE. Cleared by talk, bomb, the guidance snap and the
        /// walk-back.
        /// </summary>
        private bool _isCouldMove;
        private bool _isShowStarEffect = true;
        /// <summary>
        /// Travel limits for remote tweens; dragging uses the narrower of these and the screen
        /// edges.
        /// </summary>
        private float _minX = -3.3f;
        private float _maxX = 3.3f;
        /// <summary>
        /// True until the first caught star; only while true does CheckGuidancePart snap to
        /// targetX.
        /// </summary>
        private bool _isGuidance = true;
        private System.Action _finishPlayCallback;
        private System.Action _guidanceFinishCallBack;
        private System.Action _downCallBack;
        private System.Action _upCallBack;
        private System.Action _moveGuidanceStar;
        private System.Action _addStarCount;
        private DragEvent3D _event3D;
        private bool _isTv;
        /// <summary>
        /// Written only by the Play* methods; movement and the return to idle both check it.
        /// </summary>
        public DogState _DogState;
        private Camera _mainCam;
        /// <summary>
        /// Set on each press and cleared by the guidance snap, so later drag events are ignored
        /// until the next press.
        /// </summary>
        private bool _canDrag;
        public Transform basketTrans;
        
        /// <summary>
        /// The flag is set before the coroutine starts, so a release arriving meanwhile no longer
        /// forces idle.
        /// </summary>
        public void StartSupplication()
        {
            _isInteractionOver = true;
            ChineseCharacterUtility.StartCor(RefSObject, WaitForBeginSupplication());
        }

        /// <summary>
        /// On TV the remote is unbound and a release is simulated. The coroutine then waits frame
        /// by frame while a drag is still in progress before turning the drag widget off.
        /// </summary>
        private IEnumerator WaitForBeginSupplication()
        {
            _isFinish = true;
            if (_isTv)
            {
                UnBindTvButton();
                OnPointerUp(null);
            }
            _isCouldMove = false;
            while (_isDrag)
            {
                yield return Coro.WaitUnityTime(Time.deltaTime);
            }
            _event3D.enabled = false;
            // The duration grows with the distance from centre. At x = 3.3 the factor is 1, so the
            // walk takes 1.2 s; at x = -1.65 it takes 0.6 s. A dog right of centre walks left.
            float time = Mathf.Abs(transform.position.x) / 3.3f;
            if(transform.position.x > 0) PlayLeft(); else PlayRight();
            transform.DOMoveX(0.0f , 1.2f * time)
                .SetLink(gameObject).OnComplete(() =>
                {
                    PlayIdle();
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_normal_progress_without_icon");
                    _finishPlayCallback?.Invoke();
                }); 
        }

        /// <summary>
        /// The spin takes 1.2 s. At the end the dog is hidden and callBack is invoked directly, so
        /// it must not be null.
        /// </summary>
        public void ShaftShifting(System.Action callBack)
        {
            transform.DORotate(new Vector3(0,-180,0), 1.2f,RotateMode.FastBeyond360)
                .SetEase(Ease.InCubic).SetLink(gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty150.ogg");
                    
                    //变身时播烟雾和光效
                    App.Main.EffectManager.ShowHolders("通用变身效果01",ChangeModelEffect.gameObject);
                    App.Main.EffectManager.ShowHolders("通用开心特效01",HappyEffect.gameObject);
                    
                    //将烟雾提出来播放
                    var pos = ChangeModelEffect.localPosition;
                    var scale = ChangeModelEffect.localScale;
                    ChangeModelEffect.SetParent(transform.parent);
                    ChangeModelEffect.localPosition = pos;
                    ChangeModelEffect.localScale = scale;
                    HappyEffect.SetParent(transform.parent);
                    HappyEffect.localPosition = new Vector3(0,0.7f,0.82f);
                    HappyEffect.localScale = new Vector3(2.2f,2.2f,2.2f);

                    gameObject.SetActive(false);
                    callBack.Invoke();
                });
        }

        /// <summary>
        /// The basket is created first, so its star and bomb hooks exist before any input. The dog
        /// scales up to 2 after a 0.5 s delay. The drag widget starts with position updates off,
        /// and a press turns them on.
        /// </summary>
        public void Init(string character,int count, System.Action onFinishPlayCallBack, System.Action guidanceFinishCallBack, System.Action downCallBack, System.Action upCallBack, System.Action moveGuidanceStar, System.Action addStarCount)
        {
            basketController = AddWidget<BasketCtrl>(basketTrans);
            basketController.Init(character, count, GetStar);
            basketController.del_GetBomb += GetBomb;
            gameObject.SetActive(true);
            transform.DOScale(2, 0.4f)
                .SetDelay(0.5f)
                .SetEase(Ease.OutBack)
                .SetLink(gameObject);
            _finishPlayCallback = onFinishPlayCallBack;
            _guidanceFinishCallBack = guidanceFinishCallBack;
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
            _moveGuidanceStar = moveGuidanceStar;
            _addStarCount = addStarCount;
            _mainCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            _isTv = ChineseCharacterUtility.IsTV();
            _event3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_mainCam, OnPointerDown, OnDrag, OnPointerUp);
            _event3D.SetUpdatePositionState(false);
        }

        /// <summary>
        /// This runs on every drag event and every remote-tween update. For example, with targetX =
        /// 1.0 and the dog at 0.75, 0.25 &lt; 0.3, so it snaps to (1.0, 0.078, -1.024) in 0.1 s. It
        /// kills tweens, disables the collider and drag widget, and runs the release path before
        /// the guidance-star callback.
        /// </summary>
        private void CheckGuidancePart()
        {
            if (_isGuidance && Mathf.Abs(transform.position.x - targetX) < 0.3f)
            {
                _canDrag = false;
                transform.DOKill();
                transform.DOMove(new Vector3(targetX, 0.078f, -1.024f), 0.1f).SetLink(gameObject);
                _isCouldMove = false;
                _isDrag = false;
                PlayIdle();
                BoxCollider.enabled = false;
                _event3D.SetUpdatePositionState(false);
                _event3D.enabled = false;
                OnReleaseButton(null);
                _moveGuidanceStar?.Invoke();
            }
        }

        /// <summary>
        /// The pointer-down logic runs first, so a remote press moves the dog only when it was
        /// IDLE.
        /// </summary>
        private void OnPressButton(object button)
        {
            RemoteControlButton rcButton = (RemoteControlButton)button;
            OnPointerDown(null);
            if(_isCouldMove)
            {
                if (rcButton == RemoteControlButton.LEFT)
                {
                    PlayLeft();
                    // A full sweep of 6.6 units takes 3 s at constant speed. From x = 0 going
                    // left, the time is (0 + 3.3) / 6.6 * 3 = 1.5 s.
                    float time = (transform.position.x - _minX) / (_maxX - _minX) * 3;
                    transform.DOMoveX(_minX, time)
                        .SetEase(Ease.Linear)
                        .SetLink(gameObject)
                        .OnUpdate(CheckGuidancePart);
                }
                else if (rcButton == RemoteControlButton.RIGHT)
                {
                    PlayRight();
                    float time = (_maxX - transform.position.x) / (_maxX - _minX) * 3;
                    transform.DOMoveX(_maxX, time)
                        .SetEase(Ease.Linear)
                        .SetLink(gameObject)
                        .OnUpdate(CheckGuidancePart);
                }
            }
        }

        /// <summary>
        /// Stops any running move tween and reuses the pointer-up handling.
        /// </summary>
        private void OnReleaseButton(object button)
        {
            transform.DOKill();
            OnPointerUp(null);
        }

        public void SetEventEnable()
        {
            _event3D.enabled = true;
        }

        
        /// <summary>
        /// The first star ends guidance and fires its callback exactly once. The effect is hidden
        /// before being shown so it restarts when stars arrive close together.
        /// </summary>
        private void GetStar(Vector3 starTransPos)
        {
            //接到星星后显示吃到星星的特效，这里用的是播放串通用特效的方式
            if (_isGuidance)
            {
                _guidanceFinishCallBack?.Invoke();
                _isGuidance = false;
            }
            _addStarCount?.Invoke();
            App.Main.EffectManager.HideHolders("接到星星", gameObject);
            App.Main.EffectManager.ShowHolders("接到星星", gameObject);
        }

        /// <summary>
        /// Movement stops and any tween is killed. The explosion is restarted, while the dizzy
        /// effect stays until WaitingBombOverCoroutine hides it.
        /// </summary>
        private void GetBomb()
        {
            _isShowStarEffect = false;
            _isCouldMove = false;
            OnReleaseButton(null);
            App.Main.EffectManager.HideHolders("通用炸弹爆炸01", gameObject);
            App.Main.EffectManager.ShowHolders("通用炸弹爆炸01", gameObject);
            App.Main.EffectManager.ShowHolders("通用眩晕效果01", gameObject);
            PlayBomb();
            ChineseCharacterUtility.StartCor(RefSObject, WaitingBombOverCoroutine());
        }

        private IEnumerator WaitingBombOverCoroutine()
        {
            // Waits a frame so the bomb trigger is taken, then waits the length of the bomb clip on
            // layer 0.
            yield return Coro.WaitUnityTime(Time.deltaTime);
            var clips = Anim.IsInTransition(0) ? Anim.GetNextAnimatorClipInfo(0) : Anim.GetCurrentAnimatorClipInfo(0);
            yield return Coro.Wait(clips.Length > 0 ? clips[0].clip.length : 0f);
            // The state returns to IDLE here, so the next press can allow movement again.
            PlayIdle();
            App.Main.EffectManager.HideHolders("通用眩晕效果01", gameObject);
            _isShowStarEffect = true;
        }
        
        private Vector3 CameraWorldToScreen(Vector3 pos)
        {
            return _mainCam.WorldToScreenPoint(pos);
        }

        private Vector3 CameraScreenToWorld(Vector3 pos)
        {
            return _mainCam.ScreenToWorldPoint(pos);
        }

        /// <summary>
        /// The pointer is mapped into the world at the dog's own screen depth. The sign of offsetX,
        /// the pointer's x change since the last movable event, picks the walk animation. When
        /// movement is not allowed, the dog is pinned to that last pointer x, which is 0 before any
        /// movable drag.
        /// </summary>
        private void OnDrag(DragEvent3D dragEvent3D)
        {
            if (!_canDrag) return;
            _isDrag = true;
            if (_isCouldMove)
            {
                var mousePos = UnityEngine.Input.mousePosition;
                var zDepth = CameraWorldToScreen(transform.position).z;
                var worldPos = CameraScreenToWorld(new Vector3(mousePos.x, mousePos.y, zDepth));
                var offsetX = worldPos.x - _lastPosX;
                // The half collider width keeps the whole box in view. With the screen's left edge
                // at -4.0 and a box 1.0 wide, the limit is -3.5, so _minX at -3.3 still applies.
                var leftScreenPoint = CameraScreenToWorld(new Vector3(0 , 0 , zDepth)).x + PrefabTransform.GetComponent<BoxCollider>().bounds.size.x/2;
                var rightScreenPoint = CameraScreenToWorld(new Vector3(Screen.width, 0, zDepth)).x - PrefabTransform.GetComponent<BoxCollider>().bounds.size.x/2;
                var left = _minX < leftScreenPoint ? leftScreenPoint : _minX;
                var right = _maxX > rightScreenPoint ? rightScreenPoint : _maxX;
                var x = transform.position.x;
                // Y and z are fixed at the same values used by the guidance snap.
                x = Mathf.Clamp(x , left , right);
                if(offsetX > 0) PlayRight();else if(offsetX < 0) PlayLeft();
                transform.position = new Vector3(x, 0.078f, -1.024f);
                _lastPosX = worldPos.x;
            }
            else
            {
                transform.position = new Vector3(_lastPosX, 0.078f, -1.024f);
            }
            CheckGuidancePart();
        }

        /// <summary>
        /// _offset holds the gap between the dog and the pointer's world point at press time.
        /// </summary>
        private void OnPointerDown(DragEvent3D dragEvent3D)
        {
            _canDrag = true;
            _event3D.SetUpdatePositionState(true);
            _downCallBack?.Invoke();
            if (!_isFinish)
            {
                if(_DogState == DogState.IDLE)
                    _isCouldMove = true;
                
                var mousePos = UnityEngine.Input.mousePosition;
                var zDepth = CameraWorldToScreen(transform.position).z;
                var worldPos = CameraScreenToWorld(new Vector3(mousePos.x, mousePos.y, zDepth));

                _offset = PrefabTransform.position - worldPos;
            }
        }

        /// <summary>
        /// The dog returns to idle unless the interaction is over or it is stunned, so a release
        /// never cuts the bomb clip short.
        /// </summary>
        private void OnPointerUp(DragEvent3D dragEvent3D)
        {
            _upCallBack?.Invoke();
            _isDrag = false;
            if (!_isInteractionOver && _DogState != DogState.VERTIGO)
            {
                PlayIdle();
            }
        }

        /// <summary>
        /// Both animators get the same trigger, and clearing the bools stops the walk loops on
        /// each.
        /// </summary>
        public void PlayIdle()
        {
            Anim.SetTrigger("idle");
            PropAnim.SetTrigger("idle");
            _DogState = DogState.IDLE;
            Anim.SetBool("left",false);
            Anim.SetBool("right",false);
            PropAnim.SetBool("left",false);
            PropAnim.SetBool("right",false);
        }

        private void PlayRight()
        {
            _DogState = DogState.MOVE;
            Anim.SetBool("left",false);
            Anim.SetBool("right",true);
            PropAnim.SetBool("left",false);
            PropAnim.SetBool("right",true);
        }
        
        private void PlayLeft()
        {
            _DogState = DogState.MOVE;
            Anim.SetBool("left",true);
            Anim.SetBool("right",false);
            PropAnim.SetBool("left",true);
            PropAnim.SetBool("right",false);
        }
        
        /// <summary>
        /// VERTIGO blocks idle on release and movement on press until the bomb coroutine calls
        /// PlayIdle.
        /// </summary>
        private void PlayBomb()
        {
            _DogState = DogState.VERTIGO;
            Anim.SetTrigger("bomb");
            PropAnim.SetTrigger("bomb");
        }
        
        /// <summary>
        /// Movement is cleared, and a press cannot restore it until the state is IDLE again.
        /// </summary>
        public void PlayTalk()
        {
            _DogState = DogState.TALK;
            _isCouldMove = false;
            Anim.SetTrigger("talk");
            PropAnim.SetTrigger("talk");
        }
        
        /// <summary>
        /// On TV the remote handlers are removed here, as well as in the walk-back.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        
        /// <summary>
        /// Handlers are registered by event name and removed with the same delegates in
        /// UnBindTvButton.
        /// </summary>
        public void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseButton);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseButton);
        }

        protected DogCtrl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// PropAnim and basketTrans come from the same named child, so the basket widget and the
        /// prop animator share one node.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            BoxCollider = gameObject.GetComponent<BoxCollider>();
            PrefabTransform = transform;
            Anim = gameObject.GetComponent<Animator>();
            PropAnim = BaseView.FindObject("汉字新字教学@篮子_NOani_0", transform).GetComponent<Animator>();
            basketTrans = BaseView.FindObject("汉字新字教学@篮子_NOani_0", transform).transform;
            ChangeModelEffect = BaseView.FindObject("通用变身效果01", transform).transform;
            HappyEffect = BaseView.FindObject("通用开心特效01", transform).transform;
        }
    }
}
