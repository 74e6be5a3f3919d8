/*
 * Shows an animated finger that demonstrates a drag gesture: it jumps to a start point, plays a
 * press animation, glides to a target, pauses and repeats. GuideDrag (straight line) and
 * GuideDragPath (point list) load the clip lazily and loop asynchronously while the object stays
 * active. A shared counter lets each new GuideDrag or GuideDragPath call end the loop of the
 * previous one. GuideDragImmediately loads the clip synchronously, can turn on a trail effect and
 * drives the same cycle through a scene coroutine. HideGuide stops the coroutine, tween and
 * animation, and restores the scale.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    using System;
    using static XPI.Res;

    public class DragGuideFingerWidget : BaseWidget
    {
        public const string AB = "_com/prefab/dragguidefinger.prefab";
        
        public GameObject DragImage { get;private set; }
        public UnityEngine.UI.Image DragImage_Image { get;private set; }
        public Animancer.AnimancerComponent DragImage_AnimancerComponent { get;private set; }
        
        private AnimationClip _fingerDownAnim;
        private Tweener _tweener;
        /// <summary>
        /// Handle of the scene coroutine started by GuideDragImmediately, kept so later calls,
        /// HideGuide and disposal can remove it.
        /// </summary>
        private CoroutineID _loopShowCor;
        /// <summary>
        /// Incremented by every async guide call; a running loop compares its captured value with
        /// this after each await and exits once a newer call has taken over.
        /// </summary>
        private int _guideDragId;
        
        private GameObject _dragTrailEffect;

        protected DragGuideFingerWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DragImage = BaseView.FindObject("DragImage", transform);
            DragImage_Image = DragImage.GetComponent<UnityEngine.UI.Image>();
            DragImage_AnimancerComponent = DragImage.GetComponent<Animancer.AnimancerComponent>();
        }

        /// <summary>
        /// Loads the press clip once and caches it; the async and synchronous paths share the
        /// cached clip, so whichever runs first does the loading.
        /// </summary>
        private async UniTask LoadAnimation()
        {
            if (_fingerDownAnim != null)
                return;

            var animHandle = AppCore.Res.LoadAsync<AnimationClip>($"_com/animation/dragfinger.anim", Token);

            var result = await animHandle;
            // The widget can be disposed during the await; the clip is then not stored.
            if (IsDisposed)
                return;
            _fingerDownAnim = result.Result;
        }

        /// <summary>
        /// With ignoreIsGuiding set, a call made while the finger is already showing is dropped, so
        /// the running guide keeps going.
        /// </summary>
        public async void GuideDrag(Vector3 from, Vector3 to, bool ignoreIsGuiding = false)
        {
            if (ignoreIsGuiding && this.gameObject.activeSelf)
                return;
            var id = ++_guideDragId;
            _tweener?.Kill();
            transform.position = from;
            gameObject.SetActive(true);

            var distance = Vector3.Distance(from, to);
            // Speed is fixed at 800 units per second: a 400-unit drag takes 0.5 s, and one cycle
            // lasts 0.8 s press wait + 0.5 s move + 0.2 s pause = 1.5 s.
            var duration = distance / 800;

            await LoadAnimation().SuppressCancellationThrow();
            // A newer guide call during the load bumps _guideDragId, so this call quits without
            // touching the animation.
            if (IsDisposed || id != _guideDragId)
                return;

            var state = DragImage_AnimancerComponent.Play(_fingerDownAnim);
            // Loops until disposal, deactivation (for example by HideGuide) or a newer call; each
            // pass snaps back to the start and rewinds the press animation to its beginning.
            while (!IsDisposed && gameObject != null && gameObject.activeInHierarchy && id == _guideDragId)
            {
                if (IsDisposed)
                    return;
                transform.position = from;
                state.NormalizedTime = 0;
                await UniTask.Delay(TimeSpan.FromSeconds(0.8f), false, PlayerLoopTiming.Update).SuppressCancellationThrow();
                // Rechecked after the wait because the widget may have been hidden or superseded
                // meanwhile; a tween started then would move a hidden or reused finger.
                if (IsDisposed || !gameObject.activeInHierarchy || id != _guideDragId)
                    return;
                _tweener = transform.DOMove(to, duration);
                // SetLink ties the tween to the GameObject, so DOTween kills it when the object is
                // destroyed.
                _tweener.SetLink(gameObject);
                await UniTask.Delay(TimeSpan.FromSeconds(duration + 0.2f), false, PlayerLoopTiming.Update).SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// Same cycle as GuideDrag but along a point list; path needs at least one point, since
        /// path[0] is the start.
        /// </summary>
        public async void GuideDragPath(Vector3[] path)
        {
            var id = ++_guideDragId;
            _tweener?.Kill();
            transform.position = path[0];
            gameObject.SetActive(true);
            
            // Duration follows the point count, not the distance: 0.25 s per point, so 4 points
            // take 1 s however far apart they are.
            var duration = path.Length * 0.25f;

            await LoadAnimation().SuppressCancellationThrow();
            if (IsDisposed || id != _guideDragId)
                return;

            var state = DragImage_AnimancerComponent.Play(_fingerDownAnim);
            while (!IsDisposed && gameObject != null && gameObject.activeInHierarchy && id == _guideDragId)
            {
                if (IsDisposed)
                    return;
                transform.position = path[0];
                state.NormalizedTime = 0;
                await UniTask.Delay(TimeSpan.FromSeconds(0.8f), false, PlayerLoopTiming.Update).SuppressCancellationThrow();
                if (IsDisposed || !gameObject.activeInHierarchy || id != _guideDragId)
                    return;
                _tweener = transform.DOPath(path, duration);
                _tweener.SetLink(gameObject);
                await UniTask.Delay(TimeSpan.FromSeconds(duration + 0.2f), false, PlayerLoopTiming.Update).SuppressCancellationThrow();
            }
        }
        
        /// <summary>
        /// Blocking counterpart of LoadAnimation, so the clip is ready before the coroutine starts
        /// playing it.
        /// </summary>
        private void LoadAnimationImmediately()
        {
            if (_fingerDownAnim != null)
                return;
            
            var animHandle = AppCore.Res.Load<AnimationClip>($"_com/animation/dragfinger.anim");
            _fingerDownAnim = animHandle.Result;
        }
        
        public void GuideDragImmediately(Vector3 from, Vector3 to, float scale, bool isShowEffect)
        {
            // Removes any previous looping coroutine so two loops do not drive the position and
            // tween at once.
            if (_loopShowCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopShowCor);
            }
            _tweener?.Kill();
            
            transform.position = from;
            gameObject.SetActive(true);
            
            LoadAnimationImmediately();

            if (isShowEffect)
            {
                // The trail holder is found and shown through the effect manager only on first
                // use; later calls just reactivate the cached object.
                if (_dragTrailEffect == null)
                {
                    _dragTrailEffect = BaseView.FindObject("DragImage/引导手指拖尾特效_Holder", transform);
                    App.Main.EffectManager.ShowHolders(_dragTrailEffect.name, _dragTrailEffect);
                    var trailRenderer = BaseView.FindObject("通用UI拖尾01(Clone)/Eff_tuowei/Eff_trails01", _dragTrailEffect.transform).GetComponent<TrailRenderer>();
                    // Trail points fade after 0.3 s, keeping the trail short behind the moving
                    // finger.
                    trailRenderer.time = 0.3f;
                }

                _dragTrailEffect.SetActive(true);
            }

            // HideGuide resets this scale to one.
            transform.localScale = Vector3.one * scale;
            _loopShowCor =  SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowCor(from, to));
        }

        /// <summary>
        /// Same press, move and pause cycle as GuideDrag at 800 units per second, but run by the
        /// scene coroutine system; the loop never ends by itself and stops only when the coroutine
        /// is removed.
        /// </summary>
        private IEnumerator LoopShowCor(Vector3 from, Vector3 to)
        {
            
            var state =  DragImage_AnimancerComponent.Play(_fingerDownAnim);
            var distance = Vector3.Distance(from, to);
            var duration = distance / 800;
            
            bool isCheck = true;
            while (isCheck)
            {
                transform.position = from;
                state.NormalizedTime = 0;
                yield return Coro.Wait(0.8f);
                _tweener = transform.DOMove(to, duration);
                _tweener.SetLink(gameObject);
                yield return Coro.Wait(duration + 0.2f);
            }
        }
        
        /// <summary>
        /// Ends every guide mode: removing the coroutine stops the GuideDragImmediately loop, and
        /// deactivating the object makes the async loops exit at their next activeInHierarchy
        /// check.
        /// </summary>
        public void HideGuide()
        {
            if (_loopShowCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopShowCor);
                _loopShowCor = null;
            }
            DragImage_AnimancerComponent.Stop();

            gameObject.SetActive(false);
            _tweener?.Kill();
            transform.localScale = Vector3.one;
            
            if (_dragTrailEffect)
                _dragTrailEffect.SetActive(false);
        }
        
        /// <summary>
        /// Removes the scene coroutine on disposal; the async loops end on their own through their
        /// IsDisposed checks.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_loopShowCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopShowCor);
                _loopShowCor = null;
            }
        }
    }
}
