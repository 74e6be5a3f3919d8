/*
 * Reads a course reward setting from a BBJsonObject that is either a JSON object or a string
 * holding JSON text. Only the rewardFile entry is kept, and it is exposed read-only as RewardFile.
 */
using Babybus;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class CourseRewardConfig : IServerResult
    {
        public string RewardFile { get; private set; }

        public CourseRewardConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }

            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }

                jsonObject = BBJson.Deserialize(jsonObject.AsString(), null);
            }

            var jsonDict = jsonObject.AsDictionary();

            if (jsonDict == null)
            {
                return;
            }

            // RewardFile is assigned only when the key exists, so it stays null otherwise.
            if (jsonDict.ContainsKey("rewardFile"))
            {
                RewardFile = jsonDict["rewardFile"].AsString();
            }
        }
    }
}
