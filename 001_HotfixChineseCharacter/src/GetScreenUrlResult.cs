/*
 * Parses the list of image URLs for character writing, together with the file length and MD5
 * reported with them.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 获取汉字书写的图片资源 路径集合  数据结果类
    /// </summary>
    public class GetScreenUrlResult : IServerResult
    {
        public string[] urlList;
        public long fileLength;
        public string fileMD5;

        public GetScreenUrlResult(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            // A null input leaves urlList null, fileLength 0 and fileMD5 null.
            var data = jsonObject?.AsDictionary();
            if (data == null)
            {
                return;
            }

            var urlList = data["urlList"].AsList();
            this.urlList = new string[urlList.Count];
            for (int i = 0; i < this.urlList.Length; i++)
            {
                this.urlList[i] = urlList[i].AsString();
            }

            this.fileMD5 = data["fileMD5"].AsString();
            this.fileLength = (long)data["fileLength"].To(typeof(long));
        }
    }
}
