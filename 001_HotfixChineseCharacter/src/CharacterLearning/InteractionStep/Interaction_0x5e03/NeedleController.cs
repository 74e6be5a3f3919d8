/*
 * Handles the stitch-by-stitch needle drag on the cloth. Init reads the stitch points into a
 * seven-slot array, registers pointer and pause handlers, and starts a guidance countdown. Each
 * drag that passes the direction check advances the needle to the next stitch point, runs the
 * sewing animation for 0.5s and flips the required direction between up and down. After the sixth
 * accepted drag, input stays off and WaitToNextInteraction runs the cloth-effect callback and then
 * the finish callback. Until then, the countdown, guidance and tip are re-armed after each drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    public class NeedleController : BaseWidgetWithSObject
    {
        /// <summary>
        /// tempTime is the delay between the cloth effect and the finish callback. intervalTime is
        /// the idle wait before guidance reappears after the first point. distance is the minimum
        /// vertical drag in screen pixels.
        /// </summary>
        public float tempTime = 0.5f;
        public float intervalTime = 3f;
        public float distance = 40;
        public BoxCollider Col { get; private set; }
        public GameObject Line { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject Needle { get; private set; }
        public Transform[] TargetPointTrans { get; private set; }

        private float _oriy;

        private List<Vector3> _targetPoint;
        private Action _needleMoveFinish;
        private Action _showClothEffect;
        /// <summary>
        /// Sign of the required drag direction, flipped after every accepted drag.
        /// </summary>
        private int _isUp = 1; // 1是向上，-1是向下
        /// <summary>
        /// Index of the stitch point the needle is on; reaching 6 ends the sewing.
        /// </summary>
        private int _nowPosNum;
        /// <summary>
        /// Pending guidance countdown, cancelled as soon as a drag starts.
        /// </summary>
        private CoroutineID _currentCor;
        private bool _isDrag;
        /// <summary>
        /// Kept so OnDispose can unregister the same handler objects registered in Init.
        /// </summary>
        private UGUIEventHandleData _downData;
        private UGUIEventHandleData _dragData;
        private UGUIEventHandleData _endDragData;
        private GameObject _characterEffect;
        private bool _isTV;

        protected NeedleController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Col = gameObject.GetComponent<BoxCollider>();
            Needle = gameObject;
            // Seven slots, which SetTargetPoint fills from the stitch-point children found two
            // levels up.
            TargetPointTrans = new Transform[7];
        }

        public void SetTargetPoint()
        {
            Transform stitchPoints = BaseView.FindObject("布/缝合点", transform.parent.parent).transform;
            for (int i = 0; i < stitchPoints.childCount; i++)
            {
                TargetPointTrans[i] = stitchPoints.GetChild(i);
            }
        }

        public void FindOutside(Transform outParent)
        {
            Line = BaseView.FindObject("布/汉字新字教学@针线布_NOani_0/线01", outParent);
            Anim = BaseView.FindObject("布/汉字新字教学@针线布_NOani_0", outParent).GetComponent<Animator>();
        }

        public void PreInit()
        {
            // Speed 0 holds the sewing animation on its current frame until AnimPlay lets it run.
            Anim.speed = 0;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void Init(GameObject characterEffect,Action needleMoveFinish, Action showClothEffect)
        {
            _characterEffect = characterEffect;
            // Rotates the character effect to 90° on x at once, since the duration is 0.
            _characterEffect.transform.DORotate(new Vector3(90, 0, 0), 0).SetLink(_characterEffect);
            _targetPoint = new List<Vector3>();
            SetTargetPoint();
            for (int i = 0; i < TargetPointTrans.Length; i++)
            {
                // World positions are captured once here, so the needle later jumps to these
                // stored points even if the cloth has moved since.
                _targetPoint.Add(TargetPointTrans[i].transform.position);
            }

            _nowPosNum = 0;
            _needleMoveFinish = needleMoveFinish;
            _showClothEffect = showClothEffect;
            // Because _nowPosNum is 0, this countdown shows guidance immediately without waiting.
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, BeginCountTime());
            Col.enabled = true;

            AppCore.UI.Show(UIs.WndGuide);
            AppCore.UI.Show(UIs.WndTip0x5e03);

            _downData = new UGUIEventHandleData(UGUIEventName.OnPointerDown, OnPointerDown);
            _dragData = new UGUIEventHandleData(UGUIEventName.OnDrag, OnDrag);
            _endDragData = new UGUIEventHandleData(UGUIEventName.OnEndDrag, OnEndDrag);

            gameObject.HandleUGUIEvents(
                _downData, 
                _dragData, 
                _endDragData
            );
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        private void ShowGuidance()
        {
            // Guidance runs from the current stitch point to the next one, so _nowPosNum + 1 must
            // be a valid index; this is only reached while _nowPosNum is below 6. TV mode plays a
            // different voice and shows no drag guide.
            var first = _targetPoint[_nowPosNum];
            var second = _targetPoint[_nowPosNum + 1];
            if (!_isTV)
            {
                AppCore.Facade.SendNotification(GuideCmds.SHOW_DRAG_GUIDE, first, second);
                Audio.Voice.Play("z_0x5e03.seg/audio/voice/vxzbu002.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x5e03.seg/audio/voice/vtvbu001.ogg");
            }
            SetCutTip(_nowPosNum);
        }
        
        public void OnPointerDown(PointerEventData eventData)
        {
            _oriy = eventData.position.y;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Any drag cancels the pending countdown and hides the guide and tip; the direction is
            // only judged when the drag ends.
            _isDrag = true;
            HideCutTip();
            if (null != _currentCor)
            {
                ChineseCharacterUtility.RemoveCor(_currentCor);
                _currentCor = null;
            }
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
        }
        
        public void OnEndDrag(PointerEventData eventData)
        {
            _isDrag = false;
            bool validDrag;
            if (_isTV)
            {
                validDrag = true;
            }
            else
            {
                // The drag must travel more than distance pixels in the _isUp direction. With
                // _oriy 100 and distance 40, an upward drag needs y above 140: 150 gives
                // (150-100-40)*1 = 10 > 0. A downward drag from 150 needs y below 110: 100 gives
                // (100-150+40)*-1 = 10 > 0. TV mode accepts every call without reading eventData,
                // which is why null can be passed there.
                validDrag =(eventData.position.y - _oriy - distance * _isUp) * _isUp > 0;
            }

            if (validDrag)
            {
                _nowPosNum++;
                // Replays the character effect just above the needle by toggling it off and on.
                _characterEffect.transform.position = transform.position + new Vector3(0, 0.1f, 0);
                _characterEffect.SetActive(false);
                _characterEffect.SetActive(true);
                AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
                // The collider stays off while AnimPlay runs, which blocks new drags; AnimPlay
                // turns it back on only if stitch points remain.
                Col.enabled = false;
                ChineseCharacterUtility.StartCor(RefSObject, AnimPlay(0.5f));
                _isUp *= -1;
                Needle.transform.position = _targetPoint[_nowPosNum];
            }

            // Index 6 ends the sewing without another countdown. Below 6, a countdown starts
            // again, which waits intervalTime unless the needle is still on point 0. This also
            // happens after a rejected drag.
            if (_nowPosNum == 6)
            {
                AppCore.UI.Close(UIs.WndTip0x5e03);
                ChineseCharacterUtility.StartCor(RefSObject, WaitToNextInteraction());
                return;
            }

            if (_nowPosNum < 6)
            {
                _currentCor = ChineseCharacterUtility.StartCor(RefSObject, BeginCountTime());
            }
        }

        /// <summary>
        /// Waits 1s in total, then hides the character effect and the thread and invokes the
        /// cloth-effect callback with a sound. The finish callback follows tempTime seconds later.
        /// </summary>
        private IEnumerator WaitToNextInteraction()
        {
            yield return Coro.Wait(0.8f);
            yield return Coro.Wait(0.2f);
            _characterEffect.SetActive(false);
            Line.SetActive(false);
            _showClothEffect?.Invoke();
            Audio.Sound.Play("z_0x5e03.seg/audio/sound/sfxcgxzbu07104.ogg");
            yield return Coro.Wait(tempTime);
            OnFinishMove();
        }

        /// <summary>
        /// Lets the animator run for time seconds per accepted stitch and then freezes it, so the
        /// animation advances one segment per stitch. The sound is chosen by _isUp as it stands
        /// when this body runs. On the last stitch the animator is left running and the collider
        /// stays off.
        /// </summary>
        private IEnumerator AnimPlay(float time)
        {
            if (_isUp > 0)
            {
                Audio.Sound.Play("z_0x5e03.seg/audio/sound/sfxcgxzbu07101.ogg");
            }
            else
            {
                Audio.Sound.Play("z_0x5e03.seg/audio/sound/sfxcgxzbu07102.ogg");
            }
            Anim.speed = 1;
            yield return Coro.Wait(time);
            if (_nowPosNum < 6)
            {
                SetCutTip(_nowPosNum);
                Col.enabled = true;
                Anim.speed = 0;
            }
        }
        
        private void OnFinishMove()
        {
            _needleMoveFinish?.Invoke();
        }

        private IEnumerator BeginCountTime()
        {
            // On the first point guidance shows at once. On later points it waits intervalTime
            // first, and OnDrag can cancel that wait.
            if (_nowPosNum == 0)
            {
                ShowGuidance();
            }
            else
            {
                yield return Coro.Wait(intervalTime);
                ShowGuidance();
            }
        }

        public void SetCutTip(int num)
        {
            AppCore.Facade.SendNotification(Interaction_0x5e03Cmds.CHANGE_TIP_DATA, num);
        }

        public void HideCutTip()
        {
            AppCore.Facade.SendNotification(Interaction_0x5e03Cmds.HIDE_TIP);
        }
        
        /// <summary>
        /// If the app pauses mid-drag, the drag is ended with a freshly built event so that _isDrag
        /// is cleared. Outside TV mode, that event's position is judged against _oriy like any
        /// release.
        /// </summary>
        private void OnApplicationPause(object obj)
        {
            var pause = (bool) obj;
            if (pause && _isDrag)
            {
                PointerEventData data = new PointerEventData(EventSystem.current);
                OnEndDrag(data);
            }
        }
        
        protected override void OnDispose()
        {
            // Closes the tip window and removes the handlers registered in Init, using the stored
            // handle objects.
            base.OnDispose();
            AppCore.UI.Close(UIs.WndTip0x5e03);
            gameObject.UnHandleUGUIEvents(
                _downData,
                _dragData,
                _endDragData
            );
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }
    }
}
