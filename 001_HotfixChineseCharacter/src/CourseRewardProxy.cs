/*
 * Loads the course reward list when the proxy is registered and answers lookups by checkpoint.
 * OnRegistered creates an empty list and starts InitData without awaiting it, so
 * GetCourseRewardData returns null until the download and parse finish. InitData picks the file
 * from the GameProxy's course reward config, or a fixed file in the editor, fetches its text
 * through ResourceUtilityProxy with a named cache pool, and parses a JSON list, possibly
 * double-encoded, into CourseRewardData entries.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Caching;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class CourseRewardProxy : BaseProxy
    {
        public const string NAME = "CourseRewardProxy";

        /// <summary>
        /// Used both to configure the cache pool's expiry and as the pool argument to GetFileText.
        /// </summary>
        private const string POOLNAME = "chineseCourseRewardConfig";

        /// <summary>
        /// Created in OnRegistered; GetCourseRewardData reads its Count, so calling that before
        /// registration throws.
        /// </summary>
        private List<CourseRewardData> _courseRewardDataList;

        public CourseRewardProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            _courseRewardDataList = new List<CourseRewardData>();
            InitData();
        }

        protected override void OnRemoved()
        {
        }

        private async void InitData()
        {
            CourseRewardConfig rewardConfig = AppCore.Facade.GetProxy<GameProxy>("GameProxy").GetCourseRewardConfig();
            string file = "";
            // In the editor the config is not consulted, so a null rewardConfig does not stop
            // loading there.
            if (Sys.Info.IsEditor)
            {
                file = "https://files.example/AppConfig/config/20241213/ee18e03174e04c9abbf8b1e52650296a.json?Md5Value=445c2e4b24389d34083cc10b97a55805";
            }
            else
            {
                if (rewardConfig == null)
                {
                    Log.Info("-----课程主线奖励配置为空----");
                    return;
                }
                file = rewardConfig.RewardFile;
            }

            if (file.IsNullOrEmpty())
            {
                Log.Info("-----课程主线奖励配置File为空----");
                return;
            }

            var pool = EvoCaching.GetPool(POOLNAME);
            // Set before the fetch runs, so the pool has a default lifetime of 3600 days when
            // GetFileText uses it.
            pool.DefaultExpireDuration = TimeSpan.FromDays(3600);

            var str = await AppCore.Facade
                .GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy")
                .GetFileText(file, POOLNAME);

            // An empty or missing download leaves the list empty, so every lookup returns null.
            if (str.IsNullOrEmpty())
            {
                Log.Info("-----读取课程主线奖励配置失败, 读取为空----");
                return;
            }

            try
            {
                BBJsonObject jsonObject = BBJson.Deserialize(str);
                if (jsonObject != null)
                {
                    // A top-level JSON string is treated as encoded JSON and parsed again; for
                    // example, text holding a quoted list first yields a string, then a list.
                    if (!jsonObject.IsDictionary && !jsonObject.IsList)
                    {
                        jsonObject = BBJson.Deserialize(jsonObject.AsString());
                    }

                    // Only a list is loaded; a top-level dictionary is ignored and nothing is
                    // added.
                    if (jsonObject != null && jsonObject.IsList)
                    {
                        var list = jsonObject.AsList();

                        // A null element, or one whose string form does not parse, ends loading
                        // early; entries appended before it remain.
                        for (int i = 0; i < list.Count; i++)
                        {
                            BBJsonObject jsonObject1 = list[i];
                            if (jsonObject1 == null)
                            {
                                return;
                            }

                            if (!jsonObject1.IsDictionary)
                            {
                                jsonObject1 = BBJson.Deserialize(jsonObject1.AsString());
                            }

                            if (jsonObject1 == null)
                            {
                                return;
                            }

                            // Entries are appended in file order and duplicates are kept, so a
                            // lookup finds the first one for a checkpoint.
                            _courseRewardDataList.Add(new CourseRewardData(jsonObject1));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Parse errors are only logged; entries already appended stay usable for lookups.
                Log.Error(e);
            }
        }

        /// <summary>
        /// Linear scan returning the first entry whose CheckPoint matches, or null when none does
        /// or loading has not yet reached it.
        /// </summary>
        public CourseRewardData GetCourseRewardData(int checkPoint)
        {
            for (int i = 0; i < _courseRewardDataList.Count; i++)
            {
                if (_courseRewardDataList[i].CheckPoint == checkPoint)
                {
                    return _courseRewardDataList[i];
                }
            }
            return null;
        }
    }
}
