/*
 * Prepares a listen-and-judge question. It loads audio for the current word and then for the first
 * of two offered options. It then records on UnitTestingBaseProxy which answer index is correct
 * and which clip belongs to the word. OnExecute stores the LoadInfos task in the args for the
 * caller to await.
 */
using App.Main;

using Cysharp.Threading.Tasks;

using Hotfix.ChineseCharacter.Table;


using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载汉字识声音判断信息
    /// </summary,>
    public class LoadCharacterVoiceJudgeInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            LoadCharacterVoiceJudgeInfoArgs loadCharacterVoiceJudgeInfoArgs = (LoadCharacterVoiceJudgeInfoArgs)args[0];
            loadCharacterVoiceJudgeInfoArgs.resTask = LoadInfos(loadCharacterVoiceJudgeInfoArgs);
        }

        private async UniTask LoadInfos(LoadCharacterVoiceJudgeInfoArgs loadCharacterVoiceJudgeInfoArgs)
        {
            UnitTestingProxy unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            //请求读词音频加载等信息
            ResourceUtilityProxy resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            //加载词语音频
            string term = unitTestingProxy.GetCurrentWord();
            loadCharacterVoiceJudgeInfoArgs.resWord = term;
            loadCharacterVoiceJudgeInfoArgs.resWordAudioClip = await resourceUtilityProxy.LoadWordAudio(term, loadCharacterVoiceJudgeInfoArgs.token);
            // Only the first option is voiced, and its text decides the correct index below.
            string termRead = unitTestingProxy.GetTwoOptions()[0];
            loadCharacterVoiceJudgeInfoArgs.resReadWordAudioClip = await resourceUtilityProxy.LoadWordAudio(termRead, loadCharacterVoiceJudgeInfoArgs.token);
            // The index is 0 when the voiced option equals the current word and 1 otherwise. For
            // example, word "A" with options ["A","B"] gives 0, and options ["B","A"] gives 1.
            AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").correctIndex = term == termRead ? 0 : 1;
            AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").wordAudioClip = loadCharacterVoiceJudgeInfoArgs.resWordAudioClip;
        }
    }
}
