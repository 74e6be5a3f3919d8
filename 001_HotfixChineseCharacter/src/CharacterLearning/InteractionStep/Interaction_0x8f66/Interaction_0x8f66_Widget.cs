/*
 * Runs a parking mini-game: Interaction_0x8f66_Widget finds its scene objects, shows five vehicles
 * and a traffic-jam effect, then waits for the player to park them. Vehicles 0–1 go to the car
 * park and 2–4 to the bike park. The player drags them by touch, or on TV presses one to have it
 * parked for them. Vehicle callbacks (OnDownVehicle, OnHitCarPark, OnHitBikePark, OnHitNothing)
 * drive the flow. They share _parkCount, _wrongCount and the hint coroutine, which calls ShowGuide
 * to point at the next unparked vehicle and flash its target sign. StartGame must follow Init,
 * which fills the park-point arrays. When every vehicle is parked, PlayParkFinish celebrates and
 * invokes the finish callback.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    public class Interaction_0x8f66_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Five slots, filled in Initialize with the Cars children then the Bikes children; the
        /// rest of the game indexes it as 0–1 cars and 2–4 bikes, so the scene must supply exactly
        /// that many children.
        /// </summary>
        public VehicleWidget[] vehicleWidgets;
        Transform[] _carParkPoints;
        Transform[] _bikeParkPoints;

        public Transform CameraPoint { get; private set; }
        public Transform CarParkPoints { get; private set; }
        public Transform BikeParkPoints { get; private set; }
        public Transform CarParkSign { get; private set; }
        public Transform BikeParkSign { get; private set; }
        public EffectHolder NoisyEffect { get; private set; }
        /// <summary>
        /// Counts successful parks; the game finishes when it reaches vehicleWidgets.Length.
        /// </summary>
        private int _parkCount;
        /// <summary>
        /// True while a guide (drag hint and flashing sign) is on screen; ShowGuide and HideGuide
        /// use it so the guide is shown once and hidden once.
        /// </summary>
        bool _isShowingGuide;
        /// <summary>
        /// Material copies cloned in PlayStartGame; they stay null until then, which is safe
        /// because StopPlaySign is reached only after ShowGuide has set _isShowingGuide.
        /// </summary>
        Material _carParkMarkMat;
        Material _bikeParkMarkMat;
        ILRSCoroutine.CoroutineID _hintCor;
        ILRSCoroutine.CoroutineID _beginGameCor;

        string _character;
        int _wrongCount;
        /// <summary>
        /// Index into vehicleWidgets of the vehicle being guided, or -1 when there is no target.
        /// </summary>
        int _currentGuideIndex;
        /// <summary>
        /// Resting sign tint: white at about 59% alpha; the flash loop tweens between this and the
        /// opaque yellow below.
        /// </summary>
        readonly Color _oriSignColor = new(1, 1, 1, 150 / 255f);
        readonly Color _shineSignColor = new(247 / 255f, 1f, 0, 1);

        bool _isTV;
        bool _isBindTVButton;
        IAudioPlaybackInfo _soundInfo;

        public const string AB = nameof(Interaction_0x8f66);

        protected Interaction_0x8f66_Widget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts with no guide target so the first ShowGuide picks one.
            _currentGuideIndex = -1;
            AddWidget<CameraShadowWidget>(BaseView.FindObject("[实时相机投影]", transform).transform);
            vehicleWidgets = new VehicleWidget[5];
            int index = 0;
            var carsTransform = BaseView.FindObject("Cars", transform).transform;
            for (int i = 0; i < carsTransform.childCount; i++)
            {
                // type is set to the child index here; PlayStartGame later overwrites it with the
                // EVehicleType value.
                var w = AddWidget<CarWidget>(carsTransform.GetChild(i));
                w.type = i;
                w.HideSnap();
                vehicleWidgets[index] = w;
                index++;
            }

            var bikesTransform = BaseView.FindObject("Bikes", transform).transform;
            for (int i = 0; i < bikesTransform.childCount; i++)
            {
                var w = AddWidget<BikeWidget>(bikesTransform.GetChild(i));
                w.type = i;
                w.HideSnap();
                vehicleWidgets[index] = w;
                index++;
            }

            // Park signs start invisible and are scaled up in PlayStartGame. CarParkSign and
            // BikeParkSign must already have been found by InitFinder at this point.
            CarParkSign.localScale = Vector3.zero;
            BikeParkSign.localScale = Vector3.zero;

            // 是否是TV端
            _isTV = ChineseCharacterUtility.IsTV();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform).transform;
            CarParkPoints = BaseView.FindObject("CarParkPoints", transform).transform;
            BikeParkPoints = BaseView.FindObject("BikeParkPoints", transform).transform;
            CarParkSign = BaseView.FindObject("机动车停车牌", transform).transform;
            BikeParkSign = BaseView.FindObject("自行车停车牌", transform).transform;
            NoisyEffect = BaseView.FindObject("交通堵塞特效", transform).GetComponent<EffectHolder>();
        }

        public override void Init(System.Action finishCallBack)
        {
            base.Init(finishCallBack);

            // Snapshots the park-point children into arrays; OnHitCarPark, OnHitBikePark and
            // ShowGuide read these, so Init must run before StartGame.
            _carParkPoints = new Transform[CarParkPoints.childCount];
            for (int i = 0; i < _carParkPoints.Length; i++)
            {
                _carParkPoints[i] = CarParkPoints.GetChild(i);
            }

            _bikeParkPoints = new Transform[BikeParkPoints.childCount];
            for (int i = 0; i < _bikeParkPoints.Length; i++)
            {
                _bikeParkPoints[i] = BikeParkPoints.GetChild(i);
            }
        }

        /// <summary>
        /// Intro sequence. It reveals the vehicles one by one in the order 1, 4, 0, 2, 3, moves the
        /// camera in and plays the jam effect and voice. It then prepares and scales in the park
        /// signs, and only afterwards hooks up the vehicles' input callbacks. Because of that
        /// order, no vehicle reacts to input until the intro ends.
        /// </summary>
        private IEnumerator PlayStartGame()
        {
            vehicleWidgets[1].Show();
            yield return Coro.Wait(0.2f);
            vehicleWidgets[4].Show();
            yield return Coro.Wait(0.2f);
            vehicleWidgets[0].Show();
            yield return Coro.Wait(0.2f);
            vehicleWidgets[2].Show();
            yield return Coro.Wait(0.2f);
            vehicleWidgets[3].Show();

            // Not awaited: the effect loads and is applied in the background while the intro
            // continues.
            LoadCharacterEffect(_character);

            // 镜头拉近
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
            // Waits slightly longer than the 0.7 s camera move so the noisy effect starts after
            // the camera arrives.
            yield return Coro.Wait(0.9f);
            NoisyEffect.Show();

            vehicleWidgets[1].ShowNoisy();
            _soundInfo = Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01903.ogg", false);
            yield return Coro.Wait(0.2f);
            vehicleWidgets[0].ShowNoisy();

            yield return Coro.Wait(1.5f);
            // Voice length is used as the wait so the signs appear only after the line finishes.
            yield return Coro.Wait(Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche001.ogg", false).Length);

            // 显示停车牌
            var renderer = CarParkSign.GetChild(0).GetComponent<Renderer>();
            // Slot 2 of each sign renderer is replaced with a private copy so that PlaySign and
            // StopPlaySign can tween its _TintColor on this object alone.
            Material[] matsTemp = renderer.materials;
            _carParkMarkMat = new Material(matsTemp[2]); // 材质求闪该值 _TintColor
            matsTemp[2] = _carParkMarkMat;
            renderer.materials = matsTemp;

            renderer = BikeParkSign.GetChild(0).GetComponent<Renderer>();
            matsTemp = renderer.materials;
            _bikeParkMarkMat = new Material(matsTemp[2]); // 材质求闪该值 _TintColor
            matsTemp[2] = _bikeParkMarkMat;
            renderer.materials = matsTemp;

            // 初始化闪烁颜色
            _carParkMarkMat.SetColor("_TintColor", _oriSignColor);
            _bikeParkMarkMat.SetColor("_TintColor", _oriSignColor);

            CarParkSign.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(CarParkSign.gameObject);
            BikeParkSign.DOScale(1, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack).SetLink(BikeParkSign.gameObject);

            yield return Coro.Wait(0.8f);

            // 显示引导
            Camera playerCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // The first two vehicles are cars and get the car-park name and hit callback; the rest
            // are bikes. ShowGuide relies on the same split (index < 2 means car).
            for (int i = 0; i < 2; i++)
            {
                vehicleWidgets[i].type = (int)EVehicleType.Car;
                vehicleWidgets[i].Init(playerCamera, CarParkPoints.name, OnDownVehicle, OnHitCarPark, OnHitNothing);
            }

            for (int i = 2; i < vehicleWidgets.Length; i++)
            {
                vehicleWidgets[i].type = (int)EVehicleType.Bike;
                vehicleWidgets[i].Init(playerCamera, BikeParkPoints.name, OnDownVehicle, OnHitBikePark, OnHitNothing);
            }

            StartHint(true);

            // On TV, SetNoUp is called on every vehicle, the vehicles are registered as
            // remote-control buttons, and focus starts on vehicle 0; parking then happens on press
            // in OnDownVehicle.
            if (_isTV)
            {
                for (var i = 0; i < vehicleWidgets.Length; i++) vehicleWidgets[i].SetNoUp();

                BindTVButton();
                SetDefaultButton(vehicleWidgets[0].gameObject);
            }
        }

        /// <summary>
        /// Loads the effect prefab, then hands it to each vehicle 100 ms apart. It checks
        /// IsDisposed after the load and after each delay, so a widget disposed mid-way stops
        /// touching vehicles.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            IRes<GameObject> effect = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, default(ReleasePolicy));
            if (!IsDisposed && effect.IsLoaded)
            {
                for (int i = 0; i < vehicleWidgets.Length; i++)
                {
                    vehicleWidgets[i].SetCharacterEffect(effect.Result, character);
                    await UniTask.Delay(100).SuppressCancellationThrow();
                    if (IsDisposed) break;
                }
            }
        }

        /// <summary>
        /// Restarts the hint loop; stopping first guarantees only one hint coroutine runs at a
        /// time.
        /// </summary>
        void StartHint(bool isHintImmediately = false)
        {
            StopHint();
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, Hint(isHintImmediately));
        }

        void StopHint()
        {
            if (_hintCor != null)
                ChineseCharacterUtility.RemoveCor(_hintCor);
        }

        /// <summary>
        /// With isHintImmediately, it polls ShowGuide every 0.3 s while it returns -1 (no vehicle
        /// currently needs guidance), then waits out the voice length. After that it repeats
        /// forever: 5 s of idle, then another guide plus its voice duration.
        /// </summary>
        IEnumerator Hint(bool isHintImmediately)
        {
            // 如果是立即触发
            if (isHintImmediately)
            {
                float waitTime = ShowGuide();
                while (waitTime < 0)
                {
                    yield return Coro.Wait(0.3f);
                    waitTime = ShowGuide();
                }
                yield return Coro.Wait(waitTime);
            }

            // 循环引导
            while (true)
            {
                yield return Coro.Wait(5);
                yield return Coro.Wait(ShowGuide());
            }
        }

        /// <summary>
        /// Any press on a vehicle cancels the hint and hides the guide. On TV the press also
        /// removes that vehicle's remote button and parks it straight away in the lot matching its
        /// type.
        /// </summary>
        void OnDownVehicle(VehicleWidget obj)
        {
            StopHint();
            HideGuide();
            if (_isTV)
            {
                UnbindTVButton(obj.gameObject);

                if (obj.type == (int)EVehicleType.Car)
                    OnHitCarPark(obj);
                else
                    OnHitBikePark(obj);
            }
        }

        /// <summary>
        /// A drop outside both lots. The first miss plays the wrong-lot voice and restarts the hint
        /// with its 5 s delay. Because _wrongCount resets only on a successful park, the second and
        /// later consecutive misses show the guide immediately.
        /// </summary>
        void OnHitNothing(VehicleWidget obj)
        {
            _wrongCount++;
            if (_wrongCount >= 2)
            {
                // 引导
                StartHint(true);
            }
            else
            {
                // 放错停车场
                Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche004.ogg", false);
                StartHint();
            }
        }

        public void StartGame(string character)
        {
            _character = character;
            _beginGameCor = ChineseCharacterUtility.StartCor(RefSObject, PlayStartGame());
        }

        /// <summary>
        /// Picks the free bike point nearest the vehicle by squared distance; a point counts as
        /// free while it has no children. For example, free points at squared distances 9 and 4
        /// choose the one at 4. If none is free, nothing is counted and the hint is not restarted.
        /// </summary>
        void OnHitBikePark(VehicleWidget vehicleWidget)
        {
            _wrongCount = 0;
            float minDistance = float.PositiveInfinity;
            int minIndex = -1;
            for (int i = 0; i < _bikeParkPoints.Length; i++)
            {
                if (_bikeParkPoints[i].childCount == 0)
                {
                    var distance = Vector3.SqrMagnitude(_bikeParkPoints[i].position - vehicleWidget.transform.position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        minIndex = i;
                    }
                }
            }

            if (minIndex >= 0)
            {
                vehicleWidget.MoveToPos(_bikeParkPoints[minIndex]);
                _parkCount++;
                CheckFinish();
            }
        }

        /// <summary>
        /// Same nearest-free-point search as OnHitBikePark, over the car park points.
        /// </summary>
        void OnHitCarPark(VehicleWidget vehicleWidget)
        {
            _wrongCount = 0;
            float minDistance = float.PositiveInfinity;
            int minIndex = -1;
            for (int i = 0; i < _carParkPoints.Length; i++)
            {
                if (_carParkPoints[i].childCount == 0)
                {
                    var distance = Vector3.SqrMagnitude(_carParkPoints[i].position - vehicleWidget.transform.position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        minIndex = i;
                    }
                }
            }

            if (minIndex >= 0)
            {
                vehicleWidget.MoveToPos(_carParkPoints[minIndex]);
                _parkCount++;
                CheckFinish();
            }
        }

        /// <summary>
        /// Below five parks it just restarts the delayed hint. At five it starts the finish
        /// sequence instead, and on TV hides the remote cursor.
        /// </summary>
        void CheckFinish()
        {
            if (_parkCount >= vehicleWidgets.Length)
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayParkFinish());
                if (_isTV)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
                return;
            }
            StartHint();
        }

        IEnumerator PlayParkFinish()
        {
            yield return Coro.Wait(1.5f);

            // 播放过关音效
            yield return Coro.Wait(Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche005.ogg", false).Length);
            yield return Coro.Wait(0.3f);

            // 庆祝特效
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");

            // Each vehicle is hidden with its own index passed to Hide.
            for (int i = 0; i < vehicleWidgets.Length; i++) vehicleWidgets[i].Hide(i);
            yield return Coro.Wait(1.3f);
            // Reports completion to whoever called Init.
            _finishCallBack();
        }

        /// <summary>
        /// Chooses a guide target and shows hints for it. A current target is kept until it is
        /// parked correctly or moving; then the first vehicle that is neither becomes the target.
        /// It returns -1 when none qualifies, 0 on TV (no voice), or the length of the prompt voice
        /// otherwise; Hint uses the return value as its wait.
        /// </summary>
        float ShowGuide()
        {
            float returnVal = 0;

            Vector3 pos = Vector3.zero;
            Vector3 pos2 = Vector3.zero;

            // 如果是首次指引，则从头向后找存在未正确停车的交通工具作为目标
            if (_currentGuideIndex < 0)
            {
                for (int i = 0; i < vehicleWidgets.Length; i++)
                {
                    if (!vehicleWidgets[i].isParkRight && !vehicleWidgets[i].isMoveing)
                    {
                        HideGuide(); // 指引目标变成这辆车之前，先清一下
                        _currentGuideIndex = i;
                        break;
                    }
                }
            }
            // 如果已有指引的目标，但目标的交通工具已经停车正确或者正在移动中，清除箭头，寻找下一个需要去的地方
            else
            {
                if (vehicleWidgets[_currentGuideIndex].isParkRight || vehicleWidgets[_currentGuideIndex].isMoveing)
                {
                    HideGuide();
                    _currentGuideIndex = -1;

                    for (var i = 0; i < vehicleWidgets.Length; i++)
                    {
                        if (!vehicleWidgets[i].isParkRight && !vehicleWidgets[i].isMoveing)
                        {
                            _currentGuideIndex = i;
                            break;
                        }
                    }
                }
            }

            // 如果对象无交通工具都停车正确，退出引导
            if (_currentGuideIndex < 0)
            {
                HideGuide();
                return -1; // 交通工具都停车正确，退出引导指定
            }

            pos = vehicleWidgets[_currentGuideIndex].CenterPoint.position; // 指引目标

            // 引导停车
            if (_currentGuideIndex < 2)
            {
                // TV scans free points from the last one backwards while touch scans from the
                // first; if no point is free, pos2 stays at the origin.
                if (_isTV)
                {
                    for (int i = _carParkPoints.Length - 1; i >= 0; i--)
                    {
                        if (_carParkPoints[i].childCount <= 0)
                        {
                            pos2 = _carParkPoints[i].position; // 指引目标2 
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _carParkPoints.Length; i++)
                    {
                        if (_carParkPoints[i].childCount <= 0)
                        {
                            pos2 = _carParkPoints[i].position; // 指引目标2 
                            break;
                        }
                    }
                }
                // Only starts the flash loop when no guide is showing, so repeated calls with the
                // same target do not stack sign sequences; the voice, however, replays every call.
                if (!_isShowingGuide)
                {
                    PlaySign(true);
                }
                if (!_isTV)
                {
                    returnVal = Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche002.ogg", false).Length;
                }
            }
            // 引导停放到规定停车场
            else
            {
                if (_isTV)
                {
                    for (int i = _bikeParkPoints.Length - 1; i >= 0; i--)
                    {
                        if (_bikeParkPoints[i].childCount <= 0)
                        {
                            pos2 = _bikeParkPoints[i].position; // 指引目标2 
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _bikeParkPoints.Length; i++)
                    {
                        if (_bikeParkPoints[i].childCount <= 0)
                        {
                            pos2 = _bikeParkPoints[i].position; // 指引目标2 
                            break;
                        }
                    }
                }
                if (!_isShowingGuide)
                {
                    PlaySign(false);
                }
                if (!_isTV)
                {
                    returnVal = Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche003.ogg", false).Length;
                }
            }
            // 显示拖拽指引
            if (!_isTV)
            {
                // The drag hint from vehicle centre to park point is touch-only and, like the
                // sign, sent once per shown guide.
                if (!_isShowingGuide)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pos, pos2);
                }
            }

            _isShowingGuide = true;

            return returnVal;
        }

        void HideGuide()
        {
            if (_isShowingGuide)
            {
                _isShowingGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                StopPlaySign();
            }
        }

        /// <summary>
        /// Builds an endless loop that tweens the sign's tint to the shine colour over 0.3 s and
        /// back over 0.3 s. Targeting the material lets StopPlaySign kill it with DOKill, and the
        /// link to the sign object ends it if that object is destroyed.
        /// </summary>
        void PlaySign(bool isCar)
        {
            if (isCar)
            {
                DOTween.Sequence().SetTarget(_carParkMarkMat)
                    .SetLink(CarParkSign.gameObject)
                    .Append(DOTween.To(() => _carParkMarkMat.GetColor("_TintColor"), x => _carParkMarkMat.SetColor("_TintColor", x), _shineSignColor, 0.3f).SetEase(Ease.OutSine))
                    .Append(DOTween.To(() => _carParkMarkMat.GetColor("_TintColor"), x => _carParkMarkMat.SetColor("_TintColor", x), _oriSignColor, 0.3f).SetEase(Ease.OutSine))
                    .SetLoops(-1);
            }
            else
            {
                DOTween.Sequence().SetTarget(_bikeParkMarkMat)
                    .SetLink(BikeParkSign.gameObject)
                    .Append(DOTween.To(() => _bikeParkMarkMat.GetColor("_TintColor"), x => _bikeParkMarkMat.SetColor("_TintColor", x), _shineSignColor, 0.3f).SetEase(Ease.OutSine))
                    .Append(DOTween.To(() => _bikeParkMarkMat.GetColor("_TintColor"), x => _bikeParkMarkMat.SetColor("_TintColor", x), _oriSignColor, 0.3f).SetEase(Ease.OutSine))
                    .SetLoops(-1);
            }
        }

        /// <summary>
        /// Kills both signs' loops, then restores the resting tint explicitly so a sign never stays
        /// lit.
        /// </summary>
        void StopPlaySign()
        {
            _carParkMarkMat.DOKill(true);
            _bikeParkMarkMat.DOKill(true);

            _carParkMarkMat.SetColor("_TintColor", _oriSignColor);
            _bikeParkMarkMat.SetColor("_TintColor", _oriSignColor);
        }

        /// <summary>
        /// The flag makes this a one-time registration of all five vehicles as remote-control
        /// buttons.
        /// </summary>
        void BindTVButton()
        {
            if (_isTV && !_isBindTVButton)
            {
                _isBindTVButton = true;
                List<GameObject> gameObjList = new List<GameObject>();
                for (int i = 0; i < vehicleWidgets.Length; i++)
                {
                    gameObjList.Add(vehicleWidgets[i].gameObject);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, gameObjList.ToArray());
            }
        }

        void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                List<GameObject> gameObjList = new List<GameObject>();
                for (int i = 0; i < vehicleWidgets.Length; i++)
                {
                    gameObjList.Add(vehicleWidgets[i].gameObject);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, gameObjList.ToArray());
            }
        }

        /// <summary>
        /// Removes a single button but leaves _isBindTVButton set, so the full removal in OnDispose
        /// still runs for the rest.
        /// </summary>
        void UnbindTVButton(GameObject itemObj)
        {
            if (_isTV && _isBindTVButton)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

        void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

        /// <summary>
        /// The intro sound is stopped and the intro coroutine removed only if StartGame was called;
        /// TV buttons are always unregistered if they were bound.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_beginGameCor != null)
            {
                _soundInfo?.Stop(false, true);
                ChineseCharacterUtility.RemoveCor(_beginGameCor);
            }
            UnbindTVButton();
        }
    }
}
