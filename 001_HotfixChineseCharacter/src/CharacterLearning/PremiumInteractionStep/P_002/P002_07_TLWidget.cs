/*
 * Does the same styling as the single-word timeline widgets, but for the first two children of the
 * director's "Word" node. Both TextMeshPro texts get a white face, a white outline, face dilate 1
 * and outline width 1. The setters take the target text as a parameter, so one set of helpers can
 * serve either word, and when called without values dilate defaults to 0.07 and outline width to
 * 0.36.
 */
using UnityEngine;
using Cysharp.Threading;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Playables;
using TMPro;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class P002_07_TLWidget : TimelineBaseWidget
    {
        private GameObject _characterModel;
        private TextMeshPro _wordTmp;
        private TextMeshPro _wordTmp2;
        
        protected P002_07_TLWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Init()
        {
            base.Init();
            _characterModel =_director.transform.Find("Word").gameObject;
            _wordTmp = _characterModel.transform.GetChild(0).transform.GetComponent<TextMeshPro>();
            // GetChild(1) requires "Word" to have at least two children; with fewer it throws.
            _wordTmp2 = _characterModel.transform.GetChild(1).transform.GetComponent<TextMeshPro>();
            
            SetFaceDilate(_wordTmp, 1f);
            SetOutlineThickness(_wordTmp, 1f);
            SetOutLineColor(_wordTmp,Color.white);
            SetFaceColor(_wordTmp,Color.white);
            
            SetFaceDilate(_wordTmp2, 1f);
            SetOutlineThickness(_wordTmp2, 1f);
            SetOutLineColor(_wordTmp2,Color.white);
            SetFaceColor(_wordTmp2,Color.white);
        }

        public void SetFaceDilate(TextMeshPro textMeshPro,float dilate = 0.07f)
        {
            // Each text gets its own material instance through fontMaterial, so styling one word
            // leaves the other unchanged.
            textMeshPro.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);
        }

        public void SetOutlineThickness(TextMeshPro textMeshPro,float thickness = 0.36f)
        {
            textMeshPro.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineWidth, thickness);
        }

        public void SetOutLineColor(TextMeshPro textMeshPro,Color color)
        {
            textMeshPro.fontMaterial.SetColor(ShaderUtilities.ID_OutlineColor, color);
        }

        public void SetFaceColor(TextMeshPro textMeshPro, Color color)
        {
            textMeshPro.fontMaterial.SetColor(ShaderUtilities.ID_FaceColor, color);
        }
    }
}
