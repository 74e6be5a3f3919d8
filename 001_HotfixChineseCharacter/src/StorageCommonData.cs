/*
 * Gathers the shared progress data: checkpoint and lesson IDs, learned and skipped words, owned
 * sprites, homeland tools and buildings, suits and certificates. InitData builds a default state,
 * Format overwrites fields from a JSON object key by key, and CheckData repairs a state that holds
 * null or zero values. An object built from JSON does not run InitData, so any list whose key is
 * absent stays null until CheckData runs.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class StorageCommonData : IServerResult
    {
        public int currentLearnCheckpoint; //当前学习关卡ID
        public int currentLessonID;
        public int compareLessonID;
        public LearnedWordList learnedWords; //学习过的生字
        public List<string> skipWordList; //见过的生字
        public List<CommonSpriteInfo> gotSprites; //已进化的角色
        public List<HomelandToolData> unlockToolDataLists;
        public List<string> mapSceneSpriteLists;
        public List<HomelandBuildData> buildingDataLists; //解锁的建筑
        public List<string> roleSuits; //装备的角色
        public List<Certificate> certificates; //证书
        public int isReplay;
 

        public StorageCommonData()
        {
            InitData();
        }

        /// <summary>
        /// The default state is checkpoint 1, lesson IDs 0, empty lists, and a single starting
        /// sprite S00 made through the one-argument CommonSpriteInfo constructor, so that sprite
        /// starts with blood 1.
        /// </summary>
        public void InitData()
        {
            currentLearnCheckpoint = 1;
            currentLessonID = 0;
            compareLessonID = 0;
            unlockToolDataLists = new List<HomelandToolData>();
            mapSceneSpriteLists = new List<string>();
            buildingDataLists = new List<HomelandBuildData>();
            skipWordList = new List<string>();
            learnedWords = new LearnedWordList();
            gotSprites = new List<CommonSpriteInfo>() { new CommonSpriteInfo("S00") };
            roleSuits = new List<string>();
            certificates = new List<Certificate>();
        }

        /// <summary>
        /// Replaces null lists with empty ones and a zero checkpoint with 1. An empty
        /// buildingDataLists is replaced by another empty list, and a null or empty gotSprites gets
        /// the starting sprite back.
        /// </summary>
        public void CheckData()
        {
            if (currentLearnCheckpoint == 0)
            {
                currentLearnCheckpoint = 1;
            }

            if (skipWordList == null)
            {
                skipWordList = new List<string>();
            }

            if (learnedWords == null)
            {
                learnedWords = new LearnedWordList();
            }

            if (unlockToolDataLists == null)
            {
                unlockToolDataLists = new List<HomelandToolData>();
            }
            if (mapSceneSpriteLists == null)
            {
                mapSceneSpriteLists = new List<string>();
            }
            if (buildingDataLists == null || buildingDataLists.Count == 0)
            {
                buildingDataLists = new List<HomelandBuildData>();
            }
            if (gotSprites == null || gotSprites.Count == 0)
            {
                gotSprites = new List<CommonSpriteInfo>() { new CommonSpriteInfo("S00") };
            }
            if (roleSuits == null)
            {
                roleSuits = new List<string>();
            }

            if (certificates == null)
            {
                certificates = new List<Certificate>();
            }
        }

        public StorageCommonData(BBJsonObject obj)
        {
            Format(obj);
        }
        
        public void Format(BBJsonObject jsonObject)
        {
            var dic = jsonObject.AsDictionary();
            // With no dictionary, the method returns before touching any field, leaving whatever
            // values the object already had.
            if (dic == null)
            {
                return;
            }

            // Scalar and word-list fields are overwritten only when their key exists, so missing
            // keys keep their earlier values.
            if (dic.ContainsKey("currentLearnCheckpoint"))
            {
                currentLearnCheckpoint = dic["currentLearnCheckpoint"].AsInt();
            }

            if (dic.ContainsKey("currentLessonID"))
            {
                currentLessonID = dic["currentLessonID"].AsInt();
            }

            if (dic.ContainsKey("compareLessonID"))
            {
                compareLessonID = dic["compareLessonID"].AsInt();
            }

            if (dic.ContainsKey("learnedWords"))
            {
                // learnedWords is replaced by a new object parsed from the nested JSON, not merged
                // into the existing one.
                learnedWords = new LearnedWordList(dic["learnedWords"]);
            }

            if (dic.ContainsKey("skipWordList"))
            {
                skipWordList = ConvertList(dic["skipWordList"].AsList<string>());
            }

            // The sprite, tool, building and certificate lists are always reset first, so they end
            // up empty rather than null when the key is missing or holds no list.
            gotSprites = new List<CommonSpriteInfo>();
            if (dic.ContainsKey("gotSprites"))
            {
                var list = dic["gotSprites"].AsList();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        gotSprites.Add(new CommonSpriteInfo(list[i]));
                    }
                }
            }

            unlockToolDataLists = new List<HomelandToolData>();
            if (dic.ContainsKey("unlockToolDataLists"))
            {
                var list = dic["unlockToolDataLists"].AsList();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        unlockToolDataLists.Add(new HomelandToolData(list[i]));
                    }
                }
            }

            if (dic.ContainsKey("mapSceneSpriteLists"))
            {
                mapSceneSpriteLists = ConvertList(dic["mapSceneSpriteLists"].AsList<string>());
            }

            buildingDataLists = new List<HomelandBuildData>();
            if (dic.ContainsKey("buildingDataLists"))
            {
                var list = dic["buildingDataLists"].AsList();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        buildingDataLists.Add(new HomelandBuildData(list[i]));
                    }
                }
            }

            if (dic.ContainsKey("roleSuits"))
            {
                roleSuits = ConvertList(dic["roleSuits"].AsList<string>());
            }
            
            certificates = new List<Certificate>();
            if (dic.ContainsKey("certificates"))
            {
                // Certificates are read as a typed BBJsonObject list, while the other object lists
                // use the untyped AsList.
                var list = dic["certificates"].AsList<BBJsonObject>();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        certificates.Add(new Certificate(list[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Same copy helper as in LearnedWordList, turning the returned IList into a new
        /// List&lt;string&gt;.
        /// </summary>
        List<string> ConvertList(IList<string> list)
        {
            List<string> outList = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                outList.Add(list[i]);
            }
            return outList;
        }

    }
}
