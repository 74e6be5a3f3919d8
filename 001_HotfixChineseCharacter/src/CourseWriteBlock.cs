/*
 * A PureMVC block mediator that runs the writing step of a connecting course. On registration it
 * looks up its proxies, loads the learning-setting catalog and, asynchronously, the write-step
 * interaction catalog, the book page texture and the step panel. Notices then drive it forward:
 * the panel load registers a child interaction block, START_WRITE_STEP collects stroke counts for
 * every word, and each WRITE_COMPLETE_RADICAL advances a stroke counter until the next character
 * or the final word audio is reached. Shared progress lives in ConnectingCoursesWriteProxy (word
 * list, writeIndex) and WriteStepProxy (current character, stroke counts), and awaited code checks
 * Destroyed and _isInWriteStep so a removal or skip stops pending work.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using Hotfix.ChineseCharacter.CharacterLearning.WriteStep;
using Hotfix.ChineseCharacter.Data;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Time = UnityEngine.Time;
using Hotfix.ChineseCharacter.CharacterLearning;

namespace Hotfix.ChineseCharacter
{
    public class CourseWriteBlock : BlockMediator
    {
        public const string NAME = "CourseWriteBlock";

        //在此处添加持有互动对象的ISObject，避免互动没有引用销毁
        private ISObject _refObj;

        private ConnectingCoursesWriteProxy _writeProxy;
        private GameProxy _gameProxy;
        private WriteStepProxy _wProxy;
        private ResourceUtilityProxy _resourceUtility;

        /// <summary>
        /// Created lazily and sent along with LOAD_WRITE_INTERACTION; the same transform is reused
        /// for the life of the mediator.
        /// </summary>
        private Transform _writeStepTf;
        /// <summary>
        /// Key of the registered child interaction block; once it is non-null, later
        /// LOADED_WRITE_STEP_UI notices do not register another block.
        /// </summary>
        private string _writeInteractionBlock;
        private string _character;

        private GameObject _curInteractionObj;
        private WriteInteractionBaseWidget _curInteractionW;
        /// <summary>
        /// Set by COMPLETE_LOAD_WRITE_INTERACTION; ResetInitWriteStep refuses to start until it is
        /// true.
        /// </summary>
        private bool _isLoadedInteraction;
        /// <summary>
        /// True from START_WRITE_STEP until Skip; every awaited continuation returns early once it
        /// turns false.
        /// </summary>
        private bool _isInWriteStep;
        private bool _isWritePanelUILoaded;
        
        /// <summary>
        /// Number of radicals completed for the current character; reset to 0 whenever the word
        /// index advances.
        /// </summary>
        private int _curWriteStrokeStep;
        
        public CourseWriteBlock() : base(NAME)
        {
        }

        /// <summary>
        /// The WriteStepProxy created here is the one OnRegistered later fetches into _wProxy.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            var list = new List<IProxy>();
            list.Add(new WriteStepProxy());
            return list;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add(WriteStepCmds.LOADED_WRITE_STEP_UI);
            list.Add(ConnectingCoursesWriteCmds.START_WRITE_STEP);
            list.Add(WriteStepCmds.SKIP_WRITE_STEP);
            list.Add(WriteStepCmds.COMPLETE_LOAD_WRITE_INTERACTION);
            list.Add(WriteStepCmds.INTERACTION_ENVIRONMENT_READY);
            list.Add(WriteStepCmds.COMPLETE_INTERACTION);
            list.Add(WritingCharacterCmds.WRITE_COMPLETE_RADICAL);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case WriteStepCmds.LOADED_WRITE_STEP_UI:
                    _isWritePanelUILoaded = true;
                    // Only the first panel load registers an interaction block and sends
                    // LOAD_WRITE_INTERACTION.
                    if (_writeInteractionBlock != null) return;
                    _writeInteractionBlock = RegisterInteractionBlock(_wProxy.GetWInteractionBlockType());
                    if (_writeStepTf == null)
                    {
                        _writeStepTf = new GameObject("WriteInteractionStep").transform;
                    }

                    SendNotification(WriteStepCmds.LOAD_WRITE_INTERACTION, _writeStepTf);
                    break;
                case WriteStepCmds.COMPLETE_LOAD_WRITE_INTERACTION:
                    _isLoadedInteraction = true;
                    SendNotification(ConnectingCoursesWriteCmds.SHOW_SKIP);
                    break;
                case ConnectingCoursesWriteCmds.START_WRITE_STEP:
                    SendNotification(SceneCameraCmds.SET_TO_ORI_POINT);
                    // ResetInitWriteStep is async void, so it runs only up to its first await and
                    // the two notices below are sent before stroke data has loaded.
                    ResetInitWriteStep();
                    SendNotification(LearningSettingCmds.SET_CURRENT_STEP_STATE,
                        CharacterLearning.LearningState.写);
                    SendNotification(LearningSettingCmds.SHOW_SETTING_BUTTON);
                    break;
                case WriteStepCmds.SKIP_WRITE_STEP:
                    Skip();
                    break;
                case WriteStepCmds.INTERACTION_ENVIRONMENT_READY:
                    SendNotification(WriteStepCmds.START_INTERACTION);
                    break;
                case WriteStepCmds.COMPLETE_INTERACTION:
                    // A finished interaction saves with a flower value of 1, while Skip saves 0.
                    SaveData(1);
                    SendNotification(ConnectingCoursesWriteCmds.WRITE_STEP_OVER);
                    break;
                case WritingCharacterCmds.WRITE_COMPLETE_RADICAL:
                    // The returned UniTask is discarded; delays inside stop through
                    // WaitWithCancellation rather than through an exception.
                    ResetCourseCharacter().Forget();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _writeProxy = AppCore.Facade.GetProxy<ConnectingCoursesWriteProxy>(ConnectingCoursesWriteProxy.NAME);
            // Started without awaiting, so the proxy lookups below do not wait for the catalog.
            LoadSetting().Forget();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _wProxy = AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);
            _refObj = new SObjectInternal();
            if (_writeStepTf == null)
            {
                _writeStepTf = new GameObject("WriteInteractionStep").transform;
            }

            // Async void: registration completes while the catalog, texture and panel loads
            // continue in the background.
            RegisterForInteraction();
        }

        private async UniTask LoadSetting()
        {
            var (isCanceled, isLoadLearningSetting) = await AppCore.Facade
                .GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME)
                .LoadSegmentCatalog("characterlearningjoinpart", ProjectID.Main)
                .SuppressCancellationThrow();
            // A cancelled load ends quietly; the settings form is shown only when the catalog
            // loaded.
            if (isCanceled) return;
            if (isLoadLearningSetting) AppCore.UI.ShowAsync(Main.UIs.FrmLearningSetting).AsVoid();
        }

        private void SaveData(int flower)
        {
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            var dataProxy = AppCore.Facade.GetProxy<StorageCCoursesDataProxy>(StorageCCoursesDataProxy.NAME);
            // Records the entry course's progress before the word's flower data is written.
            dataProxy.SetStudyCourseData(new StudyCourse(gameProxy.curEntryCourseId, new CStepInfo(2, true)));
            var wordInfo = dataProxy.GetWordInfo(_writeProxy.curStrokes);
            // A stored flower is never lowered: if the word already has one, a skip passing 0 is
            // saved as 1.
            if (wordInfo.flower > 0)
            {
                flower = 1;
            }
            dataProxy.SetWordData(_writeProxy.curStrokes, flower, true);
        }

        protected override void OnRemoved()
        {
            _refObj?.Dispose();
            // Unity's bool conversion also treats a destroyed object as false, so this skips
            // objects already gone.
            if (_curInteractionObj)
            {
                UnityEngine.Object.DestroyImmediate(_curInteractionObj);
                _curInteractionObj = null;
                _curInteractionW = null;
            }
        }

        private async void RegisterForInteraction()
        {
            XPI.Log.Info("------------写步骤--注册加载互动--------------");
            // WriteStepProxy is told the course's interaction type before its catalog and page
            // texture are requested.
            _wProxy.SetCourseWriteStep(_writeProxy.curWritingInteractionType);
            var loadUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>(AssetUtilityProxy.NAME);
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>(SegmentProxy.NAME);
            var (_, isLoad) = await loadUtilityProxy
                .LoadSegmentCatalog(segmentProxy.GetCourseWriteStep(_writeProxy.curWritingInteractionType),
                    ProjectID.CharacterLearning)
                .SuppressCancellationThrow();
            // Each await is followed by a Destroyed check so a mediator removed mid-load does no
            // further work.
            if (Destroyed) return;
            XPI.Log.Info($"RegisterForInteraction:------------isLoad:{isLoad}--------------");
            if (isLoad)
            {
                var handle =
                    await AppCore.Res.LoadAsync<Texture>(_wProxy.GetBookPageTexPath(), Token);
                if (Destroyed) return;
                XPI.Log.Info($"RegisterForInteraction:------------BookPage:{handle.Result == null}--------------");
                // READY_INTERACTION_PAGE_TEX is sent even when the texture handle did not load.
                if (handle.IsLoaded) _wProxy.SetBookPageTexture(handle.Result);
                SendNotification(WriteStepCmds.READY_INTERACTION_PAGE_TEX);
            }

            var (_, isLoaded) = await loadUtilityProxy.LoadSegmentCatalog("writestep",
                ProjectID.CharacterLearning).SuppressCancellationThrow();
            if (Destroyed) return;
            XPI.Log.Info($"RegisterForInteraction:------------isLoaded:{isLoaded}--------------");
            if (isLoaded)
            {
                // The panel is shown and hidden at once, so it gets loaded but is not left
                // visible.
                await AppCore.UI.ShowAsync(CharacterLearning.UIs.WndWriteStepPanel);
                if (Destroyed) return;
                AppCore.UI.Hide(CharacterLearning.UIs.WndWriteStepPanel);
            }
            else
            {
                // When the writestep catalog fails, completion is sent directly so
                // _isLoadedInteraction still becomes true and the skip option appears.
                SendNotification(WriteStepCmds.COMPLETE_LOAD_WRITE_INTERACTION);
            }
        }

        private async void ResetInitWriteStep()
        {
            // A start notice arriving before the interaction has loaded is logged and ignored.
            if (!_isLoadedInteraction)
            {
                XPI.Log.Error("------互动未加载完成,就开始互动--------");
                return;
            }

            _isInWriteStep = true;

            SendNotification(WriteStepCmds.RESET_PAGEITEMS);
            _character = _writeProxy.curExampleCharacter; //当前的示范字符
            _wProxy.CurCharacter = _character;
            if (_resourceUtility == null)
            {
                _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            }

            // Words with 5 and 3 strokes give strokeCount 5 (first word only), allStrokeCount 8,
            // and 5 then 3 appended to writeStrokesList, which is not cleared here.
            _wProxy.allStrokeCount = 0;
            for (var i = 0; i < _writeProxy.writeWordList.Length; i++)
            {
                // Stroke data is loaded one word at a time, in list order.
                var (_, wordStroke) = await _resourceUtility
                    .LoadCcourseWordStrokeData(_writeProxy.writeWordList[i])
                    .SuppressCancellationThrow();
                // A skip or removal during loading returns before INIT_COURSE_SETTING and the
                // panel update are sent.
                if (Destroyed || !_isInWriteStep) return;
                // Words whose stroke data is null add nothing, so writeStrokesList can end up
                // shorter than writeWordList.
                if (wordStroke != null)
                {
                    if (i == 0)
                    {
                        _wProxy.strokeCount = wordStroke.strokes.Length;
                    }

                    //获取所有笔画数
                    _wProxy.allStrokeCount += wordStroke.strokes.Length;

                    _writeProxy.writeStrokesList.Add(wordStroke.strokes.Length);
                }
            }

            Log.Info("_wProxy.allStrokeCount" + _wProxy.allStrokeCount, Color.cyan);
            SendNotification(WriteStepCmds.INIT_COURSE_SETTING);
            SendNotification(WriteStepCmds.UPDATE_WRITING_PANEL, _character);
        }

        private async UniTask ResetCourseCharacter()
        {
            // The half-second pause and colour check happen only while writeIndex is still inside
            // the word list.
            if (_writeProxy.writeIndex < _writeProxy.writeWordList.Length)
            {
                await CheckFinishResetColor(); //停顿提醒
            }

            _curWriteStrokeStep++;
            // With GetCurStrokeCount returning 3, the third completed radical makes the counter 3,
            // which moves on to the next word.
            if (_curWriteStrokeStep >= _writeProxy.GetCurStrokeCount())
            {
                await AdvanceToNextCharacter();
            }
        }

        private async UniTask AdvanceToNextCharacter()
        {
            _curWriteStrokeStep = 0;
            _writeProxy.writeIndex++;
            if (_writeProxy.writeIndex < _writeProxy.writeWordList.Length)
            {
                await HandleNewCharacter();
            }
            else
            {
                await FinalizeWriting();
            }
        }

        private async UniTask HandleNewCharacter()
        {
            SetCurrentCharacter();
            _resourceUtility ??= AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME);
            var (_, ws) = await _resourceUtility.LoadCcourseWordStrokeData(_character).SuppressCancellationThrow();
            // Missing stroke data for the new character stops here, leaving the panel on the
            // previous character.
            if (Destroyed || !_isInWriteStep || ws == null)
                return;
            _wProxy.strokeCount = ws.strokes.Length;

            // A 0.7 second pause comes before the panel switches to the new character.
            var isTimeout = await WaitWithCancellation(0.7f);
            if (isTimeout) return;

            SendNotification(WriteStepCmds.UPDATE_WRITING_PANEL, _character, true);
        }

        private void SetCurrentCharacter()
        {
            _writeProxy.curExampleCharacter = _writeProxy.GetCurExampleCharacter();
            _character = _writeProxy.curExampleCharacter;
            _wProxy.CurCharacter = _character;
        }

        private async UniTask FinalizeWriting()
        {
            // After the last word there is a half-second pause, then the word audio, then the
            // completion callback.
            var isTimeout = await WaitWithCancellation(0.5f);
            if (isTimeout) return;
            await PlayWord();
            // Sent through the facade rather than through this mediator's own SendNotification.
            AppCore.Facade.SendNotification(WritingCharacterCmds.WRITING_TRUE_CALL_BACK);
        }

        private async UniTask CheckFinishResetColor()
        {
            var isTimeout = await WaitWithCancellation(0.5f);
            if (isTimeout) return;

            // Stroke colours are reset only for an example character, and only when the stroke
            // counter equals the proxy's colour index.
            if (_gameProxy.IsExamplecharacter(_character) && _curWriteStrokeStep == _gameProxy.StrokesColorIndex())
            {
                SendNotification(CourseWriteCmds.RESET_STROKE_COLOR, _curWriteStrokeStep);
            }
        }
        
        private async UniTask<bool> WaitWithCancellation(float delay)
        {
            // True means the delay was cancelled or the step was left, not that it timed out; callers stop on true.
            var isTimeout = await UniTask.Delay(TimeSpan.FromSeconds(delay), cancellationToken: Token).SuppressCancellationThrow();
            return isTimeout || Destroyed || !_isInWriteStep;
        }
        
        private async UniTask PlayWord()
        {
            var (isCanceled, clip) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>(ResourceUtilityProxy.NAME)
                .LoadCcourseWordAudio(_writeProxy.curExampleCharacter)
                .SuppressCancellationThrow();
            if (isCanceled) return;
            if (clip != null)
            {
                Voice.Play(clip.name, clip);
            }
            
            // READ_STROKE is sent even when no clip was found, but not when loading was cancelled.
            SendNotification(CourseWriteCmds.READ_STROKE);
        }

        private string RegisterInteractionBlock(Type type)
        {
            // The GUID in "N" format (32 hex digits, no hyphens) makes the key unique, so the same
            // type can be registered more than once.
            var key = $"{type.Name}_{Guid.NewGuid():N}";
            // The type must have a constructor taking the key string; the new block shares this
            // mediator's ViewComponent and is tracked in _blocks.
            var block = Activator.CreateInstance(type, key) as BlockMediator;
            block!.ViewComponent = ViewComponent;
            PureMVCUtil.RegisterBlockMediator(block);
            _blocks.Add(block);
            return key;
        }

        private void Skip()
        {
            // WRITE_STEP_OVER goes out first; _isInWriteStep is cleared afterwards, which makes
            // pending stroke loads and delays return early.
            SendNotification(ConnectingCoursesWriteCmds.WRITE_STEP_OVER);
            _isInWriteStep = false;
            SaveData(0);
            Log.Info($"---------------Skip互动------{_isInWriteStep}--------");
            if (_refObj != null)
            {
                // Nulling the reference after disposal stops OnRemoved from disposing the same
                // object again.
                _refObj.Dispose();
                _refObj = null;
            }
        }
    }
}
