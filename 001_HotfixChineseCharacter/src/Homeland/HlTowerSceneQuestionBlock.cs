/*
 * Runs the question phase of the challenge tower scene as a PureMVC-style block mediator.
 * Notifications enter through HandleNotices and are routed to two widgets, the prompter and the
 * question control, while answer results and counters are written to HlChallengeTowerProxy. A
 * round starts with start_question_progress, which loads the UI prefabs once and runs
 * EnterQuestionCoroutine until GenerateQuestion. A chosen answer goes through CheckFinishQuestion
 * to FinishQuestion or FinishQuestionJYZK, and the right or wrong callback notifications then
 * clear the _isFinishQuestion latch. Init registers a group of debug cheat entries, and OnRemoved
 * removes them again along with the widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Cheat;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Registered under NAME. Every handler assumes OnRegistered has already bound _view and
    /// fetched the proxies in Init.
    /// </summary>
    public class HlTowerSceneQuestionBlock : BlockMediator
    {
        /// <summary>
        /// Created in InitCheat and passed back to RemoveGroup in OnRemoved.
        /// </summary>
        private ICheatGroup _group;

        /// <summary>
        /// Last word typed into the cheat text field. SetCheatWord copies it into the tower proxy.
        /// </summary>
        private string _cheatWord;

        /// <summary>
        /// Builds the debug entries and adds them under one group. It runs from Init after the
        /// proxies are fetched, because the boss HP field reads _towerProxy.bossHp while the list
        /// is being built.
        /// </summary>
        private void InitCheat()
        {
            _cheatWord = string.Empty;
            
            // This local is captured by three closures. The option list and the text field both
            // overwrite it, and the replace button sends whichever value was set last.
            string cheatItemName = "特殊食物_山楂棒";
            var cheats = new List<Entry>();

            cheats.Add(Entry.Button("增加小红花10朵", CheatAddFlower));
            cheats.Add(Entry.Button("减少小红花10朵", CheatReduceFlower));
            
            cheats.Add(Entry.Button("增加十层", CheatAddFloor));
            cheats.Add(Entry.Button("减少十层", CheatDesFloor));
            
            cheats.Add(Entry.Button("检查当前按钮状态", () =>
            {
                // _questionControlWidget exists only after InitUiPrefab finishes, so this entry
                // depends on the first round having started.
                _questionControlWidget.ShowCurrentData();
            }));
            
            cheats.Add(Entry.ListOptionsField("选择转盘抽取的道具",cheatItemName, new []{"换题", "小红花"}, 
                (name) => { cheatItemName = name; }));
            cheats.Add(Entry.StringField("选择转盘抽取的道具",cheatItemName, 
                (name) => { cheatItemName = name; }, readOnly: false));
            cheats.Add(Entry.Button("作弊替换转盘道具", () =>
            {
                SendNotification("homelandchallengetowercmds_cheat", cheatItemName);
            }));

            cheats.Add(Entry.StringField("设置抽题字（设置不满足当前题型条件会报错）", _cheatWord, SetCheatWord, readOnly:false));
            
            // Like the state check above, this needs _prompterWidget, which is created only when
            // the first round starts.
            cheats.Add(Entry.Button("增加十个道具",()=> { _prompterWidget.AddChangeCount( 10); }));

            cheats.Add(Entry.Button("显示连击3次面板", () => { CheatShowCombo(3); }));
            cheats.Add(Entry.Button("显示连击6次面板", () => { CheatShowCombo(6); }));
            cheats.Add(Entry.Button("显示连击10次面板", () => { CheatShowCombo(10); }));

            // The starting value is read once, when the group is built. Later edits go through
            // SetCheatBossHp.
            cheats.Add(Entry.IntField("设置Boss剩余血量", _towerProxy.bossHp, SetCheatBossHp, false));

            _group = GetGroup("挑战塔");
            _group.AddCheats(cheats);
        }

        /// <summary>
        /// Delays the combo panel by 2 seconds with a DOTween sequence. For example, the 6-combo
        /// button sends show_combo_panel with 6 about two seconds after the click.
        /// </summary>
        private void CheatShowCombo(int count)
        {
            DOTween.Sequence().AppendInterval(2).AppendCallback(
                () =>
                {
                    SendNotification("homelandcmds_show_combo_panel", count);
                });
        }

        /// <summary>
        /// Keeps the word locally so the field shows it, and forwards it to the proxy, which uses
        /// it when picking questions.
        /// </summary>
        private void SetCheatWord(string word)
        {
            _cheatWord = word;
            _towerProxy.SetCheatWord(word);
        }

        private void SetCheatBossHp(int hp)
        {
            _towerProxy.SetCheatBossHp(hp);
        }

        /// <summary>
        /// Adds 10 through GameProxy, then reads the count back from the same proxy for the log.
        /// </summary>
        public void CheatAddFlower()
        {
            Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlAddFlower(10);
            Log.Info(string.Format("当前小红花数量：{0}", Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlGetFlowerCount()), Color.red);
        }
        
        public void CheatReduceFlower()
        {
            Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlReduceFlower(10);
            Log.Info(string.Format("当前小红花数量：{0}", Facade.GetProxy<GameProxy>(nameof(GameProxy)).HlGetFlowerCount()), Color.red);
        }
        
        /// <summary>
        /// Both floor cheats call AddFloor, with +10 here and -10 below. The log prints whatever
        /// GetFloor reports afterwards.
        /// </summary>
        public void CheatAddFloor()
        {
            _towerProxy.AddFloor(10);
            Log.Info("当前层数：" + _towerProxy.GetFloor(), Color.red);
        }
        
        public void CheatDesFloor()
        {
            _towerProxy.AddFloor(-10);
            Log.Info("当前层数：" + _towerProxy.GetFloor(), Color.red);
        }
        
        /// <summary>
        /// Hides the base constant with new and is passed to the base constructor as this
        /// mediator's name.
        /// </summary>
        public new const string NAME = "HlTowerSceneQuestionBlock";
        
        public HlTowerSceneQuestionBlock() : base(NAME)
        {
        }

        /// <summary>
        /// Set by an as-cast in OnRegistered, so it is null if the view component is some other
        /// type.
        /// </summary>
        private HomelandChallengeTowerSceneView _view;
        private TableDataProxy _tableProxy;
        private HlChallengeTowerProxy _towerProxy;
        private HomelandProxy _homelandProxy;

        /// <summary>
        /// Both widgets are created asynchronously in InitUiPrefab and stay null until their
        /// prefabs load. Because of this, several handlers check for null first.
        /// </summary>
        private HlTowerPrompterWidget _prompterWidget;
        private HlTowerQuestionControlWidget _questionControlWidget;
        
        /// <summary>
        /// A latch set once an answer is settled. While it is set, FinishQuestion and
        /// FinishQuestionJYZK return early; AnswerRightProgress and AnswerWrongProgress clear it.
        /// </summary>
        private bool _isFinishQuestion;
        
        //判断是否是第一次进入
        private bool _isFirst;
        
        //判断这题是否全部正确
        private bool _isAllRight;
        
        private List<string> _newWords;
        
        private List<HlTowerQuestionType> _stackEasyQuestionTypes;
        private List<HlTowerQuestionType> _stackNormalQuestionTypes;
        private List<HlTowerQuestionType> _stackHardQuestionTypes;

        /// <summary>
        /// Returns null instead of a list. The proxies this block uses are shared ones, fetched
        /// from the Facade in Init.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Every name listed here has a matching case in HandleNotices. A new case added there also
        /// needs its name here to be delivered.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>() {
            "screenadaptivecmds_adapt_safe_area_changed",
            "homelandchallengetowercmds_start_question_progress",
            "homelandchallengetowercmds_finish_question",
            "homelandchallengetowercmds_finish_right_callback",
            "homelandchallengetowercmds_finish_wrong_callback",
            "homelandchallengetowercmds_hide_wrong_option",
            "homelandchallengetowercmds_add_change_question_count",
            "homelandchallengetowercmds_change_question_lock_switch",
            "homelandchallengetowercmds_get_new_change_question",
            "homelandcmds_reset_start_question_guide",
            "homelandcmds_reset_stop_question_guide",
            "homelandchallengetowercmds_start_turntable",
            "homelandchallengetowercmds_hide_all_question",
            "homelandchallengetowercmds_fast_reborn",
            "homelandchallengetowercmds_flower_reborn_contiune_game",
            "homelandchallengetowercmds_share_reborn_contiune_game",
            "homelandchallengetowercmds_do_question_fail_animation",
            "homelandchallengetowercmds_hide_question_panel",
            "homelandchallengetowercmds_generate_question",
            "homelandchallengetowercmds_show_prompter_button",
            };
        }

        /// <summary>
        /// Each case casts args[0] without checking it, so a sender must put a value of the
        /// expected type first.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "screenadaptivecmds_adapt_safe_area_changed":
                    // When the safe area changes while the guide mask is showing, the finger
                    // position is worked out again from the prompter icon, moved 10 units along
                    // negative z. Both the mask and the click guide are then repositioned there.
                    if (_isShowMaskGuide)
                    {
                        Vector3 fingerPos = _prompterWidget.Icon_RectTransform.position + Vector3.forward * -10;
                        Facade.SendNotification("appcmd_set_mask_guide_position", fingerPos);
                        Facade.SendNotification("appcmd_set_click_guide_position", fingerPos);
                    }
                    break;
                
                case "homelandchallengetowercmds_hide_question_panel":
                    HideQuestionPanel();
                    break;
                
                case "homelandchallengetowercmds_start_question_progress":
                    StartQuestionProgress();
                    break;
                
                case "homelandchallengetowercmds_finish_question":
                    // args[0] is the name of the picked option, which SetFinishState uses to look
                    // up its widget.
                    CheckFinishQuestion((string) args[0]);
                    break;
                
                case "homelandchallengetowercmds_finish_right_callback":
                    AnswerRightProgress();
                    break;

                case "homelandchallengetowercmds_finish_wrong_callback":
                    AnswerWrongProgress();
                    break;
                
                case "homelandchallengetowercmds_hide_wrong_option":
                    HidedWrongOption((Vector3) args[0]);
                    break;
                
                case "homelandchallengetowercmds_add_change_question_count":
                    _prompterWidget.AddChangeCount((int) args[0]);
                    break;
                
                case "homelandchallengetowercmds_change_question_lock_switch":
                    _prompterWidget.SetIsCanClick((bool) args[0]);
                    break;
                
                case "homelandchallengetowercmds_get_new_change_question":
                    _prompterWidget.Show((Transform) args[0]);
                    break;
                
                case "homelandcmds_reset_start_question_guide":
                    StartPrompterGuide();
                    break;
                
                case "homelandcmds_reset_stop_question_guide":
                    StopPrompterGuide();
                    break;
                
                case "homelandchallengetowercmds_start_turntable":
                    _prompterWidget.HideButton();
                    break;
                
                case "homelandchallengetowercmds_hide_all_question":
                    //全部隐藏 判断是否是最后一只
                    _questionControlWidget.HideAllQuestion(()=> {
                        if (!(bool) args[0])
                        {
                            //不是最后一只，顺便向上爬
                            SendNotification("homelandchallengetowercmds_do_up_floor");
                        }
                    });
                    break;

                case "homelandchallengetowercmds_fast_reborn":
                    FastReBornContinueGame();
                    break;
                
                case "homelandchallengetowercmds_flower_reborn_contiune_game":
                    // The flower revival resumes directly. The share revival below also sends
                    // reborn_all_sprite first, while the fast revival has its own path with a
                    // DOTween delay.
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, RebornContinueGame());
                    break;
                
                case "homelandchallengetowercmds_share_reborn_contiune_game":
                    Facade.SendNotification("homelandcmds_reborn_all_sprite");
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, RebornContinueGame());
                    break;

                case "homelandchallengetowercmds_do_question_fail_animation":
                    DoFailAnimation((bool) args[0]);
                    break;
                
                case "homelandchallengetowercmds_generate_question":
                    GenerateQuestion();
                    break;
                
                case "homelandchallengetowercmds_show_prompter_button":
                    ShowPrompterButton();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as HomelandChallengeTowerSceneView;
            Init();
        }

        /// <summary>
        /// The null checks cover removal before InitUiPrefab has created the widgets, for example
        /// when no round was ever started.
        /// </summary>
        protected override void OnRemoved()
        {
            RemoveGroup(_group);
            if (_prompterWidget != null)
            {
                Object.Destroy(_prompterWidget.gameObject);
            }
            if (_questionControlWidget != null)
            {
                Object.Destroy(_questionControlWidget.gameObject);
            }
        }

        private void Init()
        {
            // Makes the first StartQuestionProgress call start the prefab loading.
            _isFirst = true;
            _tableProxy = Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy));
            _homelandProxy = Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy));
            _towerProxy = Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy));
            // Starts as true so the first correct answer counts toward the all-right and combo
            // totals.
            _isAllRight = true;

            InitCheat();
        }

        /// <summary>
        /// The coroutine is added before the prefab loading starts. This still works because
        /// EnterQuestionCoroutine waits for the question widget to appear.
        /// </summary>
        private void StartQuestionProgress()
        {
            _view.DragCamera.SetActive(false);
            
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, EnterQuestionCoroutine());
            if (_isFirst)
            {
                _isFirst = false;
                InitUiPrefab();
            }
        }

        /// <summary>
        /// Loads the prompter prefab and then the question prefab one after the other, both tied to
        /// Token. After each await it checks Destroyed and IsLoaded, so a removed mediator or a
        /// failed load creates nothing more.
        /// </summary>
        private async void InitUiPrefab()
        {
            var resData = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/hltowerprompter.prefab", Token);
            if (Destroyed || !resData.IsLoaded)
            {
                return;
            }
            _prompterWidget =
                AddWidget<HlTowerPrompterWidget>(
                    Object.Instantiate(resData.Result, UI.GetLayerTransform(ViewLayer.WindowLayer))
                        .transform);
            _prompterWidget.InitButtonData();
            // Clicking starts disabled. It is turned on later, only when the current question
            // still has a wrong option that CheckHaveWrongOption reports.
            _prompterWidget.SetIsCanClick(false);

            resData = await AppCore.Res.LoadAsync<GameObject>(
                "homelandchallengetower.seg/prefab/towerquestion/hltowerquestion.prefab", Token);
            if (!Destroyed && resData.IsLoaded)
            {
                _questionControlWidget =
                    AddWidget<HlTowerQuestionControlWidget>(
                        Object.Instantiate(resData.Result, UI.GetLayerTransform(ViewLayer.WindowLayer))
                            .transform);
            }
        }

        /// <summary>
        /// Stops the BGM, schedules the fade-in for one second later, then waits. A new game waits
        /// 0.2 s, sends do_move_state and waits 1 s more, for 1.2 s in total. A continued game
        /// waits 0.2 s plus 0.5 s, for 0.7 s.
        /// </summary>
        private IEnumerator EnterQuestionCoroutine()
        {
            SendNotification("audioplaymanagercmds_stop_bgm");
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                Facade.SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                    $"homelandchallengetower.seg/audio/bgm/bgmcgjld03002.ogg", BgmAudioType.Homeland,
                    0.5f, 1f);
            }, 1, true);
            yield return Coro.Wait(0.2f);
            if (!_towerProxy.CheckIsContinueGame())
            {
                SendNotification("homelandchallengetowercmds_do_move_state");
                yield return Coro.Wait(1f);
            }
            else
            {
                yield return Coro.Wait(0.5f);
            }

            // On the first entry the hint and question prefabs may still be loading.
            while (_questionControlWidget == null && !Destroyed)
            {
                yield return null;
            }

            // InitUiPrefab assigns the prompter before it awaits the question prefab. So once the
            // loop above sees a question widget, the prompter is already set.
            ShowPrompterButton();
            Log.Info("开始答题流程");
            SendNotification("homelandcmds_update_npc_info");
            GenerateQuestion();
        }

        /// <summary>
        /// Returns silently if the question widget has not loaded; otherwise it builds whatever
        /// question the proxy returns.
        /// </summary>
        private void GenerateQuestion()
        {
            if (_questionControlWidget == null)
            {
                return;
            }
            _questionControlWidget.GenerateQuestion(_towerProxy.GetQuestion());
        }

        private void ShowPrompterButton()
        {
            if (_prompterWidget != null)
            {
                _prompterWidget.ShowButton();
            }
        }

        /// <summary>
        /// The in-question flag is cleared before the guide is stopped, so a running guide loop
        /// also sees that the question has ended. A memory-card option takes the multi-pick path.
        /// Any other option, including a null widget, goes to FinishQuestion, which handles null.
        /// </summary>
        private void CheckFinishQuestion(string itemName)
        {
            _towerProxy.isInQuestionState = false;
            StopPrompterGuide();
            HlTowerQuestionOptionBaseWidget itemWidget = _questionControlWidget.SetFinishState(itemName);
            if (itemWidget != null && itemWidget.questionType == HlTowerQuestionType.记忆字卡)
            {
                FinishQuestionJYZK(itemWidget);
            }
            else
            {
                FinishQuestion(itemWidget);
            }
        }

        /// <summary>
        /// A memory-card question needs several correct picks. Each correct pick raises the proxy's
        /// counter, and only the pick that meets the target sets the latch and credits
        /// GetAnswerTargetCountJYZK right answers. A wrong pick does not set the latch here.
        /// </summary>
        private void FinishQuestionJYZK(HlTowerQuestionOptionBaseWidget item)
        {
            _prompterWidget.SetIsCanClick(false);
            if (_isFinishQuestion)
            {
                return;
            }
            _questionControlWidget.SetIsCanInteractive(false);
            
            bool isRight = _questionControlWidget.CheckIsRight(item.GetCurrentOptionWord());

            // Sends the question type name and the result to SharjahEventProxy, both for single
            // picks and for multi-pick questions.
            Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy)).SendTowerQuestion(item.questionType.ToString(), isRight);

            if (isRight)
            {
                //答对反馈
                Log.Info("答对反馈 攻击npc");
                _towerProxy.AddAnswerCountJYZK();
                if (_towerProxy.CheckAnswerCountJYZK())
                {
                    CheckAddRightCount(_towerProxy.GetAnswerTargetCountJYZK());
                    _isFinishQuestion = true;
                    //答题次数满足 隐藏其他题 继续攻击npc
                    _questionControlWidget.HideOtherItem(item.transform.name);
                    // Unlike FinishQuestion, which aims at bossPos, this passes Vector3.zero to
                    // the item, and the control widget plays its own right-answer sequence.
                    item.PlayRightProgress(Vector3.zero);
                    _questionControlWidget.PlayRightProgress(item);
                }
                else
                {
                    item.PlayRightProgress(Vector3.zero);
                    _questionControlWidget.SetIsCanInteractive(true);
                    // Keeps the question open. The prompter is clickable again only if there is
                    // still a wrong option it could remove.
                    _prompterWidget.SetIsCanClick(_questionControlWidget.CheckHaveWrongOption());
                    _questionControlWidget.ContinueQuestion();
                }
            }
            else
            {
                AnswerWrong(item);
            }
        }

        /// <summary>
        /// The latch is set before the null check. A null item therefore leaves the latch set and
        /// clicking disabled until a right or wrong callback clears them.
        /// </summary>
        private void FinishQuestion(HlTowerQuestionOptionBaseWidget item)
        {
            _prompterWidget.SetIsCanClick(false);
            if (_isFinishQuestion)
            {
                return;
            }
            _isFinishQuestion = true;
            _questionControlWidget.SetIsCanInteractive(false);
            if (item == null) //已经做过的题 不往上走
            {
                Log.Info("任务Item报空", Color.red);
                return;
            }
            
            bool isRight = _questionControlWidget.CheckIsRight(item.GetCurrentOptionWord());
            Facade.GetProxy<SharjahEventProxy>(nameof(SharjahEventProxy)).SendTowerQuestion(item.questionType.ToString(), isRight);
            
            if (isRight)
            {
                _questionControlWidget.HideOtherItem(item.transform.name);
                
                CheckAddRightCount();
                item.PlayRightProgress(_towerProxy.bossPos); //关闭那个选项
            }
            else
            {
                AnswerWrong(item);
            }
        }

        /// <summary>
        /// Credits right answers only if no wrong answer came since the last credit, then always
        /// resets the flag. For example, a wrong then a right answer credits nothing, and the next
        /// right answer is credited. A clean memory-card question with a target of 3 calls
        /// AddAllRightCount three times and AddComboCount once.
        /// </summary>
        private void CheckAddRightCount(int count = 1)
        {
            if (_isAllRight)
            {
                for (int i = 0; i < count; i++)
                {
                    _towerProxy.AddAllRightCount();
                }
                _towerProxy.AddComboCount();
            }

            _isAllRight = true;
        }

        /// <summary>
        /// The wrong-answer animation flies toward the screen position of the first living sprite.
        /// Each target word of the current question is then added to the proxy's wrong-word list.
        /// </summary>
        private void AnswerWrong(HlTowerQuestionOptionBaseWidget item)
        {
            _isAllRight = false;
            
            Log.Info("答错反馈 攻击精灵");
            item.PlayWrongProgress(GetGoToDieSpriteUiWorldPos(GetGoToDieSprite()));
            //添加错题库
            string[] targetWords = _questionControlWidget.GetTargetWords();
            for (int i = 0; i < targetWords.Length; i++)
            {
                _towerProxy.AddAnswerWrongWord(targetWords[i]);
            }
        }

        private void HideQuestionPanel()
        {
            if (_questionControlWidget != null)
            {
                _questionControlWidget.HideEnd();
            }
        }

        /// <summary>
        /// Clears the latch so the next question can be answered. The right-answer path also locks
        /// the prompter until the next question enables it.
        /// </summary>
        private void AnswerRightProgress()
        {
            _isFinishQuestion = false;
            _prompterWidget.SetIsCanClick(false);
            SendNotification("homelandchallengetowercmds_play_sprite_right_recation");
        }

        private void AnswerWrongProgress()
        {
            _isFinishQuestion = false;
            SendNotification("homelandcmds_do_hit_sprite");
        }
        
        /// <summary>
        /// If isLast is true, the prompter and every question are hidden, and the fail settlement
        /// is sent once the hiding finishes. Otherwise the question is re-opened. When the guide
        /// starts, ContinueQuestion is not called here.
        /// </summary>
        private void DoFailAnimation(bool isLast)
        {
            if (isLast)
            {
                Log.Info("最后一只了 失败结算");
                _prompterWidget.HideButton();
                _questionControlWidget.HideAllQuestion(()=> {
                    SendNotification("homelandchallengetowercmds_fail_settlement");
                });
            }
            else
            {
                _towerProxy.isInQuestionState = true;
                _questionControlWidget.SetIsCanInteractive(true);
                _prompterWidget.SetIsCanClick(_questionControlWidget.CheckHaveWrongOption());
                if (!StartPrompterGuide())
                {
                    _questionControlWidget.ContinueQuestion();
                }
            }
        }

        private void HidedWrongOption(Vector3 targetPos)
        {
            _questionControlWidget.HidedWrongOption(targetPos);
        }

        #region 继续游戏

        /// <summary>
        /// Clears the dead state, revives the sprites and shows the prompter with no tool. After 1
        /// s it turns the NPC HP bar back on and builds a question. SetLink ties that tween to the
        /// question widget's GameObject, so destroying that object kills the tween.
        /// </summary>
        private void FastReBornContinueGame()
        {
            Log.Info("==============快速复活_准备阶段==========", Color.magenta);
            _towerProxy.SetSpriteAllDead(false);
            Facade.SendNotification("homelandcmds_reborn_all_sprite");
            _prompterWidget.Show(tool: null);
            DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
            {
                SendNotification("homelandcmds_npc_hp_bar_switch", true);
                GenerateQuestion();
            }).SetLink(_questionControlWidget.gameObject);
        }

        /// <summary>
        /// Restarts the BGM, shows the HP bar and the prompter after 0.4 s, then builds the
        /// question 0.25 s later, about 0.65 s after the start.
        /// </summary>
        private IEnumerator RebornContinueGame()
        {
            _towerProxy.SetSpriteAllDead(false);
            SendNotification("audioplaymanagercmds_play_fade_in_bgm",
                $"homelandchallengetower.seg/audio/bgm/bgmcgjld03002.ogg", BgmAudioType.Homeland,
                0.5f, 1f);
            yield return Coro.Wait(0.4f);
            SendNotification("homelandcmds_npc_hp_bar_switch", true);
            _prompterWidget.Show(tool: null);
            yield return Coro.Wait(0.25f);
            GenerateQuestion();
        }
        #endregion
        
        #region 引导
            /// <summary>
            /// ID of the running guide loop, or null when no guide is running. StopPrompterGuide
            /// uses null to mean there is nothing to hide or complete.
            /// </summary>
            private ILRSCoroutine.CoroutineID _loopShowGuideCor;
            /// <summary>
            /// True while the mask guide is shown. The guide loop's while condition and the
            /// safe-area handler both read it.
            /// </summary>
            private bool _isShowMaskGuide;

            /// <summary>
            /// Starts the guide only if both the proxy and the prompter allow it. Any earlier loop
            /// is removed first, so at most one runs at a time. The return value tells
            /// DoFailAnimation whether to skip ContinueQuestion.
            /// </summary>
            public bool StartPrompterGuide()
            {
                if (_towerProxy.CheckCanPrompterGuide() && _prompterWidget.CheckIsCanGuide())
                {
                    SGlobal.CurrentScene.Coroutine.Remove(_loopShowGuideCor);
                    _loopShowGuideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowGuideCor());
                    return true;
                }
                return false;
            }
            
            /// <summary>
            /// Waits 2 s and checks the conditions again, since the state may have changed. It then
            /// shows the mask and click guide at the prompter icon. Each cycle plays the voice
            /// clip, waits for the clip's length, then waits 5 s, and stops the guide at either
            /// checkpoint once the proxy is no longer in question state.
            /// </summary>
            IEnumerator LoopShowGuideCor()
            {
                yield return ILRuntime.Redstone.Coro.Wait(2f);
                if (_towerProxy.CheckCanPrompterGuide() && _prompterWidget.CheckIsCanGuide())
                {
                    _isShowMaskGuide = true;
                    Vector3 fingerPos = _prompterWidget.Icon_RectTransform.position + Vector3.forward * -10;
                    Facade.SendNotification("appcmd_show_mask_guide", fingerPos, 256f);
                    Facade.SendNotification("appcmd_show_click_guide", fingerPos);
                    while (_isShowMaskGuide)
                    {
                        yield return ILRuntime.Redstone.Coro.Wait(Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00273.ogg",false).Length);
                        if (!_towerProxy.isInQuestionState)
                        {
                            StopPrompterGuide();
                        }
                        yield return ILRuntime.Redstone.Coro.Wait(5f);
                        if (!_towerProxy.isInQuestionState)
                        {
                            StopPrompterGuide();
                        }
                    }
                }
            }

            /// <summary>
            /// Always clears the mask flag. With no loop running it returns before hiding the guide
            /// or marking the forced guide complete in the proxy. Otherwise it does both and drops
            /// the loop ID.
            /// </summary>
            public void StopPrompterGuide()
            {
                _isShowMaskGuide = false;
                if (_loopShowGuideCor == null)
                {
                    return;
                }
                Facade.SendNotification("appcmd_hide_guide");
                SGlobal.CurrentScene.Coroutine.Remove(_loopShowGuideCor);
                _loopShowGuideCor = null;
                _towerProxy.HlCompleteTowerForceRightGuide();
            }
        #endregion

        /// <summary>
        /// Scans from index 0 and returns the first sprite that is not dead. For example, the
        /// states dead, alive, alive give 1.
        /// </summary>
        private int GetGoToDieSprite()
        {
            for (int i = 0; i < _view.currentAreaWidgets.Length; i++)
            {
                if (!_view.currentAreaWidgets[i].CheckDead())
                {
                    return i;
                }
            }

            Log.Error("没找到未死精灵，检查流程！");
            return _view.currentAreaWidgets.Length;
        }

        /// <summary>
        /// Takes the sprite's world position raised 0.7 units and converts it through the proxy's
        /// WorldToScreenPos. This is the target of the wrong-answer animation.
        /// </summary>
        private Vector3 GetGoToDieSpriteUiWorldPos(int spriteIndex)
        {
            return _towerProxy.WorldToScreenPos(_view.currentAreaWidgets[spriteIndex].GetCurrentSprite().transform.position + Vector3.up * 0.7f);
        }
    }
}
