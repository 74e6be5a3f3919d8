/*
 * Switches a flower between open and closed on each completed tap. A release sends a hide trigger
 * to the house proxy and plays a click sound. It then fires the close trigger, or it opens the
 * flower and plays one of three random sounds. The collider is disabled for the whole sequence and
 * re-enabled by a 1.667 timeout, which blocks taps while the animation runs.
 */
using System;
using static Hotfix.AppCore;
using ILRuntime.Redstone;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 厨房抽油烟机花
    /// </summary>
    public class HlHouseNormalFlowerWidget : HlHouseNormalClickToolBaseWidget
    {
        private Animator _flowerAnima;
        private BoxCollider _boxCollider;

        /// <summary>
        /// Tracks which trigger the next tap fires; it starts false, so the first tap opens the
        /// flower.
        /// </summary>
        private bool _isOpen;

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = gameObject.GetComponent<BoxCollider>();
            _flowerAnima = gameObject.GetComponent<Animator>();
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Ignores a release whose press was rejected by CheckIsCanInteractive.
            if (!_isClicking) return;
            _isClicking = false;
            base.ClickUp(data);

            HouseProxy.SendHideTrigger("厨房_抽油烟机花");

            _boxCollider.enabled = false;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            if (_isOpen)
            {
                _flowerAnima.SetTrigger("关花");
                _isOpen = false;
            }
            else
            {
                // On the first opening the Animator is only enabled and runs from its entry state.
                // Later openings fire the 开花 trigger instead.
                if (!_flowerAnima.enabled)
                {
                    _flowerAnima.enabled = true;
                }
                else
                {
                    _flowerAnima.SetTrigger("开花");
                }

                _isOpen = true;
                PlayFower();
            }

            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _boxCollider.enabled = true; }, 1.667f);
        }
        
        private void PlayFower()
        {
            var result = UnityEngine.Random.Range(0, 3); // 范围是[0, 3)，包含0，不包含3
            // Random.Range gives 0, 1 or 2, each about a third of the time; 2 falls through to
            // default.
            switch (result)
            {
                case 0:
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01074.ogg", false);
                    break;
                case 1:
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01075.ogg", false);
                    break;
                default:
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01076.ogg", false);
                    break;
            }
        }

        protected HlHouseNormalFlowerWidget(Transform transform) : base(transform)
        {
        }
    }
}
