/*
 * Supplies Re_DuoBaoWidget's constructor and finder step: after the base finder runs, it looks up
 * the body and head animators, the disappear and run effects and the shadow transform by child
 * name under this widget's transform.
 */
using UnityEngine; 
namespace Hotfix.ChineseCharacter.OldWordReview 
{ 
    public partial class Re_DuoBaoWidget  
    { 
        protected Re_DuoBaoWidget(Transform transform):  base(transform) { }
        protected override void InitFinder()
        {
             base.InitFinder();
            _bodyAnimator = BaseView.FindObject("汉字@新多宝_日常服_NOani_0", transform).GetComponent<Animator>();
            _headAnimator = BaseView.FindObject("汉字@新多宝_NOani_0", transform).GetComponent<Animator>();
            disappearEffect = BaseView.FindObject("通用变身效果01_场景层", transform);
            _normalRunEffect = BaseView.FindObject("多宝正常跑步", transform);
            _highRunEffect = BaseView.FindObject("多宝加速", transform);
            _shadowTf = BaseView.FindObject("投影", transform).transform;
        }

    }
} 
