using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using ILRuntime.Redstone;
using XPI;
using System.Net.Sockets;
using Babybus.Evo.RemoteControl;
using UnityEngine.EventSystems;
using System.Linq;
using System.Security.Cryptography;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    public static partial class ChineseCharacterUtility
    {
        private static int _diffTime = 0;
        #region ILRuntime重定向

        /// <summary>
        /// 开启协程 - 保持与正常Unity的StartCoroutine相同用法
        /// </summary>
        /// <param name="cor"></param>
        /// <returns></returns>
        public static ILRSCoroutine.CoroutineID StartCor(IEnumerator cor)
        {
            var scene = ILRSTunnel.CurrentScene;
            return scene.Coroutine.Add(scene, cor);
        }

        /// <summary>
        /// 开启协程
        /// </summary>
        /// <param name="cor"></param>
        /// <returns></returns>
        public static ILRSCoroutine.CoroutineID StartCor(this ISObject refObj, IEnumerator cor)
        {
            var scene = ILRSTunnel.CurrentScene;
            return scene.Coroutine.Add(refObj, cor);
        }

        /// <summary>
        /// 销毁协程
        /// </summary>
        /// <param name="id"></param>
        public static void RemoveCor(this ILRSCoroutine.CoroutineID id)
        {
            var scene = ILRSTunnel.CurrentScene;
            scene.Coroutine.Remove(id);
        }

        /// <summary>
        /// 加入延时执行事件 - 保持与正常Unity的Invoke相同用法
        /// </summary>
        /// <param name="action"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static ITimeHandler Invoke(Action action, float timeOut)
        {
            var scene = ILRSTunnel.CurrentScene;
            return scene.Time.AddTimeout(scene, action, timeOut);
        }

        /// <summary>
        /// 加入延时执行事件
        /// </summary>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static ITimeHandler Invoke(this ISObject refObj, Action action, float timeOut)
        {
            var scene = ILRSTunnel.CurrentScene;
            return scene.Time.AddTimeout(refObj, action, timeOut);
        }

        /// <summary>
        /// 取消延时执行事件
        /// </summary>
        /// <param name="id"></param>
        public static void CancelInvoke(this ITimeHandler id)
        {
            var scene = ILRSTunnel.CurrentScene;
            scene.Time.Remove(id);
        }

        #endregion

        /// <summary>
        /// 修改子物体的Layer属性
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="layerIntValue"></param>
        public static void ChangeLayer(this Transform tf, int layerIntValue)
        {
            Transform[] tfs = tf.GetComponentsInChildren<Transform>();
            for (int i = 0; i < tfs.Length; i++)
            {
                tfs[i].gameObject.layer = layerIntValue;
            }
        }

        /// <summary>
        /// 拍照
        /// 注意：这里需要在镜头渲染结束后，再调用此方法，否则图片会有延时
        /// </summary>
        /// <returns></returns>
        public static Sprite TakeScenePhoto(Camera camera, string name)
        {
            RenderTexture renderTexture = CreateRenderTexture(Screen.width, Screen.height, "拍照-" + name);
            camera.targetTexture = renderTexture;
            camera.Render();
            RenderTexture.active = renderTexture;

            Texture2D texture2D = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
            texture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            texture2D.Apply();

            Sprite spTemp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);

            camera.targetTexture = null;
            RenderTexture.active = null;
            GameObject.Destroy(renderTexture);
            return spTemp;
        }

        public static RenderTexture CreateRenderTexture(int width, int height, string name)
        {
            var rt = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32)
            {
                isPowerOfTwo = true,
                useMipMap = false
            };
            _ = rt.Create();
            rt.name = name;
            CleanTexture(rt);
            return rt;
        }

        public static void CleanTexture(RenderTexture texture, Color color)
        {
            Graphics.SetRenderTarget(texture);
            GL.PushMatrix();
            GL.Clear(true, true, color);
            GL.PopMatrix();
        }

        private static void CleanTexture(RenderTexture texture)
        {
            Graphics.SetRenderTarget(texture);
            GL.PushMatrix();
            GL.Clear(true, true, Color.clear);
            GL.PopMatrix();
        }

        /// <summary>
        /// Catmull_Rom算法，知道期间四个点，求区间P1点到P2点的一个中间点
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="t">0到1之间的值，0返回p1点，1返回p2点，区间中间返回区间值</param>
        /// <returns></returns>
        public static Vector3 CatmullRomPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            return p1 + .5f * (p2 - p0) * t + .5f * (2 * p0 - 5 * p1 + 4 * p2 - p3) * t * t +
                .5f * (-p0 + 3 * p1 - 3 * p2 + p3) * t * t * t;
        }

        public static Vector3 CatmullRomPoint(Vector3[] point, float t)
        {
            return point[1] + .5f * (point[2] - point[0]) * t + .5f * (2 * point[0] - 5 * point[1] + 4 * point[2] - point[3]) * t * t +
                .5f * (-point[0] + 3 * point[1] - 3 * point[2] + point[3]) * t * t * t;
        }

        public static T GetEnumByString<T>(this string str)
        {
            T result = default(T);
            try
            {
                result = (T)Enum.Parse(typeof(T), str);
            }
            catch (Exception ex)
            {
                XPI.Log.Error(string.Format("字符串转{0}枚举类型出错 传入string：{1}", typeof(T), str));
            }

            return result;
        }

        /// <summary>
        /// 获取横竖屏的信息 1:1,4:3,16:9,23:10
        /// </summary>
        /// <returns></returns>
        public static string GetAspectInfo()
        {
            float scale = (float)Screen.width / (float)Screen.height;
            string aspectInfo;
            if (scale < 1.05f)
            {
                aspectInfo = "1:1";
            }
            else if (scale < 1.3833333f)
            {
                aspectInfo = "4:3";
            }
            else if (scale < 1.82777777852283573)
            {
                aspectInfo = "16:9";
            }
            else
            {
                aspectInfo = "23:10";
            }
            return aspectInfo;
        }

        public static void SetTVDefault(string name, GameObject defaultObject)
        {
            if(!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            RemoteControlManager.IsShowCursor = true;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", name, defaultObject);
        }

        public static string StringToUnicode(string source)
        {
            string result = string.Empty;
            for (int i = 0; i < source.Length; i++)
            {
                if (source[i] > 32 && source[i] < 127)
                {
                    result += source[i];
                    continue;
                }
                result += string.Format("{0:x4}", (int)source[i]);
            }
            return result;
        }

        public static bool IsPointerOverUIObject()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);

