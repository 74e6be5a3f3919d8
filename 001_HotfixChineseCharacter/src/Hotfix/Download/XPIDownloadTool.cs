/*
 * Downloads files to local paths and builds escaped asset URLs. Download awaits DL.DownloadFile
 * and picks the callback by whether the loader ended with an exception; being async void, it
 * returns to its caller before the download ends, so results arrive only through the callbacks.
 * GetUrl hands its URL to the action synchronously, before returning.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using XPI;

namespace Hotfix.Download
{
    public static class XPIDownloadTool
    {
        public static async void Download(string url, string destPath, Action successCallback, Action failCallback)
        {
            var loader = DL.DownloadFile(url, destPath, new DL.ComplexDownloadOptions());
            await loader;

            if (loader.Exception == null)
            {
                successCallback?.Invoke();
            }
            else
            {
                failCallback?.Invoke();
            }
        }

        public static int GetFileSize(string path)
        {
            var file = IsFileExists(path);
            // A missing file yields 0, the same as an empty one.
            if (file == false)
            {
                return 0;
            }

            var iFile = new FileStream(path, FileMode.Open);
            int size = (int)iFile.Length;
            iFile.Close();
            return size;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public static void DeleteFile(string path)
        {
            // A missing path is not an error; the call just returns.
            if (IsFileExists(path) == false)
            {
                return;
            }

            if (Application.isEditor)
            {
                DeleteFileOrDirectory(path);
                return;
            }
            File.Delete(path);
        }

        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        public static bool IsFileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 获取静态资源下载地址
        /// </summary>
        public static void GetUrl(Action<string> action, string servePath, bool combineUrl, int errorTimes = 0)
        {
            // combineUrl and errorTimes do not affect the result; the domain is fixed.
            CombineUrl(action, servePath, "https://assets.example/");
        }
        private static void CombineUrl(Action<string> action, string servePath, string domain)
        {
            string url = domain + EscapeURL("Public/U3Dfile/" + servePath);
            action?.Invoke(url);
        }
        private static string EscapeURL(string urlName)
        {
            // Escaping twice turns each '%' into '%25', e.g. "a/b" becomes "a%2fb" then "a%252fb";
            // the next line restores "/" so slashes stay literal.
            urlName = WWW.EscapeURL(urlName);
            urlName = WWW.EscapeURL(urlName);
            urlName = urlName.Replace("%252f", "/");
            // Remaining double-escaped codes get upper-case hex, e.g. "%25e4" becomes "%25E4".
            foreach (Match item in Regex.Matches(urlName, @"%25\w{2}"))
            {
                urlName = urlName.Replace(item.ToString(), item.ToString().ToUpper());
            }
            return urlName;
        }

        private static bool DeleteFileOrDirectory(string path)
        {
            return false;
        }
    }
}
