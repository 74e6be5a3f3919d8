/*
 * Runs a three-stage lesson scene in which a rabbit sprite is dragged along a road to a target,
 * with two bridges to place and two stones to break between walks. InitFinder looks up scene
 * objects by hierarchy path, InitWord wraps them in controller widgets, and Init stores the finish
 * callback, fetches the scene camera and, on TV, binds the remote. CallBack then arms the sprite
 * and bridges. Each sprite arrival calls CheckGameState, which advances _progress: stage 1 enables
 * bridge dragging, stage 2 dries the water and waits on both stones, and stage 3 invokes the
 * caller's callback. The flags _isUp, _isReady and _isPreReady are shared by the guidance, carrot
 * and remote-control paths and decide when voice prompts, drag fingers and remote presses take
 * effect.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    /// <summary>
    /// The controller widgets are built from the Transform passed to the constructor, so InitFinder
    /// must run before InitWord can wrap the objects it finds.
    /// </summary>
    public class Interaction_0x7531_Widget : InteractionBaseWidget
    {
        #region UI Define

        public GameObject PageItems1 { get; private set; }
        public GameObject PageItems2 { get; private set; }
        public GameObject PageItems3 { get; private set; }
        public GameObject PageItems4 { get; private set; }
        public GameObject Left_WaterP32 { get; private set; }
        public GameObject Left_WaterP33 { get; private set; }
        public GameObject Left_WaterP34 { get; private set; }
        public GameObject WaterFlowEffects3 { get; private set; }
        public GameObject Right_WaterP32 { get; private set; }
        public GameObject Right_WaterP33 { get; private set; }
        public GameObject Right_WaterP34 { get; private set; }
        public GameObject WaterFlowEffects4 { get; private set; }
        public GameObject LastWater { get; private set; }
        public GameObject PageItems5 { get; private set; }
        public GameObject Left_WaterP31 { get; private set; }
        public GameObject Right_Water_P31 { get; private set; }
        public GameObject PageItems6 { get; private set; }
        public GameObject WaterFlowEffects1 { get; private set; }
        public GameObject WaterFlowEffects2 { get; private set; }
        public GameObject PageItems7 { get; private set; }
        public GameObject PageItems8 { get; private set; }
        public GameObject PageItems9 { get; private set; }
        public GameObject PageItems10 { get; private set; }
        public GameObject Part_needs_to_be_deleted { get; private set; }
        public GameObject NeedChange_Layers1 { get; private set; }
        public GameObject NeedChange_Layers2 { get; private set; }
        public GameObject NeedChange_Layers3 { get; private set; }
        public GameObject NeedChange_Layers4 { get; private set; }
        public GameObject NeedChange_Layers5 { get; private set; }
        public GameObject NeedChange_Layers6 { get; private set; }
        public GameObject NeedChange_Layers7 { get; private set; }
        public GameObject CameraPoint { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject BridgeCtrls1 { get; private set; }
        public GameObject BridgeCtrls2 { get; private set; }
        public GameObject HintBridgeCtrls1 { get; private set; }
        public GameObject HintBridgeCtrls2 { get; private set; }
        public GameObject OriTransOne { get; private set; }
        public GameObject OriTransTwo { get; private set; }
        public GameObject SpriteCtrl { get; private set; }
        public GameObject CarrotParent { get; private set; }
        public GameObject Carrot { get; private set; }
        public GameObject HitTargetEffects { get; private set; }
        public GameObject RoadCovers { get; private set; }
        public GameObject RollRoadParts { get; private set; }
        public GameObject CauScrollHints1 { get; private set; }
        public GameObject Road_Effect1 { get; private set; }
        public GameObject Road_Effect2 { get; private set; }
        public GameObject Road_Effect3 { get; private set; }
        public GameObject Stone1 { get; private set; }
        public GameObject Stone2 { get; private set; }
        public GameObject ProgressEffect { get; private set; }
        public GameObject RippleEffect { get; private set; }
        public GameObject Sun_Elf_Transformation_Below { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        #endregion

        /// <summary>
        /// Finish callback. It is invoked once, from CheckGameState, when _progress reaches
        /// _progressNum.
        /// </summary>
        private System.Action _callBack;
        /// <summary>
        /// Number of sprite arrivals that ends the lesson. Only arrivals 1 and 2 have their own
        /// branches, so any value other than 3 would skip or repeat stages.
        /// </summary>
        private int _progressNum = 3;
        /// <summary>
        /// Cleared when CheckGameState starts a stage and set again once that stage's obstacle is
        /// done (both bridges placed, or the carrot fully grown). UpMouseBtn uses it to decide
        /// whether the delayed prompt shows a drag finger.
        /// </summary>
        private bool _isReady = true;
        /// <summary>
        /// True while no drag is held on the sprite. DownMouseBtn clears it and UpMouseBtn sets it.
        /// Road hints, finger guidance and remote presses only act while it is true.
        /// </summary>
        private bool _isUp = true;
        /// <summary>
        /// Counts broken stones reported to WaterP3. At 2 the stone hint stops and the carrot
        /// grows.
        /// </summary>
        private int _stoneBrokenNum;
        /// <summary>
        /// Counts calls to CheckGameState, one per sprite arrival, and selects the active stage.
        /// </summary>
        private int _progress;
        /// <summary>
        /// Handle of the pending delayed guidance from BeginGuidance. StopGuidance stops it, so at
        /// most one prompt is pending at a time.
        /// </summary>
        private ITimeHandler _t;
        /// <summary>
        /// Handle of the running StoneHintCoroutine. It is replaced after each stone break so the 5
        /// s hint timer restarts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _stoneHintCor;
        private ITimeHandler _guideCor2;
        /// <summary>
        /// Scene camera read in Init. FingerGuidance uses it to place the drag finger.
        /// </summary>
        private Camera _mainCamera;

        /// <summary>
        /// Index order matters. Entries 0 and 1 are the left and right effects under 绿地6, and 2 and
        /// 3 are the left and right effects under 绿地4. DryUp shows 0 and 1, WaterP3 hides entry
        /// stoneNum, WaterFlow shows stoneNum + 2, and carrot growth hides 2 and 3.
        /// </summary>
        public List<GameObject> waterFlowEffects;
        public List<GameObject> roadEffects;
        public CauseBridgeController[] bridgeCtrls;
        /// <summary>
        /// Index equals the number passed to SetStoneNum. That number comes back to WaterP3 as
        /// stoneNum and selects the side.
        /// </summary>
        public StoneController026[] stoneCtrls;
        public CauseHintBridgeController[] hintBridgeCtrls;
        /// <summary>
        /// Order is P31 (绿地5) and then P32 to P34 (绿地4). WaterFlow raises the cubes in this order;
        /// rightWaterP3 follows the same layout.
        /// </summary>
        public WaterCubeController026[] leftWaterP3;
        public WaterCubeController026[] rightWaterP3;
        public CauseSpriteController spriteCtrl;
        public AudioHintManagerWidget audioHintManagerWidget;

        /// <summary>
        /// Read once in Init. It decides whether the remote is bound at start and unbound at the
        /// finish and on dispose.
        /// </summary>
        private bool _isTv;

        /// <summary>
        /// Remote presses are ignored unless this is true. Each stage clears it and sets it again
        /// when the player may act.
        /// </summary>
        private bool _isPreReady;
        /// <summary>
        /// Set after FingerGuidance sends the show notification, so StopGuidance sends the hide
        /// notification only when a finger is showing.
        /// </summary>
        private bool _isSelfGuide;

        protected Interaction_0x7531_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are relative to this widget's transform. InitWord dereferences most of these
        /// results through .transform, so a renamed node fails there rather than here.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            PageItems1 = BaseView.FindObject("PageItems/绿地1", transform);
            PageItems2 = BaseView.FindObject("PageItems/绿地2", transform);
            PageItems3 = BaseView.FindObject("PageItems/绿地3", transform);
            PageItems4 = BaseView.FindObject("PageItems/绿地4", transform);
            Left_WaterP32 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", transform);
            Left_WaterP33 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", transform);
            Left_WaterP34 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", transform);
            WaterFlowEffects3 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)/水截面特效", transform);
            Right_WaterP32 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", transform);
            Right_WaterP33 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", transform);
            Right_WaterP34 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", transform);
            WaterFlowEffects4 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)/水截面特效", transform);
            LastWater = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", transform);
            PageItems5 = BaseView.FindObject("PageItems/绿地5", transform);
            Left_WaterP31 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)", transform);
            Right_Water_P31 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)", transform);
            PageItems6 = BaseView.FindObject("PageItems/绿地6", transform);
            WaterFlowEffects1 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)/水截面特效", transform);
            WaterFlowEffects2 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)/水截面特效", transform);
            PageItems7 = BaseView.FindObject("PageItems/绿地7", transform);
            PageItems8 = BaseView.FindObject("PageItems/绿地8", transform);
            PageItems9 = BaseView.FindObject("PageItems/绿地9", transform);
            PageItems10 = BaseView.FindObject("PageItems/绿地10", transform);
            Part_needs_to_be_deleted = BaseView.FindObject("PageItems/需要删除部分", transform);
            NeedChange_Layers1 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景栅栏 (1)", transform);
            NeedChange_Layers2 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景花L (1)", transform);
            NeedChange_Layers3 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物R (1)", transform);
            NeedChange_Layers4 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物L (1)", transform);
            NeedChange_Layers5 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景石头L (1)", transform);
            NeedChange_Layers6 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物R (1)", transform);
            NeedChange_Layers7 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物L (1)", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            BridgeCtrls1 = BaseView.FindObject("BridgePart/桥1", transform);
            BridgeCtrls2 = BaseView.FindObject("BridgePart/桥2", transform);
            HintBridgeCtrls1 = BaseView.FindObject("BridgePart/BridgeCol/提示桥1", transform);
            HintBridgeCtrls2 = BaseView.FindObject("BridgePart/BridgeCol/提示桥2", transform);
            OriTransOne = BaseView.FindObject("BridgePart/OriTransOne", transform);
            OriTransTwo = BaseView.FindObject("BridgePart/OriTransTwo", transform);
            SpriteCtrl = BaseView.FindObject("WalkPart/兔子", transform);
            CarrotParent = BaseView.FindObject("WalkPart/终点", transform);
            Carrot = BaseView.FindObject("WalkPart/终点/新汉字-新字教学-第14课道具-胡萝卜", transform);
            HitTargetEffects = BaseView.FindObject("WalkPart/终点/终点成功特效_1", transform);
            RoadCovers = BaseView.FindObject("WalkPart/道路遮挡", transform);
            RollRoadParts = BaseView.FindObject("WalkPart/卷路", transform);
            CauScrollHints1 = BaseView.FindObject("WalkPart/卷路/新汉字-新字教学-第14课道具-卷路/卷轴提示1", transform);
            Road_Effect1 = BaseView.FindObject("WalkPart/路面特效竖_由", transform);
            Road_Effect2 = BaseView.FindObject("WalkPart/路面特效竖_拱", transform);
            Road_Effect3 = BaseView.FindObject("WalkPart/路面特效竖_拱 (1)", transform);
            Stone1 = BaseView.FindObject("StonePart/Stone1", transform);
            Stone2 = BaseView.FindObject("StonePart/Stone2", transform);
            ProgressEffect = BaseView.FindObject("地图过度特效", transform);
            RippleEffect = BaseView.FindObject("水面默认效果 (1)", transform);
            Sun_Elf_Transformation_Below = BaseView.FindObject("日精灵变身下", transform);
            CharacterEffect = BaseView.FindObject("由甲申电字", transform);
        }

        public const string AB = null;

        /// <summary>
        /// Runs Initialize first, then wraps the found objects in controllers. Array order is
        /// significant. Bridge N is paired with OriTrans N, and stone N receives the number N that
        /// WaterP3 later uses to pick the left (0) or right (1) water.
        /// </summary>
        public void InitWord(string word)
        {
            Initialize();

            roadEffects = new List<GameObject>()
            {
                Road_Effect1,
                Road_Effect2,
                Road_Effect3
            };

            bridgeCtrls = new[]
            {
                AddWidget<CauseBridgeController>(BridgeCtrls1.transform).SetData(this, OriTransOne.transform),
                AddWidget<CauseBridgeController>(BridgeCtrls2.transform).SetData(this, OriTransTwo.transform)
            };

            stoneCtrls = new[]
            {
                AddWidget<StoneController026>(Stone1.transform).SetStoneNum(0),
                AddWidget<StoneController026>(Stone2.transform).SetStoneNum(1)
            };

            hintBridgeCtrls = new[]
            {
                AddWidget<CauseHintBridgeController>(HintBridgeCtrls1.transform),
                AddWidget<CauseHintBridgeController>(HintBridgeCtrls2.transform)
            };

            leftWaterP3 = new[]
            {
                AddWidget<WaterCubeController026>(Left_WaterP31.transform),
                AddWidget<WaterCubeController026>(Left_WaterP32.transform),
                AddWidget<WaterCubeController026>(Left_WaterP33.transform),
                AddWidget<WaterCubeController026>(Left_WaterP34.transform)
            };

            rightWaterP3 = new[]
            {
                AddWidget<WaterCubeController026>(Right_Water_P31.transform),
                AddWidget<WaterCubeController026>(Right_WaterP32.transform),
                AddWidget<WaterCubeController026>(Right_WaterP33.transform),
                AddWidget<WaterCubeController026>(Right_WaterP34.transform)
            };

            waterFlowEffects = new List<GameObject>()
            {
                WaterFlowEffects1,
                WaterFlowEffects2,
                WaterFlowEffects3,
                WaterFlowEffects4
            };

            // The sprite controller gets this widget and the lesson word. Its callbacks are
            // supplied later, in CallBack.
            spriteCtrl = AddWidget<CauseSpriteController>(SpriteCtrl.transform).SetData(this, word);
            audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }

        /// <summary>
        /// _isTv is read before anything else. The camera is fetched before CallBack wires the
        /// guidance callbacks that use it. On TV, _isPreReady starts true so the first remote press
        /// is accepted.
        /// </summary>
        public void Init(System.Action callBack, string word)
        {
            _isTv = ChineseCharacterUtility.IsTV();

            InitWord(word);

            _callBack = callBack;

            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;

            CallBack();

            if (_isTv)
            {
                _isPreReady = true;
                BindTvButton();
            }
        }

        /// <summary>
        /// Arms the first walk. It hides the deletable part, shows the road and ripple effects, and
        /// plays the entry sound. The sprite receives four callbacks: arrival (CheckGameState),
        /// release, press, and a ready action that marks both bridges and the target as done, so
        /// the first walk has nothing blocking it and starts immediate voice and finger guidance.
        /// </summary>
        public void CallBack()
        {
            Part_needs_to_be_deleted.SetActive(false);
            SetRoadEffect(true);
            RippleEffect.SetActive(true);

            Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");

            spriteCtrl.Init(CheckGameState, UpMouseBtn, DownMouseBtn, () =>
            {
                spriteCtrl.isFirstBridgeAlready = true;
                spriteCtrl.isSecondBridgeAlready = true;
                spriteCtrl.isTargetScaleAlready = true;
                BeginGuidance("z_0x7531.seg/audio/voice/vxzyou002.ogg", true, true);
            });

            // Bridges are wired but cannot be dragged until CheckGameState reaches stage 1.
            for (int i = 0; i < bridgeCtrls.Length; i++)
            {
                bridgeCtrls[i].Init(ShowHintBridge, PauseHintBridge, HitBridgeTarget);
                bridgeCtrls[i].SetDragEnable(false);
            }

            // SetLink ties the tween to the object's lifetime, so destroying it ends the tween.
            CarrotParent.transform.DOScale(1, 0.4f).SetLink(CarrotParent.gameObject);
        }

        /// <summary>
        /// On release, it queues the prompt with a 5 s delay. A finger is requested only if the
        /// current stage is already ready.
        /// </summary>
        private void UpMouseBtn()
        {
            _isUp = true;
            BeginGuidance("z_0x7531.seg/audio/voice/vxzyou002.ogg", false, _isReady);
        }

        /// <summary>
        /// Pressing the sprite cancels any pending or playing guidance.
        /// </summary>
        private void DownMouseBtn()
        {
            _isUp = false;
            StopGuidance();
        }

        /// <summary>
        /// Called when a bridge lands on its target. The bridge is identified by a "1" or "2" in
        /// hitName, and a name containing both is treated as bridge 1. Example: bridge 2 lands
        /// first, bridge 1 is still pending, so _isPreReady becomes true again and the remote can
        /// place bridge 1. When bridge 1 then lands, both flags are true, _isPreReady stays false,
        /// and the delayed action runs after readyTime.
        /// </summary>
        private void HitBridgeTarget(string hitName, float readyTime)
        {
            _isPreReady = false;
            // Replaces any guidance with a 5 s delayed voice prompt with no finger.
            BeginGuidance("z_0x7531.seg/audio/voice/vxzyou002.ogg", false, false);
            
            if (hitName.Contains("1"))
            {
                spriteCtrl.isFirstBridgeAlready = true;
                if (!spriteCtrl.isSecondBridgeAlready)
                {
                    _isPreReady = true;
                }
            }
            else if (hitName.Contains("2"))
            {
                spriteCtrl.isSecondBridgeAlready = true;
                if (!spriteCtrl.isFirstBridgeAlready)
                {
                    _isPreReady = true;
                }
            }

            // Once both bridges are placed, after readyTime the road effect returns. If the player
            // is not dragging, the scroll hint runs when the sprite is in position, the stage is
            // marked ready, and immediate finger guidance starts.
            if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready)
            {
                ChineseCharacterUtility.Invoke(RefSObject, readyTime, () =>
                {
                    SetRoadEffect(true);

                    if (_isUp)
                    {
                        if (spriteCtrl.CheckSpritePos())
                        {
                            spriteCtrl.RollRoadHint();
                        }
                    }

                    _isReady = true;
                    if (_isUp)
                    {
                        _isPreReady = true;
                        BeginGuidance("z_0x7531.seg/audio/voice/vxzyou002.ogg", true, true);
                    }
                });
            }
        }

        /// <summary>
        /// Each call is one sprite arrival. It turns the road effect off and clears all readiness
        /// flags before deciding the next stage from the incremented _progress.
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
                BeginGuidance("z_0x7531.seg/audio/voice/vxzyou004.ogg", true, false);
                for (int i = 0; i < bridgeCtrls.Length; i++)
                {
                    // Each bridge is reset to its position before dragging is enabled.
                    bridgeCtrls[i].SetBridegePos();
                    bridgeCtrls[i].SetDragEnable(true);
                }

                // Clears the flags that CallBack's ready action set, so the sprite waits for both
                // bridges again.
                spriteCtrl.isFirstBridgeAlready = false;
                spriteCtrl.isSecondBridgeAlready = false;

                for (int i = 0; i < hintBridgeCtrls.Length; i++)
                {
                    hintBridgeCtrls[i].Init();
                }

                // Remote presses are accepted again 1.2 s into the bridge stage.
                ChineseCharacterUtility.Invoke(RefSObject, () => { _isPreReady = true; }, 1.2f);
            }
            else if (_progress == 2)
            {
                Voice.Play("z_0x7531.seg/audio/voice/vxzyou005.ogg");
                // The target stays blocked until SetCarrotScale(true) finishes growing the carrot.
                spriteCtrl.isTargetScaleAlready = false;

                for (int i = 0; i < stoneCtrls.Length; i++)
                {
                    stoneCtrls[i].Init(WaterP3);
                    stoneCtrls[i].Hint();
                }

                // Starts the first 5 s stone hint. WaterP3 restarts or stops it.
                _stoneHintCor = ChineseCharacterUtility.StartCor(RefSObject, StoneHintCoroutine());

                // Left cubes come first, then right. DryUp walks the list backwards, so the right
                // side is shrunk first, in the order P34 to P31.
                var wcubes = new List<WaterCubeController026>();
                foreach (var wc in leftWaterP3)
                {
                    wcubes.Add(wc);
                }

                foreach (var wc in rightWaterP3)
                {
                    wcubes.Add(wc);
                }

                DryUp(wcubes);
            }
            else if (_progress == _progressNum)
            {
                // The sprite is returned to layer 0 before control goes back to the caller.
                ChineseCharacterUtility.ChangeLayer(spriteCtrl.transform, 0);
                
                if (_isTv)
                {
                    UnBindTvButton();
                }
                
                _callBack?.Invoke();
            }
        }

        /// <summary>
        /// The scroll hint is toggled only while _isUp, so during a drag it keeps its previous
        /// state while the road effects still change.
        /// </summary>
        private void SetRoadEffect(bool isOn)
        {
            for (var i = 0; i < roadEffects.Count; i++)
            {
                roadEffects[i].SetActive(isOn);
            }

            if (_isUp)
            {
                spriteCtrl.SetScrollHint(isOn);
            }
        }

        /// <summary>
        /// Waits 5 s, then picks stone 0 or 1 (the integer Random.Range excludes its upper bound).
        /// If that stone's GameObject is inactive, the other stone is hinted. Example: num is 1 and
        /// stone 1 is inactive, so stone 0 shows guidance.
        /// </summary>
        private IEnumerator StoneHintCoroutine()
        {
            yield return Coro.Wait(5);
            var num = Random.Range(0, 2);
            if (!stoneCtrls[num].gameObject.activeSelf)
            {
                stoneCtrls[1 - num].ShowGuidance();
            }
            else
            {
                stoneCtrls[num].ShowGuidance();
            }
        }

        /// <summary>
        /// The drag prompt is stopped before the hint bridges are shown, so they do not overlap.
        /// </summary>
        private void ShowHintBridge()
        {
            StopGuidance();
            for (int i = 0; i < hintBridgeCtrls.Length; i++)
            {
                hintBridgeCtrls[i].Show();
            }
        }

        private void PauseHintBridge()
        {
            for (int i = 0; i < hintBridgeCtrls.Length; i++)
            {
                hintBridgeCtrls[i].Pause();
            }
        }

        /// <summary>
        /// Callback from a stone controller when that stone is broken. It hides that side's 绿地6
        /// flow effect and refills the matching water side. After the first break, the hint timer
        /// restarts for the remaining stone. After the second, the hint stops and the carrot grows
        /// 0.5 s later.
        /// </summary>
        private void WaterP3(int stoneNum)
        {
            BeginGuidance("z_0x7531.seg/audio/voice/vxzyou002.ogg", false, false);

            _stoneBrokenNum++;

            waterFlowEffects[stoneNum].SetActive(false);

            if (stoneNum == 0)
            {
                ChineseCharacterUtility.StartCor(RefSObject, WaterFlow(leftWaterP3, stoneNum));
            }
            else if (stoneNum == 1)
            {
                ChineseCharacterUtility.StartCor(RefSObject, WaterFlow(rightWaterP3, stoneNum));
            }

            if (_stoneBrokenNum < 2)
            {
                if (_stoneHintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_stoneHintCor);
                }

                _stoneHintCor = ChineseCharacterUtility.StartCor(RefSObject, StoneHintCoroutine());
            }
            else
            {
                if (_stoneHintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_stoneHintCor);
                }

                ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                {
                    SetCarrotScale(true);
                });
            }
        }

        /// <summary>
        /// Raises each cube 0.1 s apart. With four cubes the last one starts about 0.3 s after the
        /// first, and the 绿地4 effect then appears at index stoneNum + 2 (0 maps to 2, 1 maps to 3).
        /// </summary>
        private IEnumerator WaterFlow(WaterCubeController026[] wcubes, int stoneNum)
        {
            for (int i = 0; i < wcubes.Length; i++)
            {
                wcubes[i].SetScaleAndRipple(true);
                yield return Coro.Wait(0.1f);
            }

            waterFlowEffects[stoneNum + 2].SetActive(true);
        }

        /// <summary>
        /// Shrinks every cube, shows the two 绿地6 flow effects and hides the carrot, which sets up
        /// the state that the stone stage refills.
        /// </summary>
        private void DryUp(List<WaterCubeController026> wcubes)
        {
            for (int i = wcubes.Count - 1; i >= 0; i--)
            {
                wcubes[i].SetScaleAndRipple(false);
            }

            for (int i = 0; i < 2; i++)
            {
                waterFlowEffects[i].SetActive(true);
            }

            SetCarrotScale(false);
        }

        /// <summary>
        /// DOKill on both transforms first, so a new call cancels any grow or shrink chain still
        /// running. Growing runs in order: water to 1 over 0.4 s, hide effects 2 and 3, play a
        /// sound, carrot to 1 over 0.5 s, then mark the target ready. If not dragging, it also
        /// shows the road hint and immediate guidance. Shrinking reverses the order and then
        /// re-enables remote presses.
        /// </summary>
        private void SetCarrotScale(bool isPlus)
        {
            LastWater.transform.DOKill();
            Carrot.transform.DOKill();

            if (isPlus)
            {
                LastWater.transform.DOScale(1, 0.4f).SetLink(LastWater.gameObject).OnComplete(() =>
                {
                    waterFlowEffects[3].SetActive(false);
                    waterFlowEffects[2].SetActive(false);
                    Sound.Play("z_0x7531.seg/audio/sound/sfxcgxzyou09708.ogg");

                    Carrot.transform.DOScale(1, 0.5f).SetEase(Ease.InOutBack).SetLink(Carrot.gameObject).OnComplete(() =>
                    {
                        spriteCtrl.isTargetScaleAlready = true;
                        _isReady = true;

                        if (_isUp)
                        {
                            if (_guideCor2 != null)
                            {
                                _guideCor2?.Stop();
                            }

                            SetRoadEffect(true);
                            if (spriteCtrl.CheckSpritePos())
                            {
                                spriteCtrl.RollRoadHint();
                            }

                            BeginGuidance("z_0x7531.seg/audio/voice/vxzyou002.ogg", true, true);
                        }
                    });
                });
            }
            else
            {
                Carrot.transform.DOScale(0, 0.5f).SetEase(Ease.InOutBack).SetLink(Carrot.gameObject).OnComplete(() =>
                {
                    LastWater.transform.DOScale(0, 0.4f).SetLink(LastWater.gameObject);
                    _isPreReady = true;
                });
            }
        }

        /// <summary>
        /// Sends a drag-guide notification from the sprite to its current target,
        /// targetGoTrans[hitTargetNum]. Both points go through the scene camera's screen space and
        /// back before being sent.
        /// </summary>
        private void FingerGuidance()
        {
            var p1 = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(spriteCtrl.transform.position));
            var p2 = _mainCamera.ScreenToWorldPoint(
                _mainCamera.WorldToScreenPoint(spriteCtrl.targetGoTrans[spriteCtrl.hitTargetNum].position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", p1, p2);
            _isSelfGuide = true;
        }

        /// <summary>
        /// Always cancels earlier guidance first. The clip plays after 0 s or 5 s. _isUp is checked
        /// when the timer fires, not when it is queued, so a press in between suppresses the
        /// finger. The hint widget then repeats FingerGuidance using the clip's length.
        /// </summary>
        private void BeginGuidance(string clicpName, bool immediatelly = true, bool isNeedFinger = true)
        {
            StopGuidance();
            float time = 0;
            if (!immediatelly)
            {
                time = 5f;
            }

            _t = ChineseCharacterUtility.Invoke(RefSObject, time, () =>
            {
                var length = Voice.Play(clicpName).Length;
                if (isNeedFinger)
                {
                    if (_isUp)
                    {
                        FingerGuidance();
                        audioHintManagerWidget.SetHintCallback(FingerGuidance, false);
                        audioHintManagerWidget.StartHint(clicpName, length);
                    }
                }
            });
        }

        /// <summary>
        /// The hint widget is reached with ?., so this tolerates the widget not existing yet. The
        /// hide notification is sent only if a finger was shown.
        /// </summary>
        private void StopGuidance()
        {
            if (_t != null)
            {
                _t?.Stop();
            }
            audioHintManagerWidget?.StopHint(false);

            if (_isSelfGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isSelfGuide = false;
            }
        }

        /// <summary>
        /// Stops pending guidance and, on TV, releases the remote handler, so neither outlives the
        /// widget.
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
        /// Registers under "HandlePress". UnBindTvButton removes the same method under the same
        /// key.
        /// </summary>
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }

        /// <summary>
        /// Presses count only when remote input is enabled, the player is not dragging, and the
        /// sprite's drag component is on. If all three obstacles are cleared and the sprite's
        /// collider is enabled, No or Ok moves the sprite automatically. Otherwise only No acts,
        /// clearing one obstacle per press: the first bridge not yet up in stage 1, or the first
        /// unclicked stone in stage 2.
        /// </summary>
        private void OnPressEnterButton(object o)
        {
            if (!_isPreReady || !_isUp || !spriteCtrl.dragEvent3D.enabled)
            {
                return;
            }

            // The payload is cast directly, so it must be a RemoteControlButton.
            var data = (RemoteControlButton)o;
            
            StopGuidance();
            if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready &&
                spriteCtrl.isTargetScaleAlready)
            {
                if (!spriteCtrl.Col.enabled)
                {
                    return;
                }

                if (data == RemoteControlButton.No || data == RemoteControlButton.Ok)
                {
                    spriteCtrl.AutoMove();
                }
            }
            else if (data == RemoteControlButton.No)
            {
                switch (_progress)
                {
                    case 1:
                        for (int i = 0; i < bridgeCtrls.Length; i++)
                        {
                            if (!bridgeCtrls[i].isUp)
                            {
                                // Simulates a full press and release on the bridge, so the same
                                // drop handling runs as for a touch drag.
                                bridgeCtrls[i].OnDown();
                                bridgeCtrls[i].OnUp();
                                break;
                            }
                        }

                        break;
                    case 2:
                        for (int i = 0; i < stoneCtrls.Length; i++)
                        {
                            if (!stoneCtrls[i].isClick)
                            {
                                stoneCtrls[i].ClickStone();
                                break;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Called at the lesson's end and on dispose when running on TV.
        /// </summary>
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }
    }
}
