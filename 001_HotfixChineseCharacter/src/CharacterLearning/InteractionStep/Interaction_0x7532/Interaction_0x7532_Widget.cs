/*
 * Runs a three-stage interaction in which a sprite is dragged along roads toward a target. In the
 * first stage a stone must be hit before the first bridge reopens. In the second, four pipes must
 * be placed to refill rows of water cubes before the bridges come back as lotus leaves. InitTwo
 * builds the controllers from the scene objects found in InitFinder, then CallBack wires the
 * sprite controller's callbacks. Each time the sprite controller reports a stage end,
 * CheckGameState advances _progress and sets up the next stage, and the third report calls the
 * finish callback. Pipe placements arrive through SetHintPart, which chains WaterFlowOneByOne
 * coroutines per side and ends in CheckChickenCoop. Voice and finger guidance share the single _t
 * timer through BeginGuidance and StopGuidance, and on TV devices a remote-control handler stands
 * in for dragging and tapping the stone.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using static Hotfix.AppCore;
using UnityEngine.UI;
using DG.Tweening;
using XPI;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class Interaction_0x7532_Widget : InteractionBaseWidget
    {
        #region 界面元素
        /// <summary>
        /// Scene objects resolved once in InitFinder. The Fir* and Shui_jie_mian_te_xiao ones are
        /// wrapped into controllers or grouped into arrays and lists in Initializeword, so a wrong
        /// path here surfaces there when their transforms are read.
        /// </summary>
        public GameObject FirDownTrans0 { get; private set; }
        public GameObject FirDownTrans1 { get; private set; }
        public GameObject FirDownTrans2 { get; private set; }
        public GameObject FirDownTrans6 { get; private set; }
        public GameObject FirDownTrans5 { get; private set; }
        public GameObject FirDownTrans4 { get; private set; }
        public GameObject FirDownTrans3 { get; private set; }
        public GameObject FirLeftDownTrans3 { get; private set; }
        public GameObject FirRightDownTrans2 { get; private set; }
        public GameObject FirLeftDownTrans0 { get; private set; }
        public GameObject FirRightDownTrans0 { get; private set; }
        public GameObject FirLeftDownTrans2 { get; private set; }
        public GameObject FirRightDownTrans3 { get; private set; }
        public GameObject Shui_jie_mian_te_xiao6 { get; private set; }
        public GameObject FirLeftDownTrans1 { get; private set; }
        public GameObject FirRightDownTrans1 { get; private set; }
        public GameObject FirLeftDownTrans4 { get; private set; }
        public GameObject Shui_jie_mian_te_xiao5 { get; private set; }
        public GameObject FirleftTrans2 { get; private set; }
        public GameObject Shui_jie_mian_te_xiao1 { get; private set; }
        public GameObject FirrightTrans2 { get; private set; }
        public GameObject Shui_jie_mian_te_xiao2 { get; private set; }
        public GameObject FirleftTrans1 { get; private set; }
        public GameObject FirrightTrans1 { get; private set; }
        public GameObject Shui_jie_mian_te_xiao3 { get; private set; }
        public GameObject Shui_jie_mian_te_xiao4 { get; private set; }
        public GameObject FirleftTrans0 { get; private set; }
        public GameObject FirrightTrans0 { get; private set; }
        public GameObject Part_needs_to_be_deleted { get; private set; }
        public GameObject FirNeedChangeLayers0 { get; private set; }
        public GameObject FirNeedChangeLayers1 { get; private set; }
        public GameObject FirNeedChangeLayers2 { get; private set; }
        public GameObject FirNeedChangeLayers3 { get; private set; }
        public GameObject FirNeedChangeLayers4 { get; private set; }
        public GameObject FirNeedChangeLayers5 { get; private set; }
        public GameObject FirNeedChangeLayers6 { get; private set; }
        public GameObject CameraPoint { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject FirBridgeControllers0 { get; private set; }
        public GameObject FirBridgeControllers1 { get; private set; }
        public GameObject SpriteCtrl { get; private set; }
        public GameObject ChickenCoop { get; private set; }
        public GameObject FirTargetGoTrans0 { get; private set; }
        public GameObject FirHitTargetEffects0 { get; private set; }
        public GameObject FirRoads0 { get; private set; }
        public GameObject FirRoads1 { get; private set; }
        public GameObject FirRoads2 { get; private set; }
        public GameObject FirRoadEffects0 { get; private set; }
        public GameObject FirRoadEffects2 { get; private set; }
        public GameObject FirRoads3 { get; private set; }
        public GameObject FirRoadEffects1 { get; private set; }
        public GameObject FirRollRoadParts0 { get; private set; }
        public GameObject FirScrollHints1 { get; private set; }
        public GameObject FirRoadCovers0 { get; private set; }
        public GameObject Stone { get; private set; }
        public GameObject ProgressEffect { get; private set; }
        public GameObject RippleEffect { get; private set; }
        public GameObject SunEffects1 { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject FirTransParentPipes0 { get; private set; }
        public GameObject FirTransParentPipes1 { get; private set; }
        public GameObject FirTransParentPipes2 { get; private set; }
        public GameObject FirTransParentPipes3 { get; private set; }
        #endregion
        /// <summary>
        /// Each lookup resolves a path below this widget's transform. All of these must be assigned
        /// before Initializeword runs, because it reads .transform from them to build controllers.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            FirDownTrans0 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)",transform);
            FirDownTrans1 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)",transform);
            FirDownTrans2 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)",transform);
            FirDownTrans6 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)",transform);
            FirDownTrans5 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)",transform);
            FirDownTrans4 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)",transform);
            FirDownTrans3 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)",transform);
            FirLeftDownTrans3 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)",transform);
            FirRightDownTrans2 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)",transform);
            FirLeftDownTrans0 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)",transform);
            FirRightDownTrans0 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)",transform);
            FirLeftDownTrans2 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)",transform);
            FirRightDownTrans3 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)",transform);
            Shui_jie_mian_te_xiao6 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)/水截面特效",transform);
            FirLeftDownTrans1 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)",transform);
            FirRightDownTrans1 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)",transform);
            FirLeftDownTrans4 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)",transform);
            Shui_jie_mian_te_xiao5 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)/水截面特效",transform);
            FirleftTrans2 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)",transform);
            Shui_jie_mian_te_xiao1 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)/水截面特效",transform);
            FirrightTrans2 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)",transform);
            Shui_jie_mian_te_xiao2 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)/水截面特效",transform);
            FirleftTrans1 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)",transform);
            FirrightTrans1 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)",transform);
            Shui_jie_mian_te_xiao3 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)/水截面特效",transform);
            Shui_jie_mian_te_xiao4 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)/水截面特效",transform);
            FirleftTrans0 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)",transform);
            FirrightTrans0 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)",transform);
            Part_needs_to_be_deleted = BaseView.FindObject("PageItems/需要删除部分 (2)",transform);
            FirNeedChangeLayers0 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景栅栏 (4)",transform);
            FirNeedChangeLayers1 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景花L (4)",transform);
            FirNeedChangeLayers2 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物R (4)",transform);
            FirNeedChangeLayers3 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物L (4)",transform);
            FirNeedChangeLayers4 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景石头L (4)",transform);
            FirNeedChangeLayers5 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物R (4)",transform);
            FirNeedChangeLayers6 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物L (4)",transform);
            CameraPoint = BaseView.FindObject("CameraPoint",transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint",transform);
            FirBridgeControllers0 = BaseView.FindObject("BridgePart/桥1",transform);
            FirBridgeControllers1 = BaseView.FindObject("BridgePart/桥",transform);
            SpriteCtrl = BaseView.FindObject("WalkPart/鸡",transform);
            ChickenCoop = BaseView.FindObject("WalkPart/终点",transform);
            FirTargetGoTrans0 = BaseView.FindObject("WalkPart/终点/新汉字-新字教学-第14课道具-鸡窝",transform);
            FirHitTargetEffects0 = BaseView.FindObject("WalkPart/终点/终点成功特效_1",transform);
            FirRoads0 = BaseView.FindObject("WalkPart/平路1",transform);
            FirRoads1 = BaseView.FindObject("WalkPart/平路",transform);
            FirRoads2 = BaseView.FindObject("WalkPart/拱形路2",transform);
            FirRoadEffects0 = BaseView.FindObject("WalkPart/拱形路2/路面特效竖_拱1",transform);
            FirRoadEffects2 = BaseView.FindObject("WalkPart/路面特效竖_甲",transform);
            FirRoads3 = BaseView.FindObject("WalkPart/拱形路",transform);
            FirRoadEffects1 = BaseView.FindObject("WalkPart/拱形路/路面特效竖_拱",transform);
            FirRollRoadParts0 = BaseView.FindObject("WalkPart/卷轴",transform);
            FirScrollHints1 = BaseView.FindObject("WalkPart/卷轴/新汉字-新字教学-第14课道具-卷路/卷轴提示1",transform);
            FirRoadCovers0 = BaseView.FindObject("WalkPart/道路遮挡",transform);
            Stone = BaseView.FindObject("StonePart/Stone",transform);
            ProgressEffect = BaseView.FindObject("地图过度特效",transform);
            RippleEffect = BaseView.FindObject("水面默认效果",transform);
            SunEffects1 = BaseView.FindObject("日精灵变身下",transform);
            CharacterEffect = BaseView.FindObject("由甲申电字",transform);
            FirTransParentPipes0 = BaseView.FindObject("WaterPipePart/LeftMid",transform);
            FirTransParentPipes1 = BaseView.FindObject("WaterPipePart/LeftUp",transform);
            FirTransParentPipes2 = BaseView.FindObject("WaterPipePart/RightMid",transform);
            FirTransParentPipes3 = BaseView.FindObject("WaterPipePart/RightUp",transform);
        }

        
        /// <summary>
        /// Indexed directly by HitCorrect, DryUp and CheckChickenCoop; entry i is
        /// Shui_jie_mian_te_xiao(i+1), so the list order in Initializeword must not change.
        /// </summary>
        public List<GameObject> waterFlowEffects;
        public List<GameObject> roadEffects;
        
        /// <summary>
        /// Only roads[2] and roads[3] are used, and both are hidden when the second stage starts.
        /// </summary>
        public GameObject[] roads;

        public First_SpriteController spriteCtrl;
        /// <summary>
        /// Hidden and switched to the lotus-leaf type at stage two, then shown again from zero
        /// scale in CheckChickenCoop.
        /// </summary>
        public BridgeController_026[] bridgeControllers;
        public StoneController_026 stoneCtrl;
        /// <summary>
        /// Order must match the index mapping in SetHintPart: 0 LeftMid, 1 LeftUp, 2 RightMid, 3
        /// RightUp.
        /// </summary>
        public First_TransParentWaterPipeController[] transParentPipes;


        /// <summary>
        /// Rows of water cubes that WaterFlowOneByOne fills one at a time in array order and DryUp
        /// empties all together. downTrans is shared by both sides: the left chain fills it forward
        /// and the right chain fills it in reverse.
        /// </summary>
        public WaterCubeController_026[] leftTrans;
        public WaterCubeController_026[] rightTrans;
        public WaterCubeController_026[] leftDownTrans;
        public WaterCubeController_026[] rightDownTrans;
        public WaterCubeController_026[] downTrans;      

        /// <summary>
        /// Each pipe flag is set once by HitCorrect and never cleared; all four true is the
        /// condition for the bridge restore. _isDownWaterFinish records that one side has already
        /// filled downTrans, so the other side goes straight to CheckChickenCoop.
        /// </summary>
        private bool _isleftMid;
        private bool _isleftUp;
        private bool _isrightMid;
        private bool _isrightUp;
        private bool _isDownWaterFinish;

        /// <summary>
        /// _progress counts the stage ends reported through CheckGameState; when it reaches
        /// _progressNum (3) the interaction finishes.
        /// </summary>
        private int _progress;
        private int _progressNum = 3;

        /// <summary>
        /// _isReady decides whether intro and release guidance show the finger; it is false from
        /// each stage start until the stone is hit or the bridges return. _isUp is true while no
        /// press is held, and finger and scroll hints require it. _isDone lets the CheckChickenCoop
        /// restore run once.
        /// </summary>
        private bool _isReady = true;
        private bool _isUp = true;
        private bool _isDone = true;

        /// <summary>
        /// _t holds the one pending BeginGuidance timer, so every new guidance call cancels the
        /// previous one. _stoneHintCor is the delayed stone guidance removed on a hit, and
        /// _guideCor1 is the first stage's 0.5s delayed guidance, stopped in HitStone.
        /// </summary>
        private Action _finishCallBack;
        private ITimeHandler _t;
        private CoroutineID _stoneHintCor;
        private ITimeHandler _guideCor1;
        private bool _isTv;
        private Camera _mainCamera;

        //引导语
        public AudioHintManagerWidget audioHintManagerWidget;
        public const string AB = null;

        protected Interaction_0x7532_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Builds every controller array and effect list from the found objects. Initializer order
        /// fixes the indexes used later, such as roads[2], waterFlowEffects[n] and
        /// transParentPipes[num], so reordering entries changes which object reacts.
        /// </summary>
        protected void Initializeword(string word)
        {
            base.Initialize();
            roadEffects = new List<GameObject>
            {
                FirRoadEffects0,
                FirRoadEffects1,
                FirRoadEffects2
            };
            roads = new[]
            {
                FirRoads0,
                FirRoads1,
                FirRoads2,
                FirRoads3
            };
            bridgeControllers = new[]
            {
                AddWidget<BridgeController_026>(FirBridgeControllers0.transform),
                AddWidget<BridgeController_026>(FirBridgeControllers1.transform)
            };
            transParentPipes = new[]
            {
                AddWidget<First_TransParentWaterPipeController>(FirTransParentPipes0.transform),
                AddWidget<First_TransParentWaterPipeController>(FirTransParentPipes1.transform),
                AddWidget<First_TransParentWaterPipeController>(FirTransParentPipes2.transform),
                AddWidget<First_TransParentWaterPipeController>(FirTransParentPipes3.transform)
            };
            leftTrans = new[]
            {
                AddWidget<WaterCubeController_026>(FirleftTrans0.transform),
                AddWidget<WaterCubeController_026>(FirleftTrans1.transform),
                AddWidget<WaterCubeController_026>(FirleftTrans2.transform)
            };
            rightTrans = new[]
            {
                AddWidget<WaterCubeController_026>(FirrightTrans0.transform),
                AddWidget<WaterCubeController_026>(FirrightTrans1.transform),
                AddWidget<WaterCubeController_026>(FirrightTrans2.transform)
            };
            leftDownTrans = new[]
            {
                AddWidget<WaterCubeController_026>(FirLeftDownTrans0.transform),
                AddWidget<WaterCubeController_026>(FirLeftDownTrans1.transform),
                AddWidget<WaterCubeController_026>(FirLeftDownTrans2.transform),
                AddWidget<WaterCubeController_026>(FirLeftDownTrans3.transform),
                AddWidget<WaterCubeController_026>(FirLeftDownTrans4.transform)
            };
            rightDownTrans = new[]
            {
                AddWidget<WaterCubeController_026>(FirRightDownTrans0.transform),
                AddWidget<WaterCubeController_026>(FirRightDownTrans1.transform),
                AddWidget<WaterCubeController_026>(FirRightDownTrans2.transform),
                AddWidget<WaterCubeController_026>(FirRightDownTrans3.transform)
            };
            downTrans = new[]
            {
                AddWidget<WaterCubeController_026>(FirDownTrans0.transform),
                AddWidget<WaterCubeController_026>(FirDownTrans1.transform),
                AddWidget<WaterCubeController_026>(FirDownTrans2.transform),
                AddWidget<WaterCubeController_026>(FirDownTrans3.transform),
                AddWidget<WaterCubeController_026>(FirDownTrans4.transform),
                AddWidget<WaterCubeController_026>(FirDownTrans5.transform),
                AddWidget<WaterCubeController_026>(FirDownTrans6.transform)
            };    
            
            waterFlowEffects = new List<GameObject>
            {
                Shui_jie_mian_te_xiao1,
                Shui_jie_mian_te_xiao2,
                Shui_jie_mian_te_xiao3,
                Shui_jie_mian_te_xiao4,
                Shui_jie_mian_te_xiao5,
                Shui_jie_mian_te_xiao6
            };
            // SetData hands this widget and the word to the sprite controller, and its return
            // value is kept as spriteCtrl.
            spriteCtrl = AddWidget<First_SpriteController>(SpriteCtrl.transform).SetData(this, word);
            stoneCtrl = AddWidget<StoneController_026>(Stone.transform);
            audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }
        
        /// <summary>
        /// Initializeword must come before CallBack, which uses the arrays it builds and passes
        /// stage handlers to the sprite controller. _mainCamera is read later by FingerGuidance.
        /// </summary>
        public void InitTwo(Action finishCallBack, string word)
        {
            Initializeword(word);
            _finishCallBack = finishCallBack;
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            CallBack();
            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Prepares the first stage: it turns on road and ripple effects, resets the bridges and
        /// registers four handlers with the sprite controller. The handlers are stage end
        /// (CheckGameState), release (UpMouseBtn), press (DownMouseBtn) and the start action below.
        /// </summary>
        public void CallBack()
        {
            Part_needs_to_be_deleted.SetActive(false);
            SetRoadEffect(true);
            RippleEffect.SetActive(true);
            for (int i = 0; i < bridgeControllers.Length; i++)
                bridgeControllers[i].Init();
            // Marks both bridges and the target scale as passable, then plays the intro voice.
            // Only after the clip's length does it enable dragging and start immediate guidance,
            // showing the finger only if _isReady is still true. On TV it also binds the remote
            // handler and opens remote input.
            spriteCtrl.Init(CheckGameState, UpMouseBtn, DownMouseBtn,  () =>
            {
                spriteCtrl.isFirstBridgeAlready = true;
                spriteCtrl.isSecondBridgeAlready = true;
                spriteCtrl.isTargetScaleAlready = true;
                var t = Audio.Voice.Play("z_0x7532.seg/audio/voice/vxzjia002.ogg");
                ChineseCharacterUtility.Invoke(RefSObject, t.Length, () =>
                {
                    spriteCtrl.dragEvent3D.enabled = true;
                    BeginGuidance("z_0x7532.seg/audio/voice/vxzjia003.ogg", true, _isReady);
                    if (_isTv)
                    {
                        BindTvButton();
                        _isPreReady = true;
                    }
                });
            });
            // Grows ChickenCoop to scale 1 over 0.5s; SetLink ties the tween's lifetime to that
            // object.
            ChickenCoop.transform.DOScale(1f, 0.5f).SetLink(ChickenCoop);
        }

        /// <summary>
        /// On release, guidance restarts with the 5s delay (immediatelly is false), and the finger
        /// follows the current _isReady.
        /// </summary>
        private void UpMouseBtn()
        {
            _isUp = true;
            BeginGuidance("z_0x7532.seg/audio/voice/vxzjia003.ogg", false, _isReady);
        }

        /// <summary>
        /// On press, any pending or playing guidance is cancelled so hints do not run during a
        /// drag.
        /// </summary>
        private void DownMouseBtn()
        {
            _isUp = false;
            StopGuidance();
        }
        
        /// <summary>
        /// Called at each stage end. It blocks remote input and finger hints until the next stage
        /// is set up, then branches on the new count. The first call sets up the stone stage, the
        /// second the pipe stage, and the third equals _progressNum and finishes. A fourth call
        /// matches no branch and only repeats the resets.
        /// </summary>
        private void CheckGameState()
        {
            // Runs before _isUp is reset, so the scroll hint is switched off here only if no press
            // was held at that moment.
            SetRoadEffect(false);
            _isUp = true;
            _isReady = false;
            _isPreReady = false;
            _progress++;
            if (_progress == 1)
            {
                //引导语
                Audio.Voice.Play("z_0x7532.seg/audio/voice/vxzjia005.ogg");

                // The delayed guidance itself waits another 5s, so the clip plays about 5.5s after
                // this stage starts, without a finger. The handle is kept so HitStone can cancel
                // it before it fires.
                _guideCor1 = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                {
                    BeginGuidance("z_0x7532.seg/audio/voice/vxzjia006.ogg", false, false);
                    _isPreReady = true;
                });
                // HitStone runs once the stone is hit. StoneHintCoroutine adds stone guidance
                // after 5s if that has not happened. Clearing isFirstBridgeAlready keeps the
                // sprite from crossing until HitStone sets it again.
                stoneCtrl.Init(HitStone);
                stoneCtrl.Hint();
                _stoneHintCor = ChineseCharacterUtility.StartCor(RefSObject, StoneHintCoroutine());
                spriteCtrl.isFirstBridgeAlready = false;
                Facade.SendNotification("z_0x7532cmds_begin_instance", this);
            }
            else if (_progress == 2)
            {
                // Both bridges are blocked and hidden while being turned into lotus leaves;
                // CheckChickenCoop reveals them once all pipes are placed.
                spriteCtrl.isFirstBridgeAlready = false;
                spriteCtrl.isSecondBridgeAlready = false;
                for (int i = 0; i < bridgeControllers.Length; i++)
                {
                    bridgeControllers[i].gameObject.SetActive(false);
                    bridgeControllers[i].ChangeBridge(BridgeController_026.Type.ToLotusLeaf);
                }
                roads[2].SetActive(false);
                roads[3].SetActive(false);
                        
                for (int i = 0; i < transParentPipes.Length; i++)
                {
                    transParentPipes[i].Init();
                }

                // After 0.5s the option bar appears (and its buttons are registered on TV), and
                // only then is remote input reopened.
                ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                {
                    RippleEffect.SetActive(false);
                    StopGuidance();
                    Facade.SendNotification("z_0x7532cmds_show_option_bar");

                    if (_isTv)
                    {
                        Facade.SendNotification("z_0x7532cmds_register_option_button");
                    }
                    _isPreReady = true;
                });
                

                // All five cube rows are emptied at once. DryUp also turns on effects 2 and 3,
                // which HitCorrect turns off when the up pipes are placed.
                List<WaterCubeController_026> allTrans = new List<WaterCubeController_026>();
                allTrans.AddRange(leftTrans);
                allTrans.AddRange(leftDownTrans);
                allTrans.AddRange(rightTrans);
                allTrans.AddRange(rightDownTrans);
                allTrans.AddRange(downTrans);
                DryUp(allTrans.ToArray());
            }
            else if (_progress == _progressNum)
            {
                // Returns the sprite to layer 0 and, on TV, releases the option button and remote
                // handler before control goes back through _finishCallBack.
                ChineseCharacterUtility.ChangeLayer(spriteCtrl.gameObject.transform, 0);
                if (_isTv)
                {
                    AppCore.Facade.SendNotification("z_0x7532cmds_unregister_option_button");
                    UnBindTvButton();
                }
                _finishCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Toggles every road effect, but changes the sprite's scroll hint only while no press is
        /// held, so a drag in progress keeps its current hint state.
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
        /// Maps the pipe type to an index into transParentPipes, and an unmapped type does nothing.
        /// With isUp false it replays that pipe's hint. With isUp true it pauses the hint, then
        /// finishes the pipe and records it through HitCorrect.
        /// </summary>
        public void SetHintPart(OptionItemObjBase0Widget.TranParentPipeType type,bool isUp)
        {
            int num = -1;
            switch (type)
            {
                case OptionItemObjBase0Widget.TranParentPipeType.LeftMid: num = 0;
                    break;
                case OptionItemObjBase0Widget.TranParentPipeType.LeftUp: num = 1;
                    break;
                case OptionItemObjBase0Widget.TranParentPipeType.RightMid: num = 2;
                    break;
                case OptionItemObjBase0Widget.TranParentPipeType.RightUp: num = 3;
                    break;
            }
            if (num < 0) return;

            if (!isUp)
            {
                transParentPipes[num].Hint();
                return;
            }

            var delay = 0.00f;
            transParentPipes[num].PauseHint();
            ChineseCharacterUtility.Invoke(RefSObject, delay, () =>
            {
                transParentPipes[num].Finish();
                HitCorrect(num);
            });
        }

        /// <summary>
        /// Each side needs its up pipe (1 left, 3 right) and its mid pipe (0 left, 2 right). The up
        /// pipe fills the upper row; if the mid pipe is already placed, the lower side row follows
        /// and then the shared downTrans row. Otherwise effect 0 or 1 is shown until the mid pipe
        /// arrives, and placing it then hides that effect and continues from the lower row.
        /// </summary>
        private void HitCorrect(int num)
        {
            switch (num)
            {
                // Example, left side placed as 1 then 0: case 1 fills leftTrans and shows effect
                // 0. Case 0 then hides effect 0, fills leftDownTrans, turns on effect 4, fills
                // downTrans, sets _isDownWaterFinish and calls CheckChickenCoop.
                case 0:
                    _isleftMid = true;
                    if (_isleftUp)
                    {
                        waterFlowEffects[0].SetActive(false);
                        ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(true, leftDownTrans, () =>
                        {
                            if (!_isDownWaterFinish)
                            {
                                waterFlowEffects[4].SetActive(true);
                                ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(true, downTrans, () =>
                                {
                                    _isDownWaterFinish = true;
                                    CheckChickenCoop();
                                }));
                            }
                            else
                            {
                                CheckChickenCoop();
                            }
                        }));
                    }
                    break;
                case 1:
                    _isleftUp = true;
                    waterFlowEffects[2].SetActive(false);
                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(true, leftTrans, () =>
                    {
                        if (_isleftMid)
                        {
                            ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(true, leftDownTrans, () =>
                            {
                                if (!_isDownWaterFinish)
                                {
                                    waterFlowEffects[4].SetActive(true);
                                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(true, downTrans, () =>
                                    {
                                        _isDownWaterFinish = true;
                                        CheckChickenCoop();
                                    }));
                                }
                                else
                                {
                                    CheckChickenCoop();
                                }
                            }));
                        }
                        else
                        {
                            waterFlowEffects[0].SetActive(true);
                        }
                    }));
                    break;
                case 2:
                    _isrightMid = true;
                    if (_isrightUp)
                    {
                        waterFlowEffects[1].SetActive(false);
                        ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(false, rightDownTrans, () =>
                        {
                            // The right chain fills downTrans from its last cube to its first, the
                            // reverse of the left chain's order.
                            List<WaterCubeController_026> tempDowns = new List<WaterCubeController_026>();
                            for (int i = downTrans.Length - 1; i >= 0; i--)
                            {
                                tempDowns.Add(downTrans[i]);
                            }
                            if (!_isDownWaterFinish)
                            {
                                waterFlowEffects[5].SetActive(true);
                                ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(false, tempDowns.ToArray(), () =>
                                {
                                    _isDownWaterFinish = true;
                                    CheckChickenCoop();
                                }));
                            }
                            else
                            {
                                CheckChickenCoop();
                            }
                        }));
                    }
                    break;
                case 3:
                    _isrightUp = true;
                    waterFlowEffects[3].SetActive(false);
                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(true, rightTrans, () =>
                    {
                        if (_isrightMid)
                        {
                            ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(false, rightDownTrans, () =>
                            {
                                List<WaterCubeController_026> tempDowns = new List<WaterCubeController_026>();
                                for (int i = downTrans.Length - 1; i >= 0; i--)
                                {
                                    tempDowns.Add(downTrans[i]);
                                }
                                if (!_isDownWaterFinish)
                                {
                                    waterFlowEffects[5].SetActive(true);
                                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(false, tempDowns.ToArray(), () =>
                                    {
                                        _isDownWaterFinish = true;
                                        CheckChickenCoop();
                                    }));
                                }
                                else
                                {
                                    CheckChickenCoop();
                                }
                            }));
                        }
                        else
                        {
                            waterFlowEffects[1].SetActive(true);
                        }
                    }));
                    break;
            }

            // Runs as soon as the fourth pipe is recorded, before its flow coroutines finish; the
            // bridges wait for CheckChickenCoop at the end of a chain.
            if (_isleftMid && _isleftUp && _isrightMid && _isrightUp)
            {
                RippleEffect.SetActive(true);
                Facade.SendNotification("z_0x7532cmds_hide_option_bar");
            }
        }

        /// <summary>
        /// The first BeginGuidance is replaced immediately, because the final BeginGuidance stops
        /// _t first, so only the vxzjia003 guidance with a finger remains. The method also cancels
        /// the stone hint and the stage-one delayed guidance and reopens the first bridge. It shows
        /// the roll-road hint only if no press is held and CheckSpritePos returns true.
        /// </summary>
        private void HitStone(int stoneNum)
        {
            BeginGuidance("z_0x7532.seg/audio/voice/vxzjia006.ogg", false, false);
            if (_stoneHintCor != null)
                ChineseCharacterUtility.RemoveCor(_stoneHintCor);
            spriteCtrl.isFirstBridgeAlready = true;
            _isReady = true;
            SetRoadEffect(true);
            if (_isUp && spriteCtrl.CheckSpritePos())
            {
                spriteCtrl.RollRoadHint();
            }
            _guideCor1?.Stop();
            BeginGuidance("z_0x7532.seg/audio/voice/vxzjia003.ogg", true, true);
        }

        /// <summary>
        /// Shows the stone guidance once, 5s after the first stage starts, unless HitStone removes
        /// it first.
        /// </summary>
        private IEnumerator StoneHintCoroutine()
        {
            yield return Coro.Wait(5f);
            stoneCtrl.ShowGuidance();
        }
        
        /// <summary>
        /// Plays the flow sound, then fills one cube every 0.2s in array order. callBack runs after
        /// the wait that follows the last cube, so for the 7 downTrans cubes it fires about 1.4s
        /// after the start.
        /// </summary>
        private IEnumerator WaterFlowOneByOne(bool isleft,WaterCubeController_026[] wcube,Action callBack)
        {
            Audio.Sound.Play("z_0x7532.seg/audio/sound/sfxcgxzjia09805.ogg", XPI.Aud.PlayPolicy.RestartIfSame);
            for (int i = 0; i < wcube.Length; i++)
            {
                wcube[i].SetScaleAndRipple(true);
                yield return Coro.Wait(0.2f);
            }
            callBack?.Invoke();
        }
        
        /// <summary>
        /// Empties every given cube at once, with no per-cube delay.
        /// </summary>
        private void DryUp(WaterCubeController_026[] waterTrans)
        {
            for (int i = 0; i < waterTrans.Length; i++)
            {
                waterTrans[i].SetScaleAndRipple(false);
            }
            waterFlowEffects[2].SetActive(true);
            waterFlowEffects[3].SetActive(true);
        }

        /// <summary>
        /// Runs its body only on the first call made after all four pipes are placed. It hides all
        /// six flow effects and regrows the bridges from zero to scale 1 over 0.5s. After another
        /// 0.5s both bridges become passable, road hints return and guidance restarts with a
        /// finger.
        /// </summary>
        private void CheckChickenCoop()
        {
            if (_isleftMid && _isleftUp && _isrightMid && _isrightUp && _isDone)
            {
                _isDone = false;
                for (int i = 0; i < waterFlowEffects.Count; i++)
                {
                    waterFlowEffects[i].SetActive(false);
                }
                for (int i = 0; i < bridgeControllers.Length; i++)
                {
                    bridgeControllers[i].transform.localScale = Vector3.zero;
                    bridgeControllers[i].gameObject.SetActive(true);
                    bridgeControllers[i].UpAndDown(true);
                    bridgeControllers[i].SetScale(1, 0.5f);
                    bridgeControllers[i].SetLotusEffect();

                }
                ChineseCharacterUtility.Invoke(RefSObject, .5f, () =>
                {
                    spriteCtrl.isFirstBridgeAlready = true;
                    spriteCtrl.isSecondBridgeAlready = true;
                    _isReady = true;
                    SetRoadEffect(true);
                    if (_isUp && spriteCtrl.CheckSpritePos())
                    {
                        spriteCtrl.RollRoadHint();
                    }
                    BeginGuidance("z_0x7532.seg/audio/voice/vxzjia003.ogg", true, true);
                });

            }
        }

        /// <summary>
        /// Sends a drag guide from the sprite to its current target, targetGoTrans[hitTargetNum].
        /// Each point goes world to screen to world through _mainCamera before being sent.
        /// </summary>
        private void FingerGuidance()
        {
            Vector3 worldPosition = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(spriteCtrl.transform.position));
            Vector3 worldTargetPosition = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(spriteCtrl.targetGoTrans[spriteCtrl.hitTargetNum].position));
            Facade.SendNotification("guidecmds_show_drag_guide", worldPosition, worldTargetPosition);
        }

        /// <summary>
        /// Any earlier guidance is stopped first, then the clip plays after 0s or 5s. The finger
        /// and the repeating hint start only if isNeedFinger is set and no press is held when the
        /// timer fires, not when the call is made. The hint manager gets the clip length and uses
        /// FingerGuidance as its repeat action.
        /// </summary>
        private void BeginGuidance(string clicpName, bool immediatelly = true, bool isNeedFinger = true)
        {
            StopGuidance();
            var delay = 0f;
            if (!immediatelly)
                delay = 5f;
            _t = ChineseCharacterUtility.Invoke(RefSObject, delay, () =>
            {
                var time = Audio.Voice.Play(clicpName).Length;
                
                //显示手指
                if (isNeedFinger && _isUp)
                {
                    FingerGuidance();
                    audioHintManagerWidget.SetHintCallback(FingerGuidance, false);
                    audioHintManagerWidget.StartHint(clicpName, time);
                }
            });
        }

        /// <summary>
        /// Cancels the pending timer and the hint repeater and hides the on-screen guide. The
        /// null-conditionals let it run before _t or audioHintManagerWidget has been assigned.
        /// </summary>
        private void StopGuidance()
        {
            _t?.Stop();
            audioHintManagerWidget?.StopHint(false);
            Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Unbinds the remote handler on TV and stops guidance, so no queued timer plays a clip
        /// after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
            StopGuidance();
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }

        /// <summary>
        /// Gate for remote input: set true once a stage's setup delay has run, and false at every
        /// CheckGameState.
        /// </summary>
        private bool _isPreReady = false;
        /// <summary>
        /// Ignores presses until remote input is open, while a press is held, or while dragging is
        /// disabled. With all three sprite flags set and the collider enabled, Enter or Right
        /// auto-moves the sprite. Otherwise, in the stone stage any button taps the stone. In other
        /// cases it only stops guidance.
        /// </summary>
        private void OnPressEnterButton(object o)
        {
            if(_isPreReady == false) return;
            if (_isUp == false) return;
            if(spriteCtrl.dragEvent3D.enabled == false) return;
            var remoteControlButton = (RemoteControlButton)o;
            StopGuidance();
            if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready && spriteCtrl.isTargetScaleAlready)
            {
                if (spriteCtrl.Col.enabled == false) return;
                if (remoteControlButton == RemoteControlButton.Enter ||
                    remoteControlButton == RemoteControlButton.Right)
                {
                    spriteCtrl.AutoMove();
                }
            }
            else if (_progress == 1)
            {
                stoneCtrl.ClickStone();
                StopGuidance();
            }
        }

        /// <summary>
        /// Passes the same instance method as BindTvButton, so Remove matches the handler that was
        /// added.
        /// </summary>
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }
    }
}
