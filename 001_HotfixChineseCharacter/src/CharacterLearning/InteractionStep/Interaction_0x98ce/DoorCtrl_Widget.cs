/*
 * Drives one swinging door: a tween turns it to -90 degrees of local Y to open or back to 0 to
 * close, and a press on an opening or open door pauses the swing, sends the wind to Target and,
 * when the wind arrives, fires the success callback and closes the door. door_State is the signal
 * that the owning widget and CheckState read. windPartDState and windPartDataIns are set from
 * outside; they decide whether presses count and how long an opening takes. Init must run before
 * presses are handled, and InitFinder must have found Door, Target and Box.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AnimationClip = UnityEngine.AnimationClip;
using Space = UnityEngine.Space;
using ILRuntime.Redstone.UGUIProxies;
using ILRuntime.Redstone;

using Animator = UnityEngine.Animator;
using Transform = UnityEngine.Transform;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class DoorCtrl_Widget : BaseWidget
    {
        public BoxCollider Box { get; private set; }
        public GameObject Door { get; private set; }

        public GameObject Target { get; private set; }
        
        public bool isFinish = false;
        public bool canGuidance = false;

        private bool _isTv;

        public float tempShakeTime = 0.15f;//抖动动画时间
        public float tempCloseTime = 0.3f;//关门动画时间
        public float tempPlus = 1.10f;//放大倍率
        public float tempMinus = 0.95f;//抖动

        /// <summary>
        /// Holds the latest door rotation so StopRotate, ContinueRotate and the next RotateTheDoor
        /// all act on the same tween.
        /// </summary>
        private DG.Tweening.Tween _tween;//动态旋转门动画

        public DoorState door_State = DoorState.CLOSED;//门状态
        public PlayState windPartDState;//关门状态
        public WindPartData windPartDataIns;//当前进度信息
        public Del_MoveWindToTarget del_MoveWindToTarget;

        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _downData;

        private Action _successCallBack;//点击门成功后的回调
        private Action _scareSprite;//开门后显示惊慌的动作
        private Action _idleSprite;//点击的时候显示
        public void Init(Action successCallBack, Action scareSprite, Action idleSprite)
        {
            //初始化判断平台类型
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            // The handler data is kept so OnDispose can unregister the same registration.
            this._downData = new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown);
            this.gameObject.HandleUGUIEvent(_downData);
            this._successCallBack = successCallBack;
            this._scareSprite = scareSprite;
            this._idleSprite = idleSprite;
        }

        //关门后抖动
        private void ShakeTransform()
        {
            // Squash-and-stretch over three steps of tempShakeTime: with 0.15 s, X goes to 0.95
            // while Y goes to 1.10, then X goes to 1.10 while Y goes to 0.95, then both ease back
            // to 1 with OutBack by 0.45 s, and only then does the door read CLOSED again.
            door_State = DoorState.SHAKEING;
            var tempSequence = DOTween.Sequence();
            tempSequence.Append(transform.DOScaleX(tempMinus, tempShakeTime).SetLink(gameObject))
                .Append(transform.DOScaleX(tempPlus, tempShakeTime).SetLink(gameObject))
                .Append(transform.DOScale(1, tempShakeTime).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    door_State = DoorState.CLOSED;
                }).SetLink(gameObject))
                .SetLink(gameObject);
            tempSequence.Insert(0f, transform.DOScaleY(tempPlus, tempShakeTime).SetLink(gameObject));
            tempSequence.Insert(tempShakeTime, transform.DOScaleY(tempMinus, tempShakeTime).SetLink(gameObject));
          
        }


        //门动态开关
        public void RotateTheDoor(bool isOpen, Ease easetype = Ease.InQuart)
        {
            // Once isFinish is set, no new rotation starts.
            if (isFinish)
                return;
            if (isOpen)
            {
                // Re-enables the collider that OnPointerDown switches off, so the door can take a
                // press again while it opens.
                Box.enabled = true;
            }
            door_State = isOpen ? DoorState.OPNING : DoorState.CLOSING;
            int angle = isOpen ? -90 : 0;
            // Opening takes OpenDoorSpeed seconds from the current part, for example 4 s in the
            // first part; closing always takes tempCloseTime.
            float time = isOpen ? windPartDataIns.OpenDoorSpeed: tempCloseTime;
            if (isOpen)
                Audio.Sound.Play("z_0x98ce.seg/audio/sound/sfxcgxzfeng05105.ogg");
            // The old tween is killed first so two rotations never drive the door at once.
            if (_tween != null)
                _tween.Kill();
            var tempSequence =DOTween.Sequence()
                .Append(Door.transform.DOLocalRotate(new Vector3(Door.transform.localEulerAngles.x, angle, 0), time, RotateMode.Fast).SetEase(easetype).SetLink(Door.gameObject).OnComplete(
                    () =>
                    {
                        //打开状态切换
                        if (!isOpen)
                        {
                            this.ShakeTransform();
                        }
                        else
                        {
                            // After the final part the door opens without the scared reaction.
                            if (this.windPartDState != PlayState.ISFINISH)
                                _scareSprite?.Invoke();
                        }
                    }))
                .InsertCallback(time * 0.75f, new TweenCallback(()=>
                {
                    // Fires at three quarters of the duration, 3 s into a 4 s opening, and marks
                    // the door as the one guidance looks for. It also runs when closing, 0.225 s
                    // into a 0.3 s close, until ShakeTransform sets SHAKEING.
                    door_State = DoorState.GUIDANCE;
                })).SetLink(gameObject);
            _tween = tempSequence;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Counts only while the part is ISBEGIN and the door is opening, open or in GUIDANCE;
            // eventData is not read, so the remote-control path can pass null.
            if (CheckState())
            {
                _idleSprite?.Invoke();
                // With the collider off, a second press cannot start another wind move before the
                // door closes.
                Box.enabled = false;
                StopRotate();
                // The door closes only when the wind delegate calls back; with no subscriber, it
                // stays paused with its collider off.
                del_MoveWindToTarget?.Invoke(Target.transform.position, () =>
                {
                    _successCallBack?.Invoke();
                    // The paused opening is dropped before RotateTheDoor(false) builds the closing
                    // tween.
                    _tween.Kill();
                    canGuidance = false;
                    Audio.Sound.Play("z_0x98ce.seg/audio/sound/sfxcgxzfeng05101.ogg");
                    RotateTheDoor(false);
                });
            }
        }

        /// <summary>
        /// The remote-control handler also uses this to pick the first door that would accept a
        /// press.
        /// </summary>
        public bool CheckState()
        {
            return windPartDState.Equals(PlayState.ISBEGIN) && (door_State.Equals(DoorState.OPNING) || door_State.Equals(DoorState.OPEND) || door_State.Equals(DoorState.GUIDANCE));
        }

        public void StopRotate()
        {
            _tween?.Pause();
        }

        public void ContinueRotate()
        {
            _tween?.PlayForward();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUGUIEvent(_downData);
        }
        protected DoorCtrl_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Door is the node that gets rotated, Target is the point the wind flies to, and Box
            // is the collider that is toggled around presses.
            Door = BaseView.FindObject("厕所门04_1/厕所门04_2/厕所门04_3/开门节点", this.transform);
            Target = BaseView.FindObject("厕所门04", this.transform);
            Box = this.gameObject.GetComponent<BoxCollider>();
        }
    }
}
