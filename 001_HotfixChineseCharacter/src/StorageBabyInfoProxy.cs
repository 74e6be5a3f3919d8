/*
 * Holds the current child's profile in memory and keeps it in a per-child save region named from
 * the sub-app id and the child id. LoadRegion switches the active region. If no region with that
 * name exists yet, it creates and saves a fresh profile, otherwise it loads the stored one.
 * UpdateBabyInfo switches to a child and stores its data, and RefreshBabyInfo stores into the
 * region already open. The many properties read and write fields of Info directly and never call
 * Save themselves, so changes reach the region only through a later Save call. Age and nickname
 * text are produced by the utility proxy fetched during registration.
 */
using App.Main;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using XPI;
using XPI.Impl.Save;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 孩子信息缓存接口类型
    /// </summary>
    public class StorageBabyInfoProxy : BaseProxy
    {
        public const string NAME = "StorageBabyInfoProxy";
        /// <summary>
        /// Region for the active child, set by LoadRegion. Load and Save both dereference it, so it
        /// must be set before Info is first read.
        /// </summary>
        private XPI.Save.IRegion _dataSave;

        /// <summary>
        /// Fetched in OnRegistered. CalAge and GetNickName depend on it being set.
        /// </summary>
        private ComUtilityPorxy _utilityPorxy;

        /// <summary>
        /// In-memory profile of the active child. It is replaced by LoadRegion, UpdateBabyInfo and
        /// RefreshBabyInfo, and saved only through Save.
        /// </summary>
        private BabyInfo _babyInfo;
        /// <summary>
        /// 获取 孩子信息，所有的字段值接口会根据对孩子信息的修改及时回写到服务端
        /// </summary>
        public BabyInfo Info 
        {
            get 
            {
                // Lazily loads from the active region when no profile is cached, which needs
                // _dataSave to be set already.
                if(_babyInfo == null) 
                {
                    Load();
                }
                return _babyInfo;
            }
        }

        private void Load()
        {
            // The proxy name is used as the key inside the per-child region. If no entry exists,
            // or the entry has another type, a new profile is used, but it is not saved until Save
            // is called.
            _babyInfo = _dataSave.TValue(typeof(BabyInfo))[NAME] as BabyInfo ?? new BabyInfo();
        }

        public void Save()
        {
            // Stores the cached object under the same key that Load reads, overwriting whatever
            // the region held.
            _dataSave.TValue(typeof(BabyInfo))[NAME] = _babyInfo;
        }
        public StorageBabyInfoProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // The utility proxy must already be registered with the facade under this name.
            // Otherwise age and nickname helpers have nothing to call.
            _utilityPorxy = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy");
            // Opens the region for child id 0 as the starting slot. Clear also returns to this
            // slot.
            LoadRegion(0);
        }

        protected override void OnRemoved()
        {

        }

        /// <summary>
        /// 关闭数据缓存接口
        /// </summary>
        public void CloseDataSave()
        {
            // Null-conditional, so calling it before any region is open does nothing.
            _dataSave?.Dispose();
        }

        /// <summary>
        /// 加载培养档案
        /// </summary>
        /// <param name="babyId"></param>
        public void LoadRegion(int babyId)
        {
            // The name combines sub-app id and child id, e.g. child 0 gives
            // "<SubAppID>_0_BabyInfo". LoadRegion and Delete build the name the same way, so they
            // address the same region.
            string name = $"{AppCore.SubAppID}_{babyId}_BabyInfo";
            bool isNew = true;
            // Existence is checked before the indexer below is used, so isNew reflects whether the
            // region was listed beforehand.
            foreach (var region in XPI.Save.Regions.RegionNames)
            {
                if (region == name)
                {
                    isNew = false;
                    break;
                }
            }

            _dataSave = XPI.Save.Regions[name];
            // The encryption flag comes from the config proxy registered as "CommonProxy" and is
            // applied every time a region is opened.
            _dataSave.Encrypt = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").IsEncrypt;
            // A region that was not listed gets a fresh default profile saved straight away. An
            // existing one is loaded, which replaces any profile cached for the previous child.
            if (isNew)
            {
                _babyInfo = new BabyInfo();
                Save();
            }
            else
            {
                Load();
            }
        }

        /// <summary>
        /// 删除本地数据保存
        /// </summary>
        public void Delete(int babyId)
        {
            string name = $"{AppCore.SubAppID}_{babyId}_BabyInfo";
            // Removes only the stored region. The cached _babyInfo and the open _dataSave are left
            // as they are, even when the deleted id is the active child.
            XPI.Save.Provider.DeleteRegion(name);
        }

        /// <summary>
        /// 切换孩子，更新宝宝信息
        /// </summary>
        /// <param name="babyInfo"></param>
        public void UpdateBabyInfo(BabyInfo babyInfo)
        {
            // The region must be switched first. Doing it after the assignment would let
            // LoadRegion replace the new profile with the stored or default one, and Save would
            // then write to the previous child's region.
            LoadRegion(babyInfo.BabyID);
            _babyInfo = babyInfo;
            Save();
        }

        public void RefreshBabyInfo(BabyInfo babyInfo)
        {
            // Keeps the current region and saves into it, regardless of the BabyID carried by the
            // given profile.
            _babyInfo = babyInfo;
            Save();
        }

        /// <summary>
        /// 通过接口更新孩子信息
        /// </summary>
        /// <param name="info"></param>
        public void UpdateStatus(SimpleBabyInfoResult info)
        {
            // Results for another child, or a null result, are ignored so that the active profile
            // is not overwritten.
            if(info == null || info.BabyID != BabyId)
            {
                return;
            }

            Avatar = info.Avatar;
            NickName = info.NickName;
            // The status fields arrive as integers. Only 1 maps to true and every other value maps
            // to false. Nothing is saved here.
            AvatarStatus = info.AvatarStatus == 1 ? true : false;
            NickNameStatus = info.NickNameStatus == 1 ? true : false;
        }

        /// <summary>
        /// 用于首页的性别设置
        /// </summary>
        /// <param name="sex"></param>
        public void SetGender(int sex)
        {
            Info.SetGender(sex);
        }

        /// <summary>
        ///  用于首页的生日设置
        /// </summary>
        /// <param name="birthday"></param>
        /// <param name="year"></param>
        public void SetBirthday(string birthday, int year)
        {
            // Sets both the birthday text and the year. CalAge reads BirthYear, which has no
            // setter on this proxy, so this is the way to change it.
            Info.SetBirthday(birthday);
            Info.BirthYear = year;
        }

        /// <summary>
        /// 用于首页的头像设置
        /// </summary>
        /// <param name="avatar"></param>
        public void SetAvatar(string avatar)
        {
            Info.SetAvatar(avatar);
        }

        /// <summary>
        /// 用于首页的昵称设置
        /// </summary>
        /// <param name="nickName"></param>
        public void SetNickName(string nickName)
        {
            // An unchanged name returns early, so the status flag is left untouched. A null
            // current nickname would throw here.
            if (Info.NickName.Equals(nickName))
            { 
                return; 
            }
            Info.NickName = nickName;
            // On foreign channels the name is changed but NickNameStatus keeps its previous value.
            // On other channels it is set to true.
            if (ChineseCharacterUtility.IsForeignChannel())
            {
                return;
            }
            Info.NickNameStatus = true;
        }

        /// <summary>
        /// 计算孩子年龄 movie_ text_age_2
        /// </summary>
        /// <returns></returns>
        public string CalAge()
        {
            // Age text is derived only from the stored birth year, not from the full birthday
            // string.
            return _utilityPorxy.CalAge(BirthYear);
        }

        /// <summary>
        /// id + 昵称
        /// </summary>
        /// <returns></returns>
        public string GetNickName(bool includeStatus, int length = 2)
        {
            // Formats NickName together with its status flag through the utility proxy. length and
            // includeStatus are passed through unchanged, along with a fixed 24.
            return _utilityPorxy.ConvertNickName(NickName,NickNameStatus, includeStatus, length, 24);
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            // Switches back to the child-0 region and loads or creates its profile. No stored data
            // is deleted.
            LoadRegion(0);
        }

        /// <summary>
        /// 孩子 ID
        /// </summary>
        public int BabyId
        {
            get
            {
                return Info.BabyID;
            }
        }

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar
        {
            get
            {
                return Info.Avatar;
            }
            set
            {
                Info.Avatar = value;
            }
        }

        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName
        {
            get
            {
                return Info.NickName;
            }
            set
            {
                Info.NickName = value;
            }
        }

        /// <summary>
        /// 生日
        /// </summary>
        public string Birthday
        {
            get
            {
                return Info.Birthday;
            }
            set
            {
                Info.Birthday = value;
            }
        }
        /// <summary>
        /// 性别 0 为 boy 男孩， 1 为 girl ， 默认为男孩
        /// </summary>
        public int Gender
        {
            get
            {
                return Info.Gender;
            }
            set
            {
                Info.Gender = value;
            }
        }
        /// <summary>
        /// 语速 0慢 1中 2快
        /// </summary>
        public int Speed
        {
            get
            {
                return Info.Speed;
            }
            set
            {
                Info.Speed = value;
            }
        }

        /// <summary>
        /// 家园默认120分钟
        /// </summary>
        public int HomelandDuration
        {
            get
            {
                return Info.HomelandDuration;
            }
            set
            {
                Info.HomelandDuration = value;
            }
        }

        /// <summary>
        /// 获取家园补偿时长
        /// </summary>
        public int HomelandRestDuration
        {
            get
            {
                return Info.HomelandRestDuration;
            }
            set
            {
                Info.HomelandRestDuration = value;
            }
        }

        /// <summary>
        ///  1 需要引导 2 不需要引导
        /// </summary>
        public int HomelandEnterState
        {
            get
            {
                return Info.HomelandEnterState;
            }
            set
            {
                Info.HomelandEnterState = value;
            }
        }

        /// <summary>
        /// 每天游戏时长
        /// </summary>
        public int Duration
        {
            get
            {
                return Info.Duration;
            }
            set
            {
                Info.Duration = value;
            }
        }

        /// <summary>
        ///  反作弊的答题验证
        /// </summary>
        public bool IsFlowVerify
        {
            get
            {
                // Any stored Flow value below 65535 counts as verified. For example, 100 reads as
                // true, and only 65535 or more reads as false.
                return Info.Flow < 65535;
            }
            set
            {
                // The setter stores only the two values 0 (true) and 65535 (false), so setting and
                // then reading gives back the same value.
                Info.Flow = value ? 0 : 65535;
            }
        }

        /// <summary>
        /// 记录精灵岛通关状态
        /// </summary>
        public bool SpriteIslandState
        {
            get
            {
                return Info.SpriteIslandState;
            }
            set
            {
                Info.SpriteIslandState = value;
            }
        }

        /// <summary>
        /// 是否为第一次答题，用于显示家长控制引导
        /// </summary>
        public bool IsReplay
        {
            get
            {
                return Info.IsReplay;
            }
        }

        /// <summary>
        ///  声音视觉切换
        /// </summary>
        public bool VideoSwitch
        {
            get
            {
                return false;
            }
            set
            {
                Info.VideoSwitch = value;
            }
        }

        /// <summary>
        /// 识字量的第一层级
        /// </summary>
        public bool LearningHasRecognize
        {
            get
            {
                return Info.LearningHasRecognize;
            }
            set
            {
                Info.LearningHasRecognize = value;
            }
        }

        /// <summary>
        /// 识字量的第二层级
        /// </summary>
        public bool LearningHasRead
        {
            get
            {
                return Info.LearningHasRead;
            }
            set
            {
                Info.LearningHasRead = value;
            }
        }

        /// <summary>
        /// 识字量的第三层级
        /// </summary>
        public bool LearningHasWrite
        {
            get
            {
                return Info.LearningHasWrite;
            }
            set
            {
                Info.LearningHasWrite = value;
            }
        }

        /// <summary>
        /// 识字量的第四层级
        /// </summary>
        public bool LearningHasReview
        {
            get
            {
                return Info.LearningHasReview;
            }
            set
            {
                Info.LearningHasReview = value;
            }
        }
        /// <summary>
        /// 阅读量的层级
        /// </summary>
        public int ReadingLevel
        {
            get
            {
                return Info.ReadingLevel;
            }
            set
            {
                Info.ReadingLevel = value;
            }
        }

        /// <summary>
        /// 家园场景背景音
        /// </summary>
        public bool MapSceneBgm
        {
            get
            {
                return Info.MapSceneBgm;
            }
            set
            {
                Info.MapSceneBgm = value;
            }
        }

        /// <summary>
        /// 关卡场景背景音
        /// </summary>
        public bool CheckpointBgm
        {
            get
            {
                return Info.CheckpointBgm;
            }
            set
            {
                Info.CheckpointBgm = value;
            }
        }

        /// <summary>
        /// 战斗场景背景音
        /// </summary>
        public bool BattleBgm
        {
            get
            {
                return Info.BattleBgm;
            }
            set
            {
                Info.BattleBgm = value;
            }
        }
        /// <summary>
        /// 训练场场景背景音
        /// </summary>
        public bool TrainingBgm
        {
            get
            {
                return Info.TrainingBgm;
            }
            set
            {
                Info.TrainingBgm = value;
            }
        }

        /// <summary>
        /// 绘本馆场景背景音
        /// </summary>
        public bool StoryReadingBgm
        {
            get
            {
                return Info.StoryReadingBgm;
            }
            set
            {
                Info.StoryReadingBgm = value;
            }
        }
        /// <summary>
        /// 大家园场景音乐
        /// </summary>
        public bool HomelandBgm
        {
            get
            {
                return Info.HomelandBgm;
            }
            set
            {
                Info.HomelandBgm = value;
            }
        }

        /// <summary>
        /// 诗词园场景音乐
        /// </summary>
        public bool PoemBgm
        {
            get
            {
                return Info.PoemBgm;
            }
            set
            {
                Info.PoemBgm = value;
            }
        }

        /// <summary>
        /// 跳过状态 1未到达地图，禁用  2可用
        /// </summary>
         public int LearningSkipState
        {
            get
            {
                return Info.LearningSkipState;
            }
            set
            {
                Info.LearningSkipState = value;
            }
        }

        /// <summary>
        /// 昵称状态
        /// </summary>
         public bool NickNameStatus
        {
            get
            {
                return Info.NickNameStatus;
            }
            set
            {
                Info.NickNameStatus = value;
            }
        }

        /// <summary>
        /// 头像状态
        /// </summary>
         public bool AvatarStatus
        {
            get
            {
                return Info.AvatarStatus;
            }
            set
            {
                Info.AvatarStatus = value;
            }
        }
        /// <summary>
        /// 护眼提示
        /// </summary>
         public bool EyeProtection
        {
            get
            {
                return Info.EyeProtection;
            }
            set
            {
                Info.EyeProtection = value;
            }
        }
        /// <summary>
        /// 定时护眼开关
        /// </summary>
         public bool RestSwitch
        {
            get
            {
                return Info.Rest;
            }
            set
            {
                Info.Rest = value;
            }
        }

        /// <summary>
        /// 定时护眼时间段
        /// </summary>
         public string RestTime
        {
            get
            {
               return Info.RestTime;
            }

            set
            {
                Info.RestTime = value;
            }
        }

        /// <summary>
        /// 定时护眼自定义时长
        /// </summary>
         public int CustomRestDuration
        {
            get
            {
                return Info.CustomRestDuration;
            }
            set
            {
                Info.CustomRestDuration = value;
            }
        }
        /// <summary>
        /// 0：2x2  1：3x3  2：4x4
        /// </summary>
        /// 验证类型
        public int VerifyType
        {
            get
            {
                return Info.VerifyType;
            }
            set
            {
                Info.VerifyType = value;
            }
        }
        /// <summary>
        /// 验证密码
        /// </summary>
        public string VerifyPassword
        {
            get
            {
                return Info.VerifyPassword;
            }
            set
            {
                Info.VerifyPassword = value;
            }
        }
        /// <summary>
        /// 手写输入样式 0.只输入无 跟读  1.输入无跟读
        /// </summary>
        public int WriteStyle
        {
            get
            {
                //TV下强制1
                if (ChineseCharacterUtility.IsTV())
                {
                    // On TV the getter returns 1 whatever is stored. The setter still writes the
                    // stored value, which takes effect on other devices.
                    return 1;
                }
                return Info.WriteStyle;
            }
            set
            {
                Info.WriteStyle = value;
            }
        }

        /// <summary>
        /// 历史园默认打开，生词本默认关闭
        /// </summary>
         public bool HistorySwitch
        {
            get
            {
                return Info.HistorySwitch;
            }
            set
            {
                Info.HistorySwitch = value;
            }
        }
        /// <summary>
        /// 诗词园默认打开，生词本默认关闭
        /// </summary>
         public bool PoemSwitch
        {
            get
            {
                return Info.PoemSwitch;
            }
            set
            {
                Info.PoemSwitch = value;
            }
        }
        /// <summary>
        ///  绘本馆默认打开，生词本默认关闭
        /// </summary>
         public bool ReadingSwitch
        {
            get
            {
                return Info.ReadingSwitch;
            }
            set
            {
                Info.ReadingSwitch = value;
            }
        }

        /// <summary>
        /// 数据库中的年份
        /// </summary>
        public int BirthYear
        {
            get
            {
                // Read-only on this proxy. It is written through SetBirthday or by replacing the
                // whole profile.
                return Info.BirthYear;
            }
        }
    }
}
