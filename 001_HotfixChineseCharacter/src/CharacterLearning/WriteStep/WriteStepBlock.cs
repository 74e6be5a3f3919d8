/*
 * Runs the write step of character learning as a mediator block that reacts to notifications. A
 * start notice saves two flags and clears any earlier interaction block. It then loads the book
 * page texture and stroke data for the current character. Two chained coroutines poll until the
 * write panel UI and the interaction block have each reported loaded, and then it sends the
 * notices that prepare the page, flip the book and fill the writing panel. Skip and completion
 * notices clear `_isInWriteStep` and stop the polling, and each await and poll checks that flag
 * and `Destroyed` so stale work stops early.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class WriteStepBlock : BlockMediator
    {
        /// <summary>
        /// Hides the base constant and is passed to the base constructor as this block's
        /// registration name.
        /// </summary>
        public new const string NAME = "WriteStepBlock";
        private              BaseView              _view;
        private              ISObject              _refObj;
        private              CharacterLearningProxy _lProxy;
        private              WriteStepProxy        _wProxy;
        private              ResourceUtilityProxy  _resourceUtility;
        private              UnityEngine.Transform _writeStepTf;
        private              string                _writeInteractionBlock;
        private              string                _character;
        private              UnityEngine.GameObject   _curInteractionObj;
        private              bool                  _isLoadedInteraction;
        /// <summary>
        /// Set true by `CheckLoadingStart` and false by `FinishWriteStep`, so pending loads and
        /// polling loops can tell the step has ended.
        /// </summary>
        private              bool                  _isInWriteStep;
        private              bool                  _isWritePanelUILoaded;
        private              CoroutineID           _checkLoadInteractionCor;
        private              CoroutineID           _checkUILoadingCor;
        private              bool                  _isFirstLearning;
        private              bool                  _isForward;

        public WriteStepBlock() : base(NAME)
        {
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "writestepcmds_loaded_write_step_ui":
                    _isWritePanelUILoaded = true;
                    break;
                case "writestepcmds_start_write_step":
                {
                    // The start notice must carry two bools in this order, or the casts or
                    // indexing throw.
                    var isFirstLearning = (bool)       args[0];
                    var isForward       = (bool)       args[1];
                    CheckLoadingStart(isFirstLearning, isForward);
                }
                    break;
                case "writestepcmds_skip_write_step":
                    FinishWriteStep();
                    break;
                case "writestepcmds_complete_load_write_interaction":
                    _isLoadedInteraction = true;
                    break;
                case "writestepcmds_interaction_environment_ready":
                    SendNotification("writestepcmds_start_interaction");
                    break;
                // Completion stops the polling and then announces the finish, while a skip only
                // stops the polling and sends nothing.
                case "writestepcmds_complete_interaction":
                    FinishWriteStep();
                    SendNotification("writestepcmds_write_step_finish");
                    break;
                case "writingcharactercmds_character_stroken_start":
                {
                    SendNotification("writestepcmds_reset_init_interaction");
                }
                    break;
            }
        }

        /// <summary>
        /// Must list every case handled in `HandleNotices`, because a notice missing from this list
        /// never reaches the switch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> interests = new List<string>();
            interests.Add("writestepcmds_loaded_write_step_ui");
            interests.Add("writestepcmds_start_write_step");
            interests.Add("writestepcmds_skip_write_step");
            interests.Add("writestepcmds_complete_load_write_interaction");
            interests.Add("writestepcmds_interaction_environment_ready");
            interests.Add("writestepcmds_complete_interaction");
            interests.Add("writingcharactercmds_character_stroken_start");

            return interests;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            // Returning null means this block registers no command types.
            return null;
        }

        public override List<IProxy> RegisterProxies()
        {
            var proxies = new List<IProxy>();
            proxies.Add(new WriteStepProxy());
            return proxies;
        }

        /// <summary>
        /// Caches the proxies used later and creates `_refObj`, which owns every coroutine this
        /// block starts.
        /// </summary>
        protected override void OnRegistered()
        {
            base.OnRegistered();
            _lProxy        = AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");
            _wProxy        = AppCore.Facade.GetProxy<WriteStepProxy>("WriteStepProxy");
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _view          = ViewComponent as BaseView;
            _refObj        = new SObjectInternal();

            // Indexes `Characters` with `CurCharacterIndex`, so that index must be in range when
            // the block is registered.
            _wProxy.SetWriteStepData(AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonId( _lProxy.Characters[_lProxy.CurCharacterIndex]));

            LoadWritePanel();
        }

        /// <summary>
        /// Shows the write panel and hides it straight away, which gets it loaded ahead of use; the
        /// `Destroyed` check skips the hide if the block was removed while loading.
        /// </summary>
        private async void LoadWritePanel()
        {
            await AppCore.UI.ShowAsync(UIs.WndWriteStepPanel);
            if (Destroyed) return;

            AppCore.UI.Hide(UIs.WndWriteStepPanel);
        }

        private void CheckLoadingStart(bool isFirstLearning, bool isForward)
        {
            Log.Info($"---------------写步骤--------------");
            _isFirstLearning     = isFirstLearning;
            _isForward           = isForward;
            _isInWriteStep       = true;
            RegisterForInteraction();
        }

        /// <summary>
        /// Being async void, its exceptions reach no caller, so each await is followed by a check
        /// that returns if the block was removed or the step ended.
        /// </summary>
        private async void RegisterForInteraction()
        {
            _isLoadedInteraction = false;
            var character = _lProxy.Characters[_lProxy.CurCharacterIndex];
            this._character           = character;
            _wProxy.CurCharacter   = character;
            _wProxy.SetWriteStepData(_lProxy.CurLessonIndex);
            // Tears down the previous interaction first, so `CheckUILoaded` later registers a
            // fresh block for this character.
            RemoveLoadInteraction();
            
            // Comes after the call with `CurLessonIndex` and passes the lesson id looked up from
            // the table for the current character.
            _wProxy.SetWriteStepData(AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonId( _lProxy.Characters[_lProxy.CurCharacterIndex]));

            var bookTex =
                await AppCore.Res.LoadAsync<UnityEngine.Texture>(_wProxy.GetBookPageTexPath(), Token).AsUniTask();
            // A skip or completion that arrives during this load ends the sequence here.
            if (Destroyed || !_isInWriteStep) return;
            if (bookTex != null && bookTex.Result != null)
            {
                _wProxy.SetBookPageTexture(bookTex.Result);
            }

            // UniTask's `SuppressCancellationThrow` turns cancellation into `Item1` being true
            // instead of an exception, and `Item2` holds the loaded data.
            var wordStroke = await _resourceUtility.LoadWordStrokeData(_character).SuppressCancellationThrow();
            if (Destroyed || !_isInWriteStep || wordStroke.Item1) return;
            if (wordStroke.Item2 != null)
            {
                // `strokeCount` keeps its previous value when no stroke data was found.
                _wProxy.strokeCount = wordStroke.Item2.strokes.Length;
            }

            _checkUILoadingCor = ChineseCharacterUtility.StartCor(_refObj, this.CheckUILoaded());
        }

        private string RegisterInteractionBlock(Type type)
        {
            // The "N" format gives 32 hex digits with no dashes, so each registration of the same
            // type gets a unique name such as the type name, an underscore and those digits.
            var interactionBlockName = $"{type.Name}_{Guid.NewGuid():N}";
            // The type must derive from `BlockMediator` and have a constructor that takes one
            // string.
            BlockMediator bm =
                Activator.CreateInstance(type, new[] { interactionBlockName }) as BlockMediator;
            bm.ViewComponent = ViewComponent;
            PureMVCUtil.RegisterBlockMediator(bm);
            _blocks.Add(bm);
            return interactionBlockName;
        }

        /// <summary>
        /// Does nothing when no interaction block is registered; otherwise removes the block by
        /// name and destroys its root GameObject.
        /// </summary>
        private void RemoveLoadInteraction()
        {
            if (this._writeInteractionBlock != null)
            {
                RemoveBlock(this._writeInteractionBlock);
                _writeInteractionBlock = null;
                if (_writeStepTf != null)
                {
                    Object.Destroy(_writeStepTf.gameObject);
                }

                _writeStepTf = null;
            }
        }

        /// <summary>
        /// Checks every 0.1 s and leaves the loop when the UI has loaded or the step has ended or
        /// the block was removed.
        /// </summary>
        private System.Collections.IEnumerator CheckUILoaded()
        {
            while (!_isWritePanelUILoaded)
            {
                yield return Coro.Wait(0.1f);
                if (Destroyed || !_isInWriteStep)
                    break;
            }

            // Hides the panel only if it really loaded, not after an early exit from the loop.
            if (_isWritePanelUILoaded)
            {
                AppCore.UI.Hide(UIs.WndWriteStepPanel);
            }

            if (_writeInteractionBlock == null)
            {
                _writeInteractionBlock = RegisterInteractionBlock(_wProxy.GetWInteractionBlockType());
                if (_writeStepTf == null)
                {
                    // This root object is sent with the load notice and is destroyed in
                    // `RemoveLoadInteraction`.
                    _writeStepTf = new UnityEngine.GameObject("WriteInteractionStep").transform;
                }

                SendNotification("writestepcmds_load_write_interaction", _writeStepTf);
            }

            // The second poll starts only after the UI check finishes, so the two waits happen in
            // sequence.
            _checkLoadInteractionCor = ChineseCharacterUtility.StartCor(_refObj, CheckLoading());
        }

        /// <summary>
        /// Waits for the complete-load notice and then sends the preparation notices in a fixed
        /// order: page texture, page items reset, book flip, writing panel update.
        /// </summary>
        private System.Collections.IEnumerator CheckLoading()
        {
            while (!_isLoadedInteraction)
            {
                yield return Coro.Wait(0.1f);
                if (Destroyed || !_isInWriteStep)
                    break;
            }

            // On TV builds the remote control cursor is hidden for the writing interaction.
            if (ChineseCharacterUtility.IsTV())
            {
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
            Log.Info($"---------------写步骤准备--------------");
            SendNotification("writestepcmds_ready_interaction_page_tex");
            SendNotification("writestepcmds_reset_pageitems");
            // Passes the flags that were saved from the start notice.
            SendNotification("interactionstepcmds_flip_book", _isFirstLearning, _isForward);
            SendNotification("writestepcmds_update_writing_panel", _character);
        }

        /// <summary>
        /// Clears the flag first so that awaits already in flight see it; it stops both tracked
        /// coroutines and then every coroutine registered to `_refObj`.
        /// </summary>
        private void FinishWriteStep()
        {
            _isInWriteStep  = false;
            if (_checkLoadInteractionCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkLoadInteractionCor);
            }

            if (_checkUILoadingCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkUILoadingCor);
            }

            ChineseCharacterUtility.RemoveAllCor(_refObj);
        }
        protected override void OnRemoved()
        {
            base.OnRemoved();
            _refObj?.Dispose();
            // Unity's bool conversion is false for a destroyed object, so an object that was
            // already destroyed is not destroyed twice.
            if (_curInteractionObj)
            {
                UnityEngine.Object.DestroyImmediate(_curInteractionObj);
                _curInteractionObj = null;
            }
        }
    }
}
