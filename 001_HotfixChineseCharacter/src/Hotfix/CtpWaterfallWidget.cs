/*
 * Drives a waterfall contraption whose animation and inner effect follow which side of the widget
 * the car is on. When the car enters the contraption trigger, TriggerEnterPerform registers
 * _updateWaterfall with the car-move updates, so UpdateWaterfall runs as the car moves and
 * switches state when the car's local z crosses zero. A separate sound collider plays a looping
 * clip while the car is inside it. On exit it clears the clip and _carTrans, so the next
 * UpdateWaterfall unregisters itself. _isFalling is the shared state: true while the waterfall is
 * showing, false once it has faded, and OnEnable restores the faded look after reactivation.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;
using App.Main;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class CtpWaterfallWidget : ContraptionWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/ctpwaterfall.prefab";

        public UnityEngine.GameObject waterfall = null;
        public UnityEngine.GameObject innerWaterFallEffect = null;

        protected override void InitFinder()
        {
            base.InitFinder();

            this.waterfall = BaseView.FindObject("Waterfall", this.transform);
            this.innerWaterFallEffect = BaseView.FindObject("水帘洞内瀑布特效", this.transform);
            
            // The sound collider widget wraps the same transform that holds the AudioSource, so
            // entering that collider and playing the sound use one object.
            _audioSource = BaseView.FindObject("SoundArea", this.transform).GetComponent<AudioSource>();
            _soundArea = AddWidget<ColliderWidget>(_audioSource.transform);
        }
        #endregion
        
        /// <summary>
        /// Kept as one instance because the add and remove notifications must pass the same event
        /// for the removal to match.
        /// </summary>
        private SimpleEvent _updateWaterfall;
        private Transform _carTrans;
        private bool _isFalling;
        private Animator _waterFallAnim;
        /// <summary>
        /// Pending timeout that hides the inner effect; it is removed before a new one is scheduled
        /// or before a fade, so at most one such timer from this widget is pending.
        /// </summary>
        private ITimeHandler _hideDelay;
        private ColliderWidget _soundArea;
        private AudioClip _soundClip;
        private AudioSource _audioSource;
        private Vector3 _carLocalPos;

        protected CtpWaterfallWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            // Starts in the shown state, so the first update with the car at local z <= 0 triggers
            // Fade.
            _isFalling = true;
            _updateWaterfall = new SimpleEvent();
            _updateWaterfall.AddListener(UpdateWaterfall);

            // The first child of waterfall carries an EffectHolder whose Address is loaded under
            // that child; the Animator driven later comes from the loaded instance.
            Transform newWaterfallTrans = waterfall.transform.GetChild(0);
            Transform waterfallAdd = EffectManager.Load(newWaterfallTrans.GetComponent<EffectHolder>().Address, 
                newWaterfallTrans);
            _waterFallAnim = waterfallAdd.GetComponent<Animator>();
            
            _soundArea.SetTriggerEventCallBack(EnterSoundArea, ExitSoundArea);

            // OnDisable stops the sound; OnEnable re-applies the faded pose, since an Animator
            // does not keep its state across deactivation by default.
            gameObject.HandleOnDisableEvent(OnDisable);
            gameObject.HandleOnEnableEvent(OnEnable);
        }
        
        private void OnEnable()
        {
            if (!_isFalling)
            {
                // Toggling off and on restarts the inner effect.
                innerWaterFallEffect.SetActive(false);
                innerWaterFallEffect.SetActive(true);
                // Normalized time 1 jumps to the end of the WaterFall state instead of replaying
                // it.
                _waterFallAnim.Play("WaterFall", 0,1);
            }
        }

        private void OnDisable()
        {
            _audioSource.Stop();
        }
        
        private void EnterSoundArea(object obj, ColliderWidget coll)
        {
            // Only the collider named Car counts; other objects entering the sound area are
            // ignored.
            if ((obj as Collider).transform.name.Equals("Car"))
            {
                // One immediate update matches the waterfall to the car's side on entry; if
                // _carTrans is not set yet, this only removes the update registration.
                UpdateWaterfall();
                if (null == _soundClip)
                {
                    // Loaded once and cached for later entries.
                    _soundClip = Audio.Sound.Loader.Load("vehicleworld/audio/sound/map/sfxs6902002.ogg", XPI.Sys.Info.Language);
                }
                if (null == _audioSource.clip)
                {
                    _audioSource.clip = _soundClip;
                }
                // Playback is skipped while the object is inactive in the hierarchy.
                if (gameObject.activeInHierarchy)
                {
                    _audioSource.loop = true;
                    _audioSource.Play();
                }
                
            }
        }
        
        private void ExitSoundArea(object obj, ColliderWidget coll)
        {
            if ((obj as Collider).transform.name.Equals("Car"))
            {
                UpdateWaterfall();
                // Clearing the clip lets the null check on the next entry reassign the cached
                // clip; clearing _carTrans makes any later update unregister itself.
                _audioSource.clip = null;
                _carTrans = null;
            }
        }


        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            _carTrans = enterTrans;

            // Removing before adding leaves a single registration when the car re-enters.
            Facade.SendNotification(MoveCarCmds.REMOVE_UPDATE_WITH_CAR_MOVE, _updateWaterfall);
            Facade.SendNotification(MoveCarCmds.ADD_UPDATE_WITH_CAR_MOVE, _updateWaterfall);
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            Facade.SendNotification(MoveCarCmds.REMOVE_UPDATE_WITH_CAR_MOVE, _updateWaterfall);
        }

        private void UpdateWaterfall()
        {
            // With no car tracked, the update removes itself and does nothing.
            if (null == _carTrans)
            {
                Facade.SendNotification(MoveCarCmds.REMOVE_UPDATE_WITH_CAR_MOVE, _updateWaterfall);
                return; 
            }
            // Car position in this widget's local space. For example, local z -2 fades the
            // waterfall and local z 3 shows it.
            _carLocalPos = transform.InverseTransformPoint(_carTrans.position);
            if (_carLocalPos.z <= 0)
            {
                // State changes only when the car crosses sides, so repeated updates on the same
                // side do nothing.
                if (true == _isFalling)
                {
                    // Cancels a hide left over from an earlier crossing so it cannot switch off
                    // the effect that is re-enabled just below.
                    if (null != _hideDelay)
                    {
                        SGlobal.CurrentScene.GetArea("MapArea").Time.Remove(_hideDelay);
                        _hideDelay = null;
                    }
                    innerWaterFallEffect.SetActive(false);
                    innerWaterFallEffect.SetActive(true);
                    _waterFallAnim.SetTrigger("Fade");
                    _isFalling = false;
                }
            }
            else
            {
                if (!_isFalling)
                {
                    SArea mapArea = SGlobal.CurrentScene.GetArea("MapArea");
                    if (null != _hideDelay)
                    {
                        mapArea.Time.Remove(_hideDelay);
                        _hideDelay = null;
                    }

                    // Hides the inner effect 0.5 s after Show; the handle is kept so crossing back
                    // within that time cancels the hide.
                    _hideDelay = mapArea.Time.AddTimeout(mapArea, () =>
                    {
                        innerWaterFallEffect.SetActive(false);
                    }, 0.5f);
                    
                    _waterFallAnim.SetTrigger("Show");
                    _isFalling = true;
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnDisableEvent(OnDisable);
            // Kills any DOTween tweens that target this transform.
            transform.DOKill();
        }
        
    
    }
}