#if UNITY_EDITOR || UNITY_WEBGL
            try
            {
                if(UnityEngine.InputSystem.Touchscreen.current != null)
                {
                    eventData.position = UnityEngine.InputSystem.Touchscreen.current.primaryTouch.position.value;
                }
                else if (Input.touchCount > 0)
                {
                    eventData.position = Input.GetTouch(0).position;
                }
            }
            catch (Exception ex)
            {
                XPI.Log.Warning(ex.Message);
                return false;
            }
#else
				try
				{
					if (Input.touchCount > 0)
						eventData.position = Input.GetTouch(0).position;
				}
				catch (Exception ex)
				{
					XPI.Log.Warning(ex.Message);
					return false;
				}
#endif
            if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            List<RaycastResult> list = new List<RaycastResult>();
            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(eventData, list);
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].gameObject.layer == 5)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsPointerOverUIObject(Touch touch)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);

#if UNITY_WEBGL
            try
            {
                eventData.position = touch.position;
            }
            catch (Exception ex)
            {
                XPI.Log.Warning(ex.Message);
                return false;
            }

            List<RaycastResult> list = new List<RaycastResult>();
            if (EventSystem.current)
            {
                EventSystem.current.RaycastAll(eventData, list);
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].gameObject.layer == 5)
                {
                    return true;
                }
            }
            return false;
#else
				Log.Warning("暂未支持此环境");
				return false;
