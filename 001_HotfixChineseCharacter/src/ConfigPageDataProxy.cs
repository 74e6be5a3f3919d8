/*
 * Holds the backend "config page" as a dictionary of raw JSON values keyed by config name, plus a
 * list of activity picture configs built from it. In the editor, registration loads a copy cached
 * in persistentDataPath/configPage.txt. InitConfig fetches a fresh copy over HTTP. On success that
 * copy rewrites the cache file, replaces the dictionary and appends the picture list.
 * GetGlobalConfigList hands out a raw entry, while GetGlobalConfig treats an entry as a list of
 * variants and returns the one with the highest percentValue.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Uno;
using UnityEngine;
using Color = UnityEngine.Color;

namespace Hotfix.ChineseCharacter
{
    public class ConfigPageDataProxy : BaseProxy
    {
        public const string NAME = "ConfigPageDataProxy";

        public ActivityPicConfig GetTimingImage(string code)
        {
            // An empty list triggers a load from the current dictionary, but this call still
            // returns null; only later calls can find a match.
            if (_imageDatas == null || _imageDatas.Count == 0)
            {
                GetPicConfig();
                return null;
            }

            return _imageDatas.Find(x => x.PicData.Code == code);
        }

        public List<ActivityPicConfig> GetTimingImageList(string code)
        {
            // Unlike GetTimingImage this never triggers a load, and it returns null rather than an
            // empty list when nothing is loaded.
            if (_imageDatas == null || _imageDatas.Count == 0)
                return null;

            return _imageDatas.FindAll(x => x.PicData.Code == code);
        }

        private void GetPicConfig()
        {
            List<ActivityPicConfig> list = GetActivityPicConfigList();
            if (list != null)
            {
                // Entries are appended, not replaced, so each successful load adds to whatever is
                // already in the list.
                _imageDatas.AddRange(list);
            }
        }

        private List<ActivityPicConfig> GetActivityPicConfigList()
        {
            // The entry may be stored as a JSON string, so non-object, non-list values are parsed
            // before use.
            var jsonObject = GetGlobalConfigList("activityPicConfig");
            if(jsonObject is null){
                return null;
            }
            if (!jsonObject.IsDictionary && !jsonObject.IsList)
            {
                jsonObject = BBJson.Deserialize(jsonObject.AsString());
            }

            // Only a JSON array yields configs; a dictionary or failed parse returns null and
            // leaves _imageDatas unchanged.
            if (jsonObject != null && jsonObject.IsList)
            {
                IList<BBJsonObject> jsonList = jsonObject.AsList();
                var actDatas = new List<ActivityPicConfig>();
                for (var i = 0; i < jsonList.Count; i++)
                {
                    var actData = new ActivityPicConfig(jsonList[i]);
                    actDatas.Add(actData);
                }
                return actDatas;
            }

            return null;
        }

        /// <summary>
        /// Starts empty rather than null, so GetPicConfig can append without a null check.
        /// </summary>
        private List<ActivityPicConfig> _imageDatas = new List<ActivityPicConfig>();

        /// <summary>
        /// Null until either the editor cache file or a successful server response is loaded; until
        /// then every lookup returns null.
        /// </summary>
        private IDictionary<string, BBJsonObject> _configDic;

        public ConfigPageDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            LoadDefault();
        }

        private void LoadDefault()
        {
            // Device builds skip the cache file, so their dictionary is filled only by InitConfig.
            if (!Application.isEditor)
            {
                return;
            }
            var filePath = Application.persistentDataPath + "/configPage.txt";
            if (!System.IO.File.Exists(filePath))
            {
                return;
            }

            string allText;
            using (System.IO.StreamReader sr = new System.IO.StreamReader(filePath))
            {
                allText = sr.ReadToEnd();
            }

            // The cached text is the JSON object written by GetConfigPageDataSuccess, read back as
            // the top-level dictionary.
            var bbData = BBJson.Deserialize(allText);
            _configDic = bbData.AsDictionary();
            GetPicConfig();
        }

        public void InitConfig()
        {
            // The result comes back later through the callbacks; nothing here waits for it.
            SendConfigPageMessage(new GetConfigPageDataRequest(), GetConfigPageDataSuccess, GetConfigPageDataFail);
        }

        private void GetConfigPageDataFail(string arg1, string arg2)
        {
            XPI.Log.Error("后台配置请求失败");
        }

        private void GetConfigPageDataSuccess(BBJsonObject obj)
        {
            GetConfigPageDataResult _configData = new GetConfigPageDataResult(obj);
            
            if (_configData.configJsonObj != null)
            {
                var filePath = Application.persistentDataPath + "/configPage.txt";
                // The old file is deleted first because the writer opens in append mode; otherwise
                // the new JSON would be added after the old.
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, true))
                {
                    sw.WriteLine(_configData.configJsonObj);
                }
                
                XPI.Log.Info("path:" + filePath);
                
                // The dictionary is replaced only when the response carried a config object;
                // otherwise the earlier data stays.
                _configDic = _configData.configJsonObj.AsDictionary();
                XPI.Log.Info("---后台配置读取完成 (只在编辑器下打印)---",Color.red);
                GetPicConfig();
            }
        }

        public BBJsonObject GetGlobalConfig(string key)
        {
            // Each list item is an object with "data" and "percentValue". For example, items with
            // percentValue 10 and 30 return the "data" of the 30 item. On a tie the earlier item
            // wins because the comparison is strict.
            var globalConfig = GetGlobalConfigList(key);
            if (globalConfig != null)
            {
                if (!globalConfig.IsDictionary && !globalConfig.IsList)
                {
                    globalConfig = BBJson.Deserialize(globalConfig.AsString());
                }

                if (globalConfig != null && globalConfig.IsList)
                {
                    var configList = globalConfig.AsList();
                    BBJsonObject tempConfigData = null;
                    // Starting at -100 means an item whose percentValue is -100 or lower is never
                    // chosen.
                    int tempConfigDataLv = -100;
                    for (int i = 0; i < configList.Count; i++)
                    {
                        BBJsonObject temp = configList[i];
                        if (temp != null)
                        {
                            // Items can be nested JSON strings; empty strings are skipped and the
                            // rest are parsed before the key check.
                            if (!temp.IsDictionary)
                            {
                                if (string.IsNullOrEmpty(temp.AsString()))
                                {
                                    continue;
                                }

                                temp = BBJson.Deserialize(temp.AsString());
                            }

                            var d = temp.AsDictionary();
                            if (d != null && d.ContainsKey("data"))
                            {
                                // Only "data" is checked for presence; "percentValue" is read
                                // directly.
                                int value = d["percentValue"].AsInt();
                                if (value > tempConfigDataLv)
                                {
                                    tempConfigData = d["data"];
                                    tempConfigDataLv = value;
                                }
                            }
                        }
                    }

                    return tempConfigData;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the stored value as-is, which may be an object, a list or a JSON string.
        /// </summary>
        public BBJsonObject GetGlobalConfigList(string key)
        {
            if (_configDic != null && _configDic.ContainsKey(key))
            {
                return _configDic[key];
            }

            return null;
        }

        protected override void OnRemoved()
        {
        }

        private void SendConfigPageMessage(HttpServerRequestBase request, Action<BBJsonObject> callback, Action<string, string> fail = null)
        {
            // Offline calls fail at once with code "999" and no request is sent; the same code is
            // used for exceptions below.
            if (XPI.Sys.Info.NetworkInfo == XPI.Sys.NetworkInfoValue.None)
            {
                if (fail != null)
                {
                    fail("999", "网络已断开");
                }

                return;
            }

            try
            {
                const string configUrl = "http://apiconfig.platform.example/";
                SendRequest(request, configUrl, callback, fail);
            }
            catch (Exception e)
            {
                XPI.Log.Exception(e);
                if (fail != null)
                {
                    fail("999", e.Message);
                }
            }
        }

        /// <summary>
        /// Runs asynchronously; the outcome reaches the caller only through successAction or
        /// failAction.
        /// </summary>
        private async void SendRequest(IHttpServerRequest request, string host, Action<BBJsonObject> successAction, Action<string, string> failAction, System.Threading.CancellationToken token = default)
        {
            XPI.Log.Info("bblog http send request: " + $"{request.ID}" + " - " + request.Path);
            var url = GetUrl(request, host);
            XPI.Request.IResponse<BBJsonObject> responseObj;
            // GET sends only the query; POST also sends the JSON body from GetBody.
            if (request.Get)
            {
                responseObj = await XPI.Request.BBServerGetAsync(url, token, request.Query, null, request.Timeout);
            }
            else
            {
                responseObj = await XPI.Request.BBServerPostAsync(url, token, request.Query, GetBody(request), null, request.Timeout);
            }

            // A response without an exception is passed on as success whatever its content. On
            // failure the code string is preferred, and the numeric code is used only when the
            // string is empty.
            if (responseObj.Exception == null)
            {
                XPI.Log.Info(responseObj.Result.ToString());
                successAction?.Invoke(responseObj.Result);
            }
            else
            {
                failAction?.Invoke(string.IsNullOrEmpty(responseObj.CodeString) ? $"{responseObj.Code}" : responseObj.CodeString, responseObj.Exception.Message);
            }
        }

        /// <summary>
        /// Joins host and path with exactly one slash added when the host lacks one. Host "h" and
        /// path "p" give "h/p", and an empty path gives "h/". Query parameters are not added here;
        /// they are passed to the request call separately.
        /// </summary>
        private string GetUrl(IHttpServerRequest request, string host)
        {
            // 必备参数
            var urlBuilder = new System.Text.StringBuilder();
            urlBuilder.Append(host);
            if (!host.EndsWith("/"))
                urlBuilder.Append("/");
            if (!string.IsNullOrEmpty(request.Path))
                urlBuilder.Append(request.Path);

            return urlBuilder.ToString();
        }

        /// <summary>
        /// A null body yields a null RequestBody, so a POST without a body goes out with none.
        /// </summary>
        private XPI.Request.RequestBody GetBody(IHttpServerRequest request)
        {
            if (request.Body != null)
            {
                var body = XPI.Request.RequestBody.Json(request.Body);
                XPI.Log.Info(string.Format("POST Body: {0}", body.Content));
                return body;
            }

            return null;
        }
    }
}
