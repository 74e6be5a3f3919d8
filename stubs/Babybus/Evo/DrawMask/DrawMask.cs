// Stand-in for the platform's draw mask: a screen-sized mask that brush strokes clear. Nothing is
// rendered here; the cleared area is kept on a coarse grid so the cleared share is real.
using System;
using UnityEngine;

namespace Babybus.Evo.DrawMask
{
    public static class DrawMaskConstants
    {
        /// <summary>The global shader texture the mask is bound to.</summary>
        public const string MaskTexture = "_DrawMaskTexture";
    }

    public class DrawMask : IDisposable
    {
        readonly int _width;
        readonly int _height;
        readonly int _downSample;
        readonly bool[,] _cleared;

        /// <summary>A mask of width x height screen pixels, kept at 1/2^downSample resolution.</summary>
        public DrawMask(int width, int height, int downSample)
        {
            _width = Math.Max(1, width);
            _height = Math.Max(1, height);
            _downSample = Math.Max(0, downSample);
            _cleared = new bool[Math.Max(1, _width >> _downSample), Math.Max(1, _height >> _downSample)];
            InternalTexture = new RenderTexture(_cleared.GetLength(0), _cleared.GetLength(1), 0);
        }

        public bool Readable { get; set; }

        public RenderTexture InternalTexture { get; private set; }

        /// <summary>Takes the shader the mask would draw with; nothing is drawn here.</summary>
        public void Init(Shader drawShader)
        {
        }

        public void Reset()
        {
            Array.Clear(_cleared, 0, _cleared.Length);
        }

        /// <summary>Clears a round brush of size screen pixels centred on position.</summary>
        public void Draw(Texture brush, Vector2 position, float size)
        {
            float cell = 1 << _downSample;
            float r = size * 0.5f / cell;
            float cx = position.x / cell, cy = position.y / cell;
            int w = _cleared.GetLength(0), h = _cleared.GetLength(1);
            for (int x = Math.Max(0, (int)(cx - r)); x <= Math.Min(w - 1, (int)(cx + r)); x++)
            {
                for (int y = Math.Max(0, (int)(cy - r)); y <= Math.Min(h - 1, (int)(cy + r)); y++)
                {
                    float dx = x + 0.5f - cx, dy = y + 0.5f - cy;
                    if (dx * dx + dy * dy <= r * r)
                    {
                        _cleared[x, y] = true;
                    }
                }
            }
        }

        /// <summary>The share (0..1) of the mask cleared; threshold is the brush strength a pixel needs,
        /// and a stroke here always clears fully.</summary>
        public float GetPercent(float threshold)
        {
            int count = 0;
            foreach (var c in _cleared)
            {
                if (c)
                {
                    count++;
                }
            }
            return (float)count / _cleared.Length;
        }

        public void Dispose()
        {
            InternalTexture = null;
        }
    }
}
