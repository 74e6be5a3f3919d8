/*
 * Parses the AR card entry configuration. The payload can be an object or a string that holds
 * JSON, and the comma-separated device lists are split into lists that answer membership checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Babybus.Uno;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 入口数据
    /// </summary>
    public class ArCardEntryResult:IServerResult
    {
        public int indexSwitch;
        public int reviewSwitch;
        public int mapSwitch;
        public string picUrl;
        public string videoUrl;
        public string unSupportDev;
        public string lowDevice;

        /// <summary>
        /// Both lists start empty, so the checks return false when the server sends no device
        /// lists.
        /// </summary>
        private List<string> _unSupportList = new List<string>();
        private List<string> _lowDeviceList = new List<string>();
        
        public ArCardEntryResult(BBJsonObject jsonObject)
        {
            Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null)
            {
                return;
            }
            // A string payload is parsed again with BBJson.Deserialize; an empty string returns
            // early and leaves every field at its default.
            if (!jsonObject.IsDictionary)
            {
                if (string.IsNullOrEmpty(jsonObject.AsString()))
                {
                    return;
                }
                jsonObject = BBJson.Deserialize(jsonObject.AsString(), null);
            }
            var dic = jsonObject.AsDictionary();
            if (dic == null)
            {
                return;
            }

            // indexSwitch, reviewSwitch, picUrl, videoUrl and unSupportDev are read without
            // presence checks; mapSwitch and lowDevice are optional.
            indexSwitch = dic["indexSwitch"].AsInt();
            reviewSwitch = dic["reviewSwitch"].AsInt();
            if (dic.ContainsKey("mapSwitch"))
            {
                mapSwitch = dic["mapSwitch"].AsInt();
            }
            picUrl = dic["picUrl"].AsString();
            videoUrl = dic["videoUrl"].AsString();
            unSupportDev = dic["unSupportDev"].AsString();
            if (dic.ContainsKey("lowDevice"))
            {
                lowDevice = dic["lowDevice"].AsString();
            }
            
            ConvertUnSupportDev();
            ConvertLowDevice();
        }

        private void ConvertUnSupportDev()
        {
            if (string.IsNullOrEmpty(unSupportDev))
            {   
                return;
            }

            try
            {
                // Split keeps whitespace, so "A, B" yields "A" and " B", and a model string "B"
                // will not match.
                _unSupportList = unSupportDev.Split(",").ToList();
            }
            catch (Exception e)
            {
                // On failure the error is logged and the list is reset to empty, so the checks
                // report false instead of throwing.
                Log.Error(e.Message);
                _unSupportList = new List<string>();
            }
        }
        
        public bool CheckUnSupportDevice(string model)
        {
            // List<string>.Contains uses the default string equality, so a match must be exact and
            // case-sensitive.
            return _unSupportList.Contains(model);
        }

        private void ConvertLowDevice()
        {
            if (string.IsNullOrEmpty(lowDevice))
            {   
                return;
            }

            try
            {
                _lowDeviceList = lowDevice.Split(",").ToList();
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                _lowDeviceList = new List<string>();
            }
        }
        
        public bool CheckLowDevice(string device)
        {
            return _lowDeviceList.Contains(device);
        }
    }
}
