/*
 * Runs a timed mini-game in which the prince shoots at monsters spawned by a looping DOTween
 * sequence. Initialize must run before Init. Init reads the first GameData stage and starts the
 * intro once the prince controller reports that it is ready. Each monster reports back through
 * callbacks: a hit goes to CheckGameTick, which sends an effect to the next princess and advances
 * stages by cumulative hit count, and a monster reaching the princesses goes to PrincessHit.
 * _tempMonsters holds the live monsters and is shared by pausing, finger guidance, remote input
 * and the stage checks. After targetProgressNum stages, FinishPart plays the closing sequence, and
 * GameFinish kills the spawners and invokes the finish callback.
 */
using ILRuntime.Redstone;
using UnityEngine;
using System.Collections;
using System;
using Babybus.Evo.RemoteControl;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public class She_GameTick : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set to 她 by Init and passed to the prince and to every monster. The prince's ready
        /// callback handles only 她 and 说.
        /// </summary>
        public ClassState state;

        /// <summary>
        /// One slot per monster prefab, each starting at -1. Each monster reports a number, which
        /// is stored here and handed to the next monster of the same prefab.
        /// </summary>
        [Header("存储上次随机数据")] public int[] randomTempData;
        public PrinceController_036 princeCtrl;
        public PrincessController_036[] princesses;
        public GameObject[] monsters;
        /// <summary>
        /// One entry per stage, indexed by _progressNum, so it needs at least targetProgressNum
        /// entries.
        /// </summary>
        public GameData[] datas;
        /// <summary>
        /// The intro lets the first monster run for 1 s, then pauses, and shows the finger after
        /// the rest of this time; with 3 that is 2 s more.
        /// </summary>
        public float waitFirstMonsterMoveTime = 3f;
        public float waitHappyAnimTime = 1.1f;
        private GameData _data;
        private Tween _instanceT;
        protected List<MonsterController_036> _tempMonsters;
        /// <summary>
        /// Passed to each new monster. It becomes true when the same outlook number is reported
        /// three times in a row.
        /// </summary>
        private bool _isNeedChange;
        private bool _isPause;
        private bool _isFinish;
        /// <summary>
        /// Never reset between stages, so the targetNum values are cumulative. It also indexes the
        /// princesses.
        /// </summary>
        private int _hitNum;
        public int targetProgressNum = 2;
        private int _progressNum;
        private int _missNum;
        /// <summary>
        /// Starts at 0, so a first roll of 0 is also shifted, to 1.
        /// </summary>
        private int _lastRandomNum;
        private int _instanceRepeatNum;
        private int _instanceOutLookNum;
        private List<Tween> _tweenList;
        private Action _finishCallBack;
        private bool _isNeedLoopAudio = true;
        private AudioHintManagerWidget _audioHintManagerWidget;
        private EffectHolder _effect;
        private bool _isTv;

        public EffectHolder HitSceneEffect { get; private set; }
        public Transform MonstersTrans { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Camera UICam { get; private set; }

        [System.Serializable]
        public struct GameData
        {
            /// <summary>
            /// Seconds between spawns in the looping sequence.
            /// </summary>
            public float intervalTime;
            /// <summary>
            /// Passed to each monster as its move time.
            /// </summary>
            public float moveTime;
            /// <summary>
            /// The cumulative hit count at which this stage ends, compared against _hitNum.
            /// </summary>
            public int targetNum;
        }

        protected She_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HitSceneEffect = BaseView.FindObject("怪物池子/毒气屏障特效", transform).GetComponent<EffectHolder>();
            MonstersTrans = BaseView.FindObject("怪物池子", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            UICam = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // -1 means no number has been reported yet for that prefab.
            randomTempData = new int[3] { -1, -1, -1 };
            _tweenList = new List<Tween>();
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }

        public void Init(Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            state = ClassState.她;
            _finishCallBack = finishCallBack;
            // _progressNum is 0 on the first call, so this loads the first stage.
            _data = datas[_progressNum];
            _tempMonsters = new List<MonsterController_036>();
            // The first callback receives each shot's hit or miss result. The second runs once the
            // prince is ready and starts the intro for the current state.
            princeCtrl.Init(state, (bool isHit) =>
            {
                ClickCallBack(isHit);
            },
            () =>
              {
                  switch (state)
                  {
                      case ClassState.她:
                          PrincessBeginTalk();
                          // Waits for the length of the intro voice clip before spawning.
                          ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x5979.seg/audio/voice/vxzta001.ogg").Length, () =>
                          {
                              PrincessEndTalk();
                              princeCtrl.InstanceNewSphere();
                              InstanceMonster();
                              ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                              {
                                  PauseGame();
                                  // One second has already passed, so only the rest of
                                  // waitFirstMonsterMoveTime is waited here.
                                  ChineseCharacterUtility.Invoke(RefSObject, waitFirstMonsterMoveTime - 1f, () =>
                                  {
                                      ShowFinger();
                                      princeCtrl.canClick = true;
                                      // Plays the prompt voice once and starts the repeating hint
                                      // without a finger callback.
                                      Guidance(true, "z_0x5979.seg/audio/voice/vxzta002.ogg", false);
                                  });
                              });
                          });
                          break;
                      case ClassState.说:
                          InstanceMonster();
                          ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                          {
                              PrincessBeginTalk();
                              PauseGame();
                              ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
                              {
                                  ShowFinger();
                                  PrincessEndTalk();
                                  princeCtrl.InstanceNewSphere();
                                  princeCtrl.canClick = true;
                              });
                          });
                          break;
                  }
              });
            if (_isTv)
                BindTvButton();
        }

        public virtual void PrincessBeginTalk()
        {
            princeCtrl.PlayAnimState("Talk");
        }

        public virtual void PrincessEndTalk()
        {
            princeCtrl.PlayAnimState("Idle");
            if (null != princeCtrl.Pivot)
                princeCtrl.SetPivotLerp();
        }

        private void ClickCallBack(bool isHit)
        {
            if (!isHit)
            {
                _missNum++;
                // Only the third miss since the last hit shows the finger. If no monster is alive
                // at that point, the count restarts instead.
                if (_missNum == 3)
                {
                    if (_tempMonsters.Count == 0)
                    {
                        _missNum = 0;
                        return;
                    }
                    ShowFinger();
                }
            }
            else
            {
                // A hit stops guidance and starts the hint again through the non-once branch,
                // which does not call Voice.Play itself.
                StopGuidance();
                Guidance(false, "z_0x5979.seg/audio/voice/vxzta002.ogg", false);
            }
        }

        private void InstanceMonster()
        {
            var instanceNum = 0;
            // An endless loop of spawn, then wait intervalTime. It is linked to this object, so it
            // dies with it.
            _instanceT = DOTween.Sequence().SetLink(gameObject)
                .AppendCallback(() =>
                {
                    var randomNum = UnityEngine.Random.Range(0, monsters.Length);
                    // A repeat roll steps to the next of three prefabs instead; for example, a
                    // last pick of 2 and a new roll of 2 gives 0.
                    randomNum = _lastRandomNum == randomNum ? (_lastRandomNum + 1) % 3 : randomNum;
                    _lastRandomNum = randomNum;

                    var temp = UnityEngine.Object.Instantiate(monsters[randomNum].gameObject, MonstersTrans);
                    var monster = AddWidget<MonsterController_036>(temp.transform);
                    monster.FindOutside(transform.parent);
                    monster.isFirst = false;

                    monster.Init(state, _progressNum, _data.moveTime, randomTempData[randomNum], _instanceOutLookNum, _isNeedChange,
                        (num) =>
                        {
                            // Tracks repeats. Reports of 5, 5, 5 give repeat counts 0, 1 and 2,
                            // and the third report sets _isNeedChange. A different number resets
                            // the count and clears the flag.
                            if (num == _instanceOutLookNum)
                            {
                                _instanceRepeatNum++;
                                if (_instanceRepeatNum > 1)
                                {
                                    _isNeedChange = true;
                                }
                            }
                            else
                            {
                                _isNeedChange = false;
                                _instanceOutLookNum = num;
                                _instanceRepeatNum = 0;
                            }
                        },
                        (monster) =>
                        {
                            // Called when this monster is shot.
                            CheckGameTick(monster);
                        },
                        () =>
                        {
                            // Called when this monster reaches the princesses.
                            PrincessHit();
                        },
                        (num) =>
                        {
                            randomTempData[randomNum] = num;
                        }, (monster) =>
                        {
                            // Removes the reporting monster from the live list.
                            _tempMonsters.Remove(monster);
                            if (_tempMonsters.Count == 0)
                                _isNeedLoopAudio = true;
                        }
                    );
                    _tempMonsters.Add(monster);
                    if (_isNeedLoopAudio)
                    {
                        _isNeedLoopAudio = false;
                    }
                    instanceNum++;
                })
                .AppendInterval(_data.intervalTime)
                .SetLoops(-1);
            // A sequence created while the game is paused, such as one started from
            // WaitNextMonster, is paused at once.
            if (_isPause)
                PauseGame();
            // Recorded so that GameFinish can kill every spawner created, including those of
            // earlier stages.
            _tweenList.Add(_instanceT);
        }


        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        private void OnEnterButtonPress(object o)
        {
            var btn = (RemoteControlButton)o;
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if (btn == RemoteControlButton.ENTER && !_isFinish)
            {
                // Aims at the oldest live monster and blocks further clicks until the prince
                // re-enables them.
                if (princeCtrl.canClick && _tempMonsters != null && _tempMonsters.Count > 0)
                {
                    princeCtrl.canClick = false;
                    princeCtrl.Shot(_tempMonsters[0].transform.position, true);
                }
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
                UnBindTvButton();
        }

        private async void PrincessHit()
        {
            ShowFinger();
            princeCtrl.canClick = false;
            princeCtrl.PlayAnimState("Hit");
            if (null != HitSceneEffect)
            {
                HitSceneEffect.Hide();
                HitSceneEffect.Show();
            }
            // The delay ends early when Token is cancelled. SuppressCancellationThrow returns
            // instead of throwing, and the IsDisposed check then skips the rest.
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.85f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            if (null != princeCtrl.HitEffect)
            {
                princeCtrl.HitEffect.Hide();
                princeCtrl.HitEffect.Show();
            }
            // Clicking is re-enabled 0.8 s after the hit effect shows.
            var time = 0.8f;
            Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13608.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, time, () =>
            {
                princeCtrl.canClick = true;
                princeCtrl.HitEffect.Hide();
            });
        }

        private void PauseGame()
        {
            for (var i = 0; i < _tempMonsters.Count; i++)
            {
                _tempMonsters[i].PauseMove();
            }
            _isPause = true;
            _instanceT?.Pause();
        }

        private void ContinueGame()
        {
            for (var i = 0; i < _tempMonsters.Count; i++)
            {
                _tempMonsters[i].ContinueMove();
            }
            _isPause = false;
            // PlayForward resumes the paused spawn sequence.
            _instanceT?.PlayForward();
        }
        private void ShowFinger()
        {
            // No guidance is shown once the game has finished.
            if (_isFinish)
                return;

            PauseGame();
            var pos = Vector3.zero;
            bool isFind = false;
            // Points 0.5 units above the first monster in runingHead. When none is found the game
            // resumes, so ShowFinger leaves the game paused only while a guide is shown.
            for (var i = 0; i < _tempMonsters.Count; i++)
            {
                if (_tempMonsters[i].State == MonsterController_036.StateType.runingHead)
                {
                    isFind = true;
                    pos = _tempMonsters[i].transform.position + new Vector3(0, 0.5f, 0);
                    break;
                }
            }
            if (isFind)
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos);
            else
                ContinueGame();
        }
        private void CheckGameTick(MonsterController_036 monster)
        {
            StopGuidance();
            // A hit clears the miss count that ClickCallBack uses.
            _missNum = 0;
            _hitNum++;
            MonsterHitAction(monster);
            ContinueGame();
            princeCtrl.InstanceNewSphere();
            // For example, stage targets of 2 and 4 end stage 0 on the second hit and stage 1 on
            // the fourth.
            if (_hitNum == _data.targetNum)
            {
                _progressNum++;
                // Reaching targetProgressNum ends the game: remote input is dropped, the prince
                // and monsters stop, and the closing sequence starts.
                if (_progressNum == targetProgressNum)
                {
                    _isFinish = true;
                    if (_isTv)
                        UnBindTvButton();
                    princeCtrl.SetFinish();
                    PauseGame();
                    StopGuidance();
                    FinishPart();
                    return;
                }

                _data = datas[_progressNum];
                // Stops the old spawner; CheckLastMonster then starts a new one with the next
                // stage's data.
                _instanceT?.Kill();
                CheckLastMonster();
            }
        }

        public virtual void FinishPart()
        {
            // The closing timeline runs as follows. Monsters finish; 1 s later their effects
            // switch on; 0.2 s later the princesses and the prince play happy animations. After
            // the voice length plus waitHappyAnimTime, the finish effect and GameFinish run, and
            // 0.8 s after that the animators are disabled.
            for (var i = 0; i < _tempMonsters.Count; i++)
            {
                _tempMonsters[i].Finish();
            }
            ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
            {
                for (var i = 0; i < _tempMonsters.Count; i++)
                {
                    _tempMonsters[i].SetEffectEnable();
                }
                ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () =>
                {
                    for (var i = 0; i < princesses.Length; i++)
                    {
                        princesses[i].Happy();
                    }
                    princeCtrl.PlayAnimState("Happy");
                    ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x5979.seg/audio/voice/vxzta003.ogg").Length + waitHappyAnimTime, () =>
                    {
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        GameFinish();
                        ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
                        {
                            princeCtrl.Anim.enabled = false;
                            princeCtrl.SetDis();
                            for (var i = 0; i < princesses.Length; i++)
                            {
                                princesses[i].Anim.enabled = false;
                            }
                        });
                    });
                });
            });
        }

        public virtual void MonsterHitAction(MonsterController_036 monster)
        {
            // The first hit uses princess 0, the second uses princess 1, and so on.
            var princessIndex = _hitNum - 1;
            monster.MoveEffectToPrincess(princesses[princessIndex].transform.position, () =>
            {
                princesses[princessIndex].ChangeModel();
            });
            // Removed at once, even while its effect is still flying to the princess.
            _tempMonsters.Remove(monster);
        }

        private void CheckLastMonster()
        {
            ChineseCharacterUtility.StartCor(RefSObject, WaitNextMonster());
        }

        /// <summary>
        /// Polls every frame until the newest monster's x is 2 or less, or no monsters remain, then
        /// starts the next stage's spawner. x starts at 4, so the loop always runs at least once.
        /// </summary>
        private IEnumerator WaitNextMonster()
        {
            var x = 4f;
            var _isAtLeastOne = true;
            while (x > 2f & _isAtLeastOne)
            {
                if (_tempMonsters.Count == 0)
                {
                    _isAtLeastOne = false;
                }
                else
                {
                    x = _tempMonsters[_tempMonsters.Count - 1].transform.position.x;
                }
                yield return new WaitForEndOfFrame();
            }
            InstanceMonster();
        }

        public void GameFinish()
        {
            // Kills every recorded spawner sequence, then invokes the finish callback.
            for (var i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }
            _finishCallBack?.Invoke();
        }

        /// <summary>
        /// With isHintOnce, the voice plays at once and the finger callback is set before the hint
        /// starts. Otherwise the hint starts first and the callback is set afterwards.
        /// </summary>
        public void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                else
                {
                    Audio.Voice.Play(guidanceVoice);
                }
                if (isNeedFinger)
                    _audioHintManagerWidget.SetHintCallback(() => { ShowFinger(); });

                _audioHintManagerWidget.StartHint(guidanceVoice);
                return;
            }

            _audioHintManagerWidget.StartHint(guidanceVoice);
            if (isNeedFinger)
                _audioHintManagerWidget.SetHintCallback(() => { ShowFinger(); });
        }

        public virtual void StopGuidance()
        {
            // Hides the guide finger and stops the hint.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManagerWidget.StopHint();
        }
    }
}
