/*
 * Runs the lesson test screen: when shown, it hides the guide and map activity, reads the lesson
 * id from the view's data, and collects the words of that lesson and the four before it. It makes
 * sure there is one word widget per word, loading the item prefab only when the cached list is too
 * short. It fills and shows the needed widgets, hides any extras, scrolls the list to the top,
 * plays a voice clip and waits for its length. It then pulses the start button and enters the unit
 * test. After every await it checks Destroyed, so a window torn down mid-sequence stops quietly.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using PureMVC.Patterns;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using XPI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LearningTestingMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_LearningTestingMediator";

        /// <summary>
        /// Cast with as, so it is null if the view component is some other type; every later view
        /// access depends on it.
        /// </summary>
        private readonly UI_Wnd_LearningTestingView _view;

        /// <summary>
        /// Set in OnInitData and read in Init, so OnInitData must run before the window is shown.
        /// </summary>
        private TableDataProxy _tableDataProxy;
        
        /// <summary>
        /// Reused across shows and only ever grows; widgets beyond the current word count are
        /// deactivated, not destroyed.
        /// </summary>
        private List<TestingWordItemWidget> _wordItemWidgets;

        /// <summary>
        /// Kept after Init so the start tween's callback and the level-schedule event use the same
        /// lesson.
        /// </summary>
        private int _lessonId;
        
        public UI_Wnd_LearningTestingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            this._view = viewComponent as UI_Wnd_LearningTestingView;
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

        public override List<string> ListenNotices()
        {
            return new List<string>();
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
        }

        public override void OnShowed()
        {
            base.OnShowed();
            SendNotification("appcmd_hide_guide");
            SendNotification("storymapcmds_hide_map_activity");
            // data[0] is unboxed straight to int, so anything other than a boxed int there throws
            // InvalidCastException.
            OpenWordTesting((int)_view.data[0]);
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }


        /// <summary>
        /// async void entry point; SuppressCancellationThrow turns a cancelled Init into a normal
        /// return instead of an unobserved exception.
        /// </summary>
        private async void OpenWordTesting(int lessonId)
        {
            await Init(lessonId).SuppressCancellationThrow();
        }

        private async UniTask Init(int lessonId)
        {
            _lessonId = lessonId;
            var allWords = new List<string>();
            // Covers five lessons ending at lessonId; for example lessonId 10 reads lessons 6, 7,
            // 8, 9 and 10, in that order.
            for (var i = lessonId - 4; i <= lessonId; i++)
            {
                allWords.AddRange(_tableDataProxy.GetLessonWords(i));
            }
            await CreateItems(allWords.Count).SuppressCancellationThrow();
            if(Destroyed)return;
            // Walks every cached widget, not just the new ones: with 12 widgets and 9 words, the
            // first 9 get words and the last 3 are hidden.
            for (var i = 0; i < _wordItemWidgets.Count; i++)
            {
                if (i < allWords.Count)
                {
                    _wordItemWidgets[i].SetWord(allWords[i]);
                    _wordItemWidgets[i].SetActive(true);
                }
                else
                {
                    _wordItemWidgets[i].SetActive(false);
                }
            }
            // Yields briefly after toggling the widgets before resetting the scroll; a
            // verticalNormalizedPosition of 1 is the top of a ScrollRect.
            await UniTask.Delay(1).SuppressCancellationThrow();
            if(Destroyed)return;
            _view.ScrollRect_ScrollRect.verticalNormalizedPosition = 1;
            // Not wrapped in SuppressCancellationThrow, so a cancellation here leaves Init and is
            // absorbed by the wrapper in OpenWordTesting.
            var info = await Audio.Voice.PlayAsync(
                "_com#storymap/audio/voice/vdt00011.ogg", Token
            );
            if(Destroyed)return;
            await UniTask.Delay(TimeSpan.FromSeconds(info.Length)).SuppressCancellationThrow();
            if(Destroyed)return;
            // StartButtonOnClick only starts a tween, so the level-schedule event on the next line
            // is sent before the test actually begins.
            StartButtonOnClick();
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendLevelSchedule(_lessonId, SharjahEventProxy.LevelType.测试,true, false);
        }

        private async UniTask CreateItems(int count)
        {
            if (_wordItemWidgets is null)
            {
                _wordItemWidgets = new List<TestingWordItemWidget>();
            }

            // A zero or negative difference loads nothing; for example 9 words with 12 widgets
            // gives -3, and only the fill loop runs.
            var createCount = count - _wordItemWidgets.Count;
            if (createCount > 0)
            {
                var wordItem = await AppCore.Res.LoadAsync<GameObject>("storymapuiaddition.seg/prefab/testingworditem.prefab", Token);
                for (int i = 0; i < createCount; i++)
                {
                    var obj = GameObject.Instantiate(wordItem.Result, _view.Content.transform);
                    _wordItemWidgets.Add(AddWidget<TestingWordItemWidget>(obj.transform));
                }
            }
        }
        
        /// <summary>
        /// Runs as the unit-test callback; it restores the map activity that OnShowed hid.
        /// </summary>
        private void CloseButtonOnClick()
        {
            AppCore.UI.Hide(Main.UIs.WndLearningTesting);
            SendNotification("storymapcmds_show_map_activity");
        }
        
        private void StartButtonOnClick()
        {
            // Scales to 1.2 over 0.125 s and yoyos back once, 0.25 s in all; SetLink ties the
            // tween to the button's GameObject so it dies with it.
            _view.StartButton.transform.DOScale(1.2f, 0.125f).SetLoops(2,LoopType.Yoyo)
                    .SetLink(_view.StartButton).OnComplete((() =>
                    {
                        AppCore.Facade.GetProxy<GameProxy>("GameProxy").EnterUnitTest(_lessonId,null, () =>
                        {
                            CloseButtonOnClick();
                        });
                       
                    }));
        }
    }
}
