

/*
 * Describes a GET request to User/GetBabyInfoList that sends no query or body fields of its own.
 */
namespace Hotfix.ChineseCharacter
{
    ///<summary>
    /// caption::获取宝宝列表
    ///</summary> 
    public class BabyInfoRequest : HttpServerRequestBase
    {
        public override int ID => ("BabyInfoRequest").GetHashCode();
        
        public override string Path => "User/GetBabyInfoList";

        public override bool Get => true;
    }
}
