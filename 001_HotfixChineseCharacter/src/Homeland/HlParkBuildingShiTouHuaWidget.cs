/*
 * Drives a park building that cycles through three flowers on successive clicks. The first click
 * shows one, each later click closes the current flower and shows the next, and the click after
 * the third closes it and starts over. _flowerIndex counts the flowers shown so far (0 to 3), and
 * _isPlaying marks that one stands settled. Clicks are blocked through every animation by turning
 * off both the collider and _isCanClick. When BecameInvisible fires for the lawn object, a settled
 * flower is hidden and the cycle resets, and each click reports the interaction through ParkProxy.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkBuildingShiTouHuaWidget : HlParkBuildingBaseWidget
    {
        private BoxCollider _boxCollider;
        private Animator[] _flowerAnimators;
        /// <summary>
        /// True only while a flower is fully shown and no transition is running; BecameInvisible
        /// resets the cycle only in that state.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Number of flowers shown so far, so the visible flower is at _flowerIndex - 1 and the
        /// next one to show is at _flowerIndex.
        /// </summary>
        private int _flowerIndex;
        /// <summary>
        /// Length in seconds of a show animation; closing waits 80 percent of it, which is 1.072 s.
        /// </summary>
        private float _flowerTime = 1.34f;

        protected HlParkBuildingShiTouHuaWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(ParkAreaType parkAreaType, bool isLock, bool isNewGet = false)
        {
            await base.InitFurniture(parkAreaType, isLock, isNewGet);
            SetInteractiveState(gameObject);
        }

        public override async UniTask SetNormalState()
        {
            // Hides an object looked up two levels above this building, under
            // transform.parent.parent.
            BaseView.FindObject("场景/汉字主版本-公园-石头花-草坪01-影子遮罩", transform.parent.parent).SetActive(false);
            SetIsCanClick(true);

            _boxCollider = gameObject.GetComponent<BoxCollider>();
            _flowerAnimators = new Animator[3];
            _flowerAnimators[0] = BaseView.FindObject("汉字@石头花_蓝花_NOani_0", transform).GetComponent<Animator>();
            _flowerAnimators[1] = BaseView.FindObject("汉字@石头花_红花_NOani_0", transform).GetComponent<Animator>();
            _flowerAnimators[2] = BaseView.FindObject("汉字@石头花_紫花_NOani_0", transform).GetComponent<Animator>();

            // Registers BecameInvisible on the lawn object; OnDispose removes the same handler.
            GameObjectExtensions.HandleOnBecameInvisibleEvent(BaseView.FindObject("汉字主版本-公园-石头花-草坪01", transform), BecameInvisible);

            await base.SetNormalState();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            GameObjectExtensions.UnHandleOnBecameInvisibleEvent(BaseView.FindObject("汉字主版本-公园-石头花-草坪01", transform), BecameInvisible);
        }

        private void BecameInvisible()
        {
            if (_isPlaying)
            {
                _isPlaying = false;
                // At index 3 the visible flower is the last one; otherwise it sits at index - 1.
                if (_flowerIndex >= _flowerAnimators.Length)
                {
                    _flowerAnimators[_flowerAnimators.Length - 1].gameObject.SetActive(false);
                }
                else
                {
                    _flowerAnimators[_flowerIndex - 1].gameObject.SetActive(false);
                }
                _flowerIndex = 0;
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }

            base.ClickDown(data);
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            transform.DOScale(_oriScale * 1.1f, 0.125f).SetLink(gameObject);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position))
            {
                return;
            }

            ParkProxy.SendInteractive(BuildingType.公园_石头花.ToString());
            _boxCollider.enabled = false;
            _isCanClick = false;
            // Chooses by index: at 3 (all shown) it closes the last flower and restarts, at 0 it
            // shows the first, and at 1 or 2 it swaps to the next.
            if (_flowerIndex >= _flowerAnimators.Length)
            {
                HideFlower();
                return;
            }

            if (_flowerIndex == 0)
            {
                ShowNewFlower();
                return;
            }

            ChangeFlower();
        }

        private void HideFlower()
        {
            _isPlaying = false;
            PlayHideSound();
            _flowerAnimators[_flowerAnimators.Length - 1].SetTrigger("关掉");
            // After the close trigger has played for 1.072 s, the flower is deactivated, the count
            // goes back to 0 and clicks are allowed again.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _flowerAnimators[_flowerAnimators.Length - 1].gameObject.SetActive(false);
                _flowerIndex = 0;
                _boxCollider.enabled = true;
                _isCanClick = true;
            }, _flowerTime * 0.8f);
        }

        private void ShowNewFlower()
        {
            PlayShowSound();
            _flowerAnimators[_flowerIndex].gameObject.SetActive(true);
            // The index and click state update only after the show animation, so a second click
            // can't start a transition halfway through a show.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _isPlaying = true;
                _flowerIndex++;
                _boxCollider.enabled = true;
                _isCanClick = true;
            }, _flowerTime);
        }

        /// <summary>
        /// Example from index 1: the blue flower at 0 gets "关掉", the red flower at 1 is activated
        /// 1.072 s later, and 1.34 s after that the blue one is deactivated and the index becomes
        /// 2.
        /// </summary>
        private void ChangeFlower()
        {
            // Cleared at once, so a BecameInvisible call during the swap does not reset the index
            // in the middle of the transition.
            _isPlaying = false;
            PlayHideSound();
            _flowerAnimators[_flowerIndex - 1].SetTrigger("关掉");
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                PlayShowSound();
                _flowerAnimators[_flowerIndex].gameObject.SetActive(true);
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _flowerAnimators[_flowerIndex - 1].gameObject.SetActive(false);
                    _isPlaying = true;
                    _flowerIndex++;
                    _boxCollider.enabled = true;
                    _isCanClick = true;
                }, _flowerTime);
            }, _flowerTime * 0.8f);
        }

        private void PlayShowSound()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06025.ogg");
        }

        private void PlayHideSound()
        {
            Audio.Sound.Play("homelandaudio.seg/homelandpark/audio/sound/sfxcgjld06027.ogg");
        }

        public override float ShowNew()
        {
            // Checks the placement point for obstacles and calls ShowNewEffect at this position,
            // then switches to the new state after 0.1 s; the caller receives a fixed 0.6.
            CheckPutPosIsExsitObstacle(transform.position, 1f);
            ShowNewEffect(transform.position, 2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                SetNewState();
            }, 0.1f);

            return 0.6f;
        }
    }
}
