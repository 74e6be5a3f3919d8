/*
 * Holds one training game row of nine cells, parsed by position into six strings, an IsFree bool
 * and the ints TrainCount, MaxCount and Order.
 */
using System.Collections.Generic;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.Table
{
    public class TrainingGameData : BaseSheet
    {
        public string TYPE { get; private set; }  = "";
        
        public string EName { get; private set; }  = "";

        public string CName { get; private set; }  = "";
        
        public string RoomType { get; private set; }  = "";
        

        public bool IsFree { get; private set; } 
        
        public int TrainCount { get; private set; } 
        
        public int MaxCount { get; private set; }

        public string PlayType { get; private set; } = "";
        public int Order { get; private set; } 

        public override int PropertyCount()
        {
            return 9;
        }
        
        /// <summary>
        /// PlayType is read from column 4, before IsFree, although it is declared after MaxCount.
        /// Moving a declaration changes nothing, but moving a read changes which cell fills which
        /// property.
        /// </summary>
        public override void SetValues(IReadOnlyList<string> values)
        {
            TYPE = Finder.ToString(values[0]);
            EName =  Finder.ToString(values[1]);
            CName =  Finder.ToString(values[2]);
            RoomType =  Finder.ToString(values[3]);
            PlayType =  Finder.ToString(values[4]);
            // IsFree goes through ToBool. TrainCount and MaxCount are separate int cells, and
            // nothing here keeps one at or below the other.
            IsFree =  Finder.ToBool(values[5]);
            TrainCount =  Finder.ToInt(values[6]);
            MaxCount =  Finder.ToInt(values[7]);
            Order =  Finder.ToInt(values[8]);
        }
    }
}
