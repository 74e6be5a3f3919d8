/*
 * Holds one auto-training entry: its item type plus a word array sized up front, with every slot
 * starting as null.
 */
namespace Hotfix.ChineseCharacter
{
    public class TrainAutoItemData
    {
        public TrainingItemType itemType;
        public string[] words;
        
        public TrainAutoItemData(TrainingItemType itemType, int wordSum)
        {
            this.itemType = itemType;
            words = new string[wordSum];
        }
    }

    
}
