/*
 * Describes a GET request to api/Question/GetCategoryInfos that has no settable fields; unlike the
 * other requests here, its path carries the api/ prefix.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::ALL题库-题库分类
    ///</summary> 
    public class GetCategoryInfos : HttpServerRequestBase
    {
        public override int ID => ("GetCategoryInfos").GetHashCode();
        
        public override string Path => "api/Question/GetCategoryInfos";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
        	get
        	{
        		var dic = new Dictionary<string,string>();
						// The same fixed flag "1" is sent on every call.
						dic.Add("loadQuestionInfos","1");
        		return dic;
        	}
        }
    }
}
