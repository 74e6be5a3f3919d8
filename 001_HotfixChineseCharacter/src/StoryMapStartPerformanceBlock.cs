/*
 * Plays the story map's opening boss performance as soon as the block is registered. It first
 * fetches the download and path proxies. It then either skips to the end state or runs a timed
 * async sequence: hide the checkpoint boards, load a boss prefab, aim it at the lesson 1–3
 * checkpoints, play effects, voice and sound, then restore the camera and UI. Both routes finish
 * by sending FIRST_DISPLAY_BOSS_AND_SPRITE_END.
 */
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.StoryMap;
using UnityEngine;
using XPI;
using static XPI.Res;
namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 起始开场演出
    /// </summary>
    public class StoryMapStartPerformanceBlock : BlockMediator
    {
        public const string NAME = "StoryMapStartPerformanceBlock";

        private StoryMapPathProxy _pathProxy;
        private SegmentDownloadProxy _downloadProxy;

        public StoryMapStartPerformanceBlock() : base(NAME)
        {

        }

        public override List<string> ListenNotices() { return null; }
        public override void HandleNotices(string name, object[] args) { }
        public override List<PureMVC.Interfaces.IProxy> RegisterProxies() { return null; }
        public override Dictionary<string, System.Type> RegisterCommandTypes() { return null; }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Both proxies must be fetched before branching, because NoBossEnter and ShowSprites
            // both read _pathProxy.
            _downloadProxy = Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            _pathProxy = Facade.GetProxy<StoryMapPathProxy>(StoryMapPathProxy.NAME);

            // The boss prefab is loaded from the storymapboss segment. The performance is skipped
            // on a preinstall or while that segment still needs updating.
            if (ChineseCharacterUtility.IsPreinstall() || _downloadProxy.CheckNeedUpdateSegment("storymapboss", false))
            {
                NoBossEnter();
                return;
            }
            // ShowSprites is async void, so OnRegistered returns at once. Its fixed delays alone
            // add up to 9.32 seconds, plus the time for the throw, voice and sound.
            ShowSprites();
        }

        void NoBossEnter()
        {
            // Needs at least one path point, since index 0 is read without a check.
            SendNotification(StoryMapCmds.CAMERA_LOOK_TO_TARGET, _pathProxy.PathPoints[0]);
            SendNotification(StoryMapCmds.FIRST_DISPLAY_BOSS_AND_SPRITE_END);
        }

        async void ShowSprites()
        {
            // The UI moved out here is moved back in before the final notification.
            SendNotification(StoryMapCmds.MOVE_OUT_UI);
            HideBoard();
            var s1 = GetTargetCheckpoint(1);
            var s2 = GetTargetCheckpoint(2);
            var s3 = GetTargetCheckpoint(3);
            // Each Destroyed check ends the sequence early if the block is torn down
            // mid-performance. In that case the end notifications are not sent.
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.5f, cancellationToken: Token);
            if (Destroyed) return;
            // CreateBoss returns null if the block was destroyed during loading, so the next check
            // guards the use of boss.
            var boss = await CreateBoss();
            if (Destroyed) return;
            boss.SetTargetPos(s1, s2, s3);
            await boss.PlayBossThrow();
            if (Destroyed) return;
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.95f, cancellationToken: Token);
            // The voice is awaited, so the following delays start only after it finishes.
            await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00029.ogg", Token);
            if (Destroyed) return;
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.2f, cancellationToken: Token);
            if (Destroyed) return;
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.1f, cancellationToken: Token);
            if (Destroyed) return;
            boss.ShowBenEffect();
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.4f, cancellationToken: Token);

            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(5.8f, cancellationToken: Token);
            if (Destroyed) return;
            await Audio.Sound.PlayAsync("_com#storymap/audio/sound/sfxcgdt01029.ogg", Token);
            if (Destroyed) return;
            boss.ShowBenTrailing03();
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.57f, cancellationToken: Token);
            if (Destroyed) return;
            await Cysharp.Threading.Tasks.UniTask.DelaySeconds(0.8f, cancellationToken: Token);
            if (Destroyed) return;
            // The boss is hidden but not destroyed.
            boss.gameObject.SetActive(false);
            SendNotification(StoryMapCmds.CAMERA_LOOK_TO_TARGET, _pathProxy.PathPoints[0]);
            SendNotification(StoryMapCmds.MOVE_IN_UI);
            SendNotification(StoryMapCmds.FIRST_DISPLAY_BOSS_AND_SPRITE_END);
        }

        /// <summary>
        /// Returns the first 普通关卡 checkpoint whose lessonId matches. If none matches, it falls back
        /// to CheckpointWidgets[0], so the array must not be empty. For example, with lesson 2
        /// widgets of types [other, 普通关卡], the second one is returned.
        /// </summary>
        StoryMapCheckpointWidget GetTargetCheckpoint(int lessonId)
        {
            var target = _pathProxy.CheckpointWidgets[0];
            for (int i = 0; i < _pathProxy.CheckpointWidgets.Length; i++)
            {
                if (_pathProxy.CheckpointWidgets[i].Data.lessonId == lessonId && _pathProxy.CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    target = _pathProxy.CheckpointWidgets[i];
                    break;
                }
            }
            return target;
        }

        /// <summary>
        /// 大笨call
        /// </summary>
        async Cysharp.Threading.Tasks.UniTask<StoryMapBossStartPerformanceWidget> CreateBoss()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("storymapboss.seg/prefab/bossbenstartperformance.prefab", Token);
            if (Destroyed) return null;

            var go = GameObject.Instantiate(res.Result);
            // The instance is forced active whatever active state the prefab was saved with.
            go.SetActive(true);
            var widget = AddWidget<StoryMapBossStartPerformanceWidget>(go.transform);

            return widget;
        }

        /// <summary>
        /// 隐藏board
        /// </summary>
        void HideBoard()
        {
            for (int i = 0; i < _pathProxy.CheckpointWidgets.Length; i++)
            {
                // Only 普通关卡 checkpoints have their boards hidden. Nothing in this block shows them
                // again.
                if (_pathProxy.CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    _pathProxy.CheckpointWidgets[i].HideBoard();
                }
            }
        }
    }
}
