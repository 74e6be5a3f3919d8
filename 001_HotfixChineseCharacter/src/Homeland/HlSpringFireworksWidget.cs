/*
 * A firecracker click widget. When a press accepted while interactive is released, it sends the 爆竹
 * hide trigger and runs the holder named GroundFireworksEffect_Holder through EffectManager. It
 * then plays one of three voice lines at random, plus a sound effect. The BoxCollider stays off
 * until a scene timeout lasting the sound's length has passed, so the lockout follows that sound
 * and not a fixed tween.
 */
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSpringFireworksWidget : HlHouseNormalClickToolBaseWidget
    {
        #region 生命周期

        protected HlSpringFireworksWidget(Transform transform) : base(transform)
        {
        }

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            // The effect holder is looked up by name under this object. Its name is used later as
            // the EffectManager key.
            _fireworksEffect=BaseView.FindObject("GroundFireworksEffect_Holder",transform);
        }


        #endregion

        #region 内部组件

        private GameObject _fireworksEffect;
        private BoxCollider _boxCollider;
        #endregion

        #region 事件监听

        protected override void ClickDown(PointerEventData data)
        {
            // Only a press accepted here arms _isClicking for ClickUp.
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            base.ClickUp(data);
            HouseProxy.SendHideTrigger("爆竹");
            _isClicking = false;
            // HideHolders is called first, so each click passes through a hide before ShowHolders
            // shows the holder again.
            EffectManager.HideHolders(_fireworksEffect.name,_fireworksEffect);
            EffectManager.ShowHolders(_fireworksEffect.name,_fireworksEffect);
            _boxCollider.enabled = false;
            // The integer form of Random.Range excludes its upper bound. It returns 0, 1 or 2, so
            // exactly one of the three cases plays.
            switch (Random.Range(0,3))
            {
                case 0:
                    Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01206.ogg", false);
                    break;
                case 1:
                    Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01207.ogg", false);
                    break;
                case 2:
                    Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01208.ogg", false);
                    break;
            }
            var audio = Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01137.ogg", false);
            
            // The timeout is registered on the current scene and waits audio.Length. A longer
            // sound keeps the collider off longer.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,(() =>
            {
                _boxCollider.enabled = true;
            }),audio.Length, true);
        }

        #endregion
    }
}
