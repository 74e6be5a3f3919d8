/*
 * A clickable potted plant. Releasing a press plays a sound, fires its animation trigger, and
 * plays a second sound half a second later. The collider is off for one second, so repeated taps
 * wait for the animation.
 */
using System.Data.Common;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalPenZaiWidget : HlHouseNormalClickToolBaseWidget
    {
        private Animator _animator;
        private BoxCollider _boxCollider;

        public override void InitTool()
        {
            base.InitTool();
            _animator =transform.GetComponent<Animator>();
            _boxCollider =transform.GetComponent<BoxCollider>();
        }

        protected override void ClickDown(PointerEventData data)
        {
            // Only a press that passes the interaction check sets _isClicking, which ClickUp needs
            // before it does anything.
            if(!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking=true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            _isClicking=false;
            base.ClickUp(data);
            HouseProxy.SendHideTrigger("卧室_盆栽");
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // The collider stays off until the one-second timeout below, so taps during the bounce
            // are ignored.
            _boxCollider.enabled = false;
            _animator.SetTrigger("跳动");
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                // The second sound is delayed 0.5 seconds so that it lines up with the animation
                // rather than the tap.
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01061.ogg", false);
            }, 0.5f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _boxCollider.enabled = true;
            },1f);
        }

        protected HlHouseNormalPenZaiWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
