/*
 * A spring chair that a fruit sits on. It wraps the Animator on child 0, driven by the Hit,
 * SitDown and TrueSit bools, where SetBoolAnim clears all three before setting one so only a
 * single state is active. ShowSitSprayEF shows and plays a spray effect found at a fixed child
 * path, zeroes its local rotation, and hides it after 2 s on a RefSObject timer. The fruit widget
 * calls these in step with its own sit and hit animations.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5750
{
    public class SitSpringChairItem_Widget : BaseWidgetWithSObject
    {
        private Animator _anim;
        private GameObject _sitSprayEF;

        protected SitSpringChairItem_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _sitSprayEF =_anim.transform.Find("弹簧椅_1/弹簧椅_2/弹簧椅_3/弹簧椅_4/坐下喷雾效果").gameObject;
        }
        
        public void ShowSitSprayEF()
        {
            EffectManager.ShowHolders("坐下喷雾效果", _sitSprayEF);
            EffectManager.PlayHolders("坐下喷雾效果", _sitSprayEF);
            _sitSprayEF.transform.localEulerAngles = Vector3.zero;
            RefSObject.Invoke(() =>
            {
                EffectManager.HideHolders("坐下喷雾效果", _sitSprayEF);
            }, 2);
        }
        
        public void SetBoolAnim(string anim)
        {
            ResetAllAnim();
            _anim.SetBool(anim, true);
        }

        public void ResetAllAnim()
        {
            _anim.SetBool("Hit", false);
            _anim.SetBool("SitDown", false);
            _anim.SetBool("TrueSit", false);
        }
    }
}
