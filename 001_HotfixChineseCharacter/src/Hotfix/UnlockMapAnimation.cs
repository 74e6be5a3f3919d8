/*
 * Plays a map-unlock transition across the scene-switch animation phases. The first phase hides
 * the TV remote cursor and builds an UnlockMapView over the mask object res. The loading-complete
 * phase times two audio sources and the timeline, and the final phase hides and disposes the view.
 * mapID and res must be set before CurrentToLoadingPhase, and the phases must run in order,
 * because the later phases use _view.
 */
using System;
using System.Threading.Tasks;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix
{
    public class UnlockMapAnimation : ISwitchSceneAnimation
    {
        private UnlockMapView _view;
        public int mapID; // 新地图ID
        public GameObject res; // 遮罩物体
        public async Task CurrentToLoadingPhase()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
            await Task.CompletedTask;
            _view = new UnlockMapView(res);
        }

        public async Task LoadingPhaseComplete()
        {
            // Timeline: source1 plays at 1.4 s, source2 at 2.3 s, and the timeline stops at
            // timelineDuration. With timelineDuration = 5, the last wait is 5 - 2.3 = 2.7 s; a
            // timelineDuration below 2.3 gives a negative delay.
            var timelineDuration = _view.Init(mapID);
            await UniTask.Delay(TimeSpan.FromSeconds(1.4f));
            if (_view.source1 != null)
            {
                _view.source1.Play();
            }
            await UniTask.Delay(TimeSpan.FromSeconds(0.9f));
            if (_view.source2 != null)
            {
                _view.source2.Play();
            }
            await UniTask.Delay(TimeSpan.FromSeconds(timelineDuration - 2.3f));
            _view.StopTimeline();
            _view.ShowMask();
            // The closing 0.76 s wait keeps this phase open after the mask is shown.
            await UniTask.Delay(TimeSpan.FromSeconds(0.76f));
        }

        public Task LoadingToTargetPhase()
        {
            return Task.CompletedTask;
        }

        public async Task TargetPhaseComplete()
        {
            _view.Hide();
            // Waits 0.55 s after Hide before disposing; _view is null afterwards, so this phase
            // can run only once per CurrentToLoadingPhase.
            await UniTask.Delay(TimeSpan.FromSeconds(0.55f));
            _view.Dispose();
            _view = null;
        }
    }
}
