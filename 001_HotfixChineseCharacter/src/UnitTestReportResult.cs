/*
 * Parses a unit test report down three levels. The report wraps a testLearnData object, which
 * holds a wordTestData list with one right count and one wrong count per character. Each level's
 * constructor calls its own Format. A missing outer dictionary still produces a TestLearnData,
 * whose array is then empty rather than null.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class UnitTestReportResult : IServerResult
    {
        public TestLearnData testLearnData;
        
        public UnitTestReportResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            var dataDic = jsonObject?.AsDictionary();
            if(dataDic == null)
            {
                // Passing null routes into TestLearnData's empty-array branch. After this Format
                // returns, testLearnData and its wordTestData are therefore non-null.
                testLearnData = new TestLearnData(null);
            }
            else{
                testLearnData = new TestLearnData(dataDic["testLearnData"]);
            }
        }
    }
    /// <summary>
    /// "testLearnData": {
    ///   "wordTestData": [
    ///     {
    ///       "word": "犬",
    ///       "rightCount": 2,
    ///       "wrongCount": 0
    ///     }
    ///   ]
    /// }
    /// </summary>
    public class TestLearnData : IServerResult
    {
        public WordTestData[] wordTestData;
        public TestLearnData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dataDic = jsonObject?.AsDictionary();
            if(dataDic == null) {
                wordTestData = System.Array.Empty<WordTestData>();
                return;
            }
            
            // wordTestData is read without a key check. A zero-length list returns right after the
            // empty array is created.
            var list = dataDic["wordTestData"].AsList();
            
            wordTestData = new WordTestData[list.Count];
            if(wordTestData.Length == 0) {
                return;
            }
            
            for (int i = 0; i < wordTestData.Length; i++) {
                wordTestData[i] = new WordTestData(list[i]);
            }
        }
    }
    
    public class WordTestData : IServerResult
    {
        /// <summary>
        /// 字
        /// </summary>
        public string word;
        /// <summary>
        /// 正确次数
        /// </summary>
        public int rightCount;
        /// <summary>
        /// 错误次数
        /// </summary>
        public int wrongCount;

        public WordTestData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            var dataDic = jsonObject?.AsDictionary();
            if(dataDic == null) {
                return;
            }
            
            // All three keys are read without presence checks. A null input leaves word null and
            // both counts at 0.
            word = dataDic["word"].AsString();
            rightCount = dataDic["rightCount"].AsInt();
            wrongCount = dataDic["wrongCount"].AsInt();
        }
    }
}
