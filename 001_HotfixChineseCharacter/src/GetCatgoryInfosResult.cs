/*
 * Builds the full category list from the "categoryInfos" key and hands each element to
 * CategoryInfo, which in turn parses its own questions.
 */
using System.Collections.Generic;
using Babybus.Uno;
namespace Hotfix.ChineseCharacter
{
    public class GetCatgoryInfosResult : IServerResult
    {
        public CategoryInfo[] categoryInfos;

        public GetCatgoryInfosResult(BBJsonObject jsonObject)
        {
        
            this.Format(jsonObject);
        
        }

        public void Format(BBJsonObject jsonObject)
        {
            IList<BBJsonObject> categoryInfoList = jsonObject.AsDictionary()["categoryInfos"].AsList();

            // A null list leaves categoryInfos null.
            if (categoryInfoList != null)
            {
                categoryInfos = new CategoryInfo[categoryInfoList.Count];
                for (int i = 0; i < categoryInfos.Length; i++) {
                    categoryInfos[i] = new CategoryInfo(categoryInfoList[i]);
                }
            }
        }

    }
}
