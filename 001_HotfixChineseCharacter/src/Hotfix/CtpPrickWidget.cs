/*
 * Runs a spike trap that moves down and up forever on a DOTween sequence and pushes the car back
 * when the base trigger reports an entry. InitFinder finds the spike and the trigger box and
 * starts an async load of the two sound clips. It also registers enter and exit callbacks on the
 * spike collider and fetches the spike's AudioSource. The loop starts only after both clips have
 * loaded and only if the widget is still alive. While a collider named "Car" is inside the spike
 * collider, the loop may play its clips, and the AudioSource is registered with the 3D audio
 * command. OnDispose kills the loop.
 */
using System;
using UnityEngine;
using Cinemachine;
using DG.Tweening;

namespace Hotfix.VehicleWorld
{
    public class CtpPrickWidget : ContraptionWidget
    {
        private GameObject _prick;
        private BoxCollider _box;
        private XPI.Res.IRes<AudioClip> _upRes;
        private XPI.Res.IRes<AudioClip> _downRes;
        private AudioSource _audioSource;
        /// <summary>
        /// True only between a "Car" enter and exit on the spike collider. The loop plays its clips
        /// only while this is true.
        /// </summary>
        private bool _isOpenSound;
        /// <summary>
        /// The endless sequence built by MoveSelf. It is kept here so OnDispose can kill it.
        /// </summary>
        private Tween _movePrickT;
        public const string AB = "vehicleworld/prefab/contraptions/ctpprick.prefab";
        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            // Projects the offset from the trigger object to the entering transform onto this
            // widget's forward axis, so the push-back points along that axis only. For example, an
            // offset of (2,0,-3) with forward (0,0,1) gives (0,0,-3), which normalizes to
            // (0,0,-1).
            Vector3 calculateFowardVec = Vector3.Project(enterTrans.position - _triggerObj.transform.position, transform.forward);
            // A projection of almost zero length means the car sits right on the trigger's plane
            // and has no usable direction, so plain forward is used instead.
            if (calculateFowardVec.magnitude <= 0.01f)
            {
                calculateFowardVec = transform.forward;
            }
            else
            {
                calculateFowardVec = calculateFowardVec.normalized;
            }
            // Car movement is limited before the rebound. The listener lifts the limit when the
            // rebound command invokes the callback event.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            Babybus.Uno.SimpleEvent callbackEvet = new Babybus.Uno.SimpleEvent();
            callbackEvet.AddListener( () =>
            {
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
            });
            AppCore.Facade.SendNotification("movecarcmds_car_rebound", callbackEvet, calculateFowardVec);
        }

        private void MoveSelf()
        {
            // One cycle runs as follows. The box is disabled and the spike moves to local Y -1.23
            // over 0.3 s. After a 3 s wait the box is enabled and the spike rises to -0.7 over 0.3
            // s, then waits 2 s. The callbacks take no time, so SetLoops(-1) repeats a 5.6 s
            // cycle. SetLink ties the sequence to the spike object.
            var seq = DOTween.Sequence();
            seq.AppendCallback(() =>
            {
                // The sound needs an active and enabled AudioSource. The clip is swapped on every
                // phase, but it is played only when _isOpenSound is set.
                if (_audioSource.isActiveAndEnabled)
                {
                    _audioSource.clip = _downRes.Result;
                    if (_isOpenSound) _audioSource.Play();
                }
                _box.enabled = false;
            }).SetLink(_prick).Append(_prick.transform.DOLocalMoveY(-1.23f, 0.3f).SetEase(Ease.Linear)).AppendInterval(3).AppendCallback(() =>
            {
                if (_audioSource.isActiveAndEnabled)
                {
                    _audioSource.clip = _upRes.Result;
                    if (_isOpenSound) _audioSource.Play();
                }
                _box.enabled = true;
            })
            .Append(_prick.transform.DOLocalMoveY(-0.7f, 0.3f).SetEase(Ease.Linear)).AppendInterval(2).SetLoops(-1);
            _movePrickT = seq;
        }

        /// <summary>
        /// The two loads run one after the other. If either result is null, or the widget was
        /// disposed during the awaits, the loop never starts.
        /// </summary>
        private async void PreLoadAudioClip()
        {
            _upRes = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>("vehicleworld/audio/sound/map/sfxs6902035.ogg");
            _downRes = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>("vehicleworld/audio/sound/map/sfxs6902036.ogg");
            if (_upRes != null && _downRes != null && !IsDisposed)
            {
                MoveSelf();
            }
        }

        private void OnTriggerEnter(object obj, ColliderWidget colWidget)
        {
            // Only a collider named exactly "Car" counts. Anything else entering the spike
            // collider is ignored.
            if (((Collider)obj).name.Equals("Car"))
            {
                _isOpenSound = true;
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp", _audioSource);
            }
        }

        private void OnTriggerExit(object obj, ColliderWidget colWidget)
        {
            if (((Collider)obj).name.Equals("Car"))
            {
                _isOpenSound = false;
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp", _audioSource);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The null check is needed because the sequence exists only if both clips loaded.
            _movePrickT?.Kill();
        }

        protected CtpPrickWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _prick = BaseView.FindObject("尖刺", transform);
            // _box is taken from the trigger object, not from the spike. The loop enables it only
            // while the spike is up.
            _box = _triggerObj.GetComponent<BoxCollider>();
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
            PreLoadAudioClip();
            this.AddWidget<ColliderWidget>(_prick.transform).SetTriggerEventCallBack(OnTriggerEnter, OnTriggerExit);
            _audioSource = _prick.GetComponent<AudioSource>();
        }
    }
}
