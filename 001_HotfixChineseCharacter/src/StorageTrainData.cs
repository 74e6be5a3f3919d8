using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    public class StorageTrainData
    {
        /// <summary>
        /// 阶段复习间隔
        /// </summary>
        public int stageDistance;
        /// <summary>
        /// 阶段复习成绩
        /// </summary>
        public List<string> stageAccuracys;

        public int isRecommend;
        public List<PlayType> stageTypes;
        public RoomWordRange roomRange;

        /// <summary>
        /// Defaults: interval 5, recommendation on, all learned characters in range.
        /// </summary>
        public StorageTrainData()
        {
            stageDistance = 5;
            stageAccuracys = new List<string>();
            isRecommend = 1;
            stageTypes = new List<PlayType>();
            roomRange = RoomWordRange.所有已学字;
        }

        /// <summary>
        /// Repairs data deserialized without these fields; a zero interval is treated as unset.
        /// </summary>
        public void CheckData()
        {
            if (stageDistance == 0)
            {
                stageDistance = 5;
            }
            stageAccuracys ??= new List<string>();
            stageTypes ??= new List<PlayType>();
        }
    }
}
