/*
 * Plays a timeline with a click window for opening a gift. Init starts loading the click-effect
 * window. Once the interaction starts and that window has loaded, the clickable area is shown. A
 * per-frame check closes the click window when the director time passes the configured click time.
 * A click before then closes it early, jumps the timeline to that time and reschedules Finish for
 * the remaining length. Both paths go through OverClickTimeChangeBgm, so the configured action
 * runs only once. SetOverClickTimeAndAction must be called before the interaction starts, because
 * that action is invoked without a null check.
 */
using System;
using UnityEngine;
using Cysharp.Threading;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Playables;
using XPI;


namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class TimelineOpenGiftInteractionWidget : TimelineBaseWidget
    {
        protected TimelineOpenGiftInteractionWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// 点击开始的时间点
        /// </summary>
        private float _waitClickTime;

        /// <summary>
        /// 是否加载出来了，不然会因为引导还没出来，tl已播放完了，然后可能触发不到完成方法
        /// </summary>
        private bool _isUILoaded = false;
        /// <summary>
        /// Becomes true when the click window closes by timeout or by a click. It guards OnUpdate
        /// and ClickDown so the action runs once.
        /// </summary>
        private bool _isOverClickTime = false;
        private Action _overClickTimeAction;
        

        protected override void InitFinder()
        {
            base.InitFinder();
        }


        protected override  void Init()
        {
            base.Init();
            
            LoadClickUIAndEffect().Forget();
            
        }
        
        /// <summary>
        /// 改造调整以后
        /// 等点击的动画播放到10帧的时候，加载点击特效，然后播放点击动画的特效（原先的流程是加载点击区域ui的时候，同时加载点击特效，有可能加载点击区域ui和点击特效ui的时候，角色的动画加载比较慢，就会导致角色切换到点击动画的时间卡顿）
        /// </summary>
        private async UniTaskVoid LoadClickUIAndEffect()
        {
            // _isUILoaded is set only after this await. WaitShowClickEffect polls it, and
            // CommonFinish uses it to decide whether to close the window.
            await AppCore.UI.ShowAsync(UIs.WndShowClickEffect);
            if (IsDisposed)
            {
                return;
            }

            _isUILoaded = true;
        }

        public void SetOverClickTimeAndAction(float waitClickTime, Action action)
        {
            // Director time in seconds after which clicking no longer counts, plus the callback
            // that runs when the window closes.
            _waitClickTime = waitClickTime;
            _overClickTimeAction = action;
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            //开始检测点击时间
            gameObject.HandleUpdateEvent(OnUpdate);
            WaitShowClickEffect().Forget();
        }

        private async UniTaskVoid WaitShowClickEffect()
        {
            while (!_isUILoaded)
            {
                Log.Info("还在等待点击特效ui加载中。。。", Color.yellow);
                // Polls every 0.02 s without a cancellation token. The IsDisposed check after each
                // wait ends the loop if the widget is torn down first.
                await UniTask.DelaySeconds(0.02f);
                
                if (IsDisposed)
                {
                    return;
                }
            }
            
            // Shows the click area at a fixed screen offset once the effect window exists.
            AppCore.Facade.SendNotification("premiuminteractionstepcmds_show_timeline_click", new Vector2(-214,-134));
        }

        private void OnUpdate()
        {
            if (_isOverClickTime == false)
            {
                // After the first timeout the flag keeps this branch from running again, even
                // though OnUpdate stays registered.
                if (_director.time >= _waitClickTime)
                {
                    Log.Info("========超过点击时间=========", Color.red);
                    OverClickTimeChangeBgm();
                }
            }
        }
        
        public void ClickDown()
        {
            if (_isOverClickTime)
            {
                return;
            }

            // Unregisters first, so the per-frame check cannot fire the timeout path after a
            // click.
            gameObject.UnHandleUpdateEvent(OnUpdate);
            OverClickTimeChangeBgm();
            Log.Info("=========点击礼物盒=========", Color.red);
            
            // Evaluate applies the frame at the new time before Play continues from there.
            _director.time = _waitClickTime;
            _director.Evaluate();
            _director.Play();
            
            if (_finishHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_finishHandler);
            }

            // Replaces any earlier finish timer with one for the remaining length. For example,
            // with a length of 10 s and a click time of 4 s, Finish runs 6 s after the click.
            _finishHandler = ChineseCharacterUtility.Invoke(RefSObject,Finish,_directorLength-_waitClickTime);
        }

        private void OverClickTimeChangeBgm()
        {
            // Set before the action is invoked, so re-entry from OnUpdate or ClickDown is blocked
            // even if the action takes a while.
            _isOverClickTime = true;
            AppCore.Facade.SendNotification("premiuminteractionstepcmds_hide_timeline_click");
            _overClickTimeAction.Invoke();
        }
        
        protected override void CommonFinish()
        {
            base.CommonFinish();
            gameObject.UnHandleUpdateEvent(OnUpdate);
            // Closes the effect window only if it finished loading. The window may still be
            // loading when the timeline ends.
            if (_isUILoaded)
            {
                AppCore.UI.Close(UIs.WndShowClickEffect); 
            }
            
        }

    }
}
