/*
 * Living-room lamp that toggles its light effect on each completed click and dips briefly. The
 * press plays a sound and marks the click. The release sends a hide trigger, flips _isOpen,
 * toggles the effect and moves the lamp down and back up. The collider is off during that dip, so
 * a new click cannot stack a second dip on the same transform.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalBigLightWidget : HlHouseNormalClickToolBaseWidget
    {
        private BoxCollider _boxCollider;
        
        private bool _isOpen;
        private GameObject _lightEffect;
        private Transform _bigLightTrans;
        
        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            base.ClickDown(data);
            _isClicking = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Ignores releases whose press was turned away by CheckIsCanInteractive.
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            HouseProxy.SendHideTrigger("客厅_小灯");
            base.ClickUp(data);
            // The lamp transform and the effect holder are found and shown on the first release,
            // then reused.
            if (_lightEffect == null)
            {
                _bigLightTrans = FindObject("汉字主版本-精灵之家-客厅-灯", transform).transform;
                _lightEffect = FindObject("汉字主版本-精灵之家-客厅-灯/小灯点亮效果_Holder", transform);
                App.Main.EffectManager.ShowHolders("小灯点亮效果_Holder", _lightEffect);
            }

            if (_isOpen)
            {
                _lightEffect.SetActive(false);
                _isOpen = false;
            }
            else
            {
                _lightEffect.SetActive(true);
                _isOpen = true;
            }
            
            // Turned back on only when the second tween completes.
            _boxCollider.enabled = false;
            // Relative moves: down 0.15 over 0.15 s, then up 0.15 over 0.1 s, ending at the
            // starting height. SetLink ties each tween to the lamp object's lifetime.
            _bigLightTrans.DOLocalMoveY(-0.15f, 0.15f).SetRelative().SetEase(Ease.OutQuad).OnComplete(() =>
            {
                _bigLightTrans.DOLocalMoveY(0.15f, 0.1f).SetRelative().SetEase(Ease.InQuad).OnComplete(() =>
                {
                    _boxCollider.enabled = true;
                }).SetLink(_bigLightTrans.gameObject);
            }).SetLink(_bigLightTrans.gameObject);
        }

        protected HlHouseNormalBigLightWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
