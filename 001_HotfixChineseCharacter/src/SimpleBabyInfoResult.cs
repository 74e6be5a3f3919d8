/*
 * Parses a child's ID, avatar and nickname, together with the review status codes for the nickname
 * and avatar. The data comes from the babyInfo object nested inside the response dictionary.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 孩子简要信息
    /// </summary>
    public class SimpleBabyInfoResult : IServerResult
    {
        /// <summary>
        /// 孩子ID
        /// </summary>
        public int BabyID { get; private set; }

        /// <summary>
        /// 头像URL
        /// </summary>
        public string Avatar { get; private set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; private set; }

        /// <summary>
        /// 昵称接口审核状态 0不存在 1待审核 2审核通过 3审核不通过
        /// </summary>
        public int NickNameStatus { get; private set; }

        /// <summary>
        /// 头像審核状态 0不存在 1待审核 2审核通过 3审核不通过
        /// </summary>
        public int AvatarStatus { get; private set; }
        
        public SimpleBabyInfoResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null || !jsonObject.IsDictionary) return;

            // The payload sits one level down under babyInfo. Only a null or non-dictionary outer
            // input is rejected, and the babyInfo key itself is read without a presence check.
            var dataDic = jsonObject.AsDictionary()["babyInfo"].AsDictionary();
            if (dataDic == null) return;
            
            // All five fields are read without presence checks.
            BabyID = dataDic["babyID"].AsInt();
            Avatar = dataDic["avatar"].AsString();
            NickName = dataDic["nickName"].AsString();
            NickNameStatus = dataDic["nickNameStatus"].AsInt();
            AvatarStatus = dataDic["avatarStatus"].AsInt();
        }
    }
}
