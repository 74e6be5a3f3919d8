/*
 * Keeps the player's one-time guide flags, a list of course-panel checkpoint records and two
 * reward lists in one StorageGuideData object, and persists it under the key NAME through the
 * StorageDataBase helpers. Data loads lazily: each property goes through GuideData, whose
 * CheckData either creates defaults or loads the stored copy on first access. Save serializes the
 * object to JSON, hashes the string and writes only when the hash differs from the last loaded or
 * saved state, then stamps the current lesson id and time. UpdateData replaces local data with a
 * server payload. OnRegistered must run before any Save.
 */
using System.Collections.Generic;
using Babybus.Uno;

namespace Hotfix.ChineseCharacter
{
    public class StorageGuideDataProxy : StorageDataBase
    {
        /// <summary>
        /// Passed to the base constructor and used as the key for GetDataValue and SetDataValue, so
        /// changing it makes Load look up a different stored entry.
        /// </summary>
        public const string NAME = "StorageGuideDataProxy";

        /// <summary>
        /// Looked up in OnRegistered; Save reads CurrentLessonId from it, so Save needs
        /// registration to have happened first.
        /// </summary>
        private StorageCommonDataProxy _commonDataProxy;

        /// <summary>
        /// Null until first access and again after ClearData; the GuideData getter refills it
        /// through CheckData.
        /// </summary>
        private StorageGuideData _guideData;

        /// <summary>
        /// Every flag property and helper reads through here, so the first touch of any of them
        /// triggers loading or initialization.
        /// </summary>
        public StorageGuideData GuideData
        {
            get
            {
                CheckData();
                return _guideData;
            }
        }

        /// <summary>
        /// Does nothing once data is in memory; otherwise the inherited IsDataNull decides whether
        /// there is a stored copy to Load or whether fresh data must be created through Init.
        /// </summary>
        public override void CheckData()
        {
            if (_guideData == null)
            {
                if (IsDataNull)
                {
                    Init();
                }
                else
                {
                    Load();
                }
            }
        }

        public override string SerializeString()
        {
            return BBJson.Serialize(_guideData, null);
        }

        /// <summary>
        /// Hashes the serialized content instead of the object reference, so two states with
        /// identical JSON give the same value and Save can tell that nothing changed.
        /// </summary>
        public override int GetHashCode()
        {
            return SerializeString().GetHashCode();
        }

        /// <summary>
        /// Falls back to a default object when nothing of the expected type is stored, repairs null
        /// members with CheckData, and records the hash so that the next Save is a no-op until
        /// something actually changes.
        /// </summary>
        protected override void Load()
        {
            _guideData = GetDataValue(typeof(StorageGuideData), NAME) as StorageGuideData ?? new StorageGuideData();
            _guideData.CheckData();
            localHash = GetHashCode();
        }

        /// <summary>
        /// Example: setting a flag from false to true changes the JSON, so changeHash differs from
        /// localHash and the data is written; calling Save again right away finds equal hashes and
        /// returns without writing or touching the checkpoint and change time. CheckData first
        /// guarantees there is data to serialize.
        /// </summary>
        public override void Save()
        {
            CheckData();
            var changeHash = GetHashCode();
            if (changeHash == localHash)
            {
                return;
            }
            SetDataValue(typeof(StorageGuideData), NAME, _guideData);
            localHash = changeHash;
            // Records which lesson was current and when the local copy last changed, in inherited
            // fields.
            localCheckpoint = _commonDataProxy.CurrentLessonId;
            LocalChangeTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
        }

        #region base

        public StorageGuideDataProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            base.OnRegistered();
            // Save depends on this lookup, so this proxy must not save before registration has
            // run.
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            // Tags this proxy's storage with the guidedata game data type.
            SetStorageDataInfo(GameDataType.guidedata);
        }

