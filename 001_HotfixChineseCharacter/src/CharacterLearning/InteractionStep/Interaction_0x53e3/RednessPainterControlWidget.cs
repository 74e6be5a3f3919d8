/*
 * Paints a fade onto a render texture at the screen position of paintPoint, using a PaintManager.
 * InitFade sets up the painter: black clear colour, white brush, brushSize and UV channel 2.
 * FadeRedness starts a coroutine that stamps the brush once per frame for paintTime seconds, then
 * stamps once with finalBrushTex and stops. _isStartFade guards against starting a second
 * coroutine while one is running. The painter and the SObject are released on dispose.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53e3
{
    public class RednessPainterControlWidget : BaseWidget
    {
        private Babybus.Evo.Paint.PaintManager _painter;
        private Camera _paintCam;
        private bool _isStartFade;
        private bool _isStartPaint;
        private float _fadeD;
        /// <summary>
        /// Read only inside InitFade, so a new value takes effect at the next InitFade call.
        /// </summary>
        public float brushSize = 0.15f;
        public float paintTime = 0.35f;
        public Texture finalBrushTex;
        private ISObject _refObj;
        
        protected RednessPainterControlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // paintPoint defaults to this widget's own transform; it is public, so a caller can
            // point the brush elsewhere.
            paintPoint = transform;
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _refObj = new SObjectInternal();
        }

        public void InitFade(RenderTexture rt, Texture brushTex, Texture finalBrushTex, Camera cam, int size)
        {
            this.finalBrushTex = finalBrushTex;
            // The painter is created once and reused by later InitFade calls, which only
            // reconfigure it.
            if (null == _painter)
            {
                _painter = new Babybus.Evo.Paint.PaintManager();
            }

            _paintCam = cam;
            _painter.Init("头碰撞", brushTex, Color.black, size, cam);
            _painter.SetRenderTexture(rt);
            _painter.InitRenderTexture(Color.black);
            _painter.SetBrushColor(Color.white);
            _painter.SetBrushScale(brushSize);
            _painter.SetUVIndex(2);
        }
        
        public void FadeRedness() {
            // Calls made while a fade is running are ignored; a new fade can start once the
            // coroutine clears _isStartFade.
            if (!_isStartFade) {
                _fadeD = 0;
                _isStartFade = true;
                ChineseCharacterUtility.StartCor(_refObj,Paint());
            }
        }
        
        private System.Collections.IEnumerator Paint () {
            while (_isStartFade) {
                if (!_isStartPaint) {
                    _fadeD += Time.deltaTime;
                    // _fadeD starts at 0 and only grows, so this check passes on the first pass;
                    // the pre-paint branch only delays painting by one frame.
                    if (_fadeD >= 0f) {
                        _isStartPaint = true;
                        _fadeD = 0;
                    }
                } else {
                    _painter.OldPainting(_paintCam.WorldToScreenPoint(paintPoint.position));//绘制一次
                    _fadeD += Time.deltaTime;
                    // With paintTime 0.35 at 60 fps, this gives about 21 stamps before the final
                    // stamp.
                    if (_fadeD >= paintTime) {
                        // The brush texture stays swapped after the fade, so any later FadeRedness
                        // stamps with finalBrushTex.
                        _painter.SetBrushTexture(finalBrushTex);
                        _painter.OldPainting(_paintCam.WorldToScreenPoint(paintPoint.position));//绘制一次
                        _isStartFade = false;
                        _isStartPaint = false;
                    }
                }
                // Waits one frame's worth of time between stamps.
                yield return Coro.Wait(Time.deltaTime);
            }
        }

        public Transform paintPoint;
        
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null != _painter) _painter.Destroy();
            _refObj?.Dispose();
        }
    }
}
