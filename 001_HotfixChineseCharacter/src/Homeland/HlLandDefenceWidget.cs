/*
 * Runs the defence round. InitDefence builds one enemy per spawn point, swaps the intact wall for
 * the broken one and shows the flower gun. Clicking an enemy makes it current and sends the
 * notification that opens a question, and the question flow calls the state methods that fan out
 * to every enemy. After a correct answer, PrePlaySuccessCallback takes the hit point away at once.
 * PlaySuccessCallback then plays the shot and waits for the hit or the death. After that it moves
 * on to the first enemy left, or it repairs the wall and marks the defence complete.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using static Hotfix.AppCore;
using App.Main.Effects;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDefenceWidget : BaseWidget
    {
        private int _maxCount;
        private int _killCount;

        private List<HlLandDefenceEnemyWidget> _defenceEnemyWidget;
        private HlLandDefenceEnemyWidget _currentEnemy;
        
        private HlMainLandProxy _mainLandProxy;
        private Vector3 _bornPos = Vector3.zero;

        private EffectPlayer _effectPlayer;

        private bool _isCompleteDefence; // 防止后续又进入战斗 导致放屁花又出现

        public void InitDefence(int count)
        {
            _maxCount = count;
            _killCount = 0;
            _mainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy");
            
            _defenceEnemyWidget = new List<HlLandDefenceEnemyWidget>();
            for (int i = 0; i < count; i++)
            {
                // Each enemy is attached to the spawn object whose name ends in its index, 0 to
                // count - 1, so the scene must hold that many spawn points.
                _defenceEnemyWidget.Add(this.AddWidget<HlLandDefenceEnemyWidget>(BaseView.FindObject($"主动防御/生成点位{i}", transform).transform));
                _defenceEnemyWidget[i].InitEnemy(ClickToQuestionCallback);
            }
            
            BaseView.FindObject("城墙/城墙炮台", transform).SetActive(false);
            BaseView.FindObject("城墙/放屁花", transform).SetActive(true);
            _normalWall.SetActive(false);
            _brokenWall.SetActive(true);
            _effectPlayer = BaseView.FindObject("EffectPlayer", transform).GetComponent<EffectPlayer>();
        }

        public Vector3 GetEnemyPos()
        {
            // Only the first enemy still listed is used; removals in PlaySuccessCallback shift
            // this to the next one, and an empty list gives Vector3.zero.
            if (_defenceEnemyWidget.Count > 0)
            {
                return _defenceEnemyWidget[0].GetEnemyPos(HlLandAttackWidget.AttackBulletType.无);
            }
            return Vector3.zero;
        }

        public void StartDefence()
        {
            for (int i = 0; i < _defenceEnemyWidget.Count; i++)
            {
                _defenceEnemyWidget[i].StartEnemy();
            }
        }
        
        private void ClickToQuestionCallback(HlLandDefenceEnemyWidget enemyPoint)
        {
            // The clicked enemy becomes the target that PlaySuccessCallback later reads and
            // damages.
            _currentEnemy = enemyPoint;
            Facade.SendNotification("hllandbossattackcmds_enter_defence_question");
        }

        public void PreEnterDefenceQuestionState()
        {
            for (int i = 0; i < _defenceEnemyWidget.Count; i++)
            {
                _defenceEnemyWidget[i].EnterDefenceQuestionState();
            }
        }

        public Vector3 GetPanelBornPos()
        {
            // Vector3.zero marks the value as not computed yet, so the projection runs once and is
            // then cached. It takes a point 1.5 units above the flower gun, converts it to screen
            // space with the main camera, then back to world space with the UI camera, and sets z
            // to 0.
            if (_bornPos == Vector3.zero)
            {
                _bornPos = _mainLandProxy.mainCamera.WorldToScreenPoint(_flowerGunAnimator.transform.position + Vector3.up * 1.5f);
                _bornPos = AppCore.UI.UICamera.ScreenToWorldPoint(_bornPos);
                _bornPos.z = 0;
            }
            return _bornPos;
        }

        public void EnemyExitDefenceQuestionState()
        {
            for (int i = 0; i < _defenceEnemyWidget.Count; i++)
            {
                _defenceEnemyWidget[i].EnemyExitDefenceQuestionState();
            }
        }
        
        public void EnemyExitDefenceQuestionStateToAttackWall()
        {
            for (int i = 0; i < _defenceEnemyWidget.Count; i++)
            {
                _defenceEnemyWidget[i].EnemyExitDefenceQuestionStateToAttackWall();
            }
        }

        /// <summary>
        /// 可能有人还会继续打 所以提前伤害扣除 防止无法开始第二题
        /// </summary>
        public void PrePlaySuccessCallback()
        {
            // With an enemy of 2 hit points, the first correct answer brings it to 1 and the
            // second to 0.
            int hitDamage = 1;
         
            _currentEnemy.HitEnemyHp(hitDamage);
        }
        
        public async void PlaySuccessCallback(Action successPerformEndCallback)
        {
            // This reads the hit points already lowered by PrePlaySuccessCallback, so that call
            // must come first for the same enemy.
            int currentHp = _currentEnemy.GetEnemyHp();
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06001.ogg");
            _flowerGunAnimator.SetTrigger("发射");
            _effectPlayer.Play("放屁花放屁特效");
            // When the last enemy falls, the finish report and the boss attack reset go out before
            // any delay, so they are sent even if the widget is disposed during the animations.
            if (currentHp == 0 && _defenceEnemyWidget.Count == 1)
            {
                AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendDefendFinish(true);
                _mainLandProxy.UpdateBossAttackType(BossAttackType.无);
            }
            await UniTask.DelaySeconds(0.77f);
            
            if (IsDisposed)
            {
                return;
            }
            
            // At 0 hit points the enemy is removed and its 4 second death is awaited; otherwise
            // the else branch awaits the 3.167 second hit. An IsDisposed check follows each await.
            if (currentHp == 0)
            {
                _defenceEnemyWidget.Remove(_currentEnemy);
                if (_defenceEnemyWidget.Count == 0)
                {
                    // The flower gun shrinks away once no enemies remain; its scale is set back to
                    // one after the wall repair.
                    _flowerGunAnimator.transform.DOScale(0, 0.5f).SetDelay(0.2f).SetLink(_flowerGunAnimator.gameObject);
                }
                Log.Info($"当前血量：{currentHp} 消灭一个敌人");
                Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").UpdateKillEnemy(1);
                await UniTask.DelaySeconds(_currentEnemy.HitEnemy());
                if (IsDisposed)
                {
                    return;
                }
                _effectPlayer.Hide("放屁花放屁特效");
                // 进入下一个敌人
                if (_defenceEnemyWidget.Count > 0)
                {
                    Log.Info("继续消灭下一个敌人 开始答题");
                    // The next target is picked without a click: it is the first remaining enemy,
                    // and the callback lets the caller start the next question.
                    _currentEnemy = _defenceEnemyWidget[0];
                    successPerformEndCallback?.Invoke();
                }
                else
                {
                    Log.Info("敌人消灭完毕 关闭主动防御");
                    // 隐藏放屁花 显示城墙
                    Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03034.ogg");
                    _effectPlayer.Play("城墙修复特效");
                    // After 1.3 seconds of repair effect, the intact wall replaces the broken one.
                    // After 1.5 seconds more, the defence is marked complete before the caller is
                    // told.
                    await UniTask.DelaySeconds(1.30f);
                    if (IsDisposed)
                    {
                        return;
                    }
                    _flowerGunAnimator.transform.localScale = Vector3.one;
                    _normalWall.SetActive(true);
                    _brokenWall.SetActive(false);
                    Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02059.ogg");
                    await UniTask.DelaySeconds(1.5f);
                    if (IsDisposed)
                    {
                        return;
                    }
                    _isCompleteDefence = true;
                    successPerformEndCallback?.Invoke();
                }
            }
            else
            {
                Log.Info($"当前血量：{currentHp} 继续消灭当前敌人");
                await UniTask.DelaySeconds(_currentEnemy.HitEnemy());
                if (IsDisposed)
                {
                    return;
                }
                successPerformEndCallback?.Invoke();
            }
        }

        public bool CheckIsCompleteDefence()
        {
            return _isCompleteDefence;
        }
        
        #region 组件获取
        private GameObject _normalWall;
        private GameObject _brokenWall;
        private Animator _flowerGunAnimator;
        protected HlLandDefenceWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            this._normalWall = BaseView.FindObject("城墙/主动防御/完整", transform);
            this._brokenWall = BaseView.FindObject("城墙/主动防御/破损", transform);
            this._flowerGunAnimator = BaseView.FindObject("城墙/放屁花/汉字@放屁花_NOani_0", transform).GetComponent<Animator>();
        }
        #endregion
    }
}
