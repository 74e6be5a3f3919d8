/*
 * Runs a moon-colouring step in which the child drags a pen across a transparent moon until enough
 * of it is painted. Init sets up the pen and hides the moon by setting its alpha to 0.
 * StartInteraction fades the moon in, then swaps its material for a copy of paintMat whose
 * _MaskTex is the pen's first painter texture, and then enables the pen. When the pen is released
 * on a non-TV device, CountPercent measures the painted coverage. On TV, releasing the pen starts
 * an automatic paint-path animation instead. Both routes end in FinishPaint, and LoadPaintMat,
 * LoadBrushTex and SetPen must complete before Init and StartInteraction use their results.
 */
using Babybus.Evo.Paint;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class PaintMoon : MoonInteractionBase
    {
        public PaintPenControl pen;
        public Renderer[] moonRenderers;
        public Material paintMat;
        /// <summary>
        /// Holds the moon's own material instance during the fade-in, then is replaced by the copy
        /// of paintMat.
        /// </summary>
        private Material _mat;
        /// <summary>
        /// Owned by the pen's painter but destroyed here in OnDispose.
        /// </summary>
        private RenderTexture _rt;
        private Color[] _colors;
        private int _length;
        private int _count;
        /// <summary>
        /// Keeps the drag guide from being sent again while shown; HideGuide clears it when the pen
        /// goes down.
        /// </summary>
        private bool _isShowingGuide;
        private Camera _cam;
        private Texture _brushTex;
        private bool _isTV;
        /// <summary>
        /// Ensures the TV item config and button are registered once.
        /// </summary>
        private bool _isBindTVButton;

        /// <summary>
        /// CountPercent reads a square of this size from the pen's texture;
        /// PaintPenControl.InitPaint passes 128 to each painter's Init, so the two values are kept
        /// equal.
        /// </summary>
        public int renderTexSize = 128;
        /// <summary>
        /// Painters start white and brush black, so a pixel counts as painted when its red channel
        /// is at or below this value.
        /// </summary>
        public float targetAlpha = 0.87f;
        /// <summary>
        /// With 128×128 = 16384 pixels, 4751 painted pixels give 0.28998, which is not enough,
        /// while 4752 give 0.29004, which finishes.
        /// </summary>
        public float targetPercent = 0.29f;  //填充的百分比


        public GameObject ColorHalfMoon { get; private set; }
        public GameObject FinishEffect { get; private set; }
        protected PaintMoon(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ColorHalfMoon = BaseView.FindObject("完整月/涂色完", transform);
        }

        public override void FindOutside(Transform outParent)
        {
            // The finish effect lives outside this step's transform, so it is looked up under the
            // given outer parent.
            FinishEffect = BaseView.FindObject("[月亮变身]/月牙法阵施法", outParent);
        }

        public void SetPen(GameObject penObj)
        {
            // Must run before Init, which configures this pen.
            pen = AddWidget<PaintPenControl>(penObj.transform);
        }

        public async void LoadPaintMat()
        {
            // async void: the material is stored only if this step is still alive, and
            // GetReadyToPaint copies paintMat, so this load must finish first.
            IRes<Material> material = await AppCore.Res.LoadAsync<Material>("z_0x6708.seg/material/paintmoon.mat", Token);
            if (!IsDisposed && material != null && material.Result != null)
            {
                paintMat = material.Result;
            }
        }

        public async void LoadBrushTex()
        {
            // Init copies _brushTex into the pen, so this load must finish before Init.
            IRes<Texture> tex = await AppCore.Res.LoadAsync<Texture>("z_0x6708.seg/texture/brushtex.png", Token);
            if (!IsDisposed && tex != null && tex.Result != null)
            {
                _brushTex = tex.Result;
            }
        }

        public override void Init(Action finishCallback)
        {
            base.Init(finishCallback);

            // The scene camera is used both for the painter raycasts and for converting the moon's
            // position for the guide.
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            pen.brushTex = _brushTex;
            pen.ShowObj();
            pen.SetWorkState(false);
            pen.ResetLocalPos();
            pen.Out(true);
            // Exactly one painter, which is why GetReadyToPaint reads texture index 0.
            pen.SetTarggetPaintCount(1);
            pen.InitTool(AppCore.UI.uiCamera, "月");
            pen.InitPaint(_cam);
            pen.SetDownUpCallback(OnDownPen, OnUpPen);
            // On each hint the guide and voice are replayed, except on TV, where no drag guide is
            // shown.
            pen.SetHintCallback(() =>
            {
                if (!_isTV)
                {
                    ShowGuide();
                    Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue004.ogg");
                }
            });
            pen.SetInteractable(false);

            // Replaces any assigned array with the single moon renderer found under this
            // transform.
            moonRenderers = new Renderer[1];
            moonRenderers[0] = BaseView.FindObject("完整月/月0", transform).GetComponent<Renderer>();
            // Renderer.material returns a per-renderer instance, so zeroing its alpha hides only
            // this moon until the fade in GetReadyToPaint.
            _mat = moonRenderers[0].material;
            _mat.SetColor("_Color", new Color(1, 1, 1, 0));
            _isTV = ChineseCharacterUtility.IsTV();

        }

        public override void StartInteraction()
        {
            base.StartInteraction();
            // Enabled here and disabled again in OnDispose.
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            ChineseCharacterUtility.StartCor(RefSObject, GetReadyToPaint());

        }

        private IEnumerator GetReadyToPaint()
        {
            // The 0.5 s fade matches the wait below, so the material swap happens once the moon is
            // fully visible.
            _mat.DOFade(1, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(0.5f);
            _rt = pen.GetTexture(0);
            _rt.name = "月互动RT-painter";
            // Copies paintMat so the shared asset is not modified when the mask texture is
            // assigned.
            _mat = new Material(paintMat);
            _mat.SetTexture("_MaskTex", _rt);
            for (int i = 0; i < moonRenderers.Length; i++)
            {
                moonRenderers[i].material = _mat;
            }
            pen.In(false);
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00803.ogg");
            // Waits out the pen's slide-in before it can be dragged.
            yield return Coro.Wait(pen.inOutDuration);
            pen.SetWorkState(true);
            pen.SetInteractable(true);
            pen.StartHint();
            pen.HintOnce();
            if (!_isTV)
            {
                ShowGuide();
                Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue004.ogg");
            }
            // Does nothing unless on TV.
            BindTVButton(pen.gameObject);

        }

        private void ShowGuide()
        {
            if (!_isShowingGuide)
            {
                Vector3 drug = pen.dragTrans.position;
                // Maps the moon's world position to the screen with the scene camera, then back
                // into UI space, so both guide ends share the pen's space.
                Vector3 tart = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(ColorHalfMoon.transform.position));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", drug, tart, true);
                _isShowingGuide = true;
            }
        }

        private void HideGuide()
        {
            _isShowingGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void OnDownPen()
        {
            HideGuide();
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
        }

        private void OnUpPen()
        {
            // On TV, any release counts as done, and the pen then paints itself along the path.
            if (_isTV)
            {
                //丢笔判定完成
                UnbindTVButton(pen.gameObject);
                RemoveButtonConfig();
                pen.SetWorkState(false);
                pen.SetInteractable(false);
                ChineseCharacterUtility.StartCor(RefSObject, PlayAutoPaint());
            }
            else
            {
                // Below the threshold nothing happens here; the pen's OnUp makes it interactable
                // again, so the child can keep painting.
                if (CountPercent() >= targetPercent)
                {
                    FinishPaint();
                }
            }
        }

        private IEnumerator PlayAutoPaint()
        {
            // MoveToMoon returns its tween time (0.4 s), so this waits 0.5 s.
            yield return Coro.Wait(pen.MoveToMoon() + 0.1f);
            pen.PlayPaintPath();
            Transform target = ColorHalfMoon.transform;
            Renderer[] renderers = new Renderer[target.childCount];
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i] = target.GetChild(i).GetComponent<Renderer>();
            }
            // A single copy is shared by all children, so one fade drives every piece; From()
            // tweens alpha up from 0 over the same 1.2 s as the paint path.
            Material mat = new Material(renderers[0].material);
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].material = mat;
            }
            mat.DOFade(0f, 1.2f).From().SetLink(ColorHalfMoon);
            ColorHalfMoon.SetActive(true);
            yield return Coro.Wait(1.2f);
            FinishPaint();
         
        }

        private float CountPercent()
        {
            // ReadPixels copies from RenderTexture.active, which is reset to null afterwards.
            RenderTexture.active = _rt;
            Texture2D tex = new Texture2D(renderTexSize, renderTexSize, TextureFormat.RGBA32, false);
            tex.ReadPixels(new Rect(0, 0, renderTexSize, renderTexSize), 0, 0);
            tex.Apply();
            RenderTexture.active = null;
            _count = 0;
            _colors = tex.GetPixels();
            _length = _colors.Length;
            for (int i = 0; i < _length; i++)
            {
                if (_colors[i].r <= targetAlpha)
                {
                    _count++;
                }
            }
            // Returns the fraction of painted pixels, from 0 to 1.
            return (float)_count / _length;
        }

        private void FinishPaint()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            ColorHalfMoon.SetActive(true);
            // Switching the effect off before on re-triggers its activation even when it is
            // already active.
            FinishEffect.SetActive(false);
            FinishEffect.SetActive(true);
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00807.ogg");
            // The painted moon is hidden because ColorHalfMoon now shows the finished colour.
            for (int i = 0; i < moonRenderers.Length; i++)
            {
                moonRenderers[i].gameObject.SetActive(false);
            }
            pen.SetWorkState(false);
            pen.SetInteractable(false);
            pen.Out(false);
            ChineseCharacterUtility.StartCor(RefSObject, GetFinish());
            Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue008.ogg");
        }


        private IEnumerator GetFinish()
        {
            // Gives the pen's exit 0.5 s before the pen is hidden and the step reports completion.
            yield return Coro.Wait(0.5f);
            pen.Hide();
            Finish();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            // Releases the painter texture that GetReadyToPaint took from the pen.
            if (null != _rt)
            {
                UnityEngine.Object.Destroy(_rt);
            }
            // Without a pen there is nothing registered for TV to remove.
            if(pen==null)
            {
                return;
            }
            UnbindTVButton(pen.gameObject);
            RemoveButtonConfig();
        }

        private void BindTVButton(GameObject go)
        {
            if (_isTV && !_isBindTVButton)
            {
                _isBindTVButton = true;
                // The config component goes on this step's object and lists the pen with the UI
                // camera; the pen is also added as a button and made the default selection.
                RemoteControlItemConfig config = gameObject.AddComponent<RemoteControlItemConfig>();
                RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                info.item = go;
                info.camera = AppCore.UI.UICamera;
                config.configs.Add(info);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, go);
                SetDefaultButton(go);
            }
        }

        private void RemoveButtonConfig()
        {
            if (_isTV)
            {
                // Runs on TV whether or not a button was bound.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            }
        }

        private void UnbindTVButton(GameObject itemObj)
        {
            if (_isTV && _isBindTVButton)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, itemObj);
                // Hides the remote-control cursor once the pen is no longer selectable.
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

    }
}
