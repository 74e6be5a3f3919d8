/*
 * Parses one question entry from server JSON, and wraps either such a server question or a local
 * table question in QuestionData.
 */
using Babybus.Uno;
namespace Hotfix.ChineseCharacter
{
    public class QuestionInfos : IServerResult
    {
        public int questionID;
        //问题名称
        public string title;
        //是否常见问题0：否1：是
        public int isFrequent;
        //问题的内容指向URL
        public string contentUrl;
        //排序序号
        public int sortIndex;
        //问题配图路径
        public string iconUrl;

        public QuestionInfos(BBJsonObject jsonObject)
        {
        
            this.Format(jsonObject);
        
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dict = jsonObject.AsDictionary();
        
            // All six keys are read without presence checks; per its field note, isFrequent is 0
            // or 1.
            questionID = dict["questionID"].AsInt();
            title = dict["title"].AsString();
            isFrequent = dict["isFrequent"].AsInt();
            contentUrl = dict["contentUrl"].AsString();
            sortIndex = dict["sortIndex"].AsInt();
            iconUrl = dict["iconUrl"].AsString();
        }
    }

    /// <summary>
    /// Each constructor fills only one of serviceQuestion or localQuestion and leaves the other
    /// null. isLocal comes from the caller and is not derived from which constructor ran.
    /// </summary>
    public class QuestionData
    {
        public bool isLocal;
        public string typeStr;
        public QuestionInfos serviceQuestion;
        public Table.CustomQuestion localQuestion;

        public QuestionData(bool local, string type, Table.CustomQuestion question)
        {
            this.isLocal = local;
            this.typeStr = type;
            this.localQuestion = question;
        }

        public QuestionData(bool local, string type, QuestionInfos question)
        {
            this.isLocal = local;
            this.typeStr = type;
            this.serviceQuestion = question;
        }
}
}
