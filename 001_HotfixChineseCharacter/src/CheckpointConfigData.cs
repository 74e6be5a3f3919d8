/*
 * Holds one checkpoint's game settings as properties that are read-only outside the class, copied
 * field by field from a CheckpointGame table row or left at zero and empty strings by the
 * parameterless constructor. After construction, the Change methods are the only way to rewrite
 * them, each replacing a related group of values in one call. The file also declares a plain
 * holder of five integer fields.
 */
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter
{
    public class CheckpointConfigData
    {
        public int Checkpoint { get; private set; } = 0;
        public string SpriteOrGiftID { get; private set; } = "";
        public string GameType { get; private set; } = "";
        public string TrainStr { get; private set; } = "";
        public string UnitTestStr { get; private set; } = "";
        public string LearnType { get; private set; } = "";
        public string WriteInteractionType { get; private set; } = "";
        public string ReadInteractionType { get; private set; } = "";
        public int PremiumLessonID { get; private set; } = 0;

        public CheckpointConfigData()
        {

        }

        public CheckpointConfigData(CheckpointGame data)
        {
            // The table's WInteractionType and RInteractionType map onto the write and read
            // properties.
            Checkpoint = data.CHECKPOINT;
            SpriteOrGiftID = data.SpriteOrGiftID;
            GameType = data.GameType;
            TrainStr = data.TrainStr;
            UnitTestStr = data.UnitTestStr;
            LearnType = data.LearnType;
            WriteInteractionType = data.WInteractionType;
            ReadInteractionType = data.RInteractionType;
            PremiumLessonID = data.PremiumLessonID;
        }

        /// <summary>
        /// Overwrites the learn type and both interaction types together; any argument may be null,
        /// which is stored as given.
        /// </summary>
        public void ChangeWriteAndRead(string lType, string wType, string rType)
        {
            LearnType = lType;
            WriteInteractionType = wType;
            ReadInteractionType = rType;
        }

        public void ChangePremiumLessonID(int id)
        {
            PremiumLessonID = id;
        }

        /// <summary>
        /// Replaces the game type along with its sprite or gift id, so IsGift reflects the new id
        /// afterward.
        /// </summary>
        public void ChangeGameType(string type, string sprite)
        {
            GameType = type;
            SpriteOrGiftID = sprite;
        }

        /// <summary>
        /// True only on an exact, case-sensitive match with the fixed marker string; SpriteOrGiftID
        /// must not be null here, since Equals is called on it.
        /// </summary>
        public bool IsGift()
        {
            return SpriteOrGiftID.Equals("礼物盒");
        }
    }

    public class LessonClassifyData
    {
        public int type1;
        public int type2;
        public int type3;
        public int type4;
        public int type5;
    }
}
