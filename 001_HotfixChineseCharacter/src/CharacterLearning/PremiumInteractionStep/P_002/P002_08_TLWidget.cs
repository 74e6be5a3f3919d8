/*
 * When the timeline widget initialises, it styles the TextMeshPro on the first child of the
 * director's "Word" node. It sets a white face and outline, with face dilate and outline width
 * both at 1. The public setters default to a dilate of 0.07 and an outline width of 0.36 when
 * called without values.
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
    public class P002_08_TLWidget : TimelineBaseWidget
    {
        private GameObject _characterModel;
        private TextMeshPro _wordTmp;
        
        protected P002_08_TLWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Init()
        {
            base.Init();
            // Needs a "Word" node under the director whose first child has a TextMeshPro.
            // Otherwise Find or GetChild fails here.
            _characterModel =_director.transform.Find("Word").gameObject;
            _wordTmp = _characterModel.transform.GetChild(0).transform.GetComponent<TextMeshPro>();
            
            SetFaceDilate(1f);
            SetOutlineThickness(1f);
            SetOutLineColor(Color.white);
            SetFaceColor(Color.white);
        }

        public void SetFaceDilate(float dilate = 0.07f)
        {
            // Writes to this text's own material instance, not to the shared font material.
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
