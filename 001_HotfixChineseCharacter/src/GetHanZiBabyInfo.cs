/*
 * Holds the reply to a child's character assessment query: status text, result code and the
 * untouched data payload, each read only if present.
 */
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 获取宝贝汉字测评信息结果
    /// </summary>
    public class GetHanZiBabyInfo : IServerResult
    {
        public string Status { get; private set; }

        public string Info { get; private set; }

        public string ResultCode { get; private set; }

        public BBJsonObject Data { get; private set; }

        public GetHanZiBabyInfo(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            var dictData = jsonObject.AsDictionary();
            BBJsonObject statusJson;
            if (dictData.TryGetValue("status", out statusJson))
            {
                this.Status = statusJson.AsString();
            }

            BBJsonObject resultCodeJson;
            if (dictData.TryGetValue("resultCode", out resultCodeJson))
            {
                ResultCode = resultCodeJson.AsString();
            }

            BBJsonObject dataJsonObject;
            if (dictData.TryGetValue("data", out dataJsonObject))
            {
                Data = dataJsonObject;
            }
        }

        /// <summary>
        /// Success needs a payload plus either resultCode "0" or status "1". Example: status "1"
        /// with data and no resultCode passes, while resultCode "0" with no data fails.
        /// </summary>
        public bool IsGetSuccess()
        {
            return (ResultCode == "0" || Status == "1") && Data != null;
        }
    }
}
