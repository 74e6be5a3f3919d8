/*
 * Builds a sentence question for the current word. It takes the word's first example sentence and
 * puts the word's pinyin in brackets where the word appears. It writes the display text and plain
 * variants into the args, sizes the background, and then loads the sentence audio. Text fields are
 * set before the first await, and the clip is set after it.
 */
using App.Main;

using Cysharp.Threading.Tasks;

using Hotfix.ChineseCharacter.Table;


namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary,>
    /// 加载看识句信息
    /// </summary,>
    public class LoadSentenceVoiceInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            LoadSentenceVoiceInfoArgs loadSentenceVoiceInfoArgs = (LoadSentenceVoiceInfoArgs)args[0];
            loadSentenceVoiceInfoArgs.resTask = LoadInfos(loadSentenceVoiceInfoArgs);
        }

        private async UniTask LoadInfos(LoadSentenceVoiceInfoArgs loadSentenceVoiceInfoArgs)
        {
            UnitTestingProxy unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            string term = unitTestingProxy.GetCurrentWord();
            WordLibrary wordLibrary = unitTestingProxy.GetCurrentWordData(term);
            var resSentence = wordLibrary.Sentences[0];
            // The word's first sentence mark ends the sentence, and "。" is appended if the word
            // has no marks.
            loadSentenceVoiceInfoArgs.resSentence = resSentence + (wordLibrary.SentenceMarks.Length > 0 ? wordLibrary.SentenceMarks[0] : "。");


            var index = resSentence.IndexOf(term);
            var currentPinyin = wordLibrary.Pinyin;

            var sentence = loadSentenceVoiceInfoArgs.resSentence;
            
            
            // Only the single character at index is removed before the bracketed pinyin is
            // inserted there. For example, "ABCD" with word "B" and mark "。" becomes "ACD。" and
            // then "A( pinyin )CD。".
            sentence = sentence.Remove(index, 1);
            // resQuestSentence keeps the pinyin as plain text, while the tmp text below gets font
            // tags and, optionally, color tags.
            loadSentenceVoiceInfoArgs.resQuestSentence = sentence.Insert(index, $"( {currentPinyin} )");

            if (loadSentenceVoiceInfoArgs.isUsePinYinColor)
            {
                sentence = sentence.Insert(index, $"( {"<color=#FB9532>"}{"<font=0>"}{currentPinyin}</font></color> )");
            }
            else
            {
                sentence = sentence.Insert(index, $"( {"<font=0>"}{currentPinyin}</font> )");
            }


            loadSentenceVoiceInfoArgs.tmp.text = sentence;
            loadSentenceVoiceInfoArgs.resPinYin = currentPinyin;

            // The width grows with both the sentence length and the pinyin length. A 6-character
            // sentence at charTextLength 40 plus 2-letter pinyin at pinYinTextLength 20 gives 240
            // + 40 = 280.
            float lenghtOffset = (resSentence.Length * loadSentenceVoiceInfoArgs.charTextLength) +
                (currentPinyin.Length * loadSentenceVoiceInfoArgs.pinYinTextLength);
            loadSentenceVoiceInfoArgs.resBgLengthOffset = lenghtOffset;

            await LoadAudioClips(loadSentenceVoiceInfoArgs, term, resSentence);
        }

        private async UniTask LoadAudioClips(LoadSentenceVoiceInfoArgs loadSentenceVoiceInfoArgs, string word, string sentence)
        {
            ResourceUtilityProxy resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            loadSentenceVoiceInfoArgs.resSentenceAudioClip = await resourceUtilityProxy.LoadWordSentenceAudio(word, sentence, loadSentenceVoiceInfoArgs.token);
            // The clip is stored on UnitTestingBaseProxy only when that proxy is found.
            if (AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy") != null)
            {
                AppCore.Facade.GetProxy<UnitTestingBaseProxy>("UnitTestingBaseProxy").wordAudioClip = loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            }

        }
    }
}
