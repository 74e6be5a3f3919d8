/*
 * Controls a character object: shows it with a pop-in, switches its Animator between the Idle and
 * Talk triggers, and hides it. InitFinder sets Girl to this widget's own GameObject and Anim to
 * the Animator on a named child. Both must be found before any other method runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    public class SiGirlControl : BaseWidgetWithSObject
    {
        public GameObject Girl { private set; get; }
        public Animator Anim { private set; get; }
        public GameObject DisappearEffect { private set; get; }

        protected SiGirlControl(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// 显示女孩
        /// </summary>
        public void ShowGirl()
        {
            Girl.SetActive(true);
            
            // From() makes the tween start at scale 0 and grow to the current scale over 0.5 s,
            // with an OutBack overshoot.
            Girl.transform.DOScale(0f, 0.5f).From().SetEase(Ease.OutBack).SetLink(Girl);
        }

        /// <summary>
        /// 播放女孩等待
        /// </summary>
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }
        
        /// <summary>
        /// 播放女孩说话
        /// </summary>
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
            
        }
        
        /// <summary>
        /// 女孩消失
        /// </summary>
        public void HideGirl()
        {
            // Without DisappearEffect, the object shrinks to zero over 0.3 s and stays active.
            // With it, the object is turned off at once and the effect is turned on.
            if (null == DisappearEffect)
            {
                Girl.transform.DOScale(0f, 0.3f).SetLink(Girl);
                return;
            }
            
            Girl.SetActive(false);
            DisappearEffect.SetActive(true);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Girl = gameObject;
            Anim = BaseView.FindObject("汉字新字教学@新男孩3_黄衣_NOani_0", transform).GetComponent<Animator>();
        }
        
        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
