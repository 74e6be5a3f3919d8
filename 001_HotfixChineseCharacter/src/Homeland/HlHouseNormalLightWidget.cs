/*
 * Toggles a star lamp's lit effect on each completed tap. The press plays a click sound. The
 * release sends a hide trigger and flips the effect and _isOpen, with an extra sound when
 * lighting. It then bobs the object down 0.2 over 0.15 and back up 0.2 over 0.1, with the collider
 * disabled until the bob finishes.
 */
using App;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 灯光
    /// </summary>
    public class HlHouseNormalLightWidget : HlHouseNormalClickToolBaseWidget
    {
        private BoxCollider _boxCollider;

        private bool _isOpen;

        private GameObject _lightEffect;

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            _isClicking = false;
            base.ClickUp(data);

            HouseProxy.SendHideTrigger("厨房_星星灯");

            // The effect object is found, and its holders shown, lazily on the first completed
            // tap.
            if (_lightEffect == null)
            {
                _lightEffect = BaseView.FindObject("汉字主版本-精灵之家-厨房-框架-星星灯/星星灯点亮效果_Holder", transform);
                App.Main.EffectManager.ShowHolders(_lightEffect.name, _lightEffect);
            }

            if (_isOpen)
            {
                _lightEffect.SetActive(false);
                _isOpen = false;
            }
            else
            {
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01056.ogg", false);
                _lightEffect.SetActive(true);
                _isOpen = true;
            }

            _boxCollider.enabled = false;
            // Both moves are relative and of equal size, so the lamp ends where it started.
            // SetLink ties each tween to the GameObject, so DOTween kills it when the object is
            // destroyed.
            transform.DOLocalMoveY(-0.2f, 0.15f).SetRelative().SetEase(Ease.OutQuad).OnComplete(() =>
            {
                transform.DOLocalMoveY(0.2f, 0.1f).SetRelative().SetEase(Ease.InQuad).OnComplete(() =>
                {
                    _boxCollider.enabled = true;
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        protected HlHouseNormalLightWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
