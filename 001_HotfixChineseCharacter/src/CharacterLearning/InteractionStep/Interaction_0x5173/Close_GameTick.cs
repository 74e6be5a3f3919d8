/*
 * Runs a door-closing game. A coroutine keeps picking a closed door, plays a wolf hitting it and
 * opens it. The player closes each open door by tapping it or by pressing OK on a TV remote. Each
 * DoorController_032 gets two callbacks through Init: one fires when its opening finishes and
 * drives the wolf and sheep animations, the other fires on a close and does the scoring and
 * schedules the next wolf. Closes are counted against the three stages in _datas. Finishing the
 * last stage shuts every door, plays a closing voice and then calls the finish callback. InitData
 * must run before Init, and Init starts the game at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    public class Close_GameTick : BaseWidgetWithSObject
    {
        #region 支线点击按钮
        /// <summary>
        /// Parent nodes whose direct children become the sheep, wolf and door widgets in InitData;
        /// they are found by name in InitFinder.
        /// </summary>
        public Transform SheepController { get; private set; }
        public Transform WolfController { get; private set; }
        public Transform DoorController { get; private set; }
        #endregion

        public SheepController_032[] sheep;
        public WolfController_032[] wolfes;
        /// <summary>
        /// InitData sets doors[i].doorNum to i, so the door callbacks index wolfes with it, and
        /// each door needs a wolf at the same child index.
        /// </summary>
        public DoorController_032[] doors;
        [Serializable]
        public struct Data
        {
            public float intervalTime;
            public int num;
        }
        /// <summary>
        /// Stage table: intervalTime is the wait before each wolf attack, and num is how many
        /// closes end the stage.
        /// </summary>
        public Data[] _datas;
        /// <summary>
        /// The current stage, kept equal to _datas[_progressNum].
        /// </summary>
        Data _data;
        /// <summary>
        /// Handle of the newest wolf coroutine; each restart overwrites it so that RemoveCor stops
        /// the live one.
        /// </summary>
        ILRSCoroutine.CoroutineID _chooseWolfCor;
        /// <summary>
        /// Stage index, advanced when _countNum reaches the stage's num.
        /// </summary>
        private int _progressNum;
        /// <summary>
        /// Closes counted within the current stage.
        /// </summary>
        private int _countNum;
        /// <summary>
        /// Delay between the wolf's Cruel animation and its sound.
        /// </summary>
        public float effectWaitTime = 0.4f;

        System.Action _finishCallBack;
        bool _isTv;
        /// <summary>
        /// Cleared the first time a door opens, so the voice and finger guidance start only once.
        /// </summary>
        private bool _isNeedGuidance = true;
        string _audiokey = "z_0x5173.seg/audio/voice/vxzguan001.ogg";

        private AudioHintManagerWidget _audioHintManager;

        protected Close_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Stage 0 needs 3 closes 1.5 s apart, stage 1 needs five at 0.7 s and stage 2 needs
            // three at 1 s, so 11 closes in total end the game.
            _datas = new Data[3];
            _datas[0] = new Data() { intervalTime = 1.5f, num = 3 };
            _datas[1] = new Data() { intervalTime = 0.7f, num = 5 };
            _datas[2] = new Data() { intervalTime = 1, num = 3 };

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SheepController = BaseView.FindObject("羊群", transform).transform;
            WolfController = BaseView.FindObject("狼群", transform).transform;
            DoorController = BaseView.FindObject("门", transform).transform;
        }

        /// <summary>
        /// Creates one widget per child of each parent, in child order.
        /// </summary>
        public void InitData(Transform pageTransform)
        {
            sheep = new SheepController_032[SheepController.childCount];
            for (int i = 0; i < SheepController.childCount; i++)
            {
                sheep[i] = AddWidget<SheepController_032>(SheepController.transform.GetChild(i));
            }
            wolfes = new WolfController_032[WolfController.childCount];
            for (int i = 0; i < WolfController.childCount; i++)
            {
                wolfes[i] = AddWidget<WolfController_032>(WolfController.transform.GetChild(i));
            }
            doors = new DoorController_032[DoorController.childCount];
            for (int i = 0; i < DoorController.childCount; i++)
            {
                doors[i] = AddWidget<DoorController_032>(DoorController.transform.GetChild(i));
                // The door leaves and effects live under the page rather than under this widget,
                // so each door looks them up there.
                doors[i].FindOutside(pageTransform);
                doors[i].doorNum = i;
            }
        }

        public void FindOutside(Transform outParent)
        {
            
        }

        public void Init(System.Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            for (int i = 0; i < sheep.Length; i++)
            {
                sheep[i].Init();
            }
            for (int i = 0; i < wolfes.Length; i++)
            {
                wolfes[i].Init();
            }
            for (int i = 0; i < doors.Length; i++)
            {
                // The first callback fires when the door finishes opening; the second fires when a
                // tap or the remote closes it.
                doors[i].Init(DoorOpenCallBack, CheckGameFinish);
            }

            _data = _datas[0];
            _finishCallBack = finishCallBack;
            GameBegin();


        }
        /// <summary>
        /// Called by a door whose opening tween ended while it was still open: the wolf at that
        /// index turns cruel, its sound follows after effectWaitTime, and all sheep look scared.
        /// </summary>
        private void DoorOpenCallBack(int doorNum)
        {
            wolfes[doorNum].PlayAnimState("Cruel");
            ChineseCharacterUtility.Invoke(RefSObject, effectWaitTime, () =>
            {
                Audio.Sound.Play("z_0x5173.seg/audio/sound/sfxcgxzguan11201.ogg", false);
            });
            for (int i = 0; i < sheep.Length; i++)
            {
                sheep[i].PlayAnimState("Scare");
            }
        }

        private void CheckGameFinish(int num)
        {
            Audio.Sound.Play("z_0x5173.seg/audio/sound/sfxcgxzguan11203.ogg", false);
            StopGuidance();
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            wolfes[num].BackOriPos();
            // Sheep calm down only when no other door is still open; the clicked door already
            // reports Closed at this point.
            if (CheckAllDoorOpen() == -1)
            {
                for (int i = 0; i < sheep.Length; i++)
                {
                    sheep[i].PlayAnimState("Idle");
                }
            }

            // For example, in stage 0 the third close makes _countNum 3, which equals num, so
            // _progressNum becomes 1, the count resets, and later wolves wait 0.7 s.
            _countNum++;
            if (_countNum == _data.num)
            {
                _progressNum++;
                _countNum = 0;
                // After the last stage, stop the wolf loop, unbind the remote on TV, hide the
                // sheep and close every door. Then wait for the closing voice plus 0.5 s before
                // notifying and calling the finish callback.
                if (_progressNum == _datas.Length)
                {
                    //游戏结束
                    if (_isTv)
                    {
                        UnBindTvButton();
                    }
                    if (_chooseWolfCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_chooseWolfCor);
                    }
                    for (int i = 0; i < sheep.Length; i++)
                    {
                        sheep[i].Disppear();
                    }
                    // Indexes wolfes by door index, relying on both having the same count.
                    for (int i = 0; i < doors.Length; i++)
                    {
                        doors[i].Close();
                        wolfes[i].BackOriPos();
                    }
                    for (int i = 0; i < sheep.Length; i++)
                    {
                        sheep[i].PlayAnimState("Idle");
                    }

                    ChineseCharacterUtility.Invoke(RefSObject,
                                                    Audio.Voice.Play("z_0x5173.seg/audio/voice/vxzguan002.ogg", false).Length + 0.5f,
                                                    () =>{
                                                            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                                                            _finishCallBack?.Invoke();
                                                        });
                    return;
                }
                _data = _datas[_progressNum];
            }
            // Replaces any running wolf loop with one that skips the door just closed; this also
            // resumes the loop that FingerGuidance stopped.
            if (_chooseWolfCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_chooseWolfCor);
            }
            _chooseWolfCor = ChineseCharacterUtility.StartCor(RefSObject, WaitingChooseWolf(num));
            _audioHintManager.StartHint(null, 0);
        }
        /// <summary>
        /// Starts the first wolf with no door excluded.
        /// </summary>
        private void GameBegin()
        {
            _chooseWolfCor = ChineseCharacterUtility.StartCor(RefSObject, WaitingChooseWolf(-1));
        }

        /// <summary>
        /// Waits the current stage's interval, then picks a random index from 0 to 2 and steps
        /// cyclically past open doors and lastNum, one frame per step. For example, a roll of 2
        /// with door 2 open tries 0 next. After 0.4 s the wolf moves out and the door opens. The
        /// routine then starts itself anew with the chosen index as lastNum.
        /// </summary>
        IEnumerator WaitingChooseWolf(int lastNum)
        {
            yield return Coro.Wait(_datas[_progressNum].intervalTime);
            int randomNum = Random.Range(0, 3);
            while (doors[randomNum].IsOpen() || randomNum == lastNum)
            {
                randomNum = (randomNum + 1) % 3;
                yield return new WaitForEndOfFrame();
            }

            wolfes[randomNum].PlayAnimState("HitDoor");
            Audio.Sound.Play("z_0x5173.seg/audio/sound/sfxcgxzguan11202.ogg", false);
            yield return Coro.Wait(0.4f);
            wolfes[randomNum].MoveOut();
            doors[randomNum].Open();
            // Only the first opening starts guidance and, on TV, binds the remote, both 0.3 s
            // later.
            if (_isNeedGuidance)
            {
                _isNeedGuidance = false;
                ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () => { Guidance();if (_isTv) { BindTvButton(); } });
            }

            yield return Coro.Wait(0.3f);
            _chooseWolfCor = ChineseCharacterUtility.StartCor(RefSObject, WaitingChooseWolf(randomNum));


        }

        /// <summary>
        /// Returns the index of the first open door, or -1 if none is open.
        /// </summary>
        private int CheckAllDoorOpen()
        {
            int rt = -1;
            for (int i = 0; i < doors.Length; i++)
            {
                if (doors[i].IsOpen())
                {
                    rt = i;
                    break;
                }
            }
            return rt;
        }
        /// <summary>
        /// Returns the index of the first door not in the Closed state, or -1.
        /// </summary>
        private int CheckAllDoorHalfOpen()
        {
            int rt = -1;
            for (int i = 0; i < doors.Length; i++)
            {
                if (doors[i].IsHalfOpen())
                {
                    rt = i;
                    break;
                }
            }
            return rt;
        }

        /// <summary>
        /// Prefers a fully open door and falls back to one that is not closed.
        /// </summary>
        private int CheckGuidance()
        {
            int rt = CheckAllDoorOpen();
            if (rt == -1)
            {
                return CheckAllDoorHalfOpen();
            }
            else
            {
                return rt;
            }
        }

        /// <summary>
        /// Plays the guide voice, shows the finger, and registers FingerGuidance as the hint
        /// callback so the hint manager can repeat it.
        /// </summary>
        private void Guidance()
        {
            Audio.Voice.Play(_audiokey, false);
            FingerGuidance();
            _audioHintManager.StartHint(_audiokey, 0);
            _audioHintManager.SetHintCallback(FingerGuidance, false);
        }

        /// <summary>
        /// Stops the wolf loop so no new door opens while the finger points, then shows the click
        /// guide 1 unit above the door chosen by CheckGuidance.
        /// </summary>
        private void FingerGuidance()
        {
            if (_chooseWolfCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_chooseWolfCor);
            }
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", doors[CheckGuidance()].transform.position + new Vector3(0, 1, 0));
        }
        /// <summary>
        /// Hides the finger and stops the voice hint; runs on every close.
        /// </summary>
        private void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
        }

        private void BindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
        }

        /// <summary>
        /// Acts only while the default remote manifest is active; OK closes the first open door,
        /// just as a tap would.
        /// </summary>
        private void OnPressEnter(object o)
        {
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((Babybus.Evo.RemoteControl.RemoteControlButton)o == Babybus.Evo.RemoteControl.RemoteControlButton.OK)
            {
                for (int i = 0; i < doors.Length; i++)
                {
                    if (doors[i].IsOpen())
                    {
                        doors[i].OnPointerClick();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Also hides the remote cursor.
        /// </summary>
        private void UnBindTvButton()
        {
            Babybus.Evo.RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
            Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
        }
        /// <summary>
        /// Removes the remote handler on TV.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
    }
}
