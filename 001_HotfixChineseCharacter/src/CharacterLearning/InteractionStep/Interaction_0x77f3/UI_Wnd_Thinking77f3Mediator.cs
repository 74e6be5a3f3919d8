/*
 * Runs a gem-collecting interaction. It answers notifications by moving the scene camera, sliding
 * in a UI panel and letting a StoneOperateControl handle stone selection. It spawns physics gem
 * stones and flies lit selections onto dim slots of the current necklace. OnInitData must run
 * before any notice is handled, because it builds the slot lists, the effect pools, the NPC and
 * operate widgets and the materials that later calls index into. Progress is held in typesList,
 * curGemList, curGemTypeCollectNum and collectGemNum; two mismatch counters decide when hints
 * appear. Every timer and coroutine is owned by _refSObject, and OnRemoved cancels them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77f3;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    /// <summary>
    /// Mediator for UI_Wnd_Thinking77f3View. Its fields carry one necklace's progress between
    /// LightStone calls and are reset per necklace by ResetCurGemList.
    /// </summary>
    public class UI_Wnd_Thinking77f3Mediator : ViewMediator
    {
        public const string NAME = nameof(UI_Wnd_Thinking77f3Mediator);

        /// <summary>
        /// Set with an as-cast in the constructor, so it is null if the view component is of
        /// another type.
        /// </summary>
        private readonly UI_Wnd_Thinking77f3View _view;

        /// <summary>
        /// Filled in OnInitData from the first three children of ThinkingContains; ShowThinkObj
        /// maps index 0, 1 and 2 to Purple, Red and Yellow.
        /// </summary>
        public GameObject[] thinkContexts;
        /// <summary>
        /// SpawnGem instantiates slot y as many times as count y from SpawnGemStoneNum, and that
        /// method boosts index (int)desGemType. The slot order set in InitLists must agree with the
        /// GemType integer values for the extra stones to be of the target color.
        /// </summary>
        public GameObject[] gemStonePrefab;
        public LiChunNPCControl liChunNPC;
        private Camera _cam;
        private StoneOperateControl _operateControl;
        private RectTransform _uiBGRectTran;
        /// <summary>
        /// Number of colors fully lit on the current necklace; ResetCurGemList sets it to 0, and
        /// JudgeIsGameOver ends the necklace at 3.
        /// </summary>
        public int curGemTypeCollectNum;
        /// <summary>
        /// Number of finished necklaces. It picks which gemTypeOne/Two/ThreeList feeds curGemList
        /// and which gemStoneNecklace entry is shown.
        /// </summary>
        public int collectGemNum;
        private Interaction_0x77f3_Widget _interactionWidget;
        public Transform[] gemStoneNecklace;
        /// <summary>
        /// Two materials loaded by InitMats; GetGemTypeStone writes material[1] onto slots it
        /// lights.
        /// </summary>
        public Material[] material;
        /// <summary>
        /// Consecutive selections whose color had no dim slot left; a successful placement resets
        /// it to 0.
        /// </summary>
        private int _destroyFalseTypeNum;
        /// <summary>
        /// Consecutive selections whose color differs from liChunNPC.thinkType. At 2 or more, the
        /// voice line and think box are shown again after a placement.
        /// </summary>
        private int _notThinkTypeNum;
        public ItemPoolWidget flyEFPool;
        public ItemPoolWidget unLockEFPool;
        public ItemPoolWidget disappearEFPool;
        private ITimeHandler _gemTipInvoke;
        private List<ITimeHandler> _tipAudios;
        /// <summary>
        /// Owner object passed to every Invoke, InvokeRepeating and StartCor call here; OnRemoved
        /// passes it to CancelAllInvoke.
        /// </summary>
        protected ISObject _refSObject;
        /// <summary>
        /// _invoke, _invoke1 and _invoke2 are reassigned inside loops, so each holds only the
        /// handle of its latest timer.
        /// </summary>
        private ITimeHandler _invoke;
        private ITimeHandler _invoke1;
        private ITimeHandler _invoke2;
        private ILRSCoroutine.CoroutineID _spawnCor;
        /// <summary>
        /// Set at the end of OnInitData. The TV-only paths (stone selection notice and button
        /// listening) check it.
        /// </summary>
        private bool _isTV;
        /// <summary>
        /// Suffix appended to each spawned stone's name; it starts at 15 and rises by one per
        /// stone.
        /// </summary>
        private int _count = 15;
        /// <summary>
        /// Anchored X the panel slides to. OnInitData always overwrites this starting value with
        /// 470 or 425.
        /// </summary>
        private float _uiScreenPosX = 210f;
        private List<Transform> _spawnPosList = new List<Transform>();
        /// <summary>
        /// Colors still not fully lit on the current necklace; starts as Purple, Red, Yellow. When
        /// empty, GemInPoolTip does nothing.
        /// </summary>
        public List<GemType> typesList = new List<GemType>();
        public List<GemTypeNum> gemTypeOneList = new List<GemTypeNum>();
        public List<GemTypeNum> gemTypeTwoList = new List<GemTypeNum>();
        public List<GemTypeNum> gemTypeThreeList = new List<GemTypeNum>();
        /// <summary>
        /// Dim slots of the selected color, rebuilt on each GetGemTypeStone call.
        /// </summary>
        public List<Transform> thisGemType = new List<Transform>();
        /// <summary>
        /// Slot arrays for the current necklace, indexed by (int)GemType. They are added in the
        /// order Red, Purple, Yellow, as InitLists builds them.
        /// </summary>
        public List<Transform[]> curGemList = new List<Transform[]>();
        public List<GemStoneAI> gemTipList = new List<GemStoneAI>();
        public GemType gemTypeTip = GemType.Null;
        /// <summary>
        /// Necklaces needed before the game finishes. With 1, the first completed necklace goes to
        /// the finish branch of JudgeIsGameOver.
        /// </summary>
        public int needCollectNum = 1;

        public UI_Wnd_Thinking77f3Mediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_Thinking77f3View;
        }

        /// <summary>
        /// Each name here needs a matching case in HandleNotices; names without one fall to the
        /// default and are ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "interaction_0x77f3cmds_init_game",
                "interaction_0x77f3cmds_enter_game",
                "interaction_0x77f3cmds_light_stone",
                "interaction_0x77f3cmds_invoke_gem_tip",
                "interaction_0x77f3cmds_hide_gem_tip",
                "interaction_0x77f3cmds_think_box_scale",
                "interaction_0x77f3cmds_show_think_obj",
                "interaction_0x77f3cmds_set_end_show",
                "interaction_0x77f3cmds_hide_show",
                "interaction_0x77f3cmds_select_gem_stone_to_move",
                "screendowncmds_down_screen_event_triggered",
            };
        }

        /// <summary>
        /// Arguments are cast directly from args, so a notice sent with wrong types or too few
        /// arguments throws here.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                //初始化
                case "interaction_0x77f3cmds_init_game":
                    InitGame();
                    break;
                case "interaction_0x77f3cmds_enter_game":
                    EnterGame();
                    break;
                case "interaction_0x77f3cmds_light_stone":
                    LightStone((LightGem)args[0]);
                    break;
                case "interaction_0x77f3cmds_invoke_gem_tip":
                    InvokeGemTip();
                    break;
                case "interaction_0x77f3cmds_hide_gem_tip":
                    HideGemTip();
                    break;
                case "interaction_0x77f3cmds_think_box_scale":
                    // Kills any running tween first, so an earlier endless yoyo loop stops before
                    // the new scale starts.
                    _view.Thinking.transform.DOKill();
                    // args[0] is the target scale, args[1] the duration, args[2] whether to pulse
                    // afterwards. For example, with (1.4, 0.3, true) the box scales to 1.4 in
                    // 0.3s, then loops between 1.4 and 1.19 (1.4 × 0.85) every 0.5s until killed.
                    _view.Thinking.transform.DOScale((float)args[0], (float)args[1]).SetLink(_view.Thinking).OnComplete(
                        () =>
                        {
                            if ((bool)args[2])
                            {
                                _view.Thinking.transform.DOScale((float)args[0] * 0.85f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetLink(_view.Thinking);
                            }
                        });
                    break;
                case "interaction_0x77f3cmds_show_think_obj":
                    ShowThinkObj((GemType)args[0]);
                    break;
                case "interaction_0x77f3cmds_set_end_show":
                    liChunNPC.SetEndShow();
                    break;
                case "interaction_0x77f3cmds_hide_show":
                    liChunNPC.HideShow();
                    break;
                case "interaction_0x77f3cmds_select_gem_stone_to_move":
                    // Only TV builds route this notice; the null-conditional skips it if
                    // OnInitData has not created the operate control yet.
                    if (_isTV)
                    {
                        _operateControl?.OnTVDownSelectGem(_view.GemStoneParent.transform, (GemType)args[0]);
                    }
                    break;
                case "screendowncmds_down_screen_event_triggered":
                    OnPressTVButton();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The order matters. _interactionWidget must be set before InitLists reads it, InitLists
        /// must run before ResetCurGemList copies its lists, and gemStoneNecklace must exist before
        /// ShowNextGemNect. data[1] is passed to the operate control's Init as a string.
        /// </summary>
        public override void OnInitData()
        {
            _interactionWidget = (Interaction_0x77f3_Widget)_view.data[0];

            _operateControl = AddWidget<StoneOperateControl>(_interactionWidget.StoneGame.transform);
            App.Main.EffectManager.PreloadHolders("钻石连线", _view.LineRenderer);
            _operateControl.Init(_view.CenterTF.GetComponent<RectTransform>(),
                                 _view.LineRenderer.transform.GetChild(0).GetComponent<LineRenderer>(),
                                 _view.GemStoneParent.transform,
                                 _view.Purple12.transform, _view.Purple11.transform,
                                 _interactionWidget, _view.DistancePoint.transform,
                                 (string)_view.data[1]);

            liChunNPC = AddWidget<LiChunNPCControl>(_interactionWidget.Lichun.transform);

            _refSObject = new SObjectInternal();

            _uiBGRectTran = _view.UIBRect.GetComponent<RectTransform>();
            // Starts the panel off screen at x = 1400. UiEnterScreen slides it in, and the finish
            // branch of JudgeIsGameOver slides it back to 1400.
            _uiBGRectTran.anchoredPosition = new Vector2(1400, -20);

            thinkContexts = new GameObject[3];
            // Assumes ThinkingContains has at least three children; with fewer, GetChild throws.
            for (int i = 0; i < 3; i++)
            {
                thinkContexts[i] = _view.ThinkingContains.transform.GetChild(i).gameObject;
            }

            // Aspect ratios up to about 1.383 get 470. For example, 1024×768 gives 1.333 − 0.05 =
            // 1.283 ≤ 1.333, so 470; 1920×1080 gives 1.778 − 0.05 = 1.728, so 425.
            if (((float)Screen.width / (float)Screen.height - 0.05f) <= (float)(4f / 3f))
            {
                _uiScreenPosX = 470;
            }
            else
            {
                _uiScreenPosX = 425;
            }

            // Spawn points are copied once, and SpawnGem picks from this list at random.
            for (int i = 0; i < _view.SpawnPosParent.transform.childCount; i++)
            {
                _spawnPosList.Add(_view.SpawnPosParent.transform.GetChild(i));
            }

            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // The scene camera converts necklace slot positions to screen points in
            // GetGemTypeStone.
            _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;

            // InitMats is async void and returns at its first await, so the materials may still be
            // loading when OnInitData continues.
            InitMats();
            InitLists();

            disappearEFPool = AddWidget<ItemPoolWidget>(_interactionWidget.DisapperEff.transform);
            unLockEFPool = AddWidget<ItemPoolWidget>(_interactionWidget.UnlockEff.transform);
            flyEFPool = AddWidget<ItemPoolWidget>(_interactionWidget.Fei_qi_te_xiao_chi.transform);

            // collectGemNum is 0 here, so the first necklace's slot lists are used.
            ResetCurGemList();
            ShowNextGemNect();

            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Prefab slots take children 1, 2 and 0 of Parent in that order. Each gemType list is
        /// added in the order Red, Purple, Yellow, giving three slot transforms per color for each
        /// of three necklaces.
        /// </summary>
        private void InitLists()
        {
            gemStonePrefab = new GameObject[3];
            gemStonePrefab[0] = _view.Parent.transform.GetChild(1).gameObject;
            gemStonePrefab[1] = _view.Parent.transform.GetChild(2).gameObject;
            gemStonePrefab[2] = _view.Parent.transform.GetChild(0).gameObject;

            //获取已生成的宝石
            gemStoneNecklace = new Transform[3];
            gemStoneNecklace[0] = _interactionWidget.StoGemStoneNecklace0.transform;
            gemStoneNecklace[1] = _interactionWidget.StoGemStoneNecklace1.transform;
            gemStoneNecklace[2] = _interactionWidget.StoGemStoneNecklace2.transform;

            //Red - Purple - Yellow： 红、紫、黄
            gemTypeOneList = new List<GemTypeNum>();
            InitTypeList(gemTypeOneList, GemType.Red, new Transform[3] { _interactionWidget.Stotransforms0_Clone.transform,
                                                                         _interactionWidget.Stotransforms1_Clone.transform,
                                                                         _interactionWidget.Stotransforms2_Clone.transform });
            InitTypeList(gemTypeOneList, GemType.Purple, new Transform[3] { _interactionWidget.Stotransforms0.transform,
                                                                            _interactionWidget.Stotransforms1.transform,
                                                                            _interactionWidget.Stotransforms2.transform });
            InitTypeList(gemTypeOneList, GemType.Yellow, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone.transform,
                                                                            _interactionWidget.Stotransforms1_Clone_Clone.transform,
                                                                            _interactionWidget.Stotransforms2_Clone_Clone.transform });

            gemTypeTwoList = new List<GemTypeNum>();
            InitTypeList(gemTypeTwoList, GemType.Red, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone_Clone_Clone.transform,
                                                                         _interactionWidget.Stotransforms1_Clone_Clone_Clone_Clone_Clone.transform,
                                                                         _interactionWidget.Stotransforms2_Clone_Clone_Clone_Clone.transform });
            InitTypeList(gemTypeTwoList, GemType.Purple, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone_Clone.transform,
                                                                            _interactionWidget.Stotransforms1_Clone_Clone_Clone.transform,
                                                                            _interactionWidget.Stotransforms2_Clone_Clone_Clone.transform });
            InitTypeList(gemTypeTwoList, GemType.Yellow, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone_Clone_Clone_Clone.transform,
                                                                            _interactionWidget.Stotransforms1_Clone_Clone_Clone_Clone.transform,
                                                                            _interactionWidget.Stotransforms2_Clone_Clone_Clone_Clone_Clone.transform });

            gemTypeThreeList = new List<GemTypeNum>();
            InitTypeList(gemTypeThreeList, GemType.Red, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone_Clone.transform,
                                                                           _interactionWidget.Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone.transform,
                                                                           _interactionWidget.Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone.transform });
            InitTypeList(gemTypeThreeList, GemType.Purple, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone.transform,
                                                                              _interactionWidget.Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone_Clone.transform,
                                                                              _interactionWidget.Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone.transform });
            InitTypeList(gemTypeThreeList, GemType.Yellow, new Transform[3] { _interactionWidget.Stotransforms0_Clone_Clone_Clone_Clone_Clone_Clone_Clone_Clone.transform,
                                                                              _interactionWidget.Stotransforms1_Clone_Clone_Clone_Clone_Clone_Clone.transform,
                                                                              _interactionWidget.Stotransforms2_Clone_Clone_Clone_Clone_Clone_Clone_Clone.transform });
        }

        /// <summary>
        /// Wraps one color and its slot transforms in a GemTypeNum and appends it, so the call
        /// order sets the list index.
        /// </summary>
        private void InitTypeList(List<GemTypeNum> list, GemType type, Transform[] trans)
        {
            GemTypeNum gemTypeNum = new GemTypeNum();
            gemTypeNum.gemType = type;
            gemTypeNum.transforms = trans;
            list.Add(gemTypeNum);
        }

        /// <summary>
        /// Loads materials.all[1] into material[0] and materials.all[0] into material[1]. If the
        /// mediator is destroyed during an await, the loop stops before writing.
        /// </summary>
        private async void InitMats()
        {
            material = new Material[2];

            var curzListinstan = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x77f3.z_0x77f3_seg.materials.all;
            for (int i = 0; i <= 1; i++)
            {
                var result = await AppCore.Res.LoadAsync<Material>(curzListinstan[1 - i]);
                if (Destroyed) return;
                material[i] = result.Result;
            }
        }

        private void InitGame()
        {
            // Passes an empty callback, so nothing here follows the NPC's generation.
            liChunNPC.GenerateLiChun(() => { });
        }

        /// <summary>
        /// The camera move and the delayed panel slide both use 0.6s, so the panel starts sliding
        /// once the camera move's duration has passed.
        /// </summary>
        private void EnterGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _interactionWidget.CameraPos.transform, 0.6f);
            _invoke = ChineseCharacterUtility.Invoke(_refSObject, () =>
            {
                UiEnterScreen();
            }, 0.6f);
        }

        /// <summary>
        /// Refills typesList with all three colors and points curGemList at the slot lists for the
        /// current necklace. collectGemNum 0 and 1 pick the first two lists; 2 or more reuses the
        /// third.
        /// </summary>
        private void ResetCurGemList()
        {
            curGemTypeCollectNum = 0;

            typesList.Clear();
            typesList.Add(GemType.Purple);
            typesList.Add(GemType.Red);
            typesList.Add(GemType.Yellow);

            List<GemTypeNum> curTypeList = new List<GemTypeNum>();
            if (collectGemNum == 0)
            {
                curTypeList = gemTypeOneList;
            }
            else if (collectGemNum == 1)
            {
                curTypeList = gemTypeTwoList;
            }
            else
            {
                curTypeList = gemTypeThreeList;
            }

            curGemList.Clear();
            for (int i = 0; i < curTypeList.Count; i++)
            {
                curGemList.Add(curTypeList[i].transforms);
            }
        }

        /// <summary>
        /// Hides all three think contents and shows the one for the given color; Null or any other
        /// value leaves all hidden.
        /// </summary>
        private void ShowThinkObj(GemType gemType)
        {
            for (int i = 0; i < thinkContexts.Length; i++)
            {
                thinkContexts[i].SetActive(false);
            }

            if (gemType == GemType.Purple)
            {
                thinkContexts[0].SetActive(true);
            }
            else if (gemType == GemType.Red)
            {
                thinkContexts[1].SetActive(true);
            }
            else if (gemType == GemType.Yellow)
            {
                thinkContexts[2].SetActive(true);
            }
        }

        /// <summary>
        /// Player input is enabled only in the slide's OnComplete, after TV listening, the center
        /// position, the think content and the first drag tip are set up.
        /// </summary>
        private void UiEnterScreen()
        {
            _view.UIBRect.SetActive(true);
            _uiBGRectTran.DOAnchorPosX(_uiScreenPosX, 0.3f).SetLink(_view.UIBRect).OnComplete(() =>
            {
                TVButtonListenSwitch(true);
                _operateControl.SetCenterPos();
                liChunNPC.ShowThinkContext(typesList, true);
                Audio.Voice.Play("z_0x77f3.seg/audio/voice/vxzshi007.ogg");
                liChunNPC.IsShowThinkBox(true, 1.4f, 0.3f);
                _operateControl.DragFirstTip();
                _operateControl.SetIsCanOperate(true, liChunNPC.thinkType);
            });
        }

        /// <summary>
        /// Activates only the necklace at index collectGemNum. Earlier ones are not hidden here,
        /// and an index past the array shows nothing.
        /// </summary>
        private void ShowNextGemNect()
        {
            for (int i = 0; i < gemStoneNecklace.Length; i++)
            {
                if (i == collectGemNum)
                {
                    gemStoneNecklace[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Places the selected stones with a 0.7s flight, then spawns desNum new stones weighted
        /// toward lightGem.type.
        /// </summary>
        private void LightStone(LightGem lightGem)
        {
            GetGemTypeStone(lightGem.selectStone, 0.7f);
            SpawnGemStoneEvent(lightGem.type, lightGem.desNum);
        }

        //如果颜色不对，需要连续两次不匹配才提示，每一次提示后的下一次操作都会检测
        public void GetGemTypeStone(List<GemStoneAI> selectGemStoneAI, float flyTime)
        {
            List<GameObject> selectGem = new List<GameObject>();
            selectGem.Clear();

            for (int sour = selectGemStoneAI.Count - 1; sour >= 0; sour--)
            {
                // Freezing before the components are removed stops the stone from moving during
                // the rest of the frame, since Destroy takes effect only after the current frame's
                // update.
                if (selectGemStoneAI[sour].Rigidbody != null)
                {
                    selectGemStoneAI[sour].Rigidbody.isKinematic = true;
                }

                if ((selectGemStoneAI[sour]).gameObject.GetComponent<Joint>())
                {
                    GameObject.Destroy((selectGemStoneAI[sour]).gameObject.GetComponent<Joint>());
                }
                GameObject.Destroy((selectGemStoneAI[sour]).gameObject.GetComponent<ConstantForce>());
                GameObject.Destroy(selectGemStoneAI[sour].Rigidbody);
                (selectGemStoneAI[sour]).gameObject.GetComponent<Collider>().enabled = false;
                (selectGemStoneAI[sour]).gameObject.transform.SetParent(_view.DesSelectGem.transform);

                selectGem.Add((selectGemStoneAI[sour]).gameObject);
            }

            //获取石头数量
            int curGemTypeNum = selectGemStoneAI.Count;
            GemType gemType = selectGemStoneAI[0].gemType;

            thisGemType.Clear();
            for (int i = 0; i < curGemList[(int)gemType].Length; i++)
            {
                // Slots count as dim when their material name contains the marker string. Reading
                // .material returns an instance whose name carries an added suffix, so Contains is
                // used rather than equality.
                if (curGemList[(int)gemType][i].GetComponent<Renderer>().material.name.Contains("宝石项链暗"))
                {
                    thisGemType.Add(curGemList[(int)gemType][i]);
                }
            }

            // A matching selection clears the mismatch streak, and each non-matching one extends
            // it.
            if (gemType != liChunNPC.thinkType)
            {
                _notThinkTypeNum++;
            }
            else
            {
                _notThinkTypeNum = 0;
            }

            // No dim slot remains for this color, so its slots are already lit and the stones are
            // destroyed with a disappear effect instead.
            if (thisGemType.Count == 0)
            {
                for (int kk = selectGemStoneAI.Count - 1; kk >= 0; kk--)
                {
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg", false);
                    var disappearEF = disappearEFPool.GetItem();
                    disappearEF.gameObject.SetActive(true);
                    // Parenting to the stone and zeroing the local position puts the effect on the
                    // stone. Reparenting to the pool keeps that world position, so the effect
                    // outlives the destroyed stone.
                    disappearEF.transform.SetParent(selectGemStoneAI[kk].transform);
                    disappearEF.transform.localPosition = Vector3.zero;
                    disappearEF.transform.SetParent(disappearEFPool.transform);
                    _invoke = ChineseCharacterUtility.Invoke(_refSObject, () =>
                    {
                        if (disappearEF != null)
                        {
                            disappearEF.transform.SetParent(_view.transform);
                            disappearEF.gameObject.SetActive(false);
                            disappearEF.Recycle();
                        }
                    }, flyTime);

                    // Moved out of DesSelectGem before Destroy, so it no longer sits under that
                    // parent for the rest of the frame.
                    selectGemStoneAI[kk].transform.SetParent(_view.transform);
                    GameObject.Destroy((selectGemStoneAI[kk]).gameObject);
                    Log.Warning("11====删除：" + (selectGemStoneAI[kk]).transform.name + "===========");
                }
                _operateControl.ResetSelectGemParameter();
                _operateControl.SetIsCanOperate(true, liChunNPC.thinkType);

                //消除后不满足消除条件给出提示，每两次（两次才显示的意思是，第一次没有选中思考结果，siz再次选中，给出提示）
                _destroyFalseTypeNum++;
                // On the second failed placement in a row, the tip fires after 1s and the think
                // box reopens; a single failure schedules the tip after 7s.
                if (_destroyFalseTypeNum >= 2)
                {
                    InvokeGemTip(1);
                    liChunNPC.IsShowThinkBox(true, 1.4f, 0.3f);
                }
                else
                {
                    //每次消除后给出下一次提示，都是7
                    InvokeGemTip(7);
                }

                return;
            }

            //思考气泡
            liChunNPC.IsShowThinkBox(false, 0, 0.3f);
            _destroyFalseTypeNum = 0;

            for (int j = selectGemStoneAI.Count - 1; j >= 0; j--)
            {
                // Slots are reused cyclically. For example, with 5 stones and 3 dim slots, j =
                // 4..0 targets slots 1, 0, 2, 1, 0, so extra stones share slots.
                Vector3 worldPos = thisGemType[0].position;
                if (thisGemType.Count > 1)
                {
                    worldPos = thisGemType[j % thisGemType.Count].position;
                }
                // Converts the slot's position as seen by the scene camera into the UI camera's
                // world space, which is the target FlytoNeck receives.
                Vector2 screenpoint = _cam.WorldToScreenPoint(worldPos);
                Vector3 postPoint = AppCore.UI.uiCamera.ScreenToWorldPoint(screenpoint);

                selectGemStoneAI[j].FlytoNeck(postPoint, flyTime);

                var flyEF = flyEFPool.GetItem();
                flyEF.gameObject.SetActive(true);
                flyEF.transform.SetParent(selectGemStoneAI[j].transform);
                flyEF.transform.localPosition = Vector3.zero;
                // Each fly effect is returned to its pool one second after the flight time ends.
                _invoke1 = ChineseCharacterUtility.Invoke(_refSObject, () =>
                {
                    if (flyEF != null && flyEF.transform != null)
                    {
                        flyEF.transform.SetParent(flyEFPool.transform);
                        flyEF.gameObject.SetActive(false);
                        flyEF.Recycle();
                    }
                }, flyTime + 1);
            }
            _operateControl.ResetSelectGemParameter();

            // Slots to light equal the stones sent, capped at the dim slot count. For example,
            // with 2 dim slots, 3 stones light 2 and complete the color (removing it from
            // typesList), while 1 stone lights 1 and leaves the color open.
            int insteadMatNum = curGemTypeNum;
            if (curGemTypeNum >= thisGemType.Count)
            {
                curGemTypeCollectNum++;
                typesList.Remove(gemType);

                insteadMatNum = thisGemType.Count;//替换材质数量改为thisGemType.Count
            }

            // Runs when the flight ends: destroys the flown stones, plays the character effect and
            // sound, lights the slots, then checks for necklace completion.
            _invoke2 = ChineseCharacterUtility.Invoke(_refSObject, () =>
            {
                // Drains selectGem from the front; stones already destroyed elsewhere come back as
                // null and are only removed.
                while (selectGem.Count > 0)
                {
                    GameObject go = selectGem[0];
                    selectGem.Remove(go);
                    Log.Warning("22====删除：" + (go == null) + "===========");
                    if (go != null)
                    {
                        go.transform.SetParent(_view.transform);
                        GameObject.Destroy(go);
                        Log.Warning("22====删除：" + go.name + "===========");
                    }
                }
                //大爱
                _operateControl.PlayCharacterEFandAudio((int)gemType);
                Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07611.ogg");
                for (int kkk = 0; kkk < insteadMatNum; kkk++)
                {
                    // Later calls collect only slots whose material name contains the marker, so
                    // this swap decides whether the slot still counts as dim.
                    thisGemType[kkk].GetComponent<Renderer>().material = material[1];

                    var unlockEF = unLockEFPool.GetItem();
                    unlockEF.transform.SetParent(thisGemType[kkk]);
                    unlockEF.transform.localPosition = Vector3.zero;
                    unlockEF.transform.localEulerAngles = Vector3.zero;
                    unlockEF.gameObject.SetActive(true);
                    // Each unlock effect goes back to its pool after 1s.
                    _invoke2 = ChineseCharacterUtility.Invoke(_refSObject, () =>
                    {
                        if (unlockEF != null && unlockEF.transform != null)
                        {
                            unlockEF.transform.SetParent(unLockEFPool.transform);
                            unlockEF.gameObject.SetActive(false);
                            unlockEF.Recycle();
                        }
                    }, 1);
                }

                JudgeIsGameOver();
            }, flyTime);
        }

        /// <summary>
        /// With all three colors lit, it advances to the next necklace and flies the finished one
        /// to the NPC; otherwise it re-arms the tip, refreshes the think content and re-enables
        /// input.
        /// </summary>
        private void JudgeIsGameOver()
        {
            if (curGemTypeCollectNum >= 3)
            {
                collectGemNum++;
                // Resetting here refills typesList and switches curGemList before the fly
                // animation's callback reads them.
                ResetCurGemList();

                // collectGemNum was just incremented, so index collectGemNum − 1 is the necklace
                // that was completed.
                GemNeckFlyToCharacter(gemStoneNecklace[collectGemNum - 1],
                   () =>
                   {
                       // Hides every child of NectPos except the last sibling.
                       if (liChunNPC.NectPos.childCount > 1)
                       {
                           for (int i = 0; i < liChunNPC.NectPos.childCount - 1; i++)
                           {
                               liChunNPC.NectPos.GetChild(i).gameObject.SetActive(false);
                           }
                       }

                       // More necklaces remain, so the next one is shown and play resumes;
                       // otherwise the panel slides out, hides itself and sends the finish notice.
                       if (collectGemNum < needCollectNum)
                       {
                           ShowNextGemNect();
                           InvokeGemTip(7);
                           liChunNPC.ShowThinkContext(typesList, false);
                           _operateControl.SetIsCanOperate(true, liChunNPC.thinkType);

                           if (_notThinkTypeNum >= 2)
                           {
                               Audio.Voice.Play("z_0x77f3.seg/audio/voice/vxzshi007.ogg");
                               liChunNPC.IsShowThinkBox(true, 1.4f, 0.3f);
                           }
                           else
                           {
                               liChunNPC.IsShowThinkBox(false, 1.4f, 0.3f);
                           }
                       }
                       else
                       {
                           TVButtonListenSwitch(false);
                           _uiBGRectTran.DOAnchorPosX(1400, 0.3f).SetLink(_view.UIBRect).OnComplete(() =>
                           {
                               _view.UIBRect.SetActive(false);
                               SendNotification("interaction_0x77f3cmds_finish_game");
                           });
                       }
                   });
            }
            else
            {
                InvokeGemTip(7);
                liChunNPC.ShowThinkContext(typesList, false);
                
                if (_notThinkTypeNum >= 2)
                {
                    Audio.Voice.Play("z_0x77f3.seg/audio/voice/vxzshi007.ogg");
                    liChunNPC.IsShowThinkBox(true, 1.4f, 0.3f);
                }
                else
                {
                    liChunNPC.IsShowThinkBox(false, 1.4f, 0.3f);
                }

                _operateControl.SetIsCanOperate(true, liChunNPC.thinkType);
            }
        }

        /// <summary>
        /// After a 1s delay, pops the necklace to 1.1 scale and lifts it 1.5 on local Y. It then
        /// moves it to HeadPos, reparents it under NectPos as the last sibling, zeroes its local
        /// position and rotation, and scales it back to one.
        /// </summary>
        private void GemNeckFlyToCharacter(Transform gemNeck, TweenCallback callback)
        {
            ChineseCharacterUtility.Invoke(_refSObject, 1.0f, () =>
            {
                if (Destroyed) return;
                //飞到大爱身上
                gemNeck.DOScale(1.1f, 0.1f).SetDelay(0.1f).SetLink(liChunNPC.gameObject);
                gemNeck.DOLocalMoveY(1.5f, 0.2f).SetEase(Ease.OutCubic).SetLink(liChunNPC.gameObject).OnComplete(() =>
                {
                    // The callback fires before the move to HeadPos, so the next round or the
                    // finish starts while the necklace is still travelling.
                    callback?.Invoke();

                    AddWidget<TransformCommonMethodWidget>(gemNeck).DoChangeToTarget(liChunNPC.HeadPos, 0.35f, () =>
                    {
                        if (Destroyed) return;
                        gemNeck.SetParent(liChunNPC.NectPos);
                        gemNeck.SetAsLastSibling();
                        gemNeck.DOLocalMove(Vector3.zero,0.35f).SetLink(liChunNPC.gameObject);
                        gemNeck.DOLocalRotate(Vector3.zero, 0.35f).SetLink(liChunNPC.gameObject).OnComplete(() =>
                        {
                            Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07601.ogg");
                            gemNeck.DOScale(Vector3.one, 0.35f).SetLink(liChunNPC.gameObject).OnComplete(() =>
                            {
                                if (liChunNPC.NectPos.childCount >= 2)
                                {
                                    // Counts down from childCount − 2, hiding every earlier
                                    // sibling and leaving only the necklace just placed last.
                                    for (int i = liChunNPC.NectPos.childCount - 2; i >= 0; i--)
                                    {
                                        liChunNPC.NectPos.GetChild(i).gameObject.SetActive(false);
                                    }
                                }
                            });
                        });
                    }, Ease.Unset, Ease.Unset, Ease.Unset);
                });
            });
        }

        /// <summary>
        /// Hides any current tip first, so only one tip timer is pending; the default delay is 7
        /// seconds.
        /// </summary>
        public void InvokeGemTip(float time = 7)
        {
            HideGemTip();
            _gemTipInvoke = ChineseCharacterUtility.Invoke(_refSObject, GemInPoolTip, time);
        }

        /// <summary>
        /// Stops highlight on every tipped stone, cancels the pending tip and the repeating tip
        /// audio, and stops three voice clips if they are playing.
        /// </summary>
        public void HideGemTip()
        {
            if (gemTipList.Count > 0)
            {
                for (int i = 0; i < gemTipList.Count; i++)
                {
                    if (gemTipList[i] != null)
                    {
                        gemTipList[i].StopTip();
                    }
                }
            }

            ChineseCharacterUtility.CancelInvoke(_gemTipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipAudios);
            Audio.Voice.GetInfo("z_0x77f3.seg/audio/voice/vxzshi002.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x77f3.seg/audio/voice/vxzshi003.ogg")?.Stop(false, true);
            Audio.Voice.GetInfo("z_0x77f3.seg/audio/voice/vxzshi004.ogg")?.Stop(false, true);
        }

        public void GemInPoolTip()
        {
            // Nothing is tipped once every color on the necklace is lit.
            if (typesList.Count == 0) return;
            gemTypeTip = liChunNPC.thinkType;

            gemTipList.Clear();

            // Highlights every stone in the scene whose color equals the NPC's current think type.
            for (int i = 0; i < _operateControl.allStoneInScene.Count; i++)
            {
                var aiType = _operateControl.allStoneInScene[i].gemType;
                if (gemTypeTip == aiType)
                {
                    gemTipList.Add(_operateControl.allStoneInScene[i]);
                }
            }

            for (int i = 0; i < gemTipList.Count; i++)
            {
                gemTipList[i].IsShowTip();
            }

            _tipAudios = ChineseCharacterUtility.InvokeRepeating(_refSObject, TipAudio, 0, 7, 0);
        }

        public void TipAudio()
        {
            // Stays silent while no tip type has been chosen.
            if (gemTypeTip == GemType.Null) return;
            Audio.Voice.Play("z_0x77f3.seg/audio/voice/vxzshi007.ogg");
        }

        /// <summary>
        /// Splits desNum over three colors with the target color weighted up; the parts always add
        /// up to desNum. For example, desNum = 6 gives weights 15, 9, 9 (sum 33) and a target share
        /// of round(6 × 15 / 33) = 3. The remaining 3 split as 1 each, and the odd one goes to the
        /// first non-target index, giving 2 and 1.
        /// </summary>
        private int[] SpawnGemStoneNum(GemType desGemType, int desNum)
        {
            int[] stoneNum = new int[3] { 0, 0, 0 };//根据numSeed决定0为正确的

            List<float> spawnMaxNumberRate = new List<float>();
            spawnMaxNumberRate.Clear();
            for (int i = 0; i < 3; i++)
            {
                spawnMaxNumberRate.Add(9);
            }
            //最终会取除一半，保障整数最大值，即奇数+1生成量
            spawnMaxNumberRate[((int)desGemType)] = spawnMaxNumberRate[((int)desGemType)] + desNum;//对应目标值增加百分比，确保预计的最终数量一致

            float ratioSum = 0;
            for (int i = 0; i < 3; i++)
            {
                ratioSum = ratioSum + spawnMaxNumberRate[i];
            }

            int otherTypeNum = Mathf.RoundToInt((float)desNum * (spawnMaxNumberRate[((int)desGemType)] / ratioSum));//目标颜色钻石实际预计最终数量
            stoneNum[((int)desGemType)] = otherTypeNum;

            // The leftover after the target share is halved between the two other colors with
            // integer division.
            int instanceNum = desNum - otherTypeNum;
            float ouShuNum = instanceNum % 2;
            for (int i = 0; i < stoneNum.Length; i++)
            {
                if (i != ((int)desGemType))
                {
                    stoneNum[i] = instanceNum / 2;
                }
            }

            // With an odd leftover, the extra stone goes to the first non-target index only, never
            // to the target color.
            if (ouShuNum != 0)
            {
                for (int i = 0; i < stoneNum.Length; i++)//除法存在最终数量的误差，但是再加上不能对正确颜色进行再添加
                {
                    if (i != ((int)desGemType))
                    {
                        stoneNum[i]++;
                        break;
                    }
                }
            }

            return stoneNum;
        }

        /// <summary>
        /// Each call starts a new coroutine and overwrites _spawnCor, so OnRemoved removes only the
        /// latest one by handle.
        /// </summary>
        public void SpawnGemStoneEvent(GemType desGemType, int desNum)
        {
            _spawnCor = ChineseCharacterUtility.StartCor(_refSObject, SpawnGem(desGemType, desNum));
        }

        /// <summary>
        /// Spawns stones color slot by color slot, waiting 0.12s between stones. For example,
        /// counts {2, 1, 3} give six stones over about 0.72s.
        /// </summary>
        private IEnumerator SpawnGem(GemType desGemType, int desNum)
        {
            int[] spawnTypeNum = SpawnGemStoneNum(desGemType, desNum);

            for (int y = 0; y < spawnTypeNum.Length; y++)
            {
                for (int i = 0; i < spawnTypeNum[y]; i++)
                {
                    GameObject go = GameObject.Instantiate(gemStonePrefab[y]);
                    go.name = go.name + "Stone_" + _count;
                    _count++;
                    go.transform.SetParent(_view.GemStoneParent.transform);

                    var gemAi = AddWidget<GemStoneAI>(go.transform);
                    // The stone's type comes from its instance name, not from y. A name containing
                    // neither checked marker falls to Purple.
                    if (go.name.Contains("黄"))
                    {
                        gemAi.SetInit(GemType.Yellow, _operateControl);
                    }
                    else if (go.name.Contains("红"))
                    {
                        gemAi.SetInit(GemType.Red, _operateControl);
                    }
                    else
                    {
                        gemAi.SetInit(GemType.Purple, _operateControl);
                    }
                    if (gemAi != null)
                    {
                        _operateControl.allStoneInScene.Add(gemAi);
                    }

                    go.transform.localEulerAngles = new Vector3(90, 0, 0);
                    // The int overload of Random.Range excludes its maximum, giving an index from
                    // 0 to childCount − 1.
                    int randomNum = UnityEngine.Random.Range(0, _view.SpawnPosParent.transform.childCount);

                    go.transform.position = _spawnPosList[randomNum].position;
                    // Physics is switched on only after positioning, so the stone starts falling
                    // from the chosen spawn point.
                    go.GetComponent<Rigidbody>().isKinematic = false;

                    yield return Coro.Wait(0.12f);
                }
            }
        }

        #region 退出赋值

        public override void OnInitWidget()
        {

        }

        protected override void OnRegistered()
        {
        }

        /// <summary>
        /// Stops TV listening and cancels every tracked tip, repeating audio, spawn coroutine and
        /// delayed action, then all invokes owned by _refSObject.
        /// </summary>
        protected override void OnRemoved()
        {
            TVButtonListenSwitch(false);

            if (_gemTipInvoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_gemTipInvoke);
            }
            if (_tipAudios != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_tipAudios);
            }
            if (_spawnCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_spawnCor);
            }
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
            if (_invoke1 != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke1);
            }
            if (_invoke2 != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke2);
            }
            ChineseCharacterUtility.CancelAllInvoke(_refSObject);
        }
        #endregion

        #region 遥控器按键逻辑

        private void OnPressTVButton()
        {
            // Presses before OnInitData has created the operate control are ignored.
            if (_operateControl == null) return;

            _operateControl.OnTvPressButton();
        }

        /// <summary>
        /// Does nothing outside TV builds. Enabling shows the screen-down frame and registers two
        /// events; disabling only closes the frame.
        /// </summary>
        public void TVButtonListenSwitch(bool enable)
        {
            if (_isTV)
            {
                if (enable)
                {
                    //绑定遥控器按键
                    AppCore.UI.Show(UIs.FrmScreenDownCheck);
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                }
                else
                {
                    //解绑遥控器按键
                    AppCore.UI.Close(UIs.FrmScreenDownCheck);
                }
            }
        }
        #endregion
    }
}
