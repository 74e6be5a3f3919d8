/*
 * Controls the final-fight boss, which is built in one of two model variants chosen by
 * dataProxy.isBenBen. It covers the boss's setup, its left-right patrol, its staged skill loop,
 * its reaction to hits and its death sequence. Each hit lowers _monsterHeart; reaching a value
 * listed in _heartStateArr moves _stateNum up through NextPerform, which prepares the next stage's
 * skill in ChoseSkill and then plays a stage-change performance. Three coroutine IDs (_skillCor,
 * _waitAttackCor, _waitFireCor) are shared state, and null means that activity is idle. The async
 * methods check gameObject and IsDisposed after every await because the widget can be torn down
 * while they are waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class EnemyBaseWidget : BaseWidget
    {
        /// <summary>
        /// Coroutine ID of the running SkillCor loop, or null; BeginSkill checks it to avoid
        /// starting a second loop.
        /// </summary>
        ILRSCoroutine.CoroutineID _skillCor;
        /// <summary>
        /// Set while a stage-0 Attack runs. Hit uses it to choose the shorter flash-only reaction,
        /// and SkillCor uses it to skip starting an overlapping attack.
        /// </summary>
        ILRSCoroutine.CoroutineID _waitAttackCor;
        /// <summary>
        /// Set while a stage-2 SkillThree throw runs. SkillThree clears it at its end, and Die
        /// stops it.
        /// </summary>
        ILRSCoroutine.CoroutineID _waitFireCor;
        private float _moveWholeTime;
        private Animator _anim;
        private Animator _toolAnim;
        public Transform[] shotWeaponPoint;

        private float _lerpValue;
        private Tween _lerpT;
        private System.Action<GameObject> _finalSparkCallBack;
        private Tween _moveT;
        private Tween _checkT;
        /// <summary>
        /// Remaining hearts, read from level data in Init. Both hit paths decrement it and compare
        /// it with _heartStateArr.
        /// </summary>
        public int _monsterHeart;
        private int _lastRandomNum;
        private float _waitAttackAnimTime;
        private bool _isHard;
        /// <summary>
        /// Heart thresholds from level data. CheckHeartState treats every entry as a stage
        /// boundary, and the last entry is the count at or below which the boss dies.
        /// </summary>
        public int[] _heartStateArr;
        /// <summary>
        /// Current boss stage (0, 1 or 2), raised only by NextPerform. It selects the branch in
        /// SkillCor, ChoseSkill and BeginHard.
        /// </summary>
        protected int _stateNum;
        private GameObject _fireBall;
        private GameObject _ball;
        public FinalFightDataProxy dataProxy;
        private FinalFightEnemySkillProxy _enemySkillProxy;
        /// <summary>
        /// Cleared by FirstBeHit so that the one-time guidance setup runs only on the first hit
        /// outside the first level.
        /// </summary>
        private bool _isFirstBeHit = true;
        protected DefensePartManager _defensePartManager;
        public Transform[] WaterDefenseTrans { get; private set; }
        public Transform WaterDefenseRotateTrans { get; private set; }
        private GameObject _shadow;
        private bool _isJump;
        /// <summary>
        /// Alternates between 0 and 1 on each first-level hit. It starts at 1, so the first hit
        /// computes 0 and plays the full hit reaction.
        /// </summary>
        private int _hitNum = 1;
        protected Material _shineSkinMat;
        protected Tween _shineSkinTween;
        /// <summary>
        /// True during the one-second full hit reaction on the first level. A flash-only hit
        /// arriving in that window also stops movement.
        /// </summary>
        private bool _isHitAgain;
        ILRSCoroutine.CoroutineID _firstLevelHitCor;
        private bool _isFirstFire;
        private CurveMover _fireCurveMover;
        public const string AB = "finalfight.seg/prefab/enemy.prefab";

        protected EnemyBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Creates the weapon-point array and finds the four water-defense points and their
        /// rotating parent. Init writes into shotWeaponPoint, so this must run before Init.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            shotWeaponPoint = new Transform[2];
            WaterDefenseTrans = new Transform[4];
            WaterDefenseTrans[0] = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/WaterDefense/WaterDefenseP1", transform).transform;
            WaterDefenseTrans[1] = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/WaterDefense/WaterDefenseP", transform).transform;
            WaterDefenseTrans[2] = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/WaterDefense/WaterDefenseP2", transform).transform;
            WaterDefenseTrans[3] = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/WaterDefense/WaterDefenseP3", transform).transform;
            WaterDefenseRotateTrans = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/WaterDefense", transform).transform;
            _shadow = FindObject("影子", transform);
        }

        /// <summary>
        /// Fetches both proxies, then enables only one of the two model children, chosen by
        /// dataProxy.isBenBen. It binds the animator, weapon points and skin material from that
        /// model.
        /// </summary>
        public void Init()
        {
            dataProxy = Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            _enemySkillProxy = Facade.GetProxy<FinalFightEnemySkillProxy>("FinalFightEnemySkillProxy");
            _heartStateArr = dataProxy.CurrentLevelData.enemyData.heartStateArr;
            if (!dataProxy.isBenBen)
            {
                // Hides the first model child; the animator is then taken from the second child's
                // first child.
                transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                _anim = transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Animator>();
                shotWeaponPoint[0] = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/挂点_1/GameObject", transform).transform;
                shotWeaponPoint[1] = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/挂点_2/GameObject", transform).transform;
                _toolAnim = FindObject("Enemy/Parent1/TurtleShell/汉字@呆呆大魔王_武器_NOani_0", transform).GetComponent<Animator>();
                _shineSkinMat = FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/DDDMW_Bodyobj", transform).transform.GetComponent<SkinnedMeshRenderer>().material;

            }
            else
            {
                // Hides the second model child and uses the first. Only this variant has the
                // fireball objects that PreFireBall and SkillThree rely on.
                transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
                _anim = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>();
                shotWeaponPoint[0] = FindObject("Enemy/parent/汉字@新笨笨大魔王_NOani_0/挂点_1", transform).transform;
                shotWeaponPoint[1] = FindObject("Enemy/parent/汉字@新笨笨大魔王_NOani_0/挂点_2", transform).transform;
                _fireBall = FindObject("Enemy/parent/汉字@新笨笨大魔王_NOani_0/FireballTailAttackEffect", transform);
                _ball = FindObject("sphere", _fireBall.transform);
                // Passes the howl effect address to the data proxy so other code can look the
                // effect up through it.
                dataProxy.SetBearHowlSpecialEffectStr(FindObject("Enemy/parent/BearHowlSpecialEffect", transform)
                    .GetComponent<EffectHolder>().Address);
                _shineSkinMat = FindObject("Enemy/parent/汉字@新笨笨大魔王_NOani_0/BenBenDaMoWang", transform).transform
                    .GetComponent<SkinnedMeshRenderer>().material;
            }
            
            
            // The boss starts at zero scale and with its animator off, so it stays invisible and
            // still until other code scales it and calls SetAnimEnable.
            transform.localScale = Vector3.zero;
            _anim.enabled = false;
            _monsterHeart = dataProxy.CurrentLevelData.enemyData.heartNum;
            // Registers Update as a per-frame callback on this object.
            gameObject.HandleUpdateEvent(Update);
        }

        public void SetAnimEnable(bool isEnable)
        {
            _anim.enabled = isEnable;
        }
        
        /// <summary>
        /// Advances the defense to its next position, but only for the isBenBen variant while bear
        /// skill two is inactive. Unlike the other defense calls this one is not null-guarded, so
        /// it expects ChoseSkill stage 1 to have created _defensePartManager.
        /// </summary>
        public void BrokenDefense()
        {
            if (dataProxy.isBenBen&&!dataProxy.bearSkillTwo.isActive)
            {
                _defensePartManager.NextPos();
            }
        }

        public void LastAttack()
        {
            gameObject.SetActive(false);
        }

        void Scare()
        {
            // Plays the variant's sound, then the scare trigger. Die calls this just before the
            // final attack notification.
            Audio.Sound.Play(dataProxy.isBenBen
                    ? "finalfight.seg/audio/sound/sfxcgboss01023.ogg"
                    : "finalfight.seg/audio/sound/sfxcgboss01033.ogg");
            _anim.SetTrigger("scare");
        }

        private void PlayHitEffect()
        {
            // The normal hit effect is shown only for common soldier attacks. Hiding the holders
            // first makes a repeated hit restart the effect.
            if (dataProxy.soldierAttackType == AttackType.Common)
            {
                EffectManager.HideHolders("normalHitEffect",gameObject);
                EffectManager.ShowHolders("normalHitEffect",gameObject);
            }
            
        }

        /// <summary>
        /// First-level hit handling. Fixed heart counts drive it: 4 changes the stage, 2 makes the
        /// boss jump out and back in, and at or below the last threshold it dies. Every other hit
        /// alternates through _hitNum between a full hit reaction and a brief skin flash.
        /// </summary>
        async void FirstLevelBeHit()
        {
            _monsterHeart--;
            Facade.SendNotification("finalfightcmds_final_fight_enemy_hit_ui_perform",1);
            if (dataProxy.isFirstGuide)
            {
                Facade.SendNotification("finalfightcmds_final_fight_stop_guidance");
                dataProxy.isFirstGuide = false;
            }
            // A value of 4 starts the stage change. The actual NextPerform and BeginSkill run only
            // at the end of the alternate-hit branch below.
            bool isChg = _monsterHeart == 4;
            if (isChg)
            {
                Facade.SendNotification("finalfightcmds_final_prepare_next_state");
                Facade.SendNotification("finalfightcmds_final_fight_stop_guidance");
            }
            // Checked before the death test, so 2 hearts always leads to the jump sequence rather
            // than to Die.
            if (_monsterHeart == 2)
            {
                _defensePartManager?.DestroyAll();
                StopMove();
                await JumpOut();
                await JumpIn();
            }
            else if (_monsterHeart <= _heartStateArr[^1])
            {
                StopMove();
                await Die();
            }
            else
            {
                // Worked trace: 1 becomes (1+1)%2=0 and plays the full reaction; the next hit
                // makes 0 into 1 and only flashes; the hit after that gives 0 again.
                _hitNum = (_hitNum + 1) % 2;
                if (_hitNum == 0)
                {
                    StopMove();
                    Audio.Sound.Play(dataProxy.isBenBen
                        ? "finalfight.seg/audio/sound/sfxcgboss01007.ogg"
                        : "finalfight.seg/audio/sound/sfxcgboss01029.ogg");
                    _anim.SetTrigger("hit");
                    PlayHitEffect();
                    _isHitAgain = true;
                    // SuppressCancellationThrow turns token cancellation into a normal return, so
                    // the following check decides whether to continue.
                    await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
                    if (gameObject == null || IsDisposed)
                    {
                        return;
                    }

                    _isHitAgain = false;
                    // On the stage-change hit, the performance finishes before SkillCor restarts
                    // for the new _stateNum.
                    if (isChg)
                    {
                        await NextPerform();
                        if (gameObject == null || IsDisposed)
                        {
                            return;
                        }
                        BeginSkill();
                    }
                    else if (_monsterHeart > 2)
                    {
                        ContinueMove();
                    }
                }
                else
                {
                    if (_isHitAgain)
                    {
                        StopMove();
                    }
                    await ShineSkinColor();
                    if (gameObject == null || IsDisposed)
                    {
                        return;
                    }
                    if (isChg)
                    {
                        await NextPerform();
                        if (gameObject == null || IsDisposed)
                        {
                            return;
                        }
                        BeginSkill();
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, on the first hit outside the first level. If the final-fight guide has not
        /// been stored as finished, it starts the weapon-dodge guidance.
        /// </summary>
        void FirstBeHit()
        {
            _isFirstBeHit = false;
            Facade.SendNotification("finalfightcmds_final_fight_stop_guidance");
            if (!Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").IsGuideFinalFight)
            {
                if (!dataProxy.IsFirstLevel)
                {
                    Facade.SendNotification("soldierpartcmds_guidance_out_weapon_area");
                    Facade.SendNotification("finalfightcmds_final_fight_stop_guidance");
                    Facade.SendNotification("finalfightcmds_final_fight_begin_weapon_guidance");
                    // This flag changes SkillCor and Attack: the position indicator stays up with
                    // no time limit and the skill loop stops rescheduling. EnemyAttack then pauses
                    // the weapon for guidance.
                    dataProxy.isFirstMonsterAttack = true;
                }
            }
        }

        /// <summary>
        /// Entry point for a soldier hit. Hits are ignored while the object is gone or the boss is
        /// mid-jump. The first level uses its own counting. Otherwise the skill loop stops, one
        /// heart is removed, and either Die runs or a hit reaction leads into the subclass hooks.
        /// </summary>
        public async void Hit()
        {
            if (gameObject == null||_isJump)
            {
                return;
            }

            if (dataProxy.IsFirstLevel)
            {
                FirstLevelBeHit();
            }
            else
            {
                dataProxy.isFirstGuide = false;
                StopSkill();
                _monsterHeart = _monsterHeart - 1;
                Facade.SendNotification("finalfightcmds_final_fight_enemy_hit_ui_perform",1);
                // Index ^1 is the last threshold, so with an array of {6, 3, 0}, dropping to 0
                // hearts starts Die.
                if (_monsterHeart <= _heartStateArr[^1])
                {
                    await Die();
                }
                else
                {
                    bool isChg = CheckHeartState();
                    // With a two-entry threshold array, reaching 1 heart while the defense manager
                    // exists sends the notification that stops the soldier.
                    if ((_monsterHeart == 1 && _heartStateArr.Length == 2) && _defensePartManager != null)
                    {
                        Facade.SendNotification("finalfightcmds_set_solder_unwork");
                    }
                    if (isChg)
                    {
                        Facade.SendNotification("finalfightcmds_final_prepare_next_state");
                        Facade.SendNotification("finalfightcmds_final_fight_stop_guidance");
                    }
                    // If the boss is in the middle of an attack or throw, it only flashes, so the
                    // animation keeps playing. The subclass then decides what follows in
                    // AttackBeHit.
                    if (_waitAttackCor != null || _waitFireCor != null)
                    {
                        await ShineSkinColor();
                        if (gameObject == null || IsDisposed)
                        {
                            return;
                        }
                        AttackBeHit(isChg);
                    }
                    else
                    {
                        StopMove();
                        if (_isFirstBeHit)
                        {
                            FirstBeHit();
                        }
                        Audio.Sound.Play(dataProxy.isBenBen
                            ? "finalfight.seg/audio/sound/sfxcgboss01007.ogg"
                            : "finalfight.seg/audio/sound/sfxcgboss01029.ogg");
                        _anim.SetTrigger("hit");
                        PlayHitEffect();
                        await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
                        if (gameObject == null || IsDisposed)
                        {
                            return;
                        }

                        // The subclass resumes skills or the patrol, or runs NextPerform when
                        // isChg is true.
                        AfterBeHit(isChg);
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses, called after a hit that landed during an attack. isNext is true
        /// when the hit reached a stage threshold.
        /// </summary>
        protected virtual void AttackBeHit(bool isNext)
        {

        }

        /// <summary>
        /// Hook for subclasses, called after the one-second hit reaction. isNext is true when the
        /// hit reached a stage threshold.
        /// </summary>
        protected virtual void AfterBeHit(bool isNext)
        {
        }

        /// <summary>
        /// Stops the stage-2 throw, tears down defenses and reports the death. For the non-isBenBen
        /// variant it also hides the weapon and turns the camera over 0.5 s. It then plays the
        /// scare and, one second later, requests the final attack.
        /// </summary>
        async UniTask Die()
        {
            if (!dataProxy.isBenBen)
            {
                _toolAnim.gameObject.SetActive(false);
                _toolAnim.enabled = false;
            }
            if (_waitFireCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitFireCor);
            }
            _defensePartManager?.DestroyAll();
            CancelMoveWoodDefense();
            CancelMoveWaterDefense();
            Facade.SendNotification("finalfightcmds_final_fight_enemy_die_call_back");
            if (!dataProxy.isBenBen)
            {
                // The camera moves only for the non-isBenBen variant. The isBenBen variant goes
                // straight to the scare.
                dataProxy.MainCam.transform.DORotate(new Vector3(18, 0, 0), 0.5f)
                    .SetEase(Ease.Linear).SetLink(dataProxy.MainCam.gameObject);
                dataProxy.MainCam.transform.DOMove(new Vector3(-0.03f, 4.64f, -11.86f), 0.5f).SetEase(Ease.Linear)
                    .SetLink(dataProxy.MainCam.gameObject);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
            }
            if (gameObject == null || IsDisposed)
            {
                return;
            }
            Scare();
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null || IsDisposed)
            {
                return;
            }

            Facade.SendNotification("finalfightcmds_final_fight_final_attack");
        }

        /// <summary>
        /// Flashes the skin material to a reddish tint and back. Each half lasts 0.1 s and the pair
        /// loops 3 times, so the effect lasts 0.6 s, which matches the await below. The sequence is
        /// built once with auto-kill off, so later calls can Restart it instead of building a new
        /// one.
        /// </summary>
        async UniTask ShineSkinColor()
        {
            if (_shineSkinTween == null)
            {
                _shineSkinTween = DOTween.Sequence().Append(_shineSkinMat.DOColor(new Color(0.85f, 0.6f, 0.6f, 1f), 0.1f).SetEase(Ease.Linear).SetLink(gameObject)).Append(_shineSkinMat.DOColor(new Color(1f, 1f, 1f, 1f), 0.1f).SetEase(Ease.Linear).SetLink(gameObject)).SetLoops(3).SetLink(gameObject);
                _shineSkinTween.SetAutoKill(false);
            }
            else
            {
                _shineSkinTween.Restart();
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.6f), cancellationToken: Token).SuppressCancellationThrow();
        }

        /// <summary>
        /// Moves to the next stage. It sets up the stage's skill (skipped when reviving), stops the
        /// patrol, hides the UI, moves the camera and starts the anger performance. After 1.5 s it
        /// either jumps out and back in (stage 2) or returns the camera, then restores the UI and
        /// announces the new state.
        /// </summary>
        protected async UniTask NextPerform()
        {
            _stateNum += 1;
            if (!dataProxy.IsRelive)
            {
                ChoseSkill();
            }
            StopMove();
            // The second camera argument is 0 only for the isBenBen variant entering stage 1;
            // every other case passes 2.
            Facade.SendNotification("finalfightcmds_move_camera", true, dataProxy.isBenBen && _stateNum == 1 ? 0 : 2);
            Facade.SendNotification("finalfightcmds_final_fight_hide_or_show_ui",false);
            // BeginHard is async void and is not awaited, so its animation and effects run
            // alongside the 1.5 s wait below.
            BeginHard(_stateNum);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null || IsDisposed)
            {
                return;
            }

            if (_stateNum == 2)
            {
                await JumpOut();
                if (gameObject == null || IsDisposed)
                {
                    return;
                }

                if (dataProxy.isBenBen)
                {
                    Facade.SendNotification("finalfightcmds_move_camera", false, 2);
                    await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
                }
                else
                {
                    // The non-isBenBen variant tweens the camera itself, over 1 s, to a fixed
                    // position with zero rotation instead of sending the camera notification.
                    Transform cam = dataProxy.MainCam.transform;
                    CurveMover.Move(cam.gameObject, new Vector3(0, 2.38f, -14.2f), 1, null, 0.5f, Ease.Linear, false, false);
                    cam.DORotate(Vector3.zero, 1).SetEase(Ease.Linear).SetLink(gameObject);
                    await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
                }
                if (gameObject == null || IsDisposed)
                {
                    return;
                }
                await JumpIn();
                if (gameObject == null || IsDisposed)
                {
                    return;
                }
                // For stage 2 the order is announce the state, then show the UI; the other branch
                // shows the UI first.
                Facade.SendNotification("finalfightcmds_final_enter_next_state");
                Facade.SendNotification("finalfightcmds_final_fight_hide_or_show_ui",true);
            }
            else
            {
                Facade.SendNotification("finalfightcmds_move_camera", false, 2);
                await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
                if (gameObject == null || IsDisposed)
                {
                    return;
                }
                Facade.SendNotification("finalfightcmds_final_fight_hide_or_show_ui",true);
                Facade.SendNotification("finalfightcmds_final_enter_next_state");
            }
        }

        /// <summary>
        /// Sets _isJump, which makes Hit ignore soldier hits. After 1.1 s of jump animation it
        /// hides the shadow and lifts the boss to y = 8 over 0.3 s.
        /// </summary>
        protected async UniTask JumpOut()
        {
            _isJump = true;
            PlayIdle();
            _anim.SetTrigger("jump");
            await UniTask.Delay(TimeSpan.FromSeconds(1.1f), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null || IsDisposed)
            {
                return;
            }
            _shadow.SetActive(false);
            transform.DOMoveY(8f, 0.3f).SetLink(gameObject);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: Token).SuppressCancellationThrow();
        }

        /// <summary>
        /// Places the boss at (0, 3, 3) and drops it to y = 0 in 0.3 s. It then restores the shadow
        /// and clears _isJump, but only if the widget still exists.
        /// </summary>
        protected async UniTask JumpIn()
        {
            transform.position = new Vector3(0, 3, 3);
            _anim.SetTrigger("down");
            transform.DOMoveY(0f, 0.3f).SetLink(gameObject);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null || IsDisposed)
            {
                return;
            }
            _shadow.SetActive(true);
            PlayIdle();
            _isJump = false;
        }

        /// <summary>
        /// Starts the SkillCor loop if none is running. In stage 1 an existing loop is stopped
        /// first, so a fresh one always starts; in other stages a running loop is kept and only a
        /// log line is written.
        /// </summary>
        public void BeginSkill()
        {
            if (_stateNum == 1 && _skillCor != null)
            {
                XPI.Log.Info("出现了特别的现象",Color.blue);
                StopSkill();
            }
            if (_skillCor == null)
            {
                _skillCor = ChineseCharacterUtility.StartCor(SkillCor());
            }
            else
            {
                XPI.Log.Info("又启动了一个skill",Color.blue);
            }
        }
        
        /// <summary>
        /// Removes only the SkillCor loop. Attack and SkillThree coroutines already running keep
        /// going.
        /// </summary>
        public void StopSkill()
        {
            if (_skillCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_skillCor);
                _skillCor = null;
            }
        }

        /// <summary>
        /// Runs one round of the current stage's skill and waits intervalTime. If the interval is
        /// non-zero it removes its own ID and starts a new SkillCor, which creates the repeating
        /// cycle. With zero interval, as in stage 1 or during the first guided attack, the loop
        /// ends after one round.
        /// </summary>
        IEnumerator SkillCor()
        {
            // While reviving, no skill runs. Stage 1 only resumes the patrol, and the loop is not
            // rescheduled.
            if (dataProxy.IsRelive)
            {
                if (_stateNum == 1)
                {
                    ContinueMove();
                }
                yield break;
            }
            float intervalTime = 0;
            switch (_stateNum)
            {
                case 0:
                    // A new attack is skipped while the previous one is still playing, but the
                    // interval is still applied.
                    if (_waitAttackCor == null)
                    {
                        StopMove();
                        SkillOne();
                    }

                    // During the first guided attack the interval stays 0, so the loop stops.
                    // SetIsGuide(false) restarts it later.
                    if (!dataProxy.isFirstMonsterAttack)
                    {
                        intervalTime = dataProxy.isBenBen
                            ? dataProxy.bearSkillOne.attackInterval
                            : dataProxy.turtleSkillOne.attackInterval;
                    }
                    break;
                case 1:
                    StopMove();
                    SkillTwo();
                    break;
                case 2:
                    // Same guard as stage 0: a throw still in flight is not overlapped.
                    if (_waitFireCor == null)
                    {
                        StopMove();
                        _waitFireCor = ChineseCharacterUtility.StartCor(SkillThree());
                    }
                    intervalTime = dataProxy.isBenBen
                        ? dataProxy.bearSkillThree.fireInterval
                        : dataProxy.turtleSkillThree.attackInterval;
                    break;
            }
            yield return Coro.Wait(intervalTime);
            if (intervalTime != 0)
            {
                ChineseCharacterUtility.RemoveCor(_skillCor);
                _skillCor = null;
                _skillCor = ChineseCharacterUtility.StartCor(SkillCor());
            }
        }

        /// <summary>
        /// Sets the soldier's hit type for the variant, then starts Attack with the variant's
        /// configured weapon count. The proxy is fetched under the same name as dataProxy.
        /// </summary>
        void SkillOne()
        {
            var fireBallProxy = Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            fireBallProxy.soldierBeHitType = dataProxy.isBenBen?AttackType.FireSkillName:AttackType.Poison;
            _waitAttackCor = ChineseCharacterUtility.StartCor(Attack(dataProxy.isBenBen
                ? dataProxy.bearSkillOne.attackNum
                : dataProxy.turtleSkillOne.attackNum));
        }

        /// <summary>
        /// Applies the skin material to the defense parts and starts moving them; this needs the
        /// manager created by ChoseSkill for stage 1. While reviving, it only resumes the patrol.
        /// </summary>
        void SkillTwo()
        {
            if (!dataProxy.IsRelive)
            {
                _defensePartManager.SetSkinMat(_shineSkinMat);
                _defensePartManager.MoveDefense();
                PlayIdle();
            }
            else
            {
                ContinueMove();
            }
        }

        public void CancelMoveWoodDefense()
        {
            _defensePartManager?.CancelMoveWoodDefense();
        }

        public void CancelMoveWaterDefense()
        {
            _defensePartManager?.CancelMoveWaterDefense();
        }


        public void PlayIdle()
        {
            _anim.SetTrigger("idle");
        }

        /// <summary>
        /// Trigger callback for the fireball sphere. A collider whose name contains "Soldier" costs
        /// the soldier one hit, and the fireball and its collider are switched off so one throw
        /// hits at most once.
        /// </summary>
        void OnTriggerEnter(object obj)
        {
            if (((Collider) obj).name.Contains("Soldier"))
            {
                Facade.SendNotification("soldierpartcmds_hit_soldier", 1);
                _fireBall.SetActive(false);
                _fireBallCol.enabled = false;
            }
        }

        SphereCollider _fireBallCol;
        
        /// <summary>
        /// Caches the sphere collider and hooks OnTriggerEnter to it. It runs from ChoseSkill for
        /// stage 2 of the isBenBen variant, before SkillThree uses _fireBallCol.
        /// </summary>
        void PreFireBall()
        {
            _fireBallCol = _ball.GetComponent<SphereCollider>();
            _ball.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Stage-2 throw. The isBenBen variant winds up a fireball for 2.3 s, restarts its effects
        /// and, after 0.8 s more, flies it along a curve in 0.4 s with the collider armed only
        /// during flight. The other variant throws the shell and waits out fixed timings of 0.25 +
        /// 1.1 + 1.9 = 3.25 s. Both clear _waitFireCor at the end.
        /// </summary>
        IEnumerator SkillThree()
        {
            if (dataProxy.isBenBen)
            {
                // The target is fixed at the start, so the fireball flies to where the soldier
                // was. For example, a soldier at (2, 1, 0) gives a target of (2, -0.3, 0.5).
                Vector3 targetPos = dataProxy.Soldier.transform.position - new Vector3(0f,1.3f, -.5f);
                Facade.SendNotification("scenebackgroundpartcmds_show_pos_effect", 3.5f);
                _anim.SetBool("fire", true);
                // The previous throw's CurveMover is destroyed so two movers never drive the
                // fireball at once.
                if (null != _fireCurveMover)
                {
                    UnityEngine.Object.Destroy(_fireCurveMover);
                }
                yield return Coro.Wait(2.3f);
                // Toggling the object off and on, after resetting it to its launch point, restarts
                // its effects for this throw.
                _fireBall.SetActive(false);
                _fireBall.transform.localPosition = new Vector3(0f,0.68f, 0f);
                _fireBall.SetActive(true);

                EffectManager.HideHolders("BearSkillsFireballGenerationEffects",gameObject);
                EffectManager.HideHolders("FireballTailAttackEffect",gameObject);
                EffectManager.ShowHolders("BearSkillsFireballGenerationEffects",gameObject);
                EffectManager.ShowHolders("FireballTailAttackEffect",gameObject);
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01058.ogg");
                
                yield return Coro.Wait(0.8f);
                _fireBallCol.enabled = true;
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01059.ogg");
                _fireCurveMover = CurveMover.Move(_fireBall, targetPos, Vector3.up, 0.4f, null, 0.2f, null, true, false);
                yield return Coro.Wait(0.4f);
                _fireBallCol.enabled = false;
                _anim.SetBool("fire", false);
                yield return Coro.Wait(0.3f);
                PlayIdle();
                _waitFireCor = null;
            }
            else
            {
                yield return Coro.Wait(0.25f);
                _anim.SetTrigger("throwTurtleShell");
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01039.ogg");
                // Toggling the weapon's parent restarts its visuals before the animator plays
                // again.
                _toolAnim.transform.parent.gameObject.SetActive(false);
                _toolAnim.transform.parent.gameObject.SetActive(true);
                _toolAnim.Play("",0);
                Facade.SendNotification("scenebackgroundpartcmds_down_turtle_shell");
                yield return Coro.Wait(1.1f);
                PlayIdle();
                yield return Coro.Wait(1.9f);
                _waitFireCor = null;
            }
        }

        /// <summary>
        /// Linear scan: returns true when the current heart count equals any threshold. For
        /// example, with {6, 3, 0} and 3 hearts it returns true, and with 4 hearts it returns
        /// false.
        /// </summary>
        private bool CheckHeartState()
        {

            var isChg = false;
            for (int i = 0; i < _heartStateArr.Length; i++)
            {
                if (_monsterHeart == _heartStateArr[i])
                {
                    //心到了阈值
                    isChg = true;
                    break;
                }
            }
            return isChg;
        }

        /// <summary>
        /// Prepares the skill for the stage NextPerform just entered. Stage 1 creates the defense
        /// manager, and its Init runs only after both water-defense parents are set. Stage 2 tears
        /// the defenses down and, for the isBenBen variant, wires up the fireball.
        /// </summary>
        void ChoseSkill()
        {
            switch (_stateNum)
            {
                case 1:
                    _defensePartManager = this.AddWidget<DefensePartManager>(transform);
                    _defensePartManager.SetWaterDefenseParent(WaterDefenseTrans);
                    _defensePartManager.SetWaterDefenseRotateParent(WaterDefenseRotateTrans);
                    _defensePartManager.Init();
                    break;
                case 2:
                    _defensePartManager?.DestroyAll();
                    CancelMoveWoodDefense();
                    CancelMoveWaterDefense();
                    if (dataProxy.isBenBen)
                    {
                        PreFireBall();
                    }

                    break;
            }
        }

        /// <summary>
        /// Timings are set only when attackNum is 1. isBenBen uses 0.43 s of wind-up plus 1.5 s
        /// (1.93 s in all); the other variant uses 1.6 s plus 0.4 s (2.0 s). For any other count
        /// both stay 0 and _waitAttackAnimTime keeps its previous value.
        /// </summary>
        IEnumerator Attack(int attackNum)
        {
            float attackPreformTime = 0.0f;
            float attackThrowTime = 0.0f;
            if (attackNum == 1)
            {
                _anim.SetTrigger("attack");
                attackPreformTime = 0.43f;
                attackThrowTime = 1.5f;
                if (!dataProxy.isBenBen)
                {
                    Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01035.ogg");
                    attackPreformTime = 1.6f;
                    attackThrowTime = 0.4f;
                }
				_waitAttackAnimTime = attackPreformTime + attackThrowTime;
            }
            // The weapon launch runs as its own coroutine and is not tracked by any field. It
            // receives the wind-up time as its delay.
            ChineseCharacterUtility.StartCor(EnemyAttack(attackNum,attackPreformTime));
            // On the first guided attack the coroutine ends here without clearing _waitAttackCor
            // or resuming movement. SetIsGuide(false) does both later.
            if (dataProxy.isFirstMonsterAttack)
            {
                Facade.SendNotification("scenebackgroundpartcmds_show_pos_effect_without_time_limit");
            }
            else
            {
                Facade.SendNotification("scenebackgroundpartcmds_show_pos_effect", (attackPreformTime + attackThrowTime));
                if (dataProxy.isBenBen)
                {
                    // The isBenBen variant resumes patrolling after 1 s and waits the rest (0.93 s
                    // with the timings above) before it marks the attack done.
                    yield return Coro.Wait(1);
                    ContinueMove();
                    yield return Coro.Wait(_waitAttackAnimTime - 1);
                    _waitAttackCor = null;
                }
                else
                {
                    yield return Coro.Wait(_waitAttackAnimTime);
                    ContinueMove();
                    _waitAttackCor = null;

                }
            }
        }

        /// <summary>
        /// Launches attackNum weapons from the first attackNum shot positions, which must hold at
        /// least that many. Zero does nothing. The end point is the soldier's position when the
        /// attack starts, so the weapons fly to where the soldier was.
        /// </summary>
        IEnumerator EnemyAttack(int attackNum,float attackThrowTime)
        {
            if (attackNum == 0)
            {
                yield break;
            }
            var totalPos = dataProxy.EnemyWeaponShotPos;
            List<Transform> trans = new List<Transform>();
            for (int i = 0; i < attackNum; i++)
            {
                trans.Add(totalPos[i]);
            }
            Vector3 endPos = dataProxy.Soldier.position;
            Facade.SendNotification("weaponpartcmds_choose_weapon", attackNum);
            float intervalTime;
            if (dataProxy.isBenBen)
            {
                intervalTime = 0.8f;
            }
            else
            {
                intervalTime = 0.2f;
            }

           
            // The delay passed in is the wind-up time, so the weapons leave as the throw animation
            // releases them.
            yield return Coro.Wait(attackThrowTime);
            Facade.SendNotification("weaponpartcmds_move_weapon", trans, endPos, 1.5f);
            yield return Coro.Wait(intervalTime);
            if (dataProxy.isFirstMonsterAttack)
            {
                // The dodge target covers 0.8 on each side of the soldier's x. For example, x = 1
                // gives the range (0.2, 1.8).
                dataProxy.targetX = new Vector2(dataProxy.Soldier.position.x - .8f, dataProxy.Soldier.position.x + .8f);
                Facade.SendNotification("finalfightcmds_final_fight_weapon_guidance");
                Facade.SendNotification("weaponpartcmds_stop_weapon_move");
                Facade.SendNotification("enemypartcmds_enemy_set_is_guide", true);
                Facade.SendNotification("soldierpartcmds_guidance_out_weapon_area_d");
            }
        }

        /// <summary>
        /// Stops the looping walk sound if it is playing and pauses the patrol tween. ContinueMove
        /// later builds a new tween instead of resuming this one.
        /// </summary>
        public void StopMove()
        {
            if (Audio.Sound.GetInfo("finalfight.seg/audio/sound/sfxcgboss01003.ogg") != null)
            {
                Audio.Sound.GetInfo("finalfight.seg/audio/sound/sfxcgboss01003.ogg").Stop(false, true);
            }
            _moveT?.Pause();
        }

        /// <summary>
        /// Guidance freeze: stops movement and sets the animator speed to 0. Release clears
        /// _waitAttackCor so that the restarted SkillCor can launch a new stage-0 attack.
        /// </summary>
        public void SetIsGuide(bool isGuide)
        {
            if (isGuide)
            {
                StopMove();
                _anim.speed = 0f;
            }
            else
            {
                _waitAttackCor = null;
                BeginSkill();
                ContinueMove();
                _anim.speed = 1f;
            }
        }

        /// <summary>
        /// The patrol stays stopped while the first guide is active.
        /// </summary>
        public void ContinueMove()
        {
            if (dataProxy.isFirstGuide)
            {
                return;
            }

            MoveLeftOrRight();
        }

        /// <summary>
        /// Guide-only move to the fixed x = 1.5 over 0.8 s, then back to idle.
        /// </summary>
        public void GuideMoveRight()
        {
            _anim.SetTrigger("moveright");
            transform.DOMoveX(1.5f, 0.8f).SetEase(Ease.Linear).SetLink(transform.gameObject).OnComplete(() =>
            {
                _anim.SetTrigger("idle");
            });
        }
        
        /// <summary>
        /// Patrols by moving to the opposite side of x = 0 by a random 0–3 units. Duration is (|x|
        /// + offset) × moveSpeed / 5: at x = 2 with offset 1 and moveSpeed 5, the boss moves to x =
        /// -1 in 3 s. OnComplete calls this method again, so the patrol continues until the tween
        /// is paused or killed.
        /// </summary>
        void MoveLeftOrRight()
        {
            Vector3 currentPosition = transform.position;
            float randomOffset = UnityEngine.Random.Range(0f, 3f);
            var moveDuration = (Mathf.Abs(currentPosition.x) + randomOffset) *
                dataProxy.CurrentLevelData.enemyData.moveSpeed / 5;
            float x;

            if (currentPosition.x >= 0)
            {
                x = -randomOffset;
                _anim.SetTrigger("moveleft");
            }
            else
            {
                x = randomOffset;
                _anim.SetTrigger("moveright");
            }

            // The walk sound starts only when it is not already playing, which prevents stacking
            // it on each leg.
            if (Audio.Sound.GetInfo("finalfight.seg/audio/sound/sfxcgboss01003.ogg") == null)
            {
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01003.ogg", true);
            }
            // Any earlier tween is killed so that only one patrol tween drives the transform.
            if (_moveT != null)
            {
                _moveT.Kill();
            }

            _moveT = transform.DOMoveX(x, moveDuration).SetEase(Ease.Linear).SetLink(transform.gameObject).OnComplete(MoveLeftOrRight);
        }

        /// <summary>
        /// Pressing V or C sets the skin shader's _Direction vector to one of two fixed values.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.V))
            {
                _shineSkinMat.SetVector("_Direction",new Vector4(-0.5f,0,0,1));
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                _shineSkinMat.SetVector("_Direction",new Vector4(0,0,0,1));
            }
        }

        /// <summary>
        /// Plays the howl effects. After one second it adds the ground effect and a 0.3 s camera
        /// shake, then plays the same sound four times at 0.2 s intervals, checking the widget is
        /// still alive before each step.
        /// </summary>
        public async void ShowScream()
        {
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            EffectManager.ShowHolders("BearHowlSpecialEffects", gameObject);
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            EffectManager.ShowHolders("BearHowlSpecialEffects_di", gameObject);
            if (dataProxy == null || dataProxy.MainCam == null || IsDisposed)
            {
                return;
            }
            dataProxy.MainCam.DOShakePosition(0.3f,0.5f,10, 90,true).SetLink(dataProxy.MainCam.gameObject);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01049.ogg");
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01049.ogg");
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01049.ogg");
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
            if (gameObject == null||IsDisposed)
            {
                return;
            }
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01049.ogg");
        }
        
        /// <summary>
        /// Stage-change performance, started without awaiting from NextPerform. Stage 1 screams;
        /// the non-isBenBen variant also shows a UI overlay, loaded and placed under the UI root,
        /// hidden, adjusted to the screen aspect, then shown from 1 s to 1.5 s. Stage 2 plays the
        /// nervous animation with a voice line and a sound.
        /// </summary>
        async void BeginHard(int angryType)
        {
            switch (angryType)
            {
                case 1:
                    _anim.SetTrigger("scream");
                    if (dataProxy.isBenBen)
                    {
                        Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01051.ogg");
                    }
                    else
                    {
                        Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01036.ogg");
                        EffectManager.ShowHolders("TurtleDemonStrationEffect", gameObject);
                        IRes<GameObject> res =
                            AppCore.Res.Load<GameObject>(
                                FindObject("Enemy/Parent1/汉字@呆呆大魔王_NOani_0/TurtleDemonStrationUiEffect",
                                    transform).transform.GetComponent<EffectHolder>().Address);
                        // The overlay is instantiated under the UI root rather than under the
                        // boss, so it is placed by UI coordinates.
                        GameObject prefab = UnityEngine.Object.Instantiate(res.Result, AppCore.UI.UIRoot.transform);
                        prefab.SetActive(false);
                        string aspectInfo = ChineseCharacterUtility.GetAspectInfo();
                        prefab.GetComponent<EffectIdentity>().UseTransformInfo(aspectInfo);
                        await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
                        if (!IsDisposed && prefab != null)
                        {
                            prefab.SetActive(true);
                        }
                        await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
                        if (gameObject == null || IsDisposed)
                        {
                            return;
                        }
                        prefab.SetActive(false);
                        prefab = null;
                    }
                    break;
                case 2:
                    if (dataProxy.isBenBen)
                    {
                        EffectManager.ShowHolders("BearAnimationEffect", gameObject);
                    }
                    else
                    {
                        EffectManager.ShowHolders("TurtleAnimationEffect", gameObject);
                    }
                    _anim.SetTrigger("nervous");
                    Audio.Voice.Play(dataProxy.isBenBen
                        ? "finalfight.seg/audio/voice/vboss01023.ogg"
                        : "finalfight.seg/audio/voice/vboss01024.ogg");
                    Audio.Sound.Play(dataProxy.isBenBen
                        ? "finalfight.seg/audio/sound/sfxcgboss01022.ogg"
                        : "finalfight.seg/audio/sound/sfxcgboss01032.ogg");
                    break;
            }

            // For the non-isBenBen stage-1 case this runs only after the overlay's 1.5 s and is
            // skipped if the widget was disposed; every other case reaches it immediately.
            StopMove();
            PlayIdle();
        }
    }
}
