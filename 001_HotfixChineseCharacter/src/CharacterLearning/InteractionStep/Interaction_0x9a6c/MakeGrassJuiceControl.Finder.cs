/*
 * Holds the constructor and object lookups for MakeGrassJuiceControl. InitFinder finds only
 * ShowPoint under the controller's own transform. FindOutside must be called with the outer parent
 * to set the stump animator, juice effect, bottle and juice renderer. Start reads JuiceRenderer,
 * so FindOutside has to run before Start.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9a6c
{
    /// <summary>
    /// 制作青草酱控制器
    /// </summary>
    public partial class MakeGrassJuiceControl
    { 
        protected MakeGrassJuiceControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShowPoint = FindObject("瓶子展示点", transform).transform;
        }
        
        public void FindOutside(Transform outParent)
        {
            // The stump's animator is also used as the stump's position when the grass destination
            // is worked out.
            StepToolAnim = FindObject("PageItems/中木桩/汉字新字教学@树桩_NOani_0",outParent).GetComponent<Animator>();
            JuiceEffect = FindObject("PageItems/瓶子/青草酱",outParent);
            GrassJuiceBottle = FindObject("PageItems/瓶子",outParent).transform;
            // The renderer is a child of the bottle found on the line above, so it moves with the
            // bottle.
            JuiceRenderer = FindObject("PageItems/瓶子/新汉字-新字教学-第4课场景-汉字马-青草汁", outParent).GetComponent<Renderer>();
        }
        
    }
}
