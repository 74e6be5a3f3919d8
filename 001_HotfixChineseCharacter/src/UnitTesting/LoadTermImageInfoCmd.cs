/*
 * Fills a LoadTermImageInfoArgs for one test question. It picks a term that contains the current
 * word and writes it into the text component with that word's character replaced by its
 * highlighted pinyin. It then loads the term's audio and sprite. The work runs as a UniTask handed
 * back through resTask, and the audio is also stored on the shared UnitTestingBaseProxy.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LoadTermImageInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var loadTermImageInfoArgs = (LoadTermImageInfoArgs)args[0];
            // The task is not awaited here, so the caller must await resTask before reading
            // resTerm, resTermAudioClip or resSprite.
            loadTermImageInfoArgs.resTask = LoadInfos(loadTermImageInfoArgs);
        }

        async Cysharp.Threading.Tasks.UniTask LoadInfos(LoadTermImageInfoArgs loadTermImageInfoArgs)
        {
            var testingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var currentWord = testingProxy.GetCurrentWord();
            var wordLibrary = testingProxy.GetCurrentWordData(currentWord);
            var term = GetOneRandomTerm(wordLibrary.Terms);

            //为词辫上面注音
            int currentWordIndex = term.IndexOf(currentWord);
            var termPinyins = tableDataProxy.GetTermPinyins(wordLibrary, term);
            var pinyin = termPinyins[currentWordIndex];
            var tmpText = term;
            // 根据词语长度和拼音长度设置合适的字体大小
            SetFontSize(loadTermImageInfoArgs.termTmp, term, pinyin);
            tmpText = tmpText.Remove(currentWordIndex, 1);
            tmpText = tmpText.Insert(currentWordIndex, string.Concat("( <color=#FB9532><font=0>", pinyin, "</font></color> )"));
            loadTermImageInfoArgs.termTmp.text = tmpText;

            loadTermImageInfoArgs.resTerm = term;
            // The audio and then the sprite load one after the other, both under the same token.
            loadTermImageInfoArgs.resTermAudioClip = await resourceUtilityProxy.LoadWordCombineTermAudio(currentWord, term, loadTermImageInfoArgs.token);

            loadTermImageInfoArgs.resSprite = await testingProxy.GetTermSprite(currentWord, term, loadTermImageInfoArgs.token);

            // 存储词语语音
            var baseProxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME);
            baseProxy.wordAudioClip = loadTermImageInfoArgs.resTermAudioClip;
        }

        /// <summary>
        /// An int Random.Range excludes its upper bound, so only the first or second term can be
        /// picked; a one-term array always gives index 0.
        /// </summary>
        private string GetOneRandomTerm(string[] terms) => terms[terms.Length < 2 ? 0 : Random.Range(0, 2)];

        private void SetFontSize(TMPro.TextMeshProUGUI termTmp, string term, string pinYin)
        {
            if (term.Length > 2)
            {
                if (pinYin.Length > 4)//拼音过长
                {
                    termTmp.fontSize = 40f;
                }
                else//拼音长度适中
                {
                    termTmp.fontSize = 45f;
                }
            }
            else//正常词
            {
                if (pinYin.Length > 4)//拼音过长
                {
                    termTmp.fontSize = 45f;
                }
                else//拼音长度适中
                {
                    termTmp.fontSize = 55f;
                }
            }
        }
    }
}
