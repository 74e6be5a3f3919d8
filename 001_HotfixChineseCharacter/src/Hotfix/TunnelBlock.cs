/*
 * Runs the tunnel mini-game: the 3D car drops into a tunnel, the player drags a 2D car along a
 * path, and the 3D car reappears at the tunnel's end line. The instantiated notice stores the
 * tunnel, does one-time setup and creates the TunnelWidget that supplies the 2D car and path
 * points. A trigger-enter notice subscribes _update to the map's per-frame updates. OnUpdate then
 * starts the entry animation once the car is close, advances progress while the mouse is held, and
 * at the last point plays the exit, which resets all progress and rebuilds the widget.
 */
namespace Hotfix.VehicleWorld
{
    //--------------------------#AUTO_CODE_HEAD#-------------------------

    using Babybus.Uno;
    using DG.Tweening;
    using PureMVC.Interfaces;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Audio;
    using UnityEngine.Events;
    using XPI;
    using static XPI.Aud;
    using static XPI.Res;

    //--------------------------#AUTO_CODE_HEAD#-------------------------

    /// <summary>
    /// 隧道模块
    /// </summary>
    public class TunnelBlock : BlockMediator
    {
        public const string NAME = "TunnelBlock";

        public TunnelBlock() : base(NAME) { }

        /// <summary>
        /// 计时
        /// </summary>
        private SimpleEvent _update = new SimpleEvent();
        /// <summary>
        /// 是否停止update
        /// </summary>
        private bool _isPauseUpdate = true;
        /// <summary>
        /// 界面层
        /// </summary>
        private VehicleWorldSceneView _view;
        /// <summary>
        /// 隧道transform
        /// </summary>
        private Transform _tunnel;
        /// <summary>
        /// 2d车
        /// </summary>
        private Transform _car2D;
        /// <summary>
        /// 隧道部件
        /// </summary>
        private TunnelWidget _tunnelWidget;
        /// <summary>
        /// 2d车部件
        /// </summary>
        private Car2DWidget _car2DWidget;
        /// <summary>
        /// 主摄像机
        /// </summary>
        private Camera _mainCam;
        /// <summary>
        /// 是否3D车进入bounds
        /// </summary>
        private bool _isCar3DInBounds = false;
        /// <summary>
        /// 当前进度
        /// </summary>
        private float _tempProgress = 0f;
        /// <summary>
        /// 目前节点位置
        /// </summary>
        private int _pathPointNum = 0;
        /// <summary>
        /// 节点位置
        /// </summary>
        private Vector3[] _pathVecs;
        /// <summary>
        /// 是否打开机器
        /// </summary>
        private bool _isOpenContraption = false;
        /// <summary>
        /// 是否实例化完tunnel
        /// </summary>
        private bool _isTunnelInstatiate = false;
        /// <summary>
        /// 是够需要打开机器
        /// </summary>
        private bool _isNeedOpenContraption = false;
        /// <summary>
        /// 是否已经进入隧道模块
        /// </summary>  
        private bool _isInTunnelBlock = false;
        /// <summary>
        /// 汽车滚动声音是否播放
        /// </summary>
        private bool _isCarMoving = false;
        /// <summary>
        /// 车实例化点
        /// </summary>
        private GameObject _carInstancePoint;
        /// <summary>
        /// 等待时间
        /// </summary>
        private Tween _waitShowT;

