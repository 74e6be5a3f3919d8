/*
 * Wraps one sugar piece's mesh: InitFinder finds its MeshRenderer by child name, and InitTex puts
 * a texture on that renderer's _MainTex property.
 */
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e1
{
    public class SugarController_033 : BaseWidgetWithSObject
    {
        protected SugarController_033(Transform transform) : base(transform)
        {
        }


        #region 实例变量

        public MeshRenderer MR { get; private set; }

        #endregion


        protected override void InitFinder()
        {
            base.InitFinder();
            MR = BaseView.FindObject("新汉字-新字教学-第37课场景-汉字凡-蛋",
                transform).GetComponent<MeshRenderer>();
        }


        public void FindOutside(Transform outParent)
        {

        }

        public void InitTex(Texture selfTex)
        {
            // Renderer.material gives this renderer its own material instance, so the texture
            // change does not reach other objects that share the original material.
            MR.material.SetTexture("_MainTex" , selfTex);
        }

        
    }
}
