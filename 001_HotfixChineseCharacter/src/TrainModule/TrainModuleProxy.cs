/*
 * Keeps train-module state that its callers share. The TV and VIP flags and the stage distance are
 * read once in OnRegistered. A stage-to-score table is parsed from the stored train data, and a
 * stage-to-download-progress table is written and read by callers. It also caches whether every
 * segment named by SegmentProxy.GetAllLearnedWordSegmentName(false) is up to date, and throttles
 * clicks. OpenMask and CloseMask pair with CanClick: on TV, clicks are refused from OpenMask until
 * CloseMask. GetStageScore relies on OnRegistered having built the score table first.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainModuleProxy : BaseProxy
    {
        public const string NAME = "TrainModuleProxy";

        public enum PageType
        {
            Null,
            主界面,
            自选,
            练习库
        }

        /// <summary>
        /// TV-remote button groups of the review pages. The exercise top bar and content blocks
        /// register their buttons under groups 0 and 1, so the exercise page's own settings button
        /// gets a group of its own.
        /// </summary>
        public enum UIType
        {
            Exercise = 2,
        }

        public bool isTV,isVip, isEnter;
        /// <summary>
        /// Maps a stage key to its stored score. It stays null until OnRegistered calls
        /// SetStageScore, so GetStageScore throws if called earlier.
        /// </summary>
        private Dictionary<int, int> _scoreDic;
        public int stageDis;
        /// <summary>
        /// Cache for IsDownloadBaseAsset: 0 means not yet checked, 1 means at least one segment
        /// needs an update, and 2 means all are up to date.
        /// </summary>
        private int _isDownloadBaseAsset = 0;

        /// <summary>
        /// Per-stage download progress set by callers. A missing stage reads as -2 through
        /// GetStageDownloadFloat, and ResetDownloadDic writes -2 back.
        /// </summary>
        private Dictionary<int, float> _stageDownloadDic = new Dictionary<int, float>();
        public bool IsDownloadBaseAsset
        {
            get
            {
                // The segment check runs only while the cache is 0. Once the check or the setter
                // stores 1 or 2, later reads return the cached answer.
                if (_isDownloadBaseAsset == 0)
                {
                    SegmentDownloadProxy downloadProxy =
                        AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
                    SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
                    List<string> segNames = segmentProxy.GetAllLearnedWordSegmentName(false);
                    // Starts from "all downloaded" and drops to 1 at the first segment needing an
                    // update, so an empty name list reads as true.
                    _isDownloadBaseAsset = 2;
                    for (int i = 0; i < segNames.Count; i++)
                    {
                        if (downloadProxy.CheckNeedUpdateSegment(segNames[i], false))
                        {
                            _isDownloadBaseAsset = 1;
                            break;
                        }
                    }
                }

                return _isDownloadBaseAsset == 2;
            }
            set
            {
                if (value)
                {
                    _isDownloadBaseAsset = 2;
                }
                else
                {
                    _isDownloadBaseAsset = 1;
                }
            }
        }
        public TrainModuleProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            // isTV, isVip and stageDis are copied here at registration and are not re-read by this
            // class.
            isTV = ChineseCharacterUtility.IsTV();
            isVip = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsVip();
            StorageTrainDataProxy proxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>(StorageTrainDataProxy.NAME);
            stageDis = proxy.TrainData.stageDistance;
            SetStageScore();
        }

        protected override void OnRemoved()
        {
        }

        private bool _isCanClickOnTV = true;
        private float _clickButtonTime = 0;

        /// <summary>
        /// Accepts a click at most once every 0.3 seconds of real time. On TV it also refuses
        /// clicks between OpenMask and CloseMask.
        /// </summary>
        public bool CanClick()
        {
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.3f)
            {
                return false;
            }

            if (isTV && !_isCanClickOnTV)
            {
                return false;
            }
            // The timestamp moves only on an accepted click, so rejected taps do not extend the
            // wait.
            _clickButtonTime = Time.realtimeSinceStartup;
            
            return true;
        }

        /// <summary>
        /// Sends the open-mask command and, on TV, also blocks CanClick until CloseMask.
        /// </summary>
        public void OpenMask()
        {
            if (isTV)
            {
                _isCanClickOnTV = false;   
            }
            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
        }

        public void CloseMask()
        {
            if (isTV)
            {
                _isCanClickOnTV = true;   
            }
            AppCore.Facade.SendNotification("appcmd_close_mask_ui");
        }

        /// <summary>
        /// Maps each listed train type to its title voice clip path; any other type gives null.
        /// </summary>
        public string GetUnitTitleVociePath(RoomStageTrainType type)
        {
            switch (type)
            {
                case RoomStageTrainType.射击:
                    return "trainmodule.seg/audio/voice/vfx01033.ogg";
                case RoomStageTrainType.找食物:
                    return "trainmodule.seg/audio/voice/vfx01032.ogg";
                case RoomStageTrainType.打地精:
                    return "trainmodule.seg/audio/voice/vfx09012.ogg";
                case RoomStageTrainType.烤串:
                    return "trainmodule.seg/audio/voice/vfx01036.ogg";
                case RoomStageTrainType.钓鱼:
                    return "trainmodule.seg/audio/voice/vfx09018.ogg";
                case RoomStageTrainType.救小滴答:
                    return "trainmodule.seg/audio/voice/vfx12013.ogg";
                case RoomStageTrainType.爬梯踩怪:
                    return "trainmodule.seg/audio/voice/vfx12014.ogg";
                case RoomStageTrainType.跳沙地:
                    return "trainmodule.seg/audio/voice/vfx12011.ogg";
                case RoomStageTrainType.躲避小熊:
                    return "trainmodule.seg/audio/voice/vfx12012.ogg";
                case RoomStageTrainType.冰淇淋机:
                    return "trainmodule.seg/audio/voice/vfx12015.ogg";
                case RoomStageTrainType.极速飞车:
                    return "trainmodule.seg/audio/voice/vfx12016.ogg";
                case RoomStageTrainType.海底抓鱼:
                    return "trainmodule.seg/audio/voice/vcs08004.ogg";
                
            }
            return null;
        }

        /// <summary>
        /// Each stored entry must look like "key-x/score": for "12-3/85" the key is 12 and the
        /// score is 85. Entries without a slash or a dash, or whose key or score is not an integer,
        /// are skipped.
        /// </summary>
        private void SetStageScore()
        {
            _scoreDic = new Dictionary<int, int>();
            StorageTrainData data = AppCore.Facade.GetProxy<StorageTrainDataProxy>(StorageTrainDataProxy.NAME)
                .TrainData;
            if (data.stageAccuracys.Count > 0)
            {
                for (int i = 0; i < data.stageAccuracys.Count; i++)
                {
                    string[] itemData = data.stageAccuracys[i].Split("/");
                    if (itemData.Length <= 1)
                    {
                        continue;
                    }

                    string[] type = itemData[0].Split("-");
                    if (type.Length <= 1)
                    {
                        continue;
                    }

                    // A repeated key keeps the first score seen.
                    if (int.TryParse(type[0], out int key) && int.TryParse(itemData[1], out int value) &&
                        !_scoreDic.ContainsKey(key))
                    {
                        _scoreDic.Add(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 when the stage has no stored score.
        /// </summary>
        public int GetStageScore(int minCheckpoint)
        {
            if (_scoreDic.ContainsKey(minCheckpoint))
            {
                return _scoreDic[minCheckpoint];
            }

            return -1;
        }

        /// <summary>
        /// Returns -2 for a stage that has no progress entry.
        /// </summary>
        public float GetStageDownloadFloat(int minCheckpoint)
        {
            if (_stageDownloadDic.ContainsKey(minCheckpoint))
            {
                return _stageDownloadDic[minCheckpoint];
            }

            return -2;
        }

        public void SetStageDownloadFloat(int minCheckpoint, float value)
        {
            if (_stageDownloadDic.ContainsKey(minCheckpoint))
            {
                _stageDownloadDic[minCheckpoint] = value;
            }
            else
            {
                _stageDownloadDic.Add(minCheckpoint, value);
            }
        }

        /// <summary>
        /// Sets every stage whose progress lies from -1 to 1 back to -2, the value an unknown stage
        /// reads as. Values outside that range are left unchanged.
        /// </summary>
        public void ResetDownloadDic()
        {
            if (_stageDownloadDic == null)
            {
                return;
            }

            // Looping over a copy of the keys lets the body rewrite values without changing the
            // collection being enumerated.
            foreach (var key in new List<int>(_stageDownloadDic.Keys))
            {
                float itemValue = _stageDownloadDic[key];
                if (itemValue >= -1 && itemValue <= 1)
                {
                    _stageDownloadDic[key] = -2;
                }
            }
        }
    }
}
