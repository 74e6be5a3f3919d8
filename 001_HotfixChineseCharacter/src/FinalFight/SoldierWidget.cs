/*
 * Drives one soldier in the final fight. Init loads a character prefab and wraps it as a
 * FinalFightLeadingCharacter. It then moves the effect holders found by InitFinder under that
 * character, and from then on the other methods play animations through the wrapper. Attack runs
 * the NormalAttack coroutine, which fires a bullet by detaching WeaponEffect into the world and
 * tweening it forward; _normalAttackCor allows one shot at a time. BeHit lowers _spriteHeart,
 * sends notifications and starts HitAction, which either ends the hit or, at zero, plays a
 * fall-and-relive sequence, with _isDying and _hasDead gating both.
 */
namespace Hotfix.ChineseCharacter.FinalFight
{
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class SoldierWidget : BaseWidget
    {
        private FinalFightDataProxy _dataProxy;
        /// <summary>
        /// Remaining hit points, seeded from the level's soldier heartNum in Init and only ever
        /// lowered by BeHit.
        /// </summary>
        private int _spriteHeart;
        /// <summary>
        /// Parent that WeaponEffect is reset under before each shot. It is captured on the first
        /// NormalAttack, after SetEffectParent has already moved WeaponEffect under the character.
        /// </summary>
        private Transform _oriParent;
        /// <summary>
        /// The widget's own parent at Init; the bullet is moved here while flying so its tween is
        /// not dragged along by the soldier.
        /// </summary>
        private Transform _otherParent;

        public bool isCanAttack = true;
        /// <summary>
        /// Handle of the running NormalAttack coroutine; non-null means a shot is in flight, and
        /// Attack then starts no other.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _normalAttackCor;
        /// <summary>
        /// Set at the start of the relive sequence in HitAction and not cleared in this class, so
        /// the die notification and the relive run at most once per widget.
        /// </summary>
        private bool _hasDead;
        /// <summary>
        /// True from the lethal BeHit until the relive sequence ends; BeHit ignores hits meanwhile.
        /// </summary>
        private bool _isDying;
        public bool nextStateBeInvisible = false;
        public Animator Anim { get; private set; }
        public Transform SoldierWeaponPoint { get; private set; }
        public GameObject SoldierFightModel { get; private set; }
        public GameObject SoldierNormalModel { get; private set; }
        private FinalFightLeadingCharacter _leadingCharacterWidget;
        public Transform WeaponEffect { get; private set;}
        public GameObject VertigoEffect { get; private set;}
        public GameObject Shadow { get; private set;}
        public List<GameObject> EffectList{ get; private set;}
        public GameObject VertigoEffectHolder{ get; private set; }
        public GameObject ChangeModelEffect{ get; private set;}

        public const string AB = @"finalfight.seg/prefab/soldier.prefab";

        /// <summary>
        /// Async void, so callers cannot await it, and the character and effect parents may not
        /// exist yet right after Init returns. InitFinder's lookups must already be done, because
        /// SetEffectParent reads them.
        /// </summary>
        public async void Init()
        {
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
      
            _spriteHeart = _dataProxy.CurrentLevelData.soldierData.heartNum;
            _otherParent = transform.parent;

            await CreateCharacter();
            SetEffectParent();
            _leadingCharacterWidget.FaceCharacter.transform.localEulerAngles = Vector3.zero;
            _leadingCharacterWidget.Character.transform.localEulerAngles = new Vector3(0, 0, 0);
            _leadingCharacterWidget.FightCharacter.transform.localEulerAngles = new Vector3(0, 180, 0);
            // Grows the widget to unit scale over 0.5 s after a 0.1 s delay; SetLink kills the
            // tween together with the GameObject.
            transform.DOScale(1, 0.5f).SetDelay(0.1f).SetLink(gameObject);

        }
        /// <summary>
        /// Loads with the widget's Token and turns cancellation into a flag. It returns without
        /// building anything if the widget was disposed, the load was cancelled or nothing loaded.
        /// </summary>
        private async UniTask CreateCharacter()
        {
            var (isCanceled, res) = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/character/newprotagonist.prefab", Token).AsUniTask().SuppressCancellationThrow();
            if (IsDisposed || isCanceled || res.Result == null) return;
            var character = GameObject.Instantiate(res.Result, transform);
            _leadingCharacterWidget = AddWidget<FinalFightLeadingCharacter>(character.transform);
            _leadingCharacterWidget.Init();
            // Runs after the wrapper's Init, because it reads the wrapper's Character and
            // FightCharacter.
            GetTransform();
        }

        /// <summary>
        /// Stops the shot coroutine, hides every bullet child and kills the forward tween, leaving
        /// WeaponEffect wherever it was when cancelled.
        /// </summary>
        public void CancelNormalAttack()
        {
            if (_normalAttackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_normalAttackCor);
                _normalAttackCor = null;
            }
            for (int i = 0; i < WeaponEffect.childCount; i++)
            {
                WeaponEffect.GetChild(i).gameObject.SetActive(false);
            }
            WeaponEffect.DOKill();
        }

