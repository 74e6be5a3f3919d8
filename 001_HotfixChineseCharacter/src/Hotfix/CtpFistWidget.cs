/*
 * Runs a looping punch on the fist contraption and knocks the car back when it is hit. One paused
 * DOTween sequence, built once in InitPlay and started by StartPlay, shows and scales the trigger
 * collider, pulls it back, waits, then plays a sound and spins the top wheel. The sound area
 * callbacks set the clip on the shared AudioSource, flag whether the car is inside, and add or
 * remove that source through notifications. The loop reads that flag before it plays the sound.
 * TriggerEnterPerform limits car movement and asks for a rebound, and the rebound's callback lifts
 * the limit.
 */
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpFistWidget : ContraptionWidget
    {
        public const string AB = "vehicleworld/prefab/contraptions/ctpfist.prefab";
        private Animator _fistAnim;
        private Transform _topWheel;
        private Tween _playTween;
        /// <summary>
        /// Set while a rebound is running so further trigger entries are ignored; only the
        /// rebound's completion listener clears it.
        /// </summary>
        private bool _isCarRebounding;
        private Transform _triggerTrans;
        private ColliderWidget _soundArea;
        private AudioClip _soundClip = null;
        /// <summary>
        /// Written by the sound area callbacks and read by the looping sequence, which plays the
        /// clip only while this is true.
        /// </summary>
        private bool _isEnterSoundArea = false;
        private AudioSource _audioSource;

        protected override void Initialize()
        {
            base.Initialize();
            // _triggerTrans must be cached before InitPlay, because SetOut and SetBack scale it;
            // the trigger stays hidden until the first punch.
            _triggerTrans = _triggerObj.transform;
            _triggerObj.SetActive(false);
            _isCarRebounding = false;
            _soundArea.SetTriggerEventCallBack(EnterSoundArea, ExitSoundArea);
            // InitPlay builds the paused sequence and StartPlay plays it; calling StartPlay first
            // would hit a null _playTween.
            InitPlay();
            StartPlay();
        }

        private void EnterSoundArea(object obj, ColliderWidget coll)
        {
            if ((obj as Collider).transform.name.Equals("Car"))
            {
                // Loaded on the first car entry and reused afterwards.
                if (null == _soundClip) _soundClip = Audio.Sound.Loader.Load("vehicleworld/audio/sound/map/sfxs6902037.ogg", XPI.Sys.Info.Language, false);
                // ExitSoundArea clears the clip, so each new entry assigns it again.
                if (null == _audioSource.clip) _audioSource.clip = _soundClip;
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp", _audioSource);
                _isEnterSoundArea = true;
            }
        }

        private void ExitSoundArea(object obj, ColliderWidget coll)
        {
            if ((obj as Collider).transform.name.Equals("Car"))
            {
                _audioSource.clip = null;
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp", _audioSource);
                _isEnterSoundArea = false;
            }
        }

        private void InitPlay()
        {
            // Timeline of one loop: SetOut at 0s, SetBack at 0.5s, trigger hidden at 1.0s, sound
            // check at 3.0s, then a 720 degree Y spin of the top wheel lasting 1s, so each loop is
            // 4s and repeats forever. AutoKill is off so it survives between loops, and its target
            // is this transform so OnDispose's DOKill stops it.
            _playTween = DOTween.Sequence()
                .AppendCallback(SetOut)
                .AppendInterval(0.5f)
                .AppendCallback(SetBack)
                .AppendInterval(0.5f)
                .AppendCallback(() =>
            {
                _triggerObj.SetActive(false);
            }).AppendInterval(2f)
                .AppendCallback(() =>
            {
                // The sound plays only when the car is inside the area and the source component is
                // active and enabled.
                if(_isEnterSoundArea&&_audioSource.isActiveAndEnabled)
                {
                    _audioSource.Play();
                }
            })
                .Append(_topWheel.DOBlendableLocalRotateBy(Vector3.up * 360f * 2, 1, RotateMode.FastBeyond360))
                .SetLoops(-1)
                .SetAutoKill(false)
                .Pause()
                .SetTarget(transform);
        }

        private void SetOut()
        {
            _fistAnim.SetTrigger("Out");

            _triggerObj.SetActive(true);
            // The trigger widens over 0.2s. SetBack starts at 0.5s and shrinks it after a 0.3s
            // delay, so the shrink ends at about 1.0s, when the trigger is disabled.
            _triggerTrans.DOScaleX(1, 0.2f).SetEase(Ease.InSine);
        }

        private void SetBack()
        {
            _fistAnim.SetTrigger("Back");
            _triggerTrans.DOScaleX(0.01f, 0.2f).SetDelay(0.3f).SetEase(Ease.InSine);
        }


        public void StartPlay()
        {
            _playTween.Play();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills the tweens whose target is this transform, which includes _playTween.
            transform.DOKill();
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            if (_isCarRebounding)
            {
                return;
            }

            _isCarRebounding = true;
            base.TriggerEnterPerform(enterTrans);
            // Keeps only the part of the offset that lies along the fist's forward axis, so the
            // car is pushed straight forward or back. Example: offset (1,0,3) with forward (0,0,1)
            // projects to (0,0,3), which normalizes to (0,0,1). A near-zero projection falls back
            // to forward.
            var dir = Vector3.Project((enterTrans.position - transform.position), transform.forward);
            if (dir.magnitude <= 0.01f)
            {
                dir = transform.forward;
            }
            else
            {
                dir = dir.normalized;
            }
            var simpleEvent = new SimpleEvent();
            // Runs when the rebound ends: it lifts the movement limit set just below and re-arms
            // the guard.
            simpleEvent.AddListener(() =>
            {
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                _isCarRebounding = false;
            });
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("movecarcmds_car_rebound", simpleEvent, dir);
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902062.ogg");
        }


        protected CtpFistWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child 1 holds the fist Animator, and the AudioSource is taken from that same object.
            _fistAnim = transform.GetChild(1).GetComponent<Animator>();
            _topWheel = BaseView.FindObject("LuZhangQuanTou_1/LuZhangQuanTou_2/LuZhangQuanTou_6/dj_001", transform.GetChild(1)).transform;
            _audioSource = _fistAnim.GetComponent<AudioSource>();
            _soundArea = AddWidget<ColliderWidget>(BaseView.FindObject("SoundArea", transform).transform);
        }
    }
}
