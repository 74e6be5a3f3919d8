/*
 * When the timeline widget initialises, it takes the first child of the director's "Word" node and
 * gives its TextMeshPro a white face and a white outline, with face dilate and outline width both
 * set to 1. The four setters are public; when called without arguments, dilate defaults to 0.07
 * and outline width to 0.36.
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
    public class P002_03_TLWidget : TimelineBaseWidget
    {
        private GameObject _characterModel;
        private TextMeshPro _wordTmp;
        
        protected P002_03_TLWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Init()
        {
            base.Init();
            // Find and GetChild(0) require a "Word" node with at least one child that has a
            // TextMeshPro. Otherwise these lines throw or leave _wordTmp null.
            _characterModel =_director.transform.Find("Word").gameObject;
            _wordTmp = _characterModel.transform.GetChild(0).transform.GetComponent<TextMeshPro>();
            
            SetFaceDilate(1f);
            SetOutlineThickness(1f);
            SetOutLineColor(Color.white);
            SetFaceColor(Color.white);
        }

        public void SetFaceDilate(float dilate = 0.07f)
        {
            // fontMaterial gives this text its own material instance, so these changes affect only
            // this word.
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
        
    }
}
