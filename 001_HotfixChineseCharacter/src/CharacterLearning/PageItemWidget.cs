/*
 * Animates one page item in and out with DOTween, either scaling between sizeRange.x and
 * sizeRange.y or moving between startPos and endPos from its PageItemInfo. Init must run first: it
 * records the current world position and rotation and converts the info's start and end points
 * from parent space to world space. GetReady and HideSnap put the item in its hidden pose at once.
 * Show and Hide each kill the previous tween, build a paused one, attach state updates and the
 * optional callback, then play it. _state lets a Show on a shown item or a Hide on a hidden one
 * just run the callback.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class PageItemWidget : BaseWidget
    {
        /// <summary>
        /// Animation settings given to Init; every later method reads showType, durations and eases
        /// from it.
        /// </summary>
        public PageItemInfo info;

        /// <summary>
        /// Changed only by GetReady and by tween start and complete callbacks, so it lags behind a
        /// tween that has been built but not started.
        /// </summary>
        private PageItemState _state;
        private Tween _itemTween;

        private Vector3 _worldStartPos;
        private Vector3 _worldEndPos;
        private Vector3 _worldPos;
        private Quaternion _worldRot;

        public void Init(PageItemInfo info)
        {
            this.info = info;
            _worldPos = transform.position;
            _worldRot = transform.rotation;
            // Start and end points are converted once, so later moves of the parent are not
            // followed.
            _worldEndPos = transform.parent.TransformPoint(info.endPos);
            _worldStartPos = transform.parent.TransformPoint(info.startPos);
        }

        public void GetReady()
        {
            HideSnap();
            _state = PageItemState.隐藏;
        }

        public virtual void Show(System.Action callback = null)
        {
            // Killing without completing leaves the item where the interrupted tween stopped and
            // skips that tween's OnComplete.
            _itemTween?.Kill(false);
            if (null == transform)
            {
                callback?.Invoke();
                return;
            }

            // Only the fully shown state short-circuits; an item that is mid-show restarts its
            // show tween.
            if (_state == PageItemState.显示)
            {
                callback?.Invoke();
                return;
            }

            switch (info.showType)
            {
                case PageItemShowType.缩放:
                    // Built paused so OnStart and OnComplete are attached before it plays.
                    _itemTween = transform.DOScale(info.sizeRange.y, info.showDuration).SetDelay(info.showDelay)
                        .SetEase(info.showTweenEase).SetLink(gameObject).Pause();
                    transform.DOMove(_worldPos, info.disappearDuration).SetLink(gameObject);
                    break;
                case PageItemShowType.位移:
                    _itemTween = transform.DOMove(_worldEndPos, info.showDuration).SetDelay(info.showDelay)
                        .SetEase(info.showTweenEase).SetLink(gameObject).Pause();
                    break;
            }

            _itemTween.OnStart(
                () =>
                {
                    if (null == transform)
                        return;
                    _state = PageItemState.播放显示;
                    // Forcing scale to one makes a 位移 item that was left at zero scale by HideSnap
                    // or Hide visible as soon as it starts.
                    transform.localScale = Vector3.one;
                }).OnComplete(() =>
            {
                if (null == transform)
                    return;
                _state = PageItemState.显示;
                // These objects are activated only once the show completes, and nothing here
                // deactivates them on Hide.
                if (null != info.showAfterItemShowObjs)
                {
                    for (var i = 0; i < info.showAfterItemShowObjs.Length; i++)
                    {
                        info.showAfterItemShowObjs[i].SetActive(true);
                    }
                }

                callback?.Invoke();
            });
            _itemTween.Play();
        }

        public void Hide(System.Action callback = null, bool isForceHide = false)
        {
            _itemTween?.Kill(false);
            transform.DOKill();
            if (null == transform)
            {
                callback?.Invoke();
                return;
            }


            if (_state == PageItemState.隐藏)
            {
                callback?.Invoke();
                return;
            }

            // A forced hide ignores the configured timing: isForceHide true gives a 0.2 s tween
            // with no delay instead of info.disappearDuration after info.disappearDelay.
            var disappearDuration = isForceHide ? 0.2f : info.disappearDuration;
            var disappearDelay = isForceHide ? 0 : info.disappearDelay;
            switch (info.showType)
            {
                case PageItemShowType.缩放:
                    _itemTween = transform.DOScale(info.sizeRange.x, disappearDuration).SetDelay(disappearDelay)
                        .SetEase(info.disappearTweenEase).SetLink(gameObject).Pause();
                    // The scaling type snaps back to the recorded world position before shrinking.
                    transform.position = _worldPos;
                    break;
                case PageItemShowType.位移:
                    _itemTween = transform.DOMove(_worldStartPos, disappearDuration).SetDelay(disappearDelay)
                        .SetEase(info.disappearTweenEase).SetLink(gameObject).Pause();
                    break;
            }

            _itemTween.OnStart(() =>
            {
                if (null == transform)
                    return;
                _state = PageItemState.播放隐藏;
            }).OnComplete(
                () =>
                {
                    if (null == transform)
                        return;
                    _state = PageItemState.隐藏;
                    // Each completed hide ends at zero scale whatever the show type, which is why
                    // Show resets scale on start.
                    transform.localScale = Vector3.zero;
                    callback?.Invoke();
                });
            _itemTween.Play();
        }

        public void HideSnap()
        {
            if (null == transform)
                return;
            transform.DOKill();
            _itemTween?.Kill(false);
            // Unlike Hide, the snap leaves _state unchanged; GetReady sets it to 隐藏 afterwards.
            switch (info.showType)
            {
                case PageItemShowType.缩放:
                    transform.localScale = Vector3.one * info.sizeRange.x;
                    break;
                case PageItemShowType.位移:
                    transform.localScale = Vector3.zero;
                    transform.position = _worldStartPos;
                    break;
            }
        }

        public void SetParent(Transform parent)
        {
            if (null != transform)
                transform.SetParent(parent);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Tweens made with SetLink are also tied to the GameObject's lifetime; this kills the
            // stored one when the widget is disposed.
            if (null != _itemTween)
            {
                _itemTween.Kill(false);
                _itemTween = null;
            }
        }

        protected PageItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
