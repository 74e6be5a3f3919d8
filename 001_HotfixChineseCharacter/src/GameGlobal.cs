/*
 * Acts as the game-wide mediator. When registered, it starts the app's long-lived service blocks
 * and creates a persistent GameObject so it receives application pause events. It reacts to
 * notices that set up the screen-adaptive block, add or remove the word-table auto-download block,
 * and queue storage data for saving. Queued data is written one item per cycle, with about a
 * second between items, in a single async loop guarded by _isSaving. Pausing the app or removing
 * the mediator flushes every queued item at once.
 */
using System;
using System.Collections.Generic;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using static XPI.Res;
using Debug = XPI.Log;
using Time = UnityEngine.Time;
using static XPI.Save;
using Hotfix.ChineseCharacter.WordTable;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 汉字王国 GameGlobal 中介者
    /// </summary>
    public class GameGlobal : GlobalMediator
    {
        public const string NAME = "GameGlobal";
        
        /// <summary>
        /// Holds the pause listener from BindGameObject; RemoveGameObject expects it to be set, so
        /// OnRemoved depends on OnRegistered having run first.
        /// </summary>
        private GameObject _bindGameObject;  //挂载的GameObject
        
        /// <summary>
        /// Non-null exactly while the auto-download block is registered; it is the key RemoveBlock
        /// needs to remove it.
        /// </summary>
        private string _wordTableId; //字表自动下载BlockId
        
        /// <summary>
        /// True while a TrySaveData loop is running, so CheckSave starts at most one loop at a
        /// time.
        /// </summary>
        private bool _isSaving;
        
        /// <summary>
        /// Pending saves in FIFO order, without duplicates; TrySaveData drains it from index 0 and
        /// SaveAll empties it.
        /// </summary>
        private List<StorageDataBase> _waitSaveDataList = new List<StorageDataBase>();
        
        public GameGlobal() : base(NAME)
        {
        
        }

        public override void OnInit()
        {
            
        } 

        #region Notice
        
        public override List<string> ListenNotices()
        {
            var list = new List<string>
            {
                WelcomeCmds.INIT_UI,
                WordTableCmds.REGISTER_AUTO_DOWNLOAD,
                WordTableCmds.REMOVE_AUTO_DOWNLOAD,
                AppCmd.SAVE_GAME_DATA,
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case WelcomeCmds.INIT_UI:
                    RegisterBlock<ScreenAdaptiveBlock>();
                    break; 
                case WordTableCmds.REGISTER_AUTO_DOWNLOAD:
                    // A repeated register notice is ignored, so at most one auto-download block
                    // exists at a time.
                    if (_wordTableId == null)
                    {
                        _wordTableId = RegisterBlock<WordTable.WordTableAutoDownloadBlock>();
                    }
                    break; 
                case WordTableCmds.REMOVE_AUTO_DOWNLOAD:
                    if (_wordTableId != null)
                    {
                        RemoveBlock(_wordTableId);
                        _wordTableId = null;
                    }
                    break; 
                case AppCmd.SAVE_GAME_DATA:
                    // args[0] must be a StorageDataBase, otherwise the cast throws.
                    CheckSave((StorageDataBase)args[0]);
                    break;
            }
        }
        
        #endregion
        
        
        protected override void OnRegistered()
        {
            RegisterBlock<HomelandDayAndNightBlock>();
            RegisterBlock<NetworkStatusBlock>();
            RegisterBlock<PermissionCheckBlock>();
            RegisterBlock<Download.SilenceDownloadBlock>();
            RegisterBlock<Download.SegmentDownloadManageBlock>();
            RegisterBlock<TransitionalDataBlock>();
            RegisterBlock<GetStorageDataBlock>();
            RegisterBlock<SendStorageDataBlock>();
            RegisterBlock<AutoLoginBlock>();
            RegisterBlock<NativeHeartBlock>();
            RegisterBlock<NativeLoginManagerBlock>();
            RegisterBlock<AudioPlayManagerBlock>();
            RegisterBlock<ShareInformationBlock>();
            RegisterBlock<TVRemoteControllerBlock>();
            RegisterBlock<TransitionalDataBlock>();
            RegisterBlock<GlobalEventHandleBlock>();
            // The speech evaluation block is added only on iOS, at performance Level1, and not on
            // TV.
            if (Sys.Info.IsIOSPlatform && Sys.Perf.Overall == Sys.PerfLevel.Level1 && !ChineseCharacterUtility.IsTV())
                RegisterBlock<SpeechEvalBlock>();
            BindGameObject();
        }

        protected override void OnRemoved()
        {
            SaveAll();
            RemoveGameObject();
        }
        
        /// <summary>
        /// 挂载GameObject 监听OnApplicationPause事件
        /// </summary>
        private void BindGameObject()
        {
            _bindGameObject = new GameObject("[" + NAME + "]");
            GameObject.DontDestroyOnLoad(_bindGameObject);
            _bindGameObject.HandleApplicationPauseEvent(OnApplicationPause);
            // The same persistent object is also handed to GlobalEventProxy as its dontDestoryObj.
            AppCore.Facade.GetProxy<GlobalEventProxy>(GlobalEventProxy.NAME).dontDestoryObj = _bindGameObject;
        }

        private void RemoveGameObject()
        {
            // The handler is detached before DestroyImmediate so the destroyed object does not
            // keep a reference to this mediator.
            _bindGameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            GameObject.DestroyImmediate(_bindGameObject);
        }

        private void OnApplicationPause(object obj)
        {
            Debug.Info($"===调用 OnApplicationPause==={(bool)obj}", Color.yellow);
            SendNotification(AppCmd.APPLICATION_PAUSE, obj);
            // obj is true when the app goes to the background. The APPLICATION_PAUSE notice is
            // sent first, and the queue is flushed only on pause, not on resume.
            if ((bool)obj)
            {
                SaveAll();
            }
        }
        
        /// <summary>
        /// Region 存储管理
        /// </summary>
        private void CheckSave(StorageDataBase data)
        {
            // Queuing the same data again while it waits does not add a second save; the single
            // write covers both requests.
            if (!_waitSaveDataList.Contains(data))
            {
                _waitSaveDataList.Add(data);
            }
            if (!_isSaving)
            {
                TrySaveData();
            }
        }

        private async void TrySaveData()
        {
            // Each pass waits one second, saves only the head item, flushes the provider, then
            // waits two frames. With three items queued, the writes land roughly one second apart
            // and the loop ends once the list is empty. If SaveAll clears the list during a wait,
            // the next pass skips the region write and the loop stops.
            _isSaving = true;
            do
            {
                await BackgroundJobs.Wait(1f, Token).Task;
                if (_waitSaveDataList.Count > 0)
                {
                    Debug.Info($"---保存regin---: {_waitSaveDataList[0].GetRegionName()} at {Time.realtimeSinceStartup}",Color.green);
                    _waitSaveDataList[0].SaveToRegion();
                    _waitSaveDataList.RemoveAt(0);
                }
                SaveData();
                await UniTask.DelayFrame(2);
            } while (_waitSaveDataList.Count > 0);
            _isSaving = false;
        }
        
        private void SaveData()
        {
            // The provider is asked to save only under the Async policy; with no provider or any
            // other policy, nothing is written here.
            if (Save.Provider != null && Save.Provider.SavingPolicy==SavingPolicy.Async)
                Save.Provider.Save();
        }
        
        private void SaveAll()
        {
            // Writes every queued item synchronously, then flushes the provider once and clears
            // the queue.
            for (int i = 0; i < _waitSaveDataList.Count; i++)
                _waitSaveDataList[i].SaveToRegion();
            SaveData();
            _waitSaveDataList.Clear();
        }
    }
}
