/*
 * Lets the player stir a pot by dragging a ladle sideways: horizontal drag deltas slide the ladle
 * along its local x within a fixed range and turn it around y in proportion, calling a cooking
 * callback on each step. A drag runs from BeginDrag through OnDrag to EndDrag, sharing the
 * _isDraging flag, which also keeps a looping stir-sound coroutine alive. InitStick must run first
 * to find the ladle and set the scales. Guide mode suppresses the camera lock notifications.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

using static Hotfix.Audio;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePotStickWidget : HlHouseToolBaseWidget
    {
        public void SetIsInGuide()
        {
            _isInGuide = true;
           
        }

        public void CompleteGuide()
        {
            // EndDrag runs while _isInGuide is still true, so the close-lock notification is
            // skipped; clearing the flag first would send it.
            PointerEventData data = new PointerEventData(EventSystem.current);
            EndDrag(data);
            _isInGuide = false;
            
        }

        System.Action _cookingCallback;

        /// <summary>
        /// Working copy of the ladle's local position; only x changes, and it is reloaded from the
        /// transform at each drag start.
        /// </summary>
        private Vector3 _localPos;
		private float _posChangeDelta;

        private Vector3 _localEulerAngles;
        private float _anglesChangeDelta;

        ILRSCoroutine.CoroutineID _dragCoroutineID;

        bool _isInGuide;

        Transform _stickTrans;

        public void InitStick(System.Action cookingCallback)
        {
            InitNormalData();
            _stickTrans = BaseView.FindObject("汉字主版本-精灵之家-厨房-魔法锅勺子", transform).transform;
            _cookingCallback = cookingCallback;
            _localPos = _stickTrans.localPosition;
            _localEulerAngles = _stickTrans.localEulerAngles;
            // Rotation per unit of x offset: at the 0.23 clamp limit the y angle is 0.23 ×
            // 260.86957, about 60 degrees.
            _anglesChangeDelta = 260.86957f;
		    // Scale from drag delta to local x: a 10-unit drag moves the ladle 0.1.
		    _posChangeDelta = 0.01f;
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (CheckIsCanInteractive() == false)
            {
               return;
            }

            // Starts only when horizontal motion dominates: dx=3, dy=4 gives 3 > 2 and starts;
            // dx=1, dy=4 gives 1 > 2 false, so the gesture is ignored and later OnDrag calls do
            // nothing.
            if (Mathf.Abs(data.delta.x) > Mathf.Abs(data.delta.y * 0.5f))
            {
                StartInput();
                if(_isInGuide == false)
                {
                    AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "搅拌棍 BeginDrag");
                }
                _isDraging = true;
                // Reloading from the transform makes each new drag continue from where the ladle
                // currently sits.
                _localPos = _stickTrans.localPosition;
                _localEulerAngles = _stickTrans.localEulerAngles;
                // The flag is set above so the sound loop's while condition holds when it begins.
                _dragCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene,PlayDragSound());
            }
        }

        protected override void OnDrag(PointerEventData data)
        {
            if (_isDraging)
            {
                UpdateDuringDrag(data.delta.x);
            }
        }

        /// <summary>
        /// Touch input follows the same path as pointer drags, using only the x delta.
        /// </summary>
        protected override void OnDrag(Touch touch)
        {
            if (_isDraging)
            {
                UpdateDuringDrag(touch.deltaPosition.x);
            }
        }

        protected override void EndDrag(PointerEventData data)
        {
            // Guards EndDrag when no drag started, such as CompleteGuide called without an active
            // drag.
            if (_isDraging)
            {
                EndInput();
                _isDraging = false;
                if(_isInGuide == false)
                {
                    AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "搅拌棍 BeginDrag");
                }
                if (_dragCoroutineID != null)
                {
                    SGlobal.CurrentScene.Coroutine.Remove(_dragCoroutineID);
                }
            }
        }

        IEnumerator PlayDragSound()
        {
            List<int> index = new List<int>() { 0, 1, 2 };
            float soundTime = 0;
            while (_isDraging)
            {
                if (index.Count == 0)
                {
                    index = new List<int>() {0, 1, 2};
                }
                // Random.Range with int bounds excludes the maximum, so this picks one of the
                // list's entries.
                switch (index[Random.Range(0, index.Count)])
                {
                    case 0:
                        soundTime = Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01003.ogg", false).Length;
                        break;    
                    case 1:
                        soundTime = Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01004.ogg", false).Length;
                        break;
                    default:
                        soundTime = Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01012.ogg", false).Length;
                        break;
                }
                // Waiting the clip's length keeps clips from overlapping; _isDraging is re-checked
                // only after each wait.
                yield return Coro.Wait(soundTime);
            }


        }

        
		private void UpdateDuringDrag(float deltaX)
		{
			// Subtracting means a positive x delta moves the ladle toward negative x; the clamp
			// keeps it within ±0.23.
			_localPos.x -= deltaX * _posChangeDelta;
			_localPos.x = Mathf.Clamp(_localPos.x, -0.23f, 0.23f);

            // The angle is derived from position rather than accumulated, so rotation always
            // matches the offset: x = -0.1 gives about -26.1 degrees.
            _localEulerAngles.y = _localPos.x * _anglesChangeDelta;
            _stickTrans.localPosition = _localPos;
            _stickTrans.localEulerAngles = _localEulerAngles;
            // Invoked on every drag update, even when the clamp leaves the ladle unmoved.
            _cookingCallback.Invoke();
		}

        protected HlHousePotStickWidget(Transform transform) : base(transform)
        {
        }

    }
}
