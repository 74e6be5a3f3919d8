/*
 * Drives the boss enemy of a unit exam: it picks one of two boss models, plays its entrance,
 * reacts to hits and runs tiered attacks. InitFinder locates both boss roots, and Init must then
 * run before ShowEnemy, BeHit or Attack, because those rely on the proxy, animator and props that
 * Init caches. Attack strength is chosen by comparing the proxy's remaining enemyHeartNum with two
 * thresholds. Hit and attack results go back to other parts of the app through facade
 * notifications, after delays taken from the current animation clip. The _isAttack flag is shared
 * by both paths, so a hit never restarts the animator while an attack plays.
 */
using System;
using Babybus.CodingTools;
using Babybus.Evo.InformationSave;
using Babybus.Evo.SubAppSys;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class ExamEnemyWidget : BaseWidget
    {
        public GameObject Benben { get; private set; }
        public GameObject Daidai { get; private set; }
        
        /// <summary>
        /// Cached in Init from the app facade; every later method reads the boss choice and heart
        /// count from it.
        /// </summary>
        private UnitExamProxy _unitExamProxy;
        
        /// <summary>
        /// Holds the water-bomb curve move started by NormalAttack, so OnDispose can destroy it.
        /// </summary>
        private CurveMover _weaponMove;

        private Animator _anim;
        private GameObject _currentBoss;
        private GameObject _djChili;
        private GameObject _djChiliSoldier;

        private Transform _waterBombWeapon;
        /// <summary>
        /// Counts Attack calls that arrive while an attack is still running; the count is reset to
        /// zero when a new attack starts.
        /// </summary>
        private int _attackCount;
        private GameObject _djWaterbomb;

        /// <summary>
        /// Length of the clip playing on animator layer 0, read right after a trigger is set and
        /// then used as a wait time.
        /// </summary>
        private float _currentClipLength;

        private Tween _delayTween;

        /// <summary>
        /// 攻击锁（是否正在攻击）
        /// </summary>
        private bool _isAttack;

        /// <summary>
        /// 正常攻击与中级攻击切换阈值
        /// </summary>
        private int _attackTypeLevel1;

        /// <summary>
        /// 中级攻击与高级攻击切换阈值
        /// </summary>
        private int _attackTypeLevel2;

        /// <summary>
        /// 资源路径
        /// </summary>
        public const string AB = "unitexam.seg/prefab/examenemy.prefab";

        protected ExamEnemyWidget(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            // Needs InitFinder to have run first; Benben and Daidai are only assigned there.
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");

            if (_unitExamProxy.IsBenBen)
            {
                _currentBoss = Benben;
                _djChili = _currentBoss.transform.Find("Chili")?.gameObject;
                _djChiliSoldier = _currentBoss.transform.Find("ChiliSoldier")?.gameObject;
            }
            else
            {
                _currentBoss = Daidai;
                // The water-bomb launch point is searched under the model's first child, the same
                // child that holds the Animator.
                _waterBombWeapon = FindObject("挂点_1/GameObject", _currentBoss.transform.GetChild(0)).transform;
                _djWaterbomb = _currentBoss.transform.Find("WaterBomb")?.gameObject;
            }

            _currentBoss.SetActive(true);
            _anim = _currentBoss.transform.GetChild(0).GetComponent<Animator>();

            // With a free map the thresholds are 4 and 2, otherwise 6 and 3, so the stronger
            // attacks start at fewer remaining hearts.
            _attackTypeLevel1 =  _unitExamProxy.IsHaveFreeMap ? 4 : 6;
            _attackTypeLevel2 =  _unitExamProxy.IsHaveFreeMap ? 2 : 3;
        }

        public void ShowEnemy()
        {
            // Restores the transform info stored under "origin" and hides the chili-soldier prop,
            // clearing what the last round left behind.
            gameObject.transform.SetTransformInfo("origin");
            SetPropActive(false);
            gameObject.SetActive(true);
            if (null != _anim) _anim.enabled = true;
            Audio.Sound.Play(_unitExamProxy.IsBenBen
                ? "unitexam.seg/audio/sound/sfxcgboss01060.ogg"
                : "unitexam.seg/audio/sound/sfxcgboss01080.ogg");
            if (_unitExamProxy.IsBenBen)
            {
                EffectPlayer.Play("熊出场特效");
            }
            else
            {
                EffectPlayer.Play("龟出场特效");
            }

            _unitExamProxy.FirstEnterVoice();
            // Clears the attack lock, so a new appearance can start an attack even if the previous
            // delay was cancelled before it could clear the lock.
            _isAttack = false;
        }

        /// <summary>
        /// hittype picks the effect, the sounds and the "hit" animation trigger; any other value
        /// skips the switch but still sets the trigger "hit" plus that number.
        /// </summary>
        public async UniTask BeHit(int hittype = 1)
        {
            _currentClipLength = 0;
            // The blood UI is always told to remove one unit, whatever the hit type.
            AppCore.Facade.SendNotification("examenemypartcmds_hit_enemy_blood_ui", 1);
            var attack = "hit" + hittype;
            switch (hittype)
            {
                case 1:
                    EffectPlayer.Play("boss基础受击反馈特效");
                    Audio.Sound.Play(_unitExamProxy.IsBenBen
                        ? "unitexam.seg/audio/sound/sfxcgboss01067.ogg"
                        : "unitexam.seg/audio/sound/sfxcgboss01104.ogg");
                    Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01107.ogg");
                    break;
                case 2:
                    EffectPlayer.Play("boss导弹受击反馈特效");
                    Audio.Sound.Play(_unitExamProxy.IsBenBen
                        ? "unitexam.seg/audio/sound/sfxcgboss01069.ogg"
                        : "unitexam.seg/audio/sound/sfxcgboss01105.ogg");
                    break;
                case 3:
                    EffectPlayer.Play("boss高级受击反馈特效");
                    Audio.Sound.Play(_unitExamProxy.IsBenBen
                        ? "unitexam.seg/audio/sound/sfxcgboss01067.ogg"
                        : "unitexam.seg/audio/sound/sfxcgboss01106.ogg");
                    // For Benben the heavy hit adds a second sound 0.1 s later; the tween is
                    // linked to this widget's GameObject.
                    if (_unitExamProxy.IsBenBen) _delayTween = DOVirtual.DelayedCall(0.1f, () => { Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01071.ogg"); }).SetLink(gameObject);
                    break;
            }

            // The extra randomly chosen sound and the answer panel at the end only happen while
            // the enemy still has hearts.
            if (_unitExamProxy.enemyHeartNum > 0)
            {
                Audio.Sound.Play(Random.Range(0, 2) > 0
                    ? "unitexam.seg/audio/sound/sfxcgboss01109.ogg"
                    : "unitexam.seg/audio/sound/sfxcgboss01110.ogg");
            }

            // While an attack animation runs, the hit trigger is skipped so the attack is not cut
            // off, though the effects and sounds above still play.
            if (null != _anim && !_isAttack) _anim.SetTrigger(attack);
            if (null != _anim) _currentClipLength = GetCurrentClipLength();
            // The await is suppressed on cancellation; the IsDisposed check below stops the method
            // from touching a disposed widget.
            await UniTask.Delay(TimeSpan.FromSeconds(_currentClipLength), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed) return;
            if (_unitExamProxy.enemyHeartNum > 0)
            {
                AppCore.Facade.SendNotification("unitexamcmds_show_answer_panel");
            }
        }

        public async UniTaskVoid Attack()
        {
            // Re-entry guard: a call during a running attack is only counted and starts nothing.
            if (_isAttack)
            {
                _attackCount++;
                return;
            }
            _attackCount = 0;
            _currentClipLength = 0;
            int index = 1;
            var feedbacktime = 0f;
            SetPropActive(false);
            // Tier example without a free map (thresholds 6 and 3): 7 hearts gives a normal
            // attack, 4 to 6 intermediate, 3 or fewer advanced.
            if (_unitExamProxy.enemyHeartNum > _attackTypeLevel1)
            {
                index = NormalAttack(out feedbacktime);
            }
            else if (_unitExamProxy.enemyHeartNum > _attackTypeLevel2)
            {
                index = IntermediateAttack(out feedbacktime);
            }
            else
            {
                index = AdvancedAttack(out feedbacktime);
            }
            if (null != _anim && !_isAttack) _anim.SetTrigger("attack" + index);
            if (null != _anim && !_isAttack) _currentClipLength = GetCurrentClipLength();
            _isAttack = true;
            // The tier methods set a fixed time for when the hit lands; if it were zero, the clip
            // length would be used instead.
            if (feedbacktime == 0) feedbacktime = _currentClipLength;
            var isCancel = false;
            isCancel = await UniTask.Delay(TimeSpan.FromSeconds(feedbacktime), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed || isCancel) return;
            // Tells listeners the soldier is hit, passing the attack tier (1 to 3) and the lock
            // state.
            AppCore.Facade.SendNotification("unitexamcmds_soldier_hit",index,_isAttack);
            // The lock is held for one more clip length after the hit, so the total lock time is
            // the feedback time plus the clip length.
            isCancel = await UniTask.Delay(TimeSpan.FromSeconds(_currentClipLength), cancellationToken: Token).SuppressCancellationThrow();
            // On cancel or dispose the method returns with _isAttack still true; ShowEnemy clears
            // it.
            if (IsDisposed || isCancel) return;
            _isAttack = false;
        }

        /// <summary>
        /// Uses only layer 0 and its first clip info; returns 0 when no clip is playing, which
        /// turns the waits into zero delays.
        /// </summary>
        private float GetCurrentClipLength()
        {
            var infos = _anim.GetCurrentAnimatorClipInfo(0);
            return infos.Length > 0 ? infos[0].clip.length : 0f;
        }

        /// <summary>
        /// Only the chili-soldier prop is toggled; for Daidai it is null and nothing happens.
        /// </summary>
        private void SetPropActive(bool isActive = false)
        {
            if(_djChiliSoldier != null) _djChiliSoldier.SetActive(isActive);
        }

        private int NormalAttack(out float feedbacktime)
        {
            feedbacktime = 0.8f;
            if (_unitExamProxy.IsBenBen)
            {
                // Hiding before playing restarts the effect if it is still showing from an earlier
                // attack.
                EffectPlayer.Hide("笨笨大魔王丢辣椒特效");
                EffectPlayer.Play("笨笨大魔王丢辣椒特效");
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01072.ogg");
                feedbacktime = 0.83f;
            }
            else
            {
                if (_djWaterbomb.transform.childCount > 0)
                {
                    EffectPlayer.Destroy("BOSS水弹攻击特效");
                }

                // The bomb starts at the launch point and flies after a 0.5 s wind-up, aimed 0.8
                // units above the soldier.
                _djWaterbomb.transform.position = _waterBombWeapon.position;
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    _djWaterbomb.SetActive(true);
                   EffectPlayer.Hide("BOSS水弹攻击特效");
                    EffectPlayer.Play("BOSS水弹攻击特效");
                    Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01082.ogg");
                    _weaponMove = CurveMover.Move(_djWaterbomb,
                        _unitExamProxy.Soldier.position + new Vector3(0f, 0.8f, 0f), Vector3.up, 0.3f, () =>
                        {
                            // When the flight ends, every child of the bomb's first grandchild is
                            // hidden except the last two; with 5 children, indices 0 to 2 are
                            // hidden.
                            if (_djWaterbomb.transform.childCount > 0)
                            {
                                var child = _djWaterbomb.transform.GetChild(0);
                                for (var i = 0; i < child.GetChild(0).childCount - 2; i++)
                                {
                                    child.GetChild(0).GetChild(i).gameObject.SetActive(false);
                                }
                            }
                        });
                }).SetLink(_djWaterbomb);
            }

            return 1;
        }

        private int IntermediateAttack(out float feedbacktime)
        {
            feedbacktime = 1.6f;
            if (_unitExamProxy.IsBenBen)
            {
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01074.ogg");
                EffectPlayer.Hide("辣椒爆炸特效");
                // For Benben the chili soldier is shown at once; its explosion effect and sound
                // follow 1.3 s later, and the soldier hit comes at 1.6 s.
                if(null != _djChiliSoldier) _djChiliSoldier.SetActive(true);
                DOVirtual.DelayedCall(1.3f, () =>
                {
                    Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01076.ogg");
                    EffectPlayer.Play("辣椒爆炸特效");
                }).SetLink(_djChiliSoldier);
            }
            else
            {
                feedbacktime = 1.1f;
                EffectPlayer.Hide("boss发射龟刺弹效果");
                EffectPlayer.Play("boss发射龟刺弹效果");
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01085.ogg");
            }

            return 2;
        }

        private int AdvancedAttack(out float feedbacktime)
        {
            // The resulting timing is 1 s for Benben and 0.3 s for Daidai; the 0.5 s default is
            // replaced in both branches.
            feedbacktime = 0.5f;
            if (_unitExamProxy.IsBenBen)
            {
                EffectPlayer.Hide("笨笨大魔王丢火球特效");
                EffectPlayer.Play("笨笨大魔王丢火球特效");
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01078.ogg");
                feedbacktime = 1f;
            }
            else
            {
                feedbacktime = 0.3f;
                EffectPlayer.Hide("boss龟吐水柱");
                EffectPlayer.Play("boss龟吐水柱");
                Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01088.ogg");
            }

            return 3;
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // Both boss roots are found here; Init later activates only one of them.
            Benben = FindObject("Enemy/parent", transform);
            Daidai = FindObject("Enemy/Parent1", transform);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Destroys the curve move so it cannot keep moving the bomb after the widget is gone.
            if (_weaponMove != null) UnityEngine.Object.Destroy(_weaponMove);
        }
    }
}
