/*
 * Parses a media download descriptor into its URL list, in server order, plus the file md5 and
 * length; a null input or null dictionary leaves all three at their defaults.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class MediaInfoData:IServerResult
    {
        public string[] urlList;
        public string fileMD5;
        public long fileLength;
        public MediaInfoData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject?.AsDictionary();
            if (dic == null)
            {
                return;
            }

            // urlList, fileMD5 and fileLength are read without presence checks, so a non-null
            // payload must include all three.
            var urls = dic["urlList"].AsList();
            urlList = new string[urls.Count];
            for (int i = 0; i < urlList.Length; i++)
            {
                urlList[i] = urls[i].AsString();
            }

            fileMD5 = dic["fileMD5"].AsString();
            fileLength = (long) dic["fileLength"].To(typeof(long));
        }
    }
}
