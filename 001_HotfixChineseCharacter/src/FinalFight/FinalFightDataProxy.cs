/*
 * Shared state for the final fight. On registration it reads the fight table row for the current
 * map, decides whether the boss is a bear, fills the per-skill settings, builds CurrentLevelData
 * and starts loading a run of lesson words with their audio. Other code stores scene references
 * (camera, soldier, enemy, shot points, defence parents) through the setters and reads them back
 * through the properties. The same map index keys both the table lookup and the checkpoint range
 * for the words.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class NormalBearSkillOne
    {
        public int attackNum;
        public float attackInterval;
    }

    public class NormalBearSkillTwo
    {
        public int defenseNum;
        public bool isActive;
    }

    public class NormalBearSkillThree
    {
        public int fireNum;
        public float fireInterval;
    }

    public class NormalTurtleSkillOne
    {
        public int attackNum;
        public float attackInterval;
    }

    public class NormalTurtleSkillTwo
    {
        public int defenseNum;
        public bool isActive;
    }
    
    public class NormalTurtleSkillThree
    {
        public float attackInterval;
    }
    
    public class FinalFightDataProxy : BaseProxy
    {
        public const string NAME = "FinalFightDataProxy";
        public Camera MainCam { get; private set; }
        public LevelData CurrentLevelData { get; private set; }
        public Transform SoldierWeaponShotPos { get; private set; }
        public Transform[] EnemyWeaponShotPos { get; private set; }
        public Transform Enemy { get; private set; }
        public Transform Soldier { get; private set; }
        public bool IsRelive { get; set; }
        public bool IsFirstLevel { get; private set; }
        public string BearHowlSpecialEffectStr { get; private set; }
        public float clampX = 3f;
        public bool isFirstGuide = true;
        public bool isCanDrag = true;
        private ConfigProxy _configProxy;
        private TableDataProxy _tableDataProxy;
        private Transform[] _defenseParents;
        public bool isBenBen;
        private GameProxy _gameProxy;
        public NormalBearSkillOne bearSkillOne;
        public NormalBearSkillTwo bearSkillTwo;
        public NormalBearSkillThree bearSkillThree;
        public NormalTurtleSkillOne turtleSkillOne;
        public NormalTurtleSkillTwo turtleSkillTwo;
        public NormalTurtleSkillThree turtleSkillThree;
        public int soldierAttackType;
        public int soldierBeHitType;
        public List<AudioClip> wordClip;
        public List<string> character;
        public bool isFirstMonsterAttack;
        public Vector2 targetX;
        private Transform _enemyWeapon;

        public FinalFightDataProxy() : base(NAME)
        {
        }

        /// <summary>
        /// Both proxies are looked up here, so they must already be registered; LoadCharacter
        /// relies on _configProxy and _tableDataProxy.
        /// </summary>
        protected override void OnRegistered()
        {
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");

            var data = Hotfix.Table.Finder.Get<Table.Finalfightdata>(GetCurrentMapIndex());
            // Any BossType containing 熊 counts as a bear, which also covers the 普通熊 branch below.
            // A non-bear boss is read through the turtle settings by LoadCharacter and
            // WeaponWidget.
            isBenBen = data.BossType.Contains("熊");
            IsFirstLevel = GetCurrentMapIndex() == 1;
            // A mismatch between the heart stages and LevelNum is only logged, and registration
            // carries on with the row as it is.
            if (data.HeartLevel.Length != data.LevelNum)
            {
                XPI.Log.Error("数据有误，建议检查表格阶段数跟血量阶段数是否对应");
            }

            if (data.BossType.Contains("普通熊"))
            {
                var d = Hotfix.Table.Finder.Get<Table.FinalFightNormalBearData>(data.BossType);
                // attackNum is 1 for a single-hand boss and 2 otherwise; the turtle branch below
                // uses the same rule.
                bearSkillOne = new NormalBearSkillOne
                {
                    attackNum = d.SingleHand ? 1 : 2,
                    attackInterval = d.AttackInterval
                };
                bearSkillTwo = new NormalBearSkillTwo
                {
                    defenseNum = d.DefenseNum, isActive = d.IsActive
                };
                bearSkillThree = new NormalBearSkillThree
                {
                    fireNum = d.FireNum, fireInterval = d.FireInterval
                };
            }

            if (data.BossType.Contains("普通龟"))
            {
                var d = Hotfix.Table.Finder.Get<Table.FinalFightNormalTurtleData>(data.BossType);
                turtleSkillOne = new NormalTurtleSkillOne
                {
                    attackNum = d.SingleHand ? 1 : 2,
                    attackInterval = d.AttackInterval
                };
                turtleSkillTwo = new NormalTurtleSkillTwo
                {
                    defenseNum = d.DefenseNum, isActive = d.IsActive
                };
                // For the turtle, the third skill's attackInterval comes from the table's
                // ThrowInterval column.
                turtleSkillThree = new NormalTurtleSkillThree
                {
                    attackInterval = d.ThrowInterval
                };
            }

            CurrentLevelData = new LevelData
            {
                sceneNum = data.SCENENUM,
                sceneBackGroundNum = data.SceneBackGroundNum,
                bossName = data.BossType,
                soldierData = new SoldierData
                {
                    heartNum = data.SoldierHeartNum,
                    attackInterval = data.AttackInterval
                },
                enemyData = new EnemyData
                {
                    heartNum = data.BossHeartNum,
                    moveSpeed = data.Speed,
                    heartStateArr = data.HeartLevel
                },
                levelNum = data.LevelNum
            };
            // LoadCharacter is async void and not awaited, so character and wordClip keep filling
            // after OnRegistered returns, and early readers may see partial lists.
            LoadCharacter();
        }

        private async void LoadCharacter()
        {
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            
                // 根据当前关卡加载字母配音
                var words = new List<string>();
                var minCkpt = _configProxy.GetChapterMinCheckpoint(GetCurrentMapIndex());
                var maxCkpt = _configProxy.GetChapterMaxCheckpoint(GetCurrentMapIndex());
                // The upper checkpoint is excluded: with a minimum of 1 and a maximum of 4,
                // lessons 1, 2 and 3 are read.
                for (var i = minCkpt; i < maxCkpt; i++)
                {
                    var w = _tableDataProxy.GetLessonWords(i);
                    for (var m = 0; m < w.Length; m++)
                    {
                        words.Add(w[m]);
                    }
                }

                character = new List<string>();
                wordClip = new List<AudioClip>();
                // Unity's integer Random.Range excludes the upper bound, so the start index lies
                // between 0 and words.Count - 1.
                var wordIndex = Random.Range(0, words.Count);

                // A bear boss always loads 4 words. Any other boss loads turtleSkillTwo.defenseNum
                // words, so that boss needs 普通龟 in BossType.
                var initNum = isBenBen ? 4 : turtleSkillTwo.defenseNum;

                for (var i = 0; i < initNum; i++)
                {
                    character.Add(words[wordIndex]);
                    // Each clip is awaited before the next word is added, so character[i] and
                    // wordClip[i] always refer to the same word.
                    var clip = await resourceUtilityProxy.LoadWordAudio(words[wordIndex]);
                    wordClip.Add(clip);
                    // The index wraps around the list. With 5 words, a start of 3 and 4 loads, the
                    // words at indices 3, 4, 0 and 1 are used. Words repeat when more are loaded
                    // than exist.
                    wordIndex=++wordIndex % words.Count;
                }
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// GameProxy is fetched again on every call. A map ID of 0 is treated as unset and maps to
        /// 1, so IsFirstLevel is also true in that case.
        /// </summary>
        public int GetCurrentMapIndex()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            if (_gameProxy.CurrentMapID != 0)
            {
                return _gameProxy.CurrentMapID;
            }

            return 1;
        }

        public void SetBearHowlSpecialEffectStr(string str)
        {
            BearHowlSpecialEffectStr = str;
        }

        public void SetMainCam(Camera cam)
        {
            MainCam = cam;
        }

        public void SetSoldierWeaponShotPos(Transform transform)
        {
            SoldierWeaponShotPos = transform;
        }

        public void SetEnemyWeaponShotPos(Transform[] transform)
        {
            EnemyWeaponShotPos = transform;
        }

        public void SetEnemyTransform(Transform transform)
        {
            Enemy = transform;
        }

        public void SetSoldierTransform(Transform transform)
        {
            Soldier = transform;
        }

        public void SetWeaponTrans(Transform transform)
        {
            _enemyWeapon = transform;
        }

        public void SetDefenseParent(Transform[] transforms)
        {
            _defenseParents = transforms;
        }

        /// <summary>
        /// This returns the stored array itself, so changes the caller makes to its elements are
        /// seen by every other reader.
        /// </summary>
        public Transform[] GetDefenseParent()
        {
            return _defenseParents;
        }
    }
}
