/*
 * Extends the leading character so that InitFinder also locates a parent object for the vertigo
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Hotfix;
using Cysharp.Threading.Tasks;
namespace Hotfix.ChineseCharacter.FinalFight
{
    public class FinalFightLeadingCharacter:LeadingCharacterWidget
    {
        public GameObject VertigoEffectParent { get; private set; }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // The path descends the character's skeleton from pelvis through spine and neck to its
            // head node.
            VertigoEffectParent = BaseView.FindObject("汉字@新多宝_战斗服_NOani_0/pelvis/Spine1/Spine2/ribcage/Neck1/head", transform);
        }
        protected FinalFightLeadingCharacter(Transform transform) : base(transform)
        {
    
        }
    }
}
