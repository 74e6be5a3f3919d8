/*
 * Turns a text string into a texture. A TextMeshPro child is rendered through a child camera into
 * a 64x64 render texture, and the pixels are copied into a new Texture2D. Init must run before
 * GetCharacter, which sets the text and starts a coroutine that hands the result to a callback a
 * few frames later.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyGenerateChaTexCtrlWidget : BaseWidget
    {
        Camera _cam;
        TextMeshPro _text;
        RenderTexture _rt;

        public void Init()
        {
            // Child 0 must hold the camera and child 1 the text.
            _cam = transform.GetChild(0).GetComponent<Camera>();
            _text = transform.GetChild(1).GetComponent<TextMeshPro>();
            _rt = CreateRenderTexture(64, RenderTextureFormat.ARGB32);
            _cam.gameObject.SetActive(true);
            _text.gameObject.SetActive(true);
            _cam.targetTexture = _rt;
        }

        public RenderTexture CreateRenderTexture(int renderTextureSize, RenderTextureFormat format)
        {
            RenderTexture rt = new RenderTexture(renderTextureSize, renderTextureSize, 24, format);
            rt.autoGenerateMips = false;
            return rt;
        }

        public void GetCharacter(string c, Action<Texture> cb)
        {
            _text.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, new Color(0.2122308f, 0.8148468f, 1f, 1f));
            _text.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, 0.5f);
            _text.text = c;
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, TackPic(cb));
        }

        IEnumerator TackPic(Action<Texture> cb)
        {
            // Waits a frame so the new text mesh is built before the camera renders it.
            yield return null;
            _cam.Render();
            yield return null;
            // ReadPixels reads from the active render texture, so _rt is made active for the copy
            // and the previous one is restored afterwards.
            RenderTexture renderTexture = RenderTexture.active;
            RenderTexture.active = _rt;
            Texture2D t = new Texture2D(_rt.width, _rt.height, TextureFormat.BGRA32, false);
            t.ReadPixels(new Rect(0, 0, _rt.width, _rt.height), 0, 0);
            t.Apply();
            RenderTexture.active = renderTexture;
            yield return null;
            // Each call hands back a newly created Texture2D.
            cb(t);
        }

        #region 界面元素绑定

        protected HlCandyGenerateChaTexCtrlWidget(Transform transform) : base(transform)
        {
        }

        #endregion
    }
}
