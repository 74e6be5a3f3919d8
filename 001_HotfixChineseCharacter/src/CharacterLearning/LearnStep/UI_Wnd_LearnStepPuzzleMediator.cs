/*
 * Drives the puzzle learning window. On data init it registers the puzzle proxy and the
 * interference proxy when absent, initialises the puzzle proxy with the word and its terms, loads
 * the puzzle prefab and background, and then marks the learn step as registered. The
 * interaction-start notice instantiates the prefab under the view and gives it the word, the board
 * and the background; if loading failed, it ends the interaction instead. Guide and drag-error
 * notices go to the widget, step-over or skip closes the window, and removal unregisters both
 * proxies.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class UI_Wnd_LearnStepPuzzleMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_LearnStepPuzzleMediator";
        private readonly UI_Wnd_LearnStepPuzzleView _view;
        private GameObject _puzzlePrefab;
        private PuzzleWidget _puzzleWidget;
        private Sprite _background;
        private LearnStepPuzzleProxy _puzzleProxy;

        public UI_Wnd_LearnStepPuzzleMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LearnStepPuzzleView;
        }

        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            //开始教学互动
            noticeList.Add("learnstepcmds_learn_interaction_start");
            //完成教学互动
            noticeList.Add("learnstepcmds_learn_step_over");
            noticeList.Add("learnstepcmds_skip_learn_step");
            noticeList.Add("learnstepcmds_puzzle_drag_error");
            noticeList.Add("learnstepcmds_puzzle_drag_guide_switch");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "learnstepcmds_learn_interaction_start":
                    Start();
                    break;
                case "learnstepcmds_puzzle_drag_guide_switch":
                    // The widget stays null until Start succeeds, so guide and error notices that
                    // arrive earlier are dropped.
                    if (_puzzleWidget != null)
                    {
                        // args[0] must be a boxed bool and args[1] a boxed float. Unboxing an int
                        // or a double here throws. With the single argument (true), the call
                        // becomes GuideSwitch(true, 5).
                        if (args.Length > 1)
                        {
                            _puzzleWidget.GuideSwitch((bool)args[0], (float)args[1]);
                        }
                        else
                        {
                            _puzzleWidget.GuideSwitch((bool)args[0], 5);
                        }
                    }
                    break;
                case "learnstepcmds_puzzle_drag_error":
                    if (_puzzleWidget != null)
                    {
                        _puzzleWidget.CheckGuide();
                    }
                    break;
                case "learnstepcmds_skip_learn_step":
                // A skip and a normal finish both fall through to closing the window.
                case "learnstepcmds_learn_step_over":
                    AppCore.UI.Close(UIs.WndLearnStepPuzzle);
                    break;
            }
        }

        public override void OnInitData()
        {
            LoadPrefab();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // These names must match the proxies that LoadPrefab registers.
            AppCore.Facade.RemoveProxy("LearnStepPuzzleProxy");
            AppCore.Facade.RemoveProxy("InterferenceProxy");
        }

        private async void LoadPrefab()
        {
            // Only this mediator's field is checked, so a fresh mediator always creates and
            // registers a new puzzle proxy.
            if (_puzzleProxy == null)
            {
                _puzzleProxy = new LearnStepPuzzleProxy();
                AppCore.Facade.RegisterSceneProxy(_puzzleProxy);
            }

            var interferenceProxy = AppCore.Facade.GetProxy<InterferenceProxy>("InterferenceProxy");
            if (interferenceProxy == null)
            {
                interferenceProxy = new InterferenceProxy();
                AppCore.Facade.RegisterSceneProxy(interferenceProxy);
            }

            // The window must be opened with a WordLibrary as data[0]. Start casts the same
            // element again.
            WordLibrary wordLibrary = (WordLibrary)_view.data[0];
            string word = wordLibrary.WORD;
            // With SuppressCancellationThrow, a cancelled load returns instead of throwing, and
            // the method carries on to the Destroyed check.
            await _puzzleProxy.Init(word, wordLibrary.Terms).SuppressCancellationThrow();
            
            // The window may have closed during the await, so the method stops before touching
            // fields or proxies.
            if (Destroyed)
            {
                return;
            }
            
            (bool isSuccess, GameObject prefab) _tuplePrefab = await _puzzleProxy.LoadPuzzlePrefab(word).SuppressCancellationThrow();
            // isSuccess is ignored. On failure or cancellation the prefab is null, and Start
            // treats that as a reason to end the interaction.
            _puzzlePrefab = _tuplePrefab.prefab;
            
            if (Destroyed)
            {
                return;
            }
            
            (bool isSuccess, Sprite bgSprite) _tupleBackGroundSprite = await _puzzleProxy.LoadPuzzleBackground().SuppressCancellationThrow();
            _background = _tupleBackGroundSprite.bgSprite;
            
            if (Destroyed)
            {
                return;
            }

            // This runs even if the prefab or background failed to load. It is skipped only when
            // the window was destroyed first.
            LearnStepProxy stepProxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            stepProxy.SetRegisteredLearn(true);
        }

        private void Start()
        {
            // If either asset is missing, the interaction ends at once and no widget is created.
            if (_puzzlePrefab == null || _background == null)
            {
                AppCore.Facade.SendNotification("learnstepcmds_learn_interaction_over");
                return;
            }

            // The prefab is instantiated as a child of the view's root. AddWidget attaches the
            // PuzzleWidget logic to that instance before Init runs.
            _puzzleWidget = AddWidget<PuzzleWidget>(Object.Instantiate(_puzzlePrefab, _view.transform).transform);
            _puzzleWidget.Init((WordLibrary)_view.data[0], _view.PuzzleBoard, _background);
        }
    }
}
