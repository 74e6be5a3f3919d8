/*
 * Runs an answer-driven attack on two enemies and a boss. InitAttack builds the gun, boss and
 * enemies and sets the bullet thresholds, using wall objects that InitFinder must already have
 * found. PlaySuccessCallback, on each correct answer, picks a bullet type and fires at the first
 * living enemy, or at the boss once all enemies are dead. It waits for the shot, then asks the
 * facade for the next question or sends a winning COMPLETE_ATTACK. PlayFailCallback, on each wrong
 * answer, advances the enemies until all are at the end or dead, then the boss, until the proxy
 * reports the maximum fail count.
 */
using System;
using Animancer;
using App.Main;
using App.Main.Effects;
using Babybus.CodingTools;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandAttackWidget : BaseWidget
    {
        private HlMainLandProxy _mainLandProxy;
        private EffectPlayer _effectPlayer;
        private HlLandAttackEnemyBossWidget _bossWidget;
        private HlLandAttackEnemyWidget[] _attackEnemyWidget;
        private HlLandAttackGunWidget _gunWidget;
        private GameObject _normalWall;
        private GameObject _brokenWall;
        private float _endPosX;
        /// <summary>
        /// _isTurnToHitBoss moves success shots from enemies to the boss, and _isTurnToBossWalk
        /// moves failures from enemies to the boss. Killing every enemy sets both flags, while the
        /// enemies all finishing their walk sets only the walk flag.
        /// </summary>
        private bool _isTurnToHitBoss;
        private bool _isTurnToBossWalk;
        /// <summary>
        /// Counts success callbacks and drives the bullet tiers; it is raised before SetBulletType,
        /// so the first correct answer is judged as count 1.
        /// </summary>
        private int _rightCount;
        private AttackBulletType _currentBulletType;

        private int _bulletTypeLimit_Missile;//导弹上限4个题
        private int _bulletTypeLimit_Pot;//锅上限7个题
        private int _bulletTypeLimit_Fist;//拳头8个题


        public void InitAttack(int bossMoveCount, int bossHp, int enemyMoveCount, int enemyHp)
        {
            _mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME);
            _effectPlayer = BaseView.FindObject("EffectPlayer", transform).GetComponent<EffectPlayer>();
            // World x of the end marker, handed to the boss and to every enemy as the goal of
            // their walk.
            _endPosX = BaseView.FindObject("主动进攻/终点", transform).transform.position.x;
            BaseView.FindObject("城墙/城墙炮台", transform).SetActive(true);
            BaseView.FindObject("城墙/放屁花", transform).SetActive(false);
            _normalWall.SetActive(true);
            _brokenWall.SetActive(false);

            _gunWidget = this.AddWidget<HlLandAttackGunWidget>(BaseView.FindObject("城墙/城墙炮台", transform).transform);
            _gunWidget.InitGun(_effectPlayer);

            //初始化boss
            _bossWidget = this.AddWidget<HlLandAttackEnemyBossWidget>(BaseView.FindObject("主动进攻/Boss生成点位", transform).transform);
            // Only the boss receives the gun widget; the enemies are initialised with position,
            // move count and hp alone.
            _bossWidget.InitEnemy(_endPosX, bossMoveCount, bossHp, _gunWidget);

            //初始化小怪
            _attackEnemyWidget = new HlLandAttackEnemyWidget[2];
            for (int i = 0; i < _attackEnemyWidget.Length; i++)
            {
                _attackEnemyWidget[i] = this.AddWidget<HlLandAttackEnemyWidget>(BaseView.FindObject($"主动进攻/生成点位{i}", transform).transform);
                _attackEnemyWidget[i].InitEnemy(_endPosX, enemyMoveCount, enemyHp);
            }

            // Before any answer the current type is 导弹.
            _currentBulletType = AttackBulletType.导弹;
            
            // Worked tiers: in the non-free setting right counts 1 to 4 fire 导弹, 5 to 7 平底锅 and 8
            // on 大拳头; in a free checkpoint 5 is 平底锅 and 6 on is 大拳头.
            if (_mainLandProxy.isInFreeCheckpoint)
            {
                _bulletTypeLimit_Missile = 4;//导弹上限4个题
                _bulletTypeLimit_Pot = 5;//锅上限5个题
                _bulletTypeLimit_Fist = 6;//拳头6个题
            }
            else
            {
                _bulletTypeLimit_Missile = 4;//导弹上限4个题
                _bulletTypeLimit_Pot = 7;//锅上限7个题
                _bulletTypeLimit_Fist = 8;//拳头8个题
            }
        }


        public HlLandAttackEnemyWidget GetEnemy(int index)
        {
            // The index goes straight into the two-element array, so only 0 and 1 are valid.
            return _attackEnemyWidget[index];
        }

        public void MoveToStartPoint(Action moveEndCallback)
        {
            var voiceClip = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02050.ogg");
            // Example: a 3.0 s voice clip gives a narrationTime of 3.2 s; the boss and each enemy
            // get 1.12 s (35%) to reach their start points, and the callback fires at 3.2 s, after
            // the voice ends.
            float narrationTime = voiceClip.Length + 0.2f;
            
            _bossWidget.MoveToStartPoint(narrationTime * 0.35f);
            for (int i = 0; i < _attackEnemyWidget.Length; i++)
            {
                _attackEnemyWidget[i].MoveToStartPoint(narrationTime * 0.35f);
            }

            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                moveEndCallback?.Invoke();    
            }, narrationTime);
        }

        
        /// <summary>
        /// 小怪播报
        /// </summary>
        /// <param name="comboCount"></param>
        public async void PlaySuccessCallback(int comboCount)
        {
            // Being async void, callers cannot await this; the follow-up notification is sent only
            // after the shot's completion callback, so the next question waits for the fire
            // animation.
            _rightCount++;
            SetBulletType(comboCount);
            Log.Info($"回答正确回调 正确累积次数：{_rightCount}：连对次：{comboCount} 子弹类型：{_currentBulletType} 是否目标为boss：{_isTurnToHitBoss}", Color.green);
            
            //boss下血 结束则播放胜利
            //小怪下血 都结束后则boss下血 然后再播放胜利
            bool _isShowing;
            if (_isTurnToHitBoss)
            {
                var hp = 1;
                // Hp is taken before the shot is shown; a return of 0 is treated as the kill, but
                // it is acted on only after the animation ends.
                var killBoss = _bossWidget.HitEnemyHp(hp);
                _isShowing = true;
                _gunWidget.Fire(_currentBulletType, _bossWidget, () => { _isShowing = false; });

                //播放完毕 再播结算
                while (_isShowing)
                {
                    await UniTask.DelaySeconds(0.1f);
                    if (IsDisposed)
                    {
                        return;
                    }
                }
                
                if (killBoss == 0)
                {
                    await UniTask.DelaySeconds(0.1f);
                    if (IsDisposed)
                    {
                        return;
                    }
                    Log.Info("杀掉boss 进入结算环节", Color.green);
                    // A boss kill ends the attack with true and returns before
                    // SHOW_ATTACK_QUESTION, so no further question is requested.
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.COMPLETE_ATTACK, true);   
                    return;
                }
                else
                {
                    Log.Info("boss只扣血 进入下一轮", Color.green);
                }
            }
            else
            {
                HlLandAttackEnemyWidget enemyWidget = null;
                // Targets the first enemy that is not dead in array order, so enemy 0 is finished
                // before enemy 1 is hit.
                for (int i = 0; i < _attackEnemyWidget.Length; i++)
                {
                    if (!_attackEnemyWidget[i].CheckIsDie())
                    {
                        enemyWidget = _attackEnemyWidget[i];
                        break;
                    }
                }

                if (enemyWidget == null)
                {
                    Log.Error("小怪死光光了还要打小怪 检查检查");
                    // With no living enemy the shot still goes to enemy 0, so the round completes
                    // instead of stalling.
                    enemyWidget = _attackEnemyWidget[0];
                }
                var hp = 1;
                var killEnemy = enemyWidget.HitEnemyHp(hp);
                _isShowing = true;
                _gunWidget.Fire(_currentBulletType, enemyWidget, () => { _isShowing = false; });
                
                //播放完毕 再播结算
                while (_isShowing)
                {
                    await UniTask.DelaySeconds(0.1f);
                    if (IsDisposed)
                    {
                        return;
                    }
                }
                if (killEnemy == 0)
                {
                    Log.Info("杀掉一只", Color.green);
                }
                else
                {
                    Log.Info("只扣血 进入下一轮", Color.green);
                }
                
            
                //判断是否是最后一个小怪
                var deadCount = 0;
                var allEnemyHaveLeftCross = 0;
                for (int i = 0; i < _attackEnemyWidget.Length; i++)
                {
                    var leftStep = _attackEnemyWidget[i].GetLeftStep();
                    if (leftStep > allEnemyHaveLeftCross)
                    {
                        allEnemyHaveLeftCross = leftStep;
                    }
                    if (!_attackEnemyWidget[i].CheckIsDie())
                    {
                        break;
                    }
                    deadCount++;
                }
                if (deadCount == _attackEnemyWidget.Length)
                {
                    _mainLandProxy.UpdateCurFailCount(allEnemyHaveLeftCross);
                    _isTurnToHitBoss = true;
                    _isTurnToBossWalk = true;
                }
                
            }
            // Reached after any enemy hit or a boss hit that does not kill, and requests the next
            // question.
            AppCore.Facade.SendNotification(HlLandBossAttackCmds.SHOW_ATTACK_QUESTION);
        }
        
        

        private void SetBulletType(int comboCount)
        {
            // In the editor only, a SceneData on the main camera's Cheat child can force types 1
            // to 5; index 0 or any other value falls through to the normal rules.
            if (Sys.Info.IsEditor)
            {
                var cheatComponent = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME).mainCamera.transform.Find("Cheat").GetComponent<SceneData>();
                var isOpenCheat = cheatComponent.GetBool("保卫精灵岛", "是否开启保卫精灵岛作弊");
                if (isOpenCheat)
                {
                    var cheatIndex = cheatComponent.GetInt("保卫精灵岛", "0默认1导2锅3拳4电5射线");
                    switch (cheatIndex)
                    {
                        case 1:
                            _currentBulletType = AttackBulletType.导弹;
                            Log.Info($"作弊子弹类型：{_currentBulletType}", Color.red);
                            return;
                        case 2:
                            _currentBulletType = AttackBulletType.平底锅;
                            Log.Info($"作弊子弹类型：{_currentBulletType}", Color.red);
                            return;
                        case 3:
                            _currentBulletType = AttackBulletType.大拳头;
                            Log.Info($"作弊子弹类型：{_currentBulletType}", Color.red);
                            return;
                        case 4:
                            _currentBulletType = AttackBulletType.闪电;
                            Log.Info($"作弊子弹类型：{_currentBulletType}", Color.red);
                            return;
                        case 5:
                            _currentBulletType = AttackBulletType.射线;
                            Log.Info($"作弊子弹类型：{_currentBulletType}", Color.red);
                            return;
                    }
                }
            }
            //连对
            if (comboCount == 3)
            {
                // Only a combo of exactly 3 or 6 changes the shot, so combos of 4, 5 or 7 fall
                // through to the count tiers. Once _rightCount reaches the fist threshold, the
                // fist replaces 闪电 or 射线. Example in non-free mode: combo 3 at count 5 gives 闪电,
                // and at count 8 gives 大拳头.
                if (_rightCount >= _bulletTypeLimit_Fist)
                {
                    _currentBulletType = AttackBulletType.大拳头;
                }
                else
                {
                    _currentBulletType = AttackBulletType.闪电;
                }

                return;
            }

            if (comboCount == 6)
            {
                if (_rightCount >= _bulletTypeLimit_Fist)
                {
                    _currentBulletType = AttackBulletType.大拳头;
                }
                else
                {
                    _currentBulletType = AttackBulletType.射线;
                }

                return;
            }

            //点选
            if (_rightCount <= _bulletTypeLimit_Missile)
            {
                // Tiers are inclusive at their upper bound: with limits 4 and 7, count 4 still
                // gives 导弹 and 7 still gives 平底锅.
                _currentBulletType = AttackBulletType.导弹;
            }
            else if (_rightCount <= _bulletTypeLimit_Pot)
            {
                _currentBulletType = AttackBulletType.平底锅;
            }
            else
            {
                _currentBulletType = AttackBulletType.大拳头;
            }
        }

        public void PlayFailCallback()
        { 
            // Once the boss walks, each failure first asks the proxy whether the fail limit is
            // reached; if so the attack ends with false, otherwise the boss steps forward 1.5.
            if (_isTurnToBossWalk)
            {
                if (_mainLandProxy.CheckIsMaxFailCount())
                {
                    Log.Info("失败结算了 直接播放攻城", Color.green);
                    AppCore.Facade.SendNotification(HlLandBossAttackCmds.COMPLETE_ATTACK, false); 
                    return;
                }
                _bossWidget.MoveForward(1.5f);
                AppCore.Facade.SendNotification(HlLandBossAttackCmds.CONTINUE_ANSWER_AFTER_FAIL);
                return;
            }else{
                // Until then the boss plays its attack and every enemy in the array is told to
                // step forward 1.5.
                _bossWidget.PlayAttack();
            for (int i = 0; i < _attackEnemyWidget.Length; i++)
            {
                _attackEnemyWidget[i].MoveForward(1.5f);
            }
            var isMoveCount = 0;
            // An enemy counts as finished when it has reached its end or died. When both are
            // finished, later failures move the boss, but _isTurnToHitBoss stays as it was, so
            // correct answers keep targeting enemies.
            for (int i = 0; i < _attackEnemyWidget.Length; i++)
            {
                isMoveCount += _attackEnemyWidget[i].CheckIsMoveEnd()|| _attackEnemyWidget[i].CheckIsDie() ? 1 : 0;
            }
            if (isMoveCount == _attackEnemyWidget.Length)
            {
                Log.Info("小怪都到底了 换boss走", Color.green);
                _isTurnToBossWalk = true;
            }    
            }
            
            // Only the enemy branch gets here; the boss-walk branch sends its own notification and
            // returns.
            AppCore.Facade.SendNotification(HlLandBossAttackCmds.CONTINUE_ANSWER_AFTER_FAIL);
        }

        public void ShowAttackFailProgress(float moveTime)
        {
            // Moves the boss and both enemies toward the wall over the same moveTime.
            _bossWidget.MoveToWall(moveTime);
            for (int i = 0; i < _attackEnemyWidget.Length; i++)
            {
                _attackEnemyWidget[i].MoveToWall(moveTime);
            }
        }

        public void HideAllPoint()
        {
            _bossWidget.HideEnemy();
            for (int i = 0; i < _attackEnemyWidget.Length; i++)
            {
                _attackEnemyWidget[i].HideEnemy();
            }
        }

        public enum AttackBulletType
        {
            /// <summary>
            /// 无 is the first member and so the enum's default value.
            /// </summary>
            无,
            导弹,
            平底锅,
            大拳头,
            闪电,
            射线,
        }

        protected HlLandAttackWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Shows the 主动进攻 wall group, hides 主动防御, and caches the intact and broken walls that
            // InitAttack toggles.
            BaseView.FindObject("城墙/主动防御", transform).SetActive(false);
            BaseView.FindObject("城墙/主动进攻", transform).SetActive(true);
            _normalWall = BaseView.FindObject("城墙/主动进攻/完整", transform);
            _brokenWall = BaseView.FindObject("城墙/主动进攻/破损", transform);
        }
    }
}
