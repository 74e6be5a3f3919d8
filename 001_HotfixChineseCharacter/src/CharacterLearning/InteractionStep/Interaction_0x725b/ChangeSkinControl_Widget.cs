/*
 * Runs the cow's skin-color step. It loads three colored ball options and shows them in the common
 * option bar, then hints a drag onto the cow; on release it plays a ball-opening effect that
 * recolors the cow. The owning block must call Init and FindOutside before StartInteraction,
 * because the cow reference and CameraPoint are used there. Selection, hint and confirm calls come
 * from the block's notice handler. A finished change leads to WaitToFinish, which sets state to 2
 * and invokes the finish callback. _currentCor holds whichever coroutine is running so that a new
 * selection can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    public class ChangeSkinControl_Widget : BaseWidgetWithSObject
    {
        public SkinEffectBall_Widget ball;
        public Transform CameraPoint { get; private set; }

        /// <summary>
        /// 0 before the step starts, 1 once StartInteraction has shown the bar, 2 after
        /// WaitToFinish completes.
        /// </summary>
        public int state;

        private CowControl_Widget _cow;
        private bool _isChangedSkin;
        private Action _finishCallback;

        private CoroutineID _currentCor;
        private bool _isBallShow;
        private int _lastIndex;
        private int _changeCount;
        /// <summary>
        /// Pending delayed hint from StartHint; HideGuide kills it so that a hint queued before a
        /// selection does not fire afterward.
        /// </summary>
        private Tween _delayTween;
        public bool isNeedGuide = true;
        protected override void Initialize()
        {
            base.Initialize();
            
            _isTv = ChineseCharacterUtility.IsTV();
            ball = AddWidget<SkinEffectBall_Widget>(transform.GetChild(0));
            InitOptions();
        }

        public void Init(CowControl_Widget cow, Action finishCallback)
        {
            _cow = cow;
            _finishCallback = finishCallback;
        }

        private OptionItemObjBaseWidget[] _options;

        private async void InitOptions()
        {
            // The prefab is awaited first, and the IsDisposed check after each await stops work on
            // a widget torn down while loading.
            var handle = await AppCore.Res.LoadAsync<GameObject>("z_0x725b.seg/prefab/colorball.prefab", Token);

            if (IsDisposed)
            {
                return;
            }

            // The three textures load concurrently. SuppressCancellationThrow turns a cancel into
            // a (cancelled, results) tuple instead of an exception, and only the results array is
            // kept. Their order here fixes option indices 0, 1 and 2 to blue, white and red.
            var (_, texs) = await UniTask.WhenAll(
                    AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/blueball.jpg", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/whiteball.jpg", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/redball.jpg", Token).AsUniTask()

                )
                .SuppressCancellationThrow();

            if (IsDisposed)
            {
                return;
            }

            // Unwraps each load handle so that one texture array can feed both the option balls
            // and the effect ball.
            var realTexs = new Texture[texs.Length];

            for (int i = 0; i < realTexs.Length; i++)
            {
                realTexs[i] = texs[i].Result;
            }

            _options = new OptionItemObjBaseWidget[3];

            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<OptionItemObjBaseWidget>(Object.Instantiate(handle.Result, transform).transform);
                var rend = _options[i].transform.GetChild(0).GetComponent<Renderer>();
                // A property block gives each instance its own _MainTex without editing the
                // prefab's shared material, so the three copies can differ while sharing one
                // material.
                MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
                rend.GetPropertyBlock(propertyBlock);
                propertyBlock.SetTexture("_MainTex", realTexs[i]);
                rend.SetPropertyBlock(propertyBlock);
                // Options start hidden; the option bar decides when they appear.
                _options[i].gameObject.SetActive(false);
                // Spaces the three instantiations 100 ms apart. Cancellation is suppressed, so the
                // IsDisposed check below is what ends the loop after teardown.
                await UniTask.Delay(100, cancellationToken: Token).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }

            // Same array and order as the options, so an option index picks the matching ball
            // texture.
            ball.InitBallTextures(realTexs);
        }

        public async void StartInteraction()
        {
            await UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.5f, OptionUsedType.消失);

            if (IsDisposed)
            {
                return;
            }
            
            // Half a second later, the point one unit above the cow is projected through the scene
            // camera to screen space and back out through the UI camera. That gives the drag
            // guide's target in UI space.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                _cowScreenPos = AppCore.UI.UICamera.ScreenToWorldPoint(Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera.WorldToScreenPoint(_cow.transform.position + Vector3.up));
                AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            });

            // Needs CameraPoint, which FindOutside sets.
            Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);

            state = 1;
        }

        bool _isShowingGuide;
        private Vector3 _cowScreenPos;

        public void StartHint()
        {
            // After 0.3 s it hints option 0 once, starts the bar's repeating hint and shows the
            // drag guide from option 0. SetLink ties the tween to this GameObject's lifetime.
            _delayTween = DOTween.Sequence().AppendInterval(0.3f).AppendCallback(() =>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", 0);
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                ShowGuide(0);
            }).SetLink(gameObject);
        }

        public void Hinted(int index)
        {
            Audio.Voice.Play("z_0x725b.seg/audio/voice/vxzniu003.ogg");
            // Shows nothing new while a guide is already up, because ShowGuide checks
            // _isShowingGuide.
            ShowGuide(index);
        }

        private bool _isTv;
        void ShowGuide(int index)
        {

            //tv无操作提示
            if (_isTv)
            {
                return;
            }
            
            // Only one drag guide shows at a time; HideGuide clears the flag.
            if (!_isShowingGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",
                    _options[index].transform.position, _cowScreenPos, true);
                _isShowingGuide = true;
            }
        }

        void HideGuide()
        {
            _delayTween?.Kill();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowingGuide = false;
        }

        public void StopGuide()
        {
            HideGuide();
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        public void OnSelectSkin(int index)
        {
            HideGuide();
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");

            // isNeedGuide is cleared on the first selection only.
            if(isNeedGuide)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            
            // A selection made during a running change cancels it and hides the previous ball's
            // effect, then starts again with the new index.
            if (_currentCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCor);
                ball.HideEffect(_lastIndex);
            }

            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, ChangeCowSkin(index));
            _lastIndex = index;
        }

        /// <summary>
        /// Timeline after the bar hides: the ball shows and opens at 0.2 s, the cow recolors at
        /// 0.75 s and shakes at 0.95 s, the ball hides at 1.25 s, the bar closes, and confirm runs
        /// at 1.75 s.
        /// </summary>
        IEnumerator ChangeCowSkin(int index)
        {
            
            ++_changeCount;
            
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");

            ball.ShowBall(index);
            yield return Coro.Wait(0.2f);
            ball.OpenBall();
            ball.ShowEffect(index);

            Audio.Sound.Play("z_0x725b.seg/audio/sound/sfxcgxzniu01003.ogg");
            
            yield return Coro.Wait(.55f);

            _cow.SetSkinColor(index);
            yield return Coro.Wait(.2f);
            _cow.PlayShake(index);
            yield return Coro.Wait(.3f);
            ball.HideBall();

            UI.Close(UIs.WndCommonOptionBar);
            yield return Coro.Wait(.5f);
            
            OnClickConfirm();
        }

        public void OnClickConfirm()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            // Replaces _currentCor, so a later OnSelectSkin cancels this wait rather than the
            // finished change.
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToFinish());
        }

        IEnumerator WaitToFinish()
        {
            yield return Coro.Wait(0.5f);
            // state is set before the callback, so code running inside the callback sees the step
            // as finished.
            state = 2;
            _finishCallback?.Invoke();
        }
        #region TransformFinder
        protected ChangeSkinControl_Widget(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Looks up CameraPoint under a parent outside this widget's own transform;
        /// StartInteraction depends on it.
        /// </summary>
        public void FindOutside(Transform outParent)
        {

            CameraPoint = BaseView.FindObject("CameraPoint", outParent).transform;

        }

        #endregion
    }
}
