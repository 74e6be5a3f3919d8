/*
 * Holds the flags the character-learning flow checks before showing a hint: whether the read-step
 * unlock hint was already shown, whether the switch-writing-type and microphone tips should still
 * appear, and whether learning was entered from a word table. OnRegistered caches the guide-data
 * proxy and loads the unlock flag from AppCore.DataSave, so every query depends on registration
 * having run first. The unlock flag is mirrored in a field and stored once. The two tip flags live
 * in StorageGuideDataProxy, where true means the tip was dismissed, so each Check method returns
 * the negation.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.WriteStep;
using UnityEngine;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningJoinProxy : BaseProxy
    {
        public bool IsStopLearning { get; set; }
        public new const string NAME = nameof(CharacterLearningJoinProxy);

        /// <summary>
        /// Storage key for the read-unlock hint flag in AppCore.DataSave.BoolValue.
        /// </summary>
        public readonly string hasShowReadLockInfo = "characterlearning_has_show_read_lock_info";
        /// <summary>
        /// In-memory copy of the stored flag, read once in OnRegistered.
        /// </summary>
        private bool _isHasShowReadLockInfo;

        private StorageGuideDataProxy _guideDataProxy;

        /// <summary>
        /// True when WordTableCommonProxy held a studyWord at registration; it is not re-read
        /// later.
        /// </summary>
        public bool IsFromWordTable { get; private set; }

        public CharacterLearningJoinProxy() : base(CharacterLearningJoinProxy.NAME)
        {
        }

        protected override void OnRegistered()
        {
            // Needed by all four tip Check/Set methods, which therefore require OnRegistered to
            // have run.
            _guideDataProxy =
                AppCore.Facade.GetProxy<StorageGuideDataProxy>(nameof(StorageGuideDataProxy));
            _isHasShowReadLockInfo = AppCore.DataSave.BoolValue[hasShowReadLockInfo];
            var studyWord =
                AppCore.Facade.GetProxy<WordTableCommonProxy>(nameof(WordTableCommonProxy))
                    .studyWord;
            IsFromWordTable = studyWord != null;
        }


        protected override void OnRemoved()
        {
        }

        #region 解锁读环节

        /// <summary>
        /// 检查是否显示解锁朗读环节提示
        /// </summary>
        /// <returns></returns>
        public bool CheckHasShowReadLockInfo()
        {
            return _isHasShowReadLockInfo;
        }

        /// <summary>
        /// 设置显示解锁朗读环节提示
        /// </summary>
        public void SetHasShowReadLockInfo()
        {
            // Persists only on the first call; later calls change nothing, so the flag only ever
            // moves from false to true.
            if (!_isHasShowReadLockInfo)
            {
                _isHasShowReadLockInfo = true;
                AppCore.DataSave.BoolValue[hasShowReadLockInfo] = true;
            }
        }

        #endregion

        #region 第二次进入写环节询问是否切换书写方式

        /// <summary>
        /// 是否显示切换书写方式
        /// </summary>
        /// <returns></returns>
        public bool CheckIsShowChangeWriteTypeTip()
        {
            // The guide flag records that the tip was turned off, so true there means do not show,
            // hence the inversion.
            return !_guideDataProxy.IsShowChangeWriteTypeTip;
        }

        /// <summary>
        /// 记录不再显示切换书写方式提示
        /// </summary>
        public void SetDontShowChangeWriteTypeTip()
        {
            _guideDataProxy.IsShowChangeWriteTypeTip = true;
        }

        #endregion

        #region 需要设备开启麦克风

        /// <summary>
        /// 是否显示朗读设备权限提醒
        /// </summary>
        /// <returns></returns>
        public bool CheckIsShowReadConfigTip()
        {
            return !_guideDataProxy.IsShowReadConfigTip;
        }

        /// <summary>
        /// 记录不再显示朗读设备权限提醒
        /// </summary>
        public void SetDontShowReadConfigTip()
        {
            _guideDataProxy.IsShowReadConfigTip = true;
        }

        #endregion
    }

    /// <summary>
    /// Per-character progress entry: the character text plus its learned and flower flags.
    /// </summary>
    public class CharacterLearnInfo
    {
        public string character;
        public bool isLearned;
        public bool isHasFlower;

        public CharacterLearnInfo()
        {
        }
    }

    /// <summary>
    /// Groups the three audio clips used for one character: the character, its word group and its
    /// sentence.
    /// </summary>
    public class CharacterAudioInfo
    {
        public AudioClip characterClip;
        public AudioClip wordGroupClip;
        public AudioClip sentenceClip;

        public CharacterAudioInfo()
        {
        }
    }
}