        public void LastAttack()
        {
            gameObject.SetActive(false);
            isCanAttack = false;
            CancelNormalAttack();
        }

        public void Idle()
        {
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_原地发射待机, @"finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim");
        }
        public void PlayLeftShoot()
        {
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_左发射, @"finalfight.seg/animancer/多宝_boss熊战斗_左发射.anim", true, 0.25f, Animancer.FadeMode.FixedSpeed);
        }
        public void PlayRightShoot()
        {
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_右发射, @"finalfight.seg/animancer/多宝_boss熊战斗_右发射.anim", true, 0.25f, Animancer.FadeMode.FixedSpeed);
        }
        public void ResetShoot()
        {
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_原地发射待机, @"finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim");
        }

        public void PlayAttack()
        {
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_原地发射待机, @"finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim");
        }

        public void Attack()
        {
            // Fires only for attack type 0 and only when no earlier shot is still running;
            // NormalAttack clears the handle at its end.
            if(!isCanAttack) return;
            if(_dataProxy.soldierAttackType == 0 && _normalAttackCor == null)
            {
                _normalAttackCor = ChineseCharacterUtility.StartCor(NormalAttack());
            }
        }

        /// <summary>
        /// One shot lasts 1.06 s: 0.56 s of trajectory effect, then 0.5 s of flight matching the
        /// DOMoveZ length, then the vanish effect.
        /// </summary>
        private IEnumerator NormalAttack()
        {
            // Stop then show restarts the holder even if it is still playing from a previous shot.
            App.Main.EffectManager.StopHolders("多宝发射子弹效果_弹道", WeaponEffect.gameObject);
            App.Main.EffectManager.ShowHolders("多宝发射子弹效果_弹道", WeaponEffect.gameObject);
            yield return Coro.Wait(0.56f);
            if (null == _oriParent) {
				_oriParent = WeaponEffect.parent;
			}
            WeaponEffect.gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders("BulletVanishingEffectSpecialEffect", WeaponEffect.gameObject);
            WeaponEffect.GetChild(0).gameObject.SetActive(false);
            WeaponEffect.GetChild(1).gameObject.SetActive(false);
            // Reparenting to _oriParent before setting localPosition puts the bullet at the same
            // offset from the character on every shot, wherever the last shot ended.
            WeaponEffect.SetParent(_oriParent);
            WeaponEffect.localPosition = new Vector3(0, 0.6f, -0.84f);
            // Switching the bullet and its first two children back on after the reset shows them
            // fresh for this shot.
            WeaponEffect.gameObject.SetActive(true);
            WeaponEffect.GetChild(0).gameObject.SetActive(true);
            WeaponEffect.GetChild(1).gameObject.SetActive(true);
            // SetParent keeps the world position by default, so the bullet starts at the muzzle
            // offset and then moves independently of the soldier.
            WeaponEffect.SetParent(_otherParent);
      
            Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01034.ogg", false);
			// World Z target 4 over 0.5 s, linear; SetLink ties the tween to the bullet object.
			WeaponEffect.DOMoveZ(4, 0.5f).SetEase(Ease.Linear).SetLink(WeaponEffect.gameObject); 
            App.Main.EffectManager.HideHolders("多宝发射子弹效果_施法", gameObject);
            App.Main.EffectManager.ShowHolders("多宝发射子弹效果_施法", gameObject);

            yield return Coro.Wait(0.5f);
            // On arrival the flying children are hidden and the third child is shown in their
            // place.
            WeaponEffect.GetChild(0).gameObject.SetActive(false);
            WeaponEffect.GetChild(1).gameObject.SetActive(false);
            WeaponEffect.GetChild(2).gameObject.SetActive(true);
            
            App.Main.EffectManager.HideHolders("BulletVanishingEffectSpecialEffect", WeaponEffect.gameObject);
            App.Main.EffectManager.ShowHolders("BulletVanishingEffectSpecialEffect", WeaponEffect.gameObject);
            // Clearing the handle lets the next Attack call start a new shot.
            if (_normalAttackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_normalAttackCor);
                _normalAttackCor = null;
            }
        }

        public void WaitWeapon()
        {
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_剧情战斗_变身前动作, @"finalfight.seg/animancer/多宝_剧情战斗_变身前动作.anim");
        }

        /// <summary>
        /// Switches to the fight model. Anim now points at FightCharacter's Animator instead of
        /// Character's, as set in GetTransform, and FaceCharacter turns 180 degrees to match the
        /// 180-degree FightCharacter set in Init.
        /// </summary>
        public void ChangeModel()
        {
            Anim = _leadingCharacterWidget.FightCharacter.GetComponent<Animator>();
            SoldierNormalModel.SetActive(false);
            _leadingCharacterWidget.FaceCharacter.transform.localEulerAngles = new Vector3(0, 180, 0);
            _leadingCharacterWidget.SetFightState();
            SoldierFightModel.SetActive(true);
            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_原地发射待机, @"finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim");
        }

        private void ShowBeHitEffect()
        {
            // soldierBeHitType is set by whatever caused the hit; TurtleShellWidget, for example,
            // sets 1 just before hitting. Each case hides then shows its holder to restart it,
            // only type 0 also plays a sound, and any other value shows nothing.
            switch(_dataProxy.soldierBeHitType)
            {
                case 0:
                    App.Main.EffectManager.HideHolders("通用受击02", gameObject);
                    App.Main.EffectManager.ShowHolders("通用受击02", gameObject);
                    Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01010.ogg", false);
                    break;
                case 1:
                    App.Main.EffectManager.HideHolders("通用受击01", gameObject);
                    App.Main.EffectManager.ShowHolders("通用受击01", gameObject);
                    break;
                case 2:
                    App.Main.EffectManager.HideHolders("ShieldHitEffect", gameObject);
                    App.Main.EffectManager.ShowHolders("ShieldHitEffect", gameObject);
                    break;
                case 3:
                    App.Main.EffectManager.HideHolders("UniversalWaterballoonHitEffect", gameObject);
                    App.Main.EffectManager.ShowHolders("UniversalWaterballoonHitEffect", gameObject);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// num is the damage. With _spriteHeart at 3, BeHit(2) leaves 1 and HitAction later sends
        /// hit_end. A further BeHit(2) reaches -1, sends the stop and die notifications and sets
        /// _isDying.
        /// </summary>
        public void BeHit(int num, bool isShowBeHitEffect = true)
        {
            if(_isDying || nextStateBeInvisible) return;
            _spriteHeart -= num;
            AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_hit", num);
            if (isShowBeHitEffect) 
                ShowBeHitEffect();

            _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_普通受击, @"finalfight.seg/animancer/多宝_boss熊战斗_普通受击.anim");
            if (_spriteHeart <= 0)
            {
                // The stop-attack notification and IsRelive are set for every hit at or below
                // zero; die is sent only while the relive has not yet begun.
                AppCore.Facade.SendNotification("soldierpartcmds_soldier_die_stop_attack");
                if (!_hasDead) {
                    _isDying = true;

                    AppCore.Facade.SendNotification("soldierpartcmds_soldier_die");
                }
                _dataProxy.IsRelive = true;
            }
            // A HitAction is started for every accepted hit, so overlapping hits each finish with
            // their own notification.
            ChineseCharacterUtility.StartCor(HitAction());
        }

        private IEnumerator HitAction()
        {
            // Waits 1.36 s before checking the outcome, so any heart change from later hits in
            // that window is already counted.
            yield return Coro.Wait(1.36f);
        
            if(_spriteHeart > 0)
            {
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_hit_end");
            }
            else
            {
                // A second lethal HitAction, or one after the relive has run, stops here without
                // notifications.
                if(_hasDead) {
                    yield break;
                }
                // From here to relive_end takes 0.95 + 1.18 + 2.37 = 4.5 s, so 5.86 s after the
                // hit. _isDying stays true throughout, which keeps BeHit blocked.
                _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_原地发射待机, @"finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim");
                _hasDead = true;
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_stop_guidance");
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_relive_begin");
            
                App.Main.EffectManager.ShowHolders("通用眩晕效果01", gameObject);
                // The stun holder is shown, but its glow child, found in GetTransform, is switched
                // off.
                VertigoEffect.SetActive(false);
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01019.ogg", false);
                _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_剧情战斗_倒地, @"finalfight.seg/animancer/多宝_剧情战斗_倒地.anim");

                yield return Coro.Wait(0.95f);
                Audio.Voice.Play("finalfight.seg/audio/voice/vboss01004.ogg", false);
                App.Main.EffectManager.HideHolders("通用眩晕效果01", gameObject);

                yield return Coro.Wait(1.18f);
                App.Main.EffectManager.ShowHolders("通用变身效果01_场景层", gameObject);
                yield return Coro.Wait(2.37f);
                _leadingCharacterWidget.PlayAnima(CharacterAnimationType.多宝_boss熊战斗_原地发射待机, @"finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim");
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_hit_end");
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_guidance");
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_relive_end");
                _isDying = false;
            }
            
        }

        /// <summary>
        /// Stops the flight tween and hides the bullet, its second child and the vanish effect;
        /// _normalAttackCor is left untouched.
        /// </summary>
        public void ResetBullet()
        {
            WeaponEffect.DOKill();
            WeaponEffect.gameObject.SetActive(false);
            WeaponEffect.GetChild(1).gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders("BulletVanishingEffectSpecialEffect", WeaponEffect.gameObject);
        }

        /// <summary>
        /// Moves the holders under the character so they follow it. WeaponEffect is among them,
        /// which is why _oriParent later becomes the character's transform.
        /// </summary>
        private void SetEffectParent()
        {
            for(int i = 0; i < EffectList.Count; i++)
            {
                EffectList[i].transform.SetParent(_leadingCharacterWidget.transform);
            }
            ChangeModelEffect.transform.SetParent(_leadingCharacterWidget.Character.transform);
            VertigoEffectHolder.transform.SetParent(_leadingCharacterWidget.VertigoEffectParent.transform);
        }
   
        protected SoldierWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Name lookups under this widget, which must run before Init reparents them. The bullet
        /// parent is looked up twice, so WeaponEffect and EffectList's third entry are the same
        /// object.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            WeaponEffect = BaseView.FindObject("子弹弹道父物体", transform).transform;
            
            Shadow = BaseView.FindObject("影子", transform);
            EffectList = new List<GameObject>();
            EffectList.Add(BaseView.FindObject("受击父物体02", transform));
            EffectList.Add(BaseView.FindObject("多宝发射子弹效果_施法", transform));
            EffectList.Add(BaseView.FindObject("子弹弹道父物体", transform));
            VertigoEffectHolder = BaseView.FindObject("通用眩晕效果01", transform);
            ChangeModelEffect = BaseView.FindObject("多宝变身前效果1", transform);
      
        }

        /// <summary>
        /// Caches parts of the loaded character. The glow object is looked up between ShowHolders
        /// and HideHolders, while its holder is shown, because its path runs through the holder's
        /// clone.
        /// </summary>
        private void GetTransform()
        {
            Anim = _leadingCharacterWidget.Character.GetComponent<Animator>();
            SoldierWeaponPoint = BaseView.FindObject("pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2", _leadingCharacterWidget.FightCharacter.transform).transform;
            SoldierFightModel = _leadingCharacterWidget.FightCharacter;
            SoldierNormalModel = _leadingCharacterWidget.Character;
            App.Main.EffectManager.ShowHolders("通用眩晕效果01", gameObject);
            VertigoEffect = BaseView.FindObject("通用眩晕效果01/通用眩晕效果01(Clone)/effect/Eff_glow", transform);
            App.Main.EffectManager.HideHolders("通用眩晕效果01", gameObject);
        }
    }
}
