/*
 * One answer record in a unit test: question type, result, word and word group, starting as 未答
 * with no word.
 */
namespace Hotfix.ChineseCharacter
{
   
    public class UnitTestingPlayerData
    {
        public AnswerQuestionType AnswerQuestionType { get; set; }
        public AnswerResultType AnswerResultType { get; set; }
        public string Word { get; set; }

        public string WordGroup { get; set; }

        public UnitTestingPlayerData() {
            AnswerResultType=AnswerResultType.未答;
            Word = null;
        }
    }

}
