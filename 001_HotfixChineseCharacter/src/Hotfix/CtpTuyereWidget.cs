/*
 * Runs a fan that spins without stop and blows the car along a path of child points when the car
 * enters while not falling. The blow blocks input and car movement, moves the car along a
 * CatmullRom path and spins it for 1.2s, then restores both. When isFlyHouse is set, the spin ends
 * at the CarTargetEular yaw, the fan's effect then stops and _isOnPlane is set until Fall runs. A
 * falling car entering stops the effect and sets _isFallInto; a later exit restores the effect
 * only while no spin tween exists. _rotateT is shared state: ChangeRotateSpeed replaces it and
 * PlayEffect(false) nulls it, and the exit handler reads it to tell whether the fan stopped. A
 * separate collider on the fan's parent plays and stops a preloaded sound when the car passes.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
    public class CtpTuyereWidget : ContraptionWidget
    {
        /// <summary>
        /// 是否为飞机所在的吹风机
        /// </summary>
        public bool isFlyHouse;

        private Transform _tuyerePart;

        /// <summary>
        /// Matches the 1.2s car spin, so the path and the rotation end together.
        /// </summary>
        private float _pathMoveTime = 1.2f;

        private List<Vector3> _pathList;
        private Tween _rotateT;
        private GameObject _windEffect;
        private IRes<AudioClip> _soundClipRes;
        private AudioSource _audioSource;

        /// <summary>
        /// World Euler angles of CarTargetEular, read once in InitFinder; only its y is used, to
        /// aim the car at the end of a flying-house blow.
        /// </summary>
        private Vector3 _carTarEular;
        
        /// <summary>
        /// Set when a flying-house blow finishes; Fall clears it.
        /// </summary>
        private bool _isOnPlane;
        /// <summary>
        /// Set while a falling car has entered this fan and cleared on exit; it stops Fall from
        /// restarting the effect.
        /// </summary>
        private bool _isFallInto;

        public const string AB = "vehicleworld/prefab/contraptions/ctptuyere.prefab";

        #region 按压事件

        private void MoveCarByWind(Transform carTrans)
        {
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");

            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902009.ogg");

            // Points are looked up by the names PathPoint0 through PathPoint(n-1), where n is the
            // child count of Paths, so their order follows the names and not the hierarchy; the
            // list is rebuilt on every blow.
            Transform pathT = BaseView.FindObject("Paths", transform).transform;
            int pathChildCount = pathT.childCount;
            _pathList = new List<Vector3>();
            for (int i = 0; i < pathChildCount; i++)
            {
                _pathList.Add(BaseView.FindObject($"PathPoint{i}", pathT).transform.position);
            }

            // Path resolution 10 with a linear ease gives constant speed along the curve.
            carTrans.DOPath(_pathList.ToArray(), _pathMoveTime, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.Linear);

            var se = DOTween.Sequence();
            if (isFlyHouse)
            {
                // The car turns two full turns plus the gap to the target yaw: from 30 with a
                // target of 90 it adds 720 + 60 = 780 and ends at 810, which is 90 modulo 360
                // while the car is level.
                var startRotY = carTrans.eulerAngles.y; //宝莎拉蒂y轴的偏移量
                se.Append(carTrans.DORotate(new Vector3(0, 360 * 2 + (_carTarEular.y - startRotY), 0), 1.2f,
                    RotateMode.LocalAxisAdd));
            }
            else
            {
                se.Append(carTrans.DORotate(new Vector3(0, 360, 0), 1.2f, RotateMode.LocalAxisAdd));
            }

            // Fires at 1.1s, 0.1s before the 1.2s spin ends.
            se.InsertCallback(1.1f, () =>
            {
                AppCore.Facade.SendNotification("movecarcmds_car_jump_on_plane");
            }).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");

                // A flying-house blow ends with the fan stopped until Fall or an exit turns it
                // back on.
                if (isFlyHouse)
                {
                    PlayEffect(false);
                    _isOnPlane = true;
                }
            });
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);

            if (!AppCore.Facade.GetProxy<CarProxy>("CarProxy").isCarFalling)
            {
                MoveCarByWind(enterTrans);
                // Spins the fan once in 2s, then its completion starts the looping
                // 5-seconds-per-turn spin again.
                ChangeRotateSpeed(2f, false, () => ChangeRotateSpeed(5f));
            }
            else
            {
                AppCore.Facade.SendNotification("mapcmds_hide_change_car_btn");
                //掉落的时候不play特效
                PlayEffect(false);
                _isFallInto = true;
            }
        }

        #endregion

        #region 吹风机旋转与即将吹车移动的特效及动作

        /// <summary>
        /// 预加载音效AudioClip
        /// </summary>
        private async void PreLoadAudioClip()
        {
            // async void, so InitFinder continues without waiting; _soundClipRes is assigned once
            // the awaited load returns.
            _soundClipRes = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>(
                "vehicleworld/audio/sound/map/sfxs6902001.ogg");
        }

        #endregion

        #region 离开触发区离开同步特效及音效

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);

            // A null tween means PlayEffect(false) stopped the fan (falling entry or finished
            // flying-house blow), so the effect and the change-car button are restored here;
            // otherwise the fan is still spinning.
            if (_rotateT == null)
            {
                AppCore.Facade.SendNotification("mapcmds_show_change_car_btn");
                //离开后需要播放特效
                PlayEffect(true);
                _isFallInto = false;
            }
        }

        #endregion

        /// <summary>
        /// Acts only once after a flying-house blow, and restarts the effect only if no falling car
        /// entered this fan.
        /// </summary>
        public void Fall()
        {
            if (!_isOnPlane)return;
            _isOnPlane = false;
            if (!_isFallInto)
            {
                PlayEffect(true);
            }
        }

        /// <summary>
        /// Turns the wind effect, the audio source and the looping spin on or off together; turning
        /// off also drops the spin tween.
        /// </summary>
        private void PlayEffect(bool isPlay)
        {
            if (isPlay)
            {
                _windEffect.PlayEffect();
                _audioSource.enabled = true;
                ChangeRotateSpeed(5f);
            }
            else
            {
                _windEffect.StopEffect();
                _audioSource.enabled = false;
                _rotateT?.Kill();
                _rotateT = null;
            }
        }

        /// <summary>
        /// time is seconds per full turn, so a smaller value spins faster: 2f is faster than the
        /// idle 5f. The old tween is killed first so only one tween drives the fan. Loops of -1
        /// repeat forever and such a tween never completes, so callBack runs only when isLoop is
        /// false.
        /// </summary>
        private void ChangeRotateSpeed(float time, bool isLoop = true, System.Action callBack = null)
        {
            _rotateT?.Kill();

            int loopsNum = isLoop ? -1 : 1;
            _rotateT = _tuyerePart.DORotate(new Vector3(0, 360, 0), time, RotateMode.LocalAxisAdd)
                .SetEase(Ease.Linear)
                .SetLoops(loopsNum)
                .OnComplete(() => { callBack?.Invoke(); });
        }

        #region 触发回调

        /// <summary>
        /// Reacts only to a collider named "Car"; it registers the fan's audio source for 3D sound
        /// and plays the preloaded clip.
        /// </summary>
        private void OnTriggerEnter(object obj, ColliderWidget colWidget)
        {
            if (((Collider) obj).name.Equals("Car"))
            {
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp", _audioSource);
                _audioSource.clip = _soundClipRes.Result;
                _audioSource.Play();
            }
        }

        private void OnTriggerExit(object obj, ColliderWidget colWidget)
        {
            if (((Collider) obj).name.Equals("Car"))
            {
                // Unregisters the audio source before stopping it and clearing its clip.
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp", _audioSource);
                _audioSource.Stop();
                _audioSource.clip = null;
            }
        }

        #endregion

        public override void InitIdleStatus()
        {
            base.InitIdleStatus();
            // Idle state is the looping spin at 5 seconds per turn.
            ChangeRotateSpeed(5f);
        }

        protected override void OnDispose()
        {
            // Stops the spin tween before the base disposal runs.
            _rotateT?.Kill();
            base.OnDispose();
        }


        #region 初始化

        protected CtpTuyereWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _tuyerePart = BaseView.FindObject("吹风机/宝莎拉蒂-山村-吹风机02", transform).transform;
            _audioSource = _tuyerePart.parent.GetComponent<AudioSource>();
            // This collider sits on the fan's parent and only drives the sound, apart from the
            // base trigger that drives the blow.
            var colWidget = this.AddWidget<ColliderWidget>(_tuyerePart.parent);
            colWidget.SetTriggerEventCallBack(OnTriggerEnter, OnTriggerExit);
            _carTarEular = BaseView.FindObject("CarTargetEular", transform).transform.eulerAngles;
            PreLoadAudioClip();
            _windEffect = App.Main.EffectManager.Load("vehicleworld/effect/吹风机特效.prefab", _tuyerePart.parent).gameObject;
        }

        #endregion
    }
}
