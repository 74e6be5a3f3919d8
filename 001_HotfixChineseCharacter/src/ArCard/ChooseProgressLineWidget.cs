/*
 * Drives a horizontal progress bar for the current gift tool and shows that tool's icon. The bar's
 * full width of 470 is split evenly over the proxy's process count. Init(view) must run before
 * InitProgress, because every other method reads _view. InitProgress snaps the bar to the saved
 * progress. CheckProgress works out the count after an addition and triggers an unlock.
 * AddProgress tweens the bar. The refresh effect is hidden whenever this GameObject is disabled.
 */
using System;
using DG.Tweening;
using UnityEngine;
using App.Main;
using static XPI.Res;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ChooseProgressLineWidget : BaseWidget
    {
        private ArCardCommonProxy _arCardCommonProxy;

        private UI_Wnd_ArCardChooseView _view;

        private int _curCount;
        private float _ones;

        private bool _isShowFirst;

        protected ChooseProgressLineWidget(Transform trans) : base(trans) { }

        protected override void Initialize()
        {
            base.Initialize();
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
            SetOnes();

            // The disable hook hides the refresh effect and stops its animator; OnDispose removes
            // the same hook.
            gameObject.HandleOnDisableEvent(OnDisable);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnDisableEvent(OnDisable);
        }

        private void OnDisable()
        {
            HideToolEffect();
        }

        private void SetOnes() 
        {
            // Width of one step, e.g. with a process count of 10 each step is 47 wide, so a
            // progress of 4 sets the bar to 188 by 48.
            _ones = 470f / _arCardCommonProxy.GetProcessCount();
        }

        public void Init(UI_Wnd_ArCardChooseView view)
        {
            _view = view;
        }

        public bool InitProgress(bool isInit)
        {
            // When the current tool is 空位, the whole progress area is hidden and false tells the
            // caller nothing is shown.
            if(_arCardCommonProxy.CurToolDes == HlToolDes.空位)
            {
                _view.ProgressParent.SetActive(false);
                return false;
            }

            // Recomputed here so the step width follows the proxy's count at the time the bar is
            // shown.
            SetOnes();
            ShowGift(_arCardCommonProxy.CurToolDes, isInit);
            _view.ProgressParent.SetActive(true);
            var progress = _arCardCommonProxy.GetGiftToolProgress();
            // The first-add hint is armed only for 厨房_家具_锅_换皮 at zero progress.
            _isShowFirst = _arCardCommonProxy.CurToolDes == HlToolDes.厨房_家具_锅_换皮 && progress == 0;
            SetProgress(progress);

            return true;
        }

        /// <summary>
        /// This is the only place _curCount changes; it sets the bar width directly, without a
        /// tween.
        /// </summary>
        private void SetProgress(int count)
        {
            _curCount = count;
            _view.Jin_du_tiao_RectTransform.sizeDelta = new Vector2(_ones * _curCount, 48);
        }

        /// <summary>
        /// This only computes the result and leaves _curCount and the bar alone. With a current
        /// count of 8 plus 3 and a total of 10, it reaches the total, so it returns 0, calls
        /// AddUnlockTool and sets isUnlock. With 3 plus 2 it returns 5 with no unlock.
        /// </summary>
        public int CheckProgress(int count, out bool isUnlock)
        {
            var progress = _curCount + count;

            if (progress >= _arCardCommonProxy.GetProcessCount())
            {
                progress = 0;
                _arCardCommonProxy.AddUnlockTool();
                isUnlock = true;
            }
            else
            {
                isUnlock = false;
            }

            return progress;
        }

        public void AddProgress(int count)
        {
            // The addition is clamped so the bar never grows past full, e.g. 8 plus 3 with a total
            // of 10 becomes 2 steps.
            if (_curCount + count > _arCardCommonProxy.GetProcessCount())
            {
                count = _arCardCommonProxy.GetProcessCount() - _curCount;
            }

            // 0.2 seconds per step, so 2 steps tween over 0.4 seconds; _curCount stays unchanged
            // here.
            var time = count * 0.2f;
            // SetLink ties the tween's lifetime to the Jin_du_tiao GameObject, so the tween is
            // killed if that object is destroyed.
            _view.Jin_du_tiao_RectTransform
                .DOSizeDelta(new Vector2(_ones * (_curCount + count), 48), time).
                SetLink(_view.Jin_du_tiao);

            // SetAddProgress right after the check makes this hint play at most once, as far as
            // the proxy tracks it. The voice line plays only when fewer than 6 steps are added
            // after clamping.
            if (_isShowFirst && _arCardCommonProxy.GetIsFirstAddProgress())
            {
                ShowRefreshToolEffect();
                _arCardCommonProxy.SetAddProgress();
                if(count < 6)
                {
                    Voice.PlayAsync("arcard.seg/audio/voice/vfx14004.ogg", Token);
                }
            }
        }

        public void HideToolEffect()
        {
            _view.Gift_Animator.enabled = false;
            App.Main.EffectManager.HideHolders(_view.Refresh_Holder.name, _view.Refresh_Holder);
        }

        private void ShowRefreshToolEffect()
        {
            // Turning Gift off and back on restarts its animation from the start before the
            // animator is enabled.
            _view.Gift.SetActive(false);
            _view.Gift.SetActive(true);
            _view.Gift_Animator.enabled = true;
            App.Main.EffectManager.ShowHolders(_view.Refresh_Holder.name, _view.Refresh_Holder);
        }

        private async void ShowGift(HlToolDes des, bool isInit)
        {
            if(_view == null)
            {
                return;
            }

            var path = GetGiftPath(des);

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // The first tuple value is true when the load was cancelled. The method therefore
            // returns on cancellation, on disposal, or when the sprite did not load.
            var (success, res) = await AppCore.Res.LoadAsync<Sprite>(path, Token).AsUniTask().SuppressCancellationThrow();
            if (base.IsDisposed || success || !res.IsLoaded)
            {
                return;
            }

            _view.Gift_Image.sprite = res.Result;
            _view.Gift_Image.SetNativeSize();

            // On the first setup the icon just appears; on later calls the refresh effect also
            // plays.
            if (!isInit)
            {
                ShowRefreshToolEffect();
            }
            _view.Gift.SetActive(true);
        }

        /// <summary>
        /// Tools without a case get an empty path, which makes ShowGift leave the current icon
        /// unchanged.
        /// </summary>
        private string GetGiftPath(HlToolDes des) 
        {
            switch (des)
            {
                case HlToolDes.厨房_家具_锅_换皮:
                    return "arcard.seg/ui/chooseload/图标_锅.png";
                case HlToolDes.客厅_家具_电视机_换皮:
                    return "arcard.seg/ui/chooseload/图标_电视机.png";
                case HlToolDes.客厅_反馈道具_音乐机_换皮:
                    return "arcard.seg/ui/chooseload/图标_音响.png";
                case HlToolDes.厕所_家具_厕所_换皮:
                    return "arcard.seg/ui/chooseload/图标_马桶.png";
                case HlToolDes.卧室_家具_气球机_换皮:
                    return "arcard.seg/ui/chooseload/图标_气球机.png";
            }

            return "";
        }
    }
}
