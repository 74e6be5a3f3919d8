/*
 * Reads two A/B test switches from the remote global config when the proxy is registered, and also
 * formats nicknames and age labels and reads file-upload callbacks for other code. In the editor
 * the config comes from ConfigPageDataProxy. On a device it comes from NativeProtocolProxy. In the
 * editor the switches only get values if ConfigPageDataProxy is registered and its config is
 * loaded before OnRegistered runs here. The switches are read once and cached in private fields
 * that read-only properties expose. Any missing, empty or unparsable config leaves them at their
 * defaults of 0 and false.
 */
using System;

namespace Hotfix.ChineseCharacter
{
    public class ComUtilityPorxy : BaseProxy
    {
        public const string NAME = "ComUtilityPorxy";

        /// <summary>
        /// Stays 0 unless the config holds a "layoutType" key, so callers must treat 0 as both the
        /// default layout and the "no config" case.
        /// </summary>
        private int _layoutType;

        public int layoutType
        {
            get
            {
                return _layoutType;
            }
        }

        /// <summary>
        /// Hard-wired to true; no config value backs it.
        /// </summary>
        public bool IsLearningStepConfigB => true;

        public ComUtilityPorxy() : base(NAME)
        {
        }

        /// <summary>
        /// Both checks run once, at registration only, so a config that arrives later does not
        /// update the cached switches.
        /// </summary>
        protected override void OnRegistered()
        {
            CheckMapLayoutConfig();
            CheckHomelandDefaultChallengeTowerConfig();
        }
        /// <summary>
        /// 检测中国字地图布局配置
        /// 默认值：2025-06-04 读取配置 mapLayoutConfig 为 空时 默认_layoutType = 0
        /// </summary>
        private void CheckMapLayoutConfig()
        {
            // The editor and device sources return the same shape of value, so the parsing below
            // is shared by both branches.
            Babybus.Uno.BBJsonObject obj = null;
            if (UnityEngine.Application.isEditor)
            {
                ConfigPageDataProxy configPageProxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                obj = configPageProxy.GetGlobalConfig("mapLayoutConfig");
            }
            else
            {
                NativeProtocolProxy nativeProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
                obj = nativeProxy.GetGlobalConfig("mapLayoutConfig");
            }

            // A null lookup returns early, leaving _layoutType at 0.
            if (obj == null)
            {
                return;
            }
            
            // The value may arrive as a JSON string rather than an object, so non-dictionary
            // values are parsed once more before the key is read.
            if (!obj.IsDictionary)
            {
                if (string.IsNullOrEmpty(obj.AsString()))
                {
                    return;
                }
                
                try
                {
                    // A parse failure is logged and the method stops, keeping the previous value.
                    obj = Babybus.Uno.BBJson.Deserialize(obj.AsString());
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    return;
                }
            }

            // Still not a dictionary after parsing (for example a JSON array) means there is
            // nothing to read.
            if (obj == null || !obj.IsDictionary)
            {
                return;
            }

            try
            {
                var dic = obj.AsDictionary();
                // Without the key the field keeps its default of 0; with it, AsInt converts the
                // value and errors are logged by the catch below.
                if (dic.ContainsKey("layoutType"))
                {
                    _layoutType = dic["layoutType"].AsInt();

                    XPI.Log.Info("当前地图布局类型方案ab测：" + _layoutType, UnityEngine.Color.red);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Defaults to false, which the log below labels variant A; true is variant B.
        /// </summary>
        private bool _isHomelandDefaultChallengeTower;

        public bool IsHomelandDefaultChallengeTower
        {
            get
            {
                return _isHomelandDefaultChallengeTower;
            }
        }
        /// <summary>
        /// 2025-06-13 精灵岛默认引导建筑AB测 - 要求品类家侧把精灵岛默认引导建筑做成AB测
        /// </summary>
        private void CheckHomelandDefaultChallengeTowerConfig()
        {
            // Same flow as CheckMapLayoutConfig but for the "courseSpiritConfig" key. This one
            // logs when the config is missing.
            Babybus.Uno.BBJsonObject obj = null;
            if (UnityEngine.Application.isEditor)
            {
                ConfigPageDataProxy configPageProxy = AppCore.Facade.GetProxy<ConfigPageDataProxy>(ConfigPageDataProxy.NAME);
                obj = configPageProxy.GetGlobalConfig("courseSpiritConfig");
            }
            else
            {
                NativeProtocolProxy nativeProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
                obj = nativeProxy.GetGlobalConfig("courseSpiritConfig");
            }

            if (obj == null)
            {
                XPI.Log.Info("CheckHomelandDefaultChallengeTowerConfig data为空");
                return;
            }
            
            if (!obj.IsDictionary)
            {
                if (string.IsNullOrEmpty(obj.AsString()))
                {
                    return;
                }
                
                try
                {
                    obj = Babybus.Uno.BBJson.Deserialize(obj.AsString());
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                    return;
                }
            }

            if (obj == null || !obj.IsDictionary)
            {
                return;
            }

            try
            {
                var dic = obj.AsDictionary();
                if (dic.ContainsKey("spiritSortAdjust"))
                {
                    // Only the "spiritSortAdjust" entry is read; the rest of the object is
                    // ignored.
                    _isHomelandDefaultChallengeTower = dic["spiritSortAdjust"].AsBool();

                    XPI.Log.Info("当前精灵岛默认引导建筑ab测：" + (_isHomelandDefaultChallengeTower ? "B 挑战塔" : "A 精灵之家"), UnityEngine.Color.red);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        protected override void OnRemoved()
        {

        }

        #region 顶部栏 - 名字昵称字数处理
        // 用于顶部栏名字昵称显示 - 外国区 或 昵称审核通过 与 "(审核中)"无关
        // 用于特殊 - 学习成果展示 - “审核中”用中文表示 
        // 用于家长 - 学习成果
        // 用于部分孩子 - 学习成果
        // 用于徽章 - 学习成果
        public string ConvertNickName(string nickName, bool nickNameStatus, bool isInclueStatus, int length, int size)
        {
            // The review marker is added only when the caller asks for it, the nickname is
            // flagged, and the channel is not foreign. In that case the name is cut to `length`
            // and `size` sets the marker's rich-text font size.
            if (isInclueStatus & nickNameStatus && !ChineseCharacterUtility.IsForeignChannel())
            {
                return SubNickName(nickName, length) + string.Format("<color=red><size={0}>(审核中)</size></color>", size);
            }

            // Every other path cuts to 4 characters no matter what `length` was passed.
            return SubNickName(nickName, 4);
        }
        // 长度正常显示
        private string SubNickName(string nickName, int subLength = 4)
        {
            // The name is cut only when it is at least two characters longer than subLength. With
            // subLength 4, a 5-character name stays whole and a 6-character name becomes its first
            // 4 characters plus "...".
            if (!string.IsNullOrEmpty(nickName) && nickName.Length > subLength + 1)
            {
                return nickName.Substring(0, subLength) + "...";
            }

            return nickName;
        }
        // 用于家长 - 设置 
        // 用于家长 - 评价心声 昵称、帮助节日
        // 用于家长 - 有声绘本 帮助、设置
        // 用于孩子 - 徽章获取弹窗
        // 用于孩子 - 课程结算页 事件描述
        // 用于特殊 - 展示卡分享 特殊学习成果
        // 用于合影图 - 左上角文本 （由于 国内和外区合影模板不一样 不会同时存在 优先显示默认文本）
        // 用于学习成果 - 切换昵称 - 合影图模块 （由于 国内和外区合影模板不一样 不会同时存在 优先显示默认文本）
        public string SubNickName(bool isFix, int subLength = 4)
        {
            // Unlike the private overload, this one fetches the stored nickname itself. It cuts as
            // soon as the name is longer than subLength, so with subLength 4 a 5-character name
            // becomes 4 characters plus "...".
            StorageBabyInfoProxy storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(StorageBabyInfoProxy.NAME);
            string nickname = storageBabyInfoProxy.GetNickName(false, 2);
            // 加入审核中文本 则默认显示宝宝
            if (isFix && storageBabyInfoProxy.NickNameStatus)
            {
                nickname = "宝宝";
            }
            else if (!string.IsNullOrEmpty(nickname) && nickname.Length > subLength)
            {
                // The fixed replacement name above is returned without truncation.
                return nickname.Substring(0, subLength) + "...";
            }

            return nickname;
        }
        #endregion

        #region 笔顺评价 - 年龄大小计算显示评分大小
        /// <summary>
        /// Age is just the current year minus the birth year, with no month or day check, so with a
        /// birth year of Y and a current year of Y+5 it shows 5 even before the birthday.
        /// </summary>
        public string CalAge(int year)
        {
            DateTime time = ChineseCharacterUtility.GetCurrentTime();
            int age = time.Year - year;

            return string.Format("{0}岁", age);
        }
        #endregion

        #region 临摹判分 - 显示年龄阶段
        // 根据 年龄大小 得到显示评分区间
        public string GetAge(int year)
        {
            DateTime time = ChineseCharacterUtility.GetCurrentTime();
            int age = time.Year - year;

            // Ages below 2 (including negatives from a future year) share one label and ages above
            // 8 share another, so only ages 2 to 8 get their own number; age 1 gives the first
            // label and 9 gives "8+岁".
            if (age < 2)
            {
                return "0到2岁";
            }
            else if(age > 8)
            {
                return "8+岁";
            }

            return string.Format("{0}岁", age);
        }
        #endregion

        #region 上传服务器 - 文件服务器返回   
        /// <summary>
        /// The first item tells the caller the callback is finished, either with an error or with
        /// data, and it is false only for states this method does not handle. The second item is
        /// non-null only when status is 1 and resultCode is 0. Input that is null or not a
        /// dictionary falls through and returns (true, null).
        /// </summary>
        public (bool check, Babybus.Uno.BBJsonObject bBJsonObject) CheckUploadFileCallback(Babybus.Uno.BBJsonObject jsonObject, string callbackKey)
        {
            try
            {
                if (jsonObject != null && jsonObject.IsDictionary)
                {
                    var dic = jsonObject.AsDictionary();
                    // A missing key is logged as info, not error, yet still ends handling with no
                    // data.
                    if (dic == null || !dic.ContainsKey(callbackKey))
                    {
                        if (dic == null)
                        {
                            XPI.Log.Error("dic为空");
                        }
                        else
                        {
                            XPI.Log.Info($"dic不包含{callbackKey}");
                        }
                        return (true, null);
                    }

                    var callbackKeyDic = dic[callbackKey].AsDictionary();
                    // All three fields must be present; any one missing is treated as a finished
                    // failure.
                    if (callbackKeyDic == null || !callbackKeyDic.ContainsKey("status") || !callbackKeyDic.ContainsKey("resultCode") || !callbackKeyDic.ContainsKey("data"))
                    {
                        if (callbackKeyDic == null)
                        {
                            XPI.Log.Error("callbackKeyDic为空");
                        }
                        else
                        {
                            XPI.Log.Error($"callbackKeyDic是否包含包含status:{callbackKeyDic.ContainsKey("status")}" + $"callbackKeyDic是否包含包含resultCode:{callbackKeyDic.ContainsKey("resultCode")}" + $"callbackKeyDic是否包含包含data:{callbackKeyDic.ContainsKey("data")}");
                        }
                        return (true, null);
                    }

                    var status = callbackKeyDic["status"].AsInt();
                    var resultCode = callbackKeyDic["resultCode"].AsInt();

                    // Status 0 with resultCode 0, 1 or 2 counts as an upload failure. Status 0
                    // with any other code falls through to the false result at the end.
                    if (status == 0)
                    {
                        if (resultCode == 0 || resultCode == 1 || resultCode == 2)
                        {
                            XPI.Log.Error("UploadFileCallback上传失败");
                            return (true, null);
                        }
                    }

                    // Only this pair returns the "data" payload.
                    if (status == 1 && resultCode == 0)
                    {
                        XPI.Log.Info("UploadFileCallback所有文件上传结束");
                        return (true, callbackKeyDic["data"]);
                    }

                    // For example status 1 with resultCode 3 lands here and returns false with no
                    // data.
                    XPI.Log.Info("UploadFileCallback其他情况不处理");
                    return (false, null);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
            // Reached both after a caught exception and for non-dictionary input, so both end
            // handling with no data.
            return (true, null);
        }
        #endregion
    }
}
