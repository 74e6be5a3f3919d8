/*
 * Describes a request to AppConfig/GetConfigPageData that sends a share-config name and a category
 * code in its body.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取配置页面数据
    ///</summary> 
    public class GetConfigPageDataRequest : HttpServerRequestBase
    {
        /// <summary>
        /// The defaults are "Matrix_Test" and "Test". The body reads whatever the fields hold at
        /// the moment it is built, so set them before the body is read.
        /// </summary>
        public string readShareConfig = "Matrix_Test";
        public string categoryCode = "Test";
         
        
        public override int ID => ("GameCommonDataRequest").GetHashCode();
        
        public override string Path => "AppConfig/GetConfigPageData";

        public override bool Get => true;

        public override Dictionary<string, object> Body
        {
            get
            {
                var dic = new Dictionary<string, object>();
                dic.Add("ReadShareConfig",readShareConfig);
                dic.Add("CategoryCode", categoryCode);
                return dic;
            }
        }

        public void SetRelease()
        {
        }
    }
}
