/*
 * Describes a GET request to AppSync/GetPhoneCaptcha that asks for a captcha for the given phone
 * number.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取验证码
    ///</summary> 
    public class GetSmsCaptchaRequest : HttpServerRequestBase
    {
        public string phone;
        
        public override int ID => ("GetSmsCaptchaRequest").GetHashCode();
        
        public override string Path => "AppSync/GetPhoneCaptcha";

        public override bool Get => true;

        public override Dictionary<string, string> Query
        {
            get
            {
                var dic = new Dictionary<string, string>();
                // The number is sent exactly as the caller set it, with no format or empty check
                // here.
                dic.Add("Phone", phone);
                return dic;
            }
        }
    }
}
