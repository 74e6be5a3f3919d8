/*
 * Runs a water-gun mini game: while the player holds and drags, a ray from the pointer finds sea,
 * beach and sun-umbrella knives or a tower and makes them react, and progress is counted until a
 * target number of successes ends the round. The setup order matters: InitFinder locates scene
 * objects, FindOutside must run before InitLayerObj (which reads WaterPanel), InitLayerObj loads
 * the character effect prefab and then builds the knife widgets, Init sets up camera, mask and
 * progress bar, and StartGame raises the gun and starts listening for input. CreatKnife then
 * starts a coroutine that refills knives every two seconds. The shared `knifes` list is read by
 * spawning, placement, raycast lookup, TV control and the ending sequence.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cinemachine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using XPI;
using static XPI.Aud;
using Hotfix.ChineseCharacter;
using static XPI.Res;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_GameController : BaseWidgetWithSObject
    {
        //--------------------------------------------------------------私有变量--------------------------------------------------------------//
        #region 私有变量
        private UnityEngine.Camera _cam;
        public UnityEngine.GameObject WaterGun { get; private set; }
        public UnityEngine.GameObject SeaKnife { get; private set; }
        public UnityEngine.GameObject StartObj { get; private set; }
        public UnityEngine.GameObject FirstKnife { get; private set; }
        public UnityEngine.GameObject SecondKnife { get; private set; }
        public UnityEngine.Transform KnifePraent { get; private set; }
        public UnityEngine.Transform Clock { get; private set; }
        public UnityEngine.Transform GuidePosition { get; private set; }
        public UnityEngine.Transform TargetPos { get; private set; }
        public UnityEngine.Camera UICamera { get; private set; }
        public UnityEngine.Transform Image { get; private set; }

        public UnityEngine.GameObject Effect { get; private set; }

        public UnityEngine.Transform CameraPoint { get; private set; }
        public UnityEngine.GameObject WaterEffect { get; private set; }
        public UnityEngine.GameObject WaterPanel { get; private set; }
        public UnityEngine.GameObject Mask { get; private set; }
        private UnityEngine.Transform _outParent;
        private XPI.Res.IRes<UnityEngine.GameObject> _characterRes;

        public UnityEngine.GameObject CurrentRayObj { get; private set; }
        /// <summary>
        /// Incremented once per Succeed call and compared with _targetCount to trigger the ending.
        /// </summary>
        public int succeedCount = 0;
        /// <summary>
        /// Number of sea knives in play, read by Creat to decide refills; Init resets it to 1 for
        /// the single pre-placed sea knife.
        /// </summary>
        public int seaKnifeCount = 3;
        public int sunKnifeCount = 1;
        public int beachKnifeCount = 1;
        /// <summary>
        /// Seconds shown on the clock, decremented once per second by Time_Count.
        /// </summary>
        private int _count_down = 30;

        /// <summary>
        /// Every knife widget the controller tracks. OnDrag matches raycast hits against these by
        /// transform name, which is why spawned sea knives get unique names.
        /// </summary>
        public List<Dao_Knife_Animator> knifes;
        /// <summary>
        /// Sea knives spawned at runtime; an entry is removed again if its placement failed.
        /// </summary>
        public List<Dao_Knife_Animator> guideLists = new List<Dao_Knife_Animator>();
        private Dao_Knife_BeachKnife _firstKnifeBeach;
        private Dao_Knife_BeachKnife _secondKnifeBeach;
        /// <summary>
        /// Successes needed to finish, also passed to the progress bar as its step count.
        /// </summary>
        private int _targetCount = 5;
        public Dao_Knife_WaterGun waterGun;
        public Dao_Knife_Guide knifeGuide;
        public bool isGameStart;
        public bool isGameStartCanClick;
        public Action overFunction;
        /// <summary>
        /// Ten children of the layer parent plus the water panel's first child; GotoEnd moves them
        /// all back to layer 0.
        /// </summary>
        public  UnityEngine.GameObject[] layerObjs;

        /// <summary>
        /// True from a press that did not start over UI until its release; it gates the drag and
        /// release handling in Update.
        /// </summary>
        private bool _isDown;
        /// <summary>
        /// Suffix that keeps spawned sea knife names unique so name-based hit lookup finds the
        /// right one.
        /// </summary>
        private int _index;
        /// <summary>
        /// Seconds the pointer has been held; OnDrag raycasts only once this passes 0.2.
        /// </summary>
        private float _time;
        private ILRuntime.Redstone.ITimeHandler _upHandler;
        private ILRuntime.Redstone.ITimeHandler _delayHandler;
        private List<ILRuntime.Redstone.ITimeHandler> _repeating;
        private CoroutineID _genarateCor;
        private IAudioPlaybackInfo _loopInfo;

        private Dao_Knife_Tower _tower;
        /// <summary>
        /// When true, Time_Count does nothing after the countdown reaches zero, so the timer cannot
        /// end the round.
        /// </summary>
        public bool isUseTime = true;

        private string _character;
        /// <summary>
        /// True only during the first 0.2 s after OnDown; a release inside that window plays a
        /// short one-shot sound instead of the looping spray sound.
        /// </summary>
        private bool _isClick;

        /// <summary>
        /// Non-null while a TV-triggered shot sequence runs; it blocks further Enter presses until
        /// the sequence clears it.
        /// </summary>
        private Tween _shootTween;
        #endregion



        #region 初始化：加载完成后会回调该方法


        protected Dao_Knife_GameController(UnityEngine.Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// WaterPanel must already be set by FindOutside, or filling slot 10 fails. The knife list
        /// is only built after the prefab load succeeds and the widget is not disposed, so `knifes`
        /// stays null until then.
        /// </summary>
        public async void InitLayerObj(string character, UnityEngine.Transform parent, UnityEngine.Transform iw,UnityEngine.Transform tower)
        {
            _character = character;
            _outParent = iw;

            // Slots 0 to 9 take the first ten children of parent, so parent needs at least ten
            // children; slot 10 takes the water panel's first child.
            layerObjs = new UnityEngine.GameObject[11];
            for (int i = 0; i < layerObjs.Length; i++)
            {
                if(i<10)
                {
                    layerObjs[i] = parent.GetChild(i).gameObject;
                }
                else
                {
                    layerObjs[i] = WaterPanel.transform.GetChild(0).gameObject;
                }
            }

            _tower = this.AddWidget<Dao_Knife_Tower>(tower);
            _tower.FindOutside(iw);
            _characterRes = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("_segment#interaction/prefab/charactereffect.prefab", this.Token);
            if (IsDisposed || _characterRes == null)
                return;
            InitLists();
        }

        /// <summary>
        /// Paths are relative to this widget's transform. FirstKnife and SecondKnife are children 3
        /// and 5 of the start-props object, and KnifePraent and TargetPos resolve to the same spawn
        /// parent.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            WaterGun = FindObject("Gun", transform);
            SeaKnife = FindObject("开始道具集合/文具刀海里 (4)", transform);
            StartObj = FindObject("开始道具集合", transform);
            FirstKnife = FindObject("开始道具集合", transform).transform.GetChild(3).gameObject;
            SecondKnife = FindObject("开始道具集合", transform).transform.GetChild(5).gameObject;
            KnifePraent = FindObject("生成小刀父物体", transform).transform;
            GuidePosition = FindObject("Guide", transform).transform;
            TargetPos = FindObject("生成小刀父物体", transform).transform;

            Effect = FindObject("Gun/新汉字-新字教学-第15课道具-水枪/通用水枪喷水", transform);
        }
        /// <summary>
        /// The list starts with three pre-placed knives in a fixed order: sea at index 0, beach at
        /// index 1 (kept as _firstKnifeBeach) and sun umbrella at index 2. CreatKnife relies on
        /// indexes 0 and 1.
        /// </summary>
        private void InitLists()
        {
            knifes = new List<Dao_Knife_Animator>();
            UnityEngine.Transform parent = transform.Find("开始道具集合");
            knifes.Add(AddWidget<Dao_Knife_SeeKnife>(parent.Find("文具刀海里 (2)")));
            _firstKnifeBeach = AddWidget<Dao_Knife_BeachKnife>(parent.Find("文具刀沙滩"));
            _firstKnifeBeach.FindOutside(_outParent);
            knifes.Add(_firstKnifeBeach);
            knifes.Add(AddWidget<Dao_Knife_SunUmbrella>(parent.Find("文具刀太阳椅")));
            waterGun = AddWidget<Dao_Knife_WaterGun>(WaterGun.transform);
            waterGun.FindOutside(_outParent);
            // OnDisable clears _isDown so a press cut off by disabling does not leave the drag
            // state stuck.
            gameObject.HandleOnDisableEvent(OnDisable);
            for (int i = 0; i < knifes.Count; i++)
            {
                knifes[i].SetGameController(this);

                // Needs the prefab loaded in InitLayerObj, which is why this method runs only
                // after that await.
                knifes[i].SetCharacter(_characterRes.Result, _character);
            }

            knifeGuide = AddWidget<Dao_Knife_Guide>(GuidePosition);
            knifeGuide.gun = waterGun;
            // The guide and the gun hold references to each other.
            waterGun.guide = knifeGuide;

        }


        /// <summary>
        /// Must be called before InitLayerObj and Init, which use WaterPanel, Mask and CameraPoint.
        /// </summary>
        public void FindOutside(UnityEngine.Transform outParent)
        {
            WaterPanel = FindObject("PageItems/水面 (1)", outParent);
            Mask = FindObject("遮罩", outParent);
            CameraPoint = FindObject("CameraPoint (1)", outParent).transform;
        }

        private void InitBar()
        {
            AppCore.UI.Show(UIs.WndNormalBar);

            // Places the progress bar at y 310 with _targetCount steps; each later upprecent
            // notification advances it one step.
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", new UnityEngine.Vector3(0, 310, 0), "z_0x5200.seg/texture/baricon.png", _targetCount);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
        }


        /// <summary>
        /// Resets the sea count to the single pre-placed sea knife and moves the scene camera. It
        /// also caches the main camera, which input raycasts need before StartGame enables Update.
        /// </summary>
        public void Init()
        {
            seaKnifeCount = 1;
            WaterPanel.SetActive(true);

            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint.transform, 0.5f);
            StartObj.SetActive(true);

            knifes[0].gameObject.SetActive(true);
            knifeGuide.Init(this);
            isGameStart = false;
            InitBar();

            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;

            // Mask children are switched on 0.5 s later. The handle is kept so CancelInvoke can
            // cancel it.
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                for (int i = 0; i < Mask.transform.childCount; i++)
                {
                    Mask.transform.GetChild(i).gameObject.SetActive(true);
                }
            }, 0.5f);
        }

        /// <summary>
        /// Preloads the spray effect and puts its first child on layer 12 before the gun rises in.
        /// </summary>
        public void StartGame()
        {
            EffectManager.PreloadHolders("通用水枪喷水", Effect);
            if (Effect.transform.childCount > 0)
            {
                Effect.transform.GetChild(0).ChangeLayer(12);
            }
            WaterGun.SetActive(true);
            GunInGunOut(true);
        }

        #endregion

        #region 更新


        /// <summary>
        /// Picks an index with weight proportional to rate. It draws target in [1, total] and
        /// returns the first i whose running sum exceeds target; if none does, it returns 0. With
        /// {20, 80} and 100: targets 1 to 19 give 0, 20 to 99 give 1, and 100 falls through to 0,
        /// so index 0 comes up 20 times in 100.
        /// </summary>
        public int Rand(int[] rate, int total)
        {
            int target = UnityEngine.Random.Range(1, total + 1);
            int index = 0;
            for (int i = 0; i < rate.Length; i++)
            {
                index += rate[i];
                if (target < index)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Spawns two sea knives, shows the pre-placed sea knife and pops the beach knife in by
        /// scale. The DOKill stops any scale tween still running on it before the new one starts.
        /// </summary>
        public void CreatKnife()
        {
            CreatSeaKnife(2);

            knifes[0].gameObject.SetActive(true);


            knifes[1].transform.DOKill();

            knifes[1].gameObject.SetActive(true);
            knifes[1].transform.DOScale(1, 0.2f).SetLink(knifes[1].gameObject);
            // Only the latest coroutine id is stored, because Creat restarts itself each cycle.
            _genarateCor = ChineseCharacterUtility.StartCor(RefSObject, Creat());

        }

        /// <summary>
        /// Runs every 2 s. A missing beach knife is always restored, and with one beach knife there
        /// is a 20% chance of a second, but only while clicks are allowed. One or fewer sea knives
        /// spawns two, and exactly two sea knives has a 20% chance of spawning one. The loop ends
        /// only when RemoveAllCor stops it.
        /// </summary>
        IEnumerator Creat()
        {
            yield return Coro.Wait(2);
            if (beachKnifeCount == 0)
            {
                CreatBrachKnife(1);
            }
            else if (beachKnifeCount == 1 && isGameStartCanClick)
            {
                if (Rand(new int[2] { 20, 80 }, 100) == 0)
                {
                    CreatBrachKnife(2);
                }
            }
            if (seaKnifeCount <= 1)
            {
                CreatSeaKnife(2);
            }
            else if (seaKnifeCount == 2)
            {
                if (Rand(new int[2] { 20, 80 }, 100) == 0)
                {
                    CreatSeaKnife(1);
                }
            }
            _genarateCor = ChineseCharacterUtility.StartCor(RefSObject, Creat());
        }

        /// <summary>
        /// Count 1 reactivates the first beach knife and re-registers its widget if it is no longer
        /// in the list. Any other count lazily creates the second beach widget once, activates it,
        /// and sets the beach count to 2.
        /// </summary>
        private void CreatBrachKnife(int count)
        {
            if (count == 1)
            {
                FirstKnife.SetActive(true);
                beachKnifeCount = 1;

                if (!knifes.Contains(_firstKnifeBeach))
                {
                    _firstKnifeBeach = AddWidget<Dao_Knife_BeachKnife>(FirstKnife.transform);
                    _firstKnifeBeach.FindOutside(_outParent);
                    _firstKnifeBeach.SetGameController(this);
                    _firstKnifeBeach.SetCharacter(_characterRes.Result, _character);
                    knifes.Add(_firstKnifeBeach);
                }


            }
            else
            {
                if (_secondKnifeBeach == null)
                {
                    _secondKnifeBeach = AddWidget<Dao_Knife_BeachKnife>(SecondKnife.transform);
                    _secondKnifeBeach.FindOutside(_outParent);
                    _secondKnifeBeach.SetGameController(this);
                }
                SecondKnife.SetActive(true);

                beachKnifeCount = 2;


                if (!knifes.Contains(_secondKnifeBeach))
                {
                    _secondKnifeBeach.SetCharacter(_characterRes.Result, _character);
                    knifes.Add(_secondKnifeBeach);
                }

            }
        }

        /// <summary>
        /// Count 1 clones the sea template under the spawn parent at a spaced random spot. The
        /// clone is counted and listed at once, so a following GetPos call already keeps clear of
        /// it. Any other count spawns one now and one 0.2 s later.
        /// </summary>
        private void CreatSeaKnife(int count)
        {
            if (count == 1)
            {
                var go = UnityEngine.GameObject.Instantiate(SeaKnife, KnifePraent);
                go.name = "海里" + _index;
                _index ++;
                go.transform.localPosition = GetPos();

                go.transform.localEulerAngles = new UnityEngine.Vector3(0, 180, 0);
                Dao_Knife_SeeKnife seaKnife = AddWidget<Dao_Knife_SeeKnife>(go.transform);
                seaKnife.SetGameController(this);

                seaKnife.SetCharacter(_characterRes.Result, _character);
                knifes.Add(seaKnife);
                seaKnifeCount++;
                guideLists.Add(seaKnife);

                // GetPos returns Vector3.zero when it cannot find a free spot. In that case the
                // knife is taken out of the lists and the count again instead of being shown;
                // otherwise it is activated and its animation starts.
                _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    if (go.transform.localPosition == UnityEngine.Vector3.zero)
                    {
                        knifes.Remove(seaKnife);

                        seaKnifeCount--;
                        guideLists.Remove(seaKnife);
                        return;
                    }

                    go.SetActive(true);
                    seaKnife.StartAnimation();

                }, 0.1f);
            }
            else
            {
                CreatSeaKnife(1);

                _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    CreatSeaKnife(1);
                }, 0.2f);
            }

        }

        /// <summary>
        /// Each success advances the bar after a 1 s delay. Equality with _targetCount means the
        /// ending fires only once. At the target, pending invokes are cancelled first (including
        /// the bar step just scheduled, which GotoEnd sends itself). All coroutines, the Creat loop
        /// among them, are removed before GotoEnd starts, so GotoEnd is not removed with them.
        /// </summary>
        public void Succeed()
        {
            succeedCount++;

            _upHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            }, 1f);


            if (succeedCount == _targetCount)
            {
                isGameStartCanClick = false;
                CancelInvoke();
                ChineseCharacterUtility.RemoveAllCor(RefSObject);
                ChineseCharacterUtility.StartCor(RefSObject, GotoEnd());
                for (int i = 0; i < knifes.Count; i++)
                {
                    if (knifes[i] != null)
                    {
                        knifes[i].isFinish = true;
                    }
                }
            }

        }

        /// <summary>
        /// Lowers the gun, waits 1.1 s to advance the bar for the final success, then waits 0.9 s
        /// more. It then shrinks every knife to zero over 0.2 s and destroys it, returns layers to
        /// 0, hides the bar, shows the finish effect and calls overFunction.
        /// </summary>
        IEnumerator GotoEnd()
        {
            GunInGunOut(false);
            yield return Coro.Wait(1.1f);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            yield return Coro.Wait(0.9f);
            for (int i = 0; i < knifes.Count; i++)
            {
                UnityEngine.GameObject obj = knifes[i].gameObject;
                DG.Tweening.TweenSettingsExtensions.OnComplete(obj.transform.DOScale(0, 0.2f).SetLink(obj), delegate ()
                {
                    UnityEngine.Object.Destroy(obj);
                });
            }

            for (int i = 0; i < layerObjs.Length; i++)
            {
                layerObjs[i].transform.ChangeLayer(0);
            }

            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

            WaterGun.transform.ChangeLayer(0);

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            overFunction?.Invoke();
        }

        /// <summary>
        /// Cancels only the handles currently stored, which are the most recently scheduled delay
        /// and bar step.
        /// </summary>
        private void CancelInvoke()
        {
            if (_delayHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }

            if (_upHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_upHandler);
            }
        }

        /// <summary>
        /// Slides the clock to local y 260 over 0.5 s, then shows the count and ticks Time_Count
        /// every second.
        /// </summary>
        public void CountDown()
        {
            DG.Tweening.TweenSettingsExtensions.OnComplete(Clock.DOLocalMoveY(260, 0.5f).SetLink(Clock.gameObject), delegate ()
            {
                Clock.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "" + _count_down;
                _repeating = ChineseCharacterUtility.InvokeRepeating(RefSObject, Time_Count, 1, 1);
            });
        }

        /// <summary>
        /// Counts down to zero. After that, if isUseTime is false, it disables the knife colliders,
        /// cancels pending invokes and coroutines, and calls overFunction.
        /// </summary>
        private void Time_Count()
        {
            if (_count_down > 0)
            {
                _count_down--;
                Clock.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "" + _count_down;
            }
            else
            {
                if (isUseTime) { return; }
                CloseCollider();
                CancelInvoke();
                ChineseCharacterUtility.RemoveAllCor(RefSObject);
                overFunction?.Invoke();
            }
        }

        #endregion

        //--------------------------------------------------------------公用方法--------------------------------------------------------------//
        #region 公用方法

        public void CloseCollider()
        {
            // Only sea and beach knives lose their drag collider and animation; other knife types
            // are left as they are.
            for (int i = 0; i < knifes.Count; i++)
            {
                if (knifes[i].GetCurrentType() == KnifeType.Sea)
                {
                    knifes[i].dragEvent3D.enabled = false;
                    knifes[i].StopAnimation();
                }
                else if (knifes[i].GetCurrentType() == KnifeType.Beach)
                {
                    knifes[i].dragEvent3D.enabled = false;
                    knifes[i].StopAnimation();
                }
            }
        }

        /// <summary>
        /// Converts a screen position to a world point 7 units in front of the scene camera.
        /// </summary>
        public UnityEngine.Vector3 UIScreenToWorldPoint(UnityEngine.Vector3 uiPostion)
        {
            uiPostion.z = 7f;
            uiPostion = _cam.ScreenToWorldPoint(uiPostion);
            return uiPostion;
        }

        /// <summary>
        /// Registered only once the gun has risen in. A press that does not start over UI begins a
        /// hold. While held, each frame runs OnDrag and returns early, so the release check is
        /// skipped that frame. A release ends the hold. OnDown, OnDrag and OnUp run only while the
        /// guide allows shooting, but _isDown is tracked regardless.
        /// </summary>
        private void Update()
        {
            #region 水枪
            if (UnityEngine.Input.GetMouseButtonDown(0) || (UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began))
            {

                if (!ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    if (knifeGuide.canGunShoot)
                    {
                        OnDown();
                    }
                    _isDown = true;
                }
            }
            else
            {
                if (_isDown)
                {
                    if (UnityEngine.Input.GetMouseButton(0) || (UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved))
                    {

                        if (_isDown)
                        {
                            if (knifeGuide.canGunShoot)
                            {
                                OnDrag();
                            }

                        }
                        return;
                    }
                }

                if (UnityEngine.Input.GetMouseButtonUp(0) || (UnityEngine.Input.touchCount > 0 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Ended))
                {
                    if (_isDown)
                    {
                        if (knifeGuide.canGunShoot)
                        {
                            OnUp();
                        }
                        _isDown = false;
                    }
                }
            }
            #endregion

        }

        /// <summary>
        /// Stops the guide, tells the tower a press is active, resets the hold timer and starts the
        /// spray effect. If the pointer is still down after 0.2 s, it replaces any earlier loop
        /// with a looping spray sound that fades in over 0.3 s.
        /// </summary>
        private void OnDown()
        {
            knifeGuide.DonwToStopGuide();
            _tower.isClick = true;
            _time = 0;
            _isClick = true;
            EffectManager.PlayHolders("通用水枪喷水", Effect);
            ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () =>
            {
                _isClick = false;
                if (_isDown)
                {
                    _loopInfo?.Dispose();
                    _loopInfo = Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06205.ogg", new PlayOptions()
                    {
                        FadeOptions = new FadeOptions(0, 0.3f, 1.0f),
                        Loop = true,
                    });
                }
            });
        }
        /// <summary>
        /// After 0.2 s of holding, it casts a ray each frame from the pointer shifted 5 pixels up.
        /// A hit on "Cube (2)" is ignored, the first knife whose name matches the hit gets OnTouch,
        /// and otherwise any collider whose name contains 城堡 makes the tower shoot.
        /// </summary>
        private void OnDrag()
        {
            _time += UnityEngine.Time.deltaTime;
            if (_time > 0.2f)
            {
                UnityEngine.Vector3 touchPoint = new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y + 5f, UnityEngine.Input.mousePosition.z);
                UnityEngine.Ray ray = _cam.ScreenPointToRay(touchPoint);
                UnityEngine.RaycastHit hit;
                if (UnityEngine.Physics.Raycast(ray, out hit))
                {
                    string name = hit.collider.name;
                    if (name == "Cube (2)") return;
                    for (int i = 0; i < knifes.Count; i++)
                    {

                        if (name == knifes[i].transform.name)
                        {
                            knifes[i].OnTouch();
                            return;
                        }
                    }

                    if (name.Contains("城堡"))
                    {
                        _tower.Shoot();
                    }
                }
            }
        }

        /// <summary>
        /// A release while _isClick is still true means a tap shorter than 0.2 s, so only the
        /// one-shot sound plays. The spray effect and looping sound are stopped and the hold state
        /// is reset.
        /// </summary>
        private void OnUp()
        {
            knifeGuide.OnUpToGuide();
            _tower.isClick = false;
            if(_isClick)
            Audio.Sound.Play("z_0x5200.seg/audio/sound/sfxcgxzdao06206.ogg", false);
            _isClick = false;
            EffectManager.StopHolders("通用水枪喷水", Effect);
            _loopInfo?.Stop(false, true);
            _time = 0;
            _isDown = false;
        }

        private UnityEngine.Vector3 GetPos()
        {
            return Getposss();
        }

        /// <summary>
        /// Draws x in [-1.563, 2.8] and z in [0, 1] at y -0.7, and rejects any candidate within 2
        /// units of a current sea knife's local position. For example, with a knife at (0, -0.7,
        /// 0.5), (1, -0.7, 0.5) is 1 away and redrawn, while (2.5, -0.7, 0) is about 2.55 away and
        /// accepted. With no sea knives the first draw is accepted; after 10000 tries it returns
        /// Vector3.zero, which CreatSeaKnife treats as failure.
        /// </summary>
        private UnityEngine.Vector3 Getposss()
        {
            float x = UnityEngine.Random.Range(-1.563f, 2.8f);
            float y = -0.7f;
            float z = UnityEngine.Random.Range(0, 1f);
            bool isbool = true;

            int count = 0;
            List<UnityEngine.Transform> _nearKnifes = new List<UnityEngine.Transform>();
            for (int i = 0; i < knifes.Count; i++)
            {
                if (knifes[i] != null && knifes[i].transform != null)

                {
                    if (knifes[i].GetCurrentType() == KnifeType.Sea)
                    {
                        _nearKnifes.Add(knifes[i].transform);
                    }
                }
            }
            while (isbool)
            {
                count++;
                int tempCount = 0;
                UnityEngine.Vector3 tempVec = new UnityEngine.Vector3(x, y, z);
                for (int i = 0; i < _nearKnifes.Count; i++)
                {
                    if (_nearKnifes[i] != null && _nearKnifes[i].transform != null)

                    {
                        if (UnityEngine.Vector3.Distance(tempVec, _nearKnifes[i].transform.localPosition) < 2f)
                        {
                            x = UnityEngine.Random.Range(-1.563f, 2.8f);
                            z = UnityEngine.Random.Range(0, 1f);
                            break;
                        }
                        tempCount++;
                    }
                }
                if (tempCount == _nearKnifes.Count || count >= 10000)
                {
                    isbool = false;
                    if (count >= 10000)
                    {
                        return UnityEngine.Vector3.zero;
                    }
                    return tempVec;
                }
            }
            return UnityEngine.Vector3.zero;
        }

        public void ShowEffect()
        {
        }

        /// <summary>
        /// True raises the gun to world y 2.17 over 0.5 s, then hooks pause and update events and
        /// starts the guide, gun, tower and TV input. False stops TV input, sound, gun and effect,
        /// and blocks shooting. Update stays hooked but does nothing further because shooting is
        /// blocked. The gun then drops to y -1 and is deactivated.
        /// </summary>
        public void GunInGunOut(bool bo)
        {
            if (bo)
            {
                DG.Tweening.TweenSettingsExtensions.OnComplete(WaterGun.transform.DOMoveY(2.17f, 0.5f).SetLink(WaterGun), delegate ()
                {
                    gameObject.HandleApplicationPauseEvent(OnApplicationPause);
                    gameObject.HandleUpdateEvent(Update);
                    knifeGuide.StartGuide();
                    waterGun.Start();
                    _tower.Start();
                    TVListenSwitch(true);
                });
                waterGun.isclick = true;
            }
            else
            {
                TVListenSwitch(false);
                _loopInfo?.Dispose();
                waterGun.Stop();
                EffectManager.HideHolders("通用水枪喷水", Effect);
                knifeGuide.canGunShoot = false;
                DG.Tweening.TweenSettingsExtensions.OnComplete(WaterGun.transform.DOMoveY(-1, 0.5f).SetLink(WaterGun), delegate ()
                {
                    WaterGun.SetActive(false);
                });

            }
        }

        protected virtual void OnDisable()
        {
            _isDown = false;
        }

        /// <summary>
        /// The event payload is a bool. Pausing mid-hold releases the spray so its effect and sound
        /// do not keep running.
        /// </summary>
        private void OnApplicationPause(object obj)
        {
            bool isPause = (bool)obj;
            if (isPause && _isDown)
            {
                if (knifeGuide.canGunShoot)
                {
                    OnUp();
                }
                _isDown = false;
            }
        }

        /// <summary>
        /// Releases the sound, TV listener, every stored and remaining invoke and all coroutines,
        /// then unhooks Update if the game object still exists.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _loopInfo?.Dispose();
            TVListenSwitch(false);
            if (_delayHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }

            if (_upHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_upHandler);
            }

            if (_repeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_repeating);
            }

            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            if (null == gameObject)
            {
                return;
            }

            gameObject.UnHandleUpdateEvent(Update);
        }

        #endregion

        /// <summary>
        /// Acts only on the default remote manifest. Enter aims the gun at the first active,
        /// clickable knife with nonzero scale, 0.5 above it for sea knives and 4 for the rest. It
        /// then fakes a press: OnDown, OnTouch on that knife after 0.3 s, and OnUp 0.2 s later,
        /// which also clears the tween.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if ((RemoteControlButton)buttonObject == RemoteControlButton.Enter)
            {
                if (_shootTween != null)
                    return;

                for (int i = 0; i < knifes.Count; i++)
                {
                    var knifeAnimator = knifes[i];
                    var knife = knifeAnimator.transform;
                    if (knifeAnimator.gameObject.activeInHierarchy && knifeAnimator.isCanClick && knife.localScale.x != 0)
                    {
                        if (knifeAnimator.type == KnifeType.Sea)
                        {
                            waterGun.transform.LookAt(knife.position + new UnityEngine.Vector3(0, 0.5f, 0));
                        }
                        else
                        {
                            waterGun.transform.LookAt(knife.position + new UnityEngine.Vector3(0, 4, 0));
                        }

                        OnDown();
                        _shootTween = DOTween.Sequence().AppendInterval(0.3f)
                            .AppendCallback(knifeAnimator.OnTouch).AppendInterval(0.2f).AppendCallback(() =>
                            {
                                OnUp();
                                _shootTween = null;
                            }).SetLink(gameObject);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless running on TV, so the add and remove calls in GunInGunOut and
        /// OnDispose have no effect on other devices.
        /// </summary>
        private void TVListenSwitch(bool enable)
        {
            if (!ChineseCharacterUtility.IsTV())
                return;

            if (enable)
            {
                RemoteControlManager.Caster.Add("HandlePress", new Action<object>(OnPressTVButton));
                return;
            }

            RemoteControlManager.Caster.Remove("HandlePress", new Action<object>(OnPressTVButton));
        }
    }
}