        /// <summary>
        /// Used by CheckData when no stored copy exists; it passes true to the base InitDataSave,
        /// and InitData below treats its isSave argument as whether to call Save.
        /// </summary>
        public void Init()
        {
            InitDataSave(true);
        }

        /// <summary>
        /// The field is assigned before Save so that Save's own CheckData finds data present and
        /// does not start initialization again.
        /// </summary>
        protected override void InitData(bool isSave)
        {
            _guideData = new StorageGuideData();
            if (isSave)
            {
                Save();
            }
        }

        /// <summary>
        /// Dropping the reference makes the next GuideData access reload or reinitialize through
        /// CheckData.
        /// </summary>
        protected override void ClearData()
        {
            _guideData = null;
        }

        /// <summary>
        /// Replaces local guide data with the server's copy. CheckData runs first, so local data is
        /// loaded in every case; a null result or empty GameDataStr then leaves it unchanged. A
        /// payload that cannot be converted to StorageGuideData becomes a fresh default object,
        /// which still overwrites local data.
        /// </summary>
        public void UpdateData(BabyGameDataResult.ServerGameDataStr dataResult)
        {
            CheckData();
            if (dataResult == null || string.IsNullOrEmpty(dataResult.GameDataStr))
            {
                return;
            }

            _guideData = BBJson.Deserialize(dataResult.GameDataStr, null)?.To(typeof(StorageGuideData)) as StorageGuideData ?? new StorageGuideData();
            _guideData.CheckData();
            // Save writes the new data and sets LocalChangeTime to now; the next line overrides
            // that with the server's change time so both timestamps match after a sync. If the
            // server data equals local data, Save writes nothing but the time is still taken from
            // the server.
            Save();
            LocalChangeTime = (int)serverChangeTime;
            // int.TryParse sets serverHash to 0 when HashValue is missing or not a number.
            int.TryParse(dataResult.HashValue, out serverHash);
        }

        #endregion

        //首次引导标识
        public bool HasGuideOnClickFirstCheckpoint
        {
            get
            {
                return GuideData.hasGuideOnClickFirstCheckpoint;
            }
            set
            {
                // Setters of this form change the field and call Save only when the value really
                // differs, so assigning the current value costs no serialization or write.
                if (GuideData.hasGuideOnClickFirstCheckpoint != value)
                {
                    GuideData.hasGuideOnClickFirstCheckpoint = value;
                    Save();
                }
            }
        }

        public bool HasGuideOnClickSecondCheckpoint
        {
            get
            {
                return GuideData.hasGuideOnClickSecondCheckpoint;
            }
            set
            {
                if (GuideData.hasGuideOnClickSecondCheckpoint != value)
                {
                    GuideData.hasGuideOnClickSecondCheckpoint = value;
                    Save();
                }
            }
        }

        public bool HasGuideOnClickThirdCheckpoint
        {
            get
            {
                return GuideData.hasGuideOnClickThirdCheckpoint;
            }
            set
            {
                if (GuideData.hasGuideOnClickThirdCheckpoint != value)
                {
                    GuideData.hasGuideOnClickThirdCheckpoint = value;
                    Save();
                }
            }
        }

        public bool HasShowSkipTip
        {
            get
            {
                return GuideData.hasShowSkipTip;
            }
            set
            {
                if (GuideData.hasShowSkipTip != value)
                {
                    GuideData.hasShowSkipTip = value;
                    Save();
                }
            }
        }

