/*
 * Puts a namespace on TempData entries by prefixing every key, so several users can share the
 * store without key clashes. Every set, get, Has and Remove call passes the caller's key through
 * GetKey before forwarding it. Clear() removes only the keys that carry this instance's prefix,
 * while Clear(predicate) passes the caller's predicate through unchanged.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using XPI;

namespace Hotfix
{
    /// <summary>
    /// 临时数据日志包装类
    /// </summary>
    public class TempDataWrapper
    {
        private string _prefix;

        public TempDataWrapper(string prefix)
        {
            _prefix = prefix;
        }
        
        private string GetKey(string key)
        {
            // Example: prefix "lesson" and key "step" give "lesson+step"; a null prefix gives
            // "+step".
            return _prefix + "+" + key;
        }

        public void SetInt(string key, int val, bool oneTimeUse = false)
        {
            // oneTimeUse is passed straight through to TempData, which defines what it does.
            TempData.SetInt(GetKey(key), val, oneTimeUse);
        }
        
        public void SetFloat(string key, float val, bool oneTimeUse = false)
        {
            TempData.SetFloat(GetKey(key), val, oneTimeUse);
        }
        
        public void SetBool(string key, bool val, bool oneTimeUse = false)
        {
            TempData.SetBool(GetKey(key), val, oneTimeUse);
        }

        public void SetString(string key, string val, bool oneTimeUse = false)
        {
            TempData.SetString(GetKey(key), val, oneTimeUse);
        }

        /// <summary>
        /// 设置json数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        /// <param name="oneTimeUse"></param>
        public void SetJson(string key, object obj, bool oneTimeUse = false)
        {
            TempData.SetJson(GetKey(key), obj, oneTimeUse);
        }

        /// <summary>
        /// defaultValue is forwarded to TempData as the fallback value.
        /// </summary>
        public int GetInt(string key, int defaultValue)
        {
            return TempData.GetInt(GetKey(key), defaultValue);
        }
        
        public float GetFloat(string key, float defaultValue)
        {
            return TempData.GetFloat(GetKey(key), defaultValue);
        }
        
        public bool GetBool(string key, bool defaultValue)
        {
            return TempData.GetBool(GetKey(key), defaultValue);
        }

        public string GetString(string key, string defaultValue)
        {
            return TempData.GetString(GetKey(key), defaultValue);
        }

        /// <summary>
        /// 获取json数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public BBJsonObject GetJson(string key, BBJsonObject defaultValue)
        {
            return TempData.GetJson(GetKey(key), defaultValue);
        }

        /// <summary>
        /// 是否存在特定数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Has(string key)
        {
            return TempData.Has(GetKey(key));
        }

        /// <summary>
        /// 删除掉指定值
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            TempData.Remove(GetKey(key));
        }

        /// <summary>
        /// 清除所有从当前实例设置的值
        /// </summary>
        public void Clear()
        {
            // GetKey("") gives the prefix plus "+", for example "lesson+", so keys under a prefix
            // such as "lessons" do not match. A wrapper whose prefix is "lesson+a" stores keys
            // like "lesson+a+x", and those do match and get cleared too.
            TempData.Clear(key => key.StartsWith(GetKey("")));
        }
        
        /// <summary>
        /// 根据匹配方式，清除特定值
        /// </summary>
        /// <param name="predicate"></param>
        public void Clear(Func<string, bool> predicate)
        {
            // This overload does not apply the prefix: the predicate sees the full stored keys, so
            // it can remove entries set by other wrappers or directly through TempData.
            TempData.Clear(predicate);
        }
    }
}
