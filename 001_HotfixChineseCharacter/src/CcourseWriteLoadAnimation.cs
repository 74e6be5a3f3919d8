/*
 * Shows a loading screen from the res prefab during a scene switch and watches for a stalled load.
 * CurrentToLoadingPhase stamps the start time, spawns the view and starts a poll that rechecks
 * every 500 ms. Once the limit passes, the poll force-clears the scene, runs the fail callback and
 * destroys the view. TargetPhaseComplete destroys and nulls the view, which ends the poll on its
 * next tick.
 */
using System;
using System.Threading.Tasks;
using Hotfix.ChineseCharacter;
using UnityEngine;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter
{
    public class CcourseWriteLoadAnimation : XPI.Scene.ISwitchSceneAnimation
    {
        private CcourseWriteLoadView _view;
        public GameObject res;
        private Action _failCallback;
        private const float _loadingDelayPhaseTime = 1f; //动画结束后保持多久回调
        private float _time;

        public void SetFailCallback(Action failAction){ _failCallback = failAction; }

        //加载超时
        private void LoadTimeOut()
        {
            Debug.LogError("bblog 加载超时了 应该出错了");
            XPI.Scene.ForceClear();
            _failCallback?.Invoke();
            _view?.Dispose();
        }

        private async void CheckLoadingTime()
        {
            if (_view == null || res == null)
                return;
            await Task.Delay(500);
            if (_view == null || res == null)
                return;
            if (Time.realtimeSinceStartup - _time > GetCheckLoadTime())
                LoadTimeOut();
            else
                CheckLoadingTime();
        }

        /// <summary>
        /// Limit in seconds of real time: 45, or 30 when Perf.Overall is PerfLevel.Low.
        /// </summary>
        private int GetCheckLoadTime()
        {
            if (Perf.Overall != PerfLevel.Low)
                return 45;
            return 30;
        }

        /// <summary>
        /// res must be assigned before this runs; if it is null the poll returns at once and no
        /// timeout applies.
        /// </summary>
        public async Task CurrentToLoadingPhase()
        {
            _time = Time.realtimeSinceStartup;
            await Task.CompletedTask;
            _view = new CcourseWriteLoadView(res);
            CheckLoadingTime();
        }

        public Task LoadingPhaseComplete()
        {
            return Task.CompletedTask;
        }
        
        public Task LoadingToTargetPhase()
        {
            return Task.Delay(TimeSpan.FromSeconds(_loadingDelayPhaseTime));
        }

        public Task TargetPhaseComplete()
        {
            _view.Dispose();
            _view = null;
            return Task.CompletedTask;
        }
    }
}
