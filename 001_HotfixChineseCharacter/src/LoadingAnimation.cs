/*
 * Runs the scene-switch loading screen and watches it for a timeout. CurrentToLoadingPhase hides
 * the TV cursor on TV devices, records the start time, instantiates the loading view from res and
 * starts a self-rescheduling check. Every 500 ms the check adds 0.5 to a counter, and it fires the
 * timeout once the counter exceeds the limit for the device. The shared _view field is the loop's
 * stop signal: Dispose, the timeout and TargetPhaseComplete all null it. TargetPhaseComplete also
 * reports the elapsed load time for sceneName.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    public class LoadingAnimation : XPI.Scene.ISwitchSceneAnimation
    {
        private LoadingView _view;
        public GameObject res;
        public string sceneName;
        private float _time;
        private System.Action _timeOutCallback;
        /// <summary>
        /// Seconds of loading counted so far by the check loop, in steps of 0.5; reset each time a
        /// loading phase starts.
        /// </summary>
        private float _checkLoadingTime = 0;

        public void SetTimeOutCallback(System.Action timeOutAction)
        {
            _timeOutCallback = timeOutAction;
        }

        public void Dispose()
        {
            _view?.Dispose();
            _view = null;
            _timeOutCallback = null;
        }

        public async Task CurrentToLoadingPhase()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification("appcmd_change_television_cursor", TelevisionCursorGlobal.CursorChangeType.None, new Vector3(0.8f, 0.8f, 0.8f));
            }
            // Real time is used so that timescale changes during loading don't skew the reported
            // duration.
            _time = Time.realtimeSinceStartup;
            _checkLoadingTime = 0;
            await Task.CompletedTask;
            _view = new LoadingView(res);
            CheckLoadingTime();
        }

        /// <summary>
        /// Checks again after each await because the view may have been disposed while waiting; a
        /// null view or res ends the loop silently.
        /// </summary>
        private async void CheckLoadingTime()
        {
            if (_view == null || res == null)
            {
                return;
            }

            await Task.Delay(500);
            if (_view == null || res == null)
            {
                return;
            }

            _checkLoadingTime += 0.5f;
            // With the 30 s limit, the 61st tick (counter 30.5) is the first one to exceed it, so
            // the timeout fires about 30.5 s after loading starts.
            if (_checkLoadingTime > GetCheckLoadTime())
            {
                LoadTimeOut();
            }
            else
            {
                CheckLoadingTime();
            }
        }

        /// <summary>
        /// Clears the scene system through XPI.Scene.ForceClear before invoking the caller's
        /// callback, then destroys the view, which also stops the check loop.
        /// </summary>
        private void LoadTimeOut()
        {
            Debug.LogError("bblog 加载超时了 应该出错了");
            XPI.Scene.ForceClear();
            _timeOutCallback?.Invoke();
            _view?.Dispose();
            _view = null;
        }

        /// <summary>
        /// Devices not rated High performance get 45 s instead of 30 s before loading counts as
        /// timed out.
        /// </summary>
        private int GetCheckLoadTime()
        {
            if (Perf.Overall != PerfLevel.High)
            {
                return 45;
            }
            else
            {
                return 30;
            }
        }

        public Task LoadingPhaseComplete()
        {
            return Task.CompletedTask;
        }

        public Task LoadingToTargetPhase()
        {
            return Task.CompletedTask;
        }

        public Task TargetPhaseComplete()
        {
            //加载结束删除LoadingView
            _view.Dispose();
            _view = null;
            var timeTotal = Time.realtimeSinceStartup - _time;
            //保存并上传统计
            var sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            sharjahEventProxy.SendLoadingTime(sceneName, timeTotal);
            return Task.CompletedTask;
        }
    }
}
