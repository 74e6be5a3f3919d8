/*
 * Lets the player wipe a full-screen mask by touch. Load fetches a brush texture and builds a
 * DrawMask sized to the UI camera's pixel rectangle. It then publishes the mask's texture as a
 * global shader texture, turns the _MASK_TEXTURE keyword on and hooks pointer down and up on this
 * object. StartDraw clears the mask and shows the object for two seconds. Pointer down stamps the
 * brush at the touch, and pointer up hides the object and fires the callback set by
 * SetPointUpCallback. StartDraw and the pointer handlers dereference _maskTexture, so they rely on
 * the async Load having finished.
 */
using App.Main;
using System;
using Hotfix;
using static XPI.Res;
using XPI;
using UnityEngine;
using static Hotfix.Audio;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Gestures;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnderSeaInkEraseWidget : BaseWidget
    {
        private GameObject _shaderObj;
        private Shader _drawShader;
        private Texture2D _bursh;
        private DrawMask _maskTexture;
        private float _size = 51200;
        /// <summary>
        /// Passed to the DrawMask constructor alongside the camera's pixel width and height.
        /// </summary>
        private int _downSample = 3;
        private Action _onPointUpCallback;

        protected UnderSeaInkEraseWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            _shaderObj = FindObject("ShaderObj", transform);
        }

        protected override void Initialize()
        {
            Load(AppCore.UI.UICamera);
        }

        /// <summary> 设置绘制完成回调 </summary>
        public void SetPointUpCallback(Action callback)
        {
            _onPointUpCallback = callback;
        }

        async void Load(Camera camera)
        {
            var brush = await AppCore.Res.LoadAsync<Texture2D>("unittestingcommon.seg/texture/draw mask brush.png", Token, ReleasePolicy.PermanentCache);
            _bursh = brush.Result;
            // The draw shader is read from the ShaderObj renderer's material, so that object must
            // carry a MeshRenderer.
            _drawShader = _shaderObj.GetComponent<MeshRenderer>().material.shader;
            var rect = camera.pixelRect;
            var width = (int)rect.width;
            var height = (int)rect.height;
            _maskTexture = new DrawMask(width, height, _downSample);
            _maskTexture.Readable = true;
            _maskTexture.Init(_drawShader);
            _maskTexture.Reset();
            Shader.SetGlobalTexture(DrawMaskConstants.MaskTexture, _maskTexture.InternalTexture);
            Shader.EnableKeyword("_MASK_TEXTURE");
            // The widget starts hidden; StartDraw is what shows it.
            gameObject.SetActive(false);
            // Pointer handlers are registered only after the mask exists, so any event they
            // receive can draw into it.
            this.gameObject.OnDrag3D(camera, OnPointerDown, null, OnPointerUp).SetUpdatePositionState(false);
        }

        public void StartDraw()
        {
            _maskTexture.Reset();
            gameObject.SetActive(true);
            var sequence = DOTween.Sequence();
            // After 2 seconds the object hides itself even if no pointer-up arrived; SetLink ties
            // the sequence to the object's lifetime.
            sequence.AppendInterval(2).AppendCallback(() =>
            {
                gameObject.SetActive(false);
            }).SetLink(gameObject);
        }

        public void OnPointerDown(DragEvent3D eventData)
        {
            _maskTexture.Draw(_bursh, eventData.PointerEventData.position, _size);
        }

        public void OnDrag(DragEvent3D eventData)
        {
            _maskTexture.Draw(_bursh, eventData.PointerEventData.position, _size);

        }

        public void OnPointerUp(DragEvent3D eventData)
        {
            
            gameObject.SetActive(false);
            _onPointUpCallback?.Invoke();
            
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Reverses the global keyword set in Load before disposing the mask; the
            // null-conditional covers disposal before Load completed.
            Shader.DisableKeyword("_MASK_TEXTURE");
            _maskTexture?.Dispose();
            _maskTexture = null;
            
        }
    }
}
