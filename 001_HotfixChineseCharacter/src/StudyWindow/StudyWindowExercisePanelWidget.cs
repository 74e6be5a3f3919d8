/*
 * Runs a looping series of exercises for one character. RefreshPanel stores the word, and OnShow
 * starts the first question. StartNextQuestion then takes the next ExerciseType from a shuffled
 * queue, hands it to one of four sub-panels and fills the shared ItemWidget options. Clicks and
 * drags come back through OnClickItem, OnDragBegin and OnDragEnd. A correct answer locks the
 * options and plays the panel audio, whose callback starts the next question. A frame loop replays
 * the prompt after five idle seconds while _isTiping is set. On TV the 拼词语 type is dropped and the
 * options are registered for remote-control navigation.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    /// <summary>
    /// _exerciseType names the most recently started exercise, and HideQuestion, PlayVoice and the
    /// click handlers all branch on it. _orderTypes is the queue of upcoming types.
    /// </summary>
    public class StudyWindowExercisePanelWidget : BaseWidget
    {
        /// <summary>
        /// 当前待学习的单词
        /// </summary>
        protected string _word;
        /// <summary>
        /// 练习类型
        /// </summary>
        protected ExerciseType _exerciseType;
        /// <summary>
        /// 练习类型
        /// </summary>
        protected enum ExerciseType
        {
            /// <summary>
            /// 听音辨字 is the first member, so it is the default value of _exerciseType; the very
            /// first HideQuestion call therefore hides _listenWidget.
            /// </summary>
            听音辨字,
            看图识字,
            听音组词,
            拼词语,
        }
        
        /// <summary>
        /// 列表，练习顺序
        /// </summary>
        protected readonly List<ExerciseType> _exerciseTypes = new List<ExerciseType>
        {
            ExerciseType.听音辨字, ExerciseType.看图识字, ExerciseType.听音组词, ExerciseType.拼词语
        };
        
        /// <summary>
        /// Ease curve for the scale pop on a correct option, read from shared config in Initialize.
        /// </summary>
        private AnimationCurve _clickCurve;
        /// <summary>
        /// 选项点击时间
        /// </summary>
        private float _clickButtonTime;
        
        /// <summary>
        /// 绘制单词
        /// </summary>
        private DrawWord _drawWord;
        /// <summary>
        /// 随机顺序
        /// </summary>
        private List<ExerciseType> _orderTypes;
        
        /// <summary>
        /// 引导
        /// </summary>
        private bool _isGuide;
        
        /// <summary>
        /// 看图辨字面板
        /// </summary>
        private LookWidget _lookWidget;
        /// <summary>
        /// 听音辨字面板
        /// </summary>
        private ListenWidget _listenWidget;
        /// <summary>
        /// 组词选字面板
        /// </summary>
        private WordGroupWidget _wordGroupWidget;
        /// <summary>
        /// 拼词语面板
        /// </summary>
        private SelectWidget _selectWidget;
        /// <summary>
        /// 选项上的小图标
        /// </summary>
        private ItemWidget[] _itemWidgets;
        /// <summary>
        /// 选项上的布局
        /// </summary>
        private GridLayoutGroup _gridLayout;
        
        /// <summary>
        /// 开始提示
        /// </summary>
        private bool _isTiping;
        /// <summary>
        /// 提示计时
        /// </summary>
        private float _tipTime;
        
        /// <summary>
        /// 计时器
        /// </summary>
        private ITimeHandler _updateTimeHnadler;

        /// <summary>
        /// 是否开始
        /// </summary>
        private bool _isShowing;

        /// <summary>
        /// 词组下标
        /// </summary>
        private int _wordGroupIndex;
        
        /// <summary>
        /// 拼词语下标
        /// </summary>
        private int _selectIndex;
        
        /// <summary>
        /// 电视选项组件名字
        /// </summary>
        private string _tvName = "StudyWindow";
        
        /// <summary>
        /// 电视按钮
        /// </summary>
        private List<GameObject> _buttons = new List<GameObject>();

        protected StudyWindowExercisePanelWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the four sub-panels by child name and wraps every child of "选项" in an ItemWidget.
        /// At least three option children are needed, since background sprites are read from items
        /// 0, 2 and 1.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Removing 拼词语 here, before any SetOrder call, keeps it out of every queue on TV.
            if (ChineseCharacterUtility.IsTV())
            {
                _exerciseTypes.Remove(ExerciseType.拼词语);
            }
            _lookWidget = AddWidget<LookWidget>(FindObject("看图识字", transform).transform);
            _listenWidget = AddWidget<ListenWidget>(FindObject("听音辨字", transform).transform);
            _wordGroupWidget = AddWidget<WordGroupWidget>(FindObject("组词选字", transform).transform);
            _selectWidget = AddWidget<SelectWidget>(FindObject("听音组词", transform).transform);
            Transform itemTransform = FindObject("选项", transform).transform;
            _itemWidgets = new ItemWidget[itemTransform.childCount];
            Sprite bg1, bg2, bg3;
            for (int i = 0; i < itemTransform.childCount; i++)
            {
                _itemWidgets[i] = AddWidget<ItemWidget>(itemTransform.GetChild(i));
            }
            // The sprites are read from items 0, 2 and 1, in that order, and every item then gets
            // the same three, so all options share one set of backgrounds.
            bg1 = _itemWidgets[0].bgImage.sprite;
            bg2 = _itemWidgets[2].bgImage.sprite;
            bg3 = _itemWidgets[1].bgImage.sprite;
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].SetCallback(OnClickItem, OnDragBegin, OnDragEnd);
                _itemWidgets[i].SetSprite(bg1, bg2, bg3);
            }

            _gridLayout = itemTransform.GetComponent<GridLayoutGroup>();
            
            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve(AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy")
                    .clickCurve);
            }
            else
            {
                // AnimationCurve.Constant(0, 1, 0) evaluates to 0 over the whole tween, so without
                // loaded config the correct-answer scale stays at its start value.
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }
            
            _drawWord = new DrawWord();
            _orderTypes = new List<ExerciseType>();
            
            // The frame loop runs for the widget's whole life, and OnUpdate filters it by
            // _isShowing. The handle is kept so OnDispose can remove it.
            _updateTimeHnadler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene,OnUpdate);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_updateTimeHnadler != null)
            {
                // The null-conditionals skip the removal when the scene or its Time is already
                // gone at dispose.
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHnadler);
            }
        }

        /// <summary>
        /// 刷新题目
        /// </summary>
        /// <param name="word"></param>
        public virtual void RefreshPanel(string word)
        {
            // Random.Range with int bounds excludes the max, so both indexes are 0 or 1.
            // _wordGroupIndex later picks which term StartSelect uses.
            _word = word;
            _wordGroupIndex = UnityEngine.Random.Range(0, 2);
            _selectIndex = UnityEngine.Random.Range(0, 2);
        }

        /// <summary>
        /// 开始显示
        /// </summary>
        public virtual void OnShow()
        {
            // _isShowing must be set first, because StartNextQuestion returns immediately while it
            // is false.
            _isShowing = true;
            StartNextQuestion();
        }

        /// <summary>
        /// 隐藏引导
        /// </summary>
        public void OnHide()
        {
            // Hides the current panel and stops the idle prompt. It then clears _isShowing, so any
            // audio callback that later calls StartNextQuestion returns without starting a
            // question.
            CloseGuide();
            _isTiping = false;
            _tipTime = 0;
            HideQuestion();
            Audio.Voice.StopAll();
            _isShowing = false;
        }

        protected virtual void OnUpdate(float time)
        {
            if (!_isShowing)
            {
                return;
            }
            if (!_isTiping)
            {
                return;
            }
            // The count uses UnityEngine.Time.deltaTime, not the time argument. Once it passes 5
            // s, PlayVoice replays the prompt and resets _tipTime to 0. The prompt therefore
            // repeats about every five seconds until a correct answer or a drag clears _isTiping.
            _tipTime += UnityEngine.Time.deltaTime;
            if (_tipTime > 5)
            {
                PlayVoice();
            }
        }

        /// <summary>
        /// 关闭引导
        /// </summary>
        public void CloseGuide()
        {
            if (_isGuide)
            {
                // The guard means the hide notification is sent only after StartSelect actually
                // showed the drag guide.
                _isGuide = false;
                AppCore.Facade.SendNotification("appcmd_hide_guide");
            }
        }

        /// <summary>
        /// 开始下一题
        /// </summary>
        protected virtual void StartNextQuestion()
        {
            if (!_isShowing)
            {
                return;
            }
            // Stops the idle prompt; each Start method turns _isTiping back on from its start-clip
            // callback.
            _isTiping = false;
            _tipTime = 0;
            //复位顺序
            if (_orderTypes.Count <= 1)
            {
                // The queue is refilled while one entry is still left. With four types, the first
                // refill fills it to 4 and three questions bring it down to 1. SetOrder then
                // appends a fresh set behind that leftover, which is played next.
                SetOrder();
            }
            //取出并播放
            switch (_orderTypes[0])
            {
                case ExerciseType.听音辨字:
                    StartListen();
                    break;
                case ExerciseType.看图识字:
                    StartLook();
                    break;
                case ExerciseType.听音组词:
                    StartWordGroup();
                    break;
                case ExerciseType.拼词语:
                    StartSelect();
                    break;
            }

            _orderTypes.RemoveAt(0);

            if (ChineseCharacterUtility.IsTV())
            {
                // Re-adds every option to remote navigation, including any removed by
                // UnBindTVButtonOnWrong during the previous question.
                BindTVButtonAgain();
            }
        }
        
        /// <summary>
        /// 设置练习顺序 
        /// </summary>
        private void SetOrder()
        {
            _exerciseTypes.OutOfOrder();
            // With one leftover entry, OutOfOrder is run again until the new first type differs
            // from it. The leftover and the next appended type are then never equal, so no type
            // plays twice in a row. On the first call Count is 0 and the set is appended as is.
            if (_orderTypes.Count == 1)
            {
                //保证第一题不一样
                while (_orderTypes[0] == _exerciseTypes[0])
                {
                    _exerciseTypes.OutOfOrder();
                }
                _orderTypes.AddRange(_exerciseTypes);
            }
            else
            {
                _orderTypes.AddRange(_exerciseTypes);
            }
        }
        
        /// <summary>
        /// 点击选项
        /// </summary>
        private void OnClickItem(ItemWidget item)
        {
            //避免多次点击
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.2f)
            {
                return;
            }
            // Only accepted clicks move the 0.2 s debounce window; resetting _tipTime postpones
            // the idle prompt.
            _clickButtonTime = Time.realtimeSinceStartup;
            _tipTime = 0;
            // For the three pick-one types, an option is right when its word equals _word. 拼词语 is
            // judged by _selectWidget, which receives StartNextQuestion as its callback.
            if (_exerciseType != ExerciseType.拼词语)
            {
                if (item.word == _word)
                {
                    OnClickRight(item);
                }
                else
                {
                    OnClickWrong(item);
                }
            }
            else
            {
                _selectWidget.OnClickItemEnd(item,StartNextQuestion);
            }
        }

        /// <summary>
        /// 拖拽开始
        /// </summary>
        private void OnDragBegin()
        {
            //关闭引导
            CloseGuide();
            // Stops the idle prompt for the length of the drag; OnDragEnd restarts it from zero.
            _tipTime = 0;
            _isTiping = false;
        }

        /// <summary>
        /// 拖拽结束
        /// </summary>
        private void OnDragEnd(ItemWidget item)
        {
            // _selectWidget judges the drop with StartNextQuestion as its callback; afterwards the
            // idle timer restarts from zero.
            _selectWidget.OnDragEnd(item,StartNextQuestion);
            _tipTime = 0;
            _isTiping = true;
        }
        
        /// <summary>
        /// 点击正确选项
        /// </summary>
        public void OnClickRight(ItemWidget item)
        {
            _isTiping = false;
            if (_exerciseType != ExerciseType.拼词语)
            {
                // Only the clicked option is locked and animated here. The loop below then locks
                // every option, so no second answer is taken while the audio plays.
                item.SetCanClick(false);
                item.OnRight();
                item.transform.DOScale(1.1f, 0.2f).SetEase(_clickCurve).SetLink(item.gameObject);
            }

            switch (_exerciseType)
            {
                // _lookWidget has no click lock of its own, so only the option lock below applies
                // to 看图识字.
                case ExerciseType.看图识字:
                    break;
                case ExerciseType.听音辨字:
                    _listenWidget.SetCanClick(false);
                    break;
                case ExerciseType.听音组词:
                    _wordGroupWidget.SetCanClick(false);
                    _wordGroupWidget.OnAnswerRight();
                    break;
            }

            //选项不能点击
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].SetCanClick(false);
            }

            // Passes isInterrupt true and StartNextQuestion as the callback to the current panel's
            // clip, so moving on is driven by that panel's audio callback.
            PlayVoice(true, StartNextQuestion);

            if (ChineseCharacterUtility.IsTV())
            {
                // Hides the remote cursor while the answer audio plays; BindTVButtonAgain decides
                // on the cursor again at the next question.
                RemoteControlManager.IsShowCursor = false;
            }
        }
        
        /// <summary>
        /// 点击错误选项
        /// </summary>
        public void OnClickWrong(ItemWidget item)
        {
            if (_exerciseType != ExerciseType.拼词语)
            {
                // Only the chosen wrong option is locked and dropped from TV navigation, so the
                // rest stay answerable. PlayVoice then replays the prompt and resets the idle
                // timer without moving to the next question.
                item.SetCanClick(false);
                //播放一次错误动画
                item.OnWrong(true);
                UnBindTVButtonOnWrong(item.gameObject);
            }
            PlayVoice();
        }
        
        /// <summary>
        /// 开始看图辨字
        /// </summary>
        private void StartLook()
        {
            // HideQuestion runs before _exerciseType is reassigned, so it hides the previous
            // question's panel.
            HideQuestion();
            _exerciseType = ExerciseType.看图识字;
            _lookWidget.RefreshWord(_word);
            _lookWidget.PlayStartClip(() =>
            {
                // The start clip may finish after the panel was hidden; the isShow check keeps
                // such a stale callback from restarting the idle prompt.
                if (_lookWidget.isShow)
                {
                    _isTiping = true;
                }
            });
            // Set4Item must run after _exerciseType is set, because it passes whether the type is
            // 听音辨字 to GetSelectedWordsByLearned.
            Set4Item();
            //布局启用
            if(!_gridLayout.enabled)
            {
                // StartSelect leaves the grid disabled, so the pick-one types turn it back on to
                // lay the options out again.
                _gridLayout.enabled = true;
            }
        }

        /// <summary>
        /// 开始听音辨字
        /// </summary>
        private void StartListen()
        {
            HideQuestion();
            _exerciseType = ExerciseType.听音辨字;
            // The panel receives the WordLibrary record found by _word, not the bare string.
            _listenWidget.RefreshWord(Finder.Get<WordLibrary>(_word));
            _listenWidget.PlayStartClip(() =>
            {
                if (_listenWidget.isShow)
                {
                    _isTiping = true;
                }
            });
            Set4Item();
            _listenWidget.SetCanClick(true);
            //布局启用
            if(!_gridLayout.enabled)
            {
                _gridLayout.enabled = true;
            }
        }
        
        /// <summary>
        /// 开始听音组词
        /// </summary>
        private void StartWordGroup()
        {
            HideQuestion();
            _exerciseType = ExerciseType.听音组词;
            WordLibrary word = Finder.Get<WordLibrary>(_word);
            //当前生词是否有两组词汇
            if (word.Terms.Length > 1)
            {
                // With two or more terms, one of the first two is picked at random (index 0 or 1)
                // and its index is passed along; otherwise term 0 is used.
                int index = UnityEngine.Random.Range(0, 2);
                _wordGroupWidget.RefreshWord(word, word.Terms[index], index);
            }
            else
            {
                _wordGroupWidget.RefreshWord(word, word.Terms[0], 0);
            }
            _wordGroupWidget.PlayStartClip(() =>
            {
                if (_wordGroupWidget.isShow)
                {
                    _isTiping = true;
                }
            });
            Set4Item();
            _wordGroupWidget.SetCanClick(true);
            //布局启用
            if(!_gridLayout.enabled)
            {
                _gridLayout.enabled = true;
            }
        }
        /// <summary>
        /// Being async void, this runs synchronously up to the await and resumes on an Update after
        /// 0.1 s. StartNextQuestion does not wait for it, and exceptions or cancellation are not
        /// returned to the caller.
        /// </summary>
        private async void StartSelect()
        {
            HideQuestion();
            _exerciseType = ExerciseType.拼词语;
            WordLibrary word = Finder.Get<WordLibrary>(_word);
            // When the word has more than one term, the term index comes from _wordGroupIndex,
            // fixed per word by RefreshPanel; otherwise term 0 is used.
            int index = word.Terms.Length > 1 ? _wordGroupIndex : 0; 
            _selectWidget.RefreshWord(word, index);
            _selectIndex = _selectIndex == 0 ? 1 : 0;
            string key = word.Terms[index];
            // Each character of the term becomes one option, so a two-character term gives two
            // keys. Options beyond keys.Length are deactivated.
            string[] keys = new string[key.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                string s = key[i].ToString();
                keys[i] = s;
            }
            keys.OutOfOrder();
            //初始化组件
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                if (i < keys.Length)
                {
                    _itemWidgets[i].RefreshItem(keys[i], true);
                }
                else
                {
                    _itemWidgets[i].gameObject.SetActive(false);
                }
            }
            //布局启用
            if(!_gridLayout.enabled)
            {
                _gridLayout.enabled = true;
            }

            // The delay gives the enabled GridLayoutGroup frames to place the pieces. The grid is
            // then disabled so it no longer repositions items that are dragged. Token cancels the
            // wait.
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update,Token);
            
            // The widget can be disposed during the delay; returning here avoids touching proxies
            // or child widgets afterwards.
            if (IsDisposed)
            {
                return;
            }
            
            //布局不启用
            _gridLayout.enabled = false;
            
            //显示引导
            String uidStr = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").BabyId.ToString();
            // The guide is shown once per baby id. Ids already in HasGuideStudyWindowBabys get the
            // plain start clip. A new id is recorded through SetStudyWindowBaby and gets the
            // guided clip and the drag animation.
            StroageKeyProxy stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy");
            //首次游戏显示引导
            if (stroageKeyProxy.HasGuideStudyWindowBabys.Contains(uidStr))
            {
                _selectWidget.PlayStartClip(false, () =>
                {
                    if (_selectWidget.isShow)
                    {
                        _isTiping = true;
                    }
                });
            }
            else
            {
                // _isGuide lets CloseGuide send the hide notification on the first drag or on
                // OnHide.
                _isGuide = true;
                stroageKeyProxy.SetStudyWindowBaby(uidStr);
                _selectWidget.PlayStartClip(true, () =>
                {
                    if (_selectWidget.isShow)
                    {
                        _isTiping = true;
                    }
                });
                //获取对应位置
                Vector3 start = _itemWidgets[0].transform.position;
                Vector3 end = _selectWidget.curWordWidgets[0].transform.position;
                for (int i = 0; i < _selectWidget.curWordWidgets.Count; i++)
                {
                    if (_selectWidget.curWordWidgets[i].word == _itemWidgets[0].word)
                    {
                        end = _selectWidget.curWordWidgets[i].transform.position;
                        break;
                    }
                }
                AppCore.UI.Show(UIs.WndGuide);
                //播放引导
                AppCore.Facade.SendNotification("appcmd_show_drag_guide",start,end);
            }
        }

        /// <summary>
        /// 设置四个小方块
        /// </summary>
        private void Set4Item()
        {
            // Requests 4 words for _word, with the flag set only for 听音辨字. Every option reads
            // keys[i], so the list must hold at least as many entries as there are options.
            List<string> keys = _drawWord.GetSelectedWordsByLearned(_word, 4,_exerciseType == ExerciseType.听音辨字);
            keys.OutOfOrder();
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].RefreshItem(keys[i]);
            }
            SetDefaultItem();
        }

        private void PlayVoice(bool isInterrupt = false, Action callback = null)
        {
            // Routes to the current type's clip: the word clip for the 听音辨字 and 看图识字 panels, the
            // word-group clip for the other two. _tipTime is reset on every call, so each play
            // restarts the five-second idle count.
            switch (_exerciseType)
            {
                case ExerciseType.听音辨字:
                    _listenWidget.PlayWordClip(isInterrupt, callback);
                    break;
                case ExerciseType.看图识字:
                    _lookWidget.PlayWordClip(isInterrupt, callback);
                    break;
                case ExerciseType.听音组词:
                    _wordGroupWidget.PlayWordGroupClip(isInterrupt, callback);
                    break;
                case ExerciseType.拼词语:
                    _selectWidget.PlayWordGroupClip(isInterrupt, callback);
                    break;
            }
            _tipTime = 0;
        }
        
        private void HideQuestion()
        {
            // Hides only the panel of the current type; the other panels are left as they are.
            switch (_exerciseType)
            {
                case ExerciseType.听音辨字:
                    _listenWidget.Hide();
                    break;
                case ExerciseType.看图识字:
                    _lookWidget.Hide();
                    break;
                case ExerciseType.听音组词:
                    _wordGroupWidget.Hide();
                    break;
                case ExerciseType.拼词语:
                    _selectWidget.Hide();
                    break;
            }
        }

        public void BindTVButton(string name)
        {
            // The config and the first button registration go under the current _tvName. Only then
            // is _tvName switched to name, with navigation mode and wrap-around set for it. Later
            // BindTVButtonAgain, SetDefaultItem and UnBindTVButtonOnWrong calls all use the new
            // name.
            RemoteControlItemConfig itemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                _buttons.Add(_itemWidgets[i].gameObject);
                var config = new RemoteControlItemConfigInfo();
                config.item = _buttons[i];
                config.anchor = _buttons[i];
                // Each option is its own anchor, with the same fixed screen offset for the cursor.
                config.screenOffset = new Vector2(15, -20);
                itemConfig.configs.Add(config);
            }

            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", _tvName, itemConfig);
            
            BindTVButtonAgain();
            
            _tvName = name;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode", _tvName, 1, RemoteControlNavigation.Mode.Multiple);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around", _tvName, 1, true);
        }

        private void BindTVButtonAgain()
        {
            // Adds every option under _tvName again. If remote focus is currently on one of these
            // options, the cursor is hidden.
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button",
                    _tvName, 1, _itemWidgets[i].gameObject);
            }
            if (_buttons.Contains(RemoteControlManager.CurrentManifest.CurrentItem))
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void UnBindTVButtonOnWrong(GameObject button)
        {
            // Removes just this option from _tvName's navigation, so the remote can no longer land
            // on a locked wrong answer. BindTVButtonAgain restores it at the next question.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                _tvName, 1, button.gameObject);
        }

        public void SetDefaultItem()
        {
            // Non-TV platforms have no remote focus to set.
            if (!ChineseCharacterUtility.IsTV())
            {
                return;
            }
            //TV设置默认选项
            if (_buttons.Contains(RemoteControlManager.CurrentManifest.CurrentItem))
            {
                // Only when focus already sits on one of the options is it moved to option 0,
                // after a 0.5 s timeout.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    ChineseCharacterUtility.SetTVDefault(_tvName,_itemWidgets[0].gameObject);
                }, 0.5f);
            }
        }
        
        public void UnBindTVButton(string name)
        {
            // Removes the options from the named group but leaves _buttons unchanged, so the focus
            // checks in BindTVButtonAgain and SetDefaultItem still find them.
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", name, 1, _itemWidgets[i].gameObject);
            }
        }
    }
}
