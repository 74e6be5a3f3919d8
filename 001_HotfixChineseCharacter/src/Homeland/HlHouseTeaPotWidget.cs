/*
 * Drives a draggable teapot that pours while held inside a fixed world-space zone. When the pot
 * enters the zone, it tilts, shows the pour effect, starts a looping sound and enables a trigger
 * check object 0.2 s later. When it leaves the zone, all of this is undone. Trigger enter and exit
 * events for the named cup collider are reported as true or false through the callback given to
 * InitTeaPot. Releasing the pot always sends it home, and IsTeaPotPouring is cleared only when
 * that return tween completes. InitTeaPot must run before any input, and OnDispose removes the
 * trigger handlers it added.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseTeaPotWidget : HlHouseToolBaseWidget
    {
        private string _toolName;
        private GameObject _shadow;
        private GameObject _checkObj;
        /// <summary>
        /// Receives true when the cup's collider enters the check area. It receives false when the
        /// cup leaves, when pouring stops, or when the pot is released.
        /// </summary>
        private System.Action<bool> _teaPotPouringCupCallback;
        private GameObject _pourEffect;
        private XPI.Aud.IAudioPlaybackInfo _soundInfo;
        /// <summary>
        /// Edge flag, so that OnJudgePos acts only on entering or leaving the zone and not on every
        /// drag update.
        /// </summary>
        private bool _isPlayingEffect;
        /// <summary>
        /// Handle of the pending timer that enables _checkObj; it is removed when pouring stops, so
        /// the check cannot switch on after pouring ends.
        /// </summary>
        private ILRuntime.Redstone.ITimeHandler _setCheckObjActive;
        /// <summary>
        /// Keeps the looping sound from being started twice or stopped when not playing.
        /// </summary>
        private bool _isPlayLoopSound;
        private XPI.Aud.IAudioPlaybackInfo _loopInfo;

        protected HlHouseTeaPotWidget(Transform transform) : base(transform)
        {
        }

        public void InitTeaPot(string tName, Vector3 dragPos, System.Action<bool> teaPotPouringCupCallback)
        {
            _toolName = tName;
            _teaPotPouringCupCallback = teaPotPouringCupCallback;

            _dragTrans = transform;
            _shadow = transform.GetChild(0).gameObject;

            InitNormalData();
            SetInputLimit(HouseLimitAreaType.客厅限制区);

            // The drag plane faces along the camera's forward axis and passes through dragPos.
            _dragPlane = new Plane(_mainCamera.transform.forward, dragPos);

            _checkObj = BaseView.FindObject("茶壶水柱检测区", transform);
            // These handlers are removed in OnDispose.
            _checkObj.HandleOnTriggerEnterEvent(OnTriggerEnter);
            _checkObj.HandleOnTriggerExitEvent(OnTriggerExit);
            _pourEffect = BaseView.FindObject("茶壶倒茶特效_Holder", transform);
            App.Main.EffectManager.ShowHolders("茶壶倒茶特效_Holder", _pourEffect);
            _dragOffset = new Vector3(-0.1f, -0.15f, 0);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _checkObj.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            _checkObj.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }

        private void OnTriggerEnter(object obj)
        {
            // Colliders are matched by exact name; any other collider is ignored.
            if (((Collider)obj).name == "汉字主版本-精灵之家-客厅-茶杯")
            {
                _teaPotPouringCupCallback?.Invoke(true);
            }
        }

        private void OnTriggerExit(object obj)
        {
            if (((Collider)obj).name == "汉字主版本-精灵之家-客厅-茶杯")
            {
                _teaPotPouringCupCallback?.Invoke(false);
            }
        }

        /// <summary>
        /// 拖动开始调用
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || HouseProxy.IsTeaPotPouring || HouseProxy.IsTopFlowerPouring)
                return;
            if (!_isClicking)
                SetDragState();
            else
                _isClicking = false;
            // The subtitle is placed 0.6 up and 0.65 left of the pot's world position.
            ReadToolName(_toolName);
            AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", new object[] { _toolName, _dragTrans.position + Vector3.up * 0.6f + Vector3.left * 0.65f });
            _isDraging = true;
            // Cleared only in the OnComplete of the return tween in RemoveDragState.
            HouseProxy.UpdateTeaPotPouring(true);
            HouseProxy.SendInteractive(_toolName, false);
        }

        protected override void OnDragAction(Vector3 pos)
        {
            base.OnDragAction(pos);
            // The zone is checked after the base has moved the pot on each drag update.
            OnJudgePos();
        }

        /// <summary>
        /// 拖动结束
        /// </summary>
        protected override void EndDrag(PointerEventData data)
        {
            if (!_isDraging)
                return;
            _isDraging = false;
            // A release never counts as success; the pot always returns home.
            RemoveDragState(false);

        }

        private void OnJudgePos()
        {
            // The zone is world x from 6 to 8 inclusive with y at most 1. A pot at (7, 0.5) pours,
            // and one at (8.2, 0.5) does not.
            if (_dragTrans.position.x >= 6f && _dragTrans.position.x <= 8f && _dragTrans.position.y <= 1f)
            {
                if (_isPlayingEffect)
                    return;
                PlayLoopSound();
                _isPlayingEffect = true;
                // DOKill(true) finishes any running tilt at once, so the new rotation does not
                // overlap it.
                _dragTrans.DOKill(true);
                _dragTrans.DOLocalRotate(Vector3.back * 30, 0.125f).SetEase(Ease.Linear).SetLink(_dragTrans.gameObject);
                _pourEffect.SetActive(true);
                if (_pourEffect.layer != 4)
                    _pourEffect.transform.ChangeLayer(4);
                // The 0.2 s delay is longer than the 0.125 s tilt, so cup detection turns on only
                // after the tilt has finished.
                _setCheckObjActive = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _checkObj.SetActive(true);
                }, 0.2f, true);
            }
            else
            {
                if (!_isPlayingEffect)
                    return;
                StopLoopSound();

                _isPlayingEffect = false;
                _dragTrans.DOKill(true);
                _dragTrans.DOLocalRotate(Vector3.zero, 0.125f).SetEase(Ease.Linear).SetLink(_dragTrans.gameObject);
                _pourEffect.SetActive(false);
                // Cancels the pending enable if the pot leaves the zone within 0.2 s.
                if (_setCheckObjActive != null)
                    SGlobal.CurrentScene.Time.Remove(_setCheckObjActive);
                _checkObj.SetActive(false);
                // Tells the listener the cup is no longer being filled, even if no exit trigger
                // fired.
                _teaPotPouringCupCallback?.Invoke(false);
            }
        }

        /// <summary>
        /// 点击按下调用
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || HouseProxy.IsTeaPotPouring || HouseProxy.IsTopFlowerPouring)
                return;
            _isClicking = true;
            SetDragState();
        }

        /// <summary>
        /// 点击抬起调用
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
                return;
            _isClicking = false;
            RemoveDragState(false);
        }

        /// <summary>
        /// 设置拖动状态外观
        /// </summary>
        protected override void SetDragState()
        {
            _shadow.SetActive(false);
            base.SetDragState();
        }

        /// <summary>
        /// 去除拖动状态外观
        /// </summary>
        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);
            // Clears all pouring state as OnJudgePos does, but resets rotation and scale instantly
            // instead of tweening them.
            StopLoopSound();
            _isPlayingEffect = false;
            _pourEffect.SetActive(false);
            if (_setCheckObjActive != null)
                SGlobal.CurrentScene.Time.Remove(_setCheckObjActive);
            _checkObj.SetActive(false);
            _teaPotPouringCupCallback?.Invoke(false);
            // The collider stays off during the return tween and comes back, along with the shadow
            // and the cleared flag, in OnComplete.
            CloseBoxCollider();
            _dragTrans.localScale = Vector3.one;
            _dragTrans.localEulerAngles = Vector3.zero;
            _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).OnComplete(() =>
            {
                _shadow.SetActive(true);
                HouseProxy.UpdateTeaPotPouring(false);
                OpenBoxCollider();
            }).SetLink(_dragTrans.gameObject);
        }


        private void PlayLoopSound()
        {
            if (_isPlayLoopSound)
            {
                return;
            }
            _isPlayLoopSound = true;
            _loopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01017.ogg", new XPI.Aud.PlayOptions()
            {
                Loop = true,
                FadeOptions = new XPI.Aud.FadeOptions(0f, 0.2f, 1f),

            });
        }

        private void StopLoopSound()
        {
            // Stopping when nothing loops does nothing; _loopInfo is nulled after Stop so a second
            // call returns early.
            if (!_isPlayLoopSound || _loopInfo == null)
            {
                return;
            }
            _isPlayLoopSound = false;
            _loopInfo.Stop(false, true);
            _loopInfo = null;
        }
    }
}