        public bool HasPushParentSetting
        {
            get
            {
                return GuideData.hasPushParentSetting;
            }
            set
            {
                if (GuideData.hasPushParentSetting != value)
                {
                    GuideData.hasPushParentSetting = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// Reads and writes the hasUnlockFirstWildSprite field of the data.
        /// </summary>
        public bool HasGuideClickHome
        {
            get
            {
                return GuideData.hasUnlockFirstWildSprite;
            }
            set
            {
                if (GuideData.hasUnlockFirstWildSprite != value)
                {
                    GuideData.hasUnlockFirstWildSprite = value;
                    Save();
                }
            }
        }

        /// <summary>
        /// 是否是首次进入课程面板
        /// </summary>
        /// <param name="checkpoint"></param>
        /// <returns></returns>
        public bool IsFirstCoursePanel(int checkpoint)
        {
            // Walks from the end so RemoveAt does not shift entries not yet visited. Entries whose
            // isNewModel is false are purged on the way, and a new-model entry for the checkpoint
            // returns true at once, leaving earlier entries unscanned. Example: with
            // [(5,false),(7,true)], checkpoint 7 returns true at index 1 and keeps (5,false);
            // checkpoint 9 keeps (7,true), removes (5,false) and falls through. Removals here are
            // not saved by themselves.
            for (int index = GuideData.firstCoursePanelCheckpoints.Count - 1; index >= 0; index--)
            {
                var chapter = GuideData.firstCoursePanelCheckpoints[index];
                if (chapter.checkpointID == checkpoint && chapter.isNewModel)
                {
                    return true;
                }
                else if (!chapter.isNewModel)
                {
                    GuideData.firstCoursePanelCheckpoints.RemoveAt(index);
                }
            }

            // No record yet: if the lesson task proxy reports the lesson as entered, a new-model
            // record is added and saved and the answer is true; otherwise nothing is recorded and
            // the answer is false.
            var lessonTaskDataProxy = AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>(StorageLessonTaskDataProxy.NAME);
            if (lessonTaskDataProxy.HasEnterLesson(checkpoint))
            {
                GuideData.firstCoursePanelCheckpoints.Add(new CheckpointData
                {
                    checkpointID = checkpoint,
                    isNewModel = true,
                });
                Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 进入关卡后记录下记录
        /// </summary>
        /// <param name="checkpoint"></param>
        public void SetFirstCoursePanelCheckpoint(int checkpoint)
        {
            CheckpointData checkpointData = null;
            // Same backward scan and purge as IsFirstCoursePanel, stopping at an existing
            // new-model record so the same checkpoint is not added twice.
            for (int index = GuideData.firstCoursePanelCheckpoints.Count - 1; index >= 0; index--)
            {
                var data = GuideData.firstCoursePanelCheckpoints[index];
                if (data.checkpointID == checkpoint && data.isNewModel)
                {
                    checkpointData = data;
                    break;
                }

                if (!data.isNewModel)
                {
                    GuideData.firstCoursePanelCheckpoints.RemoveAt(index);
                }
            }

            // Save runs only when a record is added; purges alone stay in memory until some later
            // Save.
            if (checkpointData == null)
            {
                GuideData.firstCoursePanelCheckpoints.Add(new CheckpointData
                {
                    checkpointID = checkpoint,
                    isNewModel = true,
                });
                Save();
            }
        }

        public bool IsFinishGuideWrite
        {
            get
            {
                return GuideData.isFinishGuideWrite;
            }
            set
            {
                // This setter, like several below, changes the field without calling Save; the
                // value reaches storage at the next Save made for any reason, and a ClearData or
                // UpdateData before that discards it.
                GuideData.isFinishGuideWrite = value;
            }
        }

        public bool IsFirstFinishedFreezeCardGuide
        {
            get
            {
                return GuideData.isFirstFinishedFreezeCardGuide;
            }
            set
            {
                GuideData.isFirstFinishedFreezeCardGuide = value;
            }
        }

        public bool IsLearnStepFirstDragCardEd
        {
            get
            {
                return GuideData.isLearnStepFirstDragCardEd;
            }
            set
            {
                GuideData.isLearnStepFirstDragCardEd = value;
            }
        }

        public bool IsLearnStepFirstPuzzleEd
        {
            get
            {
                return GuideData.isLearnStepFirstPuzzleEd;
            }
            set
            {
                GuideData.isLearnStepFirstPuzzleEd = value;
            }
        }

        public bool IsLearnStepFirstCollectCardsEd
        {
            get
            {
                return GuideData.isLearnStepFirstCollectCardsEd;
            }
            set
            {
                GuideData.isLearnStepFirstCollectCardsEd = value;
            }
        }

        public bool IsLearnStepFirstMazeEd
        {
            get
            {
                return GuideData.IsLearnStepFirstMazeEd;
            }
            set
            {
                GuideData.IsLearnStepFirstMazeEd = value;
            }
        }

        public bool IsLearnStepFirstAnglingMachineEd
        {
            get
            {
                return GuideData.IsLearnStepFirstAnglingMachineEd;
            }
            set
            {
                GuideData.IsLearnStepFirstAnglingMachineEd = value;
            }
        }

        public bool IsLearnStepFirstBumperCar
        {
            get
            {
                return GuideData.isLearnStepFirstBumperCar;
            }
            set
            {
                if (GuideData.isLearnStepFirstBumperCar != value)
                {
                    GuideData.isLearnStepFirstBumperCar = value;
                    Save();
                }
            }
        }

        public bool IsWFirstAssemblyToyModify
        {
            get
            {
                return GuideData.isWFirstAssemblyToyModify;
            }
            set
            {
                if (GuideData.isWFirstAssemblyToyModify != value)
                {
                    GuideData.isWFirstAssemblyToyModify = value;
                    Save();
                }
            }
        }

        public bool IsWFirstPlayGiftModify
        {
            get
            {
                return GuideData.isWFirstPlayGiftModify;
            }
            set
            {
                if (GuideData.isWFirstPlayGiftModify != value)
                {
                    GuideData.isWFirstPlayGiftModify = value;
                    Save();
                }
            }
        }

        //铲子版 挖沙子 第一次引导
        public bool IsFirstWriteStepDigSand
        {
            get
            {
                return GuideData.isFirstWriteStepDigSand;
            }
            set
            {
                if (GuideData.isFirstWriteStepDigSand != value)
                {
                    GuideData.isFirstWriteStepDigSand = value;
                    Save();
                }
            }
        }

        //新疆版 刺绣步骤 第一次引导
        public bool IsFirstWriteStepEmbroider
        {
            get
            {
                return GuideData.isFirstWriteStepEmbroider;
            }
            set
            {
                if (GuideData.isFirstWriteStepEmbroider != value)
                {
                    GuideData.isFirstWriteStepEmbroider = value;
                    Save();
                }
            }
        }

        public bool IsWFirstPainting
        {
            get
            {
                return GuideData.isWFirstPainting;
            }
            set
            {
                if (GuideData.isWFirstPainting != value)
                {
                    GuideData.isWFirstPainting = value;
                    Save();
                }
            }
        }

        //魔法药水 画画 第一次引导
        public bool IsFirstWriteStepMagicLiquid
        {
            get
            {
                return GuideData.isFirstWriteStepMagicLiquid;
            }
            set
            {
                if (GuideData.isFirstWriteStepMagicLiquid != value)
                {
                    GuideData.isFirstWriteStepMagicLiquid = value;
                    Save();
                }
            }
        }

        //超市买水果 
        public bool IsFirstWriteStepShopping
        {
            get
            {
                return GuideData.isFirstWriteStepShopping;
            }
            set
            {
                if (GuideData.isFirstWriteStepShopping != value)
                {
                    GuideData.isFirstWriteStepShopping = value;
                    Save();
                }
            }
        }

        public bool IsFirstCombatStartShowOver
        {
            get
            {
                return GuideData.isFirstCombatStartShowOver;
            }
            set
            {
                if (GuideData.isFirstCombatStartShowOver != value)
                {
                    GuideData.isFirstCombatStartShowOver = value;
                    Save();
                }
            }
        }

        public bool IsFirstPremiumReadStepAudioTipOver
        {
            get
            {
                return GuideData.isFirstPremiumReadStepAudioTipOver;
            }
            set
            {
                if (GuideData.isFirstPremiumReadStepAudioTipOver != value)
                {
                    GuideData.isFirstPremiumReadStepAudioTipOver = value;
                    Save();
                }
            }
        }

        public bool IsOldWordReviewTreadMonsterEd
        {
            get
            {
                return GuideData.IsOldWordReviewTreadMonsterEd;
            }
            set
            {
                GuideData.IsOldWordReviewTreadMonsterEd = value;
            }
        }

        public bool IsOldWordReviewAvoidBearsEd
        {
            get
            {
                return GuideData.IsOldWordReviewAvoidBearsEd;
            }
            set
            {
                GuideData.IsOldWordReviewAvoidBearsEd = value;
            }
        }

       

        public bool IsStoryCombatFirstSpriteGuideEd
        {
            get
            {
                return GuideData.isStoryCombatFirstSpriteGuideEd;
            }
            set
            {
                GuideData.isStoryCombatFirstSpriteGuideEd = value;
            }
        }

        public bool IsStoryCombatFirstGuideEd
        {
            get
            {
                return GuideData.isStoryCombatFirstGuideEd;
            }
            set
            {
                GuideData.isStoryCombatFirstGuideEd = value;
            }
        }

        public bool IsDesertFirstErrorGuideEd
        {
            get
            {
                return GuideData.isDesertFirstErrorGuideEd;
            }
            set
            {
                GuideData.isDesertFirstErrorGuideEd = value;
            }
        }

        public bool IsGrasslandFirstErrorGuideEd
        {
            get
            {
                return GuideData.isGrasslandFirstErrorGuideEd;
            }
            set
            {
                GuideData.isGrasslandFirstErrorGuideEd = value;
            }
        }

        public bool IsSnowfieldFirstErrorGuideEd
        {
            get
            {
                return GuideData.isSnowfieldFirstErrorGuideEd;
            }
            set
            {
                GuideData.isSnowfieldFirstErrorGuideEd = value;
            }
        }

        public bool IsHasMagicPotionGuided
        {
            get
            {
                return GuideData.isHasMagicPotionGuided;
            }
            set
            {
                GuideData.isHasMagicPotionGuided = value;
            }
        }

        public bool IsHasArCardGameGuided
        {
            get
            {
                return GuideData.isHasArCardGameGuided;
            }
            set
            {
                GuideData.isHasArCardGameGuided = value;
            }
        }

        public bool IsShowChangeWriteTypeTip
        {
            get
            {
                return GuideData.isShowChangeWriteTypeTipGuided;
            }
            set
            {
                if (GuideData.isShowChangeWriteTypeTipGuided != value)
                {
                    GuideData.isShowChangeWriteTypeTipGuided = value;
                    Save();
                }
            }
        }

        public bool IsShowReadConfigTip
        {
            get
            {
                return GuideData.isShowReadConfigTip;
            }
            set
            {
                if (GuideData.isShowReadConfigTip != value)
                {
                    GuideData.isShowReadConfigTip = value;
                    Save();
                }
            }
        }


        public bool IsGuideFinalFight
        {
            get
            {
                return GuideData.isGuideFinalFight;
            }
            set
            {
                if (GuideData.isGuideFinalFight != value)
                {
                    GuideData.isGuideFinalFight = value;
                    Save();
                }
            }
        }

        public bool IsDownEggTwisting
        {
            get
            {
                return GuideData.isDownEggTwisting;
            }
            set
            {
                if (GuideData.isDownEggTwisting != value)
                {
                    GuideData.isDownEggTwisting = value;
                    Save();
                }
            }
        }

        public bool IsFirstReadStepCamera
        {
            get
            {
                return GuideData.isFirstReadStepCamera;
            }
            set
            {
                if (GuideData.isFirstReadStepCamera != value)
                {
                    GuideData.isFirstReadStepCamera = value;
                    Save();
                }
            }
        }

        public bool IsFirstReadStepFishing
        {
            get
            {
                return GuideData.isFirstReadStepFishing;
            }
            set
            {
                if (GuideData.isFirstReadStepFishing != value)
                {
                    GuideData.isFirstReadStepFishing = value;
                    Save();
                }
            }
        }

        public bool IsDisPlayBoss(int num)
        {
            // The stored value starts at -1 from the field initializer, so on fresh data only num
            // -1 returns true until SetDisPlayBoss stores another number.
            return GuideData.isMapDisplayBoss == num;
        }
        public void SetDisPlayBoss(int num)
        {
            // No Save here; the number is persisted by the next Save.
            GuideData.isMapDisplayBoss = num;
        }

        public bool IsVipDisplayBoss
        {
            get
            {
                return GuideData.isVipDisplayBoss;
            }
            set
            {
                if (GuideData.isVipDisplayBoss != value)
                {
                    GuideData.isVipDisplayBoss = value;
                    Save();
                }
            }
        }

     

        public List<string> ExRewards
        {
            get
            {
                // Returns the live list, so callers that add or remove through it change the data
                // without triggering Save.
                return GuideData.exRewards;
            }
        }

        public void AddExRewards(bool isPoem, int index)
        {
            // The entry is one prefix when isPoem is true and another otherwise, followed by
            // index; for example isPoem false and index 3 give the second prefix plus "3". The
            // Contains check keeps entries unique, and Save runs only when one is added.
            var type = isPoem ? $"古诗{index}" : $"绘本{index}";
            if (!GuideData.exRewards.Contains(type))
            {
                GuideData.exRewards.Add(type);
                Save();
            }
        }

        public void ClearExRewards()
        {
             // Saves only when there was something to clear, so clearing an empty list writes
             // nothing.
             if(GuideData.exRewards.Count>0)
            {
                GuideData.exRewards.Clear();
                Save();
            }
        }
        public List<int> AgeReadingRewards
        {
            get
            {
                return GuideData.ageReadingRewards;
            }
        }

        /// <summary>
        /// Returns a new list, so unlike AgeReadingRewards the caller can modify the result without
        /// altering stored data; it is empty when no rewards are recorded.
        /// </summary>
        public List<int> GetAgeReadingRewards()
        {
            List<int> data = new List<int>();
            if(GuideData.ageReadingRewards.Count>0)
            {
                data.AddRange(GuideData.ageReadingRewards);
            }
            return data;
        }

        public void AddAgeReadingRewards(int index)
        {
            // A duplicate index is ignored and causes no Save.
            if (!GuideData.ageReadingRewards.Contains(index))
            {
                GuideData.ageReadingRewards.Add(index);
                Save();
            }
        }

        public void ClearAgeReadingRewards()
        {
            if (GuideData.ageReadingRewards.Count > 0)
            {
                GuideData.ageReadingRewards.Clear();
                Save();
            }
        }

        public bool IsCharacterUsingGuideEd
        {
            get
            {
                return GuideData.isHasCharacterUsingGuided;
            }
            set
            {
                GuideData.isHasCharacterUsingGuided = value;
            }
        }

        public bool HasSetAge
        {
            get
            {
                return GuideData.hasSetAge;
            }
            set
            {
                // One-way flag: once true it stays true and later assignments, including false,
                // are ignored. Assigning false while it is still false calls Save, which the hash
                // check turns into a no-op.
                if (GuideData.hasSetAge) return;
                GuideData.hasSetAge = value;
                Save();
            }
        }

        public bool IsFirstReadStepMagicMirror
        {
            get
            {
                return GuideData.IsFirstReadStepMagicMirror;
            }
            set
            {
                if (GuideData.IsFirstReadStepMagicMirror != value)
                {
                    GuideData.IsFirstReadStepMagicMirror = value;
                    Save();
                }
            }
        }

    }

    /// <summary>
    /// State that StorageGuideDataProxy serializes, hashes and stores; most members are flags
    /// starting false, plus nested objects and lists that CheckData keeps non-null.
    /// </summary>
    public class StorageGuideData
    {
        public bool hasGuideSpriteTraining;
        public UserVersionInfoData userVersionInfo;
        /// <summary>
        /// Starts at -1 from this initializer, which InitData does not reset; IsDisPlayBoss
        /// compares it with the caller's number.
        /// </summary>
        public int isMapDisplayBoss = -1;
        public bool hasEnterMap;
        public BattleGuideData nfGuideData;
        public bool hasEnterSpriteSelectScene;
        public bool hasGuideOnclickAddBlood;
        public bool hasShowLoginPanel;
        public bool hasPlayFreeMidTalking; //记录是否有播放认字引导中途的音频
        public int freeWordTableExclusive;
        /// <summary>
        /// The proxy only appends records with isNewModel true and removes records with it false
        /// while scanning.
        /// </summary>
        public List<CheckpointData> firstCoursePanelCheckpoints;

        public bool hasGuideOnClickFirstCheckpoint;
        public bool hasGuideOnClickSecondCheckpoint;
        public bool hasGuideOnClickThirdCheckpoint;
        public bool isFinishGuideWrite; //完成写字引导
        public bool hasUnlockFirstWildSprite;
        public bool hasShowSkipTip;
        public bool hasPushParentSetting;
        public bool isFirstFinishedFreezeCardGuide;
        public bool isLearnStepFirstDragCardEd; // 学习步骤 【拖出第一张卡片】 引导
        public bool isLearnStepFirstPuzzleEd; // 学习步骤 【拼图】 引导
        public bool isLearnStepFirstCollectCardsEd; // 学习步骤 【收集足够的卡片】 引导
        public bool IsLearnStepFirstMazeEd;  // 学习步骤 【搭迷宫】 引导
        public bool IsLearnStepFirstAnglingMachineEd;  // 学习步骤 【钓鱼】 引导
        public bool isLearnStepFirstBumperCar;
        public bool isWFirstAssemblyToyModify; //第一次进入组装玩具步骤  模式调整导引标记
        public bool isWFirstPainting; //第一次进入绘画步骤  模式调整导引标记
        public bool isWFirstPlayGiftModify;

        public bool isFirstPremiumReadStepAudioTipOver;  // 绘本首次引导，首次点击播放，隐藏播放按钮
        public bool isFirstCombatStartShowOver;  // 战斗界面，首次点击开始挑战按钮引导。
        public bool IsOldWordReviewTreadMonsterEd; //踩怪物复习步骤  引导标记
        public bool IsOldWordReviewAvoidBearsEd; //躲避灰熊复习步骤  引导标记
        public bool isStoryCombatFirstSpriteGuideEd; // 故事战斗，首次精灵技能引导。
        public bool isStoryCombatFirstGuideEd; // 故事战斗，首次引导
        public bool isDesertFirstErrorGuideEd; // 沙漠荒城，首次答错了
        public bool isGrasslandFirstErrorGuideEd; // 草原大冒险，首次答错了
        public bool isSnowfieldFirstErrorGuideEd; // 雪山大冒险，首次答错了
        public bool isHasMagicPotionGuided; // 使用魔法药水道具是否进行过引导
        public bool isHasArCardGameGuided;

        public bool isShowChangeWriteTypeTipGuided;

        public bool isShowReadConfigTip;//是否显示识字配置调整的提示窗口


        public bool isGuideFinalFight;

        public bool isDownEggTwisting;

        public bool isFirstReadStepCamera;

        public bool isFirstReadStepFishing;

        /// <summary>
        /// Entries built by AddExRewards from a prefix and an index, kept unique there.
        /// </summary>
        public List<string> exRewards;
        /// <summary>
        /// Indices added by AddAgeReadingRewards, kept unique there.
        /// </summary>
        public List<int> ageReadingRewards;

        public bool isVipDisplayBoss;

        //新疆版
        public bool isHasCharacterUsingGuided;

        public bool hasSetAge;

        public bool isFirstWriteStepDigSand;  //铲子版 挖沙子 第一次引导

        public bool isFirstWriteStepEmbroider;  //新疆版 刺绣步骤 第一次引导

        public bool isFirstWriteStepMagicLiquid;  //魔法药水 画画 第一次引导

        public bool isFirstWriteStepShopping;  //超市买水果 购物游戏

        public bool IsFirstReadStepMagicMirror;

        public StorageGuideData()
        {
            InitData();
        }

        /// <summary>
        /// Called from the constructor; it sets only some fields, and the rest keep their
        /// initializer or default values.
        /// </summary>
        public void InitData()
        {
            hasGuideSpriteTraining = false;
            userVersionInfo = new UserVersionInfoData();
            hasEnterMap = false;
            nfGuideData = new BattleGuideData();
            firstCoursePanelCheckpoints = new List<CheckpointData>();
            freeWordTableExclusive = 0;
            hasGuideOnClickFirstCheckpoint = false;
            hasGuideOnClickSecondCheckpoint = false;
            hasGuideOnClickThirdCheckpoint = false;
            hasEnterSpriteSelectScene = false;
            hasGuideOnclickAddBlood = false;
            hasUnlockFirstWildSprite = false;
            hasShowSkipTip = false;
            hasShowLoginPanel = false;
            hasPlayFreeMidTalking = false;
            hasPushParentSetting = false;
            exRewards = new List<string>();
            ageReadingRewards = new List<int>();
            isShowChangeWriteTypeTipGuided = false;
            hasSetAge = false;
        }

        /// <summary>
        /// Replaces nested objects and lists that are null, as after deserializing JSON that lacks
        /// them, so proxy code can use them without null checks; existing values stay untouched.
        /// </summary>
        public void CheckData()
        {
            if (userVersionInfo == null)
            {
                userVersionInfo = new UserVersionInfoData();
            }
            if (nfGuideData == null)
            {
                nfGuideData = new BattleGuideData();
            }
            if (firstCoursePanelCheckpoints == null)
            {
                firstCoursePanelCheckpoints = new List<CheckpointData>();
            }
            if (exRewards == null)
            {
                exRewards = new List<string>();
            }
            if(ageReadingRewards == null)
            {
                ageReadingRewards = new List<int>();
            }
        }
    }

    /// <summary>
    /// 战斗引导数据
    /// </summary>
    public class BattleGuideData
    {
        public bool guideAttack;
        public bool guideRelieveAnswer;
        public bool guideAnswerQue;
        public int battleGuideTimes;
        public bool guideOnClickProp;

        /// <summary>
        /// Sets nothing, so every flag starts false and battleGuideTimes starts at 0.
        /// </summary>
        public BattleGuideData()
        {

        }
    }

    public class CheckpointData
    {
        public int checkpointID;
        public bool isNewModel;

        public CheckpointData()
        {

        }

        /// <summary>
        /// Marks the record as new-model, whereas the parameterless constructor leaves isNewModel
        /// false.
        /// </summary>
        public CheckpointData(int checkpoint)
        {
            checkpointID = checkpoint;
            isNewModel = true;
        }
    }

    public class UserVersionInfoData
    {
        public string lastLoginVersion;
        public bool isCurrentVersionNewUser;

        /// <summary>
        /// A fresh record reports version "0" and marks the user as new for the current version.
        /// </summary>
        public UserVersionInfoData()
        {
            lastLoginVersion = "0";
            isCurrentVersionNewUser = true;
        }
    }
}
