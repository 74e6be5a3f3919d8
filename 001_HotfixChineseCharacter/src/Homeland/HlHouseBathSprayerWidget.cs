/*
 * Drives a bath shower-head tool in the home scene: the head can be dragged within a clamped box,
 * or tapped for a one-second spray. ClickDown and BeginDrag both enter the drag state, which
 * starts the spray effect, a voice line and a looping sound, and resets the tub water. A tap ends
 * in ClickUp, which sends the head back and calls AutoWash; a drag ends in EndDrag. FixUpdate is
 * registered in InitSprayerData and removed in OnDispose; during a drag it moves the head to the
 * pointer, and on every fixed step it advances the rope simulation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using App.Main;
using ILRuntime.Redstone;
using Babybus.Evo.Rope;
using DG.Tweening;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBathSprayerWidget : HlHouseToolBaseWidget
    {
        #region 数据

        /// <summary>
        /// Parent of the sprayer; its layer is set to 4 while the head is held and back to 0 on
        /// release.
        /// </summary>
        private Transform _allSprayer;

        private Transform _rotateHead;
        private Vector3 _dragPos;
        private GameObject _sprayEffect;
        /// <summary>
        /// Handle of the pending AutoWash timeout; SetDragState removes it so an earlier timeout
        /// cannot switch the spray off in the middle of a drag.
        /// </summary>
        private ITimeHandler _waitTime;
        private VerletRope _verletRope;
        /// <summary>
        /// Last touch stored by OnDrag, read on each fixed step when not running in the editor.
        /// </summary>
        private Touch _tempTouch;

        private bool _isPlayLoopSound;
        private IAudioPlaybackInfo _loopInfo;

        #endregion

        protected HlHouseBathSprayerWidget(Transform transform) : base(transform)
        {
        }

        #region 初始化

        public void InitSprayerData()
        {
            _allSprayer = transform.parent;
            _dragTrans = transform;
            _rotateHead = _dragTrans.GetChild(0);

            InitNormalData();
            // Plane whose normal is the z axis, passing through the head's current position.
            _dragPlane = new Plane(new Vector3(0, 0, 1), _dragTrans.position);

            _sprayEffect = BaseView.FindObject("汉字主版本-精灵之家-洗澡区-花洒/花洒洒水特效_Holder",transform);
            EffectManager.ShowHolders("花洒洒水特效_Holder", _sprayEffect);

            _verletRope = BaseView.FindObject("VerletRope", transform.parent).GetComponent<VerletRope>();
            _verletRope.gameObject.SetActive(true);
            // Registered last, so FixUpdate cannot run before _dragTrans and _verletRope are
            // assigned.
            gameObject.HandleFixedUpdateEvent(FixUpdate);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixUpdate);
        }

        #endregion
        
        #region 事件

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
                return;
            
            HouseProxy.HideAllEffect();
            
            // If ClickDown already entered the drag state, it is not entered again; clearing
            // _isClicking stops ClickUp from also treating this press as a tap.
            if(!_isClicking)
                SetDragState();
            else
                _isClicking = false;

            _isDraging = true;
            AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", "花洒", _dragTrans.position + new Vector3(-0.3f, 0.2f, -1f), false);
        }

        protected override void OnDrag(Touch touch)
        {
            base.OnDrag(touch);
            _tempTouch = touch;
        }
        
        protected override void OnDragAction(Vector3 pos)
        {
            base.OnDragAction(pos);
            if (!_isCanDrag)
                return;
            
            _dragPos = GetPosition(pos);
            // Example: a pointer mapped to (21, 0.5) becomes (20.2, 1); z keeps the head's current
            // depth.
            _dragPos.y = Mathf.Clamp(_dragPos.y, 1f, 1.9f);
            _dragPos.x = Mathf.Clamp(_dragPos.x, 17.4f, 20.2f);
            _dragPos.z = _dragTrans.position.z;
            _dragTrans.position = _dragPos;
        }

        private void FixUpdate()
        {
            // The editor follows the mouse; on device the touch stored by OnDrag is used.
            if(_isDraging)
                UpdateDragTrans(HouseProxy.IsEditor ? Input.mousePosition : (Vector3)_tempTouch.position);
            
            // The rope is simulated on every fixed step, dragging or not, so it keeps moving after
            // release.
            _verletRope.Simulate(Time.fixedDeltaTime);
        }

        private void UpdateDragTrans(Vector3 pos)
        {
            _dragPos = GetPosition(pos);
            _dragPos.y = Mathf.Clamp(_dragPos.y, 1f, 1.9f);
            _dragPos.x = Mathf.Clamp(_dragPos.x, 17.4f, 20.2f);
            _dragPos.z = _dragTrans.position.z;
            _dragTrans.position = _dragPos;
        }

        protected override void EndDrag(PointerEventData data)
        {
            // A drag ends by sending the head back and hiding the spray at once; other cases go to
            // the base class.
            if (_isDraging)
            {
                _isDraging = false;
                RemoveDragState(false);
                _sprayEffect.SetActive(false);
            }
            else
            {
                base.EndDrag(data);
            }
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
                return;
            _isClicking = true;
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
                return;
            if (_isClicking)
            {
                AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", "花洒", 
                    _dragTrans.position + new Vector3(-0.3f, 0.2f, -1f), false);
                _isClicking = false;
                RemoveDragState(false);
                AutoWash(1);
            }
        }
        
        #endregion

        #region 功能
        
        /// <summary>
        /// 自动
        /// </summary>
        /// <param name="time"></param>
        public void AutoWash(float time = 1)
        {
            HouseProxy.HideAllEffect();
            
            PlayLoopSound();
            _sprayEffect.SetActive(true);
            // The timeout hides the spray and stops the loop after the given seconds; its handle
            // is kept so a new drag can cancel it.
            _waitTime = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _sprayEffect.SetActive(false);
                StopLoopSound();
            }, time, true);
        }

        private void PlayLoopSound()
        {
            // Stopping the previous loop first keeps repeated calls from layering two loops;
            // _loopInfo then holds the new handle.
            if(_loopInfo != null)
                _loopInfo.Stop(false, true);
            _loopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01024.ogg",new PlayOptions
            {
                Loop = true,
                FadeOptions = new FadeOptions(0.5f, 0.3f, 1f)
            });
        }

        private void StopLoopSound()
        {
            if(_loopInfo != null)
                _loopInfo.Stop(false, true);
        }

        #endregion
        #region 状态

        protected override void SetDragState()
        {
            StartInput();
            
            // Kills running tweens, such as the return tween from RemoveDragState, so they do not
            // pull the head away while it is held.
            _dragTrans.DOKill();
            AppCore.Facade.SendNotification("hlhousecameracmds_open_camera_lock_state", "花洒头 SetDragState");
            ChineseCharacterUtility.ChangeLayer(_allSprayer, 4);

            if(_waitTime != null)
            {
                SGlobal.CurrentScene.Time.Remove(_waitTime);
                _waitTime = null;
            }

            _sprayEffect.SetActive(true);
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01032.ogg", false);
            PlayLoopSound();
            HouseProxy.bashTubWidget.ResetWater();
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            EndInput();
            _dragTrans.DOKill();
      
            // Eases the head back to its original local position over 0.5 seconds on fixed update;
            // the tween is linked to the head's game object. Scale and head rotation reset at
            // once.
            _dragTrans.DOLocalMove(_oriLocalPos, 0.5f).SetEase(Ease.OutElastic).SetUpdate(UpdateType.Fixed).SetLink(_dragTrans.gameObject);
            _dragTrans.localScale = _oriScale;
            _rotateHead.localEulerAngles = Vector3.zero;
            
            AppCore.Facade.SendNotification("hlhousecameracmds_close_camera_lock_state", "花洒头 SetDragState");
            ChineseCharacterUtility.ChangeLayer(_allSprayer, 0);
            
            StopLoopSound();
        }
        #endregion
    }
}
