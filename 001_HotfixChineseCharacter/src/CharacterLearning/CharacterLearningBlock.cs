/*
 * Runs one character-learning session as a mediator. On registration it takes the already
 * registered CharacterLearningProxy, registers the book block and one block per entry in the
 * proxy's LearningSteps, then advances the proxy. From then on it reacts to notices. Book open and
 * flip ends trigger page playback. A finished page tells the current step that its environment is
 * ready. Step page-ready notices rotate the proxy's shared curTex/nextTex pair. Step-finish
 * notices call MoveOnLearning, and the proxy's UPDATE_LEARNING_STATE notice drives camera,
 * progress-bar and book changes for the new state.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using Hotfix.ChineseCharacter.CharacterLearning.WriteStep;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterLearningBlock : BlockMediator
    {
        public const string NAME = "CharacterLearningBlock";

        private CharacterLearningProxy _proxy;
        private InteractionStepProxy _interactionStepProxy;
        private ISObject _refObj;
        /// <summary>
        /// Lets FIRST_STEP_BASE_LOADED open the book only once per Init; Init resets it to false.
        /// </summary>
        private bool _isStarted;
        /// <summary>
        /// Set while the state is 初始 or 开场动画, so the first entry into 认 plays the page in place
        /// instead of flipping, and is then cleared.
        /// </summary>
        private bool _isFirstEnterNoBookFlip;

        public CharacterLearningBlock() : base(NAME)
        {
        }
        
        /// <summary>
        /// Returns null, so this block registers no proxies; Init fetches CharacterLearningProxy
        /// from the facade, so it must be registered before this block.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return new Dictionary<string, Type>()
            {
                {CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION, typeof(PlayCharacterPronunciationCmd)},
            };
        }

        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                BookCmds.OPEN_BOOK_END,
                BookCmds.CLOSE_BOOK_END,
                BookCmds.FLIP_BOOK_FORWARD_END,
                BookCmds.FLIP_BOOK_BACKWARD_END,
                BookCmds.PLAY_BOOK_PAGE_FINISH,
                CharacterLearningCmds.UPDATE_LEARNING_STATE,
                CharacterLearningCmds.PLAY_DEFAULT_BGM,
                CharacterLearningCmds.START_LEARNING,
                CharacterLearningCmds.FIRST_STEP_BASE_LOADED,
                InteractionStepCmds.READY_INTERACTION_PAGE_TEX,
                InteractionStepCmds.INTERACTION_COMPLETE,
                InteractionStepCmds.FLIP_BOOK_FORWARD,
                InteractionStepCmds.FLIP_BOOK_BACKWARD,
                InteractionStepCmds.FLIP_BOOK,
                LearnStepCmds.LEARN_STEP_OVER,
                WriteStepCmds.READY_INTERACTION_PAGE_TEX,
                WriteStepCmds.WRITE_STEP_FINISH,
                ReadStepCmds.READY_INTERACTION_PAGE_TEX,
                ReadStepCmds.READ_STEP_FINISH
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case BookCmds.OPEN_BOOK_END:
                    SendNotification(BookCmds.PLAY_BOOK_PAGE);
                    break;
                case BookCmds.CLOSE_BOOK_END:
                    CharacterLearningFinish();
                    break;
                case BookCmds.FLIP_BOOK_FORWARD_END:
                case BookCmds.FLIP_BOOK_BACKWARD_END:
                    SendNotification(BookCmds.PLAY_BOOK_PAGE);
                    break;
                case BookCmds.PLAY_BOOK_PAGE_FINISH:
                    // LearningState.学 has no case here, so a finished page sends nothing while in
                    // that state.
                    switch (_proxy.CurrentState)
                    {
                        case LearningState.认:
                            SendNotification(InteractionStepCmds.INTERACTION_ENVIRONMENT_READY);
                            break;
                        case LearningState.写:
                            SendNotification(WriteStepCmds.INTERACTION_ENVIRONMENT_READY);
                            break;
                        case LearningState.读:
                            SendNotification(ReadStepCmds.INTERACTION_ENVIRONMENT_READY);
                            break;
                    }
                    break;
                case CharacterLearningCmds.UPDATE_LEARNING_STATE:
                    // Argument order is state, isForward, isFirstLearning; the casts throw if a
                    // sender passes other types or fewer than three arguments.
                    UpdateLearningState((LearningState)args[0], (bool)args[1], (bool)args[2]);
                    break;
                case CharacterLearningCmds.PLAY_DEFAULT_BGM:
                    if (XPI.Scene.IsSwitching)
                    {
                        // 这里是处理新字学习从侧边切到转盘时会收到一个非预期消息的问题
                        break;
                    }
                    SendNotification(AudioPlayManagerCmds.PLAY_BGM, _proxy.BgmKey, BgmAudioType.None);
                    break;
                case CharacterLearningCmds.START_LEARNING:
                    StartLearning();
                    break;
                case CharacterLearningCmds.FIRST_STEP_BASE_LOADED:
                    if (_isStarted)
                    {
                        //遇到过已经开始学习，不知为何流程又会走到这里没屏蔽掉。加个限制，只让它读取一次
                        break;
                    }
                    _isStarted = true;
                    // The first page texture is the proxy's nextTex at this moment, so a step must
                    // already have filled it through a READY_INTERACTION_PAGE_TEX notice.
                    SendNotification(BookCmds.OPEN_BOOK, _proxy.nextTex);
                    SendNotification(CharacterLearningCmds.SCENE_OPEN_READY);
                    break;
                case InteractionStepCmds.READY_INTERACTION_PAGE_TEX:
                    // The interaction proxy is looked up once and cached. The page pair is then
                    // shifted: the old next page becomes current, and the page for the current
                    // character index becomes next.
                    _interactionStepProxy ??= AppCore.Facade.GetProxy<InteractionStepProxy>(InteractionStepProxy.NAME);
                    _proxy.curTex = _proxy.nextTex;
                    _proxy.nextTex = _interactionStepProxy.GetInterctionBookPage(_proxy.CurCharacterIndex);
                    break;
                case InteractionStepCmds.INTERACTION_COMPLETE:
                    // args[0] tells whether another module follows; when false, the learning state
                    // is left unchanged.
                    if (!(bool)args[0])
                    {
                        //如果当前没有要继续的模块，就不能走下面的函数
                        break;
                    }
                    _proxy.MoveOnLearning();
                    break;
                case LearnStepCmds.LEARN_STEP_OVER:
                    _proxy.MoveOnLearning();
                    break;
                case WriteStepCmds.READY_INTERACTION_PAGE_TEX:
                    // Unlike the interaction proxy, the write and read proxies are looked up on
                    // every notice; the page pair is shifted in the same way.
                    WriteStepProxy writeStepProxy = AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);
                    _proxy.curTex = _proxy.nextTex;
                    _proxy.nextTex = writeStepProxy.GetBookPageTex();
                    break;
                case ReadStepCmds.READY_INTERACTION_PAGE_TEX:
                    ReadStepProxy readStepProxy = AppCore.Facade.GetProxy<ReadStepProxy>(ReadStepProxy.NAME);
                    _proxy.curTex = _proxy.nextTex;
                    _proxy.nextTex = readStepProxy.GetBookPageTex();
                    break;
                case WriteStepCmds.WRITE_STEP_FINISH:
                    _proxy.MoveOnLearning();
                    break;
                case ReadStepCmds.READ_STEP_FINISH:
                    _proxy.MoveOnLearning();
                    break;
                case InteractionStepCmds.FLIP_BOOK_FORWARD:
                    _proxy.curTex = _proxy.nextTex;
                    // The `as` cast leaves nextTex null if the argument is not a Texture. The flip
                    // then goes forward or backward with the shifted pair, and isFirstLearning is
                    // false, so it is always a real flip.
                    _proxy.nextTex = args[0] as Texture;
                    UpdateBookFlip(false, true);
                    break;
                case InteractionStepCmds.FLIP_BOOK_BACKWARD:
                    _proxy.curTex = _proxy.nextTex;
                    _proxy.nextTex = args[0] as Texture;
                    UpdateBookFlip(false, false);
                    break;
                case InteractionStepCmds.FLIP_BOOK:
                    // args[0] is isFirstLearning and args[1] is isForward, in that order.
                    UpdateBookFlip((bool)args[0], (bool)args[1]);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Init must run first: it sets _proxy, which the BGM line below reads, and registers
            // the child blocks. The three UI windows are shown without waiting for them to load.
            Init();
            AppCore.UI.ShowAsync(UIs.FrmStepProgressBar).AsVoid();
            AppCore.UI.ShowAsync(UIs.FrmCharacterProgressBar).AsVoid();
            AppCore.UI.ShowAsync(UIs.WndGuide).AsVoid();
            SendNotification(AudioPlayManagerCmds.PLAY_BGM, _proxy.BgmKey, BgmAudioType.None); //放开场视频时先播放，防止新字大厅这里协程还没加载
        }

        public void Init()
        {
            _isStarted = false;
            _proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>(CharacterLearningProxy.NAME);
            _refObj = new SObjectInternal();
            
            CharacterLearningManagerSceneView view = ViewComponent as CharacterLearningManagerSceneView;
            // AddStepBlocks and PlayOpening come after this, so the book block is already
            // listening when steps register and the first state change arrives.
            RegisterBlock<BookBlock>(view); //翻书Block相关的，最先加载
            AddStepBlocks(view);
            PlayOpening();
        }

        private void AddStepBlocks(CharacterLearningManagerSceneView view)
        {
            // One block is registered per entry in LearningSteps, in order. The i == 0 flag sent
            // to the 认 and 学 steps tells them whether they are the first step of the session. 写
            // and 读 are only registered here and get their data when their state starts.
            for (int i = 0; i < _proxy.LearningSteps.Length; i++)
            {
                switch (_proxy.LearningSteps[i])
                {
                    case LearningState.认:
                        InteractionStepWidget widget =
                            AddWidget<InteractionStepWidget>(view.InteractionStep_Transform);
                        widget.InitSceneInfo();
                        RegisterBlock<InteractionStepBlock>(widget);
                        // Sends the full character list, the reused characters, the current
                        // character index and the first-step flag so the interaction step can
                        // prepare loading.
                        SendNotification(InteractionStepCmds.SET_DATA_AND_PREPARE_LOADING, _proxy.Characters,
                            _proxy.GetReuseCharacters(), _proxy.CurCharacterIndex, i == 0);
                        break;
                    case LearningState.学:
                        RegisterBlock<LearnStepBlock>(ViewComponent as BaseView);
                        SendNotification(LearnStepCmds.SET_DATA_AND_PREPARE_LOADING, i == 0);
                        break;
                    case LearningState.写:
                        RegisterBlock<WriteStepBlock>(ViewComponent as BaseView);
                        break;
                    case LearningState.读:
                        RegisterBlock<ReadStepBlock>(ViewComponent as BaseView);
                        break;
                }
            }
        }

        private void PlayOpening()
        {
            // Advances the proxy from its initial state; the proxy's UPDATE_LEARNING_STATE notice
            // then comes back through HandleNotices.
            _proxy.MoveOnLearning();
        }

        private void StartLearning()
        {
            SendNotification(CharacterLearningCmds.SHOW_STEP_PROGRESS_BAR);
            // The character progress bar is shown up front only when the session begins with the 认
            // step.
            if (_proxy.LearningSteps[0] == LearningState.认)
            {
                SendNotification(CharacterLearningCmds.SHOW_CHARACTER_PROGRESS_BAR);
            }
            _proxy.MoveOnLearning();
            AppCore.UI.ShowAsync(UIs.WndFinishEffect);
        }

        /// <summary>
        /// Applies the per-state setup. Example: 开场动画 sets _isFirstEnterNoBookFlip; the next 认
        /// plays the current page without flipping and clears the flag; any later 认 flips forward
        /// or backward with curTex/nextTex, or plays in place when isFirstLearning is true.
        /// </summary>
        private void UpdateLearningState(LearningState state, bool isForward, bool isFirstLearning)
        {
            XPI.Log.Info($"---------------当前步骤: {state} ----------------", Color.green);
            switch (state)
            {
                case LearningState.初始:
                case LearningState.开场动画:
                    _isFirstEnterNoBookFlip = true;
                    break;
                case LearningState.认:
                    // The previous interaction is removed before the one for the current character
                    // index is set, so only one is active.
                    SendNotification(InteractionStepCmds.REMOVE_CURRENT_INTERACTION);
                    SendNotification(InteractionStepCmds.SET_CURRENT_INTERACTION, _proxy.CurCharacterIndex);
                    SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
                    SendNotification(CharacterLearningCmds.SHOW_CHARACTER_PROGRESS_BAR);
                    if (_isFirstEnterNoBookFlip)
                    {
                        _isFirstEnterNoBookFlip = false;
                        SendNotification(BookCmds.PLAY_BOOK_PAGE);
                    }
                    else
                    {
                        UpdateBookFlip(isFirstLearning, isForward);
                    }
                    break;
                case LearningState.学:
                    SendNotification(LearnStepCmds.START_LEARN_STEP);
                    break;
                case LearningState.写:
                    // The write and read steps get both flags and handle their own page change;
                    // this block only clears any interaction, resets the camera and shows the
                    // character progress bar.
                    SendNotification(WriteStepCmds.START_WRITE_STEP, isFirstLearning, isForward);
                    SendNotification(InteractionStepCmds.REMOVE_CURRENT_INTERACTION);
                    SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
                    SendNotification(CharacterLearningCmds.SHOW_CHARACTER_PROGRESS_BAR);
                    break;
                case LearningState.读:
                    SendNotification(ReadStepCmds.START_READ_STEP, isFirstLearning, isForward);
                    SendNotification(InteractionStepCmds.REMOVE_CURRENT_INTERACTION);
                    SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
                    SendNotification(CharacterLearningCmds.SHOW_CHARACTER_PROGRESS_BAR);
                    break;
            }
        }

        /// <summary>
        /// On a first learning the page is replayed where it is; otherwise the book flips with the
        /// proxy's current and next textures, which the caller must have rotated beforehand.
        /// </summary>
        private void UpdateBookFlip(bool isFirstLearning, bool isForward)
        {
            if (isFirstLearning)
            {
                SendNotification(BookCmds.PLAY_BOOK_PAGE);
            }
            else
            {
                SendNotification(isForward ? BookCmds.FLIP_BOOK_FORWARD : BookCmds.FLIP_BOOK_BACKWARD, _proxy.curTex, _proxy.nextTex);
            }
        }
        
        protected override void OnRemoved()
        {
            _refObj?.Dispose();
        }

        /// <summary>
        /// Reached only through CLOSE_BOOK_END; it announces the end of the session to other
        /// listeners.
        /// </summary>
        private void CharacterLearningFinish()
        {
            XPI.Log.Info("--------------新字学习结束---------------");
            SendNotification(CharacterLearningCmds.CHARACTER_LEARNING_FINISH);
        }
    }
}
