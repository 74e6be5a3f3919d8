/*
 * Runs a three-stage drag puzzle in which the player moves a sprite along a route. CheckGameState
 * is handed to the sprite controller as a callback, and each call advances _progress and rebuilds
 * the scene for the next stage. In stage one, two stones report to WaterP3, which flows water
 * cubes on the left or right; WaitForGrowLotusLeaf waits for both flows, then regrows the last
 * bridge. In stage two, WaterP4 serves a stopcock and two more stones: its case-0 flow must finish
 * before the side flows run, and Over then regrows the last bridge. On the third call the finish
 * callback fires. Voice and finger guidance restart or stop on pointer events, and on TV a remote
 * press can move the sprite or click the next stone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Component = UnityEngine.Component;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7535
{
    public partial class Interaction_0x7535_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Ten water effects that the stage logic toggles by index, so their order matters. Indexes
        /// 0, 1, 4 and 5 are shown when stage one starts, 6 and 7 after each stage-one side flow,
        /// and 2, 3, 8 and 9 during stage two.
        /// </summary>
        public List<GameObject> waterFlowEffects;

        /// <summary>
        /// Six effects that SetRoadEffect switches on or off together.
        /// </summary>
        public List<GameObject> roadEffects;

        public Transform[] targetPoses;

        public Electricity_SpriteController spriteCtrl;

        /// <summary>
        /// Three bridges. Index 2 is handled apart from 0 and 1: in both stages it stays at zero
        /// scale until that stage's water is done.
        /// </summary>
        public BridgeController_026[] bridgeCtrls;

        /// <summary>
        /// The stone numbers 0 and 1 set in InitializeWord match the two cases WaterP3 handles.
        /// </summary>
        public StoneController_026[] stoneCtrlsP3;

        public StopCockController_026 stopCockCtrl;

        public GameObject[] roads;

        /// <summary>
        /// waterLeftP3 is flowed by WaterP3 case 0 and waterRightP3 by case 1. Several of their
        /// cubes also appear in the stage-two arrays.
        /// </summary>
        public WaterCubeController_026[] waterLeftP3;

        public WaterCubeController_026[] waterRightP3;

        /// <summary>
        /// Eighteen cubes flowed by WaterP4 case 0. They include EleRowSixth_P40, EleRowSixth_P46,
        /// EleWaterOne_P416 and EleWaterOne_P417, which are also in the stage-one arrays.
        /// </summary>
        public WaterCubeController_026[] waterOneP4;

        /// <summary>
        /// waterThreeP4 runs from EleRowFourth_P46 down to P41, and waterFourP4 runs from P40 up to
        /// P45, so the two cover one row from opposite ends. WaterFlowOneByOne stops at the first
        /// full cube, so whichever side flows second stops where the first one reached.
        /// </summary>
        public WaterCubeController_026[] waterThreeP4;

        public WaterCubeController_026[] waterFourP4;

        /// <summary>
        /// A List rather than an array, because StoneHintCoroutineP4 removes inactive stones from
        /// it. WaterP4 and OnPressEnterButton then see the shorter list.
        /// </summary>
        public List<StoneController_026> stoneCtrlsP4;

        /// <summary>
        /// Handles of the running stone-hint coroutines. A new stone click uses them to cancel the
        /// pending hint before starting another.
        /// </summary>
        private ILRSCoroutine.CoroutineID _stoneHintCorP3;
        private ILRSCoroutine.CoroutineID _stoneHintCorP4;

        /// <summary>
        /// Number of stage-one side flows that have finished. WaitForGrowLotusLeaf waits for it to
        /// reach 2.
        /// </summary>
        private int _progressP3;
        /// <summary>
        /// The value of _progress at which CheckGameState fires the finish callback.
        /// </summary>
        private int _progressNum = 3;
        /// <summary>
        /// Number of CheckGameState calls so far: 1 sets up stage one, 2 sets up stage two and 3
        /// ends the game.
        /// </summary>
        private int _progress;
        /// <summary>
        /// False while a stage's water work is pending. UpMouseBtn asks for finger guidance only
        /// when it is true.
        /// </summary>
        private bool _isReady = true;
        /// <summary>
        /// True while the pointer is released. Finger guidance and the scroll hint appear only
        /// then, and TV presses are ignored while it is false.
        /// </summary>
        private bool _isUp = true;

        private Action _finishCallBack;
        /// <summary>
        /// Timer for the pending delayed guidance set by BeginGuidance; StopGuidance stops it.
        /// </summary>
        private ITimeHandler _t;
        /// <summary>
        /// Set once the WaterP4 case-0 flow has finished; WaitForUpWaterOver polls it.
        /// </summary>
        private bool _isUpP4;
        /// <summary>
        /// _isLeftP4 is set by WaterP4 case 2 and _isRightP4 by case 1. Once both are true, the
        /// next finished side flow calls Over.
        /// </summary>
        private bool _isLeftP4;
        private bool _isRightP4;
        /// <summary>
        /// Limits Over to a single run.
        /// </summary>
        private bool _isOver;

        private Camera _mainCamera;

        /// <summary>
        /// Voice clip played by BeginGuidance. It is read when the timer fires, so a change made
        /// after scheduling still takes effect.
        /// </summary>
        public string clipName = "z_0x7535.seg/audio/voice/vxzdian003.ogg";
        private bool _isTv;
        public AudioHintManagerWidget audioHintManagerWidget;

        /// <summary>
        /// Gate for TV presses. Each stage sets it when ready for input, and CheckGameState clears
        /// it.
        /// </summary>
        private bool _isPreReady;

        public const string AB = null;

        /// <summary>
        /// Calls Initialize, then wraps the found scene objects in controller widgets and fills the
        /// arrays and lists in a fixed order, which the index-based code elsewhere relies on. word
        /// is passed only to the sprite controller's Setdata.
        /// </summary>
        protected void InitializeWord(string word)
        {
            Initialize();
            roadEffects = new List<GameObject>
            {
                EleRoadEffects0,
                EleRoadEffects1,
                EleRoadEffects2,
                EleRoadEffects3,
                EleRoadEffects4,
                EleRoadEffects5
            };
            

            targetPoses = new Transform[]
            {
                EleTargetPoses0.transform,
                EleTargetPoses1.transform,
                EleTargetPoses2.transform
            };
            bridgeCtrls = new BridgeController_026[]
            {
                AddWidget<BridgeController_026>(EleBridgeCtrls0.transform),
                AddWidget<BridgeController_026>(EleBridgeCtrls1.transform),
                AddWidget<BridgeController_026>(EleBridgeCtrls2.transform)
            };

            stoneCtrlsP3 = new StoneController_026[]
            {
                AddWidget<StoneController_026>(EleStoneCtrls_P30.transform).SetStoneNum(0),
                AddWidget<StoneController_026>(EleStoneCtrls_P31.transform).SetStoneNum(1)
            };

            roads = new GameObject[]
            {
                EleRoads0,
                EleRoads1,
                EleRoads2,
                EleRoads3,
                EleRoads4,
                EleRoads5
            };

            waterLeftP3 = new WaterCubeController_026[]
            {
                AddWidget<WaterCubeController_026>(EleRowSixth_P40.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P416.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P40.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P41.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P42.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P43.transform)
            };
            waterRightP3 = new WaterCubeController_026[]
            {
                AddWidget<WaterCubeController_026>(EleRowSixth_P46.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P417.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P46.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P45.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P44.transform)
            };

            waterOneP4 = new WaterCubeController_026[]
            {
                AddWidget<WaterCubeController_026>(EleWaterOne_P40.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P41.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P42.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P43.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P44.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P40.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P46.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P41.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P48.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P42.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P410.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P43.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P412.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P44.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P46.transform),
                AddWidget<WaterCubeController_026>(EleRowSixth_P45.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P416.transform),
                AddWidget<WaterCubeController_026>(EleWaterOne_P417.transform)
            };
            waterThreeP4 = new WaterCubeController_026[]
            {
                AddWidget<WaterCubeController_026>(EleRowFourth_P46.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P45.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P44.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P43.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P42.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P41.transform)
            };
            waterFourP4 = new WaterCubeController_026[]
            {
                AddWidget<WaterCubeController_026>(EleRowFourth_P40.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P41.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P42.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P43.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P44.transform),
                AddWidget<WaterCubeController_026>(EleRowFourth_P45.transform)
            };
            // The stage-two stones get numbers 1 and 2, matching WaterP4 cases 1 and 2.
            stoneCtrlsP4 = new List<StoneController_026>
            {
                AddWidget<StoneController_026>(EleStoneCtrls_P40.transform).SetStoneNum(1),
                AddWidget<StoneController_026>(EleStoneCtrls_P41.transform).SetStoneNum(2)
            };
            waterFlowEffects = new List<GameObject>
            {
                Shui_jie_mian_te_xiao1,
                Shui_jie_mian_te_xiao2,
                Shui_jie_mian_te_xiao3,
                Shui_jie_mian_te_xiao4,
                Shui_jie_mian_te_xiao5,
                Shui_jie_mian_te_xiao6,
                Shui_jie_mian_te_xiao7,
                Shui_jie_mian_te_xiao8,
                Shui_jie_mian_te_xiao9,
                Shui_jie_mian_te_xiao10
            };
            stopCockCtrl = AddWidget<StopCockController_026>(StopCockCtrl.transform);
            // Setdata receives this widget and the word, and its return value is kept as
            // spriteCtrl.
            spriteCtrl = AddWidget<Electricity_SpriteController>(SpriteCtrl.transform).Setdata(this, word);
            audioHintManagerWidget =AddWidget<AudioHintManagerWidget>(transform);
        }

        /// <summary>
        /// Entry point. The arrays, the finish callback and the camera are all set before CallBack
        /// runs, so the order of these calls matters.
        /// </summary>
        public void Init(Action finishCallBack, string word)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            InitializeWord(word);
            _finishCallBack = finishCallBack;
            // Scene camera that FingerGuidance uses to place the drag guide.
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            CallBack();
        }

        /// <summary>
        /// Sets up stage zero. All three sprite flags are set true so the whole route is open. The
        /// sprite controller's last callback plays the intro voice and waits for its length; only
        /// then does it enable the sprite's 3D events and schedule guidance with the finger 5
        /// seconds later.
        /// </summary>
        public void CallBack()
        {
            Part_needs_to_be_deleted.SetActive(false);

            SetRoadEffect(true);

            RippleEffect.SetActive(true);

            for (int i = 0; i < bridgeCtrls.Length; i++)
            {
                bridgeCtrls[i].Init();
            }

            spriteCtrl.isFirstBridgeAlready = true;
            spriteCtrl.isSecondBridgeAlready = true;
            spriteCtrl.isTargetScaleAlready = true;


            // The arguments, in order, are a voice clip, CheckGameState, the pointer-up handler,
            // the pointer-down handler and the start action.
            spriteCtrl.Init("z_0x7535.seg/audio/voice/vxzdian004.ogg",
                CheckGameState,
                UpMouseBtn,
                DownMouseBtn,
                () =>
                {
                    float time = Audio.Voice.Play("z_0x7535.seg/audio/voice/vxzdian002.ogg").Length;
                    RefSObject.Invoke(time, () =>
                    {
                        spriteCtrl.event3D.enabled = true;
                        BeginGuidance(false);
                        if (_isTv)
                        {
                            _isPreReady = true;
                            BindTvButton();
                        }
                    });
                });

            for (int i = 0; i < targetPoses.Length; i++)
            {
                // SetLink ties each scale tween to its GameObject, so the tween is killed if that
                // object is destroyed.
                targetPoses[i].DOScale(1, 0.5f).SetLink(targetPoses[i].gameObject);
            }
        }
        /// <summary>
        /// On release, guidance returns after 5 seconds, with the finger only if the current stage
        /// is ready.
        /// </summary>
        private void UpMouseBtn()
        {
            _isUp = true;
            BeginGuidance(false, _isReady);
        }
        private void DownMouseBtn()
        {
            _isUp = false;
            StopGuidance();
        }

        /// <summary>
        /// The scroll hint follows the effects only while the pointer is up; while it is down, the
        /// hint is left as it was.
        /// </summary>
        private void SetRoadEffect(bool isOn)
        {
            for (int i = 0; i < roadEffects.Count; i++)
            {
                roadEffects[i].SetActive(isOn);
            }

            if (_isUp)
                spriteCtrl.SetScrollHint(isOn);
        }
        /// <summary>
        /// Moves to the next stage. It first resets input state: effects are turned off, the
        /// pointer is treated as up, the stage is marked not ready and TV presses are blocked until
        /// the stage enables them again.
        /// </summary>
        private void CheckGameState()
        {
            SetRoadEffect(false);
            _isUp = true;
            _isReady = false;
            _isPreReady = false;
            _progress++;
            if (_progress == 1)
            {
                clipName = "z_0x7535.seg/audio/voice/vxzdian005.ogg";
                // The voice plays at once but without the finger, because the stones must be
                // clicked before the sprite can move on.
                BeginGuidance(true, false);

                roads[3].SetActive(false);
                roads[4].SetActive(false);
                roads[5].SetActive(false);

                for (int i = 0; i < bridgeCtrls.Length; i++)
                {
                    bridgeCtrls[i].ChangeBridge(BridgeController_026.Type.ToLotusLeaf);
                    bridgeCtrls[i].SetLotusEffect();
                    bridgeCtrls[i].UpAndDown(true);
                }

                // Bridge 2 and the target flag stay off until WaitForGrowLotusLeaf regrows the
                // bridge.
                bridgeCtrls[2].SetScale(0, 0);
                spriteCtrl.isTargetScaleAlready = false;


                for (int i = 0; i < stoneCtrlsP3.Length; i++)
                {
                    stoneCtrlsP3[i].Init(WaterP3);
                    stoneCtrlsP3[i].Hint();
                }

                // The first stone hint comes after 3 seconds. Each call to WaterP3 replaces it
                // with a 5-second one.
                _stoneHintCorP3 = RefSObject.StartCor(StoneHintCoroutineP3(3f));

                DryUp(waterLeftP3);
                DryUp(waterRightP3);

                waterFlowEffects[0].SetActive(true);
                waterFlowEffects[1].SetActive(true);
                waterFlowEffects[4].SetActive(true);
                waterFlowEffects[5].SetActive(true);

                RefSObject.StartCor(WaitForGrowLotusLeaf());

                if (_isTv)
                {
                    _isPreReady = true;
                }

                return;
            }

            if (_progress == 2)
            {
                if (_isTv)
                {
                    _isPreReady = true;
                }

                stopCockCtrl.Init(WaterP4, null);

                stopCockCtrl.Hint();

                stopCockCtrl.ShowGuidance();

                for (int i = 0; i < stoneCtrlsP4.Count; i++)
                {
                    stoneCtrlsP4[i].Init(WaterP4);
                }

                for (int i = 0; i < bridgeCtrls.Length; i++)
                {
                    bridgeCtrls[i].ChangeBridge(BridgeController_026.Type.ToLotusLeaf);
                    // With every bridge hidden and all three flags false, the route opens only
                    // after the stage-two flows.
                    bridgeCtrls[i].SetScale(0, 0);
                    bridgeCtrls[i].UpAndDown(false);
                }

                spriteCtrl.isFirstBridgeAlready = false;
                spriteCtrl.isSecondBridgeAlready = false;
                spriteCtrl.isTargetScaleAlready = false;

                DryUp(waterThreeP4);
                DryUp(waterOneP4);
                DryUp(waterFourP4);
                return;
            }

            // Since _progressNum is 3, this runs on the third call; any later call matches no
            // branch.
            if (_progress == _progressNum)
            {
                if (_isTv)
                {
                    UnBindTvButton();
                }

                _finishCallBack?.Invoke();
            }
        }
        /// <summary>
        /// After time seconds, picks one of the first num stones at random; Range's integer upper
        /// bound is exclusive. If the pick is inactive, it is removed from stoneCtrlsP4 and the
        /// coroutine restarts at once with num - 1. For example, with num 2 and index 1 inactive,
        /// that stone is removed and the retry with num 1 always picks index 0. Index errors are
        /// caught and logged.
        /// </summary>
        private IEnumerator StoneHintCoroutineP4(float time = 5f, int num = 2)
        {

            yield return Coro.Wait(time);
            try
            {
                int index = UnityEngine.Random.Range(0, num);
                if (!stoneCtrlsP4[index].gameObject.activeSelf)
                {
                    stoneCtrlsP4.Remove(stoneCtrlsP4[index]);
                    _stoneHintCorP4 = RefSObject.StartCor(StoneHintCoroutineP4(0, num - 1));
                }
                else
                    stoneCtrlsP4[index].ShowGuidance();
            }
            catch (ArgumentOutOfRangeException)
            {
                Log.Info("出界2");
            }
        }

        /// <summary>
        /// After time seconds, picks one of the two stones at random and shows guidance on it, or
        /// on the other stone if the pick is inactive. When only one stone is active, the guidance
        /// always lands on it.
        /// </summary>
        private IEnumerator StoneHintCoroutineP3(float time = 5f)
        {
            yield return Coro.Wait(time);
            int index = UnityEngine.Random.Range(0, 2);
            if (!stoneCtrlsP3[index].gameObject.activeSelf)
                stoneCtrlsP3[1 - index].ShowGuidance();
            else
                stoneCtrlsP3[index].ShowGuidance();
        }

        /// <summary>
        /// Receives the clicked stone's number. Guidance is rescheduled for 5 seconds without the
        /// finger, and the stone hint restarts. Stone 0 flows waterLeftP3 and then shows effect 6;
        /// stone 1 flows waterRightP3 and then shows effect 7. In both cases _progressP3 goes up
        /// once the flow ends. The stone's start effects, stoneNum and stoneNum + 4 (0 and 4, or 1
        /// and 5), are hidden at once.
        /// </summary>
        private void WaterP3(int stoneNum)
        {
            BeginGuidance(false, false);
            if (_stoneHintCorP3 != null)
                ChineseCharacterUtility.RemoveCor(_stoneHintCorP3);

            _stoneHintCorP3 = RefSObject.StartCor(StoneHintCoroutineP3());
            switch (stoneNum)
            {
                case 0:
                    RefSObject.StartCor(WaterFlowOneByOne(waterLeftP3, () =>
                    {
                        waterFlowEffects[stoneNum + 6].SetActive(true);
                        _progressP3++;
                    }));
                    break;
                case 1:
                    RefSObject.StartCor(WaterFlowOneByOne(waterRightP3, () =>
                    {
                        waterFlowEffects[stoneNum + 6].SetActive(true);
                        _progressP3++;
                    }));
                    break;
            }

            waterFlowEffects[stoneNum].SetActive(false);
            waterFlowEffects[stoneNum + 4].SetActive(false);
        }

        /// <summary>
        /// Checks at the end of every frame until _progressP3 reaches 2. It then hides effects 6
        /// and 7 and grows bridge 2 over 0.5 seconds. After that delay the target becomes
        /// reachable, the stone hint stops, the road effects and readiness return, and the main
        /// clip plays at once.
        /// </summary>
        private IEnumerator WaitForGrowLotusLeaf()
        {
            while (_progressP3 < 2)
            {
                yield return new WaitForEndOfFrame();
            }

            waterFlowEffects[6].SetActive(false);
            waterFlowEffects[7].SetActive(false);

            bridgeCtrls[2].SetScale(1, 0.5f);
            bridgeCtrls[2].SetLotusEffect();
            bridgeCtrls[2].UpAndDown(true);

            RefSObject.Invoke(0.5f, () =>
            {
                spriteCtrl.isTargetScaleAlready = true;
                ChineseCharacterUtility.RemoveCor(_stoneHintCorP3);

                SetRoadEffect(true);
                _isReady = true;
                // The roll hint appears only when the pointer is up and the sprite controller's
                // position check passes.
                if (_isUp && spriteCtrl.CheckSpritePos())
                    spriteCtrl.RollRoadHint();
                clipName = "z_0x7535.seg/audio/voice/vxzdian003.ogg";
                BeginGuidance(true);
            });
        }

        /// <summary>
        /// Cancels any pending stone hint before handling the flow.
        /// </summary>
        public void WaterP4(int num)
        {
            if (_stoneHintCorP4 != null)
                ChineseCharacterUtility.RemoveCor(_stoneHintCorP4);

            switch (num)
            {
                case 0:
                    // Case 0 flows waterOneP4. When it ends, it marks the middle water as up and
                    // grows bridges 0 and 1, whose flags turn true 0.5 seconds later. It then
                    // re-hints any stones still active and shows start effects 3 and 2 for the
                    // sides not yet opened.
                    RefSObject.StartCor(WaterFlowOneByOne(waterOneP4, () =>
                    {
                        _isUpP4 = true;
                        for (int i = 0; i < 2; i++)
                        {
                            bridgeCtrls[i].SetScale(1, 0.5f);
                            bridgeCtrls[i].UpAndDown(true);
                            bridgeCtrls[i].SetLotusEffect();
                        }

                        RefSObject.Invoke(0.5f, () =>
                        {
                            spriteCtrl.isFirstBridgeAlready = true;
                            spriteCtrl.isSecondBridgeAlready = true;
                        });

                        bool hasActiveStone = false;
                        for (int i = 0; i < stoneCtrlsP4.Count; i++)
                        {
                            if (stoneCtrlsP4[i].gameObject.activeSelf)
                            {
                                hasActiveStone = true;
                                break;
                            }
                        }

                        if (hasActiveStone)
                        {
                            for (int i = 0; i < stoneCtrlsP4.Count; i++)
                            {
                                stoneCtrlsP4[i].Hint();
                            }

                            _stoneHintCorP4 = RefSObject.StartCor(StoneHintCoroutineP4());
                        }
                        
                        if (!_isRightP4)
                        {
                            waterFlowEffects[3].SetActive(true);
                        }

                        if (!_isLeftP4)
                        {
                            waterFlowEffects[2].SetActive(true);
                        }
                    }));
                    break;
                case 1:
                    // The side cases hide their effects at once, but the flow waits for case 0
                    // through WaitForUpWaterOver. Case 1 uses waterThreeP4 with effects 3 and 8;
                    // case 2 uses waterFourP4 with effects 2 and 9.
                    _isRightP4 = true;
                    waterFlowEffects[3].SetActive(false);
                    waterFlowEffects[8].SetActive(false);
                    RefSObject.StartCor(WaitForUpWaterOver(waterThreeP4));
                    break;
                case 2:
                    _isLeftP4 = true;
                    waterFlowEffects[2].SetActive(false);
                    waterFlowEffects[9].SetActive(false);
                    RefSObject.StartCor(WaitForUpWaterOver(waterFourP4));
                    break;
            }
        }

        /// <summary>
        /// Waits each frame for _isUpP4, then flows the given row. When the flow ends, Over runs if
        /// both sides are open; otherwise the end effect of the side still closed is shown, 8 for
        /// the right and 9 for the left.
        /// </summary>
        private IEnumerator WaitForUpWaterOver(WaterCubeController_026[] transforms)
        {
            while (!_isUpP4)
            {
                yield return new WaitForEndOfFrame();
            }

            RefSObject.StartCor(WaterFlowOneByOne(transforms, () =>
            {
                if (_isRightP4 && _isLeftP4)
                {
                    Over();
                    return;
                }

                if (!_isRightP4)
                {
                    waterFlowEffects[8].SetActive(true);
                }

                if (!_isLeftP4)
                {
                    waterFlowEffects[9].SetActive(true);
                }
            }));
        }

        /// <summary>
        /// Ends stage two once. It grows bridge 2, and 0.5 seconds later marks the stage ready,
        /// turns the road effects on and starts immediate guidance with the finger.
        /// </summary>
        private void Over()
        {
            if (_isOver)
            {
                return;
            }

            _isOver = true;

            bridgeCtrls[2].SetScale(1, 0.5f);
            bridgeCtrls[2].UpAndDown(true);
            bridgeCtrls[2].SetLotusEffect();

            RefSObject.Invoke(0.5f, () =>
            {
                _isReady = true;
                SetRoadEffect(true);

                if (_isUp && spriteCtrl.CheckSpritePos())
                    spriteCtrl.RollRoadHint();


                BeginGuidance();
                spriteCtrl.isTargetScaleAlready = true;
            });
        }

        /// <summary>
        /// Calls SetScaleAndRipple(false) on every cube; WaterFlowOneByOne turns them back on
        /// later.
        /// </summary>
        private void DryUp(WaterCubeController_026[] waterTrans)
        {
            for (int i = 0; i < waterTrans.Length; i++)
            {
                waterTrans[i].SetScaleAndRipple(false);
            }
        }

        /// <summary>
        /// Plays the flow sound, then turns the cubes on one by one, 0.2 seconds apart, stopping at
        /// the first cube already at full scale. The callback runs either way. Six fresh cubes take
        /// about 1.2 seconds; if the fourth is already full, only three are turned on.
        /// </summary>
        private IEnumerator WaterFlowOneByOne(WaterCubeController_026[] transforms, Action callBack)
        {
            Audio.Sound.Play("z_0x7535.seg/audio/sound/sfxcgxzjia09805.ogg");
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].transform.localScale == Vector3.one)
                {
                    break;
                }

                transforms[i].SetScaleAndRipple(true);
                yield return Coro.Wait(0.2f);
            }

            callBack?.Invoke();
        }

        /// <summary>
        /// Passes the sprite's position and its current target, targetGoTrans indexed by
        /// hitTargetNum, through screen space and back to world space with the same camera. It then
        /// asks for a drag guide between the two points.
        /// </summary>
        private void FingerGuidance()
        {
            var from = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(spriteCtrl.transform.position));
            var target = _mainCamera.ScreenToWorldPoint(
                _mainCamera.WorldToScreenPoint(spriteCtrl.targetGoTrans[spriteCtrl.hitTargetNum].position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", from, target);
        }

        /// <summary>
        /// Cancels earlier guidance, then plays clipName after 0 or 5 seconds. The finger and the
        /// repeating audio hint start only if requested and if the pointer is up when the timer
        /// fires.
        /// </summary>
        private void BeginGuidance(bool immediatelly = true, bool isNeedFinger = true)
        {
            StopGuidance();
            float delay = 0;
            if (!immediatelly)
            {
                delay = 5f;
            }

            _t = RefSObject.Invoke(delay, () =>
            {
                float time = Audio.Voice.Play(clipName).Length;
                if (isNeedFinger && _isUp)
                {
                    FingerGuidance();
                    audioHintManagerWidget.SetHintCallback(FingerGuidance,false);
                    audioHintManagerWidget.StartHint( clipName,time);
                }
            });
        }
        /// <summary>
        /// Both references are null-checked, so this can run before any guidance has been
        /// scheduled. It also hides any guide being shown.
        /// </summary>
        private void StopGuidance()
        {
            
            _t?.Stop();
            audioHintManagerWidget?.StopHint(false);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        /// <summary>
        /// After the base dispose, stops guidance and, on TV, removes the remote handler.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            StopGuidance();
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        /// <summary>
        /// Registers OnPressEnterButton for the remote's HandlePress event; UnBindTvButton removes
        /// the same delegate.
        /// </summary>
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }

        /// <summary>
        /// Ignores presses until the stage allows them, while the pointer is down, or while the
        /// sprite's 3D events are off. If all three sprite flags are true, OK or Right starts the
        /// sprite's automatic move, provided its collider is enabled. Otherwise OK clicks the first
        /// stone not yet clicked. In stage two, once every stone has been clicked, OK clicks the
        /// stopcock if its box is enabled. Stage zero has no fallback action.
        /// </summary>
        private void OnPressEnterButton(object o)
        {
            if (_isPreReady == false)
            {
                return;
            }

            if (_isUp == false)
            {
                return;
            }

            if (spriteCtrl.event3D.enabled == false)
            {
                return;
            }

            RemoteControlButton button = (RemoteControlButton) o;
            StopGuidance();
            if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready && spriteCtrl.isTargetScaleAlready)
            {
                if (spriteCtrl.Col.enabled == false)
                {
                    return;
                }

                if (button == RemoteControlButton.OK || button == RemoteControlButton.Right)
                {
                    spriteCtrl.SetDragData();
                    spriteCtrl.AutoMovePointOne();
                }
            }
            else if (button == RemoteControlButton.OK)
            {
                switch (_progress)
                {
                    case 0:
                    {
                        break;
                    }
                    case 1:
                    {
                        for (int i = 0; i < stoneCtrlsP3.Length; i++)
                        {
                            if (stoneCtrlsP3[i].isClick==false)
                            {
                                stoneCtrlsP3[i].ClickStone();
                                break;
                            }
                        }

                        break;
                    }
                    case 2:
                    {
                        bool isClickAll = true;
                        for (int i = 0; i < stoneCtrlsP4.Count; i++)
                        {
                            if (stoneCtrlsP4[i].isClick==false)
                            {
                                stoneCtrlsP4[i].ClickStone();
                                isClickAll = false;
                                break;
                            }
                        }

                        if (isClickAll && stopCockCtrl.Box.enabled)
                        {
                            stopCockCtrl.OnPointerClick();
                        }

                        break;
                    }
                }
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }
    }
}
