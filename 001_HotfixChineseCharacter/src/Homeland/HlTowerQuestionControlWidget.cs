/*
 * Builds one challenge-tower question at a time and tears it down again. GenerateQuestion picks a
 * generator by HlTowerQuestionType. Each generator loads a bar prefab under the question board and
 * an options prefab under the item container. It fills the options with the target word plus
 * distractors drawn from the word tables, and wires every option to the bar widget's interaction
 * and continue callbacks. The public helpers (answer checks, hint hiding, photo mode, right-answer
 * animation) then read the shared question data, bar widget and option list. A question must be
 * cleared through HideAllQuestion or HideEnd, both of which end in DoClear, before the next
 * GenerateQuestion, because the generators index the option list from zero.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static Hotfix.Audio;
using App.Main;
using Babybus.CodingTools;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerQuestionControlWidget : BaseWidget
    {
        private TableDataProxy        _tableDataProxy;
        private HomelandProxy        _homelandProxy;
        private HlChallengeTowerProxy _towerProxy;


        /// <summary>
        /// Data of the question now on screen. For HlTowerQuestionType.记忆字卡 its targetWords array
        /// is replaced during generation, so every later answer check sees the chosen cards rather
        /// than the incoming data.
        /// </summary>
        private HlTowerQuestionData                         _currentQuestionData;
        /// <summary>
        /// Bar widget of the current question. Every option receives its OnInteractiveCallback and
        /// OnContinueCallback, so the bar is the shared sink for option events.
        /// </summary>
        private HlTowerQuestionBarBaseWidget                _currentBarWidget;
        /// <summary>
        /// Option widgets in the order of the options prefab's children. The same index i also
        /// selects _items[i] and _tipsTrailEffects[i].
        /// </summary>
        private List<HlTowerQuestionOptionBaseWidget>        _currentItemWidgets;


        private Transform _barTrans;
        private Transform _itemAllTrans;
        /// <summary>
        /// Trail effect objects cached from the children of the TipsTrailEffects node.
        /// HidedWrongOption uses them one per option index.
        /// </summary>
        private GameObject[] _tipsTrailEffects;
        private RectTransform _questionContainer;
        private RectTransform _barBgRect;
        private RectTransform _itemContainer;

        /// <summary>
        /// Scale that GenerateQuestion tweens the question container back to after HideAllQuestion
        /// shrank it to zero.
        /// </summary>
        private Vector3 _questionContainerScale;
        private Transform _effectParent;
        private Transform _tipsTrailEffectsParent;

        private WordLibrary _targetWordLibrary;
        /// <summary>
        /// Option strings of the current question, filled by a generator and then shuffled before
        /// being handed to the option widgets.
        /// </summary>
        private List<string> _items;
        /// <summary>
        /// Lazily built pool of fallback words for GetWordItems. It is filled once and reshuffled
        /// on every CheckDefaultList call.
        /// </summary>
        private List<string> _defaultWordList;


        protected HlTowerQuestionControlWidget(Transform transform) : base(transform) {
        }

        /// <summary>
        /// Looks up the scene nodes this widget drives and hands the Effect node to the tower proxy
        /// as the question effect parent.
        /// </summary>
        protected override void InitFinder() {
            base.InitFinder();
            _questionContainer = BaseView.FindObject("QuestionContainer", transform).GetComponent<RectTransform>();
            _barBgRect = BaseView.FindObject("QuestionContainer/题目底板", transform).GetComponent<RectTransform>();
            _itemContainer = BaseView.FindObject("ItemContainer", transform).GetComponent<RectTransform>();
            _questionContainerScale = Vector3.one;
            _effectParent = BaseView.FindObject("Effect", transform).transform;
            AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy").SetQuestionEffect(_effectParent);
            _tipsTrailEffectsParent = BaseView.FindObject("TipsTrailEffects", transform).transform;
        }

        /// <summary>
        /// Caches the proxies and the trail effects. InitTipsTrailEffects reads
        /// _tipsTrailEffectsParent, so InitFinder must already have set it.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            
            InitTipsTrailEffects();
        }
        
        /// <summary>
        /// Destroys the option game objects still held on dispose. The list stays non-null once
        /// GenerateQuestion has run, so the guard only matters before the first question.
        /// </summary>
        protected override void OnDispose() {
            if (_currentItemWidgets!=null && _currentItemWidgets.Count>0) {
                for (int i = 0; i < _currentItemWidgets.Count; i++) {
                    Object.Destroy(_currentItemWidgets[i].gameObject);
                }
            }
        }
        
        /// <summary>
        /// Snapshots the current children of the trail-effect parent into an array. Children added
        /// later are not picked up.
        /// </summary>
        private void InitTipsTrailEffects() {
            int count = _tipsTrailEffectsParent.childCount;
            _tipsTrailEffects = new GameObject[count];
            for (int i = 0; i < count; i++) {
                _tipsTrailEffects[i] = _tipsTrailEffectsParent.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// The method is async void, so callers cannot await it. Completion shows only through the
        /// lock-switch notification and the proxy's isInQuestionState flag.
        /// </summary>
        public async void GenerateQuestion(HlTowerQuestionData questionData) {
            // Created on first use only. Later questions reuse the list that DoClear emptied.
            if (_currentItemWidgets == null) {
                _currentItemWidgets = new List<HlTowerQuestionOptionBaseWidget>();
            }

            if (_items == null) {
                _items = new List<string>();
            }
            else {
                _items.Clear();
            }

            _currentQuestionData = questionData;
            // Restores the question board to its default size and visibility, because the
            // HlTowerQuestionType.找茬 and 听音选词 generators hide it.
            SetNormalState();
            var questionType = _currentQuestionData.questionType;

            // Any type not listed falls through to the Generate_PDT generator.
            // SuppressCancellationThrow turns cancellation of the widget's Token into a normal
            // return instead of an exception.
            switch (questionType) {
                case HlTowerQuestionType.听音辨字:
                    await Generate_TYBZ().SuppressCancellationThrow();
                    break;
                case HlTowerQuestionType.听音组词:
                    await Generate_TYZC().SuppressCancellationThrow();
                    break;
                case HlTowerQuestionType.记忆字卡:
                    // For HlTowerQuestionType.记忆字卡, question interaction is switched off before
                    // generation. Unlike the other types, it is not switched back on below; that
                    // is left to code outside this method.
                    AppCore.Facade.SendNotification("homelandchallengetowercmds_change_question_lock_switch", false);
                    await Generate_JYZK().SuppressCancellationThrow();
                    break;
                case HlTowerQuestionType.找茬:
                    await Generate_ZC().SuppressCancellationThrow();
                    break;
                case HlTowerQuestionType.听音选词:
                    await Generate_TYXC().SuppressCancellationThrow();
                    break;
                default:
                    await Generate_PDT().SuppressCancellationThrow();
                    break;
            }

            // The widget may have been disposed during the awaited loads, so nothing is recorded
            // or animated in that case.
            if (!IsDisposed) {
                // Registered only after generation finished. Generate_JYZK's
                // CheckQuestionTypeIsChosen call therefore runs before this question's own
                // registration.
                _towerProxy.AddQuestionTypeIsChosen(questionType);
                // For HlTowerQuestionType.记忆字卡 these are the one to three cards Generate_JYZK
                // chose, not the incoming target words.
                for (int i = 0; i < _currentQuestionData.targetWords.Length; i++) {
                    _towerProxy.AddQuestionWord(_currentQuestionData.targetWords[i]);
                }
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02011.ogg", false);
                // SetLink ties the DOTween tween to the container object, so the tween is killed
                // if that object is destroyed mid-animation.
                _questionContainer.DOScale(_questionContainerScale, 0.2f).SetLink(_questionContainer.gameObject);
                if (questionType != HlTowerQuestionType.记忆字卡) {
                    AppCore.Facade.SendNotification("homelandchallengetowercmds_change_question_lock_switch", true);
                }

                _towerProxy.isInQuestionState = true;
            }
        }

        /// <summary>
        /// Generator for HlTowerQuestionType.听音辨字: a reading bar plus four single-character
        /// options, one of which is the target word. Each load is followed by a disposal check; if
        /// the second load fails, the bar remains without options.
        /// </summary>
        private async UniTask Generate_TYBZ() {
            var assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/题目/读音.prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barTrans = Object.Instantiate(assetLoadResult.Result, _barBgRect).transform;
                _currentBarWidget = AddWidget<HlTowerTYBZBarWidget>(_barTrans);

                assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab", Token);

                if (!IsDisposed && assetLoadResult.IsLoaded) {
                    _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;
                    // Only the first target word is used by this question type.
                    _targetWordLibrary = _tableDataProxy.GetWordData(_currentQuestionData.targetWords[0]);

                    _currentBarWidget.InitQuestionBar(new[] {_targetWordLibrary.WORD, _targetWordLibrary.Pinyin});
                    // Distractors exclude words sharing the target's pinyin and skip the download
                    // check. The target is always _items[0] until the shuffle on the next line.
                    _items = GetWordItems(_targetWordLibrary, 4,true, false);
                    ChineseCharacterUtility.OutOfOrder(_items);

                    // The options prefab's child count drives the loop, so it must not exceed the
                    // four strings in _items. Indexing _currentItemWidgets by i relies on the list
                    // being empty on entry.
                    for (var i = 0; i < _itemAllTrans.childCount; i++) {
                        _currentItemWidgets.Add(AddWidget<HlTowerTYBZItemWidget>(_itemAllTrans.GetChild(i)));
                        _currentItemWidgets[i].InitData(_items[i], _currentQuestionData.questionType,
                            _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                        _currentItemWidgets[i].InitClickData();
                        _currentItemWidgets[i].ShowItem();
                    }
                }
            }
        }

        /// <summary>
        /// Generator for HlTowerQuestionType.听音组词: a random term containing the target word is
        /// shown on the bar, and the options are single characters, only one of which is the
        /// target.
        /// </summary>
        private async UniTask Generate_TYZC() {
            var assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/题目/词组区.prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barTrans = Object.Instantiate(assetLoadResult.Result, _barBgRect).transform;
                _currentBarWidget = AddWidget<HlTowerTYZCBarWidget>(_barTrans);

                assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab", Token);

                if (!IsDisposed && assetLoadResult.IsLoaded) {
                    _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;

                    var questionWord = _currentQuestionData.targetWords[0]; //目标组词中的字

                    _targetWordLibrary = _tableDataProxy.GetWordData(questionWord);

                    var wordTerms = _tableDataProxy.GetWordTerms(questionWord);
                    // Picks uniformly among the word's terms. UnityEngine's integer Random.Range
                    // excludes the upper bound, and the list must be non-empty.
                    var targetWordTerm = wordTerms[Random.Range(0, wordTerms.Count)];
                    // Position of the target character inside the term, used to pick its pinyin.
                    // For a two-character term whose second character is the target, wordIndex is
                    // 1 and termPinyins[1] goes to the bar.
                    var wordIndex = targetWordTerm.IndexOf(_targetWordLibrary.WORD);
                    var termPinyins = _tableDataProxy.GetTermPinyins(_targetWordLibrary, targetWordTerm);
                    // Distractors exclude every character of the chosen term and any word sharing
                    // a pinyin with an already chosen one.
                    _items = GetGroupWordItems(_targetWordLibrary, 4, targetWordTerm);
                    ChineseCharacterUtility.OutOfOrder(_items);
                    // The bar receives the term, the target character and that character's pinyin
                    // within the term.
                    _currentBarWidget.InitQuestionBar(new[] {targetWordTerm, _targetWordLibrary.WORD, termPinyins[wordIndex]});

                    for (var i = 0; i < _itemAllTrans.childCount; i++) {
                        _currentItemWidgets.Add(AddWidget<HlTowerTYZCItemWidget>(_itemAllTrans.GetChild(i)));
                        _currentItemWidgets[i].InitData(_items[i], _currentQuestionData.questionType,
                            _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                        // Only the option carrying the target word gets the bar's SetRightState as
                        // its right-answer callback.
                        if (_items[i] == _targetWordLibrary.WORD) {
                            ((HlTowerTYZCItemWidget)_currentItemWidgets[i]).SetAnswerRightCallback(_currentBarWidget.SetRightState);
                        }
                        _currentItemWidgets[i].InitClickData();
                        _currentItemWidgets[i].ShowItem();
                    }
                }
            }
        }

        /// <summary>
        /// Generator for HlTowerQuestionType.听音选词: the bar widget is created but its board is
        /// hidden, and three two-character terms are offered as options.
        /// </summary>
        private async UniTask Generate_TYXC() {
            var assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/题目/读音.prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barTrans = Object.Instantiate(assetLoadResult.Result, _barBgRect).transform;
                _currentBarWidget = AddWidget<HlTowerTYXCBarWidget>(_barTrans);
                _barBgRect.gameObject.SetActive(false);

                assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandchallengetower.seg/prefab/towerquestion/选项/词组选择栏.prefab", Token);

                if (!IsDisposed && assetLoadResult.IsLoaded) {
                    _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;
                    // Raises the term options by 100 units because the question board above them
                    // is hidden.
                    _itemAllTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);

                    var questionWord = _currentQuestionData.targetWords[0]; //目标组词中的字

                    _targetWordLibrary = _tableDataProxy.GetWordData(questionWord);

                    var wordTerms = _tableDataProxy.GetWordTerms(questionWord); //题目需要拼音的词组

                    // Only two-character terms qualify. At least one must exist, otherwise the
                    // Random.Range pick below has an empty range.
                    var wordTermsList = new List<string>();
                    for (var i = 0; i < wordTerms.Count; i++) //词组数量不定 会有两个 三个其他的直接舍弃
                    {
                        if (wordTerms[i].Length == 2) {
                            wordTermsList.Add(wordTerms[i]);
                        }
                    }

                    var targetWordTerm = wordTermsList[Random.Range(0, wordTermsList.Count)];
                    // Returns the chosen term first, followed by two distractor terms.
                    _items = GetGroupWords(_targetWordLibrary, 3, targetWordTerm);
                    ChineseCharacterUtility.OutOfOrder(_items);
                    _currentBarWidget.InitQuestionBar(new[] {_targetWordLibrary.WORD, targetWordTerm});

                    for (var i = 0; i < _itemAllTrans.childCount; i++) {
                        _currentItemWidgets.Add(AddWidget<HlTowerTYXCItemWidget>(_itemAllTrans.GetChild(i)));
                        // Only the option showing the chosen term carries the target word as its
                        // answer data; every other option gets null. SetShowWord sets the
                        // displayed text separately for each option.
                        if (_items[i]==targetWordTerm) {
                            _currentItemWidgets[i].InitData(_targetWordLibrary.WORD, _currentQuestionData.questionType, _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                        }
                        else {
                            _currentItemWidgets[i].InitData(null, _currentQuestionData.questionType, _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                        }
                        _currentItemWidgets[i].SetShowWord(_items[i]);
                        _currentItemWidgets[i].InitClickData();
                        _currentItemWidgets[i].ShowItem();
                    }
                }
            }
        }

        /// <summary>
        /// Generator for HlTowerQuestionType.记忆字卡: the bar shows one to three cards, and the
        /// options stay hidden until the bar invokes the callback set at the end.
        /// </summary>
        private async UniTask Generate_JYZK() {
            var assetLoadResult =
                await AppCore.Res.LoadAsync<GameObject>(
                    "homelandchallengetower.seg/prefab/towerquestion/题目/记忆字卡_田字格(三).prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barTrans = Object.Instantiate(assetLoadResult.Result, _barBgRect).transform;
                _currentBarWidget = AddWidget<HlTowerJYZKBarWidget>(_barTrans);

                assetLoadResult =
                    await AppCore.Res.LoadAsync<GameObject>(
                        "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab", Token);

                if (!IsDisposed && assetLoadResult.IsLoaded) {
                    _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;
                    _targetWordLibrary = _tableDataProxy.GetWordData(_currentQuestionData.targetWords[0]);
                    // Four candidates with the target first. The first targetCount of them, taken
                    // before the shuffle, become the cards to remember.
                    _items = GetWordItems(_targetWordLibrary, 4, true, false);
                    // Integer Random.Range(1, 4) yields 1, 2 or 3.
                    int targetCount = Random.Range(1, 4);
                    // Unless the proxy reports this type as already chosen, only one card is
                    // shown. That is the case for the first such question, since registration
                    // happens only after generation.
                    if (!_towerProxy.CheckQuestionTypeIsChosen(HlTowerQuestionType.记忆字卡)) {
                        targetCount = 1;
                    }

                    //目标字
                    string[] targetWords = new string[targetCount];
                    for (int i = 0; i < targetCount; i++) {
                        // With targetCount 2 and unshuffled _items of ["A","B","C","D"], the
                        // targets are "A" and "B", and the two remaining options act as
                        // distractors.
                        targetWords[i] = _items[i];
                    }

                    _currentBarWidget.InitQuestionBar(targetWords);
                    _towerProxy.SetTargetAnswerCountJYZK(targetCount);
                    // Overwrites the question data so that CheckIsRight and GenerateQuestion's
                    // word registration both use exactly the displayed cards.
                    _currentQuestionData.targetWords = targetWords;
                    ChineseCharacterUtility.OutOfOrder(_items);

                    for (var i = 0; i < _itemAllTrans.childCount; i++) {
                        _currentItemWidgets.Add(AddWidget<HlTowerJYZKItemWidget>(_itemAllTrans.GetChild(i)));
                        _currentItemWidgets[i].InitData(_items[i], _currentQuestionData.questionType,
                            _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                        // ShowItem is deliberately not called here; the options appear only
                        // through the bar's callback below.
                        _currentItemWidgets[i].InitClickData();
                    }

                    var jyzkBarWidget = (_currentBarWidget as HlTowerJYZKBarWidget);
                    // The bar decides when the options appear, typically after the cards have been
                    // shown, by invoking this callback.
                    jyzkBarWidget.SetShowItemCallBack(() => {
                        for (int i = 0; i < _currentItemWidgets.Count; i++) {
                            _currentItemWidgets[i].ShowItem();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Generator for HlTowerQuestionType.找茬: the bar widget sits on an empty object and is
        /// created before any await, so it exists even if the options prefab fails to load.
        /// </summary>
        private async UniTask Generate_ZC() {
            _barTrans = Object.Instantiate(new GameObject(), _barBgRect).transform;
            _currentBarWidget = AddWidget<HlTowerZCBarWidget>(_barTrans);

            var assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barBgRect.gameObject.SetActive(false);
                _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;
                // Raises the options by 110 units, because the question board is hidden for this
                // type.
                _itemAllTrans.GetComponent<RectTransform>().anchoredPosition = Vector2.up*110;
                var targetString = _currentQuestionData.targetWords[0];
                _currentBarWidget.InitQuestionBar(new[] {targetString});

                // Yields the target plus one look-alike character, or a random table word when the
                // table has no look-alike.
                _items = GetSameFormWordItems(targetString, 2);
                // Repeats the distractor twice more. For target "A" and distractor "B", the
                // options become one "A" and three "B", so the single odd option is the right
                // answer.
                _items.Add(_items[1]);
                _items.Add(_items[1]);
                ChineseCharacterUtility.OutOfOrder(_items);

                // Local positions forming a 2×2 grid at ±110. The options prefab may have at most
                // four children, one per slot.
                var childTf = new Vector3[] {
                    new Vector3(110, 110, 0), new Vector3(-110, 110, 0),
                    new Vector3(-110, -110, 0), new Vector3(110, -110, 0)
                };

                for (var i = 0; i < _itemAllTrans.childCount; i++) {
                    var child = _itemAllTrans.GetChild(i);
                    child.localPosition = childTf[i];
                    _currentItemWidgets.Add(AddWidget<HlTowerZCItemWidget>(child));
                    _currentItemWidgets[i].InitData(_items[i], _currentQuestionData.questionType,
                        _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                    _currentItemWidgets[i].InitClickData();
                    _currentItemWidgets[i].ShowItem();
                }
            }
        }

        /// <summary>
        /// Generator for the default true/false question: the bar shows a word with its pinyin and
        /// a character that is either the word itself or a distractor, and two options judge right
        /// or wrong.
        /// </summary>
        private async UniTask Generate_PDT() {
            var assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/题目/田字格.prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barTrans = Object.Instantiate(assetLoadResult.Result, _barBgRect).transform;
                _currentBarWidget = AddWidget<HlTowerPDTBarWidget>(_barTrans);

                assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                    "homelandchallengetower.seg/prefab/towerquestion/选项/对错选择栏.prefab", Token);

                if (!IsDisposed && assetLoadResult.IsLoaded) {
                    _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;
                    _targetWordLibrary = _tableDataProxy.GetWordData(_currentQuestionData.targetWords[0]);
                    // Exactly two candidates, the target and one distractor with a different
                    // pinyin, later shuffled into either order.
                    _items = GetWordItems(_targetWordLibrary, 2, true, false);
                    ChineseCharacterUtility.OutOfOrder(_items);
                    string word = _targetWordLibrary.WORD;
                    // True when the bar shows the correct character for the pinyin; each option
                    // receives it to judge the answer.
                    bool isReadRightWord = true; //方看题目显示的拼音是对的 否则显示错的

                    //用来打乱2个选项 随机假装读正确
                    var random = Random.Range(0, 2);
                    if (random == 0) {
                        XPI.Log.Info("判断题 设定念对的读音");
                        // Forces the target into slot 0 by swapping. For shuffled ["B","A"] with
                        // word "A", the result is ["A","B"], and the bar shows "A" as the
                        // character read.
                        if (_items[0] != word) {
                            _items[1] = _items[0];
                            _items[0] = word;
                        }

                        _currentBarWidget.InitQuestionBar(new[] {word, _targetWordLibrary.Pinyin, word});
                    }
                    else {
                        XPI.Log.Info("判断题 设定念错的读音");
                        // Forces the distractor into slot 0, so the bar's third entry shows the
                        // wrong character while the options still include the word.
                        if (_items[0] == word) {
                            _items[0] = _items[1];
                            _items[1] = word;
                        }

                        isReadRightWord = false;
                        _currentBarWidget.InitQuestionBar(new[] {word, _targetWordLibrary.Pinyin, _items[0]});
                    }

                    for (var i = 0; i < _itemAllTrans.childCount; i++) {
                        var fenceCharItem = AddWidget<HlTowerPDTItemWidget>(_itemAllTrans.GetChild(i));
                        fenceCharItem.isReadRightWord = isReadRightWord;
                        fenceCharItem.word = word;
                        fenceCharItem.InitData(_items[i], _currentQuestionData.questionType,
                            _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                        // An empty callback is installed, so the option has a non-null callback
                        // that does nothing.
                        fenceCharItem.SetCallBack(() => { });
                        fenceCharItem.InitClickData();
                        fenceCharItem.ShowItem();

                        // Added after setup rather than before it, so this generator does not rely
                        // on index i matching the list position while initialising.
                        _currentItemWidgets.Add(fenceCharItem);
                    }
                }
            }
        }

        /// <summary>
        /// For HlTowerQuestionType.记忆字卡, any of the chosen cards counts as right. Every other type
        /// compares against the first target word only, with ordinal string equality.
        /// </summary>
        public bool CheckIsRight(string optionWord) {
            if (_currentQuestionData.questionType == HlTowerQuestionType.记忆字卡) {
                foreach (string targetWord in _currentQuestionData.targetWords) {
                    if (targetWord.Equals(optionWord)) {
                        return true;
                    }
                }

                return false;
            }

            return optionWord == _currentQuestionData.targetWords[0];
        }

        /// <summary>
        /// Returns the question's own array, not a copy, so callers that modify it change the
        /// current answers.
        /// </summary>
        public string[] GetTargetWords() {
            return _currentQuestionData.targetWords;
        }

        /// <summary>
        /// Diagnostic only: logs the target words and, for each option, its name, word and whether
        /// CheckIsRight accepts it.
        /// </summary>
        public void ShowCurrentData() {
            string sssss = string.Empty;
            for (int i = 0; i < _currentQuestionData.targetWords.Length; i++) {
                sssss += "【"+ _currentQuestionData.targetWords[i] +"】";
            }
            XPI.Log.Info("目标文字：" + sssss, Color.red);
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                XPI.Log.Info("强行设置" + _currentItemWidgets[i].transform.name,Color.red);
                XPI.Log.Info("强行设置" + _currentItemWidgets[i].GetCurrentOptionWord(),Color.red);
                if (CheckIsRight(_currentItemWidgets[i].GetCurrentOptionWord())) {
                    XPI.Log.Info("这是对的 可点击？",Color.red);
                }
                else {
                    XPI.Log.Info("这是错的 不可点击",Color.red);
                }
            }
        }

        /// <summary>
        /// Hint action: right options are made interactive. Each wrong option that is still
        /// clickable is first hit by a trail effect flying from targetPos before it is hidden;
        /// wrong options that are not clickable are hidden at once.
        /// </summary>
        public void HidedWrongOption(Vector3 targetPos) {
            XPI.Log.Info("目标文字：" + _currentQuestionData.targetWords,Color.green);
            for (int i = 0; i < _currentItemWidgets.Count; i++)
            {
                HlTowerQuestionOptionBaseWidget item =  _currentItemWidgets[i];
                XPI.Log.Info("强行设置" + item.transform.name,Color.green);
                XPI.Log.Info("强行设置" + item.GetCurrentOptionWord(), Color.green);
                if (CheckIsRight(item.GetCurrentOptionWord()))
                {
                    XPI.Log.Info("这是对的 可点击？",Color.green);
                    _currentItemWidgets[i].SetIsCanInteractive(true);
                }
                else
                {
                    if (item.CheckCanClick()) {
                        // The trail effect shares the option's index, so there must be at least as
                        // many trail-effect children as options.
                        Transform effectTf = _tipsTrailEffects[i].transform;
                        App.Main.EffectManager.ShowHolders(effectTf.name,effectTf.gameObject);
                        effectTf.position = targetPos;
                        item.SetIsCanInteractive(false);
                        // The effect travels to the option over 0.5 s. Only when it arrives is the
                        // effect hidden and the option forced away, and interaction was already
                        // disabled before the flight.
                        CurveMover.Move(effectTf.gameObject, item.transform.position, 0.5f,() => {
                            App.Main.EffectManager.HideHolders(effectTf.name, effectTf.gameObject);
                            item.ForceHide();
                        });
                    }
                    else {
                        item.ForceHide();
                    }
                    // Applied to every wrong option, whether or not it was animated.
                    item.SetIsPrompterHide();
                    XPI.Log.Info("这是错的 不可点击",Color.green);
                }
            }
        }
        
        /// <summary>
        /// Enabling photo mode shows every option. Disabling it hides only the options that are no
        /// longer clickable, leaving the active ones visible.
        /// </summary>
        public void TakePhotoSwitch(bool enable) {
            if (enable) {
                for (int i = 0; i < _currentItemWidgets.Count; i++) {
                    _currentItemWidgets[i].TakePhotoShow();
                }
            }
            else {
                for (int i = 0; i < _currentItemWidgets.Count; i++) {
                    HlTowerQuestionOptionBaseWidget item =  _currentItemWidgets[i];
                    if (!item.CheckCanClick()) {
                        item.TakePhotoHide();
                    }
                }
            }
        }

        /// <summary>
        /// Animated teardown: hides the options, fires the bar's interaction callback and shrinks
        /// the container to zero over 0.2 s. Only then does it clear the question and run the
        /// caller's action.
        /// </summary>
        public void HideAllQuestion(System.Action action) {
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                _currentItemWidgets[i].HideItem();
            }

            _currentBarWidget.OnInteractiveCallback();
            _questionContainer.DOScale(0, 0.2f).OnComplete(()=> {
                DoClear();
                action?.Invoke();
            }).SetLink(_questionContainer.gameObject);
        }

        /// <summary>
        /// Immediate teardown for leaving the question: no tween, the container scale is set to
        /// zero directly, everything is cleared and the widget object is deactivated. Each step is
        /// null-guarded, so it also works before any question has been generated.
        /// </summary>
        public void HideEnd() {
            if (_itemAllTrans != null) {
                if (_currentItemWidgets!=null && _currentItemWidgets.Count>0) {
                    for (int i = 0; i < _currentItemWidgets.Count; i++) {
                        if (_currentItemWidgets[i]!=null) {
                            _currentItemWidgets[i].HideItem();
                        }
                    }
                }
            }
            if (_currentBarWidget != null) {
                _currentBarWidget.OnInteractiveCallback();
            }

            if (_questionContainer != null) {
                _questionContainer.localScale = Vector3.zero;
            }

            DoClear();
            if (gameObject!=null) {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shared cleanup for both teardown paths. Option widgets are disposed and the list emptied
        /// so the next generator can index from zero.
        /// </summary>
        private void DoClear() {
            if (_itemAllTrans != null) {
                if (_currentItemWidgets!=null && _currentItemWidgets.Count>0) {
                    for (int i = 0; i < _currentItemWidgets.Count; i++) {
                        if (_currentItemWidgets[i]!=null) {
                            _currentItemWidgets[i].Dispose(false);
                        }
                    }
                    _currentItemWidgets.Clear();
                }
            }
            if (_itemAllTrans != null) {
                // Destroying the options root also removes the option objects that were children
                // of it.
                Object.Destroy(_itemAllTrans.gameObject);
            }
            if (_currentBarWidget != null) {
                _currentBarWidget.Dispose(false);
            }

            if (_barTrans != null) {
                // The bar object is destroyed after a 0.2 s delay instead of immediately.
                Object.Destroy(_barTrans.gameObject, 0.2f);
            }
        }

        /// <summary>
        /// The itemName argument is not used; every option, including the named one, loses
        /// interactivity.
        /// </summary>
        public void HideOtherItem(string itemName) {
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                _currentItemWidgets[i].SetIsCanInteractive(false);
            }
        }

        /// <summary>
        /// Right-answer animation: every other option in state HlTowerAnswerState.答对 slides onto
        /// the clicked option over 0.5 s and then disappears, while every remaining option is
        /// simply hidden.
        /// </summary>
        public void PlayRightProgress(HlTowerQuestionOptionBaseWidget item) {
            var targetPos = item.transform.position;
            var haveWrongMove = false;
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                var tmpItem = _currentItemWidgets[i];
                if (tmpItem != item) {
                    if (tmpItem.answerState==HlTowerAnswerState.答对 && tmpItem!=item) {
                        haveWrongMove = true;
                        tmpItem.transform.DOMove(targetPos, 0.5f).OnComplete(() => {
                            tmpItem.ForceHide();
                        }).SetLink(tmpItem.gameObject);
                    }
                    else {
                        tmpItem.HideItem();
                    }
                }
            }

            // The clicked option starts its own progress toward the boss position after 0.5 s if
            // any option slid, otherwise on the next DOTween update.
            DOTween.Sequence().AppendInterval(haveWrongMove?0.5f:0f).AppendCallback(() => {
                item.PlayRightProgress(_towerProxy.bossPos);
            }).SetLink(item.gameObject);
        }

        public void SetIsCanInteractive(bool enable) {
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                _currentItemWidgets[i].SetIsCanInteractive(enable);
            }
        }

        /// <summary>
        /// Only looks up the option whose transform name equals itemName and changes no state. With
        /// duplicate names the last match wins; with no match it returns null.
        /// </summary>
        public HlTowerQuestionOptionBaseWidget SetFinishState(string itemName) {
            HlTowerQuestionOptionBaseWidget item = null;
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                if (itemName==_currentItemWidgets[i].transform.name) {
                    item = _currentItemWidgets[i];
                }
            }

            return item;
        }

        /// <summary>
        /// True when at least one option is still clickable and CheckIsRight rejects its word, i.e.
        /// a wrong answer remains to be picked.
        /// </summary>
        public bool CheckHaveWrongOption() {
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                var option = _currentItemWidgets[i];
                if (option.CheckCanClick() && (!CheckIsRight(option.GetCurrentOptionWord()))) {
                    return true;
                }
            }

            return false;
        }
        
        public void ContinueQuestion() {
            _currentBarWidget.ResetState();
        }

        /// <summary>
        /// Returns the given word followed by up to targetCount-1 distinct words of one randomly
        /// chosen classification. Rows of the word's own classification are skipped, so if the
        /// random type equals the word's type the result is just the word itself.
        /// </summary>
        public List<string> GetClassifyWords(string word,int targetCount) {
            List<string> items = new List<string>();
            items.Add(word);
            string typeStr = _towerProxy.GetClassifyWordType(word);
            string randomType = _towerProxy.GetRandomClassifyType();
            List<string> allWords = new List<string>();
            IReadOnlyList<HlFenLei> HlFenLeis = Finder.All<HlFenLei>();
            for (int i = 0; i < HlFenLeis.Count; i++) {
                HlFenLei data = HlFenLeis[i];
                string dataType = data.TYPE;
                if (dataType!=typeStr && dataType==randomType) {
                    allWords.AddRange(data.Words);
                }
            }

            ListExtension.OutOfOrder(allWords);
            for (int i = 0; i < allWords.Count; i++) {
                // Stops adding once targetCount is reached. With too few candidates the list comes
                // back shorter than targetCount.
                if (items.Count<targetCount) {
                    string words = allWords[i];
                    if (items.Contains(words)==false) {
                        items.Add(words);
                    }
                }
            }
            
            return items;
        }
        
        /// <summary>
        /// Collects the target plus distractors in three passes: shuffled learned words, then the
        /// default pool with the same filters, then raw default words with no filter at all. The
        /// target always stays at index 0.
        /// </summary>
        private List<string> GetWordItems(WordLibrary targetWordLibrary, int targetCount,bool isExcludeSamePinyin=true,bool isNeedCheckDownload=true) {
            CheckDefaultList();
            List<string> items = new List<string>();
            items.Add(targetWordLibrary.WORD);
            
            List<string> learnedWordList = _homelandProxy.GetLearnedWordLists(true);
            ListExtension.OutOfOrder(learnedWordList);
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            for (int i = 0; i < learnedWordList.Count; i++) {
                WordLibrary modelData = _tableDataProxy.GetWordData(learnedWordList[i]);
                if (items.Contains(modelData.WORD)==false) {
                    if (isExcludeSamePinyin==false || targetWordLibrary.Pinyin!=modelData.Pinyin) {
                        // Only learned-list positions 0 to 15 can contribute. The break fires at
                        // the first later position that passes the duplicate and pinyin filters,
                        // whether or not earlier entries were added.
                        if (i>15) {
                            break;
                        }
                        // When the download check is on, a word is kept only when the segment
                        // proxy's CheckNeedUpdateSegment returns true for the word's segment name.
                        if (isNeedCheckDownload==false || segmentDownloadProxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(modelData.WORD),false)) {
                            items.Add(modelData.WORD);
                            if (items.Count >= targetCount) {
                                break;
                            }
                        }
                    }
                }
            }

            if (items.Count < targetCount) {
                for (int i = 0; i < _defaultWordList.Count; i++) {
                    WordLibrary modelData = _tableDataProxy.GetWordData(_defaultWordList[i]);
                    if (items.Contains(modelData.WORD)==false) {
                        if (isExcludeSamePinyin==false || targetWordLibrary.Pinyin!=modelData.Pinyin) {
                            items.Add(modelData.WORD);
                            if (items.Count >= targetCount) {
                                break;
                            }
                        }
                    }
                }
            }

            // Last resort: default words are appended without duplicate or pinyin checks, so this
            // pass can repeat words already present.
            if (items.Count < targetCount) {
                for (int i = 0; i < _defaultWordList.Count; i++) {
                    items.Add(_defaultWordList[i]);
                    XPI.Log.Info("找了15次 以及翻遍已学字默认字 都不够 直接补默认字"+_defaultWordList[i]);
                    if (items.Count >= targetCount) {
                        break;
                    }
                }
            }
            
            return items;
        }

        /// <summary>
        /// Builds the default pool once from the download word list, then appends default words not
        /// already in it. The pool is reshuffled on every call, so GetWordItems draws a different
        /// fallback order each time.
        /// </summary>
        private void CheckDefaultList() {
            if (_defaultWordList==null) {
                var learnedWordLists = _homelandProxy.GetDefaultWordLists();
                _defaultWordList = _homelandProxy.GetDefaultDownloadWordLists();
                for (int i = 0; i < learnedWordLists.Count; i++) {
                    var learnedWordList = learnedWordLists[i];
                    if (!_defaultWordList.Contains(learnedWordList)) {
                        _defaultWordList.Add(learnedWordList);
                    }
                }
            }
            ListExtension.OutOfOrder(_defaultWordList);
        }
        
        /// <summary>
        /// Returns the word followed by its look-alike characters up to targetCount. A "-" entry
        /// marks the end of the look-alikes; the list is then topped up with random distinct table
        /// words.
        /// </summary>
        private List<string> GetSameFormWordItems(string word, int targetCount) {
            List<string> items = new List<string>();
            items.Add(word);

            HlTongYinZiXingJinZi modelData = _tableDataProxy.GetHlTongYinZiXingJinZiData(word);
            for (int i = 0; i < modelData.Same_form.Length; i++) {
                if (modelData.Same_form[i]=="-") {
                    XPI.Log.Info("没有形近字 直接退出");
                    break;
                }
                items.Add(modelData.Same_form[i]);
                if (items.Count >= targetCount) {
                    return items;
                }
            }

            if (items.Count < targetCount) {
                XPI.Log.Info(string.Format("形近字不足，还需要补充选项个数：{0}", targetCount - items.Count));

                IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();
                int index;
                bool isRepeat = false;
                // Draws random table words until enough distinct ones exist. The loop ends only
                // once the table has yielded enough distinct words.
                while (items.Count < targetCount) {
                    isRepeat = false;
                    index = UnityEngine.Random.Range(0, allWords.Count);
                    for (int i = 0; i < items.Count; i++) {
                        if (items[i]==allWords[index].WORD) {
                            isRepeat = true;
                            break;
                        }
                    }

                    if (!isRepeat) {
                        items.Add(allWords[index].WORD);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Picks random table words whose word and structure both differ from all words chosen so
        /// far, including the target. Every returned word therefore has a distinct structure, and
        /// the table needs at least targetCount distinct structures.
        /// </summary>
        private List<string> GetGetDifferentJieGouWordItems(WordLibrary targetWordLibrary, int targetCount) {
            List<string> items = new List<string>();
            items.Add(targetWordLibrary.WORD);
            List<WordLibrary> modelDatasChose = new List<WordLibrary>();
            modelDatasChose.Add(targetWordLibrary);
            IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();
            int index;
            bool isRepeat = false;
            while (items.Count < targetCount) {
                isRepeat = false;
                index = UnityEngine.Random.Range(0, allWords.Count);
                for (int i = 0; i < modelDatasChose.Count; i++) {
                    if (modelDatasChose[i].WORD == allWords[index].WORD || modelDatasChose[i].WordStructure == allWords[index].WordStructure) {
                        isRepeat = true;
                        break;
                    }
                }

                if (!isRepeat) {
                    modelDatasChose.Add(allWords[index]);
                    items.Add(allWords[index].WORD);
                }
            }

            return items;
        }

        /// <summary>
        /// Fills single-character distractors for the term question. A candidate is rejected if it
        /// is any character of the term, repeats a chosen word, or shares its pinyin with the
        /// target or an earlier distractor.
        /// </summary>
        private List<string> GetGroupWordItems(WordLibrary targetWordLibrary, int targetCount, string wordGroup) {
            List<string> items = new List<string>();
            items.Add(targetWordLibrary.WORD);
            List<WordLibrary> modelDatasChose = new List<WordLibrary>();
            modelDatasChose.Add(targetWordLibrary);
            IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();

            // Splits the term into one-character strings so table words can be compared against
            // each character.
            char[] charArr = wordGroup.ToCharArray();
            string[] charStrArr = new string[charArr.Length];
            for (int j = 0; j < charArr.Length; j++) {
                charStrArr[j] = charArr[j].ToString();
            }

            int index;
            bool isRepeat = false;
            while (items.Count < targetCount) {
                isRepeat = false;
                index = Random.Range(0, allWords.Count);
                for (int i = 0; i < charStrArr.Length; i++) {
                    if (allWords[index].WORD == charStrArr[i]) {
                        isRepeat = true;
                        break;
                    }
                }

                if (!isRepeat) {
                    for (int i = 0; i < modelDatasChose.Count; i++) {
                        if (modelDatasChose[i].WORD == allWords[index].WORD || modelDatasChose[i].Pinyin == allWords[index].Pinyin) {
                            isRepeat = true;
                            break;
                        }
                    }
                }

                if (!isRepeat) {
                    modelDatasChose.Add(allWords[index]);
                    items.Add(allWords[index].WORD);
                }
            }

            return items;
        }

        /// <summary>
        /// Like GetGroupWordItems but yields terms: the given term first, then for each acceptable
        /// random word one of its terms chosen at random.
        /// </summary>
        private List<string> GetGroupWords(WordLibrary targetWordLibrary, int targetCount, string wordGroup) {
            List<string> items = new List<string>();
            items.Add(wordGroup);
            List<WordLibrary> modelDatasChose = new List<WordLibrary>();
            modelDatasChose.Add(targetWordLibrary);
            IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();

            char[] charArr = wordGroup.ToCharArray();
            string[] charStrArr = new string[charArr.Length];
            for (int j = 0; j < charArr.Length; j++) {
                charStrArr[j] = charArr[j].ToString();
            }

            int index;
            bool isRepeat = false;
            while (items.Count < targetCount) {
                isRepeat = false;
                index = Random.Range(0, allWords.Count);
                for (int i = 0; i < charStrArr.Length; i++) {
                    if (allWords[index].WORD == charStrArr[i]) {
                        isRepeat = true;
                        break;
                    }
                }

                if (!isRepeat) {
                    for (int i = 0; i < modelDatasChose.Count; i++) {
                        if (modelDatasChose[i].WORD == allWords[index].WORD || modelDatasChose[i].Pinyin == allWords[index].Pinyin) {
                            isRepeat = true;
                            break;
                        }
                    }
                }

                if (!isRepeat) {
                    // A single random term of the candidate is tried; if it is not two characters
                    // long, the word is dropped and the loop draws again. Candidate words need a
                    // non-empty Terms array.
                    string term = allWords[index].Terms[Random.Range(0, allWords[index].Terms.Length)];
                    if (term.Length == 2) {
                        modelDatasChose.Add(allWords[index]);
                        items.Add(term);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Looks up each character's pinyin with a linear scan of the word table. Characters
        /// missing from the table leave a null entry.
        /// </summary>
        private string[] GetWordTermPinyin(string wordTerm) {
            string[] pinyins = new string[wordTerm.Length];
            IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();
            string singleWord;
            for (int i = 0; i < wordTerm.Length; i++) {
                singleWord = wordTerm[i].ToString();
                for (int j = 0; j < allWords.Count; j++) {
                    if (allWords[j].WORD == singleWord) {
                        pinyins[i] = allWords[j].Pinyin;
                        break;
                    }
                }
            }

            return pinyins;
        }

        /// <summary>
        /// Picks one substitute character: a random look-alike when the first look-alike entry is
        /// not "-", otherwise a random homophone, otherwise a random table word.
        /// </summary>
        private string GetCuoBieZiWordItem(string word) {
            HlTongYinZiXingJinZi modelData = _tableDataProxy.GetHlTongYinZiXingJinZiData(word);
            if (modelData.Same_form[0] == "-") {
                XPI.Log.Info(word + "没有形近字");
                if (modelData.Homophone[0] == "-") {
                    XPI.Log.Info(word + "没有同音字,随便从错别字表找个吧");
                    IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();
                    // The index starts at 1 so that stepping back one on a clash with the word
                    // still stays in range.
                    int randomIndex = Random.Range(1, allWords.Count);
                    if (word == allWords[randomIndex].WORD) {
                        randomIndex--;
                    }

                    return allWords[randomIndex].WORD;
                }
                else {
                    return modelData.Homophone[Random.Range(0, modelData.Homophone.Length)];
                }
            }
            else {
                return modelData.Same_form[Random.Range(0, modelData.Same_form.Length)];
            }
        }
        
        /// <summary>
        /// Returns the target term followed by two-character terms from random words other than
        /// targetWord. From each drawn word, only its first term not already in the list is taken,
        /// and the loop ends only after count entries exist.
        /// </summary>
        private List<string> GetBuJuZiItems(string targetWord, string targetGroup, int count) {
            List<string> items = new List<string>();
            items.Add(targetGroup);
            IReadOnlyList<WordLibrary> allWords = Finder.All<WordLibrary>();
            while (items.Count<count) {
                int index = Random.Range(0,allWords.Count);
                if (allWords[index].WORD!=targetWord) {
                    for (int i = 0; i < allWords[index].Terms.Length; i++) {
                        if (allWords[index].Terms[i].Length == 2 && items.Contains(allWords[index].Terms[i])==false)
                        {
                            items.Add(allWords[index].Terms[i]);
                            break;
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Shows every option at once, the same thing the 记忆字卡 bar callback does for that type.
        /// </summary>
        private void ShowAllItems() {
            for (int i = 0; i < _currentItemWidgets.Count; i++) {
                _currentItemWidgets[i].ShowItem();
            }
        }

        /// <summary>
        /// Default board: visible at 696×257. The null check covers calls made before InitFinder
        /// has found the board.
        /// </summary>
        public void SetNormalState() {
            if (_barBgRect==null) {
                return;
            }

            _barBgRect.gameObject.SetActive(true);
            _barBgRect.sizeDelta = new Vector2(696, 257);
        }

        /// <summary>
        /// Wider 837×257 board. Unlike SetNormalState it has no null check, so it must run after
        /// InitFinder.
        /// </summary>
        public void SetSentenceState() {
            _barBgRect.gameObject.SetActive(true);
            _barBgRect.sizeDelta = new Vector2(837, 257);
        }

        /// <summary>
        /// Classification generator: like the 找茬 setup, the bar is on an empty object and the board
        /// is hidden, while four classification words fill the options.
        /// </summary>
        private async UniTask Generate_FL() {
            _barTrans = Object.Instantiate(new GameObject(), _barBgRect).transform;
            _currentBarWidget = AddWidget<HlTowerFLBarWidget>(_barTrans);
            var assetLoadResult = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/选项/单字选择栏(四).prefab", Token);

            if (!IsDisposed && assetLoadResult.IsLoaded) {
                _barBgRect.gameObject.SetActive(false);
                _itemAllTrans = Object.Instantiate(assetLoadResult.Result, _itemContainer).transform;
                _itemAllTrans.GetComponent<RectTransform>().anchoredPosition = Vector2.up*110;
                var targetString = _currentQuestionData.targetWords[0];
                var groupWords = GetClassifyWords(targetString,4);
                // The bar receives the target and groupWords[1], the first distractor taken before
                // the shuffle. GetClassifyWords must therefore return at least two words.
                _currentBarWidget.InitQuestionBar(new[] {_currentQuestionData.targetWords[0],groupWords[1]});
                ListExtension.OutOfOrder(groupWords);
                // Each child reads groupWords[i], so the options prefab may have no more children
                // than GetClassifyWords returned words.
                for (int i = 0; i < _itemAllTrans.childCount; i++) {
                    Transform child = _itemAllTrans.GetChild(i);
                    _currentItemWidgets.Add(AddWidget<HlTowerFLItemWidget>(child));
                    _currentItemWidgets[i].InitData(groupWords[i], _currentQuestionData.questionType,
                        _currentBarWidget.OnInteractiveCallback, _currentBarWidget.OnContinueCallback);
                    _currentItemWidgets[i].InitClickData();
                    _currentItemWidgets[i].ShowItem();
                }
            }
        }
    }
}
