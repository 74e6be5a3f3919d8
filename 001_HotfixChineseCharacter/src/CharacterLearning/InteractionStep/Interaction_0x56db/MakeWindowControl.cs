/*
 * Runs a two-phase drag-and-drop game: the player first places four window frames onto a window
 * model, then picks one of three decorations for it. Initialize gathers the frame and decoration
 * transforms and gives each frame a transparent material, and Init must then supply the UI camera
 * and the completion callback before StartInteraction moves the camera and starts hinting.
 * OnSelect, OnDrop and OnHit handle an option being picked up, released and landed; each branches
 * on _interactionType, which is 0 for frames and becomes 1 in StartDecorate after the fourth frame
 * lands. Landing a decoration leads to OnClickConfirm, which runs the finish callback.
 */
using App.Main;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Threading;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x56db
{
    /// <summary>
    ///  制作窗户控制器
    /// </summary>
    public class MakeWindowControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Created in Initialize on the window's first child; its Scale() is called after every
        /// frame or decoration lands.
        /// </summary>
        public PlaceScaleWidget scale;
        /// <summary>
        /// Children of the "窗框" node, in child order; the same index selects the frame option, the
        /// frame transform and its entry in _mats.
        /// </summary>
        public Transform[] windowFrames;
        /// <summary>
        /// Children of the "装饰" node; index i matches decoration option i in OnHit.
        /// </summary>
        public Transform[] decorations;
        public string character;

        /// <summary>
        /// Local positions captured in StartDecorate, used to put a decoration back when another
        /// one replaces it.
        /// </summary>
        private Vector3[] _oriDecorationPoses;
        /// <summary>
        /// 0 while placing frames, 1 once StartDecorate switches to decorations.
        /// </summary>
        private int _interactionType;
        /// <summary>
        /// One material per frame, whose alpha is animated as a highlight while that frame's option
        /// is being dragged.
        /// </summary>
        private Material[] _mats;
        private Camera _uiCam;
        private Camera _cam;
        /// <summary>
        /// Number of frames landed; reaching 4 ends the frame phase.
        /// </summary>
        private int _frameCount;
        /// <summary>
        /// Looping fade on the selected frame's material, killed on drop or on the next selection.
        /// </summary>
        private Tween _shineTween;
        /// <summary>
        /// Set by OnClickConfirm so the delayed and immediate confirm paths run Finish only once.
        /// </summary>
        private bool _isComfirm;
        private Action _finish;
        /// <summary>
        /// Stops a second drag guide from being requested while one is shown; cleared by HideGuide.
        /// </summary>
        private bool _isShowingGuide;
        /// <summary>
        /// Screen position of the window, computed in Init, used as the drag guide's end point.
        /// </summary>
        private Vector3 _guideEndPos;
        /// <summary>
        /// Handle of the pending WaitToStartHint coroutine, removed in OnSelect so the hint does
        /// not fire after the player has started.
        /// </summary>
        private ILRSCoroutine.CoroutineID _waitToHintCor;
        private string _hitTargetName;
        private OptionItemObjBaseWidget[] _frameOptions;
        private OptionItemObjBaseWidget[] _decorationOptions;

        /// <summary>
        /// On TV the drag guides and the automatic hint coroutine are skipped.
        /// </summary>
        private bool _isTv;

        /// <summary>
        /// 初始化, 只执行一次
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _isTv = ChineseCharacterUtility.IsTV();
            // LoadOptions is async void and returns at its first await, so _frameOptions stays
            // null until all four prefabs finish loading.
            LoadOptions();

            scale = AddWidget<PlaceScaleWidget>(Window.GetChild(0));
            Transform t = FindObject("窗框", scale.transform).transform;
            windowFrames = new Transform[t.childCount];
            for (int i = 0; i < windowFrames.Length; i++)
            {
                windowFrames[i] = t.GetChild(i);
            }
            t = FindObject("装饰", scale.transform).transform;
            decorations = new Transform[t.childCount];
            for (int i = 0; i < decorations.Length; i++)
            {
                decorations[i] = t.GetChild(i);
            }

            // Renderer.material gives each frame its own material instance, so fading one frame
            // leaves the others untouched.
            _mats = new Material[windowFrames.Length];
            for (int i = 0; i < windowFrames.Length; i++)
            {
                _mats[i] = windowFrames[i].GetComponentInChildren<Renderer>().material;
                _mats[i].SetColor("_Color", new Color(1, 1, 1, 0));
            }
        }

        public void Init(Camera uiCam, Action finish)
        {
            _uiCam = uiCam;
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _finish = finish;
            // Converts the window from scene-camera world space to screen space, then into
            // UI-camera world space, so the guide lines up with the 3D window.
            _guideEndPos = _uiCam.ScreenToWorldPoint(_cam.WorldToScreenPoint(Window.GetChild(0).position));
        }

        public async void LoadOptions()
        {
            // SuppressCancellationThrow returns a (canceled, results) tuple instead of throwing
            // when Token is canceled; the results are read from Item2.
            var items = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/frame0.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/frame1.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/frame2.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/frame3.prefab", Token).AsUniTask(true)
                ).SuppressCancellationThrow();
            var objs = items.Item2;
            // Stops if the widget was disposed while loading, before anything is instantiated
            // under it.
            if (IsDisposed) return;

            _frameOptions = new OptionItemObjBaseWidget[4];
            for (int i = 0; i < _frameOptions.Length; i++)
            {
                // The load order frame0..frame3 sets option index i, which OnSelect and OnHit use
                // directly as an index into _mats and windowFrames.
                var obj = GameObject.Instantiate(objs[i].Result, transform);
                obj.SetActive(false);
                _frameOptions[i] = AddWidget<OptionItemObjBaseWidget>(obj.transform);
                _frameOptions[i].Init();
                _frameOptions[i].SetDownSize(2.3f);
            }
            _hitTargetName = "window";

            // Passes the frame options to the common option bar with 1.5f and OptionUsedType.消失.
            AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _frameOptions, 1.5f, OptionUsedType.消失);
        }

        public async void LoadCharacterEffect(string character)
        {
            var obj = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed) return;
            // The effect is parented under CharacterEffect, set up for the given character, moved
            // to layer 0 and left hidden until OnHit turns it on.
            var newObj = GameObject.Instantiate(obj.Result, CharacterEffect.transform);
            var w = AddWidget<CharacterEffectWidget>(newObj.transform);
            w.GetCharacterEffect(character, CharacterEffectType.叠字);
            w.SetFaceColor(ColorType.深紫色);
            w.SetOutLineColor(Color.white);
            ChineseCharacterUtility.ChangeLayer(newObj.transform, 0);
            CharacterEffect.SetActive(false);
        }

        public async void LoadOptions2()
        {
            var items = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/de0.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/de1.prefab", Token).AsUniTask(true),
                AppCore.Res.LoadAsync<GameObject>("z_0x56db.seg/prefab/de2.prefab", Token).AsUniTask(true)
                ).SuppressCancellationThrow();
            var objs = items.Item2;
            if (IsDisposed) return;

            // Same pattern as LoadOptions for the three decorations, without SetDownSize; started
            // from StartInteraction so they can load during the frame phase.
            _decorationOptions = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < _decorationOptions.Length; i++)
            {
                var obj = GameObject.Instantiate(objs[i].Result, transform);
                obj.SetActive(false);
                _decorationOptions[i] = AddWidget<OptionItemObjBaseWidget>(obj.transform);
                _decorationOptions[i].Init();
            }
            _hitTargetName = "window";
        }

        public Transform CameraPoint { get; private set; }

        public Transform Window { get; private set; }

        public GameObject ShowEffect { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// Resolves the scene objects by name path under this widget's transform; the properties
        /// below stay null if it does not run.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("CameraPoint (1)", transform).transform;
            Window = FindObject("窗户", transform).transform;
            ShowEffect = FindObject("窗户/窗户中心/窗户展示特效", transform);
            CharacterEffect = FindObject("字特效", transform);
        }

        public void StartInteraction()
        {
            // The camera move takes 0.4 s, the same delay WaitToStartHint waits before showing the
            // first hint.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.4f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            if (!_isTv)
            {
                _waitToHintCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToStartHint());
            }
            
            LoadOptions2();
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");

            // Starts loading the show effect at its holder's address under the holder, with no
            // cancellation token, ahead of Finish activating it.
            EffectHolder h = ShowEffect.GetComponent<EffectHolder>();
            EffectManager.LoadAsync(h.Address, h.transform, CancellationToken.None);
        }

        /// <summary>
        /// Plays the voice line for the current phase, then shows the drag guide for option index;
        /// all of it is skipped on TV.
        /// </summary>
        public void Hint(int index)
        {
            if (!_isTv)
            {
                if (_interactionType == 0)
                {
                    Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi002.ogg");
                }
                else
                {
                    Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi004.ogg");
                }
                ShowGuide(index);
            }
        }

        /// <summary>
        /// After 0.4 s, hints option 0 once, shows a drag guide from option 0 to the window, then
        /// starts the repeating option hint.
        /// </summary>
        private IEnumerator WaitToStartHint()
        {
            yield return Coro.Wait(0.4f);
            AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", 0);
            ShowGuide(0);
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
        }

        /// <summary>
        /// The guide starts at the option's position, passed through the UI camera to screen and
        /// back, and ends at _guideEndPos; the option array is chosen by the current phase.
        /// </summary>
        private void ShowGuide(int index)
        {
            if (_isTv) return;
            if (_isShowingGuide) return;
            Vector3 start;
            if (_interactionType == 0)
            {
                start = _uiCam.ScreenToWorldPoint(_uiCam.WorldToScreenPoint(_frameOptions[index].transform.position));
            }
            else
            {
                start = _uiCam.ScreenToWorldPoint(_uiCam.WorldToScreenPoint(_decorationOptions[index].transform.position));
            }
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", start, _guideEndPos, true);
            _isShowingGuide = true;
        }

        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowingGuide = false;
        }

        /// <summary>
        /// Runs when an option is picked up: cancels any pending hint, and in the frame phase
        /// starts the highlight on the matching frame.
        /// </summary>
        public void OnSelect(int index)
        {
            if (_waitToHintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHintCor);
            }
            if (_interactionType == 1)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_set_out_common_option_bar", index);
                if (index == 0 || index == 2)
                {
                    // Frame options 0 and 2 have their local rotation reset to zero when picked
                    // up.
                    _frameOptions[index].transform.localEulerAngles = Vector3.zero;
                }
                // Kill(true) completes the previous highlight before killing it, so its material
                // is left at the tween's end value.
                _shineTween?.Kill(true);
                Sequence s = DOTween.Sequence().SetLink(gameObject);
                // Alpha rises 0 to 0.6 over 0.5 s, holds 0.15 s, falls to 0 over 0.5 s, holds 0.15
                // s, repeating forever (1.3 s per cycle) until OnDrop or the next OnSelect.
                _shineTween = s.Append(_mats[index].DOFade(0.6f, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).Append(_mats[index].DOFade(0, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).SetLoops(-1);

                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar", false);
            }
            HideGuide();
        }

        /// <summary>
        /// Runs when an option is released; in the decoration phase it restarts hinting only if no
        /// decoration has landed yet (index still -1).
        /// </summary>
        public void OnDrop(int index)
        {
            if (_interactionType == 1)
            {
                if (_currentDecorationIndex < 0)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                }
            }
            else
            {
                _shineTween?.Kill(true);
                // Returns the frame to fully transparent after the highlight is killed.
                _mats[index].SetColor("_Color", new Color(1, 1, 1, 0));
            }
        }

        /// <summary>
        /// Runs when an option lands; a frame is shown solid, and a decoration replaces any
        /// decoration placed before it.
        /// </summary>
        public void OnHit(int index)
        {
            if (_interactionType == 0)
            {
                _mats[index].SetColor("_Color", new Color(1, 1, 1, 1));

                CharacterEffect.SetActive(false);

                // Picks a direction per frame index: 0 right, 1 down, 2 left, any other index up.
                Vector3 offset = Vector3.forward;
                if (index == 0)
                {
                    offset = Vector3.right;
                }
                else if (index == 1)
                {
                    offset = Vector3.down;
                }
                else if (index == 2)
                {
                    offset = Vector3.left;
                }
                else
                {
                    offset = Vector3.up;
                }

                // Layer 12 is used only during the bump animation and set back to 0 in the
                // completion callback; option input is disabled until then.
                ChineseCharacterUtility.ChangeLayer(windowFrames[index].transform, 12);
                AppCore.Facade.SendNotification("interactionstepcmds_disable_common_options");
                // Two blendable moves of equal size cancel out: with index 0 the frame moves 0.5
                // left over 0.2 s, then after a 0.2 s delay returns 0.5 right with an InBack ease.
                windowFrames[index].DOBlendableMoveBy(offset * -0.5f, 0.2f).SetLink(windowFrames[index].gameObject);
                windowFrames[index].DOBlendableMoveBy(offset * 0.5f, 0.2f).SetDelay(0.2f).SetEase(Ease.InBack).SetLink(windowFrames[index].gameObject).OnComplete(() =>
                {
                    // Skips the follow-up if this object was deactivated during the 0.4 s
                    // animation.
                    if (gameObject.activeInHierarchy)
                    {
                        windowFrames[index].GetChild(0).gameObject.SetActive(true);

                        ChineseCharacterUtility.ChangeLayer(windowFrames[index].transform, 0);
                        Audio.Sound.Play("z_0x56db.seg/audio/sound/sfxcgxzsi01702.ogg");

                        scale.Scale();
                        _frameCount++;
                        // For a reused interaction the character pronunciation plays instead of
                        // the per-frame voice lines.
                        if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
                        {
                            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                        }
                        else
                        {
                            switch (_frameCount)
                            {
                                case 1:
                                    Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi005.ogg");
                                    break;
                                case 2:
                                    Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi006.ogg");
                                    break;
                                case 3:
                                    Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi007.ogg");
                                    break;
                                case 4:
                                    Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi008.ogg");
                                    break;
                            }
                        }
                        // After the fourth frame the option bar closes and the decoration phase
                        // starts; otherwise the bar is shown, re-enabled and hinted again.
                        if (_frameCount >= 4)
                        {
                            CharacterEffect.SetActive(true);
                            AppCore.UI.Close(UIs.WndCommonOptionBar);
                            ChineseCharacterUtility.StartCor(RefSObject, StartDecorate());
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                            AppCore.Facade.SendNotification("interactionstepcmds_enable_common_options");
                            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                        }

                    }
                });
            }
            else
            {
                Audio.Sound.Play("z_0x56db.seg/audio/sound/sfxcgxzsi01705.ogg");

                CharacterEffect.SetActive(false);
                // Resets the decoration placed earlier, if any: kills its tweens, restores its
                // saved position and hides it and its first child.
                if (_currentDecorationIndex >= 0)
                {
                    decorations[_currentDecorationIndex].DOKill();
                    decorations[_currentDecorationIndex].localPosition = _oriDecorationPoses[_currentDecorationIndex];
                    decorations[_currentDecorationIndex].gameObject.SetActive(false);
                    decorations[_currentDecorationIndex].GetChild(0).gameObject.SetActive(false);
                }
                _currentDecorationIndex = index;
                AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                decorations[index].gameObject.SetActive(true);
                // Same zero-net bump as the frames, along forward, 0.22 s each way.
                decorations[index].DOBlendableMoveBy(Vector3.forward * -0.5f, 0.22f).SetLink(decorations[index].gameObject);
                decorations[index].DOBlendableMoveBy(Vector3.forward * 0.5f, 0.22f).SetDelay(0.22f).SetEase(Ease.InBack).SetLink(decorations[index].gameObject).OnComplete(() =>
                {
                    if (null != gameObject && gameObject.activeInHierarchy)
                    {
                        scale.Scale();
                        CharacterEffect.SetActive(true);
                        decorations[index].GetChild(0).gameObject.SetActive(true);
                        if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
                        {
                            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                            if (!_isComfirm)
                            {
                                OnClickConfirm();
                            }
                        }
                        else
                        {
                            // Stays 0 if the index is outside 0..2, in which case the confirm
                            // below is scheduled with zero delay.
                            float duPush = 0;
                            switch (_currentDecorationIndex)
                            {
                                case 0:
                                    duPush = Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi009.ogg").Length;
                                    break;
                                case 1:
                                    duPush = Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi010.ogg").Length;
                                    break;
                                case 2:
                                    duPush = Audio.Voice.Play("z_0x56db.seg/audio/voice/vxzsi011.ogg").Length;
                                    break;
                            }
                            // Confirms once the decoration's voice line ends; _isComfirm prevents
                            // a second Finish if several decorations were placed before it ran.
                            ChineseCharacterUtility.Invoke(RefSObject, duPush, () =>
                            {
                                if (!_isComfirm)
                                {
                                    OnClickConfirm();
                                }
                            });
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Runs after the fourth frame lands and ends by switching _interactionType to 1.
        /// </summary>
        private IEnumerator StartDecorate()
        {
            // Waits two frames' worth of time (twice the current deltaTime) before reopening the
            // option bar with the decoration options.
            yield return Coro.Wait(Time.deltaTime * 2);
            AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _decorationOptions, 1.5f, OptionUsedType.消失);
            yield return Coro.Wait(1f);
            _interactionType = 1;
            // Positions are saved only after the 1 s wait, before any decoration is moved.
            _oriDecorationPoses = new Vector3[decorations.Length];
            for (int i = 0; i < decorations.Length; i++)
            {
                _oriDecorationPoses[i] = decorations[i].localPosition;
            }
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            _waitToHintCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToStartHint());
        }

        private void OnClickConfirm()
        {
            _isComfirm = true;
            Finish();
        }

        /// <summary>
        /// Activates the show effect, plays the finish sound and calls the callback from Init,
        /// which must have run or _finish is null.
        /// </summary>
        private void Finish()
        {
            ShowEffect.SetActive(true);
            Audio.Sound.Play("z_0x56db.seg/audio/sound/sfxcgxzsi01703.ogg");
            _finish();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        /// <summary>
        /// Closes the option bar and turns off the prop camera on dispose, whether or not the
        /// interaction finished.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndCommonOptionBar);
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
        }

        /// <summary>
        /// -1 means no decoration has landed yet; OnDrop and OnHit test for this.
        /// </summary>
        private int _currentDecorationIndex = -1;

        protected MakeWindowControl(Transform transform) : base(transform)
        {
        }
    }
}
