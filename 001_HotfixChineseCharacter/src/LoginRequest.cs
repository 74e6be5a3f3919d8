/*
 * Describes a request to OAuthApi/LoginPhone that signs in with a phone number and a password
 * carried in the body.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::登录接口
    ///</summary> 
    public class LoginRequest : HttpServerRequestBase
    {
        public string phone;
        public string password;
        
        public override int ID => ("LoginRequest").GetHashCode();
        
        public override string Path => "OAuthApi/LoginPhone";

        /// <summary>
        /// Both credentials go in the body rather than the query, and neither is checked for null
        /// here.
        /// </summary>
        public override Dictionary<string, object> Body
        {
            get
            {
                var dic = new Dictionary<string, object>();
                dic.Add("Phone", phone);
                dic.Add("Password", password);
                return dic;

            }
        }
    }
}
