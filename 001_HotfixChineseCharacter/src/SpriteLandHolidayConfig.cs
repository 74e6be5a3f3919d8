/*
 * Parses a list of holiday entries and tells whether a given moment falls inside an entry's
 * window. Each entry has a type, a show flag, start and end times, a holiday time string and an
 * optional button. SpriteLandHolidayConfig turns the holidayData array into SpriteLandHolidayData
 * objects, and each of those builds a ButtonConfig from its buttonConfig entry. Only the outer
 * config accepts a JSON string in place of an object; the entry and button parsers call
 * AsDictionary directly.
 */
using Babybus;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class SpriteLandHolidayConfig : IServerResult
    {
        public SpriteLandHolidayData[] holidayData;

        public SpriteLandHolidayConfig(BBJsonObject jsonObject)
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

            // holidayData stays null when the key is absent or AsList returns null, which
            // CheckHasConfig reports as no configuration.
            if (jsonDict.ContainsKey("holidayData"))
            {
                var dataArray = jsonDict["holidayData"].AsList();

                if (dataArray != null)
                {
                    holidayData = new SpriteLandHolidayData[dataArray.Count];
                    for (int i = 0; i < holidayData.Length; i++)
                    {
                        holidayData[i] = new SpriteLandHolidayData(dataArray[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when at least one holiday entry was parsed; a missing key and an empty
        /// list both give false.
        /// </summary>
        public bool CheckHasConfig()
        {
            if (this.holidayData == null || this.holidayData.Length == 0)
            {
                return false;
            }

            return true;
        }
    }

    public class SpriteLandHolidayData : IServerResult
    {
        public int holidayType;
        public int isShow;
        public string startDateTime;
        public string endDateTime;
        public string holidayTime;
        public ButtonConfig buttonConfig;

        public SpriteLandHolidayData(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        /// <summary>
        /// Each field is assigned only when its key is present, so absent values keep the defaults
        /// 0 and null. An isShow left at 0 makes CheckIsDuringTime return false.
        /// </summary>
        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }

            var jsonDict = jsonObject.AsDictionary();

            if (jsonDict.ContainsKey("holidayType"))
            {
                this.holidayType = jsonDict["holidayType"].AsInt();
            }

            if (jsonDict.ContainsKey("isShow"))
            {
                this.isShow = jsonDict["isShow"].AsInt();
            }

            if (jsonDict.ContainsKey("startDateTime"))
            {
                this.startDateTime = jsonDict["startDateTime"].AsString();
            }

            if (jsonDict.ContainsKey("endDateTime"))
            {
                this.endDateTime = jsonDict["endDateTime"].AsString();
            }

            if (jsonDict.ContainsKey("holidayTime"))
            {
                this.holidayTime = jsonDict["holidayTime"].AsString();
            }

            if (jsonDict.ContainsKey("buttonConfig"))
            {
                this.buttonConfig = new ButtonConfig(jsonDict["buttonConfig"]);
            }
        }

        //检查日期是否在配置区间
        public bool CheckIsDuringTime(long currentTime)
        {
            // Both bounds are converted with the pattern yyyy-MM-dd HH:mm:ss, so the stored
            // strings must follow it. currentTime must use the same unit as the value
            // ConvertStringTimeToTimeSample returns.
            var st = ChineseCharacterUtility.ConvertStringTimeToTimeSample(this.startDateTime, "yyyy-MM-dd HH:mm:ss");
            var et = ChineseCharacterUtility.ConvertStringTimeToTimeSample(this.endDateTime, "yyyy-MM-dd HH:mm:ss");

            Log.Info($"{this.holidayType}现在：{currentTime}  最小:{st}   最大：{et}");
            // The window is inclusive at both ends and also requires isShow to be exactly 1. For
            // st 100 and et 200, a currentTime of 100 or 200 gives true and 201 gives false;
            // isShow 0 gives false at any time.
            if (this.isShow == 1 && currentTime >= st && currentTime <= et)
            {
                Log.Info("在区间内");
                return true;
            }

            Log.Info("在区间歪歪歪");
            return false;
        }
    }

    public class ButtonConfig : IServerResult
    {
        public string btnIcon;
        public string btnText;

        public ButtonConfig(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }

            var jsonDict = jsonObject.AsDictionary();

            // btnIcon and btnText are read without a presence check, unlike the holiday fields.
            this.btnIcon = jsonDict["btnIcon"].AsString();
            this.btnText = jsonDict["btnText"].AsString();
        }
    }
}
