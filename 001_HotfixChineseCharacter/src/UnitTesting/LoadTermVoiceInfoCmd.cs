/*
 * Does the same pinyin-annotated term setup as the image command, then loads audio instead of a
 * sprite: first the term clip, then the single-word clip. Term selection prefers terms of at most
 * two characters. The term clip, not the word clip, is stored on UnitTestingBaseProxy.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LoadTermVoiceInfoCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var loadTermVoiceInfoArgs = (LoadTermVoiceInfoArgs)args[0];
            // resTask is left for the caller to await, and the result fields fill in only as the
            // task runs.
            loadTermVoiceInfoArgs.resTask = LoadInfos(loadTermVoiceInfoArgs);
        }

        async Cysharp.Threading.Tasks.UniTask LoadInfos(LoadTermVoiceInfoArgs loadTermVoiceInfoArgs)
        {
            var testingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
            var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var currentWord = testingProxy.GetCurrentWord();
            var wordLibrary = testingProxy.GetCurrentWordData(currentWord);
            var term = GetOneRandomTerm(wordLibrary.Terms);

            //为词辫上面注音
            int currentWordIndex = term.IndexOf(currentWord);
            var termPinyins = tableDataProxy.GetTermPinyins(wordLibrary, term);
            var pinyin = termPinyins[currentWordIndex];
            var tmpText = term;
            tmpText = tmpText.Remove(currentWordIndex, 1);
            tmpText = tmpText.Insert(currentWordIndex, string.Concat("( <color=#FB9532><font=0>", pinyin, "</font></color> )"));
            loadTermVoiceInfoArgs.termTmp.text = tmpText;

            loadTermVoiceInfoArgs.resTerm = term;
            // The size depends only on the original term and pinyin, so running it after the text
            // is set doesn't change the choice.
            SetFontSize(loadTermVoiceInfoArgs.termTmp, term, pinyin);
            await LoadAudioClips(loadTermVoiceInfoArgs, currentWord, term);
        }

        async Cysharp.Threading.Tasks.UniTask LoadAudioClips(LoadTermVoiceInfoArgs loadTermVoiceInfoArgs, string word, string term)
        {
            var resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // The clips load in sequence with one token. If the first await throws or is
            // cancelled, neither resWordAudioClip nor the shared clip is set.
            loadTermVoiceInfoArgs.resTermAudioClip = await resourceUtilityProxy.LoadWordCombineTermAudio(word, term, loadTermVoiceInfoArgs.token);
            loadTermVoiceInfoArgs.resWordAudioClip = await resourceUtilityProxy.LoadWordAudio(word, loadTermVoiceInfoArgs.token);

            // 存储词语语音
            var baseProxy = AppCore.Facade.GetProxy<UnitTestingBaseProxy>(UnitTestingBaseProxy.NAME);
            baseProxy.wordAudioClip = loadTermVoiceInfoArgs.resTermAudioClip;
        }

        /// <summary>
        /// 取一个测试词语
        /// </summary>
        private string GetOneRandomTerm(string[] terms)
        {
            // Building a list copies the array, so the reordering below leaves the caller's terms
            // untouched.
            List<string> termList = new List<string>(terms);
            string term = termList[Random.Range(0, termList.Count)];
            // If the first pick is longer than two characters, the list is passed through
            // OutOfOrder and scanned for the first term of at most two characters. If none exists,
            // the last term scanned is returned. With terms of lengths 3, 2 and 4, the result is
            // always the two-character term.
            if (term.Length > 2)
            {
                termList.OutOfOrder();
                for (int i = 0; i < termList.Count; i++)
                {
                    term = termList[i];
                    if (term.Length <= 2)
                    {
                        break;
                    }
                }
            }
            return term;
        }

        private void SetFontSize(TMPro.TextMeshProUGUI termTmp, string term, string pinYin)
        {
            // A two-character term with three-letter pinyin gets 55; a three-character term with
            // five-letter pinyin gets 40.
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
