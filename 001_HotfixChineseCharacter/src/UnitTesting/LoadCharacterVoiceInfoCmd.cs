/*
 * Shows the current word's pinyin in the args' text field, loads that word's audio and hands the
 * clip to UnitTestingBaseProxy. OnExecute stores the LoadInfos task in the args for the caller to
 * await.
 */
using App.Main;

using Cysharp.Threading.Tasks;

using Hotfix.ChineseCharacter.Table;


using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载词语识句信息
    /// </summary,>
    public class LoadCharacterVoiceInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            LoadCharacterVoiceInfoArgs loadCharacterVoiceInfoArgs = (LoadCharacterVoiceInfoArgs)args[0];
            loadCharacterVoiceInfoArgs.resTask = LoadInfos(loadCharacterVoiceInfoArgs);
        }

        private async UniTask LoadInfos(LoadCharacterVoiceInfoArgs loadCharacterVoiceInfoArgs)
        {
            UnitTestingProxy unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            //请求读词音频加载等信息
            ResourceUtilityProxy resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            //加载词语音频
            string term = unitTestingProxy.GetCurrentWord();
            // The text is set before the first await, so it is already shown when OnExecute
            // returns; only the audio arrives later.
            loadCharacterVoiceInfoArgs.termTmp.text = unitTestingProxy.GetCurrentWordPinYin(term);
            loadCharacterVoiceInfoArgs.resWordAudioClip = await resourceUtilityProxy.LoadWordAudio(term, loadCharacterVoiceInfoArgs.token);
            // This overwrites the shared proxy field with this word's clip, replacing any clip an
            // earlier load stored there.
            AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").wordAudioClip = loadCharacterVoiceInfoArgs.resWordAudioClip;
        }
    }
}
