/*
 * Holds the step sequence of a premium lesson and the state behind its progress bar, write panels
 * and loaded assets. The base proxy supplies the full step list, load paths, transition actions
 * and write panels. SetCurPrefabStepStates copies the step list and drops read steps when reading
 * is off, and SetContinueSingleSteps groups runs of equal steps into progress-bar segments.
 * UpdateStep advances showNum through that list and moves curShowStepIndex when a segment starts;
 * ResetLearningStepStates rebuilds both lists and remaps showNum when the read setting changes.
 * Loaded prefabs and page textures are cached by name, and lesson ids map to interaction block
 * types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002;
using UnityEngine;
using static Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningProxy;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class PremiumBgmInfo
    {
        public string audioName;
        public bool isLoop;
        public int audioType;
        public float fadeInTime;
        public float fadeOutTime;

        /// <summary>
        /// A fade time is set only when its text contains 2, and it is read from the second
        /// hyphen-separated part: "2-1.5" gives 1.5. Otherwise it stays 0. Only a loopType of -1
        /// makes the clip loop.
        /// </summary>
        public PremiumBgmInfo(string audioName,string fadeIn,string fadeOut,int audioType,int loopType)
        {
            this.audioName = audioName;
            this.audioType = audioType;
            this.isLoop = loopType == -1;
            if (fadeIn.Contains("2"))
            {
                fadeInTime = float.Parse(fadeIn.Split("-")[1]);
            }
            if (fadeOut.Contains("2"))
            {
                fadeOutTime = float.Parse(fadeOut.Split("-")[1]);
            }
        }
    }

    public class PremiumInteractionStepProxy : BaseProxy
    {
        /// <summary>
        /// This is the full list from the base proxy. _curPrefabStepStates is the working copy,
        /// without read steps when reading is off, and showNum indexes into that copy.
        /// </summary>
        private List<StepState> _prefabStepStates;
        private List<StepState> _curPrefabStepStates;
        /// <summary>
        /// One entry per progress-bar segment holding the segment's step kind; showStepIndexs holds
        /// each segment's start index in the working list.
        /// </summary>
        public List<StepState> showStepStates;
        public List<int> showStepIndexs;
        private Dictionary<int, Type> _premiumInteractionBindTypeDic;
        public const string NAME = "PremiumInteractionProxy";
        Dictionary<string, GameObject> _prefabDictionary;
        Dictionary<string, Texture> _bookPageDictionary;
        private Dictionary<string, string> _prefabLoadPathDic;
        private Dictionary<string,ChangeNextActionType> _changeNextActionDic;
        private List<WriteCharacterInfo> _writePanelList;
        private bool _isInWriteStep;
        private bool _isInReadStep;
            
        /// <summary>
        /// The cursors start at -1, so the first UpdateStep lands on step 0 and segment 0.
        /// writePanelShowNum likewise starts before the first write panel.
        /// </summary>
        public int curShowStepIndex = -1;
        public int writePanelShowNum = -1;
        public int showNum = -1;
        public int gameNum;
        public int storyNum;
        public int readPanelShowNum;
        public int exerciseNum;
        public List<StepState> PrefabStepStates
        {
            // Returns a new empty list when unset. That list is not stored, so anything added to
            // it is lost; the getters below fall back the same way.
            get=>_prefabStepStates ?? new List<StepState>();
            set=>_prefabStepStates=value;
        }

        /// <summary>
        /// Resolved through the facade on every access.
        /// </summary>
        public CharacterLearningPremiumProxy PremiumProxy => AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>(CharacterLearningPremiumProxy.NAME);
        public void ResetLearningStepStates()
        {
            // Returns at once if the working list was never built.
            if(_curPrefabStepStates==null) return;
            
            // Write indices are taken from the old list, before it is rebuilt below.
            List<int> writeIndexList=new List<int>();
            for (int i = 0; i < _curPrefabStepStates.Count; i++)
            {
                if (_curPrefabStepStates[i] == StepState.写)
                {
                    writeIndexList.Add(i);
                }
            }
            // The old list counts as containing reads when the step right after the first write is
            // a read. This expects at least one write that is not the last step.
            int writeBelowIndex = writeIndexList[0] + 1;
           bool isReadPanel= _curPrefabStepStates[writeBelowIndex] == StepState.读;
            List<StepState> oldStepStates = new List<StepState>(_curPrefabStepStates);
            
            XPI.Log.Info($"ResetStart 剧情课步骤：={showNum}={_curPrefabStepStates[showNum]}====" +
                     $"{curShowStepIndex}==={showStepStates[curShowStepIndex]}",Color.yellow);
            
            // The working list is rebuilt from the current setting, while showNum is still
            // remapped against the old indices.
            SetCurPrefabStepStates();

            
            // Reading was turned off, so each removed read at or before showNum pulls it back by
            // one. Walking writes from last to first handles later indices first. Example: old
            // [写,读,写,读] with showNum 3 is on the read at 3, so showNum becomes 2 and
            // PREMIUM_WRITE_READ_COMPLETE is sent; the read at 1 then lowers it to 1.
            if (isReadPanel && !PremiumProxy.LearningHasRead())
            {
                for (int i = writeIndexList.Count - 1; i >= 0; i--)
                {
                    if (writeIndexList[i] + 1 >= oldStepStates.Count || oldStepStates[writeIndexList[i] + 1] != StepState.读) continue;
                    if (showNum > writeIndexList[i]+1)
                    {
                        showNum--;
                    }
                    else if (showNum == writeIndexList[i] + 1)
                    {
                        showNum--;
                        AppCore.Facade.SendNotification(PremiumInteractionBaseCmds.PREMIUM_WRITE_READ_COMPLETE,true);
                    }
                }

            }
            else if (!isReadPanel&& PremiumProxy.LearningHasRead())
            {
                for (int i = writeIndexList.Count - 1; i >= 0; i--)
                {
                    if (showNum > writeIndexList[i])
                    {
                        showNum++;
                    }
                }
            }
            SetContinueSingleSteps();
            // Finds the progress-bar segment containing showNum. If showNum is past the last
            // segment start, no break happens and the last segment is used.
            curShowStepIndex = showStepIndexs.Count - 1;
            // Example: starts [0,2,3] with showNum 1; at i 1, 1 < 2 gives segment 0.
            for (int i = 0; i < showStepIndexs.Count; i++)
            {
                if (showNum < showStepIndexs[i])
                {
                    curShowStepIndex = i - 1;
                    break;
                }
                else if (showNum == showStepIndexs[i])
                {
                    curShowStepIndex = i;
                    break;
                }
            }
            XPI.Log.Info($"ResetOver 剧情课步骤：={showNum}={_curPrefabStepStates[showNum]}====" +
                     $"{curShowStepIndex}==={showStepStates[curShowStepIndex]}",Color.yellow);
        }
        public void SetShowLearningStepStates()
        {
            SetCurPrefabStepStates();
            SetContinueSingleSteps();
        }

        /// <summary>
        /// The list is cleared and refilled in place rather than replaced, and LearningHasRead
        /// decides whether read steps stay.
        /// </summary>
        private void SetCurPrefabStepStates()
        {
            if(_curPrefabStepStates==null) _curPrefabStepStates=new List<StepState>();

            _curPrefabStepStates.Clear();
            
            _curPrefabStepStates.AddRange(PrefabStepStates);
            if (!PremiumProxy.LearningHasRead())
            {
                _curPrefabStepStates.RemoveAll((x) => x == StepState.读);
            }
        }
        
        /// <summary>
        /// Merges runs of equal adjacent steps into segments. Example: [写,写,读,写] gives states
        /// [写,读,写] and starts [0,2,3]. It reads element 0, so it expects a non-empty working list.
        /// </summary>
        private void SetContinueSingleSteps()
        {
            if(showStepStates==null) showStepStates=new List<StepState>();
            if(showStepIndexs==null) showStepIndexs=new List<int>();
            showStepStates.Clear();
            showStepIndexs.Clear();

            StepState frontStepState = _curPrefabStepStates[0];
            showStepStates.Add(frontStepState);
            showStepIndexs.Add(0);
            
            for (int i = 1; i < _curPrefabStepStates.Count; i++)
            {
                if (_curPrefabStepStates[i]!= frontStepState)
                {
                    frontStepState = _curPrefabStepStates[i];
                    showStepStates.Add(_curPrefabStepStates[i]);
                    showStepIndexs.Add(i);
                }
            }
        }
        
        
        
        /// <summary>
        /// The two setters send their setting-button notices before the step advances.
        /// </summary>
        public void ShowReadStep()
        {
            IsWriteStep = false;
            IsReadStep = true;
            UpdateStep();
          
        }

        /// <summary>
        /// Moves forward one step per call. curShowStepIndex rises by one only when showNum equals
        /// a segment start, so steps must not be skipped or the bar falls out of line. The
        /// progress-bar notice is sent only on entering a segment.
        /// </summary>
        public void UpdateStep()
        {
            showNum += 1;
            XPI.Log.Info($"剧情课步骤：={showNum}={_curPrefabStepStates[showNum]}=====",Color.yellow);
            for(int i=0;i<showStepIndexs.Count;i++)
            {
                if (showNum == showStepIndexs[i])
                {
                    curShowStepIndex += 1;
                    XPI.Log.Info($"==进度条步骤：={curShowStepIndex}==={showStepIndexs[curShowStepIndex]}====",Color.yellow);
                    SendNotification(CharacterLearningPremiumCmds.UPDATE_STEP_PROGRESS_BAR);
                    break;
                }
            }
        }

        /// <summary>
        /// Valid only after UpdateStep has moved showNum off -1.
        /// </summary>
        public StepState GetCurPrefabStepState()
        {
            return _curPrefabStepStates[showNum];
        }
        
        void InitBindDic()
        {
            // Lesson ids 1 and 2 map to the two interaction blocks. GetPremiumInteractionBlockType
            // uses the indexer, so any other id throws KeyNotFoundException.
            _premiumInteractionBindTypeDic = new Dictionary<int, Type>
            {
                { 1, typeof(PremiumInteraction_001_Block) },
                { 2, typeof(PremiumInteraction_002_Block) }
            };
        }
        
        public Type GetPremiumInteractionBlockType(int premiumInteractionID)
        {
            return _premiumInteractionBindTypeDic[premiumInteractionID];
        }
        #region 预览环节使用
        
        public bool IsLoadingWriteCharacter { set; get; }
        public bool IsLoadingInteractionOrTimeline { get; set; }
        public string CurUsePrefabName { get; set; }

        public Dictionary<string, string> PrefabLoadPathDic
        {
            get => _prefabLoadPathDic ?? new Dictionary<string, string>();
            set => _prefabLoadPathDic = value;
        }
        public Dictionary<string,ChangeNextActionType> ChangeNextActionDic
        {
            get => _changeNextActionDic ?? new Dictionary<string, ChangeNextActionType>();
            set => _changeNextActionDic = value;
        }

        public List<WriteCharacterInfo> WritePanelList
        {
            get => _writePanelList ?? new List<WriteCharacterInfo>();
            set => _writePanelList = value;
        }

        public bool IsShowPremiumWritePanel
        {
            get;
            set;
        }

        /// <summary>
        /// Every assignment, even of an unchanged value, sends PREMIUM_SETTING_BUTTON_TIP with the
        /// learning state and the new flag; IsReadStep does the same.
        /// </summary>
        public bool IsWriteStep
        {
            set
            {
                _isInWriteStep = value;
                SendNotification(CharacterLearningPremiumCmds.PREMIUM_SETTING_BUTTON_TIP,LearningState.写,_isInWriteStep);
            }
            get=>_isInWriteStep;
        }
        public bool IsReadStep
        {
            set
            {
                _isInReadStep=value;
                SendNotification(CharacterLearningPremiumCmds.PREMIUM_SETTING_BUTTON_TIP,LearningState.读,_isInReadStep);
            }
            get=>_isInReadStep;
        }
        public bool IsPremiumStoryStep { set; get; }
        public Vector3 WritingCombineLocalPos { get; set; }= new Vector3(2.6f,-10f,0f);
        public bool IsMaskClosing { get; set; }

        #endregion
        public PremiumInteractionStepProxy() : base(NAME)
        {
        }
        
        protected override void OnRegistered()
        {
            // Built here so block types can be looked up as soon as the proxy is registered.
            InitBindDic();
            _prefabDictionary = new Dictionary<string, GameObject>();
            _bookPageDictionary = new Dictionary<string, Texture>();
            writePanelShowNum = -1;
        }

        protected override void OnRemoved()
        {
        }
        #region 加载
        
        public string GetPremiumPrefabPath(string prefabName)
        {
            // Reads the dictionary assigned by the base proxy; a missing name is logged and yields
            // null.
            if (_prefabLoadPathDic.TryGetValue(prefabName, out string prefabPath))
            {
                return prefabPath;
            }
            else
            {
                XPI.Log.Info(prefabName+"：没有获取到对应的预制体加载路径",Color.red);
                return null;
            }
        }
        public string GetPremiumBookPagePath(int index)
        {
            // The index is zero-padded to three digits: 7 gives P_007.seg/texture/.
            return string.Format("P_{0:D3}.seg/texture/", index);
        }
        public void SetPrefabLoaded(string name, GameObject resResult)
        {
            // TryAdd keeps the first asset stored under a name and ignores later ones with the
            // same name; SetBookPageLoaded behaves the same way.
            _prefabDictionary.TryAdd(name, resResult);
        }

        public void SetBookPageLoaded(string name, Texture resResult)
        {
            _bookPageDictionary.TryAdd(name, resResult);
        }

        public List<string> GetAllPrefabNames<T>()
        {
            // Returns the names of enum T in declaration order. T must be an enum, or
            // Enum.GetNames throws.
            return  new List<string>(Enum.GetNames(typeof(T)));
        }

        public List<string> GetAllBookPageNames<T>()
        {
            return  new List<string>(Enum.GetNames(typeof(T)));
        }

        /// <summary>
        /// Keeps the requested order and logs and skips names not yet loaded, so the result can be
        /// shorter than the input.
        /// </summary>
        public List<Texture> GetBookPages(List<string> bookPageNames)
        {
            List<Texture> bookPages = new List<Texture>();
            for (int i = 0; i < bookPageNames.Count; i++)
            {
                if (_bookPageDictionary.TryGetValue(bookPageNames[i], out var value))
                {
                    bookPages.Add(value);
                }
                else
                {
                    XPI.Log.Info("书页字典里没有该书页：" + bookPageNames[i],Color.red);
                }
            }
            return bookPages;
        }

        public GameObject GetPrefab(string name)
        {
            if (!_prefabDictionary.ContainsKey(name))
            {
                XPI.Log.Info(name+"：没有获取到对应的预制体",Color.red);
                return null;
            }
            return _prefabDictionary[name];
        }

        /// <summary>
        /// Returns ChangeNextActionType.Null when no prefab is current, no map is set, or the
        /// current prefab has no entry.
        /// </summary>
        public ChangeNextActionType GetChangeNextActionType()
        {
            if (string.IsNullOrEmpty(CurUsePrefabName) || _changeNextActionDic == null ||
                !_changeNextActionDic.ContainsKey(CurUsePrefabName))
            {
                return ChangeNextActionType.Null;
            }
            return _changeNextActionDic[CurUsePrefabName];
        }
       
        #endregion

        #region 获取写一写面板工具

        /// <summary>
        /// Advances the write-panel cursor before reading, so the first call uses entry 0 and each
        /// later call moves to the next panel. The entry's text is split into one-character
        /// strings, so a two-character entry gives a list of two.
        /// </summary>
        public List<string> GetWriteCharacter()
        {
            writePanelShowNum++;
            if(writePanelShowNum<0) return null;
            char[] charPanelList=WritePanelList[writePanelShowNum].writeCharacters.ToCharArray();
            List<string> temp=new List<string>();
            for (int i = 0; i < charPanelList.Length; i++)
            {
                temp.Add(charPanelList[i].ToString());
            }
            return temp;
        }

        /// <summary>
        /// Reads the entry chosen by the last GetWriteCharacter call without advancing the cursor.
        /// </summary>
        public int GetWriteIndex()
        {
            return WritePanelList[writePanelShowNum].writeIndex;
        }
        
        #endregion

        #region 写一写翻页魔法画音频

        /// <summary>
        /// Logs an error and returns string.Empty when there are no panels or the cursor lies
        /// outside the list.
        /// </summary>
        public string GetSpritePlayMagicVoice()
        {
            if (_writePanelList == null || _writePanelList.Count == 0 || writePanelShowNum >= WritePanelList.Count || writePanelShowNum < 0)
            {
                XPI.Log.Error("！！！！写读面板的结束语音是空的！！！！");
                return string.Empty;
            }

            return WritePanelList[writePanelShowNum].audioPath;
        }
        
        /// <summary>
        /// Takes the last path segment and cuts it at its first dot: audio/bgm/forest.ogg gives
        /// forest.
        /// </summary>
        public string GetBgmName(string bgmLoadPath)
        {
            string[] temp = bgmLoadPath.Split("/");
            return temp[^1].Split(".")[0];
        }

        #endregion
    }

}
