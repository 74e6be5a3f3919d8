/*
 * Describes a request to User/NewBaby whose body holds only those baby fields that were actually
 * set.
 */
using System.Collections.Generic;


namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::创建新宝宝
    ///</summary> 
    public class CreateBabyRequest : HttpServerRequestBase
    {
        public string nickName;
        public int gender;
        public string birthday;
        public string avatar;
        
        public override int ID => ("CreateBabyRequest").GetHashCode();
        
        public override string Path => "User/NewBaby";

        /// <summary>
        /// Null or empty strings and a gender of 0 are left out, so 0 acts as unset; for example,
        /// nickName "A", gender 2 and the others null give {NickName: "A", Gender: "2"}.
        /// </summary>
        public override Dictionary<string, object> Body
        {
            get
            {
                var dic = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(nickName))
                {
                    dic.Add("NickName",nickName);
                }
                if (gender != 0)
                {
                    // Gender is sent as a string, not as the int the field holds.
                    dic.Add("Gender",gender.ToString());
                }
                if (!string.IsNullOrEmpty(birthday))
                {
                    dic.Add("Birthday",birthday);
                }
                if (!string.IsNullOrEmpty(avatar))
                {
                    dic.Add("Avatar",avatar);
                }
                return dic;

            }
        }
    }
}
