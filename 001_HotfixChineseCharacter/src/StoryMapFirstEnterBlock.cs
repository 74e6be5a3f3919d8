/*
 * Plays the story map's first-entry sequence. On registration it checks whether the boss segment
 * needs an update. If not, it drops the boss onto the boss checkpoint, plays a voice line and
 * places the creatures. If it does, it skips the boss and only places the creatures. A creature
 * whose segment needs an update gets an egg and a silent download instead. After each await the
 * sequence checks Destroyed, so it stops if the block is removed partway through.
 */
using static XPI.Aud;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.StoryMap;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using static Hotfix.AppCore;

namespace Hotfix.ChineseCharacter
{
    public class StoryMapFirstEnterBlock : BlockMediator
    {
        public new const string NAME = "StoryMapFirstEnterBlock";
        private StoryMapPathProxy _pathProxy;
        private StoryMapProxy _mapProxy;
        private ConfigProxy _configProxy;
        private SegmentProxy _segmentProxy;
        private SegmentDownloadProxy _downloadProxy;

        public StoryMapFirstEnterBlock() : base(NAME){}

        /// <summary>
        /// No proxies, commands or notices are registered here; this block only runs the entry
        /// sequence using proxies fetched in OnRegistered.
        /// </summary>
        public override System.Collections.Generic.List<PureMVC.Interfaces.IProxy> RegisterProxies()=>null;

        public override System.Collections.Generic.Dictionary<string,System.Type> RegisterCommandTypes()=>null;

        public override System.Collections.Generic.List<string> ListenNotices()=>null;

        public override void HandleNotices(string name, params object[] args){}

