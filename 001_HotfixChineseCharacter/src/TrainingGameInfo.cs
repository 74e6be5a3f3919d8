/*
 * Plain data holders for the training screens: the selected training game with its table row, a
 * selected lab course, and the room type and scroll position saved when leaving the exercise room.
 * Their constructors only set defaults.
 */
using TrainingGameData = Hotfix.ChineseCharacter.Table.TrainingGameData;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 训练游戏界面选中的信息
    /// </summary>
    public class TrainingGameInfo
    {
        public TrainingItemType itemType;
        public PlayType playType;
        public TrainingGameData data;
        public TrainingGameInfo()
        {
            // These defaults stand until a caller assigns the real item type, play type and table
            // row.
            itemType = TrainingItemType.RoastChicken;
            playType = PlayType.Listen;
            data = new();
        }
    }

    /// <summary>
    /// 课程界面实验室课程选择
    /// </summary>
    public class TrainingCourseInfo
    {
        public int courseIndex;
        public StoryCheckpointProgressType gameType;
        public string name;
        public TrainingCourseInfo()
        {

        }
    }

    /// <summary>
    /// 玩法课程界面精灵训练注意的内容
    /// </summary>
    public class TrainExerciseRoomData
    {
        /// <summary>
        /// 点击退出按钮时训练游戏的类型
        /// </summary>
        public SpriteRoomTrainingType roomTrainingTypeOnLeaving;
        /// <summary>
        /// 退出训练场返回时，训练场滚动的位置
        /// </summary>
        public float roomContentPosXOnLeaving;
        public TrainExerciseRoomData()
        {
            // Before any exit is recorded, the room restores to the 汉字 training type at scroll
            // position 0.
            roomTrainingTypeOnLeaving = SpriteRoomTrainingType.汉字;
            roomContentPosXOnLeaving = 0;
        }
    }
}
