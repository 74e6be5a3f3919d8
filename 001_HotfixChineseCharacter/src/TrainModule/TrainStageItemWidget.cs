/*
 * Shows one stage card in a scrolling training list. Each card covers a span of lessons starting
 * at _minCheckpoint, up to stageDis lessons long and clamped to the configured maximum lesson.
 * RefreshItem recomputes everything the card displays: lock state, download progress, the studying
 * marker, the score, the mini-game picture and the word grid. Cards are linked through lastItem
 * and nextItem; while scrolling, a visible card moves a neighbour that has drifted to its wrong
 * side and refreshes it with the adjacent span. A click on a locked card plays a voice line. On an
 * unlocked card it runs a press animation, then either enters the review, which builds up to eight
 * test words, or starts a download that DownloadUpdate then polls.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainStageItemWidget : BaseWidget
    {
        /// <summary>
        /// Caps the number of words in one stage review and is also the denominator of the score
        /// text.
        /// </summary>
        private readonly int _maxCount = 8;
        private GameProxy _gameProxy;
        private Sprite[] _itemSprites;

        private TrainModuleProxy _moduleProxy;
        private TrainingProxy _proxy;
        private AnimationCurve _clickCurve;

        /// <summary>
        /// Reused for repositioning neighbours; only its x component is ever set.
        /// </summary>
        private Vector3 _addPos = Vector3.zero;

        public TrainStageItemWidget lastItem;
        
        public TrainStageItemWidget nextItem;
        
        private int _minCheckpoint;
        
        private int _maxCheckpoint;

        private int _max;

        private int _currentCheckpoint;

        private int _correctSum;
        
        private bool _isLock;

        private List<string> _words;

        private RoomStageTrainType _itemType;

        private TrainingItemDownloadData _downData;

        public RectTransform itemTran;
        private Button _itemButton;
        private Image _itemImage;
        private TMP_Text _titleText;
        private TMP_Text _wordTest;
        private GameObject _lockObj;
        private GameObject _studyingObj;
        private GameObject _correctObj;
        private GameObject _noReviewObj;
        private TMP_Text _correctText;

        /// <summary>
        /// The sentinel -100 matches none of the progress codes handled below (-2, -1, 0 to 1, and
        /// 2), so any value read later differs from it.
        /// </summary>
        private float _value = -100;
        private float _lastValue = -100;
        
        public bool isStudying;

        protected TrainStageItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            itemTran = transform.GetComponent<RectTransform>();
            _itemButton = transform.GetComponent<Button>();
            _itemImage = BaseView.FindObject("图", transform).GetComponent<Image>();
            _titleText = BaseView.FindObject("Title", transform).GetComponent<TMP_Text>();
            _wordTest = BaseView.FindObject("字", transform).GetComponent<TMP_Text>();
            _correctObj = BaseView.FindObject("正确率", transform);
            _correctText = BaseView.FindObject("正确率/Text", transform).GetComponent<TMP_Text>();
            _noReviewObj = BaseView.FindObject("未复习", transform);
            _lockObj = BaseView.FindObject("锁", transform);
            _studyingObj = BaseView.FindObject("正在学", transform);
        }

        #region Unity Event

        protected override void Initialize()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve(_gameProxy.Config.clickCurve);
            }
            else
            {
                // The fallback is a flat zero curve. The press tween then shows no visible scale
                // change, but its completion callback still runs after the duration.
                _clickCurve = AnimationCurve.Constant(0,1,0);
            }

            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);
            _proxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
            // The current lesson is read once here, and RefreshItem compares against this cached
            // value.
            _currentCheckpoint = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId;
            _max = _gameProxy.Config.maxLesson;
            
            _downData = new TrainingItemDownloadData();
            _downData.waitIcon = BaseView.FindObject("下载等待", transform);
            _downData.fillObj = BaseView.FindObject("下载遮罩", transform);
            _downData.downloadFillImage = _downData.fillObj.GetComponent<Image>();
            
            _itemButton.onClick.AddListener(OnClickItemButton);
        }

        protected override void OnDispose()
        {
            _itemButton.onClick.RemoveAllListeners();
        }

        public void RefreshItem(int minCheckpoint)
        {
            _minCheckpoint = minCheckpoint;
            // For example, with stageDis 5 and minCheckpoint 11 the span is 11 to 15. If _max is
            // 13, the span becomes 11 to 13.
            _maxCheckpoint = _minCheckpoint + _moduleProxy.stageDis - 1;
            if (_maxCheckpoint > _max)
            {
                _maxCheckpoint = _max;
            }
            
            // A score of -1 means the stage has no review result yet; see the branch further down.
            _correctSum = _moduleProxy.GetStageScore(minCheckpoint);
            _downData.segNames = null;
            
            _studyingObj.SetActive(false);
            isStudying = false;
            // A card unlocks only once the current lesson has passed its first lesson. For
            // example, with current lesson 12 the span starting at 11 is unlocked, but with
            // current lesson 11 it stays locked.
            if (_currentCheckpoint > _minCheckpoint)
            {
                _isLock = false;
                _value = _moduleProxy.GetStageDownloadFloat(_minCheckpoint);
                _lastValue = _value;
                
                // Progress codes: 2 means finished, -1 means waiting, 0 to 1 is a fraction, and
                // anything else shows no state.
                if (_value == 2)
                {
                    _downData.SetDownloadFinishState();
                }
                else if (_value == -1)
                {
                    _downData.SetWaitState();
                }
                else if (_value <= 1 && _value >= 0)
                {
                    _downData.SetStartDownloadState();
                    _downData.SetDownloadingState(_value);
                }
                else
                {
                    _downData.SetNoneState();
                }

                // 当有1个item在学习中
                if (_currentCheckpoint <= _maxCheckpoint + 1 && _currentCheckpoint != _max + 1)
                {
                    _studyingObj.SetActive(true);
                    isStudying = true;
                }
                else if(_currentCheckpoint > _max && _maxCheckpoint == _max)
                {
                    if (_gameProxy.GetMapLearnState(_gameProxy.Config.maxChapter) == MapState.学习中)
                    {
                        _studyingObj.SetActive(true);
                        isStudying = true;
                    }
                }
            }
            else
            {
                _isLock = true;
                _downData.state = DownloadButtonTipState.None;
                
                _value = -100;
                _lastValue = -100;
                _downData.SetNoneState();
            }
            
            _lockObj.SetActive(_isLock);
            // For example, the title reads 11-15 followed by a smaller-sized suffix.
            _titleText.text = $"{_minCheckpoint}-{_maxCheckpoint}<size=28>课</size>";

            SetItemImage();
            SetWords();

            if (_isLock)
            {
                _correctObj.SetActive(false);
                _noReviewObj.SetActive(false);
                return;
            }

            if (_correctSum == -1)
            {
                _correctObj.SetActive(false);
                _noReviewObj.SetActive(true);
                
                return;
            }
            
            _correctObj.SetActive(true);
            _noReviewObj.SetActive(false);

            // Scores above eight are shown as 8/8.
            if (_correctSum > _maxCount)
            {
                _correctText.text = $"{_maxCount}/{_maxCount}";
                return;
            }
            
            _correctText.text = $"{_correctSum}/{_maxCount}";
        }

        public void SetItemSprites(Sprite[] sprite)
        {
            _itemSprites = sprite;
            SetItemImage();
        }

        private void SetItemImage()
        {
            // 极速飞车 冰淇淋 海底抓鱼 射击 打地精 找食物 烤串 钓鱼 救小滴答 跳沙地 爬梯踩怪 躲避小熊
            string itemName = null;
            // Each block of five lessons selects a game, cycling through eight indices. For
            // example, minCheckpoint 1 gives 0, 11 gives (10 / 5) % 8 = 2, and 41 gives 8 % 8 = 0.
            int roomIndex = (_minCheckpoint - 1) / 5 % 8;
            if (roomIndex == 0)
            {
                itemName = "极速飞车";
                _itemType = RoomStageTrainType.极速飞车;
            }
            else  if (roomIndex == 1)
            {
                itemName = "冰淇淋";
                _itemType = RoomStageTrainType.冰淇淋机;
            }
            else  if (roomIndex == 2)
            {
                itemName = "海底抓鱼";
                _itemType = RoomStageTrainType.海底抓鱼;
            }
            else  if (roomIndex == 3)
            {
                itemName = "射击";
                _itemType = RoomStageTrainType.射击;
            }
            else if (roomIndex == 4)
            {
                itemName = "打地鼠";
                _itemType = RoomStageTrainType.打地精;
            }
            else if (roomIndex == 5)
            {
                itemName = "找食物";
                _itemType = RoomStageTrainType.找食物;
            }
            else if (roomIndex == 6)
            {
                itemName = "烤串";
                _itemType = RoomStageTrainType.烤串;
            }
            else if (roomIndex == 7)
            {
                itemName = "钓鱼";
                _itemType = RoomStageTrainType.钓鱼;
            }
            else if (roomIndex == 8)
            {
                itemName = "救小滴答";
                _itemType = RoomStageTrainType.救小滴答;
            }
            else if (roomIndex == 9)
            {
                itemName = "跳沙地";
                _itemType = RoomStageTrainType.跳沙地;
            }
            else if (roomIndex == 10)
            {
                itemName = "爬梯踩怪";
                _itemType = RoomStageTrainType.爬梯踩怪;
            }
            else if (roomIndex == 11)
            {
                itemName = "躲避小熊";
                _itemType = RoomStageTrainType.躲避小熊;
            }

            // Falls back to 射击 whenever no branch above set a name.
            if (string.IsNullOrEmpty(itemName))
            {
                itemName = "射击";
                _itemType = RoomStageTrainType.射击;
            }
            
            if(_itemSprites == null)
                return;
            
            // Sprites are matched by substring of their name. The loop does not break, so the last
            // matching sprite wins.
            for (int i = 0; i < _itemSprites.Length; i++)
            {
                if (_itemSprites[i].name.Contains(itemName))
                {
                    _itemImage.sprite = _itemSprites[i];
                }
            }
        }

        private void SetWords()
        {
            if (_words == null)
            {
                _words = new List<string>();
            }

            _words.Clear();
            
            TableDataProxy tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME);
            // Collects the words of every lesson in the span, both ends included.
            for (int i = _minCheckpoint; i <= _maxCheckpoint; i++)
            {
                _words.AddRange(tableDataProxy.GetLessonWords(i));
            }
            
            string txt = "";
            // Spans with more than 12 words use 7 words per row; others use 6. For example, 15
            // words give rows of 7, 7 and 1.
            var _col = _words.Count > 12? 7 : 6;
            var _sum = 0;
            for (int i = 0; i < _words.Count; i++)
            {
                if (_sum == 0)
                    txt += _words[i];
                else
                    txt += $"|{_words[i]}";
                _sum ++;
                if (_sum == _col)
                {
                    txt += "<br>";
                    _sum = 0;
                }
            }

            // Pads the last row with invisible copies of the first word so it has as many entries
            // as a full row. With 15 words that means six padded copies. Indexing _words[0] is
            // reached only when at least one word was written.
            if (_sum != 0)
            {
                txt += $"<color=#00000000>";
                for (int i = _sum; i < _col; i++)
                    txt += $"|{_words[0]}";
                txt += $"</color>";
            }

            _wordTest.text = txt;
        }
        
        /// <summary>
        /// Goes straight to entry, skipping the CanClick, lock and download checks that the button
        /// path applies.
        /// </summary>
        public void AutoClick()
        {
            EnterStageItem();
        }

        #endregion


        #region Button Event

        private void OnClickItemButton()
        {
            if (!_moduleProxy.CanClick())
                return;
            
            if (_isLock)
            {
                Audio.Voice.PlayAsync("trainmodule.seg/audio/voice/vfx09010.ogg", new XPI.Aud.PlayOptions
                {
                    MaxNumAllowed = 1,
                    MaxNumPlayStrategy = XPI.Aud.MaxNumPlayStrategy.IgnoreNew
                }, Token);
                return;
            }
            
            // The choice between entering and downloading is made only after the press animation
            // completes, using the download state at that moment.
            transform.DOScale(0.9f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(() =>
            {
                if (_downData.state == DownloadButtonTipState.下载完成)
                {
                    EnterStageItem();
                }
                else
                {
                    DownloadItem();
                }
            });
        }

        #endregion


        #region Business Event

        private void EnterStageItem()
        {
            // While the module proxy reports it is already entering, further entries are ignored.
            if (_moduleProxy.isEnter)
                return;

            // The mask opened here is closed by the completion callbacks passed to the review
            // proxies below.
            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
            AppCore.Facade.SendNotification("trainmodulecmds_stop_download");

            PlayTitle(_moduleProxy.GetUnitTitleVociePath(_itemType), () =>
            {
                List<string> testWords = new List<string>();
                List<string> learnedWords = new List<string>();

                var wrongWord = AppCore.Facade.GetProxy<StorageLearningDataProxy>(StorageLearningDataProxy.NAME)
                    .GetRangeWrongWord(_words);

                wrongWord.OutOfOrder();
                testWords.AddRange(wrongWord);

                // Wrong words may take at most (int)(8 * 0.4f) = 3 slots.
                var maxWrongWordCount = (int)(_maxCount * 0.4f);
                
                // Wrong words beyond those three are kept in learnedWords and reused later as
                // filler.
                if (testWords.Count > maxWrongWordCount)
                {
                    testWords = testWords.SubArray(0, maxWrongWordCount);
                    for (int i = 0; i < wrongWord.Count; i++)
                    {
                        if (!testWords.Contains(wrongWord[i]))
                        {
                            learnedWords.Add(wrongWord[i]);
                        }
                    }
                }

                List<string> tempLearnedWords = new List<string>();
                List<string> tempSkipWords = new List<string>();
                List<string> newWords = new List<string>();

                var storageCommonData = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
                for (int i = 0; i < _words.Count; i++)
                {
                    if (storageCommonData.IsSkipWord(_words[i]))
                    {
                        tempSkipWords.Add(_words[i]);
                    }
                    else if (storageCommonData.IsLearnedWord(_words[i]))
                    {
                        tempLearnedWords.Add(_words[i]);
                    }
                }

                // When the span has no learned or skipped words, every span word becomes a
                // candidate. The final cap at eight still applies.
                if (tempLearnedWords.Count == 0 && tempSkipWords.Count == 0)
                {
                    newWords.AddRange(_words);
                    Log.Info("dev, 本阶段没有已学过的字与跳字", Color.red);
                }
                else
                {
                    #region 清理额外的字
                    // Wrong words are dropped from the learned and skip candidates because they
                    // were already offered above. The i-- re-checks the element that RemoveAt
                    // shifted into slot i.
                    for (int i = 0; i < tempLearnedWords.Count; i++)
                    {
                        if (wrongWord.Contains(tempLearnedWords[i]))
                        {
                            tempLearnedWords.RemoveAt(i);
                            i--;
                        }
                    }

                    for (int i = 0; i < tempSkipWords.Count; i++)
                    {
                        if (wrongWord.Contains(tempSkipWords[i]))
                        {
                            tempSkipWords.RemoveAt(i);
                            i--;
                        }
                    }

                    #endregion

                    // Slots left after the wrong words; for example, three wrong words leave five.
                    var maxCount = _maxCount - testWords.Count;

                    tempLearnedWords.OutOfOrder();
                    newWords.AddRange(tempLearnedWords);

                    // Filler priority is shuffled learned words first, then overflow wrong words,
                    // then shuffled skipped words. The list is trimmed to the free slots after
                    // each step, and later groups are used only while slots remain.
                    if (newWords.Count > maxCount)
                    {
                        newWords = newWords.SubArray(0, maxCount);
                    }
                    else
                    {
                        newWords.AddRange(learnedWords);

                        if (newWords.Count > maxCount)
                        {
                            newWords = newWords.SubArray(0, maxCount);
                        }
                        else
                        {
                            tempSkipWords.OutOfOrder();
                            newWords.AddRange(tempSkipWords);
                            if (newWords.Count > maxCount)
                            {
                                newWords = newWords.SubArray(0, maxCount);
                            }
                        }
                    }
                }
                
                // Candidates are shuffled and appended only if they are not already present, then
                // the whole list is capped at eight.
                newWords.OutOfOrder();
                for (int i = 0; i < newWords.Count; i++)
                {
                    if (!testWords.Contains(newWords[i]))
                        testWords.Add(newWords[i]);
                }

                if (testWords.Count > _maxCount)
                {
                    testWords = testWords.SubArray(0, _maxCount);
                }
                
                WordLibrary[] wordLibraries = AppCore.Facade.GetProxy<TableDataProxy>(TableDataProxy.NAME)
                    .GetWordsData(testWords.ToArray());

                // The first four types map to OldWordGameType by member name, so Enum.Parse needs
                // an identically named member there or it throws.
                switch (_itemType)
                {
                    case RoomStageTrainType.极速飞车:
                    case RoomStageTrainType.冰淇淋机:
                    case RoomStageTrainType.海底抓鱼:
                    case RoomStageTrainType.射击:
                        AppCore.Facade.GetProxy<OldWordReviewCommonProxy>(OldWordReviewCommonProxy.NAME).
                            EnterFromTrainRoom((OldWordGameType)Enum.Parse(typeof(OldWordGameType),
                                _itemType.ToString()), testWords.ToArray(), () =>
                            {
                                AppCore.Facade.SendNotification("appcmd_close_mask_ui");
                            });
                        break;
                    default:
                        UnitTestingCommonProxy
                            unitTestingCommonProxy = AppCore.Facade.GetProxy<UnitTestingCommonProxy>(
                                UnitTestingCommonProxy.NAME);

                        var typeList = _proxy.GetUnitTestSceneTypes(_itemType);
                        // Picks a scene type at random when several exist. typeList must hold at
                        // least one entry.
                        var type = typeList.Count > 1 ? typeList[UnityEngine.Random.Range(0, typeList.Count)] : typeList[0];
                    
                        // Passes both the chosen test words and the full word list of the span,
                        // along with three question types and the span's first lesson.
                        unitTestingCommonProxy.EnterFromStageReview(
                            type,
                            wordLibraries, _words.ToArray(),
                            new[]
                                {AnswerQuestionType.听音辨字, AnswerQuestionType.看图识字, AnswerQuestionType.听音组词},
                            _minCheckpoint,
                            () =>
                            {
                                AppCore.Facade.SendNotification("appcmd_close_mask_ui");
                            });
                        break;
                }
            });
        }

        /// <summary>
        /// Loads and plays the clip, waits for its length, and then runs the callback. If path is
        /// null, the callback runs at once. If the widget is disposed during either await, the
        /// method returns and the callback is never run.
        /// </summary>
        private async void PlayTitle(string path, Action callback)
        {
            if (path != null)
            {
                //读
                var audioClip = await AppCore.Res.LoadAsync<AudioClip>(path, Token);
                if (IsDisposed) return;

                //播放
                if (audioClip != null)
                {
                    Audio.Voice.Play(audioClip.Result.name, audioClip.Result);
                    //等待播放完成
                    await UniTask.Delay((TimeSpan.FromSeconds(audioClip.Result.length))).SuppressCancellationThrow();
                    if (IsDisposed) return;
                }
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Identifies a card by the first lesson of its span.
        /// </summary>
        public bool CheckIsClickItem(int checkpoint)
        {
            return _minCheckpoint == checkpoint;
        }

        public void OnScrollChangeCallBack(float leftX, float rightX, float spaceing)
        {
            // Only cards overlapping the horizontal range between leftX and rightX go on to
            // reposition their neighbours.
            if (itemTran.position.x + itemTran.sizeDelta.x * 0.5 <= leftX)
                return;
            
            if (itemTran.position.x - itemTran.sizeDelta.x * 0.5 >= rightX)
                return;
            
            CompareLastItem(spaceing);
            CompareNextItem(spaceing);
        }

        private void CompareLastItem(float spaceing)
        {
            // For example, minCheckpoint 16 with stageDis 5 gives 11. The move happens only when
            // the previous card sits at or to the right of this one: it is placed one card width
            // plus spacing to the left and refreshed with that span.
            var next = _minCheckpoint - _moduleProxy.stageDis;
            if (next < 1)
                return;
            
            if (lastItem.itemTran.position.x < itemTran.position.x)
                return;

            _addPos.x = -itemTran.sizeDelta.x - spaceing;
            lastItem.itemTran.anchoredPosition3D = itemTran.anchoredPosition3D + _addPos;
            lastItem.RefreshItem(next);
        }
        
        private void CompareNextItem(float spaceing)
        {
            // The mirror of CompareLastItem: no card is placed past the last lesson, and the next
            // card is moved to the right side when it is not already there.
            var last = _minCheckpoint + _moduleProxy.stageDis;
            if(last > _max)
                return;
            
            if (nextItem.itemTran.position.x > itemTran.position.x)
                return;

            _addPos.x = itemTran.sizeDelta.x + spaceing;
            nextItem.itemTran.anchoredPosition3D = itemTran.anchoredPosition3D + _addPos;
            nextItem.RefreshItem(last);
        }

        private void DownloadItem()
        {
            // When a download is already queued or starting, only a tip sound is played.
            if (_downData.state == DownloadButtonTipState.等待中
                || _downData.state == DownloadButtonTipState.开始状态)
            {
                AppCore.Facade.SendNotification("segmentdownloadmanagecmds_play_tip_audio");
                return;
            }
            
            // The segment list is built once per RefreshItem, because RefreshItem resets segNames
            // to null.
            if (_downData.segNames == null)
            {
                _downData.segNames = new List<string>();

                var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
                
                switch (_itemType)
                {
                    case RoomStageTrainType.极速飞车:
                    case RoomStageTrainType.冰淇淋机:
                    case RoomStageTrainType.海底抓鱼:
                    case RoomStageTrainType.射击:
                        _downData.segNames.AddRange(segmentProxy.GetOldReviewSeg((OldWordGameType)Enum.Parse(typeof(OldWordGameType),
                            _itemType.ToString()), false));
                        break;
                    default:
                        var typeList = _proxy.GetUnitTestSceneTypes(_itemType);
                        for (int i = 0; i < typeList.Count; i++)
                        {
                            _downData.segNames.AddRange(segmentProxy.GetUnitTestingCatalogPath(typeList[i]));
                        }
                        break;
                }

                _downData.segNames.AddRange(segmentProxy.GetWordAllSegmentName(_words.ToArray()));
                // Empty segment names are dropped before checking or requesting downloads.
                _downData.segNames.RemoveAll((x) =>
                {
                    if (string.IsNullOrEmpty(x))
                        return true;

                    return false;
                });

                //如果都下载完成了。
                if (_downData.IsDownload())
                {
                    _downData.SetDownloadFinishState();
                    EnterStageItem();
                    return;
                }
            }

            // The request carries the span's first lesson and the segment names. Progress then
            // arrives through GetStageDownloadFloat, which DownloadUpdate polls.
            _downData.SetReadyStartDownloadState();
            AppCore.Facade.SendNotification(
                "trainmodulecmds_start_download_stage",
                new object[]{_minCheckpoint, _downData.segNames.ToArray()});
        }

        public void DownloadUpdate()
        {
            if (_isLock) 
                return;

            // segNames is still null until the player has tapped once, so no progress is polled
            // before that unless a download is already queued or running.
            if (_minCheckpoint == 0 || _downData == null)
                return;

            if (_downData.segNames == null
                && _downData.state != DownloadButtonTipState.等待中
                && _downData.state != DownloadButtonTipState.开始状态)
                return;

            // 下载完成
            if (_downData.state == DownloadButtonTipState.下载完成 || _downData.state == DownloadButtonTipState.None)
            {
                return;
            }
            
            _value = _moduleProxy.GetStageDownloadFloat(_minCheckpoint);
            // Unchanged progress causes no state calls, so the display is updated only on a
            // change.
            if (_lastValue == _value)
            {
                return;
            }
            
            _lastValue = _value;
            
            // Entering the 0 to 1 range switches to 开始状态 once, then updates the fill with each new
            // fraction.
            if (_value <= 1 && _value >= 0)
            {
                if (_downData.state != DownloadButtonTipState.开始状态)
                {
                    _downData.SetStartDownloadState();
                }
                _downData.SetDownloadingState(_value);
            }
            else if (_value == -1)
            {
                if (_downData.state != DownloadButtonTipState.等待中)
                {
                    _downData.SetWaitState();
                }
            }
            else if (_value == 2) // 下载完成
            {
                _downData.SetDownloadFinishState();
            }
            else if (_value == -2)
            {
                _downData.SetNoneState();
            }
        }
        #endregion
    }
}