#endif
        }

        /// <summary>
        /// 打乱数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static void OutOfOrder<T>(this List<T> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[j];
                list[j] = list[i];
                list[i] = temp;
            }
        }

        /// <summary>
        /// 打乱数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static T[] OutOfOrder<T>(this T[] list)
        {
            if (list == null)
            {
                return null;
            }

            for (int i = 0; i < list.Length; i++)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = list[j];
                list[j] = list[i];
                list[i] = temp;
            }

            return list;
        }

        public static bool IsHarmony()
        {
            return false;
        }

        public static bool IsTV()
        {
            return XPI.Sys.Info.Channel == "C023_2";
        }

        public static bool IsPreinstall()
        {
            return XPI.Sys.Info.Channel == "A0239";
        }

        public static bool IsPreviewMode()
        {
            // 第一优先级：编辑器模式直接返回false
            if (XPI.Sys.Info.IsEditor || XPI.Sys.Info.IsIOSPlatform)
            {
                return false;
            }

            var isPreinstall = IsPreinstall();

            // 第二优先级：预装渠道 - 判断预览模式
            if (isPreinstall)
            {
                // 通过原生协议获取预览模式状态
                return AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").GetIsPreview();
            }

            // 第三优先级：其他情况返回false
            return false;
        }

        /// <summary>
        /// 是否关闭情景朗读 预装模式 国外渠道
        /// </summary>
        /// <returns></returns>
        public static bool IsCloseSingsoundRead()
        {
            return IsPreinstall() || IsForeignChannel();
        }

        /// <summary>
        /// 是否开启返回按钮
        /// </summary>
        /// <returns></returns>
        public static bool IsOpenBackButton()
        {
            return true;
        }

        /// <summary>
        /// 是否是国外渠道
        /// </summary>
        public static bool IsForeignChannel()
        {
            return XPI.Sys.Info.ChannelInfo.IsForeignChannel;
        }

        public static bool IsTablet()
        {
            var nativeProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            return !nativeProxy.IsFoldableDevice() && nativeProxy.IsTablet();

        }

        public static void OpenSettings()
        {
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").OpenSettings();
        }

        /// <summary>
        /// 获取分包外资源路径：a segment's asset key is the same inside and outside the segment,
        /// so the key is returned as it is.
        /// </summary>
        public static string GetOut_SegResPath(string resKey)
        {
            return resKey;
        }

        /// <summary>
        /// 校验是否是网络资源
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsUrl(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            return str.StartsWith("http");
        }

        public static string GetCipherPassword(string clearPassword)
        {
            var salt = "YOUR_PASSWORD_SALT";
            var password = clearPassword + "Chinese_" + salt;
            using (var md5 = MD5.Create())
            {
                // 将字符串转换为字节数组
                byte[] data = Encoding.UTF8.GetBytes(password);

                // 计算字符串的MD5哈希值
                byte[] hash = md5.ComputeHash(data);

                // 将哈希值转换为16进制字符串
                StringBuilder stringBuilder = new StringBuilder();
                foreach (byte b in hash)
                {
                    stringBuilder.Append(b.ToString("x2"));
                }

                return stringBuilder.ToString().ToUpper();
            }
        }

        public static IEnumerator LoadPlayAudioClip(string url, Action<AudioClip> callback)
        {
            if(string.IsNullOrEmpty(url))
            {
                callback?.Invoke(null);
                yield break;
            }

            var audioType = AudioType.MPEG;
            if (url.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
            {
                audioType = AudioType.WAV;
            }
            else if (url.EndsWith(".ogg", StringComparison.OrdinalIgnoreCase))
            {
                audioType = AudioType.OGGVORBIS;
            }
            UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip(url, audioType);
            yield return www.SendWebRequest();

            if (www.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError)
            {
                XPI.Log.Error(www.error);
                callback?.Invoke(null);
            }
            else
            {
                AudioClip audioClip = null;
                try
                {
                    audioClip = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(www);

                    // 检查音量并在必要时放大
                    byte[] audioData = WavUtility.FromAudioClip(audioClip);
                    float[] samples = new float[audioClip.samples * audioClip.channels];
                    audioClip.GetData(samples, 0);

                    // 计算最大振幅
                    float maxAmplitude = WavUtility.GetMax(samples, 0, samples.Length);

                    // 如果音量过小（小于1.0），进行音量放大
                    if (maxAmplitude > 0 && maxAmplitude < 1.0f)
                    {
                        // 计算放大倍数，使最大振幅达到1.0
                        byte[] adjustedAudioData = WavUtility.AdjustVolume(audioData, 1.0f / maxAmplitude);
                        // 创建调整后的AudioClip
                        audioClip = WavUtility.ToAudioClip(adjustedAudioData, 0, "wav");
                    }
                    
                }
                catch (Exception ex)
                {
                    XPI.Log.Error("无效的语音地址: " + url + "\n" + ex.Message);
                }
                callback?.Invoke(audioClip);
            }
            if (www != null) www.Dispose();
        }

        public static IEnumerator GetAudioClip(string url, Action<AudioClip> callback)
        {
            if(string.IsNullOrEmpty(url))
            {
                callback?.Invoke(null);
                yield break;
            }

            if (!url.StartsWith("http"))
            {
                url = GetWWWPath(url);
            }
            XPI.Log.Info("加载音频: " + url);

            // 提取实际URL（不含参数）
            string actualUrl = url;
            if(url.Contains("?"))
            {
                var urlParts = url.Split('?');
                if(urlParts != null && urlParts.Length > 0)
                {
                    actualUrl = urlParts[0];
                }
            }
            
            var audioType = AudioType.MPEG;
            if (actualUrl.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
            {
                audioType = AudioType.WAV;
            }
            else if (actualUrl.EndsWith(".ogg", StringComparison.OrdinalIgnoreCase))
            {
                audioType = AudioType.OGGVORBIS;
            }
            UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequestMultimedia.GetAudioClip(url, audioType);
            yield return www.SendWebRequest();

            if (www.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError)
            {
                XPI.Log.Error(www.error);
                callback?.Invoke(null);
            }
            else
            {
                AudioClip audioClip = null;
                try
                {
                    audioClip = UnityEngine.Networking.DownloadHandlerAudioClip.GetContent(www);
                }
                catch (Exception ex)
                {
                    XPI.Log.Error("无效的语音地址: " + url + "\n" + ex.Message);
                }
                callback?.Invoke(audioClip);
            }
            if (www != null) www.Dispose();
        }


        public static IEnumerator GetAudioLrc(string url, Action<string> callback)
        {
            if(string.IsNullOrEmpty(url))
            {
                callback?.Invoke(null);
                yield break;
            }

            if (!url.StartsWith("http"))
            {
                url = GetWWWPath(url);
            }
            XPI.Log.Info("加载歌词: " + url);

            UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url);
            yield return www.SendWebRequest();

            if (www.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError)
            {
                XPI.Log.Error(www.error);
                callback?.Invoke(null);
            }
            else
            {
                string lrc = null;
                try
                {
                    lrc = www.downloadHandler.text;
                }
                catch (Exception ex)
                {
                    XPI.Log.Error("无效的Lrc地址: " + url + "\n" + ex.Message);
                }
                callback?.Invoke(lrc);
            }
            if (www != null) www.Dispose();
        }

        public static string GetWWWPath(string fileTmp)
        {
            if (fileTmp.StartsWith("file://"))
            {
                return fileTmp;
            }

            return (fileTmp.StartsWith("/") ? ("file://") : ("file:///")) + fileTmp;
        }

        public static string GetDownloadExTip(Exception exception)
        {
            if (exception == null)
            {
                return null;
            }
            if (exception is SubAppSuperDownloadException)
            {
                SubAppSuperDownloadException superEx = exception as SubAppSuperDownloadException;
                switch (superEx.Type)
                {
                    case SubAppSuperDownloadException.ErrorType.ServerError:
                        return "服务端异常";
                    case SubAppSuperDownloadException.ErrorType.DiskSpace:
                        AppCore.Facade.SendNotification("appcmd_show_simple_tip", SimpleTipType.设备空间不足);
                        return null;
                    case SubAppSuperDownloadException.ErrorType.NetWeek:
                        return AppCore.GetText("100003") + ": " + superEx.Type.ToString();
                    case SubAppSuperDownloadException.ErrorType.DownloadFailAfterCheck:
                        return "课程资源获取失败，请切换网络重试";
                    default:
                        return "课程资源获取异常: " + superEx.Type.ToString();
                }
            }
            else if (exception is XPI.DL.DownloadErrorException)
            {
                XPI.DL.DownloadErrorException exx = exception as XPI.DL.DownloadErrorException;
                switch (exx.ErrorType)
                {
                    case XPI.DL.ErrorType.Successful:
                        return null;
                    case XPI.DL.ErrorType.CreateFile:
                        return "网络请求超时，请稍后重试。";
                    case XPI.DL.ErrorType.Check:
                        return "请求超时";
                    case XPI.DL.ErrorType.Extract:
                    case XPI.DL.ErrorType.NetWeek:
                        return AppCore.GetText("100003") + ": " + exx.ErrorType.ToString();
                    case XPI.DL.ErrorType.NullSpace:
                        if (exception.Message.Contains("Disk full"))
                        {
                            return AppCore.GetText("100002");
                        }
                        return "存储错误，请清理缓存之后重试";
                    case XPI.DL.ErrorType.Create:
                    case XPI.DL.ErrorType.Decode:
                    case XPI.DL.ErrorType.Encrypt:
                        return "课程资源获取错误：" + exx.ErrorType.ToString();
                    case XPI.DL.ErrorType.ReType:
                    case XPI.DL.ErrorType.Other:
                    case XPI.DL.ErrorType.ServiceAnalysis:
                        return "下载内容出错：" + exx.ErrorType.ToString();
                    case XPI.DL.ErrorType.NoCanUse:
                        return "下载异常：无可下载内容，请重试";
                    default:
                        return "未知错误: " + exx.ErrorType.ToString();
                }
            }
            return "下载出错: " + exception.Message;
        }

        public static XPI.Aud.IAudioPlaybackInfo PlayDownloadVoice()
        {
            if (IsPreinstall())
            {
                return null;
            }

            Audio.Voice.GetInfo("_com/audio/voice/vhzty00004.ogg")?.Stop(fade: true, immediate: true);
            return Audio.Voice.Play("_com/audio/voice/vhzty00003.ogg");
        }

        public static bool CheckIsSegmentException(Exception ex)
        {
            if (ex == null)
            {
                return false;
            }
            if (ex.InnerException == null)
            {
                return false;
            }
            if (ex.InnerException.InnerException == null)
            {
                return false;
            }
            var msgInner = ex.InnerException?.InnerException?.Message;
            if (string.IsNullOrEmpty(msgInner))
            {
                return false;
            }
            if (msgInner.Contains("文件不存在:") || msgInner.Contains("无法被正确加载") || msgInner.Contains("无法加载AssetBundle"))
            {
                return true;
            }
            
            return false;
        }

        public static string GetSegmentName(string assetName)
        {
            if (assetName.IsNullOrEmpty())
            {
                return "";
            }
            string[] tmps = assetName.Split("/");
            if (tmps != null && tmps.Length > 0)
            {
                return tmps[0].Replace("main-", "").Replace(".seg", "");
            }
            return "";
        }

        public static bool CheckIsSegment(string assetName)
        {
           
            if (assetName.IsNullOrEmpty())
            {
                return false;
            }
            string[] tmps = assetName.Split("/");
            if (tmps != null && tmps.Length > 0)
            {
                return tmps[0].EndsWith(".seg");
            }

            return false;
        }

        public static DateTime ConvertTimeStampToDataTime(long time)
        {
            try
            {
                if (time.ToString().Length.Equals(10))
                {
                    return Babybus.Uno.TimeUtil.FromTimeStamp((uint)time);
                }
                else
                {
                    return Babybus.Uno.TimeUtil.FromTimeStampMill((ulong)time);
                }
            }
            catch (Exception ex)
            {
                XPI.Log.Exception(ex);
                return DateTime.Now;
            }
        }

        public static int ConvertDateTimeInt(DateTime time)
        {
            return (int)Babybus.Uno.TimeUtil.ToTimeStamp(time);
        }

        public static int GetCurrentDateTimeInt()
        {
            return (int)Babybus.Uno.TimeUtil.ToTimeStamp(GetCurrentTime());
        }

        public static DateTime ConvertStringTimeToDataTime(string dateTimeString, string format = "yyyy-MM-dd HH:mm:ss")
        {
            if (DateTime.TryParseExact(dateTimeString, format, null, System.Globalization.DateTimeStyles.None, out DateTime dateTime))
            {
                return dateTime;
            }
            else
            {
                throw new FormatException("Invalid date time format.");
            }
        }

        public static int ConvertStringTimeToTimeSample(string dateTimeString, string format = "yyyy-MM-dd HH:mm:ss"){
            if (DateTime.TryParseExact(dateTimeString, format, null, System.Globalization.DateTimeStyles.None, out DateTime dateTime))
            {
                return ConvertDateTimeInt(dateTime);
            }
            else
            {
                throw new FormatException("Invalid date time format.");
            }
        }
        public static string ConvertDataTimeToString(DateTime dateInfo)
        {
            return string.Format("{0}年{1:D2}月{2:D2}日", dateInfo.Year, dateInfo.Month, dateInfo.Day);
        }

        /// <summary>
        /// 设置差值时间戳，本地和服务器的时间差值，由服务整同步给客户端
        /// </summary>
        /// <param name="serverTime"></param>
        public static void UpdateDiffTimeStamp(int serverTime)
        {
            if (serverTime <= 0)
            {
                return;
            }
            int localTime = ConvertDateTimeInt(DateTime.Now);
            _diffTime = serverTime - localTime;
        }

        /// <summary>
        /// 返回校准后的时间
        /// </summary>
        /// <returns></returns>
        public static DateTime GetCurrentTime()
        {
            if (_diffTime == 0)
            {
                return DateTime.Now;
            }
            return ConvertTimeStampToDataTime(ConvertDateTimeInt(DateTime.Now) + _diffTime);
        }

        /// <summary>
        /// 返回校准后的时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetCurrentLongTime()
        {
            if (_diffTime == 0)
            {
                return ConvertDateTimeInt(DateTime.Now);
            }
            return ConvertDateTimeInt(DateTime.Now) + _diffTime;
        }
        public static DateTime GetMachineCurrentTime()
        {
            return DateTime.Now;
        }

        public static long GetMachineCurrentLongTime()
        {
            return ConvertDateTimeInt(DateTime.Now);
        }

        public static string GetCurrentDateString()
        {
            var date = GetCurrentTime();
            return date.Year.ToString() + date.Month.ToString() + date.Day.ToString();
        }

        public static bool IsToday(long time)
        {
            DateTime now = GetCurrentTime();
            DateTime compareTime = ConvertTimeStampToDataTime(time);
            XPI.Log.Info($"现在时间：{now}   比较时间：{compareTime}");
            return compareTime.Day == now.Day && compareTime.Month == now.Month && compareTime.Year == now.Year;
        }
        
        public static bool IsMachineToday(long time)
        {
            DateTime now = GetMachineCurrentTime();
            DateTime compareTime = ConvertTimeStampToDataTime(time);
            XPI.Log.Info($"现在时间：{now}   比较时间：{compareTime}");
            return compareTime.Day == now.Day && compareTime.Month == now.Month && compareTime.Year == now.Year;
        }

        public static bool IsToday(DateTime lastDateTime, DateTime day)
        {
            return day.Day == lastDateTime.Day && day.Month == lastDateTime.Month && day.Year == lastDateTime.Year;
        }

        public static bool IsYesterday(long yesterdayTime)
        {
            DateTime now = GetCurrentTime();
            DateTime yesterday = ConvertTimeStampToDataTime(yesterdayTime);
            if (yesterday.Day != now.Day || yesterday.Month != now.Month || yesterday.Year != now.Year)
            {
                if (ConvertDateTimeInt(now) > yesterdayTime)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否是本周
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static bool IsThisWeek(long time)
        {
            DateTime now = GetCurrentTime();
            DateTime compareTime = ConvertTimeStampToDataTime(time);
            //是今天
            if (compareTime.Day == now.Day && compareTime.Month == now.Month && compareTime.Year == now.Year)
            {
                return true;
            }
            DateTime nowDayOfWeek = GetFirstDateOfWeek(now);
            DateTime compareDayOfWeek = GetFirstDateOfWeek(compareTime);
            //每周的第一天相等
            if (compareDayOfWeek.Day == nowDayOfWeek.Day && compareDayOfWeek.Month == nowDayOfWeek.Month && compareDayOfWeek.Year == nowDayOfWeek.Year)
            {
                return true;
            }
            return false;
        }

        private static DateTime GetFirstDateOfWeek(DateTime date)
        {
            int dayOfWeek = (int)date.DayOfWeek - 1;
            if (dayOfWeek == -1)
            {
                dayOfWeek = 6;
            }
            TimeSpan ts = new TimeSpan(dayOfWeek, 0, 0, 0);
            return date.Subtract(ts);
        }
    }
}
