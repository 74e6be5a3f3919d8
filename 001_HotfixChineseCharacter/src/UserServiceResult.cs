/*
 * Parses customer service contact details from a dictionary or a string of JSON text. The details
 * are a group number and link, separate group keys for Android and iOS clients, a mobile number
 * and a QR code value.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class UserServiceResult : IServerResult
    {
        /// <summary>
        /// 群号
        /// </summary>
        public string GroupNo { get; private set; }
        /// <summary>
        /// 供用户点击的群链接
        /// </summary>
        public string GroupLink { get; private set; }
        /// <summary>
        /// 用户客户端该值为纯数字字符串，供用户安卓客户端跳转
        /// </summary>
        public string AndGroupKey { get; private set; }
        /// <summary>
        /// 用户客户端该值为纯数字字符串，供用户 ios 客户端跳转
        /// </summary>
        public string IOSGroupKey { get; private set; }
        public string Mobile { get; private set; }
        /// <summary>
        /// qq客服二维码
        /// </summary>
        public string QqCode { get; private set; }
        
        public UserServiceResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }
        
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="jsonObject"></param>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null) return;

            // A value that is not a dictionary is taken as JSON text and parsed. Null or empty
            // input leaves all six properties null.
            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }
            var dataDic = jsonObject.AsDictionary();
            if (dataDic == null) return;

            // All six keys are read without presence checks. QqCode comes from the qCode key, so
            // the property name and the key differ.
            GroupNo = dataDic["groupNo"].AsString();
            GroupLink = dataDic["groupLink"].AsString();
            AndGroupKey = dataDic["andGroupKey"].AsString();
            IOSGroupKey = dataDic["iosGroupKey"].AsString();
            Mobile = dataDic["mobile"].AsString();
            QqCode = dataDic["qCode"].AsString();
        }
    }
}
