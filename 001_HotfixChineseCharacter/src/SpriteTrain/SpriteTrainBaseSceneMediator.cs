/*
 * Runs one sprite training round: it picks and loads a sprite, asks a series of questions, records
 * right and wrong answers, and then shows a settlement or changes scene according to the review
 * type. Setup runs through OnInitData, OnInitWidget and OnRegistered. OnFinalCall then starts
 * StartProcess, which waits for the sprite, the extra resources and the UI before calling Init and
 * the Process loop. Each question runs UpdateExam, then waits until HasRespond clears
 * _isWaitingAnswer, then plays right or wrong feedback; the loop ends when the finished count on
 * SpriteTrainCommonProxy reaches QuestionCount. Named coroutines, a token ring and the saved
 * multi-touch setting are released in OnRemoved.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;
using UnityEngine.Video;
using static XPI.Res;
using Babybus.CodingTools;
using Hotfix.ChineseCharacter.UnitTesting;
using Hotfix.Scripts.Settlement.Args;
using UnityEngine.EventSystems;
using Hotfix.ChineseCharacter.Download;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Holds the shared question loop, sprite animations, word audio gating and settlement logic.
    /// Its virtual members (Init, Process, UpdateExam, SelectedRight, SelectedMistake,
    /// FinishProcess, LoadOther, AutoPlayTipAudio and the remote control bindings) are the points
    /// where derived mediators change behaviour.
    /// </summary>
    public class SpriteTrainBaseSceneMediator : SceneMediator
    {
        /// <summary>
        /// 当前精灵形态数据
        /// </summary>
        protected SpriteData _currentTrainSprite = new SpriteData();
        /// <summary>
        /// View component cast from the constructor argument. It is null when the view is not a
        /// SpriteTrainBaseSceneView, and most methods use it directly, so the mediator has to be
        /// built with that view type.
        /// </summary>
        protected SpriteTrainBaseSceneView lok;
        protected SpriteTrainAudioWidget _audioWidget;
        protected TrainSpiteWidget _spriteWidget;
        /// <summary>
        /// _proxy and _spriteTrainCommonProxy are set in OnInitData. The CurLink, QuestionCount and
        /// ReviewType getters also fetch them lazily, so those properties work even when read
        /// before initialisation.
        /// </summary>
        protected TrainingProxy _proxy;
        protected SpriteTrainCommonProxy _spriteTrainCommonProxy;
        /// <summary>
        /// Fetched only for the 随堂练习 and 识字表错字复习 review types in OnInitData and null otherwise,
        /// which is why several calls on it use the null-conditional operator.
        /// </summary>
        protected WordTableCommonProxy _wordTableProxy;
        private StorageLearningDataProxy _learningDataProxy;
        private StorageTrainDataProxy _trainDataProxy;
        /// <summary>
        /// Receives the review enter, in, finish, loss and interaction events sent at the start and
        /// end of a round.
        /// </summary>
        private SharjahEventProxy _sharjahProxy;
        /// <summary>
        /// Current stage of the training flow. It is stored on SpriteTrainCommonProxy rather than
        /// here, so this mediator reads and writes the value held by that proxy. Process,
        /// UpdateExam and HasRespond move it between StartTraining, PauseTraining, GuideComplete
        /// and CompleteTraining.
        /// </summary>
        protected TrainingLinkType CurLink
        {
            get
            {
                if (_spriteTrainCommonProxy == null)
                {
                    _spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
                }

                return _spriteTrainCommonProxy.curLink;
            }
            set
            {
                if (_spriteTrainCommonProxy == null)
                {
                    _spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
                }

                _spriteTrainCommonProxy.curLink = value;
            }
        }

        /// <summary>
        /// Number of questions in the round, read from TrainingProxy. It bounds the Process loop
        /// and is the denominator of the 0.5 pass ratio used for 学习限制.
        /// </summary>
        protected int QuestionCount
        {
            get
            {
                if (_proxy == null)
                {
                    _proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                }

                return _proxy.questionCount;
            }
        }

        protected TrainingReviewType ReviewType
        {
            get
            {
                if (_proxy == null)
                {
                    _proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                }

                return _proxy.reviewType;
            }
        }

        /// <summary>
        /// 标题音效播放完毕才播放点击正确反馈
        /// </summary>
        protected bool _isPlayAddEffectInProcess = true;

        /// <summary>
        /// 是否允许播放提示
        /// </summary>
        protected bool _isAllowPlayTip = true;

        /// <summary>
        /// 等待回答标志
        /// </summary>
        protected bool _isWaitingAnswer = false;

        /// <summary>
        /// 是否选择到正确答案
        /// </summary>
        protected bool _isCorrect = false;
        
        /// <summary>
        /// 是否还原过影子父节点
        /// </summary>
        protected bool _isShadowParentNull = false;

        /// <summary>
        /// 是否答对过
        /// </summary>
        protected bool _isAnswerRight = true;

        /// <summary>
        /// 完成加载其它资源标志
        /// </summary>
        protected bool _isLoadOtherDone = true;

        /// <summary>
        /// 精灵魔法中
        /// </summary>
        protected bool _isInMagic = false;

        /// <summary>
        /// 影子初始角度
        /// </summary>
        protected Vector3 _shadowOriAngle;

        /// <summary>
        /// 影子初始大小
        /// </summary>
        protected Vector3 _shadowOriScale;

        /// <summary>
        /// 当前练习的字
        /// </summary>
        protected string _currentWord;
        
        /// <summary>
        /// 当前练习的词组或短句
        /// </summary>
        protected string _curWordGroupOrSentence;
        
        /// <summary>
        /// 类型
        /// </summary>
        protected TrainingItemType _trainingType;

        /// <summary>
        /// 答题类型
        /// </summary>
        protected PlayType _playType;
        
        /// <summary>
        /// 泛音播放时长 - 5s
        /// </summary>
        protected readonly float _voiceLoopTime = 5;
        
        /// <summary>
        /// 播放当前选中精灵答案ID
        /// </summary>
        protected int _currentAnswerID;
        
        /// <summary>
        /// 错误次数
        /// </summary>
        protected readonly int _errorValue = 3;
        
        /// <summary>
        /// 当前错误次数
        /// </summary>
        protected int _currentWrongCount = 1;
        
        /// <summary>
        /// 多点触控开关
        /// </summary>
        private bool _isMultiTouchEnabled;
        /// <summary>
        /// Duration in seconds of the sprite's drop into place and of the shadow's grow-in, which
        /// run together. JumpOver is scheduled at 80% of it, which is 0.4 s.
        /// </summary>
        private readonly float _fallTime = 0.5f;
        
        /// <summary>
        /// 是否加载完UI
        /// </summary>
        private bool _isFinishLoadUI = false;
        /// <summary>
        /// Set by LoadSprite once the sprite prefab and its animator are ready. StartProcess waits
        /// on it together with _isLoadOtherDone and _isFinishLoadUI.
        /// </summary>
        private bool _isLoadSpriteDone;
        /// <summary>
        /// Local scale applied to the sprite each time InitSprite places it. OnInitData sets it to
        /// one.
        /// </summary>
        private Vector3 _spriteLocalScale;
        /// <summary>
        /// Owner object passed to the scene coroutine system for every coroutine that StartCor
        /// adds. It is disposed in OnRemoved.
        /// </summary>
        private ISObject _refSObject;
        
        /// <summary>
        /// 协程ID
        /// </summary>
        private Dictionary<string, ILRSCoroutine.CoroutineID> _coroutineIDs = null;

        /// <summary>
        /// Correct-answer words the player got wrong in the 汉字复习练习库, 识字表错字复习 and 学习限制 review types,
        /// kept without duplicates. The settlement methods mark these words as not right.
        /// </summary>
        private List<string> _wrongWords = null;
        /// <summary>
        /// IDs of owned sprites whose download segment needs no update. The list is built once, on
        /// the first GetSpriteId call that gets past the word-table check.
        /// </summary>
        private List<string> _allCouldUseSprites = null;
        /// <summary>
        /// IDs not yet picked in the current cycle. GetSpriteId draws from this list and refills it
        /// from _allCouldUseSprites when it is empty.
        /// </summary>
        private List<string> _unUsedSprites = null;
        /// <summary>
        /// ID picked by the previous GetSpriteId call. A refill leaves it out, so the same sprite
        /// is not shown twice in a row when more than one sprite is usable.
        /// </summary>
        private string _lastTimeSprite = null;
        /// <summary>
        /// Token环
        /// </summary>
        private TokenRing _tokenRing;

        /// <summary>
        /// Keeps the view as lok. All proxies and widgets are fetched later, in OnInitData and
        /// OnInitWidget.
        /// </summary>
        public SpriteTrainBaseSceneMediator(string mediatorName, object viewComponent = null) : base(mediatorName,
            viewComponent)
        {
            lok = viewComponent as SpriteTrainBaseSceneView;
        }

        /// <summary>
        /// 注册代理
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            // Supplies a new SpriteTrainCommonProxy for this scene. The question counters, the
            // current link and the training game data used below are kept on that proxy.
            List<IProxy> proxies = new List<IProxy>();
            proxies.Add(new SpriteTrainCommonProxy());

            return proxies;
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // No commands are registered for this scene.
            return null;
        }

        /// <summary>
        /// 监听通知
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // Every name here has a matching case in HandleNotices; a name added here without a
            // case there would be received and ignored.
            List<string> nts = new List<string>();
            nts.Add("spritetraincommoncmds_finish_load_ui");
            nts.Add("opengiftcommoncmds_play_word_clip");
            nts.Add("spritetraincommoncmds_specila_play_word_audio");
            nts.Add("spritetraincommoncmds_play_word_audio");
            nts.Add("spritetraincommoncmds_reset_play_tip_audio_loop_time");
            nts.Add("_segmentsettlementcmds_all_settlement_end");
            nts.Add("spritetraincommoncmds_show_settlement_on_limit_learn");
            return nts;
        }

        /// <summary>
        /// 处理通知
        /// </summary>
        /// <param name="name">通知名</param>
        /// <param name="args">参数</param>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "spritetraincommoncmds_finish_load_ui":
                {
                    _isFinishLoadUI = true;
                    break;
                }
                case "opengiftcommoncmds_play_word_clip":
                case "spritetraincommoncmds_specila_play_word_audio":
                {
                    // The gift clip notice and the special word audio notice both carry the word
                    // text as their first argument. Both go through SpecialPlayWordsAudio, which
                    // also allows playback during the guide step.
                    SpecialPlayWordsAudio((string)args[0]);
                    break;
                }
                case "spritetraincommoncmds_play_word_audio":
                {
                    // Goes through PlayWordsAudio, which plays only while IsCanPlayAudio holds.
                    PlayWordsAudio((string)args[0]);
                    break;
                }
                case "spritetraincommoncmds_reset_play_tip_audio_loop_time":
                {
                    _audioWidget.ResetPlayTipAudioLoopTime();
                    break;
                }
                case "_segmentsettlementcmds_all_settlement_end":
                {
                    // After the last settlement screen closes, the review type decides where to
                    // go: back to the word table, to the map with the review type reset, or to the
                    // room scene for every other type.
                    switch (ReviewType)
                    {
                        case TrainingReviewType.识字表错字复习:
                            _wordTableProxy.BackToWordTable();
                            break;
                        case TrainingReviewType.学习限制:
                            _proxy.ReSetReviewType();
                            SendNotification("appcmd_open_map");
                            break;
                        default:
                            _proxy.EnterRoomScene();
                            break;
                    }
                    break;
                }
                case "spritetraincommoncmds_show_settlement_on_limit_learn":
                {
                    // Shows the settlement with the 专项练习 share type, which is also the default in
                    // ShowSettlementOnExercise.
                    ShowSettlementOnExercise(ShareType.专项练习);
                    break;
                }
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void OnInitData()
        {
            // The token ring, coroutine table and coroutine owner created here are used by
            // CreateNewSprite and StartCor. OnRemoved stops the coroutines and disposes the owner
            // and the ring.
            _tokenRing = TokenRing.Create();
            _coroutineIDs = new Dictionary<string, ILRSCoroutine.CoroutineID>();
            _refSObject = new SObjectInternal();
            _proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            _spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
            if(ReviewType == TrainingReviewType.随堂练习 || ReviewType == TrainingReviewType.识字表错字复习)
            {
                _wordTableProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
            }
            _learningDataProxy = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
            _trainDataProxy = AppCore.Facade.GetProxy<StorageTrainDataProxy>("StorageTrainDataProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            // Game data is looked up by the lowercase name of _trainingType, so that field must
            // hold the scene's training type before this runs. PlayType is then parsed from the
            // data's PlayType string.
            _spriteTrainCommonProxy.trainingGameData =
            Finder.Get<TrainingGameData>(_trainingType.ToString().ToLower());
            _playType = ChineseCharacterUtility.GetEnumByString<PlayType>(_spriteTrainCommonProxy.trainingGameData.PlayType);
            _spriteLocalScale = Vector3.one;
            // The shadow's angle and scale are captured from the view before anything changes
            // them. ShowSpriteShadow restores the angle and grows the shadow back to this scale
            // each time the sprite is placed.
            _shadowOriAngle = lok.Shadow_Transform.eulerAngles;
            _shadowOriScale = lok.Shadow_Transform.localScale;
            _wrongWords = new List<string>();
            // Cheat settings are read only in the editor or in a debug build. Cheat runs after
            // _playType is known because it adds that play type to the word table's question
            // types.
            if (Sys.Info.IsEditor || Sys.Info.IsDebugBuild)
            {
                Cheat();
            }

            // The 学习限制 type shows the back button window on entry.
            if (_proxy.reviewType == TrainingReviewType.学习限制)
            {
                AppCore.UI.ShowAsync(UIs.FrmBack, true, false, true);
            }
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        public override void OnInitWidget()
        {
            // The audio widget lives on its own new GameObject. Its delegate is PlayWordsAudio, so
            // any word playback the widget triggers still has to pass IsCanPlayAudio.
            _audioWidget = AddWidget<SpriteTrainAudioWidget>(new GameObject("SpriteTrainAudio").transform);
            _audioWidget.SetDelegate(PlayWordsAudio);
            SpriteTrainCommonProxy spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
            // A cheat sprite ID, when set, overrides the random pick. If cheating is on but no ID
            // is set, or cheating is off, GetSpriteId chooses the sprite.
            if (spriteTrainCommonProxy.isCheat)
            {
                if (string.IsNullOrEmpty(spriteTrainCommonProxy.cheatSpriteId))
                {
                    _currentTrainSprite = Finder.Get<SpriteData>(GetSpriteId().ToLower());
                }
                else
                {
                    _currentTrainSprite = Finder.Get<SpriteData>(spriteTrainCommonProxy.cheatSpriteId.ToLower());
                }
            }
            else
            {
                _currentTrainSprite = Finder.Get<SpriteData>(GetSpriteId().ToLower());
            }

            // LoadSprite runs asynchronously and sets _isLoadSpriteDone when it finishes; nothing
            // here waits for it.
            LoadSprite();
        }

        protected override void OnRegistered()
        {
            // The previous multi-touch setting is saved so that OnRemoved can restore it;
            // multi-touch stays off while the scene is alive.
            _isMultiTouchEnabled = Input.multiTouchEnabled;
            Input.multiTouchEnabled = false;
            // On TV devices this unbinds the item buttons and hides the remote cursor; on other
            // devices it does nothing.
            HideCursor();
            BindTVButton();
        }

        public override void OnFinalCall()
        {
            // For 汉字复习自选 the round's title voice plays first, and StartProcess begins only after
            // it ends. All other types start at once.
            if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
            {
                PlayTitle(() =>
                {
                    StartCor("StartProcess", StartProcess());
                });
            }
            else
            {
                StartCor("StartProcess", StartProcess());
            }

            if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
            {
                // The interaction-link enter event is sent only for the first item of a
                // self-chosen review. Every item sends its own review-in event with the game's
                // name.
                if (_proxy.autoData.IsFirstItem())
                {
                    _sharjahProxy.SendReviewEnter(SharjahEventProxy.AutoReivewLink.互动);
                }
                _sharjahProxy.SendReviewIn(SharjahEventProxy.ReviewEnter.自选复习, _spriteTrainCommonProxy.trainingGameData.CName);
            }
            else if (_proxy.reviewType == TrainingReviewType.汉字复习练习库)
            {
                _sharjahProxy.SendReviewIn(SharjahEventProxy.ReviewEnter.练习库, _spriteTrainCommonProxy.trainingGameData.CName);
            }
        }

        protected override void OnRemoved()
        {
            // Stops, by name, every coroutine started through StartCor. The dictionary entries
            // themselves are not removed here.
            if (null != _coroutineIDs)
            {
                foreach (var coroutine in _coroutineIDs)
                {
                    RemoveCor(coroutine.Key);
                    XPI.Log.Info($"移除协程 Key: {coroutine.Key}, Value: {coroutine.Value}");
                }
            }
            // Restores the multi-touch setting saved in OnRegistered, then disposes the coroutine
            // owner and the token ring.
            Input.multiTouchEnabled = _isMultiTouchEnabled;
            _refSObject?.Dispose();
            _tokenRing?.Dispose();
        }

        /// <summary>
        /// 开始流程
        /// </summary>
        public virtual void Init()
        {
            // Called once from StartProcess after all three loading flags are set. It shows the
            // sprite and opens the consecutive likes window; because it is virtual, overrides can
            // extend it.
            InitSprite();
            AppCore.UI.ShowAsync(UIs.WndContinuousLikes);
        }

        /// <summary>
        /// 播放环节标题
        /// </summary>
        /// <param name="callback">回调</param>
        private async void PlayTitle(Action callback)
        {
            // A null voice path skips loading and playback, and the callback runs straight away.
            string voicePath = _proxy.GetTitleVoicePath(_trainingType);
            if (null != voicePath)
            {
                var audioRes = await AppCore.Res.LoadAsync<AudioClip>(voicePath);
                // The mediator can be removed while the clip loads; if that happened, nothing is
                // played after the await.
                if (false == Destroyed)
                {
                    if (null != audioRes)
                    {
                        Audio.Voice.Play(audioRes.Result.name, audioRes.Result);
                        // Waiting for the clip length means the callback starts after the voice
                        // has finished, for example 2.5 s for a 2.5 s clip. A cancelled delay is
                        // suppressed, so it still falls through to the callback.
                        await UniTask.Delay(TimeSpan.FromSeconds(audioRes.Result.length)).SuppressCancellationThrow();
                    }
                }
            }

            // The callback runs in every path, including when no voice was found and when the
            // mediator was destroyed during loading.
            if (callback != null)
            {
                callback();
            }
            
        }

        /// <summary>
        /// 开始流程协程
        /// </summary>
        /// <returns></returns>
        private IEnumerator StartProcess()
        {
            // Polls once per frame until the sprite, any extra resources and the UI are all ready.
            // _isLoadOtherDone starts as true, so it blocks only if something sets it to false,
            // and then until it is set back to true.
            while (!_isLoadSpriteDone || !_isLoadOtherDone || !_isFinishLoadUI)
            {
                yield return null;
            }
            Init();
            // Process starts as its own named coroutine, so OnRemoved can stop it by name.
            StartCor("Process", Process());
        }

        /// <summary>
        /// 开始流程协程
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator Process()
        {
            // The finished count is reset before the loop. HasRespond advances it, and the loop
            // repeats until it reaches QuestionCount, so a question retried after a wrong answer
            // does not add to it.
            _spriteTrainCommonProxy.FinishExamCount = 0;
            while (_spriteTrainCommonProxy.FinishExamCount < QuestionCount)
            {
                yield return UpdateExam();
                // The flag is set only after UpdateExam has prepared the question. HasRespond
                // clears it, which releases the wait below.
                _isWaitingAnswer = true;
                while (_isWaitingAnswer)
                {
                    yield return null;
                }

                // While feedback plays, the link is PauseTraining, which makes IsCanPlayAudio
                // refuse word audio.
                CurLink = TrainingLinkType.PauseTraining;
                if (_isCorrect)
                {
                    yield return SelectedRight();
                    // _isPlayAddEffectInProcess starts as true; when it is false, the score effect
                    // is skipped here.
                    if (_isPlayAddEffectInProcess)
                    {
                        yield return PlayAddEffect();
                    }
                }
                else
                {
                    yield return SelectedMistake();
                }
            }

            // Reached once FinishExamCount reaches QuestionCount. The finish effect runs before
            // FinishCurrentItem chooses the settlement.
            CurLink = TrainingLinkType.CompleteTraining;
            yield return FinishProcess();
            FinishCurrentItem();
        }

        /// <summary>
        /// 更新考题内容协程
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerator UpdateExam()
        {
            // The play-loop time on the audio widget is reset both before and after the question
            // changes.
            _audioWidget.playAudioLoopTime = 0;
            // With IsWrong3Times, a word can be asked up to three times. A new word is drawn after
            // a right answer or after the third attempt; otherwise the attempt count goes up and
            // the test list is reordered around the same word. For example, a wrong answer on
            // attempt 1 gives count 2 and a retry, and another wrong answer gives count 3 and a
            // retry. A third wrong answer finishes the question in HasRespond, and the next call
            // resets the count to 1 with a new word.
            if (_spriteTrainCommonProxy.IsWrong3Times)
            {
                if (_isAnswerRight || _currentWrongCount >= _errorValue)
                {
                    _currentWrongCount = 1;
                    _spriteTrainCommonProxy.GenerateExamChinese(_playType, (word, group) =>
                    {
                        _currentWord = word;
                        _curWordGroupOrSentence = group;
                        _audioWidget.SetCurWordText(_currentWord, _curWordGroupOrSentence);
                    });
                }
                else
                {
                    //取反
                    _currentWrongCount++;
                    _spriteTrainCommonProxy.OutOfOrderCurrentTestList(_currentWord);
                }
            }
            else
            {
                // Without IsWrong3Times, every question draws a new word and the attempt count
                // stays at 1.
                _currentWrongCount = 1;
                _spriteTrainCommonProxy.GenerateExamChinese(_playType, (word, group) =>
                {
                    _currentWord = word;
                    _curWordGroupOrSentence = group;
                    _audioWidget.SetCurWordText(_currentWord, _curWordGroupOrSentence);
                });
            }
            
            // WordGroup and WordStone questions load audio for the group or sentence; every other
            // play type loads audio for the single word. Only WordStone passes true as the fourth
            // argument.
            if (_playType == PlayType.WordGroup)
            {
                _audioWidget.GetCurrentAudioClipAsync(_curWordGroupOrSentence, _spriteTrainCommonProxy.GetWord(), true, false, null);
            }
            else if (_playType == PlayType.WordStone)
            {
                _audioWidget.GetCurrentAudioClipAsync(_curWordGroupOrSentence, _spriteTrainCommonProxy.GetWord(), true, true, null);
            }
            else
            {
                _audioWidget.GetCurrentAudioClipAsync(_currentWord, _spriteTrainCommonProxy.GetWord(), true, false, null);
            }

            // The UI is sent the new group or sentence. The link then becomes StartTraining, which
            // together with _isWaitingAnswer lets IsCanPlayAudio allow word audio.
            SendNotification("spritetraincommoncmds_update_ui", _curWordGroupOrSentence);
            _audioWidget.playAudioLoopTime = 0;
            _audioWidget.ResetPlayTipAudioLoopTime();
            CurLink = TrainingLinkType.StartTraining;
            yield return null;
        }

        /// <summary>
        /// 选择正确协程
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerator SelectedRight()
        {
            // The next UpdateExam reads _isAnswerRight to decide whether to draw a new word.
            _isAnswerRight = true;
            SendNotification("spritetraincommoncmds_answer_right_ui");
            yield return null;
        }

        /// <summary>
        /// 选择错误协程
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerator SelectedMistake()
        {
            // The recorded wrong word is the word of the correct answer, taken from the current
            // test list at RightAnswerID, not the option the player picked.
            var wrongWord = _spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID].WORD;
            // The learning data records the wrong word for every review type except 随堂练习 and
            // 识字表错字复习.
            if (_proxy.reviewType != TrainingReviewType.随堂练习 &&
                _proxy.reviewType != TrainingReviewType.识字表错字复习)
            {
                _learningDataProxy.SetTrainWrongWord(_playType, wrongWord);
            }
            
            // 随堂练习 records the word on the word table proxy, and the three listed types collect it
            // in _wrongWords for the settlement screen. Other types add nothing at this step.
            if (_proxy.reviewType == TrainingReviewType.随堂练习)
            {
                _wordTableProxy?.RecordWrongWord(_spriteTrainCommonProxy.CurrentTestList[_spriteTrainCommonProxy.RightAnswerID]
                    .WORD);
            }
            else if (_proxy.reviewType == TrainingReviewType.汉字复习练习库 ||
                     _proxy.reviewType == TrainingReviewType.识字表错字复习 ||
                     _proxy.reviewType == TrainingReviewType.学习限制)
            {
                if (false == _wrongWords.Contains(wrongWord))
                {
                    _wrongWords.Add(wrongWord);
                }
            }
            // Marks the answer as wrong. When IsWrong3Times is on, the next UpdateExam retries the
            // same word until the attempt limit is reached.
            _isAnswerRight = false;
            SendNotification("spritetraincommoncmds_answer_wrong_ui");
            yield return null;
        }

        /// <summary>
        /// 完成考题
        /// </summary>
        /// <param name="answerID">答案ID</param>
        protected void HasRespond(int answerID)
        {
            // Any tip audio that is playing stops as soon as an answer arrives.
            _audioWidget.StopTipAudio();
            bool isGuideAnswer = false;
            // An answer given during the guide step first takes one off the finished count and
            // moves the link to GuideComplete. A right guide answer then adds one back, so it
            // leaves the count unchanged and does not use up a question.
            if (CurLink == TrainingLinkType.WaitGuideComplete)
            {
                _spriteTrainCommonProxy.FinishExamCount--;
                CurLink = TrainingLinkType.GuideComplete;
                isGuideAnswer = true;
            }
            
            _currentAnswerID = answerID;

            // For 汉字复习自选, each answer is also reported to the auto data with the current word and
            // whether it was right.
            if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
            {
                _proxy.autoData.FinishQuestion(_currentWord, answerID == _spriteTrainCommonProxy.RightAnswerID);
            }

            if (answerID == _spriteTrainCommonProxy.RightAnswerID)
            {
                _isCorrect = true;
                // Consecutive likes count from 1 to 6 and then restart: at 6, the next right
                // answer resets the count to 0 and then increments it to 1. A wrong answer resets
                // it to 0.
                if(_proxy.continueLikesNum >= 6)
                {
                    _proxy.continueLikesNum = 0;
                }
                _proxy.continueLikesNum++;
                Log.Info("_proxy.continueLikesNum" + _proxy.continueLikesNum,Color.cyan);
                //字词匹配回答错误后会再来一次声音(100%),所以此时答对也不增加考题次数
                if (isGuideAnswer == false)
                {
                    // The word table proxy counts right answers only when IsWrong3Times is on, and
                    // the proxy exists only for the two word-table review types.
                    if (_spriteTrainCommonProxy.IsWrong3Times)
                    {
                        _wordTableProxy?.CountAnswer(ReviewType, true);
                    }

                    // With IsWrong3Times, a right answer outside the guide step adds to the right
                    // count only on the first attempt. A right answer on attempt 2 or 3 finishes
                    // the question without scoring. Without IsWrong3Times, every right answer
                    // scores.
                    if (_spriteTrainCommonProxy.IsWrong3Times)
                    {
                        if (_currentWrongCount == 1)
                        {
                            _spriteTrainCommonProxy.AddRightExamCount();
                        }
                    }
                    else
                    {
                        _spriteTrainCommonProxy.AddRightExamCount();
                    }
                    // A right answer outside the guide step finishes the question here.
                    _spriteTrainCommonProxy.FinishExamCount++;
                }
                else
                {
                    _spriteTrainCommonProxy.FinishExamCount++;
                }
            }
            else
            {
                _isCorrect = false;
                _proxy.continueLikesNum = 0;
                // With IsWrong3Times, a wrong answer finishes the question only on the third
                // attempt, once _currentWrongCount has reached 3; earlier wrong answers leave the
                // question open for a retry. Without IsWrong3Times, each wrong answer finishes the
                // question.
                if (_spriteTrainCommonProxy.IsWrong3Times)
                {
                    _wordTableProxy?.CountAnswer(ReviewType, false, _spriteTrainCommonProxy.GetWord());
                    if (_currentWrongCount >= _errorValue)
                    {
                        _spriteTrainCommonProxy.FinishExamCount++;
                    }
                }
                else
                {
                    _spriteTrainCommonProxy.FinishExamCount++;
                }
            }
            
            // Clearing this releases the wait in Process, which then plays right or wrong feedback
            // according to _isCorrect.
            _isWaitingAnswer = false;
        }

        /// <summary>
        /// 播放加分特效
        /// </summary>
        /// <returns></returns>
        protected IEnumerator PlayAddEffect()
        {
            // The sprite head's world position is converted to screen coordinates for the progress
            // tail effect. After tailTime seconds, the progress bar is told to move up.
            Vector3 pos = _spriteWidget.GetSpriteHeadPos().position;
            pos = lok.MainCamera_Camera.WorldToScreenPoint(pos);
            SendNotification("spritetraincommoncmds_play_progress_tail", pos);
            yield return Coro.Wait(_spriteTrainCommonProxy.tailTime);
            SendNotification("spritetraincommoncmds_progress_up", true);
        }

        /// <summary>
        /// 派发完成特效协程
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerator FinishProcess()
        {
            // Virtual hook; the base version only sends the finished effect notice and waits one
            // frame.
            SendNotification("spritetraincommoncmds_play_finished_effect");
            yield return null;
        }

        /// <summary>
        /// 完成整个环节
        /// </summary>
        protected async void FinishCurrentItem()
        {
            // Waits 0.2 s of real time, which ignores the time scale. Cancellation through the
            // mediator's token is suppressed, and the Destroyed check below stops any further
            // work.
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), DelayType.Realtime, cancellationToken: Token).SuppressCancellationThrow();
            if (false == Destroyed)
            {
                _sharjahProxy.SendReviewInteractHit(_spriteTrainCommonProxy.trainingGameData.CName, _spriteTrainCommonProxy.idx,
                    _spriteTrainCommonProxy.reviewType, _spriteTrainCommonProxy.RightExamCount, _spriteTrainCommonProxy.FinishExamCount);
                // Every review type except 汉字复习自选 adds one review time here; the self-chosen type
                // adds it only when its last item finishes.
                if (_proxy.reviewType != TrainingReviewType.汉字复习自选)
                {
                    AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").AddReviewTimes();
                }
                // What follows depends on the review type: 随堂练习 shows a report when the word table
                // exercise is finished, and 识字表错字复习 and 汉字复习练习库 show a settlement. 学习计划 returns to
                // the map, 汉字复习自选 moves to the next chosen item or settles, and 学习限制 draws cards
                // or settles.
                if (_proxy.reviewType == TrainingReviewType.随堂练习)
                {
                    if( _wordTableProxy.WordTableFinishExercise())
                    {
                        SendNotification("spritetraincommoncmds_show_report");
                    }

                }
                else if (_proxy.reviewType == TrainingReviewType.识字表错字复习)
                {
                    ShowSettlementOnWrong();
                }
                else if (_proxy.reviewType == TrainingReviewType.学习计划)
                {
                    // Requests a game data sync, resets the review type and opens the map.
                    SendNotification("nativeloginmanagercmds_check_send_game_data");
                    _proxy.ReSetReviewType();
                    SendNotification("appcmd_open_map");
                }
                else if (_proxy.reviewType == TrainingReviewType.汉字复习练习库)
                {
                    ShowSettlementOnExercise();
                    _sharjahProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.练习库, _spriteTrainCommonProxy.trainingGameData.CName, true);
                }
                else if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
                {
                    // The current item is marked finished and the next one is fetched; null means
                    // the whole self-chosen review is done.
                    var data = _proxy.autoData;
                    data.FinishItem();
                    TrainAutoItemData index = data.GetCurrentItem();

                    if (index == null)
                    {
                        AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").AddReviewTimes();
                        // The last item settles the whole review across all of its items and adds
                        // one review time.
                        ShowSettlementOnAuto(data);
                        _sharjahProxy.SendReviewLoss(SharjahEventProxy.AutoReivewLink.互动, true);
                    }
                    else
                    {
                        // Otherwise the next item's training scene is entered, passing a callback
                        // that enters the room scene.
                        _proxy.AutoEnterTrainScene(index, () =>
                        {
                            _proxy.EnterRoomScene();
                        });
                    }

                    _sharjahProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.自选复习,  _spriteTrainCommonProxy.trainingGameData.CName, true);
                }
                else if (_proxy.reviewType == TrainingReviewType.学习限制)
                {
                    // Passing needs at least half the questions right, and the float cast avoids
                    // integer division. With 10 questions, 5 right gives 0.5 and opens card
                    // drawing; 4 right gives 0.4 and shows the settlement.
                    if ((float)_spriteTrainCommonProxy.RightExamCount / QuestionCount >= 0.5f)
                    {
                        AppCore.UI.Show(UIs.WndDrawCards, new ShowDrawCardArgs
                        {
                            drawType = DrawCardType.学习限制,
                            rightNum = _spriteTrainCommonProxy.RightExamCount
                        });
                    }
                    else
                    {
                        ShowSettlementOnExercise();
                    }
                }
            }
        }

        #region 协程管理与结算

        /// <summary>
        /// Starts a coroutine under a name and returns its new ID. Any coroutine already stored
        /// under that name is stopped first, so each name has at most one coroutine started here
        /// running.
        /// </summary>
        public ILRSCoroutine.CoroutineID StartCor(string name, IEnumerator cor)
        {
            RemoveCor(name);
            // The coroutine is added to the current scene, with _refSObject as its owner.
            var id = ILRSTunnel.CurrentScene.Coroutine.Add(_refSObject, cor);
            if (_coroutineIDs.ContainsKey(name))
            {
                _coroutineIDs[name] = id;
            }
            else
            {
                _coroutineIDs.Add(name, id);
            }

            return id;
        }

        /// <summary>
        /// Stops the coroutine stored under the name, if there is one; unknown names and null IDs
        /// are ignored. The entry stays in the dictionary and is overwritten by the next StartCor
        /// with that name.
        /// </summary>
        public void RemoveCor(string name)
        {
            if (_coroutineIDs.ContainsKey(name))
            {
                var id = _coroutineIDs[name];
                if (id != null)
                {
                    ILRSTunnel.CurrentScene.Coroutine.Remove(id);
                }
                
            }
        }

        /// <summary>
        /// Settlement for 识字表错字复习. The word list is the word table's exclusive exercise words
        /// without duplicates, and the right count and total come from this round.
        /// </summary>
        private async void ShowSettlementOnWrong()
        {
            SettlementData settlementData = new SettlementData();
            settlementData.shareType = ShareType.随堂练习;
            settlementData.rightCount = _spriteTrainCommonProxy.RightExamCount;
            settlementData.sum = QuestionCount;
            List<string> wordList = new List<string>();
            // Keeps the first-seen order while dropping duplicates, so isRights lines up index by
            // index with words.
            for (int i = 0; i < _wordTableProxy.exclusiveExerciseWords.Count; i++)
            {
                if (!wordList.Contains(_wordTableProxy.exclusiveExerciseWords[i]))
                {
                    wordList.Add(_wordTableProxy.exclusiveExerciseWords[i]);
                }
            }

            settlementData.words = wordList.ToArray();
            bool isChange = false;
            settlementData.isRights = new bool[wordList.Count];
            // A word counts as right unless it is in _wrongWords. Right words are removed from the
            // stored wrong-word list, and storage is saved once at the end only if at least one
            // removal reported a change.
            for (int i = 0; i < wordList.Count; i++)
            {
                if (_wrongWords.Contains(wordList[i]))
                {
                    settlementData.isRights[i] = false;
                }
                else
                {
                    settlementData.isRights[i] = true;
                    if (_learningDataProxy.RemoveWordInAllWrongWord(wordList[i], false))
                    {
                        isChange = true;
                    }
                }
            }

            if (isChange)
            {
                _learningDataProxy.Save();
            }
            StorageGameDataProxy gameDataProxy =
                AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            settlementData.oriFlowers = gameDataProxy.SpriteBall;
            // TrainingProxy computes the flowers earned from the right count and the total, and
            // they are added to the stored sprite ball count only when positive. oriFlowers keeps
            // the count from before the addition.
            settlementData.flowerSum = _proxy.GetFlowers(settlementData.rightCount, settlementData.sum);
            if (settlementData.flowerSum > 0)
            {
                gameDataProxy.AddSpriteBall(settlementData.flowerSum);
            }
            // A game data sync is requested, then a waiting UI stays up until the settlement
            // window has been shown.
            SendNotification("nativeloginmanagercmds_check_send_game_data");
            SendNotification("appcmd_open_waiting_ui");
            // Cancellation while the window loads is suppressed, so the waiting UI is still closed
            // afterwards.
            await AppCore.UI.ShowAsync(UIs.WndAllSettlement, settlementData).SuppressCancellationThrow();
            SendNotification("appcmd_close_waiting_ui");
        }

        /// <summary>
        /// Settlement over TrainingProxy's train words. The share type defaults to 专项练习, and the
        /// same word-marking and flower steps as ShowSettlementOnWrong follow.
        /// </summary>
        private async void ShowSettlementOnExercise(ShareType currentType = ShareType.专项练习)
        {
            SettlementData settlementData = new SettlementData();
            settlementData.shareType = currentType;
            settlementData.rightCount = _spriteTrainCommonProxy.RightExamCount;
            settlementData.sum = QuestionCount;
            List<string> wordList = new List<string>();
            for (int i = 0; i < _proxy.trainWords.Count; i++)
            {
                if (!wordList.Contains(_proxy.trainWords[i]))
                {
                    wordList.Add(_proxy.trainWords[i]);
                }
            }


            settlementData.words = wordList.ToArray();
            bool isChange = false;
            settlementData.isRights = new bool[wordList.Count];
            for (int i = 0; i < wordList.Count; i++)
            {
                if (_wrongWords.Contains(wordList[i]))
                {
                    settlementData.isRights[i] = false;
                }
                else
                {
                    settlementData.isRights[i] = true;
                    if (_learningDataProxy.RemoveWordInAllWrongWord(wordList[i], false))
                    {
                        isChange = true;
                    }
                }
            }

            if (isChange)
            {
                _learningDataProxy.Save();
            }

            StorageGameDataProxy gameDataProxy =
                AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            settlementData.oriFlowers = gameDataProxy.SpriteBall;
            settlementData.flowerSum = _proxy.GetFlowers(settlementData.rightCount, settlementData.sum);
            if (settlementData.flowerSum > 0)
            {
                gameDataProxy.AddSpriteBall(settlementData.flowerSum);
            }

            SendNotification("nativeloginmanagercmds_check_send_game_data");
            SendNotification("appcmd_open_waiting_ui");
            await AppCore.UI.ShowAsync(UIs.WndAllSettlement, settlementData).SuppressCancellationThrow();
            // For 学习限制 with a pass ratio of at least 0.5, the settlement's back mask is hidden
            // after the window opens.
            if (_proxy.reviewType == TrainingReviewType.学习限制)
            {
                if ((float)_spriteTrainCommonProxy.RightExamCount / QuestionCount >= 0.5f)
                {
                    SendNotification("settlementcmds_hide_backmask");
                }
            }
            SendNotification("appcmd_close_waiting_ui");
        }

        /// <summary>
        /// Settlement for a whole self-chosen review. The right count comes from the auto data, and
        /// the total is the sum of word counts across all items.
        /// </summary>
        private async void ShowSettlementOnAuto(TrainAutoData autoData)
        {
            SettlementData settlementData = new SettlementData();
            settlementData.shareType = ShareType.自选复习;
            settlementData.rightCount = autoData.GetRightSum();
            
            List<string> wordList = new List<string>();

            // The total counts every word of every item, duplicates included, while the word list
            // keeps each word once. For two items of 3 and 2 words that share one word, sum is 5
            // and words has 4 entries.
            for (int i = 0; i < autoData.autoTrainingItems.Count; i++)
            {
                settlementData.sum +=autoData.autoTrainingItems[i].words.Length;
                for (int j = 0; j < autoData.autoTrainingItems[i].words.Length; j++)
                {
                    if (!wordList.Contains(autoData.autoTrainingItems[i].words[j]))
                    {
                        wordList.Add(autoData.autoTrainingItems[i].words[j]);
                    }
                }
            }

            settlementData.words = wordList.ToArray();
            bool isChange = false;
            settlementData.isRights = new bool[wordList.Count];
            for (int i = 0; i < wordList.Count; i++)
            {
                // The wrong words here come from the auto data, not from _wrongWords.
                if (autoData.WrongWords.Contains(wordList[i]))
                {
                    settlementData.isRights[i] = false;
                }
                else
                {
                    settlementData.isRights[i] = true;
                    if (_learningDataProxy.RemoveWordInAllWrongWord(wordList[i], false))
                    {
                        isChange = true;
                    }
                }
            }

            if (isChange)
            {
                _learningDataProxy.Save();
            }

            StorageGameDataProxy gameDataProxy =
                AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            settlementData.oriFlowers = gameDataProxy.SpriteBall;
            settlementData.flowerSum = _proxy.GetFlowers(settlementData.rightCount, settlementData.sum);
            if (settlementData.flowerSum > 0)
            {
                gameDataProxy.AddSpriteBall(settlementData.flowerSum);
            }

            SendNotification("nativeloginmanagercmds_check_send_game_data");
            SendNotification("appcmd_open_waiting_ui");
            await AppCore.UI.ShowAsync(UIs.WndAllSettlement, settlementData).SuppressCancellationThrow();
            SendNotification("appcmd_close_waiting_ui");
        }
        #endregion

        #region 精灵动画资源加载

        /// <summary>
        /// In the editor, cheat settings are read from a SceneData component on a scene object
        /// found by name. In a debug build outside the editor, only TrainingProxy's cheat sprite is
        /// applied.
        /// </summary>
        private void Cheat()
        {
            if (Sys.Info.IsEditor)
            {
                SceneData sd = GameObject.Find("作弊").GetComponent<SceneData>();
                _spriteTrainCommonProxy.isCheat = sd.GetBool("IsCheat");
                if (_spriteTrainCommonProxy.isCheat)
                {
                    _spriteTrainCommonProxy.cheatSpriteId = sd.GetString("精灵名");
                    int type = sd.GetInt("类型");
                    // Types 0 to 6 are cast straight to TrainingReviewType; any other value falls
                    // back to 汉字复习练习库.
                    if (type >= 0 && type <= 6)
                    {
                        _proxy.reviewType = (TrainingReviewType)(type);
                    }
                    else
                    {
                        _proxy.reviewType = TrainingReviewType.汉字复习练习库;
                    }
                    
                    string cheatWords = sd.GetString("字");
                    if (_proxy.reviewType == TrainingReviewType.随堂练习 ||
                        _proxy.reviewType == TrainingReviewType.识字表错字复习)
                    {
                        WordTableCommonProxy wordTableCommonProxy =
                            AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
                        wordTableCommonProxy.exclusiveExerciseWords.Clear();
                        // Each character of the cheat string becomes one exercise word, so a
                        // two-character string gives two words and a question count of 2.
                        for (int i = 0; i < cheatWords.Length; i++)
                        {
                            wordTableCommonProxy.exclusiveExerciseWords.Add(cheatWords[i].ToString());
                        }
                        
                        // The current play type is added to the exclusive question types, and
                        // exercise data is created only for 随堂练习.
                        wordTableCommonProxy.exclusiveExerciseQuestionTypes.Add(_playType);
                        if (_proxy.reviewType == TrainingReviewType.随堂练习)
                        {
                            wordTableCommonProxy.CreateExerciseData();
                        }

                        _proxy.questionCount = wordTableCommonProxy.exclusiveExerciseWords.Count;
                    }
                    else
                    {
                        _proxy.trainWords.Clear();
                        for (int i = 0; i < cheatWords.Length; i++)
                        {
                            _proxy.trainWords.Add(cheatWords[i].ToString());
                        }

                        _proxy.questionCount = _proxy.trainWords.Count;
                    }
                }
            }

            // If the editor settings did not turn cheating on, a cheat sprite set on TrainingProxy
            // is copied over.
            if (_spriteTrainCommonProxy.isCheat == false)
            {
                if (_proxy.isCheatSprite)
                {
                    _spriteTrainCommonProxy.isCheat = _proxy.isCheatSprite;
                    _spriteTrainCommonProxy.cheatSpriteId = _proxy.cheatSpriteId;
                }
            }
        }

        /// <summary>
        /// 复用精灵资源
        /// </summary>
        protected async UniTask CreateNewSprite()
        {
            // Swaps the sprite for a newly picked one. The token comes from the token ring under a
            // fixed name and is passed to the shrink tween, the prefab load and the animator
            // setup.
            var cToken = _tokenRing.GetToken("CreateNewSprite", true);
            _currentTrainSprite = Finder.Get<SpriteData>(GetSpriteId().ToLower());
            if (_spriteWidget != null)
            {
                // The old sprite shrinks to zero over 0.3 s. The happy effect, which InitSprite
                // parented under it, is moved to the scene root before the old widget is disposed.
                await _spriteWidget.transform.DOScale(Vector3.zero, 0.3f).SetToken(cToken).GetAwaiter(true);
                lok.SpriteHappyEffect.transform.SetParent(null);
                _spriteWidget.Dispose(true);
            }

            var rs = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // Loads the prefab for the new sprite ID. After the await, the Destroyed check stops
            // the work if the mediator was removed in the meantime.
            var resObj = await rs.LoadSpriteDefaultPrefab(_currentTrainSprite.ID, cToken);
            if (false == Destroyed)
            {
                if (null != resObj)
                {
                    resObj = GameObject.Instantiate(resObj, lok.SpriteParent_Transform);
                    
                    _spriteWidget = AddWidget<TrainSpiteWidget>(resObj.transform);
                    // The instance stays inactive until its animator is set up; InitSprite then
                    // activates and places it.
                    resObj.SetActive(false);
                    await _spriteWidget.SetSpriteAnimator(_currentTrainSprite.ID, cToken);
                    InitSprite();
                }
            }
        }

        /// <summary>
        /// 加载精灵资源
        /// </summary>
        private async void LoadSprite()
        {
            // First sprite load for the scene. Unlike CreateNewSprite it passes no token, and the
            // animator setup suppresses cancellation.
            var resObj = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy")
                .LoadSpriteDefaultPrefab(_currentTrainSprite.ID);

            if (false == Destroyed)
            {
                if (resObj != null)
                {
                    resObj = GameObject.Instantiate(resObj, lok.SpriteParent_Transform);
                    _spriteWidget = AddWidget<TrainSpiteWidget>(resObj.transform);
                    resObj.SetActive(false);
                    await _spriteWidget.SetSpriteAnimator(_currentTrainSprite.ID).SuppressCancellationThrow();
                    _isLoadSpriteDone = true;
                    // If a derived class has set _isLoadOtherDone to false, its extra loading
                    // starts only once the sprite is ready. If the prefab is null or the mediator
                    // is destroyed, _isLoadSpriteDone stays false and StartProcess keeps waiting.
                    if (!_isLoadOtherDone)
                    {
                        LoadOther();
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook for extra loading; StartProcess does not continue until _isLoadOtherDone is
        /// true.
        /// </summary>
        protected virtual void LoadOther()
        {
        }

        private string GetSpriteId()
        {
            // The two word-table review types always use the taiyi sprite ID from the common
            // config proxy.
            if (_proxy.reviewType == TrainingReviewType.随堂练习 ||
                _proxy.reviewType == TrainingReviewType.识字表错字复习)
            {
                return AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").taiyi;
            }
            var spriteDatas = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy")
                .GotSprites;
            var downloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>("SegmentDownloadProxy");
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");
            // The pool of usable sprites is built once per mediator and then kept.
            if (null == _allCouldUseSprites)
            {
                _allCouldUseSprites = new List<string>();
                for (int i = 0; i < spriteDatas.Count; i++)
                {
                    var spriteId = spriteDatas[i].spriteID;
                    // A sprite is usable only if the download proxy reports that its segment
                    // catalog needs no update.
                    if (false == downloadProxy.CheckNeedUpdateSegment(segmentProxy.GetSpriteSegmentCatalogName(spriteId)))
                    {
                        _allCouldUseSprites.Add(spriteId);
                    }
                }
            }

            // Once every usable sprite has been picked, the cycle restarts with the full pool,
            // minus the previous pick when the pool holds more than one. For example, a pool of A,
            // B and C with A picked last refills to B and C.
            if (null == _unUsedSprites || _unUsedSprites.Count == 0)
            {
                _unUsedSprites = new List<string>(_allCouldUseSprites);
                if (false == string.IsNullOrEmpty(_lastTimeSprite))
                {
                    if (_unUsedSprites.Count > 1)
                    {
                        if (_unUsedSprites.Contains(_lastTimeSprite))
                        {
                            _unUsedSprites.Remove(_lastTimeSprite);
                        }
                    }
                }
            }

            // If no owned sprite passes the download check, the pool is empty and the default
            // sprite is used instead.
            if (_unUsedSprites.Count == 0)
            {
                return AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").taiyi;
            }
            // A random remaining ID is taken and removed, so no sprite repeats within a cycle.
            // Random.Range with integers excludes the upper bound, so the index always stays in
            // range.
            _lastTimeSprite = _unUsedSprites[Random.Range(0, _unUsedSprites.Count)];
            _unUsedSprites.Remove(_lastTimeSprite);
            return _lastTimeSprite;
        }

        /// <summary>
        /// 初始化精灵
        /// </summary>
        private void InitSprite()
        {
            // Does nothing until a sprite widget exists.
            if (_spriteWidget == null)
            {
                return;
            }

            _spriteWidget.gameObject.SetActive(true);
            // The sprite is reset to the saved scale, zero rotation and the parent's origin. The
            // shadow is then shown, and the happy effect is parented under the sprite so that it
            // follows it.
            _spriteWidget.gameObject.name = _currentTrainSprite.Name;
            _spriteWidget.transform.localScale = _spriteLocalScale;
            _spriteWidget.transform.localEulerAngles = Vector3.zero;
            _spriteWidget.transform.localPosition = Vector3.zero;
            ShowSpriteShadow();
            lok.SpriteHappyEffect.transform.SetParent(_spriteWidget.transform.transform);

            //先播起飞后面的动作
            if (_trainingType == TrainingItemType.Unlocking || _trainingType == TrainingItemType.HideSeek ||
                _trainingType == TrainingItemType.BridgeCrossing)
            {
                // For Unlocking, HideSeek and BridgeCrossing, the sprite just idles in place, with
                // no drop and no landing sound.
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Idle);
                return;
            }

            // All other types play FlyOver, start 3 units above the origin and drop to 0 over
            // _fallTime (0.5 s). The tween is linked to the sprite's GameObject.
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.FlyOver);
            _spriteWidget.transform.localPosition += new Vector3(0, 3, 0);
            _spriteWidget.transform.DOLocalMoveY(0, _fallTime).SetLink(_spriteWidget.gameObject);

            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00005.ogg", Token);
            // JumpOver is timed at _fallTime minus 20%, that is 0.5 - 0.1 = 0.4 s, so the landing
            // animation starts just before the drop ends.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _spriteWidget.PlaySpriteAnimation(AnimationTrigger.JumpOver);
            }, _fallTime - _fallTime * 0.2f);
        }
        #endregion

        #region 背景阴影（所有游戏都有阴影节点，以此处理）

        /// <summary>
        /// 显示阴影
        /// </summary>
        public void ShowSpriteShadow()
        {
            // The shadow is moved under the sprite parent, and its world angle is restored from
            // the value saved in OnInitData.
            lok.Shadow_Transform.SetParent(lok.SpriteParent_Transform);
            lok.Shadow_Transform.eulerAngles = _shadowOriAngle;
            lok.Shadow.SetActive(true);
            // Except for Unlocking, the shadow grows from zero to its original scale over
            // _fallTime, matching the sprite's drop; Unlocking sets the scale at once. In both
            // paths, when _isShadowParentNull is set, the shadow is detached to the scene root
            // once its scale is final.
            if (_trainingType != TrainingItemType.Unlocking)
            {
                lok.Shadow_Transform.localScale = Vector3.zero;
                lok.Shadow_Transform.DOScale(_shadowOriScale, _fallTime).SetLink(lok.Shadow).OnComplete(() =>
                {
                    //影子在精灵形象改变时需重置父节点为空
                    if (_isShadowParentNull)
                    {
                        lok.Shadow_Transform.SetParent(null);
                    }
                });
            }
            else
            {
                lok.Shadow_Transform.localScale = _shadowOriScale;
                //影子在精灵形象改变时需重置父节点为空
                if (_isShadowParentNull)
                {
                    lok.Shadow_Transform.SetParent(null);
                }
            }
        }

        /// <summary>
        /// 隐藏阴影
        /// </summary>
        public void HideSpriteShadow()
        {
            // Only deactivates the shadow; its parent and scale are left for the next
            // ShowSpriteShadow.
            lok.Shadow.SetActive(false);
        }

        #endregion

        #region 精灵情绪动画

        /// <summary>
        /// 精灵沮丧
        /// </summary>
        /// <returns></returns>
        public IEnumerator PlaySpriteDespair()
        {
            // Waits for the length of the despair animation, so a caller yielding on this resumes
            // after it ends.
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Despair);
            yield return Coro.Wait(_spriteWidget.GetAnimationLength(SpriteAnimationType.通用_沮丧));
        }

        /// <summary>
        /// 精灵开心
        /// </summary>
        /// <returns></returns>
        protected IEnumerator PlaySpriteHappy()
        {
            // Restarts the happy effect and its sound, then plays the Happy2 animation with the
            // sprite's sound and waits for the animation's length.
            PlayHappyEffect();

            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Happy2);
            float len = _spriteWidget.GetAnimationLength(SpriteAnimationType.通用_开心反馈2);
            _spriteWidget.PlayAnimationSound(SpriteAnimationType.通用_开心反馈2, _currentTrainSprite.ID);

            yield return Coro.Wait(len);
        }

        /// <summary>
        /// 精灵完成开心
        /// </summary>
        /// <returns></returns>
        protected IEnumerator PlaySpriteFinishHappy()
        {
            AppCore.Facade.SendNotification("spritetraincommoncmds_close_panel");
            yield return PlaySpriteHappy();
            // Pads the finish celebration to at least 4 s: with a 2.5 s happy animation it waits
            // 1.5 s more, and with an animation of 4 s or longer it adds nothing.
            float len = 4f - _spriteWidget.GetAnimationLength(SpriteAnimationType.通用_开心反馈2);
            if (len > 0)
            {
                yield return Coro.Wait(len);
            }
        }

        /// <summary>
        /// 精灵魔法表情
        /// </summary>
        protected void PlaySpriteMagic()
        {
            // _isInMagic stays true for the length of the magic animation and is cleared by a
            // scene timeout.
            _isInMagic = true;
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Magic);
            _spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_魔法, _currentTrainSprite.ID);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isInMagic = false;
            }, _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_魔法));
        }

        /// <summary>
        /// 精灵吃东西
        /// </summary>
        /// <returns></returns>
        protected float PlaySpriteEat()
        {
            // Returns the eat animation's length so the caller can wait for it; this method does
            // not wait itself.
            _spriteWidget.PlaySpriteAnimation(AnimationTrigger.Eat);
            _spriteWidget.PlayAnimationSound(SpriteAnimationType.训练_吃东西, _currentTrainSprite.ID);  
            return _spriteWidget.GetAnimationLength(SpriteAnimationType.训练_吃东西);
        }

        #endregion

        #region 开心特效

        /// <summary>
        /// 播放开心特效
        /// </summary>
        protected void PlayHappyEffect()
        {
            // The effect is switched off first when it is already active, so that it is activated
            // again even while it is still showing.
            if (lok.SpriteHappyEffect.activeSelf)
            {
                lok.SpriteHappyEffect.SetActive(false);
            }

            lok.SpriteHappyEffect.SetActive(true);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgxzty150.ogg", Token);
        }

        #endregion

        #region 词语教学Audio部分

        /// <summary>
        /// 子类处理这个方法impl 用于判断能否播放音频
        /// </summary>
        /// <returns>是否能播放音频</returns>
        public bool IsCanPlayAudio()
        {
            // Word audio may play only when all of these hold: tips are allowed, the question is
            // waiting for an answer in the StartTraining link, the previous word audio has
            // finished and no tip audio is playing. If any one fails, playback is blocked.
            if (!_isAllowPlayTip)
            {
                return false;
            }

            if (CurLink != TrainingLinkType.StartTraining || !_isWaitingAnswer)
            {
                return false;
            }

            if (!_audioWidget.isWordAudioOver || _audioWidget.isPlayTipAudio)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 子类处理这个方法impl 用于设置何时自动播放何时循环播放
        /// </summary>
        protected virtual void AutoPlayTipAudio()
        {
            if (!IsCanPlayAudio())
            {
                return;
            }

            // The widget decides when the tip plays, based on the play type and the training type.
            _audioWidget.AutoPlayTipAudio(_playType, _trainingType);
        }

        /// <summary>
        /// Update循环播放当前可选词音频 
        /// </summary>
        protected void UpdateLoopPlayWordAudio()
        {
            if (!IsCanPlayAudio())
            {
                return;
            }

            // Meant to be called every frame; each call passes the same gate as tip audio.
            _audioWidget.UpdateLoopPlayWordAudio(_playType);
        }

        /// <summary>
        /// 词的音频教学专用
        /// </summary>
        /// <param name="words">播放音效</param>
        public void SpecialPlayWordsAudio(string words)
        {
            // Word audio that is still playing blocks this request.
            if (!_audioWidget.isWordAudioOver)
            {
                return;
            }

            // During the guide step the word is forced to play even though IsCanPlayAudio would
            // refuse it, because that gate needs the StartTraining link; otherwise the request
            // goes through PlayWordsAudio. The third argument is true only for WordStone with more
            // than one character: a two-character string gives true, a single character gives
            // false.
            if (CurLink == TrainingLinkType.WaitGuideComplete && !_audioWidget.isPlayTipAudio)
            {
                _audioWidget.ForcePlayWord(words, true, words.Length > 1 && _playType == PlayType.WordStone);
            }
            else
            {
                PlayWordsAudio(words);
            }
        }

        /// <summary>
        /// 只有点击play才调用 播放音频回调
        /// </summary>
        public void PlayWordsAudio(string words)
        {
            if (!IsCanPlayAudio())
            {
                return;
            }

            _audioWidget.ForcePlayWord(words, true, words.Length > 1 && _playType == PlayType.WordStone);
        }

        /// <summary>
        /// 提供【特训-词的音频】教学使用强制取消其它音频去播放当前目标音频
        /// </summary>
        public IEnumerator PlayWordsAudioCoroutineID(string words, bool isCombine = true, bool isSentence = false)
        {
            // Ends at once when audio is not allowed. Otherwise the caller's wait lasts as long as
            // the widget's forced play coroutine.
            if (!IsCanPlayAudio())
            {
                yield break;
            }

            yield return _audioWidget.ForcePlayWordCoroutineID(words, isCombine, isSentence);
        }
        #endregion

        #region 遥控器

        public override void OnPrepareDispose()
        {
            // Buttons are unbound only when a remote control manifest exists under the proxy's
            // tvName.
            if (null != RemoteControlManager.GetManifest<RemoteControlListManifest>(_spriteTrainCommonProxy.tvName))
            {
                UnBindTVButton();
            }
        }

        /// <summary>
        /// 绑定遥控器事件
        /// </summary>
        protected virtual void BindTVButton()
        {

        }

        /// <summary>
        /// 设置默认绑定按钮
        /// </summary>
        protected virtual void SetDefaultButton()
        {
            // The base version only sends a notice; overrides can replace it.
            SendNotification("spritetraincommoncmds_set_default_button");
        }

        /// <summary>
        /// 解绑遥控器事件
        /// </summary>
        protected virtual void UnBindTVButton()
        {

        }
        /// <summary>
        /// 遥控器绑定具体item
        /// </summary>
        protected virtual void BindItemButton()
        {
            SendNotification("spritetraincommoncmds_bind_item_button");
        }
        /// <summary>
        /// 遥控器解除绑定具体item
        /// </summary>
        protected virtual void UnBindItemButton()
        {
            SendNotification("spritetraincommoncmds_un_bind_item_button");
        }

        protected void ShowCursor()
        {
            // On TV devices, item buttons are bound, the remote cursor is shown and the default
            // button is set, in that order; on other devices nothing happens.
            if (_spriteTrainCommonProxy.isTV)
            {
                BindItemButton();
                RemoteControlManager.IsShowCursor = true;
                SetDefaultButton();
            }
        }
        /// <summary>
        /// 隐藏光标
        /// </summary>
        protected void HideCursor()
        {
            // Counterpart of ShowCursor: on TV devices only, it unbinds the item buttons and hides
            // the cursor.
            if (_spriteTrainCommonProxy.isTV)
            {
                UnBindItemButton();
                RemoteControlManager.IsShowCursor = false;
            }
        }
        #endregion
    }
}
