/*
 * Runs the door-closing game: four washroom doors open one at a time on a repeating DOTween tick,
 * and each door the wind closes is counted in AddDoorAccount. Three parts in windPartDataList set
 * the tick interval, the closes needed and the opening time. UpdateDataIns copies the current part
 * and the shared PlayState into every door. BeginRookieGuidance opens door 2 as a scripted first
 * step and shows a finger guide until a door is closed, after which the tick drives play. After
 * the last part, the tick is killed, the remote is unbound and each washroom plays its ending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Video;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Space = UnityEngine.Space;
using Slider = UnityEngine.UI.Slider;

using Animator = UnityEngine.Animator;
using Hotfix.ChineseCharacter;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class Interaction_0x98ce_Widget : InteractionBaseWidget
    {
        public Transform WindPoint { get; private set; }

        public Transform[] WashRooms { get; private set; }

        public Transform CameraPoint { get; private set; }

        public WindPointCtrl_Widget windPointController;
        public WashRoomCtrl_Widget[] washRoomControllers;

        public List<WindPartData> windPartDataList;//多个部份的数据
        public WindPartData windPartDataIns; //当前部份数据

        private Action _finishCallBack;

        private int _closeDoorAccount = 0;//记录关门关数
        private int _progressNum = 0;//进度完成
        private Sequence _tickSeq;
        private string _clipName;

        private List<int> _randomList;

        private bool _isGuidance = false;
        private PlayState _windPartState;//关门状态

        private AudioHintManagerWidget _audioHintManagerWidget;

        private string _character;

        private bool _isTv;

        public const string AB = null;
        protected Interaction_0x98ce_Widget(Transform transform) : base(transform)
        {
            // Five closes finish the game, 2 + 2 + 1 across the parts; the second part opens doors
            // faster, every 1.5 s with 3.5 s openings.
            windPartDataList = new List<WindPartData>()
            { new WindPartData() { IntervalTime = 2.5f, TargetAccount = 2, OpenDoorSpeed = 4f },
              new WindPartData() { IntervalTime = 1.5f, TargetAccount = 2, OpenDoorSpeed = 3.5f },
              new WindPartData() { IntervalTime = 2.5f, TargetAccount = 1, OpenDoorSpeed = 4f },
            };
            // This hint clip is restarted on each close and after each guidance wait.
            this._clipName = $"z_0x98ce.seg/audio/voice/vxzfeng002.ogg";
        }
        
        public void SetCharacterInfo(string character)
        {
            this._character = character;
        }

        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);
            this._audioHintManagerWidget = this.AddWidget<AudioHintManagerWidget>(transform);
            this.gameObject.SetActive(true);
            this._finishCallBack = finishCallBack;
            this._randomList = new List<int>();
            this.windPointController = this.AddWidget<WindPointCtrl_Widget>(this.WindPoint);
            this.windPointController.Init(_character);
            // Needs exactly four washroom transforms from InitFinder. Each controller gets its
            // 1-based number, EndInteraction as its end callback and AddDoorAccount as its close
            // callback, and its door sends wind moves to the wind controller.
            washRoomControllers = new WashRoomCtrl_Widget[4];
            this._isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            for (int i = 0; i < 4; i++)
            {
                washRoomControllers[i] = this.AddWidget<WashRoomCtrl_Widget>(this.WashRooms[i]);
                washRoomControllers[i]._character = _character;
                washRoomControllers[i].washRoomNum = i + 1;
                washRoomControllers[i].Init(EndInteraction,AddDoorAccount);
                washRoomControllers[i].doorController.del_MoveWindToTarget += windPointController.MoveWindToTarget;
            }
        }

        public void BeginRookieGuidance()
        {
            // Pushes part 0 to the doors before the guidance coroutine starts.
            this.UpdateDataIns();
            ChineseCharacterUtility.StartCor(this.RefSObject, this.BeginGuidance());
        }

        public void AddDoorAccount()
        {
            // The first close after a finger guide ends guidance: the guide hides and every
            // washroom gets StopRotateDoor(true).
            if (_isGuidance)
            {
                _isGuidance = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                for (int i = 0; i < washRoomControllers.Length; i++)
                {
                    washRoomControllers[i].StopRotateDoor(true);
                }
            }

            // The tick is created on the first close and resumed here if OnStepComplete paused it
            // because no door was closed.
            if (this._tickSeq == null)
            {
                this.SetTickSeq(this.windPartDataIns.IntervalTime);
            }

            if (!this._tickSeq.IsPlaying())
            {
                this._tickSeq.PlayForward();
            }
            // Restarting the hint pushes its timer back after each close.
            this._audioHintManagerWidget.StopHint();
            _audioHintManagerWidget.StartHint(this._clipName);
            this._closeDoorAccount++;
            if (this._closeDoorAccount == this.windPartDataIns.TargetAccount)
            {
                this._audioHintManagerWidget.StopHint();
                // Trace: part 0 needs 2 closes, so the second close moves _progressNum to 1 and
                // rebuilds the tick at 1.5 s. Two more closes move it to 2, and in that last part
                // (index Count - 1 = 2) a single close finishes.
                if (this._progressNum == this.windPartDataList.Count - 1)
                {
                    if (_isTv)
                    {
                        //解绑遥控器
                        this.UnBindTvButton();
                    }
                    this._tickSeq?.Kill();
                    // ISFINISH reaches every door through UpdateDataIns, so CheckState refuses
                    // further presses and opening doors skip the scared reaction.
                    this._windPartState = PlayState.ISFINISH;
                    
                    this.UpdateDataIns();
                    this.EndInteractionShow();
                }
                else
                {
                    
                    // The count resets before the next part's TargetAccount applies.
                    this._closeDoorAccount = 0;
                    this._progressNum++;
                    this.UpdateDataIns();

                    this.SetTickSeq(this.windPartDataIns.IntervalTime);
                }
            }
        }
        
        private void UpdateDataIns()
        {
            // _progressNum stays inside the list because AddDoorAccount finishes on the last index
            // instead of advancing past it.
            this.windPartDataIns = windPartDataList[_progressNum];
            for (int i = 0; i < washRoomControllers.Length; i++)
            {
                this.washRoomControllers[i].doorController.windPartDataIns = windPartDataIns;
                this.washRoomControllers[i].doorController.windPartDState = _windPartState;
            }
        }

        private void EndInteraction()
        {
            _finishCallBack?.Invoke();
        }
        
        private void EndInteractionShow()
        {
            ChineseCharacterUtility.Invoke(RefSObject, ()=>
            {
                this.windPointController.Hide();
            }, 1f);
            InteractionEndPartShow();

        }
        
        private void InteractionEndPartShow()
        {
            for (int i = 0; i < washRoomControllers.Length; i++)
            {
                this.washRoomControllers[i].TickEndInteraction();
            }
        }

        private void SetTickSeq(float intervalTime)
        {
            // Killing the old sequence keeps a single tick running when a part changes.
            this._tickSeq?.Kill();
            this._tickSeq = DOTween.Sequence();
            this._tickSeq.AppendCallback(() =>
                 {
                     // _randomList holds the doors picked since the last reset; once all four are
                     // used, it keeps only the last one, so that door is not picked again on the
                     // very next tick.
                     if (_randomList.Count == 4)
                     {
                         int temp = _randomList[3];
                         _randomList.Clear();
                         _randomList.Add(temp);
                     }
                     // Steps up to the next unused index: with the list [2, 3] and a roll of 2, it
                     // tries 3 and settles on 0. The list holds at most three entries at this
                     // point, so a free index exists and the loop ends.
                     int num = UnityEngine.Random.Range(0, 4);
                     while (_randomList.Exists(r => r == num))
                     {
                         num = (num + 1) % 4;
                     }
                     _randomList.Add(num);
                     // A picked door that is not CLOSED, for example one still shaking, is
                     // recorded but not opened, so that tick passes with no new door.
                     if (washRoomControllers[num].doorController.door_State.Equals(DoorState.CLOSED))
                     {
                         washRoomControllers[num].RotateDoor(true);
                     }
                 }).AppendInterval(intervalTime)
                .SetLoops(-1).OnStepComplete(() =>
                 {
                     // When no door is closed, the tick pauses itself; AddDoorAccount resumes it
                     // after the next close.
                     if (CheckDoorState(DoorState.CLOSED) == -1)
                     {
                         this._tickSeq.Pause();
                     }
                 }).SetLink(gameObject);
        }

        //查找处于指定状态的第一扇门
        private int CheckDoorState(DoorState doorstate)
        {
            // Returns the index of the first door in that state, or -1 when none is.
            int num = -1;
            for (int i = 0; i < washRoomControllers.Length; i++)
            {
                if (washRoomControllers[i].doorController.door_State.Equals(doorstate))
                {
                    num = i;
                    break;
                }
            }
            return num;
        }
        
        //开门引导
        private IEnumerator BeginGuidance()
        {
            //第一次开头
            _randomList.Add(2);
            // Door 2 is marked as used so the tick does not pick it first. Waiting 3.5 s into a 4
            // s opening passes the 3 s point where the door turns GUIDANCE, and the door is then
            // paused part-way open.
            washRoomControllers[2].RotateDoor(true);
            yield return Coro.Wait(3.5f);
            washRoomControllers[2].doorController.StopRotate();
            if (_isTv)
            {
                //绑定遥控器监听
                BindTvButton();
            }
            // 入门手指引导
            FingerGuidance();
            _audioHintManagerWidget.SetHintCallback(FingerGuidance);
            _audioHintManagerWidget.StartHint(_clipName);

            // Presses count only from here, once ISBEGIN reaches the doors.
            _windPartState = PlayState.ISBEGIN;
            UpdateDataIns();
        }
        
        private void FingerGuidance()
        {
            // Skips while a guide is already showing. Otherwise it waits for a door in GUIDANCE,
            // then pauses the tick, stops every door, plays the prompt voice and points the click
            // guide 0.3 units left of that door.
            if (!_isGuidance)
                ChineseCharacterUtility.StartCor(RefSObject, WaitGuidance((num) =>
                {
                    _tickSeq.Pause();
                    for (int i = 0; i < washRoomControllers.Length; i++)
                    {
                        washRoomControllers[i].StopRotateDoor(false);
                    }
                    _isGuidance = true;
                    Audio.Voice.Play($"z_0x98ce.seg/audio/voice/vxzfeng002.ogg");
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", washRoomControllers[num].doorController.Door.transform.position + new Vector3(-0.3f, 0.0f, 0.0f));
                }));
        }
        private IEnumerator WaitGuidance(Action<int> callBack)
        {
            int num = -1;
            // Polls once per frame, keeping the hint stopped while waiting and restarting it once
            // a door is found.
            while (num == -1)
            {
                num = CheckDoorState(DoorState.GUIDANCE);
                _audioHintManagerWidget.StopHint();
                yield return Coro.Wait(Time.deltaTime);
            }
            _audioHintManagerWidget.StartHint(_clipName);
            callBack?.Invoke(num);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }
        
        private void OnPressEnterButton(object o)
        {
            // Presses are ignored unless the default remote manifest is active. RETURN presses the
            // first door that CheckState accepts, one door per press.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if ((RemoteControlButton)o == RemoteControlButton.RETURN)
            {
                for (int i = 0; i < washRoomControllers.Length; i++)
                {
                    if (washRoomControllers[i].doorController.CheckState())
                    {
                        washRoomControllers[i].doorController.OnPointerDown(null);
                        return;
                    }
                }
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WindPoint = BaseView.FindObject("Wind", transform).transform;
            Transform doors = BaseView.FindObject("Doors", transform).transform;
            WashRooms = new Transform[4];
            // Doors must have exactly four children: fewer leave null slots for Init, and more go
            // past the four-slot array.
            for (int i = 0; i < doors.childCount; i++)
            {
                WashRooms[i] = doors.GetChild(i);
            }
            CameraPoint = BaseView.FindObject("CameraPoint", transform).transform;
        }
    }
}
