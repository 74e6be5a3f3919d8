/*
 * Drag tool for the eyedrop bottle, built on DragToolBaseWidget. While it is held, or while
 * AutoCheck drives OnDrag on TV, entering the base hit area starts PlayEyedrops. That loop
 * squeezes, plays the drop effect and reports the tool's local position through the start-drop
 * callback, and leaving the area or releasing stops it. Particle collisions on the drop effect
 * return through OnDropInEye to the owner. Coroutines and delayed calls run on _refObj, which is
 * created in Start and disposed with the tool.
 */
using System;
using System.Collections;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class EyedropsTool : DragToolBaseWidget
    {
        public ParticleCollisionControl collisionParticle;
        public bool isHitDropArea;
        public bool isWork;
        public Animator EyedropsAnim { get; private set; }
        public GameObject DropEffect { get; private set; }
        public Transform DragTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintTrans { get; private set; }
        /// <summary>
        /// Rest rotation, restored on release and when auto drop stops.
        /// </summary>
        public Vector3 oriRot = Vector3.zero;

        /// <summary>
        /// Tilted local rotation used while squeezing, applied on touch-down and by AutoDrop.
        /// </summary>
        public Vector3 dragRot = new Vector3(-5.627f, -11f, 130);
        private Action _downCallback;
        private Action<Vector3> _dragCallback;
        private Action _upCallback;
        private Action _backRotCallback;
        private Action<Vector3> _startDropCallback;
        private Action<GameObject> _dropInEyeCallback;
        /// <summary>
        /// Loop condition for PlayEyedrops. Clearing it lets the current squeeze finish its cycle,
        /// while StopPlay cuts it off at once.
        /// </summary>
        private bool _isContineToPlay;
        /// <summary>
        /// True during a squeeze cycle, and stops OnDrag from starting a second loop.
        /// </summary>
        private bool _isPlaying;
        private ISObject _refObj;
        private ITimeHandler _delayHandler;
        private ILRSCoroutine.CoroutineID _curCor;
        private ILRSCoroutine.CoroutineID _effectCor;
        private bool _isAutoDrop = false;
        /// <summary>
        /// Set 0.23 s after the drop effect starts. Before then, StopPlay also stops the drop
        /// sound.
        /// </summary>
        private bool _isEffectOut;


        #region InitAndReady

        protected override void Initialize()
        {
            // Assigned before base.Initialize so they are already set when it runs.
            dragTrans = transform;
            
            DragTrans = transform;
            hintTrans = transform.GetChild(0);
            
            base.Initialize();
            gameObject.HandleStartEvent(Start);
            gameObject.HandleOnEnableEvent(OnEnable);
        }

        void Start()
        {
            // Uses RayPoint found in InitFinder.
            rayPoint = RayPoint;
            hintInterval = 3;
            inOutDistance = 4;
            inOutDuration = 0.5f;
            downScaleChangeFactor = 1.12f;
            elasticFactor = 0.31f;
            

            // _refObj owns this tool's coroutines and delayed calls, so it must exist before
            // StartPlay, AutoDrop or a release.
            if (_refObj == null)
            {
                _refObj = new SObjectInternal();
            }
        }

        void OnEnable()
        {
        }

        #endregion

        #region Other

        /// <summary>
        /// Stores the owner's handlers and arms the tool with the hint on, 30-unit screen limits
        /// and the effect preloaded. collisionParticle is created only if DropEffect has a child.
        /// </summary>
        public void SetCallbacks(Action downCallback, Action<Vector3> dragCallback, Action upCallback, Action<Vector3> startDropCallback, Action<GameObject> dropInEyeCallback,Action backRotCallback)
        {
            _downCallback = downCallback;
            _dragCallback = dragCallback;
            _upCallback = upCallback;
            _backRotCallback = backRotCallback;
            _startDropCallback = startDropCallback;
            _dropInEyeCallback = dropInEyeCallback;
            isAutoHint = true;
            SetPositionLimit(30, 30, 30, 30, ScreenAdapterType.Screen);
            EffectManager.PreloadHolders("眼药水特效", DropEffect);
            if (DropEffect.transform.childCount != 0)
            {
                collisionParticle = AddWidget<ParticleCollisionControl>(DropEffect.transform.GetChild(0).GetChild(0));
                collisionParticle.SetCallback(OnDropInEye);    
            }
            
        }

        public void SetWorkState(bool isWork)
        {
            this.isWork = isWork;
        }
        
        
        
        
        protected override void OnDown(DragEvent3D eventData)
        {
            base.OnDown(eventData);
            DragTrans.localEulerAngles = dragRot;
            _downCallback?.Invoke();
            
        }

        /// <summary>
        /// CheckHit refreshes _hitColl. Entering the area starts the loop once, guarded by
        /// isHitDropArea and _isPlaying. Leaving only clears the loop flag, so the squeeze in
        /// progress completes.
        /// </summary>
        protected override void OnDrag(DragEvent3D eventData)
        {
            CheckHit();
            _dragCallback?.Invoke(DragTrans.position);
            
            if (_hitColl)
            {
                if (!isHitDropArea && !_isPlaying)
                {
                    StartPlay();
                    isHitDropArea = true;
                }
            }
            else
            {
                if (isHitDropArea)
                {
                    if (!_isAutoDrop)
                    {
                        _isContineToPlay = false;
                    }
                    isHitDropArea = false;
                }
            }
        }

        /// <summary>
        /// Stops squeezing at once. While isWork is false, the base release, the up callback and
        /// the move back are all skipped.
        /// </summary>
        protected override void OnUp(DragEvent3D eventData)
        {
            isHitDropArea = false;

            if (!_isAutoDrop)
            {
                _isContineToPlay = false;
            }
            
            
            
            if (!_isAutoDrop)
            {
                StopPlay();
            }

            if (isWork)
            {
                base.OnUp(eventData);
                _upCallback?.Invoke();
                
                if (!_isAutoDrop)
                {
                    MoveBack();
                    
                    DragTrans.localEulerAngles = oriRot;
                    // After 0.4 s the tool becomes interactable again and the owner's
                    // back-rotation handler runs, but only if the tool is still in work state by
                    // then.
                    _delayHandler = ChineseCharacterUtility.Invoke(_refObj, ()=> {if (isWork){
                        SetInteractable(true);
                        _backRotCallback();    //隔一段时间恢复拖动
                        }}, 0.4f);    
                }
                
            }
        }
        
        public void StartPlay()
        {
            _isContineToPlay = true;

            _effectCor = ChineseCharacterUtility.StartCor(_refObj, PlayEyedrops());
        }

        /// <summary>
        /// Each cycle lasts 1.0 s: the squeeze trigger, then 0.3 s, then the effect, sound and
        /// start-drop report, then 0.23 s, then 0.47 s for the remaining drops.
        /// </summary>
        IEnumerator PlayEyedrops()
        {
            while (_isContineToPlay)
            {
                _isPlaying = true;
                EyedropsAnim.SetTrigger("Squeeze");

                yield return Coro.Wait(0.3f);
                _isEffectOut = false;
                EffectManager.PlayHolders("眼药水特效", DropEffect);
                Audio.Sound.Play($"{AB}/audio/sound/sfxcgxzmu04001.ogg");
                _startDropCallback?.Invoke(DragTrans.localPosition);
                yield return Coro.Wait(0.23f);
                _isEffectOut = true;
                //剩余滴的延时
                yield return Coro.Wait(0.47f);
                _isPlaying = false;

            }
        }

        /// <summary>
        /// For example, stopping 0.1 s after the effect starts finds _isEffectOut false and stops
        /// the drop sound, while stopping at 0.5 s lets the sound play out.
        /// </summary>
        public void StopPlay()
        {
            if (_effectCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_effectCor);
                
            }

            _isContineToPlay = false;
            EffectManager.StopHolders("眼药水特效", DropEffect);
            if (_isEffectOut == false)
            {
                (Audio.Sound.GetInfo($"{AB}/audio/sound/sfxcgxzmu04001.ogg"))?.Stop();
            }

            _isPlaying = false;

        }


        /// <summary>
        /// Reached from the owner's start-drop handler. true stops the collision particle's
        /// sub-emitters, and false starts them.
        /// </summary>
        public void SetDropWork(bool isWork)
        {
            if (isWork)
            {
                collisionParticle.StopSubEmitters();
            }
            else
            {
                 collisionParticle.StartSubEmitters();
            }
        }

        /// <summary>
        /// TV path. It snaps the rotation back, tweens to dragRot in 0.1 s, then starts AutoCheck.
        /// AutoCheck calls OnDrag repeatedly, so the same hit test starts and stops squeezing with
        /// no touch.
        /// </summary>
        public void AutoDrop()
        {
            StopHint();
            StopAutoDrop(true);
            DragTrans.DOLocalRotate(dragRot, 0.1f).SetLink(DragTrans.gameObject); //拧旋转
            
            _curCor = ChineseCharacterUtility.StartCor(_refObj, AutoCheck());
        }

        /// <summary>
        /// isSnap true sets oriRot instantly, and false eases back over 0.1 s.
        /// </summary>
        public void StopAutoDrop(bool isSnap)
        {
            ChineseCharacterUtility.RemoveCor(_curCor);
            
            isHitDropArea = false;

            if (!_isAutoDrop)
            {
                _isContineToPlay = false;
            }
            
            if (!_isAutoDrop)
            {
                StopPlay();
            }
            
            // Cancels any running tween on the transform, such as the tilt from AutoDrop, so it
            // cannot fight the rotation set below.
            DragTrans.DOKill();
            if (isSnap)
            {
                DragTrans.localEulerAngles = oriRot;
            }
            else
            {
                DragTrans.DOLocalRotate(oriRot, 0.1f).SetLink(DragTrans.gameObject);
            }

        }

        /// <summary>
        /// Runs until StopAutoDrop or OnDispose removes it, reusing the base _dragCtrl as the event
        /// data.
        /// </summary>
        IEnumerator AutoCheck()
        {
            while (true)
            {
                OnDrag(_dragCtrl);
                yield return Coro.Wait(Time.deltaTime);
            }
        }
        
        /// <summary>
        /// Called by the collision particle with the object its drops hit.
        /// </summary>
        private void OnDropInEye(GameObject obj)
        {
            _dropInEyeCallback?.Invoke(obj);
            Audio.Sound.Play($"{AB}/audio/sound/sfxcgxzmu04002.ogg");
        }
        
        
        protected override void OnDispose()
        {
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
            // Disposing _refObj also covers the squeeze loop and the delayed re-enable started on
            // it.
            _refObj?.Dispose();
            base.OnDispose();
        }
        
        
        #endregion
        
        protected EyedropsTool(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HintTrans = transform.GetChild(0);
            EyedropsAnim = HintTrans.GetChild(0).GetComponent<Animator>();
            DropEffect = BaseView.FindObject("中心/汉字新字教学@眼药水_汉字-目_挤压/yanyaoshui01/yanyaoshui02/yanyaoshui04/口/眼药水特效", transform);
            DragTrans = transform;
            // Ray origin deep under the animator's object, relying on this exact child layout.
            RayPoint = EyedropsAnim.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0);
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
