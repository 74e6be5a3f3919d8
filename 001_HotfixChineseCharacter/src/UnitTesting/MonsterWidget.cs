/*
 * Drives one pooled monster in the potion game from spawn to removal. Initialize reads the monster
 * type from the GameObject name and caches child 0 as the shadow renderer, child 1 as the Animator
 * and child 2 as the hit effect. Init then stores callbacks and the parent, and
 * SetMonsterMoveContent/Move build a DOTween sequence that flies the monster in. A bullet hit goes
 * through DoHit to DoHitMonster or DoHitBoss; reaching a "HitArea" collider goes through MoveOver,
 * which deducts HP. The _isBeHit flag is shared by all these paths so each Move resolves only
 * once, and ReSet re-arms it.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;
using Audio = Hotfix.Audio;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 怪物控件
    /// </summary>
    public class MonsterWidget : BaseWidget
    {
        /// <summary>
        /// Parsed from gameObject.name with Enum.Parse in Initialize, so the object name must match
        /// a member exactly or Initialize throws ArgumentException.
        /// </summary>
        public enum MonsterType
        {
            蘑菇怪,
            球球怪,
            蝙蝠怪,
            骷髅怪,
            植物怪,
            题目怪
        }

        // 表示怪物当前是否处于暂停状态
        public bool _isPause;

        // 怪物行为计时
        private float _beginTime;
        /// <summary>
        /// Set once in Initialize; nearly every branch between the boss-style path and the normal
        /// path tests it against 题目怪.
        /// </summary>
        private MonsterType _monsterType;

        // 是否是引导怪物，如果是第一次出现，需要计数
        private bool _isGuideBoss;
        /// <summary>
        /// Renderer on child 0; each Move sets its "_Color" alpha to 0 and then fades it back to
        /// the colour read in Initialize.
        /// </summary>
        private MeshRenderer _shadow;
        private HeartWidget _heartWidget;

        // 怪物移动的效果
        private Tween _monsterTween;
        /// <summary>
        /// Main movement sequence; PauseMove, UnPauseMove, DoHit and ReSet all act on it.
        /// </summary>
        private Sequence _monsterSeq;
        /// <summary>
        /// Created only by a callback inside the normal movement sequence and not added to it, so
        /// it may be null and must be paused or killed on its own.
        /// </summary>
        private Tween _monsterScaleTween;

        // boss攻击的效果
        private Tween _attackTween;

        // 怪物动作动画
        private Animator _animator;

        // 怪物的蒙蔽物的渐变颜色
        private Color _initShadowColor;
        /// <summary>
        /// _endShadowColor is the material colour captured in Initialize; _initShadowColor is the
        /// same RGB with alpha 0.
        /// </summary>
        private Color _endShadowColor;

        // select怪物回调，使其可以使用
        private Action<MonsterWidget> _removeTargetMonster;

        // boss攻击次数
        private int _attackCount;

        // 关卡名字
        private string _key;

        // 不处于挑战工作状态
        private bool _isInvalidState;

        // 正在进行狂欢模式
        private bool _isEnterCarnivalMode;

        // 怪物被击中，未出边界
        private bool _isBeHit;

        // boss出现特写需要回调
        private Action _showQuestionCallBack;

        // 需要传给池子回调
        private Action _endGuidStateCallBack;

        // 关于怪物被击中的一系列特效
        private GameObject _normalHitEffect;
        /// <summary>
        /// The scene and attack effects come from SetBossAttackEffect; _failMireBossEffect is only
        /// looked up for 题目怪 in Initialize.
        /// </summary>
        private GameObject _failMireSceneEffect;
        private GameObject _attackEffect;
        private GameObject _failMireBossEffect;
        /// <summary>
        /// Set by SetGuidState and cleared by ReSet or by the guide branch of DoHitMonster.
        /// </summary>
        public bool IsInGuid { get; set; }
        public string BornPointName { get; set; }
        public bool IsHighSpeed { get; set; }
        /// <summary>
        /// Fetched by name in Initialize; supplies the scene type for hit sounds and receives
        /// BulletHitMonster counts.
        /// </summary>
        private MagicPotionProxy _magicPotionProxy;

        protected MonsterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Child indices 0, 1 and 2 are fixed, and the type must be parsed before the 题目怪 branch
        /// below.
        /// </summary>
        protected override void Initialize()
        {
            _magicPotionProxy = AppCore.Facade.GetProxy<MagicPotionProxy>("MagicPotionProxy");
            _monsterType = (MonsterType)Enum.Parse(typeof(MonsterType), gameObject.name);
            _shadow = transform.GetChild(0).GetComponent<MeshRenderer>();
            // Read here, before any Move writes the transparent colour into the same material, so
            // the authored colour is kept.
            _endShadowColor = _shadow.material.GetColor("_Color");
            _initShadowColor = new Color(_endShadowColor.r, _endShadowColor.g, _endShadowColor.b, 0);
            _animator = transform.GetChild(1).GetComponent<Animator>();

            _normalHitEffect = transform.GetChild(2).gameObject;
            // 题目怪 starts with a 1.2 s base time that Move later adjusts; other monsters use 0.6 s.
            if (_monsterType == MonsterType.题目怪)
            {
                _beginTime = 1.2f;
                _isGuideBoss = true;
                _failMireBossEffect = BaseView.FindObject("汉字测试@题目怪_NOani_0/新汉字-汉字主版本-角色-题目怪-海底/timuguai_01/timuguai_02/timuguai_03/timuguai_04/timuguai_05/题目怪污渍怪物", transform);
            }
            else
            {
                _beginTime = 0.6f;
            }

            // Routes trigger entries from the GameObject to OnTriggerEnter below.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void SetBossAttackEffect(GameObject attackEffect, GameObject failMireSceneEffect)
        {
            _attackEffect = attackEffect;
            _failMireSceneEffect = failMireSceneEffect;
        }

        /// <summary>
        /// obj is cast to Collider without a check; only colliders whose name contains "HitArea"
        /// count, and they resolve the monster as a damaging arrival.
        /// </summary>
        public void OnTriggerEnter(object obj)
        {
            Collider collision = (Collider)obj;
            if (collision.name.Contains("HitArea"))
            {
                MoveOver(false);
            }
        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        /// <param name="name">怪物名字</param>
        /// <param name="parent">怪物父节点</param>
        /// <param name="bornPointName">怪物生成点</param>
        /// <param name="removeTargetMonster">怪物回调</param>
        /// <param name="showQuestionCallBack">题目怪出现特写</param>
        /// <param name="endGuidStateCallBack">引导位置怪物，时间轴需要回调</param>
        /// <param name="heartWidget">是否是怪物爆收藏</param>
        public void Init(string name, Transform parent,string bornPointName,
            Action<MonsterWidget> removeTargetMonster,
            Action showQuestionCallBack,
            Action endGuidStateCallBack, HeartWidget heartWidget)
        {
            _endGuidStateCallBack = endGuidStateCallBack;
            _showQuestionCallBack = showQuestionCallBack;
            _removeTargetMonster = removeTargetMonster;
            BornPointName = bornPointName;
            gameObject.name = name;
            _heartWidget = heartWidget;
            transform.SetParent(parent);
        }


        /// <summary>
        /// 怪物出现爆心形收藏
        /// </summary>
        private void ShowHeart()
        {
            // The heart is absent when Init received null or after MoveOver or DoHitMonster
            // detached it.
            if (_heartWidget != null)
            {
                _heartWidget.ShowHeadHeart(transform);
            }
        }
        
        /// <summary>
        /// 暂停怪物运动
        /// </summary>
        public void PauseMove()
        {
            // 题目怪 is never paused here; without a sequence nothing is paused and _isPause is left
            // unchanged.
            if (_monsterType == MonsterType.题目怪)
            {
                return;
            }
            if (null == _monsterSeq)
            {
                return;
            }

            _isPause = true;
            if (_monsterSeq.IsPlaying())
            {
                _monsterSeq.Pause();
            }
            // The scale tween runs outside the sequence, so it has to be paused separately.
            if (null != _monsterScaleTween && _monsterScaleTween.IsPlaying())
            {
                _monsterScaleTween.Pause();
            }
        }

        public void UnPauseMove()
        {
            if (_monsterType == MonsterType.题目怪)
            {
                return;
            }
            if (null == _monsterSeq)
            {
                return;
            }
            _isPause = false;
            if (!_monsterSeq.IsPlaying())
            {
                _monsterSeq.Play();
            }
            if (null != _monsterScaleTween && !_monsterScaleTween.IsPlaying())
            {
                _monsterScaleTween.Play();
            }
        }

        // 继续狂欢状态
        public void EnterCarnivalModeSwitch(bool isEnter)
        {
            _isEnterCarnivalMode = isEnter;
        }

        /// <summary>
        /// 用于在怪物消失的时候，消除子弹上的怪物
        /// </summary>
        public void GameEndMonsterHide()
        {
            // Setting _isBeHit first turns pending completion callbacks and later DoHit calls into
            // no-ops. The movement is then paused and the monster shrinks to zero over 0.5 s. That
            // shrink is stored in _monsterTween so that ReSet or DoHit can kill it.
            _isBeHit = true;
            if (null != _monsterScaleTween)
            {
                _monsterScaleTween.Kill();
            }
            PauseMove();
            _monsterTween = transform.DOScale(Vector3.zero,0.5f).SetLink(gameObject);
            // PauseMove ignores 题目怪, so its animation is frozen here instead.
            if (_monsterType == MonsterType.题目怪)
            {
                _animator.speed = 0;
            }
        }

        public void SetMonsterMoveContent(PotionMonsterMoveData moveData)
        {
            // Only the first move data's Key is kept.
            if (null == _key)
            {
                _key = moveData.Key;
            }
            // -1 means keep the current _beginTime.
            if (moveData.BeginTime != -1)
            {
                _beginTime = moveData.BeginTime;
            }
     
            // 蝙蝠怪 always starts at Y 1.27 and its move is 0.8 s shorter, e.g. 5 s becomes 4.2 s.
            if (_monsterType == MonsterType.蝙蝠怪)
            {
                moveData.BeginY_Axis = 1.27f;
                moveData.MoveTime -= 0.8f;
            }
            Move(moveData);
        }

        /// <summary>
        /// 怪物移动
        /// </summary>
        /// <param name="moveData">怪物移动数据</param>
        public void Move(PotionMonsterMoveData moveData)
        {
            // ReSet kills old tweens, zeroes the local transform, clears _isBeHit and activates
            // the object before the new run.
            ReSet();
            // Starts the shadow transparent so the sequence can fade it in.
            _shadow.material.SetColor("_Color",_initShadowColor);
            ShowHeart();
            if (_monsterType == MonsterType.题目怪)
            {
                Audio.Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs039.ogg", false);
                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_start_shake_camera_by_boss_move");
                // Traced: from 1.2 s this gives (1.2 + 0.2) × 0.5 = 0.7 s. Without a BeginTime in
                // the move data, the next call adjusts that result again, giving 0.45 s.
                _beginTime += 0.2f;
                _beginTime *= 0.5f;
                // Zero-duration tweens snap the boss to its initial Y and Z.
                transform.DOLocalMoveY(moveData.InitY_Axis, 0).SetLink(gameObject);
                transform.DOLocalMoveZ(moveData.InitZ_Axis, 0).SetLink(gameObject);
                // Rises to BeginY over _beginTime × 0.7 (0.49 s for 0.7) and moves to BeginZ over
                // 0.5 s. The shadow fade is inserted at absolute time _beginTime + 0.3. Finally
                // the boss descends to EndY over half of MoveTime while rotating about X. On
                // completion, a boss that has not been hit goes through DoHit without effect,
                // which ends its move the same way a bullet hit does.
                _monsterSeq = DOTween.Sequence()
                                     .Append(transform.DOLocalMoveY(moveData.BeginY_Axis, _beginTime * 0.7f).SetLink(gameObject))
                                     .Append(transform.DOLocalMoveZ(moveData.BeginZ_Axis, 0.5f).SetLink(gameObject))
                                     .Insert(_beginTime + 0.3f, _shadow.material.DOColor(_endShadowColor, "_Color", 0.5f).SetLink(gameObject))
                                     .Append(transform.DOLocalMoveY(moveData.EndY_Axis, moveData.MoveTime / 2).SetLink(gameObject))
                                     .Join(transform.DOLocalRotate(moveData.EndX_Rot * Vector3.right, moveData.MoveTime / 2).SetEase(Ease.OutCirc).SetLink(gameObject))
                                     .OnComplete(() =>
                                    {
                                        if (_isBeHit)
                                        {
                                            return;
                                        }
                                        DoHit(isPlayEffect:false);
                                    }).SetLink(gameObject);
                
                return;
            }

            // Normal monsters wait _beginTime per approach step; high-speed ones use 3% of
            // MoveTime, e.g. MoveTime 10 gives 0.3 s.
            float shakeWaitTime = _beginTime;
            if (moveData.IsHighSpeed)
            {
                shakeWaitTime = moveData.MoveTime * 0.03f;
            }
            // With 0.6 s: the rise runs 0–0.6 s, the Z step 0.6–1.2 s, and the world move 1.2 s to
            // 1.2 + MoveTime. The fade is inserted at 0.9 s, and Join starts the rotation there
            // too. The scale callback fires at 1.1 s. Reaching the end calls MoveOver(true), so
            // escaping deals no damage.
            _monsterSeq = DOTween.Sequence()
                          .Append(transform.DOLocalMoveY(moveData.BeginY_Axis, shakeWaitTime).SetLink(gameObject))
                          .Append(transform.DOLocalMoveZ(moveData.BeginZ_Axis, shakeWaitTime).SetLink(gameObject))
                          .Append(transform.DOMove(moveData.EndPos_Axis, moveData.MoveTime).SetLink(gameObject).OnComplete(()=>
                          {
                              MoveOver(true);
                          }))
                          .Insert(shakeWaitTime + 0.3f, _shadow.material.DOColor(_endShadowColor, "_Color", 0.5f).SetLink(gameObject))
                          .Join(transform.DOLocalRotate(moveData.EndX_Rot * Vector3.right,moveData.MoveTime)
                                                                .SetEase(Ease.OutCirc)).SetLink(gameObject)
                          .InsertCallback(shakeWaitTime + 0.5f, () =>
                         {
                             // This tween is separate from the sequence, so killing _monsterSeq
                             // does not stop the growth to 1.3×.
                             _monsterScaleTween = transform.DOScale(1.3f * Vector3.one, moveData.MoveTime).SetLink(gameObject);
                         })
                         .SetLink(gameObject);
        }

        private void ShowClickGuided()
        {
            Vector3 pos = transform.position;
            // The click guide appears 0.8 units above the monster's world position.
            pos.y += 0.8f;
            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_show_click_guide", pos);
        }

        /// <summary>
        /// boss攻击动画
        /// </summary>
        private void BossAttack()
        {
            // One cycle runs: attack trigger, restarted effect, sound, count +1, then 0.13 s to
            // the camera shake and 0.14 s to the warning. After 0.35 s more comes the HP
            // deduction, then a 1 s gap, for 1.62 s per cycle. It loops forever until DoHitBoss
            // kills it. The count is reset only here, so the click guide shows on the second cycle
            // only.
            _attackCount = 0;
            _attackTween = DOTween.Sequence()
                        .AppendCallback(() =>
                        {
                            _animator.SetTrigger("Attack");
                            EffectManager.HideHolders(_attackEffect.name,_attackEffect);
                            EffectManager.ShowHolders(_attackEffect.name,_attackEffect);
                            Audio.Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs051.ogg", false);
                            _attackCount++;
                        })
                        .AppendInterval(0.13f)
                        .AppendCallback(() =>
                        {
                            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_start_shake_camera_by_boss_move", 1);
                        })
                        .AppendInterval(0.14f)
                        .AppendCallback(() =>
                        {
                            if (!_isBeHit)
                            {
                                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_show_warning_effect");
                            }

                            if (_attackCount == 2)
                            {
                                ShowClickGuided();
                                
                            }
                        })
                        .AppendInterval(0.35f)
                        .AppendCallback(() =>
                        {
                            if (!_isBeHit)
                            {
                                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_hp_bar_deduction_hp");
                            }
                        })
                        .AppendInterval(1).SetLoops(-1).SetLink(gameObject);
        }

        // 暂停boss攻击
        public void PauseAttackSwitch(bool isPause)
        {
            // Pausing also hides the click guide; resuming does not show it again.
            if (null != _attackTween)
            {
                if (isPause)
                {
                    AppCore.Facade.SendNotification("appcmd_hide_click_guide");
                    _attackTween.Pause();
                }
                else
                {
                    _attackTween.Play();
                }
            }
        }

        /// <summary>
        /// isNoDamage 是否已经出界
        /// </summary>
        /// <param name="isNoDamage"></param>
        private void MoveOver(bool isNoDamage)
        {
            // _isBeHit makes this run once per Move and blocks any later DoHit. Only a HitArea
            // arrival (isNoDamage false) deducts HP and shakes the camera. Afterwards the heart is
            // sent off-screen and detached, the object is hidden, and the owner is told through
            // _removeTargetMonster.
            if (_isBeHit)
            {
                return;
            }
            _isBeHit = true;
            if (!isNoDamage)
            {
                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_hp_bar_deduction_hp");
                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_shake_camera_by_monster_hit");
            }
            if (null != _heartWidget)
            {
                _heartWidget.MoveOutScreen();
                _heartWidget = null;
            }
            gameObject.SetActive(false);
            _removeTargetMonster?.Invoke(this);
        }

        /// <summary>
        /// Success plays "Dead", pushes Z to 1.4 and waits 0.84 s. Failure plays "FailAttack",
        /// restarts both mire effects with the boss effect parented to this monster, and waits 2 s.
        /// The final callback hides both effects on either path, so both must be set even for
        /// success.
        /// </summary>
        public void PlayAnimator(bool isSuccess,Action action)
        {
            float mark = 0.84f;
            Transform _oriParent = null;
            _animator.SetTrigger(
                isSuccess
                    ? "Dead"
                    : "FailAttack");   
            if (isSuccess)
            {
                Audio.Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs049.ogg", false);
                transform.DOLocalMoveZ(1.4f,0.5f).SetLink(gameObject);
            }
            else
            {
                Audio.Sound.Play("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs050.ogg", false);
                EffectManager.HideHolders(_failMireSceneEffect.name,_failMireSceneEffect);
                EffectManager.HideHolders(_failMireBossEffect.name, _failMireBossEffect);
                var failMireBossTrans = _failMireBossEffect.transform;
                // The original parent is kept so the boss effect can be moved back after the wait.
                _oriParent = failMireBossTrans.parent;
                failMireBossTrans.SetParent(transform);
               
                EffectManager.ShowHolders(_failMireSceneEffect.name,_failMireSceneEffect);
                EffectManager.ShowHolders(_failMireBossEffect.name, _failMireBossEffect);
                mark = 2;
            }
            DOTween.Sequence().AppendInterval(mark).AppendCallback(() =>
            {
                if (null != _oriParent)
                {
                    var failMireBossTrans = _failMireBossEffect.transform;
                    failMireBossTrans.SetParent(_oriParent);
                    failMireBossTrans.localPosition = Vector3.zero;
                    failMireBossTrans.localEulerAngles = Vector3.zero;
                    failMireBossTrans.localScale = Vector3.one;
                }
                EffectManager.HideHolders(_failMireBossEffect.name, _failMireBossEffect);
                EffectManager.HideHolders(_failMireSceneEffect.name, _failMireSceneEffect);
                gameObject.SetActive(false);
                // Parks the hidden monster at (100, 100, 100) before the callback runs.
                transform.position = Vector3.one * 100;
                action?.Invoke();
            }).SetLink(gameObject);
          
        }

        public void SetGuidState()
        {
            IsInGuid = true;
            gameObject.SetActive(true);
        }

        
        /// <summary>
        /// 怪物被子弹击中，顺便触发特效，怪物移动，隐藏子弹
        /// </summary>
        public void DoHit(bool isPlayEffect = true)
        {
            // The effect plays even when the hit is ignored below. Parenting it to the monster
            // puts it at the monster's position. Moving it back to the monster's parent keeps it
            // visible after the monster is deactivated. Hide followed by Show restarts it.
            if (isPlayEffect)
            {
                var effectTrans = _normalHitEffect.transform;
                effectTrans.SetParent(transform);
                effectTrans.localScale = Vector3.one;
                effectTrans.localPosition = Vector3.zero;
                effectTrans.localEulerAngles = Vector3.zero;
                PlayNormalHitSound();
                EffectManager.HideHolders(_normalHitEffect.name,_normalHitEffect);
                EffectManager.ShowHolders(_normalHitEffect.name,_normalHitEffect);
                effectTrans.SetParent(transform.parent);
            }
            
            
            // Already resolved monsters keep their effect and sound but nothing else happens.
            if (_isInvalidState || _isBeHit)
            {
                return;
            }
            if (null != _monsterTween)
            {
                _monsterTween.Kill();
            }
            if (null != _monsterSeq)
            {
                _monsterSeq.Kill();
            }
            
            if (_monsterType != MonsterType.题目怪)
            {
                DoHitMonster();
            }
            else
            {
                DoHitBoss();
            }
            // Set after the branch; the queued shake callback in DoHitMonster still runs because
            // it does not check this flag.
            _isBeHit = true;
        }

        /// <summary>
        /// bossMove后点击特效
        /// </summary>
        public void PlayNormalHitSound()
        {
            // Scene types not listed play no hit sound.
            switch (_magicPotionProxy.CurrentSceneType)
            {
                case SceneType.MagicPotion_dessert:
                    Audio.Sound.Play("unittestingmagicpotiondessert.seg/audio/sound/sfxcgcs029.ogg", false);
                    break;
                case SceneType.MagicPotion_grass:
                    Audio.Sound.Play("unittestingmagicpotiongrass.seg/audio/sound/sfxcgcs032.ogg", false);
                    break;
                case SceneType.MagicPotion_ocean:
                    Audio.Sound.Play("unittestingmagicpotionocean.seg/audio/sound/sfxcgcs037.ogg", false);
                    break;
            }
        }

        /// <summary>
        /// Stops everything the boss started: the attack loop and its effect, the movement sound
        /// played in Move, the scale tween and the camera shake. The boss is then removed from
        /// targets before the question is shown.
        /// </summary>
        private void DoHitBoss()
        {
            _animator.ResetTrigger("Idle");
            AppCore.Facade.SendNotification("appcmd_hide_click_guide");
            
            if (!_isGuideBoss)
            {
                _isGuideBoss = true;
            }
            if (null != _attackTween)
            {
                _attackTween.Kill();
            }
            EffectManager.HideHolders(_attackEffect.name, _attackEffect);
            IAudioPlaybackInfo audioPlaybackInfo = Audio.Sound
                                                        .GetInfo("unittestingmagicpotionbase.seg/audio/sound/sfxcgcs039.ogg");
            if (null != audioPlaybackInfo)
            {
                audioPlaybackInfo.Stop(false, true);
            }
            if (null != _monsterScaleTween)
            {
                _monsterScaleTween.Kill();
            }
            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_stop_shake_camera_by_boss_move");
            _animator.SetTrigger("Idle");
            _removeTargetMonster?.Invoke(this);
            _showQuestionCallBack?.Invoke();
        }

        private void DoHitMonster()
        {
            // A guide monster disappears at once, without shake, hit count or removal callback,
            // and reports through the end-guide callback instead.
            if (IsInGuid)
            {
                IsInGuid = false;
                _isBeHit = true;
                gameObject.SetActive(false);
                _endGuidStateCallBack?.Invoke();
                return;
            }
            
            // A 0.02 s rotation shake runs first. Its completion drops the heart, hides the
            // monster, and counts the hit unless carnival mode is on. Only then does it notify the
            // owner.
            transform.DOShakeRotation(0.02f, 1, 10, 90, true).OnComplete(()=>
            {
                if (null != _heartWidget)
                {
                    _heartWidget.DownMove();
                    //关闭怪物跟收藏的联系
                    _heartWidget = null;
                }
                gameObject.SetActive(false);
                if (!_isEnterCarnivalMode)
                {
                    _magicPotionProxy.BulletHitMonster();
                }

                _removeTargetMonster?.Invoke(this);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 复位
        /// </summary>
        private void ReSet()
        {
            // Called at the start of every Move, so guide state and carnival mode must be set
            // again after each move starts.
            IsInGuid = false;
            if (null != _monsterTween)
            {
                _monsterTween.Kill();
            }

            if (null != _monsterSeq)
            {
                _monsterSeq.Kill();
            }

            if (null != _monsterScaleTween)
            {
                _monsterScaleTween.Kill();
            }
            
            transform.localEulerAngles = Vector3.zero;
            transform.localPosition = Vector3.zero;
            if (_monsterType == MonsterType.题目怪)
            {
                // 题目怪 rests at 1.5× scale; other monsters rest at 1×.
                transform.localScale = Vector3.one * 1.5f;
            }
            else
            {
                transform.localScale = Vector3.one;
            }
            
            _isBeHit = false;
            _isEnterCarnivalMode = false;
            gameObject.SetActive(true);
        }
    }
}
