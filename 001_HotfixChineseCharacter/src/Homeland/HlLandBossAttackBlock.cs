/*
 * Runs the two boss-attack modes of the homeland main-land scene, driven entirely by notifications
 * that HandleNotices routes to private handlers. The defence mode spawns small monsters,
 * optionally loops a finger guide, and then cycles through question, success animation and next
 * question until the player fails or the widget reports the defence complete. Two flags shared
 * between camera callbacks, widget callbacks and a per-frame coroutine keep that cycle in order:
 * _isInDefenceState and _isInRightPerformState. The attack mode sets up an attack widget and plays
 * voice-timed camera sequences. It settles with a win performance or a black-mask failure. Every
 * handler reads _view, so OnRegistered must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Res;
using static ILRuntime.Redstone.ILRSCoroutine;
using Cysharp.Threading.Tasks;
using Babybus.CodingTools;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 玩法：小怪物攻击靠近指定路径
    /// </summary>
    public class HlLandBossAttackBlock : BlockMediator
    {
        /// <summary>
        /// Passed to the base constructor as this block's name.
        /// </summary>
        public const string NAME = "HlLandBossAttackBlock";

        public HlLandBossAttackBlock() : base(NAME)
        {
        }

        //注册模块Proxy
        public override List<IProxy> RegisterProxies()
        {
            // Registers no proxies of its own; returns null rather than an empty list.
            return null;
        }

        //注册模块Command
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            // Registers no commands of its own; returns null.
            return null;
        }

        //模块监听通知
        public override List<string> ListenNotices()
        {
            // Only these notices reach HandleNotices. ATTACK_SCENE_EFFECT, SHOW_ATTACK_QUESTION
            // and the other commands this class sends are not listed, so this block never receives
            // them.
            List<string> list = new List<string>();
            list.Add(HlLandBossAttackCmds.INIT_DEFENCE);
            list.Add(HlLandBossAttackCmds.START_DEFENCE);
            list.Add(HlLandBossAttackCmds.START_DEFENCE_GUIDE);
            list.Add(HlLandBossAttackCmds.ENTER_DEFENCE_QUESTION);
            list.Add(HlLandBossAttackCmds.CONTINUE_DEFENCE_QUESTION);
            list.Add(HlLandBossAttackCmds.PRE_DEFENCE_QUESTION_SUCCESS);
            list.Add(HlLandBossAttackCmds.DEFENCE_QUESTION_SUCCESS);
            list.Add(HlLandBossAttackCmds.DEFENCE_QUESTION_FAIL);
            list.Add(HlLandBossAttackCmds.COMPLETE_DEFENCE);

            list.Add(HlLandBossAttackCmds.INIT_ATTACK);
            list.Add(HlLandBossAttackCmds.START_ATTACK);
            list.Add(HlLandBossAttackCmds.COMPLETE_ATTACK_QUESTION);
            list.Add(HlLandBossAttackCmds.COMPLETE_ATTACK);

            return list;
        }

        //通知处理
        public override void HandleNotices(string name, object[] args)
        {
            // Only the two attack-completion notices read args. Senders must supply the listed
            // types, or the casts throw.
            switch (name)
            {
                case HlLandBossAttackCmds.INIT_DEFENCE:
                    InitDefence();
                    break;
                case HlLandBossAttackCmds.START_DEFENCE:
                    StartDefence();
                    break;
                case HlLandBossAttackCmds.START_DEFENCE_GUIDE:
                    StartDefenceGuide();
                    break;
                case HlLandBossAttackCmds.ENTER_DEFENCE_QUESTION:
                    EnterDefenceQuestionState();
                    break;
                case HlLandBossAttackCmds.CONTINUE_DEFENCE_QUESTION:
                    ContinueDefenceQuestion();
                    break;
                case HlLandBossAttackCmds.PRE_DEFENCE_QUESTION_SUCCESS:
                    PreSetDefenceQuestionSuccess();
                    break;
                case HlLandBossAttackCmds.DEFENCE_QUESTION_SUCCESS:
                    DefenceQuestionSuccess();
                    break;
                case HlLandBossAttackCmds.DEFENCE_QUESTION_FAIL:
                    DefenceQuestionFail();
                    break;
                case HlLandBossAttackCmds.COMPLETE_DEFENCE:
                    CompleteDefence();
                    break;

                case HlLandBossAttackCmds.INIT_ATTACK:
                    InitAttack();
                    break;
                case HlLandBossAttackCmds.START_ATTACK:
                    StartAttack();
                    break;
                case HlLandBossAttackCmds.COMPLETE_ATTACK_QUESTION:
                    // args[0] is whether the answer was right and args[1] is the combo count, both
                    // passed on to the attack widget.
                    CompleteAttackQuestion((bool)args[0], (int)args[1]);
                    break;
                case HlLandBossAttackCmds.COMPLETE_ATTACK:
                    CompleteAttack((bool)args[0]);
                    break;
            }
        }

        protected override void OnRegistered() 
        {
            // The "as" cast leaves _view null if the view component is another type, and every
            // handler dereferences it.
            _view = ViewComponent as HomelandMainLandSceneView;
        }

        protected override void OnRemoved()
        {
        }


        #region 主动防御

        private HomelandMainLandSceneView _view;

        private HlLandDefenceWidget _defenceWidget;
        /// <summary>
        /// Set only in its initializer within this class.
        /// </summary>
        private bool _isNeedShowSceneUi = false;

        /// <summary>
        /// Set by PreSetDefenceQuestionSuccess and cleared by the widget's success callback. While
        /// it is true, new questions and the walk to the wall are deferred to
        /// PlaySuccessPerformCor.
        /// </summary>
        private bool _isInRightPerformState = false;//正在播放正确表现过程
        /// <summary>
        /// True from the moment the camera reaches the question view until
        /// ExitDefenceQuestionState. ContinueDefenceQuestion and PlaySuccessPerformCor check it.
        /// </summary>
        private bool _isInDefenceState = false;
        private HlLandDefenceQuestionPanelWidget _defenceQuestionPanelWidget;
        /// <summary>
        /// Handles kept so the coroutines can be removed later; StopLoop and DefenceQuestionSuccess
        /// use them.
        /// </summary>
        private CoroutineID _playSuccessCor;
        private CoroutineID _loopCor;

        //小怪物出现
        private void InitDefence()
        {
            // Each defence handler that guards this way ignores notices when the current attack
            // type is not 主动防御.
            if (_view.mainLandProxy.bossAttackType != BossAttackType.主动防御)
            {
                return;
            }
            Log.Info("初始化主动防御");
            // The proxy supplies the enemy count. In the editor, a cheat setting on the Cheat
            // object can replace it.
            int enemyCount = _view.homelandCommonProxy.GetBornEnemy();
            //作弊
            if ((Sys.Info.IsEditor))
            {
                SceneData sceneData = _view.Cheat.GetComponent<Babybus.CodingTools.SceneData>();
                if (sceneData.GetBool("保卫精灵岛", "是否开启保卫精灵岛作弊"))
                {
                    enemyCount = sceneData.GetInt("保卫精灵岛", "设置主动防御敌人数");
                    Log.Info($"开启保卫精灵岛作弊 主动防御敌人数：{enemyCount}", Color.red);
                }
            }
            // With zero enemies no widgets are created and _defenceWidget stays null. StartDefence
            // checks for that case.
            if (enemyCount == 0)
            {
                Log.Info($"不需要生成敌人 跳出");
                return;
            }
            // Takes Result straight from the load, loading the panel prefab with the Perm release
            // policy.
            GameObject panelPrefab = AppCore.Res.Load<GameObject>(UrlDefine.HlBossDefencePanel(), ReleasePolicy.Perm).Result;
            // The question panel lives on the UI window layer, while the defence widget below is
            // attached to the scene's ProtectLand object.
            _defenceQuestionPanelWidget = AddWidget<HlLandDefenceQuestionPanelWidget>(Object.Instantiate<GameObject>(panelPrefab, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            _defenceQuestionPanelWidget.InitPanel();

            _defenceWidget = AddWidget<HlLandDefenceWidget>(_view.ProtectLand.transform);
            _defenceWidget.InitDefence(enemyCount);

            // Reports the spawn only after both widgets are set up.
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendDefendGenerate();
        }

        //小怪物出现入场结束 开始交互
        private void StartDefence()
        {
            if (_view.mainLandProxy.bossAttackType != BossAttackType.主动防御)
            {
                return;
            }
            Log.Info("开始主动防御交互");

            // Covers the zero-enemy case from InitDefence.
            if (_defenceWidget == null)
            {
                Log.Info("未生成defence脚本 跳出");
                return;
            }
            _defenceWidget.StartDefence();

        }

        private void StartDefenceGuide()
        {
            // Marks other UI as showing before starting the guide. The id is kept in _loopCor so
            // StopLoop can end the coroutine.
            _view.dayNightProxy.isShowOther = true;
            _loopCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowGuideCor());
        }

        private IEnumerator ShowGuideCor()
        {
            // The guide window and pause-panel update are triggered only if the window is not
            // already up.
            if (!AppCore.UI.IsShowing(UIs.WndGuide))
            {
                AppCore.UI.Show(UIs.WndGuide);
                AppCore.Facade.SendNotification(AppCmd.UPDATE_PAUSE_PANEL);
            }

            // The finger target is offset from the enemy by 0.2 up and 0.35 left in world space.
            // It then goes from the main camera's screen space into the UI camera's world space,
            // and z is zeroed to sit on the UI plane.
            Vector3 guidePos = _defenceWidget.GetEnemyPos() + Vector3.up * 0.2f + Vector3.left * 0.35f;
            guidePos = _view.Main_Camera_Camera.WorldToScreenPoint(guidePos);
            guidePos = AppCore.UI.UICamera.ScreenToWorldPoint(guidePos);
            guidePos.z = 0;
            AppCore.Facade.SendNotification(AppCmd.SHOW_GUIDE_FINGER_ANGLE, -1);
            AppCore.Facade.SendNotification(AppCmd.SHOW_CLICK_GUIDE, guidePos);
            // The mask hole is centred on the same point with a size of 350.
            AppCore.Facade.SendNotification(AppCmd.SHOW_MASK_GUIDE, guidePos, 350f);
            _defenceQuestionPanelWidget.HideClickMask();

            // The loop has no exit of its own: it plays the voice, waits its length, then waits 5
            // s more. A 3 s clip therefore repeats every 8 s until StopLoop removes the coroutine.
            bool isLoop = true;
            while (isLoop)
            {
                yield return Coro.Wait(Audio.Voice.Play(UrlDefine.vjld02058()).Length);
                yield return Coro.Wait(5f);
            }
        }

        private void StopLoop()
        {
            // The null check makes repeated calls harmless. Stopping also silences all voices and
            // hides the guide.
            if (_loopCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
                Audio.Voice.StopAll();
                AppCore.Facade.SendNotification(AppCmd.HIDE_GUIDE);
            }
        }

        //出现题目
        private void EnterDefenceQuestionState()
        {
            // Runs only on the first defence question: the guide is recorded as done, its loop is
            // stopped and buttons become clickable again.
            if (!_view.gameProxy.HLHasBossDefenceGuide())
            {
                _view.gameProxy.HlCompleteBossDefenceGuide();
                StopLoop();
                AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_BUTTON_IS_CAN_CLICK, true);
            }

            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendDefendTrigger();

            
            // Before the camera moves, a click mask is shown and the duration window, score title,
            // button container and scene objects are hidden or locked.
            // SetExitDefenceStExitDefenceQuestionState undoes these steps.
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_MASK_CLICK);


            if (AppCore.UI.IsShowing(UIs.WndHlDayNightSetDuartion))
            {
                AppCore.UI.Hide(UIs.WndHlDayNightSetDuartion);
            }
            _view.dayNightProxy.isShowOther = true;
            _view.mainLandProxy.isInBossAttackPerform = true;
            _view.mainLandProxy.UpdateHasMoveInAllUi(false);
            AppCore.Facade.SendNotification(HomelandCmds.HIDE_FLOWER_TITLE);//隐藏右上角积分
            AppCore.Facade.SendNotification(HomelandMainLandCmds.HIDE_BUTTON_CONTAINER);


            // Sent as a literal notice name.
            AppCore.Facade.SendNotification("homelandcmds_is_set_duration_move_in", false);

            AppCore.Facade.SendNotification(HomelandMainLandCmds.HIDE_SCENE_THING_DURING_BOSS_ATTACK);
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, false);

            // The enemy is prepared before the camera moves; the state flag is set only when the
            // camera arrives.
            _defenceWidget.PreEnterDefenceQuestionState();

            _view.cameraWidget.MoveToDefenceQuestionState(() =>
            {
                _isInDefenceState = true;
                _view.mainLandProxy.PlayBgm(true);
                _defenceQuestionPanelWidget.ShowCloseButton();

                // If a success animation is still playing, no question is shown here.
                // PlaySuccessPerformCor sends CONTINUE_DEFENCE_QUESTION once that animation ends.
                if (!_isInRightPerformState)
                {
                    Log.Info("EnterDefenceQuestionState 不在成功表现过程 直接出现题目");
                    _defenceQuestionPanelWidget.ShowQuestion(_defenceWidget.GetPanelBornPos());
                }
                else
                {
                    Log.Info("EnterDefenceQuestionState 正处于成功表现过程 先不出现题目");
                }
            });



        }

        //继续出题
        private void ContinueDefenceQuestion()
        {
            //还在防御状态过程 不在正确表现过程才会调用 继续出题
            if (_isInDefenceState)
            {
                // Reached from PlaySuccessPerformCor while still defending; repeats the same enemy
                // preparation and question as on entry.
                Log.Info("ContinueDefenceQuestion 正处于防御状态 继续答题");
                _defenceWidget.PreEnterDefenceQuestionState();
                _defenceQuestionPanelWidget.ShowQuestion(_defenceWidget.GetPanelBornPos());
            }
            else
            {
                Log.Info("ContinueDefenceQuestion 已经不处于防御状态 不继续答题了");
            }
        }

        //记录进入正确表现过程
        private void PreSetDefenceQuestionSuccess()
        {
            // Set before DefenceQuestionSuccess so the camera callback and the exit path hold back
            // until the animation ends.
            _isInRightPerformState = true;
            _defenceWidget.PrePlaySuccessCallback();
        }

        //答对题目
        private void DefenceQuestionSuccess()
        {
            //如果题目还没消失 隐藏
            _defenceQuestionPanelWidget.HideQuestion();
            //边表示 边继续出题

            if (_playSuccessCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playSuccessCor);
                _playSuccessCor = null;
            }
            _playSuccessCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlaySuccessPerformCor());


            // Clearing the flag in the widget's callback is what lets PlaySuccessPerformCor
            // continue.
            _defenceWidget.PlaySuccessCallback(() =>
            {
                _isInRightPerformState = false;
            });

        }

        //答错题目
        private void DefenceQuestionFail()
        {
            // A wrong answer ends the whole defence session, not just the current question.
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendDefendFinish(false);
            _defenceQuestionPanelWidget.HideQuestion();
            ExitDefenceQuestionState(false);
        }

        //完成防御
        private void CompleteDefence()
        {
            ExitDefenceQuestionState(true);
        }

        //离开防御状态
        private void ExitDefenceQuestionState(bool isSuccess)
        {
            // Clearing the state first means a PlaySuccessPerformCor still waiting will take its
            // non-defending branch. The restore runs as the camera callback, with 0.25 passed to
            // the camera move.
            _isInDefenceState = false;
            _defenceQuestionPanelWidget.HideCloseButton();
            _view.mainLandProxy.PlayBgm(false);

            _view.cameraWidget.MoveToNormalDefenceState(SetExitDefenceStExitDefenceQuestionState, 0.25f);
        }

        private void SetExitDefenceStExitDefenceQuestionState()
        {
            // Reverses the UI changes made in EnterDefenceQuestionState.
            AppCore.Facade.SendNotification(HomelandMainLandCmds.HIDE_MASK_CLICK);
            AppCore.UI.Show(UIs.WndHlDayNightSetDuartion);
            _view.dayNightProxy.ShowOtherFalseCheckIsNight();

            _view.mainLandProxy.isInBossAttackPerform = false;

            _defenceWidget.EnemyExitDefenceQuestionState();
            // Enemies head to the wall here only if no success animation is running. Otherwise
            // PlaySuccessPerformCor sends them after that animation finishes.
            if (!_isInRightPerformState)
            {
                _defenceWidget.EnemyExitDefenceQuestionStateToAttackWall();
            }

            _view.mainLandProxy.UpdateHasMoveInAllUi(true);

            

            AppCore.Facade.SendNotification("homelandcmds_is_set_duration_move_in", true);
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_BUTTON_CONTAINER);
            AppCore.Facade.SendNotification(HomelandCmds.SHOW_FLOWER_TITLE);

            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_SCENE_THING_DURING_BOSS_ATTACK);
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SET_SPRITE_IS_CAN_CLICK, true);
        }

        private IEnumerator PlaySuccessPerformCor()
        {
            // Polls once per frame until the widget's success callback clears the flag.
            while (_isInRightPerformState)
            {
                yield return null;
            }

            //走到正确位置表现结束 判断是否完成进攻并且所有怪物都已经消失或回城
            if (_isInDefenceState)
            {
                Log.Info("PlaySuccessPerformCor 表现完成结束 正处于防御状态 直接进入结算环节");
                if (_defenceWidget.CheckIsCompleteDefence())
                {
                    Log.Info("PlaySuccessPerformCor 表现完成结束 正处于防御状态 直接进入结算环节");
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.COMPLETE_DEFENCE);
                }
                else
                {
                    Log.Info("PlaySuccessPerformCor 表现完成结束 正处于防御状态 继续答题环节");
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.CONTINUE_DEFENCE_QUESTION);
                }
            }
            else
            {
                _defenceWidget.EnemyExitDefenceQuestionStateToAttackWall();
                Log.Info("PlaySuccessPerformCor 表现完成结束 不正处于防御状态 就不动了 直接停止");
            }
        }
        #endregion

        #region 被动进攻

        private HlLandAttackWidget _attackWidget;

        private void InitAttack()
        {
            Log.Info("初始化boss进攻");

            // Normal mode uses keepNum 4 and addNum 2; a free checkpoint lowers addNum to 1.
            int keepNum = 4;
            int addNum = 2;
            if (_view.mainLandProxy.isInFreeCheckpoint)
            {
                keepNum = 4;
                addNum = 1;
            }

            // The second argument is keepNum + addNum * 2. That is 4 + 2 * 2 = 8 normally and 4 +
            // 1 * 2 = 6 in a free checkpoint.
            _view.mainLandProxy.InitMaxCount(6, keepNum + addNum * 2);

            _attackWidget = AddWidget<HlLandAttackWidget>(_view.ProtectLand.transform);
            _attackWidget.InitAttack(4, keepNum, 2, addNum);
            AppCore.UI.Show(UIs.FrmHlBossAttackPanel);
        }

        private async void StartAttack()
        {
            // The method is async void, so no caller waits for it. After the 0.1 s delay it stops
            // if the mediator has been destroyed.
            await UniTask.DelaySeconds(0.1f);
            if (Destroyed)
            {
                return;
            }
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendVillainTrigger(_view.homelandCommonProxy.GetAttackDay());

			Log.Info("开始触发boss进攻");
			Audio.Sound.Play(UrlDefine.boss_happen());
			AppCore.Facade.SendNotification(HlLandBossAttackCmds.ATTACK_SCENE_EFFECT, true);
            // The timeout fires 0.2 s after the voice clip: a 3.0 s clip gives 3.2 s. Then the
            // scene effect stops, the camera moves, the enemies walk to their start point, and
            // only then is the question shown.
            float vjld02049Length = Audio.Voice.Play(UrlDefine.vjld02049()).Length + 0.2f;
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                AppCore.Facade.SendNotification(HlLandBossAttackCmds.ATTACK_SCENE_EFFECT, false);
                _view.cameraWidget.MoveToAttackQuestionState(() =>
                {
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.PRE_PINIT_SPRITE);
                    _attackWidget.MoveToStartPoint(() =>
                    {
                        AppCore.Facade.SendNotification(HlLandBossAttackCmds.SHOW_ATTACK_QUESTION);
                    });
                });
            },  vjld02049Length);
            

        }

        private void CompleteAttackQuestion(bool isRight, int comboCount)
        {
            // In the editor, a cheat setting skips the widget animations and settles the attack at
            // once using isRight.
            if (Sys.Info.IsEditor)
            {
                SceneData sceneData = _view.Cheat.GetComponent<Babybus.CodingTools.SceneData>();
                if (sceneData.GetBool("保卫精灵岛", "是否开启结算作弊"))
                {
                    Log.Info("开启保卫精灵岛 结算作弊", Color.red);
                    CompleteAttack(isRight);
                    return;
                }
            }

            if (isRight)
            {
                _attackWidget.PlaySuccessCallback(comboCount);
            }
            else
            {
                _attackWidget.PlayFailCallback();
            }
        }

        private async void CompleteAttack(bool isSuccess)
        {
            // Win path: the result performance and voice play after the camera returns.
            // COMPLETE_ATTACK_PERFORM is sent once that voice's length has passed.
            if (isSuccess)
            {
                Log.Info("主动进攻结束 胜利结算");
                _view.cameraWidget.MoveToNormalState(() =>
                {
                    AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").PlayBgm(false);
                    Audio.Sound.Play(UrlDefine.attack_win());
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.ATTACK_SUCCESS_PERFORM);
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.PLAY_SPRITE_HAPPY_AFTER_ATTACK);
                    float vjld02053Length = Audio.Voice.Play(UrlDefine.vjld02053()).Length;
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        AppCore.Facade.SendNotification(HlLandBossAttackCmds.COMPLETE_ATTACK_PERFORM);

                    }, vjld02053Length);
                });
            }
            else
            {
                // Cleared by the black mask's second callback; the loop below waits on it.
                bool isShowing = true;
                Log.Info("主动进攻结束 失败结算");
                float voiceLeight = 0;

                // IsBen picks which failure voice plays. Its length sets both the progress display
                // and the delay.
                if (_view.mainLandProxy.IsBen)
                {
                    voiceLeight = Audio.Voice.Play(UrlDefine.vjld02054()).Length;
                }
                else
                {
                    voiceLeight = Audio.Voice.Play(UrlDefine.vjld02055()).Length;
                }
                _attackWidget.ShowAttackFailProgress(voiceLeight);
                
                // The black mask starts after 75% of the voice: a 4 s clip waits 3 s.
                await UniTask.DelaySeconds(voiceLeight * 0.75f);
                if (Destroyed)
                {
                    return;
                }

                IRes<GameObject> loadMask = AppCore.Res.Load<GameObject>(UrlDefine.HlLoadMask(), ReleasePolicy.Perm);
                GameObject maskMask = Object.Instantiate<GameObject>(loadMask.Result, AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer));
                // The first callback hides the attack points, resets the camera and scene sprites,
                // and passes enemies 0 and 1 to ATTACK_FAIL_PERFORM_BREAK. The second callback
                // ends the wait below.
                AddWidget<HlLoadMaskWidget>(maskMask.transform).ShowBlackMask(() =>
                {
                    _attackWidget.HideAllPoint();
                    _view.cameraWidget.MoveToNormalDefenceState();
                    AppCore.Facade.SendNotification(HomelandMainLandCmds.HIDE_SCENE_SPRITE);
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.ATTACK_FAIL_PERFORM_BREAK, _attackWidget.GetEnemy(0), _attackWidget.GetEnemy(1));

                }, () =>
                {
                    isShowing = false;
                });

                // Checks every 0.1 s until the mask finishes, and stops early if the mediator is
                // destroyed.
                while (isShowing)
                {
                    await UniTask.DelaySeconds(0.1f);
                    if (Destroyed)
                    {
                        return;
                    }
                }
            }
        }


        #endregion

    }
}
