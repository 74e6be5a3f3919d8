/*
 * Runs the launch-the-elf mini-game. It builds the elf pool, the ejector, and one bamboo-fly
 * widget for each child of the first BambooFlyParent child. Init hands every bamboo fly the
 * character and a removal callback; StartGame then registers screen events and starts a coroutine
 * that reveals the flies, moves the camera, brings in the ejector and spawns a guided first elf.
 * DownEvent fires the ready elf and queues the next one, while UpEvent reschedules the hints. Elf
 * hits and misses tune the ejector speed. When every fly has reported removal, the game stops and
 * the last fly carries its elf to LastElfPos before the finish callback. SpeakShowEnd and
 * StopLastSpeak rely on _lastElf having been set by that point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5929
{
    public class Interaction_0x5929_Widget : InteractionBaseWidget
    {
        public GameObject CameraPos { get; private set; }
        public GameObject CameraPoint { get; private set; }
        public GameObject GuideGesturePos { get; private set; }
        public GameObject LastElfPos { get; private set; }
        public GameObject Ejector { get; private set; }
        
        public GameObject SpeakElf { get; private set; }
        public GameObject ElfPool { get; private set; }
        public GameObject BambooFlyParent { get; private set; }
        
        /// <summary>
        /// Flies still in play; RemoveBambooAIAC moves each one into _rebambooFlyAIs.
        /// </summary>
        [Header("消失特效")] private List<BambooFlyAI_Widget> _bambooFlyAIs = new List<BambooFlyAI_Widget>();
        private List<BambooFlyAI_Widget> _rebambooFlyAIs = new List<BambooFlyAI_Widget>();        


        [Header("等级")]
        private int _level;

        [Header("精灵预制体池")]
        private ItemPoolWidget _elfPool;

        [Header("竹蜻蜓父物体位置")]
        private Transform[] _levelBamBoosTF;
        [Header("发射器")]
        private EjectorRotate_Widget _ejector;

        public new const string AB = "z_0x5929.seg/prefab/interaction_0x5929.prefab";
        private ElfItem_Widget _currentElf;
        private ElfItem_Widget _lastElf;
        private bool _isReadyShoot;
        private int _totalNum;
        private bool _isGuideOver;
        private bool _isGamePlaying;
        private int _failureTime;
        private int _sucessTime;
        public ElfItem_Widget speakElfW;
        private List<ITimeHandler> _voiceHandler = new List<ITimeHandler>();
        private ITimeHandler _gestureHandler;

        protected override void Initialize()
        {
            base.Initialize();
            _elfPool = AddWidget<ItemPoolWidget>(ElfPool.transform);
            // Only one level root is registered, so _level 0 is the only valid index.
            _levelBamBoosTF = new[]
            {
                BambooFlyParent.transform.GetChild(0),
            };
            _ejector = AddWidget<EjectorRotate_Widget>(Ejector.transform);
            _ejector.FindOutside(transform);
            _ejector.InitEjector();
            speakElfW = AddWidget<ElfItem_Widget>(SpeakElf.transform);
            for (int i = 0; i < _levelBamBoosTF.Length; i++)
            {
                for (int j = 0; j < _levelBamBoosTF[i].childCount; j++)
                {
                    _bambooFlyAIs.Add(AddWidget<BambooFlyAI_Widget>(_levelBamBoosTF[i].GetChild(j).GetChild(0)));
                }
            }
            for (int i = 0; i < _levelBamBoosTF.Length; i++)
            {
                // _totalNum equals the number of flies added above, and RemoveBambooAIAC compares
                // against it to detect the end of the game.
                _totalNum += _levelBamBoosTF[i].childCount;
            }
        }

        public void Init(string character, Action finish)
        {
            base.Init(finish);
            for (int i = 0; i < _bambooFlyAIs.Count; i++)
            {
                _bambooFlyAIs[i].InitBamboo(character,RemoveBambooAIAC);
            }
        }

        public void StartGame()
        {
            //注册回退事件
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event_tv_enter");
            ChineseCharacterUtility.StartCor(RefSObject, ShowBubbleItem());//出现气泡
        }

        /// <summary>
        /// Reveals the flies 0.1 s apart by list position, so it assumes no fly has been removed
        /// yet. Five flies take 0.5 s, followed by a 0.3 s camera move.
        /// </summary>
        private IEnumerator ShowBubbleItem()
        {
            for (int i = 0; i < _levelBamBoosTF[_level].childCount; i++)
            {
                _bambooFlyAIs[i].ShowBambooFly();
                yield return Coro.Wait(0.1f);
            }
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPos.transform, 0.3f);
            yield return Coro.Wait(0.3f);
            // Input stays ignored until this callback sets _isGamePlaying. The first elf is a
            // guide elf, and hints start with no delay.
            _ejector.EnterScreen(0.3f, () =>
            {
                //发射器进入战场，生成精灵
                GenerateOneElf(true);
                _isReadyShoot = true;
                InvokeGuideTip(0);
                _isGamePlaying = true;
            });
        }
        /// <summary>
        /// Finds the fly whose transform matches bambooTf by linear search; if there is no match,
        /// nothing happens.
        /// </summary>
        public void BambooFly(ElfItem_Widget elfItem, Transform bambooTf)
        {
            BambooFlyAI_Widget bambooFly = null;
            for (int i = 0; i < _bambooFlyAIs.Count; i++)
            {
                if (_bambooFlyAIs[i].transform == bambooTf)
                {
                    bambooFly = _bambooFlyAIs[i];
                    break;
                }
            }

            if (bambooFly != null)
            {
                bambooFly.GetElfBambooFly(elfItem);
            }
        }
        public void RemoveBambooAIAC(BambooFlyAI_Widget flyAI)
        {
            _rebambooFlyAIs.Add(flyAI);
            _bambooFlyAIs.Remove(flyAI);
            // Game end: play stops, hints are cancelled, and _lastElf is set, which blocks any
            // further shots in DownEvent. After 0.3 s the last fly moves to LastElfPos over 0.8 s,
            // and then the finish callback runs.
            if (_rebambooFlyAIs.Count == _totalNum)
            {
                _isGamePlaying = false;
                CancelGuide();
                _lastElf = flyAI.getelfItem;
                flyAI.isLastOne = true;
                _ejector.ExitScreen(0.5f, () =>
                {
                });

                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    //最后一个大精灵飞回到岸边
                    flyAI.transformW.DoChangeToTarget(LastElfPos.transform, 0.8f, () =>
                    {
                        _finishCallBack?.Invoke();
                    });
                }, 0.3f);
            }
        }

        public void SpeakShowEnd()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _lastElf.transform.SetParent(LastElfPos.transform);
            _lastElf.SetAnim("Speak");
        }

        public void StopLastSpeak(float time = 0.2f)
        {
            _lastElf.SetAnim("Idle");
        }

        /// <summary>
        /// _currentElf is assigned only after the new elf's materials load and its scale-in
        /// completes, so DownEvent ignores presses until then.
        /// </summary>
        private void GenerateOneElf(bool isGuide = false)
        {
            var elf = _elfPool.GetItemByType<ElfItem_Widget>();
            var parent = _ejector.ShootElfTF;
            elf.LoadMatAndInitElf(parent, isGuide,
                () =>
                {
                    FailChangeRotateSpeed();
                },
                () =>
                {
                    SucessChangeRotateSpeed();
                }, () =>
                {
                    _currentElf = elf;
                });
        }

        public void DownEvent()
        {
            if(!_isGamePlaying)
                return;
            
            // Shots are refused while no elf is ready or once the last elf is set.
            if (!_isReadyShoot || _currentElf == null || _lastElf!=null)
                return;
            if (_currentElf.isReadyMove && !_currentElf.isShootMove)
            {
                _isReadyShoot = false;
                if (!_isGuideOver)
                {
                    _isGuideOver = true;
                }
                CancelGuide();
                // The game can end during the shoot animation, so the callback checks _lastElf
                // again. SetMove reparents the flying elf to this widget so it leaves the ejector,
                // and rotation starts on the first shot only.
                _ejector.ShootElfAnim(() =>
                {
                    if (_lastElf != null)
                        return;
                    _isReadyShoot = true;
                    _currentElf.SetMove(transform);
                    _currentElf = null;
                    GenerateOneElf();
                    if(!_ejector.isStartRotate)
                        _ejector.StartRotate(_level);
                });
            }
        }

        /// <summary>
        /// Before the first shot the hints come back immediately; after it they wait 7 s.
        /// </summary>
        public void UpEvent()
        {
            if(!_isGamePlaying)
                return;
            if (_isGuideOver)
            {
                InvokeGuideTip(7);
            }
            else
            {
                InvokeGuideTip(0);
            }
        }

        /// <summary>
        /// Two misses in a row slow or change the ejector only while it is at normal speed, and any
        /// hit resets the count. For example, miss, miss switches it, but miss, hit, miss does not.
        /// </summary>
        public void FailChangeRotateSpeed()
        {
            _sucessTime = 0;
            _failureTime++;
            if (_failureTime >= 2)
            {
                if (_ejector.isNorSpeed)
                {
                    _ejector.SetChangeLevel(false);
                }
            }
        }

        /// <summary>
        /// Mirrors FailChangeRotateSpeed: two hits in a row restore normal speed.
        /// </summary>
        public void SucessChangeRotateSpeed()
        {
            _failureTime = 0;
            _sucessTime++;
            if (_sucessTime >= 2)
            {
                if (!_ejector.isNorSpeed)
                {
                    _ejector.SetChangeLevel(true);
                }
            }
        }
        /// <summary>
        /// 隐藏提示引导
        /// </summary>
        public void CancelGuide()
        {
            ChineseCharacterUtility.CancelInvoke(_gestureHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_voiceHandler);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Cancels any pending hints, then shows the gesture after `time` seconds and repeats the
        /// voice tip every interalTime seconds starting at that same delay.
        /// </summary>
        void InvokeGuideTip(float time = 7, float interalTime = 7)
        {
            CancelGuide();
            _gestureHandler = ChineseCharacterUtility.Invoke(RefSObject, GestureGuide, time);
            _voiceHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlaySoundTip, time, interalTime);
        }
        void GestureGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuideGesturePos.transform.position);
        }
        void PlaySoundTip()
        {
            Audio.Voice.Play("z_0x5929.seg/audio/voice/vxztian003.ogg");
        }
        protected Interaction_0x5929_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPos = BaseView.FindObject("天_小游戏/CameraPos" ,transform);
            CameraPoint = BaseView.FindObject("CameraPoint" ,transform);
            GuideGesturePos = BaseView.FindObject("天_小游戏/GuideGesturePos" ,transform);
            LastElfPos = BaseView.FindObject("天_小游戏/LastElfPos" ,transform);
            Ejector = BaseView.FindObject("天_小游戏/发射/发射器" ,transform);
            SpeakElf = BaseView.FindObject("天_小游戏/大精灵讲话" ,transform);
            ElfPool = BaseView.FindObject("天_小游戏/大精灵池" ,transform);
            BambooFlyParent = BaseView.FindObject("天_小游戏/BambooFlyParent" ,transform);
        }
    }
}
