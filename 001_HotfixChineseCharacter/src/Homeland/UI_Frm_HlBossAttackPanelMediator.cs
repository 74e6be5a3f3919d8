/*
 * Runs the quiz side of a homeland boss attack: it builds a fixed sequence of question types, and
 * on each notification it draws a learned word, adjusts the type, and shows the matching question
 * bar. _questionTypes and _currentTypeIndex are shared state. ShowQuestion, CheckAddition and the
 * cheat settings may rewrite the entry at the current index, and only a correct answer in
 * AnswerCallback advances the index. Answers feed a streak counter and the proxy's success and
 * failure counts, and the attack finishes on the last correct answer or when the proxy reports the
 * failure limit. Separate notices play the success and failure performances, including spending
 * flowers. OnInitWidget must run before any notice arrives, because it fills the proxies, the
 * widget dictionary and the type sequence.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlBossAttackPanelMediator : ViewMediator
    {
        /// <summary>
        /// Name passed to the base mediator at construction.
        /// </summary>
        public const string NAME = "UI_Frm_HlBossAttackPanelMediator";
        
        /// <summary>
        /// View passed in at construction; the cast yields null if the component is a different
        /// type.
        /// </summary>
        private readonly UI_Frm_HlBossAttackPanelView _view;

        /// <summary>
        /// Proxies resolved by string key in OnInitWidget; they stay null until then.
        /// </summary>
        private GameProxy _gameProxy;
        private ConfigProxy _configProxy;
        private TableDataProxy _tableDataProxy;
        private SegmentProxy _segmentProxy;
        private SegmentDownloadProxy _downloadProxy;
        private HlMainLandProxy _mainLandProxy;
        
        /// <summary>
        /// Caches one bar widget per question type; CheckQuestionDic creates each entry the first
        /// time its type is shown and reuses it afterwards.
        /// </summary>
        private Dictionary<AttackQuestionType, HlAttackQuestionBarBaseWidget> _questionDic;
        private HlAttackBackPanelWidget _attackBackPanelWidget;
        private HlNormalClickBaseWidget _backButton;
        
        /// <summary>
        /// The per-run type sequence from SetQuestionType, indexed by _currentTypeIndex; entries
        /// can be overwritten while the run is in progress.
        /// </summary>
        private AttackQuestionType[] _questionTypes;
        private int _currentTypeIndex;
        /// <summary>
        /// A pool of candidate words drawn without replacement; it is refilled only when null or
        /// empty, or replaced when a drawn word's segment still needs downloading.
        /// </summary>
        private List<string> _learnedWords;
        /// <summary>
        /// Consecutive correct answers: a wrong answer resets it to 0, and values 3 and 6 trigger
        /// the combo panel.
        /// </summary>
        private int _rightCount;
        private bool _isFinish;
        private bool _isSuccess;
        
        /// <summary>
        /// Debug cheat group registered in InitCheat and removed in OnRemoved.
        /// </summary>
        private Cheat.ICheatGroup _group;
        /// <summary>
        /// An empty string means no forced word; any other value replaces the drawn word in
        /// ShowQuestion.
        /// </summary>
        private string _cheatWord;
        /// <summary>
        /// AttackQuestionType.空 means no forced type; any other value overwrites the current
        /// sequence entry.
        /// </summary>
        private AttackQuestionType _cheatQuestionType;

        
        public UI_Frm_HlBossAttackPanelMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_HlBossAttackPanelView;
        }

        /// <summary>
        /// Every name listed here must match a branch in HandleNotices, or that notice is received
        /// but ignored.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> list = new List<string>();
			list.Add("hllandbossattackcmds_attack_scene_effect");
			list.Add("hllandbossattackcmds_show_attack_question");
			list.Add("hllandbossattackcmds_answer_attack_question");
			list.Add("hllandbossattackcmds_continue_answer_after_fail");
			list.Add("hllandbossattackcmds_attack_fail_perform_repair");
			list.Add("hllandbossattackcmds_attack_success_perform");
            return list;
        }

        /// <summary>
        /// Sends each notice to its handler. The attack-effect and answer notices cast args[0] to
        /// bool, so they must be sent with a boolean first argument.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "hllandbossattackcmds_attack_scene_effect")
            {
                AttackEffect((bool)args[0]);
                return;
            }
            
            if (name == "hllandbossattackcmds_show_attack_question")
            {
                ShowQuestion();
                return;
            }
            
            if (name == "hllandbossattackcmds_answer_attack_question")
            {
                AnswerCallback((bool)args[0]);
                return;
            }

            if (name == "hllandbossattackcmds_continue_answer_after_fail")
            {
                ContinueAnswerAfterFail();
                return;
            }
            
            if (name == "hllandbossattackcmds_attack_fail_perform_repair")
            {
                AttackFailPerform();
                return;
            }
            
            if (name == "hllandbossattackcmds_attack_success_perform")
            {
                AttackSuccessPerform();
                return;
            }
        }

        public override void OnInitData()
        {
            
        }

        /// <summary>
        /// Resolves the proxies, wires the back button, opens the combo window without awaiting it,
        /// sets up the base panel from the "底板" child, then builds the question sequence and
        /// cheats. SetQuestionType reads _mainLandProxy, so the proxies must be assigned first.
        /// </summary>
        public override void OnInitWidget()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            _downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            _mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy");

            _backButton = AddWidget<HlNormalClickBaseWidget>(_view.Back.transform);
            _backButton.SetClickCallback(() =>
            {
                // The back button sends the generic back command, leaving navigation to whoever
                // handles it.
                AppCore.Facade.SendNotification("appcmd_back");
            });
            
            AppCore.UI.ShowAsync(UIs.WndCombo);

            _attackBackPanelWidget = AddWidget<HlAttackBackPanelWidget>(_view.QuestionPanel.transform.Find("底板"));
            _attackBackPanelWidget.InitPanel();
            
            _questionDic = new Dictionary<AttackQuestionType, HlAttackQuestionBarBaseWidget>();
            SetQuestionType();

            _rightCount = 0;
            
            InitCheat();
        }

        /// <summary>
        /// Registers two debug fields: a question-type picker listing every enum name, including 空,
        /// which the callback parses back into the enum, and a free-text word. Both start at their
        /// "no cheat" values.
        /// </summary>
        private void InitCheat()
        {
            _cheatWord = string.Empty;
            _cheatQuestionType = AttackQuestionType.空;
            List<Cheat.Entry> list = new List<Cheat.Entry>
            {
                Cheat.Entry.ListOptionsField("题目类型", _cheatQuestionType.ToString(), Enum.GetNames(typeof(AttackQuestionType)),
                    (type) =>
                    {
                        _cheatQuestionType = (AttackQuestionType)Enum.Parse(typeof(AttackQuestionType), type);
                    }),
                
                Cheat.Entry.StringField("设置抽题字（设置不满足当前题型条件会报错）", _cheatWord, (word) =>
                {
                    _cheatWord = word;

                }, false),
            };
            _group = Cheat.GetGroup("boss进攻", true);
            _group.AddCheats(list);
        }

        /// <summary>
        /// Builds the type sequence from category codes: 1 for characters, 2 for words and 3 for
        /// sentences. Each category draws from the front of its own pool and refills the pool only
        /// when it is empty, so a refill's members are all used before any repeats. With the paid
        /// pattern, the three character slots (0, 2, 5) use each of the three character types once,
        /// the three word slots use three of the four word types, and the two sentence slots use
        /// both sentence types.
        /// </summary>
        private void SetQuestionType()
        {
            int[] baseTypes;
            // Free checkpoints get six questions, all character questions; paid checkpoints get
            // eight questions across all three categories.
            if (_mainLandProxy.isInFreeCheckpoint)
            {
                Log.Info("免费阶段 只看图识字和听音辨字 只有六题");
                baseTypes = new int[6] { 1, 1, 1, 1, 1, 1};
            }
            else
            {
                Log.Info("付费阶段 都考 八题");
                baseTypes = new int[8] { 1, 2, 1, 2, 3, 1, 2, 3};
            }
            
            _questionTypes = new AttackQuestionType[baseTypes.Length];
            
            List<AttackQuestionType> characterPool = new List<AttackQuestionType>();
            List<AttackQuestionType> wordPool = new List<AttackQuestionType>();
            List<AttackQuestionType> sentencePool = new List<AttackQuestionType>();

            for (int i = 0; i < baseTypes.Length; i++)
            {
                switch (baseTypes[i])
                {
                    case 1:
                        if (characterPool.Count == 0)
                        {
                            // In the free stage the character pool has only two types, so the six
                            // draws refill it three times and each consecutive pair of slots (0-1,
                            // 2-3, 4-5) contains both types once.
                            if (_mainLandProxy.isInFreeCheckpoint)
                            {
                                characterPool = new List<AttackQuestionType>()
                                {
                                    AttackQuestionType.看图识字,
                                    AttackQuestionType.听音辨字,
                                };
                            }
                            else
                            {
                                characterPool = new List<AttackQuestionType>()
                                {
                                    AttackQuestionType.看图识字, 
                                    AttackQuestionType.听音辨字判断题, 
                                    AttackQuestionType.听音辨字, 
                                };
                            }
                            
                            // The pool is reordered once per refill, so the order within each
                            // refill varies while its membership stays fixed.
                            characterPool.OutOfOrder();
                        }
                        _questionTypes[i] = characterPool[0];
                        characterPool.RemoveAt(0);
                        break;

                    case 2:
                        if (wordPool.Count == 0)
                        {
                            wordPool = new List<AttackQuestionType>()
                            {
                                AttackQuestionType.看图选词, 
                                AttackQuestionType.看图填词, 
                                AttackQuestionType.听音选词, 
                                AttackQuestionType.听音填词, 
                            };
                            
                            wordPool.OutOfOrder();
                        }
                        _questionTypes[i] = wordPool[0];
                        wordPool.RemoveAt(0);
                        break;

                    case 3:
                        if (sentencePool.Count == 0)
                        {
                            sentencePool = new List<AttackQuestionType>()
                            {
                                AttackQuestionType.选字填句, 
                                AttackQuestionType.选词填句,
                            };
                            
                            sentencePool.OutOfOrder();
                        }
                        _questionTypes[i] = sentencePool[0];
                        sentencePool.RemoveAt(0);
                        break;
                }
            }

            // Restarts the run from the first entry of the new sequence.
            _currentTypeIndex = 0;
        }


        protected override void OnRegistered()
        {
            
        }

        /// <summary>
        /// Unregisters the cheat group so its fields do not outlive this mediator.
        /// </summary>
        protected override void OnRemoved()
        {
            Cheat.RemoveGroup(_group);
        }

        private void AttackEffect(bool isShow)
        {
            _view.AttackEffect.SetActive(isShow);
        }

        /// <summary>
        /// 展示题目
        /// </summary>
        private void ShowQuestion()
        {
            // Guards against a show request after the last question: the index wraps back to 0 and
            // the sequence repeats instead of going out of range.
            if (_currentTypeIndex >= _questionTypes.Length)
            {
                Log.Error($"{_currentTypeIndex} 大于限定值{_questionTypes.Length} 检查检查");
                _currentTypeIndex = 0;
            }
            
            // 作弊筛题型
            if (_cheatQuestionType != AttackQuestionType.空)
            {
                Log.Info($"当前选择作弊题型：{_cheatQuestionType}", UnityEngine.Color.red);
                _questionTypes[_currentTypeIndex] = _cheatQuestionType;
            }
            
            Log.Info($"当前选中index：{_currentTypeIndex} 类型：{_questionTypes[_currentTypeIndex]}");
            // A word is always drawn and removed from the pool, even when a cheat word replaces it
            // below.
            WordLibrary wordLibrary = GetQuestionWord();
            
            // 作弊筛字
            if (_cheatWord != string.Empty)
            {
                Log.Info("当前选择作弊字" + _cheatWord, UnityEngine.Color.red);
                // A cheat word must suit the current type; the code does not check it and passes
                // it straight on.
                wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(_cheatWord);
            }
            
            // 选句题型 如果例句没有目标词组 替换为选字
            if (_questionTypes[_currentTypeIndex] == AttackQuestionType.选词填句)
            {
                if (!wordLibrary.Sentences[0].Contains(wordLibrary.Terms[0]))
                {
                    _questionTypes[_currentTypeIndex] = AttackQuestionType.选字填句;
                    Log.Info($"选词填句中备选句子：{wordLibrary.Sentences[0]} 不包含目标词组：{wordLibrary.Terms[0]} 更换题型为：{_questionTypes[_currentTypeIndex]}");
                }
            }
            
            // 筛选资源是否存在
            CheckAddition(wordLibrary);

            CheckQuestionDic();
            
            // The base panel fade and the bar's show both start with the same 0.5 second duration.
            _attackBackPanelWidget.FadeShowPanel(0.5f, null);
            _questionDic[_questionTypes[_currentTypeIndex]].ShowBar(0.5f, wordLibrary);
        }

        /// <summary>
        /// Creates the bar widget for the current type on first use. Each widget is bound to the
        /// QuestionPanel child whose name is the enum member's name, so renaming a member or a
        /// child breaks the lookup. A new widget is told whether this is a free checkpoint and then
        /// initialized; a type with no case, such as 空, is left out and only logged.
        /// </summary>
        private void CheckQuestionDic()
        {
            if (!_questionDic.ContainsKey(_questionTypes[_currentTypeIndex]))
            {
                Log.Info("还没有注册过这个类型 初始化一下");
                switch (_questionTypes[_currentTypeIndex])
                {
                    case AttackQuestionType.看图识字:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackKTSZBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.听音辨字:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackTYBZBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.听音辨字判断题:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackTYBZPDBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.看图选词:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackKTXCBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.看图填词:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackKTTCBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.听音选词:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackTYXCBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.听音填词:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackTYTCBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.选词填句:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackXCTJBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                    case AttackQuestionType.选字填句:
                        _questionDic.Add(_questionTypes[_currentTypeIndex], AddWidget<HlAttackXZTJBarWidget>(_view.QuestionPanel.transform.Find($"{_questionTypes[_currentTypeIndex]}")));
                        break;
                    
                }

                if (_questionDic.ContainsKey(_questionTypes[_currentTypeIndex]))
                {
                    _questionDic[_questionTypes[_currentTypeIndex]].SetIsInFreeCheckpoint(_mainLandProxy.isInFreeCheckpoint);
                    _questionDic[_questionTypes[_currentTypeIndex]].InitBarData();
                }
                else
                {
                    Log.Error($"不存在类型字典：{_questionTypes[_currentTypeIndex]} 检查检查");
                }
            }
        }
        
        
        /// <summary>
        /// 获取问题字
        /// </summary>
        /// <returns></returns>
        private WordLibrary GetQuestionWord()
        {
            // Refills the pool from the learned-word list whenever it is missing or used up, so
            // each word comes up once per refill.
            if (_learnedWords == null || _learnedWords.Count == 0)
            {
                _learnedWords = new List<string>(AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetLearnedWordLists(true));
            }
            // Random.Range with integer bounds excludes the upper bound, so any index of the list
            // can be picked. Removing by WORD keeps the word from being drawn again until the next
            // refill.
            var wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(_learnedWords[UnityEngine.Random.Range(0, _learnedWords.Count)]);
            _learnedWords.Remove(wordLibrary.WORD);
            // If the drawn word's segment still needs downloading, the pool is replaced with the
            // words of the previous five lessons, or the default download list if those are empty,
            // and one word is drawn from that pool. The new word is not checked again.
            if (_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetTargetWordSegmentName(wordLibrary.WORD), false))
            {
                _learnedWords = new List<string>(AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetPreviousLessonWord(5));
                if (_learnedWords.Count == 0)
                {
                    _learnedWords = new List<string>(AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetDefaultDownloadWordLists());
                }
                wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(_learnedWords[UnityEngine.Random.Range(0, _learnedWords.Count)]);
                _learnedWords.Remove(wordLibrary.WORD);
            }
            Log.Info("选择抽取字：" + wordLibrary.WORD);
            return wordLibrary;
        }

        /// <summary>
        /// 检查附加资源
        /// </summary>
        private void CheckAddition(WordLibrary word)
        {
            Log.Info($"检查{word.WORD} 附加资源 课程{word.GetLessonId(word.Lesson)}");

            if (_questionTypes[_currentTypeIndex] == AttackQuestionType.看图选词 || _questionTypes[_currentTypeIndex] == AttackQuestionType.看图填词)
            {
                Log.Info($"符合附加资源筛选类型 进行筛选判断");
                if (_segmentProxy.GetLessonWordAdditionAssetsIsHas(word.GetLessonId(word.Lesson)))
                {
                    Log.Info($"存在图片类型 判断是不是有这个附加资源片段");
                    if (_downloadProxy.CheckNeedUpdateSegment(_segmentProxy.GetWordAdditionAssets(word.WORD), false))
                    {
                        Log.Info($"不存在这个附加资源片段 直接进入转换环节");
                    }
                    else
                    {
                        Log.Info($"存在这个附加片段 直接抽取");
                        return;
                    }
                }
                else
                {
                    Log.Info($"不存在图片类型 直接进入转换环节");
                }
                
                // 这个里面的附加资源不存在则进行转化
                if (_changeIndex == 0)
                {
                    _questionTypes[_currentTypeIndex] = AttackQuestionType.听音选词;
                    _changeIndex = 1;
                }
                else
                {
                    _questionTypes[_currentTypeIndex] = AttackQuestionType.听音填词;
                    _changeIndex = 0;
                }
                Log.Info($"强制转化当前字的抽取题型 转化为：{_questionTypes[_currentTypeIndex]}");
            }
            else
            {
                Log.Info($"不属于附加资源筛类型 跳出");
            }
        }
        
        private int _changeIndex;

        /// <summary>
        /// 回答问题回调接口
        /// </summary>
        /// <param name="isRight">是否答对</param>
        private async void AnswerCallback(bool isRight)
        {
            if (isRight)
            {
                _rightCount++;
                _mainLandProxy.UpdateCurSuccessCount(1);
                Log.Info($"答对了 连对次数：{_rightCount}");

                if (_currentTypeIndex == _questionTypes.Length - 1)
                {
                    SetFinishState(true);
                }

                // 右面连对三次 弹出连对 弹3秒 连对倍数
                if (_rightCount == 3 || _rightCount == 6)
                {
                    AppCore.Facade.SendNotification("homelandcmds_show_combo_panel", _rightCount);
                    await UniTask.DelaySeconds(3.6f + _rightCount * 0.1f);
                    // The mediator may be destroyed during the await, so nothing touches the view
                    // once that happens.
                    if (this.Destroyed)
                    {
                        return;
                    }
                }
                
                _questionDic[_questionTypes[_currentTypeIndex]].HideBar();
                _attackBackPanelWidget.FadeHidePanel();
                // Advanced only after hiding, because the hide looks up the bar by the current
                // index.
                _currentTypeIndex++;
            }
            else
            {
                _rightCount = 0;
                _mainLandProxy.UpdateCurFailCount(1);
                Log.Info("答错了 连对重置");

                if (_mainLandProxy.CheckIsMaxFailCount())
                {
                    SetFinishState(false);
                }

                if (_mainLandProxy.CheckIsMaxFailCount())
                {
                    // At the failure limit the open question is ended and its bar and panel are
                    // hidden, because no further answer will follow.
                    _questionDic[_questionTypes[_currentTypeIndex]].UpdateQuestionEnd();
                    _questionDic[_questionTypes[_currentTypeIndex]].HideBar();
                    _attackBackPanelWidget.FadeHidePanel();
                }
            }
            
            AppCore.Facade.SendNotification("hllandbossattackcmds_complete_attack_question", isRight, _rightCount);
        }

        /// <summary>
        /// Marks the boss attack as complete, reports the finish with the answer result as the
        /// second argument, and sets the attack type to 无. It is called both on finishing the last
        /// question correctly and on reaching the failure limit.
        /// </summary>
        private void SetFinishState(bool isRight)
        {
            AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").CompleteBossAttack();
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendVillainFinish(true, isRight);
            _mainLandProxy.UpdateBossAttackType(BossAttackType.无);
            Log.Info("完成boss进攻答题环节 直接发送采集点");
        }
        
        /// <summary>
        /// 继续答题
        /// </summary>
        private void ContinueAnswerAfterFail()
        {
            Log.Info($"继续答题");
        }

        /// <summary>
        /// Plays the shared result effect, then turns off two of its child objects so only the rest
        /// of the effect stays visible.
        /// </summary>
        private void AttackSuccessPerform()
        {
            EffectPlayer.Play("通用结算彩带01");
            _view.EffectPlayer.transform.parent.Find("通用结算彩带01/Eff_caiqi").gameObject.SetActive(false);
            _view.EffectPlayer.transform.parent.Find("通用结算彩带01/Eff_caiqi (1)").gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Failure performance: it waits for the Length returned by the voice playback, places the
        /// character at its spawn point's position, scale and rotation, then moves it to the
        /// display point in 0.65 seconds. After that it rotates the character to zero and goes on
        /// to the flower check. Each wait is followed by a Destroyed check, so the sequence stops
        /// if the panel is closed.
        /// </summary>
        private async void AttackFailPerform()
        {
            var isShowing = true;

            await UniTask.DelaySeconds(Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02063.ogg", false).Length);
            if (Destroyed)
            {
                return;
            }
            
            isShowing = true;
            var dida = _view.DiDaPoint.transform.Find("小嘀嗒");
            Transform start = _view.DiDaPoint.transform.Find("小嘀嗒出生点");
            Transform center = _view.DiDaPoint.transform.Find("小嘀嗒展示点");
            dida.position = start.position;
            dida.localScale = start.localScale;
            dida.localEulerAngles = start.localEulerAngles;
            dida.gameObject.SetActive(true);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03046.ogg", false);
            // SetLink ties the tween to the character's GameObject. The loop below polls every 0.1
            // seconds until OnComplete clears the flag.
            dida.DOMove(center.position, 0.65f).SetLink(dida.gameObject).OnComplete(() => isShowing = false);
            while (isShowing)
            {
                await UniTask.DelaySeconds(0.1f);
                if (Destroyed)
                {
                    return;
                }
            }

            dida.DOLocalRotate(Vector3.zero, 0.125f).SetLink(dida.gameObject).OnComplete(() => isShowing = false);
            while (isShowing)
            {
                await UniTask.DelaySeconds(0.02f);
                if (Destroyed)
                {
                    return;
                }
            }

            CheckFlyFlower(dida);
        }

        /// <summary>
        /// Hides the player info hint and refreshes it before reading the flower count, so the
        /// branch uses the current value. Any positive count takes the spending performance; zero
        /// or less goes straight to the spell.
        /// </summary>
        private void CheckFlyFlower(Transform role)
        {
            _view.PlayerInfo_Widget.SetHintPartActive(false);
            _view.PlayerInfo_Widget.UpdateInfo();
            if (_view.PlayerInfo_Widget.GetCurrentFlower() > 0)
            {
                FlowerEnoughPerform(role, _view.PlayerInfo_Widget.GetCurrentFlower());
            }
            else
            {
                FlowerNotEnoughPerform(role);
            }
        }

        /// <summary>
        /// Slides the player info in and waits for it. It then deducts up to ten flowers in the
        /// game proxy at once and flies one flower clone per deducted flower to the character. When
        /// the last clone lands, it plays the rescue spell, waits 2.8 seconds, hides the character
        /// and sends the stop-building-effect notice.
        /// </summary>
        private async void FlowerEnoughPerform(Transform role, int currentFlowerCount)
        {
            var isShowing = true;

            Animator buildAnim = role.Find("太一_NOani_0").GetComponent<Animator>();
            var effectPlayer = _view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>();

            Log.Info("小红花足够 触发消耗小红花表现");
            ShowPlayerInfo(() => isShowing = false);
            while (isShowing)
            {
                await UniTask.DelaySeconds(0.1f);
                if (Destroyed)
                {
                    return;
                }
            }

            isShowing = true;
            // Deducts at most 10 flowers: with 4 flowers count is 4, and with 25 it is 10.
            var count = 10;
            if (currentFlowerCount < count)
            {
                count = currentFlowerCount;
            }
            Log.Info($"目标扣除小红花数：{count}");
            // The game proxy is reduced by the whole amount up front; the displayed number counts
            // down one at a time as each clone starts in FlyFlower.
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlReduceFlower(count);
            Transform moveFlower = _view.PlayerInfo.transform.Find("MoveIcon");
            
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03048.ogg", false);
            // The caller passes only positive counts. If count were zero, no clone would clear the
            // flag, so it is cleared here to keep the wait below from looping forever.
            if (count <= 0)
            {
                Log.Error("检查一下 flowerCount不大于0");
                isShowing = false;
            }
            
            for (int i = 0; i < count; i++)
            {
                Transform tempMoveFlower = UnityEngine.Object.Instantiate(moveFlower.gameObject, moveFlower.parent).transform;
                // Only the first clone's arrival plays the feedback effect and only the last
                // clone's arrival ends the wait, so the callbacks run once per performance rather
                // than once per flower.
                FlyFlower(tempMoveFlower, role, i, i == 0, i == count - 1,() =>
                {
                    effectPlayer.Play("小红花反馈特效");
                }, () =>
                {
                    isShowing = false;
                });
            }

            while (isShowing)
            {
                await UniTask.DelaySeconds(0.02f);
                if (Destroyed)
                {
                    return;
                }
            }
            
            // The flower title is refreshed only after every clone has landed.
            AppCore.Facade.SendNotification("homelandcmds_update_flower_title");
            Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02056.ogg", false);
            buildAnim.SetTrigger("救场施法");
            effectPlayer.Play("角色旋转特效");
            effectPlayer.Play("施法特效");
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03049.ogg", false);
            await UniTask.DelaySeconds(2.8f);
            if (Destroyed)
            {
                return;
            }
            buildAnim.gameObject.SetActive(false);
            
            AppCore.Facade.SendNotification("hllandbossattackcmds_stop_building_effect");
        }

        /// <summary>
        /// Starts one flower clone after index × 0.05 seconds, so with 10 flowers the last one
        /// starts at 0.45 seconds. Each start lowers the displayed count by 1 and moves the
        /// reduction effect up to the clone's parent, so it no longer sits under the clone that is
        /// hidden on arrival. The clone grows to 1.5 over 0.9 seconds while curving in 0.35 seconds
        /// to a point 100 units up and back from the role. On arrival it is hidden and the first or
        /// last callback runs; the last one also slides the player info out.
        /// </summary>
        private void FlyFlower(Transform moveFlower, Transform role, int index, bool isFirst, bool isLast, Action firstMoveEndCallback, Action lastMoveEndCallback)
        {
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _view.PlayerInfo_Widget.ReduceFlower(1, false);
                moveFlower.gameObject.SetActive(true);
                    
                var eff = moveFlower.Find("小红花UI栏数字扣减特效");
                eff.SetParent(moveFlower.parent);
                App.Main.EffectManager.ShowHolders(eff.name, eff.gameObject);
                moveFlower.Find("CheatFlowerEffect").gameObject.SetActive(true);
                App.Main.EffectManager.ShowHolders("通用小红花拖尾_Holder", moveFlower.Find("CheatFlowerEffect/通用小红花拖尾_Holder").gameObject);

                moveFlower.DOScale(1.5f, 0.9f).SetLink(moveFlower.gameObject);
                Babybus.CodingTools.CurveMover.Move(moveFlower.gameObject,
                    role.position + (Vector3.up * 100 + Vector3.back * 100), 0.35f,
                    () =>
                    {
                        moveFlower.gameObject.SetActive(false);
                        if (isFirst)
                        {
                            firstMoveEndCallback?.Invoke();
                        }

                        if (isLast)
                        {
                            HidePlayerInfo();
                            lastMoveEndCallback?.Invoke();
                        }
                    },
                    UnityEngine.Random.Range(-0.5f, 0.5f));
            }, index * 0.05f);
        }
        
        /// <summary>
        /// Used when no flowers are left: the spell plays at once with no flower flight. It waits
        /// 2.7 seconds, then hides the character and sends the same stop-building-effect notice as
        /// the flower path.
        /// </summary>
        private async void FlowerNotEnoughPerform(Transform role)
        {
            bool isShowing = true;

            Animator buildAnim = role.Find("太一_NOani_0").GetComponent<Animator>();
            var effectPlayer = _view.EffectPlayer.GetComponent<App.Main.Effects.EffectPlayer>();

            Log.Info("小红花不足 直接触发施法");
            buildAnim.SetTrigger("施法");
            effectPlayer.Play("施法特效");
            // The Animator on the character's own 施法特效 child is disabled, leaving the effect
            // player's spell effect to play.
            role.Find("施法特效").GetComponent<Animator>().enabled = false;
            Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02056.ogg", false);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03049.ogg", false);
            
            await UniTask.DelaySeconds(2.7f);
            if (Destroyed)
            {
                return;
            }
            
            buildAnim.gameObject.SetActive(false);
            AppCore.Facade.SendNotification("hllandbossattackcmds_stop_building_effect");
        }
        
        /// <summary>
        /// Moves the view to the last sibling so the panel draws above its siblings, then slides
        /// the player info up to y = 100 in 0.1 seconds and runs the callback when the slide ends.
        /// DOKill stops a hide still in progress so the two tweens do not fight.
        /// </summary>
        private void ShowPlayerInfo(Action action)
        {
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03047.ogg", false);
            _view.transform.SetAsLastSibling();
            _view.PlayerInfo_Widget.RectTransform.DOKill();
            _view.PlayerInfo_Widget.RectTransform.DOAnchorPosY(100f, .1f).SetLink(_view.PlayerInfo).OnComplete(() => action?.Invoke());
        }

        /// <summary>
        /// 奖励用过信息类面板
        /// </summary>
        private void HidePlayerInfo(float delayTime = 0f)
        {
            _view.PlayerInfo_Widget.RectTransform.DOKill();
            _view.PlayerInfo_Widget.RectTransform.DOAnchorPosY(-200f, .25f).SetDelay(delayTime).SetLink(_view.PlayerInfo);
        }

        /// <summary>
        /// Member names are used as strings in two places: the cheat picker lists and parses them,
        /// and CheckQuestionDic finds each bar's child object by name. Renaming a member therefore
        /// affects both. 空 is the "no forced type" value.
        /// </summary>
        public enum AttackQuestionType
        {
            看图识字,
            听音辨字判断题,
            听音辨字,
            看图选词,
            看图填词,
            听音选词,
            听音填词,
            选词填句,
            选字填句,
            空,
        }
    }
}
