/*
 * Builds the question for each round of the sprite word-training games and holds the score state
 * those rounds share. GenerateExamChinese takes the correct word either from the wrong-word review
 * table or from TrainingProxy.trainWords at index FinishExamCount. It stores the options in
 * CurrentTestList, stores the answer's index in RightAnswerID, and hands the word plus a term or
 * sentence to a callback. GetWord, GetCurrentID and OutOfOrderCurrentTestList later read or
 * reorder that same list. OnRegistered must run before any question is generated, because it
 * caches the TrainingProxy and creates the DrawWord helper. DoCurve, the angle helper and sentence
 * splitting are standalone utilities.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using XPI;
using Hotfix.Table;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Download;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 精灵练字_工具_代理
    /// </summary>
    public class SpriteTrainCommonProxy : BaseProxy
    {
        public const string NAME = "SpriteTrainCommonProxy";
        public bool isCheat = false;
        public bool isTV = false;
        public string tvName = "SpriteTrain";
        public string cheatSpriteId = null;
        public TrainingLinkType curLink;
        public readonly float tailTime = 0.6f;
        /// <summary>
        /// Index of the correct option inside _currentTestList. It is set by GenerateExamChinese
        /// and OutOfOrderCurrentTestList and read by GetWord.
        /// </summary>
        int _rightAnswerID = 0;
        int _rightExamCount = 0;
        /// <summary>
        /// Index of the next word in TrainingProxy.trainWords. Only the public setter changes it,
        /// so callers must advance it between questions.
        /// </summary>
        int _finishExamCount = 0;
        /// <summary>
        /// Cached by the first CheckCurrentTestListDownload call: true when no learned segment
        /// needed an update. While it is true, per-word checks are skipped for the rest of this
        /// proxy's life.
        /// </summary>
        bool _isDownloadBaseAsset;
        List<WordLibrary> _currentTestList = new List<WordLibrary>();
        /// <summary>
        /// Correct words of earlier non-review questions, appended by GenerateExamChinese and never
        /// cleared here. Only its last entry is read, so a replacement word never repeats the
        /// previous answer.
        /// </summary>
        List<string> _learnedWord = new List<string>();
        SegmentDownloadProxy _downloadProxy;
        SegmentProxy _segmentProxy;
        NetworkStatusProxy _networkStatusProxy;
        public int RightAnswerID => _rightAnswerID;

        public int RightExamCount => _rightExamCount;

        public int FinishExamCount
        {
            get => _finishExamCount;
            set => _finishExamCount = value;
        }
        public List<WordLibrary> CurrentTestList => _currentTestList;

        public TrainingGameData trainingGameData;
        TrainingProxy _trainProxy;
        DrawWord _drawWord;

        /// <summary>
        /// True for the two wrong-word review types. The TrainingProxy is fetched lazily so the
        /// property also works before OnRegistered.
        /// </summary>
        public bool IsWrong3Times
        {
            get
            {
                if (_trainProxy == null)
                    _trainProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                return _trainProxy.reviewType == TrainingReviewType.三错复习 || _trainProxy.reviewType == TrainingReviewType.识字表错字复习;
            }
        }

        /// <summary>
        /// Uses the same two review types as IsWrong3Times: they get the numeric bar and every
        /// other review gets the round one.
        /// </summary>
        public ProgressType Progress
        {
            get
            {
                if (_trainProxy == null)
                    _trainProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                if (_trainProxy.reviewType == TrainingReviewType.三错复习 || _trainProxy.reviewType == TrainingReviewType.识字表错字复习)
                    return ProgressType.数字进度条;
                return ProgressType.圆进度条;
            }
        }

        public bool IsFromTrainRoom
        {
            get
            {
                if (_trainProxy == null)
                    _trainProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                return _trainProxy.reviewType == TrainingReviewType.汉字复习自选 || _trainProxy.reviewType == TrainingReviewType.汉字复习练习库;
            }
        }

        /// <summary>
        /// Number of the training game being played (its TrainingItemType), sent with the
        /// finish event of the game.
        /// </summary>
        public int idx
        {
            get
            {
                if (_trainProxy == null)
                    _trainProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                return (int)_trainProxy.CurrentSpriteTrainingType;
            }
        }

        /// <summary>
        /// The review the game was entered from, as the training proxy holds it.
        /// </summary>
        public TrainingReviewType reviewType
        {
            get
            {
                if (_trainProxy == null)
                    _trainProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                return _trainProxy.reviewType;
            }
        }

        public bool finishLoad = false;

        public SpriteTrainCommonProxy() : base(NAME)
        {

        }

        /// <summary>
        /// Caches the TrainingProxy and creates the DrawWord used for distractors.
        /// GenerateExamChinese reads _trainProxy without a null check, so it relies on this running
        /// first.
        /// </summary>
        protected override void OnRegistered()
        {
            isTV = ChineseCharacterUtility.IsTV();
            _trainProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            _drawWord = new DrawWord();
        }
        protected override void OnRemoved() { }

        /// <summary>
        /// Quadratic Bezier from startPoint to endPoint. The control point sits at fraction slope
        /// along the line, lifted by twice high. rate is capped at 1 but not floored at 0. For
        /// example, start (0,0,0), end (10,0,0), high (0,1,0), slope 0.5 and rate 0.5 give control
        /// (5,2,0), legs (2.5,1,0) and (7.5,1,0), and result (5,1,0).
        /// </summary>
        public Vector3 DoCurve(Vector3 startPoint, Vector3 endPoint, Vector3 high, float slope, float rate)
        {
            rate = Mathf.Min(rate, 1);
            Vector3 direct = endPoint - startPoint;
            Vector3 crossPoint = startPoint + direct * slope + high * 2;
            Vector3 firstLegPoint = startPoint + (crossPoint - startPoint) * rate;
            Vector3 secondLegPoint = crossPoint + (endPoint - crossPoint) * rate;
            return firstLegPoint + (secondLegPoint - firstLegPoint) * rate;
        }

        /// <summary>
        /// Degrees of atan(dx/dz), so the result lies in -90..90. For example, dx=1, dz=1 gives 45.
        /// With dz=0, float division yields ±infinity and so ±90, and when both are 0 the result is
        /// NaN.
        /// </summary>
        public float CalculateAnglesBetweenTwoPoint(Vector3 pone, Vector3 ptwo)
        {
            Vector3 direction = ptwo - pone;
            return (Mathf.Atan(direction.x / direction.z) / Mathf.PI) * 180;
        }

        public void AddRightExamCount()
        {
            _rightExamCount += 1;
        }

        /// <summary>
        /// Fills _currentTestList, sets RightAnswerID and returns the correct option's index. On
        /// the review path the options come from the review word plus DrawWord distractors. Write,
        /// Read and WordStone get a single option at index 0. Other play types get options from
        /// GetExamFromLearningType.
        /// </summary>
        public int GenerateExamChinese(PlayType playType, Action<string, string> callback)
        {
            int id = 0;
            if (_trainProxy.reviewType == TrainingReviewType.三错复习 || _trainProxy.reviewType == TrainingReviewType.识字表错字复习)
            {
                WordTableCommonProxy tableProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
                string cw = tableProxy.GetCurrentExamWord(_trainProxy.reviewType);
                // The answer's index is looked up only after the reorder, so it follows the word
                // wherever it lands.
                List<string> answerAndWrongs = _drawWord.GetSelectedWordsByLearned(cw, 4, playType == PlayType.Look || playType == PlayType.Listen);
                ChineseCharacterUtility.OutOfOrder<string>(answerAndWrongs);
                _currentTestList.Clear();
                for (int i = 0; i < answerAndWrongs.Count; i++)
                {
                    if (answerAndWrongs[i] == cw)
                    {
                        id = i;
                    }
                    _currentTestList.Add(Finder.Get<WordLibrary>(answerAndWrongs[i]));
                }
                
            }
            else
            {
                // Single-option modes use trainWords[FinishExamCount]. Once the index passes the
                // list's end, a random package word is used instead; Random.Range's int upper
                // bound is exclusive.
                if (playType == PlayType.Write || playType == PlayType.Read || playType == PlayType.WordStone)
                {
                    _currentTestList.Clear();
                    if (_finishExamCount < _trainProxy.trainWords.Count)
                        _currentTestList.Add(Finder.Get<WordLibrary>(_trainProxy.trainWords[_finishExamCount]));
                    else
                    {
                        ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
                        string[] words = configProxy.GetWordsInPackage();
                        _currentTestList.Add(Finder.Get<WordLibrary>(words[UnityEngine.Random.Range(0, words.Length)]));
                    }
                    id = 0;
                }
                else
                {
                    // When trainWords is empty this gets null. The method then returns 0 without
                    // calling the callback, leaving _currentTestList null, which GetWord handles.
                    _currentTestList = GetExamFromLearningType(playType, _finishExamCount, _trainProxy, out id);
                    if (_currentTestList == null)
                        return id;
                }

                if (_trainProxy.reviewType == TrainingReviewType.汉字复习练习库)
                {
                    // Runs before the word is recorded, so a swapped-in replacement is what lands
                    // in _learnedWord.
                    CheckCurrentTestListDownload(playType, ref id);
                }
                _learnedWord.Add(_currentTestList[id].WORD);
            }
            PrintDebug("四个选项:", _currentTestList);
            _rightAnswerID = id;
            // WordGroup gets a random non-empty term, WordStone gets the first non-empty sentence,
            // and other modes get null as the second argument.
            if (playType == PlayType.WordGroup)
                callback?.Invoke(_currentTestList[id].WORD, GetTerm(_currentTestList[id]));
            else if (playType == PlayType.WordStone)
                callback?.Invoke(_currentTestList[id].WORD, GetSentence(_currentTestList[id]));
            else
                callback?.Invoke(_currentTestList[id].WORD, null);
            return id;
        }

        /// <summary>
        /// Checks whether the correct option's lesson assets are present. If they are not, it
        /// either starts a silent download (on Wifi, except in Write and Look) or swaps the option.
        /// rightId is never changed: a replacement is inserted at the same index.
        /// </summary>
        private void CheckCurrentTestListDownload(PlayType playType, ref int rightId)
        {
            bool isDownloaded;
            // The first call resolves the proxies and records whether all learned segments are
            // already downloaded. Later calls reuse that answer.
            if (_downloadProxy == null)
            {
                _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>("NetworkStatusProxy");
                _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
                List<string> learnedWord = _segmentProxy.GetAllLearnedWordSegmentName(false);
                _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
                _isDownloadBaseAsset = !_downloadProxy.CheckNeedUpdateSegmentAll(learnedWord);
            }
            if (_isDownloadBaseAsset)
                return;
            isDownloaded = !_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetLessonSegmentCatalogName(_currentTestList[rightId].Lesson));
            Log.Info($"{_currentTestList[rightId].WORD}是否下载{isDownloaded}");
            if (!isDownloaded)
            {
                if (_networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Wifi && playType != PlayType.Write && playType != PlayType.Look)
                {
                    string[] segmentNames = _segmentProxy.GetLessonSegmentName(_currentTestList[rightId].Lesson);
                    SendNotification("segmentdownloadmanagecmds_download_segment_silence", segmentNames);
                    Log.Info($"dbg，字没下载,开始静默下载");
                }
                else
                {
                    // The missing word is removed before the search so it cannot block candidates.
                    // The current question's word is not yet in _learnedWord, so its last entry is
                    // the previous answer.
                    _currentTestList.RemoveAt(rightId);
                    List<string> temptList = new List<string>();
                    ConfigProxy configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
                    temptList.AddRange(configProxy.GetWordsInPackage());
                    ChineseCharacterUtility.OutOfOrder<string>(temptList);
                    for (int i = 0; i < temptList.Count; i++)
                    {
                        if (_learnedWord.Count > 0 && _learnedWord[_learnedWord.Count - 1] == temptList[i])
                            continue;
                        WordLibrary word = Finder.Get<WordLibrary>(temptList[i]);
                        // A candidate is rejected if any remaining option shares its word or its
                        // pinyin, which keeps the choices distinguishable.
                        if (IsWordEqually(_currentTestList, word, true))
                        {
                            continue;
                        }
                        else
                        {
                            _currentTestList.Insert(rightId, word);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clamps the index to the last train word. For example, with 3 words and index 5 it uses
        /// word 2. An empty list gives index -1, so the method returns null with rightId 0.
        /// </summary>
        private List<WordLibrary> GetExamFromLearningType(PlayType type, int currentWordIndex, TrainingProxy proxy, out int rightId)
        {
            List<string> learnedWords = proxy.trainWords;
            if (currentWordIndex >= learnedWords.Count)
                currentWordIndex = learnedWords.Count - 1;
            rightId = 0;
            if (currentWordIndex < 0)
                return null;
            // The flag here is true for WordGroup and Listen, while the review path passes true
            // for Look and Listen.
            List<string> temp = _drawWord.GetSelectedWordsByLearned(proxy.trainWords[currentWordIndex], 4, type == PlayType.WordGroup || type == PlayType.Listen);
            ChineseCharacterUtility.OutOfOrder<string>(temp);
            List<WordLibrary> tempList = new List<WordLibrary>();
            for (int i = 0; i < temp.Count; i++)
            {
                if (temp[i] == proxy.trainWords[currentWordIndex])
                {
                    rightId = i;
                }
                tempList.Add(Finder.Get<WordLibrary>(temp[i]));
            }
            PrintDebug("dbg 四个选项:", tempList);
            return tempList;
        }

        /// <summary>
        /// Returns true if any entry matches on WORD, or on Pinyin when isContainPinyin is set.
        /// </summary>
        private bool IsWordEqually(List<WordLibrary> list, WordLibrary data, bool isContainPinyin)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].WORD == data.WORD)
                    return true;

                if (isContainPinyin && list[i].Pinyin == data.Pinyin)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Empty and null terms are dropped first, then one is chosen at random from the rest.
        /// </summary>
        private string GetTerm(WordLibrary wordData)
        {
            List<string> terms = new List<string>();
            terms.AddRange(wordData.Terms);
            terms.RemoveAll(x => string.IsNullOrEmpty(x));
            return terms[UnityEngine.Random.Range(0, terms.Count)];
        }
        /// <summary>
        /// Returns the first sentence that is not null or empty.
        /// </summary>
        private string GetSentence(WordLibrary wordData)
        {
            List<string> sentenceMixs = new List<string>();
            sentenceMixs.AddRange(wordData.Sentences);
            sentenceMixs.RemoveAll(x => string.IsNullOrEmpty(x));
            return sentenceMixs[0];
        }

        public void PrintDebug(string title, List<WordLibrary> data)
        {
            string value = title;
            for (int i = 0; i < data.Count; i++)
            {
                value = value + " " + data[i].WORD;
            }
            Log.Info("dbg wordData: " + value, Color.green);
        }

        /// <summary>
        /// Prefers a SentenceFragment entry keyed by the sentence. Otherwise it cuts the text into
        /// up to four consecutive chunks, giving the remainder to the first chunks. For example, 10
        /// characters gives 3,3,2,2.
        /// </summary>
        public List<string> ConvertSentenceToTerms(string sentence)
        {
            SentenceFragment sentenceFragment = Finder.Get<SentenceFragment>(sentence);
            if (sentenceFragment != null)
                return new List<string>(sentenceFragment.Fragments);
            char[] charcterArray = sentence.ToCharArray();
            // Only logs, so short input still goes through the split. One character gives one
            // term, and an empty string gives an empty list.
            if (charcterArray.Length < 2)
                Log.Error("Error : sentence length is error !" + sentence);
            int offset = charcterArray.Length / 4;
            List<int> wordNum = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                wordNum.Add(offset);
            }
            // With fewer than four characters the offset is 0. For example, 3 characters give
            // sizes 1,1,1,0, and the loop ends before the zero-sized chunk, giving three terms.
            int wordResidue = charcterArray.Length - offset * 4;
            for (int i = 0; i < wordResidue; i++)
            {
                wordNum[i] += 1;
            }
            List<string> termList = new List<string>();
            int charcterArrayIndex = 0;
            string temp = null;
            for (int i = 0, termIndex = 0; i < charcterArray.Length; i++)
            {
                charcterArrayIndex += 1;
                // temp starts as null, and string concatenation treats null as empty, so the first
                // character becomes the whole string.
                temp += charcterArray[i].ToString();
                if (charcterArrayIndex == wordNum[termIndex] || i == charcterArray.Length - 1)
                {
                    termList.Add(temp);
                    charcterArrayIndex = 0;
                    temp = null;
                    termIndex += 1;
                }
            }
            return termList;
        }

        /// <summary>
        /// Reorders the options and then finds the right answer again by its word, keeping
        /// RightAnswerID pointing at it.
        /// </summary>
        public void OutOfOrderCurrentTestList(string word)
        {
            ChineseCharacterUtility.OutOfOrder<WordLibrary>(_currentTestList);
            _rightAnswerID = GetCurrentID(word);
        }

        /// <summary>
        /// Returns 0 when the word is absent, which looks the same as a match at index 0.
        /// </summary>
        public int GetCurrentID(string word)
        {
            for (int i = 0; i < _currentTestList.Count; i++)
            {
                if (_currentTestList[i].WORD == word)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns null instead of throwing when the list is missing or RightAnswerID is past its
        /// end.
        /// </summary>
        public WordLibrary GetWord()
        {
            if (_currentTestList == null)
                return null;
            if (_rightAnswerID >= _currentTestList.Count)
                return null;
            return _currentTestList[_rightAnswerID];
        }
    }

    /// <summary>
    /// Plain settings holder for a drawing pen: its type, material, brush scale and spacing between
    /// drawn points.
    /// </summary>
    public class PenData
    {
        public PenType penType;
        public Material penMaterial;
        public float brushScale;
        public float drawPointSpan;
    }
}
