/*
 * Runs a fish shadow that fades in at one of the positions given to InitFishShadow, turns and
 * swims toward the next, fades out, and repeats. SetShowFishShadow places the fish and calls
 * ShowAndHideFish, whose fade-in callback is TowardToNextPos. TowardToNextPos starts the turn and
 * move tweens and then StayAndHide, whose timers fade the fish out and call SetShowFishShadow
 * again. All of these consume _swimmingPosList from the front. On the first-click guide the fish
 * is parked at the fourth position and PlayClickTip shows a prompt instead. MoveToPutPos is a
 * separate path that swims to a feeding point and disposes the widget.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using Hotfix.ChineseCharacter;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 鱼影组件
    /// </summary>
    public class HlParkFishShadowWidget : BaseWidget
    {
        private Transform[] _movePosParentTfs;
        /// <summary>
        /// Remaining targets, consumed from index 0; refilled from _movePosParentTfs and passed
        /// through OutOfOrder when empty.
        /// </summary>
        private List<Transform> _swimmingPosList;
        private ITimeHandler _stayTHandler;
        private ITimeHandler _hideTHandler;
        private ITimeHandler _audioHandler;
        HomelandProxy _homelandProxy;
        HlParkProxy _parkProxy;
        Animator _animator;
        Renderer _fishRenderer;

        public ISObject RefSObject { get; private set; }
        public bool IsShowShadow { get; private set; }

        private float _stayTime = 3f;
        /// <summary>
        /// Seconds per world unit of distance, so a larger value means a slower swim: 5 units take
        /// 10 seconds.
        /// </summary>
        private float _swimSpeed = 2.0f;
        /// <summary>
        /// Seconds per degree of turn: a 90 degree turn takes 0.9 seconds.
        /// </summary>
        private float _rotateSpeed = 0.01f;

        protected HlParkFishShadowWidget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();

            // Expects the Animator on the first child and the Renderer on that child's first
            // child.
            _animator = transform.GetChild(0).GetComponent<Animator>();
            _fishRenderer = transform.GetChild(0).GetChild(0).GetComponent<Renderer>();
        }


        protected override void Initialize()
        {
            base.Initialize();
            // Every timer in this class is registered against this object, which OnDispose
            // disposes.
            RefSObject = new SObjectInternal();

            if (_homelandProxy == null)
            {
                _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            }
            if (_parkProxy == null)
            {
                _parkProxy = AppCore.Facade.GetProxy<HlParkProxy>("HlParkProxy");
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            RefSObject?.Dispose();
            CancelStayAndHideHandler();
        }
        /// <summary>
        /// 初始化鱼影位置
        /// </summary>
        public void InitFishShadow(Transform[] posTfs)
        {
            _movePosParentTfs = posTfs;
        }
        /// <summary>
        /// 设置是否显示鱼影
        /// </summary>
        public void SetShowFishShadow()
        {
            // InitFishShadow must have run first, or there is no array to build the list from.
            if (_swimmingPosList == null || _swimmingPosList.Count == 0)
            {
                _swimmingPosList = new List<Transform>(_movePosParentTfs);
                _swimmingPosList.OutOfOrder();
            }
            if (_homelandProxy.IsFirstClickFishShadow())
            {
                // With a UI container open the guide is skipped: the fish fades in with no
                // callback, so the swim loop does not start, and the cleared list is rebuilt on
                // the next call.
                if (_parkProxy.isOpenUiContainer)
                {
                    CancelClickTip();

                    // Needs at least four positions.
                    transform.position = _movePosParentTfs[3].position;
                    _swimmingPosList.Clear();

                    ShowAndHideFish(true, null);
                    return;
                }

                _parkProxy.ForceEndAllInput();

                var proxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
                proxy.isShowOther = true;
                Log.Info($"白天黑夜---PlayClickTip-isShowOther：{proxy.isShowOther}=={proxy.IsShowNight}", Color.cyan);

                //锁镜头
                AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state", "引导-准备点击鱼影 CheckIsFirstShow");

                _parkProxy.isInGuideClickFishShadow = true;

                transform.position = _movePosParentTfs[3].position;
                _swimmingPosList.Clear();
                // PlayClickTip is handed to the camera move as its callback and is not called
                // directly here.
                _parkProxy.ParkCameraWidget.AutoMoveToTaregt(transform.position.x, PlayClickTip, -1);
                ShowAndHideFish(true, null);
            }
            else
            {
                // Example with four positions ordered A, B, C, D: the fish appears at A and the
                // list becomes B, C, D, so it then swims to B.
                transform.position = _swimmingPosList[0].position;
                _swimmingPosList.RemoveAt(0);

                // Removing the last entry refills the list, so TowardToNextPos still has a target
                // at index 0.
                if (_swimmingPosList.Count == 0)
                {
                    _swimmingPosList = new List<Transform>(_movePosParentTfs);
                    _swimmingPosList.OutOfOrder();
                }

                ShowAndHideFish(true, TowardToNextPos);
            }
        }
        public void PlayClickTip()
        {
            // No one seated or a UI container open cancels the prompt, which also unlocks the
            // camera while the first click is still pending.
            if (_parkProxy.normalFishingWidget.CurrentSitCount == 0 || _parkProxy.isOpenUiContainer)
            {
                CancelClickTip();
                return;
            }

            var proxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
            proxy.isShowOther = true;
            Log.Info($"白天黑夜---PlayClickTip-isShowOther：{proxy.isShowOther}=={proxy.IsShowNight}", Color.cyan);

            _parkProxy.isInGuideClickFishShadow = true;

            //锁镜头
            AppCore.Facade.SendNotification("hlparkcameracmds_open_camera_lock_state", "引导-准备点击鱼影 CheckIsFirstShow");

            _parkProxy.ForceEndAllInput();
            // Projects the fish to screen space and then into UI camera space, so the guide finger
            // lands over it; z is zeroed for the UI plane.
            Vector3 pos = _parkProxy.mainCamera.WorldToScreenPoint(transform.position);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            pos.z = 0;
            Log.Info("显示手指点击", Color.red);
            //显示手指点击
            AppCore.Facade.SendNotification("appcmd_show_click_guide", pos);
            //点击导视音频

            float time = Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06031.ogg", false).Length;
            // Replays the voice once, 5 seconds after the first play ends.
            _audioHandler = ChineseCharacterUtility.Invoke(RefSObject,
                () =>
                {
                    Audio.Voice.Play("homelandaudio.seg/homelandpark/audio/voice/vjld06031.ogg", false);
                }, 5f + time);
        }
        public void CancelClickTip()
        {
            _parkProxy.isInGuideClickFishShadow = false;
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");

            // Camera unlock and the day-night reset happen only while the first click is pending,
            // matching the branch in SetShowFishShadow that locked the camera.
            if (_homelandProxy.IsFirstClickFishShadow())
            {
                //解锁镜头
                AppCore.Facade.SendNotification("hlparkcameracmds_close_camera_lock_state", "引导-准备点击鱼影 CheckIsFirstShow");

                AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy").ShowOtherFalseCheckIsNight();
            }
            if (_audioHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_audioHandler);
            }
        }

        private void TowardToNextPos()
        {
            var pos = _swimmingPosList[0];
            // With a distance of 5 and a 90 degree turn, the move lasts 10 seconds and starts
            // after 0.72 seconds, overlapping the last 20% of the 0.9 second turn.
            var time = Vector3.Distance(pos.position, transform.position) * _swimSpeed;
            var forward = pos.position - transform.position;
            var rotateTime = Vector3.Angle(transform.forward, forward) * _rotateSpeed;
            //先转向
            var quaternion = Quaternion.LookRotation(forward);
            // Stops any earlier turn or move before new tweens start on the same transform.
            transform.DOKill();
            _animator.SetTrigger("Swimming");
            // SetLink ends these tweens if the target position's object is destroyed.
            transform.DORotateQuaternion(quaternion, rotateTime).SetLink(pos.gameObject);
            //再开始移动
            transform.DOMove(pos.position, time).SetDelay(rotateTime * 0.8f).SetLink(pos.gameObject)
                .OnComplete(() =>
                {
                    _animator.SetTrigger("Idle");
                });
            //附近停留
            StayAndHide();
        }
        /// <summary>
        /// 在附近停留，然后隐藏
        /// </summary>
        public void StayAndHide()
        {
            CancelStayAndHideHandler();
            _stayTHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ShowAndHideFish(false, () =>
                {
                    _hideTHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        // Drops the target just swum to. In the A, B, C, D example, B is removed
                        // and the fish next appears at C and swims to D.
                        _swimmingPosList.RemoveAt(0);
                        SetShowFishShadow();
                    }, Random.Range(1f, 2f));
                });
            }, UnityEngine.Random.Range(2f, 3f));
        }
        /// <summary>
        /// 游泳过程中则隐藏
        /// </summary>
        public void DirectHide()
        {
            // Passing no callback to the fade-out ends the swim loop, because no timer or callback
            // re-enters SetShowFishShadow.
            CancelClickTip();
            CancelStayAndHideHandler();
            transform.DOKill();
            ShowAndHideFish(false, null);
        }
        private void CancelStayAndHideHandler()
        {
            if (_stayTHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_stayTHandler);
            }
            if (_hideTHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_hideTHandler);
            }
        }
        public void ShowAndHideFish(bool isShow, TweenCallback callback)
        {
            // Kills any running fade so an earlier show or hide cannot finish after this one.
            _fishRenderer.material.DOKill();

            if (isShow)
            {
                IsShowShadow = true;
                // The random delay of up to half a second comes before the callback, so the swim
                // starts only after the fish is fully visible.
                _fishRenderer.material.DOFade(1, .5f).SetDelay(Random.Range(0, .5f)).SetLink(_fishRenderer.gameObject).OnComplete(callback);
            }
            else
            {
                IsShowShadow = false;
                _fishRenderer.material.DOFade(0, .5f).SetLink(_fishRenderer.gameObject).OnComplete(callback);
            }
        }
        /// <summary>
        /// 设置是到达点位置
        /// </summary>
        public void SetPutPos(Vector3 pos)
        {
            transform.position = pos;
            gameObject.SetActive(true);
        }
        /// <summary>
        /// 移动到投喂位置
        /// </summary>
        public void MoveToPutPos(Vector3 targetPos)
        {
            float time = Vector3.Distance(targetPos, transform.position) * _swimSpeed;
            var forward = targetPos - transform.position;
            var rotateTime = Vector3.Angle(transform.forward, forward) * _rotateSpeed;

            //先转向
            var quaternion = Quaternion.LookRotation(forward);
            _animator.SetTrigger("Swimming");
            transform.DORotateQuaternion(quaternion, rotateTime).SetLink(gameObject);

            //再开始移动
            transform.DOMove(targetPos, time).SetDelay(rotateTime * 0.8f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    _animator.SetTrigger("Idle");
                    // The widget disposes itself on arrival, so it cannot be used after this move.
                    Dispose(true);
                });
        }
    }
}
