/*
 * Tracks the state of one homeland building: its type and its lock, new and first-enter flags. A
 * record is built fresh for a type, copied, or read from JSON, and UpdateBuildData merges another
 * record in by clearing flags only.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class HomelandBuildData : IServerResult
    {
        public HlBuildingType type;
        public bool isLock;
        public bool isNew;
        public bool isFirstEnter;

        public HomelandBuildData()
        {
            
        }
        
        public HomelandBuildData(HomelandBuildData data)
        {
            type = data.type;
            isLock = data.isLock;
            isNew = data.isNew;
            isFirstEnter = data.isFirstEnter;
        }

        public HomelandBuildData(HlBuildingType bType)
        {
            type = bType;
            isLock = false;
            isNew = isFirstEnter = true;
        }

        public HomelandBuildData(BBJsonObject obj)
        {
            Format(obj);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            // The type is stored in JSON as its integer value and cast back.
            type = (HlBuildingType)dic["type"].AsInt();
            isLock = dic["isLock"].AsBool();
            isNew = dic["isNew"].AsBool();
            isFirstEnter = dic["isFirstEnter"].AsBool();
        }

        /// <summary>
        /// Each flag moves only from true to false, so a true in data never sets one again. For
        /// example, isLock true here and false in data gives false and returns true.
        /// </summary>
        public bool UpdateBuildData(HomelandBuildData data)
        {
            bool hasChange = false;
            if (isLock && !data.isLock)
            {
                isLock = false;
                hasChange = true;
            }
            if (isNew && !data.isNew)
            {
                isNew = false;
                hasChange = true;
            }
            if (isFirstEnter && !data.isFirstEnter)
            {
                isFirstEnter = false;
                hasChange = true;
            }
            return hasChange;
        }

        
    }

    
}
