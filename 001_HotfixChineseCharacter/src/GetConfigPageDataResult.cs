/*
 * Keeps the raw "configData" value from a server response for later reading, logging instead of
 * failing when the response is empty, is not a dictionary, or lacks the key.
 */
using System.Collections.Generic;
using Babybus.Uno;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 获取配置项配置数据结果
    /// </summary>
    public class GetConfigPageDataResult : IServerResult
    {
        /// <summary>
        /// Stays null in each of the logged cases, and is otherwise the unparsed JSON value.
        /// </summary>
        public  BBJsonObject configJsonObj;

        public GetConfigPageDataResult(BBJsonObject jsonObject)
        {
            this.Format(jsonObject);
        }

        public void Format(BBJsonObject jsonObject)
        {
            if (jsonObject == null || jsonObject.IsDictionary == false)
            {
                Log.Info("----配置请求空----",Color.cyan);
                return;
            }
            
            IDictionary<string, BBJsonObject> dict = jsonObject.AsDictionary();
            
            if (dict == null)
            {
                Log.Info("----配置请求空 1----",Color.cyan);
                return;
            }
            
            if (dict.ContainsKey("configData"))
            {
                configJsonObj = dict["configData"];
            }
            else
            {
                Log.Error("没数据");
            }
        }
    }
}
