/*
 * Runs a soldier character in a unit exam battle. Init loads a shared protagonist prefab,
 * instantiates it under this widget, wraps it in a NewProtagonistWidget and caches its head bone;
 * Init must finish before the other methods can use the character. ShowCharacter resets state from
 * UnitExamProxy. Attack picks one of three timed attack sequences, and BeHit and BeDie react to
 * damage. Each animation call returns a duration that PlayIdle uses to schedule one delayed return
 * to the idle loop. Attacks report a hit level of 1, 2 or 3 to other code through Facade
 * notifications.
 */
using UnityEngine;
using Animancer;
using App;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using static Hotfix.AppCore;
using System;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class ExamSoldierWidget : BaseWidget
    {
        public const string AB = "unitexam.seg/prefab/examsoldier.prefab";
        private UnitExamProxy _unitExamProxy;
        private Transform _oriParent;
        /// <summary>
        /// The single pending return-to-idle call, replaced each time PlayIdle runs and killed on
        /// death or disposal.
        /// </summary>
        private Tween _delayTween;
        /// <summary>
        /// Stops BeDie from running twice; ShowCharacter clears it.
        /// </summary>
        private bool _isDie;
        private bool _isDying;
        /// <summary>
        /// Set from Attack until the idle call fires; while it is set, BeHit skips the hit
        /// animation and voice so the attack animation keeps playing.
        /// </summary>
        private bool _isAttack;
        /// <summary>
        /// Copied from the proxy in ShowCharacter and lowered by one on each BeHit.
        /// </summary>
        private int _soldierHeartNum;
        private NewProtagonistWidget _newProtagonistWidget;
        private Transform _headTram;

        public GameObject WeaponEffect { get; private set; }
        public GameObject IntermediateMissile { get; private set; }
        public GameObject HeadEfeect { get; private set; }

        protected ExamSoldierWidget(Transform transform) : base(transform)
        {
        }

        public async UniTaskVoid Init()
        {
            _unitExamProxy = Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
            await CreateCharacter();
            // The search starts from the character that CreateCharacter just instantiated, so it
            // must run after the await.
            _headTram = BaseView.FindObject("pelvis/Spine1/Spine2/ribcage/Neck1/head", _newProtagonistWidget.Character.transform).transform;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WeaponEffect = BaseView.FindObject("子弹弹道父物体", transform);
            IntermediateMissile = BaseView.FindObject("IntermediateMissile", transform);
            HeadEfeect = BaseView.FindObject("HeadEfeect", transform);
        }

        public void ShowCharacter()
        {
            // Restoring the count from the proxy lets a soldier that is shown again start with
            // full hearts.
            _soldierHeartNum = _unitExamProxy.soldierHeartNum;
            PlayIdle();
            // Hides the effect that BeDie turns on.
            EffectManager.HideHolders("HeadEfeect", HeadEfeect);
            _isDie = false;
            _isAttack = false;
            gameObject.SetActive(true);
        }

        public void Attack(int rightNum = 0)
        {
            _isAttack = true;

            // A rightNum of 3 or 6 chooses the stronger attacks, and any other value falls through
            // to the normal one; for example, 0 or 4 both give NormalAttack.
            switch (rightNum)
            {
                case 3:
                    IntermediateAttack().Forget();
                    break;
                case 6:
                    AdvancedAttack().Forget();
                    break;
                default:
                    NormalAttack().Forget();
                    break;
            }
        }

        private async UniTaskVoid NormalAttack()
        {
            // The parent and all its children are hidden first so that a bullet effect left over
            // from the previous attack starts again from an inactive state.
            WeaponEffect.gameObject.SetActive(false);
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01066.ogg");
            var time = _newProtagonistWidget.PlayAnima(RoleAnimationType.多宝_boss战斗_基础攻击,
                "unitexam.seg/animancer/多宝_boss战斗_基础攻击.anim", true, 0.25f);
            PlayIdle(time);
            for (int i = 0; i < WeaponEffect.transform.childCount; i++)
            {
                WeaponEffect.transform.GetChild(i).gameObject.SetActive(false);
            }
            // SuppressCancellationThrow returns true when Token is cancelled, so the sequence
            // stops quietly instead of throwing.
            if(await UniTask.Delay(TimeSpan.FromSeconds(0.38f), cancellationToken: Token).SuppressCancellationThrow()) return;
            WeaponEffect.transform.localPosition = new Vector3(0.1f, 0.6f, -0.5f);
            WeaponEffect.gameObject.SetActive(true);

            // At 0.38 s children 0 and 1 appear, and at 0.88 s they give way to child 2 along with
            // a level-1 hit. The parent needs at least three children.
            WeaponEffect.transform.GetChild(0).gameObject.SetActive(true);
            WeaponEffect.transform.GetChild(1).gameObject.SetActive(true);
            EffectPlayer.Play("多宝基础攻击特效");
            if(await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow()) return;
            WeaponEffect.transform.GetChild(0).gameObject.SetActive(false);
            WeaponEffect.transform.GetChild(1).gameObject.SetActive(false);
            WeaponEffect.transform.GetChild(2).gameObject.SetActive(true);
            Facade.SendNotification("unitexamcmds_enemy_hit", 1);
        }

        private async UniTaskVoid IntermediateAttack()
        {
            var time = _newProtagonistWidget.PlayAnima(RoleAnimationType.多宝_boss战斗_中级攻击,
                "unitexam.seg/animancer/多宝_boss战斗_中级攻击.anim", true, 0.25f);
            PlayIdle(time);
            // Turning the missile off and then on restarts it even if it is still active from the
            // last attack.
            IntermediateMissile.SetActive(false);
            IntermediateMissile.SetActive(true);
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01068.ogg");
            EffectPlayer.Play("多宝导弹发射拖尾特效");
            EffectPlayer.Play("多宝导弹发射拖尾特效_起手");
            // The level-2 hit is sent 1 s after launch, and the missile is hidden 1 s after that.
            if(await UniTask.Delay(TimeSpan.FromSeconds(1f), cancellationToken: Token).SuppressCancellationThrow()) return;
            Facade.SendNotification("unitexamcmds_enemy_hit", 2);
            if(await UniTask.Delay(TimeSpan.FromSeconds(1f), cancellationToken: Token).SuppressCancellationThrow()) return;
            IntermediateMissile.SetActive(false);
        }

        private async UniTaskVoid AdvancedAttack()
        {
            var time = _newProtagonistWidget.PlayAnima(RoleAnimationType.多宝_boss战斗_高级攻击,
                "unitexam.seg/animancer/多宝_boss战斗_高级攻击.anim", true, 0.25f);
            PlayIdle(time);
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01070.ogg");
            EffectPlayer.Play("高级激光攻击特效");
            // The level-3 hit is sent 1 s after the laser starts.
            if(await UniTask.Delay(TimeSpan.FromSeconds(1f), cancellationToken: Token).SuppressCancellationThrow()) return;
            Facade.SendNotification("unitexamcmds_enemy_hit", 3);
        }

        public void BeHit(int hiteffect = 1, bool isEnemyAttack = true)
        {
            // The UI notification and the heart loss happen on every call, even when hiteffect is
            // outside 1 to 3 and no effect plays.
            Facade.SendNotification("examsoldierpartcmds_hit_soldier_blood_ui", 1);
            _soldierHeartNum--;
            switch (hiteffect)
            {
                case 1:
                    if (_unitExamProxy.IsBenBen)
                    {
                        EffectPlayer.Play("多宝辣椒受击特效");
                    }
                    else
                    {
                        EffectPlayer.Play("多宝水球受击反馈特效");
                        Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01083.ogg");
                    }

                    break;
                case 2:
                    // For hit level 2, only the non-IsBenBen case plays an effect.
                    if (!_unitExamProxy.IsBenBen)
                    {
                        EffectPlayer.Play("多宝炮弹受击反馈特效");
                        Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01083.ogg");
                    }

                    break;
                case 3:
                    if (_unitExamProxy.IsBenBen)
                    {
                        EffectPlayer.Play("多宝火球受击反馈特效");
                        Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01086.ogg");
                    }
                    else
                    {
                        EffectPlayer.Play("多宝水柱受击反馈特效");
                    }

                    break;
            }

            // During an attack, or for hits that are not enemy attacks, only the effects play and
            // the animation is left alone.
            if (_isAttack)
                return;
            if (!isEnemyAttack)
                return;
            // The upper bound of the integer Range is exclusive, so the result is 0, 1 or 2, one
            // value for each clip below.
            int hitClip = UnityEngine.Random.Range(0, 3);
            switch (hitClip)
            {
                case 0:
                    Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01073.ogg");
                    break;
                case 1:
                    Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01077.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01087.ogg");
                    break;
            }

            float waitTime = _newProtagonistWidget.PlayAnima(RoleAnimationType.多宝_boss战斗_受击,
                "unitexam.seg/animancer/多宝_boss战斗_受击.anim", true, 0.25f);
            // When the hit clip ends, PlayIdle also clears _isAttack.
            PlayIdle(waitTime);
        }

        public async UniTaskVoid BeDie()
        {
            if(_isDie) return;
            _isDie = true;
            // Killing the pending idle call stops it from replacing the death animation.
            _delayTween?.Kill();
            float waitTime = _newProtagonistWidget.PlayAnima(RoleAnimationType.多宝_boss战斗_死亡,
                "unitexam.seg/animancer/多宝_boss战斗_死亡.anim", true, 0.25f);
            // The sound and head effect start 0.5 s before the death clip ends. For a 2 s clip
            // they start at 1.5 s, and game over is sent at 2.5 s.
            if(await UniTask.Delay(TimeSpan.FromSeconds(waitTime - 0.5f), cancellationToken: Token).SuppressCancellationThrow()) return;
            Audio.Sound.Play("unitexam.seg/audio/sound/sfxcgboss01090.ogg");
            App.Main.EffectManager.PlayHolders("HeadEfeect", HeadEfeect);
            if(await UniTask.Delay(TimeSpan.FromSeconds(1f), cancellationToken: Token).SuppressCancellationThrow()) return;
            Facade.SendNotification("unitexamcmds_unit_exam_game_over");
        }

        private async UniTask CreateCharacter()
        {
            // Token can cancel the load; the tuple gives the cancel flag and the load handle.
            var (isCanceled, res) = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/character/newprotagonist.prefab", Token).AsUniTask().SuppressCancellationThrow();

            // If the widget was disposed, the load was cancelled or it returned nothing, nothing
            // is instantiated and _newProtagonistWidget stays unset.
            if(IsDisposed || isCanceled || res.Result == null) return;
            var protagonistAsset = Object.Instantiate(res.Result, transform);

            _newProtagonistWidget = AddWidget<NewProtagonistWidget>(protagonistAsset.transform);
            await _newProtagonistWidget.Init(true, true).SuppressCancellationThrow();
            protagonistAsset.SetLayer(8, true);
            _newProtagonistWidget.ShowCharacter(false,true);
        }

        private void PlayIdle(float waittime = 0f)
        {
            // Only one delayed idle call exists at a time; the latest animation duration decides
            // when idle starts.
            _delayTween?.Kill();
            // With the default waittime of 0, idle starts on the next tween update. SetLink ties
            // the tween to gameObject, so DOTween kills it when that object is destroyed.
            _delayTween = DOVirtual.DelayedCall(waittime, () =>
            {
                _isAttack = false;
                _newProtagonistWidget.PlayAnima(RoleAnimationType.多宝_boss战斗_持续攻击待机,
                    "unitexam.seg/animancer/多宝_boss战斗_持续攻击待机.anim", true, 0.25f);
            }).SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Killing the tween stops the idle callback from running on a disposed widget.
            _delayTween?.Kill();
        }
    }
}
