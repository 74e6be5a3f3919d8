/*
 * Reads a child's learning totals from a server dictionary: total words learned, days learned and
 * words learned today.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 获取宝贝的学习数据结果类
    /// </summary>
    public class BabyLearnedDataResult : IServerResult
    {
        /// <summary>
        /// 汉字学习的总数
        /// </summary>
        public int LearnedWordsNum { get; private set; }

        /// <summary>
        /// 学习的天数
        /// </summary>
        public int LearnedDaysNum { get; private set; }

        /// <summary>
        /// 今天学习的个数
        /// </summary>
        public int TodayLearnedNum { get; private set; }

        /// <summary>
        /// Leaves all three counts at 0 when there is no server data to read.
        /// </summary>
        public BabyLearnedDataResult()
        {
            
        }
        
        public BabyLearnedDataResult(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dictData = jsonObject.AsDictionary();
            // All three keys are read without presence checks.
            this.LearnedWordsNum = dictData["learnedWordsNum"].AsInt();
            this.LearnedDaysNum = dictData["learnedDaysNum"].AsInt();
            this.TodayLearnedNum = dictData["todayLearnedNum"].AsInt();
        }
    }
}
