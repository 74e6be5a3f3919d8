/*
 * Chooses, loads and caches the word board shown above a story-map checkpoint, then re-parents
 * itself under that checkpoint. ShowWordBoard, ShowBossBoard and ShowTestingBoard share one
 * pattern: they skip all work when the parent's instance ID matches the last one shown. They then
 * pick or lazily create a board, store it in _currentBoard, and reset its flower, VIP corner and
 * position. Hide clears that remembered ID, so the next show call rebuilds the board. ChangeLayOut
 * and ChangeBossLayOut decorate _currentBoard, so they depend on an earlier show call having set
 * it. _curLesson and _layoutType decide which prefab variant is loaded.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class SelectedWordBoardWidget : BaseWidget
    {
        public const string AB = "_com#storymap/prefab/selectedwordboard.prefab";
        /// <summary>
        /// Cache of instantiated boards. Unlocked boards use key 10 + word count, current boards
        /// use 20 + word count, the 2-word A/B variant adds 100 and the boss board uses 10000. For
        /// example, a current 3-word lesson maps to 23, and a current 2-word lesson under layout 2
        /// maps to 122.
        /// </summary>
        private Dictionary<int, WordBoardBaseWidget> _wordBoards = new Dictionary<int, WordBoardBaseWidget>();
        private WordBoardBaseWidget _currentBoard;
        private TableDataProxy _tableDataProxy;
        private GameProxy _gameProxy;
        private StorageCommonDataProxy _commonDataProxy;
        private StoryMapPathProxy _pathProxy;
        /// <summary>
        /// Instance ID of the parent the board was last shown under; Hide sets it back to 0 so the
        /// same parent is handled again.
        /// </summary>
        private int _lastTransform;
        /// <summary>
        /// Testing boards are created on first need and then reused; they are not kept in
        /// _wordBoards.
        /// </summary>
        private WordBoardBaseWidget _currentTestingBoard;
        private WordBoardBaseWidget _unlockedTestingBoard;
        private StoryMapSpriteWidget _spriteWidget;

        /// <summary>
        /// Proxies are fetched once here. _layoutType is read only at this point, so a later change
        /// in the utility proxy is not seen by this widget.
        /// </summary>
        protected override void Initialize()
        {
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            _pathProxy = AppCore.Facade.GetProxy<StoryMapPathProxy>("StoryMapPathProxy");

            transform.localScale = Vector3.one * 1.2f;
            _layoutType = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy").layoutType;
        }

        /// <summary>
        /// Shows the boss board under parent and reports true to callBack once it is placed. The
        /// cached board is reused after the first load, so the layout choice made on that first
        /// load sticks for later calls.
        /// </summary>
        public async void ShowBossBoard(Transform parent, Action<bool> callBack)
        {
            if (_lastTransform != parent.GetInstanceID())
            {
                _lastTransform = parent.GetInstanceID();
                // Key 10000 sits outside the keys used by word boards (11..16, 21..26, 112 and 122),
                // so the boss board is cached separately.
                var key = 10000;
                if (!_wordBoards.ContainsKey(key))
                {
                    // The word count decides the prefab through LoadWordBoard's current-board
                    // branch. With layout 1 or a lesson above 5 it passes 2, which goes through
                    // WordBoardCurrentPath. With layout 2 and lesson 3 it passes 1, which loads
                    // b/wordboardcurrent01. _curLesson is whatever the last ShowWordBoard set.
                    await LoadWordBoard(_layoutType == 1 || _curLesson > 5 ? 2 : 1, key, true);
                }

                _currentBoard = _wordBoards[key];
                _currentBoard.ShowRightUp(_pathProxy.CurrentCheckpoint.isShowVip);
                _currentBoard.Show(0, true);
                _currentBoard.HideFlower();
                // Moves the boss board to y 2.8, above the 2.4 that LoadWordBoard gives every
                // board it creates.
                _currentBoard.transform.localPosition = new Vector3(0, 2.8f, 0);
                transform.SetParent(parent);
                transform.localPosition = Vector3.zero;
                SetVipScale();
                callBack?.Invoke(true);
            }
        }

        /// <summary>
        /// Shows the board for a lesson and passes isCurrent to callBack. isCurrent is true only
        /// when the lesson is the saved current lesson and the finished-before-testing check
        /// passes.
        /// </summary>
        public async void ShowWordBoard(int lesson, Transform parent, Action<bool> callBack)
        {
            if (_lastTransform != parent.GetInstanceID())
            {
                _lastTransform = parent.GetInstanceID();
                // Set before IsABtest and LoadWordBoard run, because both read _curLesson to pick
                // the variant.
                _curLesson = lesson;
                var config = _tableDataProxy.GetLesson(lesson);
                var key = 0;
                var isCurrent = lesson == _commonDataProxy.CurrentLessonId &&
                                _gameProxy.CheckIsFinishedBeforeTesting(lesson);
                // The 2-word boards of the A/B variant are cached 100 keys above the others.
                var variant = config.Words.Length == 2 && IsABtest() ? 100 : 0;
                if (isCurrent)
                {
                    // For example, a current 2-word lesson in the A/B variant gives 20 + 2 + 100 =
                    // 122; outside the A/B variant it gives 22.
                    key = 20 + config.Words.Length + variant;
                    if (!_wordBoards.ContainsKey(key))
                    {
                        await LoadWordBoard(config.Words.Length, key, true);
                    }
                }
                else
                {
                    key = 10 + config.Words.Length + variant;
                    if (!_wordBoards.ContainsKey(key))
                    {
                        await LoadWordBoard(config.Words.Length, key, false);
                    }
                }

                // A cached board is shared by every lesson with the same key, so it must be
                // refilled with this lesson's words on each show.
                _wordBoards[key].InitWord(config);
                _currentBoard = _wordBoards[key];
                _currentBoard.ShowRightUp(_pathProxy.CurrentCheckpoint.isShowVip);
                _currentBoard.Show(0, true);
                _currentBoard.HideFlower();
                transform.SetParent(parent);
                transform.localPosition = Vector3.zero;
                SetVipScale();
                callBack?.Invoke(isCurrent);
            }
        }

        /// <summary>
        /// Loads synchronously and returns null when the widget is already disposed or the resource
        /// did not load; otherwise returns the loaded sprite.
        /// </summary>
        public Sprite LoadBossSprite(string path)
        {
            var sum = AppCore.Res.Load<Sprite>(path);
            if (IsDisposed || null == sum || !sum.IsLoaded)
            {
                return null;
            }

            return sum.Result;
        }
        
        private int _curLesson;
        private int _layoutType;

        /// <summary>
        /// Clears the current board's layout and puts the given sprite on a floating frame. The
        /// frame is created once as a child of the board that is current at that time. A null
        /// sprite leaves the board unchanged.
        /// </summary>
        public void ChangeBossLayOut(Sprite sprite)
        {
            if (null == sprite)
            {
                return;
            }

            _currentBoard.ClearLayOut();
            if (null == _bossObj)
            {
                if (null == _floatingFrame)
                {
                    _floatingFrame = new GameObject();
                    _floatingFrame.transform.SetParent(_currentBoard.transform);
                    _floatingFrame.AddComponent<SpriteRenderer>();
                    _floatingFrame.name = "FloatingFrame";
                    _floatingFrame.transform.localPosition = new Vector3(0, -0.05f, -0.1f);
                    _floatingFrame.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }

                // Looks the frame up by its name under the current board, so it only finds a frame
                // created under that same board.
                FindObject("FloatingFrame", _currentBoard.transform).GetComponent<SpriteRenderer>().sprite = sprite;
            }
        }

        private GameObject _bossObj;
        private GameObject _floatingFrame;
        private GameObject _floatingFrameBox;

        /// <summary>
        /// Decorates the current board with a gift box or a sprite figure, then records the word
        /// data and switches the board's layout. The method returns early, skipping that final
        /// step, in the A/B layouts and whenever the widget is disposed while a load is awaited.
        /// </summary>
        public async void ChangeLayOut(string spriteId)
        {
            if (IsABtest())
            {
                return;
            }

            // The gift-box frame sits at y -0.4 and full scale, unlike the boss frame at -0.05 and
            // 0.9 scale. The first caller to create the frame fixes its placement for all later
            // calls.
            if (spriteId == "礼物盒")
            {
                var giftBoxRes =
                    await AppCore.Res.LoadAsync<Sprite>("_com#storymap/ui/giftbox/giftbox.png",
                        Token);
                // The widget can be disposed during the await, so any further access to its
                // objects is stopped here.
                if (IsDisposed)
                {
                    return;
                }

                if (giftBoxRes.IsLoaded)
                {
                    if (null == _floatingFrame)
                    {
                        _floatingFrame = new GameObject();
                        _floatingFrame.transform.SetParent(_currentBoard.transform);
                        _floatingFrame.AddComponent<SpriteRenderer>();
                        _floatingFrame.name = "FloatingFrame";
                        _floatingFrame.transform.localPosition = new Vector3(0, -0.4f, -0.1f);
                        _floatingFrame.transform.localScale = Vector3.one;
                    }

                    FindObject("FloatingFrame", _currentBoard.transform).GetComponent<SpriteRenderer>().sprite =
                        giftBoxRes.Result;
                }
            }
            else
            {
                if (null != _spriteWidget)
                {
                    return;
                }

                // The sprite ID is mapped through the table to the file name used in the full-body
                // image folder.
                var config = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteName(spriteId);
                var spriteRes =
                    await AppCore.Res.LoadAsync<Sprite>("storymapfloatingframeui.seg/ui/精灵全身照/" + config + ".png",
                        Token);
                if (IsDisposed)
                {
                    return;
                }

                if (spriteRes.IsLoaded)
                {
                    if (null == _floatingFrame)
                    {
                        _floatingFrame = new GameObject();
                        _floatingFrame.AddComponent<SpriteRenderer>();
                        _floatingFrame.transform.SetParent(_currentBoard.transform);
                        _floatingFrame.name = "FloatingFrame";
                        _floatingFrame.transform.localPosition = new Vector3(0, -0.55f, -0.9f);
                        var scale = 1f;
                        // These two figures get half size; every other figure keeps scale 1.
                        if (config.Equals("房日兔") || config.Equals("腓腓"))
                        {
                            scale = 0.5f;
                        }

                        _floatingFrame.transform.localScale = Vector3.one * scale;
                    }

                    FindObject("FloatingFrame", _currentBoard.transform).GetComponent<SpriteRenderer>().sprite =
                        spriteRes.Result;
                }

                var spriteBoxRes =
                    await AppCore.Res.LoadAsync<GameObject>("_com#storymap/prefab/spritebox.prefab", Token);
                if (IsDisposed)
                {
                    return;
                }

                if (spriteBoxRes.IsLoaded)
                {
                    // The box is instantiated under the current board with z -1.5, in front of the
                    // frame at -0.9.
                    var spriteBox = UnityEngine.Object.Instantiate(spriteBoxRes.Result, _currentBoard.transform);
                    spriteBox.transform.localPosition = new Vector3(0, -0.95f, -1.5f);
                    spriteBox.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                }

                config = null;
            }

            _currentBoard.RecordWordData();
            _currentBoard.ChangeLayOut();
        }

        /// <summary>
        /// Shows a testing board under parent. The "current testing" board is used when the lesson
        /// is the one just before the saved current lesson and has not passed the
        /// finished-before-testing check; every other lesson uses the unlocked testing board. For
        /// example, with current lesson 8, lesson 7 unfinished gets the current testing board.
        /// </summary>
        public async void ShowTestingBoard(int lesson, Transform parent)
        {
            if (_lastTransform != parent.GetInstanceID())
            {
                _lastTransform = parent.GetInstanceID();
                if (lesson == _commonDataProxy.CurrentLessonId - 1 &&
                    !_gameProxy.CheckIsFinishedBeforeTesting(lesson))
                {
                    if (null == _currentTestingBoard)
                    {
                        var widget = await CreateTestingBoard("_com#storymap/prefab/wordboardcurrenttesting.prefab");
                        // The created transform is wrapped as a WordBoardCurrentTestingWidget and
                        // kept for reuse.
                        _currentTestingBoard = AddWidget<WordBoardCurrentTestingWidget>(widget);
                    }

                    _currentBoard = _currentTestingBoard;
                }
                else
                {
                    if (null == _unlockedTestingBoard)
                    {
                        var widget = await CreateTestingBoard("_com#storymap/prefab/wordboardunlockedtesting.prefab");
                        _unlockedTestingBoard = AddWidget<WordBoardUnlockedTestingWidget>(widget);
                    }

                    _currentBoard = _unlockedTestingBoard;
                }

                _currentBoard.Show(0, true);
                _currentBoard.ShowRightUp(_pathProxy.CurrentCheckpoint.isShowVip);
                _currentBoard.HideFlower();
                transform.SetParent(parent);
                transform.localPosition = Vector3.zero;
                SetVipScale();
            }
        }

        /// <summary>
        /// Shrinks the VIP marker to 0.83 when the current board has one; the null-conditional also
        /// covers having no board yet.
        /// </summary>
        private void SetVipScale()
        {
            if (null != _currentBoard?.Vip)
            {
                _currentBoard.Vip.transform.localScale = new Vector3(0.83f, 0.83f, 0.83f);
            }
        }

        /// <summary>
        /// Hides the active board and forgets the last parent, so a following show call with the
        /// same parent is not skipped.
        /// </summary>
        public void Hide()
        {
            _currentBoard?.Hide(true);
            _lastTransform = 0;
        }

        /// <summary>
        /// Maps word count and current/unlocked state to a prefab path and widget type, then
        /// instantiates the prefab under this widget at y 2.4. The result is stored under key,
        /// overwriting any board already there. The two-word cases defer to the path helpers, which
        /// depend on _curLesson and _layoutType. A count of 1 exists only for current boards and
        /// loads the b-folder prefab as a WordBoardCurrent02Widget.
        /// </summary>
        private async UniTask LoadWordBoard(int wordCount, int key, bool isCurrent)
        {
            string resPath = string.Empty;
            Type type = null;
            if (isCurrent)
            {
                switch (wordCount)
                {
                    case 2:
                        resPath = WordBoardCurrentPath(out type);
                        break;
                    case 3:
                        resPath = "_com#storymap/prefab/wordboardcurrent03.prefab";
                        type = typeof(WordBoardCurrent03Widget);
                        break;
                    case 4:
                        resPath = "_com#storymap/prefab/wordboardcurrent04.prefab";
                        type = typeof(WordBoardCurrent04Widget);
                        break;
                    case 5:
                        resPath = "_com#storymap/prefab/wordboardcurrent05.prefab";
                        type = typeof(WordBoardCurrent05Widget);
                        break;
                    case 6:
                        resPath = "_com#storymap/prefab/wordboardcurrent06.prefab";
                        type = typeof(WordBoardCurrent06Widget);
                        break;
                    case 1:
                        resPath = "_com#storymap/prefab/b/wordboardcurrent01.prefab";
                        type = typeof(WordBoardCurrent02Widget);
                        break;
                }
            }
            else
            {
                switch (wordCount)
                {
                    case 2:
                        resPath = WordBoardUnlockedPath(out type);
                        break;
                    case 3:
                        resPath = "_com#storymap/prefab/wordboardunlocked03.prefab";
                        type = typeof(WordBoardUnlocked03Widget);
                        break;
                    case 4:
                        resPath = "_com#storymap/prefab/wordboardunlocked04.prefab";
                        type = typeof(WordBoardUnlocked04Widget);
                        break;
                    case 5:
                        resPath = "_com#storymap/prefab/wordboardunlocked05.prefab";
                        type = typeof(WordBoardUnlocked05Widget);
                        break;
                    case 6:
                        resPath = "_com#storymap/prefab/wordboardunlocked06.prefab";
                        type = typeof(WordBoardUnlocked06Widget);
                        break;
                }
            }

            var res = await AppCore.Res.LoadAsync<GameObject>(resPath, Token);
            var widget = UnityEngine.Object.Instantiate(res.Result, transform);
            widget.transform.localPosition = new Vector3(0, 2.4f, 0);
            // AddWidget is called with the runtime type chosen above, so the result is cast to the
            // base board type.
            this._wordBoards[key] = AddWidget(type, widget.transform) as WordBoardBaseWidget;
        }

        /// <summary>
        /// Loads and instantiates a testing prefab under this widget at y 2 and returns its
        /// transform, leaving the caller to wrap it in the matching widget type.
        /// </summary>
        private async UniTask<Transform> CreateTestingBoard(string path)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            var widget = UnityEngine.Object.Instantiate(res.Result, transform);
            widget.transform.localPosition = new Vector3(0, 2, 0);
            return widget.transform;
        }

        /// <summary>
        /// Lessons above 5 always use wordboardcurrent02. Lessons 5 and below use the b or c folder
        /// prefab with WordBoardCurrentWidget for layouts 2 and 3, and wordboardcurrent02 for any
        /// other layout.
        /// </summary>
        private string WordBoardCurrentPath(out Type curType)
        {
            if (_curLesson > 5)
            {
                curType = typeof(WordBoardCurrent02Widget);
                return "_com#storymap/prefab/wordboardcurrent02.prefab";
            }
            switch (_layoutType)
            {
                case 2:
                    curType = typeof(WordBoardCurrentWidget);
                    return "_com#storymap/prefab/b/wordboardcurrent.prefab";
                case 3:
                    curType = typeof(WordBoardCurrentWidget);
                    return "_com#storymap/prefab/c/wordboardcurrent.prefab";
            }

            curType = typeof(WordBoardCurrent02Widget);
            return "_com#storymap/prefab/wordboardcurrent02.prefab";
        }

        /// <summary>
        /// True only for lessons below 6 with layout 2 or 3, the same split the two path helpers
        /// use. For example, lesson 4 with layout 3 is true, and lesson 6 with layout 3 is false.
        /// </summary>
        private bool IsABtest()
        {
            return _curLesson < 6 && (_layoutType == 2 || _layoutType == 3);
        }

        /// <summary>
        /// Mirrors WordBoardCurrentPath for unlocked boards, using the unlocked02 prefab and the
        /// unlocked widget types.
        /// </summary>
        private string WordBoardUnlockedPath(out Type curType)
        {
            if (_curLesson > 5)
            {
                curType = typeof(WordBoardUnlocked02Widget);
                return "_com#storymap/prefab/wordboardunlocked02.prefab";
            }
            switch (_layoutType)
            {
                case 2:
                    curType = typeof(WordBoardUnlockedWidget);
                    return "_com#storymap/prefab/b/wordboardunlocked.prefab";
                case 3:
                    curType = typeof(WordBoardUnlockedWidget);
                    return "_com#storymap/prefab/c/wordboardunlocked.prefab";
            }
            curType = typeof(WordBoardUnlocked02Widget);
            return "_com#storymap/prefab/wordboardunlocked02.prefab";
        }

        protected SelectedWordBoardWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
