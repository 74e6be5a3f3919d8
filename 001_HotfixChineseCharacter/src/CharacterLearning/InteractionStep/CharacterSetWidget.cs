/*
 * Styles one TextMeshPro or TextMeshProUGUI label by writing shader properties on its font
 * material. Initialize fetches the CharacterEffectProxy that turns a ColorType into a Color, and
 * InitFinder finds the label. SetCharacter applies a fixed default look, and the other setters
 * change single face or outline properties. The ColorType overloads use the proxy, which
 * InteractionBaseBlock registers in RegisterProxies.
 */
using UnityEngine;
using TMPro;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class CharacterSetWidget : BaseWidget
    {
        /// <summary>
        /// Fetched by name in Initialize; only the ColorType overloads read it.
        /// </summary>
        private CharacterEffectProxy _characterProxy;
        protected override void Initialize()
        {
            base.Initialize();
            _characterProxy = AppCore.Facade.GetProxy<CharacterEffectProxy>("CharacterEffectProxy");
        }

        /// <summary>
        /// Set in InitFinder; every setter below dereferences it, so it must be non-null before any
        /// of them is called.
        /// </summary>
        public TMP_Text CurrentTmp { get; private set; }

        protected CharacterSetWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Sets the text and applies the default style: dilate 0.54, outline width 0.45, face
        /// colour taken from the proxy and a white outline. Calling it again restores this look
        /// after any of the setters below have changed it.
        /// </summary>
        public void SetCharacter(string character, ColorType colorType)
        {
            CurrentTmp.text = character;
            //发光关闭
            SetFaceDilate(0.54f);
            //字体粗细
            SetOutlineThickness(0.45f);
            SetFaceColor(colorType);
            SetOutLineColor(Color.white);
        }

        /// <summary>
        /// The defaults match the values SetCharacter uses, so calling it with no arguments
        /// restores that dilate and outline width.
        /// </summary>
        public void SetOutLineMode(float face = 0.54f, float outline = 0.45f)
        {
            //发光
            SetFaceDilate(face);
            //字体粗细
            SetOutlineThickness(outline);
        }

        public void SetOutLineColor(ColorType type)
        {
            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, _characterProxy.GetColor(type));
        }

        public void SetOutLineColor(Color color)
        {
            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, color);
        }

        public void SetFaceColor(ColorType type)
        {
            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, _characterProxy.GetColor(type));
        }

        public void SetFaceColor(Color color)
        {
            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, color);
        }

        public void SetFaceOffset(Vector2 offset)
        {
            CurrentTmp.fontMaterial.SetTextureOffset(ShaderUtilities.ID_FaceTex, offset);
        }

        /// <summary>
        /// The scroll speed properties are set by name, since ShaderUtilities is not used for them
        /// here; a shader without these properties ignores them.
        /// </summary>
        public void SetFaceSpeed(Vector2 speed)
        {
            CurrentTmp.fontMaterial.SetFloat("_FaceUVSpeedX", speed.x);
            CurrentTmp.fontMaterial.SetFloat("_FaceUVSpeedY", speed.y);
        }

        public void SetFaceTexScale(Vector2 tilling)
        {
            CurrentTmp.fontMaterial.SetTextureScale(ShaderUtilities.ID_FaceTex, tilling);
        }

        public void SetFaceTex(Texture2D faceTexture)
        {
            CurrentTmp.fontMaterial.SetTexture(ShaderUtilities.ID_FaceTex, faceTexture);
        }

        public void SetFaceSoftness(float softness)
        {
            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, softness);
        }

        /// <summary>
        /// 设置发光范围
        /// </summary>
        public void SetFaceDilate(float dilate)
        {
            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);
        }

        public void SetOutlineOffset(Vector2 offset)
        {
            CurrentTmp.fontMaterial.SetTextureOffset(ShaderUtilities.ID_OutlineTex, offset);
        }

        public void SetOutlineSpeed(Vector2 speed)
        {
            CurrentTmp.fontMaterial.SetFloat("_OutlineUVSpeedX", speed.x);
            CurrentTmp.fontMaterial.SetFloat("_OutlineUVSpeedY", speed.y);
        }

        public void SetOutlineTexScale(Vector2 tilling)
        {
            CurrentTmp.fontMaterial.SetTextureScale(ShaderUtilities.ID_OutlineTex, tilling);
        }

        public void SetOutlineTex(Texture2D faceTexture)
        {
            CurrentTmp.fontMaterial.SetTexture(ShaderUtilities.ID_OutlineTex, faceTexture);
        }

        public void SetOutlineThickness(float thickness)
        {
            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, thickness);
        }

        /// <summary>
        /// Looks for the world-space TextMeshPro first and falls back to the UI TextMeshProUGUI, so
        /// the widget works on both kinds of label.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CurrentTmp = transform.GetComponent<TextMeshPro>();
            if(null == CurrentTmp)
                CurrentTmp = transform.GetComponent<TextMeshProUGUI>();
        }
    }
}
