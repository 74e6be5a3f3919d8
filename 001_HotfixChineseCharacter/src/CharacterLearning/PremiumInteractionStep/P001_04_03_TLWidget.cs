/*
 * Looks up the word model's TextMeshPro text during initialisation and styles it with a face
 * dilate of 0.07, an outline width of 0.36, and white face and outline colours. Each setter writes
 * one TextMeshPro shader property on the text's fontMaterial, so callers can restyle the word
 * later during the timeline.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using TMPro;



namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class P001_04_03_TLWidget:TimelineBaseWidget
    {      
        private GameObject _characterModel;
        private TextMeshPro _wordTmp;

        protected override void Init()
        {
            base.Init();
            _characterModel = _director.transform.Find("角色/Word").gameObject;
            // The text component is taken from the Word object's first child, so the text must
            // stay at child index 0.
            _wordTmp = _characterModel.transform.GetChild(0).transform.GetComponent<TextMeshPro>();
            
            SetFaceDilate(0.07f);
            SetOutlineThickness(0.36f);
            SetOutLineColor(Color.white);
            SetFaceColor(Color.white);
        }
        
        /// <summary>
        /// The setters use fontMaterial, which TextMeshPro gives each text as its own instance, so
        /// other texts sharing the font asset keep their look; the defaults repeat the values
        /// applied in Init.
        /// </summary>
        public void SetFaceDilate(float dilate = 0.07f)
        {
            _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);
        }
        
        public void SetOutlineThickness(float thickness = 0.36f)
        {
            _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, thickness);
        }

        public void SetOutLineColor(Color color)
        {
            _wordTmp.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, color);
        }
        
        public void SetFaceColor(Color color)
        {
            _wordTmp.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, color);
        }

        
        protected P001_04_03_TLWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
