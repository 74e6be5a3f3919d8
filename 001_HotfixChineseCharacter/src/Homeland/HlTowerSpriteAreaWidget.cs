/*
 * Controls one placement slot in the tower scene that can hold a single sprite widget. The slot
 * starts empty. GenerateSprite fills it and registers the id with HlChallengeTowerProxy, and
 * DestroyCurrentSprite clears it again. The dead state is kept in _isDead and mirrored in the
 * proxy's dead list, so a sprite regenerated from that list appears already dead. Background
 * visuals depend on the performance level: normal levels fade the area particle material, while
 * Low toggles and fades a shadow mesh instead. Timed effects use DOTween sequences linked to their
 * objects so that they end when those objects are destroyed.
 */
using System;
using Animancer;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = System.Random;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerSpriteAreaWidget : BaseWidget
    {
        public bool IsEmpty { get; private set; } = true;
        public string CurrentSpriteId { get; private set; }
        private Transform _spriteParent;
        private bool _isDead;
        private Material _areaMaterial;
        private Material _shadowMaterial;
        private HlChallengeTowerProxy _towerProxy;
        private HlTowerSceneSpriteWidget _sprite;
        private GameObject _emptyEffect;
        private GameObject _areaEffect;
        private GameObject _hitEffect;
        private GameObject _putEffect;
        private GameObject _shadowObj;
        
        protected HlTowerSpriteAreaWidget(Transform transform) : base(transform) { }
        
        protected override void Initialize()
        {
            base.Initialize();
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy));
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The effect objects are looked up by child name under this slot, except the hit
            // effect, which sits under the sprite parent.
            _emptyEffect = BaseView.FindObject("添加精灵", transform);
            _areaEffect = BaseView.FindObject("友方阵营特效_Holder", transform);
            _putEffect = BaseView.FindObject("通用变身效果01_Holder", transform);
            _spriteParent = BaseView.FindObject("角色", transform).transform;
            _shadowObj = BaseView.FindObject("角色/影子", transform);
            _hitEffect = BaseView.FindObject("精灵受击反馈特效_Holder", _spriteParent); 
        }
        
        public void ShowEmptyEffect()
        {
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02004.ogg");
            EmptyEffectSwitch(true);
        }

        public async UniTask GenerateSprite(string spriteId, GameObject sprite, bool isFromSpriteBar = true)
        {
            // The id is added to the proxy's show list before loading starts; DestroyCurrentSprite
            // removes it again.
            _towerProxy.AddShowSprite(spriteId);
            IsEmpty = false;
            CurrentSpriteId = spriteId;
            EmptyEffectSwitch(false);
            _sprite = AddWidget<HlTowerSceneSpriteWidget>(sprite.transform);
            // Sprites that do not come from the sprite bar are made non-interactive before their
            // data loads.
            if(!isFromSpriteBar) _sprite.SetSpriteIsCanInteractive(false);
            // Cancellation is suppressed, so the await returns normally instead of throwing; the
            // IsDisposed check then stops work on a slot that was torn down during loading.
            await _sprite.InitSpriteData(CurrentSpriteId, isFromSpriteBar).SuppressCancellationThrow();
            if (IsDisposed) return;
            // If the proxy already lists this id as dead, the slot goes straight to the dead look
            // with a zero-length fade and skips the appear sounds and effects.
            if (_towerProxy.CheckSpriteIsHasDeadList(spriteId))
            {
                FastDead();
            }
            else
            {
                _sprite.ShowSprite();//角色可以安心出现了
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02007.ogg");
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02008.ogg");
                AreaEffectSwitch(true);
                PutEffectSwitch(true);
            }
        }
        
        public void DestroyCurrentSprite(bool isReStart)
        {
            // The id is removed from the proxy while CurrentSpriteId still holds it, before the
            // field is cleared.
            _towerProxy.RemoveShowSprite(CurrentSpriteId);
            CurrentSpriteId = null;
            _sprite.Dispose(true);
            _sprite = null;
            IsEmpty = true;
            // On a restart the empty-slot prompt stays hidden; otherwise it is shown to invite a
            // new placement.
            if (isReStart)
            {
                EmptyEffectSwitch(false);
            }
            else
            {
                EmptyEffectSwitch(true);
            }
            AreaEffectSwitch(false);
            ShowFullEffect();
            PutEffectSwitch(false);
            ResetDead();
        }

        public bool CheckDead()
        {
            return _isDead;
        }

        public void SetSpriteIsCanInteractive(bool enable)
        {
            _sprite?.SetSpriteIsCanInteractive(enable);
        }
        
        private void ResetDead()
        {
            _isDead = false;
            AppCore.Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy)).RemoveDeadSprite(CurrentSpriteId);
        }

        private void SetDead()
        {
            _isDead = true;
            AppCore.Facade.GetProxy<HlChallengeTowerProxy>(nameof(HlChallengeTowerProxy)).AddDeadSprite(CurrentSpriteId);
        }

        private void FastDead()
        {
            SetDead();
            HideFullEffect(0);
            _sprite?.SetTransparentMaterialDis(0f);
        }

        //受击, 隐藏区域
        public float PlayHit()
        {
            // Marks the slot dead, fades the background out over 1.5 seconds, and returns whatever
            // length the sprite's hit animation reports.
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02020.ogg");
            SetDead();
            ShowHitEffect();
            HideFullEffect(1.5f);
            return _sprite.PlayHited();
        }

        public void PlayHappy2()
        {
            if(_isDead) return;
            // Plays the happy animation, waits for the length it returns, then goes back to idle;
            // dead sprites are skipped.
            DOTween.Sequence().AppendInterval(_sprite.PlayHappy2(true)).AppendCallback(PlayIdle).SetLink(_sprite.gameObject);
        }

        private void CheckGetMat()
        {
            // Each material is fetched only once and then cached: normal performance takes the
            // first child's particle renderer material if the area effect has children, and Low
            // takes the shadow mesh material.
            if (_areaMaterial == null && Perf.Overall != PerfLevel.Low)
            {
                if (_areaEffect.transform.childCount > 0)
                {
                    _areaMaterial = _areaEffect.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().material;
                }
            }
            else if (_shadowMaterial == null && Perf.Overall == PerfLevel.Low)
            {
                _shadowMaterial = _shadowObj.GetComponent<MeshRenderer>().material;
            }
        }

        private void ShowFullEffect()
        {
            CheckGetMat();
            // The area material wins whenever it is cached; the return stops the shadow from also
            // being faded. The restore is instant: tint alpha goes to 1, or shadow alpha to 0.353.
            if (_areaMaterial != null)
            {
                _areaMaterial.DOFade(1f, "_TintColor", 0f).SetLink(this.gameObject);
                return;
            }
            
            if (_shadowMaterial != null)
            {
                _shadowMaterial.DOFade(0.353f, 0f).SetLink(this.gameObject);
            }
        }

        private void HideFullEffect(float duration = 1.5f)
        {
            CheckGetMat();
            if (_areaMaterial != null)
            {
                // The fade length comes from the caller; FastDead passes 0 so the area vanishes
                // immediately.
                _areaMaterial.DOFade(0f, "_TintColor", duration).SetLink(this.gameObject);
                return;
            }
            
            if (_shadowMaterial != null)
            {
                _shadowMaterial.DOFade(0f, duration).SetLink(this.gameObject);
            }
        }

        public float PlayHappy2(bool isSound)
        {
            return _sprite.PlayHappy2(isSound);
        }

        public void PlayIdle()
        {
            _sprite.PlayIdle(0.25f);
        }

        public void HideSprite()
        {
            _sprite.gameObject.SetActive(false);
        }

        public void ReBorn() //复活
        {
            // Revival restores the sprite's normal state, then scales it from zero to full size
            // over 0.15 seconds before restoring the background.
            _sprite.ShowSprite();
            AreaEffectSwitch(true);
            ResetDead();
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02032_1.ogg");
            var sprite = _sprite.transform;
            _sprite.ResetNormalState();
            sprite.localScale = Vector3.zero;
            sprite.gameObject.SetActive(true);
            sprite.DOScale(Vector3.one, 0.15f).OnComplete(() =>
            {
                ShowFullEffect();
                // The timeout delay is the value PlayHappy2 returns, so idle begins when the happy
                // animation ends.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _sprite.PlayIdle(0.25f); }, _sprite.PlayHappy2(true));
            }).SetLink(sprite.gameObject);
        }
        
        ///<summary> 变身效果 </summary>
        private void PutEffectSwitch(bool enable)
        {
            // Hiding first and killing transform tweens lets a repeated call restart the effect
            // cleanly; when enabled, it hides itself again after 1.5 seconds.
            EffectManager.HideHolders(_putEffect.name, _putEffect);
            if (enable)
            {
                _putEffect.transform.DOKill();
                EffectManager.ShowHolders(_putEffect.name, _putEffect);
                DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
                {
                    EffectManager.HideHolders(_putEffect.name, _putEffect);
                }).SetLink(_putEffect);
            }
        }

        ///<summary> 引导单位生成的空特效提示 </summary>
        private void EmptyEffectSwitch(bool enable)
        {
            _emptyEffect.SetActive(enable);
        }

        public Transform GetSpriteParent()
        {
            return _spriteParent;
        }

        public HlTowerSceneSpriteWidget GetCurrentSprite()
        {
            return _sprite;
        }

        ///<summary> 背景区域生成的特效 </summary>
        private void AreaEffectSwitch(bool enable)
        {
            // At Low performance the shadow object stands in for the area effect, and the area
            // effect is left untouched.
            if (Perf.Overall == PerfLevel.Low)
            {
                _shadowObj.SetActive(enable);
                return;
            }
            _areaEffect.SetActive(enable);
        }

        ///<summary> 精灵受击时的特效 </summary>
        private void ShowHitEffect()
        {
            // The hit effect is shown for one second, then hidden by a sequence linked to its
            // object.
            EffectManager.ShowHolders(_hitEffect.name, _hitEffect);
            DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
            {
                EffectManager.HideHolders(_hitEffect.name, _hitEffect);
            }).SetLink(_hitEffect);
        }
    }

}
