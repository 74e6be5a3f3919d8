/*
 * Renders a text string into a texture and puts that texture on materials. A camera aimed at a
 * reusable TextMeshPro object renders one frame into a temporary 128x128 render texture, and the
 * pixels are copied into a new Texture2D that becomes the shared _texture. The Create overloads
 * set the text and can capture a new image; SetTexture can capture but does not change the text.
 * All three then put _texture into a material slot and set _Transitions to 1. InitFinder must have
 * resolved the text object and camera before any of these calls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Interfaces;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;
using Task = System.Threading.Tasks.Task;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{

public class CreatCharacterTextureWidget : BaseWidget
{
    public GameObject ReUseCharacter { get; private set; }
    public TMPro.TextMeshPro ReUseCharacter_TextMeshPro { get; private set; }
    public GameObject Camera { get; private set; }
    public Camera Camera_Camera { get; private set; }

    /// <summary>
    /// Holds the last captured image. Each GetWordText call replaces it, and every later Create or
    /// SetTexture that skips the capture reuses it.
    /// </summary>
    private Texture _texture;

    /// <summary>
    /// Slot name that Create writes into. SetTexture takes its slot name as a parameter instead.
    /// </summary>
    public string textureName = "_MainTex2";

    public const string AB = "globalassets.seg/prefab/creatcharactertexture.prefab";

    /// <summary>
    /// 创建汉字
    /// </summary>
    /// <param name="character">文本</param>
    /// <param name="targetRenderer">渲染目标</param>
    /// <param name="isNew">是否需要重新创建文字</param>
    public void Create(string character, Renderer targetRenderer, bool isNew = true)
    {
        if (targetRenderer == null)
        {
            Log.Info("目标渲染为null");
            return;
        }

        ReUseCharacter_TextMeshPro.text = character;
        // With isNew false the text still changes but nothing is captured, so the material gets
        // the previous _texture, not an image of the new character.
        if (isNew)
        {
            Camera_Camera.enabled = true;
            GetWordText();
        }

        // Renderer.material returns this renderer's own material instance, so the texture change
        // does not touch other renderers that share the material.
        Material mat = targetRenderer.material;
        mat.SetTexture(this.textureName, _texture);
        SetTransitions(mat, 1);
    }

    public void Create(string character, Renderer[] targetRenderer, bool isNew = true)
    {
        if (targetRenderer == null)
        {
            Log.Info("目标渲染为null");
            return;
        }

        ReUseCharacter_TextMeshPro.text = character;
        if (isNew)
        {
            Camera_Camera.enabled = true;
            GetWordText();
        }

        // One capture serves every renderer in the array.
        for (int i = 0; i < targetRenderer.Length; i++)
        {
            Material mat = targetRenderer[i].material;
            mat.SetTexture(this.textureName, _texture);
            SetTransitions(mat, 1);
        }
    }

    public void SetCharacter(string character)
    {
        ReUseCharacter_TextMeshPro.text = character;
    }

    public void SetTexture(Material mat, string name = "_MainTex2", bool isNeedCreateTexture = true)
    {
        if (isNeedCreateTexture)
        {
            GetWordText();
        }

        mat.SetTexture(name, _texture);
        SetTransitions(mat, 1);
    }

    public void SetTransitions(Material mat, float value)
    {
        mat.SetFloat("_Transitions", value);
    }

    public void SetBgColor(Color cameraColor)
    {
        Camera_Camera.backgroundColor = cameraColor;
    }

    public void SetWordColor(Color wordColor)
    {
        ReUseCharacter_TextMeshPro.color = wordColor;
    }

    public void GetWordText()
    {
        RenderTexture rt = RenderTexture.GetTemporary(128, 128, 24, RenderTextureFormat.ARGB32); //RenderTARGET
        rt.filterMode = FilterMode.Bilinear; //双线性
        rt.wrapMode = TextureWrapMode.Repeat;
        rt.antiAliasing = 2; //抗锯齿
        rt.name = "creatCharacterRT";
        _texture = TakePhoto(rt);
        // Disabling the camera and clearing its target stop it from drawing again into the
        // released render texture.
        Camera_Camera.enabled = false;
        Camera_Camera.targetTexture = null;
        RenderTexture.ReleaseTemporary(rt);
        rt.Release();
        rt = null;
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public Texture2D TakePhoto(RenderTexture rtValue)
    {
        // Render() draws one frame into rtValue right away. ReadPixels copies from
        // RenderTexture.active, so the active target is set to rtValue before the read and reset
        // to null after it.
        Camera_Camera.targetTexture = rtValue;
        Camera_Camera.Render();

        RenderTexture.active = rtValue;
        // Size follows the render texture, which is 128x128 from GetWordText, with no mip chain.
        // Apply uploads the copied pixels to the GPU.
        Texture2D thumbnailTex = new Texture2D(rtValue.width, rtValue.height, TextureFormat.RGBA32, false);
        thumbnailTex.ReadPixels(new Rect(0, 0, rtValue.width, rtValue.height), 0, 0);
        thumbnailTex.Apply();
        RenderTexture.active = null;
        return thumbnailTex;
    }


    protected CreatCharacterTextureWidget(Transform transform) : base(transform)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        // The child names must match the prefab at AB. The components are looked up once here and
        // used by every other method.
        ReUseCharacter = BaseView.FindObject("ReUseCharacter", this.transform);
        ReUseCharacter_TextMeshPro = ReUseCharacter.GetComponent<TMPro.TextMeshPro>();
        Camera = BaseView.FindObject("Camera", this.transform);
        Camera_Camera = Camera.GetComponent<Camera>();
    }
}
}
