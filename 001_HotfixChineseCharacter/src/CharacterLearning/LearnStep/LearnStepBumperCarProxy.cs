/*
 * Holds the per-lesson settings for the bumper-car step. On registration it resolves the lesson
 * ID, calls SpawnSeed on the local baby config and sets the force and speed values for the surface
 * type. The surface type and the obstacle spawn index each come from the learn-step proxy's cheat
 * fields when those are set, and otherwise from the local baby config. The space and obstacle
 * widgets read lessonID and the spawn index, and GetSpawnPosition returns four randomized
 * positions laid out by both.
 */
using UnityEngine;
using PureMVC.Patterns;
using App.Main;
using static Hotfix.Audio;
using ArabicSupport;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class LearnStepBumperCarProxy : BaseProxy
    {
        public const string NAME = "LearnStepBumperCarProxy";

        private string _catalogName;

        private LearnStepProxy _learnStepProxy;
        private StorageLocalBabyConfigProxy _localBabyConfigProxy;
        private TableDataProxy _tableDataProxy;

        /// <summary>
        /// 撞碰车阻碍力
        /// </summary>
        public float obstaclePower;

        /// <summary>
        /// 撞碰车普通障碍力量
        /// </summary>
        public float normalPower;

        /// <summary>
        /// 撞碰车其他力量
        /// </summary>
        public float otherPower;

        /// <summary>
        /// 撞碰车惯性
        /// </summary>
        public float inertia;

        /// <summary>
        /// 框跟随速度
        /// </summary>
        public float followSpeed;

        /// <summary>
        /// 撞碰车关卡ID
        /// </summary>
        public int lessonID;

        /// <summary>
        /// 拖动拼图的变换
        /// </summary>
        public Transform dragTf;

        /// <summary>
        /// 目标拼图的变换
        /// </summary>
        public Transform targetTf;

        /// <summary>
        /// 拖动错误次数
        /// </summary>
        public int dragWrongNum = 0;

        /// <summary>
        /// The proxy registers under NAME; the widgets fetch it through AppCore.Facade.GetProxy
        /// using that key.
        /// </summary>
        public LearnStepBumperCarProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
            Init();
        }

        protected override void OnRemoved()
        {

        }

        private void Init()
        {
            // The current checkpoint ID is the default lesson ID; it is replaced below when the
            // step was opened from a connected course.
            lessonID = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).CurrentCheckpointId;
            _learnStepProxy = AppCore.Facade.GetProxy<LearnStepProxy>(LearnStepProxy.NAME);
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);

            #region 由关卡联动
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).isFromConnectCourse)
            {
                lessonID = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).GetCheckpointId(_learnStepProxy.GetCurrentIndex());
            }
            #endregion

            _localBabyConfigProxy = AppCore.Facade.GetProxy<StorageLocalBabyConfigProxy>(StorageLocalBabyConfigProxy.NAME);
            // SetBumperInfo comes last because it reads the surface type, which needs both
            // _learnStepProxy and _localBabyConfigProxy to be assigned.
            _localBabyConfigProxy.SpawnSeed();

            SetBumperInfo();
        }

        /// <summary>
        /// Dispatches on surface type: 冰面 and 草地 have their own layouts, and every other type uses
        /// the candy layout. Each result has four points: the first pair followed by the second
        /// pair.
        /// </summary>
        public Vector3[] GetSpawnPosition()
        {
            switch (GetBumperCarType())
            {
                case LearnStepBumperCarType.冰面:
                    {
                        return IceSpawnPosition();
                    }
                case LearnStepBumperCarType.草地:
                    {
                        return GrassSpawnPosition();
                    }
                default:
                    {
                        return CandySpawnPosition();
                    }
            }
        }

        /// <summary>
        /// With spawn index 2, the first pair is pushed to the outer edges (|x| from 2.4 to 2.8)
        /// and the second pair may reach the centre (|x| from 0 to 2.8). Other indexes keep every
        /// point between 1.4 and 2.8 from x = 0. In each pair, the left and right points take
        /// opposite y bands.
        /// </summary>
        private Vector3[] CandySpawnPosition()
        {
            List<Vector3> positions;
            Vector3[] positions_2ndLine;
            if (GetObstacleSpawnIndex() == 2)
            {
                positions = new List<Vector3>()
                {
                    new Vector3(Random.Range(-2.8f, -2.4f), Random.Range(0.8f, 1.1f), 0),
                    new Vector3(Random.Range(2.4f, 2.8f), Random.Range(-1.1f, -0.8f), 0),
                };
                positions_2ndLine = new Vector3[2]
                {
                    new Vector3(Random.Range(-2.8f, 0f), Random.Range(-1.1f, -0.8f), 0),
                    new Vector3(Random.Range(0f, 2.8f), Random.Range(0.8f, 1.1f), 0),
                };
            }
            else
            {
                positions = new List<Vector3>()
                {
                    new Vector3(Random.Range(-2.8f, -1.4f), Random.Range(0.8f, 1.1f), 0),
                    new Vector3(Random.Range(1.4f, 2.8f), Random.Range(-1.1f, -0.8f), 0),
                };
                positions_2ndLine = new Vector3[2]
                {
                    new Vector3(Random.Range(-2.8f, -1.4f), Random.Range(-1.1f, -0.8f), 0),
                    new Vector3(Random.Range(1.4f, 2.8f), Random.Range(0.8f, 1.1f), 0),
                };
            }

            // OutOfOrder is applied to each pair on its own before they are joined, so entries 0
            // and 1 always come from the first pair and entries 2 and 3 from the second.
            positions.OutOfOrder();
            positions_2ndLine.OutOfOrder();
            positions.AddRange(positions_2ndLine);

            return positions.ToArray();
        }

        /// <summary>
        /// Spawn index 0 fixes y at 0, -1.1, 1.1 and 0 and randomizes only x. Other indexes use the
        /// same random diagonal bands as the candy layout for indexes other than 2.
        /// </summary>
        private Vector3[] GrassSpawnPosition()
        {
            List<Vector3> positions;
            Vector3[] positions_2ndLine;
            if (GetObstacleSpawnIndex() == 0)
            {
                positions = new List<Vector3>()
                {
                    new Vector3(Random.Range(-2.8f, -1.4f), 0, 0),
                    new Vector3(Random.Range(1.4f, 2.8f), -1.1f, 0),
                };
                positions_2ndLine = new Vector3[2]
                {
                    new Vector3(Random.Range(-2.8f, -1.4f), 1.1f, 0),
                    new Vector3(Random.Range(1.4f, 2.8f), 0, 0),
                };
            }
            else
            {
                positions = new List<Vector3>()
                {
                    new Vector3(Random.Range(-2.8f, -1.4f), Random.Range(0.8f, 1.1f), 0),
                    new Vector3(Random.Range(1.4f, 2.8f), Random.Range(-1.1f, -0.8f), 0),
                };
                positions_2ndLine = new Vector3[2]
                {
                    new Vector3(Random.Range(-2.8f, -1.4f), Random.Range(-1.1f, -0.8f), 0),
                    new Vector3(Random.Range(1.4f, 2.8f), Random.Range(0.8f, 1.1f), 0),
                };
            }

            positions.OutOfOrder();
            positions_2ndLine.OutOfOrder();
            positions.AddRange(positions_2ndLine);

            return positions.ToArray();
        }

        private Vector3[] IceSpawnPosition()
        {
            List<Vector3> positions;
            Vector3[] positions_2ndLine;
            // Ice layouts are narrower in x, roughly 1.2 to 2.3 from the centre. Index 1 pins the
            // first pair's right point at x 2.25. Any index other than 0 or 1 fixes y at ±1.2,
            // with the four points at alternating corners.
            switch (GetObstacleSpawnIndex())
            {
                case 0:
                    {
                        positions = new List<Vector3>()
                        {
                            new Vector3(Random.Range(-2.1f, -1.2f), Random.Range(0.8f, 1.15f), 0),
                            new Vector3(Random.Range(1.2f, 2.1f), Random.Range(-1.15f, -0.8f), 0),
                        };
                        positions_2ndLine = new Vector3[2]
                        {
                            new Vector3(Random.Range(-2.1f, -1.2f), Random.Range(-1.15f, -0.8f), 0),
                            new Vector3(Random.Range(1.2f, 2.1f), Random.Range(0.8f, 1.15f), 0),
                        };
                    }
                    break;
                case 1:
                    {
                        positions = new List<Vector3>()
                        {
                            new Vector3(Random.Range(-2.3f, -2.1f), Random.Range(-1.15f, -0.8f), 0),
                            new Vector3(2.25f, Random.Range(0.8f, 1f), 0),
                        };
                        positions_2ndLine = new Vector3[2]
                        {
                            new Vector3(Random.Range(-2.2f, -1.25f), Random.Range(0.8f, 1f), 0),
                            new Vector3(Random.Range(1.2f, 2.1f), Random.Range(-1.15f, -0.8f), 0),
                        };
                    }
                    break;
                default:
                    {
                        positions = new List<Vector3>()
                        {
                            new Vector3(Random.Range(-2.1f, -1.2f), -1.2f, 0),
                            new Vector3(Random.Range(1.2f, 2.1f), 1.2f, 0),
                        };
                        positions_2ndLine = new Vector3[2]
                        {
                            new Vector3(Random.Range(-2.1f, -1.2f), 1.2f, 0),
                            new Vector3(Random.Range(1.2f, 2.1f), -1.2f, 0),
                        };
                    }
                    break;
            }

            positions.OutOfOrder();
            positions_2ndLine.OutOfOrder();
            positions.AddRange(positions_2ndLine);

            return positions.ToArray();
        }

        /// <summary>
        /// 获取撞碰车类型
        /// </summary>
        public LearnStepBumperCarType GetBumperCarType()
        {
            // A non-default bumperCarCheatType on the learn-step proxy overrides the lesson's
            // configured type; the null check lets this method run even when that proxy reference
            // is null.
            if(_learnStepProxy != null && _learnStepProxy.bumperCarCheatType != default)
            {
                return _learnStepProxy.bumperCarCheatType;
            }
            return _localBabyConfigProxy.GetBumperCarType(lessonID);
        }

        /// <summary>
        /// Sets all five tuning values from the surface type. 冰面 is 1.1 times the default set (6.6
        /// vs 6, inertia 110 vs 100), 草地 is about half of it (3, 2, 5, 60, 5), and any other type
        /// gets the default set.
        /// </summary>
        public void SetBumperInfo()
        {
            switch (GetBumperCarType())
            {
                case LearnStepBumperCarType.冰面:
                    {
                        obstaclePower = 6.6f;
                        normalPower = 4.4f;
                        otherPower = 11f;
                        inertia = 110;
                        followSpeed = 6.6f;
                    }
                    break;
                case LearnStepBumperCarType.草地:
                    {
                        obstaclePower = 3;
                        normalPower = 2;
                        otherPower = 5f;
                        inertia = 60;
                        followSpeed = 5f;
                    }
                    break;
                default:
                    {
                        obstaclePower = 6;
                        normalPower = 4;
                        otherPower = 10f;
                        inertia = 100;
                        followSpeed = 6f;
                    }
                    break;
            }
        }

        public int GetObstacleSpawnIndex()
        {
            // A cheat index of -1 means no override; unlike GetBumperCarType, this method needs
            // _learnStepProxy to be non-null.
            if(_learnStepProxy.bumperCarCheatIndex != -1)
            {
                return _learnStepProxy.bumperCarCheatIndex;
            }
            return _localBabyConfigProxy.GetObstacleSpawnIndex();
        }

        /// <summary>
        /// Returns true when GetWordData finds an entry for the word, that is, when it returns
        /// non-null.
        /// </summary>
        public bool IsInWordLibrary(string word)
        {
            return _tableDataProxy.GetWordData(word) != null;
        }
    }
}
