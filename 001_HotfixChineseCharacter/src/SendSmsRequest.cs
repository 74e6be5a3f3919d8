/*
 * Describes a request to OAuthApi/SendSmsCaptcha that has an SMS captcha sent to the given phone
 * number.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::发送验证码
    ///</summary> 
    public class SendSmsRequest : HttpServerRequestBase
    {
        public string phone;
        public int captchaCount;
        
        public override int ID => ("SendSmsRequest").GetHashCode();
        
        public override string Path => "OAuthApi/SendSmsCaptcha";

        public override Dictionary<string, object> Body
        {
            get
            {
                // The body holds a single Phone entry and is rebuilt on each read.
                var dic = new Dictionary<string, object>();
                dic.Add("Phone", phone);
                return dic;
            }
        }
    }
}
