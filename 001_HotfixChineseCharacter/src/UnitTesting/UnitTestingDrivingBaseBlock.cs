/*
 * Runs a driving level as a mediator block that registers one proxy and four command types, then
 * reacts to notices from the rest of the game. The ON_UI_LOADED notice starts Init, which loads
 * assets, starts background music and hands off to the opening sequence in PlayOP. That sequence
 * runs alongside LoadOtherAssets and syncs with it through WaitOtherAssetsTask. After that, a
 * fixed-update callback moves the car, and each ARRIVE_POINT_JUDGE notice advances the path index
 * and may trigger the end, gift, pre-gift or half-way events. Most shared state sits on
 * UnitTestingDrivingProxy: carWidget, drivingPathInfo, moveSpeed and sceneAnimators.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo;
using Babybus.Evo.InformationSave;
using Cinemachine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.R.Main.UnitTesting;
using Hotfix.ChineseCharacter.UnitTesting;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using UnityEngine;
using UnityEngine.Playables;
using XPI;
using static XPI.Cheat;
using static XPI.Res;
using Object=UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingDrivingBaseBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base NAME and is passed to the base constructor as this block's name.
        /// </summary>
        public new const string NAME = "UnitTestingDrivingBaseBlock";

        /// <summary>
        /// Empty GameObject created in Init only to host the fixed-update callback; OnRemoved
        /// unhooks OnUpdate from it.
        /// </summary>
        private GameObject _updateHolder;
        /// <summary>
        /// Timeline loaded by LoadTimeline and assigned to the director in PlayOPTimeline; stays
        /// null if the load gives no result.
        /// </summary>
        private PlayableAsset _opAssets;

        /// <summary>
        /// Hands out named cancellation tokens to the async flows; it is disposed in OnRemoved.
        /// </summary>
        private TokenRing _tokenRing;
        private UnitTestingDrivingProxy _unitTestingDrivingProxy;
        private WayBubbleGroup _wayBubbleGroup;
        /// <summary>
        /// Assigned in PlayOPTimeline, so it is null before the opening starts; the pause and
        /// continue handlers check for that.
        /// </summary>
        private PlayableDirector _opPlayableDirector;
        /// <summary>
        /// Set when the half-way voice plays and cleared at each gift point, so that voice plays at
        /// most once between gift points.
        /// </summary>
        private bool _hasPlayedHalfVoice;


        /// <summary>
        /// Created only in debug builds; OnRemoved clears and removes it under the same condition.
        /// </summary>
        private ICheatGroup _cheatGroup;
        
        /// <summary>
        /// Comes from the proxy in LoadNecessaryAssets and supplies every map-specific asset URL
        /// used below.
        /// </summary>
        private IMapInfo _mapInfo;
        /// <summary>
        /// Set by LoadPath and also stored on the proxy; LoadStartPoint and LoadEndingLine index
        /// into it, so they must run after LoadPath.
        /// </summary>
        private DrivingPathInfo _drivingPathInfo;
        /// <summary>
        /// Started in Init after the scene is ready and awaited by WaitOtherAssetsTask, so the
        /// opening flash does not finish before the path and car exist.
        /// </summary>
        private UniTask _loadOtherAssetsTask;


        public UnitTestingDrivingBaseBlock() : base(NAME)
        {
        }


        /// <summary>
        /// The proxy returned here is the one OnRegistered later fetches by name.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var proxies = new List<IProxy>();
            proxies.Add(new UnitTestingDrivingProxy());
            return proxies;
        }

        /// <summary>
        /// Maps notice names to the command classes that handle them; for example, ArriveEndPoint's
        /// FINISH_GAME notice runs FinishGameCmd.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            var types = new Dictionary<string, Type>();
            types.Add(UnitTestingDrivingBaseCmds.ANSWER_CORRECT, typeof(AnswerCorrectCmd));
            types.Add(UnitTestingDrivingBaseCmds.ANSWER_WRONG,typeof(AnswerWrongCmd));
            types.Add(UnitTestingDrivingBaseCmds.PLAY_FLASH,typeof(PlayFlashCmd));
            types.Add(UnitTestingDrivingBaseCmds.FINISH_GAME,typeof(FinishGameCmd));
            return types;
        }

        /// <summary>
        /// Only the notices listed here reach HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add(UnitTestingBaseCmds.ON_UI_LOADED);
            list.Add(UnitTestingDrivingBaseCmds.SHOW_WAY_BOX);
            list.Add(UnitTestingDrivingBaseCmds.HIDE_WAY_BOX);
            list.Add(UnitTestingDrivingBaseCmds.SHOW_CURRENT_QUESTION_U_I);
            list.Add(UnitTestingDrivingBaseCmds.ON_END_ANSWER);
            list.Add(UnitTestingDrivingBaseCmds.ON_SHOW_ANSWER_FINISH);
            list.Add(UnitTestingDrivingBaseCmds.ARRIVE_POINT_JUDGE);
            list.Add(AppCmd.CLICK_PAUSE_BUTTON);
            list.Add(AppCmd.CLICK_CONTINUE_BUTTON);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {

                case UnitTestingBaseCmds.ON_UI_LOADED:
                    Init().Forget();
                    break;
                case UnitTestingDrivingBaseCmds.SHOW_WAY_BOX:
                    _wayBubbleGroup.Show().Forget();
                    break;
                case UnitTestingDrivingBaseCmds.HIDE_WAY_BOX:
                    // The sender must pass a bool as the first argument; any other value makes the
                    // cast throw.
                    var hasEffect = (bool)args[0];
                    _wayBubbleGroup.Hide(hasEffect);
                    break;
                case UnitTestingDrivingBaseCmds.SHOW_CURRENT_QUESTION_U_I:
                    _wayBubbleGroup.PlayHit();
                    break;
                case UnitTestingDrivingBaseCmds.ON_END_ANSWER:
                    OnEndAnswer();
                    break;
                case UnitTestingDrivingBaseCmds.ON_SHOW_ANSWER_FINISH:
                    // Freezes all scene animators while the answer is shown; OnEndAnswer unfreezes
                    // them.
                    SetAllSceneAniPauseState(true);
                    break;
                case UnitTestingDrivingBaseCmds.ARRIVE_POINT_JUDGE:
                    ArrivePoint();
                    break;
                case AppCmd.CLICK_PAUSE_BUTTON:

                    // The director is only enabled while the opening timeline runs, so pause and
                    // continue only affect that window.
                    if (_opPlayableDirector != null && _opPlayableDirector.enabled)
                        _opPlayableDirector.Pause();
                    break;
                case AppCmd.CLICK_CONTINUE_BUTTON:
                    if (_opPlayableDirector != null && _opPlayableDirector.enabled)
                        _opPlayableDirector.Resume();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Fetches the proxy that was supplied through RegisterProxies.
            _unitTestingDrivingProxy = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME);

            _tokenRing = TokenRing.Create();
            _wayBubbleGroup = new WayBubbleGroup(this);
            RegisterBlock<UnitTestingBaseBlock>();
            RegisterBlock<DrivingCameraBlock>();

            // Debug builds get a cheat list that offers every DriveItemType option by name; the
            // chosen name is parsed back to the enum and stored on the proxy as testItemType.
            if (Sys.Info.IsDebugBuild)
            {
                _cheatGroup = Cheat.GetGroup("测试开车");

                _cheatGroup.AddCheats(
                    Entry.ListOptionsField("道具类型", DriveItemType.Null.ToString(), new string[]
                    {
                        DriveItemType.Null.ToString(),
                        DriveItemType.SuperCar.ToString(),
                        DriveItemType.Wing.ToString(),
                        DriveItemType.Rocket.ToString(),
                        DriveItemType.SpringShoes.ToString()
                    }, delegate(string s)
                    {
                        _unitTestingDrivingProxy.testItemType =
                                (DriveItemType)Enum.Parse(typeof(DriveItemType), s);
                    }));
            }

        }


        private async UniTaskVoid Init()
        {
            // Init runs its steps in a fixed order: audio, then the character and timeline, then
            // music, animators and the update hook, then the wait for scene ready, then other
            // assets alongside the opening.
            var token = _tokenRing.GetToken("Init", true);
            LoadAudios();
            await LoadNecessaryAssets(token);
            // Both branches play the same clip and differ only in BgmAudioType: None when the
            // entrance is 大地图, Training otherwise.
            if (AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME).EntranceType == EntranceType.大地图)
            {
                SendNotification(AudioPlayManagerCmds.PLAY_BGM,R.Main.UnitTesting.unittestingdriving_seg.audio.bgm.bgmcgcs07001_ogg,
                    BgmAudioType.None);
            }
            else
            {
                SendNotification(AudioPlayManagerCmds.PLAY_BGM,R.Main.UnitTesting.unittestingdriving_seg.audio.bgm.bgmcgcs07001_ogg,
                    BgmAudioType.Training);
            }
            //动画
            _unitTestingDrivingProxy.sceneAnimators =
                GameObject.Find("场景").GetComponentsInChildren<Animator>();

            _updateHolder = new GameObject();
            // OnUpdate runs on each fixed update from here until OnRemoved.
            _updateHolder.HandleFixedUpdateEvent(OnUpdate);

            // SCENE_READY listeners may set afterReadyTask on these args; Init waits for it before
            // it loads other assets or plays the opening.
            var sceneReadyArgs = new SceneReadyArgs { token = token };
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.SCENE_READY, sceneReadyArgs);
            await sceneReadyArgs.afterReadyTask;
            // Started without awaiting, so it runs alongside PlayOP; the opening flash waits for
            // it through WaitOtherAssetsTask.
            _loadOtherAssetsTask = LoadOtherAssets(token);
            PlayOP().Forget();
            // Extra models start loading one second after the opening begins, unless the Init
            // token is cancelled first.
            await UniTask.Delay(TimeSpan.FromSeconds(1f), cancellationToken: token);
            LoadDelayLoadModels(token).Forget();
        }

        private void LoadAudios()
        {
            // Requests the background music plus every voice clip and every sound clip of this
            // segment in a single notice.
            var filesToLoad = new List<string>()
            {
                R.Main.UnitTesting.unittestingdriving_seg.audio.bgm.bgmcgcs07001_ogg,
            };
            filesToLoad.AddRange(R.Main.UnitTesting.unittestingdriving_seg.audio.voice.all);
            filesToLoad.AddRange(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.all);
            AppCore.Facade.SendNotification(UnitTestingBaseCmds.LOAD_ALL_AUDIO_CLIP, filesToLoad);
        }

        private async UniTask LoadNecessaryAssets(System.Threading.CancellationToken token)
        {
            // The map info is read first because both loads below take their URLs or transform
            // keys from it.
            _mapInfo = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME).mapInfo;
            // The character loads before the timeline; PlayOPTimeline binds the character's
            // Animator into that timeline.
            await LoadXiaoDiDa(token);
            await LoadTimeline(token);
        }

        private async UniTask LoadXiaoDiDa(System.Threading.CancellationToken token)
        {
            var r = await AppCore.Res.LoadAsync<GameObject>(R.Main.UnitTesting.unittestingdriving_seg.prefab.drivexiaodida_prefab, token);
            if (r.Result != null)
            {
                // The character widget is placed using the transform info named by the map key; if
                // the load gives no result, driveXiaoDiDaWidget stays unset.
                _unitTestingDrivingProxy.driveXiaoDiDaWidget = AddWidget<DriveXiaoDiDaWidget>(Object.Instantiate(r.Result).transform);
                _unitTestingDrivingProxy.driveXiaoDiDaWidget.transform.SetTransformInfo(_mapInfo.GetMapKey());
            }
        }

        private async UniTask LoadTimeline(System.Threading.CancellationToken token)
        {
            var r = await AppCore.Res.LoadAsync<PlayableAsset>(_mapInfo.GetPlayableAssetsUrl(), token);
            if (r.Result != null)
            {
                //timeLine 动画资源
                _opAssets = r.Result;
            }
        }

        private async UniTask LoadOtherAssets(System.Threading.CancellationToken token)
        {
            // The driving window is shown without waiting for it.
            AppCore.UI.ShowAsync(UIs.WndDriving).Forget();
            // Path points load first because LoadStartPoint and LoadEndingLine read
            // _drivingPathInfo; the ending line then loads in the background while the car loads.
            await LoadPath(token);
            await LoadStartPoint(token);
            LoadEndingLine(token).Forget();
            await LoadCar(token);
            // The camera can only be set up after LoadCar, because it follows the car's
            // CameraFollowTarget.
            InitCamera(_unitTestingDrivingProxy.carWidget.CameraFollowTarget.transform);
        }

        private void InitCamera(Transform followTarget)
        {
            UnitTestingBaseProxy baseProxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME);
            // The main camera's virtual camera both follows and looks at the given target.
            CinemachineVirtualCamera cvc = baseProxy.mainCamera.GetComponentInChildren<CinemachineVirtualCamera>();
            cvc.GetCinemachineComponent<CinemachineTransposer>();
            cvc.Follow = followTarget;
            GameObject go = new GameObject();
            go.transform.SetParent(followTarget);
            go.transform.position = followTarget.position;
            cvc.LookAt = followTarget;
        }

        private async UniTask LoadPath(System.Threading.CancellationToken token)
        {
            var r = await AppCore.Res.LoadAsync<GameObject>(_mapInfo.GetPathPointsAssetsUrl(), token);
            if (r.Result != null)
            {
                var points = Object.Instantiate(r.Result);
                // Wraps the instantiated path points in a DrivingPathInfo and stores it both on
                // this block and on the proxy.
                _drivingPathInfo = new DrivingPathInfo(points.transform);
                AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME).drivingPathInfo =
                    _drivingPathInfo;
            }
        }

        private async UniTask LoadStartPoint(System.Threading.CancellationToken token)
        {
            // The starting-line prefab is placed under the child named "起点" of the start path
            // point; if that child is missing, nothing loads.
            var targetTrans = _drivingPathInfo.pathPointsInfo[_drivingPathInfo.StartPointIndex].transform.Find("起点");
            if (targetTrans != null)
            {
                var r = await AppCore.Res.LoadAsync<GameObject>(_mapInfo.GetStartingLineAssetUrl(), token);
                if (r.Result != null)
                {
                    Object.Instantiate(r.Result, targetTrans);
                }
            }
        }

        private async UniTaskVoid LoadEndingLine(System.Threading.CancellationToken token)
        {
            // Same as LoadStartPoint, but at the end point under the child "终点"; this runs as a
            // fire-and-forget task.
            Transform targetTrans = _drivingPathInfo.pathPointsInfo[_drivingPathInfo.EndPointIndex].transform.Find("终点");
            if (targetTrans != null)
            {
                var r = await AppCore.Res.LoadAsync<GameObject>(_mapInfo.GetEndingLineAssetUrl(), token);
                if (r.Result != null)
                {
                    Object.Instantiate(r.Result, targetTrans);
                }
            }
        }

        private async UniTask LoadCar(System.Threading.CancellationToken token)
        {
            var r = await AppCore.Res.LoadAsync<GameObject>(R.Main.UnitTesting.unittestingdriving_seg.prefab.car_prefab,token);
            if (r.Result != null)
            {
                _unitTestingDrivingProxy.carWidget = AddWidget<CarWidget>(Object.Instantiate(r.Result).transform);
                // The car starts turned 180° around Y; PlayOPCarShowIn turns it back to zero at
                // the end of the opening.
                _unitTestingDrivingProxy.carWidget.CarAndDuoBao.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }

        private async UniTaskVoid LoadDelayLoadModels(System.Threading.CancellationToken token)
        {
            string url = _mapInfo.GetDelayLoadModelUrl();
            if (!string.IsNullOrEmpty(url))
            {
                // Time.time is sampled before and after the load, so the logged value is the load
                // duration in seconds.
                var time = UnityEngine.Time.time;
                var r = await AppCore.Res.LoadAsync<GameObject>(url, token);
                if (r.Result != null)
                {
                    Object.Instantiate(r.Result, GameObject.Find("场景").transform);
                    Log.Info($"加载其他资源时长 {UnityEngine.Time.time - time}");
                }
            }
        }

        private async UniTaskVoid PlayOP()
        {
            // The opening runs in order: timeline, way bubbles, car show-in, then a speed ramp.
            var token = _tokenRing.GetToken("PlayOP", true);
            var camera = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME).mainCamera;
            await PlayOPTimeline(camera, token);
            _wayBubbleGroup.Show().Forget();
            await PlayOPCarShowIn(camera, token);
            // Ramps moveSpeed from 0 to the normal speed over 1.5 s; the tween is not awaited, so
            // PlayDrive starts as the ramp begins.
            DOVirtual.Float(0f, _unitTestingDrivingProxy.GetNormalMoveSpeed(), 1.5f,
                (value) => { _unitTestingDrivingProxy.moveSpeed = value; }).SetToken(token).GetAwaiter(true);
            _unitTestingDrivingProxy.carWidget.carAniControl.PlayDrive();
        }

        private async UniTask PlayOPTimeline(Camera camera, System.Threading.CancellationToken token)
        {
            // Uses the camera's child director and binds the tracks "太一", "Camera" and "闪白" to the
            // character, camera and flash Animators.
            _opPlayableDirector = camera.GetComponentInChildren<PlayableDirector>();
            _opPlayableDirector.playableAsset = _opAssets;

            DriveTimelineTool.SetBinding(_opPlayableDirector, "太一",
                _unitTestingDrivingProxy.driveXiaoDiDaWidget.gameObject.GetComponentInChildren<Animator>());
            DriveTimelineTool.SetBinding(_opPlayableDirector, "Camera", camera.GetComponent<Animator>());
            DriveTimelineTool.SetBinding(_opPlayableDirector, "闪白", camera.transform.Find("闪白").GetComponent<Animator>());

            // The director stays enabled for exactly its duration in seconds and is disabled
            // afterwards, which ends the pause and continue window.
            _opPlayableDirector.enabled = true;
          
            await UniTask.Delay(TimeSpan.FromSeconds(_opPlayableDirector.duration), cancellationToken: token);
            _opPlayableDirector.enabled = false;
        }

        private async UniTask PlayOPCarShowIn(Camera camera, System.Threading.CancellationToken token)
        {
            // The value PlayOPShowIn returns is used below as the number of seconds to wait after
            // the car animation resumes.
            var carTime = _unitTestingDrivingProxy.carWidget.carAniControl.PlayOPShowIn();
            await UniTask.DelayFrame(1, cancellationToken: token);
            var followTarget =
                _unitTestingDrivingProxy.drivingPathInfo.pathPointsInfo[_unitTestingDrivingProxy.drivingPathInfo
                    .EndPointIndex].transform.Find("小滴答");
            // The character is moved to the "小滴答" child of the end path point and set idle, while
            // the car animation is paused.
            _unitTestingDrivingProxy.driveXiaoDiDaWidget.transform.position = followTarget.position;
            _unitTestingDrivingProxy.driveXiaoDiDaWidget.transform.eulerAngles = followTarget.eulerAngles;
            _unitTestingDrivingProxy.driveXiaoDiDaWidget.PlayIdle();
            _unitTestingDrivingProxy.carWidget.carAniControl.SetPause(true);

            var cameraFollowTarget = _unitTestingDrivingProxy.carWidget.CameraFollowTarget.transform;

            //遮罩
            camera.transform.Find("闪白").gameObject.SetActive(false);

            //闪白
            var flashArgs = new PlayFlashArgs()
            {
                duration = 1f,
                onStartFadeOut = (() =>
                {
                    cameraFollowTarget.SetLocalTransformInfo("开场前");
                    camera.GetComponentInChildren<CinemachineVirtualCamera>().enabled = true;
                }),
                waitTask = WaitOtherAssetsTask(token),
                onlyClose = true
            };
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.PLAY_FLASH, flashArgs);
            Audio.Sound.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.sound.sfxcgcs131_ogg);

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
            // 先飞完
            cameraFollowTarget.DOLocalMove(cameraFollowTarget.GetLocalTransformInformation("开场").localPosition, 0.7f)
                .SetToken(token).GetAwaiter(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.7f), cancellationToken: token);
            _unitTestingDrivingProxy.carWidget.carAniControl.SetPause(false);
            await UniTask.Delay(TimeSpan.FromSeconds(carTime), cancellationToken: token);

            _unitTestingDrivingProxy.carWidget.carAniControl.PlayTalk();
            // The car plays its talk animation for the full length of the voice clip that Play
            // returns.
            await UniTask.Delay(TimeSpan.FromSeconds(Audio.Voice
                    .Play(R.Main.UnitTesting.unittestingdriving_seg.audio.voice.vcs07002_ogg).Length),
                cancellationToken: token);
            _unitTestingDrivingProxy.carWidget.carAniControl.PlayIdle();
            // The car turns back to zero, undoing LoadCar's 180°, while the awaited 0.8 s camera
            // move to "初始" runs alongside it.
            _unitTestingDrivingProxy.carWidget.CarAndDuoBao.transform.DOLocalRotate(Vector3.zero, 0.5f).SetToken(token).GetAwaiter(true);
            await cameraFollowTarget.DOLocalMove(
                cameraFollowTarget.GetLocalTransformInformation("初始").localPosition, 0.8f).SetToken(token).GetAwaiter(true);
        }

        private async UniTask WaitOtherAssetsTask(System.Threading.CancellationToken token)
        {
            // The delay starts before the load is awaited, so the wait lasts as long as the slower
            // of the two: a 0.2 s load waits 0.5 s, and a 1.3 s load waits 1.3 s.
            var delayTask = UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: token);
            //检测加载其他资产的task
            await _loadOtherAssetsTask;
            await delayTask;
        }


        private void OnEndAnswer()
        {
            // The way box is shown again only when a question type is set; stopping the guide and
            // resuming the animators happen in every case.
            if (AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME).AnswerQuestionType !=
                AnswerQuestionType.NULL)
                AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.SHOW_WAY_BOX);
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.STOP_GUIDE);
            SetAllSceneAniPauseState(false);
        }

        private void SetAllSceneAniPauseState(bool isPause)
        {
            for (int i = 0; i < _unitTestingDrivingProxy.sceneAnimators.Length; i++)
            {
                // Speed 0 freezes each scene animator and 1 restores normal playback.
                _unitTestingDrivingProxy.sceneAnimators[i].speed = isPause ? 0 : 1f;
            }
        }

        private void OnUpdate()
        {
            // The car moves only after LoadCar has assigned carWidget.
            if (_unitTestingDrivingProxy.carWidget != null)
                _unitTestingDrivingProxy.carWidget.MoveAlongPath();
        }


        protected override void OnRemoved()
        {
            // Disposes the token source, unhooks the update, disposes the way bubbles and, in
            // debug builds, removes the cheat group.
            _tokenRing?.Dispose();
            _updateHolder.UnHandleFixedUpdateEvent(OnUpdate);
            if (_wayBubbleGroup != null)
                _wayBubbleGroup.Dispose(false);
            if (Sys.Info.IsDebugBuild)
            {
                _cheatGroup.Clear();
                Cheat.RemoveGroup(_cheatGroup);
            }
        }


        /// <summary>
        /// Runs on each ArrivePointJudge notice. It looks at most three points ahead of
        /// nextPointIndex and takes the closest one within 0.1 units of the car. If none is that
        /// close, nothing changes. Example: nextPointIndex 10, with the car 0.05 from point 11 and
        /// 0.08 from point 12, gives foundIndex 2 and moves the index to 12, the point after the
        /// one reached, which the car then drives toward.
        /// </summary>
        private void ArrivePoint()
        {
            // Starts far above the 0.1 threshold, so the first point within range always replaces
            // it.
            var leastDistance = 100f;
            var foundIndex = 0;
            var pointIndex = _unitTestingDrivingProxy.drivingPathInfo.nextPointIndex;
            for (var i = 0; i < 3; i++)
            {
                // Stops early near the end of the path, so the look-ahead never indexes past the
                // last point.
                if (_unitTestingDrivingProxy.drivingPathInfo.pathPointsInfo.Count <= pointIndex + i) break;
                var pointInfos = _unitTestingDrivingProxy.drivingPathInfo.pathPointsInfo[pointIndex + i];
                var dstDistance = Vector3.Distance(_unitTestingDrivingProxy.carWidget.transform.position,
                    pointInfos.pos);
                if (dstDistance < 0.1f && dstDistance < leastDistance)
                {
                    // foundIndex is offset by one so that 0 can mean "no point found". The point
                    // that matched is therefore pointIndex + i, and pointIndex + foundIndex
                    // after the loop is the point after it.
                    foundIndex = i + 1;
                    leastDistance = dstDistance;
                }
            }

            if (foundIndex == 0) return;
            pointIndex += foundIndex;

            //去影子
            var fwarding = _unitTestingDrivingProxy.drivingPathInfo.pathPointsInfo[pointIndex].transform
                .Find("去影子");

            // The shadow is turned on when the point has no "去影子" child and off when it has one.
            _unitTestingDrivingProxy.carWidget.TryChangeShadowState(fwarding == null);
            
            // The checks run in order: end point first, then the gift region, then the single
            // pre-gift point, then the half-way voice. With nextTargetPointIndex 20, a pointIndex
            // of 17 or more triggers the gift and 16 the pre-gift step.
            if (pointIndex >= _unitTestingDrivingProxy.drivingPathInfo.EndPointIndex)
            {
                ArriveEndPoint();
            }
            else if (pointIndex >= _unitTestingDrivingProxy.drivingPathInfo.nextTargetPointIndex - 3)
            {
                // Gift and pre-gift handling are skipped when the next target is the end point,
                // because reaching it goes to ArriveEndPoint instead.
                if (_unitTestingDrivingProxy.drivingPathInfo.nextTargetPointIndex !=
                    _unitTestingDrivingProxy.drivingPathInfo.EndPointIndex)
                {
                    ArriveGiftPoint();
                }
            }
            else if (pointIndex >= _unitTestingDrivingProxy.drivingPathInfo.nextTargetPointIndex - 4) //前置
            {
                if (_unitTestingDrivingProxy.drivingPathInfo.nextTargetPointIndex !=
                    _unitTestingDrivingProxy.drivingPathInfo.EndPointIndex)
                {
                    PreArriveGiftPoint();
                }
            }
            else if (_unitTestingDrivingProxy.drivingPathInfo.FinishItemPointsCount >= 2 &&
                     _unitTestingDrivingProxy.drivingPathInfo.FinishItemPointsCount % 2 == 0 && !_hasPlayedHalfVoice)
            {
                if (pointIndex >= _unitTestingDrivingProxy.drivingPathInfo.nextHalfPointIndex)
                {
                    ArriveHalfPoint();
                }
            }


            // The new index is stored only after the branches run, so the handlers above still see
            // the old nextPointIndex.
            _unitTestingDrivingProxy.drivingPathInfo.nextPointIndex = pointIndex;
        }

        private void ArriveEndPoint()
        {
            // Speed 0 stops the car, and the FINISH_GAME notice runs FinishGameCmd, as mapped in
            // RegisterCommandTypes.
            _unitTestingDrivingProxy.moveSpeed = 0;
            _unitTestingDrivingProxy.carWidget.carAniControl.StopPlayUseItem(true).Forget();
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.FINISH_GAME);
        }

        private void ArriveGiftPoint()
        {
            // Clears the half-way flag so that the next stretch can play its voice again, then
            // stops the item effect and the car.
            _hasPlayedHalfVoice = false;

            _unitTestingDrivingProxy.carWidget.carAniControl.StopPlayUseItem().Forget();

            _unitTestingDrivingProxy.drivingPathInfo.OnArriveItemPoint();
            _unitTestingDrivingProxy.moveSpeed = 0;
            // Asks for the current question UI with a 0.3 s delay; this block's own
            // SHOW_CURRENT_QUESTION_U_I handler also plays the bubble hit.
            AppCore.Facade.SendNotification(UnitTestingDrivingBaseCmds.SHOW_CURRENT_QUESTION_U_I,
                new ShowCurrentQuestionUIArgs() { delayShowUISeconds = 0.3f });
            AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(UnitTestingDrivingProxy.NAME).SetNextRandomItem();
            _unitTestingDrivingProxy.carWidget.carAniControl.PlayIdle();
        }

        private void PreArriveGiftPoint()
        {
            // Runs one point before the gift region, so the box effect is hidden before the gift
            // triggers.
            _wayBubbleGroup.HideBoxEffect();
        }

        private void ArriveHalfPoint()
        {
            // The flag is set before the voice plays, which keeps this from running again until
            // ArriveGiftPoint clears it.
            _hasPlayedHalfVoice = true;
            Audio.Voice.Play(R.Main.UnitTesting.unittestingdriving_seg.audio.voice.vcs07005_ogg);
        }
    }
}
