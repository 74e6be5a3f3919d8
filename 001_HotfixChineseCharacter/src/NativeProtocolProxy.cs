/*
 * Wraps named native routes, such as "account/isLogin" or "business/getConfig", behind typed
 * methods. Each method builds an optional parameter dictionary and sends it with a route string to
 * Request.OpenProtocol. Where a value is expected, it reads the returned pair: the first item
 * reports success and the second carries the payload. Most queries fall back to a fixed default
 * (false, empty, zero, null or a fixed string) when the call fails or the payload can't be
 * converted, logging the exception instead of rethrowing it. Configuration readers share
 * GetGlobalConfig and GetGlobalConfigList, which read from ConfigPageDataProxy in the editor, and
 * the heartbeat pair shares the _isStartHeatBeat flag so start and stop calls stay balanced.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using App.Main;
using Babybus.Uno;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using Babybus.Evo.ScriptEngine;
using Babybus.Evo.SubAppSys;
using Hotfix.ChineseCharacter;
using UnityEngine;
using XPI;
using XPI.Impl;
using static XPI.Sys;
using Object = UnityEngine.Object;
using Babybus.Evo.Product;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 原生协议代理
    /// @escription 负责调用原生层(Android/iOS)的各项功能 仅在原生平台(非编辑器)有效
    /// 主要功能:
    /// 1. 权限管理
    /// 2. 原生UI展示
    /// 3. 原生功能调用(分享,打开市场等)
    /// 4. 账号相关操作
    /// 5. 设备信息获取
    /// 6. 工具类功能(截屏,震动等)
    /// </summary>
    public class NativeProtocolProxy : BaseProxy
    {
        /// <summary>
        /// Registration name handed to the BaseProxy constructor; elsewhere in this class proxies
        /// are looked up by their NAME constant through AppCore.Facade.GetProxy.
        /// </summary>
        public const string NAME = "NativeProtocolProxy";
        /// <summary>
        /// The native callback that reports a permission request's results when the request
        /// names no callback of its own.
        /// </summary>
        public const string REQUEST_PERMISSIONS_CALLBACK = "REQUEST_PERMISSIONS_CALLBACK";

        /// <summary>
        /// True between a StartHeatBeat call and the next StopHeartBeat. It lets StopHeartBeat skip
        /// the native call when nothing was started, and it lets StartHeatBeat stop a running
        /// heartbeat before starting a new one. Only those two methods read or write it.
        /// </summary>
        private bool _isStartHeatBeat;

        public NativeProtocolProxy() : base(NAME) { }

        /// <summary>
        /// Both lifecycle hooks are empty, so registering or removing the proxy sends nothing to
        /// the native layer and does not reset the heartbeat flag.
        /// </summary>
        protected override void OnRegistered() { }

        protected override void OnRemoved() { }

        /// <summary>
        /// 启动游戏
        /// 通知原生层游戏已启动
        /// </summary>
        public void StartGame()
        {
            // 安卓平台不需要调用startGame方法
            if (Sys.Info.IsAndroidPlatform)
            {
                return;
            }
            Request.OpenProtocol("base/startGame");
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void Quit()
        {
            Request.OpenProtocol("base/exit");
        }

        /// <summary>
        /// 上传文件
        /// @param data 文件数据和元信息
        /// @param callbackKey 上传完成回调的key
        /// </summary>
        public void UploadFile(Dictionary<string, object> data, string callbackKey)
        {
            // The caller's data is nested under "data" rather than merged into the top level.
            // callback_method names the handler the native side should report back to, and
            // callback_key carries the caller's key alongside it.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["data"] = data;
            keyDic["callback_method"] = "UploadFileCallback";
            keyDic["callback_key"] = callbackKey;
            
            // The same payload goes to a different route per platform: base/updateFileWithBos on
            // Android and base/uploadFile everywhere else.
            if (Sys.Info.IsAndroidPlatform)
            {
                // Unlike the rest of the class, this goes through
                // Babybus.Evo.Product.OpenProtocol.Invoke rather than Request.OpenProtocol. Its
                // result is discarded, so completion can only be learned through the named
                // callback.
                Babybus.Evo.Product.OpenProtocol.Invoke("base/updateFileWithBos", keyDic);
            }
            else
            {
                Babybus.Evo.Product.OpenProtocol.Invoke("base/uploadFile", keyDic);
            }
        }

        #region 权限相关

        /// <summary>
        /// 打开权限设置页面
        /// </summary>
        public void JumpToPermissionPage()
        {
            Request.OpenProtocol("base/jumpToPermissionPage");
        }

        /// <summary>
        /// 请求权限
        /// @param permissions 需要请求的权限列表
        /// @param callbackName 回调方法名
        /// </summary>
        public void RequestPermissions(string[] permissions, string callbackName = null)
        {
            // In the editor the method returns before building or sending anything.
            if (Application.isEditor)
            {
                return;
            }
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["permissions"] = permissions;
            // When callbackName is null the key is left out entirely rather than sent with a null
            // value.
            if (callbackName != null)
            {
                keyDic["callbackName"] = callbackName;
            }
            XPI.Log.Warning("请求权限");
            // Every non-editor request is logged at warning level before the route is sent.
            Request.OpenProtocol("base/requestPermissions", keyDic);
        }

        /// <summary>
        /// Checks whether a specific permission is granted.
        /// 检查是否拥有特定权限
        /// 
        /// Known values:
        /// - android.permission.READ_EXTERNAL_STORAGE
        /// - android.permission.WRITE_EXTERNAL_STORAGE
        /// - android.permission.READ_PHONE_STATE
        /// - android.permission.RECORD_AUDIO
        /// </summary>
        public bool HasPermission(string permissionName)
        {
            // The editor always reports the permission as granted, without asking the native
            // layer.
            if (Application.isEditor)
            {
                return true;
            }
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["permissionName"] = permissionName;
            // The payload is read only when the call succeeded. A failed call, or a payload that
            // AsBool cannot convert (the exception is logged), both end in false.
            var proxyResult = Request.OpenProtocol("base/hasPermission", keyDic);
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }
        #endregion

        #region 设备相关

        /// <summary>
        /// 是否为平板设备
        /// @return true-平板 false-非平板
        /// </summary>
        public bool IsTablet()
        {
            // The payload is read as a string and compared case-sensitively with "True". For
            // example "True" gives true, while "true", "1" or an empty string give false. A failed
            // call or a conversion exception also gives false.
            var proxyResult = Request.OpenProtocol("base/isTablet");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsString().Equals("True");
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }

        /// <summary>
        /// 打开设置页面
        /// </summary>
        public void OpenSettings()
        {
            // Distinct from JumpToPermissionPage: this sends base/jumpToSystemSettingPage rather
            // than the permission-page route.
            Request.OpenProtocol("base/jumpToSystemSettingPage");
        }

        /// <summary>
        /// 是否为折叠屏设备
        /// </summary>
        public bool IsFoldableDevice()
        {
            // iOS never asks the native layer and always reports a non-foldable device.
            if (Sys.Info.IsIOSPlatform)
            {
                return false;
            }

            var proxyResult = Request.OpenProtocol("base/isFoldableDevice");
            if (proxyResult.Item1)
            {
                try
                {
                    // Uses the same exact "True" string match as IsTablet, so any other spelling
                    // counts as not foldable.
                    return proxyResult.Item2.AsString().Equals("True");
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        public string GetDeviceInfo()
        {
            // Returns the raw payload string without parsing it. A failed call or a conversion
            // exception returns an empty string, so callers can't tell a failure from an empty
            // reply.
            var proxyResult = Request.OpenProtocol("base/getDeviceInfo");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsString();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return "";
        }
        #endregion

        #region PinYin相关

        /// <summary>
        /// 检查是否有录音权限
        /// </summary>
        public bool HasRecordPermission()
        {
            // The editor always reports the recording permission as granted and never reaches
            // either native route.
            if (Application.isEditor)
            {
                return true;
            }
            // iOS and foreign-channel builds use the generic base/hasPermission route with the
            // RECORD_AUDIO name. This is checked before the Android branch, so a foreign-channel
            // Android build never reaches soundevaluation/isHasRecordPermission.
            if (Sys.Info.IsIOSPlatform || ChineseCharacterUtility.IsForeignChannel())
            {
                return HasPermission("android.permission.RECORD_AUDIO");
            }
            // Only a non-foreign Android build asks the sound-evaluation route. A platform that is
            // neither iOS nor Android falls through to false.
            if (Sys.Info.IsAndroidPlatform)
            {
                var proxyResult = Request.OpenProtocol("soundevaluation/isHasRecordPermission");
                if (proxyResult.Item1)
                {
                    try
                    {
                        return proxyResult.Item2.AsBool();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                        // A conversion error is logged and treated as no permission, the same
                        // result as the fall-through below.
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 下载离线评测资源
        /// </summary>
        public void DownloadOffLineResource()
        {
            // The route's result is discarded, so this call reports neither a start nor a
            // completion. The only presence check in this class is HasOffLineResource.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["appId"] = "YOUR_APP_ID";
            Request.OpenProtocol("soundevaluation/downloadOffLineResource", keyDic);
        }

        /// <summary>
        /// 检查是否有离线评测资源
        /// </summary>
        public bool HasOffLineResource()
        {
            // The editor always reports the offline resource as present, without asking the native
            // layer.
            if (Application.isEditor)
            {
                return true;
            }
            // A failed call or a payload that AsBool can't convert gives false; the exception is
            // logged.
            var proxyResult = Request.OpenProtocol("soundevaluation/isOffLineResourceExist");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }
        #endregion

        #region 市场相关

        /// <summary>
        /// 跳转应用市场下载应用
        /// @param androidAppKey Android应用key
        /// @param iosAppid iOS应用ID
        /// </summary>
        public void OpenMarket(string androidAppKey, string iosAppid)
        {
            // Both the key name and the route differ by platform. Android sends androidAppKey as
            // "appKey" to apk/openOtherMarket; any other platform sends iosAppid as "app_key" to
            // base/openMarket. The argument for the other platform is ignored.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            if (Sys.Info.IsAndroidPlatform)
            {
                keyDic.Add("appKey", androidAppKey);
                Request.OpenProtocol("apk/openOtherMarket", keyDic);
            }
            else
            {
                keyDic.Add("app_key", iosAppid);
                Request.OpenProtocol("base/openMarket", keyDic);
            }
        }

        /// <summary>
        /// 检查应用是否已安装
        /// @param appKey 应用key
        /// @return 是否已安装
        /// </summary>
        public bool HaveGetApk(string appKey)
        {
            // The route takes an array of keys, so the single key is wrapped in a one-element
            // array. The answer is then looked up by that same key in the returned dictionary.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            var appKeys = new string[] { appKey };
            keyDic.Add("appKeys", appKeys);
            var proxyResult = Request.OpenProtocol("apk/isAppInstalled", keyDic);
            if (proxyResult.Item1)
            {
                try
                {
                    if (proxyResult.Item1)
                    {
                        var element = proxyResult.Item2;
                        if (element != null)
                        {
                            // The payload may arrive as a dictionary or as JSON text; text is
                            // parsed with BBJson.Deserialize before the dictionary check. For
                            // example, a payload {"k":true} for appKey "k" returns true. A
                            // dictionary without "k", a non-dictionary result or a parse exception
                            // returns false.
                            if (element.IsDictionary == false)
                            {
                                element = BBJson.Deserialize(element.AsString());
                            }

                            if (element.IsDictionary)
                            {
                                var list = element.AsDictionary();
                                if (list.ContainsKey(appKey))
                                {
                                    return list[appKey].AsBool();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }

        /// <summary>
        /// 加入QQ群
        /// @param qqNum QQ群号
        /// @param key 群密匙
        /// </summary>
        public void JoinQQGroup(string qqNum, string key)
        {
            // groupKey is always sent, but the group number is added as groupUin only on iOS. On
            // other platforms qqNum is not sent at all.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["groupKey"] = key;
            if (Sys.Info.IsIOSPlatform)
            {
                keyDic["groupUin"] = qqNum;
            }
            Request.OpenProtocol("apk/joinQQGroup", keyDic);
        }
        #endregion

        #region 工具相关

        /// <summary>
        /// 获取刘海屏高度
        /// @return 刘海高度 0表示无刘海
        /// </summary>
        public int GetNotchSize()
        {
            // In the editor and on iOS the size comes from Unity's safe area. Its x offset is the
            // inset from the screen's left edge, truncated to int, so a safe area starting at
            // x=132.5 gives 132.
            if (Application.isEditor ||Sys.Info.IsIOSPlatform)
            {
                return (int)Screen.safeArea.x;
            }

            // Other platforms ask util/getNotchSize and return 0 when the call fails or the value
            // can't be read as an int, which is the same value as "no notch".
            var proxyResult = Request.OpenProtocol("util/getNotchSize");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsInt();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return 0;
        }

        /// <summary>
        /// 打开相册裁剪图片
        /// </summary>
        public void OpenAlbum()
        {
            Request.OpenProtocol("util/imagePickAndCrop");
        }

        /// <summary>
        /// 检查是否有SIM卡
        /// @return 是否有SIM卡
        /// @exception 编辑器环境一直返回false
        /// </summary>
        public bool HasSimCard()
        {
            // The editor reports no SIM card without asking the native layer.
            if (Sys.Info.IsEditor)
            {
                return false;
            }
            var proxyResult = Request.OpenProtocol("util/hasSimCard");
            // The && short-circuit means AsBool runs only after a successful call. There is no
            // try/catch, so an exception from AsBool reaches the caller.
            return proxyResult.Item1 && proxyResult.Item2.AsBool();
        }

        /// <summary>
        /// 打开WebView
        /// @param url 链接地址
        /// @param hasTitle 是否有标题栏
        /// @param isLandscape 是否横屏
        /// </summary>
        public void OpenWebView(string url, bool hasTitle, bool isLandscape)
        {
            // Optional keys are added only when their flag is set, so a false flag leaves the key
            // absent rather than sending false or 0.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["url"] = url;
            if (hasTitle)
            {
                // The title text is the localized string for id "100004" from AppCore.GetText, and
                // hasTitle is sent as the integer 1.
                keyDic["title"] = AppCore.GetText("100004");
                keyDic["hasTitle"] = 1;
            }
            if (isLandscape)
            {
                // Landscape is requested with type 2; portrait sends no type key at all.
                keyDic["type"] = 2;
            }
            Request.OpenProtocol("util/openWebView", keyDic);
        }

        /// <summary>
        /// 分享内容
        /// @param path 图片路径
        /// @param text 分享文本
        /// @return 是否分享成功
        /// </summary>
        public bool ShareInformation(string path, string text)
        {
            // Null or empty text is replaced by the placeholder "无", so the native share never
            // receives an empty text. The title is always that same placeholder and url is always
            // empty.
            string shareMessage = StringExtention.IsNullOrEmpty(text) ? "无" : text;
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic.Add("platform", 23);
            keyDic.Add("title", "无");
            keyDic.Add("text", shareMessage);
            keyDic.Add("imagePath", path);
            keyDic.Add("url", "");
            var proxyResult = Request.OpenProtocol("util/shareOne", keyDic);
            // A failed call means the share did not succeed.
            if (proxyResult.Item1 == false)
            {
                return false;
            }

            try
            {
                // Success is inferred from the reply. A null or empty payload counts as shared,
                // while any non-empty payload returns false, as does an exception while reading
                // it.
                if (proxyResult.Item2 == null || StringExtention.IsNullOrEmpty(proxyResult.Item2.AsString()))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            return false;
        }

        /// <summary>
        /// 获取备案号
        /// </summary>
        public string GetRecordNumber()
        {
            // A failed call or a conversion error falls back to the fixed string at the end of the
            // method rather than to an empty value.
            var proxyResult = Request.OpenProtocol("util/getRecordNumber");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsString();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return "闽ICP备00000000号-1A";
        }

        /// <summary>
        /// 打开备案网站
        /// </summary>
        public void OpenRecordNumberWeb()
        {
            Request.OpenProtocol("util/openRecordNumberWeb");
        }

        /// <summary>
        /// 使用完整版
        /// </summary>
        public void UseTheFullVersion()
        {
            Request.OpenProtocol("util/useTheFullVersion");
        }
        /// <summary>
        /// 获取预览环境
        /// @return 是否预览模式
        /// </summary>
        public bool GetIsPreview()
        {
            // Preview is detected by substring, so any environment string containing "preview"
            // (for example "preview-test") gives true.
            var proxyResult = Request.OpenProtocol("util/getRuntimeEnvironment");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsString().Contains("preview");
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            // Unlike most queries here, failure defaults to true: a failed call or a conversion
            // error is treated as preview mode.
            return true;
        }

        /// <summary>
        /// 显示Toast
        /// @param msg 消息内容
        /// @param isLong 是否长显示
        /// @param isForce 是否强制显示
        /// </summary>
        public void ShowToast(string msg, bool isLong = false, bool isForce = false)
        {
            // The flags are sent as booleans under isLongToast and isForce. The defaults give a
            // short, non-forced toast.
            var keyValue = new Dictionary<string, object>
            {
                ["toastStr"] = msg,
                ["isLongToast"] = isLong,
                ["isForce"] = isForce
            };
            Request.OpenProtocol("util/showToast", keyValue);
        }
        #endregion

        #region 账号相关

        /// <summary>
        /// 打开协议
        /// </summary>
        public void OpenProtocol(string url)
        {
            // Forwards any route string unchanged, with no parameters, and discards the result.
            // This lets callers reach routes that have no dedicated method here.
            Request.OpenProtocol(url);
        }

        /// <summary>
        /// 显示用户协议弹窗
        /// </summary>
        public void ShowUserAgreement()
        {
            Request.OpenProtocol("account/showUserAgreement");
        }

        /// <summary>
        /// 显示隐私政策弹窗
        /// </summary>
        public void ShowPrivacyPolicy()
        {
            Request.OpenProtocol("account/showPrivacyAgreement");
        }

        /// <summary>
        /// 显示儿童隐私政策弹窗
        /// </summary>
        public void ShowChildrenPrivacy()
        {
            Request.OpenProtocol("account/showChildrenPrivacy");
        }
        
        /// <summary>
        /// 显示设置密码弹窗
        /// </summary>
        public void ShowSetupPasswordDialog()
        {
            Request.OpenProtocol("account/showSetupPasswordDialog");
        }

        /// <summary>
        /// 显示修改密码弹窗
        /// </summary>
        public void ShowModifyPasswordDialog()
        {
            Request.OpenProtocol("account/showModifyPasswordDialog");
        }

        /// <summary>
        /// 显示登录界面
        /// @param source 来源
        /// </summary>
        public void ShowLogin(string source)
        {
            // source is sent twice, under both locationName and source, and style is always 2.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["locationName"] = source;
            keyDic["source"] = source;
            keyDic["style"] = 2;
            Request.OpenProtocol("account/showLogin", keyDic);
        }

        /// <summary>
        /// 显示注册界面
        /// </summary>
        public void ShowRegister()
        {
            Request.OpenProtocol("account/showRegister");
        }
        
        /// <summary>
        /// 显示意见反馈界面
        /// </summary>
        public void ShowFeedback()
        {
            Request.OpenProtocol("account/showFeedback");
        }
        
        /// <summary>
        /// 获取用户信息
        /// @return 用户信息
        /// </summary>
        public NativeUserDataResult GetUserData()
        {
            // The request, the parsing and the construction all sit in one try block. An exception
            // from any of them, including the NativeUserDataResult constructor, is logged by its
            // message and yields null.
            try
            {
                var proxyResult = Request.OpenProtocol("account/getUserData");
                // A failed call or a null payload also returns null.
                if (proxyResult.Item1 && proxyResult.Item2 != null)
                {
                    var element = proxyResult.Item2;
                    // A payload that is not a dictionary is treated as JSON text and parsed first.
                    // The built result is serialized back to JSON only for the info log.
                    if (element.IsDictionary == false)
                    {
                        element = BBJson.Deserialize(element.AsString());
                    }

                    var result = new NativeUserDataResult(element);
                    XPI.Log.Info(BBJson.Serialize(result));
                    return result;
                }
            }
            catch (Exception e)
            {
                XPI.Log.Error(e.Message);
            }
            return null;
        }

        /// <summary>
        /// 获取宝宝信息
        /// @return 宝宝信息JSON对象
        /// </summary>
        public BBJsonObject GetBabyInfo()
        {
            try
            {
                // The raw payload is logged before any parsing. The caller receives either the
                // dictionary payload or the parsed form of a string payload, as a BBJsonObject
                // rather than a typed result; null is returned on failure or on an exception.
                var proxyResult = Request.OpenProtocol("account/getHanZiBabyInfo");
                if (proxyResult.Item1 && proxyResult.Item2 != null)
                {
                    XPI.Log.Info("account/getHanZiBabyInfo: " + BBJson.Serialize(proxyResult.Item2));
                    var element = proxyResult.Item2;
                    if (element.IsDictionary == false)
                    {
                        element = BBJson.Deserialize(element.AsString());
                    }
                    return element;
                }
            }
            catch (Exception e)
            {
                XPI.Log.Error(e.Message);
            }
            
            return null;
        }
        
        /// <summary>
        /// 清除宝宝信息
        /// </summary>
        public void ClearBabyInfo()
        {
            Request.OpenProtocol("account/clearHanZiBabyInfo");
        }

        /// <summary>
        /// 刷新宝宝信息
        /// </summary>
        public void RefreshBabyInfo()
        {
            Request.OpenProtocol("account/refreshHanZiBabyInfo");
        }
        
        /// <summary>
        /// 刷新用户信息
        /// </summary>
        public void RefreshUserInfo()
        {
            Request.OpenProtocol("account/refreshUserInfo");
        }

        /// <summary>
        /// 显示绑定账号弹窗
        /// </summary>
        public void ShowBindAccountDialog()
        {
            // Foreign-channel builds send account/bindAccount and return early; other builds send
            // account/showBindAccountDialog. Each call sends exactly one of the two routes.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                Request.OpenProtocol("account/bindAccount");
                return;
            }
            Request.OpenProtocol("account/showBindAccountDialog");
        }

        /// <summary>
        /// 显示修改手机号弹窗
        /// </summary>
        public void ShowChangePhoneDialog()
        {
            Request.OpenProtocol("account/showChangePhoneDialog");
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void LoginOut()
        {
            // 退出登录退出信息
            Request.OpenProtocol("account/loginOut");
            // 清除数据
            Request.OpenProtocol("account/clearHanZiBabyInfo");
            
            // 退出登录埋点
            var sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            // The null-conditional skips the analytics event when no SharjahEventProxy is
            // registered. The two native routes above have already been sent either way.
            sharjahEventProxy?.SendLoginNativeLogout("退出登录");
        }

        /// <summary>
        /// 是否已登录
        /// @return 是否已登录
        /// </summary>
        public bool IsLogin()
        {
            // A failed call or an unreadable payload reads as logged out; the exception is logged.
            var proxyResult = Request.OpenProtocol("account/isLogin");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }

        /// <summary>
        /// 是否为会员
        /// @return 是否为会员
        /// </summary>
        public bool IsMember()
        {
            // The route is account/isMembers. A failed call or a conversion error reads as not a
            // member.
            var proxyResult = Request.OpenProtocol("account/isMembers");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }
        #endregion

        #region 个人中心相关



        /// <summary>
        /// 显示第三方账号信息列表
        /// </summary>
        public void ShowThirdInfoList()
        {
            Request.OpenProtocol("account/showThirdInfoList");
        }

        /// <summary>
        /// 显示个人信息列表
        /// </summary>
        public void ShowPersonInfoList()
        {
            Request.OpenProtocol("account/showPersonInfoList");
        }


        /// <summary>
        /// 显示自动续费
        /// </summary>
        public void ShowAutoRenew()
        {
            Request.OpenProtocol("account/showAutoRenew");
        }
        
        /// <summary>
        /// 显示类型纸张
        /// </summary>
        public void ShowVipOrderOut()
        {
            Request.OpenProtocol("account/showVipOrderOut");
        }
        
        /// <summary>
        /// 显示退出登录弹窗
        /// </summary>
        public void ShowLogout()
        {
            Request.OpenProtocol("account/showLogout");
        }

        /// <summary>
        /// 显示购买记录
        /// </summary>
        public void ShowOrderList()
        {
            Request.OpenProtocol("account/toOrderList");
        }

        /// <summary>
        /// 显示会员中心
        /// </summary>
        public void OpenMemberCenter(string source, string vipTag, string contain, int vipType = -1, string name = "")
        {
            // The request has two layers: a string-only extra dictionary serialized to JSON text,
            // and the outer keyDic that carries that text under "extra". Example: source "home",
            // vipTag "t", contain "", vipType -1 and name "", with CurrentLessonId 7. Here extra
            // holds tag "t", vip_type "vip" and level "7", and keyDic holds source "home", from
            // ["home"] and extra, with no vipType or name key.
            var storageProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            Dictionary<string, string> extra = new Dictionary<string, string>();
            extra["tag"] = vipTag;
            // An empty or null contain is left out of extra rather than sent as an empty string.
            if (!string.IsNullOrEmpty(contain))
            {
                extra["contain"] = contain;
            }
            extra["vip_type"] = "vip";
            // level is added only when StorageCommonDataProxy is registered; otherwise extra has
            // no level key.
            if (storageProxy != null)
            {
                extra["level"] = storageProxy.CurrentLessonId.ToString();
            }
            
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // nameof gives the key "vipType". A negative value, including the default -1, omits
            // the key.
            if (vipType >= 0)
            {
                keyDic[nameof(vipType)] = vipType;
            }
            keyDic["source"] = source;
            // from is a one-element array holding the same source, while source itself is sent as
            // a plain string.
            keyDic["from"] = new[] { source };
            keyDic["extra"] = BBJson.Serialize(extra);
            if (!string.IsNullOrEmpty(name))
            {
                keyDic["name"] = name;
            }
            Request.OpenProtocol("account/toMemberCenter", keyDic);
        }

        /// <summary>
        /// 关闭会员中心
        /// </summary>
        public void CloseMemberCenter()
        {
            Request.OpenProtocol("account/closeMemberCenter");
        }

        /// <summary>
        /// 跳转商城
        /// @param url 商城链接
        /// </summary>
        public void ToShoppoingMall(string url)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["url"] = url;
            Request.OpenProtocol("account/toShoppingMall", keyDic);
        }
        
        /// <summary>
        /// 手机单手规弹框
        /// </summary>
        public void ShowPhoneCheckDialog()
        {
            Request.OpenProtocol("account/showPhoneCheckDialog");
        }
        /// <summary>
        /// pc端是否推荐探索
        /// </summary>
        public void OnPcRecommendExplore()
        {
            if (Sys.Info.IsIOSPlatform)
            {
                return;
            }
            Request.OpenProtocol("account/onPcRecommendExplore");
        }

        /// <summary>
        /// 调起个性化配置页
        /// </summary>
        public void ShowPersonalizedRecommend()
        {
            // 原生要求固定写死的from样式
            var extra = new Dictionary<string, object>();
            // The dictionary is sent as the route's whole parameter set; it is not nested under an
            // "extra" key.
            extra["from"] = "家长中心";
            Request.OpenProtocol("account/showPersonalizedRecommend", extra);
        }
        /// <summary>
        /// 绑定第三方账号（微信，QQ，抖音）
        /// </summary>
        public void BindThirdAccount()
        {
            Request.OpenProtocol("account/bindThirdAccount");
        }
        /// <summary>
        /// 解绑第三方账号（微信，QQ，抖音）
        /// </summary>
        public void UnBindThirdAccount()
        {
            Request.OpenProtocol("account/unBindThirdAccount");
        }
        #endregion

        #region 游戏相关

        /// <summary>
        /// 账号同步
        /// </summary>
        public void SyncAccount()
        {
            Request.OpenProtocol("account/syncAccount");
        }

        /// <summary>
        /// 通知Android原生家长中心状态
        /// </summary>
        public void GameParentCenterState(int status)
        {
            // The route is sent only on an Android foreign-channel build. Any other combination
            // returns without a call, for example Android on a non-foreign channel, or iOS on any
            // channel.
            if (Sys.Info.IsAndroidPlatform == false || ChineseCharacterUtility.IsForeignChannel() == false)
            {
                return;
            }
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["state"] = status;//0-退出 1-打开
            
            Request.OpenProtocol("game/gameParentCenterState", keyDic);
        }
        #endregion

        #region 业务相关

        /// <summary>
        /// 初始化客服配置
        /// </summary>
        public void InitCustomServiceConfig()
        {
            Request.OpenProtocol("business/initCustomServiceConfig");
        }
        
        /// <summary>
        /// 展示客服活动
        /// </summary>
        public void ShowCustomServiceActivity()
        {
            Request.OpenProtocol("business/showCustomServiceActivity");
        }

        /// <summary>
        /// 进入游戏内家长中心
        /// </summary>
        public void EnterGameParentCenter()
        {
            // iOS skips this route entirely.
            if (Sys.Info.IsIOSPlatform)
            {
                return;
            }
            Request.OpenProtocol("business/enterGameParentCenter");
        }

        /// <summary>
        /// 退出游戏内家长中心
        /// </summary>
        public void ExitGameParentCenter()
        {
            // Unlike EnterGameParentCenter and LoadParentCenterInfix, there is no platform guard
            // here, so iOS still sends this route.
            Request.OpenProtocol("business/exitGameParentCenter");
        }

        /// <summary>
        /// 预加载游戏内家长中心
        /// </summary>
        public void LoadParentCenterInfix()
        {
            // iOS skips preloading, which matches IsParentCenterInfixLoad reporting loaded on iOS.
            if (Sys.Info.IsIOSPlatform)
            {
                return;
            }
            Request.OpenProtocol("business/loadParentCenterInfix");
        }

        /// <summary>
        /// 游戏内家长中心是否已加载
        /// </summary>
        public bool IsParentCenterInfixLoad()
        {
            // iOS reports loaded without asking the native layer, so a caller waiting for the load
            // goes on at once there.
            if (Sys.Info.IsIOSPlatform)
            {
                return true;
            }
            // On other platforms, a failed call or a conversion error reads as not loaded.
            var proxyResult = Request.OpenProtocol("business/isParentCenterInfixLoad");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }
        #endregion


        #region 业务配置

        /// <summary>
        /// 游戏内显示家长中心
        /// </summary>
        public bool ShowParentCenterInfixPage()
        {
            // No platform guard. The boolean reply is returned as is, and a failed call or a
            // conversion error gives false.
            var proxyResult = Request.OpenProtocol("business/showParentCenterInfixPage");
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return false;
        }

        /// <summary>
        /// 打开应用评分
        /// @param scene 场景
        /// @param from 来源
        /// </summary>
        public void OpenAppReview(int scene, string from)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // scene is sent as its decimal string, so 3 becomes "3", while from is sent unchanged.
            keyDic["scene"] = scene.ToString();
            keyDic["from"] = from;
            Request.OpenProtocol("business/openAppReview", keyDic);
        }

        /// <summary>
        /// 显示推广广告
        /// @param type 广告类型
        /// </summary>
        public void ShowRecommendAd(string type)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["type"] = type;
            Request.OpenProtocol("business/showRecommendAd", keyDic);
        }

        /// <summary>
        /// 获取应用更新状态
        /// @return 应用状态
        /// </summary>
        public string GetAppUpdateStatus()
        {
            // Only "0", "1" or "2" pass through. Any other reply, a failed call or a conversion
            // error collapses to "0"; for example, a reply of "3" or "1 " returns "0".
            var proxyResult = Request.OpenProtocol("business/getAppUpdateStatus");
            if (proxyResult.Item1)
            {
                try
                {
                    var result = proxyResult.Item2.AsString();
                    if (result.Equals("0") || result.Equals("1") || result.Equals("2"))
                    {
                        return result;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return "0";
        }

        /// <summary>
        /// 获取是否开启苹果审核模式
        /// </summary>
        public bool GetAuditState()
        {
            // Non-iOS platforms always return false without a call.
            if (Sys.Info.IsIOSPlatform == false)
            {
                return false;
            }

            var proxyResult = Request.OpenProtocol("business/getAuditState");
            // There is no try/catch, so an AsBool exception after a successful call reaches the
            // caller.
            return proxyResult.Item1 && proxyResult.Item2.AsBool();
        }

        /// <summary>
        /// 当启动游戏展示“欢迎界面”插屏广告
        /// </summary>
        public void ShowWelcomeInsert()
        {
            Request.OpenProtocol("business/showWelcomeInsert");
        }

        /// <summary>
        /// 展示欢迎界面的活动悬浮模块
        /// </summary>
        public void ShowWelcomeActivity()
        {
            // top holds the notch size and is used only to derive left; the value sent as "top" is
            // top2. Without a ScreenAdaptiveProxy, left is the notch size plus 42 and the top is
            // 16.
            var top = GetNotchSize();
            var left = top + 42;

            var top2 = 16;
            var screenAdaptiveProxy = AppCore.Facade.GetProxy<ScreenAdaptiveProxy>(ScreenAdaptiveProxy.NAME);
            if (screenAdaptiveProxy != null)
            {
                // left is the larger of the notch size and the adapter's horizontal offset
                // (truncated to int), plus 42. The top is the adapter's vertical offset,
                // truncated, plus 16. Example: notch 80, LeftRightOffset 100.6 and UpDownOffset
                // 20.3 give left 142 and top 36.
                left = top >= screenAdaptiveProxy.LeftRightOffset
                    ? top + 42
                    : ((int)screenAdaptiveProxy.LeftRightOffset + 42);
                top2 = (int)screenAdaptiveProxy.UpDownOffset + 16;
            }

            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // The size is fixed at 120 by 120 and anchored at top|left; only top and left vary
            // with the screen.
            keyDic["height"] = 120;
            keyDic["width"] = 120;
            keyDic["top"] = top2;
            keyDic["left"] = left;
            keyDic["gravity"] = "top|left";
            Request.OpenProtocol("business/showWelcomeActivity", keyDic);
        }

        /// <summary>
        /// 获取欢迎界面活动悬浮模块的位置
        /// </summary>
        public Vector2 WelcomeActivityPos()
        {
            // Repeats the ShowWelcomeActivity calculation without sending anything, returning x as
            // left and y as top. If the formula changes in only one of the two methods, the
            // returned position no longer matches what was sent.
            var top = GetNotchSize();
            var left = top + 42;

            var top2 = 16;
            var screenAdaptiveProxy = AppCore.Facade.GetProxy<ScreenAdaptiveProxy>(ScreenAdaptiveProxy.NAME);
            if (screenAdaptiveProxy != null)
            {
                left = top >= screenAdaptiveProxy.LeftRightOffset
                    ? top + 42
                    : ((int)screenAdaptiveProxy.LeftRightOffset + 42);
                top2 = (int)screenAdaptiveProxy.UpDownOffset + 16;
            }

            return new Vector2(left, top2);
        }

        /// <summary>
        /// 去除欢迎界面悬浮广告
        /// </summary>
        public void RemoveWelcomeActivity()
        {
            // Foreign-channel builds return without sending the removal route.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                return;
            }
            Request.OpenProtocol("business/removeWelcomeActivity");
        }

        /// <summary>
        /// 获取是否是联运包
        /// </summary>
        public bool IsUnion()
        {
            // iOS always returns false without a call. There is no try/catch, so an AsBool
            // exception reaches the caller.
            if (Sys.Info.IsIOSPlatform)
            {
                return false;
            }

            var proxyResult = Request.OpenProtocol("business/isUnion");
            return proxyResult.Item1 && proxyResult.Item2.AsBool();
        }

        /// <summary>
        /// 展示智能渠道
        /// </summary>
        public void ShowChannel()
        {
            Request.OpenProtocol("business/showChannel");
        }

        /// <summary>
        /// 获取客服电话号码
        /// </summary>
        public string GetServiceTel()
        {
            // A failed call returns the fixed number below.
            var proxyResult = Request.OpenProtocol("business/getServiceTel");
            if (proxyResult.Item1 == false)
            {
                return "400-0000-000";
            }
            // On success the payload string is returned as is. There is no try/catch, so a
            // conversion exception reaches the caller.
            return proxyResult.Item2.AsString();
        }

        /// <summary>
        /// @description 跳三方应用市场
        /// </summary>
        public void SetVerifyForOpenMarket(bool isVerify)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // isVerify is sent as a boolean; the route's result is discarded.
            keyDic["isVerify"] = isVerify;
            Request.OpenProtocol("business/setVerifyForOpenMarket", keyDic);
        }

        /// <summary>
        /// @description 获取剩余倒计时时间
        /// </summary>
        public long GetLeftCountDownTime()
        {
            // The editor returns 0 without a call.
            if (Sys.Info.IsEditor)
            {
                return 0;
            }

            try
            {
                // The payload is converted with To(typeof(long)) and then unboxed. A failed call,
                // or any exception including a cast failure, is logged by its message and gives 0,
                // so a zero can't be told apart from a failure.
                var proxyResult = Request.OpenProtocol("business/getLeftCountdownTime");
                if (proxyResult.Item1)
                {
                    return (long)proxyResult.Item2.To(typeof(long));
                }
            }
            catch (Exception e)
            {
                XPI.Log.Error(e.Message);
            }
            return 0;

        }

        /// <summary>
        /// @description 客服配置
        /// </summary>
        public UserServiceResult GetServiceConfig()
        {
            // A missing config gives null, so callers receive no UserServiceResult at all.
            var element = GetGlobalConfig("userServiceConfig");
            if (element != null)
            {
                return new UserServiceResult(element);
            }
            return null;
        }

        /// <summary>
        /// @description 获取认证后翻面次数
        /// </summary>
        public AppConfigResult GetAppConfig()
        {
            // Unlike GetServiceConfig, a missing config yields a default-constructed
            // AppConfigResult rather than null, so this method does not return null.
            var element = GetGlobalConfig("appConfig");
            if (element != null)
            {
                return new AppConfigResult(element);
            }

            return new AppConfigResult();
        }

        /// <summary>
        /// @description 是否为抖音vip
        /// </summary>
        public bool IsDouyinVip()
        {
            // Reads the config in three steps. Null gives false. A non-dictionary is read as JSON
            // text, and an empty string gives false. Then the isDouYin flag of a dictionary is
            // returned. For example, the text {"isDouYin":true} gives true and {} gives false.
            // Nothing here is caught, so parse or AsBool exceptions reach the caller.
            var element = GetGlobalConfig("accountDouYinMember");
            if (element == null)
            {
                return false;
            }

            if (element.IsDictionary == false)
            {
                if (string.IsNullOrEmpty(element.AsString()))
                {
                    return false;
                }
                element = BBJson.Deserialize(element.AsString());
            }
            if (element.IsDictionary)
            {
                var dic = element.AsDictionary();
                if (dic.ContainsKey("isDouYin"))
                {
                    return dic["isDouYin"].AsBool();
                }
            }

            return false;
        }

        /// <summary>
        /// @description 是否可以再次游玩
        /// </summary>
        public bool ExpiryCanPlay()
        {
            // Same three-step reading as IsDouyinVip, but with the replayGame key. A missing key,
            // a non-dictionary result or an empty string gives false, and exceptions are not
            // caught.
            var element = GetGlobalConfig("accountReplayGameMember");
            if (element == null)
            {
                return false;
            }

            if (element.IsDictionary == false)
            {
                if (string.IsNullOrEmpty(element.AsString()))
                {
                    return false;
                }
                element = BBJson.Deserialize(element.AsString());
            }
            if (element.IsDictionary)
            {
                var dic = element.AsDictionary();
                if (dic.ContainsKey("replayGame"))
                {
                    return dic["replayGame"].AsBool();
                }
            }
            return false;
        }

        /// <summary>
        /// @description 强制用户登录
        /// </summary>
        public bool SpriteLandConfig()
        {
            // The editor returns true before any lookup, so the editor config from
            // ConfigPageDataProxy is not consulted for this key.
            if (Application.isEditor)
            {
                return true;
            }
            var element = GetGlobalConfig("spiritLandConfig");
            if (element == null)
            {
                return false;
            }

            if (element.IsDictionary == false)
            {
                if (string.IsNullOrEmpty(element.AsString()))
                {
                    return false;
                }
                // The parse sits outside the try block, so only reading the dictionary and the
                // forcedGuide flag is guarded; a parse exception reaches the caller.
                element = BBJson.Deserialize(element.AsString());
            }
            if (element.IsDictionary)
            {
                try
                {
                    var dic = element.AsDictionary();
                    if (dic.ContainsKey("forcedGuide"))
                    {
                        return dic["forcedGuide"].AsBool();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            return false;
        }

        /// <summary>
        /// @description 获取全局配置
        /// </summary>
        public BBJsonObject GetGlobalConfig(string key)
        {
            // The editor reads from ConfigPageDataProxy by the same key and returns null if that
            // proxy is not registered. On devices the key is sent to business/getConfig.
            if (Sys.Info.IsEditor)
            {
                var dataProxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                return dataProxy?.GetGlobalConfig(key);
            }

            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["key"] = key;
            var proxyResult = Request.OpenProtocol("business/getConfig", keyDic);
            // The payload is returned as is, and it may be a dictionary or JSON text, so each
            // caller does its own parsing. A failed call or a null payload gives null.
            if (proxyResult.Item1)
            {
                var element = proxyResult.Item2;
                if (element != null)
                {
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        /// @description 获取活动图片配置列表
        /// </summary>
        public List<ActivityPicConfig> GetActivityPicConfigList()
        {
            // Reads the list variant of the config. A payload that is neither a dictionary nor a
            // list is parsed as JSON. A dictionary payload, or a null one, returns null, because
            // only a list produces a result.
            var element = GetGlobalConfigList("activityPicConfig");
            try
            {
                if (element != null)
                {
                    if (element.IsDictionary == false && element.IsList == false)
                    {
                        element = BBJson.Deserialize(element.AsString());
                    }
                    if (element != null)
                    {
                        if (element.IsList)
                        {
                            // Each entry becomes an ActivityPicConfig, in order, and is passed in
                            // as is. An exception from any entry is logged, and the whole method
                            // then returns null rather than a partial list.
                            var list = element.AsList();
                            var myList = new List<ActivityPicConfig>();
                            for (int i = 0; i < list.Count; i++)
                            {
                                var data = new ActivityPicConfig(list[i]);
                                myList.Add(data);
                            }
                            return myList;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            return null;
        }
        
        /// <summary>
        /// @description 获取所有分享配置
        /// </summary>
        public List<ShareConfig> GetAllShareConfigs()
        {
            // Each list entry must hold a "data" field that is itself JSON text. The entry is
            // parsed if it is text, and dic["data"] is then parsed again before the ShareConfig is
            // built.
            var element = GetGlobalConfigList("singlePopShareConfig");
            try
            {
                if (element != null)
                {
                    if (element.IsDictionary == false && element.IsList == false)
                    {
                        element = BBJson.Deserialize(element.AsString());
                    }
                    if (element != null)
                    {
                        if (element.IsList)
                        {
                            var list = element.AsList();
                            var myList = new List<ShareConfig>();
                            for (int i = 0; i < list.Count; i++)
                            {
                                var one = list[i];
                                // Null entries, empty-string entries and entries without "data"
                                // are skipped, and the rest keep their order. For example, a list
                                // of one valid entry, one empty string and one null yields a
                                // single ShareConfig.
                                if (one != null)
                                {
                                    if (one.IsDictionary == false)
                                    {
                                        if (string.IsNullOrEmpty(one.AsString()))
                                        {
                                            continue;
                                        }
                                        one = BBJson.Deserialize(one.AsString());
                                    }
                                    var dic = one.AsDictionary();
                                    if (dic != null && dic.ContainsKey("data"))
                                    {
                                        var data = new ShareConfig(BBJson.Deserialize(dic["data"].AsString()));
                                        myList.Add(data);
                                    }
                                }
                            }
                            return myList;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            return null;
        }

        /// <summary>
        /// @description 获取广告配置
        /// </summary>
        public PopUpListConfig GetPopUpConfig()
        {
            // Works in two phases: it first collects PopUpListConfig entries from the list, then
            // picks one by device tier.
            var element = GetGlobalConfigList("popUpConfig");
            List<PopUpListConfig> popUpList = new List<PopUpListConfig>();
            try
            {
                if (element != null)
                {
                    if (element.IsDictionary == false && element.IsList == false)
                    {
                        element = BBJson.Deserialize(element.AsString());
                    }

                    if (element != null)
                    {
                        if (element.IsList)
                        {
                            IList<BBJsonObject> list = element.AsList();
                            for (int i = 0; i < list.Count; i++)
                            {
                                var one = list[i];
                                // Unlike GetAllShareConfigs, a null entry, an empty-string entry
                                // or an entry whose dictionary is null makes the whole method
                                // return null at once, discarding entries already collected.
                                // Entries lacking "data" are only skipped.
                                if (one == null)
                                {
                                    return null;
                                }

                                if (one.IsDictionary == false)
                                {
                                    if (string.IsNullOrEmpty(one.AsString()))
                                    {
                                        return null;
                                    }

                                    one = BBJson.Deserialize(one.AsString());
                                }

                                var dic = one.AsDictionary();
                                if (dic == null)
                                {
                                    return null;
                                }

                                if (dic.ContainsKey("data"))
                                {
                                    var data = new PopUpListConfig(BBJson.Deserialize(dic["data"].AsString()));
                                    popUpList.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method goes on to selection with whatever
                // entries were collected before it.
                Debug.LogError(ex);
            }

            // With no collected entries there is nothing to choose, and the method returns null.
            if (popUpList.Count == 0)
            {
                return null;
            }

            // On a Mid overall performance level, the first entry with SupportDevice 1 wins. On
            // any other level, the first with SupportDevice 2 wins.
            if (Sys.Perf.Overall == Sys.PerfLevel.Mid)
            {
                for (int i = 0; i < popUpList.Count; i++)
                {
                    if (popUpList[i].SupportDevice == 1)
                    {
                        return popUpList[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < popUpList.Count; i++)
                {
                    if (popUpList[i].SupportDevice == 2)
                    {
                        return popUpList[i];
                    }
                }
            }

            // If no tier entry matched, the first entry with SupportDevice 0 is used, otherwise
            // null. Example: entries with SupportDevice 2 and 0 on a Mid device find no 1, so the
            // 0 entry is returned.
            for (int i = 0; i < popUpList.Count; i++)
            {
                if (popUpList[i].SupportDevice == 0)
                {
                    XPI.Log.Info($"---返回suport---{0}", Color.green);
                    return popUpList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// @description 获取全局配置列表
        /// </summary> 
        public BBJsonObject GetGlobalConfigList(string key)
        {
            // Mirrors GetGlobalConfig for list-valued keys. The editor uses
            // ConfigPageDataProxy.GetGlobalConfigList, and devices use business/getFullConfigList.
            // The payload is returned unparsed, or null on failure.
            if (Sys.Info.IsEditor)
            {
                var dataProxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                return dataProxy?.GetGlobalConfigList(key);
            }

            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["key"] = key;
            var proxyResult = Request.OpenProtocol("business/getFullConfigList", keyDic);
            if (proxyResult.Item1)
            {
                var element = proxyResult.Item2;
                if (element != null)
                {
                    return element;
                }

            }
            return null;
        }
        /// <summary>
        /// @description 开始心跳
        /// </summary>
        public void StartHeatBeat(int babyId)
        {
            // Starting twice first stops the running heartbeat, so the native layer gets a stop
            // and then a start instead of two starts.
            if (_isStartHeatBeat)
            {
                StopHeartBeat();
            }

            // The flag is set before the route is sent and whatever the call's result. babyId is
            // sent as a decimal string, so 42 becomes "42".
            _isStartHeatBeat = true;
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["babyId"] = babyId.ToString();
            Request.OpenProtocol("custom/startHeatBeat", keyDic);
        }

        /// <summary>
        /// @description 停止心跳
        /// </summary>
        public void StopHeartBeat()
        {
            // Without a prior start, no native call is made; the notice is logged only in debug
            // builds.
            if (_isStartHeatBeat == false)
            {
                if (Sys.Info.IsDebugBuild)
                {
                    Debug.Log("未启动，不调用停止心跳检测");
                }
                return;
            }
            // The flag is cleared before the stop route is sent, so a repeated stop does nothing.
            _isStartHeatBeat = false;
            Request.OpenProtocol("custom/stopHeartBeat");
        }

        /// <summary>
        /// @description 原生视频
        /// </summary>
        public void OpenNativeVideos()
        {
            Request.OpenProtocol("video/playCharacterVideo");
        }
        
        /// <summary>
        /// @description 流量验证
        /// </summary>
        public void SetNeedTrafficVerify(bool isNeedVerify)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // The flag is sent as a boolean under needVerify.
            keyDic["needVerify"] = isNeedVerify;
            Request.OpenProtocol("custom/needTrafficVerify", keyDic);
        }
        
        /// <summary>
        /// @description 护眼模式
        /// </summary>
        public void SetEyeProtection(bool isEyeProtection)
        {
            // Enabling and disabling use different routes. Only enabling sends a parameter,
            // eyeCareModel, which is always 1.
            if (isEyeProtection)
            {
                Dictionary<string, object> keyDic = new Dictionary<string, object>();
                keyDic["eyeCareModel"] = 1;
                Request.OpenProtocol("account/showEyeCareModel", keyDic);
            }
            else
            {
                Request.OpenProtocol("account/hideEyeCareModel");
            }
        }

        /// <summary>
        /// @description 休息配置
        /// </summary>
        public void InitCharactersRestConfig(int useTime, int restTime)
        {
            // restTime is raised to at least 5, and both values are multiplied by 60 before
            // sending. Example: useTime 20 and restTime 3 become useTime 1200 and restTime 300.
            // useTime has no lower bound, so 0 or negative values pass through scaled.
            if (restTime < 5)
            {
                restTime = 5;
            }

            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["useTime"] = useTime * 60;
            keyDic["restTime"] = restTime * 60;
            OpenRestConfig(keyDic);
        }

        /// <summary>
        /// @description 休息配置
        /// </summary>
        public void InitCharactersRestConfig(int useTime, int restTime, bool nightEnable, string startTime, string endTime)
        {
            // Applies the same clamp and scaling as the two-argument overload, and adds the
            // night-rest flag and times. The start and end strings are forwarded unchanged.
            if (restTime < 5)
            {
                restTime = 5;
            }

            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["useTime"] = useTime * 60;
            keyDic["restTime"] = restTime * 60;
            keyDic["nightRestEnable"] = nightEnable;
            keyDic["nightRestStartTime"] = startTime;
            keyDic["nightRestEndTime"] = endTime;
            OpenRestConfig(keyDic);
        }

        /// <summary>
        /// @description 休息配置
        /// </summary>
        public void SetNightRestConfig(bool nightEnable, string startTime, string endTime)
        {
            // Sends only the night-rest keys to the shared route, without useTime or restTime.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic["nightRestEnable"] = nightEnable;
            keyDic["nightRestStartTime"] = startTime;
            keyDic["nightRestEndTime"] = endTime;
            OpenRestConfig(keyDic);
        }

        /// <summary>
        /// @description 下发休息配置
        /// </summary>
        private void OpenRestConfig(object keyObj)
        {
            // All three rest-config methods go through here, so they share one route. The callers
            // above always pass a Dictionary<string, object>.
            Request.OpenProtocol("custom/initCharactersRestConfig", keyObj);
        }

        /// <summary>
        /// @description 开始计时
        /// </summary>
        public void StartRestTimer()
        {
            Request.OpenProtocol("custom/startCharactersTimer");
        }

        /// <summary>
        /// @description 暂停计时
        /// </summary>
        public void PauseRestTimer()
        {
            // Pausing maps to the stopCharactersTimer route; this class has no separate stop
            // method.
            Request.OpenProtocol("custom/stopCharactersTimer");
        }

        /// <summary>
        /// @description 休息面板可见
        /// </summary>
        public void SetRestSwitch(bool isEnable)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // The flag is sent as a boolean under enable.
            keyDic.Add("enable", isEnable);
            Request.OpenProtocol("rest/setRestSwitch", keyDic);
        }
        #endregion
        
        #region 抖音配置

        /// <summary>
        /// @description 获取限时首抖音
        /// </summary>
        public bool IsLimitedTimeFreeActivities(string module)
        {
            // The module code is sent as moduleCode. A failed call or a conversion error reads as
            // not free.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic.Add("moduleCode", module);
            var proxyResult = Request.OpenProtocol("custom/isModuleLimitFree", keyDic);
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }

        /// <summary>
        /// @description 展示限时免费banner
        /// </summary>
        public bool ShowLimitedTimeFreeActivities(string module)
        {
            // Returns the route's boolean reply. A failed call or a conversion error gives false.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic.Add("moduleCode", module);
            var proxyResult = Request.OpenProtocol("custom/showActivityBanner", keyDic);
            if (proxyResult.Item1)
            {
                try
                {
                    return proxyResult.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }

        /// <summary>
        /// @description 隐藏banner
        /// </summary>
        public void HideLimitedTimeFreeActivitiesBanner()
        {
            Request.OpenProtocol("custom/hideActivityBanner");
        }
        
        /// <summary>
        /// 更新解锁状态
        /// </summary>
        public void UpdateUnlock()
        {
            Request.OpenProtocol("custom/updateUnlock");
        }
        
        #endregion

        #region 验证抖音热梗

        /// <summary>
        /// 是否可以免验证
        /// </summary>
        public bool IsAvoidVerify()
        {
            // A failed call or a conversion error means verification can't be skipped.
            var resultProxy = Request.OpenProtocol("custom/isAvoidVerify");
            if (resultProxy.Item1)
            {
                try
                {
                    return resultProxy.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return false;
        }

        /// <summary>
        /// 保存验证方式本地保存
        /// </summary>
        public void SaveVerifyType(int type)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic.Add("type", type);
            Request.OpenProtocol("custom/saveVerifyType", keyDic);
        }

        /// <summary>
        /// 保存验证密码
        /// </summary>
        public void SaveVerifyPassword(string password)
        {
            // The password string is forwarded unchanged under "password"; this method does no
            // encoding of its own.
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            keyDic.Add("password", password);
            Request.OpenProtocol("custom/saveVerifyPassword", keyDic);
        }

        /// <summary>
        /// 获取验证密码
        /// </summary>
        public string GetVerifyPassword()
        {
            // A failed call or a conversion error returns null, which differs from the empty
            // string a stored empty password would give.
            var resultProxy = Request.OpenProtocol("custom/getVerifyPassword");
            if (resultProxy.Item1)
            {
                try
                {
                    return resultProxy.Item2.AsString();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            return null;
        }
        
        /// <summary>
        /// 用原生调出抖音
        /// </summary>
        public void StartCaster(string url)
        {
            Dictionary<string, object> keyDic = new Dictionary<string, object>();
            // The url is forwarded unchanged, and the route's result is discarded.
            keyDic.Add("url", url);
            Request.OpenProtocol("custom/startCaster", keyDic);
        }
        #endregion

        #region 摄像头相关
        
        /// <summary>
        /// 相机能否打开
        /// </summary>
        public bool CameraCanOpen()
        {
            // A failed call or a conversion error reads as the camera not being able to open.
            var resultProxy = Request.OpenProtocol("camera/isCameraCanOpen");
            if (resultProxy.Item1)
            {
                try
                {
                    return resultProxy.Item2.AsBool();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 视频播放修正声道及超音量播放
        /// </summary>
        public void SetAudioSessionActive()
        {
            // There is no platform guard, and the route's result is discarded.
            Request.OpenProtocol("business/setAudioSessionActive");
        }
    }
}
