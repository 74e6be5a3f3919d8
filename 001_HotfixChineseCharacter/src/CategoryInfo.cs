/*
 * Parses one question category from server JSON: its id, name and sort order, plus the questions
 * under it, each built by QuestionInfos.
 */
using System.Collections.Generic;
using Babybus.Uno;
namespace Hotfix.ChineseCharacter
{



    public class CategoryInfo : IServerResult
    {
        public int categoryID;
        public string categoryName;
        public int sortIndex;
        public QuestionInfos[] questionInfos;

        public CategoryInfo(BBJsonObject jsonObject)
        {
        
            this.Format(jsonObject);
        
        }

        public void Format(BBJsonObject jsonObject)
        {
            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();

            categoryID = dict["categoryID"].AsInt();
            categoryName = dict["categoryName"].AsString();
            sortIndex = dict["sortIndex"].AsInt();

            // When the list is null, questionInfos stays null rather than becoming an empty array;
            // an empty list gives an empty array.
            IList<BBJsonObject> infoList = dict["questionInfos"].AsList();
            if (infoList != null)
            {
                questionInfos = new QuestionInfos[infoList.Count];
                for (int i = 0; i < questionInfos.Length; i++) {
                    questionInfos[i] = new QuestionInfos(infoList[i]);
                }
            }
        }

    }
}
