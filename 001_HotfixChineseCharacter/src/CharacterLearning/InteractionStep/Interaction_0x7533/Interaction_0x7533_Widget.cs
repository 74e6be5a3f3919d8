/*
 * Runs a three-stage interaction. The player moves a controlled sprite along roads and bridges,
 * and the widget advances one stage each time the sprite reports completion. Init wraps scene
 * objects found by InitFinder in controller widgets, then CallBack starts stage 0 and hands
 * spriteCtrl the completion, pointer-up and pointer-down callbacks. Those callbacks drive
 * CheckGameState and the guidance timers. In stage 2, opening each of three stop cocks fills one
 * set of water cubes in WaterFlowOneByOne, raises the matching bridge and sets one of spriteCtrl's
 * three readiness flags. CheckHint reopens the road once all three flags are set. On TV devices,
 * remote-control presses replace dragging, gated by _isPreReady, _isUp and _canEnterButton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533
{
    public class Interaction_0x7533_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Number of completed stages after which the finish callback fires; CheckGameState
        /// compares _progress against it.
        /// </summary>
        private int _progressNum = 3;
        /// <summary>
        /// True while the road is open for the sprite. UpMouseBtn passes it as the finger-hint
        /// switch, so the drag finger only appears when the road is usable.
        /// </summary>
        private bool _isReady = true;
        /// <summary>
        /// Count of CheckGameState calls so far: 0 during the first stage, 1 and 2 for the next
        /// ones, and 3 ends the interaction.
        /// </summary>
        private int _progress;
        /// <summary>
        /// Handle of the running StopCockCoroutine; StopStopCockHint removes it before starting a
        /// new one so only one hint loop is normally alive.
        /// </summary>
        private ILRSCoroutine.CoroutineID _stopcockCor;
        /// <summary>
        /// True when the pointer is not held on the sprite; finger guidance, scroll hints and TV
        /// presses are suppressed while it is false.
        /// </summary>
        private bool _isUp = true;
        /// <summary>
        /// Timer started after the intro voice; CheckGameState stops it when stage 1 begins so a
        /// late intro callback cannot start guidance again.
        /// </summary>
        private ITimeHandler _guideCor0 = null;
        /// <summary>
        /// Supplied by Init and invoked once when _progress reaches _progressNum.
        /// </summary>
        private Action _finishCallBack;
        /// <summary>
        /// Cached result of ChineseCharacterUtility.IsTV(), set at the end of Init; it decides
        /// whether remote-control handling is bound and unbound.
        /// </summary>
        private bool _isTv;
        /// <summary>
        /// Pending delayed-voice timer from BeginGuidance; StopGuidance stops it.
        /// </summary>
        private ITimeHandler _t;
        /// <summary>
        /// Voice clip played by BeginGuidance. It is read when the delayed callback fires, so
        /// changing it before then changes what plays.
        /// </summary>
        public string clipName = "z_0x7533.seg/audio/voice/vxzshen003.ogg";
        private Camera _mainCamera;
        public AudioHintManagerWidget audioHintManagerWidget;
        /// <summary>
        /// Gate for OnPressEnterButton; true only once a stage is ready for remote-control input,
        /// cleared at each CheckGameState call.
        /// </summary>
        private bool _isPreReady = false;
        /// <summary>
        /// One-shot permission for an Ok/Down press to start an automatic move; consumed on use and
        /// restored by stage changes or the mid-bone callback.
        /// </summary>
        private bool _canEnterButton = false;
        public const string AB = null;

        public GameObject ExpThirdWater_P31 { get; private set; }

        public GameObject ExpThirdWater_P30 { get; private set; }

        public GameObject ExpThirdWater_P32 { get; private set; }

        public GameObject ExpThirdWater_P36 { get; private set; }

        public GameObject ExpThirdWater_P35 { get; private set; }

        public GameObject ExpThirdWater_P34 { get; private set; }

        public GameObject ExpThirdWater_P33 { get; private set; }

        public GameObject ExpSecondWater_P38 { get; private set; }

        public GameObject Shui_jie_mian_te_xiao3 { get; private set; }

        public GameObject ExpSecondWater_P37 { get; private set; }

        public GameObject Shui_jie_mian_te_xiao4 { get; private set; }

        public GameObject ExpSecondWater_P36 { get; private set; }

        public GameObject ExpSecondWater_P31 { get; private set; }

        public GameObject ExpSecondWater_P34 { get; private set; }

        public GameObject ExpSecondWater_P32 { get; private set; }

        public GameObject ExpSecondWater_P35 { get; private set; }

        public GameObject ExpSecondWater_P30 { get; private set; }

        public GameObject ExpSecondWater_P33 { get; private set; }

        public GameObject ExpFirstWater_P37 { get; private set; }

        public GameObject Shui_jie_mian_te_xiao1 { get; private set; }

        public GameObject ExpFirstWater_P38 { get; private set; }

        public GameObject Shui_jie_mian_te_xiao2 { get; private set; }

        public GameObject ExpFirstWater_P31 { get; private set; }

        public GameObject ExpFirstWater_P36 { get; private set; }

        public GameObject ExpFirstWater_P32 { get; private set; }

        public GameObject ExpFirstWater_P34 { get; private set; }

        public GameObject ExpFirstWater_P30 { get; private set; }

        public GameObject ExpFirstWater_P35 { get; private set; }

        public GameObject ExpFirstWater_P33 { get; private set; }

        public GameObject Part_needs_to_be_deleted { get; private set; }

        public GameObject ExpNeedChangeLayers0 { get; private set; }

        public GameObject ExpNeedChangeLayers1 { get; private set; }

        public GameObject ExpNeedChangeLayers2 { get; private set; }

        public GameObject ExpNeedChangeLayers3 { get; private set; }

        public GameObject ExpNeedChangeLayers4 { get; private set; }

        public GameObject ExpNeedChangeLayers5 { get; private set; }

        public GameObject ExpNeedChangeLayers6 { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }

        public GameObject ExpBridgeCtrls0 { get; private set; }

        public GameObject ExpBridgeCtrls1 { get; private set; }

        public GameObject ExpTargetGoTrans0 { get; private set; }

        public GameObject ExpBoneShadow0 { get; private set; }

        public GameObject ExpLeaf0 { get; private set; }

        public GameObject ExpHitTargetEffects0 { get; private set; }

        public GameObject ExpBridgeCtrls2 { get; private set; }

        public GameObject SpriteCtrl { get; private set; }

        public GameObject TargetBone { get; private set; }

        public GameObject ExpTargetGoTrans1 { get; private set; }

        public GameObject ExpBoneShadow1 { get; private set; }

        public GameObject ExpLeaf1 { get; private set; }

        public GameObject ExpHitTargetEffects1 { get; private set; }

        public GameObject ExpRoadCovers0 { get; private set; }

        public GameObject ExpRoads0 { get; private set; }

        public GameObject ExpRoadEffects1 { get; private set; }

        public GameObject ExpRoads1 { get; private set; }

        public GameObject ExpRoadEffects2 { get; private set; }

        public GameObject ExpRoads2 { get; private set; }

        public GameObject ExpRoadEffects3 { get; private set; }

        public GameObject ExpRollRoadParts0 { get; private set; }

        public GameObject ExpScrollHints1 { get; private set; }

        public GameObject ExpRollRoadParts1 { get; private set; }

        public GameObject ExpScrollHints2 { get; private set; }

        public GameObject ExpRoadCovers1 { get; private set; }

        public GameObject ExpRoadEffects0 { get; private set; }

        public GameObject ExpWaterPipeCtrls1 { get; private set; }

        public GameObject ExpWaterPipeCtrls0 { get; private set; }

        public GameObject ExpStopCocks0 { get; private set; }

        public GameObject ExpStopCocks1 { get; private set; }

        public GameObject ExpStopCocks2 { get; private set; }

        public GameObject ProgressEffect { get; private set; }

        public GameObject RippleEffect { get; private set; }

        public GameObject SunEffects1 { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// Four water-surface effects toggled in pairs by WaterFlowOneByOne: 0 and 1 after the
        /// first water, 2 and 3 after the second.
        /// </summary>
        public List<UnityEngine.GameObject> waterFlowEffects;
        public List<UnityEngine.GameObject> roadEffects;
        /// <summary>
        /// Stop cocks indexed 0 to 2. StopCockCoroutine can remove finished entries, after which
        /// loops over this list no longer reach them.
        /// </summary>
        public List<StopCockController_026> stopCocks;
        public Express_SpriteController spriteCtrl;
        /// <summary>
        /// Indexed by the water number passed to WaterP3, so water 0 raises bridgeCtrls[0], and so
        /// on.
        /// </summary>
        public BridgeController_026[] bridgeCtrls;
        public GameObject[] roads;
        /// <summary>
        /// Cubes filled in array order by WaterFlowOneByOne, 0.2 s apart; the first and second sets
        /// hold nine cubes, the third holds seven.
        /// </summary>
        public WaterCubeController_026[] firstWaterP3;
        public WaterCubeController_026[] secondWaterP3;
        public WaterCubeController_026[] thirdWaterP3;


        /// <summary>
        /// Must run before any other setup because every list and controller it builds is used by
        /// CallBack, CheckGameState and the TV handler.
        /// </summary>
        protected void Initializeword(string word)
        {
            // Base initialisation comes first so the Exp* objects found by InitFinder are
            // available to the AddWidget calls below.
            Initialize();
            // Index 0 is the straight road effect and 1 to 3 are the arch-road effects, all
            // toggled together by SetRoadEffect.
            roadEffects = new List<GameObject>() {ExpRoadEffects0, ExpRoadEffects1, ExpRoadEffects2,ExpRoadEffects3};
            // Each stop cock is told its number 0 to 2, which is the waterNum later passed back to
            // WaterP3 when it is opened.
            stopCocks = new List<StopCockController_026>()
            {
                AddWidget<StopCockController_026>(ExpStopCocks0.transform).SetStopCockNum(0),
                AddWidget<StopCockController_026>(ExpStopCocks1.transform).SetStopCockNum(1),
                AddWidget<StopCockController_026>(ExpStopCocks2.transform).SetStopCockNum(2),
            };
            bridgeCtrls = new BridgeController_026[]
            {
                AddWidget<BridgeController_026>(ExpBridgeCtrls0.transform), AddWidget<BridgeController_026>(ExpBridgeCtrls1.transform),
                AddWidget<BridgeController_026>(ExpBridgeCtrls2.transform)
            };
            roads = new GameObject[] {ExpRoads0, ExpRoads1, ExpRoads2};
            // The arrays are built in P30 to P38 property order, so the fill order follows the
            // property names rather than the order of the lookups in InitFinder.
            firstWaterP3 = new WaterCubeController_026[] {
                AddWidget<WaterCubeController_026>(ExpFirstWater_P30.transform), AddWidget<WaterCubeController_026>(ExpFirstWater_P31.transform), AddWidget<WaterCubeController_026>(ExpFirstWater_P32.transform), 
                AddWidget<WaterCubeController_026>(ExpFirstWater_P33.transform), AddWidget<WaterCubeController_026>(ExpFirstWater_P34.transform), AddWidget<WaterCubeController_026>(ExpFirstWater_P35.transform), 
                AddWidget<WaterCubeController_026>(ExpFirstWater_P36.transform), AddWidget<WaterCubeController_026>(ExpFirstWater_P37.transform), AddWidget<WaterCubeController_026>(ExpFirstWater_P38.transform)};
            secondWaterP3 = new WaterCubeController_026[] {
                AddWidget<WaterCubeController_026>(ExpSecondWater_P30.transform), AddWidget<WaterCubeController_026>(ExpSecondWater_P31.transform), AddWidget<WaterCubeController_026>(ExpSecondWater_P32.transform), 
                AddWidget<WaterCubeController_026>(ExpSecondWater_P33.transform), AddWidget<WaterCubeController_026>(ExpSecondWater_P34.transform), AddWidget<WaterCubeController_026>(ExpSecondWater_P35.transform), 
                AddWidget<WaterCubeController_026>(ExpSecondWater_P36.transform), AddWidget<WaterCubeController_026>(ExpSecondWater_P37.transform), AddWidget<WaterCubeController_026>(ExpSecondWater_P38.transform)
            };
            thirdWaterP3 = new WaterCubeController_026[] {AddWidget<WaterCubeController_026>(ExpThirdWater_P30.transform), AddWidget<WaterCubeController_026>(ExpThirdWater_P31.transform), AddWidget<WaterCubeController_026>(ExpThirdWater_P32.transform), AddWidget<WaterCubeController_026>(ExpThirdWater_P33.transform), AddWidget<WaterCubeController_026>(ExpThirdWater_P34.transform), AddWidget<WaterCubeController_026>(ExpThirdWater_P35.transform), AddWidget<WaterCubeController_026>(ExpThirdWater_P36.transform)};
            waterFlowEffects = new List<GameObject>() {Shui_jie_mian_te_xiao1, Shui_jie_mian_te_xiao2, Shui_jie_mian_te_xiao3, Shui_jie_mian_te_xiao4};
            
            // The sprite controller gets this widget and the word; it later invokes the callbacks
            // registered in CallBack.
            spriteCtrl = AddWidget<Express_SpriteController>(SpriteCtrl.transform).Setdata(this,word);
            // Attached to this widget's own transform; BeginGuidance uses it to repeat the finger
            // hint alongside the voice.
            audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }

        /// <summary>
        /// Initializeword must precede CallBack, which reads bridgeCtrls and spriteCtrl. _isTv is
        /// only read inside CallBack's delayed callbacks, so setting it after CallBack still takes
        /// effect.
        /// </summary>
        public void Init(Action callBack,string word)
        {
            Initializeword(word);
            _finishCallBack = callBack;
            // Cached camera used by FingerGuidance to convert between world and screen positions.
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;

            CallBack();
            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Sets up stage 0. All three readiness flags are preset to true, so the road is open from
        /// the start and no water is needed yet.
        /// </summary>
        public void CallBack()
        {
            // Hides this scene part for the whole interaction.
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

            // Registers the intro voice and the callbacks the sprite uses: CheckGameState on
            // reaching a target, UpMouseBtn and DownMouseBtn for pointer state, and a final
            // callback when the sprite is ready.
            spriteCtrl.Init("z_0x7533.seg/audio/voice/vxzshen004.ogg",
                CheckGameState, UpMouseBtn,DownMouseBtn,
                () =>
                {
                    // After 0.5 s the introduction voice plays; the nested timer waits for its
                    // full length before input is enabled, so the player cannot drag during the
                    // explanation.
                    ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                    {
                        _guideCor0 = ChineseCharacterUtility.Invoke(RefSObject,
                            Audio.Voice.Play("z_0x7533.seg/audio/voice/vxzshen002.ogg").Length,
                            () =>
                            {
                                // Input on the sprite is only switched on here, which also
                                // satisfies the event3D check in OnPressEnterButton.
                                spriteCtrl.event3D.enabled = true;
                                BeginGuidance();
                                // On TV, remote handling is bound only now, and both gates are
                                // opened so the first Ok or Down press can start the move.
                                if(_isTv)
                                {
                                    BindTvButton();
                                    _isPreReady = true;
                                    _canEnterButton = true;
                                }
                            });
                    });
                });


            // Grows the target to full size in 0.5 s; SetLink ties the tween to the object so
            // DOTween kills it if the object is destroyed.
            TargetBone.transform.DOScale(1f,0.5f).SetLink(TargetBone.gameObject);
        }

        /// <summary>
        /// Pointer released: schedules guidance 5 s later with no immediate voice, and the finger
        /// appears only if the road is currently ready.
        /// </summary>
        private void UpMouseBtn()
        {
            _isUp = true;
            BeginGuidance(false,_isReady);
        }

        /// <summary>
        /// Pointer pressed: cancels pending voice and finger hints so they do not play during a
        /// drag.
        /// </summary>
        private void DownMouseBtn()
        {
            _isUp = false;
            StopGuidance();
        }

        /// <summary>
        /// Called by the sprite each time it reaches a target. It first closes the road and clears
        /// the readiness gates, then opens the next stage according to the new _progress value.
        /// </summary>
        private void CheckGameState()
        {
            // Runs before _isUp is reset, so the scroll hint is only switched off here if the
            // pointer was already up.
            SetRoadEffect(false);
            _isUp = true;
            _isReady = false;
            _isPreReady = false;
            // Example: the first arrival moves 0 to 1, the second moves 1 to 2 (stage with water),
            // and the third moves 2 to 3, which equals _progressNum and finishes.
            _progress++;
            // Stage 1 keeps the road open straight away: road effects are on, guidance with finger
            // is scheduled after 5 s, and TV input is re-enabled.
            if (_progress == 1)
            {
                SetRoadEffect(true);
                _isReady = true;
                BeginGuidance(false,true);
                _isPreReady = true;
                _canEnterButton = true;
                // Stops the intro guidance timer if it has not fired yet, so it cannot overlap the
                // new guidance.
                _guideCor0?.Stop();
                roads[1].SetActive(false);
                // Turns the middle bridge into the bone type for this stage, with roads[1] hidden.
                bridgeCtrls[1].ChangeBridge(BridgeController_026.Type.ToBone);
            }
            else if(_progress == 2) 
            {
                // Stage 2 uses a different guidance voice, played immediately and without a
                // finger, because the player must first work the stop cocks.
                clipName = "z_0x7533.seg/audio/voice/vxzshen005.ogg";
                BeginGuidance(true,false);
                spriteCtrl.PartTwoPre(false);
                for (int i = 0; i < roads.Length; i++)
                {
                    roads[i].SetActive(false);
                }
                // Clearing all three flags closes the road. Each flag is set again only when its
                // water set finishes filling in WaterFlowOneByOne, and CheckHint reopens the road
                // after the third.
                spriteCtrl.isFirstBridgeAlready = false;
                spriteCtrl.isSecondBridgeAlready = false;
                spriteCtrl.isTargetScaleAlready = false;

                // Each stop cock reports its number to WaterP3 when opened and can call
                // StopStopCockHint.
                for (int i = 0; i < stopCocks.Count; i++)
                {
                    stopCocks[i].Init(WaterP3,StopStopCockHint);
                }
                // Starts the stop cock hints and the 5 s loop that shows guidance on one of them.
                StopStopCockHint(false);
                // Bridges become lotus leaves at zero scale; WaterFlowOneByOne scales each one
                // back up after its water fills.
                for (int i = 0; i < bridgeCtrls.Length; i++)
                {
                    bridgeCtrls[i].ChangeBridge(BridgeController_026.Type.ToLotusLeaf);
                    bridgeCtrls[i].SetScale(0,0);
                }
                // Empties every water cube so the fill animation starts from nothing.
                DryUp(firstWaterP3);
                DryUp(secondWaterP3);
                DryUp(thirdWaterP3);
                RippleEffect.SetActive(false);
                // TV players use Down presses to open stop cocks, so the gates are opened here
                // even though the road is closed.
                if (_isTv)
                {
                    _isPreReady = true;
                    _canEnterButton = true;
                }
            }
            else if(_progress == _progressNum)
            {
                // Final stage: the remote handler is removed before the finish callback so no
                // press reaches a finished widget.
                if (_isTv)
                {
                    UnBindTvButton();
                }
                _finishCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Toggles all road effects together; the sprite's scroll hint follows only while the
        /// pointer is up, so it is not shown during a drag.
        /// </summary>
        private void SetRoadEffect(bool isOn)
        {
            for (int i = 0; i < roadEffects.Count; i++)
            {
                roadEffects[i].SetActive(isOn);
            }
            if(_isUp) spriteCtrl.SetScrollHint(isOn);
        }

        /// <summary>
        /// With true, cancels the hint loop and stops every stop cock hint. With false, restarts
        /// the hints and the loop, so calling it again never stacks loops.
        /// </summary>
        private void StopStopCockHint(bool isStop)
        {
            // Cancels any earlier loop before either branch, so at most one loop from this method
            // is running.
            if (_stopcockCor != null) ChineseCharacterUtility.RemoveCor(_stopcockCor);

            if (isStop)
            {
                for (int i = 0; i < stopCocks.Count; i++)
                {
                    stopCocks[i].StopHint();
                }
                return;
            }
            for (int i = 0; i < stopCocks.Count; i++)
            {
                stopCocks[i].Hint();
            }

            // Starts the loop with its defaults: a 5 s wait over three candidates.
            _stopcockCor = ChineseCharacterUtility.StartCor(RefSObject, StopCockCoroutine());
        }

        /// <summary>
        /// Waits time seconds, then picks a random stop cock among the first num and shows its
        /// guidance. A finished one is removed and the pick is retried at once with num - 1, down
        /// to num = 0, where the loop ends.
        /// </summary>
        private IEnumerator StopCockCoroutine(float time = 5f,int num = 3)
        {
            yield return Coro.Wait(time);
            // No candidates remain, so no guidance is shown.
            if(num == 0) yield break;
            try
            {
                // Random.Range with ints excludes the upper bound: num = 3 yields 0, 1 or 2.
                int indext = UnityEngine.Random.Range(0, num);
                // An index past the end of a shortened list starts a retry with one fewer
                // candidate.
                if (indext > stopCocks.Count - 1)
                {
                    _stopcockCor = ChineseCharacterUtility.StartCor(RefSObject, StopCockCoroutine(0, num - 1));
                }
                
                // Example: stop cock 1 is finished and index 1 is drawn; it is removed, leaving
                // two entries, and the retry draws from 0 or 1 with no wait.
                if (stopCocks[indext].isFinish)
                {
                    // Removal shrinks the shared list, so later hint, StopHint and TV loops skip
                    // this stop cock.
                    stopCocks.Remove(stopCocks[indext]);
                    _stopcockCor = ChineseCharacterUtility.StartCor(RefSObject,StopCockCoroutine(0,num - 1));
                    yield break;
                }
                // Only one unfinished stop cock gets guidance per loop; the loop restarts when
                // StopStopCockHint(false) runs again.
                stopCocks[indext].ShowGuidance();


            }
            catch (System.ArgumentOutOfRangeException)
            {
                XPI.Log.Info("出界");
            }


        }
        /// <summary>
        /// Called by a stop cock with its number. Guidance is rescheduled for 5 s with no finger,
        /// and the matching cube set starts filling; numbers other than 0, 1 or 2 start nothing.
        /// </summary>
        private void WaterP3(int waterNum)
        {
            BeginGuidance(false,false);
            switch (waterNum)
            {
                case 0:
                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(firstWaterP3,waterNum));
                    break;
                case 1:
                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(secondWaterP3,waterNum));
                    break;
                case 2:
                    ChineseCharacterUtility.StartCor(RefSObject, WaterFlowOneByOne(thirdWaterP3,waterNum));
                    break;
            }
        }

        /// <summary>
        /// Reopens the road once all three water sets have filled. The !_isReady check makes this
        /// happen once per stage.
        /// </summary>
        private void CheckHint()
        {
            if (!_isReady)
            {
                // All three flags are set only in stage 0, in stage 1, or after all three waters
                // in stage 2.
                if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready &&
                    spriteCtrl.isTargetScaleAlready)
                {
                    SetRoadEffect(true);
                    _isReady = true;
                    // Finger guidance with the scroll-road hint is shown only if the pointer is up
                    // and the sprite's position check passes; otherwise only the voice clip is
                    // reset.
                    if (_isUp)
                    {
                        if (spriteCtrl.CheckSpritePos())
                        {
                            spriteCtrl.RollRoadHint();
                            clipName = "z_0x7533.seg/audio/voice/vxzshen003.ogg";
                            BeginGuidance();
                        }
                    }
                    // Resets the clip even when no guidance was scheduled, so the next
                    // BeginGuidance call plays this voice instead of the stage 2 voice.
                    clipName = "z_0x7533.seg/audio/voice/vxzshen003.ogg";
                }
            }
        }
        /// <summary>
        /// Fills one cube set and then raises its bridge. Example: nine cubes at 0.2 s each take
        /// 1.8 s, then 0.5 s more for the bridge, after which the readiness check runs.
        /// </summary>
        private IEnumerator WaterFlowOneByOne(WaterCubeController_026[] transforms,int waterNum)
        {
            Audio.Sound.Play("z_0x7533.seg/audio/sound/sfxcgxzjia09805.ogg");
            // Cubes fill strictly in array order, one per 0.2 s frame wait.
            for (int i = 0; i < transforms.Length; i++)
            {
                transforms[i].SetScaleAndRipple(true);
                yield return Coro.Wait(0.2f);
            }
            // Sets this water's readiness flag and moves the water-surface effects along. A pair
            // is shown only while the next water is still missing, and the earlier pair is hidden
            // as the next water arrives.
            switch(waterNum)
            {
                case 0:
                    spriteCtrl.isFirstBridgeAlready = true;
                    // Effects 0 and 1 appear only if water 1 has not already filled.
                    if (!spriteCtrl.isSecondBridgeAlready)
                    {
                        waterFlowEffects[0].SetActive(true);
                        waterFlowEffects[1].SetActive(true);
                    }
                    break;
                case 1:
                    spriteCtrl.isSecondBridgeAlready = true;
                    if (!spriteCtrl.isTargetScaleAlready)
                    {
                        waterFlowEffects[2].SetActive(true);
                        waterFlowEffects[3].SetActive(true);
                    }
                    // Water 1 hides the first pair whatever the order in which the stop cocks were
                    // opened.
                    waterFlowEffects[0].SetActive(false);
                    waterFlowEffects[1].SetActive(false);
                    break;
                case 2:
                    spriteCtrl.isTargetScaleAlready = true;
                    waterFlowEffects[2].SetActive(false);
                    waterFlowEffects[3].SetActive(false);
                    break;
            }
            // Raises the lotus-leaf bridge for this water; the 0.5 s wait below lets it finish
            // before the road check.
            bridgeCtrls[waterNum].SetScale(1,0.5f);
            bridgeCtrls[waterNum].SetLotusEffect();
            yield return Coro.Wait(0.5f);
            
            // Must run after the flag above is set, so the third completed water is the one that
            // reopens the road.
            CheckHint();
            bridgeCtrls[waterNum].UpAndDown(true);
            // Restarts stop cock hints for any stop cocks still to be opened.
            StopStopCockHint(false);
        }

        /// <summary>
        /// Resets each cube to its empty state without delay.
        /// </summary>
        private void DryUp(WaterCubeController_026[] waterTrans)
        {
            for (int i = 0; i < waterTrans.Length; i++)
            {
                waterTrans[i].SetScaleAndRipple(false);
            }
        }

        /// <summary>
        /// Shows a drag hand from the sprite to its current target, using the notification system.
        /// </summary>
        private void FingerGuidance()
        {
            // The sprite position is converted to screen space and back through the same camera
            // before it is used as the start point.
            Vector3 from = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(spriteCtrl.transform.position));
            int hitTragetNum = spriteCtrl.hitTargetNum;
            // Stage 1 uses the other target: 1 - 0 is 1 and 1 - 1 is 0.
            if(_progress == 1) hitTragetNum = 1 - spriteCtrl.hitTargetNum;
            Vector3 to = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(spriteCtrl.targetGoTrans[hitTragetNum].position));
            // The listener for this notification receives both world points as arguments.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", from,to);
        }

        /// <summary>
        /// Cancels earlier guidance, then schedules the clipName voice with no delay, or after 5 s
        /// when immediatelly is false. The finger hint is added only if both isNeedFinger and _isUp
        /// hold when the timer fires.
        /// </summary>
        private void BeginGuidance(bool immediatelly = true,bool isNeedFinger = true)
        {

            StopGuidance();
            float time = 0f;
            // The 5 s delay lets a player who has just released or acted try again before being
            // prompted.
            if(!immediatelly) time = 5f;
            _t = ChineseCharacterUtility.Invoke(RefSObject, time, () =>
            {
                XPI.Aud.IAudioPlaybackInfo handle = Audio.Voice.Play(clipName);
                // _isUp is read when the timer fires, so pressing the pointer during the delay
                // suppresses the finger.
                if (isNeedFinger && _isUp)
                {
                    FingerGuidance();
                    // The hint manager repeats FingerGuidance while it replays the clip, using the
                    // clip's length.
                    audioHintManagerWidget.SetHintCallback(FingerGuidance,false);
                    audioHintManagerWidget.StartHint(clipName,handle.Length);
                }
            });
        }

        /// <summary>
        /// Cancels the pending voice timer, stops repeated hints and hides any on-screen guide. The
        /// null check lets OnDispose call it before Init has built the hint manager.
        /// </summary>
        private void StopGuidance()
        {
            _t?.Stop();

            audioHintManagerWidget?.StopHint(false);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Cleans up pending guidance and, on TV, the remote-control subscription so the callback
        /// is not left registered after disposal.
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
        /// Only the transform is passed on; all scene setup happens in InitFinder and Init.
        /// </summary>
        protected Interaction_0x7533_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves every scene object by its path under this widget's transform. The paths must
        /// match the scene hierarchy exactly, since Initializeword uses the results without checks.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            ExpThirdWater_P31 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", this.transform);
            ExpThirdWater_P30 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", this.transform);
            ExpThirdWater_P32 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", this.transform);
            ExpThirdWater_P36 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", this.transform);
            ExpThirdWater_P35 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", this.transform);
            ExpThirdWater_P34 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", this.transform);
            ExpThirdWater_P33 = BaseView.FindObject("PageItems/绿地4/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", this.transform);
            ExpSecondWater_P38 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)", this.transform);
            Shui_jie_mian_te_xiao3 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)/水截面特效", this.transform);
            ExpSecondWater_P37 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)", this.transform);
            Shui_jie_mian_te_xiao4 = BaseView.FindObject("PageItems/绿地5/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)/水截面特效", this.transform);
            ExpSecondWater_P36 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", this.transform);
            ExpSecondWater_P31 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", this.transform);
            ExpSecondWater_P34 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", this.transform);
            ExpSecondWater_P32 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", this.transform);
            ExpSecondWater_P35 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", this.transform);
            ExpSecondWater_P30 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", this.transform);
            ExpSecondWater_P33 = BaseView.FindObject("PageItems/绿地6/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", this.transform);
            ExpFirstWater_P37 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)", this.transform);
            Shui_jie_mian_te_xiao1 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左)/水截面特效", this.transform);
            ExpFirstWater_P38 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)", this.transform);
            Shui_jie_mian_te_xiao2 = BaseView.FindObject("PageItems/绿地7/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右)/水截面特效", this.transform);
            ExpFirstWater_P31 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左1)", this.transform);
            ExpFirstWater_P36 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右1)", this.transform);
            ExpFirstWater_P32 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (左3)", this.transform);
            ExpFirstWater_P34 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块01 (右3)", this.transform);
            ExpFirstWater_P30 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (左2)", this.transform);
            ExpFirstWater_P35 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (右2)", this.transform);
            ExpFirstWater_P33 = BaseView.FindObject("PageItems/绿地8/新汉字-新字教学-第14课场景-汉字由甲申电-蓝色地块02 (中)", this.transform);
            // This object is hidden at the start of CallBack.
            Part_needs_to_be_deleted = BaseView.FindObject("PageItems/需要删除部分 (1)", this.transform);
            ExpNeedChangeLayers0 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景栅栏 (3)", this.transform);
            ExpNeedChangeLayers1 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景花L (3)", this.transform);
            ExpNeedChangeLayers2 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物R (3)", this.transform);
            ExpNeedChangeLayers3 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景植物L (3)", this.transform);
            ExpNeedChangeLayers4 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-前景石头L (3)", this.transform);
            ExpNeedChangeLayers5 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物R (3)", this.transform);
            ExpNeedChangeLayers6 = BaseView.FindObject("PageItems/新字教学-第17课场景-汉字水01-背景植物L (3)", this.transform);
            // Located here but not used by the shown methods.
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", this.transform);
            ExpBridgeCtrls0 = BaseView.FindObject("BridgePart/桥1", this.transform);
            ExpBridgeCtrls1 = BaseView.FindObject("BridgePart/桥2", this.transform);
            ExpTargetGoTrans0 = BaseView.FindObject("BridgePart/桥2/骨头/新字教学-第14课道具-骨头 (1)", this.transform);
            ExpBoneShadow0 = BaseView.FindObject("BridgePart/桥2/骨头/新字教学-第14课道具-骨头影子 (1)", this.transform);
            ExpLeaf0 = BaseView.FindObject("BridgePart/桥2/骨头/新汉字-新字教学-第14课道具-叶子 (1)", this.transform);
            ExpHitTargetEffects0 = BaseView.FindObject("BridgePart/桥2/骨头/终点成功特效_1", this.transform);
            ExpBridgeCtrls2 = BaseView.FindObject("BridgePart/桥", this.transform);
            SpriteCtrl = BaseView.FindObject("WalkPart/狗", this.transform);
            TargetBone = BaseView.FindObject("WalkPart/终点", this.transform);
            ExpTargetGoTrans1 = BaseView.FindObject("WalkPart/终点/骨头/新字教学-第14课道具-骨头", this.transform);
            ExpBoneShadow1 = BaseView.FindObject("WalkPart/终点/骨头/新字教学-第14课道具-骨头影子", this.transform);
            ExpLeaf1 = BaseView.FindObject("WalkPart/终点/骨头/新汉字-新字教学-第14课道具-叶子", this.transform);
            ExpHitTargetEffects1 = BaseView.FindObject("WalkPart/终点/终点成功特效_1", this.transform);
            ExpRoadCovers0 = BaseView.FindObject("WalkPart/道路遮挡", this.transform);
            ExpRoads0 = BaseView.FindObject("WalkPart/Road (拱1)", this.transform);
            ExpRoadEffects1 = BaseView.FindObject("WalkPart/Road (拱1)/路面特效竖_拱", this.transform);
            ExpRoads1 = BaseView.FindObject("WalkPart/Road (拱2)", this.transform);
            ExpRoadEffects2 = BaseView.FindObject("WalkPart/Road (拱2)/路面特效竖_拱", this.transform);
            ExpRoads2 = BaseView.FindObject("WalkPart/Road (拱3)", this.transform);
            ExpRoadEffects3 = BaseView.FindObject("WalkPart/Road (拱3)/路面特效竖_拱", this.transform);
            ExpRollRoadParts0 = BaseView.FindObject("WalkPart/卷路1", this.transform);
            ExpScrollHints1 = BaseView.FindObject("WalkPart/卷路1/新汉字-新字教学-第14课道具-卷路/卷轴提示1", this.transform);
            ExpRollRoadParts1 = BaseView.FindObject("WalkPart/卷路", this.transform);
            ExpScrollHints2 = BaseView.FindObject("WalkPart/卷路/新汉字-新字教学-第14课道具-卷路/卷轴提示1", this.transform);
            ExpRoadCovers1 = BaseView.FindObject("WalkPart/道路遮挡 (1)", this.transform);
            ExpRoadEffects0 = BaseView.FindObject("WalkPart/路面特效竖_申", this.transform);
            ExpWaterPipeCtrls1 = BaseView.FindObject("WaterPipePart/Left_Down", this.transform);
            ExpWaterPipeCtrls0 = BaseView.FindObject("WaterPipePart/Right_Up", this.transform);
            ExpStopCocks0 = BaseView.FindObject("StopCockPart/StopCock1", this.transform);
            ExpStopCocks1 = BaseView.FindObject("StopCockPart/StopCock2", this.transform);
            ExpStopCocks2 = BaseView.FindObject("StopCockPart/StopCock", this.transform);
            ProgressEffect = BaseView.FindObject("地图过度特效", this.transform);
            RippleEffect = BaseView.FindObject("水面默认效果 (2)", this.transform);
            SunEffects1 = BaseView.FindObject("日精灵变身下", this.transform);
            CharacterEffect = BaseView.FindObject("由甲申电字", this.transform);
        }


        /// <summary>
        /// Subscribes OnPressEnterButton to remote-control presses; it is removed in UnBindTvButton
        /// at the final stage and on disposal.
        /// </summary>
        private void BindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }
        /// <summary>
        /// Handles a remote-control press. Stage 1 moves the sprite to the middle bone; other
        /// stages start an automatic move when the road is ready. In stage 2 with the road closed,
        /// a Down press opens one stop cock.
        /// </summary>
        private void OnPressEnterButton(object o)
        {
            // Ignores presses until a stage is ready, while the pointer is held, or while sprite
            // input is disabled.
            if(!_isPreReady || !_isUp || null == spriteCtrl.event3D || !spriteCtrl.event3D.enabled)
            {
                return;
            }
            // The payload is assumed to be a RemoteControlButton; any other type would throw at
            // this cast.
            Babybus.Evo.RemoteControl.RemoteControlButton button = (Babybus.Evo.RemoteControl.RemoteControlButton)o;
            // Guidance is cleared on every accepted press, even one that causes no action.
            StopGuidance();
            if (_progress == 1)
            {
                // Registered on each press; when the sprite reaches the middle bone, the callback
                // allows the next Ok or Down press.
                spriteCtrl.TVSetMidBoneCallback(() => {
                    _canEnterButton = true;
                });
                if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready &&
                   spriteCtrl.isTargetScaleAlready)
                {
                    
                    // A disabled sprite collider means the sprite is busy, so the press is
                    // ignored.
                    if (spriteCtrl.Col.enabled == false)
                    {
                        return;
                    }
                    if (button == Babybus.Evo.RemoteControl.RemoteControlButton.Down || button == Babybus.Evo.RemoteControl.RemoteControlButton.Ok)
                    {
                        // Consumes the one-shot permission so repeated presses cannot start
                        // overlapping moves.
                        if (_canEnterButton)
                        {
                            _canEnterButton = false;
                            spriteCtrl.AutoMoveMid();
                        }
                    }
                }
            }
            else
            {
                // Stages 0 and 2 drive the sprite only once all three readiness flags are set.
                if (spriteCtrl.isFirstBridgeAlready && spriteCtrl.isSecondBridgeAlready &&
                   spriteCtrl.isTargetScaleAlready)
                {
                    if (spriteCtrl.Col.enabled == false)
                    {
                        return;
                    }
                    if (button == Babybus.Evo.RemoteControl.RemoteControlButton.Down || button == Babybus.Evo.RemoteControl.RemoteControlButton.Ok)
                    {
                        if (_canEnterButton)
                        {
                            _canEnterButton = false;
                            // Drag data is prepared before AutoMove, which receives the current
                            // stage number.
                            spriteCtrl.SetDragData();
                            spriteCtrl.AutoMove(_progress);
                        }
                    }
                }
                else
                {
                    // The road is closed, which happens only in stage 2 while water is still
                    // missing; Down then acts on the stop cocks.
                    if (button == Babybus.Evo.RemoteControl.RemoteControlButton.Down)
                    {

                        // Stages 0 and 1 have no stop cock action.
                        switch (_progress)
                        {
                            case 0:
                            case 1:
                                break;
                            case 2:
                                // Clicks only the first stop cock whose Box is enabled, so each
                                // Down press opens at most one.
                                for (int i = 0; i < stopCocks.Count; i++)
                                {
                                    if(stopCocks[i].Box.enabled != false)
                                    {
                                        stopCocks[i].OnPointerClick();
                                        break;
                                    } 
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Removes the handler that BindTvButton added.
        /// </summary>
        private void UnBindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }
    }
}
