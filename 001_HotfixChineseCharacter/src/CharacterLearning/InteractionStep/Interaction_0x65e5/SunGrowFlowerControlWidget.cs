/*
 * Runs the sun-to-flower interaction, in which the player drags small suns onto a set of flowers
 * until they all bloom. Init wires up the big sun, the flowers and the sun generator, and it must
 * run before StartInteraction. StartInteraction moves the sun into place, spawns a guide sun and
 * shows a click guide. The generator then calls OnDownSun when a sun is pressed and OnUpSun when
 * it is released. Each release picks a flower that is not yet full, levels it up and flies the sun
 * to it. Once every flower is logically full, generation stops and the interaction finishes,
 * either when every flower reports its bloom or after a 4 s timeout. On TV the remote's OK button
 * stands in for touch, and no audio hint is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e5
{
    public class SunGrowFlowerControlWidget : BaseWidgetWithSObject
    {
        public Transform SuntPoint { get; private set; }

        public List<SunFlowerControlWidget> flowers = new List<SunFlowerControlWidget>();
        public LittleSunGeneratorWidget sunGenerator;

        public bool isNeedGuide = true;
        private bool _isStartGenerate = false;

        /// <summary>
        /// The big sun that GetStart moves to SuntPoint.
        /// </summary>
        private SunControlWidget _sun;
        /// <summary>
        /// Counts the bloom callbacks received from the flowers. Each flower invokes its callback
        /// at most once.
        /// </summary>
        private int _finishGrowFlowerCount;
        private Action _finishCallback;

        private bool _isShowingGuide;
        private LittleSunItemWidget _guideItem;
        
        private AudioHintManagerWidget _audioHint;

        private bool _isFinished;

        /// <summary>
        /// Decided once in Init. When true, _audioHint is never created, so every use of _audioHint
        /// is guarded by !_isTv.
        /// </summary>
        private bool _isTv;

        public void Init(SunControlWidget sun, List<SunFlowerControlWidget> fs, LittleSunGeneratorWidget sgw,
            BirdGeneratorWidget bgw, Action finishCallback,string character)
        {
            _sun = sun;
            sunGenerator = sgw;
            _isTv = ChineseCharacterUtility.IsTV();
            if (!_isTv)
            {
                _audioHint = AddWidget<AudioHintManagerWidget>(transform);
            }
            sunGenerator.InitGenerator(bgw, OnDownSun, OnUpSun,character);
            flowers = fs;
            for (int i = 0; i < flowers.Count; i++)
            {
                // Every flower reports its finished bloom here, and OnFlowerGrownUP counts these
                // reports toward completion.
                flowers[i].SetGrownUpCallback(OnFlowerGrownUP);
            }
            _finishCallback = finishCallback;
        }

        public void StartInteraction()
        {
            RefSObject.StartCor(GetStart());
        }

        /// <summary>
        /// The 0.5 s wait matches the sun's move time. The guide sun is generated even when
        /// isNeedGuide is false, and on TV it is the sun that the OK button releases.
        /// </summary>
        IEnumerator GetStart()
        {
            _sun.MoveToPos(SuntPoint.position,0.5f);
            yield return Coro.Wait(0.5f);
            _guideItem = sunGenerator.GenerateOne();
            yield return Coro.Wait(0.8f);
            if (isNeedGuide)
            {
                sunGenerator.StopSunMove();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide",_guideItem.SunTrans.position);
                if (!_isTv)
                {
                    // The hint length is taken from the length of the voice line that has just
                    // been played.
                    _audioHint.StartHint("z_0x65e5.seg/audio/voice/vxzri003.ogg",Audio.Voice.Play("z_0x65e5.seg/audio/voice/vxzri003.ogg",false).Length);
                }
            }

            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress",OnPress);
            }
        }
        
        /// <summary>
        /// On TV, OK auto-releases the current _guideItem. OnUpSun sets _guideItem back to null
        /// after the first release.
        /// </summary>
        private void OnPress(object buttonObj)
        {
            if ((RemoteControlButton)buttonObj == RemoteControlButton.OK)
            {
                sunGenerator.AutoDownSun(_guideItem);
                    
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the handler only when Init chose TV mode, mirroring the Add call in
            // GetStart.
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress",OnPress);
            }
        }

        void OnDownSun(LittleSunItemWidget sun)
        {
            // The property pattern also checks for null, so this does nothing when no guide sun
            // exists.
            if (_guideItem is { isTouchable: true })
            {
                _guideItem.isShot = true;
            }

            // The first press hides the initial guide and turns guiding off. Later presses hide
            // any repeated guide that ShowGuide put up.
            if (isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                if (!_isTv)
                {
                    _audioHint.StopHint(false);
                }
            }
            else
            {
                HideGuide();
                if (!_isTv)
                {
                    _audioHint.StopHint(false);
                }
            }
        }

        void OnUpSun(LittleSunItemWidget sun)
        {
            sunGenerator.RemoveSunItem(sun);
            // TV mode takes the first unfinished flower in list order, and touch mode takes the
            // nearest one. Both return null once every flower is full; by then
            // CheckFlowerGrowState has stopped generation and hidden the suns.
            SunFlowerControlWidget flower = _isTv ? FindFlower() :FindNearestFlower(sun.SunTrans.position);
            // Levelling up before the flight starts matters. With grounUpCount 2, a third quick
            // release aimed at the same flower skips it and goes to the next nearest flower.
            flower.UpLevel();
            RefSObject.StartCor(SunGrowFlower(sun, flower));
            
            CheckFlowerGrowState();

            // Only the first release starts generation and installs ShowGuide as the hint
            // callback. From then on, each release just restarts the hint.
            if (!_isStartGenerate)
            {
                sunGenerator.StartGenerate();
                if (!_isTv)
                {
                    _audioHint.SetHintCallback(ShowGuide, false);
                    _audioHint.StartHint("z_0x65e5.seg/audio/voice/vxzri003.ogg", 0f);
                }
                
                _guideItem = null;
                _isStartGenerate = true;
            }
            else
            {
                if (!_isTv)
                {
                    _audioHint.StartHint("z_0x65e5.seg/audio/voice/vxzri003.ogg", 0f);
                }
            }
        }

        /// <summary>
        /// Shows a guide only if none is showing and the generator could stop a sun. The voice line
        /// plays either way.
        /// </summary>
        void ShowGuide()
        {
            if (!_isShowingGuide)
            {
                _guideItem = sunGenerator.StopOneSunMove();
                if (_guideItem != null)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide",_guideItem.SunTrans.position);
                    _isShowingGuide = true;
                }
            }
            Audio.Voice.Play("z_0x65e5.seg/audio/voice/vxzri003.ogg",false);
        }

        void HideGuide()
        {
            _isShowingGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        SunFlowerControlWidget FindNearestFlower(Vector3 pos)
        {
            SunFlowerControlWidget result = null;
            float minDis = float.PositiveInfinity;
            for (int i = 0; i < flowers.Count; i++)
            {
                if (!flowers[i].isGrownUp)
                {
                    float dis = Vector3.Distance(pos, flowers[i].SunTouchPoint.position);
                    // The strict comparison means that on equal distances the flower with the
                    // lower index wins.
                    if (dis < minDis)
                    {
                        result = flowers[i];
                        minDis = dis;
                    }
                }
            }

            return result;
        }

        SunFlowerControlWidget FindFlower()
        {
            for (int i = 0; i < flowers.Count; i++)
            {
                if (!flowers[i].isGrownUp)
                {
                    return flowers[i];
                }
            }
            return null;
        }

        IEnumerator SunGrowFlower(LittleSunItemWidget sun, SunFlowerControlWidget flower)
        {
            //音效
            Audio.Sound.Play("z_0x65e5.seg/audio/sound/sfxcgxzri00701.ogg", false);
            // Waits for the duration that MoveToTarget returns before fading the sun and playing
            // the grow.
            yield return Coro.Wait(sun.MoveToTarget(flower.SunTouchPoint));
            sun.FadeOff();
            flower.PlayGrow();
            Audio.Sound.Play("z_0x65e5.seg/audio/sound/sfxcgxzri00702.ogg", false);
        }

        /// <summary>
        /// Checks logical levels, not animations, so it can fire while the last sun is still
        /// flying. WaitToStop's 4 s grace period covers that flight and the bloom.
        /// </summary>
        void CheckFlowerGrowState()
        {
            for (int i = 0; i < flowers.Count; i++)
            {
                if (!flowers[i].isGrownUp)
                {
                    return;
                }   
            }
            
            sunGenerator.StopGenerate();
            sunGenerator.HideAllSuns();
            RefSObject.StartCor(WaitToStop());
        }

        IEnumerator WaitToStop()
        {
            // If the blooms have not all reported within 4 s, the flowers are forced to their end
            // state and the interaction is finished anyway.
            yield return Coro.Wait(4);
            if (!_isFinished)
            {
                for (int i = 0; i < flowers.Count; i++)
                {
                    flowers[i].ForceToGrownUp();
                }
                Log.Error("日互动强制结束");
                Finish();
            }
        
        }

        private void OnFlowerGrownUP()
        {
            _finishGrowFlowerCount++;
            // Uses >= against the list size. The _isFinished check stops a late bloom from
            // finishing a second time after the timeout path has already run.
            if (_finishGrowFlowerCount >= flowers.Count && !_isFinished)
            {
                if (!_isTv)
                {
                    _audioHint.StopHint(false);
                }
                Finish();
            }
        }

        /// <summary>
        /// _isFinished blocks both the timeout path and the callback path once finished.
        /// </summary>
        void Finish()
        {
            _isFinished = true;
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Freezes only the animators by setting speed 0. Colour and scale tweens keep running.
        /// </summary>
        public void StopFlowers()
        {
            for (int i = 0; i < flowers.Count; i++)
            {
                flowers[i].Anim.speed = 0;
            }
        }
        
        protected SunGrowFlowerControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Looks up the child named "p". GetStart moves the big sun to its position.
            SuntPoint = BaseView.FindObject("p",transform).transform;
        }
    }
}
