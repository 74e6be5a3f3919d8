/*
 * Holds the map's checkpoint widgets, current checkpoint and path geometry as callers set them. It
 * also chooses where the character stands and which checkpoint is next, from progress in
 * StorageCommonDataProxy, GameProxy and StoryMapProxy. The proxies are fetched on registration, so
 * the lookups need the proxy registered and SetCheckpointWidget called first. Every lookup
 * resolves through GetCheckpoint's match on lesson id and checkpoint type.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapPathProxy : BaseProxy
    {
        public new const string NAME = nameof(StoryMapPathProxy);

        private StorageCommonDataProxy _commonDataProxy;
        private GameProxy _gameProxy;

        /// <summary>
        /// Read in GetCharacterPosition: when set and a last-entered checkpoint exists, the test
        /// checkpoint of the previous lesson is chosen first.
        /// </summary>
        public bool isSkipToEnd = false;//跳过终点站  这是跳过的确认弹窗中关闭不播放动画，打开测试弹窗的必要条件
        public bool isAutoMoveToBossCheckPoint = false;
        public StoryMapCheckpointWidget[] CheckpointWidgets { get; private set; }
        public StoryMapCheckpointWidget CurrentCheckpoint { get;  private set; }
        public Vector3[] PathPoints { get;  private set; }
        public float PathLength { get;  private set; }

        public StoryMapPathProxy() : base(NAME)
        {

        }
        protected override void OnRegistered()
        {
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
        }
        protected override void OnRemoved()
        {

        }


        public void SetCheckpointWidget(StoryMapCheckpointWidget[] widgets)
        {
            CheckpointWidgets = widgets;
        }

        /// <summary>
        /// Besides storing the widget, this pushes it to GameProxy so its visible info updates at
        /// once.
        /// </summary>
        public void SetCurrentCheckpoint(StoryMapCheckpointWidget checkpointWidget)
        {
            CurrentCheckpoint = checkpointWidget;
            _gameProxy.UpdateVisibleInfo(CurrentCheckpoint);
        }

        public void SetPathPoints(Vector3[] points)
        {
            PathPoints = points;
        }

        public void SetPathLength(float length)
        {
            PathLength = length;
        }
        
        /// <summary>
        /// Linear scan that returns the first widget matching both lesson id and type, or null when
        /// nothing is set or nothing matches.
        /// </summary>
        public StoryMapCheckpointWidget GetCheckpoint(int lessonId, StoryMapProxy.CheckpointType type)
        {
            if (CheckpointWidgets == null || CheckpointWidgets.Length <= 0)
            {
                return null;
            }

            for (int i = 0; i < CheckpointWidgets.Length; i++)
            {
                if (CheckpointWidgets[i].Data.lessonId == lessonId && CheckpointWidgets[i].Data.checkpointType == type)
                {
                    return CheckpointWidgets[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Rules are tried in order and the first hit wins; fixed indexes such as Length - 2 assume
        /// at least two widgets. Null comes back only when no widgets are set.
        /// </summary>
        public StoryMapCheckpointWidget GetCharacterPosition(bool isStandStart)
        {
            if (CheckpointWidgets == null)
            {
                return null;
            }
            var storyMapProxy = AppCore.Facade.GetProxy<StoryMapProxy>(StoryMapProxy.NAME) as StoryMapProxy;
            var maxLessonId = _commonDataProxy.CurrentLessonId;
            // Map 1 during the first-checkpoint guide, an explicit start request, or a locked map
            // all pin the character to the first widget.
            if ((storyMapProxy.mapId == 1 && _gameProxy.IsGuideFirstCheckpoint()) || isStandStart || storyMapProxy.MapLearnState == MapState.未解锁)
            {
                return CheckpointWidgets[0];
            }

            var bossLesson = storyMapProxy.GetShowingBossLesson();
            if (storyMapProxy.mapId == 2 && AppCore.Facade.GetProxy<StorageGuideDataProxy>(StorageGuideDataProxy.NAME).IsVipDisplayBoss == false &&  maxLessonId <= bossLesson)
            {
                // Map 2 with the boss not yet displayed and progress not past the boss lesson: a
                // boss lesson id of 7 gives the second widget, any other the first.
                return bossLesson == 7 ? CheckpointWidgets[1] : CheckpointWidgets[0];
            }
            if (_gameProxy.LastEnterCheckpoint != null)
            {
                if (isSkipToEnd)
                {
                    // Uses the test checkpoint one lesson back, e.g. current lesson 5 gives the
                    // test checkpoint of lesson 4.
                    var cp = GetCheckpoint(maxLessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
                    if (cp != null)
                    {
                        return cp;
                    }
                }
                
                //是最后一个测试 && 并不是完成所有课程 && 未通关
                if (_commonDataProxy.CurrentLessonId == AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetChapterMaxCheckpoint(storyMapProxy.mapId) + 1 && _gameProxy.IsAllFinishLearn() == false && storyMapProxy.MapLearnState == MapState.学习中)
                {
                    //通关判断  错关判断  回答链接
                    if (_gameProxy.CheckIsFinishedBeforeTesting(maxLessonId))
                    {
                        // Reached when the current lesson is one past the chapter maximum (e.g.
                        // maximum 10, current 11), the map is still in progress and not all
                        // learning is done.
                        return CheckpointWidgets[CheckpointWidgets.Length - 2];
                    }
                    var cp = GetCheckpoint(maxLessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
                    if (cp != null)
                    {
                        return cp;
                    }
                }
                
                // Otherwise return to the last entered checkpoint, and if it is no longer among
                // the widgets, fall through to the progress rules below.
                var widget = GetCheckpoint(_gameProxy.LastEnterCheckpoint.lessonId,
                    _gameProxy.LastEnterCheckpoint.checkpointType);
                if (widget != null)
                {
                    return widget;
                }
            }

            // A finished map always puts the character on the last widget.
            if (storyMapProxy.MapLearnState == MapState.已完成学习)
            {
                return CheckpointWidgets[CheckpointWidgets.Length - 1];
            }

            //是否完成所有点  Day10 未通关站点判断
            var chapterMaxLesson = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").GetChapterMaxCheckpoint(storyMapProxy.mapId);
            // Unfinished work before testing points at the previous lesson's test checkpoint or
            // the first widget. Progress past the chapter maximum gives the second-to-last widget,
            // otherwise the current lesson's normal checkpoint.
            if (_gameProxy.CheckIsFinishedBeforeTesting(maxLessonId) == false)
            {
                var cp = GetCheckpoint(maxLessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
                if (cp != null)
                {
                    return cp;
                }
                return CheckpointWidgets[0];
            }
            else if (maxLessonId > chapterMaxLesson)
            {
                return CheckpointWidgets[CheckpointWidgets.Length - 2];
            }
            else
            {
                var cp = GetCheckpoint(maxLessonId, StoryMapProxy.CheckpointType.普通关卡);
                if (cp != null)
                {
                    return cp;
                }
            }

            return CheckpointWidgets[0];
        }
        
        //获取下一个可学习点位
        public StoryMapCheckpointWidget GetNextCheckpoint()
        {
            // Same progress rule as above but with no fallbacks, so the result can be null.
            var maxLessonId = _commonDataProxy.CurrentLessonId;
            if (_gameProxy.CheckIsFinishedBeforeTesting(maxLessonId) == false)
            {
                return GetCheckpoint(maxLessonId - 1, StoryMapProxy.CheckpointType.测试关卡);
            }
            
            return GetCheckpoint(maxLessonId, StoryMapProxy.CheckpointType.普通关卡);
        }
        /// <summary>
        /// 获取boss点位
        /// </summary>
        public StoryMapCheckpointWidget GetBossCheckpoint()
        {
            // First widget of Boss type, or null if none; CheckpointWidgets must already be set.
            for (int i = 0; i < CheckpointWidgets.Length; i++)
            {
                if (CheckpointWidgets[i].Data.checkpointType == StoryMapProxy.CheckpointType.Boss关卡)
                {
                    return CheckpointWidgets[i];
                }
            }
            return null;
        }
    }
}
