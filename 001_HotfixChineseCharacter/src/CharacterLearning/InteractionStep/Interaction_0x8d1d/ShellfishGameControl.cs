/*
 * Runs a three-round shellfish game. Each round clones shellfish, starfish and crab templates onto
 * shuffled scene points, and each clone is handed the sand-pit drop position and this controller.
 * When an item reports a shellfish through GetBeiToUI, a red character model fades in and flies
 * along a curved path to the progress-bar icon, then the sand pit reopens or the next round is
 * built; other objects only trigger a hint and shrink away. FindOutside must run before InitGame,
 * since InitGame and the spawning it starts use the renderer and drop point cached there;
 * StartGame then shows the bar and enables dragging. _seaObjItems holds the live draggable clones
 * and is shared by drag toggling, hints and TV remote bindings, while _shellFishItems holds the
 * shellfish still waiting to be collected.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d1d
{
    public class ShellfishGameControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Invoked from the timed chain in GetBeiToUI once _level moves past the last round.
        /// </summary>
        public Action finishAction;
        #region 成员变量
        //节点
        public GameObject RedBei { get; private set; }
        public GameObject PointsParent { get; private set; }
        public GameObject Crab { get; private set; }
        public GameObject OriSeaObjParent { get; private set; }
        public GameObject CameraPosTF { get; private set; }
        public GameObject ChangeToBeiEF { get; private set; }
        public GameObject FlyEF { get; private set; }
        /// <summary>
        /// Templates taken from SeaObjs in Initialize; GenerateSeaObj instantiates copies of them,
        /// so the templates themselves are never placed.
        /// </summary>
        public GameObject[] shellfishs;
        public GameObject[] starfishs;
        private Renderer _sandBeiRender;
        private Renderer _redBeiRender;
        private Transform _putSeaObjPos;
        private int _level;
        /// <summary>
        /// Shellfish per round, indexed by _level: 1, 2 and 3, six in total.
        /// </summary>
        private readonly int[] _shellFishNums = new int[3] { 1, 2, 3 };
        /// <summary>
        /// Total objects per round, shellfish included; the remainder is split between starfish and
        /// crabs. InitProgress sizes the bar as _seaObjNums[2] - 1 = 6, matching the 1 + 2 + 3
        /// shellfish.
        /// </summary>
        private readonly int[] _seaObjNums = new int[3] { 1, 4, 7 };
        /// <summary>
        /// Original pose captured in InitDate; the position is restored after each flight, and the
        /// scale is restored before each fade-in.
        /// </summary>
        private Vector3 _redBeiVec;
        private Vector3 _redBeiScale;
        /// <summary>
        /// Shellfish collected in the current round; it resets to 0 when the round advances.
        /// </summary>
        private int _collectNum;
        /// <summary>
        /// Stays false until the first IsAllCanDrag(false). It picks the 0 s first hint over the 5
        /// s later hints, and the first shellfish over a random one in GuideTip.
        /// </summary>
        private bool _isGuideOver = false;
        /// <summary>
        /// While true, another non-shellfish pick won't start the same voice line again.
        /// </summary>
        private bool _isPlayNotShellfish = false;
        private AudioHintManagerWidget _audioHintManager;
        private Camera _sceneCamera;
        private Vector3 _barIconPos;
        private XPI.Aud.IAudioPlaybackInfo _loopSound;
        /// <summary>
        /// Spawn points read from PointsParent, rebuilt on every GenerateSeaFoods.
        /// </summary>
        private List<Transform> _allPosList = new List<Transform>();
        /// <summary>
        /// Clones still on the board; collected or rejected items are removed, which also removes
        /// them from drag toggling and TV binding.
        /// </summary>
        private List<BeiSeaObjItem> _seaObjItems = new List<BeiSeaObjItem>();
        private List<BeiSeaObjItem> _shellFishItems = new List<BeiSeaObjItem>();
        private string _character;
        private bool _isTV = false;
        /// <summary>
        /// Set only by BindTVButton, so UnbindTVButton has nothing to undo before a bind has
        /// happened.
        /// </summary>
        private bool _isBindTVButton = false;
        /// <summary>
        /// 沙坑
        /// </summary>
        public GameObject SandBei { get; private set; }
        /// <summary>
        /// 放置特效
        /// </summary>
        public GameObject PutDownEF { get; private set; }
        /// <summary>
        /// 海浪上涌特效
        /// </summary>
        public GameObject SeaWaveEF { get; private set; }
        /// <summary>
        /// 海面上待机
        /// </summary>
        public GameObject SeaIdleEF { get; private set; }

        /// <summary>
        /// 获取UICamera
        /// </summary>
        public Camera UICamera { get; private set; }
        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="transform"></param>
        protected ShellfishGameControl(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// 查找节点
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPosTF = BaseView.FindObject("CameraPos", transform);
            PointsParent = BaseView.FindObject("PointsParent", transform);
            RedBei = BaseView.FindObject("新汉字-新字教学-汉字贝-贝字", transform);
            Crab = BaseView.FindObject("SeaObjs/螃蟹", transform);
            OriSeaObjParent = BaseView.FindObject("SeaObjs", transform);
            ChangeToBeiEF = BaseView.FindObject("沙坑过渡特效", transform);
            FlyEF = BaseView.FindObject("新汉字-新字教学-汉字贝-贝字/贝字拖尾特效", transform);
        }
        /// <summary>
        /// 查找外部节点
        /// </summary>
        /// <param name="outParent"></param>
        public void FindOutside(Transform outParent)
        {
            SandBei = BaseView.FindObject("贝-沙坑", outParent);
            PutDownEF = BaseView.FindObject("贝-沙坑/贝壳放置特效", outParent);
            SeaWaveEF = BaseView.FindObject("新汉字-新字教学-汉字贝-水面/沙滩海浪上涌特效", outParent);
            SeaIdleEF = BaseView.FindObject("新汉字-新字教学-汉字贝-水面/沙滩海浪上涌特效_待机", outParent);
            // PutDownEF starts as a child of the sand pit; moving it to outParent keeps it from
            // being deactivated when GetBeiToUI hides SandBei.
            PutDownEF.transform.SetParent(outParent);
            // InitDate relies on SandBei and the effects found just above, so it runs last.
            InitDate();
        }
        /// <summary>
        /// 初始化节点
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            UICamera = AppCore.UI.uiCamera;

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            shellfishs = new GameObject[3];
            starfishs = new GameObject[2];
            // Child order under SeaObjs matters: indices 0 to 2 are the shellfish templates and 3
            // to 4 the starfish.
            for (int i = 0; i < 3; i++)
            {
                shellfishs[i] = OriSeaObjParent.transform.GetChild(i).gameObject;
            }
            for (int i = 0; i < 2; i++)
            {
                starfishs[i] = OriSeaObjParent.transform.GetChild(i + 3).gameObject;
            }
            // InitProgress is async void and is not awaited, so _sceneCamera stays null until it
            // completes.
            InitProgress();

            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV) { RemoteControlManager.IsShowCursor = false; }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDate()
        {
            // SandBei child 1 is the drop position handed to every item, and child 0 carries the
            // blend material animated in IsShowSandBei.
            _putSeaObjPos = SandBei.transform.GetChild(1);
            _sandBeiRender = SandBei.transform.GetChild(0).GetComponent<Renderer>();

            _redBeiVec = RedBei.transform.position;
            _redBeiScale = RedBei.transform.localScale;
            // RedBei stays active but is hidden by zero scale until GetBeiToUI restores
            // _redBeiScale.
            RedBei.transform.localScale = Vector3.zero;
            _redBeiRender = RedBei.GetComponent<Renderer>();

            IsShowPutDownEF(false);
            ChangeToBeiEF.SetActive(false);
            FlyEF.SetActive(false);
            SeaWaveEF.SetActive(false);
            SeaIdleEF.SetActive(false);
        }
        #endregion

        #region 游戏逻辑
        /// <summary>
        /// 海面待机显示
        /// </summary>
        public void ShowSeaIdle()
        {
            IsShowEF(SeaIdleEF, true);
            // Handle kept so StopSeaIdleEF and OnDispose can stop the looping sound.
            _loopSound = Audio.Sound.Play("z_0x8d1d.seg/audio/sound/sfxcgxzbei16802.ogg", true);
        }

        /// <summary>
        /// 进入游戏初始化数据
        /// </summary>
        /// <param name="character"></param>
        public void InitGame(string character)
        {
            _character = character;
            // The renderer gets a copy of its material set to render queue 3012, which GetBeiToUI
            // later fades through materials[0].
            Material res = new Material(_redBeiRender.material);
            res.renderQueue = 3012;
            _redBeiRender.material = res;

            GenerateSeaFoods();
        }
        /// <summary>
        /// 初始化进度条
        /// </summary>
        public async void InitProgress()
        {
            await AppCore.UI.ShowAsync(UIs.WndNormalBar);
            // Each await can finish after the widget is disposed, so the method stops before
            // touching any more state.
            if (IsDisposed)
            {
                return;
            }
            // Passes the bar position, icon texture, step count 6 and a false flag to the bar
            // setup.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(-800, 25, 0), "z_0x8d1d.seg/texture/汉字贝.png", _seaObjNums[2] - 1,false);
            if (IsDisposed)
            {
                return;
            }
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }
        /// <summary>
        /// 开始游戏
        /// </summary>
        public void StartGame()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            // Enabling drag also binds TV buttons and starts the hint timer.
            IsAllCanDrag(true);
        }
        /// <summary>
        /// 生成海底景物
        /// </summary>
        private void GenerateSeaFoods()
        {
            _seaObjItems.Clear();
            _allPosList.Clear();
            _allPosList = new List<Transform>();
            for (int i = 0; i < PointsParent.transform.childCount; i++)
            {
                _allPosList.Add(PointsParent.transform.GetChild(i));
            }
            // Point 0 is kept out of the shuffle and put back at the front. The first clone,
            // always a shellfish, therefore lands on PointsParent child 0, which is where the
            // new-player guide in GuideTip points.
            Transform hidePos = _allPosList[0];
            _allPosList.RemoveAt(0);
            List<Transform> allRandomPosList = new List<Transform>(_allPosList);
            ChineseCharacterUtility.OutOfOrder<Transform>(allRandomPosList);
            allRandomPosList.Insert(0, hidePos);

            List<int> nums = new List<int>();
            nums.Clear();
            // The returned values are used as indices into shellfishs, one per shellfish in this
            // round.
            nums = ChineseCharacterUtility.NoRepeatSelectEvent(shellfishs.Length, _shellFishNums[_level]);
            for (int i = 0; i < _shellFishNums[_level]; i++)
            {
                // Each spawn takes the front point and removes it, so PointsParent needs at least
                // _seaObjNums[_level] children; round 2 needs seven.
                GenerateSeaObj(allRandomPosList[0], 0, nums[i]);
                allRandomPosList.RemoveAt(0);
            }
            int otherNum = _seaObjNums[_level] - _shellFishNums[_level];
            if (otherNum != 0)
            {
                // Unity's int Random.Range excludes the upper bound. In round 1, otherNum = 4 - 2
                // = 2, Range(1, 2) is always 1, so one starfish and one crab are spawned.
                int starFishNum = UnityEngine.Random.Range(1, otherNum);
                nums.Clear();
                nums = ChineseCharacterUtility.NoRepeatSelectEvent(starfishs.Length, starFishNum);
                for (int i = 0; i < starFishNum; i++)
                {
                    GenerateSeaObj(allRandomPosList[0], 1, nums[i]);
                    allRandomPosList.RemoveAt(0);
                }
                int crabNum = otherNum - starFishNum;
                for (int i = 0; i < crabNum; i++)
                {
                    GenerateSeaObj(allRandomPosList[0], 2);
                    allRandomPosList.RemoveAt(0);
                }
            }
            // Rebinding on TV registers the freshly spawned clones as remote-control targets.
            BindTVButton();
        }
        /// <summary>
        /// 生成海底景物
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="seaObjType">0：贝壳；1：海星；2：螃蟹</param>
        /// <param name="sameTypeIndex">同种类型的第几个</param>
        private void GenerateSeaObj(Transform parent, int seaObjType, int sameTypeIndex = 0)
        {
            GameObject seaObj = Crab;
            SeaObjType seaObjTypeObj = SeaObjType.Crab;
            // 0 picks a shellfish and 1 a starfish; any other value falls to the crab, and
            // sameTypeIndex is then ignored.
            switch (seaObjType)
            {
                case 0:
                    seaObj = shellfishs[sameTypeIndex];
                    seaObjTypeObj = SeaObjType.Shellfish;
                    break;
                case 1:
                    seaObj = starfishs[sameTypeIndex];
                    seaObjTypeObj = SeaObjType.Starfish;
                    break;
                default:
                    seaObj = Crab;
                    seaObjTypeObj = SeaObjType.Crab;
                    break;
            }

            // The clone is parented to the chosen point, so it starts at that point's position.
            GameObject tempTF = GameObject.Instantiate(seaObj, parent);
            BeiSeaObjItem beiSeaObjItem = AddWidget<BeiSeaObjItem>(tempTF.transform);
            beiSeaObjItem.seaObjType = seaObjTypeObj;
            // Only shellfish go into _shellFishItems, which GuideTip and SetDefaultButtonTV draw
            // from.
            if (seaObjType == 0)
            {
                _shellFishItems.Add(beiSeaObjItem);
            }
            _seaObjItems.Add(beiSeaObjItem);
            beiSeaObjItem.InitSeaObj(_putSeaObjPos, this);
        }

        /// <summary>
        /// 关闭其他Image的交互
        /// </summary>
        public void CloseOtherDrag(GameObject obj)
        {
            for (int i = 0; i < _seaObjItems.Count; i++)
            {
                // Every item except the one matching obj is locked.
                if (_seaObjItems[i].gameObject != obj)
                {
                    _seaObjItems[i].IsCanDrag(false);
                }
            }
        }
        /// <summary>
        /// 设置所有Image交互
        /// </summary>
        public void IsAllCanDrag(bool isEnable)
        {
            for (int i = 0; i < _seaObjItems.Count; i++)
            {
                _seaObjItems[i].IsCanDrag(isEnable);
            }
            if (!isEnable)
            {
                // The first disable marks the guide as over, so later hints wait 5 s and point at
                // a random shellfish.
                if (!_isGuideOver) { _isGuideOver = true; }
                if (_isTV) { RemoteControlManager.IsShowCursor = false; }
                UnbindTVButton();
            }
            else
            {
                BindTVButton();
                SetDefaultButtonTV();
                if (!_isGuideOver)
                { InvokeTip(0f); }
                else { InvokeTip(5f); }
            }
        }
        /// <summary>
        /// ui坐标转世界坐标 
        /// </summary>
        /// <param name="flyTF"></param>
        /// <param name="targetUITF"></param>
        /// <param name="mainCamera"></param>
        /// <param name="uiCamera"></param>
        /// <returns></returns>
        public static Vector3 UIPosToWorldPos(Transform flyTF, Vector3 targetUITF, Camera mainCamera, Camera uiCamera)
        {
            // Depth of the flying object along the main camera's forward axis, used as the z of
            // the screen point so the result lies at the object's current distance.
            Vector3 flyPos = Vector3.Project(flyTF.position - mainCamera.transform.position, mainCamera.transform.forward);
            // The UI world position goes to screen space through the UI camera, then back into the
            // 3D scene through the main camera at that depth.
            Vector3 tempVec = uiCamera.WorldToScreenPoint(targetUITF);
            tempVec = new Vector3(tempVec.x, tempVec.y, flyPos.magnitude);
            return mainCamera.ScreenToWorldPoint(tempVec);
        }
        /// <summary>
        /// 特效飞行至目标
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="endPos"></param>
        /// <param name="rate"></param>
        /// <param name="upHeight"></param>
        public Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f,
             float time = 0.5f, TweenCallback complete = null, Ease ease = Ease.Linear, PathType pathType = PathType.CatmullRom)
        {
            Vector3[] path = new Vector3[3];
            path[0] = tf.position;
            path[2] = endPos;
            // The control point lies partway from start to end by rate and is lifted by upHeight.
            // Start (0,0,0), end (4,0,0), rate 0.5, upHeight 1.5 gives (2,1.5,0), an arc through
            // three points.
            path[1] = (path[2] - path[0]) * rate + path[0] + Vector3.up * upHeight;
            // SetLink ties the tween to tf's GameObject, so it is killed if that object is
            // destroyed mid-flight.
            return tf.DOPath(path, time, pathType).SetLink(tf.gameObject).SetEase(ease).OnComplete(() =>
             {
                 complete?.Invoke();
             });
        }

        /// <summary>
        /// 捡贝壳找贝字
        /// </summary>
        /// <param name="beiSeaObjItem"></param>
        public void GetBeiToUI(BeiSeaObjItem beiSeaObjItem)
        {
            if (_shellFishItems.Contains(beiSeaObjItem))
            {
                // Removing the item from both lists keeps it out of later hints, drag toggling and
                // TV binding.
                _shellFishItems.Remove(beiSeaObjItem);
            }
            _seaObjItems.Remove(beiSeaObjItem);

            // SandBei is hidden here and shown again by IsShowSandBei once the round continues.
            SandBei.gameObject.SetActive(false);
            IsShowEF(ChangeToBeiEF, true);
            Audio.Sound.Play("z_0x8d1d.seg/audio/sound/sfxcgxzbei16804.ogg");
            //贝壳上的草和螃蟹等隐藏
            while (_putSeaObjPos.childCount > 0)
            {
                _putSeaObjPos.GetChild(0).gameObject.SetActive(false);
                _putSeaObjPos.GetChild(0).SetParent(OriSeaObjParent.transform);
            }
            // Runs after the 0.5 s fade. It plays the voice, schedules the flight 0.5 later, then
            // the round check 1.7 after that, and the sand-pit reopening or new round another 0.8
            // later.
            Action backtion = () =>
            {
                // 贝 has its own voice clip; any other character asks for the generic
                // pronunciation.
                if (_character.Equals("贝"))
                {
                    Audio.Voice.Play("z_0x8d1d.seg/audio/voice/vxzbei005.ogg");
                }
                else
                {
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                }

                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    App.Main.EffectManager.PlayHolders("贝字拖尾特效", FlyEF);
                    FlyEF.transform.GetChild(0).Find("Eff_nenengliangqiu02").gameObject.SetActive(false);
                    FlyEF.transform.GetChild(0).Find("Eff_nenengliangqiu03").gameObject.SetActive(false);
                    FlyEF.transform.GetChild(0).Find("Eff_trails01").gameObject.SetActive(false);
                    IsShowEF(FlyEF, true);
                    Audio.Sound.Play("z_0x8d1d.seg/audio/sound/sfxcgxzbei16805.ogg");
                    _barIconPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
                    // RedBei is moved to layer 13 before the flight.
                    App.Main.GameObjectExtension.SetLayer(RedBei, 13, true);
                    // The bar icon's screen position goes to UI world space, then to a scene point
                    // at RedBei's depth through UIPosToWorldPos.
                    Vector3 endPos = UIPosToWorldPos(RedBei.transform, UICamera.ScreenToWorldPoint(_barIconPos), _sceneCamera, UICamera);
                    AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI拖尾反馈01);
                    DoPathToTargetPos(RedBei.transform, endPos, 0.5f, 1.5f, 0.5f, () =>
                    {
                        GameObject efTempTF = FlyEF.transform.GetChild(0).gameObject;
                        // The trail child is detached before reset and destroyed 2 s later, so its
                        // effect can finish while RedBei itself snaps back.
                        efTempTF.transform.SetParent(FlyEF.transform.parent.parent);
                        if (efTempTF != null) { GameObject.Destroy(efTempTF, 2.0f); }//这个特效播放完之前，物体不能飞走
                        // RedBei returns to its stored position with zero scale, ready for the
                        // next shellfish.
                        RedBei.transform.position = _redBeiVec;
                        RedBei.transform.localScale = Vector3.zero;
                        IsShowEF(FlyEF, false);
                        Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty021.ogg");
                        AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI拖尾反馈01);
                        AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    });
                    // Runs alongside the 0.5 s flight, shrinking RedBei to nothing as it reaches
                    // the icon.
                    RedBei.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InExpo).SetLink(gameObject);

                    IsShowEF(SeaWaveEF, true);
                    Audio.Sound.Play("z_0x8d1d.seg/audio/sound/sfxcgxzbei16803.ogg");

                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        IsShowPutDownEF(false);
                        _collectNum++;

                        // Round over once collected reaches this round's shellfish count. Round 1
                        // needs 2: the first pick only reopens the pit, and the second advances
                        // _level.
                        if (_collectNum >= _shellFishNums[_level])
                        {
                            UnbindTVButton();
                            _level++;
                            _collectNum = 0;
                            // The remaining non-shellfish items are hidden before the next round
                            // or the finish.
                            HideAllSeaObj();
                            // With three rounds, _level reaching 3 means every round is done, and
                            // finishAction is invoked instead of spawning.
                            if (_level >= _seaObjNums.Length)
                            {
                                finishAction?.Invoke();
                            }
                            else
                            {
                                ChineseCharacterUtility.Invoke(RefSObject, () =>
                                {
                                    GenerateSeaFoods();
                                    IsShowSandBei();
                                }, 0.8f);
                            }
                        }
                        else
                        {
                            ChineseCharacterUtility.Invoke(RefSObject, IsShowSandBei, 0.8f);
                        }

                    }, 1.7f);


                }, 0.5f);
            };
            // Alpha is set to 0 and scale restored, so the model fades in from invisible at full
            // size.
            _redBeiRender.materials[0].color = new Color(1, 1, 1, 0);
            RedBei.transform.localScale = _redBeiScale;

            _redBeiRender.materials[0].DOFade(1.0f, 0.5f).SetLink(RedBei).SetEase(Ease.Linear).OnComplete(() =>
            {
                backtion?.Invoke();
            });
        }
        /// <summary>
        /// 沙坑翻开显示
        /// </summary>
        private void IsShowSandBei()
        {
            SandBei.gameObject.SetActive(true);
            // _BlendRange is animated from 0 to 1 over 1 s; dragging is re-enabled only when the
            // tween completes.
            _sandBeiRender.material.SetFloat("_BlendRange", 0.0f);
            DOVirtual.Float(0.0f, 1.0f, 1.0f, (x) =>
            {
                _sandBeiRender.material.SetFloat("_BlendRange", x);
            }).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                IsAllCanDrag(true);
            });
        }
        private void IsShowEF(GameObject ef, bool isShow)
        {
            // Turning an already active effect off first means a call with true always takes it
            // through an off-on cycle.
            if (ef.activeInHierarchy)
            {
                ef.SetActive(false); ;
            }
            ef.SetActive(isShow);
        }

        /// <summary>
        /// 捡到非贝壳
        /// </summary>
        /// <param name="beiSeaObjItem"></param>
        public void GetOtherDisappear(BeiSeaObjItem beiSeaObjItem)
        {
            if (!_isPlayNotShellfish)
            {
                _isPlayNotShellfish = true;
                // The flag is cleared after a delay equal to the clip's Length, so the voice can't
                // overlap itself.
                ChineseCharacterUtility.Invoke(RefSObject, () => { _isPlayNotShellfish = false; }, Audio.Voice.Play("z_0x8d1d.seg/audio/voice/vxzbei004.ogg").Length);
            }

            // Removing the item keeps it out of drag toggles and TV binding, while HintOnce lets
            // it react.
            _seaObjItems.Remove(beiSeaObjItem);
            beiSeaObjItem.HintOnce();
        }

        /// <summary>
        /// 其他Image消失
        /// </summary>
        /// <param name="beiSeaObjItem"></param>
        public void HideOtherSeaObj(BeiSeaObjItem beiSeaObjItem)
        {
            beiSeaObjItem.StopHint();
            // The item shrinks over 0.3 s; after that, whatever sits at the drop position is
            // hidden and moved back under SeaObjs, and dragging resumes.
            beiSeaObjItem.transform.DOScale(Vector3.zero, 0.3f).SetLink(beiSeaObjItem.gameObject).OnComplete(() =>
            {
                //贝壳上的草和螃蟹等隐藏
                while (_putSeaObjPos.childCount > 0)
                {
                    _putSeaObjPos.GetChild(0).gameObject.SetActive(false);
                    _putSeaObjPos.GetChild(0).SetParent(OriSeaObjParent.transform);
                }

                IsAllCanDrag(true);
            });
        }

        /// <summary>
        /// 所有Image消失
        /// </summary>
        public void HideAllSeaObj()
        {
            for (int i = 0; i < _seaObjItems.Count; i++)
            {
                // Only items still in _seaObjItems are hidden; collected or rejected ones were
                // removed earlier.
                _seaObjItems[i].HideMethod();
            }
        }

        /// <summary>
        /// 是否显示放置特效
        /// </summary>
        /// <param name="isShow"></param>
        public void IsShowPutDownEF(bool isShow)
        {
            // Always switched off first, so showing it again restarts it from inactive.
            PutDownEF.SetActive(false);
            if (isShow)
            {
                PutDownEF.SetActive(true);
            }
        }
        /// <summary>
        /// 关闭海面待机音效
        /// </summary>
        public void StopSeaIdleEF()
        {
            // Stops only the looping sound; SeaIdleEF stays active.
            _loopSound?.Stop(false, true);
        }

        private ITimeHandler _timeHandlerid;
        private bool _isTween = false;

        public void InvokeTip(float sTime = 5.0f)
        {
            // Canceling the old timer first leaves at most one pending GuideTip.
            HideTip();
            _timeHandlerid = ChineseCharacterUtility.Invoke(RefSObject, sTime, GuideTip);

            _audioHintManager.StartHint("z_0x8d1d.seg/audio/voice/vxzbei002.ogg", 0.0f);
        }

        private void GuideTip()
        {
            // With no shellfish left there is nothing to point at.
            if (_shellFishItems.Count == 0) { return; }

            if (_isGuideOver)
            {
                //引导提示
                int index = UnityEngine.Random.Range(0, _shellFishItems.Count);
                // On TV no pointer guide is shown, but the random shellfish becomes the remote's
                // default item.
                if (!_isTV){AppCore.Facade.SendNotification("guidecmds_show_click_guide", _shellFishItems[index].transform.position);}
                SetDefaultButton(_shellFishItems[index]); 
            }
            else
            {
                //新手引导
                if (!_isTV){AppCore.Facade.SendNotification("guidecmds_show_click_guide", _shellFishItems[0].transform.position);}
            }
        }

        public void HideTip()
        {
            // Clears the pending timer, the on-screen guide and the audio hint together.
            ChineseCharacterUtility.CancelInvoke(_timeHandlerid);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
        }
        protected override void OnDispose()
        {
            UnbindTVButton();
            base.OnDispose();

            // The pending hint timer and looping sound are stopped, and the progress-bar window
            // opened in InitProgress is closed.
            ChineseCharacterUtility.CancelInvoke(_timeHandlerid);
            _loopSound?.Stop(false, true);
            AppCore.UI.Close(UIs.WndNormalBar);
        }

        #region 遥控器

        /// <summary>
        /// 绑定遥控器
        /// </summary>
        public void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                string manifestName = TVRemoteProxy.DefaultManifestName;

                // Each bind adds another RemoteControlItemConfig component, holding one entry per
                // current item, anchored to itself and seen through the scene camera.
                var remoteControlItemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
                GameObject[] itemArr = new GameObject[_seaObjItems.Count];
                Camera sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                for (int i = 0; i < _seaObjItems.Count; i++)
                {
                    itemArr[i] = _seaObjItems[i].gameObject;
                    var remoteControlItemConfigInfo = new RemoteControlItemConfigInfo();
                    remoteControlItemConfigInfo.item = itemArr[i];
                    remoteControlItemConfigInfo.anchor = _seaObjItems[i].gameObject;
                    remoteControlItemConfigInfo.camera = sceneCamera;

                    remoteControlItemConfig.configs.Add(remoteControlItemConfigInfo);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifestName, itemArr);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifestName, remoteControlItemConfig);
                // Sets grid navigation with wrap-around and a navigation dot on the default
                // manifest.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Grid);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", TVRemoteProxy.DefaultManifestName, 0, true);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_dot", TVRemoteProxy.DefaultManifestName, 0, true);
            }
        }
        /// <summary>
        /// 设置遥控器默认选中
        /// </summary>
        public void SetDefaultButtonTV()
        {
            // The first remaining shellfish becomes the default remote selection.
            if (_shellFishItems != null && _shellFishItems.Count > 0)
            { SetDefaultButton(_shellFishItems[0]); }
        }
        private void SetDefaultButton(BeiSeaObjItem objItem)
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, objItem.gameObject);
        }
        public void UnbindTVButton()
        {
            // Returns early when the object is gone or nothing was bound, then rechecks IsTV
            // before removing the buttons and config.
            if (gameObject == null) { return; }
            if(!_isBindTVButton){return;}
            if (ChineseCharacterUtility.IsTV())
            {
                string manifestName = TVRemoteProxy.DefaultManifestName;
                // Built from the current _seaObjItems, so items removed since the bind are not in
                // this removal list.
                GameObject[] itemArr = new GameObject[_seaObjItems.Count];
                for (int i = 0; i < _seaObjItems.Count; i++)
                {
                    itemArr[i] = _seaObjItems[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, itemArr);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);
                _isBindTVButton = false;
            }
        }

        #endregion
        #endregion
    }

}
