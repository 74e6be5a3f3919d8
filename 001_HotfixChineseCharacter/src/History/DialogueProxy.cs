/*
 * Serves dialogue data and voice clips for the history story game. On registration it caches every
 * HistoryTalkingData and DialogData row from Finder. GetAllDialogueTalkingID filters the cached
 * talking rows by name. LoadTalkingVoiceAudioClip builds an asset path from the prefab row held by
 * HistoryStoryProxy, checks that the asset exists, then loads it with this proxy's cancellation
 * token. HistoryStoryProxy must already have its prefab data set before a voice is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using XPI;
using Debug = UnityEngine.Debug;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    // 对话 代理
    public class DialogueProxy : BaseProxy
    {
        public const string NAME = "DialogueProxy";

        /// <summary>
        /// Filled in OnRegistered, and GetAllDialogueTalkingID reads it, so that method needs the
        /// proxy to be registered first.
        /// </summary>
        private IReadOnlyList<HistoryTalkingData> _historyTalkingData;

        /// <summary>
        /// Created lazily by Token and shared by every load this proxy starts.
        /// </summary>
        protected CancellationTokenSource _tokenSource;

        public DialogueProxy() : base(NAME)
        {
        }

        #region 生命周期

        protected override void OnRegistered()
        {
            _historyTalkingData = Finder.All<HistoryTalkingData>();
            DialogData = Finder.All<DialogData>();
        }

        protected override void OnRemoved()
        {
        }

        #endregion

        /// <summary>
        /// 对话数据 列表
        /// </summary>
        public IReadOnlyList<DialogData> DialogData { get; set; }

        /// <summary>
        /// 对于令牌源控制（堆栈跟踪 读取回调标签）
        /// </summary>
        protected CancellationToken Token
        {
            // The first read creates the source while the proxy is not destroyed. Every read also
            // registers another logging callback on the token, so one cancellation logs once per
            // earlier read, each with a stack trace. After destruction with no source, reading
            // throws instead of returning a token.
            get
            {
                if (!Destroyed && _tokenSource == null)
                {
                    _tokenSource = AppCore.CreateTokenSource();
                }

                if (_tokenSource == null)
                {
                    throw new Exception("Proxy已经被销毁，TokenSource为null");
                }


                var token = _tokenSource.Token;
                token.Register(state =>
                {
                    Debug.Log(string.Format("Token被取消, state: {0}", state));
                    Debug.Log(new System.Diagnostics.StackTrace());
                }, true);
                return token;
            }
        }

        /// <summary>
        /// 加载 对话音频
        /// </summary>
        /// <param name="talkingName"></param>
        /// <returns></returns>
        public async Task<AudioClip> LoadTalkingVoiceAudioClip(string talkingName)
        {
            var key = AppCore.Facade.GetProxy<HistoryStoryProxy>(HistoryStoryProxy.NAME).PrefabData;
            if (key == null)
            {
                Log.Info("预制体数据不存在！", Color.green);
                return null;
            }
            
            var value = key.PrefabName;
            if (string.IsNullOrEmpty(value))
            {
                Log.Info("预制体对象不存在！", Color.green);
                return null;
            }
            // Drops the last four characters of the prefab name, so a 12-character name keeps its
            // first 8. The whole path is then lowercased.
            string prefabName = value.Remove(value.Length - 4, 4);
            //首先查找对话音频不存在
            string audioSelfAssetPath = $"HsCharacter{prefabName}.seg/Audio/TalkingVoice/{talkingName}.ogg".ToLower();
            bool isDialogueAudioClipExsit = await AppCore.Res.HasAssetAsync<AudioClip>(audioSelfAssetPath);
            // Destroyed is checked after the await because the proxy can be removed while the
            // existence check runs.
            if (Destroyed || !isDialogueAudioClipExsit)
            {
                Log.Info($"对话音频 【{audioSelfAssetPath}】不存在！", Color.green);
                return null;
            }
            IRes<AudioClip> resObj = await AppCore.Res.LoadAsync<AudioClip>(audioSelfAssetPath,Token);
            //如果存在 判断是否需要释放
            if (!resObj.IsLoaded && Destroyed)
            {
                return null;
            }
            return resObj?.Result;
        }

        #region 数据处理

        /// <summary>
        /// 一段对白 对应 播放对话音频 表数据
        /// </summary>
        /// <param name="talkingName"></param>
        /// <returns></returns>
        public List<HistoryTalkingData> GetAllDialogueTalkingID(string talkingName)
        {
            List<HistoryTalkingData> data = new List<HistoryTalkingData>();
            // Linear scan with case-sensitive string equality. A name with no match yields an
            // empty list, not null.
            for (int i = 0; i < _historyTalkingData.Count; i++)
            {
                var dialogData = _historyTalkingData[i];
                if (dialogData.TalkingName.Equals(talkingName))
                {
                    data.Add(dialogData);
                }
            }
            return data;
        }

        #endregion
    }
}
