/*
 * Runs the shared round loop of a word-recognition mini-game as a PureMVC block mediator that
 * concrete levels subclass through its virtual hooks. On registration it caches the view and the
 * proxies, shows the UI, loads the scene prefab, applies fog and starts the background music. A
 * start-game notice then begins a per-frame idle timer and the first round. Each round fills up to
 * four option widgets, checks a click against the current word, and sends right and wrong answers
 * through SelectCommonEndFeedBack, which records results in HistoryStoryProxy, runs escalating
 * wrong-answer coroutines and ends the game with a complete-game notice. Coroutine ids and the
 * frame-loop handle are kept in fields so that ResetAll and OnRemoved can cancel them.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Hotfix.ChineseCharacter.Misc;
using PureMVC.Interfaces;
namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 史记故事游戏基类
    /// </summary>
    public class HsGameBaseBlock : BlockMediator
    {
        /// <summary>
        /// 游戏小块
        /// </summary>
        public const string NAME= "HsGameBaseBlock";
        #region 属性
        /// <summary>
        /// 当前行为配置的轮次
        /// </summary>
        protected int RoundCount
        {
            // The proxy is fetched lazily here because subclasses can read RoundCount before
            // InitData has run. CompleteCurrentRound compares this value with the proxy's
            // CurrentRound to decide whether to settle the game or start another round.
            get
            {
                if (_proxy == null)
                {
                    _proxy = AppCore.Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");
                }
                return _proxy.RoundCount;
            }

        }
        #endregion
        #region 字段
        /// <summary>
        /// 当前的游戏UI
        /// </summary>
        protected HistoryStorySceneView _view;
        /// <summary>
        /// 趣味识字的世界物体
        /// </summary>
        protected GameObject _sceneObj;
        /// <summary>
        /// 游戏道具(多宝身上的特效)物体路径
        /// </summary>
        protected string _itemEffectPath;
        /// <summary>
        /// 游戏道具(多宝身上的特效)物体的物体数量
        /// </summary>
        protected int _itemEffectNum;
        /// <summary>
        /// 游戏道具(多宝身上的特效)物体
        /// </summary>
        protected Transform[] _itemEffectTrans;
        /// <summary>
        /// 震动效果偏移量
        /// </summary>
        protected Vector3 _shakePosDelta = new Vector3(15f, 15f, 0f);
        /// <summary>
        /// 第一次出物块
        /// </summary>
        protected bool _isFirst = true;
        /// <summary>
        /// 当前使用词
        /// </summary>
        protected WordLibrary _currentWord;
        /// <summary>
        /// 是否能点击
        /// </summary>
        protected bool _isCanClick;
        /// <summary>
        /// 出现选项的等待时间
        /// </summary>
        protected float _showItemWaitTime = 0.5f;
        /// <summary>
        /// 允许点击的等待时间
        /// </summary>
        protected float _allowClickWaitTime = 0.5f;
        /// <summary>
        /// 当前轮数
        /// </summary>
        protected int _currentRoundCount;
        /// <summary>
        /// 当前选项 
        /// </summary>
        protected HsGameItemBaseWidget _selectItem;
        /// <summary>
        /// 当前协程的ID
        /// </summary>
        protected CoroutineID _itemCoroutineID;
        /// <summary>
        /// UI配置
        /// </summary>
        protected UIProfile _uiProfile = UIs.FrmHsGameBase;
        /// <summary>
        /// Music of the level, set by a level in Load.
        /// </summary>
        protected MusicName[] MusicNames { get; set; }
        /// <summary>
        /// 看图识字Proxy
        /// </summary>
        protected HistoryStoryProxy _proxy;
        /// <summary>
        /// 表格数据Proxy
        /// </summary>
        private TableDataProxy _tableDataProxy;
        /// <summary>
        /// 是否完成
        /// </summary>
        private bool _isFinish;
        /// <summary>
        /// 错误次数
        /// </summary>
        private int _wrongCount;
        /// <summary>
        /// 正确次数
        /// </summary>
        private int _answerRightCount;
        /// <summary>
        /// 结算倒计时
        /// </summary>
        private CoroutineID _finishCoroutineID;
        /// <summary>
        /// 当前错误倒计时
        /// </summary>
        private CoroutineID _currentWrongCoroutineID;
        /// <summary>
        /// 超时倒计时
        /// </summary>
        private CoroutineID _timeOutCoroutineID;
        /// <summary>
        /// 当前是否能计入时间
        /// </summary>
        private bool _isCanTimeTime;
        /// <summary>
        ///Updata句柄
        /// </summary>
        private ITimeHandler _updateTimeHandler;
        /// <summary>
        /// 总时间
        /// </summary>
        private float _currentTime;
        /// <summary>
        /// 是否超时
        /// </summary>
        private bool _isTimeOut;
        /// <summary>
        /// 当前等级
        /// </summary>
        private int _currentLevel;
        /// <summary>
        /// 当前选项列表
        /// </summary>
        protected HsGameItemBaseWidget[] Items { get; set; }
        #endregion 
        #region Ctor
        /// <summary>
        /// Passes the block name and a null view component to the base mediator. The view is read
        /// later from ViewComponent in InitData.
        /// </summary>
        public HsGameBaseBlock() : base(NAME, null)
        {

        }
        #endregion 
        #region 重写父类方法
        /// <summary>
        /// 设置代理
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            // This block registers no proxies of its own. It works only with HistoryStoryProxy and
            // TableDataProxy, which InitData fetches from the facade.
            return null;
        }

        /// <summary>
        /// 设置命令
        /// </summary>
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            // No command types are registered. Every game event reaches this block as a notice
            // named in ListenNotices.
            return null;
        }

        /// <summary>
        /// 监听
        /// </summary>
        public override List<string> ListenNotices()
        {
            // These notice names must match the cases in HandleNotices exactly. A name listed here
            // without a case is received and ignored, and a case without a listed name is never
            // reached.
            List<string> listenList = new List<string>();

            listenList.Add("historystorycmds_start_game");//开始游戏
            listenList.Add("historystorycmds_click_back_button");//点击退出按钮 
            listenList.Add("historystorycmds_click_skip_button");//点击跳过按键
            listenList.Add("historystorycmds_word_fly_to_panel_end");//词飞入动画结束
            listenList.Add("historystorycmds_set_item_effect");//设置对象
            listenList.Add("historystorycmds_set_item");//设置对象
            return listenList;
        }

        /// <summary>
        /// 接收通知后的处理方法
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            // The items notice and the item-effect notice carry their payload in args[0]. The
            // other four notices carry nothing this block reads.
            switch (name)
            {
                case "historystorycmds_start_game":
                    OnStartGame();
                    break;
                case "historystorycmds_click_back_button":
                    OnClickBackButton();
                    break;
                case "historystorycmds_click_skip_button":
                    OnClickSkipButton();
                    break;
                case "historystorycmds_word_fly_to_panel_end":
                    // The fly-end notice carries no item, so it uses the _selectItem that
                    // ItemOnClick stored before it sent the fly notice.
                    OnAnswerRight(_selectItem);
                    break;
                case "historystorycmds_set_item_effect":
                    // The direct cast throws if args[0] is not a Transform. The items case below
                    // uses as instead, so a payload of the wrong type arrives in OnSetItems as
                    // null.
                    OnSetItemEffect((Transform)args[0]);
                    break;
                case "historystorycmds_set_item":
                    OnSetItems(args[0] as GameObject[]);
                    break;
            }
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        protected override void OnRegistered()
        {
            // InitData has to run first because both Load and PlayBgm read _proxy.PrefabData.
            // LoadStep is async void, so PlayBgm starts loading music without waiting for the
            // scene prefab.
            InitData();
            LoadStep();
            PlayBgm();
        }

        /// <summary>
        /// 关闭销毁调用
        /// </summary>
        protected override void OnRemoved()
        {
            // Cancels the frame loop and every tracked coroutine when the block is removed.
            // Without this, callbacks could still run against a removed mediator and its destroyed
            // objects.
            if (_updateTimeHandler != null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_updateTimeHandler);
            }
            if (_finishCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_finishCoroutineID);
            }
            if (_currentWrongCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_currentWrongCoroutineID);
            }
            if (_timeOutCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_timeOutCoroutineID);
            }
            if (_itemCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_itemCoroutineID);
            }
            // On TV builds this removes the current option objects from the remote-control
            // manifest.
            UnBindTVButton();
        }
        #endregion
        #region 游戏流程
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected virtual void InitData()
        {
            // Overrides must keep these assignments. Load, PlayBgm and the whole round loop read
            // _proxy and _tableDataProxy, and _answerRightCount is the score that practice modes
            // report at the end.
            _view = ViewComponent as HistoryStorySceneView;
            _proxy = AppCore.Facade.GetProxy<HistoryStoryProxy>("HistoryStoryProxy");
            _tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            _answerRightCount = 0;
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void OnStartGame()
        {
            // The two virtual hooks run before the delay, so a subclass can find its objects and
            // prepare data before the first round reads Items.
            FindGameObject();
            InitGameData();
            AddTimeOut(() =>
            {
                 // The frame loop is added only after the 0.5 s delay, so idle time is not counted
                 // before the game starts. Its handle is kept so that OnRemoved can remove it.
                 _updateTimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate, true);
                 StartNextRound();
            }, 0.5f);
            
        }

        /// <summary>
        /// 初始化游戏信息
        /// </summary>
        protected virtual void InitGameData()
        {
            
        }

        /// <summary>
        /// 赋值显示选项
        /// </summary>
        protected void OnSetItems(GameObject[] items)
        {
            // Always allocates four slots, whatever the notice supplies. For example, with three
            // objects, slots 0 to 2 get widgets and slot 3 logs the overflow message and stays
            // null.
            Items = new HsGameItemBaseWidget[4];
            for (int i = 0; i < Items.Length; i++)
            {
                if(i < items.Length)
                {
                    AddItemWidget(i, items[i].transform);
                    if (Items[i] == null)
                    {
                        XPI.Log.Error($"Items[{i}]为空");
                    }
                    else
                    {
                        // Every widget reports clicks to ItemOnClick. That method uses _isCanClick
                        // to decide whether a click counts.
                        Items[i].SetClickCallback(ItemOnClick);
                    }
                }
                else
                {
                    XPI.Log.Error($"Items赋值溢出");
                }           
            }
        }

        /// <summary>
        /// Subclasses override this to attach their own widget type. An override must store the
        /// widget in Items[index], because OnSetItems checks that slot for null right after the
        /// call.
        /// </summary>
        protected virtual void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsGameItemBaseWidget>(tran);
        }

        private void OnUpdate(float time)
        {
            // Runs every frame once OnStartGame has added the loop. It only feeds the idle-prompt
            // timer.
            TimeOutUpdate();
        }

        /// <summary>
        /// 下轮开始
        /// </summary>
        private void StartNextRound()
        {
            // A finished game, whether settled, left or skipped, starts no new round. This also
            // stops the wrong-answer coroutines, which call back here when they end.
            if (_isFinish)
            {
                return;
            }
            // For example, with 5 learning words and CurrentRound at 5, the method returns without
            // starting anything.
            if(_proxy.CurrentRound >= _proxy.LearingWords.Count)
            {
                return;
            }
            // Enables idle timing for the new round. ResetAll clears the flag again whenever an
            // option is clicked.
            _isCanTimeTime = true;
            _currentWord = _tableDataProxy.GetWordData(_proxy.GetCurrentWord());
            // The UI is told about the word before the options appear, so the prompt and the
            // choices belong to the same round.
            SendNotification("historystorycmds_ui_init_word", _currentWord);
            // After a wrong answer, the same word is retried with the options already on screen.
            // Only their clickability is restored, and no new words are laid out.
            if (_wrongCount > 0)
            {
                InitItemsOnFail();
            }
            else
            {
                // A fresh round asks the proxy for the option words. InitItems gives them to the
                // widgets in index order.
                InitItems(_proxy.GetItemWords());
            }          
        }

        /// <summary>
        /// 显示选项
        /// </summary>
        protected virtual void InitItems(List<string> words)
        {
            // The tip panel is shown on every round. Only the first round also plays an
            // introduction voice that depends on the game type.
            SendNotification("historystorycmds_show_tip_panel");
            // _isFirst starts true and is cleared here, so OnFirstInitItem and the introduction
            // voice run once per block instance.
            if (_isFirst)
            {
                _isFirst = false;
                OnFirstInitItem();
                string path = null;
                if (_proxy.GameType == AnswerQuestionType.听音辨字)
                {
                    path = "historystory.seg/audio/voice/v1038.ogg";
                }
                else if (_proxy.GameType == AnswerQuestionType.看图识字)
                {
                    path = "historystory.seg/audio/voice/vkj0140.ogg";
                }
                else
                {
                    path = "historystory.seg/audio/voice/v1036.ogg";
                    
                }
                // PlayVoiceAsync invokes the callback after the clip's length has elapsed. The
                // read-aloud notice (看图识字) or the auto-play notice (other types) therefore starts
                // after the introduction voice ends.
                PlayVoiceAsync(path, () =>
                {
                    if (_proxy.GameType == AnswerQuestionType.看图识字)
                    {
                        //播放读一读语音 
                        SendNotification("historystorycmds_tip_panel_read_word");
                    }
                    else
                    {                     
                        SendNotification("historystorycmds_open_auto_play_word");
                    }             
                });
            }
            else
            {
                // Later rounds skip the introduction and send the same type-dependent notice right
                // away.
                if (_proxy.GameType == AnswerQuestionType.看图识字)
                {
                    //播放读一读语音 
                    SendNotification("historystorycmds_tip_panel_read_word");
                }
                else
                {
                    SendNotification("historystorycmds_open_auto_play_word");
                }                
            }
 
            //等待文本出现再出现物块
            AddTimeOut(() =>
            {
                   // This runs after _showItemWaitTime, so the options appear after the word text.
                   // The appear sound plays once for the whole set.
                   Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000003_2.ogg", Token,false);
                   // words must have at least Items.Length entries, because words[i] is read for
                   // each slot. Each widget is initialised with its word and then shown.
                   for (int i = 0; i < Items.Length; i++)
                   {
                       Items[i].Init(words[i]);
                       Items[i].ShowItem();
                       //在最后一个出现后主循环开始
                       if (i == Items.Length - 1)
                       {
                           // Clicking is allowed only _allowClickWaitTime after the last option is
                           // shown. With the defaults of 0.5 s and 0.5 s, clicks open about 1 s
                           // after InitItems runs.
                           AddTimeOut(() =>
                           {
                               _isCanClick = true;
                               SendNotification("historystorycmds_set_tip_panel_can_click", true);                            
                               if (_proxy.isTV)
                               {
                                   BindTVButton();
                               }
                           }, _allowClickWaitTime);
                   }                  
               }                    
            }, _showItemWaitTime);
        }      

        /// <summary>
        ///第一次初始化物块
        /// </summary>
        protected virtual void OnFirstInitItem()
        {
        }

        /// <summary>
        /// 答题错误初始化物块
        /// </summary>
        protected void InitItemsOnFail()
        { 
           // The retry path re-enables every option after a wrong answer, including the one
           // clicked wrongly. The words and positions stay the same.
           _isCanClick = true;
            if (Items != null)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].SetCanClick(true);
                }
            }
        }

        /// <summary>
        /// 点击对象
        /// </summary>
        public void ItemOnClick(HsGameItemBaseWidget item)
        {
            // _isCanClick is the single gate for answers. It is cleared at once, so rapid taps or
            // a second option count only once until a later step sets it again.
            if (!_isCanClick)
            {
                return;
            }
            _isCanClick = false;
            SendNotification("historystorycmds_set_tip_panel_can_click", false);
            SendNotification("historystorycmds_stop_auto_play_word");
            _selectItem = item;
            // ResetAll runs before the answer check. It stops idle prompts, voices and item tweens
            // that belonged to the question being answered.
            ResetAll();
            // An answer is right when the widget's word string equals WORD of the round's word
            // data.
            if (item.CurrentWord == _currentWord.WORD)
            {
                //在答案正确时候将错误选项隐藏
                if (Items != null)
                {
                    // On a right answer every other option hides and the chosen one is locked. No
                    // further click can arrive while the feedback plays.
                    for (int i = 0; i < Items.Length; i++)
                    {
                        if (Items[i] != item)
                        {
                            Items[i].Hide();
                        }
                        else
                        {
                            Items[i].SetCanClick(false);
                        }
                    }
                }
                PlayRightSound();
                if (_proxy.GameType == AnswerQuestionType.听音组词)
                {
                    // In 听音组词 the word flies to a panel first. The word_fly_to_panel_end notice
                    // then calls OnAnswerRight with _selectItem, so the round does not complete
                    // here.
                    SendNotification("historystorycmds_word_fly_to_panel", item.WordTransform, item.WordText);
                }
                else
                {
                    SendNotification("historystorycmds_hide_tip_panel");
                    // Other game types read the word aloud through OnReadWord and call
                    // OnAnswerRight when reading ends.
                    OnReadWord(item, () =>
                    {
                        OnAnswerRight(item);
                    });
                }
    
                // The TV remote no longer navigates to the options once the round is answered.
                UnBindTVButton();
            }
            else
            {
                PlayWrongSound();
                //多宝TV接入
                if (_proxy.isTV)
                {
                    // On TV, only the wrongly chosen option is removed from remote navigation, so
                    // the remaining options can still be selected.
                    SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, item.gameObject);
                }               
                OnAnswerWrong(item);
            }           
        }

        /// <summary>
        /// 回答正确反馈
        /// </summary>
        protected virtual void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The widget's right animation runs first. The shared feedback, which scores and
            // advances the round, runs in its completion callback.
            item.SelectRight(() =>
            {
                SelectCommonEndFeedBack(true);
            });
        }

        /// <summary>
        /// 回答错误反馈
        /// </summary>
        protected virtual void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            // The shared wrong-answer feedback runs when the widget's wrong animation calls back.
            // Subclasses can override this to insert their own effects.
            item.SelectWrong(() =>
            {
                SelectCommonEndFeedBack(false);
            });
        }

        /// <summary>
        /// 通用回馈
        /// </summary>
        private void SelectCommonEndFeedBack(bool isRight)
        {
            //如果是问题音频点击后停止播放
            if (!_proxy.isProblemVoice)
            {
                //取消错误倒计时
                if (_currentWrongCoroutineID != null)
                {
                    // isProblemVoice is false while a wrong-answer voice plays. A new answer
                    // during that voice cancels the pending wrong coroutine and stops the voice,
                    // so its later StartNextRound cannot run.
                    SGlobal.CurrentScene?.Coroutine?.Remove(_currentWrongCoroutineID);
                }
                _proxy.isProblemVoice = true;
                Audio.Voice.StopAll(false);
            }

            //答题完成后无回馈
            if (_isFinish)
            {
                // Once the game is settled, left or skipped, no result is recorded and no round
                // logic runs.
                return;
            }
            if (isRight)
            {
                //不是第三次三次做出的就是我考过的
                if( _wrongCount != 3)
                {
                    // A right answer counts towards _answerRightCount unless it came from the
                    // third-wrong reveal. For example, right after two misses (_wrongCount 2) it
                    // counts, but after the third miss (_wrongCount 3) it does not.
                    _answerRightCount++;
                }
                // A result is recorded only while CurrentRound is within the learning-word list,
                // and not for the third-wrong reveal.
                if (_proxy.CurrentRound < _proxy.LearingWords.Count && _wrongCount != 3)
                {
                    _proxy.RecordDataOnWrong(true, _proxy.GetCurrentWord());
                }
                // Every right answer ends the round here, including the answer clicked
                // automatically by ThirdTimeWrong.
                CompleteCurrentRound(true);
            }
            else
            {
                if (_proxy.CurrentRound < _proxy.LearingWords.Count)
                {
                    // A wrong result is recorded for the current word before the mode decides what
                    // happens next.
                    _proxy.RecordDataOnWrong(false, _proxy.GetCurrentWord());
                }
              
                // In 汉字复习 and 随堂练习 a single wrong answer shows the right option and ends the round
                // through TrainingWrong. _wrongCount is not increased in these modes.
                if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习||
                    _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
                {
                    _currentWrongCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, TrainingWrong());
                    return;
                }

                // In other modes misses are counted per round: the 1st, 2nd and 3rd wrong answers
                // each start a different coroutine. CompleteCurrentRound sets the count back to 0.
                _wrongCount++;
                Audio.Voice.StopAll(false);
                //提示第一次回答错误
                if (_wrongCount ==1 )
                {
                    //播放错误问题音
                    _currentWrongCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, FirstTimeWrong());
                }
                //提示第二层回答错误
                else if (_wrongCount == 2)
                {
                    //播放错误问题音
                    _currentWrongCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, SecondTimeWrong());
                }
                //提示第三层回答错误
                else if (_wrongCount == 3)
                {
                    //播放错误问题音
                    _currentWrongCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ThirdTimeWrong());
                 
                }                        
            }
        }

        /// <summary>
        /// 完成本轮
        /// </summary>
        /// <param name="isRight"></param>
        private void CompleteCurrentRound(bool isRight)
        {
            // The round is completed with true whatever isRight was. The difference between right
            // and wrong lives only in the recorded data and in _answerRightCount.
            _wrongCount = 0;
            _proxy.FinishRount(true);
            ResetAll();
            // Compares the proxy's CurrentRound, as FinishRount leaves it, with RoundCount. When
            // it has reached RoundCount the game settles, and otherwise the next word starts at
            // once.
            if(_proxy.CurrentRound >= RoundCount )
            {
                //完成结算
                _finishCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, FinishResultStep());
            }
            else
            {
                //开始下一轮
                StartNextRound();
            }
        }
 
        /// <summary>
        /// 完成结算
        /// </summary>
        private IEnumerator FinishResultStep()
        {
            // Setting _isFinish first makes settling happen once. It also blocks further answer
            // feedback, rounds, and the skip button.
            if (_isFinish)
            {
                yield break;
            }
            _isFinish = true;
            //等待教学UI关闭
            while (_proxy.isOpenLearningUI)
            {
                // Polls once per frame until the learning UI closes, so the end effect and the
                // completion notice do not appear over it.
                yield return null;
            }
            //完成特效
            SendNotification("historystorycmds_play_end_effect");
            //你已经学会了这些字
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.识字表)
            {
                yield return Coro.Wait(1f);
                // 识字表 reports RoundCount as the result count after a 1 s pause.
                SendNotification("historystorycmds_complete_game", false, RoundCount);
            }
            else if(_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
                _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                yield return Coro.Wait(1f);
                // The two practice modes report _answerRightCount. For example, 5 rounds with 2
                // solved only after the third miss report 3.
                SendNotification("historystorycmds_complete_game", false, _answerRightCount);
            }
            else if (_proxy.EnterMethod == EnterStoryCheckpointMethod.课外拓展)
            {
                yield return Coro.Wait(2f);//预防小怪兽播动画 
                // 课外拓展 waits 2 s before reporting RoundCount. An enter method not listed here
                // sends no completion notice.
                SendNotification("historystorycmds_complete_game", false, RoundCount);
            }
        }

        /// <summary>
        /// 第一次错误选择
        /// </summary>
        private IEnumerator FirstTimeWrong()
        {
            // Clearing isProblemVoice pauses idle-prompt checks for as long as this voice plays.
            // It also lets an answer given during the voice cancel this coroutine in
            // SelectCommonEndFeedBack.
            _proxy.isProblemVoice = false;
            yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0134.ogg");
            yield return Coro.Wait(0.5f);
            _proxy.isProblemVoice = true;
            // Stops any scale tween still running on the tip button before the retry begins.
            _proxy.currentTipbutton.DOKill(); 
            // Because _wrongCount is above zero, StartNextRound only re-enables the existing
            // options for the same word.
            StartNextRound();
        }

        /// <summary>
        /// 第二次错误选择
        /// </summary>
        private IEnumerator SecondTimeWrong()
        {
            // Same sequence as the first miss with a different voice, and it also hides the guide
            // before the retry.
            _proxy.isProblemVoice = false;
            yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0135.ogg");
            yield return Coro.Wait(0.5f);
            _proxy.isProblemVoice = true;
            SendNotification("historystorycmds_hide_guide");
            StartNextRound();
        }

        /// <summary>
        /// 第三次错误选择
        /// </summary>
        private IEnumerator ThirdTimeWrong()
        {
            // isInThirdTimeWrong makes OnReadWordNextStep delay the word zoom by 1 s and wait 1 s
            // longer.
            _proxy.isInThirdTimeWrong = true;
            Vector3 oriScale = _proxy.currentTipbutton.localScale;
            // Enlarges the tip button to 1.2 times its size over 0.3 s. SetLink ties the tween to
            // the button's GameObject.
            _proxy.currentTipbutton.DOScale((oriScale) * 1.2f, 0.3f).SetLink(_proxy.currentTipbutton.gameObject);
            
            //找到正确物块
            HsGameItemBaseWidget rightItem = null;
            if (Items != null)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    // The right option is found by comparing each widget's word with the proxy's
                    // current word.
                    if (Items[i].CurrentWord == _proxy.GetCurrentWord())
                    {
                        rightItem = Items[i];
                        break;
                    }
                }
            }
            Vector3 oldScale = rightItem.CurrentTrans.localScale;           
            // The right option grows to 1.2 times its size. When the tween ends, a guide tip is
            // shown at its position unless the learning UI is open.
            rightItem.CurrentTrans.DOScale((oldScale)*1.2f, 0.3f).SetLink(rightItem.gameObject).OnComplete(() =>
             {
                 if (!_proxy.isOpenLearningUI)
                 {
                     SendNotification("historystorycmds_show_right_guide_tip", rightItem.CurrentTrans.position,rightItem.AnchorsOffest,rightItem.IsInUILayer);
                 }        
             });        
            // The coroutine waits for the whole hint voice before revealing the answer.
            yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0136.ogg");
            //显示正确物块
            _isCanClick = true;
            rightItem.SetCanClick(true);
            // Re-enables clicking and simulates a click on the right option. The answer then goes
            // through ItemOnClick like a real click, and because _wrongCount is 3 it is not
            // scored.
            rightItem.OnPointerClick(null);          
            SendNotification("historystorycmds_hide_guide");
        }

        /// <summary>
        /// 练习模式提示错误
        /// </summary>
        /// <returns></returns>
        private IEnumerator TrainingWrong()
        {
            //找到正确物块
            HsGameItemBaseWidget rightItem = null;
            // Practice-mode miss: the right option is found by the same word comparison used in
            // ThirdTimeWrong.
            if (Items != null)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    if (Items[i].CurrentWord == _proxy.GetCurrentWord())
                    {
                        rightItem = Items[i];
                        break;
                    }
                }
            }
            if (rightItem != null)
            {
                // RightObj is a marker that is switched on for the reveal and off again at the
                // end.
                rightItem.RightObj?.SetActive(true);
                yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0136.ogg");
                AudioClip audio = _proxy.GetCurrentWordClip();
                if (audio != null)
                {
                    Audio.CharacterVoice.Play(audio.name, audio);
                    // The wait is the clip length plus 1 s. For example, a 2.4 s clip keeps the
                    // marker on for 3.4 s.
                    yield return Coro.Wait(audio.length +1);//有些长难句需要多一秒
                }
                else
                {
                    bool isLoad = true;
                    // With no cached clip, the clip is loaded first and the coroutine polls isLoad
                    // each frame. Both success and failure end the wait, and playback happens only
                    // if the proxy then holds a clip.
                    GetWordClip(_currentWord.WORD, 
                        ()=> {
                            isLoad = false; 
                        }, 
                        ()=> {
                            isLoad = false;
                        });
                    while (isLoad)
                    {
                        yield return null;
                    }
                    audio = _proxy.GetCurrentWordClip();
                    if(audio != null)
                    {
                        Audio.CharacterVoice.Play(audio.name, audio);
                        yield return Coro.Wait(audio.length+1);//有些长难句需要多一秒
                    }
                }
                rightItem.RightObj?.SetActive(false);
            }
            // A practice-mode miss ends the round without a retry, so the next word follows, or
            // settling if this was the last round.
            CompleteCurrentRound(false);
        }

        /// <summary>
        /// 重置所有
        /// </summary>
        private void ResetAll()
        {
            // Clears the idle timer, cancels timeout and wrong-answer coroutines and marks no
            // problem voice as playing. Idle prompts then restart from zero for whatever comes
            // next.
            _isCanTimeTime = false;
            _currentTime = 0;
            _isTimeOut = false;
            if (_timeOutCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_timeOutCoroutineID);
            }
            if (_currentWrongCoroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_currentWrongCoroutineID);
            }
            _proxy.isProblemVoice = true;
            if (Items != null)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    if (Items[i] == null || Items[i].CurrentTrans == null )
                    { 
                        continue;
                    }
                    // DOKill(true) completes the tweens before killing them, so shakes and zooms
                    // end at their final values instead of stopping midway.
                    Items[i].CurrentTrans.DOKill(true);
                }          
            }
        
            // Stops voices and word auto-play, so no voice from the previous state plays over the
            // next one.
            Audio.Voice.StopAll(false);
            SendNotification("historystorycmds_stop_auto_play_word");
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// 点击退出按钮
        /// </summary>
        private void OnClickBackButton()
        {
            //隐藏退出按钮
            SendNotification("historystorycmds_hide_back_button");
            // _isFinish blocks further rounds and feedback. canPlayEnterVoice is cleared on the
            // proxy before the back-scene notice goes out.
            _isFinish = true;
            _proxy.canPlayEnterVoice = false;
            //停止播放音效
            Audio.Sound.StopAll(false);
            Audio.CharacterVoice.StopAll(false);
            ResetAll();
            SendNotification("historystorycmds_back_scene");
        }

        /// <summary>
        /// 完成当前小游戏
        /// </summary>
        private void OnClickSkipButton()
        {
            // A game that is already settled or skipped ignores the skip button.
            if (_isFinish)
            {
                return;
            }
            _isFinish = true;
            SendNotification("historystorycmds_hide_skip_button");
            // Completes at once with true and the number of rounds reached, instead of the counts
            // FinishResultStep would report.
            SendNotification("historystorycmds_complete_game", true, _proxy.CurrentRound);
        }
        #endregion
        #region 多宝TV 按钮绑定
        /// <summary>
        /// 绑定按钮
        /// </summary>
        private void BindTVButton()
        {
            // Every current option is registered with the default remote-control manifest.
            // Items[0] becomes the default focus, so Items must hold at least one widget.
            if (_proxy.isTV)
            {
                List<GameObject> buttons = new List<GameObject>();
                for (int i = 0; i < Items.Length; i++)
                {
                    buttons.Add(Items[i].gameObject);
                }
                SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, buttons.ToArray());
                SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, Items[0].gameObject);
            }
        }
        private void UnBindTVButton()
        {
            // Removes the same set of option objects from the default manifest. Wrong options may
            // already have been removed one by one in ItemOnClick.
            if (_proxy.isTV)
            {
                List<GameObject> buttons = new List<GameObject>();
                for (int i = 0; i < Items.Length; i++)
                {
                    buttons.Add(Items[i].gameObject);
                }
                SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName, buttons.ToArray());                
            }
        }
        #endregion
        #region 工具方法
        /// <summary>
        /// 计算3D对象在2D上的正规化坐标
        /// targePos  使用世界坐标
        /// </summary>
        protected Vector3 OnSetPos(Transform trans, Camera worldCamera = null)
        {
            // Uses the transform's world position. See the Vector3 overload for the conversion.
            return OnSetPos(trans.position, worldCamera);
        }

        protected Vector3 OnSetPos(Vector3 targetPos,Camera worldCamera = null)
        {
            // Uses the main camera when no camera is passed in.
            if (!worldCamera)
            {
                worldCamera = Camera.main;
            }
             
            // The point is projected to screen space with the world camera, then turned back into
            // a world point through the UI camera. The z of the screen point is the depth from the
            // world camera, and ScreenToWorldPoint uses it as the depth in front of the UI camera.
            Vector3 screenPos = worldCamera.WorldToScreenPoint(targetPos);
            Vector3 screenPosToWorldPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            // z is set to 0 so the result lies on the UI plane whatever depth was used.
            screenPosToWorldPos.z = 0f;
            return screenPosToWorldPos;
        }

        /// <summary>
        /// 移除摄像机自适配
        /// </summary>
        protected void RemoveCameraScreenAdapter(Camera camera)
        {
            // Destroys the camera's screen-adapter component if one is present. Object.Destroy
            // takes effect at the end of the frame, not at once.
            var adapter = camera.gameObject.GetComponent<Babybus.Evo.ScreenAdapter.CameraScreenAdapter>();
            if (adapter != null) UnityEngine.Object.Destroy(adapter);
        }

        /// <summary>
        /// 添加计时
        /// </summary>
        protected ITimeHandler AddTimeOut(Action callback, float time)
        {
            // Only an exact zero runs the callback synchronously and returns null. Any positive
            // delay goes through the scene timer, and that handle is returned.
            if(time == 0)
            {
                callback?.Invoke();
                return null;
            }
            return SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                callback?.Invoke();
            }, time);
        }

        /// <summary>
        /// 添加协程
        /// </summary>
        protected CoroutineID AddCoroutine(IEnumerator routine)
        {
            // Only the latest id is kept in _itemCoroutineID, and that is the id OnRemoved
            // cancels. Subclasses running several item coroutines at once have to remove the
            // others through RemoveCoroutine.
            _itemCoroutineID = SGlobal.CurrentScene?.Coroutine.Add(SGlobal.CurrentScene, routine);
            return _itemCoroutineID;
        }

        /// <summary>
        /// 移除协程
        /// </summary>
        protected void RemoveCoroutine(CoroutineID coroutineID)
        {
            SGlobal.CurrentScene?.Coroutine.Remove(coroutineID);
        }

        /// <summary>
        /// 加载多宝变身-暗色材质球
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        protected async UniTask LoadDuobaoDarkMaterial(Transform character)
        {
            // The body, eye and clothes materials load one after another. After each await,
            // Destroyed is checked before the character is touched.
            var matRes = await AppCore.Res.LoadAsync<Material>("historystory.seg/material/duobao暗.mat", Token);

            if (!Destroyed)
            {
                if (matRes != null)
                {
                    // The character must have children named BodyOBJ, EyeOBJ and YiFuOBJ with
                    // SkinnedMeshRenderers. Setting .material gives each renderer its own material
                    // instance.
                    character.Find("BodyOBJ").GetComponent<SkinnedMeshRenderer>().material = matRes.Result;
                }
            }

            var eyeMatRes = await AppCore.Res.LoadAsync<Material>("historystory.seg/material/duobao_yanjing暗.mat", Token);

            if (!Destroyed)
            {
                if (eyeMatRes != null)
                {
                    character.Find("EyeOBJ").GetComponent<SkinnedMeshRenderer>().material = eyeMatRes.Result;
                }
            }

            var cloMatRes = await AppCore.Res.LoadAsync<Material>("historystory.seg/material/duobao_yifu暗.mat", Token);
            if (!Destroyed)
            {
                if (cloMatRes != null)
                {
                    character.Find("YiFuOBJ").GetComponent<SkinnedMeshRenderer>().material = cloMatRes.Result;
                }
            }
        }

        /// <summary>
        /// 加载多宝变身-隐身材质球
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        protected async UniTask LoadDuobaoClearMaterial(Transform character)
        {
            // Same three-step load as the dark variant, with the invisible materials.
            var matRes = await AppCore.Res.LoadAsync<Material>("historystory.seg/material/duobao隐身.mat", Token);
            if (!Destroyed)
            {
                if (matRes != null)
                {
                    character.Find("BodyOBJ").GetComponent<SkinnedMeshRenderer>().material = matRes.Result;
                }
            }
            var eyeMatRes = await AppCore.Res.LoadAsync<Material>("historystory.seg/material/duobao_yanjing隐身.mat", Token);
            if (!Destroyed)
            {
                if (eyeMatRes != null)
                {
                    character.Find("EyeOBJ").GetComponent<SkinnedMeshRenderer>().material = eyeMatRes.Result;
                }
            }
            var cloMatRes = await AppCore.Res.LoadAsync<Material>("historystory.seg/material/duobao_yifu隐身.mat", Token);
            if (!Destroyed)
            {
                if (cloMatRes != null)
                {
                    character.Find("YiFuOBJ").GetComponent<SkinnedMeshRenderer>().material = cloMatRes.Result;
                }
            }
        }
        /// <summary>
        /// 加载多宝走路动画
        /// </summary>
        /// <param name="characterAnim"></param>
        /// <returns></returns>
        protected async UniTask LoadDuobaoCommonAnimator(Animator characterAnim)
        {
           // Loads the walking controller and skips assignment if the block was destroyed during
           // the load.
           var matRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝走路.controller", Token);

            if (Destroyed == false)
            {
               if(matRes != null)
               {
                   // Wrapping the asset in a new AnimatorOverrideController gives this Animator
                   // its own controller. Clip overrides set on it later affect only this character
                   // and not the loaded asset.
                   var animatorOverrideController = new AnimatorOverrideController(matRes.Result);
                   characterAnim.runtimeAnimatorController = animatorOverrideController;
               }             
            }
        }
        /// <summary>
        /// 获取通用道具特效路径-拖尾
        /// </summary>
        protected string GetCommonItemEffectPath()
        {
            // Asset paths for shared effects are kept here so that subclasses load them by one
            // name.
            return "historystory.seg/effect/通用拖尾/通用拖尾.prefab";
        }

        /// <summary>
        /// 获取通用道具特效路径-道具燃烧
        /// </summary>
        protected string GetCommonItemFireEffectPath()
        {
            return "historystory.seg/effect/汉字火焰魔法/汉字火焰魔法.prefab";
        }

        /// <summary>
        /// 获取热度特效
        /// </summary> 
        protected string GetCommonPursueItemEffectPath()
        {
            return "historystory.seg/effect/加速魔法拖尾/加速魔法拖尾.prefab";
        }

        
        /// <summary>
        /// Five elements. The path and sound methods below switch on these values.
        /// </summary>
        protected enum MagicCircleType
        {
            风魔法阵,
            水魔法阵,
            火魔法阵,
            木魔法阵,
            土魔法阵
        }
        /// <summary>
        /// 获取魔法阵对应类型特效
        /// </summary>
        /// <param name="magicCircleType"></param>
        /// <returns></returns>
        protected string GetMagicCircleItemEffectPath(MagicCircleType magicCircleType )
        {
            // The 火 element maps to a fireball trajectory prefab, while the other four use their
            // element's trail.
            switch (magicCircleType)
            {
                case MagicCircleType.水魔法阵:
                    return "historystory.seg/effect/水系-五行魔法阵拖尾/水系-五行魔法阵拖尾.prefab";
                case MagicCircleType.火魔法阵:
                    return "historystory.seg/effect/火球弹道/火球弹道.prefab";
                case MagicCircleType.土魔法阵:
                    return "historystory.seg/effect/土系-五行魔法阵拖尾/土系-五行魔法阵拖尾.prefab";
                case MagicCircleType.风魔法阵:
                    return "historystory.seg/effect/风系-五行魔法阵拖尾/风系-五行魔法阵拖尾.prefab";
                case MagicCircleType.木魔法阵:
                    return "historystory.seg/effect/木系-五行魔法阵拖尾/木系-五行魔法阵拖尾.prefab";
            }

            // A value outside the five named members, for example a cast integer, falls back to
            // the wind trail.
            return "historystory.seg/effect/风系-五行魔法阵拖尾/风系-五行魔法阵拖尾.prefab";
        }
        /// <summary>
        /// 获取魔法阵对应物体
        /// </summary>
        /// <param name="magicCircleType"></param>
        /// <returns></returns>
        protected string GetMagicCirclePath(MagicCircleType magicCircleType)
        {
            switch (magicCircleType)
            {
                case MagicCircleType.风魔法阵:
                    return "historystory.seg/prefab/magic/风魔法阵.prefab";
                case MagicCircleType.水魔法阵:
                    return "historystory.seg/prefab/magic/水魔法阵.prefab";
                case MagicCircleType.火魔法阵:
                    return "historystory.seg/prefab/magic/火魔法阵.prefab";
                case MagicCircleType.土魔法阵:
                    return "historystory.seg/prefab/magic/土魔法阵.prefab";
                case MagicCircleType.木魔法阵:
                    return "historystory.seg/prefab/magic/木魔法阵.prefab";
            }
            // A value outside the enum falls back to the wind circle prefab.
            return "historystory.seg/prefab/magic/风魔法阵.prefab";
        }

        /// <summary>
        /// 获取大宝箱路径
        /// </summary>
        protected string GetCubeBoxPath()
        {
            return "historystory.seg/prefab/box/cubebox.prefab";
        }
        /// <summary>
        /// 获取大宝箱物块路径
        /// </summary>
        protected string GetCubeBoxItemPath()
        {
            return "historystory.seg/prefab/box/cubeboxitem.prefab";
        }
        /// <summary>
        /// 获取透宝箱路径
        /// </summary>
        protected string GetCircleBoxPath()
        {
            return "historystory.seg/prefab/box/circlebox.prefab";
        }
        /// <summary>
        /// 获取透宝箱物块路径
        /// </summary>
        protected string GetCircleBoxItemPath()
        {
            return "historystory.seg/prefab/box/circleboxitem.prefab";
        }
        /// <summary>
        /// 加载
        /// </summary>
        private async void LoadStep()
        {
            //需要获取到数据 
            await Load().SuppressCancellationThrow();
            //加载开始消息
            SendNotification("historystorycmds_finish_load_prefab");
        }

        /// <summary>
        /// 加载
        /// </summary>
        protected virtual async UniTask Load()
        {
            // Waits for the UI profile to show. Cancellation is suppressed, so loading continues
            // instead of throwing.
            await AppCore.UI.ShowAsync(_uiProfile).SuppressCancellationThrow();
            // ScenePrefabName comes from the proxy's prefab data. An empty name skips the scene
            // load and turns fog off.
            var scenePath = _proxy.PrefabData.ScenePrefabName;

            if (!string.IsNullOrEmpty(scenePath))
            {
                //根据路径名分拣特殊符号 之后的
                var sceneNameSplits = scenePath.Split('_');
                string sceneName = null;
                if (sceneNameSplits != null && sceneNameSplits.Length > 0 )
                {
                    // The text before the first underscore picks the bundle and the whole name
                    // picks the prefab, all lower-cased. For example, "3_a" gives
                    // "hsmap3.seg/prefab/3_a.prefab", and a name with no underscore uses the whole
                    // name in both places.
                    sceneName = $"HsMap{sceneNameSplits[0]}.seg/Prefab/{scenePath}.prefab".ToLower(); 
                }
                //加载对应的物体
                if (sceneName != null)
                {
                    var sceneRes = await AppCore.Res.LoadAsync<GameObject>(sceneName, Token);

                    // Destroyed is checked right after the await, so nothing is instantiated for a
                    // block removed during loading.
                    if (Destroyed)
                    {
                        return;
                    }
                    if (sceneRes != null && sceneRes.Result != null)
                    {
                        // The scene instance is kept in _sceneObj for subclasses.
                        _sceneObj = UnityEngine.Object.Instantiate(sceneRes.Result);
                    }
                    else
                    {
                        // A failed load logs the error and asks to go back to the previous scene.
                        // The code still goes on to apply fog.
                        XPI.Log.Error($"场景预制体加载失败{sceneName}");
                        SendNotification("historystorycmds_back_scene");
                    }
                }
                else
                {
                    XPI.Log.Error($"场景预制体加载失败");
                    SendNotification("historystorycmds_back_scene");
                }
                // Fog is looked up by the same prefab name, lower-cased in OpenFog.
                OpenFog(scenePath);
               
            }
            else
            {
                // Fog is a global render setting, so it is switched off here. A fog setting from
                // an earlier scene does not carry over.
                RenderSettings.fog = false;  
            }     
        }

        #region 雾效
        /// <summary>
        /// 打开地图雾效
        /// </summary>
        /// <param name="prefabName">地图预制体名称</param>
        private void OpenFog( string prefabName)
        {
            // Fog is enabled only when data exists and IsEnable is set. Otherwise fog is turned
            // off.
            HistorySceneFogData fog = _proxy.GetHistorySceneFogData(prefabName.ToLower());
            bool isFog = fog != null && fog.IsEnable;
            RenderSettings.fog = isFog;
            if (isFog)
            {
                // Color must hold four entries, read as red, green, blue and alpha.
                RenderSettings.fogColor = new Color(fog.Color[0], fog.Color[1], fog.Color[2], fog.Color[3]);
                // Model must be a FogMode name such as "Linear" or "ExponentialSquared".
                // Enum.Parse throws ArgumentException for any other text.
                FogMode fogModel = (FogMode)Enum.Parse(typeof(FogMode), fog.Model);
                RenderSettings.fogMode = fogModel;
                switch (fogModel)
                {
                    case FogMode.Linear:
                        // Linear fog reads ModelValues[0] as the start distance and ModelValues[1]
                        // as the end distance.
                        RenderSettings.fogStartDistance = fog.ModelValues[0];
                        RenderSettings.fogEndDistance = fog.ModelValues[1];
                        break;
                    case FogMode.Exponential:
                    case FogMode.ExponentialSquared:
                        // Both exponential modes read only ModelValues[0], as the density.
                        RenderSettings.fogDensity = fog.ModelValues[0];
                        break;
                }
                // Halo and flare settings are applied for every fog mode.
                RenderSettings.haloStrength = fog.HaloStrength;
                RenderSettings.flareFadeSpeed = fog.FlareFadeSpeed;
                RenderSettings.flareStrength = fog.FlareStrength;
            }
        }
        #endregion

        /// <summary>
        /// 查找UI
        /// </summary>
        protected  virtual void FindGameObject()
        {

        }

        /// <summary>
        /// 在游戏作用的预制体中查找游戏组件(这个因为是给基类用的，所以就不舍不得删了)
        /// </summary>
        protected T FindObjectInGame<T>(string path) where T :  UnityEngine.Component
        {
            // Returns null when the object is missing. The object lookup has already logged the
            // reason.
            GameObject obj = FindObjectInGame(path);
            if (obj == null)
            {
                return null;
            }
            return obj.GetComponent<T>();
        }

        /// <summary>
        /// 在游戏作用的预制体中查找游戏物体
        /// </summary>
        protected GameObject FindObjectInGame(string path)
        {
            // The search is relative to the view's GamePrefab. Without a view or prefab, the
            // lookup logs and returns null.
            if ( _view == null || _view.GamePrefab==null)
            {
                XPI.Log.Error("在游戏预支体里查找对象,互动预制体不存在");
                return null;
            }
            // Transform.Find accepts a slash-separated child path such as "a/b" below the prefab
            // root.
            var gameTran = _view.GamePrefab.transform.Find(path);
            if (gameTran == null)
            {
                XPI.Log.Error($"互动预制体不存在:{path}");
                return null;
            }
            return gameTran.gameObject;
        }

        /// <summary>
        /// 在UI预制体中查找组件
        /// </summary>
        protected T FindObjectInUI<T>(string path) where T : UnityEngine.Component
        {
            GameObject obj = FindObjectInUI(path);
            if (obj == null)
            {
                return null;
            }
            return obj.GetComponent<T>();
        }

        /// <summary>
        /// 在UI预制体中查找物体
        /// </summary>
        protected GameObject FindObjectInUI(string path)
        {
            // UI lookups search the loaded UI object of _uiProfile, so they only succeed once that
            // object exists.
            if (_uiProfile == null || _uiProfile.uiObj == null)
            {
                XPI.Log.Error("在游戏预支体里查找对象,UI预制体不存在");
                return null;
            }
            var gameTran = _uiProfile.uiObj.transform.Find(path);
            if (gameTran == null)
            {
                XPI.Log.Error($"UI预制体不存在:{path}");
                return null;
            }
            return gameTran.gameObject;
        }
        /// <summary>
        /// 特效配置
        /// </summary>
        /// <param name="tran">挂载物体</param>
        private async void OnSetItemEffect(Transform tran)
        {
            //找到需要挂载的特效
            if (_itemEffectNum != 0 && !string.IsNullOrEmpty(_itemEffectPath))
            {
                // Effects are created only when a subclass has set both a non-zero count and a
                // path. The array is allocated before the load, so a failed load leaves it holding
                // nulls.
                _itemEffectTrans = new Transform[_itemEffectNum];
                var itemRes = await AppCore.Res.LoadAsync<GameObject>(_itemEffectPath, Token);
                if (!Destroyed)
                { 
                    if (itemRes != null && itemRes.Result != null)
                    {                    
                        for (int i = 0; i < _itemEffectNum; i++)
                        {
                            // Each of the _itemEffectNum copies is parented under the transform
                            // from the notice and starts inactive, for subclasses to switch on
                            // later.
                            _itemEffectTrans[i] = UnityEngine.Object.Instantiate(itemRes.Result, tran).transform;
                            _itemEffectTrans[i].gameObject.SetActive(false);
                        }            
                    }
                }
            }
           
        }

        /// <summary>
        /// 播放背景音乐
        /// </summary>
        private async void PlayBgm()
        {
            //背景
            if (!string.IsNullOrEmpty(_proxy.PrefabData.BgmName))
            {
                // The path is built from BgmName and lower-cased, for example BgmName "A" gives
                // "historystory.seg/audio/bgm/a.ogg".
                string bg = $"HistoryStory.seg/Audio/BGM/{_proxy.PrefabData.BgmName}.ogg".ToLower();
                var bgmRes = await AppCore.Res.LoadAsync<AudioClip>(bg, Token);
                // Playback continues when the clip is loaded or the block is still alive.
                if (bgmRes.IsLoaded || !Destroyed)
                {
                    var bgmClip = bgmRes?.Result;
                    if (bgmClip != null)
                    {
                        // The music is set to loop after it starts.
                        IAudioControl info = Audio.Bgm.Play(bgmClip.name, bgmClip);
                        info.Loop = true;
                    }
                }
            }            
        }

        /// <summary>
        /// 超时限定等级 1,2,3 
        /// </summary>
        private void TimeOutUpdate()
        {
            //已经超时的话无需推出动作
            if (!_isTimeOut && _isCanTimeTime )
            {
                // Idle time accumulates only while a round allows timing and no timeout prompt is
                // playing.
                _currentTime += UnityEngine.Time.deltaTime;
            }
            // Any mouse press or touch resets idle time. touchCount stays above zero while a
            // finger rests, so holding the screen keeps the counter at zero.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                _currentTime = 0;
                //播放提示时中断
                if (_isTimeOut)
                {
                    // A tap during a prompt cancels the prompt coroutine and its voice. Its end
                    // callback does not run, so word auto-play is not restarted here.
                    _isTimeOut = false;
                    if (_timeOutCoroutineID != null)
                    {
                        SGlobal.CurrentScene?.Coroutine?.Remove(_timeOutCoroutineID);
                    }
                    Audio.Voice.StopAll(false);
                }
            }
            //实施问题语音时不检测
            if (!_proxy.isProblemVoice)
            {
                // While a problem voice plays, no prompt is started, but idle time can still grow.
                return;
            }
            // Thresholds are checked from the top, so a counter above 30 s gives level 3 even if
            // lower levels never fired. For example, 10.1 s gives level 1 and 20.3 s gives level
            // 2.
            if (_currentTime > 30f)
            {
                if (!_isTimeOut)
                {
                    OnTimeOutAction(3);
                }
            }
            else if(_currentTime > 20f)
            {
                if (!_isTimeOut)
                {
                    OnTimeOutAction(2);
                } 
            }
            else if (_currentTime > 10f)
            {
                if (!_isTimeOut)
                {
                    OnTimeOutAction(1);
                }              
            }
        }
      
        /// <summary>
        /// 超时反馈
        /// </summary>
        /// <param name="level">超时等级 1,2,3</param>
        private void OnTimeOutAction(int level)
        {
            // The same level never repeats back to back. A tap resets the time but not
            // _currentLevel, so after level 1 the next idle 10 s does nothing until the 20 s mark.
            if (_currentLevel == level || !_isCanTimeTime)
            {
                return;
            }
            _currentLevel = level;
            SendNotification("historystorycmds_stop_auto_play_word");
            _isTimeOut = true;
            // _isTimeOut stops idle time from growing until the prompt's end callback clears it
            // and restarts word auto-play.
            _timeOutCoroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OnTimeOutActionIEnumerator(_proxy.GameType, level, ()=> {
                _isTimeOut = false;
                SendNotification("historystorycmds_open_auto_play_word");
            }));
            //到等级三的时候重新开始
            if (level > 2)
            {
                // At level 3 the time and the level go back to zero, so prompts cycle again from
                // level 1.
                _currentTime = 0;
                _currentLevel = 0;
            }
            //播放文字或图片震动提示
            if (_proxy.GameType == AnswerQuestionType.听音组词)
            {
                // In 听音组词 the tip button grows by 1.2 times over 0.3 s and is set back to its
                // original scale when the tween ends.
                Vector3 oriScale = _proxy.currentTipbutton.localScale;
                _proxy.currentTipbutton.DOScale((oriScale) * 1.2f, 0.3f).SetLink(_proxy.currentTipbutton.gameObject).OnComplete(()=> {

                    _proxy.currentTipbutton.localScale = oriScale;

                });
            }           
            else
            {
                //移动对象
                if (Items != null)
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        Transform tran = Items[i].CurrentTrans;
                        if (tran == null )
                        { 
                            continue;
                        }
                        // Each option shakes for 0.3 s with strength (15, 15, 0), 30 vibrato and
                        // 90 randomness, fading out. Start times are staggered by 0.1 s per index:
                        // 0, 0.1, 0.2 and 0.3 s for four options.
                        tran.DOShakePosition(0.3f,_shakePosDelta, 30, 90, false, true).SetDelay(i * 0.1f).SetLink(Items[i].gameObject);
                    }
                }            
            }
        }

        /// <summary>
        /// 超时反馈协程
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="level"></param>
        /// <param name="endCallback"></param>
        /// <returns></returns>
        private IEnumerator OnTimeOutActionIEnumerator(AnswerQuestionType gameType, int level, Action endCallback)
        {
            //听音组词
            if (gameType == AnswerQuestionType.听音组词)
            {
                //第一轮读题
                if (level == 1)
                {
                    // Level 1 replays the question voice for this game type.
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1036.ogg");
                }
                else if (level == 2)
                {
                    //您可以再来一次或者抬头看看，有没有其他答案哦！
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1045.ogg");
                    // Level 2 speaks the current word between two voices. If no clip is cached, it
                    // loads the word first and skips the word on a failed load.
                    AudioClip clip = _proxy.GetCurrentWordClip();
                    if (clip != null)
                    {
                        Audio.CharacterVoice.Play(clip.name, clip);
                        yield return Coro.Wait(clip.length);
                    }
                    else
                    {
                        bool isLoad = true;
                        GetWordClip(_currentWord.WORD, () => {
                            isLoad = false;
                        }, () => {
                            isLoad = false;
                        });
                        //等待加载完成
                        while (isLoad)
                        {
                            yield return null;
                        }
                        clip = _proxy.GetCurrentWordClip();
                        if (clip != null)
                        {
                            Audio.CharacterVoice.Play(clip.name, clip);
                            yield return Coro.Wait(clip.length);
                        }
                    }
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1046.ogg");
                   
                }
                else
                {
                    // Level 3 plays the term clip if there is one, then a voice, then the word,
                    // loaded on demand, then a closing voice.
                    AudioClip clip = _proxy.GetCurrentTermClip();
                    if (clip != null)
                    {
                        Audio.CharacterVoice.Play(clip.name, clip);
                        yield return Coro.Wait(clip.length);
                    }
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1053.ogg");
                    clip = _proxy.GetCurrentWordClip();
                    if (clip == null)
                     {
                        bool isLoad = true;
                        GetWordClip(_currentWord.WORD, () => {
                            isLoad = false;
                        }, () => {
                            isLoad = false;
                        });
                        //等待加载完成
                        while (isLoad)
                        {
                            yield return null;
                        }
                        clip = _proxy.GetCurrentWordClip();
                        if (clip != null)
                        {
                            Audio.CharacterVoice.Play(clip.name, clip);
                            yield return Coro.Wait(clip.length);
                        }
                    }
                    else
                    {
                        Audio.CharacterVoice.Play(clip.name, clip);
                        yield return Coro.Wait(clip.length);
                    }                  
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1054.ogg");
                }
            }
            //听音辨字
            else if (gameType == AnswerQuestionType.听音辨字)
            {
                //第一轮读题
                if (level == 1)
                {
                    // 听音辨字 level 1 replays the same question voice the first round used.
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1038.ogg");
                }
                else if (level == 2)
                {
                    //您可以再来一次或者抬头看看，有没有其他答案哦！
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1048.ogg");
                    // Level 2 speaks only the current word after the voice, loading it first when
                    // it is not cached.
                    AudioClip clip = _proxy.GetCurrentWordClip();
                    if (clip == null)
                    {
                        bool isLoad = true;
                        GetWordClip(_currentWord.WORD, () => {
                            isLoad = false;
                        }, () => {
                            isLoad = false;
                        });
                        //等待加载完成
                        while (isLoad)
                        {
                            yield return null;
                        }
                        clip = _proxy.GetCurrentWordClip();
                        if (clip != null)
                        {
                            Audio.CharacterVoice.Play(clip.name, clip);
                            yield return Coro.Wait(clip.length);
                        }
                    }
                    else
                    {
                        Audio.CharacterVoice.Play(clip.name, clip);
                        yield return Coro.Wait(clip.length);
                    }
                }
                else
                {
                    // Level 3 frames the word between two voices and uses the same load-on-demand
                    // step.
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1056.ogg");//播语音: 【想一想】字怎么读?
                    AudioClip clip = _proxy.GetCurrentWordClip();
                    if (clip == null)
                    {
                        bool isLoad = true;
                        GetWordClip(_currentWord.WORD, () => {
                            isLoad = false;
                        }, () => {
                            isLoad = false;
                        });
                        //等待加载完成
                        while (isLoad)
                        {
                            yield return null;
                        }
                        clip = _proxy.GetCurrentWordClip();
                        if (clip != null)
                        {
                            Audio.CharacterVoice.Play(clip.name, clip);
                            yield return Coro.Wait(clip.length);
                        }
                    }
                    else
                    {
                        Audio.CharacterVoice.Play(clip.name, clip);
                        yield return Coro.Wait(clip.length);
                    }                  
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/v1057.ogg");
                }
            }
            //看图识字
            else
            {
                // All other game types, including 看图识字, only play one voice per level and never
                // speak the word.
                if (level == 1)
                {
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0140.ogg");
                }
                else if (level == 2)
                {
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0141.ogg");
                    
                }
                else
                {
                    yield return PlayVoiceCoroutineID("historystory.seg/audio/voice/vkj0135.ogg");
                }
            }
            // A 1 s pause follows every prompt before the end callback clears _isTimeOut.
            yield return Coro.Wait(1f);
            endCallback?.Invoke();
        }

        /// <summary>
        /// 看图识读
        /// </summary>
        /// <param name="callback">白框回调</param>
        protected void OnReadWord(HsGameItemBaseWidget item,  Action callback)
        {
            //点到空区域
            if (_currentWord == null)
            {
                // With no current word there is nothing to read, so the callback runs at once.
                callback?.Invoke();
                return;
            }
            //尝试获取音频
            AudioClip clip = _proxy.GetWordClip(_currentWord.WORD);
            // The proxy's cache is tried first. On a miss, the clip is loaded and OnReadWord is
            // called again, which expects the clip that GetWordClip stored through SetWordClip.
            if (clip == null)
            {
                GetWordClip(_currentWord.WORD,()=> {

                    OnReadWord(item, callback);

                },()=> {

                    //加载失败则直接跳转
                    OnReadWordNextStep(item, null, callback);

                });
                return;
            }
            OnReadWordNextStep(item, clip, callback);
        }

        private void OnReadWordNextStep(HsGameItemBaseWidget item, AudioClip clip, Action callback)
        {
            //文字放大
            Vector3 oriScale = item.CurrentTrans.localScale;
            // The guide tip appears at the item unless the learning UI is open.
            if (!_proxy.isOpenLearningUI)
            {
                SendNotification("historystorycmds_show_right_guide_tip", item.CurrentTrans.position, item.AnchorsOffest,item.IsInUILayer);
            }
           
            // The word grows by 1.2 times over 0.3 s. In third-wrong mode the zoom starts after a
            // 1 s delay.
            item.CurrentTrans.DOScale((item.CurrentTrans.localScale)*1.2f, 0.3f).SetLink(item.gameObject)
                .SetDelay(_proxy.isInThirdTimeWrong? 1f: 0);
            //播放文字音效
            float waitTime;
            // The wait matches the clip length, or 1 s without a clip. Third-wrong mode adds 1 s,
            // so a 0.8 s clip waits 1.8 s.
            if (clip != null)
            {
                Audio.CharacterVoice.Play(clip.name, clip);
                waitTime = clip.length;
            }
            else
            {
                waitTime = 1f;
            }
            if (_proxy.isInThirdTimeWrong)
            {
                waitTime += 1f;//三次模式下，需要等1秒再消失蓝色背景 
            }
            //等待回调
            AddTimeOut(() =>
            {
                // When the wait ends, the guide is hidden and the scale captured before the zoom
                // is restored before the callback continues the answer.
                SendNotification("historystorycmds_hide_guide");
                item.CurrentTrans.localScale = oriScale;
                callback?.Invoke();
            }, waitTime);
        }

        /// <summary>
        /// 播放语音组词提示语音
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected IEnumerator PlayVoiceCoroutineID(string path)
        {
            // An empty path ends the coroutine at once.
            if (string.IsNullOrEmpty(path))
            {
                yield break;
            }
            // Turns the callback-based PlayVoiceAsync into something a coroutine can wait on. The
            // loop polls once per frame and ends only when the voice callback clears the flag.
            bool isPlayVoice = true;
            PlayVoiceAsync(path, () =>
            {
                isPlayVoice = false;
            });
            while (isPlayVoice)
            {
                yield return null;
            }
        }

        /// <summary>
        /// 异步播放
        /// </summary>
        protected async void PlayVoiceAsync(string path, Action callback = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                // An empty path still calls back, so waiters continue.
                callback?.Invoke();
                return;
            }
            // After the voice starts, the method waits info.Length seconds on Update timing with
            // the block's Token. The callback therefore fires when the clip should have ended.
            var info = await Audio.Voice.PlayAsync(path, Token);
            if (Destroyed)
            { 
                return;
            }
            // Cancellation is suppressed, and Destroyed is checked afterwards, so a removed block
            // gets no callback.
            await UniTask.Delay(TimeSpan.FromSeconds(info.Length), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            callback?.Invoke();
          
        }

        /// <summary>
        /// 得到文字音频的读音
        /// </summary>
        /// <param name="word">需要加载的文字</param>
        /// <param name="successCallback">成功回调</param>
        /// <param name="failCallback">失败回调</param>
        private async void GetWordClip(string word,Action successCallback,Action failCallback)
        {
            //异步加载资源
            var wordClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadWordAudio(word);
            // The loaded clip is stored in the proxy's cache before success is reported. Later
            // GetCurrentWordClip and GetWordClip lookups then find it.
            if (!Destroyed)
            {
                //找到后直接播放
                if (wordClip != null)
                {               
                    _proxy.SetWordClip(word, wordClip);
                    successCallback?.Invoke();
                }
                else
                {
                    XPI.Log.Error(word + "音频加载失败");
                    // A failed load is logged with the word before failCallback runs. Nothing runs
                    // if the block was destroyed during the load.
                    failCallback?.Invoke();
                }
            }
        }
        #endregion
        #region 声音
        /// <summary>
        /// 播放正确
        /// </summary>
        protected virtual void PlayRightSound()
        {
            // Right and wrong sounds are virtual, so a level can replace them.
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000001.ogg", Token);
        }

        /// <summary>
        /// 播放错误
        /// </summary>
        protected virtual void PlayWrongSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000002.ogg", Token);
        }

        /// <summary>
        /// 播放道具出现音效
        /// </summary>
        protected void PlayItemEffectRightSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10008.ogg", Token);
        } 
        /// <summary>
        /// 播放道具飞行音效
        /// </summary>
        protected void PlayItemEffectFlySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000007.ogg", Token);
        }

        /// <summary>
        /// 播放道具飞行音效
        /// </summary>
        protected void PlayItemColorEffectFlySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000015.ogg", Token);
        }


        /// <summary>
        /// 播放下雨飞行音效
        /// </summary>
        protected void PlayItemWaterEffectFlySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000016_2.ogg", Token);
        }

        /// <summary>
        /// 播放攻击道具飞行中结束前
        /// </summary>
        protected void PlayItemAttackEffectFlySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000016_4.ogg", Token);
        }
        /// <summary>
        /// 播放攻击道具飞行中结束前
        /// </summary>
        protected void PlayItemSlowDownFlySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000016_5.ogg", Token);
        }
        /// <summary>
        /// 播放攻击道具到达终点
        /// </summary>
        protected void PlayItemAttackEffectFinishSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty03001.ogg", Token);
        }

        /// <summary>
        /// 播放烟雾音效
        /// </summary>
        protected void PlayChangeSmokeSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09003.ogg", Token);
        }

        /// <summary>
        /// 播放多宝开心音效
        /// </summary>
        public void PlayDuoBaoHappySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hzxlrs02004.ogg", Token);
        }

        /// <summary>
        /// 播放多宝行走音效
        /// </summary>
        /// <param name="isPlay">是否播放音效</param>
        public void PlayDuoBaoWalkSound(bool isPlay)
        {
            if (isPlay)
            {
                // Walking plays as a looping sound. It is stopped by finding its playback info
                // through the same path.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000006.ogg", Token, true);
            }
            else
            {
                // GetInfo finds the playing sound by its path. The null-conditional call skips
                // stopping when nothing is playing.
                var info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty0000006.ogg");
                info?.Stop(true, true);
               
            }
           
        }

        /// <summary>
        /// 播放多宝行走大宝箱中的音效
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayDuoBaoWalkEffectSound(bool isPlay)
        {
            if (isPlay)
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09002.ogg", Token, true);
            }
            else
            {
                // Stopping the big-box walk first plays the smoke sound, then stops the looping
                // walk sound.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty09003.ogg", Token);
                var info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty09002.ogg");
                info?.Stop(true, true); 
            }

        }
        /// <summary>
        /// 打开大宝箱音效
        /// </summary>
        public void PlayOpenBagSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty01001.ogg", Token);
        }

        /// <summary>
        /// 放回大宝箱音效
        /// </summary>
        public void PlayPutBagSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty01002.ogg", Token);
        }
       
        /// <summary>
        /// 获取对应魔法阵音效
        /// </summary>
        /// <param name="magicCircleType"></param>
        /// <returns></returns>
        protected void PlayMagicCircleItemEffectSound(MagicCircleType magicCircleType)
        {
            // Each circle element plays its own sound. A value outside the enum plays nothing.
            switch (magicCircleType)
            {
                case MagicCircleType.风魔法阵:
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10001.ogg",Token);
                    break;
                case MagicCircleType.水魔法阵:
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10003.ogg", Token);
                    break;
                case MagicCircleType.火魔法阵:
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10002.ogg", Token);
                    break;
                case MagicCircleType.木魔法阵:
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10007.ogg", Token);
                    break;
                case MagicCircleType.土魔法阵:
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10006.ogg", Token);
                    break;
            }
        }

        /// <summary>
        /// 跑步加速音效
        /// </summary>
        public void PlayRunSpeedUpSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06002.ogg", Token);
        }
        /// <summary>
        ///  跑步停止音效
        /// </summary>
        public void PlayBrakeSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06008.ogg", Token);
        }

        /// <summary>
        /// 播放追逐击打拖尾
        /// </summary>
        public void PlayPursueFlyTrailEffectSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000016_3.ogg", Token);
        }

        /// <summary>
        /// 播放击打到达终点
        /// </summary>
        public void PlayPursueFlyFeedbackEffectSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06009.ogg", Token);
        }
        /// <summary>
        /// 心跳升温音效
        /// </summary> 
        public void PlayOarsSpeedUpSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06006.ogg", Token);
        }
        /// <summary>
        /// 心跳升温（大）音效
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayLoopOarsSpeedUpSound(bool isPlay= true, bool loop = true)
        {
            if (isPlay)
            {
                // Shares its clip path with PlayOarsSpeedUpSound. The stop branch therefore finds
                // whichever of the two playbacks GetInfo returns for that path.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06006.ogg", Token, loop);
            }
            else
            {
                IAudioPlaybackInfo info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty06006.ogg"); 
                info?.Stop(false, true);
            }
        }
        /// <summary>
        /// 加速播放水波上涨升温音效
        /// </summary>
        public void PlayFlySpeedUpSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06004.ogg", Token);
        }
       

        /// <summary>
        /// 循环播放跑步音效
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayLoopRunSound(bool isPlay = true, bool loop = true)
        {
            if (isPlay)
            {
                // The default loop is true. Passing loop false plays the run sound once with the
                // same stop path.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06001.ogg", Token, loop);
            }
            else
            {
                IAudioPlaybackInfo info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty06001.ogg");
                info?.Stop(false, true);
            }
        }

        /// <summary>
        /// 循环播放划船音效
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayLoopOarsSound(bool isPlay = true, bool loop = true)
        {
            if (isPlay)
            {
                // Same start-and-stop pattern as the other looping sounds, applied to the rowing
                // sound.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06005.ogg", Token, loop);
            }
            else
            {
                IAudioPlaybackInfo info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty06005.ogg");
                info?.Stop(false, true);
            }
        }
        /// <summary>
        /// 循环播放板凳飞翔音效
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayLoopFlySound(bool isPlay = true, bool loop = true)
        {
            if (isPlay)
            {
                // The flying sound follows the same pattern, stopped through GetInfo on its path.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06003.ogg", Token, loop);
            }
            else
            {
                IAudioPlaybackInfo info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty06003.ogg");
                info?.Stop(false, true);
            }
        }

        /// <summary>
        /// 循环播放海风音效
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayLoopSeaSound(bool isPlay = true, bool loop = true)
        {
            if (isPlay)
            {
                // The sea-wind sound follows the same pattern.
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty06007.ogg", Token, loop);
            }
            else
            {
                IAudioPlaybackInfo info = Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty06007.ogg");
                info?.Stop(false, true);
            }
        }
        #endregion
    }
}
