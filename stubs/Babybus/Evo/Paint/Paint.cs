// Stand-in for the platform's painting tools: they make and hand out their render textures, but
// nothing is rendered here, so brush settings and strokes leave the textures as they are.
using System;
using UnityEngine;

namespace Babybus.Evo.Paint
{
    /// <summary>Paints a brush into a render texture at screen points on a named target.</summary>
    public class PaintManager
    {
        static PaintManager _instance;

        RenderTexture _renderTexture;

        /// <summary>The shared painter; made on first use and again after Destroy.</summary>
        public static PaintManager Instance => _instance ?? (_instance = new PaintManager());

        public void Init(string target, Texture brush, Color hideColor, int size, Camera camera)
        {
            Init(target, brush, hideColor, RenderTextureFormat.Default, size, camera);
        }

        public void Init(string target, Texture brush, Color hideColor, RenderTextureFormat format, int size, Camera camera)
        {
            if (_renderTexture == null)
            {
                _renderTexture = new RenderTexture(size, size, 0, format);
            }
            Debug.Log($"[PaintManager] Init on '{target}' ({size}px): painting is not rendered here");
        }

        public RenderTexture GetRenderTexture() => _renderTexture;

        public void SetRenderTexture(RenderTexture renderTexture)
        {
            _renderTexture = renderTexture;
        }

        /// <summary>Fills the texture with a colour; nothing is rendered here.</summary>
        public void InitRenderTexture(Color color)
        {
        }

        public void SetBrushColor(Color color)
        {
        }

        public void SetBrushScale(float scale)
        {
        }

        public void SetBrushTexture(Texture brush)
        {
        }

        public void SetUVIndex(int index)
        {
        }

        /// <summary>The callback for when enough is painted; painting is not measured here, so it is not called.</summary>
        public void SetPaintSuccessAction(Action onSuccess)
        {
        }

        /// <summary>Paints at a screen point; not rendered here.</summary>
        public void OldPainting(Vector3 screenPosition)
        {
        }

        public void OldPainting(Transform paintPoint)
        {
        }

        public void Painting(Vector3 screenPosition, RaycastHit hit)
        {
        }

        public void Destroy()
        {
            _renderTexture = null;
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }

    /// <summary>Paints into a copy of a base texture, blending by alpha or by a colour.</summary>
    public class WithAlphaBlendPaintManager
    {
        public enum PaintType
        {
            Alpha,
            Color,
        }

        RenderTexture _result;

        public void Init(string target, Texture brush, Texture paintTexture, RenderTexture baseTexture, PaintType type, float alpha, Camera camera, int size)
        {
            Init(target, brush, baseTexture, size);
        }

        public void Init(string target, Texture brush, Texture paintTexture, RenderTexture baseTexture, Color hideColor, int layer, Camera camera, int size)
        {
            Init(target, brush, baseTexture, size);
        }

        void Init(string target, Texture brush, RenderTexture baseTexture, int size)
        {
            _result = new RenderTexture(size, size, 0);
            Debug.Log($"[WithAlphaBlendPaintManager] Init on '{target}' ({size}px): painting is not rendered here");
        }

        public RenderTexture GetResultRenderTexture() => _result;

        public void SetPaintTextureScale(Vector2 scale)
        {
        }

        public void SetUVIndex(int index)
        {
        }

        public void SetBrushScale(float scale)
        {
        }

        public void SetBrushTexture(Texture brush, Texture baseTexture, bool keepBase)
        {
        }

        public void SetPaintColor(Texture brush, Color color, bool keepBase)
        {
        }

        /// <summary>Clears the painting back to its base; nothing is rendered here.</summary>
        public void ResetPaint(Texture baseTexture)
        {
        }

        public void Painting(Vector3 screenPosition, bool isErase)
        {
        }

        public void PaintingByUV(Vector2 uv, bool isErase)
        {
        }

        public void Destroy()
        {
            _result = null;
        }
    }
}
