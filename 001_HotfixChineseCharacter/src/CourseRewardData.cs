/*
 * Parses one course reward entry from a BBJsonObject into read-only properties and reports whether
 * its price marks it as paid. Format accepts either a dictionary or a string holding JSON text,
 * which it deserializes first. Every key except exRewardKeyPriceInfo is read without a presence
 * check, so entries are expected to carry all of them.
 */
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class CourseRewardData
    {
        public int CheckPoint { get; private set; }
        public string ExRewardId { get; private set; }
        public string ExRewardAlbumId { get; private set; }
        public string ExRewardName { get; private set; }
        public string ExRewardAlbumName { get; private set; }
        public string ExRewardType { get; private set; }
        public string ExRewardKeyWord { get; private set; }
        public string ExRewardKeyPrice { get; private set; }
        public string ExRewardKeyPriceInfo { get; private set; }
        public string ExRewardKeyMusic { get; private set; }
        public string ExRewardKeyPicture { get; private set; }


        public CourseRewardData()
        {
        }

        /// <summary>
        /// Delegates to Format; on null or empty input every property stays at its default (0 or
        /// null).
        /// </summary>
        public CourseRewardData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null) return;
            if (!jsonObject.IsDictionary)
            {
                // An empty string leaves the entry untouched rather than attempting a parse.
                if (string.IsNullOrEmpty(jsonObject.AsString())) return;
                // Handles double-encoded entries: a JSON string whose content is itself JSON text
                // is parsed a second time to reach the dictionary.
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }

            var dic = jsonObject.AsDictionary();
            if (dic == null) return;

            CheckPoint = dic["checkpoint"].AsInt();

            ExRewardId = dic["exRewardId"].AsString();
            ExRewardAlbumId = dic["exRewardAlbumId"].AsString();
            ExRewardName = dic["exRewardName"].AsString();

            ExRewardAlbumName = dic["exRewardAlbumName"].AsString();
            ExRewardType = dic["exRewardType"].AsString();
            ExRewardKeyWord = dic["exRewardKeyWord"].AsString();

            ExRewardKeyPrice = dic["exRewardKeyPrice"].AsString();
            // The only optional key; when absent, ExRewardKeyPriceInfo stays null, or keeps its
            // old value if Format is called again on an existing object.
            if (dic.ContainsKey("exRewardKeyPriceInfo")) {
                ExRewardKeyPriceInfo = dic["exRewardKeyPriceInfo"].AsString();
            }
            ExRewardKeyMusic = dic["exRewardKeyMusic"].AsString();
            ExRewardKeyPicture = dic["exRewardKeyPicture"].AsString();
        }

        /// <summary>
        /// True only when ExRewardKeyPrice equals the fixed price label exactly; a null price
        /// compares unequal and gives false.
        /// </summary>
        public bool CheckIsVip()
        {
            return ExRewardKeyPrice == "付费";
        }
    }
}
