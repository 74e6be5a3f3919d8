/*
 * Drives one character-effect object whose root holds an Animator and whose first child holds a
 * TextMeshPro. GetCharacterEffect sets the text, caches that TextMeshPro in CurrentTmp and calls
 * LoadType. LoadType picks a clip from the shared CharacterEffectProxy cache or loads one by path,
 * then swaps it into the Animator through an override controller. The remaining setters write
 * colours, textures, offsets and widths into the text's font material. Each setter returns
 * silently until GetCharacterEffect has set CurrentTmp, and the proxy exists only after Initialize
 * has run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterEffectWidget : BaseWidget
    {
        /// <summary>
        /// Fetched in Initialize. It supplies the shared clip cache and the colour table used by
        /// the ColorType overloads.
        /// </summary>
        private CharacterEffectProxy _characterProxy;

        public const string AB = "_segment#interaction/prefab/charactereffect.prefab";

        /// <summary>
        /// Stays null until GetCharacterEffect runs, so every material setter checks it first and
        /// does nothing before then.
        /// </summary>
        public TextMeshPro CurrentTmp { get; private set; }

        protected CharacterEffectWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _characterProxy = AppCore.Facade.GetProxy<CharacterEffectProxy>(CharacterEffectProxy.NAME);
        }

        //效果设置
        public void GetCharacterEffect(string character , CharacterEffectType type = CharacterEffectType.无)
        {
            // Expects the first child of the effect object to carry the TextMeshPro. Calling this
            // again re-reads it and replaces the text.
            CurrentTmp = transform.GetChild(0).GetComponent<TextMeshPro>();
            CurrentTmp.text = character;
            LoadType(transform.GetComponent<Animator>(), type);
        }

        //加载动画
        public void LoadType(Animator ani, CharacterEffectType type)
        {
            // The cached clip is the default. For the two types handled below, the clip is loaded
            // again from its asset path on every call and replaces whatever the cache returned.
            AnimationClip clip = _characterProxy.GetAnimationClip(type);

            if (type == CharacterEffectType.叠字)
            {
                clip = LoadAnimationClip("_segment#interaction/animationclip/叠字.anim");
            }

            else if (type == CharacterEffectType.少位移字)
            {
                clip = LoadAnimationClip("_segment#interaction/animationclip/少位移字.anim");
            }

            // Face dilate and outline width are reset to fixed values on every load, before the
            // clip check. A type with no clip still gets them, provided CurrentTmp is already set.
            SetFaceDilate(0.25f);

            SetFaceThickness(0.3f);

            // Without a clip the Animator keeps its current controller unchanged.
            if (null != clip)
            {
                // The override controller wraps the Animator's current controller. On repeated
                // calls that controller is the previous override, so the overrides nest.
                AnimatorOverrideController overrideController = new AnimatorOverrideController();
                overrideController.runtimeAnimatorController = ani.runtimeAnimatorController;
                // AddAnimationClip keeps only the first clip for a type, so for the reloaded types
                // the cache keeps the first loaded clip.
                _characterProxy.AddAnimationClip(type, clip);
                // Replaces the clip named "效果" in the base controller with the chosen clip.
                overrideController["效果"] = clip;
                // After the rebind, the controller is cleared and then set to the override, so the
                // Animator runs the new clip from here on.
                ani.Rebind();
                ani.runtimeAnimatorController = null;
                ani.runtimeAnimatorController = overrideController;
            }
        }

        //描边
        public void SetOutLineColor(ColorType type)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, _characterProxy.GetColor(type));
        }

        public void SetOutLineColor(UnityEngine.Color color)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, color);
        }

        //更改文字颜色
        public void SetFaceColor(ColorType type)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, _characterProxy.GetColor(type));
        }

        public void SetFaceColor(UnityEngine.Color color)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, color);
        }

        //材质参数
        public void SetFaceOffset(Vector2 offset)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetTextureOffset(ShaderUtilities.ID_FaceTex, offset);
        }

        public void SetFaceSpeed(Vector2 speed)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            // These speed properties are set by name rather than through ShaderUtilities IDs, so
            // they only take effect if the material's shader declares them.
            CurrentTmp.fontMaterial.SetFloat("_FaceUVSpeedX", speed.x);
            CurrentTmp.fontMaterial.SetFloat("_FaceUVSpeedY", speed.y);
        }

        public void SetFaceTexScale(Vector2 tilling)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetTextureScale(ShaderUtilities.ID_FaceTex, tilling);
        }

        public void SetFaceTex(Texture2D faceTexture)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetTexture(ShaderUtilities.ID_FaceTex, faceTexture);
        }

        /// <summary>
        /// Writes the outline softness property.
        /// </summary>
        public void SetFaceSoftness(float softness)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, softness);
        }

        public void SetFaceDilate(float dilate)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);
        }

        public void SetOutlineOffset(Vector2 offset)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetTextureOffset(ShaderUtilities.ID_OutlineTex, offset);
        }

        public void SetOutlineSpeed(Vector2 speed)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetFloat("_OutlineUVSpeedX", speed.x);
            CurrentTmp.fontMaterial.SetFloat("_OutlineUVSpeedY", speed.y);
        }

        public void SetOutlineTexScale(Vector2 tilling)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetTextureScale(ShaderUtilities.ID_OutlineTex, tilling);
        }

        public void SetOutlineTex(Texture2D faceTexture)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetTexture(ShaderUtilities.ID_OutlineTex, faceTexture);
        }

        /// <summary>
        /// Writes the outline width property. LoadType calls this with 0.3.
        /// </summary>
        public void SetFaceThickness(float thickness)
        {
            if (null == CurrentTmp)
            {
                return;
            }

            CurrentTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, thickness);
        }

        /// <summary>
        /// Loads through the app resource loader with ReleasePolicy.Immediate and returns its
        /// Result. That is null when nothing loaded, which makes LoadType leave the Animator alone.
        /// </summary>
        public UnityEngine.AnimationClip LoadAnimationClip(string path)
        {
            var res = AppCore.Res.Load<UnityEngine.AnimationClip>(path, ReleasePolicy.Immediate);
            return res.Result != null ? res.Result : null;
        }
    }
}
