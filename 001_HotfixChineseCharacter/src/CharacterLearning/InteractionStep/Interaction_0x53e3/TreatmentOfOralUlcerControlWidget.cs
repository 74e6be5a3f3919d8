/*
 * Runs a spray mini-game over a screen rendered by a camera. ScreenCam renders into _screenRt, and
 * the screen quad's material displays that texture. Each collider in rednessColls marks one red
 * spot. A hit comes either from the spray tool's hit callback or, on TV, from clicking a spot,
 * which triggers an automatic spray. Each hit disables that collider, shows the character effect,
 * plays the pronunciation and fades the matching painter. Once every collider has been hit,
 * FinishSpray removes the tool. One second later HideAllStuff restores the girl and FinishCure
 * invokes the finish callback. FindOutside and InitRedness must run before Init, InitCharacter
 * before the first hit, and StartInteraction last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public class TreatmentOfOralUlcerControlWidget : BaseWidgetWithSObject
    {
        public FluoroscopyControlWidget fluoroscopy;
        public SprayToolWidget sprayTool;

        /// <summary>
        /// Indexed in step with rednessColls, since OnHitRedness uses one index for both.
        /// InitRedness must therefore receive transforms in the same order as the collider
        /// children.
        /// </summary>
        public List<RednessPainterControlWidget> rednessPainterList;
        public Transform NearCameraPoint { get; private set; }

        public Camera ScreenCam { get; private set; }
        public Renderer ScreenRenderer { get; private set; }

        /// <summary>
        /// Filled in InitFinder; its count is the number of hits needed to finish.
        /// </summary>
        public List<Collider> rednessColls = new List<Collider>();
        private Material _headMat;
        private LittleGirlControlWidget _girl;
        private Material _screenMat;
        /// <summary>
        /// Handle of the pending one-second hint timer. It is cancelled whenever spraying starts or
        /// the tool is lifted again.
        /// </summary>
        private ITimeHandler _waitHintCor;
        private int _hitCount = 0;
        private RenderTexture _rt;
        private RenderTexture _screenRt;
        private Action _finishCallback;
        private bool _isShowGuide;
        private GameObject[] _cEffects;
        /// <summary>
        /// Only ever set to 0, so every hit reuses the first effect.
        /// </summary>
        private int _effectIndex;
        /// <summary>
        /// Ensures FinishSpray runs once even though both OnHitRedness and OnToolUp can call it.
        /// </summary>
        private bool _isFinishSpray;
        private Camera _propCam;
        private bool _isTV;
        private bool _isBindTVButton;
        /// <summary>
        /// Blocks further TV clicks while an automatic spray is moving the tool.
        /// </summary>
        private bool _isPlayingAutoSpray;

        protected TreatmentOfOralUlcerControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Renderer.material gives this renderer its own material instance, so setting _MainTex
            // later affects only this screen.
            _screenMat = ScreenRenderer.material;
            fluoroscopy = AddWidget<FluoroscopyControlWidget>(transform.GetChild(0));
            fluoroscopy.GetReady();
            fluoroscopy.isNeedShowEffect = true;
            sprayTool = AddWidget<SprayToolWidget>(transform.GetChild(1));
            sprayTool.Out(true);

            _effectIndex = 0;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void InitCharacter(string c)
        {
            LoadCharacterEffects(c);
            sprayTool.SetCharacter(c);
        }

        private async void LoadCharacterEffects(string c)
        {
            var charEffectRes = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed) return;

            // Holds a single effect. Each one is kept only after the 100 ms delay, and the method
            // stops if the widget is disposed during any await.
            _cEffects = new GameObject[1];
            var effectParent = BaseView.FindObject("字特效", transform).transform;
            for (var i = 0; i < _cEffects.Length; i++)
            {
                var effect = Object.Instantiate(charEffectRes.Result, effectParent);
                var cEffectWidget = AddWidget<CharacterEffectWidget>(effect.transform);
                cEffectWidget.GetCharacterEffect(c, CharacterEffectType.叠字);
                cEffectWidget.SetFaceColor(ColorType.红色);
                cEffectWidget.SetOutLineColor(Color.white);

                // SuppressCancellationThrow turns cancellation into a result instead of an
                // exception. The IsDisposed check that follows stops the loop if the widget is
                // gone.
                await UniTask.Delay(100).SuppressCancellationThrow();
                if (IsDisposed) return;

                _cEffects[i] = effect;
            }

            // All effects start hidden; OnHitRedness switches one on for each hit.
            for (var i = 0; i < _cEffects.Length; i++)
            {
                _cEffects[i].SetActive(false);
            }
        }

        public void InitRedness(List<Transform> rs)
        {
            // Replaces any earlier list, creating one painter widget per given transform.
            rednessPainterList = new List<RednessPainterControlWidget>();
            for (var i = 0; i < rs.Count; i++)
            {
                rednessPainterList.Add(AddWidget<RednessPainterControlWidget>(rs[i]));
            }
        }

        private void ClickRedness(DragEvent3D dragEvent3D)
        {
            if (_isPlayingAutoSpray) return;
            // Disabling the drag event stops the same spot from being clicked again.
            dragEvent3D.enabled = false;

            ChineseCharacterUtility.StartCor(RefSObject, PlayAutoSpray(dragEvent3D.gameObject));
        }

        /// <summary>
        /// Moves the tool beside the clicked spot, counts the hit and lifts the tool. For example,
        /// a spot at (0, 0, 5) with the tool at z = 2 gives the target (1.2, 0, 2). The 0.5 s wait
        /// matches the tween, so the hit lands on arrival. The flag is cleared only after OnToolUp.
        /// </summary>
        private IEnumerator PlayAutoSpray(GameObject itemObj)
        {
            if (!_isPlayingAutoSpray)
            {
                _isPlayingAutoSpray = true;
                
                if (_isShowGuide)
                {
                    _isShowGuide = false;
                }

                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                if (_waitHintCor != null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitHintCor);
                }

                sprayTool.StopHint();
                sprayTool.PlayDown();
                sprayTool.StartSpray(null, "z_0x53e3.seg/audio/sound/sfxcgxzkou00202.ogg");

                var target = itemObj.transform.position + new Vector3(1.2f, 0f, 1.3f);
                target.z = sprayTool.transform.position.z;
                sprayTool.transform.DOMove(target, 0.5f).SetLink(sprayTool.gameObject);

                yield return Coro.Wait(0.5f);

                // The drag widget sits on the collider's own transform, so this collider matches
                // an entry in rednessColls.
                OnHitRedness(itemObj.GetComponent<Collider>());

                yield return Coro.Wait(0.15f);

                sprayTool.PlayUp();
                OnToolUp();
                _isPlayingAutoSpray = false;
            }
        }

        public void Init(Camera cam, Camera propCam, LittleGirlControlWidget girl, Action finishCallback)
        {
            _girl = girl;
            _finishCallback = finishCallback;
            // Spray down, tool up and collider hits are routed to OnDownSpray, OnToolUp and
            // OnHitRedness.
            sprayTool.SetDownCallback(OnDownSpray);
            sprayTool.SetUpCallback(OnToolUp);
            sprayTool.InitTool(propCam, "泡泡", true, OnHitRedness);
            sprayTool.SetHintCallback(() =>
            {
                Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou004.ogg");
            });
            // The tool stays inactive until ShowAllStuff enables it after the intro.
            sprayTool.SetInteractable(false);

            // GenerateScreen needs ScreenCam from FindOutside, and InitRednessPainter reads _girl,
            // which is assigned above.
            GenerateScreen();
            InitRednessPainter(cam);
            _propCam = propCam;

            // 电视版可以点红斑触发喷
            if (_isTV)
            {
                for (var i = 0; i < rednessColls.Count; i++)
                {
                    var widget = AddWidget<DragEvent3DWidget>(rednessColls[i].transform);
                    widget.SetDrag(_propCam, null,
                        null, ClickRedness);
                    var obj = widget.gameObject;
                    // Appending the index gives each clickable spot a distinct name.
                    obj.name += i.ToString();
                }
            }
        }

        private void GenerateScreen()
        {
            // A 700 × 512 target with a 24-bit depth buffer for the screen camera.
            _screenRt = new RenderTexture(700, 512, 24)
            {
                autoGenerateMips = false
            };
            _screenRt.name = "口互动screenRT";
            ScreenCam.targetTexture = _screenRt;
            _screenMat.SetTexture("_MainTex", _screenRt);
            ScreenCam.enabled = true;
        }

        private async void InitRednessPainter(Camera cam)
        {
            // Destroys a mask left from an earlier Init before creating a new one.
            if (_rt != null)
            {
                Object.DestroyImmediate(_rt);
                _rt = null;
            }

            // The 128 × 128 mask size is also passed to each painter.
            var size = 128;

            _rt = new RenderTexture(size, size, 0)
            {
                autoGenerateMips = false,
                format = RenderTextureFormat.ARGB32
            };
            _rt.name = "口互动RT";

            _headMat = _girl.HeadRenderer.material;
            // The painters draw into _rt, which is bound as the head material's mask.
            _headMat.SetTexture("_MaskTex", _rt);

            // Both brush textures load in parallel. Item2 of the suppressed result holds the load
            // results in argument order, so index 0 is the fade brush and index 1 is the final
            // brush.
            var res = (await UniTask
                .WhenAll(
                    AppCore.Res.LoadAsync<Texture>("z_0x53e3.seg/texture/fadebrush.png", Token).AsUniTask(),
                    AppCore.Res.LoadAsync<Texture>("z_0x53e3.seg/texture/finalbrush.png", Token).AsUniTask())
                .SuppressCancellationThrow()).Item2;
            if (IsDisposed) return;

            var fadeTex = res[0].Result;
            var finalTex = res[1].Result;

            for (var i = 0; i < rednessPainterList.Count; i++)
            {
                rednessPainterList[i].InitFade(_rt, fadeTex, finalTex, cam, size);
            }
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, ShowAllStuff());
        }

        /// <summary>
        /// Looks for the hit collider in rednessColls; a collider not in the list is ignored.
        /// Disabling the matched collider keeps it from being counted twice.
        /// </summary>
        private void OnHitRedness(Collider hitColl)
        {
            for (var i = 0; i < rednessColls.Count; i++)
            {
                if (rednessColls[i] == hitColl)
                {
                    _hitCount++;
                    rednessColls[i].enabled = false;
                    if (rednessColls[i].transform.childCount > 0)
                    {
                        rednessColls[i].transform.GetChild(0).gameObject.SetActive(false);
                    }

                    var effect = _cEffects[_effectIndex].transform;
                    // Switching the effect off and on again restarts it at the fixed local pose,
                    // doubled in scale.
                    _cEffects[_effectIndex].SetActive(false);
                    effect.localPosition = new Vector3(-0.029f, 101.5f, 3.062f);
                    effect.localEulerAngles = Vector3.zero;
                    effect.localScale = Vector3.one * 2;
                    effect.gameObject.SetActive(true);

                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

                    // The lambda captures the loop variable i. The break below ends the loop right
                    // away, so i still holds the matched index when the lambda runs 0.1 s later.
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        if (gameObject != null)
                        {
                            rednessPainterList[i].FadeRedness();
                            if (_hitCount >= rednessColls.Count)
                            {
                                FinishSpray();
                            }
                        }
                    }, 0.1f);
                    // On TV the cursor is hidden as soon as the last spot is hit, without waiting
                    // for the delayed finish.
                    if (_isTV && _hitCount >= rednessColls.Count)
                    {
                        RemoteControlManager.IsShowCursor = false;
                    }

                    break;
                }
            }
        }

        private void OnDownSpray()
        {
            if (_isShowGuide)
            {
                _isShowGuide = false;
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_waitHintCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitHintCor);
            }

            sprayTool.StopHint();
            sprayTool.StartSpray(null, "z_0x53e3.seg/audio/sound/sfxcgxzkou00202.ogg");
        }

        /// <summary>
        /// If every spot has been hit, it finishes. Otherwise it restarts a one-second timer. When
        /// the timer fires with spots still left, the tool hints once, and its hint callback shows
        /// the guide with voice 004 if nothing has been hit yet, or 005 otherwise. With zero hits,
        /// the guide and voice 004 also play straight away.
        /// </summary>
        private void OnToolUp()
        {
            if (_hitCount >= rednessColls.Count)
            {
                FinishSpray();
                return;
            }

            if (_waitHintCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitHintCor);
            }

            _waitHintCor = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (_hitCount < rednessColls.Count)
                {
                    sprayTool.HintOnce();
                    sprayTool.SetHintCallback(() =>
                    {
                        ShowGuide();
                        if (_hitCount == 0)
                        {
                            Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou004.ogg");
                        }
                        else
                        {
                            Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou005.ogg");
                        }
                    });
                    sprayTool.StartHint();
                    if (_hitCount == 0)
                    {
                        ShowGuide();
                        Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou004.ogg");
                    }
                }
            }, 1);
        }

        /// <summary>
        /// Disables and withdraws the tool, then starts HideAllStuff one second later.
        /// </summary>
        private void FinishSpray()
        {
            if (_isFinishSpray) return;

            _isFinishSpray = true;
            sprayTool.SetInteractable(false);
            sprayTool.SetWorkState(false);
            sprayTool.OutGently();

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
            }, 1f);
        }

        /// <summary>
        /// Points the drag guide from the tool's hint position to the first collider still enabled,
        /// offset 0.1 in x. If none is enabled, the target stays Vector3.zero. The flag stops
        /// repeat shows until a spray clears it.
        /// </summary>
        private void ShowGuide()
        {
            if (!_isShowGuide)
            {
                var posB = Vector3.zero;
                for (var i = 0; i < rednessColls.Count; i++)
                {
                    if (rednessColls[i].enabled)
                    {
                        posB = rednessColls[i].transform.position + new Vector3(0.1f, 0, 0);
                        break;
                    }
                }

                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", sprayTool.hintTrans.position, posB);
                _isShowGuide = true;
            }
        }

        /// <summary>
        /// Intro sequence. The camera moves for 0.7 s, the girl idles for 0.6 s, then the screen
        /// shows. The tool comes in after the screen's in-out duration plus 1 s, and only then
        /// becomes usable, with the hint and guide.
        /// </summary>
        private IEnumerator ShowAllStuff()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            _girl.PlayMouthCureIdle();
            yield return Coro.Wait(0.6f);
            fluoroscopy.StartShow();
            Audio.Sound.Play("z_0x53e3.seg/audio/sound/sfxcgxzkou00204.ogg");
            yield return Coro.Wait(fluoroscopy.inOutDuration);
            _girl.StopAnim();
            yield return Coro.Wait(1f);
            sprayTool.In();
            Audio.Sound.Play("z_0x53e3.seg/audio/sound/sfxcgxzkou00201.ogg");
            yield return Coro.Wait(sprayTool.inOutDuration);
            sprayTool.SetWorkState(true);
            sprayTool.SetInteractable(true);
            sprayTool.StartHint();
            ShowGuide();
            Audio.Voice.Play("z_0x53e3.seg/audio/voice/vxzkou004.ogg");
        }

        private IEnumerator HideAllStuff()
        {
            _girl.SetMouth(false);
            _girl.PlayHealthyIdle();
            fluoroscopy.Hide();
            _girl.StartAnim();
            yield return Coro.Wait(0.5f);

            // The mask is destroyed after the 0.5 s wait and set to null, so OnDispose does not
            // destroy it again.
            if (_rt != null)
            {
                Object.DestroyImmediate(_rt);
                _rt = null;
            }

            FinishCure();
        }

        private void FinishCure()
        {
            // RefSObject is disposed before the finish callback runs; the prop camera is then
            // disabled and the effects hidden.
            RefSObject?.Dispose();
            _finishCallback?.Invoke();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            for (var i = 0; i < _cEffects.Length; i++)
            {
                _cEffects[i].SetActive(false);
            }
        }

        /// <summary>
        /// Destroys whichever render textures are still held; _rt is null here if HideAllStuff
        /// already destroyed it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (null != _rt)
            {
                Object.Destroy(_rt);
            }

            if (null != _screenRt)
            {
                Object.Destroy(_screenRt);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            NearCameraPoint = BaseView.FindObject("近景镜头", transform).transform;
            ScreenRenderer = BaseView.FindObject("透视仪 (1)/Contain/Quad", transform).GetComponent<Renderer>();
            // Collider order follows child order, which decides the painter matched with each
            // collider and the first target ShowGuide picks.
            var rednessColliTrans = BaseView.FindObject("透视仪 (1)/Contain/泡泡碰撞点", transform).transform;
            for (var i = 0; i < rednessColliTrans.childCount; i++)
            {
                rednessColls.Add(rednessColliTrans.GetChild(i).GetComponent<Collider>());
            }
        }

        /// <summary>
        /// The screen camera lives under a transform outside this widget, so this must run before
        /// Init calls GenerateScreen.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            ScreenCam = BaseView.FindObject("MouthCamera", outParent).GetComponent<Camera>();
        }
    }
}