        /// <summary>
        /// 播放汽车滚动声音
        /// </summary>
        private PlayOptions _moveSoundPlayOptions;
        /// <summary>
        /// 汽车滚动音效信息
        /// </summary>
        private IAudioPlaybackInfo _curAudInfo;
        /// <summary>
        /// 车proxy
        /// </summary>
        private CarProxy _carProxy;
        /// <summary>
        /// 汽车滚动声混响组
        /// </summary>
        private AudioMixer _carMoveSoundMixer;
        /// <summary>
        /// AudioMixer资源
        /// </summary>
        private IRes<AudioMixer> _audioMixerLoadRes;
        /// <summary>
        /// 该banner注册的方法
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>()
            {
                "tunnelcmds_trigger_enter",
                "tunnelcmds_trigger_exit",
                "mapcmds_tunnel_instantiated",
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "tunnelcmds_trigger_enter":
                    {
                        // The guard keeps _update from being added to the map's listeners twice;
                        // the flag is cleared on trigger exit, when the car drifts too far away in
                        // OnUpdate, and after the exit sequence.
                        if (_isInTunnelBlock) return;
                        _isInTunnelBlock = true;
                        //侦听隧道模块
                        SendNotification("mapcmds_add_update_listener", _update);
                    }
                    break;
                case "tunnelcmds_trigger_exit":
                    {
                        // Unsubscribes whatever the current phase is; OnUpdate only runs while
                        // _update is subscribed.
                        _isInTunnelBlock = false;
                        //移除侦听
                        SendNotification("mapcmds_remove_update_listener", _update);
                    }
                    break;
                case "mapcmds_tunnel_instantiated":
                    {
                        // Only the first instantiated notice is used; later ones keep the first
                        // tunnel. InitBlock attaches OnUpdate and fetches the camera and car
                        // proxy, and AddTunnelWidget supplies the fields OnUpdate reads.
                        if (!_isTunnelInstatiate)
                        {
                            _isTunnelInstatiate = true;
                            _tunnel = args[0] as Transform;
                            InitBlock();
                            AddTunnelWidget();
                        }
                    }
                    break;
            }
        }



        protected override void OnRegistered()
        {
            // The view supplies the main camera and the 3D car used throughout, so it has to be
            // set before the tunnel instantiated notice arrives.
            _view = ViewComponent as VehicleWorldSceneView;

        }

        #region 初始化和移除资源
        /// <summary>
        /// 初始化block
        /// </summary>
        private void InitBlock()
        {
            // The camera projects the 2D car and the path points to screen space for the
            // drag-direction test.
            _mainCam = _view.MainCamera.GetComponent<Camera>();
            _update.AddListener(OnUpdate);
            _carProxy = AppCore.Facade.GetProxy<CarProxy>("CarProxy");
            // A looped rolling sound with fade settings, reused every time the car starts moving.
            _moveSoundPlayOptions = new PlayOptions
            {
                Loop = true,
                FadeOptions = new FadeOptions(0.1f, 0.6f, 1f)
            };
            _isCarMoving = false;
        }

        /// <summary>
        /// Creates the tunnel widget and takes the 2D car and the path from it.
        /// </summary>
        private void AddTunnelWidget()
        {
            // The widget wraps the tunnel's first child. The 2D car, its widget and the path
            // points are read from it, so they are refreshed whenever the widget is rebuilt.
            _tunnelWidget = AddWidget<TunnelWidget>(_tunnel.GetChild(0));
            _car2DWidget = _tunnelWidget.Car2DWidget;
            _car2D = _tunnelWidget.Car2D;
            _pathVecs = _tunnelWidget.Paths;
        }

