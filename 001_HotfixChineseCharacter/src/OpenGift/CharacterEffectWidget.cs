/*
 * Displays one character as TextMeshPro text and controls its look through the text's font
 * material and an Animator. The CharacterEffectProxy is fetched in Initialize; it supplies the
 * colour lookups and keeps animation clips by effect type. SetCharacter finds the text component
 * lazily. Every material setter reads CurrentTmp, so SetCharacter or GetCharacterEffect must run
 * before any of them.
 */
using TMPro;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class CharacterEffectWidget : BaseWidget
    {
        /// <summary>
        /// Asset path of the prefab this widget wraps.
        /// </summary>
        public const string AB = "opengiftmoveblocks.seg/prefab/charactereffect.prefab";
        public TextMeshPro CurrentTmp { get; private set; }

        private CharacterEffectProxy _characterProxy;

        protected override void Initialize()
        {
            base.Initialize();
            _characterProxy = AppCore.Facade.GetProxy<CharacterEffectProxy>("CharacterEffectProxy");
        }

        public void SetCharacter(string character)
        {
            if (CurrentTmp == null)
            {
                // Resolved on first use from child 0 and cached for later calls.
                CurrentTmp = transform.GetChild(0).GetComponent<TextMeshPro>();
            }
            CurrentTmp.text = character;
        }

        public void GetCharacterEffect(string character, CharacterEffectType type = CharacterEffectType.无)
        {
            SetCharacter(character);
            // Uses the Animator on this widget's own transform.
            LoadType(transform.GetComponent<Animator>(), type);
        }

        public void LoadType(Animator ani, CharacterEffectType type)
        {
            // Starts from the clip the proxy already holds for this type. The two listed types are
            // always reloaded from their asset paths instead. Every other type keeps the proxy's
            // clip, which may be null.
            AnimationClip clip = _characterProxy.GetAnimationClip(type);
            switch (type)
            {
                case CharacterEffectType.叠字:
                    clip = LoadAnimationClip("opengiftmoveblocks.seg/animation/叠字.anim");

                    break;
                case CharacterEffectType.少位移字:
                    clip = LoadAnimationClip("opengiftmoveblocks.seg/animation/少位移字.anim");

                    break;
            }


            // Applied on every call, whether or not a clip is found. SetFaceThickness writes the
            // outline width, so this sets the outline width to 0.3.
            SetFaceDilate(0.25f);
            SetFaceThickness(0.3f);
            // Without a clip, the Animator keeps its current controller untouched.
            if (clip != null)
            {
                // Wraps the existing controller and replaces the clip in the "效果" slot. The clip
                // is also stored back into the proxy, keyed by type. Rebind runs before the
                // override controller is assigned.
                AnimatorOverrideController a = new AnimatorOverrideController();
                a.runtimeAnimatorController = ani.runtimeAnimatorController;
                _characterProxy.AddAnimationClip(type, clip);
                a["效果"] = clip;
                ani.Rebind();
                ani.runtimeAnimatorController = a;
            }
        }

        public void SetOutLineColor(ColorType type)
        {
            // TextMeshPro's fontMaterial is an instance belonging to this text, so colour changes
            // here leave other text using the same font unaffected.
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

        public void SetFaceSpeed(Vector2 speed)
        {
            // Set by property name; a shader without these properties shows no change.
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
            // Writes ShaderUtilities.ID_OutlineSoftness.
            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, softness);
        }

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

        public void SetFaceThickness(float thickness)
        {
            // Writes ShaderUtilities.ID_OutlineWidth.
            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, thickness);
        }

        public AnimationClip LoadAnimationClip(string path)
        {
            // Loaded with ReleasePolicy.Auto. A null result returns null, so LoadType leaves the
            // controller alone.
            IRes<AnimationClip> load = AppCore.Res.Load<AnimationClip>(path, ReleasePolicy.Auto);
            if (load.Result == null)
            {
                return null;
            }
            return (AnimationClip)load.Result;
        }
        protected CharacterEffectWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
