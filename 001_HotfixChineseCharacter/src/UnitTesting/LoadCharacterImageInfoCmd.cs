/*
 * Loads the picture and the spoken audio for the word that UnitTestingProxy reports as current,
 * and writes both into the shared args object. OnExecute starts LoadInfos and stores the returned
 * task in the args so the caller can await it. The texture finishes loading before the audio load
 * begins. UnitTestingBaseProxy receives the clip only after both loads are done.
 */
using App.Main;

using Cysharp.Threading.Tasks;

using Hotfix.ChineseCharacter.Table;


using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载遣字读词环节信息
    /// </summary,>
    public class LoadCharacterImageInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            LoadCharacterImageInfoArgs loadCharacterImageInfoArgs = (LoadCharacterImageInfoArgs)args[0];
            // The task is not awaited here, so callers should read resTexture and resWordAudioClip
            // only after awaiting resTask.
            loadCharacterImageInfoArgs.resTask = LoadInfos(loadCharacterImageInfoArgs);
        }

        private async UniTask LoadInfos(LoadCharacterImageInfoArgs loadCharacterImageInfoArgs)
        {
            UnitTestingProxy unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            //请求读词音频加载等信息
            ResourceUtilityProxy resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            //图像加载
            string term = unitTestingProxy.GetCurrentWord();
            //加载词语识图图像
            loadCharacterImageInfoArgs.resTexture = await resourceUtilityProxy.LoadWordHintTexture(term, loadCharacterImageInfoArgs.token);
            //加载词语音频
            loadCharacterImageInfoArgs.resWordAudioClip = await resourceUtilityProxy.LoadWordAudio(term, loadCharacterImageInfoArgs.token);
            AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").wordAudioClip = loadCharacterImageInfoArgs.resWordAudioClip;
        }
    }
}
