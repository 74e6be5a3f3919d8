/*
 * Same text styling pattern as the other word widgets, but initialisation gives the word a heavier
 * look: face dilate 0.8, outline width 1, and white face and outline colours. The setters change
 * single shader properties on the text's own font material instance, so the word can be restyled
 * while the timeline runs.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using TMPro;



namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class P001_07_02_TLWidget:TimelineBaseWidget
    {      
        private GameObject _characterModel;
        private TextMeshPro _wordTmp;

        protected override void Init()
        {
            base.Init();
            _characterModel = _director.transform.Find("角色/Word").gameObject;
            // Assumes the TextMeshPro sits on the first child of the Word object under the
            // director.
            _wordTmp = _characterModel.transform.GetChild(0).transform.GetComponent<TextMeshPro>();
            
            SetFaceDilate(0.8f);
            SetOutlineThickness(1f);
            SetOutLineColor(Color.white);
            SetFaceColor(Color.white);
        }
        
        /// <summary>
        /// Defaults equal the values Init applies, so calling a setter with no argument restores
        /// the initial style.
        /// </summary>
        public void SetFaceDilate(float dilate = 0.8f)
        {
            _wordTmp.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);
        }
        
        public void SetOutlineThickness(float thickness = 1f)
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

        
        protected P001_07_02_TLWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