        /// <summary>
        /// Cleanup kills a pending 2.5 s finish delay, stops and disposes any rolling sound, and
        /// unloads the mixer if its load returned a handle.
        /// </summary>
        protected override void OnRemoved()
        {
            _waitShowT?.Kill();
            if (null != _curAudInfo)
            {
                _curAudInfo.Stop(true, true);
                _curAudInfo.Dispose();
            }
            if (null != _audioMixerLoadRes)
            {
                AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy").mapAudioResManager.Unload(_audioMixerLoadRes);
            }
        }
        #endregion
        /// <summary>
        /// 更新
        /// </summary>
        private void OnUpdate()
        {
            // Waiting phase: the car must come within 1 unit of the enter box for the entry to
            // start. Beyond 3 units the block unsubscribes and clears _isInTunnelBlock, so a later
            // trigger can subscribe again. Between 1 and 3 units it keeps checking every frame.
            if (!_isCar3DInBounds)
            {
                if (Vector3.Distance(_view.Car.transform.position, _tunnelWidget.EnterBox.transform.position) < 1f)
                {
                    _isCar3DInBounds = true;
                    // All input is shielded during the entry animation; the callback below lifts
                    // the shielding and clears _isPauseUpdate, which lets the drag logic run.
                    SendNotification("appcmd_shielding_all_operation");
                    SendNotification("tunnelcmds_car_down_into_tunnel");

                    InitBlock(() =>
                    {
                        SendNotification("appcmd_cancel_shielding_all_operation");
                        _isPauseUpdate = false;
                    });

                }

                else if (Vector3.Distance(_view.Car.transform.position, _tunnelWidget.EnterBox.transform.position) > 3f)
                {
                    SendNotification("mapcmds_remove_update_listener", _update);
                    _isInTunnelBlock = false;
                }

            }

            // Drag phase, active only between the entry callback and reaching the last path point.
            if (!_isPauseUpdate)
            {
                //结束
                if (_pathPointNum == _pathVecs.Length - 1)
                {
                    //开始播放profx动画
                    _tunnelWidget.Anim.enabled = true;

                    // At the last path point, updates stop, the car collider is switched off and
                    // this logic is paused, so the exit sequence starts only once.
                    SendNotification("mapcmds_remove_update_listener", _update);
                    AppCore.Facade.SendNotification("movecarcmds_set_car_collider", false);

                    // 停止更新
                    _isPauseUpdate = true;


                    // 播放音效
                    Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902012.ogg");
                    // After a 0.15 s delay the 2D car rises 6 local units in 0.7 s; SetLink ties
                    // the tween to the 2D car's GameObject. On completion the 3D car is placed at
                    // the end line at full scale, and the camera lock and parenting set on entry
                    // are undone.
                    _car2D.DOLocalMoveY(6f, 0.7f).SetEase(Ease.Linear).SetLink(_car2D.gameObject).OnComplete(() =>
                    {
                        _car2D.gameObject.SetActive(false);
                        _view.Car.transform.position = _tunnelWidget.EndLineTrans.position;
                        _view.Car.transform.localScale = Vector3.one;
                        SendNotification("tunnelcmds_exit_tunnel_module");
                        SendNotification("camerascmds_set_cam_blend_time", 0.5f);
                        SendNotification("camerascmds_unlock_camera_pos");
                        SendNotification("vehicleworldcmds_car_set_parent", null);
                        // When the 2.5 s finish delay ends, movement and the menu return and every
                        // progress field is reset, so the next entry starts again from the first
                        // path point.
                        FinishTunnelPart(() =>
                        {
                            SendNotification("vehicleworldcmds_car_move_limit", true);
                            SendNotification("mapcmds_show_map_menu");
                            _tunnelWidget.Reset();
                            _tempProgress = 0f;
                            _pathPointNum = 0;
                            _isOpenContraption = false;
                            _isInTunnelBlock = false;
                            _isCar3DInBounds = false;
                            // The widget is removed here and created again on the same tunnel
                            // so the next visit uses a live widget.
                            RemoveWidget(_tunnelWidget);
                            AddTunnelWidget();
                        });
                    }).SetDelay(0.15f);
                }

                // The open request set by the drag logic is used only once here;
                // _isOpenContraption stops it from repeating until the exit reset clears it.
                if (_isNeedOpenContraption && !_isOpenContraption)
                {
                    _isNeedOpenContraption = false;
                    // 播放音效
                    Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902028.ogg");
                    _tunnelWidget.OpenContraption(() =>
                    {
                    });
                    _isOpenContraption = true;
                }

                // Dragging counts only while the left button is held and the car has not reached
                // the last point.
                if (Input.GetMouseButton(0) && _pathPointNum < _pathVecs.Length - 1)
                {
                    // v2 is the screen direction from the 2D car to the pointer and v3 the screen
                    // direction of the current path segment. The acos of their normalized dot
                    // product gives 0 to 180, and 57.29578 converts radians to degrees.
                    Vector3 v1 = _mainCam.WorldToScreenPoint(_car2D.position);
                    Vector3 v2 = Input.mousePosition - v1;
                    var p1 = _mainCam.WorldToScreenPoint(_pathVecs[_pathPointNum + 1]);
                    var p2 = _mainCam.WorldToScreenPoint(_pathVecs[_pathPointNum]);
                    var v3 = p1 - p2;
                    var angle = Mathf.Acos(Vector3.Dot(v3.normalized, v2.normalized)) * 57.29578f;

                    // A drag more than 90 degrees away from the segment, for example straight back
                    // along it at 180, stops the rolling sound and leaves progress unchanged for
                    // this frame; a perpendicular drag at exactly 90 still advances.
                    if (angle > 90)
                    {
                        //停止滚动声音
                        SetCarStopMove();
                        return;
                    }

                    int direction = angle > 90 ? -1 : 1;
                    // Lerp with 0.5 adds half the step, so progress grows by 0.07 × deltaTime per
                    // frame: at 60 fps about 0.00117 per frame, or roughly 14 seconds of dragging
                    // from 0 to 1.
                    _tempProgress = Mathf.Lerp(_tempProgress, _tempProgress + (direction * 0.14f * Time.deltaTime), 0.5f);
                    if (_tempProgress < 0f)
                    {
                        SetCarStopMove();
                        return;
                    }
                    // Above 0.616 progress the contraption is requested to open; the block higher
                    // up acts on it on the next frame.
                    if (_tempProgress > 0.616f)
                    {
                        _isNeedOpenContraption = true;
                    }

                    // Each segment covers 1/(Length−1) of progress. With 5 path points the step is
                    // 0.25; at point 2 the threshold is 0.5, so progress 0.51 moves to point 3,
                    // while 0.49 moves back to point 1.
                    _pathPointNum += _tempProgress > (1f / (_pathVecs.Length - 1) * _pathPointNum) ? 1 : -1;
                    // The 2D car is positioned from progress; the point index only chooses the
                    // segment for the direction test and decides when the end is reached.
                    _car2DWidget.Car2DMove(_tempProgress);
                    _tunnelWidget.RotateWheel();

                    //播放滚动声音
                    if (!_isCarMoving)
                    {
                        _isCarMoving = true;
                        // The sound starts once per continuous drag, and the handle is kept so
                        // SetCarStopMove and OnRemoved can stop it. If the mixer is already
                        // loaded, the sound goes through its Master group; otherwise
                        // LoadCarMoveMixer assigns that group when the load finishes.
                        _curAudInfo = Audio.Sound.Play(_carProxy.carMoveSoundKey, _moveSoundPlayOptions);
                        if (null != _carMoveSoundMixer)
                        {
                            _curAudInfo.Source.outputAudioMixerGroup = _carMoveSoundMixer.FindMatchingGroups("Master")[0];
                            _curAudInfo.PlaybackComplete.AddListener((info) =>
                            {
                                //设置null是因为当前声音混响组是公用的，如果不设置成null，可能导致其他声音设置了当前混响组，而该语音再次播放的时候会由于识别到已经有当前混响组，从而就不会再次设置混响组。
                                _curAudInfo.Source.outputAudioMixerGroup = null;
                            });
                        }
                    }


                }
                else
                {
                    // Releasing the button, or being at the last point, stops the rolling sound.
                    SetCarStopMove();
                }
            }
        }
        /// <summary>
        /// 设置停止汽车滚动声音
        /// </summary>
        private void SetCarStopMove()
        {
            // Stops only when a sound was started, so repeated calls while idle do nothing.
            if (_isCarMoving)
            {
                _isCarMoving = false;
                _curAudInfo?.Stop(false, true);
            }

        }
        /// <summary>
        /// 加载汽车滚动声混响组
        /// </summary>
        private async void LoadCarMoveMixer()
        {
            // async void, so nothing awaits the load. Destroyed is checked after the await because
            // the block may have been removed in the meantime.
            _audioMixerLoadRes = await AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy").mapAudioResManager.
                                                     LoadAsync<AudioMixer>("vehicleworld/audiomixers/tunnelcarmovesoundmixer.mixer");
            if (!Destroyed && null != _audioMixerLoadRes && null != _audioMixerLoadRes.Result)
            {
                _carMoveSoundMixer = _audioMixerLoadRes.Result;
                // A rolling sound that started before the mixer arrived is routed to the Master
                // group now.
                if (null != _curAudInfo)
                {
                    _curAudInfo.Source.outputAudioMixerGroup = _carMoveSoundMixer.FindMatchingGroups("Master")[0];
                }
            }
        }
        /// <summary>
        /// 出了隧道
        /// </summary>
        private void FinishTunnelPart(Action callBack)
        {
            // The two map points hidden on entry are shown again, and the audio track is switched
            // back from 0 to 1.
            var proxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            proxy.pointInfoDic["A_DR_3"].gameObject.SetActive(true);
            proxy.pointInfoDic["A_DR_2"].gameObject.SetActive(true);
            AppCore.Facade.SendNotification("mapcmds_switch_audio_track", 1);

            // 播放音效
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902014.ogg");
            SendNotification("tunnelcmds_car_out_of_tunnel");
            SendNotification("calculatecarposcmds_enter_map");
            // The 2.5 s delay tween is kept in _waitShowT so OnRemoved can kill it before the
            // callback runs.
            _waitShowT = DOTween.Sequence().AppendInterval(2.5f).AppendCallback(() =>
            {
                callBack?.Invoke();
            });
        }
        /// <summary>
        /// 进入隧道模块初始化
        /// </summary>
        private void InitBlock(Action callBack)
        {
            // Entry sequence: the map points are hidden, car movement, the menu and the camera are
            // locked, and the car is parented to the enter box. Then comes a 0.8 s turn and
            // settle, then a 0.7 s sink while shrinking to 0.001 scale. Finally the 2D car slides
            // in over 0.2 s before the callback runs.
            _tunnelWidget.ExtendMask.SetActive(true);
            var proxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            proxy.pointInfoDic["A_DR_3"].gameObject.SetActive(false);
            proxy.pointInfoDic["A_DR_2"].gameObject.SetActive(false);
            var carTrans = _view.Car.transform;
            SendNotification("vehicleworldcmds_car_move_limit", false);
            SendNotification("mapcmds_hide_map_menu");
            SendNotification("camerascmds_lock_camera_pos");
            // Parenting comes first so that the local rotate and move below are relative to the
            // enter box.
            SendNotification("vehicleworldcmds_car_set_parent", _tunnelWidget.EnterBox.transform);
            carTrans.DOLocalRotate(new Vector3(0f, 270f, 0f), 0.8f).SetEase(Ease.OutBack);
            carTrans.DOLocalMove(new Vector3(0f, -0.4f, 0f), 0.8f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                SendNotification("tunnelcmds_enter_tunnel_module", _car2D);
                SendNotification("camerascmds_set_cam_blend_time", 0f);
                Vector3 car3dSourcePos = carTrans.localPosition;
                SendNotification("mapcmds_switch_audio_track", 0);
                //播放音效
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902013.ogg");

                // car3dSourcePos is read after the settle ends at (0, -0.4, 0), so the car sinks
                // to (0, -3.4, 0).
                carTrans.DOLocalMove(car3dSourcePos - new Vector3(0f, 3f, 0f), 0.7f).SetEase(Ease.Linear);
                carTrans.DOScale(0.001f, 0.7f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SendNotification("vehicleworldcmds_car_set_parent");
                    _car2D.gameObject.SetActive(true);
                    _tunnelWidget.Show(_view.Car);
                    _car2D.DOLocalMove(new Vector3(57.4f, 3.35f, -16.63f), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        // The callback lifts input shielding and unpauses dragging before the 2D
                        // car's move tween is built from the path points.
                        callBack?.Invoke();
                        _car2DWidget.InitMoveTween(_pathVecs, _car2D);
                    });
                    _car2D.DOLocalRotate(new Vector3(19f, -90f, 0f), 0.2f).SetEase(Ease.Linear);
                });
            });
            // The mixer load is requested only while no mixer has been loaded; later entries reuse
            // it.
            if (null == _carMoveSoundMixer)
            {
                LoadCarMoveMixer();
            }
        }
    }
}