        protected override void OnRegistered()
        {
            _pathProxy = Facade.GetProxy<StoryMapPathProxy>(nameof(StoryMapPathProxy));
            _mapProxy = Facade.GetProxy<StoryMapProxy>(nameof(StoryMapProxy));
            // ConfigProxy is looked up under the registered name "CommonProxy", not under its type
            // name.
            _configProxy = Facade.GetProxy<ConfigProxy>("CommonProxy");
            _segmentProxy = Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy));
            _downloadProxy = Facade.GetProxy<SegmentDownloadProxy>(nameof(SegmentDownloadProxy));
            // A pending update for the boss's segment ("storymapboss" or "storymapaddition") means
            // the boss prefab may be absent, so the boss sequence is skipped and only the creatures
            // are placed.
            if (_downloadProxy.CheckNeedUpdateSegment(_mapProxy.mapId < _configProxy.displayBenBenMapId ? "storymapboss" : "storymapaddition")==false)
                ShowSprites();
            else
                NoBossEnter();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Sends the end notification before the creatures appear, so listeners are released right
        /// away. Creature placement then follows after a 0.5 s pause.
        /// </summary>
        private async void NoBossEnter()
        {
            SendNotification(StoryMapCmds.CAMERA_LOOK_TO_TARGET, _pathProxy.PathPoints[0]);
            SendNotification(StoryMapCmds.FIRST_DISPLAY_BOSS_AND_SPRITE_END);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5),cancellationToken:Token);
            if (Destroyed)
                return;
            await CreateAllSprite();
        }
        /// <summary>
        /// Used only for map 1. For each creature checkpoint, the camera tweens there for 1 s
        /// before the creature or egg is placed, so the player sees each one appear.
        /// </summary>
        private async UniTask DisplaySprite()
        {
            foreach(var item in GetSpriteCheckpoint())
            {
                //移动摄像机
                SendNotification(StoryMapCmds.CAMERA_TWEEN_TO_TARGET, item.Key.transform.position, 1f);
                await UniTask.Delay(System.TimeSpan.FromSeconds(1), cancellationToken: Token);
                if (Destroyed)
                    break;
                // A pending update means the creature's assets may be missing, so an egg
                // placeholder is shown and the download starts.
                if (_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetSpriteSegmentCatalogName(item.Value)))
                    CreateEgg(item.Key, item.Value);
                else
                    item.Key.CreateSprite(item.Value);
            }
        }
        /// <summary>
        /// The boss checkpoint's board is hidden while the boss descends and shown again once it
        /// has landed.
        /// </summary>
        private async void ShowSprites()
        {
            var endCheckpoint = GetEndCheckpoint();
            endCheckpoint.HideBoard();
            SendNotification(StoryMapCmds.CAMERA_LOOK_TO_TARGET, endCheckpoint.transform.position);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5), cancellationToken: Token);

            if (Destroyed)
                return;
            var bossCkecpointWidget = await CreateBoss(endCheckpoint);
            // A null here means the block was destroyed or the boss failed to load. A failed load
            // shows the board again and goes on as if there were no boss.
            if (bossCkecpointWidget == null)
            {
                if (Destroyed) return;
                endCheckpoint.ShowBoard();
                NoBossEnter();
                return;
            }
            // Waits for the landing animation before raising the board and continuing.
            await bossCkecpointWidget.BossFromSky();
            if (Destroyed) return;

            endCheckpoint.RiseBoard();
            endCheckpoint.ShowBoard();


            // Map 1 gets a different voice line and a camera tour of each creature. Other maps
            // place all creatures at once.
            if (_mapProxy.mapId == 1)
            {
                await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00025.ogg", Token);
                await DisplaySprite();
            }
            else
            {
                await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vdt00017.ogg", Token);
                await CreateAllSprite();
            }
            // The camera returns to the first path point over 1 s and is then snapped there before
            // the sequence reports its end.
            SendNotification(StoryMapCmds.CAMERA_TWEEN_TO_TARGET,_pathProxy.PathPoints[0],1f);
            await UniTask.Delay(System.TimeSpan.FromSeconds(1),cancellationToken:Token);
            if (Destroyed) return;
            SendNotification(StoryMapCmds.CAMERA_LOOK_TO_TARGET, _pathProxy.PathPoints[0]);
            SendNotification(StoryMapCmds.FIRST_DISPLAY_BOSS_AND_SPRITE_END);
        }

        /// <summary>
        /// Same placement rule as DisplaySprite, but with no camera moves or delays.
        /// </summary>
        private async UniTask CreateAllSprite()
        {
            foreach(var item in GetSpriteCheckpoint())
            {
                if (_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetSpriteSegmentCatalogName(item.Value)))
                    CreateEgg(item.Key, item.Value);
                else
                    item.Key.CreateSprite(item.Value);
            }
        }
        /// <summary>
        /// Takes the second-to-last checkpoint by default, so at least two checkpoint widgets must
        /// exist. If that one is not a Boss checkpoint, the scan runs from the end for the last
        /// Boss checkpoint. If none is found, the default is kept. For example, with 5 widgets
        /// index 3 is tried first; if it isn't a Boss checkpoint but index 4 is, index 4 is
        /// returned.
        /// </summary>
        private StoryMapCheckpointWidget GetEndCheckpoint()
        {
            var s = _pathProxy.CheckpointWidgets;
            var result = s[s.Length - 2];
            if (result.Data.checkpointType != StoryMapProxy.CheckpointType.Boss关卡)
            {
                for (int i = _pathProxy.CheckpointWidgets.Length - 1; i > -1; i--)
                {
                    if (_pathProxy.CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
                    {
                        result = _pathProxy.CheckpointWidgets[i];
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Uses the same mapId comparison as OnRegistered to choose both the prefab and the widget
        /// type. For example, with displayBenBenMapId 5, map 3 gets boss_ben and
        /// StoryMapBossBenWidget, while map 5 gets bossdai and StoryMapBossDaiWidget.
        /// </summary>
        private async UniTask<StoryMapBossBaseWidget> CreateBoss(StoryMapCheckpointWidget endCheckpoint)
        {
            var bossPath = _mapProxy.mapId < _configProxy.displayBenBenMapId ?
                "storymapboss.seg/prefab/boss_ben.prefab" : "storymapaddition.seg/prefab/bossdai.prefab";
            var boss = await endCheckpoint.CreateBoss(bossPath, _mapProxy.mapId);
            if (Destroyed || boss == null)
                return null;
            // The boss object is deactivated before its widget is added.
            boss.SetActive(false);
            return _mapProxy.mapId < _configProxy.displayBenBenMapId ? AddWidget<StoryMapBossBenWidget>(boss.transform) : AddWidget<StoryMapBossDaiWidget>(boss.transform);
        }
        /// <summary>
        /// Collects only ordinary checkpoints whose lesson game type is one of the four creature
        /// types. Each is mapped to its lesson's SpriteOrGiftID, which the callers use as the
        /// creature id.
        /// </summary>
        private System.Collections.Generic.Dictionary<StoryMapCheckpointWidget, string> GetSpriteCheckpoint()
        {
            System.Collections.Generic.Dictionary<StoryMapCheckpointWidget, string> result = new System.Collections.Generic.Dictionary<StoryMapCheckpointWidget, string>();
            CheckpointGameType c;
            for (int i = _pathProxy.CheckpointWidgets.Length- 1; i > -1; i--)
            {
                c = _configProxy.GetCheckpointGameType(_pathProxy.CheckpointWidgets[i].Data.lessonId);
                if (_pathProxy.CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.普通关卡)
                {
                    if (c==CheckpointGameType.打精灵_草原 || c == CheckpointGameType.打精灵_沙漠 || c == CheckpointGameType.打精灵_雪地 || c == CheckpointGameType.粘纸片精灵)
                        result[_pathProxy.CheckpointWidgets[i]] = _configProxy.GetCheckpointGame(_pathProxy.CheckpointWidgets[i].Data.lessonId).SpriteOrGiftID;
                }
            }
            return result;
        }

        /// <summary>
        /// Called without await from the placement loops, so those loops do not wait for egg
        /// creation or downloads.
        /// </summary>
        private async void CreateEgg(StoryMapCheckpointWidget checkpointWidget, string spriteId)
        {
            //需要增加蛋的显示
            await checkpointWidget.CreateEgg(spriteId);
            var seg=_segmentProxy.GetSpriteSegmentName(spriteId);
            checkpointWidget.AutoDownloadSprite(seg);
            // The cast hands seg to the params parameter as the argument array itself, rather than
            // wrapping it as a single argument.
            SendNotification("segmentdownloadmanagecmds_download_segment_silence", (object[])seg);
            // The board is raised only after the egg has been created.
            checkpointWidget.RiseBoardForEgg();
        }
    }
}
