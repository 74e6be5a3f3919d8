/*
 * Runs an aromatherapy machine in the house that starts or stops a smoke effect, a sound and a
 * subtitle on each tap, and that must first be unlocked by paying flowers. InitFurniture caches
 * the smoke object and collider, awaits the base setup, then registers the widget with HouseProxy.
 * While locked, the broken model is shown and a released click goes to CheckFlowerUnlock. Once
 * flowers are paid, ReduceFlowerCallBack swaps in the normal model and plays the interaction.
 * PlayInteractive shares _isSmoke, _audioPlaybackInfo and _waitSmokeEffectTween with a 5-second
 * sequence that ends the smoke on its own.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Aud;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseAromatherapyMachineWidget : HlHouseFurnitureBaseWidget
    {
        private BoxCollider _boxCollider;
        private GameObject _smokeEffect;
        private IAudioPlaybackInfo _audioPlaybackInfo;
        /// <summary>
        /// True while the smoke effect is showing; it is flipped by each tap and also by the
        /// 5-second timeout callback.
        /// </summary>
        private bool _isSmoke;
        /// <summary>
        /// Pending 5-second sequence that turns the smoke off; a second tap kills it so its
        /// callback cannot flip _isSmoke a second time.
        /// </summary>
        private Tween _waitSmokeEffectTween;


        /// <summary>
        /// HouseProxy registration happens only after the awaited base initialisation has finished.
        /// </summary>
        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            _smokeEffect = BaseView.FindObject("正常/汉字主版本-精灵之家-卧室-睡觉区域-香薰/香薰机冒烟特效", transform);
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            await base.InitFurniture(newShowUnlockTool, unlockTool);
            HouseProxy.AddToolMissionFurniture(this);
            _checkBoxCollider = transform.GetComponent<BoxCollider>();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveInteractiveState(gameObject);
        }

        /// <summary>
        /// The await can outlast the widget, so IsDisposed is checked before touching child
        /// objects; the result is that the broken model is shown and the normal one hidden.
        /// </summary>
        protected override async UniTask SetFlowerState(int price)
        {
            await base.SetFlowerState(price);
            if (IsDisposed) return;
            BaseView.FindObject("正常", transform).SetActive(false);
            BaseView.FindObject("破损", transform).SetActive(true);
        }


        /// <summary>
        /// A MaterialPropertyBlock tints the broken mesh's _Color without creating a separate
        /// material instance for that renderer.
        /// </summary>
        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            var materialPropertyBlock = new MaterialPropertyBlock();
            materialPropertyBlock.SetColor("_Color", color);
            BaseView.FindObject("破损/汉字主版本-精灵之家-卧室-睡觉区域-香薰-破损", transform).GetComponent<MeshRenderer>()
                .SetPropertyBlock(materialPropertyBlock);
        }

        /// <summary>
        /// DOKill stops any running scale tween, so the 1.2x press scale starts from the current
        /// scale; the press position is stored in _downPos.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            transform.DOKill();
            transform.DOScale(_oriScale * 1.2f, 0.125f).SetEase(Ease.Linear).SetLink(gameObject);
            _downPos = data.position;
        }

        /// <summary>
        /// Clicks that CheckIsIgnoreClick rejects, or that arrive while the flower unlock is
        /// showing, do nothing; a locked machine routes the click to the flower unlock instead of
        /// playing.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if (!opb) return;
            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position) || _isShowingFlowerUnlock) return;
            if (_isLock)
            {
                CheckFlowerUnlock();
                return;
            }

            PlayInteractive();
        }

        /// <summary>
        /// The collider is disabled for 1 second to block repeated taps. Example: a tap at t=0
        /// starts the smoke and _isSmoke becomes true; with no further tap the sequence hides it at
        /// t=5, but a tap at t=2 kills the sequence, stops the sound and sets _isSmoke back to
        /// false.
        /// </summary>
        private void PlayInteractive()
        {
            if (HouseProxy.CheckTargetMissionTypeSprite(toolName))
            {
                Log.Info("完成火车任务");
                HouseProxy.RecoverFlowerToolToTempMiss(this);
            }

            _boxCollider.enabled = false;
            if (_isSmoke)
            {
                Facade.SendNotification("homelandspritehousecmds_hide_subtitle", toolName);
                EffectManager.HideHolders("香薰机冒烟特效", _smokeEffect);
                _waitSmokeEffectTween?.Kill();
                _audioPlaybackInfo.Stop();
                _audioPlaybackInfo = null;
            }
            else
            {
                _audioPlaybackInfo = Audio.Sound.Play(
                    "homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01147.ogg");
                Facade.SendNotification("homelandspritehousecmds_show_subtitle", toolName
                    , transform.position + new Vector3(-0.2f, 0, 0), true, true, 1.5f, true);
                EffectManager.ShowHolders("香薰机冒烟特效", _smokeEffect);
                // The callback flips _isSmoke itself, because the toggle below runs only at tap
                // time; without it, the next tap would try to stop a sound already cleared to
                // null.
                _waitSmokeEffectTween = DOTween.Sequence().AppendInterval(5).AppendCallback(() =>
                {
                    _isSmoke = !_isSmoke;
                    EffectManager.HideHolders("香薰机冒烟特效", _smokeEffect);
                    Facade.SendNotification("homelandspritehousecmds_hide_subtitle", toolName);
                    _audioPlaybackInfo = null;
                }).SetLink(gameObject);
            }

            // This flip follows both branches, so the test above always reads the state from
            // before this tap.
            _isSmoke = !_isSmoke;
            transform.DOScale(1.2f * _oriScale, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            // The pop-out lasts 0.3 s, then after a matching 0.3 s delay the widget settles back
            // to _oriScale with an OutBack overshoot.
            transform.DOScale(_oriScale, 0.7f).SetDelay(0.3f).SetEase(Ease.OutBack).SetLink(gameObject);
            Facade.GetProxy<HomelandProxy>("HomelandProxy").ReadToolName(toolName, HlBuildingType.精灵之家);
            HouseProxy.SendInteractive(toolName, false);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => _boxCollider.enabled = true, 1);
        }

        /// <summary>
        /// The cost trail's start is the flower bar position shifted slightly left and up. It is
        /// projected to screen space by the world camera, then back to world space through the UI
        /// camera, with z set to 0 so the point lies on the UI plane.
        /// </summary>
        protected override void PlayFlowerEnough()
        {
            base.PlayFlowerEnough();
            Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            var startPos = _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position +
                new Vector3(-0.16f, 0.05f, 0));
            startPos = UI.UICamera.ScreenToWorldPoint(startPos);
            startPos.z = 0;
            Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _flowerTagBaseWight.price, startPos,
                "精灵之家道具", _flowerTagBaseWight);
        }

        /// <summary>
        /// After payment the unlock is recorded and _isLock is cleared. After 0.1 s the normal
        /// model replaces the broken one and PlayInteractive runs, so unlocking also starts the
        /// smoke at once.
        /// </summary>
        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            Facade.GetProxy<GameProxy>("GameProxy")
                .AddUnlockToolData(toolName, HlToolType.精灵之家道具, true, false);
            _isLock = false;
            ShowNewEffect(transform.position + Vector3.down * 0.3f, 1.5f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,
                () =>
                {
                    BaseView.FindObject("正常", transform).SetActive(true);
                    BaseView.FindObject("破损", transform).SetActive(false);
                    SetNormalState();
                    PlayInteractive();
                }
                , 0.1f);
        }

        public override float ShowNew()
        {
            base.ShowNew();
            // The new-item effect plays at once, while SetNewState runs only after a 0.1 s
            // timeout.
            ShowNewEffect(transform.position, 2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetNewState, 0.1f);
            return 0.6f;
        }

        protected HlHouseAromatherapyMachineWidget(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
