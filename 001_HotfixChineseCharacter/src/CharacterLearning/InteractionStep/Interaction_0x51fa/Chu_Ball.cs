/*
 * Wraps a mesh object whose texture can be swapped at runtime: Initialize caches the renderer's
 * material and SetTexture writes that material's main texture.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Chu_Ball : BaseWidgetWithSObject
    {
        private Material _material;

        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.material gives this renderer its own material instance, so a texture set
            // through SetTexture changes only this ball.
            _material = gameObject.GetComponent<MeshRenderer>().material;
        }

        public void SetTexture(Texture2D textures)
        {
            _material.mainTexture = textures;
        }

        #region Widget代码生成

        protected Chu_Ball(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
