/*
 * Handles a candle piece of furniture that is switched between a lit and an extinguished effect by
 * clicking, and goes out by itself when its mesh becomes invisible. InitFurniture marks it
 * interactive, awaits the base setup, then looks up the two effect objects and the collider and
 * hooks the invisibility event. ClickDown and ClickUp share _isFire with BecameInvisible: an
 * unlocked click flips it, shows or hides the subtitle and blocks further clicks for one second.
 * While locked, a click starts the flower unlock instead, which ends in ReduceFlowerCallBack
 * replacing the broken model with the normal one.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    //蜡烛
    public class HlHouseCandleWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Also handed to the inherited _checkBoxCollider; ClickUp disables it for one second to
        /// block repeat clicks.
        /// </summary>
        private BoxCollider _boxCollider;
        private GameObject _candleFireEffect;
        private GameObject _candleExtinguishEffect;

        /// <summary>
        /// True while the lit effect is shown; flipped by every unlocked ClickUp and reset by
        /// BecameInvisible.
        /// </summary>
        private bool _isFire;

        protected HlHouseCandleWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            // SuppressCancellationThrow turns a cancelled base init into a result instead of an
            // exception, so the disposal check below still runs.
            var state = await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            
            // Stops the lookups if the widget was disposed while the base init was awaited.
            if (IsDisposed) return;
            _candleFireEffect = BaseView.FindObject("正常/蜡烛点亮效果", transform);
            _candleExtinguishEffect = BaseView.FindObject("正常/蜡烛熄灭效果", transform);
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            _checkBoxCollider = _boxCollider;
            
            // The candle mesh reports invisibility, so a lit candle is put out when it leaves the
            // view.
            BaseView.FindObject("正常/汉字主版本-精灵之家-卧室-睡觉区域-蜡烛", transform).HandleOnBecameInvisibleEvent(BecameInvisible);
        }
        

        /// <summary>
        /// Repeats the lit branch of ClickUp, but with no interaction message, tween or cooldown,
        /// and does nothing if the candle is already out.
        /// </summary>
        private void BecameInvisible()
        {
            if (_isFire)
            {
                AppCore.Facade.SendNotification("homelandspritehousecmds_hide_subtitle", toolName);
                EffectManager.ShowHolders("蜡烛熄灭效果", _candleExtinguishEffect);
                EffectManager.HideHolders("蜡烛点亮效果", _candleFireEffect);
                _isFire = false;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveInteractiveState(gameObject);
        }

        protected override async UniTask SetFlowerState(int price)
        {
            var state=await base.SetFlowerState(price).SuppressCancellationThrow();
            
            if (IsDisposed) return;
            // After the base flower state, the broken model is shown in place of the normal one.
            BaseView.FindObject("正常", this.transform).SetActive(false);
            BaseView.FindObject("破损", transform).SetActive(true);
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            // A property block sets _Color on this one renderer only, and only the broken mesh
            // gets the color.
            var mpb = new MaterialPropertyBlock();
            mpb.SetColor("_Color",color);
            BaseView.FindObject("破损/汉字主版本-精灵之家-卧室-睡觉区域-蜡烛破损", transform).GetComponent<MeshRenderer>()
                .SetPropertyBlock(mpb);
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // Kills running scale tweens so the 0.125 s grow to 1.2x starts cleanly instead of
            // fighting a release tween.
            transform.DOKill();
            transform.DOScale(_oriScale * 1.2f, 0.125f).SetEase(Ease.Linear).SetLink(gameObject); //放大蜡烛
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!opb) return;
            base.ClickUp(data);
            // Returns after base.ClickUp, so ignored clicks or a click during the flower unlock
            // change nothing.
            if (CheckIsIgnoreClick(data.position) || _isShowingFlowerUnlock) return;

            if (_isLock)
            {
                // A locked candle starts the flower unlock instead of toggling.
                CheckFlowerUnlock(true);
                return;
            }

            // Re-enabled by the one-second timeout at the end, so clicks in that window never
            // reach the candle.
            _boxCollider.enabled = false;
            HouseProxy.SendInteractive(toolName);

            // The effects follow the old value of _isFire: lit goes out, unlit is lit and shows a
            // subtitle offset (-0.2, 0.3, 0) from the candle.
            if (_isFire)
            {
                AppCore.Facade.SendNotification("homelandspritehousecmds_hide_subtitle", toolName);
                EffectManager.ShowHolders("蜡烛熄灭效果", _candleExtinguishEffect);
                EffectManager.HideHolders("蜡烛点亮效果", _candleFireEffect);
            }
            else
            {
                AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", toolName, transform.position + new Vector3(-0.2f, 0.3f, 0), true, true, 1.5f, true);
                EffectManager.HideHolders("蜡烛熄灭效果", _candleExtinguishEffect);
                EffectManager.ShowHolders("蜡烛点亮效果", _candleFireEffect);
            }

            _isFire = !_isFire;

            // Grows to 1.2x over 0.3 s, then the second tween waits 0.3 s and eases back over 0.7
            // s, ending at 1.0 s as the collider comes back.
            transform.DOScale(1.2f * _oriScale, 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOScale(_oriScale, 0.7f).SetEase(Ease.OutBack).SetDelay(0.3f).SetLink(gameObject);
            ReadToolName();
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _boxCollider.enabled = true; }, 1f, true);
        }

        protected override void PlayFlowerEnough()
        {
            base.PlayFlowerEnough();
            AppCore.Facade.SendNotification("homelandcmds_reduce_flower_title_flower_count", _flowerTagBaseWight.price);
            // The world point just left of and above the flower bar goes to screen space through
            // the main camera, then into UI world space with z set to 0.
            Vector3 guessFlowerPosInUi =
                _flowerTagBaseWight.MainCamera.WorldToScreenPoint(_flowerTagBaseWight.flowerBar.position +
                                                                  new Vector3(-0.16f, 0.05f, 0));
            guessFlowerPosInUi = AppCore.UI.UICamera.ScreenToWorldPoint(guessFlowerPosInUi);
            guessFlowerPosInUi.z = 0;
            AppCore.Facade.SendNotification("homelandcmds_play_cost_and_trail_effect", _flowerTagBaseWight.price,
                guessFlowerPosInUi,
                "精灵之家道具", _flowerTagBaseWight);
        }

        protected override void ReduceFlowerCallBack()
        {
            base.ReduceFlowerCallBack();
            _flowerTagBaseWight.IsEnableFlowerBar(false);
            // Records the tool as unlocked and clears _isLock, so later clicks toggle the candle.
            AppCore.Facade.GetProxy<GameProxy>("GameProxy").AddUnlockToolData(toolName, HlToolType.精灵之家道具, true);
            _isLock = false;
            ShowNewEffect(transform.position + Vector3.down * 0.3f, 1.5f);
            // After 0.1 s the normal model replaces the broken one and the normal state is set.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                BaseView.FindObject("正常", this.transform).SetActive(true);
                BaseView.FindObject("破损", transform).SetActive(false);
                SetNormalState();
                ReadToolName();
            }, 0.1f, true);
        }

        /// <summary>
        /// Starts the new effect at the candle, sets the new state 0.1 s later, and returns a fixed
        /// 0.6.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                SetNewState();
            }, 0.1f, true);
            return 0.6f;
        }
    }
}
